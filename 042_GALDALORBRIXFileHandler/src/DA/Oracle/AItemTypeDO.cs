/*
 * Saves item-type rows to Oracle through the FH_PCB_ItemType package, using the same
 * DSFileHandler.ATypeCategory row type as the file-type code. Each operation builds a
 * stored-procedure command enlisted in the caller's transaction, binds values from the row, opens
 * the connection if needed and executes. Update and Delete find the record by C_UID plus the
 * original mName. When concurrency control is on, they also send the original C_TSTAMP. The
 * two-argument-shorter overloads always turn it on. The connection stays open and uncommitted for
 * the caller to manage.
 */
using System.Data;
using GALDALOR.BRIX.Basis;
using System.Data.OracleClient;

namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	internal class AItemTypeDO
	{
		#region Insert
		internal static void Insert(DSFileHandler.ATypeCategory dr, OracleConnection conn, OracleTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			// Passing tx makes this insert part of the caller's transaction.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_ItemType.InsA_ItemType";
			
			OracleParameter parm = null;

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr.mName);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleType.VarChar, 1000, dr.mDescription);

			// The connection is opened only if it is not already open, and it is never closed
			// here.
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region Update
		internal static void Update(DSFileHandler.ATypeCategory dr, OracleConnection conn, OracleTransaction tx)
		{
			// This overload defaults to optimistic concurrency control.
			AItemTypeDO.Update(dr, conn, tx, true);
		}

		internal static void Update(DSFileHandler.ATypeCategory dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_ItemType.UpdA_ItemType";

			OracleParameter parm = null;
			bool hasUpdateParams = false;

			//..Old Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
			// The original mName, not the edited value, identifies the record to update.
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr["mName", DataRowVersion.Original]);

			// Disabling concurrency control replaces the row's original C_TSTAMP with
			// DataObjectUtilityOracle.MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			//..Update Parameters...
			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleType.VarChar, 1000, dr, dr.Table.Columns["mDescription"]);
			// A non-null result from AddUpdateParameter is the only signal that something needs
			// writing. mDescription is the single updatable column.
			if (parm != null) hasUpdateParams = true;
			
			
			if (conn.State != ConnectionState.Open) conn.Open();
			// The procedure is skipped entirely when no update parameter was produced.
			if (hasUpdateParams) cmd.ExecuteNonQuery();
		}
		#endregion
		#region Delete
		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			AItemTypeDO.Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_ItemType.DelA_ItemType";

			OracleParameter parm = null;

			//..Delete Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, C_UID);
			// The Original version must be used here: a row in the Deleted state throws if its
			// current values are read.
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr["mName", DataRowVersion.Original]);
			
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
