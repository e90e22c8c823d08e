/*
 * Writes audit-log rows from the in-memory security data set to Oracle through stored procedures,
 * following the same insert, update and delete pattern as the SQL Server data objects. Each method
 * builds a stored-procedure command via DataObjectUtilityOracle on the caller's connection and
 * transaction, binds parameters named with a p_ prefix, opens the connection if it is closed, runs
 * the command and disposes it. Identifiers and timestamps go as Raw values of 16 and 8 bytes, and
 * BindByName is set before each execution so parameters are matched by name.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
    /// <summary>
    /// Static data-access helper for the CAuditLog table; it holds no state and works only on the
    /// arguments passed in.
    /// </summary>
    internal class CAuditLogDO
    {
        /// <summary>Creates a row in the database. </summary>
        /// <param name="dr">The data row to insert.</param>
        /// <param name="conn">The connection to use.</param>
        /// <param name="tx"></param>
        internal static void Insert(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CAuditLog dr, OracleConnection conn, OracleTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            // Create the command and set its properties.		
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsC_AuditLog";

            // Add the input parameters.
            OracleParameter param = null;
            // The object id is bound as a 16-byte Raw value and made InputOutput so the procedure
            // can return a value through it; the method does not copy that value back.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
            param.Direction = ParameterDirection.InputOutput;
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOperation", OracleDbType.Int32, 0, dr.mOperation);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mAuditedObject", OracleDbType.Int32, 0, dr.mAuditedObject);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mObjectName", OracleDbType.NVarchar2, 260, dr.mObjectName);
            // mGuid1 is read directly, while mGuid2 below is checked for null first and bound as a
            // null Raw value when empty.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mGuid1", OracleDbType.Raw, 16, dr.mGuid1);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mValue", OracleDbType.NVarchar2, 4000, dr.mValue);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mApplication", OracleDbType.NVarchar2, 200, dr.mApplication);
            // p_mGuid2 is added last, out of column order, and this only works because BindByName
            // is set before execution.
            if (!dr.IsmGuid2Null()) 
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_mGuid2", OracleDbType.Raw, 16, dr.mGuid2);
            else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_mGuid2", OracleDbType.Raw, 16, null);


            // The connection is opened only if it is closed and is left open for the caller.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Oracle commands bind by position by default; setting BindByName makes the p_ names
            // match the procedure's parameter names whatever order they were added in.
            cmd.BindByName = true;
            cmd.ExecuteNonQuery();
            // Dispose is reached only after a successful execute.
            cmd.Dispose();
        }

        /// <summary>Updates a row in the database.  This uses optimistic concurrency checking.</summary>
        /// <param name="dr"></param>
        /// <param name="conn"></param>
        /// <param name="tx"></param>
        internal static void Update(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CAuditLog dr, OracleConnection conn, OracleTransaction tx)
        {
            // Calling without the flag always turns on optimistic concurrency.
            Update(dr, conn, tx, true);
        }

        internal static void Update(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CAuditLog dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            // Create the command and set its properties.
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdC_AuditLog";

            // Add the input parameters.
            OracleParameter param = null;
            // Becomes true as soon as any AddUpdateParameter call returns a non-null parameter,
            // and it alone decides whether the procedure runs.
            bool _UPD_any = false;

            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);

            // With concurrency on, the Original C_TSTAMP is bound as an 8-byte Raw value. With it
            // off, DataObjectUtilityOracle.MaximumTimeStamp is sent instead.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP"
                                                        , OracleDbType.Raw, 8
                                                        , dr, dr.Table.Columns["C_TSTAMP"]
                                                        , System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            // Each column gets a value parameter and a p_UPD_ partner. Here, unlike Insert, mGuid2
            // gets no separate null check and is passed like the other columns.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOperation", "p_UPD_mOperation", OracleDbType.Int32, 0, dr, dr.Table.Columns["mOperation"]) != null)
                _UPD_any = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mAuditedObject", "p_UPD_mAuditedObject", OracleDbType.Int32, 0, dr, dr.Table.Columns["mAuditedObject"]) != null)
                _UPD_any = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mObjectName", "p_UPD_mObjectName", OracleDbType.NVarchar2, 260, dr, dr.Table.Columns["mObjectName"]) != null)
                _UPD_any = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mGuid1", "p_UPD_mGuid1", OracleDbType.Raw, 16, dr, dr.Table.Columns["mGuid1"]) != null)
                _UPD_any = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mGuid2", "p_UPD_mGuid2", OracleDbType.Raw, 16, dr, dr.Table.Columns["mGuid2"]) != null)
                _UPD_any = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mValue", "p_UPD_mValue", OracleDbType.NVarchar2, 4000, dr, dr.Table.Columns["mValue"]) != null)
                _UPD_any = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mApplication", "p_UPD_mApplication", OracleDbType.NVarchar2, 200, dr, dr.Table.Columns["mApplication"]) != null)
                _UPD_any = true;

            // The connection is opened before the flag is tested, so it may be left open even when
            // nothing is sent.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // BindByName is set only on this path, because the command is executed only when at
            // least one column parameter was added.
            if (_UPD_any)
            {
                cmd.BindByName = true;
                cmd.ExecuteNonQuery();
            }
            // The command is disposed whether or not it was executed.
            cmd.Dispose();
        }

        /// <summary>Deletes a row in the database.  This uses optimistic concurrency checking.</summary>
        /// <param name="dr"></param>
        /// <param name="C_UID"></param>
        /// <param name="conn"></param>
        /// <param name="tx"></param>
        internal static void Delete(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CAuditLog dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        /// <summary>Deletes a row in the database.  This uses optimistic concurrency checking.</summary>
        /// <param name="dr"></param>
        /// <param name="C_UID"></param>
        /// <param name="conn"></param>
        /// <param name="tx"></param>
        /// <param name="useOptimisticConcurrencyControl"></param>
        internal static void Delete(global::GALDALOR.BRIX.Security.Internal.DSSecurity.CAuditLog dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            // Create the command and set its properties.
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, System.Data.CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelC_AuditLog";

            // Add the input parameters.
            OracleParameter param = null;
            // The key is read from the Original version because a deleted DataRow throws when its
            // current values are read; C_UID comes from the separate argument.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.NVarchar2, 100, C_UID);
            // This is the same timestamp choice as in Update: the Original C_TSTAMP when
            // concurrency is on, MaximumTimeStamp when it is off.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP"
                                                        , OracleDbType.Raw, 8
                                                        , dr, dr.Table.Columns["C_TSTAMP"]
														, System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Name binding is set before the delete runs, so parameters match the procedure by
            // name.
            cmd.BindByName = true;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
    }
}
