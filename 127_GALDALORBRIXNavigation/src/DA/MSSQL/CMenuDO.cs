/*
 * Runs the insert, update and delete stored procedures for one CMenu row over a connection and
 * transaction that the caller supplies. Each method builds a stored procedure command through
 * DataObjectUtility and binds the row's columns with fixed SQL types and sizes. It opens the
 * connection only if it is not already open and leaves it open for the caller. Update and Delete
 * check a row timestamp by default through their shorter overloads; passing false sends
 * DataObjectUtility.MaximumTimeStamp instead of the row's original C_TSTAMP.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.MSSQL
{
	internal class CMenuDO
    {
		/// <summary>
		/// Every non-key column is sent as it is, changed or not, whereas Update sends only the
		/// columns that AddUpdateParameter accepts.
		/// </summary>
		internal static void Insert(DSNavigation.CMenu dr, SqlConnection conn, SqlTransaction tx)
        {
			// Assert arguments
            BxAssert.ArgNotNull(conn, "connection");
            // The transaction is not checked and is passed to CreateCommand as given.
            BxAssert.ArgNotNull(dr, "data row");
            
        	// Create procedure call
        	SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Nav_SPXBMInsC_Menu";

            // Create parameters
        	SqlParameter p = null;
            // Marked InputOutput so that the procedure can return a value through @C_OID; all
            // other parameters are input only.
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            p.Direction = ParameterDirection.InputOutput;
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);
            // Sizes match the ones Update uses for the same columns, for example 41 for mAlias and
            // 20 for mName, while fixed-size types such as UniqueIdentifier and Int get 0.
            p = DataObjectUtility.AddParameter(cmd, "@mAlias", System.Data.SqlDbType.VarChar, 41, dr.mAlias);
			p = DataObjectUtility.AddParameter(cmd, "@mDescription", System.Data.SqlDbType.NVarChar, 255, dr.mDescription);
			p = DataObjectUtility.AddParameter(cmd, "@mHelpUrl", System.Data.SqlDbType.VarChar, 255, dr.mHelpUrl);
			p = DataObjectUtility.AddParameter(cmd, "@mName", System.Data.SqlDbType.NVarChar, 20, dr.mName);
			p = DataObjectUtility.AddParameter(cmd, "@mState", System.Data.SqlDbType.Int, 0, dr.mState);
			p = DataObjectUtility.AddParameter(cmd, "@mServiceAlias", System.Data.SqlDbType.VarChar, 255, dr.mServiceAlias);
			p = DataObjectUtility.AddParameter(cmd, "@mVersion", System.Data.SqlDbType.VarChar, 63, dr.mVersion);
			p = DataObjectUtility.AddParameter(cmd, "@rGroup", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rGroup);

			// Open connection
			if (conn.State != ConnectionState.Open)
                conn.Open();

            // Execute the query
			cmd.ExecuteNonQuery();
        }

        //---------------------------------------------------------------------

		internal static void Update(DSNavigation.CMenu dr, SqlConnection conn, SqlTransaction tx)
		{
			// Defaults to optimistic concurrency control.
			Update(dr, conn, tx, true);
		}

		internal static void Update(DSNavigation.CMenu dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
			// Assert arguments
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			
			// Create procedure call
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMUpdC_Menu";

			// Add parameters
			SqlParameter p = null;
			// Becomes true when any AddUpdateParameter call below returns a parameter rather than
			// null, and that decides whether the procedure runs at all.
			bool hasUpdate = false;
		    p = DataObjectUtility.AddParameter(cmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);
			// With concurrency control on, the timestamp comes from the row's Original version,
			// which is the value the row held when its changes were last accepted, not any locally
			// edited value.
			if (useOptimisticConcurrencyControl)
		        p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
		        p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// Each column is given both a value name and a matching @UPD_ name.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mAlias", "@UPD_mAlias", System.Data.SqlDbType.VarChar, 41, dr, dr.Table.Columns["mAlias"]) != null)
				hasUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", System.Data.SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mDescription"]) != null)
				hasUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mHelpUrl", "@UPD_mHelpUrl", System.Data.SqlDbType.VarChar, 255, dr, dr.Table.Columns["mHelpUrl"]) != null)
				hasUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", System.Data.SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mName"]) != null)
				hasUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mState", "@UPD_mState", System.Data.SqlDbType.Int, 0, dr, dr.Table.Columns["mState"]) != null)
				hasUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mServiceAlias", "@UPD_mServiceAlias", System.Data.SqlDbType.VarChar, 255, dr, dr.Table.Columns["mServiceAlias"]) != null)
				hasUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mVersion", "@UPD_mVersion", System.Data.SqlDbType.VarChar, 63, dr, dr.Table.Columns["mVersion"]) != null)
				hasUpdate = true;
			// If none of the eight column calls returns a parameter, hasUpdate stays false and
			// ExecuteNonQuery is skipped, although the connection is still opened below.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rGroup", "@UPD_rGroup", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rGroup"]) != null)
				hasUpdate = true;

			// Open connection
			if (conn.State != ConnectionState.Open)
				conn.Open();

			// Execute the query
			if (hasUpdate)
                cmd.ExecuteNonQuery();
        }

        //---------------------------------------------------------------------

        internal static void Delete(DSNavigation.CMenu dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			// Defaults to optimistic concurrency control.
			Delete(dr, C_UID, conn, tx, true);
		}
		
		internal static void Delete(DSNavigation.CMenu dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
			// Assert arguments
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			
			// Create procedure call
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMDelC_Menu";

			// Add parameters
			SqlParameter p = null;
            // Reading the Current version of a deleted DataRow throws, so the key is read from the
            // Original version; for the same reason the user name is passed in as C_UID instead of
            // being read from the row.
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, C_UID);
			// The timestamp is chosen the same way as in Update, but there is no change check
			// here, so the procedure always runs.
			if (useOptimisticConcurrencyControl)
		        p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
		        p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

			// Open connection
			if (conn.State != ConnectionState.Open)
                conn.Open();

            // Execute the query
			cmd.ExecuteNonQuery();
        }

		//---------------------------------------------------------------------

		public CMenuDO()
		{
			// void constructor
		}
    }
}
