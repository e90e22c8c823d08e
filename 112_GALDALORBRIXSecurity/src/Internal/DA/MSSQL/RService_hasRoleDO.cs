/*
 * Writes rows of the RService_hasRole link between a service and a role through stored procedures,
 * using the caller's connection and optional transaction. The link has no single key; the pair
 * rHasService and rHasRole identifies it. Update therefore sends both the original and the current
 * pair, and Delete sends the original pair. Every method opens the connection only if it is closed
 * and leaves it open.
 */
using System;
using System.Data;
using GALDALOR.BRIX.Security.Internal;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	internal class RService_hasRoleDO
	{
		#region Methods
		/// <summary>
		/// Only the two Guids are sent; the link row carries no C_OID, C_UID or timestamp
		/// parameter.
		/// </summary>
		internal static void Insert(DSSecurity.RService_hasRole dr, SqlConnection conn, SqlTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMInsR_Service_hasRole";

			SqlParameter prm = null;
            prm = DataObjectUtility.AddParameter(cmd, "@rHasService", SqlDbType.UniqueIdentifier, 0, dr.rHasService);
            prm = DataObjectUtility.AddParameter(cmd, "@rHasRole", SqlDbType.UniqueIdentifier, 0, dr.rHasRole);

			if (conn.State != ConnectionState.Open)
				conn.Open();

			cmd.ExecuteNonQuery();
		}

		internal static void Update(DSSecurity.RService_hasRole dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		internal static void Update(DSSecurity.RService_hasRole dr, SqlConnection conn, SqlTransaction tx, 
			bool useOptimisticConcurrencyControl)
		{
			#region Check Parameters
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			#endregion

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMUpdR_Service_hasRole";

			SqlParameter prm = null;

            bool atleastOneCol = false;
            Guid oldValue = Guid.Empty;

            #region Old PK Parameters
            // oldValue first holds the original rHasService. It is then overwritten with the
            // original rHasRole, which the comparison further down relies on.
            oldValue = (Guid)dr[dr.Table.Columns["rHasService"], DataRowVersion.Original];
            prm = DataObjectUtility.AddParameter(cmd, "@Old_rHasService", SqlDbType.UniqueIdentifier, 0, oldValue);
            oldValue = (Guid)dr[dr.Table.Columns["rHasRole"], DataRowVersion.Original];
            prm = DataObjectUtility.AddParameter(cmd, "@Old_rHasRole", SqlDbType.UniqueIdentifier, 0, oldValue);
			#endregion // Old PK Parameters
			#region PrimaryKey Parameters
			prm = DataObjectUtility.AddParameter(cmd, "@New_rHasService", SqlDbType.UniqueIdentifier, 0, dr.rHasService);
			// The original rHasService is read again here because oldValue no longer holds it.
			if ((Guid)dr[dr.Table.Columns["rHasService"], DataRowVersion.Original] != dr.rHasService)
				atleastOneCol = true;
			prm = DataObjectUtility.AddParameter(cmd, "@New_rHasRole", SqlDbType.UniqueIdentifier, 0, dr.rHasRole);
			// Example: changing only rHasRole from R1 to R2 sends Old R1 and New R2 and sets the
			// flag. If neither Guid differs, the procedure is not run.
			if (oldValue != dr.rHasRole)
				atleastOneCol = true;
			#endregion // Primary Key Parameters

			if (conn.State != ConnectionState.Open)
				conn.Open();
			// Without a change to either key the connection is opened but nothing is executed.
			if (atleastOneCol)
				cmd.ExecuteNonQuery();
		}

		internal static void Delete(DSSecurity.RService_hasRole dr, String C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSSecurity.RService_hasRole dr, String C_UID, SqlConnection conn, SqlTransaction tx, 
			bool useOptimisticConcurrencyControl)
		{
			#region Check Parameters
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			#endregion

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "Security_SPXBMDelR_Service_hasRole";

			SqlParameter prm = null;

            #region PrimaryKey Parameters
            // Original values are used so that a row already marked Deleted can still supply its
            // key pair.
            prm = DataObjectUtility.AddParameter(cmd, "@rHasService", SqlDbType.UniqueIdentifier, 0, dr["rHasService", DataRowVersion.Original]);
            prm = DataObjectUtility.AddParameter(cmd, "@rHasRole", SqlDbType.UniqueIdentifier, 0, dr["rHasRole", DataRowVersion.Original]);
			#endregion // Primary Key Parameters

			if (conn.State != ConnectionState.Open)
				conn.Open();

			cmd.ExecuteNonQuery();
		}
		#endregion // Methods

	}
}
