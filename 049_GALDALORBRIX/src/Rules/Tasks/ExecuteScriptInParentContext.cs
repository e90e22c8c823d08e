/*
 * Starts with RunScriptInParentContext on, so scripts run in the outer context.
 */
namespace GALDALOR.BRIX.Rules.Tasks
{
    public class ExecuteScriptInParentContext : ExecuteScript
    {
        public ExecuteScriptInParentContext()
        {
            base.RunScriptInParentContext = true;
        }
    }
}
