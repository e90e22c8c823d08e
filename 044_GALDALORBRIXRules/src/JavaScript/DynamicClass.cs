/*
 * Delegate for a method that receives its self object first, then any number of arguments, and
 * returns an object.
 */
namespace GALDALOR.BRIX.Rules.JavaScript {
    public delegate object DynamicClassMethod(object self, params object[] arguments);
}
