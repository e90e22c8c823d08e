using GALDALOR.Brix.Scripting;

namespace GALDALOR.NMCP.Common.Core.Interface
{
    /// <summary>
    /// Script execution with named variables in a context scope, plus auto-completion from the
    /// IAutoComplete base.
    /// </summary>
    public interface IScriptingService : IAutoComplete
    {
        /// <summary>
        /// Bind the value to the variable. If the variable already exists in the context scope, an 
        /// error exception will be thrown if the value type is different than the existing one. If
        /// the variable doesn't exist in the current context scope, it will create new variable in
        /// current scope context.
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="value"></param>
        void BindVariable(string variableName, object value);

        /// <summary>
        /// Creating a variable in the context scope. If variable already exists, an error exception
        /// will raise. If force is true, the existing variable will be destroyed and new one will
        /// be created.
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="value"></param>
        /// <param name="force"></param>
        void BindVariable(string variableName, object value, bool force);

        /// <summary>
        /// Force to remove the variable from context scope
        /// </summary>
        /// <param name="variableName"></param>
        void UnbindVariable(string variableName);

        /// <summary>
        /// Takes the same value and force arguments as the three-argument BindVariable.
        /// </summary>
        void UnbindVariable(string variableName, object value, bool force);

        /// <summary>
        /// Get the value of variable in the current context scope. Exception will raise if the 
        /// variable doesn't exist.
        /// </summary>
        /// <param name="variableName"></param>
        /// <returns></returns>
        object GetValue(string variableName);

        /// <summary>
        /// The boolean result reports whether the script ran.
        /// </summary>
        bool Execute(string script);

        bool IsExcuting { get; }
    }
}
