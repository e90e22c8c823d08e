/*
 * Inserts and deletes links between a qualitative recording protocol and a possible recording
 * concept through two stored procedures. A link is identified only by its two unique identifier
 * columns, so neither procedure is sent a timestamp. Each method checks its arguments, builds the
 * command, adds the two keys, opens the connection when it is closed and calls Execute, which
 * takes no arguments and runs what the base class built.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA.SQL;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    internal class RQualitativeRecordingProtocol_possibleRecordingConceptDO : DOBase
    {
        #region CRUD methods

        internal void Insert(RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConcept dr, SqlConnection sqlConn, SqlTransaction tx)
        {
            ArgNotNull(sqlConn, "connection");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMInsR_QualitativeRecordingProtocol_possibleRecordingConcept";
            SqlParameter parameter = null;
            
			// The insert takes both keys from the row's current values.
			parameter = AddParameter("@rQualitativeRecordingProtocol", SqlDbType.UniqueIdentifier, 16, dr.rQualitativeRecordingProtocol);
			parameter = AddParameter("@rPossibleRecordingConcept", SqlDbType.UniqueIdentifier, 16, dr.rPossibleRecordingConcept);
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();       
        }

        internal void Delete(RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConcept dr, SqlConnection sqlConn, SqlTransaction tx)
        {
            // The three-argument form passes true for the concurrency flag.
            Delete(dr, sqlConn, tx, true);
        }

        internal void Delete(RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConcept dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMDelR_QualitativeRecordingProtocol_possibleRecordingConcept";
            SqlParameter parameter = null;
            
			// A deleted row keeps only its Original version, so both keys are read from it;
			// reading Current would throw.
			parameter = AddParameter("@rQualitativeRecordingProtocol", SqlDbType.UniqueIdentifier, 16, dr["rQualitativeRecordingProtocol", DataRowVersion.Original]);
			parameter = AddParameter("@rPossibleRecordingConcept", SqlDbType.UniqueIdentifier, 16, dr["rPossibleRecordingConcept", DataRowVersion.Original]);
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();            
        }

        #endregion
    }
}
