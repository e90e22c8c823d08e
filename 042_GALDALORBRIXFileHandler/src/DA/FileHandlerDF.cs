/*
 * Moves file-handler data between the typed DSFileHandler dataset and SQL Server, through
 * data-object classes for writes and stored procedures for reads. CommitChanges writes added rows
 * in one table order, then modified rows, then deleted rows in the reverse order, all over one
 * connection and the base class's SQLTX. CommitImport inserts every row it finds, whatever the row
 * state. Each read builds a stored-procedure command and maps the procedure's numbered result sets
 * onto dataset tables, with constraints off during the fill. Every database method closes the
 * connection in a finally block, and the dataset-returning reads log a failure before rethrowing
 * it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	/// <summary>
	/// Data facade for the file handler.
	/// </summary>
	public class FileHandlerDF : GALDALOR.BRIX.Basis.DataFacadeSQLBase, IFileHandlerDF
	{
		/// <summary>
		/// Passed to BxLog.LogError by every dataset-returning read when it fails. Its display name
		/// and its description are the same namespace string.
		/// </summary>
		TraceSwitch traceSwitch = new TraceSwitch("GALDALOR.BRIX.FileHandler","GALDALOR.BRIX.FileHandler");
        /// <summary>
        /// Starts true, so CommitChanges hands the dataset to base.CommitChanges after writing its
        /// rows unless a caller clears the flag. CommitImport never reads it.
        /// </summary>
        bool recordOfflineTransaction = true;

        #region Constructor

		/// <summary>
		/// Both arguments go straight to DataFacadeSQLBase. This class keeps no copy of either, and
		/// it reaches the connection, the transaction and the user only through base members.
		/// </summary>
		public FileHandlerDF(string connectionString, GALDALOR.BRIX.Basis.OfflineSession offlineSession)
            : base(connectionString, offlineSession)
		{
		}

        /// <summary>
        /// Has the shape of a DataAdapter FillError handler. If it is attached to an adapter, any
        /// fill error stops the fill with a general exception instead of letting the fill skip the
        /// row.
        /// </summary>
        public void MDAFillErrorHandler(object o, FillErrorEventArgs e)
        {
            throw (new Exception("...debugging MDAFillErrorHandler..."));
        }

        #endregion

        #region IFileHandlerDF implementation

        /// <summary>
        /// Read once by CommitChanges after all row writes. Setting it to false keeps the database
        /// writes but skips the base-class CommitChanges step. No other method here consults it.
        /// </summary>
        public bool RecordOfflineTransaction
        {
            get { return recordOfflineTransaction; }
            set { recordOfflineTransaction = value; }
        }

        /// <summary>
        /// Writes the dataset's pending changes in three phases: inserts, then updates, then
        /// deletes. Inserts go parent-first: thumbnails, type categories, items, file system
        /// objects, item-file links, contents, attributes. Deletes run in roughly the reverse
        /// order, so rows that other rows point at go in last and come out last. Every data-object
        /// call gets the same connection and transaction. No Commit or Rollback call appears in
        /// this method.
        /// </summary>
        public void CommitChanges(DSFileHandler ds)
        {
            // Set C_UID column in data set to current user's name.
            string mUserId = base.UserInfo.UserName;
            // Stamps the user name before any row is written, so the inserts and updates below see
            // it on the rows. The deletes further down get the same name as an explicit mUserId
            // argument.
            DataObjectUtility.SetC_UIDOnChangedRows(ds, mUserId);

            // The connection is opened first, and SQLTX is read only after that. This one
            // connection and transaction pair is then handed to every Insert, Update and Delete
            // below.
            SqlConnection mSQLConnection = base.OpenSQLConnection();
            SqlTransaction mSQLTX = base.SQLTX;

            // There is no catch block. An ArgumentException from an unknown C_TYPE, or any
            // database error, leaves this method as thrown once the connection is closed. No table
            // after the failing row is written, and the offline step is skipped.
            try
            {
                // A null dataset skips every write, but control still reaches the
                // RecordOfflineTransaction check with that null.
                if (null != ds)
                {

                    // GetChanges returns a new table that holds only the rows in the given state.
                    // It returns null when the table has no such rows, which is why every phase
                    // checks for null. Thumbnails are inserted first because deletes remove them
                    // last.
                    DSFileHandler.CThumbnailDataTable cThumbnail_ADT = ds.CThumbnailTable.GetChanges(DataRowState.Added) as DSFileHandler.CThumbnailDataTable;
                    if (null != cThumbnail_ADT)
                    {
                        // The loop runs over the copy that GetChanges made, not over ds itself.
                        // The rows in ds keep their Added state, and this method never calls
                        // AcceptChanges.
                        foreach (DSFileHandler.CThumbnail cThumbnail_AD in cThumbnail_ADT)
                        {
                            CThumbnailDO.Insert(cThumbnail_AD, mSQLConnection, mSQLTX);
                        }
                    }


                    // Three kinds of type category share the ATypeCategory table. Each row's
                    // C_TYPE picks which data object writes it.
                    DSFileHandler.ATypeCategoryDataTable aTypeCategory_ADT = ds.ATypeCategoryTable.GetChanges(DataRowState.Added) as DSFileHandler.ATypeCategoryDataTable;
                    if (null != aTypeCategory_ADT)
                    {
                        foreach (DSFileHandler.ATypeCategory aTypeCategory_AD in aTypeCategory_ADT)
                        {
                            // For example, a row whose C_TYPE equals
                            // ATypeCategoryDO.C_TYPE_FILETYPE goes to AFileTypeDO.Insert. A row
                            // matching C_TYPE_ITEMTYPE goes to AItemTypeDO.Insert.
                            switch (aTypeCategory_AD.C_TYPE)
                            {
                                case (ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE):
                                    AFileAttributeTypeDO.Insert(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                    break;
                                case (ATypeCategoryDO.C_TYPE_FILETYPE):
                                    AFileTypeDO.Insert(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                    break;
                                case (ATypeCategoryDO.C_TYPE_ITEMTYPE):
                                    AItemTypeDO.Insert(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                    break;
                                default:
                                    // Any other C_TYPE stops the whole commit at this row. The
                                    // message names the bad value and the three accepted
                                    // constants.
                                    throw new ArgumentException(
                                        "typeCategory.C_TYPE is not valid. It is: " + aTypeCategory_AD.C_TYPE
                                        + ", but should be: "
                                        + ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE + ", "
                                        + ATypeCategoryDO.C_TYPE_FILETYPE + " or "
                                        + ATypeCategoryDO.C_TYPE_ITEMTYPE + ".",
                                        "typeCategory.C_TYPE");
                            }
                        }
                    }

                    // Items are inserted after thumbnails and type categories, and before the
                    // files and links that come next.
                    DSFileHandler.CItemDataTable cItem_ADT = ds.CItemTable.GetChanges(DataRowState.Added) as DSFileHandler.CItemDataTable;
                    if (null != cItem_ADT)
                    {
                        foreach (DSFileHandler.CItem cItem_AD in cItem_ADT)
                        {
                            CItemDO.Insert(cItem_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    // File system objects follow items, so the item-file links inserted next can
                    // refer to both.
                    DSFileHandler.CFileSystemObjectDataTable cFileSystemObject_ADT = ds.CFileSystemObjectTable.GetChanges(DataRowState.Added) as DSFileHandler.CFileSystemObjectDataTable;
                    if (null != cFileSystemObject_ADT)
                    {
                        foreach (DSFileHandler.CFileSystemObject fsObject_AD in cFileSystemObject_ADT)
                        {
                            // Only C_TYPE_FILE is handled, through CFileDO. A row of any other
                            // type throws and ends the commit.
                            switch (fsObject_AD.C_TYPE)
                            {
                                case (CFileSystemObjectDO.C_TYPE_FILE):
                                    CFileDO.Insert(fsObject_AD, mSQLConnection, mSQLTX);
                                    break;
                                default:
                                    throw new ArgumentException(
                                        "fsObject.C_TYPE is not valid. It is: " + fsObject_AD.C_TYPE + ", but should be: "
                                        + CFileSystemObjectDO.C_TYPE_FILE + ".",
                                        "fsObject.C_TYPE");
                            }
                        }
                    }

                    // Item-file links come after both items and file system objects have been
                    // inserted.
                    DSFileHandler.RItem_fileDataTable rItem_file_ADT = ds.RItem_fileTable.GetChanges(DataRowState.Added) as DSFileHandler.RItem_fileDataTable;
                    if (null != rItem_file_ADT)
                    {
                        foreach (DSFileHandler.RItem_file rItem_file_AD in rItem_file_ADT)
                        {
                            RItem_fileDO.Insert(rItem_file_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    // File contents and then attributes are inserted last, after the file rows
                    // they belong to are written.
                    DSFileHandler.CFileContentsDataTable cFileContents_ADT = ds.CFileContentsTable.GetChanges(DataRowState.Added) as DSFileHandler.CFileContentsDataTable;
                    if (null != cFileContents_ADT)
                    {
                        foreach (DSFileHandler.CFileContents fileContents_AD in cFileContents_ADT)
                        {
                            CFileContentsDO.Insert(fileContents_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    DSFileHandler.CFileAttributeDataTable cFileAttribute_ADT = ds.CFileAttributeTable.GetChanges(DataRowState.Added) as DSFileHandler.CFileAttributeDataTable;
                    if (null != cFileAttribute_ADT)
                    {
                        foreach (DSFileHandler.CFileAttribute fileAttribute_AD in cFileAttribute_ADT)
                        {
                            CFileAttributeDO.Insert(fileAttribute_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    // The update phase starts only after every insert. A modified row can
                    // therefore refer to a row added in the same call.
                    cThumbnail_ADT = ds.CThumbnailTable.GetChanges(DataRowState.Modified) as DSFileHandler.CThumbnailDataTable;
                    if (null != cThumbnail_ADT)
                    {
                        foreach (DSFileHandler.CThumbnail cThumbnail_AD in cThumbnail_ADT)
                        {
                            CThumbnailDO.Update(cThumbnail_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    // Uses the same C_TYPE dispatch as the insert phase, routed to each data
                    // object's Update instead.
                    aTypeCategory_ADT = ds.ATypeCategoryTable.GetChanges(DataRowState.Modified) as DSFileHandler.ATypeCategoryDataTable;
                    if (null != aTypeCategory_ADT)
                    {
                        foreach (DSFileHandler.ATypeCategory aTypeCategory_AD in aTypeCategory_ADT)
                        {
                            switch (aTypeCategory_AD.C_TYPE)
                            {
                                case (ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE):
                                    AFileAttributeTypeDO.Update(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                    break;
                                case (ATypeCategoryDO.C_TYPE_FILETYPE):
                                    AFileTypeDO.Update(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                    break;
                                case (ATypeCategoryDO.C_TYPE_ITEMTYPE):
                                    AItemTypeDO.Update(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                    break;
                                default:
                                    throw new ArgumentException(
                                        "typeCategory.C_TYPE is not valid. It is: " + aTypeCategory_AD.C_TYPE
                                        + ", but should be: "
                                        + ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE + ", "
                                        + ATypeCategoryDO.C_TYPE_FILETYPE + " or "
                                        + ATypeCategoryDO.C_TYPE_ITEMTYPE + ".",
                                        "typeCategory.C_TYPE");
                            }
                        }
                    }

                    // Items are updated after thumbnails and type categories.
                    cItem_ADT = ds.CItemTable.GetChanges(DataRowState.Modified) as DSFileHandler.CItemDataTable;
                    if (null != cItem_ADT)
                    {
                        foreach (DSFileHandler.CItem cItem_AD in cItem_ADT)
                        {
                            CItemDO.Update(cItem_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    // Links are updated before attributes, file system objects and contents. This
                    // update order differs from the insert order.
                    rItem_file_ADT = ds.RItem_fileTable.GetChanges(DataRowState.Modified) as DSFileHandler.RItem_fileDataTable;
                    if (null != rItem_file_ADT)
                    {
                        foreach (DSFileHandler.RItem_file rItem_file_AD in rItem_file_ADT)
                        {
                            RItem_fileDO.Update(rItem_file_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    // In this phase attributes are updated before the file system objects they
                    // belong to.
                    cFileAttribute_ADT = ds.CFileAttributeTable.GetChanges(DataRowState.Modified) as DSFileHandler.CFileAttributeDataTable;
                    if (null != cFileAttribute_ADT)
                    {
                        foreach (DSFileHandler.CFileAttribute fileAttribute_AD in cFileAttribute_ADT)
                        {
                            CFileAttributeDO.Update(fileAttribute_AD, mSQLConnection, mSQLTX);
                        }
                    }
                    // Modified file system objects go through the same single-type switch as
                    // inserts. Any type other than C_TYPE_FILE throws.
                    cFileSystemObject_ADT = ds.CFileSystemObjectTable.GetChanges(DataRowState.Modified) as DSFileHandler.CFileSystemObjectDataTable;
                    if (null != cFileSystemObject_ADT)
                    {
                        foreach (DSFileHandler.CFileSystemObject fsObject_AD in cFileSystemObject_ADT)
                        {
                            switch (fsObject_AD.C_TYPE)
                            {
                                case (CFileSystemObjectDO.C_TYPE_FILE):
                                    CFileDO.Update(fsObject_AD, mSQLConnection, mSQLTX);
                                    break;
                                default:
                                    throw new ArgumentException(
                                        "fsObject.C_TYPE is not valid. It is: " + fsObject_AD.C_TYPE + ", but should be: "
                                        + CFileSystemObjectDO.C_TYPE_FILE + ".",
                                        "fsObject.C_TYPE");
                            }
                        }
                    }
                    // File contents are the last table in the update phase.
                    cFileContents_ADT = ds.CFileContentsTable.GetChanges(DataRowState.Modified) as DSFileHandler.CFileContentsDataTable;
                    if (null != cFileContents_ADT)
                    {
                        foreach (DSFileHandler.CFileContents fileContents_AD in cFileContents_ADT)
                        {
                            CFileContentsDO.Update(fileContents_AD, mSQLConnection, mSQLTX);
                        }
                    }

                    // Holds C_TYPE for deleted rows. A deleted DataRow exposes only its original
                    // values, so the typed C_TYPE property cannot be used here.
                    String mType = string.Empty;

                    // Deletes start with attributes, item-file links and contents, then files,
                    // then items and type categories, and thumbnails come last, so no row is
                    // removed while another still points at it.
                    cFileAttribute_ADT = ds.CFileAttributeTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CFileAttributeDataTable;
                    // Attributes are the first deletes. Unlike Insert and Update, each Delete call
                    // also receives the user name as a separate argument.
                    if (null != cFileAttribute_ADT)
                    {
                        foreach (DSFileHandler.CFileAttribute fileAttribute_AD in cFileAttribute_ADT)
                        {
                            CFileAttributeDO.Delete(fileAttribute_AD, mUserId, mSQLConnection, mSQLTX);
                        }
                    }

                    // Item-file links are removed before the files and items they join.
                    rItem_file_ADT = ds.RItem_fileTable.GetChanges(DataRowState.Deleted) as DSFileHandler.RItem_fileDataTable;
                    if (null != rItem_file_ADT)
                    {
                        foreach (DSFileHandler.RItem_file rItem_file_AD in rItem_file_ADT)
                        {
                            RItem_fileDO.Delete(rItem_file_AD, mUserId, mSQLConnection, mSQLTX);
                        }
                    }

                    // Contents are removed before their files.
                    cFileContents_ADT = ds.CFileContentsTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CFileContentsDataTable;
                    if (null != cFileContents_ADT)
                    {
                        foreach (DSFileHandler.CFileContents fileContents_AD in cFileContents_ADT)
                        {
                            CFileContentsDO.Delete(fileContents_AD, mUserId, mSQLConnection, mSQLTX);
                        }
                    }

                    // File system objects are deleted after their attributes, links and contents
                    // have already gone.
                    cFileSystemObject_ADT = ds.CFileSystemObjectTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CFileSystemObjectDataTable;
                    if (null != cFileSystemObject_ADT)
                    {
                        foreach (DSFileHandler.CFileSystemObject fsObject_AD in cFileSystemObject_ADT)
                        {
                            // Reading through the DataRowVersion.Original indexer avoids the
                            // exception that reading a deleted row's current value throws.
                            mType = (String)fsObject_AD["C_TYPE", DataRowVersion.Original];

                            switch (mType)
                            {
                                case (CFileSystemObjectDO.C_TYPE_FILE):
                                    CFileDO.Delete(fsObject_AD, mUserId, mSQLConnection, mSQLTX);
                                    break;
                                default:
                                    // The error message also reads the original version, for the
                                    // same reason.
                                    throw new ArgumentException(
                                        "fsObject.C_TYPE is not valid. It is: " + fsObject_AD["C_TYPE", DataRowVersion.Original] + ", but should be: "
                                        + CFileSystemObjectDO.C_TYPE_FILE + ".",
                                        "fsObject.C_TYPE");
                            }
                        }
                    }

                    // Items are deleted after the links that joined them to files.
                    cItem_ADT = ds.CItemTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CItemDataTable;
                    if (null != cItem_ADT)
                    {
                        foreach (DSFileHandler.CItem cItem_AD in cItem_ADT)
                        {
                            CItemDO.Delete(cItem_AD, mUserId, mSQLConnection, mSQLTX);
                        }
                    }

                    // Type categories are deleted after the items and files that may carry their
                    // types.
                    aTypeCategory_ADT = ds.ATypeCategoryTable.GetChanges(DataRowState.Deleted) as DSFileHandler.ATypeCategoryDataTable;
                    if (null != aTypeCategory_ADT)
                    {
                        foreach (DSFileHandler.ATypeCategory aTypeCategory_AD in aTypeCategory_ADT)
                        {
                            // As for files, the category kind comes from the original version of
                            // the deleted row. It picks among the same three data objects used for
                            // inserts and updates.
                            mType = (String)aTypeCategory_AD["C_TYPE", DataRowVersion.Original];

                            switch (mType)
                            {
                                case (ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE):
                                    AFileAttributeTypeDO.Delete(aTypeCategory_AD, mUserId, mSQLConnection, mSQLTX);
                                    break;
                                case (ATypeCategoryDO.C_TYPE_FILETYPE):
                                    AFileTypeDO.Delete(aTypeCategory_AD, mUserId, mSQLConnection, mSQLTX);
                                    break;
                                case (ATypeCategoryDO.C_TYPE_ITEMTYPE):
                                    AItemTypeDO.Delete(aTypeCategory_AD, mUserId, mSQLConnection, mSQLTX);
                                    break;
                                default:
                                    // Unknown category kinds throw, with the original C_TYPE in
                                    // the message.
                                    throw new ArgumentException(
                                        "typeCategory.C_TYPE is not valid. It is: " + aTypeCategory_AD["C_TYPE", DataRowVersion.Original] + ", but should be: "
                                        + ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE + ", "
                                        + ATypeCategoryDO.C_TYPE_FILETYPE + " or "
                                        + ATypeCategoryDO.C_TYPE_ITEMTYPE + ".",
                                        "typeCategory.C_TYPE");
                            }
                        }
                    }

                    // Thumbnails are the last deletes.
                    cThumbnail_ADT = ds.CThumbnailTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CThumbnailDataTable;
                    if (null != cThumbnail_ADT)
                    {
                        foreach (DSFileHandler.CThumbnail cThumbnail_AD in cThumbnail_ADT)
                        {
                            CThumbnailDO.Delete(cThumbnail_AD, mUserId, mSQLConnection, mSQLTX);
                        }
                    }


                }

                // Runs only after all three phases succeed, and passes the same dataset, or the
                // null, to the base class.
                if (RecordOfflineTransaction)
                {
                    base.CommitChanges(ds);
                }
            }
            finally
            {
                // Closing in finally means the connection is released on success and on any
                // exception alike.
                CloseConnection();
            }
        }

        /// <summary>
        /// Inserts every row of every table, enumerating the tables directly instead of asking
        /// GetChanges, so row state is ignored. Rows that were loaded and already accepted are
        /// inserted as well. The table order matches the insert phase of CommitChanges. There are
        /// no updates or deletes, and there is no base-class offline step.
        /// </summary>
        public void CommitImport(DSFileHandler ds)
        {
            // Set C_UID column in data set to current user's name.
            string mUserId = base.UserInfo.UserName;
            // Stamps C_UID the same way CommitChanges does, before anything is written.
            DataObjectUtility.SetC_UIDOnChangedRows(ds, mUserId);

            // Same connection and transaction setup as CommitChanges, shared by every Insert
            // below.
            SqlConnection mSQLConnection = base.OpenSQLConnection();
            SqlTransaction mSQLTX = base.SQLTX;

            try
            {
                // With a null dataset, nothing is written. The connection is still opened and
                // closed.
                if (null != ds)
                {
                    
                    // Thumbnails go first here too, ahead of the rows inserted after them.
                    foreach (DSFileHandler.CThumbnail cThumbnail_AD in ds.CThumbnailTable)
                    {
                        CThumbnailDO.Insert(cThumbnail_AD, mSQLConnection, mSQLTX);
                    }

                    // The same three-way C_TYPE dispatch as CommitChanges. An unknown kind throws
                    // and stops the import.
                    foreach (DSFileHandler.ATypeCategory aTypeCategory_AD in ds.ATypeCategoryTable)
                    {
                        switch (aTypeCategory_AD.C_TYPE)
                        {
                            case (ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE):
                                AFileAttributeTypeDO.Insert(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                break;
                            case (ATypeCategoryDO.C_TYPE_FILETYPE):
                                AFileTypeDO.Insert(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                break;
                            case (ATypeCategoryDO.C_TYPE_ITEMTYPE):
                                AItemTypeDO.Insert(aTypeCategory_AD, mSQLConnection, mSQLTX);
                                break;
                            default:
                                throw new ArgumentException(
                                    "typeCategory.C_TYPE is not valid. It is: " + aTypeCategory_AD.C_TYPE
                                    + ", but should be: "
                                    + ATypeCategoryDO.C_TYPE_FILEATTRIBUTETYPE + ", "
                                    + ATypeCategoryDO.C_TYPE_FILETYPE + " or "
                                    + ATypeCategoryDO.C_TYPE_ITEMTYPE + ".",
                                    "typeCategory.C_TYPE");
                        }
                    }

                    // Items follow type categories.
                    foreach (DSFileHandler.CItem cItem_AD in ds.CItemTable)
                    {
                        CItemDO.Insert(cItem_AD, mSQLConnection, mSQLTX);
                    }

                    // Only file-type objects can be imported. Anything else throws.
                    foreach (DSFileHandler.CFileSystemObject fsObject_AD in ds.CFileSystemObjectTable)
                    {
                        switch (fsObject_AD.C_TYPE)
                        {
                            case (CFileSystemObjectDO.C_TYPE_FILE):
                                CFileDO.Insert(fsObject_AD, mSQLConnection, mSQLTX);
                                break;
                            default:
                                throw new ArgumentException(
                                    "fsObject.C_TYPE is not valid. It is: " + fsObject_AD.C_TYPE + ", but should be: "
                                    + CFileSystemObjectDO.C_TYPE_FILE + ".",
                                    "fsObject.C_TYPE");
                        }
                    }

                    // Links, contents and attributes come after the items and files they refer to.
                    foreach (DSFileHandler.RItem_file rItem_file_AD in ds.RItem_fileTable)
                    {
                        RItem_fileDO.Insert(rItem_file_AD, mSQLConnection, mSQLTX);
                    }

                    foreach (DSFileHandler.CFileContents fileContents_AD in ds.CFileContentsTable)
                    {
                        CFileContentsDO.Insert(fileContents_AD, mSQLConnection, mSQLTX);
                    }

                    foreach (DSFileHandler.CFileAttribute fileAttribute_AD in ds.CFileAttributeTable)
                    {
                        CFileAttributeDO.Insert(fileAttribute_AD, mSQLConnection, mSQLTX);
                    }
                }
            }
            finally
            {
                // No catch here either, so failures reach the caller as thrown once the connection
                // is closed.
                CloseConnection();
            }
        }

        /// <summary>
        /// Loads everything the procedure returns for one C_OID into a new dataset. This includes
        /// file contents as ResultSet3, which GetFileData leaves out.
        /// </summary>
        public DSFileHandler GetFile(System.Guid C_OID)
        {
            // The dataset is created before the try block so the catch can still scan it for row
            // errors.
            DSFileHandler ds = new DSFileHandler();
            try
            {
                // The command is created without text. The connection, the base transaction and
                // the procedure name are set on it afterwards.
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_SPXVMR_GetFile";

                SqlParameter mParameter = null;
                // The GUID travels as a uniqueidentifier. The size argument is 0 because that type
                // has a fixed length.
                mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, C_OID);


                // The adapter is used only to read. It never gets insert, update or delete
                // commands.
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                // The tables in the result set are named in the order they appear in the SQL-sp.
                da.TableMappings.Add("ResultSet", "CItem");
                // Fill is called with the source name "ResultSet", so the adapter names the
                // procedure's later result sets ResultSet1, ResultSet2 and so on. Each mapping
                // sends one of them, by position, to a dataset table.
                da.TableMappings.Add("ResultSet1", "CFileSystemObject");
                da.TableMappings.Add("ResultSet2", "RItem_file");
                da.TableMappings.Add("ResultSet3", "CFileContents");
                da.TableMappings.Add("ResultSet4", "CFileAttribute");
                da.TableMappings.Add("ResultSet5", "ATypeCategory");
                // ResultSet4 to ResultSet6 go to the same ATypeCategory table, so their rows are
                // added together into one table.
                da.TableMappings.Add("ResultSet6", "ATypeCategory");
                da.TableMappings.Add("ResultSet7", "ATypeCategory");
                da.TableMappings.Add("ResultSet8", "CThumbnail");
                // Any column or table missing from the typed schema makes Fill throw rather than
                // extend the dataset. A tenth result set would have no mapping, would look for a
                // table literally named ResultSet9, and fail.
                da.MissingSchemaAction = MissingSchemaAction.Error;
                // Constraints are off while the nine result sets load one after another.
                // Foreign-key and uniqueness checks wait until every table is filled.
                ds.EnforceConstraints = false;
                da.Fill(ds, "ResultSet");
                // Turning constraints back on checks all loaded rows at once. On a violation it
                // throws a ConstraintException and marks the offending rows with RowError, which
                // the catch then reports.
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();

            }
            catch (Exception e)
            {
                // The message keeps the original text and appends the requested ID. For example,
                // it could read "... C_OID=<guid>, In table CItem: <row error>".
                string errorMessage = e.Message + " C_OID=" + C_OID.ToString();
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                // Only the first row that has a non-empty RowError is appended. The break stops
                // the scan there.
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                // The failure is logged under this method's name, with the current user and the
                // trace switch, before it is rethrown.
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFile", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                // The new exception carries only the message. The original exception is not
                // attached as an inner exception.
                throw (new Exception(errorMessage));
            }
            finally
            {
                // The connection is closed on both paths before the dataset is returned.
                CloseConnection();
            }
            return ds;
        }

        /// <summary>
        /// Like GetFile for one C_OID, but without file contents. Every result set from the
        /// attributes onward moves up one position.
        /// </summary>
        public DSFileHandler GetFileData(System.Guid C_OID)
        {
            DSFileHandler ds = new DSFileHandler();
            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                // A different procedure from GetFile, with the same single @C_OID parameter.
                mSQLCommand.CommandText = "FileHandler_SPXVMR_GetFileData";

                SqlParameter mParameter = null;
                mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@C_OID", SqlDbType.UniqueIdentifier, 0, C_OID);


                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                // The tables in the result set are named in the order they appear in the SQL-sp.
                da.TableMappings.Add("ResultSet", "CItem");
                da.TableMappings.Add("ResultSet1", "CFileSystemObject");
                da.TableMappings.Add("ResultSet2", "RItem_file");
                // Here ResultSet3 holds attributes rather than contents. ResultSet4 to ResultSet6
                // again all feed ATypeCategory, and the thumbnails arrive as ResultSet7.
                da.TableMappings.Add("ResultSet3", "CFileAttribute");
                da.TableMappings.Add("ResultSet4", "ATypeCategory");
                da.TableMappings.Add("ResultSet5", "ATypeCategory");
                da.TableMappings.Add("ResultSet6", "ATypeCategory");
                da.TableMappings.Add("ResultSet7", "CThumbnail");
                da.MissingSchemaAction = MissingSchemaAction.Error;
                ds.EnforceConstraints = false;
                // Same fill pattern: constraints off during the load, and checked again right
                // after.
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();
            }
            catch (Exception e)
            {
                // As in GetFile, the requested ID is appended to the message, followed by at most
                // one row error.
                string errorMessage = e.Message + " C_OID=" + C_OID.ToString();
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFileData", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                throw (new Exception(errorMessage));
            }
            finally
            {
                // The connection is released whether the fill succeeds or throws.
                this.CloseConnection();
            }
            return ds;
        }

        /// <summary>
        /// Finds files by any mix of filters. A filter becomes a parameter only when it holds a
        /// value, so omitted parameters are left to the procedure. Empty strings, Guid.Empty, a
        /// negative version, Unspecified enums, and null or MinValue dates all count as no filter.
        /// All string arguments must be non-null, because Replace and Length are called on them.
        /// </summary>
        public DSFileHandler GetFilesData(string mServerName, string mNameOriginal, Guid mGroup, int mVersionNumber,
            string mName, string mPath, string mFileExtension, enumOrigin mOrigin, enumStorageMethod mStorageMethod,
            DateTime? mCreated, DateTime? mLastModified, string mItemIDs, string mItemTypes, string mTypeName,
            string mFileAttributeNames, string mFileAttributeValues, Guid rFolder)
        {
            DSFileHandler ds = new DSFileHandler();

            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                // This search gets a 120-second timeout. The other reads keep whatever timeout
                // CreateCommand gives them.
                mSQLCommand.CommandTimeout = 120;                                                //2 min
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_SPXVMR_GetFilesData";

                SqlParameter mParameter = null;
                // Only the original name, name, path and attribute values get "*" turned into "%".
                // For example, "rep*.pdf" becomes "rep%.pdf". Server name, extension, item IDs,
                // item types, type name and attribute names are passed unchanged.
                string mNameOriginalToUse = mNameOriginal.Replace("*", "%");
                string mNameToUse = mName.Replace("*", "%");
                string mPathToUse = mPath.Replace("*", "%");
                string mFileAttributeValuesToUse = mFileAttributeValues.Replace("*", "%");

                // Each parameter is added only when its filter is set. The length given here (80
                // for the server name) is the declared varchar size.
                if (mServerName.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mServerName", System.Data.SqlDbType.VarChar, 80, mServerName);
                if (mNameOriginalToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mNameOriginal", System.Data.SqlDbType.VarChar, 255, mNameOriginalToUse);
                if (mGroup != Guid.Empty) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mGroup", System.Data.SqlDbType.UniqueIdentifier, 0, mGroup);
                // The test is >= 0, so version 0 is a real filter. Any negative number, such as
                // -1, means no version filter.
                if (mVersionNumber >= 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mVersionNumber", System.Data.SqlDbType.Int, 10, mVersionNumber);
                if (mNameToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mName", System.Data.SqlDbType.VarChar, 255, mNameToUse);
                if (mPathToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mPath", System.Data.SqlDbType.VarChar, 1000, mPathToUse);
                if (mFileExtension.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mFileExtension", System.Data.SqlDbType.VarChar, 8, mFileExtension);
                // The enum is added as an Int parameter with the enum value itself. Unspecified on
                // either enum leaves its parameter out.
                if (mOrigin != enumOrigin.Unspecified) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mOrigin", System.Data.SqlDbType.Int, 10, mOrigin);
                if (mStorageMethod != enumStorageMethod.Unspecified) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mStorageMethod", System.Data.SqlDbType.Int, 10, mStorageMethod);
                // A date counts as unset when it is null or when it equals DateTime.MinValue.
                if (mCreated != null && mCreated != DateTime.MinValue) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mCreated", System.Data.SqlDbType.DateTime, 23, mCreated);
                if (mLastModified != null && mLastModified != DateTime.MinValue) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mLastModified", System.Data.SqlDbType.DateTime, 23, mLastModified);
                // Item IDs and item types each go to the procedure as a single varchar of up to
                // 1000 characters.
                if (mItemIDs.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mItemIDs", System.Data.SqlDbType.VarChar, 1000, mItemIDs);
                if (mItemTypes.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mItemTypes", System.Data.SqlDbType.VarChar, 1000, mItemTypes);
                if (mTypeName.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mTypeName", System.Data.SqlDbType.VarChar, 80, mTypeName);
                // Attribute names and the wildcard-converted attribute values are sent as separate
                // varchar parameters.
                if (mFileAttributeNames.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mFileAttributeNames", SqlDbType.VarChar, 1000, mFileAttributeNames);
                if (mFileAttributeValuesToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mFileAttributeValues", SqlDbType.VarChar, 1000, mFileAttributeValuesToUse);
                // The folder filter is used only when it is not Guid.Empty.
                if (rFolder != Guid.Empty) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@rFolder", System.Data.SqlDbType.UniqueIdentifier, 0, rFolder);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                // The tables in the result set are named in the order they appear in the SQL-sp.
                da.TableMappings.Add("ResultSet", "CItem");
                da.TableMappings.Add("ResultSet1", "CFileSystemObject");
                da.TableMappings.Add("ResultSet2", "RItem_file");
                da.TableMappings.Add("ResultSet3", "CFileAttribute");
                da.TableMappings.Add("ResultSet4", "ATypeCategory");
                da.TableMappings.Add("ResultSet5", "ATypeCategory");
                da.TableMappings.Add("ResultSet6", "ATypeCategory");
                da.TableMappings.Add("ResultSet7", "CThumbnail");
                da.MissingSchemaAction = MissingSchemaAction.Error;
                ds.EnforceConstraints = false;
                // Constraints stay off only for the duration of the fill, as in the single-file
                // reads.
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();
            }
            catch (Exception e)
            {
                // The message has no filter values appended, because there are too many arguments
                // to list.
                string errorMessage = e.Message;
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFilesData", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                // Unlike the single-file reads, this one throws an ApplicationException and keeps
                // the original exception as its inner exception.
                throw (new ApplicationException(errorMessage, e));
            }
            finally
            {
                // The connection is closed whether or not the search fails.
                this.CloseConnection();
            }
            return ds;
        }

        public DSFileHandler SearchFilesData(string mName, string mNameOriginal, Int64? mSizeFrom, Int64? mSizeTo,
            DateTime? mCreatedFrom, DateTime? mCreatedTo, DateTime? mLastModifiedFrom, DateTime? mLastModifiedTo,
            Guid mGroup, int? mVersionNumberFrom, int? mVersionNumberTo, string mFileExtension, enumOrigin mOrigin,
            string mTypeName, string mItemIDs, string mItemTypes, string mFileAttributeNames, string mFileAttributeValues,
            bool includeThumbnails, Guid rFolder)
        {
            DSFileHandler ds = new DSFileHandler();

            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;
                // 60-second timeout for this search.
                mSQLCommand.CommandTimeout = 60;                                                //1 min

                mSQLCommand.CommandText = "FileHandler_SPXVMR_SearchFiles";

                SqlParameter mParameter = null;
                // Only the name, original name and attribute values go through the "*" to "%"
                // conversion here. The type name, extension and item lists do not.
                string mNameOriginalToUse = mNameOriginal.Replace("*", "%");
                string mNameToUse = mName.Replace("*", "%");
                string mFileAttributeValuesToUse = mFileAttributeValues.Replace("*", "%");

                if (mNameToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mName", System.Data.SqlDbType.VarChar, 255, mNameToUse);
                if (mNameOriginalToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mNameOriginal", System.Data.SqlDbType.VarChar, 255, mNameOriginalToUse);
                // Sizes go as BigInt parameters, and each is added only when it is non-null.
                if (mSizeFrom != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mSizeFrom", System.Data.SqlDbType.BigInt, 0, mSizeFrom);
                if (mSizeTo != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mSizeTo", System.Data.SqlDbType.BigInt, 0, mSizeTo);
                // Each date bound is added only when it is non-null. Unlike GetFilesData,
                // DateTime.MinValue is not treated as unset here.
                if (mCreatedFrom != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mCreatedFrom", System.Data.SqlDbType.DateTime, 0, mCreatedFrom);
                if (mCreatedTo != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mCreatedTo", System.Data.SqlDbType.DateTime, 0, mCreatedTo);
                if (mLastModifiedFrom != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mLastModifiedFrom", System.Data.SqlDbType.DateTime, 0, mLastModifiedFrom);
                if (mLastModifiedTo != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mLastModifiedTo", System.Data.SqlDbType.DateTime, 0, mLastModifiedTo);
                if (mGroup != Guid.Empty) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mGroup", System.Data.SqlDbType.UniqueIdentifier, 0, mGroup);
                // Version bounds are nullable here, so 0 is a valid lower bound. There is no
                // negative-number convention.
                if (mVersionNumberFrom != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mVersionNumberFrom", System.Data.SqlDbType.Int, 10, mVersionNumberFrom);
                if (mVersionNumberTo != null) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mVersionNumberTo", System.Data.SqlDbType.Int, 10, mVersionNumberTo);
                if (mFileExtension.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mFileExtension", System.Data.SqlDbType.VarChar, 8, mFileExtension);
                if (mOrigin != enumOrigin.Unspecified) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mOrigin", System.Data.SqlDbType.Int, 10, mOrigin);
                if (mTypeName.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mTypeName", System.Data.SqlDbType.VarChar, 80, mTypeName);
                if (mItemIDs.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mItemIDs", System.Data.SqlDbType.VarChar, 1000, mItemIDs);
                if (mItemTypes.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mItemTypes", System.Data.SqlDbType.VarChar, 1000, mItemTypes);
                if (mFileAttributeNames.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mFileAttributeNames", SqlDbType.VarChar, 1000, mFileAttributeNames);
                if (mFileAttributeValuesToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@mFileAttributeValues", SqlDbType.VarChar, 1000, mFileAttributeValuesToUse);
                // The thumbnail flag is always sent, true or false, unlike every other filter.
                mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@includeThumbnails", SqlDbType.Bit, 0, includeThumbnails);
                // The folder filter is added only when it is not Guid.Empty.
                if(rFolder != Guid.Empty) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@rFolder", SqlDbType.UniqueIdentifier, 0, rFolder);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                // The tables in the result set are named in the order they appear in the SQL-sp.
                da.TableMappings.Add("ResultSet", "CItem");
                da.TableMappings.Add("ResultSet1", "CFileSystemObject");
                da.TableMappings.Add("ResultSet2", "RItem_file");
                da.TableMappings.Add("ResultSet3", "CFileAttribute");
                da.TableMappings.Add("ResultSet4", "ATypeCategory");
                da.TableMappings.Add("ResultSet5", "ATypeCategory");
                da.TableMappings.Add("ResultSet6", "ATypeCategory");
                // The mapping must agree with the flag sent in @includeThumbnails. An eighth
                // result set without this mapping would look for a table named ResultSet7 and fail
                // under MissingSchemaAction.Error.
                if (includeThumbnails) da.TableMappings.Add("ResultSet7", "CThumbnail");
                da.MissingSchemaAction = MissingSchemaAction.Error;
                ds.EnforceConstraints = false;
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();
            }
            catch (Exception e)
            {
                // This message starts empty rather than with e.Message. It ends up holding at most
                // one row error, and the original exception travels as the inner exception.
                string errorMessage = "";
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFilesData", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                // If no row has an error, the thrown message is empty and only the inner exception
                // explains the failure.
                throw (new Exception(errorMessage, e));
            }
            finally
            {
                // The connection is closed whether or not the search fails.
                this.CloseConnection();
            }
            return ds;
        }

        /// <summary>
        /// Reads type categories only, filtered by name and concept. Both arguments must be
        /// non-null, an empty string means no filter, and "*" becomes "%" in both.
        /// </summary>
        public DSFileHandler GetTypes(string typeName, string typeConcept)
        {
            DSFileHandler ds = new DSFileHandler();

            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_SPXVMR_GetTypes";

                SqlParameter mParameter = null;
                string mNameToUse = typeName.Replace("*", "%");
                string mConceptToUse = typeConcept.Replace("*", "%");

                // Each filter is an 80-character varchar parameter, added only after conversion
                // leaves it non-empty.
                if (mNameToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@typeName", System.Data.SqlDbType.VarChar, 80, mNameToUse);
                if (mConceptToUse.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@typeConcept", System.Data.SqlDbType.VarChar, 80, mConceptToUse);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                // Only one result set is expected. A second one would be unmapped and fail under
                // MissingSchemaAction.Error.
                da.TableMappings.Add("ResultSet", "ATypeCategory");
                da.MissingSchemaAction = MissingSchemaAction.Error;
                ds.EnforceConstraints = false;
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();
            }
            catch (Exception e)
            {
                // The failure message includes both arguments as they were passed in, before the
                // wildcard conversion.
                string errorMessage = e.Message + " typeName=" + typeName + " typeConcept=" + typeConcept;
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetTypes", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                throw (new Exception(errorMessage));
            }
            finally
            {
                // The connection is closed whether the fill succeeds or fails.
                this.CloseConnection();
            }
            return ds;
        }
        /// <summary>
        /// Reads items and their type categories. A thumbnail result set is read only when
        /// standardThumbnailOID is set.
        /// </summary>
        public DSFileHandler GetItems(string itemIds, string itemTypes, Guid standardThumbnailOID)
        {
            DSFileHandler ds = new DSFileHandler();

            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_SPXVMR_GetItems";

                SqlParameter mParameter = null;

                // Item IDs and types are passed unchanged, with no wildcard conversion, as
                // varchars of up to 2000 characters.
                if (itemIds.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@itemIds", System.Data.SqlDbType.VarChar, 2000, itemIds);
                if (itemTypes.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@itemTypes", System.Data.SqlDbType.VarChar, 2000, itemTypes);
                // The @thumbnailOID parameter and the ResultSet2 mapping below depend on the same
                // condition, so the expected result sets match what is sent.
                if (standardThumbnailOID != Guid.Empty) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@thumbnailOID", System.Data.SqlDbType.UniqueIdentifier, 0, standardThumbnailOID);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                da.TableMappings.Add("ResultSet", "CItem");
                da.TableMappings.Add("ResultSet1", "ATypeCategory");
                // With Guid.Empty, no ResultSet2 mapping exists, so the procedure must then return
                // only two sets.
                if (standardThumbnailOID != Guid.Empty) da.TableMappings.Add("ResultSet2", "CThumbnail");
                da.MissingSchemaAction = MissingSchemaAction.Error;
                ds.EnforceConstraints = false;
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();
            }
            catch (Exception e)
            {
                // The failure message lists the item IDs and types, but not the thumbnail ID.
                string errorMessage = e.Message + " itemIds=" + itemIds + " itemTypes=" + itemTypes;
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItems", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                throw (new Exception(errorMessage));
            }
            finally
            {
                // The connection is closed whether the fill succeeds or fails.
                this.CloseConnection();
            }

            return ds;
        }

        /// <summary>
        /// Like GetItems, but also filters by attribute types and a file type. Three type-category
        /// result sets are read instead of one, so thumbnails move to ResultSet4.
        /// </summary>
        public DSFileHandler GetItemsAndTypes(string itemIds, string itemTypes, string attributeTypes, string fileType, Guid standardThumbnailOID)
        {
            DSFileHandler ds = new DSFileHandler();

            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_SPXVMR_GetItemsAndTypes";

                SqlParameter mParameter = null;

                if (itemIds.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@itemIds", System.Data.SqlDbType.VarChar, 2000, itemIds);
                if (itemTypes.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@itemTypes", System.Data.SqlDbType.VarChar, 2000, itemTypes);
                // Attribute types allow up to 2000 characters and the file type up to 80. Neither
                // gets the wildcard conversion.
                if (attributeTypes.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@attributeTypes", System.Data.SqlDbType.VarChar, 2000, attributeTypes);
                if (fileType.Length > 0) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@fileType", System.Data.SqlDbType.VarChar, 80, fileType);
                if (standardThumbnailOID != Guid.Empty) mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@thumbnailOID", System.Data.SqlDbType.UniqueIdentifier, 0, standardThumbnailOID);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                da.TableMappings.Add("ResultSet", "CItem");
                da.TableMappings.Add("ResultSet1", "ATypeCategory");
                // ResultSet1 to ResultSet3 are all added into the single ATypeCategory table.
                da.TableMappings.Add("ResultSet2", "ATypeCategory");
                da.TableMappings.Add("ResultSet3", "ATypeCategory");
                // Mapped only when a thumbnail ID is sent, mirroring the parameter above.
                if (standardThumbnailOID != Guid.Empty) da.TableMappings.Add("ResultSet4", "CThumbnail");
                da.MissingSchemaAction = MissingSchemaAction.Error;
                ds.EnforceConstraints = false;
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();
            }
            catch (Exception e)
            {
                // Every string filter goes into the failure message. The thumbnail ID does not.
                string errorMessage = e.Message + " itemIds=" + itemIds + " itemTypes="
                     + itemTypes + " attributeTypes=" + attributeTypes + " fileType=" + fileType;
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItemsAndTypes", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                throw (new Exception(errorMessage));
            }
            finally
            {
                // The connection is closed whether the fill succeeds or fails.
                this.CloseConnection();
            }

            return ds;
        }

        /// <summary>
        /// Asks the database whether a file type name is in use and returns the answer as a bool.
        /// There is no catch block, so a failure is not logged and reaches the caller after the
        /// connection closes.
        /// </summary>
        public bool IsFileTypeUsed(string fileTypeName)
        {
            bool result = false;
            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_FXVMR_IsFileTypeUsed";

                SqlParameter mParameter = null;

                mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@fileTypeName", System.Data.SqlDbType.VarChar, 80, fileTypeName);
                // The 0 passed here is only a starting value. The parameter is switched to
                // ReturnValue on the next line, so after execution it holds the procedure's return
                // value.
                SqlParameter outparam = DataObjectUtility.AddParameter(mSQLCommand, "@result", System.Data.SqlDbType.Bit, 0, 0);
                outparam.Direction = ParameterDirection.ReturnValue;

                // ExecuteNonQuery is used because the answer comes back through the return value,
                // not through a result set.
                mSQLCommand.ExecuteNonQuery();

                // The cast succeeds only if the parameter's value is a bool after execution.
                result = (bool)outparam.Value;
                mSQLCommand.Dispose();
            }
            finally
            {
                this.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Same pattern as IsFileTypeUsed, but for a file attribute type name, using its own
        /// procedure.
        /// </summary>
        public bool IsFileAttributeTypeUsed(string fileAttributeTypeName) 
        {
            bool result = false;
            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_FXVMR_IsFileAttributeTypeUsed";

                SqlParameter mParameter = null;

                mParameter = DataObjectUtility.AddParameter(mSQLCommand, "@fileAttributeTypeName", System.Data.SqlDbType.VarChar, 80, fileAttributeTypeName);
                // The value arrives through the return-value parameter, as in IsFileTypeUsed.
                SqlParameter outparam = DataObjectUtility.AddParameter(mSQLCommand, "@result", System.Data.SqlDbType.Bit, 0, 0);
                outparam.Direction = ParameterDirection.ReturnValue;

                mSQLCommand.ExecuteNonQuery();

                // The same bool cast applies to the returned value.
                result = (bool)outparam.Value;
                mSQLCommand.Dispose();
            }
            finally
            {
                this.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Loads every thumbnail. The procedure takes no parameters, and its single result set is
        /// mapped to CThumbnail.
        /// </summary>
        public DSFileHandler GetThumbnails()
        {
            DSFileHandler ds = new DSFileHandler();
            try
            {
                SqlCommand mSQLCommand = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure);
                mSQLCommand.Connection = base.OpenSQLConnection();
                mSQLCommand.Transaction = base.SQLTX;

                mSQLCommand.CommandText = "FileHandler_SPXVMR_GetThumbnails";

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = mSQLCommand;

                // Any second result set from the procedure would be unmapped and make Fill throw.
                da.TableMappings.Add("ResultSet", "CThumbnail");
                da.MissingSchemaAction = MissingSchemaAction.Error;
                ds.EnforceConstraints = false;
                da.Fill(ds, "ResultSet");
                ds.EnforceConstraints = true;
                mSQLCommand.Dispose();

            }
            catch (Exception e)
            {

                // The message starts from e.Message, and any first row error is appended to it.
                string errorMessage = e.Message;
                DataRow[] rowErrors = DSFUtility.GetRowsWithErrors(ds);
                if (rowErrors.Length > 0)
                    foreach (System.Data.DataRow dr in rowErrors)
                    {
                        if (dr.RowError.Length > 0)
                        {
                            errorMessage += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                            break;
                        }
                    }
                // The log source here names GetItems, so log entries from this method appear under
                // that label.
                BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItems", errorMessage, base.UserInfo.UserName, traceSwitch, true);
                throw (new Exception(errorMessage));
            }
            finally
            {
                // The connection is closed whether the fill succeeds or fails.
                this.CloseConnection();
            }
            return ds;
        }

        #endregion
    }
}
