using System;
using System.Linq;
using System.Data;
using System.IO;

namespace GALDALOR.BRIX.FileHandler.DA
{
    public interface IFileHandlerDF
    {
        #region Commit
        /// <summary>
        /// Writes the pending row changes of the dataset to the database.
        /// </summary>
        void CommitChanges(DSFileHandler ds);

        /// <summary>
        /// A separate commit path for imported data.
        /// </summary>
        void CommitImport(DSFileHandler ds);

        #endregion

        /// <summary>
        /// Get a file from the DB
        /// </summary>
        /// <param name="C_OID">File OID to get the file for</param>
        /// <returns>The data in a DataSet</returns>
        DSFileHandler GetFile(Guid C_OID);

        /// <summary>
        /// Get a filedata from the DB
        /// </summary>
        /// <param name="C_OID"> OID to get data for</param>
        /// <returns>The data in a DataSet</returns>
        DSFileHandler GetFileData(Guid C_OID);

        /// <summary>
        /// Mostly string parameters. mItemIDs, mItemTypes, mFileAttributeNames and
        /// mFileAttributeValues each carry several values in one string.
        /// </summary>
        DSFileHandler GetFilesData(string mServerName, string mNameOriginal, Guid mGroup, int mVersionNumber, string mName, string mPath, string mFileExtension, enumOrigin mOrigin, enumStorageMethod mStorageMethod, DateTime? mCreated, DateTime? mLastModified, string mItemIDs, string mItemTypes, string mTypeName, string mFileAttributeNames, string mFileAttributeValues, Guid rFolder);

        /// <summary>
        /// standardThumbnailOID names the thumbnail to load along with the items.
        /// </summary>
        DSFileHandler GetItems(string itemIds, string itemTypes, Guid standardThumbnailOID);

        /// <summary>
        /// Get all types and related items. Useful after for example a size limited search.
        /// This will by crossquerys minimize the need to get all items in the
        /// DB every time a new search is done. (New items will not be added to the filetype/fileattributetype forms
        /// before the reference data caches are cleared.)
        /// </summary>
        /// <returns>DataSet</returns>
        DSFileHandler GetItemsAndTypes(string itemIds, string itemTypes, string attributeTypes, string fileType, Guid standardThumbnailOID);

        DSFileHandler GetThumbnails();

        DSFileHandler GetTypes(string typeName, string typeConcept);

        bool IsFileAttributeTypeUsed(string fileAttributeTypeName);

        bool IsFileTypeUsed(string fileTypeName);

        /// <summary>
        /// Handler for DataAdapter.FillError, which is raised while filling a dataset.
        /// </summary>
        void MDAFillErrorHandler(object o, FillErrorEventArgs e);

        bool RecordOfflineTransaction { get; set; }

        /// <summary>
        /// Returns the Dataset of a file with all attributes
        /// </summary>
        /// <returns>DataSet</returns>
        DSFileHandler SearchFilesData(
            string mName, 
            string mNameOriginal, 
            long? mSizeFrom, 
            long? mSizeTo, 
            DateTime? mCreatedFrom, 
            DateTime? mCreatedTo, 
            DateTime? mLastModifiedFrom,
            DateTime? mLastModifiedTo, 
            Guid mGroup, 
            int? mVersionNumberFrom, 
            int? mVersionNumberTo, 
            string mFileExtension, 
            enumOrigin mOrigin, 
            string mTypeNames, 
            string mItemIDs, 
            string mItemTypes, 
            string mFileAttributeNames, 
            string mFileAttributeValues,
            bool includeThumbnails,
            Guid rFolder,
            int maxRows);

        /// <summary>
        /// The caller owns the returned reader and must close it. Its columns are read by position
        /// through FileMapper.GetFile(IDataReader).
        /// </summary>
        IDataReader GetFilesDataForItem(string itemId);

        /// <summary>
        /// Must be paired with EndGetFilesDataForItem, passing the same IAsyncResult.
        /// </summary>
        IAsyncResult BeginGetFilesDataForItem(string itemId);

        IDataReader EndGetFilesDataForItem(IAsyncResult iar);

        /// <summary>
        /// Writes the stream in pieces of bufferSize bytes to the contents row fileContentsOID.
        /// </summary>
        void WriteFileChunk(Stream fileStream, int bufferSize, Guid fileContentsOID);

        /// <summary>
        /// Returns the Stream to the File Blob in the DB
        /// </summary>
        Stream GetFileContentStream(Guid fileOID);

        /// <summary>
        /// Get the higest DB Timestamp
        /// </summary>
        byte[] GetMaximumTimeStamp();
	}
}
