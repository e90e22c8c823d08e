/*
 * Writes changes to user rows from the in-memory security data set back to SQL Server, with one
 * stored procedure call per insert, update or delete. Each method checks its arguments, builds a
 * stored-procedure command on the caller's connection and transaction through DataObjectUtility,
 * binds one parameter per column, opens the connection if needed and runs the command. Update and
 * Delete have an overload without a flag, which turns on the timestamp-based concurrency check.
 * Connections and transactions belong to the caller: they are opened here if closed but never
 * closed or committed.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    /// <summary>
    /// Data-access helper for the CUser table with no instance state; every member is static and
    /// works only on the row, connection and transaction passed in.
    /// </summary>
    internal class CUserDO
    {
        /// <summary>
        /// Creates a row in the database. 
        /// </summary>
        /// <param name="dr">The data row to insert.</param>
        /// <param name="conn">The connection to use.</param>
        /// <param name="tx"></param>
        internal static void Insert(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CUser dr, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx)
        {
            // Both checks run before any command is built, so a null argument fails before
            // anything reaches the database; tx is not checked and is handed on as given.
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            // Create the command and set its properties.		
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
            // The command runs a stored procedure, so CommandText holds the procedure name and not
            // SQL text; the parameter names below must match that procedure's signature.
            cmd.CommandText = "Security_SPXBMInsC_User";

            // Add the input parameters.
            SqlParameter param = null;
            // The object id goes first and is the only parameter made InputOutput, so the
            // procedure can return a value through it; this method does not read that value back
            // into the row.
            param = DataObjectUtility.AddParameter(cmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            param.Direction = ParameterDirection.InputOutput;
            // The numbers passed with NVarChar parameters are their declared lengths, for example
            // 100 for C_UID and 64 for the name fields.
            param = DataObjectUtility.AddParameter(cmd, "@C_UID", System.Data.SqlDbType.NVarChar, 100, dr.C_UID);
            param = DataObjectUtility.AddParameter(cmd, "@mFirstName", System.Data.SqlDbType.NVarChar, 64, dr.mFirstName);
            param = DataObjectUtility.AddParameter(cmd, "@mLastName", System.Data.SqlDbType.NVarChar, 64, dr.mLastName);
            param = DataObjectUtility.AddParameter(cmd, "@mDescription", System.Data.SqlDbType.NVarChar, 1024, dr.mDescription);
            param = DataObjectUtility.AddParameter(cmd, "@mDomainAlias", System.Data.SqlDbType.NVarChar, 20, dr.mDomainAlias);
            param = DataObjectUtility.AddParameter(cmd, "@mOuAlias", System.Data.SqlDbType.NVarChar, 20, dr.mOuAlias);
            param = DataObjectUtility.AddParameter(cmd, "@mSignature", System.Data.SqlDbType.NVarChar, 20, dr.mSignature);
            // The password is sent exactly as it is held in the row; this method applies no
            // transformation to it.
            param = DataObjectUtility.AddParameter(cmd, "@mPassword", System.Data.SqlDbType.NVarChar, 255, dr.mPassword);
            param = DataObjectUtility.AddParameter(cmd, "@mExternalSource", System.Data.SqlDbType.NVarChar, 1024, dr.mExternalSource);
            param = DataObjectUtility.AddParameter(cmd, "@mExternalId", System.Data.SqlDbType.NVarChar, 64, dr.mExternalId);
            param = DataObjectUtility.AddParameter(cmd, "@mEMail", System.Data.SqlDbType.NVarChar, 255, dr.mEMail);
            // Fixed-size types such as Bit, DateTime, Int and UniqueIdentifier are passed with
            // size 0, while only NVarChar parameters carry a length.
            param = DataObjectUtility.AddParameter(cmd, "@mActive", System.Data.SqlDbType.Bit, 0, dr.mActive);
            param = DataObjectUtility.AddParameter(cmd, "@mSystem", System.Data.SqlDbType.Bit, 0, dr.mSystem);
            param = DataObjectUtility.AddParameter(cmd, "@mIsLockedOut", System.Data.SqlDbType.Bit, 0, dr.mIsLockedOut);
            param = DataObjectUtility.AddParameter(cmd, "@mCreated", System.Data.SqlDbType.DateTime, 0, dr.mCreated);
            param = DataObjectUtility.AddParameter(cmd, "@mLastLoginDate", System.Data.SqlDbType.DateTime, 0, dr.mLastLoginDate);
            param = DataObjectUtility.AddParameter(cmd, "@mLastPasswordChangeDate", System.Data.SqlDbType.DateTime, 0, dr.mLastPasswordChangeDate);
            param = DataObjectUtility.AddParameter(cmd, "@mPasswordExpires", System.Data.SqlDbType.DateTime, 0, dr.mPasswordExpires);
            param = DataObjectUtility.AddParameter(cmd, "@mMustChangePassword", System.Data.SqlDbType.Bit, 0, dr.mMustChangePassword);
            param = DataObjectUtility.AddParameter(cmd, "@mPasswordNeverExpires", System.Data.SqlDbType.Bit, 0, dr.mPasswordNeverExpires);
            param = DataObjectUtility.AddParameter(cmd, "@mVisibility", System.Data.SqlDbType.Int, 0, dr.mVisibility);
            param = DataObjectUtility.AddParameter(cmd, "@mPasswordQuestion", System.Data.SqlDbType.NVarChar, 255, dr.mPasswordQuestion);
            param = DataObjectUtility.AddParameter(cmd, "@mPasswordAnswer", System.Data.SqlDbType.NVarChar, 255, dr.mPasswordAnswer);
            param = DataObjectUtility.AddParameter(cmd, "@rInOU", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rInOU);
            // mExpires is the one column checked for null before it is read, so a row with no
            // expiry sends a null parameter instead of reading the typed property.
            if (dr.IsmExpiresNull())
                param = DataObjectUtility.AddParameter(cmd, "@mExpires", System.Data.SqlDbType.DateTime, 0, null);
            else
                param = DataObjectUtility.AddParameter(cmd, "@mExpires", System.Data.SqlDbType.DateTime, 0, dr.mExpires);

            // The connection is opened only when it is not already open and is left open
            // afterwards, so a caller running several commands in one transaction keeps a single
            // open connection.
            if (conn.State != System.Data.ConnectionState.Open)
                conn.Open();

            // The affected-row count returned by ExecuteNonQuery is discarded, so this method does
            // not itself report whether a row was inserted.
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Updates a row in the database.  This uses optimistic concurrency checking.
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="conn"></param>
        /// <param name="tx"></param>
        internal static void Update(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CUser dr, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx)
        {
            // Calling without the flag always turns on optimistic concurrency.
            Update(dr, conn, tx, true);
        }

        internal static void Update(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CUser dr, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            // Create the command and set its properties.
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdC_User";

            // Add the input parameters.
            SqlParameter param = null;
            // Starts false and becomes true as soon as any AddUpdateParameter call returns a
            // non-null parameter; it alone decides whether the command is executed.
            bool _UPD_any = false;
            // C_OID and C_UID are read from the row's current values and are always bound,
            // whichever other columns are sent.
            param = DataObjectUtility.AddParameter(cmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            param = DataObjectUtility.AddParameter(cmd, "@C_UID", System.Data.SqlDbType.NVarChar, 100, dr.C_UID);
            // With concurrency on, the row's Original C_TSTAMP is bound so the procedure can
            // compare it with the stored timestamp. With it off, the fixed
            // DataObjectUtility.MaximumTimeStamp value is sent in its place.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP"
                                                        , System.Data.SqlDbType.Timestamp, 8
                                                        , dr, dr.Table.Columns["C_TSTAMP"]
                                                        , System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            // Each column gets a value parameter such as @mFirstName plus a partner
            // @UPD_mFirstName. A null return adds nothing to _UPD_any, so if all twenty-three
            // calls return null the procedure is not run.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mFirstName", "@UPD_mFirstName", System.Data.SqlDbType.NVarChar, 64, dr, dr.Table.Columns["mFirstName"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mLastName", "@UPD_mLastName", System.Data.SqlDbType.NVarChar, 64, dr, dr.Table.Columns["mLastName"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", System.Data.SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mDescription"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mDomainAlias", "@UPD_mDomainAlias", System.Data.SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mDomainAlias"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mOuAlias", "@UPD_mOuAlias", System.Data.SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mOuAlias"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mSignature", "@UPD_mSignature", System.Data.SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mSignature"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mPassword", "@UPD_mPassword", System.Data.SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mPassword"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mExternalSource", "@UPD_mExternalSource", System.Data.SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mExternalSource"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mExternalId", "@UPD_mExternalId", System.Data.SqlDbType.NVarChar, 64, dr, dr.Table.Columns["mExternalId"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mEMail", "@UPD_mEMail", System.Data.SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mEMail"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mActive", "@UPD_mActive", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mActive"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mSystem", "@UPD_mSystem", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mSystem"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mIsLockedOut", "@UPD_mIsLockedOut", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mIsLockedOut"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mCreated", "@UPD_mCreated", System.Data.SqlDbType.DateTime, 0, dr, dr.Table.Columns["mCreated"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mLastLoginDate", "@UPD_mLastLoginDate", System.Data.SqlDbType.DateTime, 0, dr, dr.Table.Columns["mLastLoginDate"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mLastPasswordChangeDate", "@UPD_mLastPasswordChangeDate", System.Data.SqlDbType.DateTime, 0, dr, dr.Table.Columns["mLastPasswordChangeDate"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mPasswordExpires", "@UPD_mPasswordExpires", System.Data.SqlDbType.DateTime, 0, dr, dr.Table.Columns["mPasswordExpires"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mMustChangePassword", "@UPD_mMustChangePassword", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mMustChangePassword"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mPasswordNeverExpires", "@UPD_mPasswordNeverExpires", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mPasswordNeverExpires"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mVisibility", "@UPD_mVisibility", System.Data.SqlDbType.Int, 0, dr, dr.Table.Columns["mVisibility"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mPasswordQuestion", "@UPD_mPasswordQuestion", System.Data.SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mPasswordQuestion"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mPasswordAnswer", "@UPD_mPasswordAnswer", System.Data.SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mPasswordAnswer"]) != null)
                _UPD_any = true;
            // Unlike Insert, mExpires gets no separate null check here; the row and its column are
            // handed to AddUpdateParameter like every other column.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mExpires", "@UPD_mExpires", System.Data.SqlDbType.DateTime, 0, dr, dr.Table.Columns["mExpires"]) != null)
                _UPD_any = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@rInOU", "@UPD_rInOU", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rInOU"]) != null)
                _UPD_any = true;

            // The connection is opened before _UPD_any is tested, so it can be left open even when
            // no command is sent.
            if (conn.State != System.Data.ConnectionState.Open)
                conn.Open();
            // When no column parameter was added, the method returns without any database call and
            // without error.
            if (_UPD_any)
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes a row in the database.  This uses optimistic concurrency checking.
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="C_UID"></param>
        /// <param name="conn"></param>
        /// <param name="tx"></param>
        internal static void Delete(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CUser dr, string C_UID, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx)
        {
            // Calling without the flag always turns on optimistic concurrency.
            Delete(dr, C_UID, conn, tx, true);
        }

        /// <summary>
        /// Deletes a row in the database.  This uses optimistic concurrency checking.
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="C_UID"></param>
        /// <param name="conn"></param>
        /// <param name="tx"></param>
        /// <param name="useOptimisticConcurrencyControl"></param>
        internal static void Delete(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CUser dr, string C_UID, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // As in Insert, conn and dr must not be null; C_UID and tx are not checked.
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            // Create the command and set its properties.
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelC_User";

            // Add the input parameters.
            SqlParameter param = null;
            // The key is read from the Original row version because a DataRow marked deleted
            // throws when its current values are read.
            param = DataObjectUtility.AddParameter(cmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID", System.Data.DataRowVersion.Original]);
            // C_UID comes from the separate argument rather than from the row, so the caller
            // chooses the value sent.
            param = DataObjectUtility.AddParameter(cmd, "@C_UID", System.Data.SqlDbType.NVarChar, 100, C_UID);
            // This is the same timestamp choice as in Update: the Original C_TSTAMP when
            // concurrency is on, MaximumTimeStamp when it is off.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP"
                                                        , System.Data.SqlDbType.Timestamp, 8
                                                        , dr, dr.Table.Columns["C_TSTAMP"]
                                                        , System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

            // The connection is opened only if it is closed and is left open for the caller.
            if (conn.State != System.Data.ConnectionState.Open)
                conn.Open();

            // The returned row count is ignored here as well.
            cmd.ExecuteNonQuery();
        }
    }
}
