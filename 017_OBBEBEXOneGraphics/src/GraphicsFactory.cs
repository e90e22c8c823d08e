using System;
using System.Collections.Generic;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// A factory whose subclass registers one implementor class per interface; creating an
    /// unregistered interface throws <see cref="KeyNotFoundException"/>.
    /// </summary>
    public abstract class GraphicsFactory : IGraphicsFactory
    {
        private readonly Dictionary<Type, Type> implementors = new Dictionary<Type, Type>();

        public IImplementor Create(Type implementorType)
        {
            return this.CreateOverride(this.implementors[implementorType]);
        }

        /// <summary>
        /// Registers <typeparamref name="TImplementor"/> for <typeparamref name="TInterface"/>,
        /// replacing an earlier registration.
        /// </summary>
        protected void Register<TInterface, TImplementor>()
            where TInterface : IImplementor
            where TImplementor : TInterface
        {
            this.implementors[typeof(TInterface)] = typeof(TImplementor);
        }

        /// <summary>
        /// Creates an instance of the registered class, by default through its parameterless constructor.
        /// </summary>
        protected virtual IImplementor CreateOverride(Type implementorType)
        {
            return (IImplementor)Activator.CreateInstance(implementorType);
        }
    }
}
