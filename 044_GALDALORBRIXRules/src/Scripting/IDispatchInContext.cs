/*
 * Late-bound access by name through an IContext: read, write and test for properties, and test for
 * and invoke methods with an argument array.
 */
namespace GALDALOR.BRIX.Rules.Scripting
{
    using GALDALOR.BRIX.Rules.Expressions;

    public interface IDispatchInContext
    {
        object GetProperty(IContext context, string propertyName);
        void SetProperty(IContext context, string propertyName, object value);
        bool HasProperty(IContext context, string propertyName);
        bool HasMethod(IContext context, string methodName);
        object InvokeMethod(IContext context, string methodName, object[] arguments);
    }
}
