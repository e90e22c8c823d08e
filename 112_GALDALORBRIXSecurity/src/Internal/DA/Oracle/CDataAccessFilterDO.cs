/*
 * Writes data access filter rows from a typed DataSet to Oracle through three stored procedures,
 * one each for insert, update and delete, all run on the connection and transaction the caller
 * passes in. Each method checks its arguments, gets a stored-procedure command from
 * DataObjectUtilityOracle, adds parameters taken from the row, opens the connection only if it is
 * not already open, runs the command and disposes it. Nothing is returned, and the connection is
 * left open for the caller. Update and Delete each have a shorter overload that turns the
 * optimistic concurrency flag on. When that flag is on, the row's original C_TSTAMP is sent with
 * the command.
 */
using System;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using Oracle.DataAccess.Client;


namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	/// Has only static methods and no fields, so calls share nothing except the connection and
	/// transaction they are given.
	/// </summary>
	internal class CDataAccessFilterDO
	{
		/// <summary>
		/// Sends every column of the new row, read from its current values, as a parameter of the
		/// insert procedure. The key parameter is the only one whose direction is changed from the
		/// default.
		/// </summary>
		internal  static void Insert (DSSecurity.CDataAccessFilter dr, OracleConnection conn, OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr  , "data row");
      
			// The helper gets both conn and tx, and parameters are added only after the command
			// exists. The connection may still be closed at this point, which is fine because it
			// is only opened just before execution.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_DataAccessF";
      
			OracleParameter prm = null;
////////////////////////////////////////////////////////////////
// p_C_OID
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID",
				OracleDbType.Raw, 16, dr.C_OID);
			// InputOutput lets the procedure read the key taken from the row and also write a
			// value back into this same parameter.
			prm.Direction = System.Data.ParameterDirection.InputOutput;
////////////////////////////////////////////////////////////////
// p_C_UID
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID",
				OracleDbType.NVarchar2, 100, dr.C_UID);
////////////////////////////////////////////////////////////////
// p_mAlias
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias",
				OracleDbType.NVarchar2, 20, dr.mAlias);
////////////////////////////////////////////////////////////////
// p_mName
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mName",
				OracleDbType.NVarchar2, 255, dr.mName);
////////////////////////////////////////////////////////////////
// p_mFilterType
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mFilterType",
				OracleDbType.Int32, 0, dr.mFilterType);
////////////////////////////////////////////////////////////////
// p_mDescription
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription",
				OracleDbType.NVarchar2, 1024, dr.mDescription);
////////////////////////////////////////////////////////////////
// p_mSqlFunctionName
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mSqlFunctionName",
				OracleDbType.NVarchar2, 255, dr.mSqlFunctionName);
////////////////////////////////////////////////////////////////
// p_mFunctionName
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mFunctionName",
				OracleDbType.NVarchar2, 255, dr.mFunctionName);
////////////////////////////////////////////////////////////////
// p_mSqlFunctionBody
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mSqlFunctionBody",
				OracleDbType.Clob, 0, dr.mSqlFunctionBody);
////////////////////////////////////////////////////////////////
// p_mFunctionBody
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mFunctionBody",
				OracleDbType.Clob, 0, dr.mFunctionBody);
////////////////////////////////////////////////////////////////
// p_mActive
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mActive",
				OracleDbType.Decimal, 1, dr.mActive);
////////////////////////////////////////////////////////////////
// p_rDomain
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rDomain",
				OracleDbType.Raw, 16, dr.rDomain);
