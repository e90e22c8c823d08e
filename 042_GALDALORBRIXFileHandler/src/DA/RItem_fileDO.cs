using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	#region RItem_fileDO

	/// <summary>
	/// DataObject's implementation of all functions needed to manipulate data in the database
	/// for the class RItem_file.
	/// </summary>
	internal class RItem_fileDO
	{
		#region Methods

		#region Insert(dr, sqlConn, tx)

		/// <summary>
		/// One to one file - item relation
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Insert(DSFileHandler.RItem_file dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Both the connection and the row are required; a link row holds only the two ids.
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMInsR_Item_file";
            SqlParameter par = null;
			
			// The item id and the file id together make up the link; no timestamp is sent.
			par = DataObjectUtility.AddParameter(sqlComm,"@rItem",SqlDbType.UniqueIdentifier,0,dr.rItem);	
		
			
			par = DataObjectUtility.AddParameter(sqlComm,"@rFile",SqlDbType.UniqueIdentifier,0,dr.rFile);	
		
			
			// The connection is opened only if needed.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			sqlComm.ExecuteNonQuery();
		}
		#endregion

		#region Update(dr, sqlConn, tx)

		/// <summary>
		/// One to one file - item relation
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Update(DSFileHandler.RItem_file dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// The flag is passed on, but this Update never uses it, since the link has no
			// timestamp.
			Update(dr, sqlConn, tx, true);
		}

		#endregion

		#region Update(dr, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// One to one file - item relation
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Update(DSFileHandler.RItem_file dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMUpdR_Item_file";
            SqlParameter par = null;
			bool bUpdateRequired = false;
			
			// Just added extra parameters with Old_..Old for all the key fields.
			Guid oldItem = (Guid)dr[dr.Table.Columns["rItem"], DataRowVersion.Original];
			// Both ids are key columns, so the original pair finds the stored link and the new
			// pair replaces it. Reading the Original version requires the row to have one; a newly
			// added row does not.
			par = DataObjectUtility.AddParameter(sqlComm,"@Old_rItem",SqlDbType.UniqueIdentifier,0,oldItem);	
			
			Guid oldFile = (Guid)dr[dr.Table.Columns["rFile"], DataRowVersion.Original];
			par = DataObjectUtility.AddParameter(sqlComm,"@Old_rFile",SqlDbType.UniqueIdentifier,0,oldFile);	
			
			// The new ids are always sent, even when they equal the old ones.
			par = DataObjectUtility.AddParameter(sqlComm,"@New_rItem",SqlDbType.UniqueIdentifier,0,dr.rItem);	
			
			// Guid compares by value, so only a real change to either id marks the update as
			// required.
			if (oldItem != dr.rItem)
				bUpdateRequired = true;
			
			par = DataObjectUtility.AddParameter(sqlComm,"@New_rFile",SqlDbType.UniqueIdentifier,0,dr.rFile);	
			
			if (oldFile != dr.rFile)
				bUpdateRequired = true;
			
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// If neither id changed, the procedure is not called.
			if (bUpdateRequired)
			{
				sqlComm.ExecuteNonQuery();
			}
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx)

		/// <summary>
		/// One to one file - item relation
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the RItem_file object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Delete(DSFileHandler.RItem_file dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx)
		{
			// The flag is passed on but not used, because the link carries no timestamp.
			Delete(dr, C_UID, sqlConn, tx, true);
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// One to one file - item relation
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the RItem_file object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Delete(DSFileHandler.RItem_file dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// The uid and the flag are accepted but not sent; the link is found by its two ids
			// alone.
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMDelR_Item_file";	
            SqlParameter par = null;

			// Both ids come from the Original version, so the stored link is the one removed, even
			// if the ids were edited in memory.
			par = DataObjectUtility.AddParameter(sqlComm,"@rItem",SqlDbType.UniqueIdentifier,0,dr["rItem",DataRowVersion.Original]);	
				
			
			par = DataObjectUtility.AddParameter(sqlComm,"@rFile",SqlDbType.UniqueIdentifier,0,dr["rFile",DataRowVersion.Original]);	
				
			
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			sqlComm.ExecuteNonQuery();
		}
		#endregion


		#endregion
	}

    #endregion

}
