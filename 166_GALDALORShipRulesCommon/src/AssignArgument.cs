using System;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Scripting;
using GALDALOR.Common;

namespace GALDALOR.ShipRules.Common
{
    public class AssignArgument : Task
    {
        public string VariableName { get; set; }
        public string VariableType { get; set; }
        public string VariableValue { get; set; }
        public string OptionalValue { get; set; }
        public bool DoLogVariables { get; set; }

        /// <summary>
        /// VariableValue names a variable in this context. Its value is copied into the outer
        /// context under VariableName. When the source is missing, OptionalValue is stored under
        /// VariableValue in this context instead.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            try
            {
                if (string.IsNullOrEmpty(VariableName))
                {
                    throw new AbortScriptException("Error: Required variable name not set in " + Name);
                }
                if (string.IsNullOrEmpty(VariableValue))
                {
                    throw new AbortScriptException("Error: Required input argument not set in " + Name);
                }
                if (!context.HasVariable(VariableValue))
                {
                    if (string.IsNullOrEmpty(OptionalValue))
                    {
                        throw new AbortScriptException("Error: Required input variable \"" + VariableName + "\" not found on context in " + Name);
                    }
                    // Optional value used, convert string to valid simple type
                    var value = DynamicTypeHelper.ConvertStringToSimpleValue(this.OptionalValue);
                    ContextHelper.SetVariableValue(context, VariableValue, value);
                }

                // When the names are the same, the source variable is never copied to the outer
                // context, even after the optional value was stored above.
                if (VariableName == VariableValue)
                {
                    // Assigning  to itself is not allowed
                    return;
                }

                // The optional value was stored under VariableValue, so a missing source now holds
                // it here; a source holding null fails.
                if (context[VariableValue] == null)
                {
                    throw new AbortScriptException("Error: Variable \"" + VariableName + "\" == <null> in " + Name);
                }

                context.OuterContext[VariableName] = context[VariableValue];
            }
            catch (Exception e)
            {
                // Every failure, including the aborts above, is rewrapped with the variable name,
                // so callers only see this exception type.
                throw new MelvenixException("AssignArgument: " + VariableName + ": " + e.Message, null, null, MessageType.Error);
            }
        }
    }
}
