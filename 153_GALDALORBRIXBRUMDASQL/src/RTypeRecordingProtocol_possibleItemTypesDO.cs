/*
 * Inserts and deletes rows that tie a type recording protocol to a possible type, using one stored
 * procedure for each. Each method validates its connection and row and creates a stored-procedure
 * command under the supplied transaction. It then adds its parameters, opens the connection only
 * when needed, and executes. Insert sends the two keys plus a one-character type code; Delete
 * sends only the two keys.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class RTypeRecordingProtocol_possibleItemTypesDO : DOBase
	{
		#region	Insert method
		internal void Insert(RecordingKnownledgeData.RTypeRecordingProtocol_possibleTypesRow dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			this.ArgNotNull(sqlConn, "connection");
			this.ArgNotNull(dr, "data row");

			// create command object
			SqlCommand cmd = this.CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsR_TypeRecordingProtocol_possibleTypes";

			SqlParameter param = null;
			param = AddParameter("@rTypeRecordingProtocol",	SqlDbType.UniqueIdentifier, 16, dr.rTypeRecordingProtocol);
			param = AddParameter("@rPossibleTypes",			SqlDbType.UniqueIdentifier, 16, dr.rPossibleTypes);
			param = AddParameter("@mTypeCode",				SqlDbType.Char,				 1, dr.mTypeCode);

			// Opening only when the connection is not open avoids the InvalidOperationException
			// that SqlConnection.Open throws on a connection that is already open.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			this.Execute();	
		}	
		#endregion	
		#region	Delete methods
		internal void Delete(RecordingKnownledgeData.RTypeRecordingProtocol_possibleTypesRow dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			this.Delete(dr, sqlConn, tx, true);
		}

		internal void Delete(RecordingKnownledgeData.RTypeRecordingProtocol_possibleTypesRow dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{		
			this.ArgNotNull(sqlConn, "sqlConn");
			this.ArgNotNull(dr, "data row");

			// Create command
			SqlCommand cmd = this.CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelR_TypeRecordingProtocol_possibleTypes";

			// Add parameters
			SqlParameter param = null;
			// Original values are used so the keys match the row as last accepted, which also
			// works when the row is in the Deleted state and its current values can no longer be
			// read.
			param = AddParameter("@rTypeRecordingProtocol",	SqlDbType.UniqueIdentifier, 16, dr["rTypeRecordingProtocol", DataRowVersion.Original]);
			param = AddParameter("@rPossibleTypes",			SqlDbType.UniqueIdentifier, 16, dr["rPossibleTypes", DataRowVersion.Original]);

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			this.Execute();
		}
		#endregion
	}
}
