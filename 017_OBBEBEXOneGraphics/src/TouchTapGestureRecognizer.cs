using System.Diagnostics;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a recognizer of touch tap gestures.
    /// </summary>
    public class TouchTapGestureRecognizer : GestureRecognizer<ClickGestureHandler>
    {
        /// <summary>
        /// The position of the touch events.
        /// </summary>
        private Point touchDownPosition;

        /// <summary>
        /// The latest position of the touch while it is held.
        /// </summary>
        private Point touchPosition;

        /// <summary>
        /// The stopwatch used for timing the gesture.
        /// </summary>
        private readonly Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchTapGestureRecognizer" /> class.
        /// </summary>
        public TouchTapGestureRecognizer()
        {
            this.MinimumNumberOfTouches = 1;
            this.MaximumNumberOfTouches = 1;

            this.MinimumDuration = 0;
            this.MaximumDuration = 500;
            this.MaximumDistance = 5;
        }

        /// <summary>
        /// Gets or sets the minimum number of touches.
        /// </summary>
        /// <value>The minimum number of touches.</value>
        public int MinimumNumberOfTouches { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of touches.
        /// </summary>
        /// <value>The maximum number of touches.</value>
        public int MaximumNumberOfTouches { get; set; }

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
        /// Gets or sets the maximum distance between the down and up positions.
        /// </summary>
        /// <value>The maximum distance.</value>
        public int MaximumDistance { get; set; }

        /// <summary>
        /// Handles an input event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        /// <returns><c>True</c> if the event was handled.</returns>
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            if (args is GestureManager.TouchArgs touchArgs)
            {
                // Lifting the finger, or adding a second one, makes the count leave the range, and
                // that is when a tap is evaluated.
                if (touchArgs.NumberOfTouches < this.MinimumNumberOfTouches || touchArgs.NumberOfTouches > this.MaximumNumberOfTouches)
                {
                    if (this.stopwatch.IsRunning)
                    {
                        this.stopwatch.Stop();
                        // Lifting the last finger leaves no touches, so the latest held position
                        // stands for where it was lifted.
                        var centroid = touchArgs.NumberOfTouches > 0 ? touchArgs.GetTouchCentroid() : this.touchPosition;
                        var distance = (centroid - this.touchDownPosition).Length;
                        if (this.stopwatch.ElapsedMilliseconds > this.MinimumDuration
                            && this.stopwatch.ElapsedMilliseconds < this.MaximumDuration
                            && distance < this.MaximumDistance)
                        {
                            // The tap reports the position where the touch went down, not where it
                            // was lifted.
                            this.Handler?.Completed(sender, new ClickGestureHandler.Args { Position = this.touchDownPosition });
                        }

                        return true;
                    }

                    return false;
                }

                // Later events while the touch is held only note its position; they are not
                // handled and return false.
                if (!this.stopwatch.IsRunning)
                {
                    this.stopwatch.Restart();
                    this.touchDownPosition = touchArgs.GetTouchCentroid();
                    this.touchPosition = this.touchDownPosition;
                    return true;
                }

                this.touchPosition = touchArgs.GetTouchCentroid();
            }

            return false;
        }
    }
}
