/*
 * Holds the model-validity check used by the row helpers and a pass that validates a whole
 * dataset. AssertValidModel turns a false condition into an InvalidModelException tagged with the
 * offending row's id. Validate walks the tables in a fixed order, projects first and audit log
 * entries last, and hands each row to its helper's Validate. The first invalid row stops the pass
 * with its exception, and later tables are not checked.
 */
using System;
using DSWorkflow=GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Workflow
{
    public static class WFDSFUtility
    {
        #region utility Asserted

        public static void AssertValidModel(bool expression, Guid objectId, string message)
        {
            // Throws only when the expression is false; the exception carries the message and
            // objectId for the caller to report.
            if (false == expression)
            {
                throw new InvalidModelException(message, objectId);
            }
        }
        #endregion

        /// <summary>
        /// Nothing is returned: an empty dataset, or one where every row passes, completes without
        /// any effect.
        /// </summary>
        public static void Validate(DSWorkflow ds)
        {
            foreach (DSWorkflow.CProjectInfo projectInfoDR in ds.CProjectInfoTable)
                ProjectInfoDSF.Validate(projectInfoDR);

            foreach (DSWorkflow.CActivity activityDR in ds.CActivityTable)
                ActivityDSF.Validate(activityDR, true);

            foreach (DSWorkflow.RActivity_child activityChildDR in ds.RActivity_childTable)
                ActivityChildDSF.Validate(activityChildDR);

            foreach (DSWorkflow.ARelatedProcess relatedProcessDR in ds.ARelatedProcessTable)
                RelatedProcessDSF.Validate(relatedProcessDR);

            foreach (DSWorkflow.AFlow flowDR in ds.AFlowTable)
                FlowDSF.Validate(flowDR);

            foreach (DSWorkflow.CDataItem dataItemDR in ds.CDataItemTable)
                DataItemDSF.Validate(dataItemDR, true);

            foreach (DSWorkflow.RDataItem_producing dataItemProducingDR in ds.RDataItem_producingTable)
                DataItemProducingDSF.Validate(dataItemProducingDR);
            
            foreach (DSWorkflow.CWorkList workListDR in ds.CWorkListTable)
                WorkListDSF.Validate(workListDR);

            foreach (DSWorkflow.AWorkItem workItemDR in ds.AWorkItemTable)
                WorkItemDSF.Validate(workItemDR);

            foreach (DSWorkflow.CResourceTool resourceToolDR in ds.CResourceToolTable)
                ResourceToolDSF.Validate(resourceToolDR);

            foreach (DSWorkflow.CAuditLogEntry logEntryDR in ds.CAuditLogEntryTable)
                AuditLogEntryDSF.Validate(logEntryDR);
        }
    }
}
