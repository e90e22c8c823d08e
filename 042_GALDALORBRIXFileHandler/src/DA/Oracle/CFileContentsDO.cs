/*
 * Writes file-content rows (a key, a UID string and a blob) to Oracle through the insert, update
 * and delete procedures of the FH_PCB_FileContents package. Every method checks its arguments and
 * builds a stored-procedure command through DataObjectUtilityOracle on the caller's connection and
 * transaction. It then binds values from the typed row, opens the connection only if it is not
 * open yet, and runs the command. The connection is never closed here, so the caller owns its
 * lifetime and the commit or rollback of tx.
 */
namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
    using System.Data;
    using System.Data.OracleClient;
    using GALDALOR.BRIX.Basis;
    using DSFileHandler;

    internal class CFileContentsDO
    {
        /// <summary>
        /// Binds all three columns straight from the typed row's current values and always runs the
        /// procedure. A DBNull in any of them would make the typed getter throw before the command
        /// is built.
        /// </summary>
        internal static void Insert(CFileContents dr, OracleConnection conn, OracleTransaction tx)
        {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FH_PCB_FileContents.InsC_FileContents";
            OracleParameter parameter = null;
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
            // InputOutput lets the procedure write a value back into the key parameter.
            parameter.Direction = ParameterDirection.InputOutput;
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mBlob", OracleType.Blob, 0, dr.mBlob);
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }

        internal static void Update(CFileContents dr, OracleConnection conn, OracleTransaction tx)
        {
            // Defaults to optimistic concurrency, which sends the row's original C_TSTAMP.
            Update(dr, conn, tx, true);
        }

        internal static void Update(CFileContents dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FH_PCB_FileContents.UpdC_FileContents";
            OracleParameter parameter = null;
            bool hasChanges = false;
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
            // With the flag on, p_C_TSTAMP carries C_TSTAMP from the row's Original version, as it
            // was loaded. With it off, the fixed MaximumTimeStamp is sent, whatever the row holds.
            if (useOptimisticConcurrencyControl)
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            // The key, UID and timestamp never count as changes. Only a non-null result from
            // AddUpdateParameter for the blob column sets hasChanges.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mBlob", "p_UPD_mBlob", OracleType.Blob, 0, dr, dr.Table.Columns["mBlob"]) != null) hasChanges = true;
            if (conn.State != ConnectionState.Open) conn.Open();
            // The connection is opened even when nothing changed, but the procedure runs only if
            // the blob column was reported as changed.
            if (hasChanges) cmd.ExecuteNonQuery();
        }

        internal static void Delete(CFileContents dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(CFileContents dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FH_PCB_FileContents.DelC_FileContents";
            OracleParameter parameter = null;
            // The key comes from the Original version because a row already marked deleted has no
            // readable current values.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
            // The UID is the caller's argument, not a value read from the row.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, C_UID);
            if (useOptimisticConcurrencyControl)
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }
    }
}
