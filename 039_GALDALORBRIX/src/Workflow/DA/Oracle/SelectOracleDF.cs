/*
 * Reads one workflow record by its key from the "WorkflowOracle" connection into a caller-supplied
 * typed DataSet and returns the matching row. Every public method takes the same path: check the
 * arguments, build a text filter of the form column = 'guid', let a new WorkflowDBDF fill the
 * matching DSWorkflow table with that filter, then look the key up in that table. Depending on the
 * flag, a missing row either becomes null or an InvalidOperationException. The rows are read into
 * the tables of ds, so ds is the only state carried between calls, since the class keeps none of
 * its own. Most methods key on C_OID, while the two relation lookups key on rChild and rUsing.
 */
using System;
using System.Data.OleDb;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security;


namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
	/// <summary>
	/// Implements ISelectDF with no fields, so one instance can serve any number of calls. Each
	/// call builds its own WorkflowDBDF and reads the connection string again.
	/// </summary>
	public class SelectOracleDF : ISelectDF
	{

        /// <summary>
        /// Not cached here: each get asks DataObjectUtility again for the entry named
        /// "WorkflowOracle". Every select method reads it exactly once, when it builds its
        /// WorkflowDBDF.
        /// </summary>
        private static string WFConnectionString
		{
			get 
			{
                return DataObjectUtility.GetConnectionString("WorkflowOracle");
			}
		}

        //*******************Supplementary Workflow Interface functions***************************************
        public DSWorkflow.CProjectInfo Workflow_VXBMC_ProjectInfo_Select(Guid projectInfoId, DSWorkflow ds, bool throwErrorOnNotFound)
		{
            BxAssert.ArgNotNull(projectInfoId, "projectInfoId");
            // ds must not be null, because the table fill and the key lookup below both
            // dereference it.
            BxAssert.ArgNotNull(ds, "ds");

            // The filter compares C_OID with the GUID's default text form, which is 36 lowercase
            // characters with hyphens. For example, id 6b29fc40-ca47-1067-b31d-00dd010662da gives
            // C_OID = '6b29fc40-ca47-1067-b31d-00dd010662da'.
            string filterExpr = "C_OID = '" + projectInfoId.ToString() + "'";
            // The reader object is a local bound to the workflow connection string. It is not
            // stored anywhere in this class, so nothing from it outlives the call.
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            // The result is written into ds.CProjectInfoTable itself rather than into a separate
            // table, which is what lets the lookup on the next line find it.
            writeDF.WF_VBC_ProjectInfo_Select(ds.CProjectInfoTable, filterExpr, false);

            // Searches the table by its key column instead of inspecting what the fill returned. A
            // row already held in ds with this key, for example one loaded by an earlier call,
            // satisfies it as well.
            DSWorkflow.CProjectInfo row = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
            // With throwErrorOnNotFound true, a missing row raises InvalidOperationException
            // naming the id, so callers get either a non-null row or an exception. With false, the
            // null falls through to the return.
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CProjectInfo row from the database, projectInfoId = '" + projectInfoId.ToString() + "'.");

            // The row returned is the one living inside ds, so edits made to it change
            // ds.CProjectInfoTable directly.
            return row;
        }

        /// <summary>
        /// 查询CRole表中指定角色的信息。
        /// 将指定角色的信息存放于指定的CRole数据集DataTable的DataRow(DSWorkflow.CRole类型)内，
        /// 并返回该DataRow(DSWorkflow.CRole类型)的实例。
        /// </summary>
        /// <param name="roleId">角色编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定角色信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定角色信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的角色时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的角色信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定角色信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.CRole类型)的实例。
        /// DSWorkflow.CRole类型表示工作流管理程序DataSet类的实例的CRoleTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.CRole Workflow_VXBMC_Role_Select(Guid roleId, DSWorkflow ds, bool throwErrorOnNotFound)
		{
            BxAssert.ArgNotNull(roleId, "roleId");
            BxAssert.ArgNotNull(ds, "ds");

            // Same filter shape as the other C_OID lookups. Only the target table, CRoleTable, and
            // the error text differ.
            string filterExpr = "C_OID = '" + roleId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBC_Role_Select(ds.CRoleTable, filterExpr, false);

            // The lookup checks only roleId. Other roles already in ds.CRoleTable from earlier
            // calls remain there and do not affect the result.
            DSWorkflow.CRole row = ds.CRoleTable.FindByC_OID(roleId);
            // A false flag makes null an ordinary result, so callers passing false must check the
            // return before using it.
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CRole row from the database, roleId = '" + roleId.ToString()  + "'.");

            return row;
        }

        /// <summary>
        /// 查询CActivity表中指定活动的信息。
        /// 将指定活动的信息存放于指定的CActivity数据集DataTable的DataRow(DSWorkflow.CActivity类型)内，
        /// 并返回该DataRow(DSWorkflow.CActivity类型)的实例。
        /// </summary>
        /// <param name="activityId">活动编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定活动信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定活动信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的活动时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的活动信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定活动信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.CActivity类型)的实例。
        /// DSWorkflow.CActivity类型表示工作流管理程序DataSet类的实例的CActivityTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.CActivity Workflow_VXBMC_Activity_Select(Guid activityId, DSWorkflow ds, bool throwErrorOnNotFound)
		{
            BxAssert.ArgNotNull(activityId, "activityId");
            BxAssert.ArgNotNull(ds, "ds");

            // The id becomes text in its hyphenated form, so the stored C_OID values must use that
            // same form for the filter to match.
            string filterExpr = "C_OID = '" + activityId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBC_Activity_Select(ds.CActivityTable, filterExpr, false);

            // The finder returns the row whose C_OID equals activityId even when ds.CActivityTable
            // holds other activities loaded earlier.
            DSWorkflow.CActivity row = ds.CActivityTable.FindByC_OID(activityId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CActivity row from the database, activityId = '" + activityId.ToString() + "'.");

            return row;
        }	
        
        /// <summary>
        /// 查询CDataItem表中指定的信息项的信息。
        /// 将指定的信息项的信息存放于指定的CDataItem数据集DataTable的DataRow(DSWorkflow.CDataItem类型)内，
        /// 并返回该DataRow(DSWorkflow.CDataItem类型)的实例。
        /// </summary>
        /// <param name="dataItemId">信息项编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定信息项的信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定信息项的信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的信息项时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的信息项的信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定信息项的信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.CDataItem类型)的实例。
        /// DSWorkflow.CDataItem类型表示工作流管理程序DataSet类的实例的CDataItemTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.CDataItem Workflow_VXBMC_DataItem_Select(Guid dataItemId, DSWorkflow ds, bool throwErrorOnNotFound)
		{
            BxAssert.ArgNotNull(dataItemId, "dataItemId");
            BxAssert.ArgNotNull(ds, "ds");

            string filterExpr = "C_OID = '" + dataItemId.ToString() + "'";
            // A fresh WorkflowDBDF per select means two calls sharing the same ds share no reader
            // object, only the DataSet.
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBC_DataItem_Select(ds.CDataItemTable, filterExpr, false);

            // Looked up by key after the fill. If the fill added nothing and no earlier row has
            // this key, the result is null and the flag decides what happens next.
            DSWorkflow.CDataItem row = ds.CDataItemTable.FindByC_OID(dataItemId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CDataItem row from the database, dataItemId = '" + dataItemId.ToString()  + "'.");

            return row;
        }
        
        /// <summary>
        /// 查询CAuditLogEntry表中指定的日志登记项的信息。
        /// 将指定的日志登记项的信息存放于指定的CAuditLogEntry数据集DataTable的DataRow(DSWorkflow.CAuditLogEntry类型)内，
        /// 并返回该DataRow(DSWorkflow.CAuditLogEntry类型)的实例。
        /// </summary>
        /// <param name="auditLogEntryId">日志登记项编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定日志登记项的信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定日志登记项的信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的日志登记项时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的日志登记项的信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定日志登记项的信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.CAuditLogEntry类型)的实例。
        /// DSWorkflow.CAuditLogEntry类型表示工作流管理程序DataSet类的实例的CAuditLogEntryTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.CAuditLogEntry Workflow_VXBMC_AuditLogEntry_Select(Guid auditLogEntryId, DSWorkflow ds, bool throwErrorOnNotFound)
		{
            BxAssert.ArgNotNull(auditLogEntryId, "auditLogEntryId");
            BxAssert.ArgNotNull(ds, "ds");

            // The audit entry is matched on C_OID like the other C-tables. The GUID text is quoted
            // inside the filter, e.g. C_OID = '…'.
            string filterExpr = "C_OID = '" + auditLogEntryId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBC_AuditLogEntry_Select(ds.CAuditLogEntryTable, filterExpr, false);

            // Returns the entry as it sits in ds.CAuditLogEntryTable after the fill, not a
            // detached copy.
            DSWorkflow.CAuditLogEntry row = ds.CAuditLogEntryTable.FindByC_OID(auditLogEntryId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CAuditLogEntry row from the database, auditLogEntryId = '" + auditLogEntryId.ToString()  + "'.");

            return row;
        }

        /// <summary>
        /// 查询CWorkList表中指定的工作清单的信息。
        /// 将指定的工作清单的信息存放于指定的CWorkList数据集DataTable的DataRow(DSWorkflow.CWorkList类型)内，
        /// 并返回该DataRow(DSWorkflow.CWorkList类型)的实例。
        /// </summary>
        /// <param name="workListId">工作清单编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定工作清单的信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定工作清单的信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的工作清单时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的工作清单的信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定工作清单的信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.CWorkList类型)的实例。
        /// DSWorkflow.CWorkList类型表示工作流管理程序DataSet类的实例的CWorkListTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.CWorkList Workflow_VXBMC_WorkList_Select(Guid workListId, DSWorkflow ds, bool throwErrorOnNotFound)
		{
            BxAssert.ArgNotNull(workListId, "workListId");
            BxAssert.ArgNotNull(ds, "ds");

            string filterExpr = "C_OID = '" + workListId.ToString() + "'";
            // Each call reads the connection string once through WFConnectionString before
            // constructing the reader.
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBC_WorkList_Select(ds.CWorkListTable, filterExpr, false);

            DSWorkflow.CWorkList row = ds.CWorkListTable.FindByC_OID(workListId);
            // The exception text repeats the id in the same hyphenated form that was used in the
            // filter, so the failing lookup can be matched to its filter.
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CWorkList row from the database, workListId = '" + workListId.ToString() + "'.");

            return row;
        }

        /// <summary>
        /// 查询CResourceTool表中指定的资源工具的资料。
        /// 将指定的资源工具的资料存放于指定的CResourceTool数据集DataTable的DataRow(DSWorkflow.CResourceTool类型)内，
        /// 并返回该DataRow(DSWorkflow.CResourceTool类型)的实例。
        /// </summary>
        /// <param name="resourceToolId">资源工具编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定资源工具的资料不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定资源工具的资料存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的资源工具时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的资源工具的资料时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定资源工具的资料被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.CResourceTool类型)的实例。
        /// DSWorkflow.CResourceTool类型表示工作流管理程序DataSet类的实例的CResourceToolTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.CResourceTool Workflow_VXBMC_ResourceTool_Select(Guid resourceToolId, DSWorkflow ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull(resourceToolId, "resourceToolId");
            BxAssert.ArgNotNull(ds, "ds");

            // ResourceTool follows the same C_OID pattern; the fill goes to ds.CResourceToolTable.
            string filterExpr = "C_OID = '" + resourceToolId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBC_ResourceTool_Select(ds.CResourceToolTable, filterExpr, false);

            DSWorkflow.CResourceTool row = ds.CResourceToolTable.FindByC_OID(resourceToolId);
            // Throws only when the row is missing and the flag is true. Any failure inside the
            // fill itself passes through unchanged, because nothing here catches it.
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CResourceTool row from the database, resourceToolId = '" + resourceToolId.ToString() + "'.");

            return row;
        }

        /// <summary>
        /// 查询AFlow表中指定流程的资料。  
        /// 将指定流程的资料存放于指定的AFlow数据集DataTable的DataRow(DSWorkflow.AFlow类型)内，
        /// 并返回该DataRow(DSWorkflow.AFlow类型)的实例。
        /// </summary>
        /// <param name="flowId">流程编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定流程的资料不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定流程的资料存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的流程时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的流程的资料时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定流程的资料被存放于工作流管理程序DataSet类的实例的相应DataTable内。
        /// DSWorkflow.AFlow类型表示工作流管理程序DataSet类的实例的AFlowTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.AFlow Workflow_VXBMA_Flow_Select(Guid flowId, DSWorkflow ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull(flowId, "flowId");
            BxAssert.ArgNotNull(ds, "ds");

            // The A-tables are keyed on C_OID just like the C-tables above. Only the reader method
            // and the target table, AFlowTable, change.
            string filterExpr = "C_OID = '" + flowId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBA_Flow_Select(ds.AFlowTable, filterExpr, false);

            // The key lookup in ds.AFlowTable picks out the flow with flowId. A true flag
            // guarantees a non-null row on return.
            DSWorkflow.AFlow row = ds.AFlowTable.FindByC_OID(flowId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read AFlow row from the database, flowId = '" + flowId.ToString() + "'.");

            return row;
        }

        /// <summary>
        /// 查询ARelatedProcess表中指定相关过程的信息。
        /// 将指定相关过程的信息存放于指定的ARelatedProcess数据集DataTable的DataRow(DSWorkflow.ARelatedProcess类型)内，
        /// 并返回该DataRow(DSWorkflow.ARelatedProcess类型)的实例。
        /// </summary>
        /// <param name="relatedProcessId">相关过程编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定相关过程的信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定相关过程的信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的相关过程时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的相关过程的信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定相关过程的信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.ARelatedProcess类型)的实例。
        /// DSWorkflow.ARelatedProcess类型表示工作流管理程序DataSet类的实例的ARelatedProcessTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.ARelatedProcess Workflow_VXBMA_RelatedProcess_Select(Guid relatedProcessId, DSWorkflow ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull(relatedProcessId, "RelatedProcess id");
            BxAssert.ArgNotNull(ds, "ds");

            // Same filter form, applied to ARelatedProcess, with the GUID in its default string
            // form.
            string filterExpr = "C_OID = '" + relatedProcessId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBA_RelatedProcess_Select(ds.ARelatedProcessTable, filterExpr, false);

            // The row is found by C_OID in ds.ARelatedProcessTable. A row loaded into that table
            // by an earlier call with the same id also counts.
            DSWorkflow.ARelatedProcess row = ds.ARelatedProcessTable.FindByC_OID(relatedProcessId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read ARelatedProcess row from the database, relatedProcessId = '" + relatedProcessId.ToString() + "'.");

            return row;
        }

        /// <summary>
        /// 查询AWorkItem表中指定的流程实例执行的信息。
        /// 将指定的流程实例执行的信息存放于指定的AWorkItem数据集DataTable的DataRow(DSWorkflow.AWorkItem类型)内，
        /// 并返回该DataRow(DSWorkflow.AWorkItem类型)的实例。
        /// </summary>
        /// <param name="workItemId">流程实例执行编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定流程实例的信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定流程实例的信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的流程实例时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的流程实例的信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定相应的流程实例的信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.AWorkItem类型)的实例。
        /// DSWorkflow.AWorkItem类型表示工作流管理程序DataSet类的实例的AWorkItemTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.AWorkItem Workflow_VXBMA_WorkItem_Select(Guid workItemId, DSWorkflow ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull(workItemId, "workItemId");
            BxAssert.ArgNotNull(ds, "ds");

            // Work items use the same C_OID key, so the filter and the finder both refer to that
            // column.
            string filterExpr = "C_OID = '" + workItemId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBA_WorkItem_Select(ds.AWorkItemTable, filterExpr, false);

            // With the flag false and no matching work item, the method returns null and
            // ds.AWorkItemTable gains no row for this id.
            DSWorkflow.AWorkItem row = ds.AWorkItemTable.FindByC_OID(workItemId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read AWorkItem row from the database, workItemId = '" + workItemId.ToString() + "'.");

            return row;
        }

        /// <summary>
        /// 查询RActivity_child表中指定的活动关系的信息。
        /// 将指定的活动关系的信息存放于指定的RActivity_child数据集DataTable的DataRow(DSWorkflow.RActivity_child类型)内，
        /// 并返回该DataRow(DSWorkflow.RActivity_child类型)的实例。
        /// </summary>
        /// <param name="childId">活动关系编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定活动关系的信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定活动关系的信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的活动关系时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的活动关系的信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定活动关系的信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.RActivity_child类型)的实例。
        /// DSWorkflow.RActivity_child类型表示工作流管理程序DataSet类的实例的RActivity_childTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.RActivity_child Workflow_VXBMR_Activity_child_Select(Guid childId, DSWorkflow ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull(childId, "childId");
            BxAssert.ArgNotNull(ds, "ds");

            // This table is matched and looked up by rChild instead of C_OID. The filter column
            // and the finder on the lookup below must stay in step, or a loaded row will not be
            // found.
            string filterExpr = "rChild = '" + childId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBR_Activity_child_Select(ds.RActivity_childTable, filterExpr, false);

            // FindByrChild uses rChild as the table's key, so at most one row is returned for a
            // given childId.
            DSWorkflow.RActivity_child row = ds.RActivity_childTable.FindByrChild(childId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read RActivity_child row from the database, childId = '" + childId.ToString() + "'.");

            return row;
        }

        /// <summary>
        /// 查询RDataItem_producing表中指定的信息项产生关系的信息。
        /// 将指定的信息项产生关系的信息存放于指定的RDataItem_producing数据集DataTable的DataRow(DSWorkflow.RDataItem_producing类型)内，
        /// 并返回该DataRow(DSWorkflow.RDataItem_producing类型)的实例。
        /// </summary>
        /// <param name="usingId">信息项产生关系编码。</param>
        /// <param name="ds">工作流管理程序DNVS.BRIX.Workflow的DataSet类的实例。</param>
        /// <param name="throwErrorOnNotFound">
        /// 当指定信息项产生关系的信息不存在时，函数是抛出InvalidOperationException的异常；
        /// 还是不将指定信息项产生关系的信息存放于工作流管理程序DataSet类的实例的相应DataTable内且返回null。
        /// true, 在不存在相应的信息产生关系时，抛出错误；即，返回的实例始终 != null。
        /// false, 在不存在相应的信息产生关系的信息时，不抛出错误；即，返回的实例可以 == null。
        /// </param>
        /// <returns>
        /// 指定信息项产生关系的信息被存放于工作流管理程序DataSet类的实例的相应DataTable内，
        /// 并返回该DataRow(DSWorkflow.RDataItem_producing类型)的实例。
        /// DSWorkflow.RDataItem_producing类型表示工作流管理程序DataSet类的实例的RDataItem_producingTable的DataRow的类型。
        /// </returns>
        public DSWorkflow.RDataItem_producing Workflow_VXBMR_DataItem_producing_Select(Guid usingId, DSWorkflow ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull(usingId, "usingId");
            BxAssert.ArgNotNull(ds, "ds");

            // Keyed on rUsing rather than C_OID, so the filter reads rUsing = '<guid>'. This
            // column must match the one used by FindByrUsing below.
            string filterExpr = "rUsing = '" + usingId.ToString() + "'";
            WorkflowDBDF writeDF = new WorkflowDBDF(WFConnectionString);
            writeDF.WF_VBR_DataItem_producing_Select(ds.RDataItem_producingTable, filterExpr, false);

            // Looks the row up by rUsing in ds.RDataItem_producingTable. Earlier rows with other
            // rUsing values do not affect the result.
            DSWorkflow.RDataItem_producing row = ds.RDataItem_producingTable.FindByrUsing(usingId);
            if (row == null && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read RDataItem_producing row from the database, usingId = '" + usingId.ToString() + "'.");

            return row;
        }

        /// <summary>
        /// Nothing to set up, since the class holds no state.
        /// </summary>
        public SelectOracleDF()
        {
        }
	}
}
