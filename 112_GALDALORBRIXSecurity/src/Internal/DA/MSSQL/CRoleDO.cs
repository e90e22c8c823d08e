/*
 * Sends inserts, updates and deletes of one role row to SQL Server through three stored
 * procedures. Each method creates a stored-procedure command on the caller's connection and
 * transaction through DataObjectUtility, binds parameters from the row, opens the connection if it
 * is not open, and executes. Update and Delete have a short form that turns optimistic concurrency
 * on, which sends the row's original timestamp. No state is held between calls.
 */
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// This class is used to encapsulate the data access for the CRole object.
	/// </summary>
	internal class CRoleDO 
	{
		/// <summary>
		/// Binds the row's current name, description, alias and system flag; the sizes given (128,
		/// 1024, 20) are the parameter lengths passed to the helper.
		/// </summary>
		internal static void Insert(DSSecurity.CRole dr, SqlConnection conn, SqlTransaction tx)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			
			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMInsC_Role";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// The id is the only input-output parameter, which lets the procedure return a value
			// through it; the rest are input only.
			oParameter.Direction = ParameterDirection.InputOutput;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@mName", SqlDbType.NVarChar, 128, dr.mName);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@mDescription", SqlDbType.NVarChar, 1024, dr.mDescription);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@mAlias", SqlDbType.NVarChar, 20, dr.mAlias);

			// mSystem is bound as Bit, so the row's boolean travels as 0 or 1.
			oParameter = DataObjectUtility.AddParameter(oCommand, "@mSystem", SqlDbType.Bit, 0, dr.mSystem);

			// An already open connection is reused, as it must be when tx belongs to it; otherwise
			// Open() is called here.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}


		internal static void Update(DSSecurity.CRole dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}


		/// <summary>
		/// The id and C_UID are always bound, while the four role fields are bound only through
		/// AddUpdateParameter, and the procedure runs only if at least one of those calls returns
		/// non-null.
		/// </summary>
		internal static void Update(DSSecurity.CRole dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMUpdC_Role";

			SqlParameter oParameter = null;
			bool bNeedToUpdate = false;
			
			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);

			// When true, the stamp is the Original version of C_TSTAMP, meaning the value as of
			// the last AcceptChanges. When false, DataObjectUtility.MaximumTimeStamp is bound
			// instead.
			if (useOptimisticConcurrencyControl)
				oParameter = DataObjectUtility.AddTimeStampParameter(oCommand, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				oParameter = DataObjectUtility.AddParameter(oCommand, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			// Every call supplies a value name and a matching @UPD_ name. For example, if only the
			// mName call returns non-null, bNeedToUpdate becomes true and the command runs with
			// that result.
			if (DataObjectUtility.AddUpdateParameter(oCommand, "@mName", "@UPD_mName", SqlDbType.NVarChar, 128, dr, dr.Table.Columns["mName"]) != null) bNeedToUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(oCommand, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mDescription"]) != null) bNeedToUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(oCommand, "@mAlias", "@UPD_mAlias", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mAlias"]) != null) bNeedToUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(oCommand, "@mSystem", "@UPD_mSystem", SqlDbType.Bit, 0, dr, dr.Table.Columns["mSystem"]) != null) bNeedToUpdate = true;

			// The connection is opened before the flag is tested, so it can be left open without
			// any command being executed.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			if (bNeedToUpdate)
				oCommand.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.CRole dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}


		/// <summary>
		/// Because a Deleted row hides its current values, the id is taken from its Original
		/// version and C_UID comes from the caller.
		/// </summary>
		internal static void Delete(DSSecurity.CRole dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMDelC_Role";

			SqlParameter oParameter = null;

			// A row in the Added state has no Original version, and this read throws
			// VersionNotFoundException.
			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@C_UID", SqlDbType.NVarChar, 100, C_UID);

			// This is the same stamp choice as Update: the Original C_TSTAMP with control on, and
			// DataObjectUtility.MaximumTimeStamp with it off.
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
