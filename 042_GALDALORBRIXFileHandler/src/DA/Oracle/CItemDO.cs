/*
 * Writes item rows (DSFileHandler.CItem) to Oracle through the FH_PCB_Item package, covering
 * insert, update and delete. Each method builds a stored-procedure command in the caller's
 * transaction, binds values from the row, opens the connection if needed and executes. Insert
 * declares p_C_OID as input/output. Update and Delete find the record by C_OID and C_UID and, by
 * default, the original C_TSTAMP. Update runs only when AddUpdateParameter returns a parameter for
 * mName, mId or rType_Name. The connection and transaction remain the caller's to close and
 * commit.
 */
using System.Data;
using GALDALOR.BRIX.Basis;
using System.Data.OracleClient;

namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	internal class CItemDO
	{
		#region Insert
		internal static void Insert(DSFileHandler.CItem dr, OracleConnection conn, OracleTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			// The command is enlisted in tx, so the insert shares the caller's transaction.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Item.InsC_Item";
			
			OracleParameter parm = null;

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
			// p_C_OID is input/output, so the procedure can return a value in it. This method only
			// executes, and reads nothing back into dr.
			parm.Direction = System.Data.ParameterDirection.InputOutput;
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 255, dr.mName);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mId", OracleType.VarChar, 80, dr.mId);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_rType_Name", OracleType.VarChar, 80, dr.rType_Name);

			// The connection is opened on demand and is not closed afterwards.
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region Update
		internal static void Update(DSFileHandler.CItem dr, OracleConnection conn, OracleTransaction tx)
		{
			// This overload always enables optimistic concurrency.
			CItemDO.Update(dr, conn, tx, true);
		}

		internal static void Update(DSFileHandler.CItem dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Item.UpdC_Item";

			OracleParameter parm = null;
			bool hasUpdateParams = false;

			//..Old Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);

			// When concurrency control is off, DataObjectUtilityOracle.MaximumTimeStamp replaces
			// the original C_TSTAMP.
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			//..Update Parameters...
			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleType.VarChar, 255, dr, dr.Table.Columns["mName"]);
			// Three columns can change: mName, mId and rType_Name. The procedure runs if at least
			// one call returns a parameter. For example, a parameter for mId alone is enough.
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mId", "p_UPD_mId", OracleType.VarChar, 80, dr, dr.Table.Columns["mId"]);
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rType_Name", "p_UPD_rType_Name", OracleType.VarChar, 80, dr, dr.Table.Columns["rType_Name"]);
			if (parm != null) hasUpdateParams = true;
			
			
			if (conn.State != ConnectionState.Open) conn.Open();
			// When none of the three produced a parameter, no statement runs.
			if (hasUpdateParams) cmd.ExecuteNonQuery();
		}
		#endregion
		#region Delete
		internal static void Delete(DSFileHandler.CItem dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			// This overload defaults to concurrency checking.
			CItemDO.Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSFileHandler.CItem dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Item.DelC_Item";

			OracleParameter parm = null;

			//..Delete Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, C_UID);
			
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion

	}
}
