/*
 * Writes one profile row from the typed Explorer data set to the database through three stored
 * procedures: one to insert, one to update and one to delete. Each method builds a
 * stored-procedure command on the caller's connection and transaction, binds values from the row
 * as parameters, opens the connection if it is not open and runs the command. None of them closes
 * the connection or commits, so the caller owns both. Update and Delete each have a short overload
 * that turns optimistic concurrency on.
 */
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
namespace GALDALOR.BRIX.Explorer.DA
{
    internal class CProfileDO
    {
        /// <summary>
        /// Reads every column through the typed row properties, so each column must hold a value,
        /// or the generated accessor throws before the command runs.
        /// </summary>
        internal static void Insert (ExplorerDataSet.CProfile dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
            sqlCmd.CommandText = "Explorer_SPXBMInsC_Profile";
            SqlParameter param = null;
            param = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// Marked InputOutput so the stored procedure may also write to @C_OID, not only read
			// it.
			param.Direction = System.Data.ParameterDirection.InputOutput;
            param = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);
            param = DataObjectUtility.AddParameter(sqlCmd, "@mName", System.Data.SqlDbType.VarChar, 127, dr.mName);
            param = DataObjectUtility.AddParameter(sqlCmd, "@mVersion", System.Data.SqlDbType.VarChar, 63, dr.mVersion);
            param = DataObjectUtility.AddParameter(sqlCmd, "@mActive", System.Data.SqlDbType.Bit, 0, dr.mActive);
            param = DataObjectUtility.AddParameter(sqlCmd, "@mGroup", System.Data.SqlDbType.VarChar, 127, dr.mGroup);
            param = DataObjectUtility.AddParameter(sqlCmd, "@mServiceId", System.Data.SqlDbType.VarChar, 127, dr.mServiceId);
            param = DataObjectUtility.AddParameter(sqlCmd, "@mHelpUrl", System.Data.SqlDbType.VarChar, 2047, dr.mHelpUrl);
            // Opens only a connection that is not open and never closes it, so a connection the
            // caller already opened for a transaction stays in use as it was.
            if (sqlConn.State != ConnectionState.Open)
            	sqlConn.Open();
            sqlCmd.ExecuteNonQuery();
        } // End of CProfile_Insert

        /// <summary>
        /// Defaults to optimistic concurrency, so the row's original timestamp is sent.
        /// </summary>
        internal static void Update (ExplorerDataSet.CProfile dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
        	Update(dr, sqlConn, tx, true);
        } // End of CProfile_Update

        internal static void Update (ExplorerDataSet.CProfile dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
            sqlCmd.CommandText = "Explorer_SPXBMUpdC_Profile";
            SqlParameter param = null;
            bool foundDirtyColumn = false;
            param = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            param = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);
            // With concurrency on, the timestamp is read from the row's Original version, the
            // value as loaded or last accepted, not from any current edit. Otherwise
            // DataObjectUtility.MaximumTimeStamp is sent in its place.
            if (useOptimisticConcurrencyControl)
            	param = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
            else
            	param = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mName", "@UPD_mName", System.Data.SqlDbType.VarChar, 127, dr, dr.Table.Columns["mName"]) != null)
        		foundDirtyColumn = true;
            if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mVersion", "@UPD_mVersion", System.Data.SqlDbType.VarChar, 63, dr, dr.Table.Columns["mVersion"]) != null)
        		foundDirtyColumn = true;
            if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mActive", "@UPD_mActive", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mActive"]) != null)
        		foundDirtyColumn = true;
            if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mGroup", "@UPD_mGroup", System.Data.SqlDbType.VarChar, 127, dr, dr.Table.Columns["mGroup"]) != null)
        		foundDirtyColumn = true;
            if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mServiceId", "@UPD_mServiceId", System.Data.SqlDbType.VarChar, 127, dr, dr.Table.Columns["mServiceId"]) != null)
        		foundDirtyColumn = true;
            if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mHelpUrl", "@UPD_mHelpUrl", System.Data.SqlDbType.VarChar, 2047, dr, dr.Table.Columns["mHelpUrl"]) != null)
        		foundDirtyColumn = true;
            // The connection is opened even when no column changed, so calling Update on an
            // unchanged row leaves a closed connection open without running any command.
            if (sqlConn.State != ConnectionState.Open)
            	sqlConn.Open();
            // Example: if only mGroup was edited, its AddUpdateParameter call returns non-null,
            // foundDirtyColumn becomes true and the procedure runs. If nothing was edited, the
            // command is built but never executed.
            if (foundDirtyColumn)
            	sqlCmd.ExecuteNonQuery();
		} // End of CProfile_Update
        /// <summary>
        /// Defaults to optimistic concurrency, sending the row's original timestamp.
        /// </summary>
        internal static void Delete(ExplorerDataSet.CProfile dr, string C_UID, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
        	Delete(dr, C_UID, sqlConn, tx, true);
        } // End of CProfile_Delete

        internal static void Delete(ExplorerDataSet.CProfile dr, string C_UID, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
            sqlCmd.CommandText = "Explorer_SPXBMDelC_Profile";
            SqlParameter param = null;
            // ADO.NET cannot read the Current values of a deleted row, so the key is taken from
            // the Original version. @C_UID comes from the C_UID argument, not from the row.
            param = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID", System.Data.DataRowVersion.Original]);
            param = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, C_UID);
            if (useOptimisticConcurrencyControl)
            	param = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
            else
            	param = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            if (sqlConn.State != ConnectionState.Open)
            	sqlConn.Open();
            sqlCmd.ExecuteNonQuery();
		} // End of CProfile_Delete
    } // End of CProfileDO Class Definition
} // End of namespace GALDALOR.BRIX.Explorer.DA
