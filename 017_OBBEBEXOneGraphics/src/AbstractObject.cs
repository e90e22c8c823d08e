using System;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A graphics object drawn through the implementor the factory creates for it.
    /// </summary>
    public abstract class AbstractObject
    {
        protected AbstractObject(Type implementorType, IGraphicsFactory factory)
        {
            this.Implementor = factory.Create(implementorType);
        }

        public IImplementor Implementor { get; }
    }
}
