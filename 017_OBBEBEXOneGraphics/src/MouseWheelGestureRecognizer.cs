namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// <para>Provides a class that detects mouse wheel gestures.</para>
    /// </summary>
    public class MouseWheelGestureRecognizer : GestureRecognizer<WheelGestureHandler>
    {
        /// <summary>
        /// Gets or sets the modifier key recognized by the <see cref="MouseWheelGestureRecognizer"/>.
        /// </summary>
        /// <value>The modifier key.</value>
        public ModifierKeys ModifierKeys { get; set; }

        /// <summary>
        /// Handles an input event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        /// <returns><c>True</c> if the event was handled.</returns>
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            if (args is GestureManager.MouseWheelArgs wheel && wheel.ModifierKeys == this.ModifierKeys)
            {
                // Handler is not null-checked here, so a recognizer without a handler throws on a
                // matching wheel event.
                this.Handler.Delta(sender, new ZoomWheelGestureHandler.Args { Position = wheel.Position, Delta = wheel.Delta });
                return true;
            }

            return false;
        }
    }
}
