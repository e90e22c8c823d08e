/*
 * Describes one script variable assignment; the variable name is fixed, while Value and OldValue
 * remain settable by event handlers.
 */
using System;
namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public class VariableAssignedEventArgs:EventArgs
    {
        public VariableAssignedEventArgs(string variableName, object oldValue, object newValue)
        {
            VariableName = variableName;
            Value = newValue;
            OldValue = oldValue;
        }

        public string VariableName { get; private set; }
        public object Value { get; set; }
        public object OldValue { get; set; }
    }
}
