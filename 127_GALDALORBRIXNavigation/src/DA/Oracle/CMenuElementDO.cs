/*
 * Writes menu element rows from the navigation dataset to Oracle by calling the
 * Nav_PCB_MenuElement package's insert, update and delete procedures, one row per call. Each
 * method builds a stored-procedure command through DataObjectUtilityOracle on the caller's
 * connection and transaction, binds the row's columns as parameters, opens the connection if it is
 * closed and executes. Update and Delete come in pairs: the short overload forwards with
 * optimistic concurrency turned on, and the long one chooses between the row's original timestamp
 * and a fixed maximum timestamp. Nothing here commits, rolls back or closes the connection, so the
 * caller keeps ownership of both.
 */
namespace GALDALOR.BRIX.Navigation.DA.Oracle {
     
     
    using System;
    using System.Data;
    using global::Oracle.DataAccess.Client;
    using GALDALOR.BRIX.Basis;
    
    
    /// <summary>
    /// Holds static methods only, and keeps no state between calls. Each call gets the row,
    /// connection and transaction it works on.
    /// </summary>
    internal class CMenuElementDO {
        
        /// <summary>
        /// Inserts one row. conn and dr are checked for null, but tx is not, so whatever
        /// transaction is given goes to CreateCommand as is.
        /// </summary>
        internal static void Insert(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, OracleConnection conn, OracleTransaction tx) {
             
            
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuElement.InsC_MenuElement";
             
            
            // parameter is reassigned by every AddParameter call. Only the first result is used
            // afterwards, to set its direction.
            OracleParameter parameter = null;
             
            
            // Binding the identifier as InputOutput lets the procedure read the row's C_OID and
            // also return a value in the same parameter once ExecuteNonQuery has run.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            parameter.Direction = ParameterDirection.InputOutput;
            
            // Unless CreateCommand switches the command to bind by name, ODP.NET binds parameters
            // by position, so this order has to match the procedure's parameter list.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 62, dr.mAlias);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mHelpUrl", OracleDbType.Varchar2, 255, dr.mHelpUrl);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mMenuAlias", OracleDbType.Varchar2, 20, dr.mMenuAlias);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 60, dr.mName);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mNoAccessAction", OracleDbType.Int32, 0, dr.mNoAccessAction);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mOrder", OracleDbType.Int32, 0, dr.mOrder);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mServiceAlias", OracleDbType.Varchar2, 255, dr.mServiceAlias);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mState", OracleDbType.Int32, 0, dr.mState);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mToolTip", OracleDbType.NVarchar2, 255, dr.mToolTip);

            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rMenu", OracleDbType.Varchar2, 36, dr.rMenu);

            // rParent and rTool are the only columns tested for null. The test passes a null value
            // instead of reading the column property, so an element without a parent or tool still
            // inserts. All other columns are read directly.
            if (dr.IsrParentNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rParent", OracleDbType.Varchar2, 36, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rParent", OracleDbType.Varchar2, 36, dr.rParent);
            if (dr.IsrToolNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rTool", OracleDbType.Varchar2, 36, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rTool", OracleDbType.Varchar2, 36, dr.rTool);

             
            // The connection is opened only when it is not already open, and it is left open
            // afterwards, so repeated calls inside one transaction reuse it.
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }
         
        
        /// <summary>
        /// Forwards with optimistic concurrency on.
        /// </summary>
        internal static void Update(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, OracleConnection conn, OracleTransaction tx) {
             
            
            Update(dr, conn, tx, true);
        }
        
        /// <summary>
        /// Sends the row's key, a timestamp and one entry per editable column. The procedure is
        /// executed only if at least one column entry was accepted.
        /// </summary>
        internal static void Update(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
             
            
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuElement.UpdC_MenuElement";
             
            
            OracleParameter parameter = null;
            bool hasUpdateParam = false;
             
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);

            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);

            // With concurrency on, the timestamp comes from the Original row version, the value
            // held before local edits. With it off, DataObjectUtilityOracle.MaximumTimeStamp is
            // sent in its place.
            if (useOptimisticConcurrencyControl)
                
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                
                parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
             
            // Each column is given a value name and a p_UPD_ name. A non-null return sets
            // hasUpdateParam, and once it is true it stays true for the remaining columns.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias", OracleDbType.Varchar2, 62, dr, dr.Table.Columns["mAlias"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mHelpUrl", "p_UPD_mHelpUrl", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mHelpUrl"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mMenuAlias", "p_UPD_mMenuAlias", OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mMenuAlias"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 60, dr, dr.Table.Columns["mName"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mNoAccessAction", "p_UPD_mNoAccessAction", OracleDbType.Int32, 0, dr, dr.Table.Columns["mNoAccessAction"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOrder", "p_UPD_mOrder", OracleDbType.Int32, 0, dr, dr.Table.Columns["mOrder"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mServiceAlias", "p_UPD_mServiceAlias", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mServiceAlias"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mState", "p_UPD_mState", OracleDbType.Int32, 0, dr, dr.Table.Columns["mState"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mToolTip", "p_UPD_mToolTip", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mToolTip"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rParent", "p_UPD_rParent", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rParent"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rTool", "p_UPD_rTool", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rTool"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rMenu", "p_UPD_rMenu", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rMenu"]) != null) hasUpdateParam = true;
             
            // If every AddUpdateParameter call returned null, the procedure is skipped, so neither
            // the columns nor the timestamp reach the database, although the connection has still
            // been opened here.
            if (conn.State != ConnectionState.Open) conn.Open();
            if (hasUpdateParam) cmd.ExecuteNonQuery();
        }
         
        
        /// <summary>
        /// Forwards with optimistic concurrency on.
        /// </summary>
        internal static void Delete(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, System.String C_UID, OracleConnection conn, OracleTransaction tx) {
             
            
            Delete(dr, C_UID, conn, tx, true);
        }
        
        /// <summary>
        /// The user identifier comes from the C_UID argument, not from the row.
        /// </summary>
        internal static void Delete(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, System.String C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
             
            
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuElement.DelC_MenuElement";
             
            
            OracleParameter parameter = null;
             
            
            // C_OID is read from the Original version because a row already marked Deleted has no
            // current values in ADO.NET, and reading them would throw.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);

            if (useOptimisticConcurrencyControl)
                
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                
                parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
             
            if (conn.State != ConnectionState.Open) conn.Open();
            // Always executes. Unlike Update, there is no check that anything was added.
            cmd.ExecuteNonQuery();
        }
    }
}
