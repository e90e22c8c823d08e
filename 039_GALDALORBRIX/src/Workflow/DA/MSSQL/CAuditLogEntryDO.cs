/*
 * Writes one audit log row of the typed workflow dataset to SQL Server through three stored
 * procedures: one for insert, one for update and one for delete. Each method builds a
 * stored-procedure command on the caller's connection and transaction, adds parameters from the
 * row, opens the connection if needed and executes. Insert reads the procedure's key back into the
 * row. Update runs only when at least one column helper returns a parameter. Delete locates the
 * row by its original key. Nothing here commits, rolls back or closes the connection, so the
 * caller owns the transaction and the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using DS = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
    /// <summary>
    /// Holds no state: every member is static and receives the row, connection and transaction, so
    /// several calls can share one caller-owned transaction.
    /// </summary>
    internal class CAuditLogEntryDO
    {

        /// <summary>
        /// Sends every audit column of dr in one call. Afterwards dr's C_OID holds the key the
        /// procedure wrote back, unless that value came back null or DBNull.
        /// </summary>
        internal static void Insert(
               DS.CAuditLogEntry dr,
                        SqlConnection conn,
                        SqlTransaction tx
                        )
        { 

            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            // The command is bound to the caller's connection and transaction here; this method
            // never commits, rolls back or disposes either of them.
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMInsC_AuditLogEntry";
            

			SqlParameter par = null;

			// C_OID is sent in and read back so the procedure can hand out the key; the returned
			// key is copied into the row.
			par = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// initialize the out parameter
			par.Direction = ParameterDirection.InputOutput;
			// C_UID is a plain input; only C_OID travels both ways.
			par = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

			par = DataObjectUtility.AddParameter(cmd, "@mDBRegistrationDate", SqlDbType.DateTime, 0, dr.mDBRegistrationDate);
			par = DataObjectUtility.AddParameter(cmd, "@mActivityAlias", SqlDbType.NVarChar, 36, dr.mActivityAlias);
			par = DataObjectUtility.AddParameter(cmd, "@mActivityName", SqlDbType.NVarChar, 127, dr.mActivityName);
			par = DataObjectUtility.AddParameter(cmd, "@mLoggedByName", SqlDbType.NVarChar, 130, dr.mLoggedByName);
			par = DataObjectUtility.AddParameter(cmd, "@mLoggedById", SqlDbType.NVarChar, 20, dr.mLoggedById);
			par = DataObjectUtility.AddParameter(cmd, "@mOperation", SqlDbType.NVarChar, 127, dr.mOperation);
			par = DataObjectUtility.AddParameter(cmd, "@mExecutionState", SqlDbType.Int, 0, dr.mExecutionState);
			par = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 2047, dr.mDescription);
			par = DataObjectUtility.AddParameter(cmd, "@rRoot", SqlDbType.UniqueIdentifier, 0, dr.rRoot);
			par = DataObjectUtility.AddParameter(cmd, "@rActivity", SqlDbType.UniqueIdentifier, 0, dr.rActivity);
			// An already open connection, as one carrying a running transaction would be, is used
			// as is. A closed one is opened and left open after the call.
			if (conn.State != ConnectionState.Open)
				conn.Open();
            				
			cmd.ExecuteNonQuery();

			// Output values are readable only after ExecuteNonQuery has run. The null/DBNull guard
			// leaves the row's existing C_OID untouched when the procedure hands back no key.
			object oid = cmd.Parameters["@C_OID"].Value;
			if (oid != null && oid != DBNull.Value)
				dr["C_OID"] = oid;

		}


        /// <summary>
        /// Keeps optimistic concurrency on by default, so callers must opt out explicitly.
        /// </summary>
        internal static void Update(
               DS.CAuditLogEntry dr,
                        SqlConnection conn,
                        SqlTransaction tx
                        )
        {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// Updates the row identified by C_OID and C_UID. With concurrency control on, the C_TSTAMP
        /// value the row held when loaded (its Original version) is sent. With it off,
        /// DataObjectUtility.MaximumTimeStamp is sent in its place.
        /// </summary>
        internal static void Update(
               DS.CAuditLogEntry dr,
                        SqlConnection conn,
                        SqlTransaction tx,
                        bool useOptimisticConcurrencyControl
                        )
        { 

            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMUpdC_AuditLogEntry";
            
			SqlParameter par = null;

			// Stays false unless an AddUpdateParameter call below returns a parameter. If it stays
			// false, the procedure is never called and the method has no effect on the database.
			bool updateOccurred = false;
			par = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			par = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			if (useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				par = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

			// Each column gets a value parameter and an @UPD_ parameter built from the row and its
			// column, and a non-null return counts as a contribution. Example: if only the
			// mDescription call returns a parameter, updateOccurred becomes true and the procedure
			// runs once with all the parameters that were added.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDBRegistrationDate", "@UPD_mDBRegistrationDate", SqlDbType.DateTime,0, dr, dr.Table.Columns["mDBRegistrationDate"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mActivityAlias", "@UPD_mActivityAlias", SqlDbType.NVarChar,36, dr, dr.Table.Columns["mActivityAlias"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mActivityName", "@UPD_mActivityName", SqlDbType.NVarChar,127, dr, dr.Table.Columns["mActivityName"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mLoggedByName", "@UPD_mLoggedByName", SqlDbType.NVarChar,130, dr, dr.Table.Columns["mLoggedByName"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mLoggedById", "@UPD_mLoggedById", SqlDbType.NVarChar,20, dr, dr.Table.Columns["mLoggedById"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOperation", "@UPD_mOperation", SqlDbType.NVarChar,127, dr, dr.Table.Columns["mOperation"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mExecutionState", "@UPD_mExecutionState", SqlDbType.Int,0, dr, dr.Table.Columns["mExecutionState"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar,2047, dr, dr.Table.Columns["mDescription"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@rRoot", "@UPD_rRoot", SqlDbType.UniqueIdentifier,0, dr, dr.Table.Columns["rRoot"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@rActivity", "@UPD_rActivity", SqlDbType.UniqueIdentifier,0, dr, dr.Table.Columns["rActivity"]) != null)
				updateOccurred = true;

				// The connection is opened even when nothing changed and no command will run.
				if (conn.State != ConnectionState.Open)
					conn.Open();

				if (updateOccurred)
					cmd.ExecuteNonQuery();

		}

        internal static void Delete(
                        DS.CAuditLogEntry dr,
                        string C_UID,
						SqlConnection conn, 
                        SqlTransaction tx
                        )
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        /// <summary>
        /// C_UID comes from the argument rather than from dr. C_OID is read from the Original
        /// version because a row marked Deleted has no Current version, and reading dr.C_OID would
        /// throw DeletedRowInaccessibleException.
        /// </summary>
        internal static void Delete(
                        DS.CAuditLogEntry dr,
                        string C_UID,
						SqlConnection conn, 
                        SqlTransaction tx,
                        bool useOptimisticConcurrencyControl
                        )
        { 

            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMDelC_AuditLogEntry";
            

			SqlParameter par = null;
			par = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID",DataRowVersion.Original]);
			par = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			// Uses the same timestamp choice as Update: the original C_TSTAMP with concurrency
			// control, MaximumTimeStamp without it.
			if (useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				par = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

				if (conn.State != ConnectionState.Open)
					conn.Open();

				// Runs on every call; unlike Update, there is no check for whether any column
				// changed.
				cmd.ExecuteNonQuery();


		}
	}
}
