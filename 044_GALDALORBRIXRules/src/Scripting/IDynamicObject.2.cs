namespace GALDALOR.BRIX.Rules.Scripting
{
    /// <summary>
    /// Lets script code read and write properties and call methods by name at run time; HasProperty
    /// and HasMethod test before access.
    /// </summary>
    public interface IDynamicObject
    {
        object GetProperty(string propertyName);
        void SetProperty(string propertyName, object value);
        bool HasProperty(string propertyName);
        bool HasMethod(string methodName);
        object InvokeMethod(string methodName, object[] arguments);
    }
}
