/*
 * Updates and deletes file-system-object rows (DSFileHandler.CFileSystemObject) in Oracle through
 * the FH_PCB_FileSystemObject package; this code does not insert them. Update finds the record by
 * C_OID and C_UID. It then sends an old/new parameter pair for each of eight columns that
 * AddUpdateParameter reports. Delete finds the record by the original C_OID and a C_UID given by
 * the caller. Both operations default to checking the original C_TSTAMP. Commands run in the
 * caller's transaction, and the connection is left open.
 */
using System.Data;
using GALDALOR.BRIX.Basis;
using System.Data.OracleClient;

namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	internal class CFileSystemObjectDO
	{
        #region Update
		internal static void Update(DSFileHandler.CFileSystemObject dr, OracleConnection conn, OracleTransaction tx)
		{
			// This overload enables optimistic concurrency, so the original C_TSTAMP is sent.
			CFileSystemObjectDO.Update(dr, conn, tx, true);
		}

		internal static void Update(DSFileHandler.CFileSystemObject dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_FileSystemObject.UpdC_FileSystemObject";

			OracleParameter parm = null;
			bool hasUpdateParams = false;

			//..Old Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);

			// With concurrency control off, DataObjectUtilityOracle.MaximumTimeStamp is sent
			// instead of the row's original timestamp.
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			//..Update Parameters...
			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mServerName", "p_UPD_mServerName", OracleType.VarChar, 80, dr, dr.Table.Columns["mServerName"]);
			// Each of the eight columns that follows sets hasUpdateParams when its call returns a
			// parameter. If only mPath yields one, for example, the procedure still runs, carrying
			// just that pair.
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleType.VarChar, 255, dr, dr.Table.Columns["mName"]);
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mPath", "p_UPD_mPath", OracleType.VarChar, 1000, dr, dr.Table.Columns["mPath"]);
			if (parm != null) hasUpdateParams = true;

			// mSize is bound as Number with size 18, while the DateTime and Int32 columns below
			// pass size 0.
			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSize", "p_UPD_mSize", OracleType.Number, 18, dr, dr.Table.Columns["mSize"]);
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCreated", "p_UPD_mCreated", OracleType.DateTime, 0, dr, dr.Table.Columns["mCreated"]);
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLastModified", "p_UPD_mLastModified", OracleType.DateTime, 0, dr, dr.Table.Columns["mLastModified"]);
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mStorageMethod", "p_UPD_mStorageMethod", OracleType.Int32, 0, dr, dr.Table.Columns["mStorageMethod"]);
			if (parm != null) hasUpdateParams = true;

			parm = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rType_Name", "p_UPD_rType_Name", OracleType.VarChar, 80, dr, dr.Table.Columns["rType_Name"]);
			if (parm != null) hasUpdateParams = true;
			
			
			if (conn.State != ConnectionState.Open) conn.Open();
			// Without any update parameter the command is not executed, though the connection was
			// already opened.
			if (hasUpdateParams) cmd.ExecuteNonQuery();
		}
		#endregion

		#region Delete

		internal static void Delete(DSFileHandler.CFileSystemObject dr, string C_UID, OracleConnection conn, OracleTransaction tx)
		{
			// This overload defaults to checking the original C_TSTAMP.
			CFileSystemObjectDO.Delete(dr, C_UID, conn, tx, true);
		}

		internal static void Delete(DSFileHandler.CFileSystemObject dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_FileSystemObject.DelC_FileSystemObject";

			OracleParameter parm = null;

			//..Delete Parameters...

			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
			// C_UID is taken from the argument rather than from the row.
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
