/*
 * Writes CDataDomain rows from the typed DSSecurity data set to Oracle, with one stored procedure
 * each for insert, update and delete. Each method checks its arguments and builds a
 * stored-procedure command on the caller's connection and transaction through
 * DataObjectUtilityOracle. It then opens the connection only if it is not already open, executes
 * the command and disposes it. The connection is never closed here, so its lifetime and the commit
 * or rollback of the transaction stay with the caller. The shorter Update and Delete overloads
 * turn on optimistic concurrency control.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{

	/// <summary>
	/// Business object for table CDataDomain.
	/// </summary>
	internal class CDataDomainDO
	{

		/// <summary>
		/// Sends every column of the row to the insert procedure, not only changed ones. All
		/// parameters are bound by name, so the order they are added in does not matter to the
		/// call.
		/// </summary>
		internal static void Insert(DSSecurity.CDataDomain dr, OracleConnection conn, OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_DataDomain";
			OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
			// p_C_OID is made InputOutput so the procedure may write a value back into it. This
			// method does not read that value after execution.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2, 20, dr.mAlias);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 255, dr.mName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, dr.mDescription);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mConceptName", OracleDbType.NVarchar2, 255, dr.mConceptName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mConceptLocation", OracleDbType.NVarchar2, 1024, dr.mConceptLocation);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mActive", OracleDbType.Decimal, 1, dr.mActive);
			// The connection is opened only when needed and is left open afterwards, so a
			// connection the caller already opened, or holds a transaction on, keeps its state.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// The shorter overload always applies optimistic concurrency control.
		/// </summary>
		internal static void Update(DSSecurity.CDataDomain dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		/// <summary>
		/// Only C_OID, C_UID and the timestamp are always sent. Each other column goes through
		/// AddUpdateParameter with a value parameter and a p_UPD_ companion, and any non-null
		/// return records that an update parameter was added.
		/// </summary>
		internal static void Update(DSSecurity.CDataDomain dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_DataDomain";
			OracleParameter param = null;
			bool atLeastOneParameter = false;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
			// With concurrency control on, the timestamp is taken from the Original version of
			// C_TSTAMP, the value as loaded rather than as edited. With it off,
			// DataObjectUtilityOracle.MaximumTimeStamp is sent instead.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mAlias"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mName"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mDescription"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mConceptName", "p_UPD_mConceptName", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mConceptName"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mConceptLocation", "p_UPD_mConceptLocation", OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mConceptLocation"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mActive", "p_UPD_mActive", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mActive"]) != null)
				atLeastOneParameter = true;

			if (conn.State != ConnectionState.Open)
				conn.Open();
			// BindByName is set only when at least one update parameter was added. Otherwise
			// ODP.NET binds by position, in the order added: C_OID, C_UID, then the timestamp.
			if (atLeastOneParameter == true)
				cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// The shorter overload always applies optimistic concurrency control.
		/// </summary>
		internal static void Delete(DSSecurity.CDataDomain dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		/// <summary>
		/// C_UID comes from the argument rather than the row, while the key and the timestamp come
		/// from the row's Original version.
		/// </summary>
		internal static void Delete(DSSecurity.CDataDomain dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_DataDomain";
			OracleParameter param = null;
			// The Original version is read because, in ADO.NET, reading the Current version of a
			// row already marked Deleted throws DeletedRowInaccessibleException.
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
