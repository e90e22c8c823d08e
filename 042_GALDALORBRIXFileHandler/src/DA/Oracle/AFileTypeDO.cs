/*
 * Saves file-type rows, held as DSFileHandler.ATypeCategory data rows, to Oracle through stored
 * procedures in the FH_PCB_FileType package. Insert, Update and Delete each follow the same steps.
 * They build a stored-procedure command on the caller's connection and transaction, bind row
 * values as parameters, open the connection if it is not open, and execute. Update and Delete find
 * the record by C_UID and the original mName. By default they also send the original C_TSTAMP for
 * optimistic concurrency. No method here closes the connection or commits, so the caller owns
 * both.
 */
using System.Data;
using GALDALOR.BRIX.Basis;
using System.Data.OracleClient;

namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	internal class AFileTypeDO
	{
		#region Insert
		internal static void Insert(DSFileHandler.ATypeCategory dr, OracleConnection conn, OracleTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			// The command is enlisted in tx, so the insert commits or rolls back together with the
			// caller's other work.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_FileType.InsA_FileType";
			
			OracleParameter parm = null;

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr.mName);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleType.VarChar, 1000, dr.mDescription);

			// The connection is opened on demand and left open afterwards.
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion
		#region Update
		internal static void Update(DSFileHandler.ATypeCategory dr, OracleConnection conn, OracleTransaction tx)
		{
			// This overload always turns optimistic concurrency on, so the row's original C_TSTAMP
			// is sent.
			AFileTypeDO.Update(dr, conn, tx, true);
		}

		internal static void Update(DSFileHandler.ATypeCategory dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_FileType.UpdA_FileType";

			OracleParameter parm = null;
			bool hasUpdateParams = false;

			//..Old Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
			// The Original version of mName is sent, so a pending edit to mName in the row does
			// not change which record the procedure targets.
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr["mName", DataRowVersion.Original]);

			// With concurrency control on, the original C_TSTAMP is bound; with it off,
			// DataObjectUtilityOracle.MaximumTimeStamp is bound in its place.
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			//..Update Parameters...
			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleType.VarChar, 1000, dr, dr.Table.Columns["mDescription"]);
			// mDescription is the only column this update can change, so the procedure runs only
			// when AddUpdateParameter returns a parameter for it.
			if (parm != null) hasUpdateParams = true;
			
			
			if (conn.State != ConnectionState.Open) conn.Open();
			// When no update parameter was added, nothing executes, even though the connection was
			// opened above.
			if (hasUpdateParams) cmd.ExecuteNonQuery();
		}
		#endregion
		#region Delete
		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			AFileTypeDO.Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_FileType.DelA_FileType";

			OracleParameter parm = null;

			//..Delete Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, C_UID);
			// The Original version is read because a DataRow marked Deleted has no current values,
			// and reading the current value would throw. C_UID comes from the argument, not from
			// the row.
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
