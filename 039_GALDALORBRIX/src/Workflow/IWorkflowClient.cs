/*
 * Declares what a client-side host exposes: the loaded process, the current activity, and
 * alias-based lookup, start and completion.
 */
namespace GALDALOR.BRIX.Workflow
{
    public interface IWorkflowClient
    {
        DSWorkflow GetWorkflowProcess();
        DSWorkflow.CActivity GetCurrentActivity();
        DSWorkflow.CActivity GetActivityByAlias(string alias);
        void CompleteActivityByAlias(string alias);
        void StartActivityByAlias(string alias);
    }
}
