/*
 * Writes resource-tool rows to Oracle through the WF_PCB_ResourceTool package, using one stored
 * procedure each for insert, update and delete. Every method creates its command through
 * DataObjectUtilityOracle on the caller's connection and transaction, binds the row's values,
 * opens the connection only if it is closed, and executes the command. The connection is never
 * closed here, so the caller keeps ownership of it. The three-argument Update and Delete overloads
 * enable optimistic concurrency, which binds the original C_TSTAMP; passing false binds
 * MaximumTimeStamp instead.
 */
namespace GALDALOR.BRIX.Workflow.DA.Oracle
{

using System;
using System.Data;

using global::Oracle.DataAccess;
using global::Oracle.DataAccess.Client;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Basis;
using DSWorkFlow = DSWorkflow;


	/// <summary>
	/// A stateless holder of static methods, one per row operation plus the defaulting overloads.
	/// </summary>
	internal class CResourceToolDO
    {

		/// <summary>
		/// Binds all twelve columns from the current row version. The sizes passed are 0 for the
		/// Int32 and NClob parameters and 1 for the two Decimal parameters, mInheritable and
		/// mReadOnly. conn and dr are checked for null; tx is passed on unchecked.
		/// </summary>
		internal static void Insert(DSWorkFlow.CResourceTool dr, 
								OracleConnection conn,
								OracleTransaction tx) 
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_ResourceTool.InsC_ResourceTool";
			OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			// p_C_OID is the only InputOutput parameter, so the procedure may return a value in
			// it; the method does not read that value back into dr.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 127, dr.mName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 2047, dr.mDescription);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mIcon", OracleDbType.Varchar2, 255, dr.mIcon);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOrder", OracleDbType.Int32, 0, dr.mOrder);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mInheritable", OracleDbType.Decimal, 1, dr.mInheritable);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mType", OracleDbType.Int32, 0, dr.mType);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCLRType", OracleDbType.Varchar2, 255, dr.mCLRType);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mConfig", OracleDbType.NClob, 0, dr.mConfig);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mReadOnly", OracleDbType.Decimal, 1, dr.mReadOnly);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rActivity", OracleDbType.Varchar2, 36, dr.rActivity);
			
			// The connection is opened only when it is not already open, and it is left open
			// afterwards.
			if (conn.State != ConnectionState.Open) conn.Open();
			
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();
			
							}
			/// <summary>
			/// Uses optimistic concurrency by default.
			/// </summary>
			internal static void Update(DSWorkFlow.CResourceTool dr, 
								OracleConnection conn,
								OracleTransaction tx) 
		{
			Update(dr,conn,tx,true);
		}

		/// <summary>
		/// Keys are bound from the current row. Each of the ten data columns is passed to
		/// AddUpdateParameter under two parameter names, the plain name and a p_UPD_ name. The
		/// stored procedure runs only if at least one of those calls returns non-null.
		/// </summary>
		internal static void Update(DSWorkFlow.CResourceTool dr, 
								OracleConnection conn,
								OracleTransaction tx,
								bool useOptimisticConcurrencyControl) 
		{

			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_ResourceTool.UpdC_ResourceTool";
			OracleParameter param = null;
			// This flag is set on the first non-null AddUpdateParameter result and never cleared.
			// For example, if only the mConfig call returns non-null, the flag stays true through
			// the remaining call for rActivity.
			bool updateOccured = false;
			
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			// With concurrency on, the stamp is the Original version of C_TSTAMP, as loaded;
			// otherwise it is the fixed MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mName"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 2047, dr, dr.Table.Columns["mDescription"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mIcon", "p_UPD_mIcon", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mIcon"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOrder", "p_UPD_mOrder", OracleDbType.Int32, 0, dr, dr.Table.Columns["mOrder"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mInheritable", "p_UPD_mInheritable", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mInheritable"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mType", "p_UPD_mType", OracleDbType.Int32, 0, dr, dr.Table.Columns["mType"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCLRType", "p_UPD_mCLRType", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mCLRType"]) != null) updateOccured = true;
			// mConfig uses the NClob type with size 0 both here and in Insert.
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mConfig", "p_UPD_mConfig", OracleDbType.NClob, 0, dr, dr.Table.Columns["mConfig"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mReadOnly", "p_UPD_mReadOnly", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mReadOnly"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rActivity", "p_UPD_rActivity", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rActivity"]) != null) updateOccured = true;
												
			// The connection is opened even when updateOccured turns out false and nothing is
			// executed.
			if (conn.State != ConnectionState.Open) conn.Open();
			if (updateOccured)
				cmd.ExecuteNonQuery();			

		}


		/// <summary>
		/// Forwards with optimistic concurrency on.
		/// </summary>
		internal static void Delete(DSWorkFlow.CResourceTool dr, string C_UID, 
										OracleConnection conn,
										OracleTransaction tx) 
		{
			Delete(dr,C_UID,conn,tx,true);
		}

		/// <summary>
		/// The row key is read from the Original version because a row marked Deleted exposes only
		/// its Original values in ADO.NET. C_UID is taken from the argument instead of from the
		/// row.
		/// </summary>
		internal static void Delete(DSWorkFlow.CResourceTool dr, string C_UID, 
										OracleConnection conn,
										OracleTransaction tx,
										bool useOptimisticConcurrencyControl) 
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_ResourceTool.DelC_ResourceTool";
			OracleParameter param = null;

			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
									
					
			if (conn.State != ConnectionState.Open) conn.Open();
			// The delete is always executed, with none of Update's change check.
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

	}
}
