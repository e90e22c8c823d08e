using System;
using System.Data;

namespace GALDALOR.BRIX.FileHandler
{
    /// <summary>
    /// These values are stored as integers in mOrigin, so renumbering them changes how existing
    /// rows read back. Numbering starts at 1.
    /// </summary>
    public enum enumOrigin
    {
        Unspecified = 1,
        MELVENIX = 2,
        Other = 3,
        REA = 4
    };

    /// <summary>
    /// Stored as an integer in mStorageMethod. Keep the existing numbers fixed.
    /// </summary>
    public enum enumStorageMethod
    {
        Unspecified = 1,
        BLOB = 2,
        FileServer = 3,
        Sharepoint = 4
    };

	/// <summary>
	/// Interface that must be implemented by a filehandler plugin class
	/// </summary>
	public interface IFileHandler
	{
		/// <summary>
        /// Get the data of a File
		/// </summary>
        /// <param name="fileOID">Global identifier of the file to return</param>
        /// <returns>A File object</returns>
        File GetFileData(Guid fileOID);

        /// <summary>
        /// Return a specific file
        /// </summary>
        /// <param name="fileOID">Global identifier of the file to return</param>
        /// <returns>A File object</returns>
        File GetFile(Guid fileOID);

        /// <summary>
        /// Get a specific file revision
        /// </summary>
        /// <param name="fileData">A file with Revision Number and file group to return</param>
        /// <param name="revision">revision number of file to return</param>
        /// <returns>A File object</returns>
        File GetFileRevision(File fileData, int revision);

        /// <summary>
        /// Get all files in a file group
        /// </summary>
        /// <param name="fileData">A File object containing a File group guid</param>
        /// <returns>An array of File objects</returns>
        File[] GetFiles(File fileData);

        /// <summary>
        /// Search the Filehandler database for files
        /// </summary>
        File[] SearchFiles(FileSearch fileSearch);

        /// <summary>
        /// Add a file to the File Handler
        /// </summary>
        /// <param name="fileBlob">A byte array representing the file content</param>
        /// <param name="fileData">A File object with the file's metadata</param>
        /// <param name="forceNewFile">Force the creation of a new file in the database. If false the blob will be compared to all existing versions of the file, and a new version will be created if filename and blob equals. Groupguid and versionnumber will be ignored i a new version is created, they will be set accordingly.</param>
        /// <returns>The file group guid is successfull; Guid.Empty if unsuccessfull.</returns>
        Guid AddFile(byte[] fileBlob, File fileData, bool forceNewFile);

        /// <summary>
        /// Add a new file-revision to an existing file-group to the File Handler
        /// </summary>
        /// <param name="fileBlob">A byte array representing the file content</param>
        /// <param name="fileData">A File object with the file's metadata</param>
        /// <returns>A File object representing the added file revision.</returns>
        File AddFileRevision(byte[] fileBlob, File fileData);

        /// <summary>
        /// Update an existing file with new file metadata
        /// </summary>
        /// <param name="fileData">A File object with the updated file data. If foer exanple File.name is updated then then file OID must be set.</param>
        bool UpdateFileData(File fileData);

        /// <summary>
        /// Replace the contents of an existing file
        /// </summary>
        /// <param name="fileOID">Global OID of a file in FileHandler db</param>
        /// <param name="fileBlob">New file contents</param>
        bool ReplaceFileContents(Guid fileOID, byte[] fileBlob);

        /// <summary>
        /// Mark a file as deleted in the Filehandler database
        /// </summary>
        /// <param name="fileOID">Global identifier of a file in the db</param>
        /// <returns>True if successfull</returns>
        bool DeleteFile(Guid fileOID);

        /// <summary>
        /// Mark all revisions in a file group as deleted in the Filehandler database
        /// </summary>
        /// <param name="groupOID">Global identifier of a file group in the db</param>
        /// <returns>True if successfull</returns>
        bool DeleteAllFileRevisions(Guid groupOID);

        /// <summary>
        /// Check out a File
        /// </summary>
        /// <param name="groupOID">Global file group identifier</param>
        void CheckOut(Guid groupOID, string userName);

        /// <summary>
        /// Check in a file, upload
        /// </summary>
        /// <param name="fileBlob">File contents to be uploaded</param>
        /// <param name="fileData">A file with Revision Number and file group guid.</param>
        /// <returns>A File object</returns>
        File CheckIn(byte[] fileBlob, File fileData, string userName);

