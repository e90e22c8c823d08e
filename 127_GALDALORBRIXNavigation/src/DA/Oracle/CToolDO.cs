/*
 * Writes single CTool rows to Oracle through the Nav_PCB_Tool stored procedures for insert, update
 * and delete. Every method checks the connection and row, builds a stored-procedure command
 * through DataObjectUtilityOracle on the caller's connection and transaction, binds parameters
 * from the row, opens the connection if it is closed, and executes. The overloads without a flag
 * delegate with true, so the original C_TSTAMP of the row is passed for the concurrency check;
 * with false MaximumTimeStamp is sent. Update executes only if at least one of its five column
 * calls returned a parameter.
 */
#region Using Directives
using System;
using System.Data;
using global::Oracle.DataAccess.Client; 
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;
#endregion

namespace GALDALOR.BRIX.Navigation.DA.Oracle
{
	#region Data Object for CTool
	
	internal class CToolDO
	{
        /// <summary>
        /// Insert a row into CTool
        /// using the provided row and other passed parameters.
        /// </summary>
		internal static void Insert ( DSNavigation.CTool dr, OracleConnection conn, OracleTransaction tx ) {
			BxAssert.ArgNotNull(conn,"connection");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_Tool.InsC_Tool";
			OracleParameter parm = null;
			// The OID parameter becomes InputOutput, letting the procedure return a value in it;
			// nothing here reads it back after execution.
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID );
			parm.Direction = ParameterDirection.InputOutput;

			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mAlias", OracleDbType.Varchar2, 41, dr.mAlias );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mDescription", OracleDbType.NVarchar2, 255, dr.mDescription );
			// mFileName is bound as Varchar2 with size 255, while mName and mDescription use
			// NVarchar2.
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mFileName", OracleDbType.Varchar2, 255, dr.mFileName );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mName", OracleDbType.NVarchar2, 40, dr.mName );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_rGroup", OracleDbType.Varchar2, 36, dr.rGroup );
     		// Opening only a closed connection keeps a caller's already open connection and its
     		// transaction in use.
     		if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}

        /// <summary>
        /// Update the CTool table using the provided row.
        /// </summary>
		internal static void Update ( DSNavigation.CTool dr, OracleConnection conn, OracleTransaction tx) {
			// Always delegates with optimistic concurrency on.
			Update ( dr, conn, tx, true);
		}

        /// <summary>
        /// Update the CTool table using the provided row.  This version allows you to specify
        /// whether to use optimistic concurrency control. This is useful for a multi-tier solution in which
        /// the data is sent to a separate tier for update.
        /// </summary>
		internal static void Update ( DSNavigation.CTool dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl ) {
			BxAssert.ArgNotNull(conn,"conn");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_Tool.UpdC_Tool";
			OracleParameter parm = null;
			bool doUpate    = false;
			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID",OracleDbType.Varchar2,36,dr.C_OID);

			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_UID",OracleDbType.Varchar2,100,dr.C_UID);
			// The Original version of C_TSTAMP is the stamp from when the row was loaded; the else
			// branch sends the fixed MaximumTimeStamp value.
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,dr, dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,DataObjectUtilityOracle.MaximumTimeStamp);


			// Any of these five calls returning non-null sets doUpate; when all five return null
			// no procedure is called.
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mAlias","p_UPD_mAlias", OracleDbType.Varchar2,41,dr, dr.Table.Columns["mAlias"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mDescription","p_UPD_mDescription", OracleDbType.NVarchar2,255,dr, dr.Table.Columns["mDescription"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mFileName","p_UPD_mFileName", OracleDbType.Varchar2,255,dr, dr.Table.Columns["mFileName"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mName","p_UPD_mName", OracleDbType.NVarchar2,40,dr, dr.Table.Columns["mName"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_rGroup","p_UPD_rGroup", OracleDbType.Varchar2,36,dr, dr.Table.Columns["rGroup"]) != null) doUpate = true;
     		if (conn.State != ConnectionState.Open) conn.Open();
			// With doUpate false the connection has been opened but no command runs.
			if (doUpate)cmd.ExecuteNonQuery();
		}

        /// <summary>
        /// Delete the row from the CTool table using the provided row.
        /// </summary>
		internal static void Delete ( DSNavigation.CTool dr, string C_UID, OracleConnection conn, OracleTransaction tx) {
			// Passes true, so deletes use the concurrency check by default.
			Delete (dr, C_UID, conn, tx, true);
		}

        /// <summary>
        /// Delete the row from the CTool table using the provided row.
        /// </summary>
		internal static void Delete ( DSNavigation.CTool dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl ) {
			BxAssert.ArgNotNull(conn,"conn");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_Tool.DelC_Tool";
			OracleParameter parm = null;
			// The key is read from the Original version, which stays readable for a row marked
			// Deleted, whose Current values ADO.NET refuses to read.
			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID",OracleDbType.Varchar2,36,dr["C_OID",DataRowVersion.Original]);
			// The user id for the delete is the C_UID argument, not a row value.
			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_UID",OracleDbType.Varchar2,100,C_UID);
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,dr, dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,DataObjectUtilityOracle.MaximumTimeStamp);

     		if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
	}
	#endregion
}
