using System.Data.SqlClient;
using System.Data;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA.SQL{
	#region RRecordingConcept_superTypeDO Class
	
	/// <summary>
	/// Insert/Update/Delete for RecordingKnownledge.RRecordingConcept_superType
	/// <summary>
	internal class RRecordingConcept_superTypeDO:DOBase{	
		
		/// <summary>
		/// Insert a record into RecordingKnownledge.RRecordingConcept_superType
		/// </summary>
		internal void Insert(RecordingKnownledgeData.RRecordingConcept_superType dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// This link table has only the two keys, so there is no Update method and no
			// timestamp; a change is made as a delete followed by an insert.
			ArgNotNull(sqlConn,"connection");
			ArgNotNull(dr,"data row");
			
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsR_RecordingConcept_superType";
			// insert the parameters
			SqlParameter _param = null;
			_param = AddParameter( "@rSuperType", SqlDbType.UniqueIdentifier, 16, dr.rSuperType );
			_param = AddParameter( "@rSubType", SqlDbType.UniqueIdentifier, 16, dr.rSubType );

			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
		}
		
		/// <summary>
		/// Delete a record into RecordingKnownledge.RRecordingConcept_superType
		/// </summary>
		internal void Delete(RecordingKnownledgeData.RRecordingConcept_superType dr,
			SqlConnection sqlConn, SqlTransaction tx)
		{
			// The flag is accepted for a uniform call shape, but this delete sends no timestamp,
			// so it has no effect here.
			Delete(dr, sqlConn, tx, true);
		}
/// <summary>
		/// Delete a record into RecordingKnownledge.RRecordingConcept_superType
		/// </summary>
		internal void Delete(RecordingKnownledgeData.RRecordingConcept_superType dr, 
			SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn,"sqlConn");
			ArgNotNull(dr,"data row");
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelR_RecordingConcept_superType";
			// insert the parameters
			SqlParameter _param = null;
			// The keys come from the Original version because the row is already marked deleted
			// when the facade passes it in.
			_param = AddParameter( "@rSuperType", SqlDbType.UniqueIdentifier, 16, dr["rSuperType", DataRowVersion.Original] );
			_param = AddParameter( "@rSubType", SqlDbType.UniqueIdentifier, 16, dr["rSubType", DataRowVersion.Original] );
			
			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
 
		}
	}
	#endregion RRecordingConcept_superTypeDO Class
}
