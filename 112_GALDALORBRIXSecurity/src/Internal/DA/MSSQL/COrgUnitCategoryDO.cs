/*
 * Persists one org-unit category row (name, description, alias) from DSSecurity to SQL Server
 * through insert, update and delete stored procedures. Every method asserts its connection and
 * row, binds a stored-procedure command to the connection and optional transaction, and opens the
 * connection only when it is not open. Update builds paired value and flag parameters for the
 * three text columns and executes only when at least one was added. Update and delete carry a
 * timestamp for an optimistic version check, or MaximumTimeStamp when the caller disables it.
 */
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    internal class COrgUnitCategoryDO
    {
        /// <summary>
        /// All five columns are read from dr's current values and sent in one call.
        /// </summary>
        internal static void Insert(DSSecurity.COrgUnitCategory dr, SqlConnection conn, SqlTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsC_OrgUnitCategory";

            SqlParameter p = null;
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // Because the direction is InputOutput, the stored procedure sees dr.C_OID and can
            // return a value through this same parameter.
            p.Direction = ParameterDirection.InputOutput;
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
            // The sizes declared here (255, 1024 and 20) match those in Update. Changing a column
            // width means editing both places.
            p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 255, dr.mName);
            p = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 1024, dr.mDescription);
            p = DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, dr.mAlias);

            // Opening happens after the command is fully built. The connection stays open when the
            // method returns.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This is the default path, with the optimistic check on.
        /// </summary>
        internal static void Update(DSSecurity.COrgUnitCategory dr, SqlConnection conn, SqlTransaction tx)
        {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// C_OID and C_UID are sent as plain values. Only the three descriptive columns go through
        /// AddUpdateParameter.
        /// </summary>
        internal static void Update(DSSecurity.COrgUnitCategory dr, SqlConnection conn,
        SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdC_OrgUnitCategory";

            SqlParameter p = null;
            bool changes = false;
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
            // True sends the timestamp from the row's Original version. False sends
            // DataObjectUtility.MaximumTimeStamp in the same @C_TSTAMP slot.
            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            // For example, if a caller edits only mAlias and this call and the next return null,
            // the third call still sets changes and the command runs.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mName"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mDescription"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mAlias", "@UPD_mAlias", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mAlias"]) != null)
                changes = true;

            if (conn.State != ConnectionState.Open)
                conn.Open();

            // Without any non-null result above, nothing is sent to the database, though the
            // connection has been opened.
            if (changes)
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This is the default path, with the optimistic check on. C_UID is passed in by the
        /// caller, not read from dr.
        /// </summary>
        internal static void Delete(DSSecurity.COrgUnitCategory dr, string C_UID, SqlConnection conn,
            SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSSecurity.COrgUnitCategory dr, string C_UID, SqlConnection conn,
            SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelC_OrgUnitCategory";

            SqlParameter p = null;
            // The key is read from the Original version because a row marked deleted throws when
            // its current values are read.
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
