/*
 * Task that runs the base task first and then, if the context entry "ErrorList" is a
 * RuleErrorList, adds one fixed information, warning and error entry to it. If that entry is
 * anything else, the task adds nothing after the base task.
 */
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.ShipRules.Common.Compiler;
using System.ComponentModel.Design;
using System.Reflection.Emit;
using System.Xml.Schema;

namespace GALDALOR.ShipRules.Common
{
    #region TestOnServerTask
    public class TestOnServerTask : Task
    {
        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);
            RuleErrorList errorList = context["ErrorList"] as RuleErrorList;
            if (errorList != null)
            {
                errorList.AddInformation("An message", "Description of message", null);
                errorList.AddWarning("A warning", "Description of warning");
                errorList.AddError("An error", "Description of error");
            }
        }
    }
    #endregion TestOnServerTask
}
