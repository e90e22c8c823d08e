/*
 * Persists rows of the RRole_accessScheme link, identified by the GUID pair rRole and
 * rAccessScheme, through three stored procedures. Insert sends the current pair. Update sends the
 * Original pair as @Old_ parameters and the current pair as @New_. Delete sends the Original pair.
 * Every method creates its command with DataObjectUtility on the caller's connection and
 * transaction, then opens the connection if needed before executing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// This class is used to encapsulate the data access for the RRole_accessScheme object.
	/// </summary>
	internal class RRole_accessSchemeDO 
	{
		/// <summary>
		/// Binds the row's current rRole and rAccessScheme and executes within tx.
		/// </summary>
		internal static void Insert(DSSecurity.RRole_accessScheme dr, SqlConnection conn, SqlTransaction tx)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			
			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMInsR_Role_accessScheme";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rRole", SqlDbType.UniqueIdentifier, 0, dr.rRole);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rAccessScheme", SqlDbType.UniqueIdentifier, 0, dr.rAccessScheme);

			// A connection that is already open, as it is when tx is used, is kept; any other
			// state leads to Open().
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}


		internal static void Update(DSSecurity.RRole_accessScheme dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}


		/// <summary>
		/// Two old and two new GUID parameters are bound; the old ones come from the row's Original
		/// version, the state as of its last AcceptChanges.
		/// </summary>
		internal static void Update(DSSecurity.RRole_accessScheme dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMUpdR_Role_accessScheme";

			SqlParameter oParameter = null;
			bool bNeedToUpdate = false;
			
			System.Guid rOldValue = Guid.Empty;

			// The Guid cast fails with InvalidCastException on DBNull, and an Added row with no
			// Original version throws VersionNotFoundException here.
			rOldValue = (System.Guid) dr[dr.Table.Columns["rRole"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rRole", SqlDbType.UniqueIdentifier, 0, rOldValue);

			rOldValue = (System.Guid) dr[dr.Table.Columns["rAccessScheme"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rAccessScheme", SqlDbType.UniqueIdentifier, 0, rOldValue);

			// New values are the row's current versions. The command is executed only when one of
			// the comparisons below sets bNeedToUpdate.
			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rRole", SqlDbType.UniqueIdentifier, 0, dr.rRole);
			if (rOldValue != dr.rRole) bNeedToUpdate = true;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rAccessScheme", SqlDbType.UniqueIdentifier, 0, dr.rAccessScheme);
			if (rOldValue != dr.rAccessScheme) bNeedToUpdate = true;

			// Opening happens before bNeedToUpdate is tested, so a closed connection ends up open
			// even if nothing runs.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			if (bNeedToUpdate)
				oCommand.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.RRole_accessScheme dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}


		/// <summary>
		/// Identifies the link by its Original pair, which a Deleted row still exposes.
		/// </summary>
		internal static void Delete(DSSecurity.RRole_accessScheme dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMDelR_Role_accessScheme";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rRole", SqlDbType.UniqueIdentifier, 0, dr["rRole", DataRowVersion.Original]);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rAccessScheme", SqlDbType.UniqueIdentifier, 0, dr["rAccessScheme", DataRowVersion.Original]);

			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}
	}
}
