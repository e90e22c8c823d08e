namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a drag gesture recognizer.
    /// </summary>
    public class TouchDragGestureRecognizer : GestureRecognizer<DragGestureHandler>
    {
        /// <summary>
        /// Holds a value indicating whether the gesture is in progress.
        /// </summary>
        private bool isRecognizing;

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchDragGestureRecognizer"/> class.
        /// </summary>
        public TouchDragGestureRecognizer()
        {
            this.MinimumNumberOfTouches = 1;
            this.MaximumNumberOfTouches = 1;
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
                // Completed is called with null args, so the handler must not read them on touch
                // end.
                if (touchArgs.NumberOfTouches < this.MinimumNumberOfTouches || touchArgs.NumberOfTouches > this.MaximumNumberOfTouches)
                {
                    if (this.isRecognizing)
                    {
                        this.isRecognizing = false;
                        this.Handler?.Completed(sender, null);
                        return true;
                    }

                    return false;
                }

                // The centroid is computed over MinimumNumberOfTouches, so only that many touches
                // set the drag position.
                var handlerArgs = new DragGestureHandler.Args { Position = touchArgs.GetTouchCentroid(this.MinimumNumberOfTouches) };
                if (!this.isRecognizing)
                {
                    this.isRecognizing = true;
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
