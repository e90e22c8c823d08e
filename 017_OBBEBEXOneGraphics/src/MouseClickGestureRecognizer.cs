using System.Diagnostics;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a recognizer of mouse click gestures.
    /// </summary>
    public class MouseClickGestureRecognizer : GestureRecognizer<ClickGestureHandler>
    {
        /// <summary>
        /// The position of the MouseDown event.
        /// </summary>
        private Point mouseDownPosition;

        /// <summary>
        /// The stopwatch used for timing the click.
        /// </summary>
        private readonly Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// The number of clicks registered at the MouseDown event.
        /// </summary>
        private int mouseDownClickCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseClickGestureRecognizer"/> class.
        /// </summary>
        public MouseClickGestureRecognizer()
        {
            this.Button = MouseButton.Left;
            this.ModifierKeys = ModifierKeys.None;

            this.MinimumDuration = 0;
            this.MaximumDuration = 500;
            this.MaximumDistance = 5;
        }

        /// <summary>
        /// Gets or sets the mouse button that should start the gesture recognizer.
        /// </summary>
        /// <value>The button.</value>
        public MouseButton Button { get; set; }

        /// <summary>
        /// Gets or sets the modifier keys for which the gesture recognizer should start.
        /// </summary>
        /// <value>The modifier keys.</value>
        public ModifierKeys ModifierKeys { get; set; }

        /// <summary>
        /// Gets or sets the minimum duration of the gesture.
        /// </summary>
        /// <value>The minimum duration.</value>
        public int MinimumDuration { get; set; }

        /// <summary>
        /// Gets or sets the maximum duration of the gesture.
        /// </summary>
        /// <value>The maximum duration.</value>
        public int MaximumDuration { get; set; }

        /// <summary>
        /// Gets or sets the maximum distance between the MouseDown and
        /// MouseUp event.
        /// </summary>
        /// <value>The maximum distance.</value>
        public int MaximumDistance { get; set; }

        /// <summary>
        /// Gets or sets the required click count.
        /// The click count is the number of clicks registered at the MouseDown event.
        /// Set this property to 0 to accept any click count.
        /// </summary>
        /// <value>The click count.</value>
        public int ClickCount { get; set; }

        /// <summary>
        /// Handles an input event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        /// <returns><c>True</c> if the event was handled.</returns>
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            if (args is GestureManager.MouseDownArgs downArgs)
            {
                // The click count is stored even for other buttons, so a later down of another
                // button overwrites it.
                this.mouseDownClickCount = downArgs.ClickCount;
                if (downArgs.Button == this.Button && downArgs.ModifierKeys == this.ModifierKeys)
                {
                    this.mouseDownPosition = downArgs.Position;
                    // The running stopwatch marks that a matching press is pending; MouseUp only
                    // handles the event while it runs.
                    this.stopwatch.Restart();
                    return true;
                }
            }

            if (args is GestureManager.MouseUpArgs upArgs)
            {
                // Modifiers are not checked on release, only on press.
                if (this.stopwatch.IsRunning && upArgs.Button == this.Button)
                {
                    this.stopwatch.Stop();
                    var distance = (upArgs.Position - this.mouseDownPosition).Length;
                    // Both bounds are exclusive: with the default of 500, a press held exactly 500
                    // ms is not a click.
                    if (this.stopwatch.ElapsedMilliseconds > this.MinimumDuration
                        && this.stopwatch.ElapsedMilliseconds < this.MaximumDuration)
                    {
                        if (this.ClickCount == 0 || this.ClickCount == this.mouseDownClickCount)
                        {
                            if (distance < this.MaximumDistance)
                            {
                                // Modifiers reports the configured keys, not the keys held on
                                // release.
                                this.Handler?.Completed(
                                    sender,
                                    new ClickGestureHandler.Args
                                    {
                                        Position = upArgs.Position,
                                        ClickCount = this.mouseDownClickCount,
                                        Modifiers = this.ModifierKeys
                                    });
                            }
                        }
                    }

                    // Returns true even when the click was rejected, so the release is consumed.
                    return true;
                }
            }

            return false;
        }
    }
}
