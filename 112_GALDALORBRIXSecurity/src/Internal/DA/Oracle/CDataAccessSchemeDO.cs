/*
 * Writes data access scheme rows from a typed DataSet to Oracle with three stored procedures for
 * insert, update and delete, using the caller's connection and transaction. Each method checks its
 * arguments, builds a stored-procedure command through DataObjectUtilityOracle, fills parameters
 * from the row, opens the connection only if needed, executes and disposes the command. Compared
 * with the filter code, three reference columns here (rOrgUnit, rGroup and rCategory) can be null,
 * and Insert handles them separately. In Update and Delete, the concurrency flag picks between the
 * row's original C_TSTAMP and the helper's MaximumTimeStamp, and the short overloads always pass
 * true.
 */
using System;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using Oracle.DataAccess.Client;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	/// Has only static methods and keeps no state between calls.
	/// </summary>
	internal class CDataAccessSchemeDO
	{
		/// <summary>
		/// rDomain and rFilter are read straight from the row, so they must hold values. rOrgUnit,
		/// rGroup and rCategory are checked with their Is...Null methods first, because a typed
		/// DataSet property throws when its column holds DBNull. When one of them is null, null is
		/// handed to the helper in place of a value.
		/// </summary>
		internal  static void Insert (DSSecurity.CDataAccessScheme dr, OracleConnection conn, OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr  , "data row");
      
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_DataAccessS";
      
			OracleParameter prm = null;
////////////////////////////////////////////////////////////////
// p_C_OID
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID",
				OracleDbType.Raw, 16, dr.C_OID);
			// InputOutput lets the procedure both read the key from the row and write a value back
			// into this parameter.
			prm.Direction = System.Data.ParameterDirection.InputOutput;
////////////////////////////////////////////////////////////////
// p_C_UID
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID",
				OracleDbType.NVarchar2, 100, dr.C_UID);
////////////////////////////////////////////////////////////////
// p_mUseFilters
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mUseFilters",
				OracleDbType.Decimal, 1, dr.mUseFilters);
////////////////////////////////////////////////////////////////
// p_mRequired
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mRequired",
				OracleDbType.Decimal, 1, dr.mRequired);
////////////////////////////////////////////////////////////////
// p_rDomain
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rDomain",
				OracleDbType.Raw, 16, dr.rDomain);
////////////////////////////////////////////////////////////////
// p_rFilter
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rFilter",
				OracleDbType.Raw, 16, dr.rFilter);
////////////////////////////////////////////////////////////////
// p_rOrgUnit
////////////////////////////////////////////////////////////////
			if (dr.IsrOrgUnitNull())
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rOrgUnit",
					OracleDbType.Raw, 16, null);
			else 
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rOrgUnit",
					OracleDbType.Raw, 16, dr.rOrgUnit);
////////////////////////////////////////////////////////////////
// p_rGroup
////////////////////////////////////////////////////////////////
			if (dr.IsrGroupNull())
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rGroup",
					OracleDbType.Raw, 16, null);
			else 
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rGroup",
					OracleDbType.Raw, 16, dr.rGroup);
////////////////////////////////////////////////////////////////
// p_rCategory
////////////////////////////////////////////////////////////////
			if (dr.IsrCategoryNull())
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rCategory",
					OracleDbType.Raw, 16, null);
			else 
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rCategory",
					OracleDbType.Raw, 16, dr.rCategory);
////////////////////////////////////////////////////////////////////
// Execute command.
////////////////////////////////////////////////////////////////////
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();
			// Named binding matches parameters to procedure arguments by name, so the order in
			// which they were added above does not matter.
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Updates the CDataAccessScheme object in the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to update.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		/// </parameters>
        internal  static void Update(DSSecurity.CDataAccessScheme dr, OracleConnection conn, OracleTransaction tx)
		{
            // The short overload always uses the timestamp comparison.
            Update(dr, conn, tx, true);
        }

        /// <summary>
		/// Updates the CDataAccessScheme object in the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to update.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		///   <param name="useOptimisticConcurrencyControl">A boolean value that indicates if the method should
		///   compare the timestamps (true) or not (false) when performing the update.</param>
		/// </parameters>
        internal static void Update(DSSecurity.CDataAccessScheme dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr  , "data row");

			// If useOptimisticConcurrencyControl is true, the timestamp parameter added below
			// carries the Original C_TSTAMP the row was loaded with. If it is false, the helper's
			// MaximumTimeStamp is sent.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_DataAccessS";

			OracleParameter prm = null;
			// Becomes true as soon as any column helper below returns a parameter, and stays false
			// otherwise.
			bool needToSetPropertyBinding = false;
