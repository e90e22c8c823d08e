/*
 * Declares single-row lookups into a DSWorkflow dataset, each keyed by a Guid. Every method takes
 * the id, the DSWorkflow instance to work against and a throwErrorOnNotFound flag, and returns one
 * row of a nested DSWorkflow table type. Going by its name, the flag lets the caller choose
 * whether a missing row raises an error.
 */
using System;

using GALDALOR.BRIX.Workflow;

namespace GALDALOR.BRIX.Workflow.DA
{
	public interface ISelectDF
	{
        DSWorkflow.CProjectInfo Workflow_VXBMC_ProjectInfo_Select(Guid projectInfoId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.CRole Workflow_VXBMC_Role_Select(Guid roleId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.CActivity Workflow_VXBMC_Activity_Select(Guid activityId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.CDataItem Workflow_VXBMC_DataItem_Select(Guid dataItemId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.CAuditLogEntry Workflow_VXBMC_AuditLogEntry_Select(Guid auditLogEntryId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.CWorkList Workflow_VXBMC_WorkList_Select(Guid workListId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.CResourceTool Workflow_VXBMC_ResourceTool_Select(Guid resourceToolId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.AFlow Workflow_VXBMA_Flow_Select(Guid flowId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.ARelatedProcess Workflow_VXBMA_RelatedProcess_Select(Guid relatedProcessId, DSWorkflow ds, bool throwErrorOnNotFound);
        DSWorkflow.AWorkItem Workflow_VXBMA_WorkItem_Select(Guid workItemId, DSWorkflow ds, bool throwErrorOnNotFound);
        /// <summary>
        /// Looks the relationship row up by the child's id rather than by an id of its own.
        /// </summary>
        DSWorkflow.RActivity_child Workflow_VXBMR_Activity_child_Select(Guid childId, DSWorkflow ds, bool throwErrorOnNotFound);
        /// <summary>
        /// The key here is a parameter named usingId, while the method's name refers to the
        /// producing row.
        /// </summary>
        DSWorkflow.RDataItem_producing Workflow_VXBMR_DataItem_producing_Select(Guid usingId, DSWorkflow ds, bool throwErrorOnNotFound);
	}
}
