#region AUDIT 1.4.1
/*
rItems
rSchemes
*/
#endregion

using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// Saves link rows that pair a scheme with an item, rSchemes with rItems, through insert,
	/// update and delete stored procedures. There is no separate key or timestamp: the pair of
	/// GUIDs identifies the row. Update sends both the Original and the current pair and runs only
	/// when either value changed. Delete identifies the link by its Original pair.
	/// </summary>
	internal class RDataAccessScheme_itemsDO
	{
		internal static void Insert(DSSecurity.RDataAccessScheme_items dr, SqlConnection conn, SqlTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsR_DataAccessScheme_items";
			SqlParameter p = null;
			p = DataObjectUtility.AddParameter(cmd, "@rSchemes", SqlDbType.UniqueIdentifier, 0, dr.rSchemes);
			p = DataObjectUtility.AddParameter(cmd, "@rItems", SqlDbType.UniqueIdentifier, 0, dr.rItems);
			
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.ExecuteNonQuery();
		}
		
		internal static void Update(DSSecurity.RDataAccessScheme_items dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}
		
		/// <summary>
		/// The concurrency flag and the optimistic default from the short overload play no part in
		/// this method's parameters.
		/// </summary>
		internal static void Update(DSSecurity.RDataAccessScheme_items dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdR_DataAccessScheme_items";
			SqlParameter p = null;
			bool needUpdate = false;
			Guid origVal = Guid.Empty;
			// Unboxing to Guid throws InvalidCastException if the original cell is DBNull, so both
			// original values must be set.
			origVal = (System.Guid) dr[dr.Table.Columns["rSchemes"], DataRowVersion.Original];
			p = DataObjectUtility.AddParameter(cmd, "@Old_rSchemes", SqlDbType.UniqueIdentifier, 0, origVal);
			Guid origItems = (System.Guid) dr[dr.Table.Columns["rItems"], DataRowVersion.Original];
			p = DataObjectUtility.AddParameter(cmd, "@Old_rItems", SqlDbType.UniqueIdentifier, 0, origItems);
			p = DataObjectUtility.AddParameter(cmd, "@New_rSchemes", SqlDbType.UniqueIdentifier, 0, dr.rSchemes);
			// Example: with an original pair of (A, B) and a current pair of (A, C), the rSchemes
			// check leaves needUpdate false, the rItems check sets it, and the procedure receives
			// old (A, B) and new (A, C).
			if (origVal != dr.rSchemes) needUpdate = true;
			p = DataObjectUtility.AddParameter(cmd, "@New_rItems", SqlDbType.UniqueIdentifier, 0, dr.rItems);
			if (origItems != dr.rItems) needUpdate = true;
			
			// The connection is opened even when the pair is unchanged, and it stays open
			// afterwards for the caller.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			if (needUpdate)
				cmd.ExecuteNonQuery();
		}
		
		internal static void Delete(DSSecurity.RDataAccessScheme_items dr, String C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}
		
		internal static void Delete(DSSecurity.RDataAccessScheme_items dr, String C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelR_DataAccessScheme_items";
			SqlParameter p = null;
			// Both keys come from the Original version, because a row marked deleted has no
			// Current values and the link is identified only by this pair.
			p = DataObjectUtility.AddParameter(cmd, "@rSchemes", SqlDbType.UniqueIdentifier, 0, dr["rSchemes", DataRowVersion.Original]);
			p = DataObjectUtility.AddParameter(cmd, "@rItems", SqlDbType.UniqueIdentifier, 0, dr["rItems", DataRowVersion.Original]);
			
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.ExecuteNonQuery();
		}
	}
}
