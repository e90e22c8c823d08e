namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
    using System;
    using System.Data;
    using System.Data.Common;

    using GALDALOR.BRIX.Basis;
    using global::Oracle.DataAccess.Client;

    /// <summary>
    /// DataAccessLayer that encapsulates data operations for the DataObject 'CAuditLogEntry'.
    /// </summary>
    internal class CAuditLogEntryDO
    {
        #region Standard CRUD methods

        /// <summary>
        ///  Inserts the CAuditLogEntry data row into the database.
        /// </summary>
        internal static void Insert(DSWorkflow.CAuditLogEntry dr, OracleConnection conn, OracleTransaction tx)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "connection");
            // The audit entry is sent in full, with one parameter per column, sized to match the
            // stored procedure's declarations.
            BxAssert.ArgNotNull(dr, "data row");
  
            //---------------------------------- INSERT ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_AuditLogEntry.InsC_AuditLogEntry";
            OracleParameter param = null;     // Just to take a local copy of certain return values..

            // Add all the parameters for the INSERT.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID",               OracleDbType.Varchar2,      36, dr.C_OID);
            // C_OID is input-output so the procedure can hand back the identifier it stores; the
            // returned value is copied back into the row.
            param.Direction = ParameterDirection.InputOutput;
            OracleParameter oidParam = param;
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID",               OracleDbType.Varchar2,     100, dr.C_UID);
            // Date and Int32 are fixed-size types, so their size argument is 0.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDBRegistrationDate", OracleDbType.Date,           0, dr.mDBRegistrationDate);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mActivityAlias",      OracleDbType.NVarchar2,     36, dr.mActivityAlias);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mActivityName",       OracleDbType.NVarchar2,    127, dr.mActivityName);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mLoggedByName",       OracleDbType.NVarchar2,    130, dr.mLoggedByName);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mLoggedById",         OracleDbType.NVarchar2,     20, dr.mLoggedById);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOperation",          OracleDbType.NVarchar2,    127, dr.mOperation);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mExecutionState",     OracleDbType.Int32,          0, dr.mExecutionState);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription",        OracleDbType.NVarchar2,   2047, dr.mDescription);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rRoot",               OracleDbType.Varchar2,      36, dr.rRoot);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rActivity",           OracleDbType.Varchar2,      36, dr.rActivity);
            // The connection is opened only if needed, so an open connection tied to the supplied
            // transaction is reused and left open.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.ExecuteNonQuery();
            // The id comes back as text; a value that is no id text leaves the row as it is.
            System.Guid oid;
            if (System.Guid.TryParse(System.Convert.ToString(oidParam.Value), out oid)) dr.C_OID = oid;

            cmd.Dispose();
        } // End of Insert(..) {}


        /// <summary>
        /// Updates the CAuditLogEntry data row in the database.
        /// </summary>
        internal static void Update(DSWorkflow.CAuditLogEntry dr, OracleConnection conn, OracleTransaction tx)
        {
            // This overload always passes true, so the stored timestamp is compared unless the
            // caller picks the four-argument form.
            Update(dr, conn, tx, true);
        } // End of Update(..) {}


        /// <summary>
        /// Updates the CAuditLogEntry data row in the database.
        /// </summary>
        internal static void Update(DSWorkflow.CAuditLogEntry dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            //---------------------------------- UPDATE ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_AuditLogEntry.UpdC_AuditLogEntry";
 
            OracleParameter param = null;     // Just to take a local copy of certain return values..
            bool needToApplyUpdate = false;   // Indicates if we need to execute the UPDATE statement..

            // Add the primary key as both current key, the timestamp for optimistic concurrency check, 
            // and create new input parameters for each modified value.

            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            // The key and C_UID are taken from the current version of the row, unlike Delete,
            // which reads C_OID from Original.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            // With the check on, the Original timestamp lets the procedure refuse the write if
            // another writer changed the row since it was read. With it off, MaximumTimeStamp is
            // sent in its place, so the parameter list is the same either way.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            // Each column gets an old/new parameter pair through AddUpdateParameter. A non-null
            // result is taken as a changed column and marks the update as needed.
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDBRegistrationDate", "p_UPD_mDBRegistrationDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mDBRegistrationDate"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mActivityAlias", "p_UPD_mActivityAlias", OracleDbType.NVarchar2, 36, dr, dr.Table.Columns["mActivityAlias"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mActivityName", "p_UPD_mActivityName", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mActivityName"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLoggedByName", "p_UPD_mLoggedByName", OracleDbType.NVarchar2, 130, dr, dr.Table.Columns["mLoggedByName"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLoggedById", "p_UPD_mLoggedById", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mLoggedById"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOperation", "p_UPD_mOperation", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mOperation"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mExecutionState", "p_UPD_mExecutionState", OracleDbType.Int32, 0, dr, dr.Table.Columns["mExecutionState"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 2047, dr, dr.Table.Columns["mDescription"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rRoot", "p_UPD_rRoot", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rRoot"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rActivity", "p_UPD_rActivity", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rActivity"]);
            if(param != null) needToApplyUpdate = true;
            // The connection is opened before the change test, so it ends up open whether or not
            // the command runs.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // With no changed column the procedure is not called at all, so neither the write nor
            // the timestamp comparison takes place.
            if(needToApplyUpdate)
                cmd.ExecuteNonQuery();

        } // End of Update(..) {}


        /// <summary>
        /// Deletes the CAuditLogEntry data row from the database.
        /// </summary>
        internal static void Delete(DSWorkflow.CAuditLogEntry dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            // This overload defaults to the concurrency-checked delete.
            Delete(dr, C_UID, conn, tx, true);
        } // End of Delete(..) {}


        /// <summary>
        /// Deletes the CAuditLogEntry data row from the database.
        /// </summary>
        internal static void Delete(DSWorkflow.CAuditLogEntry dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            //---------------------------------- DELETE ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_AuditLogEntry.DelC_AuditLogEntry";
 
            OracleParameter param = null;     // Just to take a local copy of certain return values..

            // Add all the parameters for the DELETE.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2,      36, dr["C_OID", DataRowVersion.Original]);
            // C_UID is taken from the argument, not from the row.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2,     100, C_UID);
            // The Original timestamp guards the delete against a concurrent change. When the check
            // is off, MaximumTimeStamp is sent instead.
            if(useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.ExecuteNonQuery();

            cmd.Dispose();
        } // End of Delete(..) {}

        #endregion  // End of Standard CRUD methods.

    } // End of class

} // End of namespace
