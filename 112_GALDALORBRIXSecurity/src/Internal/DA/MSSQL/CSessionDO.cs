/*
 * Persists one CSession row through three stored procedures, for insert, update and delete, run on
 * a connection and optional transaction supplied by the caller. Each method builds a
 * stored-procedure command through DataObjectUtility and binds the row's fields as typed
 * parameters. It opens the connection only if it is not open and leaves closing to the caller. The
 * shorter Update and Delete overloads enable optimistic concurrency, sending the original
 * C_TSTAMP; passing false sends DataObjectUtility.MaximumTimeStamp. Update executes only if some
 * data column produced an update parameter.
 */
using System;
using System.Data;
using GALDALOR.BRIX.Security.Internal;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	internal class CSessionDO
	{
		#region Methods
		/// <summary>
		/// mUserId and mProviderUserId are sent as nvarchar of 255 and 36 characters. mProvider,
		/// mCreated and mExpires go with size 0, because int and datetime are fixed-size.
		/// </summary>
		internal static void Insert(DSSecurity.CSession dr, SqlConnection conn, SqlTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMInsC_Session";

			SqlParameter prm = null;
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// Marking @C_OID InputOutput allows the procedure to return a value through it.
			prm.Direction = ParameterDirection.InputOutput;
			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			prm = DataObjectUtility.AddParameter(cmd, "@mUserId", SqlDbType.NVarChar, 255, dr.mUserId);
			prm = DataObjectUtility.AddParameter(cmd, "@mProvider", SqlDbType.Int, 0, dr.mProvider);
			prm = DataObjectUtility.AddParameter(cmd, "@mProviderUserId", SqlDbType.NVarChar, 36, dr.mProviderUserId);
			prm = DataObjectUtility.AddParameter(cmd, "@mCreated", SqlDbType.DateTime, 0, dr.mCreated);
			prm = DataObjectUtility.AddParameter(cmd, "@mExpires", SqlDbType.DateTime, 0, dr.mExpires);

			// Opening is skipped when the connection is already open, as it must be for a running
			// SqlTransaction. The connection is left open afterwards.
			if (conn.State != ConnectionState.Open)
				conn.Open();

			cmd.ExecuteNonQuery();
		}

		internal static void Update(DSSecurity.CSession dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		internal static void Update(DSSecurity.CSession dr, SqlConnection conn, SqlTransaction tx, 
			bool useOptimisticConcurrencyControl)
		{
			#region Check Parameters
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			#endregion

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMUpdC_Session";

			SqlParameter prm = null;

			bool atleastOneCol = false;
			// The identifying C_OID and C_UID use the current row values, unlike Delete, which
			// reads the key from the Original version.
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			// The stamp comes from the Original version, so it is the value the row held when it
			// was loaded or last accepted.
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				prm = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			#region Update modified columns
			// Each of the five data columns is offered to AddUpdateParameter with a value name and
			// an @UPD_ companion name. Any non-null return marks that there is something to write.
			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mUserId", "@UPD_mUserId", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mUserId"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mProvider", "@UPD_mProvider", SqlDbType.Int, 0, dr, dr.Table.Columns["mProvider"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mProviderUserId", "@UPD_mProviderUserId", SqlDbType.NVarChar, 36, dr, dr.Table.Columns["mProviderUserId"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mCreated", "@UPD_mCreated", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mCreated"]) != null)
				atleastOneCol = true;

			if (
				DataObjectUtility.AddUpdateParameter(cmd,"@mExpires", "@UPD_mExpires", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mExpires"]) != null)
				atleastOneCol = true;

			#endregion // Update modified columns

			if (conn.State != ConnectionState.Open)
				conn.Open();
			// When every column call returned null, the command is skipped, even though the
			// connection was already opened above.
			if (atleastOneCol)
				cmd.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.CSession dr, String C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSSecurity.CSession dr, String C_UID, SqlConnection conn, SqlTransaction tx, 
			bool useOptimisticConcurrencyControl)
		{
			#region Check Parameters
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			#endregion

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMDelC_Session";

			SqlParameter prm = null;

			// Using the Original version keeps the key readable for a row marked Deleted, whose
			// current version is not available.
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			// C_UID is taken from the parameter rather than the row.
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
