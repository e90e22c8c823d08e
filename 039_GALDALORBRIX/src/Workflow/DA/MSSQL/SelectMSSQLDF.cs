using System;

using GALDALOR.BRIX.Basis;
using DSW = GALDALOR.BRIX.Workflow.DSWorkflow;


namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
	/// <summary>
	/// The select data access class for the MSSQL workflow database.
	/// </summary>
	public class SelectMSSQLDF : ISelectDF
	{
		/// <summary>Returns the connection string for the MSSQL database.</summary>
		private static string WFConnectionString
		{
			// The connection string is looked up by the name "WorkflowMSSQL" on every access, so
			// each select below uses the setting that is current at call time.
			get { return DataObjectUtility.GetConnectionString("WorkflowMSSQL"); }
		}


		#region Select methods for the CProjectInfo table/class

		/// <summary>
		/// Select method for the CProjectInfo database table.
		/// </summary>
		/// <param name="projectInfoId">The identifier of the project to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the CProjectInfo table.</returns>
		public DSW.CProjectInfo Workflow_VXBMC_ProjectInfo_Select(System.Guid projectInfoId, DSW ds, bool throwErrorOnNotFound)
		{
			// Every select in this class follows the same order: check arguments, build a filter
			// on the key column, fill the table, then look the row up in the dataset by key.
			BxAssert.ArgNotNull(projectInfoId, "projectInfoId");
			BxAssert.ArgNotNull(ds, "ds");

			// Guid.ToString() gives the 36-character hyphenated form, so the filter reads C_OID =
			// 'xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx'. The key column name must match the column
			// that FindByC_OID uses below.
			string filter = "C_OID = '" + projectInfoId.ToString() + "'";

			// A new WorkflowDBDF is created for each call, and this class keeps no connection
			// state between selects.
			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			// The rows are loaded into the caller's table in ds. Rows already in that table stay
			// there, so the dataset builds up over repeated selects.
			wfDF.WF_VXBMC_ProjectInfo_Select(ds.CProjectInfoTable, filter, false);

			// The row is found in the in-memory table, not in the database result. A row with this
			// key that was loaded earlier into ds is also returned.
			DSW.CProjectInfo projectInfoRow = ds.CProjectInfoTable.FindByC_OID(projectInfoId);
			// When throwErrorOnNotFound is false, a missing row is reported only by the null
			// return value, and callers must check for it.
			if (projectInfoRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read CProjectInfo row from the database, projectInfoId = '" + projectInfoId.ToString() + "'.");

			return projectInfoRow;
		}
		#endregion


		#region Select methods for the CRole table/class

		/// <summary>
		/// Select method for the CRole database table.
		/// </summary>
		/// <param name="roleId">The identifier of the role to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the CRole table.</returns>
		public DSW.CRole Workflow_VXBMC_Role_Select(System.Guid roleId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(roleId, "roleId");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + roleId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMC_Role_Select(ds.CRoleTable, filter, false);

			DSW.CRole roleRow = ds.CRoleTable.FindByC_OID(roleId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (roleRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read CRole row from the database, roleId = '" + roleId.ToString() + "'.");

			return roleRow;
		}
		#endregion


		#region Select methods for the CActivity table/class

		/// <summary>
		/// Select method for the CActivity database table.
		/// </summary>
		/// <param name="activityId">The identifier of the activity to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the CActivity table.</returns>
		public DSW.CActivity Workflow_VXBMC_Activity_Select(System.Guid activityId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(activityId, "activityId");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + activityId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMC_Activity_Select(ds.CActivityTable, filter, false);

			DSW.CActivity activityRow = ds.CActivityTable.FindByC_OID(activityId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (activityRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read CActivity row from the database, activityId = '" + activityId.ToString() + "'.");

			return activityRow;
		}
		#endregion


		#region Select methods for the CDataItem table/class

		/// <summary>
		/// Select method for the CDataItem database table.
		/// </summary>
		/// <param name="dataItemId">The identifier of the data item to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the CDataItem table.</returns>
		public DSW.CDataItem Workflow_VXBMC_DataItem_Select(System.Guid dataItemId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(dataItemId, "dataItemId");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + dataItemId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMC_DataItem_Select(ds.CDataItemTable, filter, false);

			DSW.CDataItem dataItemRow = ds.CDataItemTable.FindByC_OID(dataItemId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (dataItemRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read CDataItem row from the database, dataItemId = '" + dataItemId.ToString() + "'.");

			return dataItemRow;
		}
		#endregion

		#region Select methods for the CAuditLogEntry table/class
		/// <summary>
		/// Select method for the CAuditLogEntry database table.
		/// </summary>
		/// <param name="auditLogEntryId">The identifier of the audit log entry item to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the CAuditLogEntry table.</returns>
		public DSW.CAuditLogEntry Workflow_VXBMC_AuditLogEntry_Select(System.Guid auditLogEntryId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(auditLogEntryId, "auditLogEntryId");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + auditLogEntryId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMC_AuditLogEntry_Select(ds.CAuditLogEntryTable, filter, false);

			DSW.CAuditLogEntry auditLogEntryRow = ds.CAuditLogEntryTable.FindByC_OID(auditLogEntryId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (auditLogEntryRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read CAuditLogEntry row from the database, auditLogEntryId = '" + auditLogEntryId.ToString() + "'.");

			return auditLogEntryRow;
		}
		#endregion

		#region Select methods for the CWorkList table/class

		/// <summary>
		/// Select method for the CWorkList database table.
		/// </summary>
		/// <param name="workListId">The identifier of the work list to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the CWorkList table.</returns>
		public DSW.CWorkList Workflow_VXBMC_WorkList_Select(System.Guid workListId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(workListId, "workListId");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + workListId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMC_WorkList_Select(ds.CWorkListTable, filter, false);

			DSW.CWorkList workListRow = ds.CWorkListTable.FindByC_OID(workListId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (workListRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read CWorkList row from the database, workListId = '" + workListId.ToString() + "'.");

			return workListRow;
		}
		#endregion


		#region Select methods for the CResourceTool table/class

		/// <summary>
		/// Select method for the CResourceTool database table.
		/// </summary>
		/// <param name="resourceToolId">The identifier of the resource tool to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the CResourceTool table.</returns>
		public DSW.CResourceTool Workflow_VXBMC_ResourceTool_Select(System.Guid resourceToolId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(resourceToolId, "resourceToolId");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + resourceToolId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMC_ResourceTool_Select(ds.CResourceToolTable, filter, false);

			DSW.CResourceTool resourceToolRow = ds.CResourceToolTable.FindByC_OID(resourceToolId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (resourceToolRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read CResourceTool row from the database, resourceToolId = '" + resourceToolId.ToString() + "'.");

			return resourceToolRow;
		}
		#endregion


		#region Select methods for the AFlow table/class

		/// <summary>
		/// Select method for the AFlow database table.
		/// </summary>
		/// <param name="flowId">The identifier of the flow to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the AFlow table.</returns>
		public DSW.AFlow Workflow_VXBMA_Flow_Select(System.Guid flowId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(flowId, "flowId");
			BxAssert.ArgNotNull(ds, "ds");

			// This table is in the VXBMA group, but it is keyed by C_OID in the same way as the
			// VXBMC tables above.
			string filter = "C_OID = '" + flowId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMA_Flow_Select(ds.AFlowTable, filter, false);

			DSW.AFlow flowRow = ds.AFlowTable.FindByC_OID(flowId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (flowRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read AFlow row from the database, flowId = '" + flowId.ToString() + "'.");

			return flowRow;
		}
		#endregion


		#region Select methods for the ARelatedProcess table/class

		/// <summary>
		/// Select method for the ARelatedProcess database table.
		/// </summary>
		/// <param name="relatedProcessId">The identifier of the relatedProcess to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the ARelatedProcess table.</returns>
		public DSW.ARelatedProcess Workflow_VXBMA_RelatedProcess_Select(System.Guid relatedProcessId, DSW ds, bool throwErrorOnNotFound)
		{
			// The name passed here differs from the parameter name, so argument errors will report
			// "RelatedProcess id".
			BxAssert.ArgNotNull(relatedProcessId, "RelatedProcess id");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + relatedProcessId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMA_RelatedProcess_Select(ds.ARelatedProcessTable, filter, false);

			DSW.ARelatedProcess relatedProcessRow = ds.ARelatedProcessTable.FindByC_OID(relatedProcessId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (relatedProcessRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read ARelatedProcess row from the database, relatedProcessId = '" + relatedProcessId.ToString() + "'.");

			return relatedProcessRow;
		}
		#endregion

		#region Select methods for the AWorkItem table/class

		/// <summary>
		/// Select method for the AWorkItem database table.
		/// </summary>
		/// <param name="workItemId">The identifier of the workItem to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the AWorkItem table.</returns>
		public DSW.AWorkItem Workflow_VXBMA_WorkItem_Select(System.Guid workItemId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(workItemId, "workItemId");
			BxAssert.ArgNotNull(ds, "ds");

			// The filter uses the same C_OID key as FindByC_OID below. The two must be changed
			// together.
			string filter = "C_OID = '" + workItemId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMA_WorkItem_Select(ds.AWorkItemTable, filter, false);

			DSW.AWorkItem workItemRow = ds.AWorkItemTable.FindByC_OID(workItemId);
			// Returns null instead of throwing when throwErrorOnNotFound is false.
			if (workItemRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read AWorkItem row from the database, workItemId = '" + workItemId.ToString() + "'.");

			return workItemRow;
		}
		#endregion


		#region Select methods for the RActivity_child table/class

		/// <summary>
		/// Select method for the RActivity_child database table.
		/// </summary>
		/// <param name="childId">The identifier of the child to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the RActivity_child table.</returns>
		public DSW.RActivity_child Workflow_VXBMR_Activity_child_Select(System.Guid childId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(childId, "childId");
			BxAssert.ArgNotNull(ds, "ds");

			// This relation table is keyed on the child side (rChild), not on C_OID. The filter
			// column and FindByrChild below must stay the same, so at most one row per child is
			// returned.
			string filter = "rChild = '" + childId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMR_Activity_child_Select(ds.RActivity_childTable, filter, false);

			// The lookup uses rChild because that is the key of this table in the dataset.
			DSW.RActivity_child activity_childRow = ds.RActivity_childTable.FindByrChild(childId);
			if (activity_childRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read RActivity_child row from the database, childId = '" + childId.ToString() + "'.");

			return activity_childRow;
		}
		#endregion


		#region Select methods for the RDataItem_producing table/class

		/// <summary>
		/// Select method for the RDataItem_producing database table.
		/// </summary>
		/// <param name="usingId">The identifier of the using to select.</param>
		/// <param name="ds">A DataSet conforming to the <see cref="DSW"/> schema.</param>
		/// <param name="throwErrorOnNotFound">If true, then throw an exception if no row is found in the database with the supplied identifier.</param>
		/// <returns>The row in the RDataItem_producing table.</returns>
		public DSW.RDataItem_producing Workflow_VXBMR_DataItem_producing_Select(System.Guid usingId, DSW ds, bool throwErrorOnNotFound)
		{
			BxAssert.ArgNotNull(usingId, "usingId");
			BxAssert.ArgNotNull(ds, "ds");

			// This relation is keyed on rUsing, so a single row per using identifier is returned.
			// The filter column and FindByrUsing below must stay the same.
			string filter = "rUsing = '" + usingId.ToString() + "'";

			WorkflowDBDF wfDF = new WorkflowDBDF(WFConnectionString);
			wfDF.WF_VXBMR_DataItem_producing_Select(ds.RDataItem_producingTable, filter, false);

			// The lookup uses rUsing because that is the key of this table in the dataset.
			DSW.RDataItem_producing dataItem_producingRow = ds.RDataItem_producingTable.FindByrUsing(usingId);
			if (dataItem_producingRow == null && throwErrorOnNotFound) 
				throw new InvalidOperationException("Cannot read RDataItem_producing row from the database, usingId = '" + usingId.ToString() + "'.");

			return dataItem_producingRow;
		}
		#endregion
	}
}
