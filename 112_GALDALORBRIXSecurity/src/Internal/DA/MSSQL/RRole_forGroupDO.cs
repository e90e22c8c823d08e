/*
 * Persists rows of the RRole_forGroup link, identified by the GUID pair rHasRole and rForGroup,
 * through three stored procedures. Insert binds the current pair. Update binds the Original pair
 * as @Old_ parameters and the current pair as @New_. Delete binds the Original pair. Every method
 * builds its command with DataObjectUtility on the caller's connection and transaction and opens
 * the connection only if it is not open.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// This class is used to encapsulate the data access for the RRole_forGroup object.
	/// </summary>
	internal class RRole_forGroupDO 
	{
		/// <summary>
		/// Sends the row's current rHasRole and rForGroup; nothing is read back afterwards.
		/// </summary>
		internal static void Insert(DSSecurity.RRole_forGroup dr, SqlConnection conn, SqlTransaction tx)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			
			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMInsR_Role_forGroup";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rHasRole", SqlDbType.UniqueIdentifier, 0, dr.rHasRole);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rForGroup", SqlDbType.UniqueIdentifier, 0, dr.rForGroup);

			// An open connection, as needed for tx, is reused; any other state triggers Open().
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}


		internal static void Update(DSSecurity.RRole_forGroup dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}


		/// <summary>
		/// Old values come from the Original version, as of the last AcceptChanges, and new values
		/// from the current version.
		/// </summary>
		internal static void Update(DSSecurity.RRole_forGroup dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMUpdR_Role_forGroup";

			SqlParameter oParameter = null;
			bool bNeedToUpdate = false;
			
			System.Guid rOldValue = Guid.Empty;

			// Unboxing to Guid throws InvalidCastException on DBNull, and an Added row has no
			// Original version, which makes this read throw VersionNotFoundException.
			rOldValue = (System.Guid) dr[dr.Table.Columns["rHasRole"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rHasRole", SqlDbType.UniqueIdentifier, 0, rOldValue);

			rOldValue = (System.Guid) dr[dr.Table.Columns["rForGroup"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rForGroup", SqlDbType.UniqueIdentifier, 0, rOldValue);

			// The command is executed only if one of the two comparisons below sets bNeedToUpdate.
			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rHasRole", SqlDbType.UniqueIdentifier, 0, dr.rHasRole);
			if (rOldValue != dr.rHasRole) bNeedToUpdate = true;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rForGroup", SqlDbType.UniqueIdentifier, 0, dr.rForGroup);
			if (rOldValue != dr.rForGroup) bNeedToUpdate = true;

			// The connection is opened before the flag is tested, so it may be left open with
			// nothing sent.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			if (bNeedToUpdate)
				oCommand.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.RRole_forGroup dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}


		/// <summary>
		/// Reads both GUIDs at their Original version, which stays available after the row is
		/// marked Deleted.
		/// </summary>
		internal static void Delete(DSSecurity.RRole_forGroup dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMDelR_Role_forGroup";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rHasRole", SqlDbType.UniqueIdentifier, 0, dr["rHasRole", DataRowVersion.Original]);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rForGroup", SqlDbType.UniqueIdentifier, 0, dr["rForGroup", DataRowVersion.Original]);

			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}
	}
}
