namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Xml.XPath;

    /// <summary>
    /// Data Object implementation class for CResourceTool.
    /// </summary>
    /// <remarks>This is a generated class, generated from BXO_BFC_MSSQL.xslt.
    ///		None of the methods are virtual.  If you wish to add custom business logic to derived
    ///		classes, the reccommended approach is to copy these classes to the project directory
    ///		and make the necessary modifications.</remarks>
    internal class CResourceToolDO
    {
        #region InsertMethod
        /// <summary>
        /// Data Access method for inserting a single data row into the database.
        /// </summary>
        /// <param name="dr">The <see cref="DSWorkflow.CResourceTool"/> instance to insert into the database.</param>
        /// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
        /// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
        internal static void Insert(DSWorkflow.CResourceTool dr, SqlConnection conn, SqlTransaction tx)
        {
            // Both checks run before a command is built, so a missing connection or row fails here
            // rather than when the command executes.
            GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "connection");
            GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
            // The command joins the caller's transaction, so inserting a resource tool commits or
            // rolls back with the rest of the caller's work.
            SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_SPXBMInsC_ResourceTool";
            // Add input parameters to the command.
            SqlParameter param = null;
            // The caller must fill C_OID before calling; the parameter is the only place a key
            // chosen by the procedure could come back.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // Set direction to InputOutput, in case any create action is overridden.
            param.Direction = ParameterDirection.InputOutput;
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 127, dr.mName);
            // mDescription goes up to 2047 characters and mName to 127; longer text does not fit
            // the declared parameter sizes.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 2047, dr.mDescription);
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mIcon", SqlDbType.VarChar, 255, dr.mIcon);
            // mOrder and mType are sent as plain integers, with size 0 since fixed-size types need
            // no length.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mOrder", SqlDbType.Int, 0, dr.mOrder);
            // mInheritable and mReadOnly are sent as Bit, so the row's values must be booleans or
            // DBNull.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mInheritable", SqlDbType.Bit, 0, dr.mInheritable);
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mType", SqlDbType.Int, 0, dr.mType);
            // mCLRType is VarChar and not NVarChar, so only non-Unicode text round-trips here,
            // while mConfig uses NText with no length limit.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mCLRType", SqlDbType.VarChar, 255, dr.mCLRType);
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mConfig", SqlDbType.NText, 0, dr.mConfig);
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mReadOnly", SqlDbType.Bit, 0, dr.mReadOnly);
            // rActivity is the link to the owning row and is sent as a Guid like the key.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@rActivity", SqlDbType.UniqueIdentifier, 0, dr.rActivity);
            // The connection opens only when needed and is left open for the caller to close.
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }
        #endregion

        #region UpdateMethod
        /// <summary>
        /// Data Access method for updating a single data row in the database.
        /// </summary>
        /// <param name="dr">The <see cref="DSWorkflow.CResourceTool"/> instance to update to the database.</param>
        /// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
        /// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
        /// <remarks>This version uses optimistic concurrency control.</remarks>
        internal static void Update(DSWorkflow.CResourceTool dr, SqlConnection conn, SqlTransaction tx)
        {
            // The short overload always turns the timestamp check on, so a plain Update never
            // overwrites another user's change.
            Update(dr, conn, tx, true);
        }
        /// <summary>
        /// Data Access method for updating a single data row in the database.
        /// </summary>
        /// <param name="dr">The <see cref="DSWorkflow.CResourceTool"/> instance to update to the database.</param>
        /// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
        /// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
        /// <param name="useOptimisticConcurrencyControl">Indicates whether to use optimistic concurrency control when updating the row,
        ///		If true, the current timestamp in the database is compared with the timestamp in the <see cref="DataSet"/> row.
        ///		If they are different, then a <see cref="ConcurrencyException"/> is thrown.
        ///		If false, the SP does not specify a timestamp and will overwrite the row regardless of whether it has changed since the <see cref="DataSet"/> was retrieved.</param>
        internal static void Update(DSWorkflow.CResourceTool dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "conn");
            GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
            SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_SPXBMUpdC_ResourceTool";
            // Add input parameters to the command.
            SqlParameter param = null;
            // Stays false unless some column produced an update parameter; when it stays false the
            // procedure is never called.
            bool hasUpdate = false;
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            // With the check on, the timestamp sent is the one read with the row; with it off, the
            // maximum timestamp is sent instead.
            if (useOptimisticConcurrencyControl)
                param = GALDALOR.BRIX.Basis.DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, GALDALOR.BRIX.Basis.DataObjectUtility.MaximumTimeStamp);
            // Each AddUpdateParameter call sends a value and an @UPD_ flag; only a non-null result
            // counts as a change.
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mName"]) != null) hasUpdate = true;
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 2047, dr, dr.Table.Columns["mDescription"]) != null) hasUpdate = true;
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mIcon", "@UPD_mIcon", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mIcon"]) != null) hasUpdate = true;
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mOrder", "@UPD_mOrder", SqlDbType.Int, 0, dr, dr.Table.Columns["mOrder"]) != null) hasUpdate = true;
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mInheritable", "@UPD_mInheritable", SqlDbType.Bit, 0, dr, dr.Table.Columns["mInheritable"]) != null) hasUpdate = true;
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mType", "@UPD_mType", SqlDbType.Int, 0, dr, dr.Table.Columns["mType"]) != null) hasUpdate = true;
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mCLRType", "@UPD_mCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mCLRType"]) != null) hasUpdate = true;
            // mConfig is NText, so the length given is 0 just as for the fixed-size columns.
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mConfig", "@UPD_mConfig", SqlDbType.NText, 0, dr, dr.Table.Columns["mConfig"]) != null) hasUpdate = true;
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mReadOnly", "@UPD_mReadOnly", SqlDbType.Bit, 0, dr, dr.Table.Columns["mReadOnly"]) != null) hasUpdate = true;
            // A changed rActivity counts as an update like any other column, which can move the
            // tool to a different activity.
            if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@rActivity", "@UPD_rActivity", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rActivity"]) != null) hasUpdate = true;
            // The connection opens even when no column changed, so its state afterwards does not
            // depend on the row.
            if (conn.State != ConnectionState.Open) conn.Open();
            // only update if we have fields that are updated
            if (hasUpdate)
                cmd.ExecuteNonQuery();
        }
        #endregion

        #region DeleteMethod
        /// <summary>
        /// Data Access method for deleting a single row from the database.
        /// </summary>
        /// <param name="dr">The <see cref="DSWorkflow.CResourceTool"/> instance to delete from the database.</param>
        /// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
        /// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
        /// <param name="C_UID">The user which is performing the delete.</param>
        /// <remarks>This version uses optimistic concurrency control.</remarks>
        internal static void Delete(DSWorkflow.CResourceTool dr, string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            // The short overload always checks the timestamp before deleting.
            Delete(dr, C_UID, conn, tx, true);
        }
        /// <summary>
        /// Data Access method for deleting a single row from the database.
        /// </summary>
        /// <param name="dr">The <see cref="DSWorkflow.CResourceTool"/> instance to delete from the database.</param>
        /// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
        /// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
        /// <param name="C_UID">The user which is performing the delete.</param>
        /// <param name="useOptimisticConcurrencyControl">Indicates whether to use optimistic concurrency control when deleting the row.
        ///		If true, the current timestamp in the database is compared with the timestamp in <see cref="DataSet"/> row.
        ///		If they are different, then a <see cref="ConcurrencyException"/> is thrown
        ///		If false, the SP does not specify a timestamp and will delete the row regardless of whether it has changed since the <see cref="DataSet"/> was retrieved.</param>
        internal static void Delete(DSWorkflow.CResourceTool dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "conn");
            GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
            SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_SPXBMDelC_ResourceTool";
            // Add input paramaters to the command, being sure to use the original value in the data row
            // for each column.  This ensures we find he row in the DB based on its original values
            // which is necessary when the SP optimistically locks the record by updating the timestamp.
            SqlParameter param = null;
            // The key comes from the original row version, so the row is deleted by the key it was
            // loaded with even if that key was edited in memory.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
            // The deleting user is passed in by the caller, since a deleted row's current values
            // cannot be read.
            param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
            if (useOptimisticConcurrencyControl)
                param = GALDALOR.BRIX.Basis.DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, GALDALOR.BRIX.Basis.DataObjectUtility.MaximumTimeStamp);
            // Unlike Update, the delete always calls the procedure.
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }
        #endregion
    }
}
