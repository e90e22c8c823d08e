/*
 * Sends inserts, updates and deletes of one password row to SQL Server, each through its own
 * stored procedure. Every method builds a stored-procedure command with DataObjectUtility on the
 * caller's connection and transaction, binds the row's columns as parameters, opens the connection
 * if needed and executes. The shorter Update and Delete overloads pass true for
 * useOptimisticConcurrencyControl, so by default the row's original timestamp goes along. The
 * class keeps no state, and the caller owns both the connection and the transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// This class is used to encapsulate the data access for the CPassword object.
	/// </summary>
	internal class CPasswordDO 
	{
		/// <summary>
		/// Writes the row's current values; tx is handed to the command unchanged, so the insert
		/// joins whatever transaction the caller has open.
		/// </summary>
		internal static void Insert(DSSecurity.CPassword dr, SqlConnection conn, SqlTransaction tx)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			
			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMInsC_Password";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// Only the object id is set to input-output, so the procedure can hand a value back in
			// it; every other parameter keeps the default input direction.
			oParameter.Direction = ParameterDirection.InputOutput;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@mPassword", SqlDbType.NVarChar, 255, dr.mPassword);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@mExpiryDate", SqlDbType.DateTime, 0, dr.mExpiryDate);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rUser", SqlDbType.UniqueIdentifier, 0, dr.rUser);

			// Any state other than Open, such as Closed, leads to Open(); a connection that is
			// already open, as it must be when tx is in use, is reused as it is.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}


		internal static void Update(DSSecurity.CPassword dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}


		/// <summary>
		/// The id and C_UID are always sent to identify the row, while the password fields go only
		/// through AddUpdateParameter.
		/// </summary>
		internal static void Update(DSSecurity.CPassword dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMUpdC_Password";

			SqlParameter oParameter = null;
			bool bNeedToUpdate = false;
			
			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);

			// With control on, the stamp comes from the Original version of C_TSTAMP, the value as
			// of the row's last AcceptChanges. With it off, DataObjectUtility.MaximumTimeStamp is
			// sent in its place.
			if (useOptimisticConcurrencyControl)
				oParameter = DataObjectUtility.AddTimeStampParameter(oCommand, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				oParameter = DataObjectUtility.AddParameter(oCommand, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			// Each call pairs a value parameter with an @UPD_ parameter, and any non-null result
			// sets bNeedToUpdate. If all three return null, the flag stays false and no procedure
			// runs.
			if (DataObjectUtility.AddUpdateParameter(oCommand, "@mPassword", "@UPD_mPassword", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mPassword"]) != null) bNeedToUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(oCommand, "@mExpiryDate", "@UPD_mExpiryDate", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mExpiryDate"]) != null) bNeedToUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(oCommand, "@rUser", "@UPD_rUser", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rUser"]) != null) bNeedToUpdate = true;

			// The connection is opened before the bNeedToUpdate check, so a closed connection is
			// left open even when nothing is executed.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			if (bNeedToUpdate)
				oCommand.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.CPassword dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}


		/// <summary>
		/// The id is read from the row, but C_UID comes from the argument, because a row marked
		/// Deleted no longer exposes its current values.
		/// </summary>
		internal static void Delete(DSSecurity.CPassword dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMDelC_Password";

			SqlParameter oParameter = null;

			// Reading the Original version works on a Deleted row. A row still in the Added state
			// has no original version, so this read would throw VersionNotFoundException.
			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_UID", SqlDbType.NVarChar, 100, C_UID);

			// Same timestamp choice as in Update: the Original C_TSTAMP when control is on,
			// otherwise DataObjectUtility.MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				oParameter = DataObjectUtility.AddTimeStampParameter(oCommand, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				oParameter = DataObjectUtility.AddParameter(oCommand, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}
	}
}
