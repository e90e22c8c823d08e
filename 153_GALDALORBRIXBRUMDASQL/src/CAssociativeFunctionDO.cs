/*
 * Sends inserts, updates and deletes of one associative-function row to SQL Server stored
 * procedures, on the caller's connection and optional transaction. Each method checks its
 * arguments, builds a stored-procedure command with CreateNewCommand, adds parameters, opens the
 * connection if it is not open, and calls Execute. AddParameter and Execute are never given the
 * command, so that order has to be kept. Update and Delete each have a short overload that turns
 * optimistic concurrency on. Both identify the row by C_OID and C_UID together with a C_TSTAMP
 * value.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class CAssociativeFunctionDO : DOBase {

		
				internal void Insert(RecordingKnownledgeData.CAssociativeFunction dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					ArgNotNull(sqlConn, "connection");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMInsC_AssociativeFunction";
					SqlParameter oSqlParameter = null;

					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID); 
					// InputOutput lets the insert procedure pass a value back in @C_OID after
					// Execute, while the parameter still sends the row's C_OID as its input value.
					oSqlParameter.Direction = System.Data.ParameterDirection.InputOutput;
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr.C_UID); 
					oSqlParameter = AddParameter("@mName", System.Data.SqlDbType.VarChar,80,dr.mName); 
					oSqlParameter = AddParameter("@mTypeCode", System.Data.SqlDbType.Char,1,dr.mTypeCode); 
					oSqlParameter = AddParameter("@mNc", System.Data.SqlDbType.Bit,0,dr.mNc); 
					oSqlParameter = AddParameter("@rProduct", System.Data.SqlDbType.UniqueIdentifier,0,dr.rProduct); 
					// The three optional columns are tested with their Is...Null methods first,
					// because a typed DataSet property getter throws StrongTypingException when
					// the column holds DBNull. In that case null is passed as the parameter value
					// instead.
					if(dr.IsmRealLowerBoundNull())
						oSqlParameter = AddParameter("@mRealLowerBound", System.Data.SqlDbType.Float,8,null); 
					else
						oSqlParameter = AddParameter("@mRealLowerBound", System.Data.SqlDbType.Float,8,dr.mRealLowerBound); 
					if(dr.IsmRealUpperBoundNull())
						oSqlParameter = AddParameter("@mRealUpperBound", System.Data.SqlDbType.Float,8,null); 
					else
						oSqlParameter = AddParameter("@mRealUpperBound", System.Data.SqlDbType.Float,8,dr.mRealUpperBound); 
					if(dr.IsrPhenomenonTypeNull())
						oSqlParameter = AddParameter("@rPhenomenonType", System.Data.SqlDbType.UniqueIdentifier,0,null); 
					else
						oSqlParameter = AddParameter("@rPhenomenonType", System.Data.SqlDbType.UniqueIdentifier,0,dr.rPhenomenonType); 

					// The connection is opened only when it is not already open, and it is not
					// closed here, so its lifetime stays with the caller.
					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

				internal void Update(RecordingKnownledgeData.CAssociativeFunction dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					// Optimistic concurrency is on by default.
					Update(dr, sqlConn, tx, true);
				} 

				internal void Update(RecordingKnownledgeData.CAssociativeFunction dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMUpdC_AssociativeFunction";

					SqlParameter oSqlParameter = null;
					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr.C_UID); 
					// With concurrency control, the timestamp comes from the Original version of
					// C_TSTAMP, which is the value the row was read with. Without it, the fixed
					// DOBase.MaximumTimeStamp is sent in its place, whatever the row holds.
					if (useOptimisticConcurrencyControl)
						oSqlParameter = AddTimeStampParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original); 
					else
						oSqlParameter = AddParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, DOBase.MaximumTimeStamp);
					// Each data column gets a value parameter and a paired @UPD_ parameter, and
					// AddUpdateParameter builds both from the row and its column.
					oSqlParameter = AddUpdateParameter("@mName", "@UPD_mName", System.Data.SqlDbType.VarChar,80,dr,dr.Table.Columns["mName"]); 
					oSqlParameter = AddUpdateParameter("@mTypeCode", "@UPD_mTypeCode", System.Data.SqlDbType.Char,1,dr,dr.Table.Columns["mTypeCode"]); 
					oSqlParameter = AddUpdateParameter("@mNc", "@UPD_mNc", System.Data.SqlDbType.Bit,0,dr,dr.Table.Columns["mNc"]); 
					oSqlParameter = AddUpdateParameter("@mRealLowerBound", "@UPD_mRealLowerBound", System.Data.SqlDbType.Float,8,dr,dr.Table.Columns["mRealLowerBound"]); 
					oSqlParameter = AddUpdateParameter("@mRealUpperBound", "@UPD_mRealUpperBound", System.Data.SqlDbType.Float,8,dr,dr.Table.Columns["mRealUpperBound"]); 
					oSqlParameter = AddUpdateParameter("@rProduct", "@UPD_rProduct", System.Data.SqlDbType.UniqueIdentifier,0,dr,dr.Table.Columns["rProduct"]); 
					oSqlParameter = AddUpdateParameter("@rPhenomenonType", "@UPD_rPhenomenonType", System.Data.SqlDbType.UniqueIdentifier,0,dr,dr.Table.Columns["rPhenomenonType"]); 

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}


				internal void Delete(RecordingKnownledgeData.CAssociativeFunction dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					Delete(dr, sqlConn, tx, true);
				} 

				internal void Delete(RecordingKnownledgeData.CAssociativeFunction dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMDelC_AssociativeFunction";

					SqlParameter oSqlParameter = null;
					// Key values are read from the Original version because a row marked Deleted
					// no longer exposes its Current values. A row that has no Original version,
					// such as one just added, makes this indexer throw VersionNotFoundException.
					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr["C_OID", DataRowVersion.Original]); 
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr["C_UID", DataRowVersion.Original]); 
					if (useOptimisticConcurrencyControl)
						oSqlParameter = AddTimeStampParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original); 
					else
						oSqlParameter = AddParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, DOBase.MaximumTimeStamp);

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

	}
}
