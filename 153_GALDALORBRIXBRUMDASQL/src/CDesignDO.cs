/*
 * Holds the database parameter layout for design rows and sends their deletion to a SQL Server
 * stored procedure. doAdd overrides a DOBase hook and declares 26 named parameters, each with a
 * SQL type and size but no value. Delete builds its own command and parameters on the caller's
 * connection and transaction. It identifies the row by its original C_OID and C_UID and a C_TSTAMP
 * value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{

	internal class CDesignDO: DOBase {

		internal override void doAdd() {
			AddParameter("mName",System.Data.SqlDbType.VarChar,400);
			AddParameter("mCode",System.Data.SqlDbType.VarChar,30);
			AddParameter("mShortName",System.Data.SqlDbType.VarChar,100);
			AddParameter("mDescription",System.Data.SqlDbType.VarChar,2000);
			AddParameter("mNumber",System.Data.SqlDbType.VarChar,10);
			AddParameter("mNumber2",System.Data.SqlDbType.VarChar,10);
			AddParameter("mContent",System.Data.SqlDbType.VarChar,40);
			AddParameter("mPosX",System.Data.SqlDbType.VarChar,20);
			AddParameter("mPosY",System.Data.SqlDbType.VarChar,20);
			AddParameter("mPosZ",System.Data.SqlDbType.VarChar,20);
			AddParameter("mBoundingBox",System.Data.SqlDbType.VarChar,200);
			AddParameter("mVolume",System.Data.SqlDbType.Float,8);
			AddParameter("mArea",System.Data.SqlDbType.Float,8);
			AddParameter("mLocation",System.Data.SqlDbType.VarChar,50);
			// The Xml parameter is given a size of -1, while the string parameters carry their
			// column widths, for example 400 for mName and 2000 for mDescription.
			AddParameter("mProperties",System.Data.SqlDbType.Xml,-1);
			AddParameter("mLevel",System.Data.SqlDbType.Int,4);
			AddParameter("mPath",System.Data.SqlDbType.VarBinary,400);
			AddParameter("mNChildren",System.Data.SqlDbType.Int,4);
			AddParameter("mTypeCode",System.Data.SqlDbType.Char,1);
			AddParameter("mPmodRef",System.Data.SqlDbType.VarChar,10);
			AddParameter("rType",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rDesignation",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rWhole",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rProduct",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("C_OID",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("C_UID",System.Data.SqlDbType.VarChar,100);
			}

				internal void Delete(PmodData.CDesign dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					// This overload always requests optimistic concurrency.
					Delete(dr, sqlConn, tx, true);
				} 

				internal void Delete(PmodData.CDesign dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMDelC_Design";

					SqlParameter oSqlParameter = null;
					// The Original version is read because a Deleted row no longer has Current
					// values, and a row without an Original version throws
					// VersionNotFoundException here.
					oSqlParameter = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier,0,dr["C_OID", DataRowVersion.Original]); 
					oSqlParameter = AddParameter("@C_UID", System.Data.SqlDbType.VarChar,100,dr["C_UID", DataRowVersion.Original]); 
					// When the flag is false, DOBase.MaximumTimeStamp replaces the row's original
					// timestamp.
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
