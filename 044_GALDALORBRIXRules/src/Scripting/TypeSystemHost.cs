/*
 * Keeps an ordered list of type systems and resolves type names against them in registration
 * order, so the first system that knows a name wins. Adding a system already in the list does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.BRIX.Rules.Scripting
{
    class TypeSystemHost : ITypeSystemHost
    {
        internal TypeSystemHost()
        {
            _typeSystems = new List<ITypeSystem>();
        }

        public bool HasTypeSystems
        {
            get { return _typeSystems.Count > 0; }
        }

        /// <summary>
        /// Returns the live list, so items added through it bypass the duplicate check in
        /// AddTypeSystem.
        /// </summary>
        public System.Collections.Generic.IList<ITypeSystem> TypeSystems
        {
            get { return _typeSystems; }
        }
        private List<ITypeSystem> _typeSystems;

        public void AddTypeSystem(ITypeSystem typeSystem)
        {
            if (!_typeSystems.Contains(typeSystem))
                _typeSystems.Add(typeSystem);                
        }

        /// <summary>
        /// Returns null when no system knows the name or none are registered.
        /// </summary>
        public IDynamicType FindType(string typeName)
        {
            IDynamicType found_type = null;
            foreach (var ts in _typeSystems)
            {
                found_type = ts.FindType(typeName);
                if (found_type != null)
                    break;
            }
            return found_type;
        }

        public void RebuildTypeSystems()
        {
            foreach (var ts in _typeSystems)
                ts.Rebuild();
        }
    }
}
