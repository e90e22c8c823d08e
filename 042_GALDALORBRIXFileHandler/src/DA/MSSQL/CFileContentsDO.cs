/*
 * Writes file-contents rows to the database through three stored procedures, one each for insert,
 * update and delete, all on the caller's connection and optional transaction. Each method checks
 * its arguments, builds a stored-procedure command through DataObjectUtility, binds the row's
 * values as parameters, opens the connection if needed and executes. The update and delete
 * overloads without a flag turn optimistic concurrency on, which binds the row's original
 * timestamp. Passing false binds DataObjectUtility.MaximumTimeStamp instead.
 */
namespace GALDALOR.BRIX.FileHandler.DA.MSSQL
{
    using System.Data;
    using System.Data.OleDb;
    using System.Data.Common;
    using System.Data.SqlClient;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler;

    internal class CFileContentsDO
    {

        internal static void Insert(DSFileHandler.CFileContents dr, SqlConnection conn, SqlTransaction tx)
        {

            BxAssert.ArgNotNull(conn,"connection");
            BxAssert.ArgNotNull(dr, "data row");
			
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "DBO.FH_SPXBMInsC_FileContents";
            SqlParameter  p = null;

            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
                // @C_OID is input-output, so the procedure may write an identifier back into the
                // parameter, but this method never reads it back into the row.
                p.Direction = ParameterDirection.InputOutput;

            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

            p = DataObjectUtility.AddParameter(cmd, "@mBlob", SqlDbType.Image, 0, dr.mBlob);

            // The connection is opened only if it is not already open and is never closed here, so
            // the caller keeps ownership of it.
            if (conn.State != System.Data.ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();

        }
        internal static void Update(DSFileHandler.CFileContents dr, SqlConnection conn, SqlTransaction tx)
        {
            Update(dr, conn, tx, true);
        }
        internal static void Update(DSFileHandler.CFileContents dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {

            BxAssert.ArgNotNull(conn,"conn");
            BxAssert.ArgNotNull(dr, "data row");
			
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "DBO.FH_SPXBMUpdC_FileContents";
            SqlParameter  p = null;
            bool    isAnyInputParameterSelected = false;

            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);

            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

            // The timestamp is taken from the row's Original version, so the value sent is the one
            // loaded before any local edits.
            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", 
                    SqlDbType.Timestamp, 8, dr, 
                    dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
            p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp,8,
            DataObjectUtility.MaximumTimeStamp);

            // Only a non-null result from AddUpdateParameter counts the blob as selected. If
            // nothing is selected, the command is built but never executed.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mBlob", "@UPD_mBlob", 
                    SqlDbType.Image, 0, dr, 
                    dr.Table.Columns["mBlob"]) != null)
                    isAnyInputParameterSelected = true;


            if (conn.State != System.Data.ConnectionState.Open) conn.Open();
            if (isAnyInputParameterSelected)
                cmd.ExecuteNonQuery();

        }

        internal static void Delete(DSFileHandler.CFileContents dr, string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSFileHandler.CFileContents dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn,"conn");
            BxAssert.ArgNotNull(dr, "data row");
            
			

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "DBO.FH_SPXBMDelC_FileContents";

            SqlParameter p = null;

            // C_OID is read from the Original version because a row marked deleted has no current
            // values to read.
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);

            // C_UID comes from the separate argument, not from the row.
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);

            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", 
                SqlDbType.Timestamp, 8, dr, 
                dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 
                8, DataObjectUtility.MaximumTimeStamp);


            if (conn.State != System.Data.ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();


        }

    }
}
