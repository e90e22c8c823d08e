/*
 * Saves the link that assigns an org-unit category to an org unit, a row holding only the
 * references rCategories and rAssignedToOU, through insert, update and delete stored procedures.
 * The two references form the link's identity, so update sends each one's original and current
 * value, and delete sends only the original pair. All methods assert the connection and row, build
 * a stored-procedure command on the caller's connection and transaction, open the connection if it
 * is not open, and leave it open.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    internal class ROrgUnitCategory_assignedToOUDO
    {
        /// <summary>
        /// Both references are sent from dr's current values, with no other columns involved.
        /// </summary>
        internal static void Insert(DSSecurity.ROrgUnitCategory_assignedToOU dr, SqlConnection conn, SqlTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsR_OrgUnitCategory_assignedToOU";

            SqlParameter p = null;
            p = DataObjectUtility.AddParameter(cmd, "@rCategories", SqlDbType.UniqueIdentifier, 0, dr.rCategories);
            p = DataObjectUtility.AddParameter(cmd, "@rAssignedToOU", SqlDbType.UniqueIdentifier, 0, dr.rAssignedToOU);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true.
        /// </summary>
        internal static void Update(DSSecurity.ROrgUnitCategory_assignedToOU dr, SqlConnection conn, SqlTransaction tx)
        {
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSSecurity.ROrgUnitCategory_assignedToOU dr, SqlConnection conn,
        SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdR_OrgUnitCategory_assignedToOU";

            SqlParameter p = null;
            bool changes = false;
            Guid oldValue = Guid.Empty;
            oldValue = (Guid)dr[dr.Table.Columns["rCategories"], DataRowVersion.Original];
            p = DataObjectUtility.AddParameter(cmd, "@Old_rCategories", SqlDbType.UniqueIdentifier, 0, oldValue);
            oldValue = (Guid)dr[dr.Table.Columns["rAssignedToOU"], DataRowVersion.Original];
            p = DataObjectUtility.AddParameter(cmd, "@Old_rAssignedToOU", SqlDbType.UniqueIdentifier, 0, oldValue);
            p = DataObjectUtility.AddParameter(cmd, "@New_rCategories", SqlDbType.UniqueIdentifier, 0, dr.rCategories);
            // This compares a fresh read of the original rCategories, since oldValue was already
            // overwritten above.
            if ((Guid)dr[dr.Table.Columns["rCategories"], DataRowVersion.Original] != dr.rCategories)
                changes = true;
            p = DataObjectUtility.AddParameter(cmd, "@New_rAssignedToOU", SqlDbType.UniqueIdentifier, 0, dr.rAssignedToOU);
            // oldValue now holds the original rAssignedToOU. For example, with original (X, U1)
            // and current (X, U2), this check alone sets changes, and the procedure gets Old X,U1
            // and New X,U2.
            if (oldValue != dr.rAssignedToOU)
                changes = true;

            if (conn.State != ConnectionState.Open)
                conn.Open();

            // When both references equal their originals, the procedure is skipped, but the
            // connection has already been opened.
            if (changes)
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true.
        /// </summary>
        internal static void Delete(DSSecurity.ROrgUnitCategory_assignedToOU dr, string C_UID, SqlConnection conn,
            SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSSecurity.ROrgUnitCategory_assignedToOU dr, string C_UID, SqlConnection conn,
            SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelR_OrgUnitCategory_assignedToOU";

            SqlParameter p = null;
            // Original values are used because a row marked deleted throws when its current values
            // are read, and the Original version holds the stored pair.
            p = DataObjectUtility.AddParameter(cmd, "@rCategories", SqlDbType.UniqueIdentifier, 0, dr["rCategories", DataRowVersion.Original]);
            p = DataObjectUtility.AddParameter(cmd, "@rAssignedToOU", SqlDbType.UniqueIdentifier, 0, dr["rAssignedToOU", DataRowVersion.Original]);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }
    }
}
