/*
 * Persists CDomain rows of the typed DSSecurity data set to Oracle through insert, update and
 * delete stored procedures. Each method checks its connection and row, builds a stored-procedure
 * command on the caller's connection and transaction through DataObjectUtilityOracle, and opens
 * the connection only if it is closed. It then executes the command and disposes it. Update and
 * Delete accept a concurrency flag, and their shorter overloads pass true. The connection stays
 * open after each call, and commit or rollback is left to the caller.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{

	/// <summary>
	/// Business object for table CDomain.
	/// </summary>
	internal class CDomainDO
	{

		/// <summary>
		/// Every column is sent, including mWindowsName (up to 20 characters) and mSystem (a
		/// Decimal of size 1).
		/// </summary>
		internal static void Insert(DSSecurity.CDomain dr, OracleConnection conn, OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_Domain";
			OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
			// p_C_OID is InputOutput so the procedure may return a value through it. This method
			// does not read it afterwards.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 255, dr.mName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, dr.mAlias);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, dr.mDescription);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mWindowsName", OracleDbType.NVarchar2, 20, dr.mWindowsName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mSystem", OracleDbType.Decimal, 1, dr.mSystem);
			// Opening only a closed connection keeps an open connection and its transaction usable
			// by the caller.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// The shorter overload always applies optimistic concurrency control.
		/// </summary>
		internal static void Update(DSSecurity.CDomain dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		/// <summary>
		/// The key, C_UID and the timestamp are always bound. mName, mAlias, mDescription,
		/// mWindowsName and mSystem each go through AddUpdateParameter, and a non-null return sets
		/// atLeastOneParameter.
		/// </summary>
		internal static void Update(DSSecurity.CDomain dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_Domain";
			OracleParameter param = null;
			bool atLeastOneParameter = false;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
			// The timestamp is the Original version of C_TSTAMP when concurrency control is on, or
			// DataObjectUtilityOracle.MaximumTimeStamp when it is off.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mName"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mAlias"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mDescription"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mWindowsName", "p_UPD_mWindowsName", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mWindowsName"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSystem", "p_UPD_mSystem", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mSystem"]) != null)
				atLeastOneParameter = true;

			if (conn.State != ConnectionState.Open)
				conn.Open();
			// BindByName is set only if an update parameter was added. Otherwise the three fixed
			// parameters bind by position in the order added.
			if (atLeastOneParameter == true)
				cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// The shorter overload always applies optimistic concurrency control.
		/// </summary>
		internal static void Delete(DSSecurity.CDomain dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSSecurity.CDomain dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_Domain";
			OracleParameter param = null;
			// Reads the Original C_OID because a row marked Deleted throws when its Current
			// version is read. C_UID comes from the argument.
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
	}
}
