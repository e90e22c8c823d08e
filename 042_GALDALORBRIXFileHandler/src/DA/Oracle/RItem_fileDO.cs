/*
 * Stores item-to-file link rows (DSFileHandler.RItem_file) in Oracle through the FH_PCB_Item_file
 * package. The pair rItem and rFile, two 16-byte Raw GUIDs, is the whole record. Update sends the
 * original pair to find the link and the current pair as its new value. It executes only if at
 * least one GUID changed. Delete sends the original pair. No timestamp is bound here, so the
 * useOptimisticConcurrencyControl flag has no effect on the commands built.
 */
using System.Data;
using GALDALOR.BRIX.Basis;
using System.Data.OracleClient;

namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	internal class RItem_fileDO
	{
		#region Insert
		internal static void Insert(DSFileHandler.RItem_file dr, OracleConnection conn, OracleTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			// Commands join the caller's transaction, so a link insert can commit together with
			// the item and file it references.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Item_file.InsR_Item_file";
			
			OracleParameter parm = null;

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_rItem", OracleType.Raw, 16, dr.rItem);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_rFile", OracleType.Raw, 16, dr.rFile);

			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region Update
		internal static void Update(DSFileHandler.RItem_file dr, OracleConnection conn, OracleTransaction tx)
		{
			// The flag passed here is not read by the overload below.
			RItem_fileDO.Update(dr, conn, tx, true);
		}

		internal static void Update(DSFileHandler.RItem_file dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Item_file.UpdR_Item_file";

			OracleParameter parm = null;
			bool hasUpdateParams = false;

			//..Old Parameters...

			System.Guid Old_rItem = System.Guid.Empty;
			// The cast assumes the original rItem is a Guid; a DBNull original would make the
			// unboxing cast throw.
			Old_rItem = (System.Guid) dr[dr.Table.Columns["rItem"], System.Data.DataRowVersion.Original];
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rItem", OracleType.Raw, 16, Old_rItem);
			System.Guid Old_rFile = System.Guid.Empty;
			Old_rFile = (System.Guid) dr[dr.Table.Columns["rFile"], System.Data.DataRowVersion.Original];
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rFile", OracleType.Raw, 16, Old_rFile);

			//..New Parameters...
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rItem", OracleType.Raw, 16, dr.rItem);
			// Guid comparison is by value. If only rFile changed, the check at the next pair still
			// triggers execution, and both new values are sent.
			if (Old_rItem != dr.rItem) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rFile", OracleType.Raw, 16, dr.rFile);
			if (Old_rFile != dr.rFile) hasUpdateParams = true;
			

			if (conn.State != ConnectionState.Open) conn.Open();
			// When both GUIDs are unchanged, the procedure is skipped, although the connection has
			// been opened.
			if (hasUpdateParams) cmd.ExecuteNonQuery();
		}
		#endregion
		#region Delete
		internal static void Delete(DSFileHandler.RItem_file dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			RItem_fileDO.Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSFileHandler.RItem_file dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Item_file.DelR_Item_file";

			OracleParameter parm = null;

			//..Delete Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_rItem", OracleType.Raw, 16, dr["rItem", DataRowVersion.Original]);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_rFile", OracleType.Raw, 16, dr["rFile", DataRowVersion.Original]);
			

			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion
	}
}
