/*
 * Writes rows of the typed CFileSystemObject table to the File table through three stored
 * procedures, one each for insert, update and delete. Each method builds a stored-procedure
 * command on the caller's connection and transaction through DataObjectUtility, adds one parameter
 * per column, opens the connection if needed and executes. The short Update and Delete overloads
 * pass true for useOptimisticConcurrencyControl, so by default the row's Original C_TSTAMP is
 * sent. With false, DataObjectUtility.MaximumTimeStamp is sent instead. Update runs the procedure
 * only when at least one column produced an update parameter, and Delete locates the row through
 * its Original C_OID plus a C_UID given by the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	/// <summary>
	/// DataObject class for table: File.
	/// </summary>
	internal class CFileDO
	{
		///<summary>
		/// Inserts the given instance of CFileSystemObject into the data source.
		///</summary>
		///<param name="dr">Data container to be sent to the data source.</param>
		///<param name="sqlConn">Database connection to use for insert. </param>
		///<param name="tx">Transaction to use for insert.</param>
		internal static void Insert(
			DSFileHandler.CFileSystemObject dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
			// Both checks run before any command is built, so a null connection or row fails here
			// rather than partway through adding parameters.
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			// The command is enlisted in tx, so the insert commits or rolls back with the caller's
			// other work on that transaction.
			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMInsC_File";

			SqlParameter p = null;

			// C_OID is read from the row's current value, since a newly added row has no Original
			// version.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// InputOutput lets the stored procedure write a value back into @C_OID. The row itself
			// is not updated from it here.
			p.Direction = ParameterDirection.InputOutput;
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mNameOriginal", SqlDbType.VarChar, 255, dr.mNameOriginal);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mGroup", SqlDbType.UniqueIdentifier, 0, dr.mGroup);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mVersionNumber", SqlDbType.Int, 0, dr.mVersionNumber);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mFileExtension", SqlDbType.VarChar, 32, dr.mFileExtension);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mOrigin", SqlDbType.Int, 0, dr.mOrigin);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mServerName", SqlDbType.VarChar, 80, dr.mServerName);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mName", SqlDbType.VarChar, 255, dr.mName);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mPath", SqlDbType.VarChar, 1000, dr.mPath);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mSize", SqlDbType.BigInt, 0, dr.mSize);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mStorageMethod", SqlDbType.Int, 0, dr.mStorageMethod);
			p = DataObjectUtility.AddParameter(sqlCmd, "@rType_Name", SqlDbType.VarChar, 80, dr.rType_Name);
			// Typed DataSet properties throw when the column holds DBNull, so each nullable column
			// is tested first. For example, if rFolder is DBNull, IsrFolderNull() is true and null
			// is passed instead of reading dr.rFolder.
			if (dr.IsmThumbnailNull()) p = DataObjectUtility.AddParameter(sqlCmd, "@mThumbnail", SqlDbType.Image, 0, null);
			else p = DataObjectUtility.AddParameter(sqlCmd, "@mThumbnail", SqlDbType.Image, 0, dr.mThumbnail);
			if (dr.IsrFolderNull()) p = DataObjectUtility.AddParameter(sqlCmd, "@rFolder", SqlDbType.UniqueIdentifier, 0, null);
			else p = DataObjectUtility.AddParameter(sqlCmd, "@rFolder", SqlDbType.UniqueIdentifier, 0, dr.rFolder);
			if (dr.IsrThumbnailNull()) p = DataObjectUtility.AddParameter(sqlCmd, "@rThumbnail", SqlDbType.UniqueIdentifier, 0, null);
			else p = DataObjectUtility.AddParameter(sqlCmd, "@rThumbnail", SqlDbType.UniqueIdentifier, 0, dr.rThumbnail);
			if (dr.IsmCreatedNull()) p = DataObjectUtility.AddParameter(sqlCmd, "@mCreated", SqlDbType.DateTime, 0, null);
			else p = DataObjectUtility.AddParameter(sqlCmd, "@mCreated", SqlDbType.DateTime, 0, dr.mCreated);
			if (dr.IsmLastModifiedNull()) p = DataObjectUtility.AddParameter(sqlCmd, "@mLastModified", SqlDbType.DateTime, 0, null);
			else p = DataObjectUtility.AddParameter(sqlCmd, "@mLastModified", SqlDbType.DateTime, 0, dr.mLastModified);

			// The connection is opened only if it is not already open, and this method never
			// closes it, so the caller keeps ownership of its lifetime.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// No result is read back. Any failure from the procedure surfaces as an exception from
			// ExecuteNonQuery.
			sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Convenience overload that always requests optimistic concurrency. It forwards to the
		/// four-argument Update with true.
		/// </summary>
		internal static void Update(
			DSFileHandler.CFileSystemObject dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
				Update(dr, sqlConn, tx, true);
		}

		/// <summary>
		/// Updates the fields of the table in the data source with the data in the
		/// passed in data record.
		/// </summary>
		/// <param name="dr">Data container with the record to be updated.</param>
		/// <param name="sqlConn">Database connection to use for update.</param>
		/// <param name="tx">Transaction to use for update.</param>
		/// <param name="useOptimisticConcurrencyControl">Whether to use optimistic locking concurrency control approach.</param>
		internal static void Update(
			DSFileHandler.CFileSystemObject dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx,
			bool useOptimisticConcurrencyControl
		)
		{
			// The parameter name passed here differs from the one in Insert. That name is only the
			// label given to BxAssert.
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMUpdC_File";

			SqlParameter p = null;
			bool anyParameterHasChanged = false;

			// The key columns use current values and are always added, unlike the data columns
			// below, which go through AddUpdateParameter.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// With optimistic concurrency, the C_TSTAMP value the row was read with is sent, so
			// the procedure can compare it with the stored one. Otherwise
			// DataObjectUtility.MaximumTimeStamp takes its place.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			// Each data column is offered to AddUpdateParameter with a value name and an @UPD_
			// name. A non-null result sets anyParameterHasChanged, and a null result leaves the
			// flag as it was.
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mNameOriginal", "@UPD_mNameOriginal", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mNameOriginal"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mGroup", "@UPD_mGroup", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["mGroup"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mVersionNumber", "@UPD_mVersionNumber", SqlDbType.Int, 0, dr, dr.Table.Columns["mVersionNumber"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mFileExtension", "@UPD_mFileExtension", SqlDbType.VarChar, 32, dr, dr.Table.Columns["mFileExtension"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mOrigin", "@UPD_mOrigin", SqlDbType.Int, 0, dr, dr.Table.Columns["mOrigin"]) != null) anyParameterHasChanged = true;
			// mThumbnail is an Image column passed with size 0, the same as the other non-string
			// columns in this list.
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mThumbnail", "@UPD_mThumbnail", SqlDbType.Image, 0, dr, dr.Table.Columns["mThumbnail"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@rFolder", "@UPD_rFolder", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rFolder"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@rThumbnail", "@UPD_rThumbnail", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rThumbnail"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mServerName", "@UPD_mServerName", SqlDbType.VarChar, 80, dr, dr.Table.Columns["mServerName"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mName", "@UPD_mName", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mName"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mPath", "@UPD_mPath", SqlDbType.VarChar, 1000, dr, dr.Table.Columns["mPath"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mSize", "@UPD_mSize", SqlDbType.BigInt, 0, dr, dr.Table.Columns["mSize"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mCreated", "@UPD_mCreated", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mCreated"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mLastModified", "@UPD_mLastModified", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mLastModified"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mStorageMethod", "@UPD_mStorageMethod", SqlDbType.Int, 0, dr, dr.Table.Columns["mStorageMethod"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@rType_Name", "@UPD_rType_Name", SqlDbType.VarChar, 80, dr, dr.Table.Columns["rType_Name"]) != null) anyParameterHasChanged = true;

			// The connection is opened even when no column changed and the command will not run.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// If every AddUpdateParameter call returned null, the procedure is skipped entirely,
			// so neither a row count nor a C_TSTAMP check takes place.
			if (anyParameterHasChanged)
				sqlCmd.ExecuteNonQuery();
		}

		///<summary>
		/// Deletes the given instance of CFileSystemObject from the data source.
		///</summary>
		///<param name="dr">Data container holding the Original ID to be deleted from the data source.</param>
		///<param name="C_UID">Record identifier.</param>
		///<param name="sqlConn">Database connection to use in delete.</param>
		///<param name="tx">Transaction to use in delete.</param>
		internal static void Delete(
			DSFileHandler.CFileSystemObject dr,
			string C_UID,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
				// Convenience overload that always requests optimistic concurrency, forwarding the
				// caller's C_UID unchanged.
				Delete(dr, C_UID, sqlConn, tx, true);
		}

		///<summary>
		/// Deletes the given instance of CFileSystemObject from the data source.
		///</summary>
		///<param name="dr">Data container holding the Original ID to be deleted from the data source.</param>
		///<param name="C_UID">Record identifier.</param>
		///<param name="sqlConn">Database connection to use in delete.</param>
		///<param name="tx">Transaction to use in delete.</param>
		/// <param name="useOptimisticConcurrencyControl">Whether to use optimistic locking concurrency control approach.</param>
		internal static void Delete(
			DSFileHandler.CFileSystemObject dr,
			string C_UID,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx,
			bool useOptimisticConcurrencyControl
		)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMDelC_File";

			SqlParameter p = null;

			// A row marked Deleted throws when its Current version is read, so the key is taken
			// from the Original version.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			// C_UID comes from the caller rather than from the row, so it must be captured before
			// or independently of the row's deletion.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			// This uses the same timestamp choice as Update: the Original C_TSTAMP under
			// optimistic concurrency, otherwise DataObjectUtility.MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// Unlike Update, Delete always executes once its parameters are built.
			sqlCmd.ExecuteNonQuery();
		}
		/// <summary>
		/// All members are static, so instances of this class carry no state.
		/// </summary>
		public CFileDO()
		{
		}
	}
}
