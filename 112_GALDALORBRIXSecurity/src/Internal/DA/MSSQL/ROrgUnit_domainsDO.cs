/*
 * Writes rows of the ROrgUnit_domains link, keyed by the GUID pair rOrgUnits and rDomains, through
 * insert, update and delete stored procedures. Insert binds the current pair. Update binds the
 * Original pair as @Old_ parameters and the current pair as @New_. Delete binds only the Original
 * pair. Each method builds its command with DataObjectUtility on the caller's connection and
 * transaction and opens the connection when needed.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// This class is used to encapsulate the data access for the ROrgUnit_domains object.
	/// </summary>
	internal class ROrgUnit_domainsDO 
	{
		/// <summary>
		/// Only the two GUIDs are bound, and nothing is read back from the command.
		/// </summary>
		internal static void Insert(DSSecurity.ROrgUnit_domains dr, SqlConnection conn, SqlTransaction tx)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			
			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMInsR_OrgUnit_domains";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rOrgUnits", SqlDbType.UniqueIdentifier, 0, dr.rOrgUnits);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rDomains", SqlDbType.UniqueIdentifier, 0, dr.rDomains);

			// Open() runs only when the connection is not already open, so a connection that
			// carries tx is reused.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}


		internal static void Update(DSSecurity.ROrgUnit_domains dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}


		internal static void Update(DSSecurity.ROrgUnit_domains dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMUpdR_OrgUnit_domains";

			SqlParameter oParameter = null;
			bool bNeedToUpdate = false;
			
			System.Guid rOldValue = Guid.Empty;

			// The unboxing cast throws InvalidCastException if the original value is DBNull. An
			// Added row has no Original version at all, so reading it throws
			// VersionNotFoundException.
			rOldValue = (System.Guid) dr[dr.Table.Columns["rOrgUnits"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rOrgUnits", SqlDbType.UniqueIdentifier, 0, rOldValue);

			rOldValue = (System.Guid) dr[dr.Table.Columns["rDomains"], DataRowVersion.Original];
			oParameter = DataObjectUtility.AddParameter(oCommand, "@Old_rDomains", SqlDbType.UniqueIdentifier, 0, rOldValue);

			// The procedure runs only if one of the two comparisons below sets bNeedToUpdate; when
			// both are false, it is skipped.
			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rOrgUnits", SqlDbType.UniqueIdentifier, 0, dr.rOrgUnits);
			if (rOldValue != dr.rOrgUnits) bNeedToUpdate = true;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@New_rDomains", SqlDbType.UniqueIdentifier, 0, dr.rDomains);
			if (rOldValue != dr.rDomains) bNeedToUpdate = true;

			// The connection is opened ahead of the flag test, so it may stay open with no command
			// executed.
			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			if (bNeedToUpdate)
				oCommand.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.ROrgUnit_domains dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}


		/// <summary>
		/// Uses only the Original pair, which remains readable after the row is marked Deleted.
		/// </summary>
		internal static void Delete(DSSecurity.ROrgUnit_domains dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Ensure the data object isn't bull and it has some data to work with
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand oCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oCommand.CommandText = "Security_SPXBMDelR_OrgUnit_domains";

			SqlParameter oParameter = null;

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rOrgUnits", SqlDbType.UniqueIdentifier, 0, dr["rOrgUnits", DataRowVersion.Original]);

			oParameter = DataObjectUtility.AddParameter(oCommand, "@rDomains", SqlDbType.UniqueIdentifier, 0, dr["rDomains", DataRowVersion.Original]);

			if (conn.State != ConnectionState.Open) {
				conn.Open();
			}

			oCommand.ExecuteNonQuery();
		}
	}
}
