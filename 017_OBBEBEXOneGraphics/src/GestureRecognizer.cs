namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a class that detects mouse gestures.
    /// </summary>
    public abstract class GestureRecognizer
    {
        /// <summary>
        /// Handles an input event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event arguments.</param>
        /// <returns><c>True</c> if the event was handled; otherwise, false.</returns>
        public abstract bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args);

        /// <summary>
        /// Gets or sets the gesture handler.
        /// </summary>
        /// <value>The gesture handler.</value>
        public GestureHandler Handler { get; set; }

        /// <summary>
        /// Occurs during rendering for each frame.
        /// </summary>
        /// <param name="sender">The calling <c>Viewport3D</c>.</param>
        public virtual void OnFrame(IVisualizationView sender)
        {
            // Forwards the per-frame tick so that inertia can go on after the input has ended.
            this.Handler?.OnFrame(sender);
        }
    }
}
