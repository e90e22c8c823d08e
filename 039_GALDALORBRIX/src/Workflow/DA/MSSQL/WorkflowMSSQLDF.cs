/*
 * Moves workflow data between a typed DSWorkflow dataset and SQL Server, mostly through stored
 * procedures. Each public method that opens a connection gets it from the base class, hands the
 * base class transaction SQLTX to its command or data-object calls, and calls CloseConnection in a
 * finally block, so the work can run inside a transaction owned by the caller. Reads fill a new
 * dataset through SqlDataAdapter table mappings, with constraints off during the fill.
 * CommitChanges writes added, modified and deleted rows table by table in a fixed order. Activity
 * searches turn a comma separated criteria string into procedure parameters plus an in-memory date
 * filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using GALDALOR.BRIX.Basis;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL {
	
    /// <summary>
    /// Data Facade Class for handling  DataObjects.
    /// </summary>
    public class WorkflowMSSQLDF : DataFacadeSQLBase, IWorkflowDF
    {
		#region [ Constructors ]

		/// <summary>
		/// Initializes a new instance of the <see cref="GALDALOR.BRIX.Workflow.DA.MSSQL.WorkflowMSSQLDF"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public WorkflowMSSQLDF(string connectionString) : base(connectionString) 
		{
		}

		#endregion

		#region IWorkflowDF Members

		#region * CommitChanges methods 

		/// <summary>
		/// Commits the changes to the underlying SQLServer database. 
		/// </summary>
		/// <param name="ds">
		/// The dataset holding deleted, added and modified DataRows that will be 
		/// propagated to the underlying database.
		/// </param>
		/// Exceptions are logged to a file.
		public void CommitChanges( DSWorkflow ds ) {
			// A null dataset is not treated as an error: the method only traces at info level and
			// returns without opening a connection or writing anything.
			if (ds == null) {
				Trace.WriteLineIf(Tracing.Write.TraceInfo, "WorkflowMSSQLDF.CommitChanges: ds == null");
			} else
            {
                // update the aggregated attributes
                // if there is a project info marked as modified, then the root activity if it is there
                // is also marked as modified and the update of the aggregated attributes will not be
                // executed inside the trigger while update on the database.

                foreach (DSWorkflow.CProjectInfo projectInfo in ds.CProjectInfoTable)
                {
                    // Deleted project info rows are skipped because reading the current column
                    // values of a deleted DataRow throws DeletedRowInaccessibleException; no
                    // aggregated attributes are recomputed for them.
                    if (projectInfo.RowState != DataRowState.Deleted)
                    {
                        // FindRoot may return null. An activity it returns whose mRootOID column
                        // holds a value is discarded, so only an activity with a null mRootOID is
                        // kept as the candidate root for aggregation.
                        DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(projectInfo);
                        if (rootActivity != null && rootActivity.IsmRootOIDNull() == false)
                            rootActivity = null;

                        // if there is a project info marked as modified, then the root activity if it is there
                        // is also marked as modified and the update of the aggregated attributes will not be
                        // executed inside the trigger while update on the database.
                        if (projectInfo.mRootActivityOID != Guid.Empty)
                        {
                            // When the project info names a root activity, that activity wins if
                            // it is loaded in this dataset. If it is not loaded but FindRoot found
                            // a candidate, mRootActivityOID is reset to Guid.Empty, which leaves
                            // the project info row in the Modified state. Example:
                            // mRootActivityOID = X, X is not in CActivityTable, candidate R was
                            // found, so rootActivity stays R and the column becomes Guid.Empty.
                            DSWorkflow.CActivity modifiedRootActivity = ds.CActivityTable.FindByC_OID(projectInfo.mRootActivityOID);
                            if (modifiedRootActivity != null)
                                rootActivity = modifiedRootActivity;
                            else if (rootActivity != null)
                                projectInfo.mRootActivityOID = Guid.Empty;
                        }

                        // Aggregation runs only for a root that exists and is not deleted, and it
                        // runs before the C_UID stamping below, so any rows it changes are stamped
                        // and picked up by the write passes like every other change.
                        if (rootActivity != null && rootActivity.RowState != DataRowState.Deleted)
                            ProjectInfoDSF.UpdateAggregatedProjectInfoAttributes(rootActivity);
                    }
                }

                // Set C_UID on all changed rows
			    string currentUserId = this.UserInfo.UserName;
			    // Every changed row receives the current user name before any statement is sent;
			    // the same value is also handed to every Delete call further down.
			    DataObjectUtility.SetC_UIDOnChangedRows(ds, currentUserId);

				// Any failure inside this block is traced at error level and rethrown, and the
				// connection is closed in every case. This method itself never commits or rolls
				// back, so what happens to rows already sent before a failure depends on the
				// transaction held in SQLTX.
				try {
					// Open the connection (if not already open) and retrieve the 
					// SQLTransaction object (may be null). 
					SqlConnection connection = this.OpenSQLConnection();
					// The same connection and transaction object are passed to every data-object
					// call, so all inserts, updates and deletes of one commit go through a single
					// connection.
					SqlTransaction transaction = this.SQLTX;

					// Changes must be commited for the DataTables in such an order that 
					// CF/RI is fullfilled.

			        DSWorkflow.CActivityDataTable CActivityDataTable  = ds.CActivityTable;
			        DSWorkflow.AFlowDataTable AFlowDataTable  = ds.AFlowTable;
			        DSWorkflow.CDataItemDataTable CDataItemDataTable  = ds.CDataItemTable;
			        DSWorkflow.RDataItem_producingDataTable RDataItem_producingDataTable  = ds.RDataItem_producingTable;
			        DSWorkflow.CResourceToolDataTable CResourceToolDataTable  = ds.CResourceToolTable;
			        DSWorkflow.RActivity_childDataTable RActivity_childDataTable  = ds.RActivity_childTable;
			        DSWorkflow.ARelatedProcessDataTable ARelatedProcessDataTable  = ds.ARelatedProcessTable;
			        DSWorkflow.CWorkListDataTable CWorkListDataTable  = ds.CWorkListTable;
			        DSWorkflow.AWorkItemDataTable AWorkItemDataTable  = ds.AWorkItemTable;
			        DSWorkflow.CAuditLogEntryDataTable CAuditLogEntryDataTable  = ds.CAuditLogEntryTable;
			        DSWorkflow.CProjectInfoDataTable CProjectInfoDataTable  = ds.CProjectInfoTable;
			        DSWorkflow.CRoleDataTable CRoleDataTable  = ds.CRoleTable;

					// Added records
			        foreach (DSWorkflow.CProjectInfo row in CProjectInfoDataTable.Select("", "", DataViewRowState.Added)) {
						// Select with an empty filter, an empty sort and DataViewRowState.Added
						// returns, as an array, only the rows added since the last AcceptChanges.
						// Inserts run table by table: project infos, roles, activities, data
						// items, producing relations, resource tools, flows, work lists, work
						// items, audit log entries, child relations and related processes, so each
						// table is written after all tables listed before it.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert CProjectInfo, C_OID = '" + row.C_OID.ToString() + "'");
						// Each data object builds and runs its own statement for the row; an
						// exception here stops the remaining inserts and skips the update and
						// delete passes entirely.
						CProjectInfoDO.Insert(row, connection, transaction);
					}
			        foreach (DSWorkflow.CRole row in CRoleDataTable.Select("", "", DataViewRowState.Added)) {
						// Roles are inserted right after project infos and before activities.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert CRole, C_OID = '" + row.C_OID.ToString() + "'");
						CRoleDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CActivity row in CActivityDataTable.Select("", "", DataViewRowState.Added)) {
						// Activities follow project infos and roles and come before data items,
						// flows, work items and the relation tables.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert CActivity, C_OID = '" + row.C_OID.ToString() + "'");
						CActivityDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CDataItem row in CDataItemDataTable.Select("", "", DataViewRowState.Added)) {
						// Data items go in right after activities.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert CDataItem, C_OID = '" + row.C_OID.ToString() + "'");
						CDataItemDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.RDataItem_producing row in RDataItem_producingDataTable.Select("", "", DataViewRowState.Added)) {
						// Relation rows are traced by their rProducing and rUsing pair instead of
						// a C_OID.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert RDataItem_producing, rProducing = '" + row.rProducing.ToString() + "', rUsing = '" + row.rUsing.ToString() + "'");
						RDataItem_producingDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CResourceTool row in CResourceToolDataTable.Select("", "", DataViewRowState.Added)) {
						// Resource tools are inserted after the producing relations and before
						// flows.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert CResourceTool, C_OID = '" + row.C_OID.ToString() + "'");
						CResourceToolDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.AFlow row in AFlowDataTable.Select("", "", DataViewRowState.Added)) {
						// Flows are inserted after activities, data items and resource tools.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert AFlow, C_OID = '" + row.C_OID.ToString() + "'");
						AFlowDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CWorkList row in CWorkListDataTable.Select("", "", DataViewRowState.Added)) {
						// Work lists go in before the work items inserted next.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert CWorkList, C_OID = '" + row.C_OID.ToString() + "'");
						CWorkListDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.AWorkItem row in AWorkItemDataTable.Select("", "", DataViewRowState.Added)) {
						// Work items are inserted after work lists and activities.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert AWorkItem, C_OID = '" + row.C_OID.ToString() + "'");
						AWorkItemDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CAuditLogEntry row in CAuditLogEntryDataTable.Select("", "", DataViewRowState.Added)) {
						// Audit log entries are inserted near the end of the pass, after work
						// items.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert CAuditLogEntry, C_OID = '" + row.C_OID.ToString() + "'");
						CAuditLogEntryDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.RActivity_child row in RActivity_childDataTable.Select("", "", DataViewRowState.Added)) {
						// The parent-child relation, traced by rParent and rChild, is inserted
						// only after every added activity of this commit has been inserted.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert RActivity_child, rParent = '" + row.rParent.ToString() + "', rChild = '" + row.rChild.ToString() + "'");
						RActivity_childDO.Insert(row, connection, transaction);
					}
        	        foreach (DSWorkflow.ARelatedProcess row in ARelatedProcessDataTable.Select("", "", DataViewRowState.Added)) {
						// Related-process rows are the last inserts and are traced by
						// rRelatedParent and rRelatedChild.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Insert ARelatedProcess, rRelatedParent = '" + row.rRelatedParent.ToString() + "', rRelatedChild = '" + row.rRelatedChild.ToString() + "'");
						ARelatedProcessDO.Insert(row, connection, transaction);
					}

        	        // Modified records
			        foreach (DSWorkflow.CProjectInfo row in CProjectInfoDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						// The update pass runs only after every insert, in the same table order,
						// so an updated row can refer to a row inserted earlier in this call.
						// ModifiedCurrent selects the rows in the Modified state and yields their
						// current values.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update CProjectInfo, C_OID = '" + row.C_OID.ToString() + "'");
						// Update receives the whole row, so both its current and original versions
						// are available to the data object.
						CProjectInfoDO.Update(row, connection, transaction);
					}
			        foreach (DSWorkflow.CRole row in CRoleDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						// Roles are updated right after project infos, matching the insert order.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update CRole, C_OID = '" + row.C_OID.ToString() + "'");
						CRoleDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CActivity row in CActivityDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						// Activities changed by the aggregation step at the top of this method, if
						// any, are written here.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update CActivity, C_OID = '" + row.C_OID.ToString() + "'");
						CActivityDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CDataItem row in CDataItemDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update CDataItem, C_OID = '" + row.C_OID.ToString() + "'");
						CDataItemDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.RDataItem_producing row in RDataItem_producingDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update RDataItem_producing, rProducing = '" + row.rProducing.ToString() + "', rUsing = '" + row.rUsing.ToString() + "'");
						RDataItem_producingDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CResourceTool row in CResourceToolDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update CResourceTool, C_OID = '" + row.C_OID.ToString() + "'");
						CResourceToolDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.AFlow row in AFlowDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update AFlow, C_OID = '" + row.C_OID.ToString() + "'");
						AFlowDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CWorkList row in CWorkListDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update CWorkList, C_OID = '" + row.C_OID.ToString() + "'");
						CWorkListDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.AWorkItem row in AWorkItemDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update AWorkItem, C_OID = '" + row.C_OID.ToString() + "'");
						AWorkItemDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.CAuditLogEntry row in CAuditLogEntryDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update CAuditLogEntry, C_OID = '" + row.C_OID.ToString() + "'");
						CAuditLogEntryDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.RActivity_child row in RActivity_childDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update RActivity_child, rParent = '" + row.rParent.ToString() + "', rChild = '" + row.rChild.ToString() + "'");
						RActivity_childDO.Update(row, connection, transaction);
					}
        	        foreach (DSWorkflow.ARelatedProcess row in ARelatedProcessDataTable.Select("", "", DataViewRowState.ModifiedCurrent)) {
						// Related processes are the last updates, just as they were the last
						// inserts.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Update ARelatedProcess, rRelatedParent = '" + row.rRelatedParent.ToString() + "', rRelatedChild = '" + row.rRelatedChild.ToString() + "'");
						ARelatedProcessDO.Update(row, connection, transaction);
					}

        	        // Deleted records
			        foreach (DSWorkflow.ARelatedProcess row in ARelatedProcessDataTable.Select("", "", DataViewRowState.Deleted)) {
						// The delete pass walks the tables in the reverse of the insert order,
						// relation rows first and project infos last. A deleted row exposes only
						// its Original version, so the trace reads C_OID through
						// DataRowVersion.Original; reading row.C_OID directly would throw
						// DeletedRowInaccessibleException.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete ARelatedProcess, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						// Unlike Insert and Update, Delete also receives the current user name as
						// a separate argument.
						ARelatedProcessDO.Delete(row, currentUserId, connection, transaction);
					}
			        foreach (DSWorkflow.RActivity_child row in RActivity_childDataTable.Select("", "", DataViewRowState.Deleted)) {
						// The child relation is traced by its original rParent and rChild values.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete RActivity_child, rParent = '" + row["rParent", DataRowVersion.Original].ToString() + "', dr.rChild = '" + row["rChild", DataRowVersion.Original].ToString() + "'");
						RActivity_childDO.Delete(row, currentUserId, connection, transaction);
					}
			        foreach (DSWorkflow.CAuditLogEntry row in CAuditLogEntryDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Audit log entries are deleted after the relation rows and before work
						// items.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete CAuditLogEntry, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						CAuditLogEntryDO.Delete(row, currentUserId, connection, transaction);
					}
        	        foreach (DSWorkflow.AWorkItem row in AWorkItemDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Work items are deleted before the work lists they were inserted after.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete AWorkItem, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						AWorkItemDO.Delete(row, currentUserId, connection, transaction);
					}
        	        foreach (DSWorkflow.CWorkList row in CWorkListDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Work lists follow work items in the delete pass.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete CWorkList, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						CWorkListDO.Delete(row, currentUserId, connection, transaction);
					}
        	        foreach (DSWorkflow.AFlow row in AFlowDataTable.Select("", "", DataViewRowState.Deleted)) {
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete AFlow, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						AFlowDO.Delete(row, currentUserId, connection, transaction);
					}
        	        foreach (DSWorkflow.CResourceTool row in CResourceToolDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Resource tools are deleted after flows, the reverse of their insert
						// order.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete CResourceTool, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						CResourceToolDO.Delete(row, currentUserId, connection, transaction);
					}
        	        foreach (DSWorkflow.RDataItem_producing row in RDataItem_producingDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Producing relations are traced by their original rProducing and rUsing
						// values.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete RDataItem_producing, rProducing = '" + row["rProducing", DataRowVersion.Original].ToString() + "', rUsing = '" + row["rUsing", DataRowVersion.Original].ToString() + "'");
						RDataItem_producingDO.Delete(row, currentUserId, connection, transaction);
					}
        	        foreach (DSWorkflow.CDataItem row in CDataItemDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Data items are deleted after the producing relations and before
						// activities.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete CDataItem, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						CDataItemDO.Delete(row, currentUserId, connection, transaction);
					}
        	        foreach (DSWorkflow.CActivity row in CActivityDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Activities are deleted only after every table deleted earlier in this
						// pass has been handled.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete CActivity, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						CActivityDO.Delete(row, currentUserId, connection, transaction);
					}
			        foreach (DSWorkflow.CRole row in CRoleDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Roles are deleted after activities and before project infos.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete CRole, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						CRoleDO.Delete(row, currentUserId, connection, transaction);
					}
			        foreach (DSWorkflow.CProjectInfo row in CProjectInfoDataTable.Select("", "", DataViewRowState.Deleted)) {
						// Project infos are deleted last, after every table that was inserted
						// after them.
						Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowMSSQLDF.CommitChanges: Delete CProjectInfo, C_OID = '" + row["C_OID", DataRowVersion.Original].ToString() + "'");
						CProjectInfoDO.Delete(row, currentUserId, connection, transaction);
					}
				} catch (Exception ex) {
					// Only the message is traced; the bare throw below rethrows the same exception
					// object with its stack trace intact.
					Trace.WriteLineIf(Tracing.Write.TraceError, "WorkflowMSSQLDF.CommitChanges: Exception, e.Message = '" + ex.Message + "'");
					throw;
				}
				finally {
					// close the connection (if not controlled outside this method)
					this.CloseConnection();
				}
		}
		}

        /// <summary>
        /// Commits the changes to the underlying SQLServer database. This method is used especially for import
        /// and therefor wraps the work in a transaction that is commited or rolledback upon success in import
        /// or error during import.
        /// </summary>
        /// <param name="ds">
        /// The dataset holding deleted, added and modified DataRows that will be 
        /// propagated to the underlying database.
        /// </param>
        /// Exceptions are logged to a file.
        public void CommitImport( DSWorkflow ds ) {
            // The root is looked up over the whole dataset rather than per project info as in
            // CommitChanges, and aggregation is skipped when no root is found or the root row is
            // deleted.
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(ds);
            if (rootActivity != null && rootActivity.RowState != DataRowState.Deleted)
                ProjectInfoDSF.UpdateAggregatedProjectInfoAttributes(rootActivity);

            // Set C_UID on all changed rows
		    string currentUserId = this.UserInfo.UserName;
		    // Stamps the current user name on every changed row before the connection is opened.
		    DataObjectUtility.SetC_UIDOnChangedRows(ds, currentUserId);


            try
            {
                // Open the connection (if not already open) and retrieve the 
				// SQLTransaction object (may be null). 
				SqlConnection connection = this.OpenSQLConnection();
				SqlTransaction transaction = this.SQLTX;


                if (ds != null)
				{
				}
			}
            finally
            {
                // Runs even when opening the connection throws, as in the other methods.
                this.CloseConnection();
			}
		}
		
		#endregion

		#region * GetActivities methods
			
		/// <summary>
		/// Gets all root activities.
		/// </summary>
		/// <param name="isTemplate">If true gets the template else gets the activity.</param>
		/// <returns>
		/// A dataset with rows from table CActivity with matching searchstring
		/// </returns>
		public DSWorkflow GetAllRootActivities(bool isTemplate)
		{
			// Builds a context holding one Boolean property, RootsOnly = true, serialises it to
			// the comma separated form that GetActivities parses back, and searches with AND. For
			// activity searches AddSearchCriteria turns it into @rootsOnly = 1; for template
			// searches RootsOnly is not read, so only @activeOnly = 0 is sent.
			ContextPropertyCollection contexts = new ContextPropertyCollection();
			string propertyName = "RootsOnly";
			contexts[propertyName] = new ContextProperty(propertyName, true, PropertyType.Boolean);
			return this.GetActivities(contexts.GetCommaSeparatedContext(),true, isTemplate);
		}


		/// <summary>
		/// Gets all activities, optionally subset by specified search string.
		/// </summary>
		/// <param name="searchCriteria">
		/// Example : "CActivity.mName=XXX%;CActivity.mActivityGroup=1".
		/// </param>
		/// <param name="andCondition">
		/// Determines if condition should be and-ed (true) or or-ed (false).
		/// </param>
		/// <param name="isTemplate">If true gets the template else gets the activity.</param>
		/// <returns>
		/// A dataset with rows from table CActivity with matching searchstring
		/// </returns>
		public DSWorkflow GetActivities(string searchCriteria, bool andCondition, bool isTemplate)
		{
			// Create a target dataset and adapter
			DSWorkflow ds = new DSWorkflow();
			// dateFilter receives, through the out parameter of AddSearchCriteria, the date
			// criteria that are applied in memory after the fill instead of being sent to the
			// procedure.
			SqlDataAdapter da = new SqlDataAdapter();
			Dictionary<string, DateTime> dateFilter = null;
			
			// Create a command object
			using( SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure)) {			
				try {
					// Open the connection (if not already open) and retrieve the 
					// sqlcommand object. 
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;
					// Search procedures get a 120 second timeout instead of the SqlCommand default
					// of 30 seconds.
					cmd.CommandTimeout = 120;
                    string spName = string.Empty;
                    // Templates and ordinary activities are read by two different stored
                    // procedures, and AddSearchCriteria sends a different parameter set to each.
                    if (!isTemplate)
                        spName = "Workflow_SPXVMR_GetActivities";
                    else
                        spName = "Workflow_SPXVMR_GetTemplates";
					cmd.CommandText = spName;

					// Insert parameters into the stored procedure
					AddSearchCriteria(cmd, searchCriteria, andCondition,isTemplate, out dateFilter);

					// Set the command object, table mappings and refresh the target dataset
					da.SelectCommand = cmd;
					// Fill names the result sets of the procedure ResultSet, ResultSet1,
					// ResultSet2 and so on in the order they arrive, so the procedure must return
					// project infos, roles and activities in exactly this order.
					da.TableMappings.Add("ResultSet", "CProjectInfo");
					da.TableMappings.Add("ResultSet1", "CRole");
					da.TableMappings.Add("ResultSet2", "CActivity");
					// With MissingSchemaAction.Error, a result column or result set that has no
					// counterpart in the typed dataset makes Fill throw instead of extending the
					// schema.
					da.MissingSchemaAction = MissingSchemaAction.Error;
					// Constraints are off while the result sets load, so rows are accepted without
					// per-row checks; switching them back on validates the whole dataset at once
					// and throws ConstraintException if any row breaks a constraint, which lands
					// in the catch below where rows with errors are collected.
					ds.EnforceConstraints = false;
					da.Fill(ds,"ResultSet");
					ds.EnforceConstraints = true;
				}
					// Log an trace any Exceptions 
				catch(Exception ex) {
					// Read failures are traced through the Read switch, while CommitChanges uses
					// the Write switch.
					Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetActivities: Exception, e.Message = '" + ex.Message + "'");
					
					// The new message starts with the original exception text and, in this method,
					// gets one line per row that carries a non-empty RowError, in the form "In
					// table X: text"; the other read methods append only the first such row, after
					// a comma.
					string errMessage = ex.Message;
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errMessage += Environment.NewLine + "In table " + row.Table.TableName + ": " + row.RowError;
							}
						}
					}


					// The original exception is not kept as InnerException, so callers receive a
					// plain Exception carrying only the combined message.
					throw new Exception( errMessage );
				}
				finally {
					// close the connection (if not controlled outside this method)
					this.CloseConnection();
				}
			}


            // Activity searches drop every project info flagged mIsTemplate together with its
            // activities and roles, child rows first, so template processes do not appear in the
            // result.
            if (!isTemplate)
            {
                // DataTable.Select with a filter expression returns the matching rows as an array,
                // so removing them from the table while looping over that array does not disturb
                // the loop.
                DataRow[] projInfos = ds.CProjectInfoTable.Select("mIsTemplate=true");
                foreach (DSWorkflow.CProjectInfo projInfo in projInfos)
                {
                    // remove activities
                    DSWorkflow.CActivity[] activities = projInfo.rCActivitySet();
                    // rCActivitySet returns an array of the related activities, which stays valid
                    // while those rows are removed from the table.
                    for (int i = 0; i < activities.Length; i++)
                    {
                        DSWorkflow.CActivity activity = activities[i];
                        ds.CActivityTable.Rows.Remove(activity);
                    }

                    // remove roles
                    DSWorkflow.CRole[] roles = projInfo.rCRoleSet();
                    for (int i = 0; i < roles.Length; i++)
                    {
                        DSWorkflow.CRole role = roles[i];
                        ds.CRoleTable.Rows.Remove(role);
                    }

                    // remove projectinfo
                    ds.CProjectInfoTable.Rows.Remove(projInfo);
                }
                // Rows.Remove drops rows outright rather than marking them Deleted, so
                // CommitChanges on this dataset would not delete them in the database;
                // AcceptChanges then clears any other pending change state.
                ds.AcceptChanges();
            }

            // The date filter runs after template removal and only when at least one date
            // criterion was parsed.
            if (dateFilter != null && dateFilter.Count > 0)
            {
                ApplyDateFilter(ds, dateFilter);
            }

            return ds;
		}

        /// <summary>
        /// Filters project infos in memory by the date criteria gathered in AddSearchCriteria. Keys
        /// ending in From remove a project info whose date is earlier than the value, keys ending
        /// in To remove one whose date is later. For start, completion and verification dates a
        /// null date never removes the row, while mCreatedDate is compared without a null check.
        /// Example: mStartDateFrom = day D and mStartDate = D minus one hour, so the project info
        /// is removed.
        /// </summary>
        private void ApplyDateFilter(DSWorkflow ds, Dictionary<string, DateTime> dateFilter)
        {
            // Rows are only collected here and removed after the loop, because removing from Rows
            // while enumerating it throws InvalidOperationException.
            List<DSWorkflow.CProjectInfo> projectInfosToRemove = new List<DSWorkflow.CProjectInfo>();
            foreach (DSWorkflow.CProjectInfo projectInfo in ds.CProjectInfoTable.Rows)
            {
                bool removeProjectInfo = false;
                // A single matching filter is enough: the row is flagged and the break below skips
                // the remaining filters for it.
                foreach (KeyValuePair<string, DateTime> filter in dateFilter)
                {
                    if (filter.Key == "mCreatedDateFrom")
                    {
                        if (projectInfo.mCreatedDate < filter.Value)
                            removeProjectInfo = true;
                    }
                    if (filter.Key == "mStartDateFrom")
                    {
                        if (!projectInfo.IsmStartDateNull() && projectInfo.mStartDate < filter.Value)
                            removeProjectInfo = true;
                    }
                    if (filter.Key == "mCompletionDateFrom")
                    {
                        if (!projectInfo.IsmCompletionDateNull() && projectInfo.mCompletionDate < filter.Value)
                            removeProjectInfo = true;
                    }
                    if (filter.Key == "mVerificationDateFrom")
                    {
                        if (!projectInfo.IsmVerificationDateNull() && projectInfo.mVerificationDate < filter.Value)
                            removeProjectInfo = true;
                    }
                    if (filter.Key == "mCreatedDateTo")
                    {
                        if (projectInfo.mCreatedDate > filter.Value)
                            removeProjectInfo = true;
                    }
                    if (filter.Key == "mStartDateTo")
                    {
                        if (!projectInfo.IsmStartDateNull() && projectInfo.mStartDate > filter.Value)
                            removeProjectInfo = true;
                    }
                    if (filter.Key == "mCompletionDateTo")
                    {
                        if (!projectInfo.IsmCompletionDateNull() && projectInfo.mCompletionDate > filter.Value)
                            removeProjectInfo = true;
                    }
                    if (filter.Key == "mVerificationDateTo")
                    {
                        if (!projectInfo.IsmVerificationDateNull() && projectInfo.mVerificationDate > filter.Value)
                            removeProjectInfo = true;
                    }
                    // The two activity filters test only the first activity in rCActivitySet and
                    // need at least one related activity; a project info without activities is
                    // never removed by mDueDate or mLastCompletedTime.
                    if (projectInfo.rCActivitySet().Length > 0 && (filter.Key == "mDueDate" || filter.Key == "mLastCompletedTime"))
                    {
                        DSWorkflow.CActivity activity = projectInfo.rCActivitySet()[0];
                        if (filter.Key == "mDueDate")
                        {
                            // AddSearchCriteria stores mDueDate truncated to midnight, while the
                            // activity due date keeps its time of day. Example: filter day D
                            // becomes D 00:00, so an activity due at D 10:00 is later and its
                            // project info is removed.
                            if (!activity.IsmDueDateNull() && activity.mDueDate > filter.Value)
                                removeProjectInfo = true;
                        }
                        if (filter.Key == "mLastCompletedTime")
                        {
                            if (!activity.IsmLastCompletedTimeNull() && activity.mLastCompletedTime > filter.Value)
                                removeProjectInfo = true;
                        }
                    }

                    if (removeProjectInfo)
                    {
                        projectInfosToRemove.Add(projectInfo);
                        break;
                    }
                }
            }

            // Each flagged project info is removed with its activities and roles, in the same
            // child-first order as the template removal in GetActivities.
            foreach (DSWorkflow.CProjectInfo projectInfo in projectInfosToRemove)
            {
                DSWorkflow.CProjectInfo projInfo = projectInfo;

                // remove activities
                foreach (DSWorkflow.CActivity activity in projInfo.rCActivitySet())
                    ds.CActivityTable.Rows.Remove(activity);

                // remove roles
                foreach (DSWorkflow.CRole role in projInfo.rCRoleSet())
                    ds.CRoleTable.Rows.Remove(role);

                // remove projectinfo
                ds.CProjectInfoTable.Rows.Remove(projInfo);
            }

            // AcceptChanges leaves the filtered dataset without pending change state.
            ds.AcceptChanges();
        }

        private string DumpSQL(SqlCommand cmd)
        {
            string sqlStmt = "";
            foreach (SqlParameter param in cmd.Parameters)
            {
                if (sqlStmt.Length > 0)
                    sqlStmt += ", ";
                // SqlValue returns the value as a System.Data.SqlTypes value, and its ToString
                // gives the text used here.
                string value = param.SqlValue.ToString();
                if (param.SqlDbType == System.Data.SqlDbType.VarChar ||
                       param.SqlDbType == System.Data.SqlDbType.NVarChar ||
                       param.SqlDbType == System.Data.SqlDbType.Text ||
                       param.SqlDbType == System.Data.SqlDbType.NText)
                    value = "'" + value.Replace("%%", "%") + "'";
                sqlStmt += param.ParameterName + " = " + value;
            }
            sqlStmt = cmd.CommandText + " " + sqlStmt;
            return sqlStmt;
        }

        /// <summary>
        /// Gets Activities for the specified id.
        /// </summary>
        /// <param name="activityOIDs">The timed aktivity ids.</param>
        /// <returns></returns>
        public DSWorkflow GetActivitiesByIds(Guid[] activityOIDs)
        {
            // Create a target dataset and adapter
            DSWorkflow ds = new DSWorkflow();
            // Loads several activities with one command by running the single-activity procedure
            // once per id and filling every result into the same dataset.
            SqlDataAdapter da = new SqlDataAdapter();

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    cmd.CommandText = "Workflow_SPXVMR_GetActivity";
                    // The parameter is created once with Guid.Empty and only its Value changes per
                    // id; @getRelatedConcepts is fixed to false, which matches the three table
                    // mappings below.
                    SqlParameter cParam = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, Guid.Empty);
                    DataObjectUtility.AddParameter(cmd, "@getRelatedConcepts", SqlDbType.Bit, 0, false);

                    // Set the command object, table mappings and refresh the target dataset
                    da.SelectCommand = cmd;
                    da.TableMappings.Add("ResultSet", "CProjectInfo");
                    da.TableMappings.Add("ResultSet1", "CRole");
                    da.TableMappings.Add("ResultSet2", "CActivity");
                    da.MissingSchemaAction = MissingSchemaAction.Error;
                    ds.EnforceConstraints = false;
                    // For a table with a primary key, such as CActivity with its FindByC_OID
                    // lookup, Fill refreshes a row whose key is already present instead of adding
                    // a second one, so a repeated id adds no new activity row. An empty id array
                    // leaves the dataset empty.
                    foreach (Guid activityOID in activityOIDs)
                    {
                        cParam.Value = activityOID;
                        // All fills run inside one constraints-off window, so constraints are
                        // checked once, after the last id.
                        da.Fill(ds,"ResultSet");
                    }
                    ds.EnforceConstraints = true;
                }
                    // Log an trace any Exceptions 
                catch (Exception ex)
                {
                    Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetActivitiesByIds: Exception, e.Message = '" + ex.Message + "'");

                    string errMessage = ex.Message;
                    DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (rowsWithErrors.Length >= 0)
                    {
                        foreach (DataRow row in rowsWithErrors)
                        {
                            if (row.RowError.Length > 0)
                            {
                                // Only the first row with a non-empty RowError is appended, after
                                // a comma.
                                errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }


                    throw new Exception(errMessage);
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }

            return ds;		
        }

		/// <summary>
		/// Gets the activity and its hierarchy including process
		/// </summary>
		/// <param name="activityId">The unique activity identifier.</param>
        /// <param name="includeWorkItems">If true also workitems are included</param>
        /// <param name="defaultResponsibleId">Mandatory for includeWorkItems = true.</param>
		/// <returns></returns>
        public DSWorkflow GetActivityHierarchy(System.Guid activityId, bool includeWorkItems, string defaultResponsibleId)
        {
            // Create a target dataset and adapter
            DSWorkflow ds = null;

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                // GetActivityHierarchyInternal adds the parameters and fills the dataset; this
                // method supplies connection, transaction and procedure name, and its finally
                // block closes the connection even when the fill throws.
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    cmd.CommandText = "Workflow_SPXVMR_GetActivityHierarchy";
                    // Work-list-only mode is off, so the full hierarchy mapping is used, with work
                    // lists and work items added when includeWorkItems is true.
                    ds = GetActivityHierarchyInternal(activityId, cmd, includeWorkItems, false, defaultResponsibleId);
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }
            return ds;
        }

        /// <summary>
        /// Gets the activity and its hierarchy excluding process
        /// </summary>
        /// <param name="activityId">The unique activity identifier.</param>
        /// <param name="includeWorkItems">If true also workitems are included</param>
        /// <param name="defaultResponsibleId">Mandatory for includeWorkItems = true.</param>
        /// <returns></returns>
        public DSWorkflow GetProcess(System.Guid activityId, bool includeWorkItems, string defaultResponsibleId)
        {
            // Create a target dataset and adapter
            DSWorkflow ds = null;

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    // Same flow as GetActivityHierarchy; only the stored procedure differs.
                    cmd.CommandText = "Workflow_SPXVMR_GetProcess";
                    // defaultResponsibleId is sent as @mResponsibleId only when it is not an empty
                    // string.
                    ds = GetActivityHierarchyInternal(activityId, cmd, includeWorkItems, false, defaultResponsibleId);
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }
            return ds;
        }
		
		#endregion

		#region * GetAuditLogEntries methods

		/// <summary>
		/// Gets the audit log entries for the activity and 
        /// optionally for all its descendants.
		/// </summary>
        /// <param name="activityId">The unique activity identifier.</param>
        /// <param name="includeHierarchy">If true logs for all descendants are included.</param>
		/// <returns>
		/// A dataset containing the required entries.
		/// </returns>
        public DSWorkflow GetAuditLogEntries(Guid activityId, bool includeHierarchy)
        {
            // Create a target dataset and adapter
            DSWorkflow ds = new DSWorkflow();
            SqlDataAdapter da = new SqlDataAdapter();

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {			
                try
                {
					// Open the connection (if not already open) and retrieve the 
					// sqlcommand object. 
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

                    string spName = string.Empty;
                    // includeHierarchy selects the procedure that also covers descendant
                    // activities; both take only @C_OID and return one result set, mapped to
                    // CAuditLogEntry.
                    if (includeHierarchy)
                        spName = "Workflow_SPXVMR_GetAuitLogForProcess";
                    else
                        spName = "Workflow_SPXVMR_GetAuitLogForActivity";

					cmd.CommandText = spName;

					// Insert the required parameter into the stored procedure
					DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier , 0, activityId );

					// Set the command object, table mappings and refresh the target dataset
					da.SelectCommand = cmd;
					da.TableMappings.Add("ResultSet", "CAuditLogEntry");
					da.MissingSchemaAction = MissingSchemaAction.Error;
					Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetAuditLogEntries: Calling stored procedure 'Workflow_SPXVMR_GetActivity' on " +  cmd.Connection.Database + "'");
					ds.EnforceConstraints = false;
					da.Fill(ds,"ResultSet");
					ds.EnforceConstraints = true;
				}
					// Log an trace any Exceptions 
				catch(Exception ex) {
					Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetAuditLogEntries: Exception, e.Message = '" + ex.Message + "'");

					string errMessage = ex.Message;
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					throw new Exception(errMessage);
				}
				finally {
					// close the connection (if not controlled outside this method)
					this.CloseConnection();
				}
			}

			return ds;
		}

		#region * GetRelatedProcessIds methods

		/// <summary>
		/// Gets the guids of child processes related to the specified activity.
		/// </summary>
        /// <param name="activityId">The unique activity identifier.</param>
		/// <returns>
		/// An array with identifiers.
		/// </returns>
		public Guid[] GetRelatedChildProcessIds(Guid activityId)
		{
			ArrayList idList = new ArrayList();

			// Create a command object
			using( SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure)) {
				// There is no catch block here, so exceptions reach the caller unchanged after the
				// connection is closed.
				try {
					// Open the connection (if not already open) and retrieve the 
					// sqlcommand object. 
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					cmd.CommandText =  "Workflow_SPXVMR_GetRelatedChildProcessIds";

					// Insert the required parameter into the stored procedure
					SqlParameter param = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier , 0, activityId);
			
					// Collects the first column of every row the procedure returns, in the order
					// returned.
					SqlDataReader reader = cmd.ExecuteReader();
					int row=0;
					while(reader.Read()) 
					{
						idList.Add(reader.GetValue(0));
						row++;
					}
					reader.Close();
				}
				finally {
					// close the connection (if not controlled outside this method)
					this.CloseConnection();
				}
			}
			// ToArray(typeof(Guid)) throws InvalidCastException if any collected value is not a
			// Guid, for example a DBNull from a NULL column; no rows give an empty array.
			return (Guid[])idList.ToArray(typeof(Guid));
		}

		/// <summary>
		/// Gets the guid of the parent process related to the specified activity.
		/// </summary>
        /// <param name="activityId">The unique activity identifier.</param>
		/// <returns>
		/// An array with identifiers.
		/// </returns>
		/// <remarks>AC says return only one parent</remarks>
		public Guid GetRelatedParentProcessId(Guid activityId)
		{
			ArrayList idList = new ArrayList();

			// Create a command object
			using( SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure)) {
				try {
					// Open the connection (if not already open) and retrieve the 
					// sqlcommand object. 
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					cmd.CommandText =  "Workflow_SPXVMR_GetRelatedParentProcessId";

					// Insert the required parameter into the stored procedure
					SqlParameter param = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier , 0, activityId);
			
					SqlDataReader reader = cmd.ExecuteReader();
					int row = 0;
					while(reader.Read()) 
					{
						idList.Add(reader.GetValue(0));
						row++;
					}
					reader.Close();
				}
				finally {
					// close the connection (if not controlled outside this method)
					this.CloseConnection();
				}
			}
			// Only the first returned id is used; further rows are ignored, and an empty result
			// gives Guid.Empty.
			Guid[] ids = (Guid[])idList.ToArray(typeof(Guid));
            if (ids.Length == 0)
                return Guid.Empty;
            else
                return ids[0];
		}

		#endregion

		#region * GetWorkList methods

		/// <summary>
		/// Gets the WorkLists for the specified Guid and all WorkItems belonging to it.
		/// </summary>
		/// <param name="activityId">The unique activity identifier.</param>
		/// <returns>
		/// A dataset containing the WorkLists.
		/// </returns>
        public DSWorkflow GetWorkListsForProcess(System.Guid activityId, string defaultResponsibleId)
        {
            // Create a target dataset and adapter
            DSWorkflow ds = null;

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
	                // Open the connection (if not already open) and retrieve the 
					// sqlcommand object. 
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

                    cmd.CommandText = "Workflow_SPXVMR_GetProcess";
                    // Reuses the process procedure in work-list-only mode: includeWorkItems is
                    // false, includeWorkListsOnly is true, and only the first result set is
                    // mapped, to CWorkList.
                    ds = GetActivityHierarchyInternal(activityId, cmd, false, true, defaultResponsibleId);
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }
            return ds;
        }

		#endregion


        /// <summary>
        /// Gets the specified Activity
        /// </summary>
        /// <param name="activityId">The activity's ID.</param>
        /// <param name="getRelatedConcepts">Should related concepts be extracted also?</param>
        /// <returns></returns>
        public DSWorkflow GetActivity( Guid activityId, bool getRelatedConcepts ) {
			// Create a target dataset and adapter
			DSWorkflow ds = new DSWorkflow();
			SqlDataAdapter da = new SqlDataAdapter();

			// Create a command object
			using( SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure)) {			
				try {
					// Open the connection (if not already open) and retrieve the 
					// sqlcommand object. 
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					cmd.CommandText = "Workflow_SPXVMR_GetActivity";

					// Insert the required parameter into the stored procedure
					DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier , 0, activityId);
					// getRelatedConcepts is both sent to the procedure and used below to choose
					// the table mappings.
					DataObjectUtility.AddParameter( cmd, "@getRelatedConcepts", SqlDbType.Bit , 0, getRelatedConcepts);

					// Set the command object, table mappings and refresh the target dataset
					da.SelectCommand = cmd;
					da.TableMappings.Add("ResultSet", "CProjectInfo");
					da.TableMappings.Add("ResultSet1", "CRole");
					da.TableMappings.Add("ResultSet2", "CActivity");
					// Under MissingSchemaAction.Error the mappings have to match what the
					// procedure returns: an unmapped result set named ResultSet3 or ResultSet4
					// would look for a dataset table of that name and make Fill throw.
					if(getRelatedConcepts)
					{
						da.TableMappings.Add("ResultSet3", "CResourceTool");
						da.TableMappings.Add("ResultSet4", "CDataItem");
					}
					da.MissingSchemaAction = MissingSchemaAction.Error;
					Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetActivity: Calling stored procedure 'Workflow_SPXVMR_GetActivity' on " +  cmd.Connection.Database + "'");
					ds.EnforceConstraints = false;
					da.Fill(ds,"ResultSet");
					ds.EnforceConstraints = true;
				}
					// Log an trace any Exceptions 
				catch(Exception ex) {
					Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetActivity: Exception, e.Message = '" + ex.Message + "'");

					string errMessage = ex.Message;
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					throw new Exception(errMessage);
				}
				finally {
					// close the connection (if not controlled outside this method)
					this.CloseConnection();
				}
			}

			return ds;		
		}

        /// <summary>
        /// Gets the specified ProjectInfo
        /// </summary>
        /// <param name="projectInfoId">The projectInfo's ID.</param>
        /// <returns></returns>
        public DSWorkflow GetProjectInfo(Guid projectInfoId)
        {
            // Create a target dataset and adapter
            DSWorkflow ds = new DSWorkflow();
            SqlDataAdapter da = new SqlDataAdapter();

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    cmd.CommandText = "Workflow_SPXVMR_GetProjectInfo";

                    // Insert the required parameter into the stored procedure
                    DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, projectInfoId);

                    // Set the command object, table mappings and refresh the target dataset
                    da.SelectCommand = cmd;
                    // Only CProjectInfo is mapped; any further result set would make Fill throw
                    // under MissingSchemaAction.Error.
                    da.TableMappings.Add("ResultSet", "CProjectInfo");
                    da.MissingSchemaAction = MissingSchemaAction.Error;
                    Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetProjectInfo: Calling stored procedure 'Workflow_SPXVMR_GetProjectInfo' on " + cmd.Connection.Database + "'");
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                // Log an trace any Exceptions 
                catch (Exception ex)
                {
                    Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetProjectInfo: Exception, e.Message = '" + ex.Message + "'");

                    string errMessage = ex.Message;
                    DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (rowsWithErrors.Length >= 0)
                    {
                        foreach (DataRow row in rowsWithErrors)
                        {
                            if (row.RowError.Length > 0)
                            {
                                errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }


                    throw new Exception(errMessage);
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }

            return ds;
        }


        /// <summary>
        /// Gets all WorkLists.
        /// </summary>
        /// <returns>
        /// A dataset containing the WorkLists.
        /// </returns>
        public DSWorkflow GetAllWorklists()
        {
            DSWorkflow ds  = new DSWorkflow();

			// Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.Text))
            {
                try
                {
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;
                    // This is the only query in this class sent as text rather than as a stored
                    // procedure call. WITH (NOLOCK) lets SQL Server read the view without taking
                    // shared locks, so rows of uncommitted transactions can be returned.
                    cmd.CommandText = "Select * from WF_VXBMC_WorkList WITH (NOLOCK)";
                    Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetAllWorklists: Calling dynamic sql '" + cmd.CommandText + "' on " + cmd.Connection.Database + "'");
                    // Loading the rows into the CWorkList table is left to
                    // DataObjectUtility.Select; this method does not toggle EnforceConstraints
                    // around it as the adapter-based reads do.
                    DataObjectUtility.Select(cmd, "CWorkList", ds);
                }
                // Log an trace any Exceptions 
                catch (Exception ex)
                {
                    Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetAllWorklists: Exception, e.Message = '" + ex.Message + "'");
                    string errMessage = ex.Message;
                    DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (rowsWithErrors.Length >= 0)
                    {
                        foreach (DataRow row in rowsWithErrors)
                        {
                            if (row.RowError.Length > 0)
                            {
                                errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }

                    throw new Exception( errMessage );
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }

            return ds;
		}

		/// <summary>
		/// Gets the WorkList with the specified Guid.
		/// </summary>
		/// <param name="worklistId">The worklist's unique identifier.</param>
        /// <param name="includeWorkItems">Include all WorkItems of this worklist also</param>
		/// <returns>
		/// A dataset containing the WorkLists.
		/// </returns>
		public DSWorkflow GetWorklist(Guid worklistId, bool includeWorkItems)
		{
			DSWorkflow ds = new DSWorkflow();

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    cmd.CommandText = "Workflow_SPXVMR_GetWorklist";
                    DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, worklistId);
                    DataObjectUtility.AddParameter(cmd, "@includeWorkItems", SqlDbType.Bit, 0, includeWorkItems);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;
                    adapter.TableMappings.Add("ResultSet", "CWorkList");
                    // @includeWorkItems is sent to the procedure and also decides whether four
                    // more result sets are mapped; the procedure output and these mappings must
                    // agree or Fill throws under MissingSchemaAction.Error.
                    if (includeWorkItems)
                    {
                        adapter.TableMappings.Add("ResultSet1", "CProjectInfo");
                        adapter.TableMappings.Add("ResultSet2", "CRole");
                        adapter.TableMappings.Add("ResultSet3", "CActivity");
                        adapter.TableMappings.Add("ResultSet4", "AWorkItem");
                    }
                    Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetWorklist: Calling stored procedure 'Workflow_SPXVMR_GetWorklist' on " + cmd.Connection.Database + "'");
                    ds.EnforceConstraints = false;
                    adapter.Fill(ds, "ResultSet");
                    // Re-enabling constraints checks all five tables at once when work items were
                    // included.
                    ds.EnforceConstraints = true;
                }
                // Log an trace any Exceptions 
                catch (Exception ex)
                {
                    Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetWorklist: Exception, e.Message = '" + ex.Message + "'");
                    string errMessage = ex.Message;
                    DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (rowsWithErrors.Length >= 0)
                    {
                        foreach (DataRow row in rowsWithErrors)
                        {
                            if (row.RowError.Length > 0)
                            {
                                errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }

                    throw new Exception( errMessage );
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }
            return ds;
		}
		
		/// <summary>
		/// Gets the worklist available for the specified responsible.
		/// </summary>
		/// <param name="responsibleId">The identifier of responsible..</param>
        /// <param name="includeWorkItems">Include all WorkItems of this worklist also</param>
		/// <returns>
		/// A dataset containing the WorkLists.
		/// </returns>
        public DSWorkflow GetWorklistForResponsible(string responsibleId, bool includeWorkItems)
        {
            DSWorkflow ds = new DSWorkflow();

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    cmd.CommandText = "Workflow_SPXVMR_GetWorklistForResponsible";
                    DataObjectUtility.AddParameter(cmd, "@mResponsibleId", SqlDbType.NVarChar, 20, responsibleId);
                    DataObjectUtility.AddParameter(cmd, "@includeWorkItems", SqlDbType.Bit, 0, includeWorkItems);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.MissingSchemaAction = MissingSchemaAction.Error;
                    adapter.TableMappings.Add("ResultSet", "CWorkList");
                    // As in GetWorklist, the flag both goes to the procedure and selects the four
                    // extra mappings for project infos, roles, activities and work items.
                    if (includeWorkItems)
                    {
                        adapter.TableMappings.Add("ResultSet1", "CProjectInfo");
                        adapter.TableMappings.Add("ResultSet2", "CRole");
                        adapter.TableMappings.Add("ResultSet3", "CActivity");
                        adapter.TableMappings.Add("ResultSet4", "AWorkItem");
                    }
                    Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetWorklistForResponsible: Calling stored procedure 'Workflow_SPXVMR_GetWorklistForResponsible' on " + cmd.Connection.Database + "'");
                    ds.EnforceConstraints = false;
                    adapter.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                    // Log an trace any Exceptions 
                catch (Exception ex)
                {
                    Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetWorklistForResponsible: Exception, e.Message = '" + ex.Message + "'");
                    string errMessage = ex.Message;
                    DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (rowsWithErrors.Length >= 0)
                    {
                        foreach (DataRow row in rowsWithErrors)
                        {
                            if (row.RowError.Length > 0)
                            {
                                errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }

                    throw new Exception( errMessage );
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }

            return ds;
		}

        /// <summary>
        /// Gets the worklists with the specified names.
        /// </summary>
        /// <param name="responsibleName">Name of the responsible.</param>
        /// <param name="responsibleId">The identifier of responsible..</param>
        /// <returns>
        /// A dataset containing the WorkLists.
        /// </returns>
        public DSWorkflow GetWorklists(string responsibleName, string responsibleId)
        {
            DSWorkflow ds = new DSWorkflow();

            // A non-empty value gets a trailing "%" unless it already ends with one: "Mei" becomes
            // "Mei%", while "Mei%" stays as it is. Empty values stay empty, and a null argument
            // throws NullReferenceException at the Length check.
            if ( responsibleName.Length > 0 && responsibleName.EndsWith("%") == false )
                responsibleName += "%";

            if ( responsibleId.Length > 0 && responsibleId.EndsWith("%") == false )
                responsibleId += "%";

            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    cmd.CommandText = "Workflow_SPXVMR_GetWorklists";
                    // Only non-empty criteria are sent; with both empty the procedure is called
                    // without search parameters.
                    if(responsibleName.Length > 0)
                        DataObjectUtility.AddParameter(cmd, "@mResponsibleName", SqlDbType.NVarChar, 130, responsibleName);
                    if(responsibleId.Length > 0)
                        DataObjectUtility.AddParameter(cmd, "@mResponsibleId", SqlDbType.NVarChar, 20, responsibleId);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.MissingSchemaAction = MissingSchemaAction.Error;
                    da.TableMappings.Add("ResultSet", "CWorkList");
                    Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetWorklists: Calling stored procedure 'Workflow_SPXVMR_GetWorklists' on " + cmd.Connection.Database + "'");
                    ds.EnforceConstraints = false;
                    da.Fill(ds, "ResultSet");
                    ds.EnforceConstraints = true;
                }
                    // Log an trace any Exceptions 
                catch (Exception ex)
                {
                    Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetWorklists: Exception, e.Message = '" + ex.Message + "'");
                    string errMessage = ex.Message;
                    DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
                    if (rowsWithErrors.Length >= 0)
                    {
                        foreach (DataRow row in rowsWithErrors)
                        {
                            if (row.RowError.Length > 0)
                            {
                                errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
                                break;
                            }
                        }
                    }

                    throw new Exception( errMessage );
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }

            return ds;
        }

        /// <summary>
		/// Gets the work items of the specified activity together with their worklists.
		/// </summary>
		/// <param name="activityId">The unique activity identifier.</param>
		/// <returns>
		/// A dataset containing the WorkLists.
		/// </returns>
		public DSWorkflow GetWorkItemForActivity(Guid activityId)
		{
			DSWorkflow ds = new DSWorkflow();

			// Create a command object
			using( SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure)) {
				try {
					// Open the connection (if not already open) and retrieve the 
					// sqlcommand object. 
					cmd.Connection = this.OpenSQLConnection();
					cmd.Transaction = this.SQLTX;

					cmd.CommandText = "Workflow_SPXVMR_GetWorkItemForActivity";
					DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier , 0, activityId);
					SqlDataAdapter adapter = new SqlDataAdapter(cmd);
					adapter.MissingSchemaAction = MissingSchemaAction.Error;
					// The procedure must return five result sets in this order: work lists,
					// project infos, roles, activities and work items.
					adapter.TableMappings.Add("ResultSet", "CWorkList");
					adapter.TableMappings.Add("ResultSet1", "CProjectInfo");
					adapter.TableMappings.Add("ResultSet2", "CRole");
					adapter.TableMappings.Add("ResultSet3", "CActivity");
					adapter.TableMappings.Add("ResultSet4", "AWorkItem");
					Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetWorkItemForActivity: Calling stored procedure 'Workflow_SPXVMR_GetWorkItemForActivity' on " +  cmd.Connection.Database + "'");
					ds.EnforceConstraints = false;
					adapter.Fill(ds,"ResultSet");
					ds.EnforceConstraints = true;
				}
					// Log an trace any Exceptions 
				catch(Exception ex) {
					Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetWorkItemForActivity: Exception, e.Message = '" + ex.Message + "'");

					string errMessage = ex.Message;
					DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
					if (rowsWithErrors.Length >= 0)
					{
						foreach(DataRow row in rowsWithErrors)
						{
							if(row.RowError.Length > 0)
							{
								errMessage += ", In table " + row.Table.TableName + ": " + row.RowError;
								break;
							}
						}
					}


					throw new Exception(errMessage);
				}
				finally {
					// close the connection (if not controlled outside this method)
					this.CloseConnection();
				}
			}

			return ds;
		}

        /// <summary>
        /// Deletes a work flow process starting at <paramref name="rootActivityId"/>. Individual workflow activities will not be deleted, 
        /// their child relation will only be reset.
        /// </summary>
        /// <param name="rootActivityId">The root activity where the deletion should start.</param>
        public void DeleteProcess(Guid rootActivityId)
        {
            // Create a command object
            using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {
                try
                {
                    // Open the connection (if not already open) and retrieve the 
                    // sqlcommand object. 
                    cmd.Connection = this.OpenSQLConnection();
                    cmd.Transaction = this.SQLTX;

                    // The whole deletion is done by the stored procedure; no dataset is read or
                    // changed here, and exceptions reach the caller unchanged after the connection
                    // is closed.
                    cmd.CommandText = "Workflow_SPXBMV_DeleteProcess";

                    // Insert the required parameter into the stored procedure
                    SqlParameter param = null;
                    param = DataObjectUtility.AddParameter(cmd, "@rootActivityId", SqlDbType.UniqueIdentifier, 0, rootActivityId);
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    // close the connection (if not controlled outside this method)
                    this.CloseConnection();
                }
            }
        }
		
		#endregion
		
		#endregion
		
		#region [ SQL specific code ]
		
		/// <summary>
		/// Turns the comma separated criteria into stored procedure parameters on cmd. Text
		/// criteria are cut to the size of their parameter before being added; Guid, integer and
		/// Boolean criteria come from the stored value. Date criteria are not sent: they go into
		/// dateFilter under the column name without the table prefix, for ApplyDateFilter to use
		/// after the fill. Keys not listed here are ignored.
		/// </summary>
		private static void AddSearchCriteria(SqlCommand cmd, string searchCriteria, bool searchCondition, bool isTemplate, out Dictionary<string, DateTime> dateFilter)
		{
			// Add search criteria , only if there is any
			dateFilter = new Dictionary<string,DateTime>();

			ContextPropertyCollection context = new ContextPropertyCollection();
			context.AddCommaSeparatedContext(searchCriteria);
			string dummyStr;

			if (context.ContainsKey("CProjectInfo.mId"))
			{
				dummyStr = context["CProjectInfo.mId"].ValueAsString;
                if (dummyStr.Length > 80)
                    dummyStr = dummyStr.Substring(0, 80);
				// Example: a 100 character CProjectInfo.mId is cut to its first 80 characters,
				// matching the declared parameter size.
				DataObjectUtility.AddParameter(cmd, "@mId", SqlDbType.NVarChar,80 , dummyStr);
			}
			if (context.ContainsKey("CProjectInfo.mName"))
			{
				dummyStr = context["CProjectInfo.mName"].ValueAsString;
                if (dummyStr.Length > 127)
                    dummyStr = dummyStr.Substring(0, 127);
                DataObjectUtility.AddParameter(cmd, "@mNameProjectInfo", SqlDbType.NVarChar, 127, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mTargetName"))
			{
				dummyStr = context["CProjectInfo.mTargetName"].ValueAsString;
                if (dummyStr.Length > 127)
                    dummyStr = dummyStr.Substring(0, 127);
                DataObjectUtility.AddParameter(cmd, "@mTargetName", SqlDbType.NVarChar, 127, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mTargetId"))
			{
				dummyStr = context["CProjectInfo.mTargetId"].ValueAsString; 
                if (dummyStr.Length > 80)
                    dummyStr = dummyStr.Substring(0, 80);
				DataObjectUtility.AddParameter(cmd, "@mTargetId", SqlDbType.NVarChar, 80, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mTargetOID"))
			{
				// The Guid criteria are cast directly from Value, so a value stored with another
				// type makes the cast throw InvalidCastException.
				Guid dummy = (Guid)context["CProjectInfo.mTargetOID"].Value;
				DataObjectUtility.AddParameter(cmd, "@mTargetOID", SqlDbType.UniqueIdentifier, 0, dummy);
			}
			if(context.ContainsKey("CProjectInfo.mExternalOID"))
			{
				Guid dummy = (Guid)context["CProjectInfo.mExternalOID"].Value;
				DataObjectUtility.AddParameter(cmd, "@mExternalOID", SqlDbType.UniqueIdentifier, 0, dummy);
			}
			if(context.ContainsKey("CProjectInfo.mOrderId"))
			{
				dummyStr = context["CProjectInfo.mOrderId"].ValueAsString; 
                if (dummyStr.Length > 80)
                    dummyStr = dummyStr.Substring(0, 80);
				DataObjectUtility.AddParameter(cmd, "@mOrderId", SqlDbType.NVarChar, 80, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mCustomerName"))
			{
				dummyStr = context["CProjectInfo.mCustomerName"].ValueAsString;
                if (dummyStr.Length > 127)
                    dummyStr = dummyStr.Substring(0, 127);
				DataObjectUtility.AddParameter(cmd, "@mCustomerName", SqlDbType.NVarChar, 127, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mCustomerId"))
			{
				dummyStr = context["CProjectInfo.mCustomerId"].ValueAsString; 
                if (dummyStr.Length > 127)
                    dummyStr = dummyStr.Substring(0, 127);
				DataObjectUtility.AddParameter(cmd, "@mCustomerId", SqlDbType.NVarChar, 127, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mLocation"))
			{
				dummyStr = context["CProjectInfo.mLocation"].ValueAsString; 
                if (dummyStr.Length > 255)
                    dummyStr = dummyStr.Substring(0, 255);
				DataObjectUtility.AddParameter(cmd, "@mLocation", SqlDbType.NVarChar, 255, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mTemplateName"))
			{
				dummyStr = context["CProjectInfo.mTemplateName"].ValueAsString; 
                if (dummyStr.Length > 127)
                    dummyStr = dummyStr.Substring(0, 127);
				DataObjectUtility.AddParameter(cmd, "@mTemplateName", SqlDbType.NVarChar, 127, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mTemplateCategory"))
			{
				dummyStr = context["CProjectInfo.mTemplateCategory"].ValueAsString; 
                if (dummyStr.Length > 200)
                    dummyStr = dummyStr.Substring(0, 200);
				DataObjectUtility.AddParameter(cmd, "@mTemplateCategory", SqlDbType.NVarChar, 200, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mTemplateVersion"))
			{
                dummyStr = context["CProjectInfo.mTemplateVersion"].ValueAsString; 
                if (dummyStr.Length > 20)
                    dummyStr = dummyStr.Substring(0, 20);
				// The template version is the only text criterion sent as VarChar rather than
				// NVarChar, with size 20.
				DataObjectUtility.AddParameter(cmd, "@mTemplateVersion", SqlDbType.VarChar, 20, dummyStr);
			}
			if(context.ContainsKey("CProjectInfo.mCreatedDateFrom"))
			{
				object dummy = context["CProjectInfo.mCreatedDateFrom"].Value;
				// From and To date criteria whose value is not a DateTime are skipped without an
				// error.
				if(dummy is DateTime)
				{
					dateFilter.Add("mCreatedDateFrom", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mStartDateFrom"))
			{
				object dummy = context["CProjectInfo.mStartDateFrom"].Value;
				if(dummy is DateTime)
				{
					dateFilter.Add("mStartDateFrom", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mCompletionDateFrom"))
			{
				object dummy = context["CProjectInfo.mCompletionDateFrom"].Value;
				if(dummy is DateTime)
				{
					dateFilter.Add("mCompletionDateFrom", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mVerificationDateFrom"))
			{
				object dummy = context["CProjectInfo.mVerificationDateFrom"].Value;
				if(dummy is DateTime)
				{
					dateFilter.Add("mVerificationDateFrom", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mCreatedDateTo"))
			{
				object dummy = context["CProjectInfo.mCreatedDateTo"].Value;
				if(dummy is DateTime)
				{
					dateFilter.Add("mCreatedDateTo", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mStartDateTo"))
			{
				object dummy = context["CProjectInfo.mStartDateTo"].Value;
				if(dummy is DateTime)
				{
					dateFilter.Add("mStartDateTo", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mCompletionDateTo"))
			{
				object dummy = context["CProjectInfo.mCompletionDateTo"].Value;
				if(dummy is DateTime)
				{
					dateFilter.Add("mCompletionDateTo", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mVerificationDateTo"))
			{
				object dummy = context["CProjectInfo.mVerificationDateTo"].Value;
				if(dummy is DateTime)
				{
					dateFilter.Add("mVerificationDateTo", (DateTime)dummy);
				}
			}
			if(context.ContainsKey("CProjectInfo.mSentFromId"))
			{
				dummyStr = context["CProjectInfo.mSentFromId"].ValueAsString; 
                if (dummyStr.Length > 20)
                    dummyStr = dummyStr.Substring(0, 20);
				DataObjectUtility.AddParameter(cmd, "@mSentFromId", SqlDbType.NVarChar, 20, dummyStr);
			}
			if(context.ContainsKey("CActivity.mName"))
			{
				dummyStr = context["CActivity.mName"].ValueAsString;
                if (dummyStr.Length > 127)
                    dummyStr = dummyStr.Substring(0, 127);
				DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 127, dummyStr);
			}
						
			if(context.ContainsKey("CActivity.mResponsibleName"))
			{
				dummyStr = context["CActivity.mResponsibleName"].ValueAsString; 
                if (dummyStr.Length > 130)
                    dummyStr = dummyStr.Substring(0, 130);
				DataObjectUtility.AddParameter(cmd, "@mResponsibleName", SqlDbType.NVarChar, 130, dummyStr);
			}
			if(context.ContainsKey("CActivity.mResponsibleId"))
			{
				dummyStr = context["CActivity.mResponsibleId"].ValueAsString; 
                if (dummyStr.Length > 20)
                    dummyStr = dummyStr.Substring(0, 20);
				DataObjectUtility.AddParameter(cmd, "@mResponsibleId", SqlDbType.NVarChar, 20, dummyStr);
			}
			if(context.ContainsKey("CActivity.mResponsibleUnitName"))
			{
				dummyStr = context["CActivity.mResponsibleUnitName"].ValueAsString;
                if (dummyStr.Length > 255)
                    dummyStr = dummyStr.Substring(0, 255);
				DataObjectUtility.AddParameter(cmd, "@mResponsibleUnitName", SqlDbType.NVarChar, 255, dummyStr);
			}
			if(context.ContainsKey("CActivity.mResponsibleUnitId"))
			{
				dummyStr = context["CActivity.mResponsibleUnitId"].ValueAsString;
                if (dummyStr.Length > 20)
                    dummyStr = dummyStr.Substring(0, 20);
				DataObjectUtility.AddParameter(cmd, "@mResponsibleUnitId", SqlDbType.NVarChar, 20, dummyStr);
			}
			if(context.ContainsKey("CActivity.mExecutionState"))
			{
				int dummy = 0;
				ContextProperty property = context["CActivity.mExecutionState"];
				// An Int property is used as it is; any other type goes through its string form
				// and Convert.ToInt32, which throws FormatException for non-numeric text. Example:
				// a string property "3" becomes 3.
				if (property.Type == PropertyType.Int)
					dummy = (int)property.Value;
				else
					dummy= Convert.ToInt32(property.ValueAsString);
				DataObjectUtility.AddParameter(cmd, "@mExecutionState", SqlDbType.Int, 0, dummy);
			}
			if(context.ContainsKey("CActivity.mDueDate"))
			{
				// Unlike the From and To criteria, the due date is cast directly, so a
				// non-DateTime value throws; it is stored truncated to its date, which
				// ApplyDateFilter then compares with the full activity due date.
				DateTime dummy = ((DateTime)context["CActivity.mDueDate"].Value).Date;
				dateFilter.Add("mDueDate", dummy.Date);
			}
			if(context.ContainsKey("CActivity.mLastCompletedTime"))
			{
				// The last completed time is kept with its time of day, and a non-DateTime value
				// makes the cast throw.
				DateTime dummy = (DateTime)context["CActivity.mLastCompletedTime"].Value;
				dateFilter.Add("mLastCompletedTime", dummy);
			}
			// Only activity searches send the roots, active-work-item, AND/OR and template flags;
			// template searches send only @activeOnly, so andCondition has no effect for
			// templates.
			if (isTemplate == false)
			{
				bool rootsOnly = false;
				if(context.ContainsKey("RootsOnly"))
					rootsOnly = (bool)context["RootsOnly"].Value;
				// Only the presence of the ActiveJobs key counts, not its value: it forces a
				// roots-only search and sends the combined flags Started, NotStarted and Suspended
				// as @mExecutionState.
				if(context.ContainsKey("ActiveJobs"))
				{
					rootsOnly = true;
					ExecutionStateEnum executionState = ExecutionStateEnum.Started | ExecutionStateEnum.NotStarted | ExecutionStateEnum.Suspended;
					DataObjectUtility.AddParameter( cmd, "@mExecutionState", SqlDbType.Int, 0, (int)executionState );
				}
				// rootsOnly is true when RootsOnly holds true or ActiveJobs is present.
				DataObjectUtility.AddParameter(cmd, "@rootsOnly", SqlDbType.Bit,0 , rootsOnly);

				// ActiveActivities only
				bool getActiveActivitiesOnly = false;
                // ActivityHasWorkItem, like RootsOnly, is cast to bool directly from Value, so it
                // must be stored as a Boolean property.
                if (context.ContainsKey("ActivityHasWorkItem"))
                    getActiveActivitiesOnly = (bool)context["ActivityHasWorkItem"].Value;
				DataObjectUtility.AddParameter(cmd, "@hasActiveWorkItem", SqlDbType.Bit,0 , getActiveActivitiesOnly);
			
				// and condition
				DataObjectUtility.AddParameter(cmd, "@andCondition", SqlDbType.Bit,0 , searchCondition);
				
				// Is template
				DataObjectUtility.AddParameter(cmd, "@mIsTemplate", SqlDbType.Bit,0 , isTemplate);
			} 
			else
			{
				// Active templates only
				bool getActiveTemplatesOnly = false;
                if (context.ContainsKey("ActiveTemplatesOnly"))
				    getActiveTemplatesOnly = (bool)context["ActiveTemplatesOnly"].Value;
				// A missing ActiveTemplatesOnly key sends false.
				DataObjectUtility.AddParameter(cmd, "@activeOnly", SqlDbType.Bit,0 , getActiveTemplatesOnly);
			}
		}

        /// <summary>
        /// Adds the hierarchy parameters to a command that the caller has already given a
        /// connection, transaction and procedure name, then fills a new dataset. The caller opens
        /// and closes the connection; on failure this method only traces and rethrows, without
        /// collecting row errors.
        /// </summary>
        private static DSWorkflow GetActivityHierarchyInternal(System.Guid activityId, SqlCommand cmd, bool includeWorkItems, bool includeWorkListsOnly, string defaultResponsibleId)
        {
            DSWorkflow ds = new DSWorkflow();
            SqlDataAdapter da = new SqlDataAdapter();

            DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, activityId);
            DataObjectUtility.AddParameter(cmd, "@includeWorkItems", SqlDbType.Bit, 0, includeWorkItems);
            DataObjectUtility.AddParameter(cmd, "@includeWorkListsOnly", SqlDbType.Bit, 0, includeWorkListsOnly);

            // The id is compared with string.Empty only, so an empty id leaves @mResponsibleId off
            // the command.
            if (defaultResponsibleId != string.Empty)
                DataObjectUtility.AddParameter(cmd, "@mResponsibleId", SqlDbType.NVarChar, 20, defaultResponsibleId);

            // Set the command object, table mappings and refresh the target dataset
            da.SelectCommand = cmd;

            // Hierarchy mode maps eight result sets, ResultSet through ResultSet7, plus ResultSet8
            // and ResultSet9 for work lists and work items when includeWorkItems is true.
            // Work-list-only mode maps just the first result set, to CWorkList, so the procedure
            // must then return only that one or Fill throws under MissingSchemaAction.Error.
            if (!includeWorkListsOnly)
            {
                da.TableMappings.Add("ResultSet", "CProjectInfo");
                da.TableMappings.Add("ResultSet1", "CRole");
                da.TableMappings.Add("ResultSet2", "CActivity");
                da.TableMappings.Add("ResultSet3", "RActivity_child");
                da.TableMappings.Add("ResultSet4", "CResourceTool");
                da.TableMappings.Add("ResultSet5", "CDataItem");
                da.TableMappings.Add("ResultSet6", "RDataItem_producing");
                da.TableMappings.Add("ResultSet7", "AFlow");

                if (includeWorkItems)
                {
                    da.TableMappings.Add("ResultSet8", "CWorkList");
                    da.TableMappings.Add("ResultSet9", "AWorkItem");
                }
            }
            else
            {
                da.TableMappings.Add("ResultSet", "CWorkList");
            }

            da.MissingSchemaAction = MissingSchemaAction.Error;
            try
            {
                // cmd.Connection must already be set, because the trace message, which is built
                // before WriteLineIf checks its switch, reads its Database name.
                Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowMSSQLDF.GetActivityHierarchy: Calling stored procedure '" +
                    cmd.CommandText +
                    "' on " +
                    cmd.Connection.Database + "'");

                ds.EnforceConstraints = false;
                // Constraints stay off while all mapped result sets load and are checked once when
                // they are switched back on.
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
            }
            // Log an trace any Exceptions 
            catch (Exception ex)
            {
                Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowMSSQLDF.GetActivityHierarchy: Exception, e.Message = '" + ex.Message + "'");
                // The bare throw keeps the original exception and its stack trace, unlike the read
                // methods that wrap the failure in a new Exception.
                throw;
            }

            return ds;
        }
		#endregion
		
    }
}
