/*
 * Supplies a do-nothing default for every IBehaviourServer hook, so a subclass overrides only the
 * events it needs. Each Before* method allows the operation by returning true with a null reason.
 * The updateWFDataset output is left false, and each After* or notification method has an empty
 * body. Because every member is virtual, an override can refuse an operation by returning false
 * and filling reason, or ask for a dataset update by setting updateWFDataset.
 */
using System;
using GALDALOR.BRIX.Basis;
using DSWorkflow=GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow
{
	public class BehaviourServerBase : IBehaviourServer
	{
        /// <summary>
        /// Returning true with a null reason lets the reassignment go ahead; an override returns
        /// false and sets reason to block it.
        /// </summary>
        public virtual bool BeforeReassignActivity(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId, string responsibleId, out string reason)
        {
            reason = null;
            return true;
        }
        public virtual void AfterReassignActivity(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId)
        {
        }
        public virtual bool BeforeDeleteActivities(IWorkflow workflowFacade, DSWorkflow ds, Guid rootActivityId, Guid[] activityIds, out string reason)
        {
            reason = null;
            return true;
        }
        public virtual bool BeforeDeleteProcess(IWorkflow workflowFacade, DSWorkflow ds, Guid rootActivityId, out string reason)
        {
            reason = null;
            return true;
        }
        /// <summary>
        /// Both out values must be assigned before returning; false for updateWFDataset means this
        /// hook made no dataset change that needs an update.
        /// </summary>
        public virtual bool BeforeExecutionStateChange(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId, ExecutionStateEnum oldState, ExecutionStateEnum newState, out bool updateWFDataset, out string reason)
        {
            updateWFDataset = false;
            reason = null;
            return true;
        }
        public virtual void AfterExecutionStateChange(IWorkflow workflowFacade, DSWorkflow ds, Guid activityId, ExecutionStateEnum oldState, ExecutionStateEnum newState, out bool updateWFDataset)
        {
            updateWFDataset = false;
        }

        public virtual void AfterCreatedProcess(IWorkflow workflowFacade, DSWorkflow process)
        {
        }

        public virtual void AfterCreatedRelatedChildProcess(IWorkflow workflowFacade, DSWorkflow parentProcess, DSWorkflow childProcess)
        {
        }

        /// <summary>
        /// Unlike the other Before* hooks this one has no reason output, so an override can only
        /// allow or refuse creation of the child process.
        /// </summary>
        public virtual bool BeforeCreatingRelatedChildProcess(IWorkflow workflowFacade, DSWorkflow parentProcess, Guid templateId)
        {
            return true;
        }

        public virtual void AfterRoleUpdate(IWorkflow workflowFacade, DSWorkflow ds, string roleName, string responsibleName, string responsibleId)
        {
        }

        public virtual void ProcessRetrieved(IWorkflow workflowFacade, DSWorkflow ds, Guid rootActivityOid)
        {
        }
	}
}
