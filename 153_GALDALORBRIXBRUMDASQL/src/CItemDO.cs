/*
 * Declares the parameter layout for item rows and sends their deletion to SQL Server. doAdd
 * overrides a DOBase hook and adds 40 named parameters, each with a SQL type and size but no
 * value. Many come in numbered pairs, such as mName1 and mName2 or rWhole1 and rWhole2. Delete
 * runs on the caller's connection and transaction, opens the connection if needed, and identifies
 * the row by its original C_OID and C_UID and a C_TSTAMP value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{

	internal class CItemDO: DOBase {

		internal override void doAdd() {
			// The names here carry no @ prefix, unlike the names Delete passes to AddParameter.
			AddParameter("mName1",System.Data.SqlDbType.VarChar,400);
			AddParameter("mName2",System.Data.SqlDbType.VarChar,400);
			AddParameter("mShortName1",System.Data.SqlDbType.VarChar,100);
			AddParameter("mShortName2",System.Data.SqlDbType.VarChar,100);
			AddParameter("mCode1",System.Data.SqlDbType.VarChar,30);
			AddParameter("mCode2",System.Data.SqlDbType.VarChar,30);
			AddParameter("mDescription1",System.Data.SqlDbType.VarChar,2000);
			AddParameter("mDescription2",System.Data.SqlDbType.VarChar,2000);
			AddParameter("mNumber1",System.Data.SqlDbType.VarChar,10);
			AddParameter("mNumber2",System.Data.SqlDbType.VarChar,10);
			AddParameter("mContent",System.Data.SqlDbType.VarChar,40);
			AddParameter("mStatus",System.Data.SqlDbType.VarChar,8);
			AddParameter("mCondition",System.Data.SqlDbType.VarChar,80);
			AddParameter("mPosX",System.Data.SqlDbType.VarChar,20);
			AddParameter("mPosY",System.Data.SqlDbType.VarChar,20);
			AddParameter("mPosZ",System.Data.SqlDbType.VarChar,20);
			AddParameter("mBoundingBox",System.Data.SqlDbType.VarChar,200);
			AddParameter("mVolume",System.Data.SqlDbType.Float,8);
			AddParameter("mArea",System.Data.SqlDbType.Float,8);
			AddParameter("mNChildren1",System.Data.SqlDbType.Int,4);
			AddParameter("mNChildren2",System.Data.SqlDbType.Int,4);
			AddParameter("mLevel1",System.Data.SqlDbType.Int,4);
			AddParameter("mLevel2",System.Data.SqlDbType.Int,4);
			AddParameter("mTypeCode1",System.Data.SqlDbType.Char,1);
			AddParameter("mTypeCode2",System.Data.SqlDbType.Char,1);
			AddParameter("mPmodRef",System.Data.SqlDbType.VarChar,10);
			AddParameter("mAggregateRule",System.Data.SqlDbType.Char,2);
			// mProperties1 is declared as Xml with size 4000. The string parameters have a fixed
			// width per column, for example 8 for mStatus and 80 for mCondition.
			AddParameter("mProperties1",System.Data.SqlDbType.Xml,4000);
			AddParameter("rType1",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rType2",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rDesignation",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rWhole1",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rWhole2",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rComponentClassifier",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rFunctionClassifier",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("mFunctionClassifierTypeCode",System.Data.SqlDbType.Char,2);
			// Three object identifiers are declared, C_OID plus the numbered C_OID1 and C_OID2,
			// alongside a single C_UID.
			AddParameter("C_OID",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("C_OID1",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("C_OID2",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("C_UID",System.Data.SqlDbType.VarChar,100);
			}

				internal void Delete(PmodData.CItem dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					// The short overload passes true, so callers get optimistic concurrency unless
					// they use the four-argument form.
					Delete(dr, sqlConn, tx, true);
				} 

				internal void Delete(PmodData.CItem dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMDelC_Item";

					SqlParameter oSqlParameter = null;
					// Keys come from the Original version, the only one a Deleted row still
					// exposes. A row without an Original version makes the indexer throw
					// VersionNotFoundException.
					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr["C_OID", DataRowVersion.Original]); 
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr["C_UID", DataRowVersion.Original]); 
					// With concurrency on, AddTimeStampParameter is given the row, its C_TSTAMP
					// column and the Original version. Otherwise DOBase.MaximumTimeStamp is sent.
					if (useOptimisticConcurrencyControl)
						oSqlParameter = AddTimeStampParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original); 
					else
						oSqlParameter = AddParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp,8, DOBase.MaximumTimeStamp);

					// The connection is opened here only when needed and is not closed afterwards.
					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

	}
}
