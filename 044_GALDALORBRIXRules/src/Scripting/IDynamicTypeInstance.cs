/*
 * A dynamic object that reports the dynamic type it belongs to.
 */
namespace GALDALOR.BRIX.Rules.Scripting {
    public interface IDynamicTypeInstance: IDynamicObject {
        IDynamicType Type {get;}
    }
}
