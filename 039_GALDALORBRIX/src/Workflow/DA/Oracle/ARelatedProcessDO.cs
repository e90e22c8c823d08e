/*
 * Writes related-process rows to Oracle through the WF_PCB_RelatedProcess package, using one
 * stored procedure each for insert, update and delete. Each method builds a stored-procedure
 * command on the caller's connection and transaction through DataObjectUtilityOracle, binds row
 * values as parameters, opens the connection only if it is not already open, and executes the
 * command. None of the methods closes the connection. The short Update and Delete overloads turn
 * on optimistic concurrency, which binds the row's original C_TSTAMP; passing false binds
 * DataObjectUtilityOracle.MaximumTimeStamp instead.
 */
namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
using System.Data;

using global::Oracle.DataAccess;
using global::Oracle.DataAccess.Client;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Basis;
using DSWorkFlow = DSWorkflow;


	/// <summary>
	/// Has only static methods and keeps no state, so each call depends only on its arguments.
	/// </summary>
	internal class ARelatedProcessDO
    {

		/// <summary>
		/// Binds all eight column values from the row's current version. conn and dr must be
		/// non-null; tx is not checked here and goes to CreateCommand as given.
		/// </summary>
		internal static void Insert(DSWorkFlow.ARelatedProcess dr, 
								OracleConnection conn,
								OracleTransaction tx) 
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_RelatedProcess.InsA_RelatedProcess";
			OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			// Only p_C_OID is made InputOutput, so the procedure may write a value back into this
			// parameter; this method does not copy that value into dr.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCreatedTime", OracleDbType.Date, 0, dr.mCreatedTime);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCreatedByName", OracleDbType.NVarchar2, 130, dr.mCreatedByName);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCreatedById", OracleDbType.NVarchar2, 20, dr.mCreatedById);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_mType", OracleDbType.NVarchar2, 255, dr.mType);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rRelatedParent", OracleDbType.Varchar2, 36, dr.rRelatedParent);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_rRelatedChild", OracleDbType.Varchar2, 36, dr.rRelatedChild);
			
			// A connection the caller already opened is reused, and the method leaves it open
			// after the call.
			if (conn.State != ConnectionState.Open) conn.Open();
			
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();
			
							}
			/// <summary>
			/// Forwards with optimistic concurrency on, so the original C_TSTAMP is sent unless the
			/// caller uses the four-argument overload.
			/// </summary>
			internal static void Update(DSWorkFlow.ARelatedProcess dr, 
								OracleConnection conn,
								OracleTransaction tx) 
		{
			Update(dr,conn,tx,true);
		}

		/// <summary>
		/// The key parameters p_C_OID and p_C_UID are always bound from the current row. Each of
		/// the six data columns goes through AddUpdateParameter, and the procedure runs only if at
		/// least one of those calls returns non-null.
		/// </summary>
		internal static void Update(DSWorkFlow.ARelatedProcess dr, 
								OracleConnection conn,
								OracleTransaction tx,
								bool useOptimisticConcurrencyControl) 
		{

			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_RelatedProcess.UpdA_RelatedProcess";
			OracleParameter param = null;
			// This flag is only ever set to true and never reset. For example, if only the mType
			// call returns non-null, the flag becomes true there, and the later null results leave
			// it true.
			bool updateOccured = false;
			
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			// With concurrency on, the stamp comes from the Original version of C_TSTAMP, the
			// value as loaded rather than any edited value.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCreatedTime", "p_UPD_mCreatedTime", OracleDbType.Date, 0, dr, dr.Table.Columns["mCreatedTime"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCreatedByName", "p_UPD_mCreatedByName", OracleDbType.NVarchar2, 130, dr, dr.Table.Columns["mCreatedByName"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCreatedById", "p_UPD_mCreatedById", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mCreatedById"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mType", "p_UPD_mType", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mType"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rRelatedParent", "p_UPD_rRelatedParent", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rRelatedParent"]) != null) updateOccured = true;
			if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rRelatedChild", "p_UPD_rRelatedChild", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rRelatedChild"]) != null) updateOccured = true;
												
			// The connection is opened before the flag is checked, so it is opened even when no
			// command is executed.
			if (conn.State != ConnectionState.Open) conn.Open();
			if (updateOccured)
				cmd.ExecuteNonQuery();			

		}


		/// <summary>
		/// Forwards with optimistic concurrency on.
		/// </summary>
		internal static void Delete(DSWorkFlow.ARelatedProcess dr, string C_UID, 
										OracleConnection conn,
										OracleTransaction tx) 
		{
			Delete(dr,C_UID,conn,tx,true);
		}

		/// <summary>
		/// C_UID comes from the argument, not the row, and C_OID is read from the Original version.
		/// ADO.NET allows only Original values to be read from a row marked Deleted, so reading
		/// current values would throw.
		/// </summary>
		internal static void Delete(DSWorkFlow.ARelatedProcess dr, string C_UID, 
										OracleConnection conn,
										OracleTransaction tx,
										bool useOptimisticConcurrencyControl) 
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_PCB_RelatedProcess.DelA_RelatedProcess";
			OracleParameter param = null;

			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
			param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
									
					
			if (conn.State != ConnectionState.Open) conn.Open();
			// Unlike Update, the delete always executes, with no check on whether anything
			// changed.
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

	}
}
