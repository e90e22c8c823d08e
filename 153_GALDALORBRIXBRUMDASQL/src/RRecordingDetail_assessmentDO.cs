using System.Data.SqlClient;
using System.Data;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA.SQL{
	#region RRecordingDetail_assessmentDO Class
	
	/// <summary>
	/// Insert/Update/Delete for Recording.RRecordingDetail_assessment
	/// <summary>
	internal class RRecordingDetail_assessmentDO:DOBase{	
		
		/// <summary>
		/// Insert a record into Recording.RRecordingDetail_assessment
		/// </summary>
		internal void Insert(RecordingData.RRecordingDetail_assessment dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			ArgNotNull(sqlConn,"connection");
			ArgNotNull(dr,"data row");
			
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsR_RecordingDetail_assessment";
			// insert the parameters
			SqlParameter _param = null;
			// Size 0 is passed for these uniqueidentifier values, while sibling classes pass 16.
			// The GUID type has a fixed size, so both forms take the same value.
			_param = AddParameter( "@rBasis", SqlDbType.UniqueIdentifier, 0, dr.rBasis );
			_param = AddParameter( "@rAssessment", SqlDbType.UniqueIdentifier, 0, dr.rAssessment );

			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
		}
		
		/// <summary>
		/// Delete a record into Recording.RRecordingDetail_assessment
		/// </summary>
		internal void Delete(RecordingData.RRecordingDetail_assessment dr,
			SqlConnection sqlConn, SqlTransaction tx)
		{
			// The flag is forwarded, but no timestamp is sent for this link row.
			Delete(dr, sqlConn, tx, true);
		}
/// <summary>
		/// Delete a record into Recording.RRecordingDetail_assessment
		/// </summary>
		internal void Delete(RecordingData.RRecordingDetail_assessment dr, 
			SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn,"sqlConn");
			ArgNotNull(dr,"data row");
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelR_RecordingDetail_assessment";
			// insert the parameters
			SqlParameter _param = null;
			// Original values are read because the caller hands over rows in the Deleted state.
			_param = AddParameter( "@rBasis", SqlDbType.UniqueIdentifier, 0, dr["rBasis", DataRowVersion.Original] );
			_param = AddParameter( "@rAssessment", SqlDbType.UniqueIdentifier, 0, dr["rAssessment", DataRowVersion.Original] );
			
			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
 
		}
	}
	#endregion RRecordingDetail_assessmentDO Class
}
