/*
 * Writes menu group rows to Oracle through the Nav_PCB_MenuGroup package, following the same steps
 * as the menu element writer: build a stored-procedure command on the caller's connection and
 * transaction, bind the row, open the connection if it is closed and execute. The insert binds
 * each column directly, with no null branches. Update sends only what AddUpdateParameter accepts
 * and skips execution when nothing is accepted, while Delete always executes. Both take an
 * optimistic concurrency flag, which the short overloads set to true.
 */
namespace GALDALOR.BRIX.Navigation.DA.Oracle {
     
     
    using System;
    using System.Data;
    using global::Oracle.DataAccess.Client;
    using GALDALOR.BRIX.Basis;
    
    
    internal class CMenuGroupDO {
        
        /// <summary>
        /// No column is tested for null here, unlike the element and parameter inserts. Every value
        /// is read straight from its row property.
        /// </summary>
        internal static void Insert(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuGroup dr, OracleConnection conn, OracleTransaction tx) {
             
            
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuGroup.InsC_MenuGroup";
             
            
            OracleParameter parameter = null;
             
            
            // InputOutput lets the procedure return a value in p_C_OID as well as read the row's
            // value.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            parameter.Direction = ParameterDirection.InputOutput;
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 20, dr.mAlias);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 255, dr.mDescription);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mEnvironment", OracleDbType.Int32, 0, dr.mEnvironment);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mInfrastructureAlias", OracleDbType.Varchar2, 20, dr.mInfrastructureAlias);
            
            // mName is bound as Varchar2 here, whereas the element and parameter writers bind
            // their mName as NVarchar2.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.Varchar2, 60, dr.mName);
             
            // Opened only if needed and left open; closing it is up to the caller.
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }
         
        
        /// <summary>
        /// Defaults to optimistic concurrency.
        /// </summary>
        internal static void Update(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuGroup dr, OracleConnection conn, OracleTransaction tx) {
             
            
            Update(dr, conn, tx, true);
        }
        
        /// <summary>
        /// Uses dr.C_OID and dr.C_UID, the current values, as the key. The row therefore must not
        /// already be marked Deleted, because a deleted row's current values cannot be read.
        /// </summary>
        internal static void Update(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuGroup dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
             
            
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuGroup.UpdC_MenuGroup";
             
            
            OracleParameter parameter = null;
            bool hasUpdateParam = false;
             
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);

            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);

            // When true, the row's Original C_TSTAMP is bound. When false, the fixed
            // MaximumTimeStamp is bound. Either way, the procedure gets a timestamp.
            if (useOptimisticConcurrencyControl)
                
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                
                parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
             
            // Five columns are offered to AddUpdateParameter. For example, if only the call for
            // mName returns non-null, hasUpdateParam becomes true and the command still runs.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias", OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mAlias"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mDescription"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mEnvironment", "p_UPD_mEnvironment", OracleDbType.Int32, 0, dr, dr.Table.Columns["mEnvironment"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mInfrastructureAlias", "p_UPD_mInfrastructureAlias", OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mInfrastructureAlias"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.Varchar2, 60, dr, dr.Table.Columns["mName"]) != null) hasUpdateParam = true;
             
            if (conn.State != ConnectionState.Open) conn.Open();
            // When hasUpdateParam is false, the procedure is not called, though the connection was
            // opened just before.
            if (hasUpdateParam) cmd.ExecuteNonQuery();
        }
         
        
        /// <summary>
        /// Defaults to optimistic concurrency.
        /// </summary>
        internal static void Delete(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuGroup dr, System.String C_UID, OracleConnection conn, OracleTransaction tx) {
             
            
            Delete(dr, C_UID, conn, tx, true);
        }
        
        /// <summary>
        /// Takes C_UID as an argument rather than from the row. It reads C_OID from the Original
        /// version, which stays readable after the row is marked Deleted.
        /// </summary>
        internal static void Delete(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuGroup dr, System.String C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
             
            
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuGroup.DelC_MenuGroup";
             
            
            OracleParameter parameter = null;
             
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);

            if (useOptimisticConcurrencyControl)
                
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                
                parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
             
            if (conn.State != ConnectionState.Open) conn.Open();
            // Executes unconditionally once the key and the timestamp are bound.
            cmd.ExecuteNonQuery();
        }
    }
}
