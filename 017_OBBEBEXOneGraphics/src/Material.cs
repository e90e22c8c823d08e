using System;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    ///     Represents a base class for a material.
    /// </summary>
    public abstract class Material : AbstractObject
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Material" /> class.
        /// </summary>
        /// <param name="implementorType">Type of the implementor.</param>
        /// <param name="factory">The factory used to create the implementor.</param>
        protected Material(Type implementorType, IGraphicsFactory factory)
            : base(implementorType, factory)
        {
        }
    }
}
