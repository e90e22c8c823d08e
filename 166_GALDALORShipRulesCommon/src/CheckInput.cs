using System;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Makes sure a named variable is present in the context. It fills the variable from
    /// OptionalValue when the variable is missing or null, and aborts the script when there is no
    /// value and no default.
    /// </summary>
    public class CheckInput : Task
    {
        public string VariableName { get; set; }
        public string VariableType { get; set; }          // Can be either Input or Output.
        public string OptionalValue { get; set; }
        public bool DoLogVariables { get; set; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            try
            {
                // if variable exist, check if is null.
                if (context.HasVariable(VariableName))
                {
                    object varValue = context[VariableName];
                    if (varValue != null)
                    {
                        Type valType = varValue.GetType();
                        if (DoLogVariables)
                            Console.WriteLine(VariableName + " = " + varValue + "; Type = " + valType.FullName);
                    }
                    // The variable exist but has a null value. If the OptionalValue has not been set, do nothing.
                    else if (!string.IsNullOrEmpty(OptionalValue))
                    {
                        // OptionalValue is text that is converted to a simple value before it is
                        // stored. If the conversion fails, the general catch below turns the
                        // failure into an abort.
                        var val = DynamicTypeHelper.ConvertStringToSimpleValue(OptionalValue);
                        ContextHelper.SetVariableValue(context, VariableName, val);
                        if (DoLogVariables)
                            Console.WriteLine("Optional default value used for: " + VariableName + " = " + OptionalValue);
                    }
                }
                // If variable doesn't exist, check if has the OptionalValue, if so, create the variable with value.
                else if (!string.IsNullOrEmpty(OptionalValue))
                {
                    var val = DynamicTypeHelper.ConvertStringToSimpleValue(OptionalValue);
                    ContextHelper.SetVariableValue(context, VariableName, val);
                    if (DoLogVariables)
                        Console.WriteLine("Optional default value used for: " + VariableName + " = " + OptionalValue);
                    // For some reason adding the variable to innermost context doesn't propagate out so setting at root level.
                    if (context.RootContext != null)
                        ContextHelper.SetVariableValue(context.RootContext, VariableName, val);
                }
                // If variable doesn't exist and no set optional value, then terminate the task.
                else
                {
                    if (DoLogVariables)
                        Console.WriteLine(VariableName + " ==<null>; Type = " + VariableType);
                    // The script is aborted only when the variable is absent and no default is
                    // given. A variable that exists with a null value never aborts here.
                    throw new AbortScriptException("Error: Required input variable \"" + VariableName + "\" not set in task " + Name);
                }
            }
            catch (AbortScriptException ex)
            {
                // Rethrown as is, so the general catch below does not wrap it again with the
                // "CheckInput:" prefix.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure becomes an AbortScriptException that names the variable.
                throw new AbortScriptException("CheckInput: " + VariableName + ": " + ex.Message);
            }
        }
    }

}
