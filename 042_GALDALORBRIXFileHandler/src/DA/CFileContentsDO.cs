/*
 * Writes file-contents rows to SQL Server through insert, update and delete stored procedures.
 * Each method checks its arguments and builds a stored-procedure command on the caller's
 * connection and transaction through DataObjectUtility. It then binds the row's values as
 * parameters, opens the connection only if it is not already open, and runs the command. The
 * connection is not closed here. Update and Delete default to optimistic concurrency, which sends
 * the row's original timestamp.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OracleClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler.DA;

namespace GALDALOR.BRIX.FileHandler.DA {
    internal class CFileContentsDO {


        internal static void Insert(
            DSFileHandler.CFileContents dr,
            SqlConnection sqlConn, SqlTransaction tx) {
            BxAssert.ArgNotNull(sqlConn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FileHandler_SPXBMInsC_FileContents";

            SqlParameter param = null;
            param = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // InputOutput lets the stored procedure write a value back into @C_OID; this method
            // does not copy it back into the row.
            param.Direction = ParameterDirection.InputOutput;
            param = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            param = DataObjectUtility.AddParameter(cmd, "@mBlob", SqlDbType.Image, 0, dr.mBlob);

            // An already open connection, such as one carrying the transaction, is reused as is.
            if (sqlConn.State != System.Data.ConnectionState.Open) {
	            sqlConn.Open();
            }
            cmd.ExecuteNonQuery();
        }
        
        internal static void Update(
            DSFileHandler.CFileContents dr,
            SqlConnection sqlConn, SqlTransaction tx 
            ) {
            // This overload always turns optimistic concurrency on.
            Update(dr, sqlConn, tx, true);
        }

        internal static void Update(
            DSFileHandler.CFileContents dr,
            SqlConnection sqlConn, SqlTransaction tx, Boolean useOptimisticConcurrencyControl
            ) {
            BxAssert.ArgNotNull(sqlConn, "sqlConn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FileHandler_SPXBMUpdC_FileContents";

            SqlParameter param = null;
	        Boolean atLeastOneColumnToUpdate = false;

            param = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            param = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            if (useOptimisticConcurrencyControl) {
                // The Original version is the timestamp as it was loaded, not any value edited
                // since.
                param = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            }
            else {
                // Without concurrency control, DataObjectUtility.MaximumTimeStamp is sent in place
                // of the row's timestamp.
                param = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            }
            param = DataObjectUtility.AddUpdateParameter(cmd, "@mBlob", "@UPD_mBlob", SqlDbType.Image, 0, dr, dr.Table.Columns["mBlob"]);
            // A null result means no @mBlob parameter was added. The flag then stays false and
            // nothing is executed, although the connection is still opened below.
            if (param != null) atLeastOneColumnToUpdate = true;

            if (sqlConn.State != System.Data.ConnectionState.Open) {
	            sqlConn.Open();
            }
            if (atLeastOneColumnToUpdate){
	            cmd.ExecuteNonQuery();
            }
        }

        internal static void Delete(
            DSFileHandler.CFileContents dr, string C_UID,
            SqlConnection sqlConn, SqlTransaction tx 
            ) {
            // This overload always turns optimistic concurrency on.
            Delete(dr, C_UID, sqlConn, tx, true);
        }

        internal static void Delete(
            DSFileHandler.CFileContents dr, string C_UID,
            SqlConnection sqlConn, SqlTransaction tx, Boolean useOptimisticConcurrencyControl
            ) {
            BxAssert.ArgNotNull(sqlConn, "sqlConn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FileHandler_SPXBMDelC_FileContents";

            SqlParameter param = null;

			// The Original version is read because ADO.NET throws when the Current version of a
			// row marked deleted is accessed.
			param = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
            // C_UID comes from the argument, not from the row.
            param = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
            if (useOptimisticConcurrencyControl) {
                param = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            }
            else {
                param = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            }

            if (sqlConn.State != System.Data.ConnectionState.Open) {
	            sqlConn.Open();
            }
            cmd.ExecuteNonQuery();
        }
    }
}
