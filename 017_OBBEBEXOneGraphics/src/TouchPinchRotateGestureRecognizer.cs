namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a drag gesture recognizer.
    /// </summary>
    public class TouchPinchRotateGestureRecognizer : GestureRecognizer<PanPinchRotateGestureHandler>
    {
        /// <summary>
        /// Holds a value indicating whether the gesture is in progress.
        /// </summary>
        private bool isRecognizing;

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchPinchRotateGestureRecognizer"/> class.
        /// </summary>
        public TouchPinchRotateGestureRecognizer()
        {
            this.MinimumNumberOfTouches = 2;
            this.MaximumNumberOfTouches = 3;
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
                // Going to 1 touch, or to more than 3, ends the pinch with null args.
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

                // Span and orientation are computed for every event in range, including the one
                // that starts the gesture.
                var handlerArgs = new PanPinchRotateGestureHandler.Args
                {
                    Centroid = touchArgs.GetTouchCentroid(this.MinimumNumberOfTouches),
                    Span = touchArgs.GetSpan(),
                    Orientation = touchArgs.GetOrientation()
                };

                if (!this.isRecognizing)
                {
                    this.isRecognizing = true;
                    this.Handler?.Starting(sender, handlerArgs);
                    return true;
                }

                if (this.isRecognizing)
                {
                    this.Handler?.Delta(sender, handlerArgs);
                    return true;
                }
            }

            return false;
        }
    }
}
