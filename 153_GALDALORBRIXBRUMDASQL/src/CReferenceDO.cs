/*
 * Writes CReference rows from PlanningData to SQL Server through stored procedures, with one
 * method each for insert, update and delete. doAdd registers a column-mapped parameter set on the
 * command field. Insert, Update and Delete each create a fresh stored-procedure command, fill its
 * parameters from the row through DOBase helpers, open the connection if it is not open and then
 * call Execute. Update and Delete send the row's original C_TSTAMP unless the caller opts out, and
 * their three-argument overloads always opt in. The caller owns the connection and transaction,
 * and nothing here commits, rolls back or closes them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA.SQL;
using static GALDALOR.BRIX.BRUM.DA.PlanningData;

namespace GALDALOR.BRIX.BRUM.DA.SQL {
    internal class CReferenceDO : DOBase {

     /// <summary>
     /// Each SqlParameter's last argument is its source column, the name ADO.NET uses to fill the
     /// parameter from a DataRow. The zero size on the unique-identifier parameters has no effect
     /// because that type has a fixed length.
     /// </summary>
     internal override void doAdd() {

        command.Parameters.Add(new SqlParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 16, "C_OID"));
        command.Parameters.Add(new SqlParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, "C_UID"));
        command.Parameters.Add(new SqlParameter("@rPlan", System.Data.SqlDbType.UniqueIdentifier, 0, "rPlan"));
        command.Parameters.Add(new SqlParameter("@rProtocolReference", System.Data.SqlDbType.UniqueIdentifier, 0, "rProtocolReference"));
        command.Parameters.Add(new SqlParameter("@rReferencedTask", System.Data.SqlDbType.UniqueIdentifier, 0, "rReferencedTask"));
        command.Parameters.Add(new SqlParameter("@rReferencedRecording", System.Data.SqlDbType.UniqueIdentifier, 0, "rReferencedRecording"));
        // The two varbinary columns are sized at 4000 bytes here, while Insert sends them with a
        // size of 380.
        command.Parameters.Add(new SqlParameter("@mDependents", System.Data.SqlDbType.VarBinary, 4000, "mDependents"));
        command.Parameters.Add(new SqlParameter("@mConsequents", System.Data.SqlDbType.VarBinary, 4000, "mConsequents"));
        command.Parameters.Add(new SqlParameter("@mDependentInfo", System.Data.SqlDbType.VarChar, 4000, "mDependentInfo"));
        command.Parameters.Add(new SqlParameter("@mConsequentInfo", System.Data.SqlDbType.VarChar, 4000, "mConsequentInfo"));

    }

            /// <summary>
            /// ArgNotNull checks the connection and the row before any command is built, and tx is
            /// passed on without a check.
            /// </summary>
            internal void Insert(CReference dr, SqlConnection sqlConn, SqlTransaction tx) {

                    ArgNotNull(sqlConn, "connection");
                    ArgNotNull(dr, "data row");

                SqlCommand dc = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
                dc.CommandText = "SPXBMInsC_Reference";

                SqlParameter p = null;

                p = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
                // InputOutput sends dr.C_OID in and also lets the stored procedure return a value
                // through the same parameter.
                p.Direction = System.Data.ParameterDirection.InputOutput;

                // C_UID is taken from the operating-system user name of the running process, not
                // from the row's own C_UID column.
                p = AddParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, System.Environment.UserName);

                p = AddParameter("@rPlan", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rPlan);

// For each optional reference, the Is...Null check chooses between sending null and reading the
// typed property, because by default a typed row property throws on a DBNull column.
if (dr.IsrProtocolReferenceNull()) { p = AddParameter("@rProtocolReference", System.Data.SqlDbType.UniqueIdentifier, 0, null); }
   else { p = AddParameter("@rProtocolReference", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rProtocolReference); }
if (dr.IsrReferencedTaskNull()) { p = AddParameter("@rReferencedTask", System.Data.SqlDbType.UniqueIdentifier, 0, null); }
   else { p = AddParameter("@rReferencedTask", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rReferencedTask); }
if (dr.IsrReferencedRecordingNull()) { p = AddParameter("@rReferencedRecording", System.Data.SqlDbType.UniqueIdentifier, 0, null); }
   else { p = AddParameter("@rReferencedRecording", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rReferencedRecording); }
// The binary columns are sent only when present: a null column leaves the parameter out of the
// call altogether instead of passing null.
if (!dr.IsmDependentsNull()) { p = AddParameter("@mDependents", System.Data.SqlDbType.VarBinary, 380, dr.mDependents); }
if (!dr.IsmConsequentsNull()) { p = AddParameter("@mConsequents", System.Data.SqlDbType.VarBinary, 380, dr.mConsequents); }

                // The connection is opened only after every parameter is built, and only if it is
                // not already open, so a connection that already carries tx is reused as it is.
                if (sqlConn.State != ConnectionState.Open)
                {
                    sqlConn.Open();
                }
                Execute();
            }
        /// <summary>
        /// Forwards with optimistic concurrency turned on.
        /// </summary>
        internal void Update(CReference dr, SqlConnection sqlConn, SqlTransaction tx) {

                Update(dr, sqlConn, tx, true);

        }

        /// <summary>
        /// Updates one row through SPXBMUpdC_Reference, taking C_OID and C_UID from the row's
        /// current values.
        /// </summary>
        internal void Update(CReference dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {

            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");

            SqlCommand dc = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            dc.CommandText = "SPXBMUpdC_Reference";

            SqlParameter p = null;

            p = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);

            p = AddParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);


            // With concurrency control on, the stamp is read from the Original row version, which
            // is its value before any local edits. With it off, the MaximumTimeStamp value is sent
            // in its place.
            if (useOptimisticConcurrencyControl) {
                p = AddTimeStampParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
             }
            else {
                p = AddParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);
            }

            // Each remaining column is passed to AddUpdateParameter with a value name, a matching
            // @UPD_ name, the row and its DataColumn, and that helper reads the row.
            p = AddUpdateParameter("@mTypecode", "@UPD_mTypecode", System.Data.SqlDbType.Char, 1, dr, dr.Table.Columns["mTypecode"]);

            p = AddUpdateParameter("@rProtocolReference", "@UPD_rProtocolReference", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rProtocolReference"]);

            p = AddUpdateParameter("@rReferencedTask", "@UPD_rReferencedTask", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rReferencedTask"]);

            p = AddUpdateParameter("@rPlan", "@UPD_rPlan", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rPlan"]);

            p = AddUpdateParameter("@rReferencedRecording", "@UPD_rReferencedRecording", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rReferencedRecording"]);

            if (sqlConn.State != ConnectionState.Open)
            {
                sqlConn.Open();
            }
            Execute();
        }

        /// <summary>
        /// Forwards with optimistic concurrency turned on.
        /// </summary>
        internal void Delete(CReference dr, SqlConnection sqlConn, SqlTransaction tx) {

            Delete(dr, sqlConn, tx, true);

        }

        internal void Delete(CReference dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {

            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");

            SqlCommand dc = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            dc.CommandText = "SPXBMDelC_Reference";

            SqlParameter p = null;

            // Key values come from the Original version because a row marked Deleted has no
            // Current version, and reading one would throw DeletedRowInaccessibleException.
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
