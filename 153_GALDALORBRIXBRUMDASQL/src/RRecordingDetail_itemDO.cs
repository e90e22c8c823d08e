using System.Data.SqlClient;
using System.Data;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA.SQL{
	#region RRecordingDetail_itemDO Class
	
	/// <summary>
	/// Insert/Update/Delete for Recording.RRecordingDetail_item
	/// <summary>
	internal class RRecordingDetail_itemDO:DOBase{	
		
		/// <summary>
		/// Insert a record into Recording.RRecordingDetail_item
		/// </summary>
		internal void Insert(RecordingData.RRecordingDetail_itemsRow dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			ArgNotNull(sqlConn,"connection");
			ArgNotNull(dr,"data row");
			
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsR_RecordingDetail_item";
			// insert the parameters
			SqlParameter _param = null;
			// This class takes RRecordingDetail_itemsRow; the insert procedure name ends in _item.
			_param = AddParameter( "@rRecording", SqlDbType.UniqueIdentifier, 16, dr.rRecording );
			_param = AddParameter( "@rItem", SqlDbType.UniqueIdentifier, 16, dr.rItem );

			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
		}
		
		/// <summary>
		/// Delete a record into Recording.RRecordingDetail_item
		/// </summary>
		internal void Delete(RecordingData.RRecordingDetail_itemsRow dr,
			SqlConnection sqlConn, SqlTransaction tx)
		{
			// The concurrency flag is passed on but not used, since the link carries no timestamp.
			Delete(dr, sqlConn, tx, true);
		}
/// <summary>
		/// Delete a record into Recording.RRecordingDetail_item
		/// </summary>
		internal void Delete(RecordingData.RRecordingDetail_itemsRow dr, 
			SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn,"sqlConn");
			ArgNotNull(dr,"data row");
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// The delete procedure name ends in _items while the insert name ends in _item; each
			// must match its procedure as the two are named.
			cmd.CommandText = "SPXBMDelR_RecordingDetail_items";
			// insert the parameters
			SqlParameter _param = null;
			_param = AddParameter( "@rRecording", SqlDbType.UniqueIdentifier, 16, dr["rRecording", DataRowVersion.Original] );
			_param = AddParameter( "@rItem", SqlDbType.UniqueIdentifier, 16, dr["rItem", DataRowVersion.Original] );
			
			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
 
		}
	}
	#endregion RRecordingDetail_itemDO Class
}
