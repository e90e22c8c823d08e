/*
 * Holds a list of type systems, with a way to add one, a type lookup by name, and a rebuild of the
 * type systems.
 */
namespace GALDALOR.BRIX.Rules.Scripting {
    using System.Collections.Generic;

    public interface ITypeSystemHost {
        bool HasTypeSystems {get;}
        IList<ITypeSystem> TypeSystems {get;}
        void AddTypeSystem(ITypeSystem typeSystem);
        IDynamicType FindType(string typeName);
        void RebuildTypeSystems();
    }
}
