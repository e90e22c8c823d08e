/*
 * Writes one group-in-domain row of the typed DSSecurity data set to SQL Server through three
 * stored procedures: insert, update and delete. Each method checks its arguments, builds a
 * stored-procedure command on the given connection and transaction, fills parameters from the row,
 * opens the connection if needed, and executes. Update sends only the non-key columns that report
 * a change, and it skips execution when none do. Update and delete pass a row timestamp unless the
 * caller turns the optimistic check off. Nothing here closes the connection, so its lifetime stays
 * with the caller.
 */
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    internal class CGroupInDomainDO
    {
        /// <summary>
        /// Every column is taken from dr as it stands, with no comparison against original values,
        /// so all columns should be set before the call.
        /// </summary>
        internal static void Insert(DSSecurity.CGroupInDomain dr, SqlConnection conn, SqlTransaction tx)
        {
            // Both checks run before a command is built, so a null argument fails before the
            // database is touched.
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsC_GroupInDomain";

            SqlParameter p = null;
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // As InputOutput, @C_OID carries dr.C_OID in, and the stored procedure may also write
            // a value back into this parameter.
            p.Direction = ParameterDirection.InputOutput;
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
            p = DataObjectUtility.AddParameter(cmd, "@mInheritsAccess", SqlDbType.Bit, 0, dr.mInheritsAccess);
            p = DataObjectUtility.AddParameter(cmd, "@rInDomain", SqlDbType.UniqueIdentifier, 0, dr.rInDomain);
            p = DataObjectUtility.AddParameter(cmd, "@rGroup", SqlDbType.UniqueIdentifier, 0, dr.rGroup);

            // The connection is opened only when it is not already open, so a caller's open
            // connection and its transaction stay in use; it is left open afterwards.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true, so the optimistic timestamp check is on.
        /// </summary>
        internal static void Update(DSSecurity.CGroupInDomain dr, SqlConnection conn, SqlTransaction tx)
        {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// The key and C_UID are always sent. Each other column goes through AddUpdateParameter,
        /// and a non-null return sets changes.
        /// </summary>
        internal static void Update(DSSecurity.CGroupInDomain dr, SqlConnection conn,
        SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdC_GroupInDomain";

            SqlParameter p = null;
            bool changes = false;
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
            // With the check on, the timestamp comes from the row's Original version, which is the
            // value held since load or the last AcceptChanges. With it off, MaximumTimeStamp is
            // sent instead.
            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            // Each call names both a value parameter and an @UPD_ parameter. For example, if only
            // the rGroup call returns non-null, changes is still true and the update runs.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mInheritsAccess", "@UPD_mInheritsAccess", SqlDbType.Bit, 0, dr, dr.Table.Columns["mInheritsAccess"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@rInDomain", "@UPD_rInDomain", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rInDomain"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@rGroup", "@UPD_rGroup", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rGroup"]) != null)
                changes = true;

            if (conn.State != ConnectionState.Open)
                conn.Open();

            // If all three calls returned null, the procedure is never executed, even though the
            // connection was opened just above.
            if (changes)
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true. C_UID is passed in by the caller, not read
        /// from dr.
        /// </summary>
        internal static void Delete(DSSecurity.CGroupInDomain dr, string C_UID, SqlConnection conn,
            SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSSecurity.CGroupInDomain dr, string C_UID, SqlConnection conn,
            SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelC_GroupInDomain";

            SqlParameter p = null;
            // The Original version is used because reading current values of a deleted DataRow
            // throws, so dr.C_OID would fail here.
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, C_UID);
            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }
    }
}
