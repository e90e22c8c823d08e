/*
 * Writes role rows to Oracle through the WF_PCB_Role package, using one stored procedure each for
 * insert, update and delete. Each method creates a stored-procedure command through
 * DataObjectUtilityOracle on the caller's connection and transaction, binds row values, opens the
 * connection only if needed, and executes the command. The connection is left open for the caller.
 * The short Update and Delete overloads turn on optimistic concurrency, which binds the row's
 * original C_TSTAMP; with it off, MaximumTimeStamp is bound instead.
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
	/// Holds only static methods and keeps no state between calls.
	/// </summary>
	internal class CRoleDO
    {

		/// <summary>
		/// Binds all eight columns from the current row, including the Decimal flag
		/// mInitialiseOnCreate with size 1. conn and dr are checked for null; tx goes to
		/// CreateCommand unchecked.
		/// </summary>
		internal static void Insert(DSWorkFlow.CRole dr, 
								OracleConnection conn,
								OracleTransaction tx) 
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_Role.InsC_Role";
			OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			// Only p_C_OID is InputOutput, so the procedure may write a value back into it; the
			// method does not copy that value into dr.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 127, dr.mName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 2047, dr.mDescription);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleName", OracleDbType.NVarchar2, 130, dr.mResponsibleName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2, 20, dr.mResponsibleId);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mInitialiseOnCreate", OracleDbType.Decimal, 1, dr.mInitialiseOnCreate);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rProjectInfo", OracleDbType.Varchar2, 36, dr.rProjectInfo);
			
			// A connection that is already open is reused and is not closed afterwards.
			if (conn.State != ConnectionState.Open) conn.Open();
			
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();
			
							}
			/// <summary>
			/// Forwards with optimistic concurrency enabled.
			/// </summary>
			internal static void Update(DSWorkFlow.CRole dr, 
								OracleConnection conn,
								OracleTransaction tx) 
		{
			Update(dr,conn,tx,true);
		}

		/// <summary>
		/// p_C_OID and p_C_UID are always bound from the current row. Each of the six data columns
		/// goes through AddUpdateParameter, and the command executes only if at least one of those
		/// calls returns non-null.
		/// </summary>
		internal static void Update(DSWorkFlow.CRole dr, 
								OracleConnection conn,
								OracleTransaction tx,
								bool useOptimisticConcurrencyControl) 
		{

			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_Role.UpdC_Role";
			OracleParameter param = null;
			// This flag is only ever set to true. For example, if only the rProjectInfo call
			// returns non-null, it becomes true on that last call and the command runs.
			bool updateOccured = false;
			
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			// With concurrency on, the Original version of C_TSTAMP is bound, which is the value
			// as loaded rather than any local edit.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mName"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 2047, dr, dr.Table.Columns["mDescription"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleName", "p_UPD_mResponsibleName", OracleDbType.NVarchar2, 130, dr, dr.Table.Columns["mResponsibleName"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleId", "p_UPD_mResponsibleId", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mResponsibleId"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mInitialiseOnCreate", "p_UPD_mInitialiseOnCreate", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mInitialiseOnCreate"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rProjectInfo", "p_UPD_rProjectInfo", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rProjectInfo"]) != null) updateOccured = true;
												
			// The connection is opened before the flag is tested, so it opens even when no command
			// runs.
			if (conn.State != ConnectionState.Open) conn.Open();
			if (updateOccured)
				cmd.ExecuteNonQuery();			

		}


		/// <summary>
		/// Forwards with optimistic concurrency enabled.
		/// </summary>
		internal static void Delete(DSWorkFlow.CRole dr, string C_UID, 
										OracleConnection conn,
										OracleTransaction tx) 
		{
			Delete(dr,C_UID,conn,tx,true);
		}

		/// <summary>
		/// C_OID is read from the Original version because ADO.NET lets a row marked Deleted expose
		/// only Original values. C_UID is supplied by the caller rather than read from the row.
		/// </summary>
		internal static void Delete(DSWorkFlow.CRole dr, string C_UID, 
										OracleConnection conn,
										OracleTransaction tx,
										bool useOptimisticConcurrencyControl) 
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_Role.DelC_Role";
			OracleParameter param = null;

			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
									
					
			if (conn.State != ConnectionState.Open) conn.Open();
			// The command executes unconditionally, unlike in Update.
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

	}
}
