/*
 * Task that fetches the context entry named by VariableName and sets its p1, p2 and p3 properties
 * to 10, 20 and 30 through DynamicTypeHelper.
 */
using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.Common
{
    public class UserTestSetPressures : Task
    {
        private string _variableName;
        public string VariableName { get => _variableName; set => _variableName = value; }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            var var = context[VariableName];
            // The D suffix makes each assigned value a double.
            DynamicTypeHelper.SetObjectProperty(var, "p1", 10.0D);
            DynamicTypeHelper.SetObjectProperty(var, "p2", 20.0D);
            DynamicTypeHelper.SetObjectProperty(var, "p3", 30.0D);
        }
    }
}
