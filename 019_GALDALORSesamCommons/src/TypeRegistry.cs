/*
 * Holds at most one object per type, keyed by the generic argument used at registration, with a
 * shared instance exposed through Current. Get must name that same type, so an object registered
 * under its concrete class is not found through an interface.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons
{
    public class TypeRegistry
    {
        public static readonly TypeRegistry Current = new TypeRegistry();

        private readonly IDictionary<Type, object> registry;

        public TypeRegistry()
        {
            registry = new Dictionary<Type, object>();
        }

        public T Get<T>()
        {
            var type = typeof(T);

            if (registry.ContainsKey(type))
            {
                return (T)registry[type];
            }

            // An unregistered type yields default(T): null for reference types, zero-like values
            // for value types.
            return default(T);
        }

        public void Register<T>(T o)
        {
            var type = typeof(T);

            // Registering the same type again replaces the earlier object.
            if (registry.ContainsKey(type))
            {
                registry[type] = o;
            }
            else
            {
                registry.Add(type, o);
            }
        }

        public bool Contains<T>()
        {
            return Contains(typeof(T));
        }

        public bool Contains(Type type)
        {
            return registry.ContainsKey(type);
        }

        public void ClearRegistry()
        {
            registry.Clear();
        }
    }
}
