/*
 * Converts between the typed DSFileHandler dataset rows and the plain File, FileAttribute, Item
 * and Type objects, in both directions. The read methods copy row columns into new objects, turn
 * null columns into null or default fields, and follow child and relation rows so a File arrives
 * with its attributes and items. A second GetFile reads a file straight from an IDataReader by
 * fixed column positions, with GetGuid handling readers other than SqlDataReader. GetFileRevision
 * picks one version out of a file group. The Create methods fill a new row between BeginEdit and
 * EndEdit, add it to the caller's dataset table and return it; none of them writes to the
 * database.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.FileHandler
{
    /// <summary>
    /// A class to convert between DSFileHandler classes/structs
    /// and the ones in the File Handler Interface. (And a few other
    /// related things).
    /// </summary>
    public static class FileMapper
    {
        /// <summary>
        /// Returns null for a null row. Attribute and item arrays are sized from the child row
        /// counts, so a file without children gets empty arrays rather than null.
        /// </summary>
        public static File GetFile(DSFileHandler.CFileSystemObject dsFile)
        {
            if (dsFile != null)
            {
                File file = new File();

                if (!dsFile.IsmCreatedNull())
                    file.created = dsFile.mCreated;
                else
                    file.created = null;

                file.fileExtension = dsFile.mFileExtension;
                file.group = dsFile.mGroup;

                file.guid = dsFile.C_OID;

                if (!dsFile.IsmLastModifiedNull())
                    file.lastModified = dsFile.mLastModified;
                else
                    file.lastModified = null;

                file.name = dsFile.mName;
                file.nameOriginal = dsFile.mNameOriginal;
                file.path = dsFile.mPath;
                file.serverName = dsFile.mServerName;
                file.size = dsFile.mSize;
                file.versionNumber = dsFile.mVersionNumber;
                file.origin = (enumOrigin)dsFile.mOrigin;

                // The thumbnail OID and its image are copied together; the image comes from the
                // related thumbnail row reached through rCThumbnail.
                if (!dsFile.IsrThumbnailNull())
                {
                    file.standardThumbnailOID = dsFile.rThumbnail;
                    file.standardThumbnail = dsFile.rCThumbnail.mImage;
                }

                // Unlike the standard thumbnail, the file's own thumbnail bytes live on the file
                // row itself.
                if (!dsFile.IsmThumbnailNull())
                    file.thumbnail = dsFile.mThumbnail;

                if (!dsFile.IsrFolderNull())
                    file.folder = dsFile.rFolder;

                DSFileHandler.CFileAttribute[] dsFileAttributes = dsFile.rCAttributesSet();
                int i = 0;
                file.attributes = new FileAttribute[dsFileAttributes.GetLength(0)];
                foreach (DSFileHandler.CFileAttribute dsAttr in dsFileAttributes)
                {
                    file.attributes[i] = GetAttribute(dsAttr);
                    i++;
                }

                // Each RItem_file relation row is followed to its item row, and GetItem maps that
                // row.
                DSFileHandler.RItem_file[] rItem_files = dsFile.rRItemSet();
                i = 0;
                file.items = new Item[rItem_files.GetLength(0)];
                foreach (DSFileHandler.RItem_file rItem_file in rItem_files)
                {
                    file.items[i] = GetItem(rItem_file.rCItem);
                    i++;
                }

                file.type = dsFile.rType_Name;

                return file;
            }
            else
                return null;
        }

        /// <summary>
        /// Reads by fixed ordinal, so the query must return columns in this order: 0 OID, 4
        /// original name, 5 group, 6 version, 7 extension, 8 origin, 13 name, 14 path, 15 size, 16
        /// created, 17 last modified, 19 type. Only the two dates are checked for DBNull.
        /// Attributes, items, thumbnails and folder are not filled, and origin is stored as the raw
        /// originInt.
        /// </summary>
        public static File GetFile(IDataReader dataReader)
        {
            File file = new File();
            file.guid = GetGuid(dataReader, 0);
            file.nameOriginal = dataReader.GetString(4);
            file.group = GetGuid(dataReader, 5);
            file.versionNumber = dataReader.GetInt32(6);
            file.fileExtension = dataReader.GetString(7);
            file.originInt = dataReader.GetInt32(8);

            file.name = dataReader.GetString(13);
            file.path = dataReader.GetString(14);
            file.size = dataReader.GetInt64(15);

            if (!dataReader.IsDBNull(16))
                file.created = dataReader.GetDateTime(16);

            if (!dataReader.IsDBNull(17))
                file.lastModified = dataReader.GetDateTime(17);

            file.type = dataReader.GetString(19);

            return file;
        }


        /// <summary>
        /// A SqlDataReader returns the GUID directly. Any other reader has the column read as 16
        /// raw bytes, which the Guid(byte[]) constructor interprets in its own byte order.
        /// </summary>
        private static Guid GetGuid(IDataReader reader, int column)
        {
            SqlDataReader sqlDataReader = reader as SqlDataReader;
            if (sqlDataReader != null)
                return sqlDataReader.GetGuid(column);
            else
            {
                byte[] bytes = new byte[16];
                reader.GetBytes(column, 0, bytes, 0, 16);
                return new Guid(bytes);
            }
        }

        /// <summary>
        /// A revision of 0 means the latest one. Any other value is matched exactly against
        /// versionNumber. The result is null when no file matches or when two files share that
        /// number. Group membership is not checked on this path.
        /// </summary>
        public static File GetFileRevision(File[] files, int revision)
        {
            if (revision == 0)
                return GetLastFileRevision(files);
            else
            {
                File fileCandid = null;
                foreach (File file in files)
                {
                    if (file.versionNumber == revision)
                    {
                        if (fileCandid != null)
                            return null; // Error:  two files with same revision number
                        else
                            fileCandid = file;
                    }
                }
                return fileCandid;
            }
        }

        /// <summary>
        /// The first file seeds the result, and every later file must carry the same non-empty
        /// group or the method returns null. Example: versions 1, 3 and 2 of one group return
        /// version 3. A one-element array returns its file even with an empty group, and an empty
        /// array returns null.
        /// </summary>
        private static File GetLastFileRevision(File[] files)
        {
            File fileLatestRevision = null;

            foreach (File file in files)
            {
                if (fileLatestRevision == null)
                {
                    fileLatestRevision = file;
                }
                else
                {
                    if (file.group == Guid.Empty || file.group != fileLatestRevision.group)
                        return null; // Error: Files from more than one file group are given as input to this function, no Revision can be returned!

                    if (file.versionNumber > fileLatestRevision.versionNumber)
                        fileLatestRevision = file;
                }
            }

            return fileLatestRevision;
        }

        public static FileAttribute GetAttribute(DSFileHandler.CFileAttribute dsAttribute)
        {
            if (dsAttribute != null)
            {
                FileAttribute attribute = new FileAttribute();
                // mRepresentationValue is copied without a null check, while the description is
                // only set when its column holds a value.
                attribute.value = dsAttribute.mRepresentationValue;

                if (!dsAttribute.IsmDescriptionNull())
                    attribute.description = dsAttribute.mDescription;

                attribute.type = dsAttribute.rType_Name;

                return attribute;
            }
            else
                return null;
        }

        /// <summary>
        /// Expects column 0 to hold the attribute value, column 1 the owning file's OID and column
        /// 2 the type name. The file OID goes out separately so the caller can attach the attribute
        /// to its file. No description is read.
        /// </summary>
        public static void GetAttribute(IDataReader dataReader, out FileAttribute attribute, out Guid fileOid)
        {
            attribute = new FileAttribute();
            attribute.value = dataReader.GetString(0);
            fileOid = GetGuid(dataReader, 1);
            attribute.type = dataReader.GetString(2);
        }

        public static Item GetItem(DSFileHandler.CItem dsItem)
        {
            if (dsItem != null)
            {
                Item item = new Item();
                item.guid = dsItem.C_OID;
                item.id = dsItem.mId;
                item.name = dsItem.mName;
                item.type = dsItem.rType_Name;
                return item;
            }
            return null;
        }


        /// <summary>
        /// Only the name and the description are mapped; the concept column is not part of the Type
        /// object.
        /// </summary>
        public static Type GetType(DSFileHandler.ATypeCategory dsType)
        {
            if (dsType != null)
            {
                Type type = new Type();
                type.description = dsType.mDescription;
                type.name = dsType.mName;
                return type;
            }
            return null;
        }

        #region CreateDataset

        /// <summary>
        /// Builds a file row from a File object and adds it to ds. Created and lastModified stay
        /// unset when null, and an empty thumbnail array is treated like no thumbnail.
        /// </summary>
        public static DSFileHandler.CFileSystemObject CreateDatasetFile(File file, enumStorageMethod storageMethod, DSFileHandler ds, string userName)
        {
            DSFileHandler.CFileSystemObject dsFile = ds.CFileSystemObjectTable.NewCFileSystemObject();
            dsFile.BeginEdit();
            dsFile.C_OID = file.guid;
            dsFile.C_TYPE = "File"; //Concept for "File"
            dsFile.C_UID = userName;

            if (file.created != null)
                dsFile.mCreated = (System.DateTime)file.created;

            if (file.lastModified != null)
                dsFile.mLastModified = (System.DateTime)file.lastModified;

            dsFile.mFileExtension = file.fileExtension;
            dsFile.mName = file.name;
            dsFile.mNameOriginal = file.nameOriginal;
            dsFile.mPath = file.path;
            dsFile.mServerName = file.serverName;
            dsFile.mSize = file.size;

            if (file.standardThumbnailOID != System.Guid.Empty)
                dsFile.rThumbnail = file.standardThumbnailOID;

            if (file.thumbnail != null && file.thumbnail.Length > 0)
                dsFile.mThumbnail = file.thumbnail;

            // This writes back into the caller's File object, so after the call file.group holds
            // the new group and versionNumber is 0.
            if (file.group == System.Guid.Empty) //New file, no file to compare to
            {
                //Create new group guid
                file.group = System.Guid.NewGuid();
                file.versionNumber = 0; //Overwrite any revision number, it should not be set before the group has been set
            }

            dsFile.mGroup = file.group;
            dsFile.mVersionNumber = file.versionNumber;

            dsFile.mOrigin = (int)file.origin;
            dsFile.mStorageMethod = (int)storageMethod;

            dsFile.rType_Name = file.type;

            if (file.folder != Guid.Empty)
                dsFile.rFolder = file.folder;

            // The row is added only after EndEdit, so the table receives a finished row.
            dsFile.EndEdit();

            ds.CFileSystemObjectTable.AddCFileSystemObject(dsFile);

            return dsFile;
        }


        /// <summary>
        /// Each call gets a fresh C_OID, so mapping the same attribute twice adds two rows. rFile
        /// links the row to file.guid, which must already be set.
        /// </summary>
        public static DSFileHandler.CFileAttribute CreateDatasetFileAttribute(FileAttribute fa, File file, DSFileHandler ds, string userName)
        {
            DSFileHandler.CFileAttribute dsAttr = ds.CFileAttributeTable.NewCFileAttribute();
            dsAttr.BeginEdit();
            dsAttr.C_OID = Guid.NewGuid();
            dsAttr.rType_Name = fa.type;
            dsAttr.rFile = file.guid;
            dsAttr.C_UID = userName;
            dsAttr.mRepresentationValue = fa.value;
            dsAttr.mDescription = fa.description;

            dsAttr.EndEdit();

            ds.CFileAttributeTable.AddCFileAttribute(dsAttr);
            return dsAttr;
        }

        public static DSFileHandler.CItem CreateDatasetItem(Item item, DSFileHandler ds, string userName)
        {

            DSFileHandler.CItem dsItem = ds.CItemTable.NewCItem();
            dsItem.BeginEdit();

            // An item without a guid gets a new one, while a given guid is kept so the row can
            // stand for an existing item.
            if (item.guid.Equals(Guid.Empty))
                dsItem.C_OID = Guid.NewGuid();
            else
                dsItem.C_OID = item.guid;

            dsItem.mId = item.id;
            dsItem.mName = item.name;
            dsItem.rType_Name = item.type;
            dsItem.C_UID = userName;
            dsItem.EndEdit();

            ds.CItemTable.AddCItem(dsItem);
            return dsItem;
        }

        /// <summary>
        /// Links a file and an item by their OIDs. Neither OID is checked against rows in ds here.
        /// </summary>
        public static DSFileHandler.RItem_file CreateItemFileRelation(Guid fileOID, Guid itemOID, DSFileHandler ds, string userName)
        {
            DSFileHandler.RItem_file rItem = ds.RItem_fileTable.NewRItem_file();
            rItem.BeginEdit();
            rItem.rFile = fileOID;
            rItem.rItem = itemOID;
            rItem.EndEdit();
            ds.RItem_fileTable.AddRItem_file(rItem);
            return rItem;
        }

        /// <summary>
        /// One table holds type rows of every kind, and the concept passed in is stored in C_TYPE
        /// to tell them apart.
        /// </summary>
        public static DSFileHandler.ATypeCategory CreateDatasetType(Type type, string concept, DSFileHandler ds, string userName)
        {
            DSFileHandler.ATypeCategory dsType = ds.ATypeCategoryTable.NewATypeCategory();

            dsType.BeginEdit();
            dsType.mName = type.name;
            dsType.mDescription = type.description;
            dsType.C_TYPE = concept;
            dsType.C_UID = userName;
            dsType.EndEdit();

            ds.ATypeCategoryTable.AddATypeCategory(dsType);

            return dsType;
        }

        public static DSFileHandler.CThumbnail CreateThumbnail(DSFileHandler ds, Guid oid, string name, string description, byte[] image)
        {
            DSFileHandler.CThumbnail thumb = ds.CThumbnailTable.NewCThumbnail();
            thumb.BeginEdit();
            // An empty oid is replaced with a new GUID, so the returned row always carries a
            // usable OID.
            if (oid == System.Guid.Empty)
                oid = System.Guid.NewGuid();
            thumb.C_UID = "";
            thumb.C_OID = oid;
            thumb.mName = name;
            thumb.mDescription = description;
            thumb.mImage = image;
            thumb.EndEdit();
            ds.CThumbnailTable.AddCThumbnail(thumb);
            return thumb;
        }

        #endregion
    }
}
