/*
 * Writes file-system object rows to Oracle through the FH_PCB_File package's insert, update and
 * delete procedures. Each row holds a name, group, version number, extension, origin, server,
 * path, size, dates, storage method and type name, plus optional thumbnail and folder links. The
 * methods follow the same steps as the file-contents writer: check arguments, build a
 * stored-procedure command on the caller's connection and transaction, bind values from the typed
 * row, open the connection only if needed, then execute. Update sends only columns that
 * AddUpdateParameter reports as changed and skips execution when none did. Update and Delete
 * default to optimistic concurrency using the row's original C_TSTAMP.
 */
namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
    using System.Data;
    using System.Data.OracleClient;
    using GALDALOR.BRIX.Basis;
    using DSFileHandler;

    internal class CFileDO
    {
        /// <summary>
        /// Sends every column on insert. All columns bound before mThumbnail are read through typed
        /// getters with no null check, so each must hold a value in the row. The five after them
        /// are tested for null first.
        /// </summary>
        internal static void Insert(CFileSystemObject dr, OracleConnection conn, OracleTransaction tx)
        {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FH_PCB_File.InsC_File";
            OracleParameter parameter = null;
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
            // InputOutput lets the procedure write a value back into the key parameter.
            parameter.Direction = ParameterDirection.InputOutput;
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mNameOriginal", OracleType.VarChar, 255, dr.mNameOriginal);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mGroup", OracleType.Raw, 16, dr.mGroup);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mVersionNumber", OracleType.Int32, 0, dr.mVersionNumber);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mFileExtension", OracleType.VarChar, 32, dr.mFileExtension);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mOrigin", OracleType.Int32, 0, dr.mOrigin);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mServerName", OracleType.VarChar, 80, dr.mServerName);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 255, dr.mName);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mPath", OracleType.VarChar, 1000, dr.mPath);
            // mSize is bound as an Oracle NUMBER of size 18 rather than Int32, so it is not held
            // to the 32-bit range.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mSize", OracleType.Number, 18, dr.mSize);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mStorageMethod", OracleType.Int32, 0, dr.mStorageMethod);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rType_Name", OracleType.VarChar, 80, dr.rType_Name);
            // Each nullable column is tested with its Is...Null method because the typed getter
            // would throw on DBNull. When the column is null, null is passed as the parameter
            // value instead.
            if (dr.IsmThumbnailNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mThumbnail", OracleType.Blob, 0, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mThumbnail", OracleType.Blob, 0, dr.mThumbnail);
            if (dr.IsrFolderNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rFolder", OracleType.Raw, 16, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rFolder", OracleType.Raw, 16, dr.rFolder);
            if (dr.IsrThumbnailNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rThumbnail", OracleType.Raw, 16, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_rThumbnail", OracleType.Raw, 16, dr.rThumbnail);
            if (dr.IsmCreatedNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mCreated", OracleType.DateTime, 0, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mCreated", OracleType.DateTime, 0, dr.mCreated);
            if (dr.IsmLastModifiedNull()) parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mLastModified", OracleType.DateTime, 0, null);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_mLastModified", OracleType.DateTime, 0, dr.mLastModified);
            // Opened only when not already open. The method never closes it, leaving that and the
            // transaction outcome to the caller.
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }

        internal static void Update(CFileSystemObject dr, OracleConnection conn, OracleTransaction tx)
        {
            // Defaults to optimistic concurrency control.
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// Builds a sparse update. The key, UID and timestamp are always bound. Each data column
        /// then goes through AddUpdateParameter with a value parameter name and a p_UPD_ name, and
        /// any non-null return marks the row as changed.
        /// </summary>
        internal static void Update(CFileSystemObject dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FH_PCB_File.UpdC_File";
            OracleParameter parameter = null;
            bool hasChanges = false;
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
            // With the flag on, p_C_TSTAMP is C_TSTAMP from the row's Original version, as loaded.
            // With it off, the fixed MaximumTimeStamp replaces it regardless of the row.
            if (useOptimisticConcurrencyControl)
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            // Unlike Insert, the nullable columns mThumbnail, rFolder, rThumbnail, mCreated and
            // mLastModified get no Is...Null check here. They are handed to AddUpdateParameter
            // like every other column.
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mNameOriginal", "p_UPD_mNameOriginal", OracleType.VarChar, 255, dr, dr.Table.Columns["mNameOriginal"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mGroup", "p_UPD_mGroup", OracleType.Raw, 16, dr, dr.Table.Columns["mGroup"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mVersionNumber", "p_UPD_mVersionNumber", OracleType.Int32, 0, dr, dr.Table.Columns["mVersionNumber"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mFileExtension", "p_UPD_mFileExtension", OracleType.VarChar, 32, dr, dr.Table.Columns["mFileExtension"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOrigin", "p_UPD_mOrigin", OracleType.Int32, 0, dr, dr.Table.Columns["mOrigin"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mThumbnail", "p_UPD_mThumbnail", OracleType.Blob, 0, dr, dr.Table.Columns["mThumbnail"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rFolder", "p_UPD_rFolder", OracleType.Raw, 16, dr, dr.Table.Columns["rFolder"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rThumbnail", "p_UPD_rThumbnail", OracleType.Raw, 16, dr, dr.Table.Columns["rThumbnail"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mServerName", "p_UPD_mServerName", OracleType.VarChar, 80, dr, dr.Table.Columns["mServerName"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleType.VarChar, 255, dr, dr.Table.Columns["mName"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mPath", "p_UPD_mPath", OracleType.VarChar, 1000, dr, dr.Table.Columns["mPath"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSize", "p_UPD_mSize", OracleType.Number, 18, dr, dr.Table.Columns["mSize"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCreated", "p_UPD_mCreated", OracleType.DateTime, 0, dr, dr.Table.Columns["mCreated"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLastModified", "p_UPD_mLastModified", OracleType.DateTime, 0, dr, dr.Table.Columns["mLastModified"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mStorageMethod", "p_UPD_mStorageMethod", OracleType.Int32, 0, dr, dr.Table.Columns["mStorageMethod"]) != null) hasChanges = true;
            if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rType_Name", "p_UPD_rType_Name", OracleType.VarChar, 80, dr, dr.Table.Columns["rType_Name"]) != null) hasChanges = true;
            // The connection is opened even if no column changed.
            if (conn.State != ConnectionState.Open) conn.Open();
            // If only the mName call returned non-null, hasChanges is true and the procedure runs
            // once. If all sixteen calls returned null, nothing is executed.
            if (hasChanges) cmd.ExecuteNonQuery();
        }

        internal static void Delete(CFileSystemObject dr, string C_UID, OracleConnection conn, OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        /// <summary>
        /// Deletes by key, caller-supplied UID and timestamp. No other column values are sent.
        /// </summary>
        internal static void Delete(CFileSystemObject dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "FH_PCB_File.DelC_File";
            OracleParameter parameter = null;
            // Read from the Original version, since a row marked deleted has no readable current
            // values.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
            // The UID is the method argument, not a value from the row.
            parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, C_UID);
            if (useOptimisticConcurrencyControl)
                parameter = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else parameter = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
            if (conn.State != ConnectionState.Open) conn.Open();
            cmd.ExecuteNonQuery();
        }
    }
}
