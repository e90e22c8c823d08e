namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// The handler for a wheel gesture.
    /// </summary>
    public abstract class WheelGestureHandler : GestureHandler
    {
        /// <summary>
        /// The delta.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        public virtual void Delta(IVisualizationView sender, Args args)
        {
        }

        /// <summary>
        /// The mouse wheel event arguments.
        /// </summary>
        public class Args
        {
            /// <summary>
            /// Gets or sets the delta.
            /// </summary>
            public double Delta { get; set; }
        }
    }
}
