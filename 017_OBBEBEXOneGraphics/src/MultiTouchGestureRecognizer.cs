namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a drag gesture recognizer.
    /// </summary>
    public class MultiTouchGestureRecognizer : GestureRecognizer<MultiTouchGestureHandler>
    {
        /// <summary>
        /// Holds a value indicating whether the gesture is in progress.
        /// </summary>
        private bool isRecognizing;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiTouchGestureRecognizer"/> class.
        /// </summary>
        public MultiTouchGestureRecognizer()
        {
            this.MinimumNumberOfTouches = 1;
            this.MaximumNumberOfTouches = 10;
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
        /// Handles an input event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        /// <returns><c>True</c> if the event was handled.</returns>
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            if (args is GestureManager.TouchArgs touchArgs)
            {
                var handlerArgs = new MultiTouchGestureHandler.Args { Touches = touchArgs.Touches };
                // Leaving the touch-count range ends an active gesture; outside the range and
                // idle, the event is passed on.
                if (touchArgs.NumberOfTouches < this.MinimumNumberOfTouches || touchArgs.NumberOfTouches > this.MaximumNumberOfTouches)
                {
                    if (this.isRecognizing)
                    {
                        this.isRecognizing = false;
                        this.Handler?.Completed(sender, handlerArgs);
                        return true;
                    }

                    return false;
                }

                if (!this.isRecognizing)
                {
                    this.isRecognizing = true;
                    // The first event in range only starts the gesture; Delta begins with the next
                    // event.
                    this.Handler?.Starting(sender, handlerArgs);
                    return true;
                }

                this.Handler?.Delta(sender, handlerArgs);
                return true;
            }

            return false;
        }
    }
}
