/*
 * Writes connection rows, each linking two references rConnectedToA and rConnectedToB, to SQL
 * Server through insert, update and delete stored procedures on the caller's connection and
 * transaction. Every method follows the same order: validate the arguments, call CreateNewCommand,
 * add parameters, open the connection if needed, then Execute. Update and Delete match the row by
 * C_OID, C_UID and a C_TSTAMP value, and their three-argument overloads turn optimistic
 * concurrency on.
 */
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class CConnectionDO : DOBase {

		
				internal void Insert(PmodData.CConnection dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					ArgNotNull(sqlConn, "connection");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMInsC_Connection";
					SqlParameter oSqlParameter = null;

					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID); 
					// @C_OID is InputOutput so the insert procedure can return an identifier value
					// through it.
					oSqlParameter.Direction = System.Data.ParameterDirection.InputOutput;
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr.C_UID); 
					// Both references are read through typed properties with no null test, so a
					// DBNull in either column makes the getter throw StrongTypingException before
					// anything is sent.
					oSqlParameter = AddParameter("@rConnectedToB", System.Data.SqlDbType.UniqueIdentifier,0,dr.rConnectedToB); 
					oSqlParameter = AddParameter("@rConnectedToA", System.Data.SqlDbType.UniqueIdentifier,0,dr.rConnectedToA); 

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

				internal void Update(PmodData.CConnection dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					Update(dr, sqlConn, tx, true);
				} 

				internal void Update(PmodData.CConnection dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMUpdC_Connection";

					SqlParameter oSqlParameter = null;
					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr.C_UID); 
					// When true, the row's Original C_TSTAMP is sent. When false,
					// DOBase.MaximumTimeStamp is sent instead of any value from the row.
					if (useOptimisticConcurrencyControl)
						oSqlParameter = AddTimeStampParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original); 
					else
						oSqlParameter = AddParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, DOBase.MaximumTimeStamp);
					// Each reference gets its value parameter plus an @UPD_ companion, both
					// derived by AddUpdateParameter from the same column.
					oSqlParameter = AddUpdateParameter("@rConnectedToB", "@UPD_rConnectedToB", System.Data.SqlDbType.UniqueIdentifier,0,dr,dr.Table.Columns["rConnectedToB"]); 
					oSqlParameter = AddUpdateParameter("@rConnectedToA", "@UPD_rConnectedToA", System.Data.SqlDbType.UniqueIdentifier,0,dr,dr.Table.Columns["rConnectedToA"]); 

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}


				internal void Delete(PmodData.CConnection dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					Delete(dr, sqlConn, tx, true);
				} 

				internal void Delete(PmodData.CConnection dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMDelC_Connection";

					SqlParameter oSqlParameter = null;
					// A Deleted row exposes only its Original version, so the keys are read from
					// that version.
					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr["C_OID", DataRowVersion.Original]); 
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr["C_UID", DataRowVersion.Original]); 
					if (useOptimisticConcurrencyControl)
						oSqlParameter = AddTimeStampParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original); 
					else
						oSqlParameter = AddParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, DOBase.MaximumTimeStamp);

					// The connection is left open after Execute, and closing it is up to the
					// caller.
					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

	}
}
