/*
 * Carries an ObservableObject assigned in a script, together with the variable name it was renamed
 * to on assignment.
 */
using System;
namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public class ObservableObjectCreatedAndAssignedEventArgs:EventArgs
    {
        public ObservableObjectCreatedAndAssignedEventArgs(ObservableObject instance, string scriptableName)
        {
            Instance = instance;
            ScriptableName = scriptableName;
        }

        public ObservableObject Instance { get; private set; }

        public string ScriptableName { get; private set; }
    }
}
