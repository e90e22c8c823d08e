/*
 * Saves menu parameter rows from the typed navigation DataSet by running the insert, update or
 * delete stored procedure for that row on the caller's connection and transaction. Insert sends
 * all columns, with rVariable as the only column given a null branch. Update sends the key, C_UID
 * and a timestamp, adds per-column update parameters, and executes only when at least one of them
 * came back non-null. Delete identifies the row by its Original C_OID, a C_UID from the caller and
 * the timestamp. The shorter Update and Delete overloads turn optimistic concurrency on.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.MSSQL
{
    internal class CMenuParameterDO
    {
        /// <summary>
        /// Requires non-null conn and dr; a failure inside the procedure is raised by
        /// ExecuteNonQuery as a SqlException.
        /// </summary>
        internal static void Insert(DSNavigation.CMenuParameter dr, SqlConnection conn, SqlTransaction tx)
        {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMInsC_MenuParameter";

            SqlParameter p = null;
p = DataObjectUtility.AddParameter(cmd,"@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
// InputOutput lets the procedure write a value back into @C_OID during execution.
p.Direction = ParameterDirection.InputOutput;

p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

p = DataObjectUtility.AddParameter(cmd,"@mAlias", SqlDbType.VarChar, 83, dr.mAlias);

p = DataObjectUtility.AddParameter(cmd,"@mDescription", SqlDbType.NVarChar, 255, dr.mDescription);

p = DataObjectUtility.AddParameter(cmd,"@mName", SqlDbType.NVarChar, 60, dr.mName);

p = DataObjectUtility.AddParameter(cmd,"@mOrder", SqlDbType.Int, 0, dr.mOrder);

p = DataObjectUtility.AddParameter(cmd,"@mUsedBySiteMap", SqlDbType.Bit, 0, dr.mUsedBySiteMap);

p = DataObjectUtility.AddParameter(cmd,"@mValue", SqlDbType.VarChar, 255, dr.mValue);

p = DataObjectUtility.AddParameter(cmd,"@rElement", SqlDbType.UniqueIdentifier, 0, dr.rElement);
// rVariable is nullable, so its null flag is tested first and null is sent instead of reading the
// typed property; rElement above is sent without such a test.
if (dr.IsrVariableNull())
p = DataObjectUtility.AddParameter(cmd,"@rVariable", SqlDbType.UniqueIdentifier, 0, null);
else
p = DataObjectUtility.AddParameter(cmd,"@rVariable", SqlDbType.UniqueIdentifier, 0, dr.rVariable);
            // The connection is opened only if closed, and left open afterwards for the caller to
            // manage.
            if(conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        internal static void Update(DSNavigation.CMenuParameter dr, SqlConnection conn, SqlTransaction tx)
        {
            // Equivalent to the longer overload with useOptimisticConcurrencyControl set to true.
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSNavigation.CMenuParameter dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMUpdC_MenuParameter";

            SqlParameter p = null;

        // Becomes true only if some AddUpdateParameter call below returns non-null; otherwise the
        // procedure is not called.
        bool isSomethingToUpdate = false;

p = DataObjectUtility.AddParameter(cmd,"@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);

p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
// With the flag on, the Original C_TSTAMP of the row is sent, taken from load or the last
// AcceptChanges; with it off, DataObjectUtility.MaximumTimeStamp is sent.
if (useOptimisticConcurrencyControl)
p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
else
p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

// Types and sizes must stay in step with Insert, for example VarChar 83 for mAlias and Bit for
// mUsedBySiteMap.
if (DataObjectUtility.AddUpdateParameter(cmd,"@mAlias", "@UPD_mAlias", SqlDbType.VarChar, 83, dr, dr.Table.Columns["mAlias"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mDescription"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mName", "@UPD_mName", SqlDbType.NVarChar, 60, dr, dr.Table.Columns["mName"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mOrder", "@UPD_mOrder", SqlDbType.Int, 0, dr, dr.Table.Columns["mOrder"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mUsedBySiteMap", "@UPD_mUsedBySiteMap", SqlDbType.Bit, 0, dr, dr.Table.Columns["mUsedBySiteMap"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mValue", "@UPD_mValue", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mValue"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@rElement", "@UPD_rElement", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rElement"]) != null)
isSomethingToUpdate = true;

// rVariable has no null branch here; whatever handling a null value gets happens inside
// AddUpdateParameter.
if (DataObjectUtility.AddUpdateParameter(cmd,"@rVariable", "@UPD_rVariable", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rVariable"]) != null)
isSomethingToUpdate = true;
            // Opened before the flag test, so the connection is open on return even when no update
            // ran.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            if (isSomethingToUpdate)
            {
                cmd.ExecuteNonQuery();
            }
        }

        internal static void Delete(DSNavigation.CMenuParameter dr, string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSNavigation.CMenuParameter dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMDelC_MenuParameter";

            SqlParameter p = null;

// A deleted row keeps only its Original values, so C_OID is read from that version.
p = DataObjectUtility.AddParameter(cmd,"@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);

// C_UID is taken from the argument, not from the row.
p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, C_UID);
if (useOptimisticConcurrencyControl)
p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
else
p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            if (conn.State != ConnectionState.Open)
                conn.Open();

            // Executed unconditionally once the key, C_UID and timestamp parameters are set.
            cmd.ExecuteNonQuery();
        }

    }
}
