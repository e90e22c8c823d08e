/*
 * Inserts, updates and deletes links between a start function and a recording concept, working on
 * untyped DataRows read by column name. The link's key is the pair of its two reference columns.
 * Insert sends their current values, Delete their Original values, and Update sends both, so the
 * procedure receives the pair as it was and as it is now. Every method opens the connection when
 * needed and then calls Execute, which takes no arguments and runs the command built by
 * CreateNewCommand and the AddParameter calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA.SQL;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    internal class RStartFunction_recordingConceptDO : DOBase
    {
        #region CRUD methods

        internal void Insert(DataRow dr, SqlConnection sqlConn, SqlTransaction tx)
        {
            ArgNotNull(sqlConn, "connection");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMInsR_StartFunction_recordingConcept";
            SqlParameter parameter = null;
            
            parameter = AddParameter("@rReferencedStartFunction", SqlDbType.UniqueIdentifier, 0, dr["rReferencedStartFunction"]);
            parameter = AddParameter("@rRecordingConcept", SqlDbType.UniqueIdentifier, 0, dr["rRecordingConcept"]);
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();       
        }

        internal void Update(DataRow dr, SqlConnection sqlConn, SqlTransaction tx )
        {
            Update(dr, sqlConn, tx, true);
        }

        internal void Update(DataRow dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMUpdR_StartFunction_recordingConcept";
            SqlParameter parameter = null;
            
            // original primary key value
            Guid oldKeyValue = Guid.Empty;
            // The cast throws if the Original value is DBNull, and reading Original throws for an
            // added row whose changes were never accepted, so Update needs a row that was loaded
            // or accepted first.
            oldKeyValue = (Guid)dr[dr.Table.Columns["rReferencedStartFunction"], DataRowVersion.Original];
            parameter = AddParameter("@Old_rReferencedStartFunction", SqlDbType.UniqueIdentifier, 0, oldKeyValue);
            oldKeyValue = (Guid)dr[dr.Table.Columns["rRecordingConcept"], DataRowVersion.Original];
            parameter = AddParameter("@Old_rRecordingConcept", SqlDbType.UniqueIdentifier, 0, oldKeyValue);
            
            // proposed primary key value
            parameter = AddParameter("@New_rReferencedStartFunction", SqlDbType.UniqueIdentifier, 0, dr["rReferencedStartFunction"]);
            // Example: if only rRecordingConcept changes from A to B for start function S, the old
            // pair sent is (S, A) and the new pair (S, B), with S the same in both.
            parameter = AddParameter("@New_rRecordingConcept", SqlDbType.UniqueIdentifier, 0, dr["rRecordingConcept"]);
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();            
        }

        internal void Delete(DataRow dr, SqlConnection sqlConn, SqlTransaction tx )
        {
            Delete(dr, sqlConn, tx, true);
        }

        internal void Delete(DataRow dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMDelR_StartFunction_recordingConcept";
            SqlParameter parameter = null;
            
            // A deleted row keeps only its Original version, so both keys are read from it.
            parameter = AddParameter("@rReferencedStartFunction", SqlDbType.UniqueIdentifier, 0, dr["rReferencedStartFunction", DataRowVersion.Original]);
            parameter = AddParameter("@rRecordingConcept", SqlDbType.UniqueIdentifier, 0, dr["rRecordingConcept", DataRowVersion.Original]);
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();            
        }

        #endregion
    }
}
