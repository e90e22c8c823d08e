/*
 * Writes single CToolParameter rows to Oracle by calling the Nav_PCB_ToolParameter insert, update
 * and delete procedures. Each method checks the connection and row, creates a stored-procedure
 * command through DataObjectUtilityOracle on the caller's connection and transaction, binds the
 * row's columns, opens the connection if it is closed, and runs the command. The short Update and
 * Delete overloads pass true, so the original C_TSTAMP of the row is sent; with false the helper's
 * MaximumTimeStamp goes instead. Update runs only when at least one of its five column calls
 * returned a parameter.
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
	#region Data Object for CToolParameter
	
	internal class CToolParameterDO
	{
        /// <summary>
        /// Insert a row into CToolParameter
        /// using the provided row and other passed parameters.
        /// </summary>
		internal static void Insert ( DSNavigation.CToolParameter dr, OracleConnection conn, OracleTransaction tx ) {
			BxAssert.ArgNotNull(conn,"connection");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_ToolParameter.InsC_ToolParameter";
			OracleParameter parm = null;
			// Marked InputOutput on the next line, so the procedure may set a value in p_C_OID;
			// this method does not read it afterwards.
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID );
			parm.Direction = ParameterDirection.InputOutput;

			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mAlias", OracleDbType.Varchar2, 62, dr.mAlias );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mDescription", OracleDbType.NVarchar2, 255, dr.mDescription );
			// Here mName is Varchar2 with size 20, and mAlias is sized 62.
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mName", OracleDbType.Varchar2, 20, dr.mName );
			// mOrder is bound as Int32 with size 0, since an Int32 value has a fixed width.
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_mOrder", OracleDbType.Int32, 0, dr.mOrder );
			parm = DataObjectUtilityOracle.AddParameter ( cmd, "p_rTool", OracleDbType.Varchar2, 36, dr.rTool );
     		// The connection is opened only if it is not open, so a caller that opened it with the
     		// transaction keeps the same session.
     		if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}

        /// <summary>
       /// Update the CToolParameter table using the provided row.
       /// </summary>
		internal static void Update ( DSNavigation.CToolParameter dr, OracleConnection conn, OracleTransaction tx) {
			// Always delegates with optimistic concurrency on.
			Update ( dr, conn, tx, true);
		}

        /// <summary>
        /// Update the CToolParameter table using the provided row.  This version allows you to specify
        /// whether to use optimistic concurrency control. This is useful for a multi-tier solution in which
        /// the data is sent to a separate tier for update.
        /// </summary>
		internal static void Update ( DSNavigation.CToolParameter dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl ) {
			BxAssert.ArgNotNull(conn,"conn");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_ToolParameter.UpdC_ToolParameter";
			OracleParameter parm = null;
			bool doUpate    = false;
			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID",OracleDbType.Varchar2,36,dr.C_OID);

			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_UID",OracleDbType.Varchar2,100,dr.C_UID);
			// The Original row version gives the stamp as loaded, not any value set since; the
			// else branch sends MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,dr, dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_TSTAMP",OracleDbType.Raw,8,DataObjectUtilityOracle.MaximumTimeStamp);


			// Any non-null return from these five calls sets doUpate; if all return null, doUpate
			// stays false.
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mAlias","p_UPD_mAlias", OracleDbType.Varchar2,62,dr, dr.Table.Columns["mAlias"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mDescription","p_UPD_mDescription", OracleDbType.NVarchar2,255,dr, dr.Table.Columns["mDescription"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mName","p_UPD_mName", OracleDbType.Varchar2,20,dr, dr.Table.Columns["mName"]) != null) doUpate = true;
			// mOrder again uses Int32 with size 0.
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_mOrder","p_UPD_mOrder", OracleDbType.Int32,0,dr, dr.Table.Columns["mOrder"]) != null) doUpate = true;
			if (DataObjectUtilityOracle.AddUpdateParameter ( cmd, "p_rTool","p_UPD_rTool", OracleDbType.Varchar2,36,dr, dr.Table.Columns["rTool"]) != null) doUpate = true;
     		if (conn.State != ConnectionState.Open) conn.Open();
			// When doUpate is false the connection is opened but nothing is executed.
			if (doUpate)cmd.ExecuteNonQuery();
		}

        /// <summary>
        /// Delete the row from the CToolParameter table using the provided row.
        /// </summary>
		internal static void Delete ( DSNavigation.CToolParameter dr, string C_UID, OracleConnection conn, OracleTransaction tx) {
			// Delegates with true, so the concurrency check is on by default.
			Delete (dr, C_UID, conn, tx, true);
		}

        /// <summary>
        /// Delete the row from the CToolParameter table using the provided row.
        /// </summary>
		internal static void Delete ( DSNavigation.CToolParameter dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl ) {
			BxAssert.ArgNotNull(conn,"conn");
			BxAssert.ArgNotNull(dr,"data row");
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_PCB_ToolParameter.DelC_ToolParameter";
			OracleParameter parm = null;
			// C_OID is read from the Original version, which ADO.NET allows even for a row marked
			// Deleted, whose Current values cannot be read.
			parm = DataObjectUtilityOracle.AddParameter(cmd,"p_C_OID",OracleDbType.Varchar2,36,dr["C_OID",DataRowVersion.Original]);
			// The C_UID argument is used instead of any value from the row.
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