////////////////////////////////////////////////////////////////////
// Execute command.
////////////////////////////////////////////////////////////////////
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();
			// Binding by name matches each parameter to the procedure argument with the same name.
			// Because of this, the order in which parameters are added above does not have to
			// follow the procedure's argument list.
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Updates the CDataAccessFilter object in the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to update.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		/// </parameters>
        internal  static void Update(DSSecurity.CDataAccessFilter dr, OracleConnection conn, OracleTransaction tx)
		{
            // The short overload always asks for the timestamp comparison.
            Update(dr, conn, tx, true);
        }

        /// <summary>
		/// Updates the CDataAccessFilter object in the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to update.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		///   <param name="useOptimisticConcurrencyControl">A boolean value that indicates if the method should
		///   compare the timestamps (true) or not (false) when performing the update.</param>
		/// </parameters>
        internal static void Update(DSSecurity.CDataAccessFilter dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr  , "data row");

			// If useOptimisticConcurrencyControl is true, the timestamp parameter added below
			// carries the Original version of C_TSTAMP, the value the row was loaded with, not any
			// edited value. If it is false, the helper's MaximumTimeStamp is sent instead of any
			// value from the row.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_DataAccessF";

			OracleParameter prm = null;
			// Stays false unless at least one column helper below returns a parameter. It decides
			// whether named binding is switched on before the command runs.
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
// p_mAlias
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias",
				OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mAlias"]);
				// Each AddUpdateParameter call gets a value name, a matching p_UPD_ name, the row
				// and the column. Only whether the result is null is used here, and a single
				// non-null result from any column is enough to set the flag.
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mName
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName",
				OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mName"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mFilterType
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mFilterType", "p_UPD_mFilterType",
				OracleDbType.Int32, 0, dr, dr.Table.Columns["mFilterType"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mDescription
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription",
				OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mDescription"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mSqlFunctionName
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSqlFunctionName", "p_UPD_mSqlFunctionName",
				OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mSqlFunctionName"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mFunctionName
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mFunctionName", "p_UPD_mFunctionName",
				OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mFunctionName"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mSqlFunctionBody
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSqlFunctionBody", "p_UPD_mSqlFunctionBody",
				OracleDbType.Clob, 0, dr, dr.Table.Columns["mSqlFunctionBody"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mFunctionBody
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mFunctionBody", "p_UPD_mFunctionBody",
				OracleDbType.Clob, 0, dr, dr.Table.Columns["mFunctionBody"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_mActive
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mActive", "p_UPD_mActive",
				OracleDbType.Decimal, 1, dr, dr.Table.Columns["mActive"]);
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////
// p_rDomain
////////////////////////////////////////////////////////////////
			prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rDomain", "p_UPD_rDomain",
				OracleDbType.Raw, 16, dr, dr.Table.Columns["rDomain"]);
				// This is the last of the ten column calls. By now the flag is true if any one of
				// them returned a parameter.
				if (prm != null)
					needToSetPropertyBinding = true;
////////////////////////////////////////////////////////////////////
// Execute command.
////////////////////////////////////////////////////////////////////
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();

            // If the flag is still false, the command keeps ODP.NET's default positional binding.
            // In that case parameters are matched in the order they were added, so that order must
            // agree with the procedure's arguments.
            if (needToSetPropertyBinding)
				cmd.BindByName = true;

			// Runs in whatever transaction was attached when the command was created. The row
			// count the call returns is not checked here.
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Deletes a CDataAccessFilter object from the database.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to delete.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		/// </parameters>
        internal static void Delete(DSSecurity.CDataAccessFilter dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            // The short overload always checks the original timestamp.
            Delete(dr, C_UID, conn, tx, true);
        }

		/// <summary>
		/// Deletes a CDataAccessFilter object from the database using the row's original timestamp
		/// to check for optimistic concurrency control.
		/// </summary>
		/// <parameters>
		///   <param name="dr">The data row to delete.</param>
		///   <param name="conn">The connection to execute against.</param>
		///   <param name="tx">The transaction to use.</param>
		///   <param name="useOptimisticConcurrencyControl">A boolean value that indicates if the method should
		///   compare the timestamps (true) or not (false) when performing the delete.</param>
		/// </parameters>
        internal static void Delete(DSSecurity.CDataAccessFilter dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr  , "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_DataAccessF";

			OracleParameter prm = null;
			// A row already marked Deleted has no Current version to read, so the key comes from
			// the Original version, which still holds the loaded value.
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID",
                OracleDbType.Raw, 16, dr["C_OID", System.Data.DataRowVersion.Original]);
			// C_UID is taken from the argument rather than the row, so the caller chooses the
			// value the procedure receives.
			prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID",
				OracleDbType.NVarchar2, 100, C_UID);
			// The timestamp choice is the same as in Update: the Original C_TSTAMP when checking,
			// and the helper's MaximumTimeStamp when not.
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
			else
				prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			// The connection is opened only after every parameter has been built, so an exception
			// while reading the row leaves a closed connection unopened.
			if (conn.State != System.Data.ConnectionState.Open )
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}


	}
}
