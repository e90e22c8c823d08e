/*
 * Inserts, updates and deletes CSuspension rows from PlanningData through three stored procedures,
 * using a connection and transaction supplied by the caller. Each method checks its arguments and
 * builds a fresh stored-procedure command. It then adds parameters from the row through DOBase
 * helpers, opens the connection only if it is not open, and calls Execute. Update and Delete turn
 * on optimistic concurrency through their three-argument overloads, and these methods close
 * nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA.SQL;
using static GALDALOR.BRIX.BRUM.DA.PlanningData;

namespace GALDALOR.BRIX.BRUM.DA.SQL {
    internal class CSuspensionDO : DOBase {


            internal void Insert(CSuspension dr, SqlConnection sqlConn, SqlTransaction tx) {

                    ArgNotNull(sqlConn, "connection");
                    ArgNotNull(dr, "data row");

                SqlCommand dc = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
                dc.CommandText = "SPXBMInsC_Suspension";

                SqlParameter p = null;

                p = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
                // InputOutput sends the row's C_OID in and lets the stored procedure hand a value
                // back through @C_OID.
                p.Direction = System.Data.ParameterDirection.InputOutput;

                // Unlike CReferenceDO.Insert, this method takes C_UID from the row itself.
                p = AddParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);

                p = AddParameter("@mName", System.Data.SqlDbType.VarChar, 80, dr.mName);

                p = AddParameter("@mSuspendedOn", System.Data.SqlDbType.DateTime, 0, dr.mSuspendedOn);

                p = AddParameter("@rTask", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rTask);

// Only the lifted-on date is checked for null. A null column sends null, and otherwise its typed
// property is read. Every other column is read through its typed property directly.
if (dr.IsmSuspensionLiftedOnNull()) { p = AddParameter("@mSuspensionLiftedOn", System.Data.SqlDbType.DateTime, 0, null); }
   else { p = AddParameter("@mSuspensionLiftedOn", System.Data.SqlDbType.DateTime, 0, dr.mSuspensionLiftedOn); }

                // The connection is opened only when it is not already open, after all parameters
                // exist, and this method leaves it open.
                if (sqlConn.State != ConnectionState.Open)
                {
                    sqlConn.Open();
                }
                Execute();
            }
        /// <summary>
        /// Forwards with optimistic concurrency turned on.
        /// </summary>
        internal void Update(CSuspension dr, SqlConnection sqlConn, SqlTransaction tx) {

                Update(dr, sqlConn, tx, true);

        }

        internal void Update(CSuspension dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {

            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");

            SqlCommand dc = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            dc.CommandText = "SPXBMUpdC_Suspension";

            SqlParameter p = null;

            p = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);

            p = AddParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);


            // The Original version holds the stamp as it was loaded with the row. Sending
            // MaximumTimeStamp instead is the opt-out path.
            if (useOptimisticConcurrencyControl) {
                p = AddTimeStampParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
             }
            else {
                p = AddParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);
            }

            // Each data column goes to AddUpdateParameter with its value name, its @UPD_ name and
            // its DataColumn. mName keeps the same 80-character size that Insert uses.
            p = AddUpdateParameter("@mName", "@UPD_mName", System.Data.SqlDbType.VarChar, 80, dr, dr.Table.Columns["mName"]);

            p = AddUpdateParameter("@mSuspendedOn", "@UPD_mSuspendedOn", System.Data.SqlDbType.DateTime, 0, dr, dr.Table.Columns["mSuspendedOn"]);

            p = AddUpdateParameter("@mSuspensionLiftedOn", "@UPD_mSuspensionLiftedOn", System.Data.SqlDbType.DateTime, 0, dr, dr.Table.Columns["mSuspensionLiftedOn"]);

            p = AddUpdateParameter("@rTask", "@UPD_rTask", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rTask"]);

            if (sqlConn.State != ConnectionState.Open)
            {
                sqlConn.Open();
            }
            Execute();
        }

        /// <summary>
        /// Forwards with optimistic concurrency turned on.
        /// </summary>
        internal void Delete(CSuspension dr, SqlConnection sqlConn, SqlTransaction tx) {

            Delete(dr, sqlConn, tx, true);

        }

        internal void Delete(CSuspension dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {

            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");

            SqlCommand dc = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            dc.CommandText = "SPXBMDelC_Suspension";

            SqlParameter p = null;

            // Both key values are read from the Original version because a Deleted row has no
            // Current version to read.
            p = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID",DataRowVersion.Original]);

            p = AddParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, dr["C_UID",DataRowVersion.Original]);

            if (useOptimisticConcurrencyControl) {
                p = AddTimeStampParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
             }
            else {
                p = AddParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, MaximumTimeStamp);
            }

            if (sqlConn.State != ConnectionState.Open)
            {
                sqlConn.Open();
            }
            Execute();
        }


    }
}
