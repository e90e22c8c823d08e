/*
 * Maps type names in serialized JSON to types and back, writing only the full type name with no
 * assembly. Reading tries the known types first, then whatever ITypeLookup is registered in
 * TypeRegistry.Current, and yields null when neither applies.
 */
namespace GALDALOR.Sesam.Commons.Serialization
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Newtonsoft.Json;

    public class KnownTypesBinder : SerializationBinder
    {
        private IEnumerable<System.Type> knownTypes;

        public KnownTypesBinder(IEnumerable<System.Type> knownTypes)
        {
            this.knownTypes = knownTypes;
        }

        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // SingleOrDefault throws if two known types share the same full name.
            var type = this.knownTypes.SingleOrDefault((t) => t.FullName == typeName);
            if (type != null)
            {
                return type;
            }

            var lookup = TypeRegistry.Current.Get<ITypeLookup>();

            if (lookup != null)
            {
                var resolvedType = lookup.GetType(typeName);
                return resolvedType;
            }
            return null;
        }

        public override void BindToName(System.Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = null;
            typeName = serializedType.FullName;
        }
    }
}
