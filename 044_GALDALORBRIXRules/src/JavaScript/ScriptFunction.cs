/*
 * Delegate for a function that takes any number of object arguments and returns an object.
 */
namespace GALDALOR.BRIX.Rules.JavaScript{
    public delegate object ScriptFunctionDelegate(params object[] arguments);
}
