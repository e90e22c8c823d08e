/*
 * Exposes an IContext to scripts as a dynamic object. Property reads and writes go straight to the
 * context's variables, and any method call is logged and then rejected with a ScriptException.
 */
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Scripting.Core
{
    public class ScriptModule : IDynamicObject
    {
        private IContext _context;
        public ScriptModule(IContext context)
        {
            _context = context;
        }

        #region IDynamic Implementation
        public object GetProperty(string propertyName)
        {
            return _context.GetValue(propertyName);
        }

        public void SetProperty(string propertyName, object value)
        {
            _context.BindVariable(propertyName, value);
        }

        public bool HasProperty(string propertyName)
        {
            // Answers true for any name, including ones the context has never bound.
            return true;
        }

        public bool HasMethod(string methodName)
        {
            return false;
        }

        public object InvokeMethod(string methodName, object[] arguments)
        {
            string error = string.Format("ScriptModule class has no methods");
            // The error is logged before the throw, so it is recorded even if a caller catches the
            // exception.
            LogUtility.Error(error);
            throw new GALDALOR.BRIX.Scripting.ScriptException(error);
        }

        #endregion
    }
}
