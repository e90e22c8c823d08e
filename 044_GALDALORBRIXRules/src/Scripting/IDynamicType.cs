/*
 * A named runtime type, tied to its type system, that creates instances from constructor
 * arguments.
 */
namespace GALDALOR.BRIX.Rules.Scripting {
    public interface IDynamicType : IDynamicObject {
        string Name {get;}
        ITypeSystem TypeSystem {get;}
        object CreateInstance(object[] constructorArgs);
    }
}
