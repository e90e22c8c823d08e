using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	#region AItemTypeDO

	/// <summary>
	/// DataObject's implementation of all functions needed to manipulate data in the database
	/// for the class AItemType.
    /// NOTE: All methods for the AItemTypeDO only use Optimistic Concurrency Control.
	/// Hence they all contain the additional 'useOptimisticConcurrencyControl' parameter.
	/// To turn off Optimistic Concurrency Control just set this parameter to false.
	/// </summary>
	internal class AItemTypeDO
	{
		#region Methods

		#region Insert(dr, sqlConn, tx)

		/// <summary>
		/// Virtual table for contribution of items in a document
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Insert(DSFileHandler.ATypeCategory dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Both the connection and the row are required; this uses the same row type as the
			// file types.
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMInsA_ItemType";
            SqlParameter par = null;
			

			// Uid and name form the key; an item type has no object id.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,dr.C_UID);	
		
			
			par = DataObjectUtility.AddParameter(sqlComm,"@mName",SqlDbType.VarChar,80,dr.mName);	
		
			
			// The description may be up to 1000 characters, the same size used by Update.
			par = DataObjectUtility.AddParameter(sqlComm,"@mDescription",SqlDbType.VarChar,1000,dr.mDescription);	
		
			
			// The connection is opened only if needed.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			sqlComm.ExecuteNonQuery();
		}
		#endregion

		#region Update(dr, sqlConn, tx)

		/// <summary>
		/// Virtual table for contribution of items in a document
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Update(DSFileHandler.ATypeCategory dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Optimistic concurrency is on by default.
			Update(dr, sqlConn, tx, true);
		}

		#endregion

		#region Update(dr, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// Virtual table for contribution of items in a document
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Update(DSFileHandler.ATypeCategory dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMUpdA_ItemType";
            SqlParameter par = null;
			bool bUpdateRequired = false;
			

			// Uid and name are the key and are always sent.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,dr.C_UID);	
			
			
			par = DataObjectUtility.AddParameter(sqlComm,"@mName",SqlDbType.VarChar,80,dr["mName",DataRowVersion.Original]);	
			
			// With the check on, the original timestamp is sent; with it off, MaximumTimeStamp
			// goes in its place.
			if(useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);	
			else
				par = DataObjectUtility.AddParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);

			
			// The description is the only column that can change; a non-null result marks the
			// update as required.
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mDescription","@UPD_mDescription",SqlDbType.VarChar,1000,dr,dr.Table.Columns["mDescription"]);
			if (par!=null)
				bUpdateRequired = true;
			
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// The procedure is called only when the description changed.
			if (bUpdateRequired)
			{
				sqlComm.ExecuteNonQuery();
			}
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx)

		/// <summary>
		/// Virtual table for contribution of items in a document
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the AItemType object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Optimistic concurrency is on by default.
			Delete(dr, C_UID, sqlConn, tx, true);
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// Virtual table for contribution of items in a document
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the AItemType object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMDelA_ItemType";	
            SqlParameter par = null;

			
			// The uid is taken from the argument.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,C_UID);	
				
			
			// The name is read from the Original version, so the stored key is used even if the
			// name was edited in memory.
			par = DataObjectUtility.AddParameter(sqlComm,"@mName",SqlDbType.VarChar,80,dr["mName",DataRowVersion.Original]);	
				
			// Same timestamp rule as in Update.
			if(useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);	
			else
				par = DataObjectUtility.AddParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);

			
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			sqlComm.ExecuteNonQuery();
		}
		#endregion


		#endregion
	}

    #endregion

}
