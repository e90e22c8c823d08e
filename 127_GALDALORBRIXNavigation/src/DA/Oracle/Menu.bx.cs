/*
 * Writes one menu row from the typed navigation dataset to Oracle through the insert, update and
 * delete procedures of the Nav_PCB_Menu package, using DataObjectUtilityOracle. Each method checks
 * its arguments, builds a stored-procedure command on the caller's connection and transaction,
 * adds p_-prefixed parameters, opens the connection only if needed and executes. Key and reference
 * values such as C_OID and rGroup travel as Varchar2 of length 36, and the timestamp as an 8-byte
 * Raw. Update and Delete have short overloads that turn optimistic concurrency on, and nothing
 * here closes the connection.
 */
using System.Data;
using global::Oracle.DataAccess.Client;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.Oracle
{
	/// <summary>
	/// Has only static methods and no fields, so each call depends only on its arguments.
	/// </summary>
	internal class CMenuDO
	{
		internal static void Insert(DSNavigation.CMenu dr, OracleConnection conn, OracleTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			// The procedure name is qualified with its package name.
			cmd.CommandText = "Nav_PCB_Menu.InsC_Menu";
			OracleParameter p = null;
			// p_C_OID is InputOutput, so the procedure may write into it, but the value is never
			// read back here.
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			p.Direction = ParameterDirection.InputOutput;
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 41, dr.mAlias);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 255, dr.mDescription);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_mHelpUrl", OracleDbType.Varchar2, 255, dr.mHelpUrl);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 20, dr.mName);
			// Zero is the size for fixed-width Int32 parameters, while text parameters carry their
			// declared lengths.
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_mState", OracleDbType.Int32, 0, dr.mState);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_mServiceAlias", OracleDbType.Varchar2, 255, dr.mServiceAlias);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_mVersion", OracleDbType.Varchar2, 63, dr.mVersion);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_rGroup", OracleDbType.Varchar2, 36, dr.rGroup);
			// Opened only when closed, so a connection the caller already opened for its
			// transaction is reused as is.
			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Same as the full overload with optimistic concurrency turned on.
		/// </summary>
		internal static void Update(DSNavigation.CMenu dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		/// <summary>
		/// Binds the key, the UID and a timestamp, then a value/flag pair per data column. It
		/// executes only if at least one pair was added.
		/// </summary>
		internal static void Update(DSNavigation.CMenu dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_Menu.UpdC_Menu";
			OracleParameter p = null;
			bool atLeastOneColumnUpdated = false;
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			if (useOptimisticConcurrencyControl == true)
			{
				// With concurrency on, the timestamp is the Original version of C_TSTAMP as an
				// 8-byte Raw. With it off, DataObjectUtilityOracle.MaximumTimeStamp is sent
				// instead.
				p = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			}
			else
			{
				p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			}
			// Each call adds a value parameter and a p_UPD_ parameter for one column, and a
			// non-null return sets the flag.
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias", OracleDbType.Varchar2, 41, dr, dr.Table.Columns["mAlias"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mDescription"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mHelpUrl", "p_UPD_mHelpUrl", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mHelpUrl"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mName"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mState", "p_UPD_mState", OracleDbType.Int32, 0, dr, dr.Table.Columns["mState"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mServiceAlias", "p_UPD_mServiceAlias", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mServiceAlias"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mVersion", "p_UPD_mVersion", OracleDbType.Varchar2, 63, dr, dr.Table.Columns["mVersion"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rGroup", "p_UPD_rGroup", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rGroup"]) != null) atLeastOneColumnUpdated = true;
			// The connection is opened even when no column pair was added and nothing will run.
			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}
			// If every AddUpdateParameter call returned null, UpdC_Menu is never called.
			if (atLeastOneColumnUpdated == true)
			{
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Same as the full overload with optimistic concurrency turned on.
		/// </summary>
		internal static void Delete(DSNavigation.CMenu dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		/// <summary>
		/// The UID comes from the C_UID argument, not from the row.
		/// </summary>
		internal static void Delete(DSNavigation.CMenu dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_Menu.DelC_Menu";
			OracleParameter p = null;
			// The key is read from the Original version because a row marked Deleted has no
			// Current version to read.
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
			p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);
			if (useOptimisticConcurrencyControl == true)
			{
				// Same timestamp choice as in Update, again taken from the Original version so it
				// works on a deleted row.
				p = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			}
			else
			{
				p = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			}
			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}
			cmd.ExecuteNonQuery();
		}
	}
}
