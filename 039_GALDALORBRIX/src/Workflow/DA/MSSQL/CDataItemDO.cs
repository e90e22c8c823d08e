/*
 * Persists one data item row of the workflow dataset through insert, update and delete stored
 * procedures, using the same DataObjectUtility helpers and flow as the audit log class above.
 * Insert passes every column and copies the returned key into the row. Update adds an @UPD_ pair
 * per column and calls its procedure only if some pair was added. Delete works from the row's
 * Original key and an explicit C_UID. The connection is opened on demand and left open; the
 * caller's transaction is used but never ended here.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using DS = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
    /// <summary>
    /// Has no instance state; all members are static and work on the caller's row, connection and
    /// transaction.
    /// </summary>
    internal class CDataItemDO
    {

        internal static void Insert(
               DS.CDataItem dr,
                        SqlConnection conn,
                        SqlTransaction tx
                        )
        { 

            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMInsC_DataItem";
            

			SqlParameter par = null;

			// The row's current C_OID is sent as the initial value of the two-way parameter.
			par = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// initialize the out parameter
			par.Direction = ParameterDirection.InputOutput;
			par = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

			par = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 255, dr.mName);
			par = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 2047, dr.mDescription);
			par = DataObjectUtility.AddParameter(cmd, "@mUsageType", SqlDbType.Int, 0, dr.mUsageType);
			par = DataObjectUtility.AddParameter(cmd, "@mVisibleToChildren", SqlDbType.Bit, 0, dr.mVisibleToChildren);
			par = DataObjectUtility.AddParameter(cmd, "@mRequiredIn", SqlDbType.Bit, 0, dr.mRequiredIn);
			par = DataObjectUtility.AddParameter(cmd, "@mRequiredOut", SqlDbType.Bit, 0, dr.mRequiredOut);
			par = DataObjectUtility.AddParameter(cmd, "@mType", SqlDbType.VarChar, 1, dr.mType);
			par = DataObjectUtility.AddParameter(cmd, "@mValue", SqlDbType.NText, 0, dr.mValue);
			par = DataObjectUtility.AddParameter(cmd, "@mDisplayValue", SqlDbType.NVarChar, 127, dr.mDisplayValue);
			par = DataObjectUtility.AddParameter(cmd, "@rActivity", SqlDbType.UniqueIdentifier, 0, dr.rActivity);
			// An open connection is reused; a closed one is opened and is not closed afterwards.
			if (conn.State != ConnectionState.Open)
				conn.Open();
            				
			cmd.ExecuteNonQuery();
			// Copied after execution with no null check, so whatever the procedure leaves in
			// @C_OID, DBNull included, replaces the row's key.
			dr["C_OID"] = cmd.Parameters["@C_OID"].Value;

		}


        internal static void Update(
               DS.CDataItem dr,
                        SqlConnection conn,
                        SqlTransaction tx
                        )
        {
            // Defaults to optimistic concurrency on.
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// Identifies the row by its current C_OID and C_UID. C_TSTAMP carries the Original
        /// timestamp when concurrency control is on, and DataObjectUtility.MaximumTimeStamp when it
        /// is off.
        /// </summary>
        internal static void Update(
               DS.CDataItem dr,
                        SqlConnection conn,
                        SqlTransaction tx,
                        bool useOptimisticConcurrencyControl
                        )
        { 

            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMUpdC_DataItem";
            
			SqlParameter par = null;

			// Becomes true as soon as one AddUpdateParameter call returns a parameter; if none do,
			// no command is sent.
			bool updateOccurred = false;
			par = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			par = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			if (useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				par = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

			// Each call adds the value and @UPD_ parameters for one column. Example: if only
			// mValue and mDisplayValue return parameters, updateOccurred is true and a single
			// procedure call carries both.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar,255, dr, dr.Table.Columns["mName"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar,2047, dr, dr.Table.Columns["mDescription"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mUsageType", "@UPD_mUsageType", SqlDbType.Int,0, dr, dr.Table.Columns["mUsageType"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mVisibleToChildren", "@UPD_mVisibleToChildren", SqlDbType.Bit,0, dr, dr.Table.Columns["mVisibleToChildren"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mRequiredIn", "@UPD_mRequiredIn", SqlDbType.Bit,0, dr, dr.Table.Columns["mRequiredIn"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mRequiredOut", "@UPD_mRequiredOut", SqlDbType.Bit,0, dr, dr.Table.Columns["mRequiredOut"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mType", "@UPD_mType", SqlDbType.VarChar,1, dr, dr.Table.Columns["mType"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mValue", "@UPD_mValue", SqlDbType.NText,0, dr, dr.Table.Columns["mValue"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDisplayValue", "@UPD_mDisplayValue", SqlDbType.NVarChar,127, dr, dr.Table.Columns["mDisplayValue"]) != null)
				updateOccurred = true;

			if (DataObjectUtility.AddUpdateParameter(cmd, "@rActivity", "@UPD_rActivity", SqlDbType.UniqueIdentifier,0, dr, dr.Table.Columns["rActivity"]) != null)
				updateOccurred = true;

				// The connection is opened here whether or not an update will actually run.
				if (conn.State != ConnectionState.Open)
					conn.Open();

				if (updateOccurred)
					cmd.ExecuteNonQuery();

		}

        internal static void Delete(
                        DS.CDataItem dr,
                        string C_UID,
						SqlConnection conn, 
                        SqlTransaction tx
                        )
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        /// <summary>
        /// The key is read from the Original version because a deleted row's Current values cannot
        /// be read. C_UID comes from the argument, not from the row.
        /// </summary>
        internal static void Delete(
                        DS.CDataItem dr,
                        string C_UID,
						SqlConnection conn, 
                        SqlTransaction tx,
                        bool useOptimisticConcurrencyControl
                        )
        { 

            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMDelC_DataItem";
            

			SqlParameter par = null;
			par = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID",DataRowVersion.Original]);
			par = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			// Uses the same timestamp selection as Update.
			if (useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				par = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

				if (conn.State != ConnectionState.Open)
					conn.Open();

				// Executes on every call; there is no changed-column test for deletes.
				cmd.ExecuteNonQuery();


		}
	}
}
