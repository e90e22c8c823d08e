/*
 * Declares searches returning DSWorkflow: activities by a criteria string, and worklists by
 * responsible.
 */
namespace GALDALOR.BRIX.Workflow
{
    public interface IWorkflowQueries
	{
		DSWorkflow GetActivities(string searchCriteria, bool andCondition, bool template);
        DSWorkflow GetWorklists(string responsibleName, string responsibleId);
	}
}
