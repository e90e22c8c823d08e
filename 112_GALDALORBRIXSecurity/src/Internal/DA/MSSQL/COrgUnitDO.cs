/*
 * Maps one org-unit row of DSSecurity to SQL Server stored procedures for insert, update and
 * delete, covering naming, aliases, external source and id, creation time, active flag, location
 * fields, domain, visibility and the rInDomain reference. Each method validates its arguments,
 * builds a stored-procedure command on the caller's connection and transaction, opens the
 * connection only if needed, and executes. Insert sends all sixteen columns at once. Update sends
 * the key, C_UID and a timestamp, then fourteen columns through AddUpdateParameter, and runs only
 * if one of those returned non-null. Delete sends the original key, a caller-supplied C_UID and
 * the timestamp.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    internal class COrgUnitDO
    {
        /// <summary>
        /// Sends every column from dr's current values, including mCreated, so the caller sets the
        /// creation time before insert.
        /// </summary>
        internal static void Insert(DSSecurity.COrgUnit dr, SqlConnection conn, SqlTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsC_OrgUnit";

            SqlParameter p = null;
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // InputOutput passes dr.C_OID in and lets the stored procedure place a value back into
            // this parameter.
            p.Direction = ParameterDirection.InputOutput;
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
            // Text sizes here are 255, 1024, 20, 20, 1024, 64, 64, 64, 64 and 32 for the string
            // columns in order. Update declares the same widths, so a width change belongs in both
            // methods.
            p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 255, dr.mName);
            p = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 1024, dr.mDescription);
            p = DataObjectUtility.AddParameter(cmd, "@mDomainAlias", SqlDbType.NVarChar, 20, dr.mDomainAlias);
            p = DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, dr.mAlias);
            p = DataObjectUtility.AddParameter(cmd, "@mExternalSource", SqlDbType.NVarChar, 1024, dr.mExternalSource);
            p = DataObjectUtility.AddParameter(cmd, "@mExternalId", SqlDbType.NVarChar, 64, dr.mExternalId);
            p = DataObjectUtility.AddParameter(cmd, "@mCreated", SqlDbType.DateTime, 0, dr.mCreated);
            p = DataObjectUtility.AddParameter(cmd, "@mActive", SqlDbType.Bit, 0, dr.mActive);
            p = DataObjectUtility.AddParameter(cmd, "@mCountry", SqlDbType.NVarChar, 64, dr.mCountry);
            p = DataObjectUtility.AddParameter(cmd, "@mRegion", SqlDbType.NVarChar, 64, dr.mRegion);
            p = DataObjectUtility.AddParameter(cmd, "@mStation", SqlDbType.NVarChar, 64, dr.mStation);
            p = DataObjectUtility.AddParameter(cmd, "@mDomain", SqlDbType.NVarChar, 32, dr.mDomain);
            // mVisibility and rInDomain have size 0 because Int and UniqueIdentifier are
            // fixed-length types.
            p = DataObjectUtility.AddParameter(cmd, "@mVisibility", SqlDbType.Int, 0, dr.mVisibility);
            p = DataObjectUtility.AddParameter(cmd, "@rInDomain", SqlDbType.UniqueIdentifier, 0, dr.rInDomain);

            // An already open connection, possibly tied to tx, is reused as is. Nothing here
            // closes it.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true for the optimistic check.
        /// </summary>
        internal static void Update(DSSecurity.COrgUnit dr, SqlConnection conn, SqlTransaction tx)
        {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// The key and C_UID go in unconditionally. Each of the fourteen following calls can set
        /// changes, and the command runs only if one did.
        /// </summary>
        internal static void Update(DSSecurity.COrgUnit dr, SqlConnection conn,
        SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdC_OrgUnit";

            SqlParameter p = null;
            bool changes = false;
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
            // Passing true sends the row's Original C_TSTAMP, the version held since load or the
            // last AcceptChanges. Passing false sends MaximumTimeStamp in its place.
            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            // Each call pairs a value parameter with an @UPD_ parameter.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mName"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mDescription"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mDomainAlias", "@UPD_mDomainAlias", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mDomainAlias"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mAlias", "@UPD_mAlias", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mAlias"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mExternalSource", "@UPD_mExternalSource", SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mExternalSource"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mExternalId", "@UPD_mExternalId", SqlDbType.NVarChar, 64, dr, dr.Table.Columns["mExternalId"]) != null)
                changes = true;
            // mCreated is part of the update list, so a changed creation time in dr is sent like
            // any other column.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mCreated", "@UPD_mCreated", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mCreated"]) != null)
                changes = true;
            // For example, if a caller flips only mActive and raises mVisibility, those two calls
            // return non-null, the other twelve return null, and changes becomes true.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mActive", "@UPD_mActive", SqlDbType.Bit, 0, dr, dr.Table.Columns["mActive"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mCountry", "@UPD_mCountry", SqlDbType.NVarChar, 64, dr, dr.Table.Columns["mCountry"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mRegion", "@UPD_mRegion", SqlDbType.NVarChar, 64, dr, dr.Table.Columns["mRegion"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mStation", "@UPD_mStation", SqlDbType.NVarChar, 64, dr, dr.Table.Columns["mStation"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mDomain", "@UPD_mDomain", SqlDbType.NVarChar, 32, dr, dr.Table.Columns["mDomain"]) != null)
                changes = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mVisibility", "@UPD_mVisibility", SqlDbType.Int, 0, dr, dr.Table.Columns["mVisibility"]) != null)
                changes = true;
            // rInDomain is updatable here, so moving a unit to another domain goes through the
            // same update call.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@rInDomain", "@UPD_rInDomain", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rInDomain"]) != null)
                changes = true;

            if (conn.State != ConnectionState.Open)
                conn.Open();

            // When all fourteen calls returned null, the procedure is skipped, but the connection
            // has already been opened above.
            if (changes)
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// This overload is the same as passing true. C_UID is passed in by the caller, not read
        /// from dr.
        /// </summary>
        internal static void Delete(DSSecurity.COrgUnit dr, string C_UID, SqlConnection conn,
            SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSSecurity.COrgUnit dr, string C_UID, SqlConnection conn,
            SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelC_OrgUnit";

            SqlParameter p = null;
            // dr.C_OID cannot be used, because a deleted DataRow throws when its current version
            // is read, so the Original key is taken.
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
