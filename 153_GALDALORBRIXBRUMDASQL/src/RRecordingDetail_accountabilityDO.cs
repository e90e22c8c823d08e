using System.Data.SqlClient;
using System.Data;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA.SQL{
	#region RRecordingDetail_accountabilityDO Class
	
	/// <summary>
	/// Insert/Update/Delete for Accountability.RRecordingDetail_accountability
	/// <summary>
	internal class RRecordingDetail_accountabilityDO:DOBase{	
		
		/// <summary>
		/// Insert a record into Accountability.RRecordingDetail_accountability
		/// </summary>
		internal void Insert(AccountabilityData.RRecordingDetail_accountabilityRow dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// This row is a pure pair of keys, so inserting the same pair twice depends on the
			// table's key to be rejected.
			ArgNotNull(sqlConn,"connection");
			ArgNotNull(dr,"data row");
			
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsR_RecordingDetail_accountability";
			// insert the parameters
			SqlParameter _param = null;
			_param = AddParameter( "@rRecording", SqlDbType.UniqueIdentifier, 16, dr.rRecording );
			_param = AddParameter( "@rAccountability", SqlDbType.UniqueIdentifier, 16, dr.rAccountability );

			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
		}
		
		/// <summary>
		/// Delete a record into Accountability.RRecordingDetail_accountability
		/// </summary>
		internal void Delete(AccountabilityData.RRecordingDetail_accountabilityRow dr,
			SqlConnection sqlConn, SqlTransaction tx)
		{
			// The flag is passed on but ignored, because link rows carry no timestamp.
			Delete(dr, sqlConn, tx, true);
		}
/// <summary>
		/// Delete a record into Accountability.RRecordingDetail_accountability
		/// </summary>
		internal void Delete(AccountabilityData.RRecordingDetail_accountabilityRow dr, 
			SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn,"sqlConn");
			ArgNotNull(dr,"data row");
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelR_RecordingDetail_accountability";
			// insert the parameters
			SqlParameter _param = null;
			// Both keys are read from the Original version, since this is the only version a
			// deleted row still has.
			_param = AddParameter( "@rRecording", SqlDbType.UniqueIdentifier, 16, dr["rRecording", DataRowVersion.Original] );
			_param = AddParameter( "@rAccountability", SqlDbType.UniqueIdentifier, 16, dr["rAccountability", DataRowVersion.Original] );
			
			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
 
		}
	}
	#endregion RRecordingDetail_accountabilityDO Class
}
