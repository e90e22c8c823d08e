/*
 * Persists CDataItem rows of the typed DSSecurity data set to Oracle through three stored
 * procedures, one each for insert, update and delete. Every method follows the same path: check
 * the arguments, then build a command on the caller's connection and transaction through
 * DataObjectUtilityOracle. It then opens the connection only if needed, executes the command and
 * disposes it. rDomain travels as a 16-byte Raw value, the same form as the row's own C_OID, next
 * to the concept id and name. The connection is left open and the transaction is never committed
 * here.
 */
using System.Data;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	/// <summary>
	/// Business object for table CDataItem.
	/// </summary>
	internal class CDataItemDO
	{

		/// <summary>
		/// All columns are sent, and no timestamp parameter takes part in the insert.
		/// </summary>
		internal static void Insert(DSSecurity.CDataItem dr, OracleConnection conn, OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_DataItem";
			OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
			// InputOutput lets the procedure write into p_C_OID. The returned value is not read
			// back into the row here.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mConceptId", OracleDbType.NVarchar2, 255, dr.mConceptId);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mConceptName", OracleDbType.NVarchar2, 255, dr.mConceptName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rDomain", OracleDbType.Raw, 16, dr.rDomain);
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		internal static void Update(DSSecurity.CDataItem dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		/// <summary>
		/// C_OID, C_UID and the timestamp are always bound. mConceptId, mConceptName and rDomain go
		/// through AddUpdateParameter, and any non-null return sets atLeastOneParameter.
		/// </summary>
		internal static void Update(DSSecurity.CDataItem dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_DataItem";
			OracleParameter param = null;
			bool atLeastOneParameter = false;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
			// Concurrency on sends the Original C_TSTAMP, as loaded before local edits.
			// Concurrency off sends DataObjectUtilityOracle.MaximumTimeStamp in its place.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mConceptId", "p_UPD_mConceptId", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mConceptId"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mConceptName", "p_UPD_mConceptName", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mConceptName"]) != null)
				atLeastOneParameter = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rDomain", "p_UPD_rDomain", OracleDbType.Raw, 16, dr, dr.Table.Columns["rDomain"]) != null)
				atLeastOneParameter = true;

			if (conn.State != ConnectionState.Open)
				conn.Open();
			// Without BindByName, ODP.NET binds the parameters by the order they were added.
			if (atLeastOneParameter == true)
				cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// The shorter overload always applies optimistic concurrency control.
		/// </summary>
		internal static void Delete(DSSecurity.CDataItem dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSSecurity.CDataItem dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_DataItem";
			OracleParameter param = null;
			// Reads the key from the Original version, since ADO.NET throws on reading the Current
			// version of a row marked Deleted.
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
			// The user id comes from the C_UID argument, not from the row.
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
