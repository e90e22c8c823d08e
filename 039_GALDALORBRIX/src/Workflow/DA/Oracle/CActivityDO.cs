/*
 * Writes workflow activity rows from a typed DataSet to an Oracle database by calling the stored
 * procedures of the WF_PCB_Activity package: one each for insert, update and delete. Each method
 * checks its arguments and builds a stored-procedure command through DataObjectUtilityOracle on
 * the caller's connection and transaction. It binds the row's fields as typed, size-limited
 * parameters, opens the connection if it is not already open, and executes the command. Update and
 * delete take a timestamp from the row's Original version, or a fixed maximum timestamp when
 * optimistic concurrency is switched off. Update only executes if at least one column produced an
 * update parameter.
 */
namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
    using System;
    using System.Data;
    using System.Data.Common;
    using global::Oracle.DataAccess.Client;
    using GALDALOR.BRIX.Basis;
    using DaUtils = GALDALOR.BRIX.Basis.DataObjectUtilityOracle;
    /// <summary>
    /// Stateless data-access helper for one table: every member is static and works only on the
    /// row, connection and transaction handed in, so callers own the connection lifetime and the
    /// transaction boundaries.
    /// </summary>
    internal class CActivityDO
    {
        /// <summary>
        /// Inserts one activity row by passing every column of the row to the insert procedure. The
        /// row's current values are read directly. The five nullable columns at the end are tested
        /// first and sent as null when unset. If conn is null or dr is null, the BxAssert checks
        /// are reached before any command is built.
        /// </summary>
        internal static void Insert(DSWorkflow.CActivity dr,
            OracleConnection conn, OracleTransaction tx)
        {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DaUtils.CreateCommand(conn, tx,
                CommandType.StoredProcedure);
            // The procedure name is package-qualified, so the command resolves it inside the
            // WF_PCB_Activity package. This only works because CreateCommand was given
            // CommandType.StoredProcedure.
            cmd.CommandText = "WF_PCB_Activity.InsC_Activity";
            OracleParameter param = null;
            param = DaUtils.AddParameter(cmd, "p_C_OID",
                OracleDbType.Varchar2, 36, dr.C_OID);
            // InputOutput lets the insert procedure write a value back into this parameter. The
            // same parameter still carries the row's current C_OID into the call.
            param.Direction = ParameterDirection.InputOutput;
            param = DaUtils.AddParameter(cmd, "p_C_UID",
                OracleDbType.Varchar2, 100, dr.C_UID);
            param = DaUtils.AddParameter(cmd, "p_mAlias", OracleDbType.NVarchar2,
                36, dr.mAlias);
            param = DaUtils.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2,
                127, dr.mName);
            // CLOB-backed text columns such as comment and the config fields are added with size 0
            // rather than a character limit. Varchar2/NVarchar2 columns use explicit sizes
            // instead, for example 36 for OID-like fields and 127 for names.
            param = DaUtils.AddParameter(cmd, "p_mComment", OracleDbType.NClob,
                0, dr.mComment);
            param = DaUtils.AddParameter(cmd, "p_mLongName", OracleDbType.NVarchar2,
                127, dr.mLongName);
            param = DaUtils.AddParameter(cmd, "p_mStatus", OracleDbType.NVarchar2,
                127, dr.mStatus);
            param = DaUtils.AddParameter(cmd, "p_mIcon", OracleDbType.Varchar2,
                255, dr.mIcon);
            param = DaUtils.AddParameter(cmd, "p_mOrder", OracleDbType.Int32,
                0, dr.mOrder);
            // The yes/no flag columns are sent as Decimal with size 1. The same type and size are
            // used for every flag here and for the matching columns in Update.
            param = DaUtils.AddParameter(cmd, "p_mIsMandatory", OracleDbType.Decimal,
                1, dr.mIsMandatory);
            param = DaUtils.AddParameter(cmd, "p_mEnforceExclExec", OracleDbType.Decimal,
                1, dr.mEnforceExclExec);
            param = DaUtils.AddParameter(cmd, "p_mCanReExecute", OracleDbType.Decimal,
                1, dr.mCanReExecute);
            param = DaUtils.AddParameter(cmd, "p_mCanAutoComplete", OracleDbType.Decimal,
                1, dr.mCanAutoComplete);
            param = DaUtils.AddParameter(cmd, "p_mCanHaveWorkItem", OracleDbType.Decimal,
                1, dr.mCanHaveWorkItem);
            param = DaUtils.AddParameter(cmd, "p_mCLRType", OracleDbType.Varchar2,
                255, dr.mCLRType);
            param = DaUtils.AddParameter(cmd, "p_mConfig", OracleDbType.NClob,
                0, dr.mConfig);
            param = DaUtils.AddParameter(cmd, "p_mHelpCLRType",
                OracleDbType.Varchar2, 255, dr.mHelpCLRType);
            param = DaUtils.AddParameter(cmd, "p_mWebTool", OracleDbType.Varchar2,
                255, dr.mWebTool);
            param = DaUtils.AddParameter(cmd, "p_mWebConfig", OracleDbType.NClob,
                0, dr.mWebConfig);
            param = DaUtils.AddParameter(cmd, "p_mWebHelpTool",
                OracleDbType.Varchar2, 255, dr.mWebHelpTool);
            param = DaUtils.AddParameter(cmd, "p_mPreConditionCLRType",
                OracleDbType.Varchar2, 255, dr.mPreConditionCLRType);
            param = DaUtils.AddParameter(cmd, "p_mPreConditionConfig",
                OracleDbType.NVarchar2, 998, dr.mPreConditionConfig);
            param = DaUtils.AddParameter(cmd, "p_mPostConditionCLRType",
                OracleDbType.Varchar2, 255, dr.mPostConditionCLRType);
            param = DaUtils.AddParameter(cmd, "p_mPostConditionConfig",
                OracleDbType.NVarchar2, 998, dr.mPostConditionConfig);
            param = DaUtils.AddParameter(cmd, "p_mInTransitionType", OracleDbType.Int32,
                0, dr.mInTransitionType);
            param = DaUtils.AddParameter(cmd, "p_mOutTransitionType", OracleDbType.Int32,
                0, dr.mOutTransitionType);
            param = DaUtils.AddParameter(cmd, "p_mOutTransitionRule", OracleDbType.Int32,
                0, dr.mOutTransitionRule);
            param = DaUtils.AddParameter(cmd, "p_mExecuteAccessServiceId", OracleDbType.NVarchar2,
                127, dr.mExecuteAccessServiceId);
            param = DaUtils.AddParameter(cmd, "p_mExecutionState", OracleDbType.Int32,
                0, dr.mExecutionState);
            param = DaUtils.AddParameter(cmd, "p_mResponsibleName", OracleDbType.NVarchar2,
                130, dr.mResponsibleName);
            param = DaUtils.AddParameter(cmd, "p_mResponsibleUnitName", OracleDbType.NVarchar2,
                255, dr.mResponsibleUnitName);
            param = DaUtils.AddParameter(cmd, "p_mResponsibleUnitId", OracleDbType.NVarchar2,
                20, dr.mResponsibleUnitId);
            param = DaUtils.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2,
                20, dr.mResponsibleId);
            param = DaUtils.AddParameter(cmd, "p_mUnavNoAccess", OracleDbType.Decimal,
                1, dr.mUnavNoAccess);
            param = DaUtils.AddParameter(cmd, "p_mUnavOffline", OracleDbType.Decimal,
                1, dr.mUnavOffline);
            param = DaUtils.AddParameter(cmd, "p_rProjectInfo", OracleDbType.Varchar2,
                36, dr.rProjectInfo);
            // Typed DataSet property getters throw StrongTypingException when the column holds
            // DBNull. Each nullable column is therefore checked with its IsXxxNull method and
            // explicitly bound as null instead of reading the property. The pattern repeats for
            // mOfflineId, mDueDate, mLastCompletedTime and rDefaultRole.
            if (dr.IsmRootOIDNull())
                param = DaUtils.AddParameter(cmd, "p_mRootOID", OracleDbType.Varchar2,
                    36, null);
            else param = DaUtils.AddParameter(cmd, "p_mRootOID", OracleDbType.Varchar2,
                36, dr.mRootOID);
            if (dr.IsmOfflineIdNull())
                param = DaUtils.AddParameter(cmd, "p_mOfflineId", OracleDbType.Varchar2,
                    36, null);
            else param = DaUtils.AddParameter(cmd, "p_mOfflineId", OracleDbType.Varchar2,
                36, dr.mOfflineId);
            // The Date columns follow the same null pattern. When a value exists, the row's date
            // is passed through unchanged with size 0.
            if (dr.IsmDueDateNull())
                param = DaUtils.AddParameter(cmd, "p_mDueDate", OracleDbType.Date,
                    0, null);
            else param = DaUtils.AddParameter(cmd, "p_mDueDate", OracleDbType.Date,
                0, dr.mDueDate);
            if (dr.IsmLastCompletedTimeNull())
                param = DaUtils.AddParameter(cmd, "p_mLastCompletedTime", OracleDbType.Date,
                    0, null);
            else param = DaUtils.AddParameter(cmd, "p_mLastCompletedTime", OracleDbType.Date,
                0, dr.mLastCompletedTime);
            if (dr.IsrDefaultRoleNull())
                param = DaUtils.AddParameter(cmd, "p_rDefaultRole", OracleDbType.Varchar2,
                    36, null);
            else param = DaUtils.AddParameter(cmd, "p_rDefaultRole", OracleDbType.Varchar2,
                36, dr.rDefaultRole);
            // The connection is opened only when it is not already open, so a caller that opened
            // it (for example to begin tx) is not disturbed. Adding parameters before this point
            // does not need an open connection.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Runs the insert procedure. Any Oracle error propagates to the caller, and in that
            // case the Dispose on the next line is not reached.
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        /// <summary>
        /// Convenience overload that always uses optimistic concurrency by forwarding true as the
        /// last argument.
        /// </summary>
        internal static void Update(DSWorkflow.CActivity dr,
            OracleConnection conn, OracleTransaction tx)
        {
            Update(dr, conn, tx, true);
        }
        /// <summary>
        /// Updates one activity row through the update procedure, sending only columns for which
        /// AddUpdateParameter returns a non-null parameter. Each column is described by a value
        /// parameter and a matching p_UPD_ parameter. When useOptimisticConcurrencyControl is true,
        /// the row's Original C_TSTAMP is sent. Otherwise DaUtils.MaximumTimeStamp is bound in its
        /// place. The command is executed only when at least one column set callUpdate.
        /// </summary>
        internal static void Update(DSWorkflow.CActivity dr,
            OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DaUtils.CreateCommand(conn, tx,
                CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Activity.UpdC_Activity";
            OracleParameter param = null;
            // Starts false and is only ever set to true. A single non-null result from any
            // AddUpdateParameter call below is enough to make the procedure run.
            bool callUpdate = false;
            // The key is taken from the row's current C_OID value, unlike Delete, which reads the
            // Original version.
            param = DaUtils.AddParameter(cmd, "p_C_OID",
                OracleDbType.Varchar2, 36, dr.C_OID);
            param = DaUtils.AddParameter(cmd, "p_C_UID",
                OracleDbType.Varchar2, 100, dr.C_UID);
            // With concurrency control on, the timestamp comes from the Original version of
            // C_TSTAMP, meaning the value the row held when it was last accepted, not any value
            // edited since.
            if (useOptimisticConcurrencyControl)
                param = DaUtils.AddTimeStampParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],
                    DataRowVersion.Original);
            else param = DaUtils.AddParameter(cmd, "p_C_TSTAMP",
                OracleDbType.Raw, 8, DaUtils.MaximumTimeStamp);
            // AddUpdateParameter receives both parameter names, the type, the size, the row and
            // the DataColumn, so it can inspect the row itself. Only its null or non-null return
            // is used here, to decide whether the update is needed.
            if (DaUtils.AddUpdateParameter(cmd, "p_mAlias", "p_UPD_mAlias", OracleDbType.NVarchar2,
                36, dr, dr.Table.Columns["mAlias"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2,
                127, dr, dr.Table.Columns["mName"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mComment", "p_UPD_mComment", OracleDbType.NClob,
                0, dr, dr.Table.Columns["mComment"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mLongName", "p_UPD_mLongName", OracleDbType.NVarchar2,
                127, dr, dr.Table.Columns["mLongName"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mStatus", "p_UPD_mStatus", OracleDbType.NVarchar2,
                127, dr, dr.Table.Columns["mStatus"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mIcon", "p_UPD_mIcon", OracleDbType.Varchar2,
                255, dr, dr.Table.Columns["mIcon"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mOrder", "p_UPD_mOrder", OracleDbType.Int32,
                0, dr, dr.Table.Columns["mOrder"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mIsMandatory", "p_UPD_mIsMandatory", OracleDbType.Decimal,
                1, dr, dr.Table.Columns["mIsMandatory"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mEnforceExclExec", "p_UPD_mEnforceExclExec", OracleDbType.Decimal,
                1, dr, dr.Table.Columns["mEnforceExclExec"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mCanReExecute", "p_UPD_mCanReExecute", OracleDbType.Decimal,
                1, dr, dr.Table.Columns["mCanReExecute"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mCanAutoComplete", "p_UPD_mCanAutoComplete", OracleDbType.Decimal,
                1, dr, dr.Table.Columns["mCanAutoComplete"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mCanHaveWorkItem", "p_UPD_mCanHaveWorkItem", OracleDbType.Decimal,
                1, dr, dr.Table.Columns["mCanHaveWorkItem"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mCLRType", "p_UPD_mCLRType", OracleDbType.Varchar2,
                255, dr, dr.Table.Columns["mCLRType"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mConfig", "p_UPD_mConfig", OracleDbType.NClob,
                0, dr, dr.Table.Columns["mConfig"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mHelpCLRType", "p_UPD_mHelpCLRType", OracleDbType.Varchar2,
                255, dr, dr.Table.Columns["mHelpCLRType"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mWebTool", "p_UPD_mWebTool", OracleDbType.Varchar2,
                255, dr, dr.Table.Columns["mWebTool"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mWebConfig", "p_UPD_mWebConfig", OracleDbType.NClob,
                0, dr, dr.Table.Columns["mWebConfig"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mWebHelpTool", "p_UPD_mWebHelpTool", OracleDbType.Varchar2,
                255, dr, dr.Table.Columns["mWebHelpTool"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mPreConditionCLRType", "p_UPD_mPreConditionCLRType", OracleDbType.Varchar2,
                255, dr, dr.Table.Columns["mPreConditionCLRType"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mPreConditionConfig", "p_UPD_mPreConditionConfig", OracleDbType.NVarchar2,
                998, dr, dr.Table.Columns["mPreConditionConfig"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mPostConditionCLRType", "p_UPD_mPostConditionCLRType", OracleDbType.Varchar2,
                255, dr, dr.Table.Columns["mPostConditionCLRType"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mPostConditionConfig", "p_UPD_mPostConditionConfig", OracleDbType.NVarchar2,
                998, dr, dr.Table.Columns["mPostConditionConfig"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mInTransitionType", "p_UPD_mInTransitionType", OracleDbType.Int32,
                0, dr, dr.Table.Columns["mInTransitionType"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mOutTransitionType", "p_UPD_mOutTransitionType", OracleDbType.Int32,
                0, dr, dr.Table.Columns["mOutTransitionType"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mOutTransitionRule", "p_UPD_mOutTransitionRule", OracleDbType.Int32,
                0, dr, dr.Table.Columns["mOutTransitionRule"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mExecuteAccessServiceId", "p_UPD_mExecuteAccessServiceId", OracleDbType.NVarchar2,
                127, dr, dr.Table.Columns["mExecuteAccessServiceId"]) != null)
                callUpdate = true;
            // mRootOID and mOfflineId are handled by AddUpdateParameter like every other column,
            // with no IsXxxNull check. This differs from Insert, which tests them for null before
            // binding.
            if (DaUtils.AddUpdateParameter(cmd, "p_mRootOID", "p_UPD_mRootOID", OracleDbType.Varchar2,
                36, dr, dr.Table.Columns["mRootOID"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mOfflineId", "p_UPD_mOfflineId", OracleDbType.Varchar2,
                36, dr, dr.Table.Columns["mOfflineId"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mExecutionState", "p_UPD_mExecutionState", OracleDbType.Int32,
                0, dr, dr.Table.Columns["mExecutionState"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mResponsibleName", "p_UPD_mResponsibleName", OracleDbType.NVarchar2,
                130, dr, dr.Table.Columns["mResponsibleName"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mResponsibleUnitName", "p_UPD_mResponsibleUnitName", OracleDbType.NVarchar2,
                255, dr, dr.Table.Columns["mResponsibleUnitName"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mResponsibleUnitId", "p_UPD_mResponsibleUnitId", OracleDbType.NVarchar2,
                20, dr, dr.Table.Columns["mResponsibleUnitId"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mResponsibleId", "p_UPD_mResponsibleId", OracleDbType.NVarchar2,
                20, dr, dr.Table.Columns["mResponsibleId"]) != null)
                callUpdate = true;
            // Date columns go through the same helper with size 0, matching how Insert binds them.
            if (DaUtils.AddUpdateParameter(cmd, "p_mDueDate", "p_UPD_mDueDate", OracleDbType.Date,
                0, dr, dr.Table.Columns["mDueDate"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mLastCompletedTime", "p_UPD_mLastCompletedTime", OracleDbType.Date,
                0, dr, dr.Table.Columns["mLastCompletedTime"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mUnavNoAccess", "p_UPD_mUnavNoAccess", OracleDbType.Decimal,
                1, dr, dr.Table.Columns["mUnavNoAccess"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_mUnavOffline", "p_UPD_mUnavOffline", OracleDbType.Decimal,
                1, dr, dr.Table.Columns["mUnavOffline"]) != null)
                callUpdate = true;
            if (DaUtils.AddUpdateParameter(cmd, "p_rProjectInfo", "p_UPD_rProjectInfo", OracleDbType.Varchar2,
                36, dr, dr.Table.Columns["rProjectInfo"]) != null)
                callUpdate = true;
            // rDefaultRole is the last column checked. After this call, callUpdate reflects all of
            // the columns above.
            if (DaUtils.AddUpdateParameter(cmd, "p_rDefaultRole", "p_UPD_rDefaultRole", OracleDbType.Varchar2,
                36, dr, dr.Table.Columns["rDefaultRole"]) != null)
                callUpdate = true;
            // The connection is opened here even when callUpdate is false, so a call with nothing
            // to update still leaves a closed connection open afterwards.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // When no column produced an update parameter, the procedure is skipped entirely. No
            // round trip is made, and no timestamp comparison happens inside the procedure for
            // that row.
            if (callUpdate)
                cmd.ExecuteNonQuery();
            // The command is disposed on both paths, whether or not it was executed.
            cmd.Dispose();
        }
        /// <summary>
        /// Convenience overload that always uses optimistic concurrency by forwarding true as the
        /// last argument.
        /// </summary>
        internal static void Delete(DSWorkflow.CActivity dr,
            string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }
        /// <summary>
        /// Deletes one activity row through the delete procedure, sending only the key, the C_UID
        /// passed by the caller and a timestamp. Unlike Insert and Update, C_UID comes from the
        /// argument rather than from the row. The timestamp choice is the same as in Update: the
        /// Original C_TSTAMP when concurrency control is on, or DaUtils.MaximumTimeStamp when it is
        /// off.
        /// </summary>
        internal static void Delete(DSWorkflow.CActivity dr,
            string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DaUtils.CreateCommand(conn, tx,
                CommandType.StoredProcedure);
            cmd.CommandText = "WF_PCB_Activity.DelC_Activity";
            OracleParameter param = null;
            // A row marked Deleted throws DeletedRowInaccessibleException when its Current version
            // is read. The key is therefore read with DataRowVersion.Original, which stays
            // readable after DataRow.Delete.
            param = DaUtils.AddParameter(cmd, "p_C_OID",
                OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);
            param = DaUtils.AddParameter(cmd, "p_C_UID",
                OracleDbType.Varchar2, 100, C_UID);
            // Same concurrency switch as in Update. The Original C_TSTAMP is used when the flag is
            // true, and the constant maximum timestamp is used otherwise.
            if (useOptimisticConcurrencyControl)
                param = DaUtils.AddTimeStampParameter(cmd, "p_C_TSTAMP",
                    OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],
                    DataRowVersion.Original);
            else param = DaUtils.AddParameter(cmd, "p_C_TSTAMP",
                OracleDbType.Raw, 8, DaUtils.MaximumTimeStamp);
            // Opens the connection only if needed, as in Insert and Update, so an open connection
            // carrying tx is reused as is.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Always runs the delete procedure. There is no flag check here, so every call makes
            // one round trip.
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
    }
}
