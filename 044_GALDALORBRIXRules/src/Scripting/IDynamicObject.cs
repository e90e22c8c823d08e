/*
 * Contract for objects whose properties and methods scripts reach by name at run time instead of
 * through compiled members.
 */
namespace GALDALOR.BRIX.Rules.Scripting
{
    public interface IDynamicObject
    {
        object GetProperty(string propertyName);
        void SetProperty(string propertyName, object value);
        bool HasProperty(string propertyName);
        bool HasMethod(string methodName);
        object InvokeMethod(string methodName, object[] arguments);
    }

}
