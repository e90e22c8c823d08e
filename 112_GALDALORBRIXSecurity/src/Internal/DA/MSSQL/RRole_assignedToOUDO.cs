/*
 * Persists rows of the RRole_assignedToOU link, keyed by the GUID pair rHasAccessToRole and
 * rAssignedToOU, through insert, update and delete stored procedures. Insert binds the current
 * pair. Update binds the Original pair as @Old_ values and the current pair as @New_ values.
 * Delete binds the Original pair alone. Each method builds its command with DataObjectUtility on
 * the caller's connection and transaction, opening the connection first if it is not open.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// This class is used to encapsulate the data access for the RRole_assignedToOU object.
	/// </summary>
	internal class RRole_assignedToOUDO 
	{
		/// <summary>
		/// Writes the current pair of GUIDs; tx is passed straight to the command, so the insert is
		/// part of the caller's transaction.
		/// </summary>
		internal static void Insert(DSSecurity.RRole_assignedToOU dr, SqlConnection conn, SqlTransaction tx)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			
			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMInsR_Role_assignedToOU";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rHasAccessToRole", SqlDbType.UniqueIdentifier, 0, dr.rHasAccessToRole);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rAssignedToOU", SqlDbType.UniqueIdentifier, 0, dr.rAssignedToOU);

			// Only a connection that is not Open gets Open(); one already open for tx is reused.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}


		internal static void Update(DSSecurity.RRole_assignedToOU dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}


		internal static void Update(DSSecurity.RRole_assignedToOU dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMUpdR_Role_assignedToOU";

			SqlParameter oParameter = null;
			bool bNeedToUpdate = false;
			
			System.Guid rOldValue = Guid.Empty;

			// Casting the Original value to Guid throws InvalidCastException when it is DBNull. An
			// Added row has no Original version, so this read throws VersionNotFoundException.
			rOldValue = (System.Guid) dr[dr.Table.Columns["rHasAccessToRole"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rHasAccessToRole", SqlDbType.UniqueIdentifier, 0, rOldValue);

			rOldValue = (System.Guid) dr[dr.Table.Columns["rAssignedToOU"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rAssignedToOU", SqlDbType.UniqueIdentifier, 0, rOldValue);

			// Whether the procedure runs depends only on bNeedToUpdate, which the two comparisons
			// below may set; if neither does, no command is executed.
			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rHasAccessToRole", SqlDbType.UniqueIdentifier, 0, dr.rHasAccessToRole);
			if (rOldValue != dr.rHasAccessToRole) bNeedToUpdate = true;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rAssignedToOU", SqlDbType.UniqueIdentifier, 0, dr.rAssignedToOU);
			if (rOldValue != dr.rAssignedToOU) bNeedToUpdate = true;

			// The connection is opened before the flag check and can remain open when no update is
			// sent.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			if (bNeedToUpdate)
				oCommand.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.RRole_assignedToOU dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}


		/// <summary>
		/// Both key columns are read at their Original version, since the current values of a
		/// Deleted row cannot be read.
		/// </summary>
		internal static void Delete(DSSecurity.RRole_assignedToOU dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMDelR_Role_assignedToOU";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rHasAccessToRole", SqlDbType.UniqueIdentifier, 0, dr["rHasAccessToRole", DataRowVersion.Original]);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rAssignedToOU", SqlDbType.UniqueIdentifier, 0, dr["rAssignedToOU", DataRowVersion.Original]);

			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}
	}
}
