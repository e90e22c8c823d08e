/*
 * Persists rows of the RDataDomain_categories link table to Oracle. Each row is carried only by
 * its two 16-byte Raw keys, rDomains and rCategories, and is written through insert, update and
 * delete stored procedures. No C_OID, C_UID or timestamp parameter is sent by any of them.
 * Connection and command handling follow the same steps as the other DO classes: open the
 * connection only if closed, execute, then dispose the command, leaving the connection open for
 * the caller.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{

	/// <summary>
	/// Business object for table RDataDomain_categories.
	/// </summary>
	internal class RDataDomain_categoriesDO
	{

		/// <summary>
		/// Only the two keys are sent, and neither parameter is an output.
		/// </summary>
		internal static void Insert(DSSecurity.RDataDomain_categories dr, OracleConnection conn, OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsR_DataDomain_";
			OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rDomains", OracleDbType.Raw, 16, dr.rDomains);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rCategories", OracleDbType.Raw, 16, dr.rCategories);

			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		internal static void Update(DSSecurity.RDataDomain_categories dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		/// <summary>
		/// The procedure receives the row's Original key pair as p_Old_ parameters and its current
		/// pair as p_New_ parameters.
		/// </summary>
		internal static void Update(DSSecurity.RDataDomain_categories dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdR_DataDomain_";
			OracleParameter param = null;
			bool atLeastOneParameter = false;

			Guid oldValue = Guid.Empty;

			// Casting the Original values to Guid needs both to hold a value. A DBNull there
			// throws InvalidCastException before any command runs.
			oldValue = (Guid) dr[dr.Table.Columns["rDomains"], DataRowVersion.Original];
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rDomains", OracleDbType.Raw, 16, oldValue);
			oldValue = (Guid) dr[dr.Table.Columns["rCategories"], DataRowVersion.Original];
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rCategories", OracleDbType.Raw, 16, oldValue);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rDomains", OracleDbType.Raw, 16, dr.rDomains);
			if (oldValue != dr.rDomains)
				atLeastOneParameter = true;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rCategories", OracleDbType.Raw, 16, dr.rCategories);
			if (oldValue != dr.rCategories)
				atLeastOneParameter = true;


			if (conn.State != ConnectionState.Open)
				conn.Open();
			// BindByName is set only when atLeastOneParameter is true. Otherwise ODP.NET binds the
			// four parameters by the order they were added.
			if (atLeastOneParameter == true)
				cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// The shorter overload passes true for the concurrency flag.
		/// </summary>
		internal static void Delete(DSSecurity.RDataDomain_categories dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSSecurity.RDataDomain_categories dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelR_DataDomain_";
			OracleParameter param = null;
			// Both keys are read from the Original version, since ADO.NET throws on reading the
			// Current version of a row marked Deleted.
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rDomains", OracleDbType.Raw, 16, dr["rDomains", DataRowVersion.Original]);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rCategories", OracleDbType.Raw, 16, dr["rCategories", DataRowVersion.Original]);

			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
	}
}
