/*
 * Writes single CMenuVariable rows to Oracle by calling stored procedures in the
 * Nav_PCB_MenuVariable package, one each for insert, update and delete. Each method checks its
 * connection and row, builds a stored-procedure command through DataObjectUtilityOracle from the
 * caller's connection and transaction, adds typed parameters from the row, opens the connection if
 * it is not open yet, and executes. The short Update and Delete overloads pass true for optimistic
 * concurrency, so the row's original C_TSTAMP goes to the procedure; with false the helper's
 * MaximumTimeStamp value is sent instead. Update runs its procedure only when at least one column
 * call returned a parameter.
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
	#region Data Object for CMenuVariable
	
	// Oracle implementation of database access for CMenuVariable
	internal class CMenuVariableDO
	{
        /// <summary>
        /// Insert a row into CMenuVariable
        /// using the provided row and other passed parameters.
        /// </summary>
		internal static void Insert ( DSNavigation.CMenuVariable dr, OracleConnection conn, OracleTransaction tx ) {
			BxAssert.ArgNotNull(conn,"connection");
			BxAssert.ArgNotNull(dr,"data row");
			// The caller's connection and transaction go to the command helper, and this method
			// neither commits nor rolls back, so ending the transaction is left to the caller.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_MenuVariable.InsC_MenuVariable";
			OracleParameter parm = null;
			// p_C_OID is set to InputOutput on the next line, so the procedure may write a value
			// back into it; this method does not read it after executing.
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID );
			parm.Direction = ParameterDirection.InputOutput;

			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mAlias", OracleDbType.Varchar2, 41, dr.mAlias );
			// mDescription and mName are sent as NVarchar2, Oracle's national character set type,
			// while the alias, value and reference columns use Varchar2.
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mDescription", OracleDbType.NVarchar2, 255, dr.mDescription );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mName", OracleDbType.NVarchar2, 40, dr.mName );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mValue", OracleDbType.Varchar2, 255, dr.mValue );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_rGroup", OracleDbType.Varchar2, 36, dr.rGroup );
			//if dr.rToolNull is true then NULL value to be sent for parameter p_rTool
			if (dr.IsrToolNull()) parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_rTool", OracleDbType.Varchar2, 36,null);
			else parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_rTool", OracleDbType.Varchar2, 36, dr.rTool );
     		// The connection is opened only when it is not already open, so a caller that opened
     		// it and began the transaction keeps working in the same session.
     		if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}

        /// <summary>
        /// Update the CMenuVariable table using the provided row.
        /// </summary>
		internal static void Update ( DSNavigation.CMenuVariable dr, OracleConnection conn, OracleTransaction tx) {
			// The short overload always turns optimistic concurrency on.
			Update ( dr, conn, tx, true);
		}

        /// <summary>
        /// Update the CMenuVariable table using the provided row.  This version allows you to specify
        /// whether to use optimistic concurrency control. This is useful for a multi-tier solution in which
        /// the data is sent to a separate tier for update.
        /// </summary>
		internal static void Update ( DSNavigation.CMenuVariable dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl ) {
			BxAssert.ArgNotNull(conn,"conn");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_MenuVariable.UpdC_MenuVariable";
			OracleParameter parm = null;
			bool doUpate    = false;
			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID",OracleDbType.Varchar2,36,dr.C_OID);

			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_UID",OracleDbType.Varchar2,100,dr.C_UID);
			// With optimistic concurrency the stamp is read from the Original row version, the
			// value as it was loaded, not one set since then.
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,dr, dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,DataObjectUtilityOracle.MaximumTimeStamp);


			// A non-null result from any of the six AddUpdateParameter calls sets doUpate; if all
			// six return null, doUpate stays false.
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mAlias","p_UPD_mAlias", OracleDbType.Varchar2,41,dr, dr.Table.Columns["mAlias"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mDescription","p_UPD_mDescription", OracleDbType.NVarchar2,255,dr, dr.Table.Columns["mDescription"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mName","p_UPD_mName", OracleDbType.NVarchar2,40,dr, dr.Table.Columns["mName"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mValue","p_UPD_mValue", OracleDbType.Varchar2,255,dr, dr.Table.Columns["mValue"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_rTool","p_UPD_rTool", OracleDbType.Varchar2,36,dr, dr.Table.Columns["rTool"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_rGroup","p_UPD_rGroup", OracleDbType.Varchar2,36,dr, dr.Table.Columns["rGroup"]) != null) doUpate = true;
     		if (conn.State != ConnectionState.Open) conn.Open();
			// When doUpate is false the connection is still opened, but the procedure is not
			// called and nothing is written.
			if (doUpate)cmd.ExecuteNonQuery();
		}

        /// <summary>
        /// Delete the row from the CMenuVariable table using the provided row.
        /// </summary>
		internal static void Delete ( DSNavigation.CMenuVariable dr, string C_UID, OracleConnection conn, OracleTransaction tx) {
			// Defaults to optimistic concurrency, like the short Update.
			Delete (dr, C_UID, conn, tx, true);
		}

        /// <summary>
        /// Delete the row from the CMenuVariable table using the provided row.
        /// </summary>
		internal static void Delete ( DSNavigation.CMenuVariable dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl ) {
			BxAssert.ArgNotNull(conn,"conn");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_MenuVariable.DelC_MenuVariable";
			OracleParameter parm = null;
			// C_OID comes from the Original row version, which ADO.NET still lets you read after a
			// row is marked Deleted, when its Current values can no longer be read.
			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID",OracleDbType.Varchar2,36,dr["C_OID",DataRowVersion.Original]);
			// C_UID is taken from the argument, not from the row.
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
