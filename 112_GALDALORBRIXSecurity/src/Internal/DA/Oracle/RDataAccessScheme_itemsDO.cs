using System;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using Oracle.DataAccess.Client;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	/// Data object for the scheme-to-item relation. The row's key is the pair rSchemes and rItems,
	/// and there is no timestamp or object id.
	/// </summary>
	internal class RDataAccessScheme_itemsDO
	{
		/// <summary>
		/// Inserts one link. Both references are passed as raw 16-byte values.
		/// </summary>
		internal  static void Insert (DSSecurity.RDataAccessScheme_items dr, OracleConnection conn, OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr  , "data row");
      
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsR_DataAccessS";
      
			OracleParameter prm = null;
////////////////////////////////////////////////////////////////
// p_rSchemes
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rSchemes",
				OracleDbType.Raw, 16, dr.rSchemes);
////////////////////////////////////////////////////////////////
// p_rItems
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rItems",
				OracleDbType.Raw, 16, dr.rItems);
////////////////////////////////////////////////////////////////////
// Execute command.
////////////////////////////////////////////////////////////////////
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Updates the RDataAccessScheme_items object in the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to update.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		/// </parameters>
        internal  static void Update(DSSecurity.RDataAccessScheme_items dr, OracleConnection conn, OracleTransaction tx)
		{
            // Passes true for consistency with the other data objects, though the flag has no
            // effect in this class.
            Update(dr, conn, tx, true);
        }

        /// <summary>
		/// Updates the RDataAccessScheme_items object in the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to update.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		///   <param name="useOptimisticConcurrencyControl">Not used; this relation has no timestamp.</param>
		/// </parameters>
        internal static void Update(DSSecurity.RDataAccessScheme_items dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Updates a link by sending the original key pair, which identifies the stored row,
			// together with the current pair as the new values.
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr  , "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdR_DataAccessS";

			OracleParameter prm = null;
			bool needToSetPropertyBinding = false;
			System.Guid guidValue = System.Guid.Empty;

			// The casts to Guid throw if either original value is DBNull. That happens when the
			// row has no original version, for example an unaccepted insert.
			guidValue = (System.Guid)dr[dr.Table.Columns["rSchemes"], System.Data.DataRowVersion.Original];
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rSchemes",
				OracleDbType.Raw, 16, (object)guidValue);
			// guidValue is reused, so from this point on it holds the original rItems value.
			guidValue = (System.Guid)dr[dr.Table.Columns["rItems"], System.Data.DataRowVersion.Original];
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rItems",
				OracleDbType.Raw, 16, (object)guidValue);
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rSchemes",
				OracleDbType.Raw, 16, dr.rSchemes);
			// The comparison is against guidValue, which at this point holds the original rItems
			// rather than the original rSchemes.
			if (guidValue != dr.rSchemes)
				needToSetPropertyBinding = true;
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rItems",
				OracleDbType.Raw, 16, dr.rItems);
			if (guidValue != dr.rItems)
				needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////////
// Execute command.
////////////////////////////////////////////////////////////////////
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();

            // Name binding is switched on only when one of the comparisons found a difference.
            // Otherwise the parameters bind by position.
            if (needToSetPropertyBinding)
				cmd.BindByName = true;

			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Deletes a RDataAccessScheme_items object from the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to delete.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		/// </parameters>
        internal static void Delete(DSSecurity.RDataAccessScheme_items dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            // Passes true for consistency, though the flag has no effect in this class.
            Delete(dr, C_UID, conn, tx, true);
        }

		/// <summary>
		/// Deletes a RDataAccessScheme_items object from the database, identified by the
		/// row's original key values.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to delete.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		///   <param name="useOptimisticConcurrencyControl">Not used; this relation has no timestamp.</param>
		/// </parameters>
        internal static void Delete(DSSecurity.RDataAccessScheme_items dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Deletes a link by its original key pair, so a pair edited in memory still removes
			// the stored row. The C_UID argument and the concurrency flag are not sent to the
			// procedure.
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr  , "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelR_DataAccessS";

			OracleParameter prm = null;
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rSchemes",
                OracleDbType.Raw, 16, dr["rSchemes", System.Data.DataRowVersion.Original]);
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rItems",
                OracleDbType.Raw, 16, dr["rItems", System.Data.DataRowVersion.Original]);
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}


	}
}
