/*
 * Inserts and deletes rows that link a recording to an item through stored procedures. Both
 * methods check the connection and row, then build a stored-procedure command on the given
 * connection and transaction. They add the recording and item keys as 16-byte UniqueIdentifier
 * parameters, open the connection when it is not already open, and execute.
 */
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class RRecording_itemDO : DOBase
	{
		#region	Insert method
		internal void Insert(RecordingData.RRecording_itemsRow dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			this.ArgNotNull(sqlConn, "connection");
			this.ArgNotNull(dr, "data row");

			// create command object
			SqlCommand cmd = this.CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMIns_RRecordingItem";

			SqlParameter param = null;
			param = AddParameter("@rRecording",		SqlDbType.UniqueIdentifier, 16, dr.rRecording);
			param = AddParameter("@rItem",			SqlDbType.UniqueIdentifier, 16, dr.rItem);

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			this.Execute();	
		}	
		#endregion	
		#region	Delete methods
		internal void Delete(RecordingData.RRecording_itemsRow dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Forwards to the four-argument overload with the flag set to true.
			this.Delete(dr, sqlConn, tx, true);
		}

		internal void Delete(RecordingData.RRecording_itemsRow dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{		
			this.ArgNotNull(sqlConn, "sqlConn");
			this.ArgNotNull(dr, "data row");

			// Create command
			SqlCommand cmd = this.CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelR_Recording_items";

			// Add parameters
			SqlParameter param = null;
			// Keys come from the Original row version, which stays readable after the row is
			// marked deleted, unlike the current version.
			param = AddParameter("@rRecording",		SqlDbType.UniqueIdentifier, 16, dr["rRecording", DataRowVersion.Original]);
			param = AddParameter("@rItem",			SqlDbType.UniqueIdentifier, 16, dr["rItem", DataRowVersion.Original]);

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			this.Execute();
		}
		#endregion
	}
}
