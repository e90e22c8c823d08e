/*
 * Turns one file row of the typed data set into calls to three stored procedures, for insert,
 * update and delete, each command built by DataObjectUtility.CreateCommand on the caller's
 * connection and transaction. Insert sends every column. Update sends the key, a timestamp and
 * only the columns that AddUpdateParameter selects. Delete sends the original key, a UID supplied
 * by the caller and a timestamp. The shorter Update and Delete overloads switch concurrency
 * checking on. Nothing here commits, rolls back or closes the connection; that is left to the
 * caller.
 */
namespace GALDALOR.BRIX.FileHandler.DA.MSSQL
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.Common;
    using System.Data.SqlClient;

    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler;

    /// <summary>
    /// Writes file records through stored procedures; the caller owns the connection and
    /// transaction, and these methods only open a closed connection.
    /// </summary>
    internal class CFileDO
    {

		
        internal static void Insert(DSFileHandler.CFileSystemObject dr, SqlConnection conn, SqlTransaction tx)
        {

            // Only conn and dr are checked; tx goes unchecked to CreateCommand, and what a null tx
            // means there is decided by that helper.
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
			
            // StoredProcedure makes CommandText below a procedure name rather than SQL text, and
            // every parameter added later is bound to it by name.
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "DBO.FH_SPXBMInsC_File";
            // p is reused for every parameter, and only the first reference is used after the
            // call, to change the key's direction.
            SqlParameter  p = null;

            // InputOutput so that a key set by the procedure flows back into the parameter after
            // the insert.
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
                p.Direction = ParameterDirection.InputOutput;

            // The number passed after the type is the declared length for VarChar parameters (100,
            // 255, 80, 1000, 32); fixed-size types such as UniqueIdentifier, Int and BigInt pass
            // 0.
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

            p = DataObjectUtility.AddParameter(cmd, "@mNameOriginal", SqlDbType.VarChar, 255, dr.mNameOriginal);

            p = DataObjectUtility.AddParameter(cmd, "@mGroup", SqlDbType.UniqueIdentifier, 0, dr.mGroup);

            p = DataObjectUtility.AddParameter(cmd, "@mVersionNumber", SqlDbType.Int, 0, dr.mVersionNumber);

            p = DataObjectUtility.AddParameter(cmd, "@mFileExtension", SqlDbType.VarChar, 32, dr.mFileExtension);

            p = DataObjectUtility.AddParameter(cmd, "@mOrigin", SqlDbType.Int, 0, dr.mOrigin);

            p = DataObjectUtility.AddParameter(cmd, "@mServerName", SqlDbType.VarChar, 80, dr.mServerName);

            p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.VarChar, 255, dr.mName);

            p = DataObjectUtility.AddParameter(cmd, "@mPath", SqlDbType.VarChar, 1000, dr.mPath);

            // mSize is sent as BigInt, so sizes beyond the Int range pass through unchanged.
            p = DataObjectUtility.AddParameter(cmd, "@mSize", SqlDbType.BigInt, 0, dr.mSize);

            p = DataObjectUtility.AddParameter(cmd, "@mStorageMethod", SqlDbType.Int, 0, dr.mStorageMethod);

            p = DataObjectUtility.AddParameter(cmd, "@rType_Name", SqlDbType.VarChar, 80, dr.rType_Name);

            // The nullable columns are checked with their Is...Null methods first, because reading
            // a null column through the typed property would throw; null is passed in their place.
            if (dr.IsmThumbnailNull())
                p = DataObjectUtility.AddParameter(cmd, "@mThumbnail", SqlDbType.Image, 0, null);
            else
                p = DataObjectUtility.AddParameter(cmd, "@mThumbnail", SqlDbType.Image, 0, dr.mThumbnail);

            // The columns read above without an Is...Null check must hold values in dr; a DBNull
            // in any of them fails on the property read, before the command runs.
            if (dr.IsrFolderNull())
                p = DataObjectUtility.AddParameter(cmd, "@rFolder", SqlDbType.UniqueIdentifier, 0, null);
            else
                p = DataObjectUtility.AddParameter(cmd, "@rFolder", SqlDbType.UniqueIdentifier, 0, dr.rFolder);

            if (dr.IsrThumbnailNull())
                p = DataObjectUtility.AddParameter(cmd, "@rThumbnail", SqlDbType.UniqueIdentifier, 0, null);
            else
                p = DataObjectUtility.AddParameter(cmd, "@rThumbnail", SqlDbType.UniqueIdentifier, 0, dr.rThumbnail);

            if (dr.IsmCreatedNull())
                p = DataObjectUtility.AddParameter(cmd, "@mCreated", SqlDbType.DateTime, 0, null);
            else
                p = DataObjectUtility.AddParameter(cmd, "@mCreated", SqlDbType.DateTime, 0, dr.mCreated);

            if (dr.IsmLastModifiedNull())
                p = DataObjectUtility.AddParameter(cmd, "@mLastModified", SqlDbType.DateTime, 0, null);
            else
                p = DataObjectUtility.AddParameter(cmd, "@mLastModified", SqlDbType.DateTime, 0, dr.mLastModified);

            // Only a closed connection is opened here; an open one, possibly carrying the
            // transaction, is used as it is.
            if (conn.State != System.Data.ConnectionState.Open) conn.Open();
            // The count of affected rows is not examined, and any exception from the procedure
            // goes straight to the caller, who holds tx and decides whether to roll back.
            cmd.ExecuteNonQuery();

        }
        /// <summary>
        /// Passing true here means a caller must call the four-argument overload explicitly to turn
        /// the timestamp check off.
        /// </summary>
        internal static void Update(DSFileHandler.CFileSystemObject dr, SqlConnection conn, SqlTransaction tx)
        {
            Update(dr, conn, tx, true);
        }
        internal static void Update(DSFileHandler.CFileSystemObject dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {

            // Same order as Insert: arguments are checked before any command is created, so a null
            // conn or dr stops the call before anything is sent.
            BxAssert.ArgNotNull(conn,"conn");
            BxAssert.ArgNotNull(dr, "data row");
			
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "DBO.FH_SPXBMUpdC_File";
            SqlParameter  p = null;
            bool    isAnyInputParameterSelected = false;

            // The key and UID are always sent from the current values, outside the selective set,
            // so the procedure can locate the row even when only one other column changed.
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);    

            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

            // With the check on, the row's original timestamp goes along and the procedure can
            // refuse the write if another writer got there first. With it off, the maximum
            // timestamp is sent instead.
            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP",
                    SqlDbType.Timestamp, 8, dr, 
                    dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
            p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp,8,
            DataObjectUtility.MaximumTimeStamp);

            // Every column below is added only when AddUpdateParameter returns non-null; the flag
            // records whether at least one was, so unchanged fields are left alone in the
            // database.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mNameOriginal", "@UPD_mNameOriginal", 
                    SqlDbType.VarChar, 255, dr, 
                    dr.Table.Columns["mNameOriginal"]) != null)
                    isAnyInputParameterSelected = true;

            // Each column passes two names, its value parameter and its UPD_ parameter; which of
            // these reach the procedure, and with what value, is decided inside
            // AddUpdateParameter, and the non-null result is the only thing checked here.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mGroup", "@UPD_mGroup", 
                    SqlDbType.UniqueIdentifier, 0, dr, 
                    dr.Table.Columns["mGroup"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mVersionNumber", "@UPD_mVersionNumber", 
                    SqlDbType.Int, 0, dr, 
                    dr.Table.Columns["mVersionNumber"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mFileExtension", "@UPD_mFileExtension", 
                    SqlDbType.VarChar, 32, dr, 
                    dr.Table.Columns["mFileExtension"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mOrigin", "@UPD_mOrigin", 
                    SqlDbType.Int, 0, dr, 
                    dr.Table.Columns["mOrigin"]) != null)
                    isAnyInputParameterSelected = true;

            // The thumbnail blob goes through the same selection as the small columns, so an
            // update that leaves it alone does not carry it with the command.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mThumbnail", "@UPD_mThumbnail", 
                    SqlDbType.Image, 0, dr, 
                    dr.Table.Columns["mThumbnail"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@rFolder", "@UPD_rFolder", 
                    SqlDbType.UniqueIdentifier, 0, dr, 
                    dr.Table.Columns["rFolder"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@rThumbnail", "@UPD_rThumbnail", 
                    SqlDbType.UniqueIdentifier, 0, dr, 
                    dr.Table.Columns["rThumbnail"]) != null)
                    isAnyInputParameterSelected = true;

            // Because SqlClient binds stored-procedure parameters by name, the order of these
            // calls does not have to match the procedure's parameter list.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mServerName", "@UPD_mServerName", 
                    SqlDbType.VarChar, 80, dr, 
                    dr.Table.Columns["mServerName"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", 
                    SqlDbType.VarChar, 255, dr, 
                    dr.Table.Columns["mName"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mPath", "@UPD_mPath", 
                    SqlDbType.VarChar, 1000, dr, 
                    dr.Table.Columns["mPath"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mSize", "@UPD_mSize", 
                    SqlDbType.BigInt, 0, dr, 
                    dr.Table.Columns["mSize"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mCreated", "@UPD_mCreated", 
                    SqlDbType.DateTime, 0, dr, 
                    dr.Table.Columns["mCreated"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mLastModified", "@UPD_mLastModified", 
                    SqlDbType.DateTime, 0, dr, 
                    dr.Table.Columns["mLastModified"]) != null)
                    isAnyInputParameterSelected = true;

            if (DataObjectUtility.AddUpdateParameter(cmd, "@mStorageMethod", "@UPD_mStorageMethod", 
                    SqlDbType.Int, 0, dr, 
                    dr.Table.Columns["mStorageMethod"]) != null)
                    isAnyInputParameterSelected = true;

            // Fifteen columns are offered for update; C_OID, C_UID and C_TSTAMP never are, so they
            // cannot be changed through this method.
            if (DataObjectUtility.AddUpdateParameter(cmd, "@rType_Name", "@UPD_rType_Name", 
                    SqlDbType.VarChar, 80, dr, 
                    dr.Table.Columns["rType_Name"]) != null)
                    isAnyInputParameterSelected = true;


            // The connection is opened before the selection flag is checked, so even a call that
            // ends up sending nothing can leave a closed connection open for the caller to close.
            if (conn.State != System.Data.ConnectionState.Open) conn.Open();
            // When no field was selected the procedure is not called at all, so the stored row and
            // its timestamp stay untouched.
            if (isAnyInputParameterSelected)
                cmd.ExecuteNonQuery();
        }
		

        /// <summary>
        /// Concurrency checking is on by default for deletes.
        /// </summary>
        internal static void Delete(DSFileHandler.CFileSystemObject dr, string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            // As with Update, a caller that wants the unconditional delete must use the
            // five-argument overload.
            Delete(dr, C_UID, conn, tx, true);
        }

        /// <summary>
        /// Besides the key and timestamp, nothing is read from dr here, so its other columns do not
        /// affect the delete.
        /// </summary>
        internal static void Delete(DSFileHandler.CFileSystemObject dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {

			// C_UID is not checked and is passed to the procedure as given, null included.
			BxAssert.ArgNotNull(conn,"conn");
            BxAssert.ArgNotNull(dr, "data row");
			
            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "DBO.FH_SPXBMDelC_File";

            SqlParameter p = null;

            // The key comes from the original version, which stays readable after the row is
            // marked deleted.
            p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);

            // C_UID is taken from the argument rather than the row, whose current values may not
            // be readable once it is deleted.
            p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);

            // The timestamp choice is the same as in Update: the original version when checking is
            // on, the maximum timestamp otherwise.
            if (useOptimisticConcurrencyControl)
                p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", 
                SqlDbType.Timestamp, 8, dr, 
                dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 
                    8, DataObjectUtility.MaximumTimeStamp);

            if (conn.State != System.Data.ConnectionState.Open) conn.Open();
            // The result is not inspected here, so a stale timestamp shows up only as whatever the
            // procedure reports, normally an exception passed on to the caller.
            cmd.ExecuteNonQuery();
        }
    }
}
