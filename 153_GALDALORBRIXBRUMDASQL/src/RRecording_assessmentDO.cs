/*
 * Writes assessment link rows through three stored procedures, one each for insert, update and
 * delete. Each method checks its arguments and creates a stored-procedure command on the given
 * connection and transaction. It then adds the key parameters, opens the connection if it is not
 * open yet, and executes. Insert takes the row's current key values and Delete its original ones.
 * Update sends both the old and the new pair.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class RRecording_assessmentDO : DOBase
	{
		#region	Insert method
		internal void Insert(RecordingData.RRecording_assessment dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			this.ArgNotNull(sqlConn, "connection");
			this.ArgNotNull(dr, "data row");

			// create command object
			SqlCommand cmd = this.CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsR_Recording_assessment";

			SqlParameter param = null;
			param = AddParameter("@rBasis",        SqlDbType.UniqueIdentifier, 0, dr.rBasis);
			param = AddParameter("@rAssessment",        SqlDbType.UniqueIdentifier, 0, dr.rAssessment);

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			this.Execute();	
		}	
		#endregion
		#region	Update methods
		internal void Update(RecordingData.RRecording_assessment dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// The short overload forwards to the four-argument one with the flag set to true.
			this.Update (dr, sqlConn, tx, true);
		}

		internal void Update(RecordingData.RRecording_assessment dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			this.ArgNotNull(sqlConn, "sqlConn");
			this.ArgNotNull(dr, "data row");

			// Create command
			SqlCommand cmd = this.CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);	
			cmd.CommandText = "SPXBMUpdR_Recording_assessment";

			// Add parameters
			SqlParameter param = null;
			
			Guid _rBasis = Guid.Empty;
			// The Original version holds the value before local edits, so a key changed from A to
			// B goes out as Old_rBasis A and New_rBasis B. A newly added row has no Original
			// version, so this read throws, and a DBNull value fails the Guid cast.
			_rBasis = ((Guid) (dr[dr.Table.Columns["rBasis"], DataRowVersion.Original]));
			param = AddParameter("@Old_rBasis",        SqlDbType.UniqueIdentifier, 0, _rBasis);
			Guid _rAssessment = Guid.Empty;
			_rAssessment = ((Guid) (dr[dr.Table.Columns["rAssessment"], DataRowVersion.Original]));
			param = AddParameter("@Old_rAssessment",        SqlDbType.UniqueIdentifier, 0, _rAssessment);
			param = AddParameter("@New_rBasis", SqlDbType.UniqueIdentifier,0, dr.rBasis);
			param = AddParameter("@New_rAssessment", SqlDbType.UniqueIdentifier,0, dr.rAssessment);

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			this.Execute();
		}
		#endregion
		#region	Delete methods
		internal void Delete(RecordingData.RRecording_assessment dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			this.Delete (dr, sqlConn, tx, true);
		}

		internal void Delete(RecordingData.RRecording_assessment dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{		
			this.ArgNotNull(sqlConn, "sqlConn");
			this.ArgNotNull(dr, "data row");

			// Create command
			SqlCommand cmd = this.CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelR_Recording_assessment";

			// Add parameters
			SqlParameter param = null;
			// Original values are read because a row marked deleted no longer exposes its current
			// values.
			param = AddParameter("@rBasis",        SqlDbType.UniqueIdentifier, 0, dr["rBasis", DataRowVersion.Original]);
			param = AddParameter("@rAssessment",        SqlDbType.UniqueIdentifier, 0, dr["rAssessment", DataRowVersion.Original]);

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			this.Execute();
		}
		#endregion
	}
}
