/*
 * Writes work item rows to an Oracle database through the insert, update and delete procedures of
 * the WF_PCB_WorkItem package. Each method checks its arguments and builds a stored-procedure
 * command on the caller's connection and transaction through DataObjectUtilityOracle. It then
 * opens the connection if needed and runs the command. Update and Delete also send a row
 * timestamp, taken from the row's original version or replaced by
 * DataObjectUtilityOracle.MaximumTimeStamp when the check is off; the short overloads always turn
 * it on.
 */
using System.Data;
using System.Data.Common;
using GALDALOR.BRIX.Basis;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
    /// <summary>
    /// Holds no state: every member is static and gets the row, connection and transaction it works
    /// on from the caller.
    /// </summary>
    internal class AWorkItemDO
    {
        internal static void Insert(
                DSWorkflow.AWorkItem dr,
                OracleConnection conn,
                OracleTransaction tx
            )
        {
            // Test prerequisites.
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
            // Create a command object and set it's properties.
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_WorkItem.InsA_WorkItem";
            OracleParameter param = null;
            // C_OID is sent and read back, so the procedure can return the id it stored; oidParam
            // keeps hold of this parameter after param is reused for the ones that follow.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            param.Direction = ParameterDirection.InputOutput;
            OracleParameter oidParam = param;
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 1024, dr.mDescription);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rWorkList", OracleDbType.Varchar2, 36, dr.rWorkList);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_rActivity", OracleDbType.Varchar2, 36, dr.rActivity);
            // The connection is opened only after all parameters are bound and is not closed by
            // this class, so the caller decides when it ends.
            if (!(conn.State == ConnectionState.Open)) conn.Open();
            cmd.ExecuteNonQuery();
            // The id comes back as text; a value that is no id text leaves the row as it is.
            System.Guid oid;
            if (System.Guid.TryParse(System.Convert.ToString(oidParam.Value), out oid)) dr.C_OID = oid;
            // Close and Dispose the command.
            cmd.Dispose();
        }
        internal static void Update(
                DSWorkflow.AWorkItem dr,
                OracleConnection conn,
                OracleTransaction tx
            )
        {
            // Short form that always passes true, so the timestamp sent is the one the row was
            // read with.
            AWorkItemDO.Update(dr,conn,tx,true);
        }
        internal static void Update(
                DSWorkflow.AWorkItem dr,
                OracleConnection conn,
                OracleTransaction tx,
                bool useOptimisticConcurrencyControl
            )
        {
            // Test prerequisites.
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            // Create a command object and set it's properties.
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_WorkItem.UpdA_WorkItem";
            OracleParameter param = null;
            bool hasUpdFields = false;

            // Update identifies the row by its current C_OID, unlike Delete, which uses the
            // original one.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            // With the check on, the timestamp comes from the row's Original version, the value as
            // loaded rather than any later edit; with it off, MaximumTimeStamp is sent in its
            // place.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(
                    cmd,
                    "p_C_TSTAMP",
                    OracleDbType.Raw,
                    8,
                    dr,
                    dr.Table.Columns["C_TSTAMP"],
                    DataRowVersion.Original
                    );
            else param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            // Each column is passed with a value name and a p_UPD_ name; a non-null result marks
            // that at least one field is sent, e.g. if only rWorkList gives non-null, hasUpdFields
            // ends true and the procedure runs.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mDescription"]) != null) hasUpdFields = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rWorkList", "p_UPD_rWorkList", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rWorkList"]) != null) hasUpdFields = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rActivity", "p_UPD_rActivity", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rActivity"]) != null) hasUpdFields = true;
            if (!(conn.State == ConnectionState.Open)) conn.Open();
            // With no update fields the procedure is not called at all, though the connection has
            // already been opened above.
            if (hasUpdFields)
                cmd.ExecuteNonQuery();
        }

        internal static void Delete(
                DSWorkflow.AWorkItem dr,
                string C_UID,
                OracleConnection conn,
                OracleTransaction tx
            )
        {
            // Short form that always turns the timestamp check on.
            AWorkItemDO.Delete(dr,C_UID,conn,tx,true);
        }

        internal static void Delete(
                DSWorkflow.AWorkItem dr,
                string C_UID,
                OracleConnection conn,
                OracleTransaction tx,
                bool useOptimisticConcurrencyControl
            )
        {
            // Test prerequisites.
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            // Create a command object and set it's properties.
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_WorkItem.DelA_WorkItem";
            OracleParameter param = null;

            // The id is read from the Original version because a DataRow marked Deleted throws
            // when its current values are read; C_UID is taken from the caller, not from the row.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);
            // Same timestamp choice as in Update: original value with the check on,
            // MaximumTimeStamp with it off.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(
                    cmd,
                    "p_C_TSTAMP",
                    OracleDbType.Raw,
                    8,
                    dr,
                    dr.Table.Columns["C_TSTAMP"],
                    DataRowVersion.Original
                    );
            else param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            if (!(conn.State == ConnectionState.Open)) conn.Open();
            cmd.ExecuteNonQuery();
            // Close and Dispose the command.
            cmd.Dispose();
        }

    }
}
