/*
 * Stores link rows that pair an associative function with an argument through insert, update and
 * delete stored procedures. Each row is keyed only by the two identifiers rAssociativeFunction and
 * rArguments. There is no C_OID, C_UID or timestamp, so Update and Delete send only the key pair.
 * Each method checks its arguments, builds the command, adds parameters, opens the connection if
 * needed and calls Execute.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class RAssociativeFunction_argumentsDO : DOBase {

		
				internal void Insert(RecordingKnownledgeData.RAssociativeFunction_arguments dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					ArgNotNull(sqlConn, "connection");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMInsR_AssociativeFunction_arguments";
					SqlParameter oSqlParameter = null;

					oSqlParameter = AddParameter("@rAssociativeFunction", System.Data.SqlDbType.UniqueIdentifier,0,dr.rAssociativeFunction); 
					oSqlParameter = AddParameter("@rArguments", System.Data.SqlDbType.UniqueIdentifier,0,dr.rArguments); 

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

				internal void Update(RecordingKnownledgeData.RAssociativeFunction_arguments dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					Update(dr, sqlConn, tx, true);
				} 

				internal void Update(RecordingKnownledgeData.RAssociativeFunction_arguments dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMUpdR_AssociativeFunction_arguments";

					SqlParameter oSqlParameter = null;
					// Update sends both the Original key pair (@Old_) and the Current pair
					// (@New_). This way a change to either key reaches the procedure together with
					// the value it replaced.
					Guid Old_rAssociativeFunction = Guid.Empty;
					// The cast needs an Original value. A newly added row with no Original version
					// throws VersionNotFoundException, and a DBNull original value throws
					// InvalidCastException.
					Old_rAssociativeFunction = (Guid)dr[dr.Table.Columns["rAssociativeFunction"], DataRowVersion.Original];
					oSqlParameter = AddParameter("@Old_rAssociativeFunction", System.Data.SqlDbType.UniqueIdentifier,0,Old_rAssociativeFunction); 
					Guid Old_rArguments = Guid.Empty;
					Old_rArguments = (Guid)dr[dr.Table.Columns["rArguments"], DataRowVersion.Original];
					oSqlParameter = AddParameter("@Old_rArguments", System.Data.SqlDbType.UniqueIdentifier,0,Old_rArguments); 
					// The new keys come from the typed properties, which read the Current version
					// of the row.
					oSqlParameter = AddParameter("@New_rAssociativeFunction", System.Data.SqlDbType.UniqueIdentifier,0,dr.rAssociativeFunction); 
					oSqlParameter = AddParameter("@New_rArguments", System.Data.SqlDbType.UniqueIdentifier,0,dr.rArguments); 

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}


				internal void Delete(RecordingKnownledgeData.RAssociativeFunction_arguments dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					Delete(dr, sqlConn, tx, true);
				} 

				internal void Delete(RecordingKnownledgeData.RAssociativeFunction_arguments dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMDelR_AssociativeFunction_arguments";

					SqlParameter oSqlParameter = null;
					// A Deleted row keeps only its Original values, so the key pair is read from
					// that version.
					oSqlParameter = AddParameter("@rAssociativeFunction", System.Data.SqlDbType.UniqueIdentifier,0,dr["rAssociativeFunction", DataRowVersion.Original]); 
					oSqlParameter = AddParameter("@rArguments", System.Data.SqlDbType.UniqueIdentifier,0,dr["rArguments", DataRowVersion.Original]); 

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

	}
}
