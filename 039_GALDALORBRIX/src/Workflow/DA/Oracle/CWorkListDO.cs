/*
 * Writes work list rows to an Oracle database through the insert, update and delete procedures of
 * the WF_PCB_WorkList package. The steps match the work item writer. Each method checks its
 * arguments, binds the row's columns as parameters of a stored-procedure command made by
 * DataObjectUtilityOracle on the caller's connection and transaction, opens the connection if
 * needed, and runs the command. Insert copies back the id the procedure returns. Update and Delete
 * pass a timestamp for the concurrency check, and the short overloads always enable it.
 */
using System.Data;
using System.Data.Common;
using GALDALOR.BRIX.Basis;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
    /// <summary>
    /// Has no fields; callers supply the row, connection and transaction on every call.
    /// </summary>
    internal class CWorkListDO
    {
        internal static void Insert(
                DSWorkflow.CWorkList dr,
                OracleConnection conn,
                OracleTransaction tx
            )
        {
            // Test prerequisites.
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
            // Create a command object and set it's properties.
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_WorkList.InsC_WorkList";
            OracleParameter param = null;
            // InputOutput lets the procedure hand back the id it assigned; oidParam keeps this
            // parameter once param moves on.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            param.Direction = ParameterDirection.InputOutput;
            OracleParameter oidParam = param;
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            // The name is sent as NVarchar2 of length 130 and the id as NVarchar2 of length 20;
            // these lengths must match the procedure's parameters.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleName", OracleDbType.NVarchar2, 130, dr.mResponsibleName);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2, 20, dr.mResponsibleId);
            // The connection is opened only when not already open and is left open afterwards for
            // the caller to manage.
            if (!(conn.State == ConnectionState.Open)) conn.Open();
            cmd.ExecuteNonQuery();
            // The id comes back as text; a value that is no id text leaves the row as it is.
            System.Guid oid;
            if (System.Guid.TryParse(System.Convert.ToString(oidParam.Value), out oid)) dr.C_OID = oid;
            // Close and Dispose the command.
            cmd.Dispose();
        }
        internal static void Update(
                DSWorkflow.CWorkList dr,
                OracleConnection conn,
                OracleTransaction tx
            )
        {
            // Delegates with useOptimisticConcurrencyControl set to true.
            CWorkListDO.Update(dr,conn,tx,true);
        }
        internal static void Update(
                DSWorkflow.CWorkList dr,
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
            cmd.CommandText = "WF_PCB_WorkList.UpdC_WorkList";
            OracleParameter param = null;
            bool hasUpdFields = false;

            // The row is found by its current C_OID and the caller's C_UID is taken from the row
            // itself.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            // The original timestamp is sent when the check is on; otherwise MaximumTimeStamp
            // takes its place.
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
            // A field counts as sent when AddUpdateParameter returns non-null; if both calls
            // return null, hasUpdFields stays false.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleName", "p_UPD_mResponsibleName", OracleDbType.NVarchar2, 130, dr, dr.Table.Columns["mResponsibleName"]) != null) hasUpdFields = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleId", "p_UPD_mResponsibleId", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mResponsibleId"]) != null) hasUpdFields = true;
            if (!(conn.State == ConnectionState.Open)) conn.Open();
            // Skips the call when nothing was added, so an unchanged row causes no database work.
            if (hasUpdFields)
                cmd.ExecuteNonQuery();
        }

        internal static void Delete(
                DSWorkflow.CWorkList dr,
                string C_UID,
                OracleConnection conn,
                OracleTransaction tx
            )
        {
            // Delegates with the timestamp check on.
            CWorkListDO.Delete(dr,C_UID,conn,tx,true);
        }

        internal static void Delete(
                DSWorkflow.CWorkList dr,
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
            cmd.CommandText = "WF_PCB_WorkList.DelC_WorkList";
            OracleParameter param = null;

            // A deleted DataRow only allows its Original values to be read, so the id comes from
            // that version, while C_UID comes from the argument.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);
            // Uses the original timestamp with the check on, MaximumTimeStamp with it off.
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