        /// <summary>
        /// Remove a checkout
        /// </summary>
        /// <param name="groupOID">Global file group identifier</param>
        void UndoCheckOut(Guid groupOID, string userName);

        /// <summary>
        ///  Get current CheckOut status
        /// </summary>
        /// <param name="groupOID">GroupId of the File</param>
        /// <param name="isCheckedOut">Is Checked Out, or in editing mode</param>
        /// <param name="editors">Name of Editor</param>
        void GetCheckOutStatus(Guid groupOID, out bool isCheckedOut, out string editors);

        /// <summary>
        /// Add a file type
        /// </summary>
        /// <param name="typeData">Type object</param>
        /// <returns>True if successfull</returns>
        bool AddFileType(Type typeData);

        /// <summary>
        /// Remove a file type
        /// </summary>
        /// <param name="typeName">Type Name</param>
        /// <param name="errorMsg">Error Message field</param>
        /// <returns>True if successfull</returns>
        bool DeleteFileType(string typeName, out string errorMsg);

        /// <summary>
        /// Add a file attribute type
        /// </summary>
        /// <param name="typeData">Attribute Type data</param>
        /// <returns>True if successfull</returns>
        bool AddFileAttributeType(Type typeData);

        /// <summary>
        /// Remove a file attribute type
        /// </summary>
        /// <param name="typeName">Type Name</param>
        /// <param name="errorMsg">Error Message field</param>
        bool DeleteFileAttributeType(string typeName, out string errorMsg);

        /// <summary>
        /// Add an File Item Type
        /// </summary>
        /// <param name="typeData">Type data</param>
        /// <returns>True if successfull</returns>
        bool AddItemType(Type typeData);

        /// <summary>
        /// Remove an item type
        /// </summary>
        /// <param name="typeName">Type Name</param>
        /// <param name="errorMsg">Error Message field</param>
        /// <returns>True if successfull</returns>
        bool DeleteItemType(string typeName, out string errorMsg);

        /// <summary>
        /// Add an item
        /// </summary>
        /// <param name="itemData">Item data</param>
        /// <returns>True if successfull</returns>
        bool AddItem(Item itemData);

        /// <summary>
        /// Remove an item
        /// </summary>
        /// <param name="itemId">The item id</param>
        /// <param name="errorMsg">Error Message field</param>
        /// <returns>True if successfull</returns>
        bool DeleteItem(string itemId, string itemType, out string errorMsg);

        /// <summary>
        /// Get all File types
        /// </summary>
        /// <returns>An array of Type objects</returns>
        Type[] GetFileTypes();

        /// <summary>
        /// Get all item types
        /// </summary>
        /// <returns>An array of Type objects</returns>
        Type[] GetItemTypes();

        /// <summary>
        /// Get all file attribute types
        /// </summary>
        /// <returns>An array of Type objects</returns>
        Type[] GetAttributeTypes();

        /// <summary>
        /// Get all types in one Dataset, to simplify crossques!
        /// </summary>
        /// <returns>A DSFileHandler DataSet</returns>
        DSFileHandler GetAllTypes();

        /// <summary>
        /// Get all Items satisfying given search criteria
        /// </summary>
        /// <param name="itemIds">Item Ids to search</param>
        /// <param name="itemTypes">Item Types to search</param>
        /// <returns>An array of Items</returns>
        Item[] GetItems(string itemIds, string itemTypes);

        /// <summary>
        /// Make sure an item exists - if not create it.
        /// </summary>
        /// <param name="item">Item to check/create</param>
        /// <returns>An Item</returns>
        Item MakeSureItemExists(Item item);

        /// <summary>
        /// Add an thumbnail
        /// </summary>
        /// <param name="name">Thumbnails name</param>
        /// <param name="description">Thumbnail/Icon description</param>
        /// <param name="thumbnailImage">Thumbnail/Icon to add</param>
        /// <returns>True if successfull</returns>
        bool AddThumbnail(Guid C_OID, string name, string description, byte[] thumbnailImage);

        /// <summary>
        /// Remove an thumbnail
        /// </summary>
        /// <param name="C_OID">Thumbnails oid</param>
        /// <returns>True if successfull</returns>
        bool DeleteThumbnail(Guid C_OID);


        // Return a DataSet with all thumbnails in it!
        DSFileHandler GetAllThumbnails();

        /// <summary>
        /// Send a DataSet to commit to the File Handler Database.
        /// </summary>
        /// <returns>True if successfull</returns>
        bool CommitChanges(DSFileHandler ds);
    }
}
