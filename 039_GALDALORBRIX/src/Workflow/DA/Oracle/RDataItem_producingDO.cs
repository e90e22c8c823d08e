/*
 * Writes one RDataItem_producing row, made of an rUsing and an rProducing value, through insert,
 * update and delete stored procedures in the WF_PCB_DataItem_producing package. Each method checks
 * its arguments, builds a stored-procedure command bound to the caller's connection and
 * transaction, opens the connection if it is closed, and runs the command. No OID or timestamp
 * parameter is used here. Instead, updates send the original and new values of both columns, and
 * deletes send only the originals.
 */
using System;
using System.Data;
using GALDALOR.BRIX.Basis;
using Oracle.DataAccess.Client;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;
namespace GALDALOR.BRIX.Workflow.DA.Oracle {
    /// <summary>
    /// DataObject <code>RDataItem_producing</code> for accessing Oracle database
    /// </summary>
    internal class RDataItem_producingDO {

        /// <summary>
        /// Sends the two current column values to InsR_DataItem_producing.
        /// </summary>
        internal static void Insert(DSWorkflow.RDataItem_producing dr, OracleConnection conn, OracleTransaction tx) {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_DataItem_producing.InsR_DataItem_producing";

            OracleParameter prm = null;

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rUsing", OracleDbType.Varchar2, 36, dr.rUsing);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rProducing", OracleDbType.Varchar2, 36, dr.rProducing);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();

            cmd.Dispose();

        }

        internal static void Update(DSWorkflow.RDataItem_producing dr, OracleConnection conn, OracleTransaction tx) {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// Reads the original values of both columns and sends them beside the current ones. The
        /// procedure therefore receives four parameters: the two old values followed by the two new
        /// ones.
        /// </summary>
        internal static void Update(DSWorkflow.RDataItem_producing dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_DataItem_producing.UpdR_DataItem_producing";

            OracleParameter prm = null;
            bool rowWillBeUpdated = false;

            Guid oldValue = Guid.Empty;
            // The original value is cast straight to Guid, so a DBNull or non-Guid original makes
            // the cast throw before any command runs. oldValue is reused: it holds the original
            // rUsing here and the original rProducing from the next assignment on.
            oldValue = (System.Guid)dr[dr.Table.Columns["rUsing"], DataRowVersion.Original];

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rUsing", OracleDbType.Varchar2, 36, oldValue);

            oldValue = (System.Guid)dr[dr.Table.Columns["rProducing"], DataRowVersion.Original];

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_Old_rProducing", OracleDbType.Varchar2, 36, oldValue);

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rUsing", OracleDbType.Varchar2, 36, dr.rUsing);

            if (oldValue != dr.rUsing)
                rowWillBeUpdated = true;

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_New_rProducing", OracleDbType.Varchar2, 36, dr.rProducing);

            if (oldValue != dr.rProducing)
                rowWillBeUpdated = true;

            // The connection is opened even when the update below is skipped.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            // The command runs only when one of the comparisons above set rowWillBeUpdated.
            if (rowWillBeUpdated)
				cmd.ExecuteNonQuery();

        }

        internal static void Delete(DSWorkflow.RDataItem_producing dr, string C_UID, OracleConnection conn, OracleTransaction tx) {
            Delete(dr, C_UID, conn, tx, true);
        }


        /// <summary>
        /// Both column values are taken from DataRowVersion.Original, which a row marked deleted
        /// still exposes, so this works on rows already removed from their DataTable view.
        /// </summary>
        internal static void Delete(DSWorkflow.RDataItem_producing dr, string C_UID, OracleConnection conn,
            OracleTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_DataItem_producing.DelR_DataItem_producing";

            OracleParameter prm = null;

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rUsing", OracleDbType.Varchar2, 36, dr["rUsing", DataRowVersion.Original]);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rProducing", OracleDbType.Varchar2, 36, dr["rProducing", DataRowVersion.Original]);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();

            cmd.Dispose();
        }

    }

}
