/*
 * Holds at most one object per type key, and Current shares one instance across the process.
 * Register replaces an earlier entry for the same key, and Get returns the type's default, null
 * for references, when nothing is registered.
 */
namespace GALDALOR.Sesam.Commons
{
    using System;
    using System.Collections.Generic;

    public class TypeRegistry
    {
        private readonly IDictionary<Type, object> registry;

        public static readonly TypeRegistry Current = new TypeRegistry();

        public TypeRegistry()
        {
            this.registry = new Dictionary<Type, object>();
        }

        public T Get<T>()
        {
            // The key is the compile-time T, so an object registered with its concrete class as T
            // is not found by Get<ITypeLookup>(); it must be registered with the interface as the
            // type argument.
            var type = typeof(T);
            if (this.registry.ContainsKey(type))
            {
                return (T)this.registry[type];
            }
            
            return default(T);
        }

        public void Register<T>(T o)
        {
            var type = typeof(T);
            if (this.registry.ContainsKey(type))
            {
                this.registry[type] = o;
            }
            else
            {
                this.registry.Add(type, o);
            }
        }

        public bool Contains<T>()
        {
            return this.Contains(typeof(T));
        }

        public bool Contains(Type type)
        {
            return this.registry.ContainsKey(type);
        }

        public void ClearRegistry()
        {
            this.registry.Clear();
        }
    }
}
