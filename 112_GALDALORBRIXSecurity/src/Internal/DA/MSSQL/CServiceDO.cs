/*
 * Writes one CService data row to SQL Server by calling stored procedures for insert, update and
 * delete, on the caller's connection and optional transaction. Each method builds its command
 * through DataObjectUtility and binds row values as typed parameters. It opens the connection if
 * it is closed and leaves it open for the caller. The shorter Update and Delete overloads turn
 * optimistic concurrency on, which sends the row's original C_TSTAMP; with it off,
 * DataObjectUtility.MaximumTimeStamp is sent instead. Update runs its procedure only when at least
 * one data column yields an update parameter.
 */
using System;
using System.Data;
using GALDALOR.BRIX.Security.Internal;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	internal class CServiceDO
	{
		#region Methods
		/// <summary>
		/// Parameter sizes follow the column lengths, for example 128 for mName and 1024 for
		/// mDescription. Size 0 is passed for fixed-size types such as uniqueidentifier and bit,
		/// which need no length.
		/// </summary>
		internal static void Insert(DSSecurity.CService dr, SqlConnection conn, SqlTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMInsC_Service";

			SqlParameter prm = null;
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// InputOutput lets the stored procedure write a value back into @C_OID.
			prm.Direction = ParameterDirection.InputOutput;
			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			prm = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 128, dr.mName);
			prm = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 1024, dr.mDescription);
			prm = DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, dr.mAlias);
			prm = DataObjectUtility.AddParameter(cmd, "@mSystem", SqlDbType.Bit, 0, dr.mSystem);
			prm = DataObjectUtility.AddParameter(cmd, "@mApplication", SqlDbType.NVarChar, 255, dr.mApplication);

			// The connection is opened only when needed and is not closed here, so the caller
			// keeps ownership of it and of the transaction.
			if (conn.State != ConnectionState.Open)
				conn.Open();

			cmd.ExecuteNonQuery();
		}

		internal static void Update(DSSecurity.CService dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		internal static void Update(DSSecurity.CService dr, SqlConnection conn, SqlTransaction tx, 
			bool useOptimisticConcurrencyControl)
		{
			#region Check Parameters
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			#endregion

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMUpdC_Service";

			SqlParameter prm = null;

			// Stays false unless one of the AddUpdateParameter calls below returns a parameter.
			bool atleastOneCol = false;
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			// With concurrency control on, the stamp is taken from the row's Original version, the
			// value it had when loaded or last accepted.
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				prm = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			#region Update modified columns
			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mName", "@UPD_mName", SqlDbType.NVarChar, 128, dr, dr.Table.Columns["mName"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mDescription"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mAlias", "@UPD_mAlias", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mAlias"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mSystem", "@UPD_mSystem", SqlDbType.Bit, 0, dr, dr.Table.Columns["mSystem"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mApplication", "@UPD_mApplication", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mApplication"]) != null)
				atleastOneCol = true;

			#endregion // Update modified columns

			if (conn.State != ConnectionState.Open)
				conn.Open();
			// If all five column calls returned null, the connection is still opened, but no
			// statement reaches the database.
			if (atleastOneCol)
				cmd.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.CService dr, String C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSSecurity.CService dr, String C_UID, SqlConnection conn, SqlTransaction tx, 
			bool useOptimisticConcurrencyControl)
		{
			#region Check Parameters
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			#endregion

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMDelC_Service";

			SqlParameter prm = null;

			// C_OID is read from the Original version, so the call works for a row already marked
			// Deleted, whose current values cannot be read. It also targets the key as it was
			// loaded.
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			// C_UID comes from the argument, not from the row.
			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				prm = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

			if (conn.State != ConnectionState.Open)
				conn.Open();

			cmd.ExecuteNonQuery();
		}
		#endregion // Methods
	}
}
