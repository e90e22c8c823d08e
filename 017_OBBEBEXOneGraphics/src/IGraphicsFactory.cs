using System;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Creates the implementor registered for an implementor interface.
    /// </summary>
    public interface IGraphicsFactory
    {
        IImplementor Create(Type implementorType);
    }
}
