namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
    using System;
    using System.Data;
    using System.Data.Common;

    using GALDALOR.BRIX.Basis;
    using global::Oracle.DataAccess.Client;

    /// <summary>
    /// DataAccessLayer that encapsulates data operations for the DataObject 'CDataItem'.
    /// </summary>
    internal class CDataItemDO
    {
        #region Standard CRUD methods

        /// <summary>
        ///  Inserts the CDataItem data row into the database.
        /// </summary>
        internal static void Insert(DSWorkflow.CDataItem dr, OracleConnection conn, OracleTransaction tx)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
  
            //---------------------------------- INSERT ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_DataItem.InsC_DataItem";
            OracleParameter param = null;     // Just to take a local copy of certain return values..

            // Add all the parameters for the INSERT.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID",                OracleDbType.Varchar2,      36, dr.C_OID);
            // C_OID is input-output so the procedure can return the identifier it stores; the
            // returned value is copied back into the row.
            param.Direction = ParameterDirection.InputOutput;
            OracleParameter oidParam = param;
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID",                OracleDbType.Varchar2,     100, dr.C_UID);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName",                OracleDbType.NVarchar2,    255, dr.mName);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription",         OracleDbType.NVarchar2,   2047, dr.mDescription);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mUsageType",           OracleDbType.Int32,          0, dr.mUsageType);
            // The three flag columns are passed as Decimal with size 1.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mVisibleToChildren",   OracleDbType.Decimal,        1, dr.mVisibleToChildren);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mRequiredIn",          OracleDbType.Decimal,        1, dr.mRequiredIn);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mRequiredOut",         OracleDbType.Decimal,        1, dr.mRequiredOut);
            // mType is a single character, so any longer value does not fit the declared size.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mType",                OracleDbType.Varchar2,       1, dr.mType);
            // NClob carries the value without a length limit, so its size argument is 0.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mValue",               OracleDbType.NClob,          0, dr.mValue);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDisplayValue",        OracleDbType.NVarchar2,    127, dr.mDisplayValue);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rActivity",            OracleDbType.Varchar2,      36, dr.rActivity);
            // The connection is opened only when it is closed, so a connection already bound to
            // the supplied transaction is reused and left open.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.ExecuteNonQuery();
            // The id comes back as text; a value that is no id text leaves the row as it is.
            System.Guid oid;
            if (System.Guid.TryParse(System.Convert.ToString(oidParam.Value), out oid)) dr.C_OID = oid;

            cmd.Dispose();
        } // End of Insert(..) {}


        /// <summary>
        /// Updates the CDataItem data row in the database.
        /// </summary>
        internal static void Update(DSWorkflow.CDataItem dr, OracleConnection conn, OracleTransaction tx)
        {
            // This overload always requests the timestamp check.
            Update(dr, conn, tx, true);
        } // End of Update(..) {}


        /// <summary>
        /// Updates the CDataItem data row in the database.
        /// </summary>
        internal static void Update(DSWorkflow.CDataItem dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            //---------------------------------- UPDATE ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_DataItem.UpdC_DataItem";
 
            OracleParameter param = null;     // Just to take a local copy of certain return values..
            bool needToApplyUpdate = false;   // Indicates if we need to execute the UPDATE statement..

            // Add the primary key as both current key, the timestamp for optimistic concurrency check, 
            // and create new input parameters for each modified value.

            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            // The key is sent from the current row version and identifies the row to change.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            // With the check on, the Original timestamp is compared by the procedure to detect a
            // concurrent change. With it off, MaximumTimeStamp fills the same parameter.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            // AddUpdateParameter adds an old/new pair per column. Any non-null result counts as a
            // change and makes the update run.
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mName"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 2047, dr, dr.Table.Columns["mDescription"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mUsageType", "p_UPD_mUsageType", OracleDbType.Int32, 0, dr, dr.Table.Columns["mUsageType"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mVisibleToChildren", "p_UPD_mVisibleToChildren", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mVisibleToChildren"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mRequiredIn", "p_UPD_mRequiredIn", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mRequiredIn"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mRequiredOut", "p_UPD_mRequiredOut", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mRequiredOut"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mType", "p_UPD_mType", OracleDbType.Varchar2, 1, dr, dr.Table.Columns["mType"]);
            if(param != null) needToApplyUpdate = true;
            // The value column is also compared as an NClob, so a change in the large value alone
            // is enough to trigger the update.
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mValue", "p_UPD_mValue", OracleDbType.NClob, 0, dr, dr.Table.Columns["mValue"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDisplayValue", "p_UPD_mDisplayValue", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mDisplayValue"]);
            if(param != null) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rActivity", "p_UPD_rActivity", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rActivity"]);
            if(param != null) needToApplyUpdate = true;
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // If no column changed, the command is skipped, so neither the write nor the timestamp
            // comparison happens.
            if(needToApplyUpdate)
                cmd.ExecuteNonQuery();

        } // End of Update(..) {}


        /// <summary>
        /// Deletes the CDataItem data row from the database.
        /// </summary>
        internal static void Delete(DSWorkflow.CDataItem dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            // This overload defaults to the concurrency-checked delete.
            Delete(dr, C_UID, conn, tx, true);
        } // End of Delete(..) {}


        /// <summary>
        /// Deletes the CDataItem data row from the database.
        /// </summary>
        internal static void Delete(DSWorkflow.CDataItem dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            //---------------------------------- DELETE ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_DataItem.DelC_DataItem";
 
            OracleParameter param = null;     // Just to take a local copy of certain return values..

            // Add all the parameters for the DELETE.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2,      36, dr["C_OID", DataRowVersion.Original]);
            // C_UID is taken from the argument rather than from the row.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2,     100, C_UID);
            // The Original timestamp lets the procedure reject the delete after a concurrent
            // change. When the check is off, MaximumTimeStamp is passed instead.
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
