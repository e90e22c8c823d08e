namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Represents a base class that detects mouse gestures and calls a specific handler.
    /// </summary>
    /// <typeparam name="T">The specific gesture handler.</typeparam>
    public abstract class GestureRecognizer<T> : GestureRecognizer where T : GestureHandler
    {
        /// <summary>
        /// Gets or sets the gesture handler.
        /// </summary>
        /// <value>The gesture handler.</value>
        public new T Handler
        {
            // The cast throws if base.Handler was set to a handler that is not a T.
            get { return (T)base.Handler; }
            set { base.Handler = value; }
        }
    }
}