////////////////////////////////////////////////////////////////
// p_C_OID
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID",
				OracleDbType.Raw, 16, dr.C_OID);
////////////////////////////////////////////////////////////////
// p_C_UID
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID",
				OracleDbType.NVarchar2, 100, dr.C_UID);
////////////////////////////////////////////////////////////////
// p_C_TSTAMP
////////////////////////////////////////////////////////////////
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
			else
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
////////////////////////////////////////////////////////////////
// p_mUseFilters
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mUseFilters", "p_UPD_mUseFilters",
				OracleDbType.Decimal, 1, dr, dr.Table.Columns["mUseFilters"]);
				// A non-null result from AddUpdateParameter is the only signal used here. The
				// helper gets the value name, its p_UPD_ partner, the row and the column.
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mRequired
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mRequired", "p_UPD_mRequired",
				OracleDbType.Decimal, 1, dr, dr.Table.Columns["mRequired"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_rDomain
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rDomain", "p_UPD_rDomain",
				OracleDbType.Raw, 16, dr, dr.Table.Columns["rDomain"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_rOrgUnit
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rOrgUnit", "p_UPD_rOrgUnit",
				OracleDbType.Raw, 16, dr, dr.Table.Columns["rOrgUnit"]);
				// Here rOrgUnit is added before rFilter, unlike in Insert. That is harmless under
				// named binding, but it matters if binding stays positional.
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_rFilter
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rFilter", "p_UPD_rFilter",
				OracleDbType.Raw, 16, dr, dr.Table.Columns["rFilter"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_rGroup
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rGroup", "p_UPD_rGroup",
				OracleDbType.Raw, 16, dr, dr.Table.Columns["rGroup"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_rCategory
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rCategory", "p_UPD_rCategory",
				OracleDbType.Raw, 16, dr, dr.Table.Columns["rCategory"]);
				// This is the last of the seven column calls. The flag is now true if any of them
				// returned a parameter.
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////////
// Execute command.
////////////////////////////////////////////////////////////////////
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();

            // When the flag is false, ODP.NET's default positional binding applies, so the
            // parameters' order must match the procedure's arguments.
            if (needToSetPropertyBinding)
				cmd.BindByName = true;

			// No row count or return value is checked after execution.
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Deletes a CDataAccessScheme object from the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to delete.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		/// </parameters>
        internal static void Delete(DSSecurity.CDataAccessScheme dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            // The short overload always checks the original timestamp.
            Delete(dr, C_UID, conn, tx, true);
        }

		/// <summary>
		/// Deletes a CDataAccessScheme object from the database using the row's original timestamp
		/// to check for optimistic concurrency control.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to delete.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		///   <param name="useOptimisticConcurrencyControl">A boolean value that indicates if the method should
		///   compare the timestamps (true) or not (false) when performing the delete.</param>
		/// </parameters>
        internal static void Delete(DSSecurity.CDataAccessScheme dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr  , "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_DataAccessS";

			OracleParameter prm = null;

			// The key is read from the Original version, because a row marked Deleted has no
			// Current values to read.
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID",
                OracleDbType.Raw, 16, dr["C_OID", System.Data.DataRowVersion.Original]);
			// C_UID comes from the argument, not from the row.
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID",
				OracleDbType.NVarchar2, 100, C_UID);
			// When checking, this sends the Original C_TSTAMP. Otherwise it sends the helper's
			// MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
			else
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			// The connection is opened only after all parameters are built, so an error while
			// reading the row does not open it.
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}


	}
}
