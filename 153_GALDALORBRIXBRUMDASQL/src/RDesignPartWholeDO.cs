/*
 * Maps part-whole link rows between designs to stored-procedure parameters and deletes them. doAdd
 * declares rPart, rWhole and mTypeCode. doDeleteAdd declares only the rPart and rWhole key pair.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class RDesignPartWholeDO : DOBase {

		internal override void doAdd() {
			AddParameter("rPart",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rWhole",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("mTypeCode",System.Data.SqlDbType.Char,1);
			}

		internal override void doDeleteAdd() {
			AddParameter("rPart",System.Data.SqlDbType.UniqueIdentifier,16);
			AddParameter("rWhole",System.Data.SqlDbType.UniqueIdentifier,16);
			}

				internal void Delete(PmodData.R_DesignPart_whole dr, SqlConnection sqlConn, SqlTransaction tx)
				{
					Delete(dr, sqlConn, tx, true);
				} 

				internal void Delete(PmodData.R_DesignPart_whole dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
				{
					ArgNotNull(sqlConn, "sqlConn");
					ArgNotNull(dr, "data row");
					SqlCommand oSqlCommand = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
					oSqlCommand.CommandText = "SPXBMDelR_DesignPart_whole";

					SqlParameter oSqlParameter = null;
					// The Original values are read because a Deleted row no longer exposes its
					// Current values. Each identifier parameter is given size 16 here.
					oSqlParameter = AddParameter("@rPart", System.Data.SqlDbType.UniqueIdentifier,16,dr["rPart", DataRowVersion.Original]); 
					oSqlParameter = AddParameter("@rWhole", System.Data.SqlDbType.UniqueIdentifier,16,dr["rWhole", DataRowVersion.Original]); 

					if (sqlConn.State != System.Data.ConnectionState.Open)
						sqlConn.Open();
					Execute();
				}

	}
}
