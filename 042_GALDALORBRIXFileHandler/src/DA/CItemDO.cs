using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	#region CItemDO

	/// <summary>
	/// DataObject's implementation of all functions needed to manipulate data in the database
	/// for the class CItem.
    /// NOTE: All methods for the CItemDO only use Optimistic Concurrency Control.
	/// Hence they all contain the additional 'useOptimisticConcurrencyControl' parameter.
	/// To turn off Optimistic Concurrency Control just set this parameter to false.
	/// </summary>
	internal class CItemDO
	{
		#region Methods

		#region Insert(dr, sqlConn, tx)

		/// <summary>
		/// An item that an end-user may share and work with in a file handling context.
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Insert(DSFileHandler.CItem dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Both the connection and the row are required.
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMInsC_Item";
            SqlParameter par = null;
			
			// The object id is sent as InputOutput, so the procedure can return a value in it.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_OID",SqlDbType.UniqueIdentifier,0,dr.C_OID);	
			// After execution, the value the procedure writes back can be read from this
			// parameter; the code here does not copy it into the row.
			par.Direction = ParameterDirection.InputOutput;

			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,dr.C_UID);	
		
			
			par = DataObjectUtility.AddParameter(sqlComm,"@mName",SqlDbType.VarChar,255,dr.mName);	
		
			
			// mId is limited to 80 characters, while mName allows 255.
			par = DataObjectUtility.AddParameter(sqlComm,"@mId",SqlDbType.VarChar,80,dr.mId);	
		
			
			// The type name is limited to 80 characters, the same size used for type names
			// elsewhere.
			par = DataObjectUtility.AddParameter(sqlComm,"@rType_Name",SqlDbType.VarChar,80,dr.rType_Name);	
		
			
			// The connection is opened only when it is not open yet.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			sqlComm.ExecuteNonQuery();
		}
		#endregion

		#region Update(dr, sqlConn, tx)

		/// <summary>
		/// An item that an end-user may share and work with in a file handling context.
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Update(DSFileHandler.CItem dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Optimistic concurrency is on by default.
			Update(dr, sqlConn, tx, true);
		}

		#endregion

		#region Update(dr, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// An item that an end-user may share and work with in a file handling context.
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Update(DSFileHandler.CItem dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMUpdC_Item";
            SqlParameter par = null;
			bool bUpdateRequired = false;
			

			// Object id and uid identify the row and are always sent.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_OID",SqlDbType.UniqueIdentifier,0,dr.C_OID);	
			
			
			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,dr.C_UID);	
			
			// With the check on, the original timestamp is sent; with it off, MaximumTimeStamp
			// goes in its place.
			if(useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);	
			else
				par = DataObjectUtility.AddParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);

			
			// A non-null result from each update parameter marks that column as changed.
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mName","@UPD_mName",SqlDbType.VarChar,255,dr,dr.Table.Columns["mName"]);
			if (par!=null)
				bUpdateRequired = true;

			
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mId","@UPD_mId",SqlDbType.VarChar,80,dr,dr.Table.Columns["mId"]);
			if (par!=null)
				bUpdateRequired = true;

			
			// Changing the type name counts as a change like any other column.
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@rType_Name","@UPD_rType_Name",SqlDbType.VarChar,80,dr,dr.Table.Columns["rType_Name"]);
			if (par!=null)
				bUpdateRequired = true;
			
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// Nothing is sent when none of the three columns changed.
			if (bUpdateRequired)
			{
				sqlComm.ExecuteNonQuery();
			}
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx)

		/// <summary>
		/// An item that an end-user may share and work with in a file handling context.
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the CItem object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Delete(DSFileHandler.CItem dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Optimistic concurrency is on by default.
			Delete(dr, C_UID, sqlConn, tx, true);
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// An item that an end-user may share and work with in a file handling context.
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the CItem object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Delete(DSFileHandler.CItem dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMDelC_Item";	
            SqlParameter par = null;

			// The id is read from the Original version, so the stored row is targeted even if the
			// id was edited in memory.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_OID",SqlDbType.UniqueIdentifier,0,dr["C_OID",DataRowVersion.Original]);	
				
			
			// The uid comes from the caller, not from the row.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,C_UID);	
				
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
