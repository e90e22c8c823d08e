/*
 * Maps implementor interfaces to concrete classes found by reflection and builds instances on
 * request. The constructor scans one assembly, and Create<T> looks up T, throwing
 * KeyNotFoundException when nothing was registered for it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GALDALOR.Commons.Graphics
{
    public abstract class GraphicsFactory : IGraphicsFactory
    {
        protected readonly Dictionary<Type, Type> Implementors = new Dictionary<Type, Type>();

        protected GraphicsFactory(Assembly implementorAssembly)
        {
            RegisterImplementors(implementorAssembly);
        }

        public T Create<T>() where T : IImplementor
        {
            var implementorType = Implementors[typeof(T)];
            var implementor = this.CreateOverride(implementorType);
            return (T)implementor;
        }

        public void RegisterImplementors(Assembly a)
        {
            foreach (var type in a.GetTypes())
            {
                if (!this.IsImplementor(type))
                {
                    continue;
                }

                // Every interface of a marked class is registered, inherited ones included; an
                // interface already mapped keeps its earlier class, so later assemblies cannot
                // replace it.
                foreach (var i in type.GetInterfaces())
                {
                    if (!this.Implementors.ContainsKey(i))
                    {
                        this.Implementors.Add(i, type);
                    }
                }
            }
        }

        protected virtual IImplementor CreateOverride(Type implementorType)
        {
            // Needs a public parameterless constructor; subclasses override this to build
            // implementors another way.
            return (IImplementor)Activator.CreateInstance(implementorType);
        }

        private bool IsImplementor(Type type)
        {
            var attributes = type.GetCustomAttributes(typeof(ImplementorAttribute), false);
            return attributes.Length > 0;
        }
    }
}
