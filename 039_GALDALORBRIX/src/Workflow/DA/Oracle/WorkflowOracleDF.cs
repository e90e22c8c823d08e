/*
 * Reads and writes workflow datasets against an Oracle database, mostly through stored procedures
 * whose names start with WF_PCV_Retrieval, plus one plain SQL query for all worklists. Each
 * dataset reader opens a connection and builds a stored-procedure command with its input
 * parameters and one cursor parameter per dataset table it wants. It then maps those cursors to
 * tables, fills a new DSWorkflow with constraints switched off and back on, and closes the
 * connection in a finally block. CommitChanges first refreshes aggregated project info on root
 * activities in memory and stamps changed rows with the current user. It then writes added,
 * modified and deleted rows table by table through per-table data objects that share one
 * connection and transaction. AddSearchCriteria turns a comma-separated search string into
 * optional procedure parameters, and GetActivityHierarchyInternal serves the three hierarchy
 * readers, which differ only in procedure name and flags.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using Oracle.DataAccess.Client;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
  /// <summary>
  /// Data facade for the Workflow component.
  /// </summary>
  /// <remarks>
  /// WorkflowOracleDF is an Oracle based implementation of IWorkflowDF.
  /// </remarks>
  public class WorkflowOracleDF : DataFacadeOracleBase, IWorkflowDF
  {
    #region Con- and destructors
    /// <summary>
    /// Constructor initializing the instance.
    /// </summary>
    public WorkflowOracleDF(String connectionString) : base(connectionString)
    {}
    #endregion

    #region DataFacade implementation.
    /// <summary>
    /// Writes the added, modified and deleted rows of the dataset to the database.
    /// </summary>
    public void CommitChanges(DSWorkflow ds)
    {
      // A null dataset is only traced at info level: no exception is raised, no connection is
      // opened and nothing is written.
      if (ds == null)
      {
        // The message is written only when the Tracing.Write switch is at info level or above, so
        // a null dataset passes silently in quieter trace settings.
        Trace.WriteLineIf(Tracing.Write.TraceInfo, "WorkflowOracleDF.CommitChanges: ds == null");
      }
      else
      {
        // Update the aggregated project info information of the root activity
        foreach (DSWorkflow.CProjectInfo projectInfo in ds.CProjectInfoTable)
        {
          // Skip deleted project infos
          if (projectInfo.RowState != DataRowState.Deleted)
          {
            // Find the root activity for the project info object
            DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(projectInfo);
            // The FindRoot result is kept only while its mRootOID column is null. An activity that
            // carries a value in mRootOID is dropped here, which leaves rootActivity null unless
            // the placeholder lookup below supplies one.
            if (rootActivity != null && !rootActivity.IsmRootOIDNull()) rootActivity = null;

            // If it is a placeholder for root activity, find it
            if (projectInfo.mRootActivityOID != Guid.Empty)
            {
              // A non-empty mRootActivityOID is looked up by primary key in the activity table of
              // the same dataset; the typed FindBy method returns null when no row has that key.
              DSWorkflow.CActivity foundRootActivity = ds.CActivityTable.FindByC_OID(projectInfo.mRootActivityOID);
              // A row found by the stored OID wins over the FindRoot result. If the OID matches
              // nothing but FindRoot gave a usable root, the stored OID is reset to Guid.Empty; if
              // both are missing, the OID stays as it is and no aggregation runs. Example: OID X
              // is absent from CActivityTable and FindRoot returns activity A with a null
              // mRootOID, so mRootActivityOID is cleared and A is updated.
              if (foundRootActivity != null) rootActivity = foundRootActivity;
              else if (rootActivity != null) projectInfo.mRootActivityOID = Guid.Empty;
            }

            // If there is a root activity, update it with project info attributes
            if (rootActivity != null && rootActivity.RowState != DataRowState.Deleted) ProjectInfoDSF.UpdateAggregatedProjectInfoAttributes(rootActivity);
          }
        }

        // The user name is read once and reused, both for stamping changed rows and as the extra
        // argument of every Delete call below.
        string userName = UserInfo.UserName;
        // Runs before the connection is opened and before any row is written, so the rows handed
        // to the Insert and Update calls have already been through it.
        DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);

        // Everything above works on the in-memory dataset only, so a failure there leaves no
        // connection open.
        OracleConnection connection = OpenOracleConnection();
        // OracleTX comes from the base class and is handed, together with this connection, to
        // every data-object call in the try block.
        OracleTransaction tx = OracleTX;
        
        // Find changed rows and insert, update or delete them in order.
        try
        {

          // Local references to the twelve typed tables. Each one is visited three times: once for
          // added rows, once for modified rows and once for deleted rows.
          DSWorkflow.CActivityDataTable cActivityTable = ds.CActivityTable;
          DSWorkflow.AFlowDataTable aFlowTable = ds.AFlowTable;
          DSWorkflow.CDataItemDataTable cDataItemTable = ds.CDataItemTable;
          DSWorkflow.RDataItem_producingDataTable rDataItem_producingTable = ds.RDataItem_producingTable;
          DSWorkflow.CResourceToolDataTable cResourceToolTable = ds.CResourceToolTable;
          DSWorkflow.RActivity_childDataTable rActivity_childTable = ds.RActivity_childTable;
          DSWorkflow.ARelatedProcessDataTable aRelatedProcessTable = ds.ARelatedProcessTable;
          DSWorkflow.CWorkListDataTable cWorkListTable = ds.CWorkListTable;
          DSWorkflow.AWorkItemDataTable aWorkItemTable = ds.AWorkItemTable;
          DSWorkflow.CAuditLogEntryDataTable cAuditLogEntryTable = ds.CAuditLogEntryTable;
          DSWorkflow.CProjectInfoDataTable cProjectInfoTable = ds.CProjectInfoTable;
          DSWorkflow.CRoleDataTable cRoleTable = ds.CRoleTable;

          // Select returns a new array on each call, so every loop iterates a snapshot taken
          // before its first write.
          DataRow[] rows;

          // Insert pass. An empty filter and an empty sort with DataViewRowState.Added return
          // every added row of the table. Tables go in this order: project info, role and activity
          // rows, then data items, producing links, tools, flows, worklists, work items and audit
          // entries, and last the activity-child and related-process link rows.
          rows = cProjectInfoTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            // The cast to the typed row class holds because the rows come from the typed table
            // itself.
            DSWorkflow.CProjectInfo ci = (DSWorkflow.CProjectInfo)rows[i];
            // Trace.WriteLineIf receives an already built string, so this concatenation runs for
            // every row even when verbose tracing is off.
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert CProjectInfo, C_OID = '" + ci.C_OID.ToString() + "'");
            CProjectInfoDO.Insert(ci, connection, tx);
          }
          // Roles are inserted right after project infos and before any activity row.
          rows = cRoleTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CRole cr = (DSWorkflow.CRole)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert CRole, C_OID = '" + cr.C_OID.ToString() + "'");
            CRoleDO.Insert(cr, connection, tx);
          }
          // Activities follow project infos and roles, ahead of every table that is inserted later
          // in this pass.
          rows = cActivityTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CActivity ca = (DSWorkflow.CActivity)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert CActivity, C_OID = '" + ca.C_OID.ToString() + "'");
            CActivityDO.Insert(ca, connection, tx);
          }
          rows = cDataItemTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CDataItem cd = (DSWorkflow.CDataItem)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert CDataItem, C_OID = '" + cd.C_OID.ToString() + "'");
            CDataItemDO.Insert(cd, connection, tx);
          }
          rows = rDataItem_producingTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.RDataItem_producing rd = (DSWorkflow.RDataItem_producing)rows[i];
            // Producing-link rows are traced by their two ends, rProducing and rUsing, instead of
            // by a C_OID.
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert RDataItem_producing, rProducing = '" + rd.rProducing.ToString() + "', rUsing = '" + rd.rUsing.ToString() + "'");
            RDataItem_producingDO.Insert(rd, connection, tx);
          }
          rows = cResourceToolTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CResourceTool cr = (DSWorkflow.CResourceTool)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert CResourceTool, C_OID = '" + cr.C_OID.ToString() + "'");
            CResourceToolDO.Insert(cr, connection, tx);
          }
          rows = aFlowTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.AFlow af = (DSWorkflow.AFlow)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert AFlow, C_OID = '" + af.C_OID.ToString() + "'");
            AFlowDO.Insert(af, connection, tx);
          }
          rows = cWorkListTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CWorkList cw = (DSWorkflow.CWorkList)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert CWorkList, C_OID = '" + cw.C_OID.ToString() + "'");
            CWorkListDO.Insert(cw, connection, tx);
          }
          rows = aWorkItemTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.AWorkItem aw = (DSWorkflow.AWorkItem)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert AWorkItem, C_OID = '" + aw.C_OID.ToString() + "'");
            AWorkItemDO.Insert(aw, connection, tx);
          }
          rows = cAuditLogEntryTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CAuditLogEntry ca = (DSWorkflow.CAuditLogEntry)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert CAuditLogEntry, C_OID = '" + ca.C_OID.ToString() + "'");
            CAuditLogEntryDO.Insert(ca, connection, tx);
          }
          // Activity-child and related-process link rows are the last inserts, after every
          // activity row of this dataset has been written.
          rows = rActivity_childTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.RActivity_child ra = (DSWorkflow.RActivity_child)rows[i];
            // The parent and child ends identify the activity-child row in the trace.
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert RActivity_child, rParent = '" + ra.rParent.ToString() + "', rChild = '" + ra.rChild.ToString() + "'");
            RActivity_childDO.Insert(ra, connection, tx);
          }
          rows = aRelatedProcessTable.Select("", "", DataViewRowState.Added);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.ARelatedProcess ar = (DSWorkflow.ARelatedProcess)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Insert ARelatedProcess, rRelatedParent = '" + ar.rRelatedParent.ToString() + "', rRelatedChild = '" + ar.rRelatedChild.ToString() + "'");
            ARelatedProcessDO.Insert(ar, connection, tx);
          }

          // Update pass, in the same table order as the inserts. ModifiedCurrent yields the
          // current version of each modified row; a row added in this dataset has the state Added,
          // so it is written only by the insert pass above.
          rows = cProjectInfoTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CProjectInfo ci = (DSWorkflow.CProjectInfo)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update CProjectInfo, C_OID = '" + ci.C_OID.ToString() + "'");
            CProjectInfoDO.Update(ci, connection, tx);
          }
          // Role updates come second, as in the insert pass.
          rows = cRoleTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CRole cr = (DSWorkflow.CRole)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update CRole, C_OID = '" + cr.C_OID.ToString() + "'");
            CRoleDO.Update(cr, connection, tx);
          }
          rows = cActivityTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CActivity ca = (DSWorkflow.CActivity)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update CActivity, C_OID = '" + ca.C_OID.ToString() + "'");
            CActivityDO.Update(ca, connection, tx);
          }
          rows = cDataItemTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CDataItem cd = (DSWorkflow.CDataItem)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update CDataItem, C_OID = '" + cd.C_OID.ToString() + "'");
            CDataItemDO.Update(cd, connection, tx);
          }
          rows = rDataItem_producingTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.RDataItem_producing rd = (DSWorkflow.RDataItem_producing)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update RDataItem_producing, rProducing = '" + rd.rProducing.ToString() + "', rUsing = '" + rd.rUsing.ToString() + "'");
            RDataItem_producingDO.Update(rd, connection, tx);
          }
          rows = cResourceToolTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CResourceTool cr = (DSWorkflow.CResourceTool)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update CResourceTool, C_OID = '" + cr.C_OID.ToString() + "'");
            CResourceToolDO.Update(cr, connection, tx);
          }
          rows = aFlowTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.AFlow af = (DSWorkflow.AFlow)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update AFlow, C_OID = '" + af.C_OID.ToString() + "'");
            AFlowDO.Update(af, connection, tx);
          }
          rows = cWorkListTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CWorkList cw = (DSWorkflow.CWorkList)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update CWorkList, C_OID = '" + cw.C_OID.ToString() + "'");
            CWorkListDO.Update(cw, connection, tx);
          }
          rows = aWorkItemTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.AWorkItem aw = (DSWorkflow.AWorkItem)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update AWorkItem, C_OID = '" + aw.C_OID.ToString() + "'");
            AWorkItemDO.Update(aw, connection, tx);
          }
          rows = cAuditLogEntryTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CAuditLogEntry ca = (DSWorkflow.CAuditLogEntry)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update CAuditLogEntry, C_OID = '" + ca.C_OID.ToString() + "'");
            CAuditLogEntryDO.Update(ca, connection, tx);
          }
          rows = rActivity_childTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.RActivity_child ra = (DSWorkflow.RActivity_child)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update RActivity_child, rParent = '" + ra.rParent.ToString() + "', rChild = '" + ra.rChild.ToString() + "'");
            RActivity_childDO.Update(ra, connection, tx);
          }
          rows = aRelatedProcessTable.Select("", "", DataViewRowState.ModifiedCurrent);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.ARelatedProcess ar = (DSWorkflow.ARelatedProcess)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Update ARelatedProcess, rRelatedParent = '" + ar.rRelatedParent.ToString() + "', rRelatedChild = '" + ar.rRelatedChild.ToString() + "'");
            ARelatedProcessDO.Update(ar, connection, tx);
          }


          // Delete pass, in exactly the reverse table order of the insert pass: it starts with
          // related-process and activity-child link rows and ends with project infos. Reordering
          // either list changes the statement order inside the shared transaction.
          rows = aRelatedProcessTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.ARelatedProcess ar = (DSWorkflow.ARelatedProcess)rows[i];
            // A deleted row's current values cannot be read, so C_OID comes from
            // DataRowVersion.Original; reading ar.C_OID here would throw
            // DeletedRowInaccessibleException.
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete ARelatedProcess, C_OID = '" + ar["C_OID", DataRowVersion.Original].ToString() + "'");
            // Unlike Insert and Update, the Delete calls also receive the user name that was read
            // before the writes.
            ARelatedProcessDO.Delete(ar, userName, connection, tx);
          }
          rows = rActivity_childTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.RActivity_child ra = (DSWorkflow.RActivity_child)rows[i];
            // Both link ends are read from the original row version, because the current version
            // of a deleted row is inaccessible.
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete RActivity_child, rParent = '" + ra["rParent", DataRowVersion.Original].ToString() + "', dr.rChild = '" + ra["rChild", DataRowVersion.Original].ToString() + "'");
            RActivity_childDO.Delete(ra, userName, connection, tx);
          }
          rows = cAuditLogEntryTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CAuditLogEntry ca = (DSWorkflow.CAuditLogEntry)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete CAuditLogEntry, C_OID = '" + ca["C_OID", DataRowVersion.Original].ToString() + "'");
            CAuditLogEntryDO.Delete(ca, userName, connection, tx);
          }
          rows = aWorkItemTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.AWorkItem aw = (DSWorkflow.AWorkItem)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete AWorkItem, C_OID = '" + aw["C_OID", DataRowVersion.Original].ToString() + "'");
            AWorkItemDO.Delete(aw, userName, connection, tx);
          }
          rows = cWorkListTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CWorkList cw = (DSWorkflow.CWorkList)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete CWorkList, C_OID = '" + cw["C_OID", DataRowVersion.Original].ToString() + "'");
            CWorkListDO.Delete(cw, userName, connection, tx);
          }
          rows = aFlowTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.AFlow af = (DSWorkflow.AFlow)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete AFlow, C_OID = '" + af["C_OID", DataRowVersion.Original].ToString() + "'");
            AFlowDO.Delete(af, userName, connection, tx);
          }
          rows = cResourceToolTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CResourceTool cr = (DSWorkflow.CResourceTool)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete CResourceTool, C_OID = '" + cr["C_OID", DataRowVersion.Original].ToString() + "'");
            CResourceToolDO.Delete(cr, userName, connection, tx);
          }
          rows = rDataItem_producingTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.RDataItem_producing rd = (DSWorkflow.RDataItem_producing)rows[i];
            // Deleted producing links are traced by their original rProducing and rUsing values.
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete RDataItem_producing, rProducing = '" + rd["rProducing", DataRowVersion.Original].ToString() + "', rUsing = '" + rd["rUsing", DataRowVersion.Original].ToString() + "'");
            RDataItem_producingDO.Delete(rd, userName, connection, tx);
          }
          rows = cDataItemTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CDataItem cd = (DSWorkflow.CDataItem)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete CDataItem, C_OID = '" + cd["C_OID", DataRowVersion.Original].ToString() + "'");
            CDataItemDO.Delete(cd, userName, connection, tx);
          }
          // Activities are deleted after every table that follows them in the insert order.
          rows = cActivityTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CActivity ca = (DSWorkflow.CActivity)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete CActivity, C_OID = '" + ca["C_OID", DataRowVersion.Original].ToString() + "'");
            CActivityDO.Delete(ca, userName, connection, tx);
          }
          rows = cRoleTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CRole cr = (DSWorkflow.CRole)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete CRole, C_OID = '" + cr["C_OID", DataRowVersion.Original].ToString() + "'");
            CRoleDO.Delete(cr, userName, connection, tx);
          }
          // Project infos are the last deletes, mirroring their place as the first inserts.
          rows = cProjectInfoTable.Select("", "", DataViewRowState.Deleted);
          for (int i = 0; i < rows.Length; i++)
          {
            DSWorkflow.CProjectInfo ci = (DSWorkflow.CProjectInfo)rows[i];
            Trace.WriteLineIf(Tracing.Write.TraceVerbose, "WorkflowOracleDF.CommitChanges: Delete CProjectInfo, C_OID = '" + ci["C_OID", DataRowVersion.Original].ToString() + "'");
            CProjectInfoDO.Delete(ci, userName, connection, tx);
          }
        }
        catch (Exception e)
        {
          // Any failure in the three passes is traced at error level and rethrown with a bare
          // throw, which keeps the original stack trace for the caller.
          Trace.WriteLineIf(Tracing.Write.TraceError, "WorkflowOracleDF.CommitChanges: Exception, e.Message = '" + e.Message + "'");
          throw;
        }
        finally
        {
          // The connection is closed on success and on failure alike.
          CloseConnection();
        }
      }
    }

    /// <summary>
    /// Prepares an imported dataset for storage.
    /// </summary>
    public void CommitImport(DSWorkflow ds)
    {
      // Update the aggregated project info information of the root activity
      DSWorkflow.CActivity rootActivity = ActivityDSF.FindRoot(ds);
      // Unlike CommitChanges, the root is searched from the whole dataset instead of per project
      // info row, and a deleted root is skipped.
      if (rootActivity != null && rootActivity.RowState != DataRowState.Deleted) ProjectInfoDSF.UpdateAggregatedProjectInfoAttributes(rootActivity);

      // The user stamping mirrors CommitChanges and runs before the connection is opened.
      string userName = UserInfo.UserName;
      DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);

      OracleConnection connection = OpenOracleConnection();
      OracleTransaction tx = OracleTX;
      try
      {
        if (ds != null)
        {
        }
      }
      finally
      {
        // The connection opened above is released however the try block ends.
        CloseConnection();
      }
    }

    /// <summary>
    /// Gets all root activities with full project infos and responsibility roles.
    /// </summary>
    public DSWorkflow GetAllRootActivities(bool isTemplate)
    {
      // The search string is built with the same ContextPropertyCollection type that
      // AddSearchCriteria parses, so a single RootsOnly flag round-trips through
      // GetCommaSeparatedContext and AddCommaSeparatedContext.
      ContextPropertyCollection searchContext = new ContextPropertyCollection();
      string key = "RootsOnly";
      searchContext[key] = new ContextProperty(key, true, PropertyType.Boolean);
      // andCondition is passed as true. For activities the RootsOnly value reaches the @rootsOnly
      // parameter. For templates, AddSearchCriteria reads only ActiveTemplatesOnly, so the flag
      // has no effect there.
      return GetActivities(searchContext.GetCommaSeparatedContext(), true, isTemplate);
    }

    /// <summary>
    /// Gets the activities or templates matching the search criteria, with project infos and responsibility roles.
    /// </summary>
    public DSWorkflow GetActivities(String searchCriteria, bool andCondition, bool isTemplate)
    {
      // Each call fills a fresh dataset, so the result holds only what the procedure's cursors
      // return.
      DSWorkflow ds = new DSWorkflow();
      OracleDataAdapter adapter = new OracleDataAdapter();
      OracleConnection connection = OpenOracleConnection();
      // The command is bound to the connection just opened and to the base class's OracleTX.
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      try
      {
        // isTemplate picks the procedure here and is passed on to AddSearchCriteria, which sends a
        // different parameter set for templates.
        string storedProcedureName = String.Empty;
        if (!isTemplate)
          storedProcedureName = "WF_PCV_Retrieval.GetActivities";
        else
          storedProcedureName = "WF_PCV_Retrieval.GetTemplates";
        cmd.CommandText = storedProcedureName;

        // Add input parameters
        AddSearchCriteria(cmd, searchCriteria, andCondition, isTemplate);

        // Specify dataset table names and source columns
        adapter.SelectCommand = cmd;
        // Three cursors, for the CProjectInfo, CRole and CActivity tables. The table mappings are
        // created only after all cursor parameters are on the command.
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CRole");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CActivity");
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);
        // With MissingSchemaAction.Error, Fill throws instead of adding a table or column that the
        // typed dataset does not define.
        adapter.MissingSchemaAction = MissingSchemaAction.Error;

        // Execute the command
        ds.EnforceConstraints = false;
        // Constraints are off during Fill, so rows from one cursor can load even if they refer to
        // rows from a later cursor. Turning EnforceConstraints back on revalidates the whole
        // dataset and throws ConstraintException if the loaded data breaks a key or relation.
        adapter.Fill(ds, "ResultSet");
        // Post-processing runs between the fill and re-enabling constraints, so whatever it
        // changes is included in the constraint check.
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        // The command is disposed only after Fill and post-processing have finished with it.
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        // Read failures are reported on the Tracing.Read switch, while CommitChanges reports on
        // Tracing.Write.
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetActivities: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets the activities with the specified ids, with project infos and responsibility roles.
    /// </summary>
    public DSWorkflow GetActivitiesByIds(System.Guid[] activityOIDs)
    {
      DSWorkflow ds = new DSWorkflow();
      OracleDataAdapter adapter = new OracleDataAdapter();
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      // The same procedure as GetActivity, here run once per requested id.
      cmd.CommandText = "WF_PCV_Retrieval.GetActivity";

      // Add input parameters
      OracleParameter contactOIDParam = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, Guid.Empty);
      // The getRelatedConcepts flag is fixed to false here, matching the three cursors below;
      // GetActivity adds CResourceTool and CDataItem cursors only when that flag is true.
      DataObjectUtilityOracle.AddParameter(cmd, "@getRelatedConcepts", OracleDbType.Decimal, 0, false);

      // Specify dataset table names and source columns
      adapter.SelectCommand = cmd;
      DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
      DataObjectUtilityOracle.AddCursorParameter(cmd, "CRole");
      DataObjectUtilityOracle.AddCursorParameter(cmd, "CActivity");
      // The command, cursors and mappings are set up once, before the loop, and reused for every
      // id.
      DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);
      adapter.MissingSchemaAction = MissingSchemaAction.Error;

      try
      {
        // Execute the command for each activity
        foreach (System.Guid activityOID in activityOIDs)
        {
          // Only the p_C_OID value changes between runs, and every Fill loads into the same
          // dataset. Example: two ids run the procedure twice over one connection and gather both
          // activities' rows. An empty array skips the loop and returns an empty dataset; a null
          // array throws inside the try block and is traced and rethrown.
          contactOIDParam.Value = activityOID;
          // Constraints are toggled around each fill, so a violation surfaces right after the fill
          // of the id that introduced it.
          ds.EnforceConstraints = false;
          adapter.Fill(ds, "ResultSet");
          DataObjectUtilityOracle.OracleFillPostProcessing(ds);
          ds.EnforceConstraints = true;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetActivitiesByIds: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets an activity hierarchy.
    /// </summary>
    public DSWorkflow GetActivityHierarchy(System.Guid activityId, bool includeWorkItems, string defaultResponsibleId)
    {
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      // ds stays null only if GetActivityHierarchyInternal throws. The exception then propagates
      // after the connection is closed, so callers never receive null.
      DSWorkflow ds = null;
      try
      {
        // Only the procedure name differs from GetProcess; parameters and cursors come from
        // GetActivityHierarchyInternal with includeWorkListsOnly false.
        cmd.CommandText = "WF_PCV_Retrieval.GetActivityHierarchy";
        ds = GetActivityHierarchyInternal(activityId, cmd, includeWorkItems, false, defaultResponsibleId);
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets the activity hierarchy of a process.
    /// </summary>
    public DSWorkflow GetProcess(Guid activityId, bool includeWorkItems, string defaultResponsibleId)
    {
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      DSWorkflow ds = null;
      try
      {
        // The same parameters and cursors as GetActivityHierarchy with a different procedure name;
        // GetWorkListsForProcess runs this procedure as well.
        cmd.CommandText = "WF_PCV_Retrieval.GetProcess";
        ds = GetActivityHierarchyInternal(activityId, cmd, includeWorkItems, false, defaultResponsibleId);
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets the audit log entries of an activity.
    /// </summary>
    /// <param name="activityId">Activity ID</param>
    /// <param name="includeHierarchy">Whether to include sub activity entries as well</param>
    public DSWorkflow GetAuditLogEntries(System.Guid activityId, bool includeHierarchy)
    {
      DSWorkflow ds = new DSWorkflow();
      OracleDataAdapter adapter = new OracleDataAdapter();
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      string storedProcedureName = String.Empty;
      // includeHierarchy chooses between the process-wide and the single-activity audit procedure.
      // Both take the same p_C_OID input and fill one CAuditLogEntry cursor.
      if (includeHierarchy)
        storedProcedureName = "WF_PCV_Retrieval.GetAuitLogForProcess";
      else
        storedProcedureName = "WF_PCV_Retrieval.GetAuitLogForActivity";
      cmd.CommandText = storedProcedureName;
      try
      {
        // Add input parameters
        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, activityId);

        // Specify dataset table names and source columns
        adapter.SelectCommand = cmd;
        // Only the CAuditLogEntry table receives rows in the returned dataset.
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CAuditLogEntry");
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);
        adapter.MissingSchemaAction = MissingSchemaAction.Error;

        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetAuditLogEntries: Calling stored procedure 'Workflow_SPXVMR_GetActivity' on " + cmd.Connection.DataSource + "'");
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetAuditLogEntries: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Runs the child-id procedure and returns the first column of every row it yields, parsed as a
    /// Guid, in reader order. With no rows it returns an empty array.
    /// </summary>
    public Guid[] GetRelatedChildProcessIds(System.Guid activityId)
    {
      // The command is created without a connection and then given a freshly opened one; OracleTX
      // is not passed, unlike in the dataset readers.
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
      cmd.Connection = OpenOracleConnection();
      ArrayList list = new ArrayList();
      try
      {
        cmd.CommandText = "WF_PCV_Retrieval.GetRelatedChildProcessIds";

        // Add input parameters
        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, activityId);

        // No cursor parameter is added here; the rows are read straight from ExecuteReader.
        OracleDataReader reader = cmd.ExecuteReader();
        // Each row's first column is turned into text and parsed with the Guid constructor, which
        // throws FormatException for text that is not a GUID. Such an exception reaches the caller
        // after the finally block has closed the connection.
        for (int i = 0; reader.Read(); i++)
          list.Add(new Guid(reader[0].ToString()));

        // The reader is closed before the finally block closes the connection.
        reader.Close();
      }
      finally
      {
        CloseConnection();
      }
      // The ids are read as text and parsed above, so every element is a Guid.
      return (Guid[])list.ToArray(typeof(System.Guid));
    }

    /// <summary>
    /// Uses the same read-and-parse loop as GetRelatedChildProcessIds but returns only the first
    /// id. Example: rows A and B give A, and no rows give Guid.Empty.
    /// </summary>
    public Guid GetRelatedParentProcessId(System.Guid activityId)
    {
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
      // As in the child lookup, the connection is attached after creation and no transaction is
      // passed.
      cmd.Connection = OpenOracleConnection();
      ArrayList list = new ArrayList();
      try
      {
        cmd.CommandText = "WF_PCV_Retrieval.GetRelatedParentProcessId";
        // Add input parameters
        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, activityId);

        OracleDataReader reader = cmd.ExecuteReader();
        for (int i = 0; reader.Read(); i++)
          list.Add(new Guid(reader[0].ToString()));

        reader.Close();
      }
      finally
      {
        CloseConnection();
      }
      Guid[] relatedParentGuid = (Guid[])list.ToArray(typeof(System.Guid));
      if (relatedParentGuid.Length == 0) return Guid.Empty;
      else return relatedParentGuid[0];
    }



    /// <summary>
    /// Gets the worklists of a process.
    /// </summary>
    public DSWorkflow GetWorkListsForProcess(System.Guid activityId, string defaultResponsibleId)
    {
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      DSWorkflow ds = null;
      try
      {
        // Reuses the GetProcess procedure with includeWorkItems false and includeWorkListsOnly
        // true, so GetActivityHierarchyInternal adds only the CWorkList cursor and the dataset
        // holds worklists alone.
        cmd.CommandText = "WF_PCV_Retrieval.GetProcess";
        ds = GetActivityHierarchyInternal(activityId, cmd, false, true, defaultResponsibleId);
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets an activity with specified id.
    /// </summary>
    public DSWorkflow GetActivity(System.Guid activityId, bool getRelatedConcepts)
    {
        // The dataset is created before the connection opens and is returned only if the whole
        // fill succeeds.
        DSWorkflow ds = new DSWorkflow();
        OracleDataAdapter adapter = new OracleDataAdapter();
        OracleConnection connection = OpenOracleConnection();
        OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
        try
        {
        // Setup the command
        cmd.CommandText = "WF_PCV_Retrieval.GetActivity";

        // Add input parameters
        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, activityId);
        // The boolean is sent as a Decimal parameter and also decides below whether two extra
        // cursors are declared, so the procedure flag and the command's cursor list change
        // together.
        DataObjectUtilityOracle.AddParameter(cmd, "@getRelatedConcepts", OracleDbType.Decimal, 0, getRelatedConcepts);

        // Specify dataset table names and source columns
        adapter.SelectCommand = cmd;
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CRole");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CActivity");
        // With getRelatedConcepts true the fill covers five tables; with false it covers three.
        if (getRelatedConcepts)
        {
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CResourceTool");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CDataItem");
        }
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);
        adapter.MissingSchemaAction = MissingSchemaAction.Error;

        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetActivity: Calling stored procedure 'Workflow_SPXVMR_GetActivity' on " + cmd.Connection.DataSource + "'");
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetActivity: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets an project info with specified id.
    /// </summary>
    public DSWorkflow GetProjectInfo(System.Guid projectInfoId)
    {
      // Same setup sequence as GetActivity, reduced to one input and one cursor.
      DSWorkflow ds = new DSWorkflow();
      OracleDataAdapter adapter = new OracleDataAdapter();
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      try
      {
        // Setup the command
        cmd.CommandText = "WF_PCV_Retrieval.GetProjectInfo";

        // Add input parameters
        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, projectInfoId);

        // Specify dataset table names and source columns
        adapter.SelectCommand = cmd;
        // A single cursor: the returned dataset holds project info rows only, without activities
        // or roles.
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);
        adapter.MissingSchemaAction = MissingSchemaAction.Error;

        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetProjectInfo: Calling stored procedure 'Workflow_SPXVMR_GetProjectInfo' on " + cmd.Connection.DataSource + "'");
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetProjectInfo: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets all workLists.
    /// </summary>
    public DSWorkflow GetAllWorklists()
    {
      DSWorkflow ds = new DSWorkflow();
      OracleConnection connection = OpenOracleConnection();
      // Unlike the other readers, this one uses CommandType.Text with a fixed query and no
      // parameters.
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.Text);
      try
      {
        // Retrieve all workLists
        cmd.CommandText = "Select * from WF_VBC_WorkList";
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetAllWorklists: Calling dynamic sql '" + cmd.CommandText + "' on " + cmd.Connection.DataSource + "'");
        // DataObjectUtilityOracle.Select loads the query result into the CWorkList table of ds;
        // this method itself does no constraint toggling and no post-processing call.
        DataObjectUtilityOracle.Select(cmd, "CWorkList", ds);
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetAllWorklists: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets a workList with specified id.
    /// </summary>
    public DSWorkflow GetWorklist(Guid worklistId, bool includeWorkItems)
    {
      DSWorkflow ds = new DSWorkflow();
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      // Setup the command
      cmd.CommandText = "WF_PCV_Retrieval.GetWorklist";
      try
      {
        
        // Add input parameters
        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, worklistId);
        // includeWorkItems goes to the procedure as a Decimal flag and also decides whether four
        // more cursors are declared.
        DataObjectUtilityOracle.AddParameter(cmd, "@includeWorkItems", OracleDbType.Decimal, 0, includeWorkItems);

        // Specify dataset table names and source columns
        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        // The adapter was built around cmd, so the cursors added to cmd after this point are still
        // part of its select command.
        adapter.MissingSchemaAction = MissingSchemaAction.Error;
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CWorkList");
        // With work items, the worklist comes back with project info, role, activity and work item
        // rows; without them, only the CWorkList cursor is declared.
        if(includeWorkItems)
        {
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CRole");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CActivity");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "AWorkItem");
        }
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);
        

        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetWorklist: Calling stored procedure 'Workflow_SPXVMR_GetWorklist' on " + cmd.Connection.DataSource + "'");
        // Same fill sequence as the other readers: constraints off, fill, post-processing,
        // constraints on.
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetWorklist: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets the worklist for the responsible with specified id.
    /// </summary>
    public DSWorkflow GetWorklistForResponsible(string responsibleId, bool includeWorkItems)
    {
      DSWorkflow ds = new DSWorkflow();
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      // Setup the command
      cmd.CommandText = "WF_PCV_Retrieval.GetWorklistForResponsible";
      try
      {
        // The responsible id is bound as an NVarchar2 of size 20, the same size used for
        // p_mResponsibleId in AddSearchCriteria and GetActivityHierarchyInternal.
        DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2, 20, responsibleId);
        DataObjectUtilityOracle.AddParameter(cmd, "@includeWorkItems", OracleDbType.Decimal, 0, includeWorkItems);

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        adapter.MissingSchemaAction = MissingSchemaAction.Error;
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CWorkList");
        // The cursor set follows the same rule as GetWorklist: CWorkList always, four related
        // tables only with work items.
        if (includeWorkItems)
        {
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CRole");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CActivity");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "AWorkItem");
        }
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);

        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetWorklistForResponsible: Calling stored procedure 'Workflow_SPXVMR_GetWorklistForResponsible' on " + cmd.Connection.DataSource + "'");
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetWorklistForResponsible: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets the worklists whose responsible name and id start with the given values.
    /// </summary>
    public DSWorkflow GetWorklists(string responsibleName, string responsibleId)
    {
      DSWorkflow ds = new DSWorkflow();
      // A non-empty name gets a trailing % unless it already ends with one, so it is sent as a
      // prefix pattern: Smi becomes Smi%, while Smi% stays Smi%. An empty string stays empty and
      // later adds no parameter. A null argument throws here, because Length is read first.
      if ((responsibleName.Length > 0) && !responsibleName.EndsWith("%")) responsibleName = responsibleName + "%";
      // The same prefix rule applies to the responsible id.
      if ((responsibleId.Length > 0) && !responsibleId.EndsWith("%")) responsibleId = responsibleId + "%";
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      
      cmd.CommandText = "WF_PCV_Retrieval.GetWorklists";
      // Add input parameters
      
      try
      {
        // Each filter parameter exists only when its value is non-empty. With both values empty,
        // the procedure runs with only the CWorkList cursor parameter.
        if (responsibleName.Length > 0) DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleName", OracleDbType.NVarchar2, 130, responsibleName);
        if (responsibleId.Length > 0) DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2, 20, responsibleId);

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        adapter.MissingSchemaAction = MissingSchemaAction.Error;
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CWorkList");
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);

        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetWorklists: Calling stored procedure 'Workflow_SPXVMR_GetWorklists' on " + cmd.Connection.DataSource + "'");
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetWorklists: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }

    /// <summary>
    /// Gets a workitem for the activity.
    /// </summary>
    public DSWorkflow GetWorkItemForActivity(System.Guid activityId)
    {
      OracleConnection connection = OpenOracleConnection();
      OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(connection, OracleTX, CommandType.StoredProcedure);
      cmd.CommandText = "WF_PCV_Retrieval.GetWorkItemForActivity";

      DSWorkflow ds = new DSWorkflow();
      
      try
      {
        // p_C_OID
        DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, activityId);

        OracleDataAdapter adapter = new OracleDataAdapter(cmd);
        adapter.MissingSchemaAction = MissingSchemaAction.Error;
        // Five cursors are always declared, so the dataset carries the worklist, project info,
        // role, activity and work item rows that the procedure returns for this activity.
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CWorkList");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CRole");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CActivity");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "AWorkItem");
        DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);

        
        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetWorkItemForActivity: Calling stored procedure 'Workflow_SPXVMR_GetWorkItemForActivity' on " + cmd.Connection.DataSource + "'");
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetWorkItemForActivity: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      finally
      {
        CloseConnection();
      }
      return ds;
    }



    public void DeleteProcess(Guid rootActivityId)
    {
      throw new NotImplementedException("DeleteProcess is not yet implemented for Oracle");
	  }

    public Guid GetCommandPackageId(System.Guid projectInfoOID)
    {
      throw new NotImplementedException("GetCommandPackageId is not yet implemented for Oracle");
    }


    #endregion

    #region private and protected methods.
    /// <summary>
    /// Adds stored procedure's search criteria.
    /// </summary>
    private static void AddSearchCriteria(OracleCommand cmd, String searchCriteria, bool searchCondition, bool isTemplate)
    {
      // Project info search attributes
      ContextPropertyCollection searchContext = new ContextPropertyCollection();
      // The comma-separated string is parsed back into typed properties. Each recognised key below
      // adds one named parameter, and an absent key adds none.
      searchContext.AddCommaSeparatedContext(searchCriteria);
      string val;
      if (searchContext.ContainsKey("CProjectInfo.mId"))
      {
        val = (string)searchContext["CProjectInfo.mId"].ValueAsString;
        // Text values are cut to the declared parameter size before binding. Example: a
        // 95-character mId becomes its first 80 characters, while a 30-character value is passed
        // unchanged.
        if (val.Length > 80) val = val.Substring(0, 80);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mId", OracleDbType.NVarchar2, 80, val);
      }
      if (searchContext.ContainsKey("CProjectInfo.mName"))
      {
        val = (string)searchContext["CProjectInfo.mName"].ValueAsString;
        if (val.Length > 127) val = val.Substring(0, 127);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mNameProjectInfo", OracleDbType.NVarchar2, 127, val);
      }
      if (searchContext.ContainsKey("CProjectInfo.mTargetName"))
      {
        val = (string)searchContext["CProjectInfo.mTargetName"].ValueAsString;
        if (val.Length > 127) val = val.Substring(0, 127);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mTargetName", OracleDbType.NVarchar2, 127, val);
      }
      string l;
      if (searchContext.ContainsKey("CProjectInfo.mTargetId"))
      {
        l = (string)searchContext["CProjectInfo.mTargetId"].ValueAsString;
        if (l.Length > 80) l = l.Substring(0, 80);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mTargetId", OracleDbType.NVarchar2, 80, l);
      }
      // mTargetOID and mExternalOID are passed as 36-character Varchar2 text, without truncation
      // and without being parsed as Guid.
      if (searchContext.ContainsKey("CProjectInfo.mTargetOID"))
      {
        l = (string)searchContext["CProjectInfo.mTargetOID"].ValueAsString;
        DataObjectUtilityOracle.AddParameter(cmd, "p_mTargetOID", OracleDbType.Varchar2, 36, l);
      }
      if (searchContext.ContainsKey("CProjectInfo.mExternalOID"))
      {
        l = (string)searchContext["CProjectInfo.mExternalOID"].ValueAsString;
        DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalOID", OracleDbType.Varchar2, 36, l);
      }
      if (searchContext.ContainsKey("CProjectInfo.mOrderId"))
      {
        string orderId = (string)searchContext["CProjectInfo.mOrderId"].ValueAsString;
        // Order, customer, location and template filters follow the same cut-then-bind rule, each
        // with its own size.
        if (orderId.Length > 80) orderId = orderId.Substring(0, 80);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mOrderId", OracleDbType.NVarchar2, 80, orderId);
      }
      if (searchContext.ContainsKey("CProjectInfo.mCustomerName"))
      {
        string customerName = (string)searchContext["CProjectInfo.mCustomerName"].ValueAsString;
        if (customerName.Length > 127) customerName = customerName.Substring(0, 127);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mCustomerName", OracleDbType.NVarchar2, 127, customerName);
      }
      if (searchContext.ContainsKey("CProjectInfo.mCustomerId"))
      {
        string customerId = (string)searchContext["CProjectInfo.mCustomerId"].ValueAsString;
        if (customerId.Length > 127) customerId = customerId.Substring(0, 127);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mCustomerId", OracleDbType.NVarchar2, 127, customerId);
      }
      if (searchContext.ContainsKey("CProjectInfo.mLocation"))
      {
        string location = (string)searchContext["CProjectInfo.mLocation"].ValueAsString;
        if (location.Length > 255) location = location.Substring(0, 255);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mLocation", OracleDbType.NVarchar2, 255, location);
      }
      if (searchContext.ContainsKey("CProjectInfo.mTemplateName"))
      {
        string templateName = (string)searchContext["CProjectInfo.mTemplateName"].ValueAsString;
        if (templateName.Length > 127) templateName = templateName.Substring(0, 127);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateName", OracleDbType.NVarchar2, 127, templateName);
      }
      if (searchContext.ContainsKey("CProjectInfo.mTemplateCategory"))
      {
        string templateCategory = (string)searchContext["CProjectInfo.mTemplateCategory"].ValueAsString;
        if (templateCategory.Length > 200) templateCategory = templateCategory.Substring(0, 200);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateCategory", OracleDbType.NVarchar2, 200, templateCategory);
      }
      if (searchContext.ContainsKey("CProjectInfo.mTemplateVersion"))
      {
        string templateVersion = (string)searchContext["CProjectInfo.mTemplateVersion"].ValueAsString;
        if (templateVersion.Length > 20) templateVersion = templateVersion.Substring(0, 20);
        // Among the truncated text filters, the template version is the only one bound as Varchar2
        // instead of NVarchar2.
        DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateVersion", OracleDbType.Varchar2, 20, templateVersion);
      }
      object val2;
      if (searchContext.ContainsKey("CProjectInfo.mCreatedDateFrom"))
      {
        // Date range bounds are read as raw values and bound only when they are DateTime. A value
        // of any other type is dropped without an error, so that bound simply does not reach the
        // procedure.
        val2 = (object)searchContext["CProjectInfo.mCreatedDateFrom"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mCreatedDateFrom", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mStartDateFrom"))
      {
        val2 = (object)searchContext["CProjectInfo.mStartDateFrom"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mStartDateFrom", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mCompletionDateFrom"))
      {
        val2 = (object)searchContext["CProjectInfo.mCompletionDateFrom"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mCompletionDateFrom", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mVerificationDateFrom"))
      {
        val2 = (object)searchContext["CProjectInfo.mVerificationDateFrom"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mVerificationDateFrom", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mCreatedDateTo"))
      {
        val2 = (object)searchContext["CProjectInfo.mCreatedDateTo"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mCreatedDateTo", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mStartDateTo"))
      {
        val2 = (object)searchContext["CProjectInfo.mStartDateTo"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mStartDateTo", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mCompletionDateTo"))
      {
        val2 = (object)searchContext["CProjectInfo.mCompletionDateTo"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mCompletionDateTo", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mVerificationDateTo"))
      {
        val2 = (object)searchContext["CProjectInfo.mVerificationDateTo"].Value;
        if (val2 is DateTime) { DataObjectUtilityOracle.AddParameter(cmd, "p_mVerificationDateTo", OracleDbType.Date, 0, (DateTime)val2); }
      }
      if (searchContext.ContainsKey("CProjectInfo.mSentFromId"))
      {
        val = (string)searchContext["CProjectInfo.mSentFromId"].ValueAsString;
        // The sent-from id is cut to 20 characters, matching its parameter size.
        if (val.Length > 20) val = val.Substring(0, 20);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mSentFromId", OracleDbType.NVarchar2, 20, val);
      }

      // Activity search attributes
      if (searchContext.ContainsKey("CActivity.mName"))
      {
        // Activity filters follow the same cut-then-bind rule, with sizes 127, 130, 20, 255 and 20
        // for name, responsible name, responsible id, unit name and unit id.
        string mName = (string)searchContext["CActivity.mName"].ValueAsString;
        if (mName.Length > 127) mName = mName.Substring(0, 127);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 127, mName);
      }
      if (searchContext.ContainsKey("CActivity.mResponsibleName"))
      {
        string responsibleName = (string)searchContext["CActivity.mResponsibleName"].ValueAsString;
        if (responsibleName.Length > 130) responsibleName = responsibleName.Substring(0, 130);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleName", OracleDbType.NVarchar2, 130, responsibleName);
      }
      if (searchContext.ContainsKey("CActivity.mResponsibleId"))
      {
        string responsibleId = (string)searchContext["CActivity.mResponsibleId"].ValueAsString;
        if (responsibleId.Length > 20) responsibleId = responsibleId.Substring(0, 20);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2, 20, responsibleId);
      }
      if (searchContext.ContainsKey("CActivity.mResponsibleUnitName"))
      {
        string responsibleUnitName = (string)searchContext["CActivity.mResponsibleUnitName"].ValueAsString;
        if (responsibleUnitName.Length > 255) responsibleUnitName = responsibleUnitName.Substring(0, 255);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleUnitName", OracleDbType.NVarchar2, 255, responsibleUnitName);
      }
      if (searchContext.ContainsKey("CActivity.mResponsibleUnitId"))
      {
        string responsibleUnitId = (string)searchContext["CActivity.mResponsibleUnitId"].ValueAsString;
        if (responsibleUnitId.Length > 20) responsibleUnitId = responsibleUnitId.Substring(0, 20);
        DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleUnitId", OracleDbType.NVarchar2, 20, responsibleUnitId);
      }
      if (searchContext.ContainsKey("CActivity.mExecutionState"))
      {
        // Unlike the date-range keys, mExecutionState, mDueDate and mLastCompletedTime are unboxed
        // directly, so a value of another type throws InvalidCastException instead of being
        // skipped.
        int mExecutionState = (int)searchContext["CActivity.mExecutionState"].Value;
        DataObjectUtilityOracle.AddParameter(cmd, "p_mExecutionState", OracleDbType.Int32, 0, mExecutionState);
      }
      if (searchContext.ContainsKey("CActivity.mDueDate"))
      {
        DateTime mDueDate = (DateTime)searchContext["CActivity.mDueDate"].Value;
        DataObjectUtilityOracle.AddParameter(cmd, "p_mDueDate", OracleDbType.Date, 0, mDueDate);
      }
      if (searchContext.ContainsKey("CActivity.mLastCompletedTime"))
      {
        DateTime mLastCompletedTime = (DateTime)searchContext["CActivity.mLastCompletedTime"].Value;
        DataObjectUtilityOracle.AddParameter(cmd, "p_mLastCompletedTime", OracleDbType.Date, 0, mLastCompletedTime);
      }

      // Non-template searches get the roots, work item, and-condition and template flags. Template
      // searches get only @activeOnly, so andCondition has no effect for templates.
      if (!isTemplate)
      {
        bool rootsOnly = false;
        // RootsOnly defaults to false when the key is absent.
        if (searchContext.ContainsKey("RootsOnly"))
          rootsOnly = (bool)searchContext["RootsOnly"].Value;
        if (searchContext.ContainsKey("ActiveJobs"))
        {
          // ActiveJobs forces rootsOnly to true, whatever RootsOnly said.
          rootsOnly = true;
          // The three execution states NotStarted, Started and Suspended are combined with bitwise
          // OR and bound as one Int32 value.
          ExecutionStateEnum activeJobs = ExecutionStateEnum.NotStarted | ExecutionStateEnum.Started | ExecutionStateEnum.Suspended;
          DataObjectUtilityOracle.AddParameter(cmd, "p_mExecutionState", OracleDbType.Int32, 0, (int)activeJobs);
        }

        // Booleans are bound with OracleDbType.Decimal, as every flag parameter in this file is.
        DataObjectUtilityOracle.AddParameter(cmd, "@rootsOnly", OracleDbType.Decimal, 0, rootsOnly);

        bool activityHasWorkItem = false;
        // ActivityHasWorkItem defaults to false and is always sent for activity searches.
        if (searchContext.ContainsKey("ActivityHasWorkItem"))
          activityHasWorkItem = (bool)searchContext["ActivityHasWorkItem"].Value;
        DataObjectUtilityOracle.AddParameter(cmd, "@hasActiveWorkItem", OracleDbType.Decimal, 0, activityHasWorkItem);
        DataObjectUtilityOracle.AddParameter(cmd, "@andCondition", OracleDbType.Decimal, 0, searchCondition);
        // Inside this branch isTemplate is always false, so @mIsTemplate always receives false.
        DataObjectUtilityOracle.AddParameter(cmd, "@mIsTemplate", OracleDbType.Decimal, 0, isTemplate);
      }
      else
      {
        // For templates only ActiveTemplatesOnly is read, defaulting to false; any RootsOnly,
        // ActiveJobs or ActivityHasWorkItem key is ignored.
        bool activeOnly = false;
        if (searchContext.ContainsKey("ActiveTemplatesOnly"))
          activeOnly = (bool)searchContext["ActiveTemplatesOnly"].Value;
        DataObjectUtilityOracle.AddParameter(cmd, "@activeOnly", OracleDbType.Decimal, 0, activeOnly);
      }
    }

    /// <summary>
    /// Shared body of GetActivityHierarchy, GetProcess and GetWorkListsForProcess. The caller opens
    /// the connection, creates cmd and sets CommandText; this method adds the parameters and
    /// cursors and fills a new dataset; the caller then closes the connection in its own finally
    /// block.
    /// </summary>
    private static DSWorkflow GetActivityHierarchyInternal(System.Guid activityId, OracleCommand cmd, bool includeWorkItems, bool includeWorkListsOnly, string defaultResponsibleId)
    {
      DSWorkflow ds = new DSWorkflow();
      OracleDataAdapter adapter = new OracleDataAdapter();

      // Add input parameters
      DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, activityId);
      DataObjectUtilityOracle.AddParameter(cmd, "@includeWorkItems", OracleDbType.Decimal, 0, includeWorkItems);
      DataObjectUtilityOracle.AddParameter(cmd, "@includeWorkListsOnly", OracleDbType.Decimal, 0, includeWorkListsOnly);
      // p_mResponsibleId is added only when defaultResponsibleId differs from String.Empty. A null
      // argument is not equal to String.Empty, so it still adds the parameter.
      if (defaultResponsibleId != String.Empty) DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2, 20, defaultResponsibleId);

      // Specify dataset table names and source columns
      adapter.SelectCommand = cmd;
      // Full hierarchy mode declares eight cursors: project info, role, activity, activity-child
      // links, resource tools, data items, producing links and flows. includeWorkItems brings that
      // to ten with worklists and work items. Worklists-only mode declares CWorkList alone;
      // includeWorkItems is still sent to the procedure then, but adds no cursor.
      if (!includeWorkListsOnly)
      {
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CProjectInfo");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CRole");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CActivity");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "RActivity_child");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CResourceTool");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CDataItem");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "RDataItem_producing");
        DataObjectUtilityOracle.AddCursorParameter(cmd, "AFlow");
        if (includeWorkItems)
        {
          DataObjectUtilityOracle.AddCursorParameter(cmd, "CWorkList");
          DataObjectUtilityOracle.AddCursorParameter(cmd, "AWorkItem");
        }
      }
      else
      {
        DataObjectUtilityOracle.AddCursorParameter(cmd, "CWorkList");
      }
      DataObjectUtilityOracle.CreateTableMappingsFromParameters(adapter, cmd);
      adapter.MissingSchemaAction = MissingSchemaAction.Error;
      try
      {
        // Execute the command
        Trace.WriteLineIf(Tracing.Read.TraceInfo, "WorkflowOracleDF.GetActivityHierarchy: Calling stored procedure '" + cmd.CommandText + "' on " + cmd.Connection.DataSource + "'");
        // Same fill sequence as the public readers: constraints off, fill, post-processing,
        // constraints on.
        ds.EnforceConstraints = false;
        adapter.Fill(ds, "ResultSet");
        DataObjectUtilityOracle.OracleFillPostProcessing(ds);
        ds.EnforceConstraints = true;
        // cmd is disposed here after a successful fill, while the connection stays open until the
        // caller closes it.
        cmd.Dispose();
      }
      catch (Exception ex)
      {
        // This trace names GetActivityHierarchy for all three callers; the info trace above
        // includes cmd.CommandText and so shows which procedure actually ran.
        Trace.WriteLineIf(Tracing.Read.TraceError, "WorkflowOracleDF.GetActivityHierarchy: Exception, e.Message = '" + ex.Message + "'");
        throw;
      }
      return ds;
    }
    #endregion
  }
}
