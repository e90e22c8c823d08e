/*
 * Stores the group-to-user membership link, a row made only of the two references rMemberOf and
 * rHasUser, in SQL Server through insert, update and delete stored procedures. Since the pair
 * itself identifies the link, update sends both the original and the current values of each
 * reference, and delete sends only the original pair. Each method asserts its arguments, builds a
 * stored-procedure command on the caller's connection and transaction, and opens the connection
 * only when it is closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    internal class RGroup_hasUserDO
    {
        /// <summary>
        /// Only the two references are sent, taken from dr's current values.
        /// </summary>
        internal static void Insert(DSSecurity.RGroup_hasUser dr, SqlConnection conn, SqlTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsR_Group_hasUser";

            SqlParameter p = null;
            p = DataObjectUtility.AddParameter(cmd, "@rMemberOf", SqlDbType.UniqueIdentifier, 0, dr.rMemberOf);
            p = DataObjectUtility.AddParameter(cmd, "@rHasUser", SqlDbType.UniqueIdentifier, 0, dr.rHasUser);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true.
        /// </summary>
        internal static void Update(DSSecurity.RGroup_hasUser dr, SqlConnection conn, SqlTransaction tx)
        {
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSSecurity.RGroup_hasUser dr, SqlConnection conn,
        SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdR_Group_hasUser";

            SqlParameter p = null;
            bool changes = false;
            Guid oldValue = Guid.Empty;
            oldValue = (Guid)dr[dr.Table.Columns["rMemberOf"], DataRowVersion.Original];
            p = DataObjectUtility.AddParameter(cmd, "@Old_rMemberOf", SqlDbType.UniqueIdentifier, 0, oldValue);
            oldValue = (Guid)dr[dr.Table.Columns["rHasUser"], DataRowVersion.Original];
            p = DataObjectUtility.AddParameter(cmd, "@Old_rHasUser", SqlDbType.UniqueIdentifier, 0, oldValue);
            p = DataObjectUtility.AddParameter(cmd, "@New_rMemberOf", SqlDbType.UniqueIdentifier, 0, dr.rMemberOf);
            // The original rMemberOf is read again here because oldValue now holds rHasUser.
            if ((Guid)dr[dr.Table.Columns["rMemberOf"], DataRowVersion.Original] != dr.rMemberOf)
                changes = true;
            p = DataObjectUtility.AddParameter(cmd, "@New_rHasUser", SqlDbType.UniqueIdentifier, 0, dr.rHasUser);
            // Here oldValue is the original rHasUser. For example, with original (A, B) and
            // current (A, C), only this check is true, and the update runs with Old A,B and New
            // A,C.
            if (oldValue != dr.rHasUser)
                changes = true;

            if (conn.State != ConnectionState.Open)
                conn.Open();

            // If neither reference differs, the command is not executed, though the connection is
            // open by now.
            if (changes)
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true.
        /// </summary>
        internal static void Delete(DSSecurity.RGroup_hasUser dr, string C_UID, SqlConnection conn,
            SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSSecurity.RGroup_hasUser dr, string C_UID, SqlConnection conn,
            SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelR_Group_hasUser";

            SqlParameter p = null;
            // Both references come from the Original version, which stays readable on a deleted
            // row and names the link as stored.
            p = DataObjectUtility.AddParameter(cmd, "@rMemberOf", SqlDbType.UniqueIdentifier, 0, dr["rMemberOf", DataRowVersion.Original]);
            p = DataObjectUtility.AddParameter(cmd, "@rHasUser", SqlDbType.UniqueIdentifier, 0, dr["rHasUser", DataRowVersion.Original]);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }
    }
}
