using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	#region CFileSystemObjectDO

	/// <summary>
	/// DataObject's implementation of all functions needed to manipulate data in the database
	/// for the class CFileSystemObject.
    /// NOTE: All methods for the CFileSystemObjectDO only use Optimistic Concurrency Control.
	/// Hence they all contain the additional 'useOptimisticConcurrencyControl' parameter.
	/// To turn off Optimistic Concurrency Control just set this parameter to false.
	/// </summary>
	internal class CFileSystemObjectDO
	{
		#region Methods


		#region Update(dr, sqlConn, tx)

		/// <summary>
		/// Virtual table for storing all type of objects
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Update(DSFileHandler.CFileSystemObject dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Optimistic concurrency is on by default, so the row's original timestamp is sent
			// with the update.
			Update(dr, sqlConn, tx, true);
		}

		#endregion


		#region Update(dr, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// Virtual table for storing all type of objects
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Update(DSFileHandler.CFileSystemObject dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Both the connection and the row are required; the transaction is passed on as given
			// and is not checked here.
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			// The command runs a stored procedure, so every parameter name below must match a
			// parameter declared by that procedure.
			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMUpdC_FileSystemObject";
            SqlParameter par = null;
			bool bUpdateRequired = false;
			

			// The object id and the uid identify the row to update and are always sent, whether or
			// not they changed.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_OID",SqlDbType.UniqueIdentifier,0,dr.C_OID);	
			
			
			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,dr.C_UID);	
			
			// With the check on, the original timestamp of the row goes to the procedure, so a row
			// changed by someone else since it was read can be told apart. With it off, the
			// MaximumTimeStamp value is sent instead, so the parameter is present either way.
			if(useOptimisticConcurrencyControl)
				par = DataObjectUtility.AddTimeStampParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);	
			else
				par = DataObjectUtility.AddParameter(sqlComm,"@C_TSTAMP",SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);

			
			// Each column that can be changed gets a value parameter and a matching @UPD_
			// parameter. A non-null result counts as a changed column and marks the update as
			// required.
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mServerName","@UPD_mServerName",SqlDbType.VarChar,80,dr,dr.Table.Columns["mServerName"]);
			if (par!=null)
				bUpdateRequired = true;

			
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mName","@UPD_mName",SqlDbType.VarChar,255,dr,dr.Table.Columns["mName"]);
			if (par!=null)
				bUpdateRequired = true;

			
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mPath","@UPD_mPath",SqlDbType.VarChar,1000,dr,dr.Table.Columns["mPath"]);
			if (par!=null)
				bUpdateRequired = true;

			
			// mSize is sent as BigInt, so file sizes beyond the Int range go through unchanged.
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mSize","@UPD_mSize",SqlDbType.BigInt,0,dr,dr.Table.Columns["mSize"]);
			if (par!=null)
				bUpdateRequired = true;

			
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mCreated","@UPD_mCreated",SqlDbType.DateTime,0,dr,dr.Table.Columns["mCreated"]);
			if (par!=null)
				bUpdateRequired = true;

			
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mLastModified","@UPD_mLastModified",SqlDbType.DateTime,0,dr,dr.Table.Columns["mLastModified"]);
			if (par!=null)
				bUpdateRequired = true;

			
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@mStorageMethod","@UPD_mStorageMethod",SqlDbType.Int,0,dr,dr.Table.Columns["mStorageMethod"]);
			if (par!=null)
				bUpdateRequired = true;

			
			// This is the last column checked; adding a column here also means adding it to the
			// procedure and setting the flag the same way.
			par = DataObjectUtility.AddUpdateParameter(sqlComm,"@rType_Name","@UPD_rType_Name",SqlDbType.VarChar,80,dr,dr.Table.Columns["rType_Name"]);
			if (par!=null)
				bUpdateRequired = true;
			
			// The connection is opened only if it is not open yet, so a connection opened by the
			// caller, and any transaction on it, is reused.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// If no column changed, the procedure is not called, and neither the timestamp nor any
			// other value is sent.
			if (bUpdateRequired)
			{
				sqlComm.ExecuteNonQuery();
			}
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx)

		/// <summary>
		/// Virtual table for storing all type of objects
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the CFileSystemObject object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		internal static void Delete(DSFileHandler.CFileSystemObject dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Optimistic concurrency is on by default for deletes too.
			Delete(dr, C_UID, sqlConn, tx, true);
		}

		#endregion

		#region Delete(dr, C_UID, sqlConn, tx, useOptimisticConcurrencyControl)

		/// <summary>
		/// Virtual table for storing all type of objects
		/// </summary>
		/// <param name="dr">data row</param>
		/// <param name="C_UID">Read/Write property of the CFileSystemObject object</param>
		/// <param name="sqlConn">database connection</param>
		/// <param name="tx">transaction</param>
		/// <param name="useOptimisticConcurrencyControl">pass in yes if you want to use optimistic concurrency control</param>
		internal static void Delete(DSFileHandler.CFileSystemObject dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlComm = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlComm.CommandText = "FileHandler_SPXBMDelC_FileSystemObject";	
            SqlParameter par = null;

			// The key is read from the Original version, so a delete still targets the stored row
			// even when its id was edited in memory.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_OID",SqlDbType.UniqueIdentifier,0,dr["C_OID",DataRowVersion.Original]);	
				
			
			// The uid comes from the caller, not from the row.
			par = DataObjectUtility.AddParameter(sqlComm,"@C_UID",SqlDbType.VarChar,100,C_UID);	
				
			// Same timestamp rule as in Update: the original timestamp with the check on,
			// MaximumTimeStamp with it off.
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
