/*
 * Declares hooks that workflow operations call around reassignment, deletion, execution-state
 * changes, process creation, role updates and process retrieval. Each hook receives the IWorkflow
 * facade and the DSWorkflow involved. Most Before hooks return a bool and an out reason string,
 * letting the implementation allow or refuse the step and explain a refusal. The After hooks
 * return nothing. Both state-change hooks also hand back an updateWFDataset flag.
 */
using System;

namespace GALDALOR.BRIX.Workflow
{
    public interface IBehaviourServer
    {
        bool BeforeReassignActivity(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId, string responsibleId, out string reason);
        void AfterReassignActivity(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId);
        bool BeforeDeleteActivities(IWorkflow workflowFacade, DSWorkflow ds, Guid rootActivityId, Guid[] activityIds, out string reason);
        bool BeforeDeleteProcess(IWorkflow workflowFacade, DSWorkflow ds, Guid rootActivityId, out string reason);
        bool BeforeExecutionStateChange(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId, ExecutionStateEnum oldState, ExecutionStateEnum newState, out bool updateWFDataset, out string reason);
        void AfterExecutionStateChange(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId, ExecutionStateEnum oldState, ExecutionStateEnum newState, out bool updateWFDataset);
        void AfterCreatedProcess(IWorkflow workflowFacade, DSWorkflow process);
        void AfterCreatedRelatedChildProcess(IWorkflow workflowFacade, DSWorkflow parentProcess, DSWorkflow childProcess);
        /// <summary>
        /// Unlike the other Before hooks, this one gives no reason string back.
        /// </summary>
        bool BeforeCreatingRelatedChildProcess(IWorkflow workflowFacade, DSWorkflow parentProcess, Guid templateId);
        void AfterRoleUpdate(IWorkflow workflowFacade, DSWorkflow ds, string roleName, string responsibleName, string responsibleId);
        void ProcessRetrieved(IWorkflow workflowFacade, DSWorkflow ds, Guid rootActivityOid);
    }
}
