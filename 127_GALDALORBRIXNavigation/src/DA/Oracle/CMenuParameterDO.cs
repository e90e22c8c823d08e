/*
 * Writes menu parameter rows to Oracle via the Nav_PCB_MenuParameter package, handling one row per
 * call on the caller's connection and transaction. Insert binds all columns and sends null for
 * rVariable when the row has none. Update sends the key, a timestamp and whatever columns
 * AddUpdateParameter accepts, and executes only if it accepted at least one. Delete binds the
 * original key and a timestamp and always executes. The short Update and Delete overloads turn
 * optimistic concurrency on, and the long ones let the caller choose between the row's original
 * timestamp and a fixed maximum. Connections are opened when closed but never closed here.
 */
namespace GALDALOR.BRIX.Navigation.DA.Oracle {
     
     
    using System;
    using System.Data;
    using global::Oracle.DataAccess.Client;
    using GALDALOR.BRIX.Basis;
    
    
    /// <summary>
    /// Static methods only; no state is kept between calls.
    /// </summary>
    internal class CMenuParameterDO {
        
        /// <summary>
        /// rElement is read without a null test and rVariable with one, so on insert only rVariable
        /// may be null in the row.
        /// </summary>
        internal static void Insert(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuParameter dr, OracleConnection conn, OracleTransaction tx) {
             
            
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuParameter.InsC_MenuParameter";
             
            
            OracleParameter parameter = null;
             
            
            // Bound as InputOutput so the procedure can hand a value back through p_C_OID.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            parameter.Direction = ParameterDirection.InputOutput;
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mAlias", OracleDbType.Varchar2, 83, dr.mAlias);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 255, dr.mDescription);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 60, dr.mName);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mOrder", OracleDbType.Int32, 0, dr.mOrder);
            
            // mUsedBySiteMap is sent as a Decimal of size 1, unlike the Int32 order column. The
            // row's value is passed as it is.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mUsedBySiteMap", OracleDbType.Decimal, 1, dr.mUsedBySiteMap);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mValue", OracleDbType.Varchar2, 255, dr.mValue);

            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rElement", OracleDbType.Varchar2, 36, dr.rElement);

            // The null test chooses between null and the rVariable property, so a row without a
            // variable inserts with a null reference instead of reading an empty column.
            if (dr.IsrVariableNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rVariable", OracleDbType.Varchar2, 36, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rVariable", OracleDbType.Varchar2, 36, dr.rVariable);

             
            // Opened only if closed, then left open for further calls in the same transaction.
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }
         
        
        /// <summary>
        /// Optimistic concurrency is on by default.
        /// </summary>
        internal static void Update(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuParameter dr, OracleConnection conn, OracleTransaction tx) {
             
            
            Update(dr, conn, tx, true);
        }
        
        /// <summary>
        /// The key comes from the row's current values, so this method is for rows not marked
        /// Deleted. Delete reads the Original version instead.
        /// </summary>
        internal static void Update(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuParameter dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
             
            
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuParameter.UpdC_MenuParameter";
             
            
            OracleParameter parameter = null;
            bool hasUpdateParam = false;
             
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);

            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);

            // With the flag true, the Original C_TSTAMP is bound, meaning the value from before
            // local edits. With the flag false, MaximumTimeStamp replaces it.
            if (useOptimisticConcurrencyControl)
                
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                
                parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
             
            // Eight columns are offered to AddUpdateParameter, each with a value name and a p_UPD_
            // name. Any single non-null return sets hasUpdateParam.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias", OracleDbType.Varchar2, 83, dr, dr.Table.Columns["mAlias"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mDescription"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 60, dr, dr.Table.Columns["mName"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOrder", "p_UPD_mOrder", OracleDbType.Int32, 0, dr, dr.Table.Columns["mOrder"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mUsedBySiteMap", "p_UPD_mUsedBySiteMap", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mUsedBySiteMap"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mValue", "p_UPD_mValue", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mValue"]) != null) hasUpdateParam = true;
             
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rElement", "p_UPD_rElement", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rElement"]) != null) hasUpdateParam = true;
             
            // Unlike Insert, rVariable has no null branch here. The row and column are handed to
            // the helper as they are.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rVariable", "p_UPD_rVariable", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rVariable"]) != null) hasUpdateParam = true;
             
            if (conn.State != ConnectionState.Open) conn.Open();
            // If no column was accepted, the procedure is not called, so the timestamp is not sent
            // either.
            if (hasUpdateParam) cmd.ExecuteNonQuery();
        }
         
        
        /// <summary>
        /// Optimistic concurrency is on by default.
        /// </summary>
        internal static void Delete(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuParameter dr, System.String C_UID, OracleConnection conn, OracleTransaction tx) {
             
            
            Delete(dr, C_UID, conn, tx, true);
        }
        
        /// <summary>
        /// C_UID comes in as an argument, and C_OID comes from the Original row version. That
        /// version remains readable for a row marked Deleted, where reading current values would
        /// throw.
        /// </summary>
        internal static void Delete(GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuParameter dr, System.String C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
             
            
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
             
            
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
             
            
            cmd.CommandText = "Nav_PCB_MenuParameter.DelC_MenuParameter";
             
            
            OracleParameter parameter = null;
             
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
            
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);

            if (useOptimisticConcurrencyControl)
                
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                
                parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
             
            if (conn.State != ConnectionState.Open) conn.Open();
            // Runs without any change check, unlike Update.
            cmd.ExecuteNonQuery();
        }
    }
}
