/*
 * Persists a menu group row of the typed navigation DataSet through three stored procedures, one
 * each for insert, update and delete, on the caller's SqlConnection and SqlTransaction. Insert
 * passes every column and has no null-column branches. Update passes the key, C_UID, a concurrency
 * timestamp and per-column update parameters, and executes only if at least one of those
 * parameters came back non-null. Delete passes the Original key, a caller-supplied C_UID and the
 * timestamp. The connection is opened on demand and never closed here.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.MSSQL
{
    internal class CMenuGroupDO
    {
        internal static void Insert(DSNavigation.CMenuGroup dr, SqlConnection conn, SqlTransaction tx)
        {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMInsC_MenuGroup";

            SqlParameter p = null;
p = DataObjectUtility.AddParameter(cmd,"@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
// InputOutput direction allows the procedure to return a value in @C_OID.
p.Direction = ParameterDirection.InputOutput;

p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

p = DataObjectUtility.AddParameter(cmd,"@mAlias", SqlDbType.VarChar, 20, dr.mAlias);

p = DataObjectUtility.AddParameter(cmd,"@mDescription", SqlDbType.NVarChar, 255, dr.mDescription);

p = DataObjectUtility.AddParameter(cmd,"@mEnvironment", SqlDbType.Int, 0, dr.mEnvironment);

p = DataObjectUtility.AddParameter(cmd,"@mInfrastructureAlias", SqlDbType.VarChar, 20, dr.mInfrastructureAlias);

p = DataObjectUtility.AddParameter(cmd,"@mName", SqlDbType.VarChar, 60, dr.mName);
            // An open connection, such as the one the transaction runs on, is reused as is and
            // stays open on return.
            if(conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        internal static void Update(DSNavigation.CMenuGroup dr, SqlConnection conn, SqlTransaction tx)
        {
            // Forwards with useOptimisticConcurrencyControl set to true.
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSNavigation.CMenuGroup dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMUpdC_MenuGroup";

            SqlParameter p = null;

        // Set by any non-null result from AddUpdateParameter; if every call returns null,
        // ExecuteNonQuery below is skipped.
        bool isSomethingToUpdate = false;

p = DataObjectUtility.AddParameter(cmd,"@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);

p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
// True sends the row's Original C_TSTAMP, the value from load or the last AcceptChanges; false
// sends DataObjectUtility.MaximumTimeStamp instead.
if (useOptimisticConcurrencyControl)
p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
else
p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

// The types and sizes here repeat those in Insert, such as VarChar 20 for mAlias and VarChar 60
// for mName, so a column change must be made in both places.
if (DataObjectUtility.AddUpdateParameter(cmd,"@mAlias", "@UPD_mAlias", SqlDbType.VarChar, 20, dr, dr.Table.Columns["mAlias"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mDescription"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mEnvironment", "@UPD_mEnvironment", SqlDbType.Int, 0, dr, dr.Table.Columns["mEnvironment"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mInfrastructureAlias", "@UPD_mInfrastructureAlias", SqlDbType.VarChar, 20, dr, dr.Table.Columns["mInfrastructureAlias"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mName", "@UPD_mName", SqlDbType.VarChar, 60, dr, dr.Table.Columns["mName"]) != null)
isSomethingToUpdate = true;
            // Runs before the flag check, so the connection is opened even when no update is sent.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            if (isSomethingToUpdate)
            {
                cmd.ExecuteNonQuery();
            }
        }

        internal static void Delete(DSNavigation.CMenuGroup dr, string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSNavigation.CMenuGroup dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMDelC_MenuGroup";

            SqlParameter p = null;

// Read from the Original version because a row already marked deleted has no Current version to
// read.
p = DataObjectUtility.AddParameter(cmd,"@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);

// C_UID is the caller's argument, not a value taken from the row.
p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, C_UID);
if (useOptimisticConcurrencyControl)
p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
else
p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            if (conn.State != ConnectionState.Open)
                conn.Open();

            // Always executed; Delete has no equivalent of the update flag.
            cmd.ExecuteNonQuery();
        }

    }
}
