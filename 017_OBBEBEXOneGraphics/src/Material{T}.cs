namespace OBBEBEX.One.Graphics
{
    /// <summary>
    ///     Represents a base class for a material.
    /// </summary>
    /// <typeparam name="T">The material implementor interface.</typeparam>
    public abstract class Material<T> : Material where T : IMaterialImplementor
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Material{T}" /> class.
        /// </summary>
        /// <param name="factory">The factory used to create the implementor.</param>
        protected Material(IGraphicsFactory factory)
            : base(typeof(T), factory)
        {
        }

        /// <summary>
        /// Gets the implementor.
        /// </summary>
        /// <value>The implementor.</value>
        protected new T Implementor
        {
            get
            {
                // The base constructor receives typeof(T), so the implementor is expected to be a
                // T; if not, this cast throws.
                return (T)base.Implementor;
            }
        }
    }
}
