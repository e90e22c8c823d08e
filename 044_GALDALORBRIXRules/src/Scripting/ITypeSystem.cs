/*
 * A named set of dynamic types that can be queried by name and rebuilt.
 */
namespace GALDALOR.BRIX.Rules.Scripting {
    public interface ITypeSystem {
        string Name {get;}
        bool HasType(string typeName);
        IDynamicType FindType(string typeName);
        void Rebuild();
    }
}
