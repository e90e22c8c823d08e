namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
    using System;
    using System.Data;
    using System.Data.Common;

    using GALDALOR.BRIX.Basis;
    using global::Oracle.DataAccess.Client;

    /// <summary>
    /// DataAccessLayer that encapsulates data operations for the DataObject 'RActivity_child'.
    /// </summary>
    internal class RActivity_childDO
    {
        #region Standard CRUD methods

        /// <summary>
        ///  Inserts the RActivity_child data row into the database.
        /// </summary>
        internal static void Insert(DSWorkflow.RActivity_child dr, OracleConnection conn, OracleTransaction tx)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "connection");
            // The pair of parent and child identifiers is the whole row. Each is passed as a
            // 36-character string to the stored procedure, and there is no separate key or
            // timestamp column.
            BxAssert.ArgNotNull(dr, "data row");
 
            //---------------------------------- INSERT ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Activity_child.InsR_Activity_child";
            OracleParameter param = null;     // Just to take a local copy of certain return values..

            // Add all the parameters for the INSERT.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rParent",     OracleDbType.Varchar2,    36, dr.rParent);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rChild",      OracleDbType.Varchar2,    36, dr.rChild);

            // The connection is opened only when it is closed, so an open connection that carries
            // the supplied transaction is reused. The caller keeps ownership of it, and it stays
            // open after the call.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.ExecuteNonQuery();

            cmd.Dispose();
        } // End of Insert(..) {}


        /// <summary>
        /// Updates the RActivity_child data row in the database.
        /// </summary>
        internal static void Update(DSWorkflow.RActivity_child dr, OracleConnection conn, OracleTransaction tx)
        {
            // This overload always asks for the concurrency-checked path. Callers who want to
            // choose must use the four-argument form.
            Update(dr, conn, tx, true);
        } // End of Update(..) {}


        /// <summary>
        /// Updates the RActivity_child data row in the database.
        /// </summary>
        internal static void Update(DSWorkflow.RActivity_child dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            //---------------------------------- UPDATE ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Activity_child.UpdR_Activity_child";
 
            OracleParameter param = null;     // Just to take a local copy of certain return values..
            bool needToApplyUpdate = false;   // Indicates if we need to execute the UPDATE statement..
            System.Guid prevRowGuid = System.Guid.Empty;   // Generic structure to hold the previous Guid ..
            
            // Add individual input parameters; one each for both old and new value.
            prevRowGuid = (System.Guid)dr[dr.Table.Columns["rParent"], DataRowVersion.Original];
            // The old key values come from the Original version so the procedure can find the
            // stored link even when the new values change the key itself.
            param       = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rParent", OracleDbType.Varchar2, 36, prevRowGuid);
            prevRowGuid = (System.Guid)dr[dr.Table.Columns["rChild"], DataRowVersion.Original];
            param       = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rChild", OracleDbType.Varchar2, 36, prevRowGuid);

            // The new values follow the old ones, so the procedure receives four parameters: the
            // old pair locates the row and the new pair replaces it.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rParent", OracleDbType.Varchar2, 36, dr.rParent);
            if (prevRowGuid != dr.rParent) needToApplyUpdate = true;
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rChild", OracleDbType.Varchar2, 36, dr.rChild);
            if (prevRowGuid != dr.rChild) needToApplyUpdate = true;
            // The connection is opened before the change test, so its state after the call does
            // not depend on whether anything was written.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // When no change is detected the command is never executed, and an unchanged row costs
            // no round trip.
            if(needToApplyUpdate)
                cmd.ExecuteNonQuery();

        } // End of Update(..) {}


        /// <summary>
        /// Deletes the RActivity_child data row from the database.
        /// </summary>
        internal static void Delete(DSWorkflow.RActivity_child dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            // This overload always requests the concurrency-checked delete.
            Delete(dr, C_UID, conn, tx, true);
        } // End of Delete(..) {}


        /// <summary>
        /// Deletes the RActivity_child data row from the database.
        /// </summary>
        internal static void Delete(DSWorkflow.RActivity_child dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Check Preconditions:
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            
            //---------------------------------- DELETE ----------------------------------
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Activity_child.DelR_Activity_child";
 
            OracleParameter param = null;     // Just to take a local copy of certain return values..

            // Add all the parameters for the DELETE.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rParent", OracleDbType.Varchar2, 36, dr["rParent", DataRowVersion.Original]);
            // Both keys are read from the Original version, because a deleted DataRow throws when
            // its Current values are accessed.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rChild",  OracleDbType.Varchar2, 36, dr["rChild",  DataRowVersion.Original]);
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.ExecuteNonQuery();

            cmd.Dispose();
        } // End of Delete(..) {}

        #endregion  // End of Standard CRUD methods.

    } // End of class

} // End of namespace
