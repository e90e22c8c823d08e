/*
 * Writes one AFlow data row to an Oracle database through three stored procedures in the
 * WF_PCB_Flow package: one inserts, one updates and one deletes. Each method checks its arguments
 * and builds a stored-procedure command through DataObjectUtilityOracle, bound to the caller's
 * connection and transaction. It adds one parameter per column, opens the connection if it is not
 * already open, and runs the command. The caller owns the connection and transaction; these
 * methods may open a closed connection but never close it. The shorter Update and Delete overloads
 * pass true for optimistic concurrency, so by default the row's original C_TSTAMP goes with the
 * command.
 */
using System;
using System.Data;
using GALDALOR.BRIX.Basis;
using Oracle.DataAccess.Client;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;
namespace GALDALOR.BRIX.Workflow.DA.Oracle {
    /// <summary>
    /// DataObject <code>AFlow</code> for accessing Oracle database
    /// </summary>
    internal class AFlowDO {

        /// <summary>
        /// Passes the current value of every AFlow column to InsA_Flow, with no check of which
        /// columns changed.
        /// </summary>
        internal static void Insert(DSWorkflow.AFlow dr, OracleConnection conn, OracleTransaction tx) {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Flow.InsA_Flow";

            OracleParameter prm = null;

            // p_C_OID is marked input-output, but the method never reads the parameter back, so
            // any value the procedure returns does not reach the row.
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            prm.Direction = ParameterDirection.InputOutput;

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NVarchar2, 2047, dr.mDescription);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDependencyType", OracleDbType.Int32, 0, dr.mDependencyType);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDefaultSucessor", OracleDbType.Decimal, 1, dr.mDefaultSucessor);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mSuccessorCanStart", OracleDbType.Decimal, 1, dr.mSuccessorCanStart);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mSuccessorCanFinish", OracleDbType.Decimal, 1, dr.mSuccessorCanFinish);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_mLastChangedTime", OracleDbType.Date, 0, dr.mLastChangedTime);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rPredecessor", OracleDbType.Varchar2, 36, dr.rPredecessor);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_rSuccessor", OracleDbType.Varchar2, 36, dr.rSuccessor);

            // The connection is opened only when it is not already open, so a connection that is
            // in use under the caller's transaction is reused as it is.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();

            cmd.Dispose();

        }

        /// <summary>
        /// Uses optimistic concurrency control by default.
        /// </summary>
        internal static void Update(DSWorkflow.AFlow dr, OracleConnection conn, OracleTransaction tx) {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// Each AddUpdateParameter call gets the value parameter name, its paired p_UPD_ name and
        /// the row's column. Any non-null result marks the row as having something to update. If no
        /// call returns non-null, the procedure is never called.
        /// </summary>
        internal static void Update(DSWorkflow.AFlow dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Flow.UpdA_Flow";

            OracleParameter prm = null;
            bool rowWillBeUpdated = false;

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);

            // With concurrency control on, the stamp the row had when it was loaded
            // (DataRowVersion.Original) is sent. With it off,
            // DataObjectUtilityOracle.MaximumTimeStamp is sent in its place.
            if (useOptimisticConcurrencyControl)
                prm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],
                    DataRowVersion.Original);
            else
                prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 2047, dr, dr.Table.Columns["mDescription"]) != null)
                rowWillBeUpdated = true;

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDependencyType", "p_UPD_mDependencyType", OracleDbType.Int32, 0, dr, dr.Table.Columns["mDependencyType"]) != null)
                rowWillBeUpdated = true;

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDefaultSucessor", "p_UPD_mDefaultSucessor", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mDefaultSucessor"]) != null)
                rowWillBeUpdated = true;

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSuccessorCanStart", "p_UPD_mSuccessorCanStart", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mSuccessorCanStart"]) != null)
                rowWillBeUpdated = true;

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSuccessorCanFinish", "p_UPD_mSuccessorCanFinish", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mSuccessorCanFinish"]) != null)
                rowWillBeUpdated = true;

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLastChangedTime", "p_UPD_mLastChangedTime", OracleDbType.Date, 0, dr, dr.Table.Columns["mLastChangedTime"]) != null)
                rowWillBeUpdated = true;

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rPredecessor", "p_UPD_rPredecessor", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rPredecessor"]) != null)
                rowWillBeUpdated = true;

            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rSuccessor", "p_UPD_rSuccessor", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rSuccessor"]) != null)
                rowWillBeUpdated = true;

            // The connection is opened here even when the update below ends up skipped.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            // For example, if only mDescription changed and only that AddUpdateParameter call
            // returned non-null, the command runs once. If all eight calls returned null, no
            // database call is made.
            if (rowWillBeUpdated)
				cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// Uses optimistic concurrency control by default.
        /// </summary>
        internal static void Delete(DSWorkflow.AFlow dr, string C_UID, OracleConnection conn, OracleTransaction tx) {
            Delete(dr, C_UID, conn, tx, true);
        }


        /// <summary>
        /// The row is identified by its original C_OID, because a DataRow marked deleted exposes
        /// only its Original version. C_UID comes from the argument rather than from the row.
        /// </summary>
        internal static void Delete(DSWorkflow.AFlow dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Flow.DelA_Flow";

            OracleParameter prm = null;

            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
            prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);

            // Chooses the same timestamp as in Update: the original C_TSTAMP when concurrency
            // control is on, otherwise MaximumTimeStamp.
            if (useOptimisticConcurrencyControl)
                prm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],
                    DataRowVersion.Original);
            else
                prm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();

            cmd.Dispose();
        }

    }

}
