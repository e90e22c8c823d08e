/*
 * Holds File Handler data in memory as a typed DataSet: seven tables whose names and columns match
 * the rows the data facades load, with typed row classes over them. The constructor adds every
 * table before any relation, because each relation reaches its columns through the table
 * properties, which look the tables up by name. Table classes derive from FileHandlerTable, which
 * supplies columns, keys, lookup and typed enumeration. Five row classes derive from
 * FileHandlerRow, whose Get and Set turn DBNull into StrongTypingException on read and null into
 * DBNull on write. Rows reach each other only through the four named relations; a lookup gives
 * null or an empty array when the other row is not loaded.
 */
namespace GALDALOR.BRIX.FileHandler
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Typed DataSet of the File Handler: files with their contents, attributes, items, types and
    /// thumbnails. Table and column names are those of the database views, so the data facades'
    /// result sets map onto the tables by name. The relations carry no constraints: a file row may
    /// name a type, item or thumbnail that is not loaded in the same set.
    /// </summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlRoot("DSFileHandler")]
    public partial class DSFileHandler : DataSet
    {
        public DSFileHandler()
        {
            // These name the root element and namespace of the set's XML form; the name matches
            // the XmlRoot attribute on the class.
            DataSetName = "DSFileHandler";
            Namespace = "http://exchange.example/schema/FileHandler/DSFileHandler.xsd";
            // Tables go in first: the relations below find their columns through the table
            // properties, which return null until the named table has been added.
            Tables.Add(new CFileSystemObjectDataTable());
            Tables.Add(new CFileContentsDataTable());
            Tables.Add(new CFileAttributeDataTable());
            Tables.Add(new CItemDataTable());
            Tables.Add(new RItem_fileDataTable());
            Tables.Add(new ATypeCategoryDataTable());
            Tables.Add(new CThumbnailDataTable());
            // Parent column first, child second; the final false asks for no unique or foreign-key
            // constraint. CThumbnail.C_OID is the parent of CFileSystemObject.rThumbnail, so many
            // files can point at one thumbnail row.
            Relations.Add("rCThumbnail", CThumbnailTable.Columns["C_OID"], CFileSystemObjectTable.Columns["rThumbnail"], false);
            // Each CFileAttribute row names its file through rFile;
            // CFileSystemObject.rCAttributesSet fetches this relation by this exact name.
            Relations.Add("rCAttributes", CFileSystemObjectTable.Columns["C_OID"], CFileAttributeTable.Columns["rFile"], false);
            // RItem_file rows link files to items: this relation joins a file to its link rows,
            // and rCItem below joins each link row to its item, so a file reaches its items in two
            // steps (rRItemSet, then rCItem on each link).
            Relations.Add("rRItem", CFileSystemObjectTable.Columns["C_OID"], RItem_fileTable.Columns["rFile"], false);
            Relations.Add("rCItem", CItemTable.Columns["C_OID"], RItem_fileTable.Columns["rItem"], false);
        }

        /// <summary>
        /// Each property casts the table found under its name; the name must equal the one its
        /// table passes to the base constructor, or the property returns null.
        /// </summary>
        public CFileSystemObjectDataTable CFileSystemObjectTable { get { return (CFileSystemObjectDataTable)Tables["CFileSystemObject"]; } }
        public CFileContentsDataTable CFileContentsTable { get { return (CFileContentsDataTable)Tables["CFileContents"]; } }
        public CFileAttributeDataTable CFileAttributeTable { get { return (CFileAttributeDataTable)Tables["CFileAttribute"]; } }
        public CItemDataTable CItemTable { get { return (CItemDataTable)Tables["CItem"]; } }
        public RItem_fileDataTable RItem_fileTable { get { return (RItem_fileDataTable)Tables["RItem_file"]; } }
        public ATypeCategoryDataTable ATypeCategoryTable { get { return (ATypeCategoryDataTable)Tables["ATypeCategory"]; } }
        public CThumbnailDataTable CThumbnailTable { get { return (CThumbnailDataTable)Tables["CThumbnail"]; } }

        /// <summary>
        /// A table of typed rows. Columns are added by name in the constructor; a clone (as made by
        /// GetChanges) is created through CreateInstance, so it is of the same typed table.
        /// </summary>
        public abstract class FileHandlerTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
        {
            /// <summary>
            /// tableName becomes TableName, the name the DataSet properties and the facades' result
            /// sets look the table up by.
            /// </summary>
            protected FileHandlerTable(string tableName) : base(tableName) { }

            /// <summary>
            /// Rows.Count, which still includes rows marked Deleted until AcceptChanges is called.
            /// </summary>
            public int Count { get { return Rows.Count; } }

            /// <summary>
            /// The index is the row's place in Rows; one out of range throws
            /// IndexOutOfRangeException from the row collection.
            /// </summary>
            public TRow this[int index] { get { return (TRow)Rows[index]; } }

            protected DataColumn Column(string name, System.Type type)
            {
                // Returns the new column so a constructor can place it in PrimaryKey; a name
                // already present throws DuplicateNameException.
                return Columns.Add(name, type);
            }

            /// <summary>C_OID, C_UID and C_TSTAMP, with C_OID as the key, as most kinds carry.</summary>
            protected void ObjectColumns()
            {
                DataColumn oid = Column("C_OID", typeof(Guid));
                Column("C_UID", typeof(string));
                Column("C_TSTAMP", typeof(byte[]));
                // Keying on C_OID lets FindByC_OID use Rows.Find, and makes the table reject a
                // second row with the same C_OID (ConstraintException) or a row whose C_OID is
                // DBNull (NoNullAllowedException).
                PrimaryKey = new DataColumn[] { oid };
            }

            /// <summary>
            /// Tells DataTable which row class it creates; row arrays handed back by relation
            /// lookups are built with this type, which the typed array casts in the row classes
            /// rely on.
            /// </summary>
            protected override System.Type GetRowType() { return typeof(TRow); }

            /// <summary>
            /// Needs a table keyed on C_OID alone; on the two-column keys of RItem_file and
            /// ATypeCategory, Rows.Find expects two values and throws. Returns null when no row has
            /// the value.
            /// </summary>
            public TRow FindByC_OID(Guid C_OID) { return (TRow)Rows.Find(C_OID); }

            public IEnumerator<TRow> GetEnumerator()
            {
                // Yields rows in Rows order, including rows marked Deleted, whose typed properties
                // throw when read.
                foreach (DataRow row in Rows)
                    yield return (TRow)row;
            }

            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }

        /// <summary>
        /// A typed row: properties read and write the column of their name. Reading a DBNull value
        /// throws StrongTypingException, so nullable columns are tested with their Is...Null first.
        /// </summary>
        public abstract class FileHandlerRow : DataRow
        {
            protected FileHandlerRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Unboxing needs the exact column type: Get&lt;long&gt;("mSize") works, while
            /// Get&lt;int&gt;("mSize") throws InvalidCastException even for small sizes.
            /// </summary>
            protected T Get<T>(string column)
            {
                object value = this[column];
                if (value == DBNull.Value)
                    throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
                return (T)value;
            }

            /// <summary>
            /// A null string or byte array is stored as DBNull, so after row.mName = null, reading
            /// row.mName throws StrongTypingException.
            /// </summary>
            protected void Set(string column, object value) { this[column] = value ?? DBNull.Value; }

            /// <summary>
            /// Every row class derived from this one has these three columns, because each of their
            /// tables calls ObjectColumns.
            /// </summary>
            public Guid C_OID { get { return Get<Guid>("C_OID"); } set { Set("C_OID", value); } }
            public string C_UID { get { return Get<string>("C_UID"); } set { Set("C_UID", value); } }
            public byte[] C_TSTAMP { get { return Get<byte[]>("C_TSTAMP"); } set { Set("C_TSTAMP", value); } }
        }

        public class CFileSystemObjectDataTable : FileHandlerTable<CFileSystemObject>
        {
            public CFileSystemObjectDataTable() : base("CFileSystemObject")
            {
                // ObjectColumns first, so C_OID becomes the key before the file columns are added.
                ObjectColumns();
                Column("C_TYPE", typeof(string));
                Column("mNameOriginal", typeof(string));
                Column("mGroup", typeof(Guid));
                Column("mVersionNumber", typeof(int));
                Column("mFileExtension", typeof(string));
                Column("mOrigin", typeof(int));
                Column("mThumbnail", typeof(byte[]));
                Column("rFolder", typeof(Guid));
                Column("rThumbnail", typeof(Guid));
                Column("mServerName", typeof(string));
                Column("mName", typeof(string));
                Column("mPath", typeof(string));
                Column("mSize", typeof(long));
                Column("mCreated", typeof(DateTime));
                Column("mLastModified", typeof(DateTime));
                Column("mStorageMethod", typeof(int));
                Column("rType_Name", typeof(string));
            }

            /// <summary>
            /// DataTable calls this when cloning or copying the table, as GetChanges does, so the
            /// copy is again a CFileSystemObjectDataTable with the same columns.
            /// </summary>
            protected override DataTable CreateInstance() { return new CFileSystemObjectDataTable(); }
            /// <summary>
            /// Gives DataTable the typed row for every row it creates, whether through NewRow,
            /// Rows.Add of values or loading.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CFileSystemObject(builder); }
            /// <summary>
            /// The row comes back detached with every column DBNull; C_OID must be set before
            /// adding it, because the key does not allow DBNull.
            /// </summary>
            public CFileSystemObject NewCFileSystemObject() { return (CFileSystemObject)NewRow(); }
            /// <summary>
            /// A C_OID already in the table throws ConstraintException; a row made by another table
            /// throws ArgumentException.
            /// </summary>
            public void AddCFileSystemObject(CFileSystemObject row) { Rows.Add(row); }
        }

        public class CFileSystemObject : FileHandlerRow
        {
            internal CFileSystemObject(DataRowBuilder rb) : base(rb) { }

            public string C_TYPE { get { return Get<string>("C_TYPE"); } set { Set("C_TYPE", value); } }
            public string mNameOriginal { get { return Get<string>("mNameOriginal"); } set { Set("mNameOriginal", value); } }
            public Guid mGroup { get { return Get<Guid>("mGroup"); } set { Set("mGroup", value); } }
            public int mVersionNumber { get { return Get<int>("mVersionNumber"); } set { Set("mVersionNumber", value); } }
            public string mFileExtension { get { return Get<string>("mFileExtension"); } set { Set("mFileExtension", value); } }
            public int mOrigin { get { return Get<int>("mOrigin"); } set { Set("mOrigin", value); } }
            public byte[] mThumbnail { get { return Get<byte[]>("mThumbnail"); } set { Set("mThumbnail", value); } }
            public Guid rFolder { get { return Get<Guid>("rFolder"); } set { Set("rFolder", value); } }
            public Guid rThumbnail { get { return Get<Guid>("rThumbnail"); } set { Set("rThumbnail", value); } }
            public string mServerName { get { return Get<string>("mServerName"); } set { Set("mServerName", value); } }
            public string mName { get { return Get<string>("mName"); } set { Set("mName", value); } }
            public string mPath { get { return Get<string>("mPath"); } set { Set("mPath", value); } }
            public long mSize { get { return Get<long>("mSize"); } set { Set("mSize", value); } }
            public DateTime mCreated { get { return Get<DateTime>("mCreated"); } set { Set("mCreated", value); } }
            public DateTime mLastModified { get { return Get<DateTime>("mLastModified"); } set { Set("mLastModified", value); } }
            public int mStorageMethod { get { return Get<int>("mStorageMethod"); } set { Set("mStorageMethod", value); } }
            public string rType_Name { get { return Get<string>("rType_Name"); } set { Set("rType_Name", value); } }

            /// <summary>
            /// Only these five columns have null tests; reading any other column of this row while
            /// it holds DBNull throws StrongTypingException.
            /// </summary>
            public bool IsmThumbnailNull() { return IsNull("mThumbnail"); }
            public bool IsrFolderNull() { return IsNull("rFolder"); }
            public bool IsrThumbnailNull() { return IsNull("rThumbnail"); }
            public bool IsmCreatedNull() { return IsNull("mCreated"); }
            public bool IsmLastModifiedNull() { return IsNull("mLastModified"); }
            public void SetmThumbnailNull() { this["mThumbnail"] = DBNull.Value; }
            /// <summary>
            /// Clearing rThumbnail also ends the rCThumbnail link, which then returns null.
            /// </summary>
            public void SetrThumbnailNull() { this["rThumbnail"] = DBNull.Value; }
            public void SetmCreatedNull() { this["mCreated"] = DBNull.Value; }
            public void SetmLastModifiedNull() { this["mLastModified"] = DBNull.Value; }

            /// <summary>The thumbnail row that rThumbnail names, or null when it is not loaded.</summary>
            public CThumbnail rCThumbnail { get { return (CThumbnail)GetParentRow(Table.DataSet.Relations["rCThumbnail"]); } }

            /// <summary>
            /// Rows of CFileAttribute whose rFile equals this row's C_OID, or an empty array when
            /// none are loaded. The relation is fetched by name from Table.DataSet, so the table
            /// must belong to a DSFileHandler.
            /// </summary>
            public CFileAttribute[] rCAttributesSet()
            {
                return (CFileAttribute[])GetChildRows(Table.DataSet.Relations["rCAttributes"]);
            }

            /// <summary>
            /// Link rows whose rFile equals this row's C_OID; each one's rCItem then gives the
            /// item, or null when that item is not loaded.
            /// </summary>
            public RItem_file[] rRItemSet()
            {
                return (RItem_file[])GetChildRows(Table.DataSet.Relations["rRItem"]);
            }
        }

        public class CFileContentsDataTable : FileHandlerTable<CFileContents>
        {
            public CFileContentsDataTable() : base("CFileContents")
            {
                ObjectColumns();
                // Contents carry only the object columns and the blob; no relation in this set
                // joins them to a file row.
                Column("mBlob", typeof(byte[]));
            }

            protected override DataTable CreateInstance() { return new CFileContentsDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CFileContents(builder); }
            public CFileContents NewCFileContents() { return (CFileContents)NewRow(); }
            public void AddCFileContents(CFileContents row) { Rows.Add(row); }
        }

        public class CFileContents : FileHandlerRow
        {
            internal CFileContents(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// There is no null test for mBlob, so reading it while it holds DBNull throws
            /// StrongTypingException.
            /// </summary>
            public byte[] mBlob { get { return Get<byte[]>("mBlob"); } set { Set("mBlob", value); } }
        }

        public class CFileAttributeDataTable : FileHandlerTable<CFileAttribute>
        {
            public CFileAttributeDataTable() : base("CFileAttribute")
            {
                ObjectColumns();
                Column("mRepresentationValue", typeof(string));
                Column("mDescription", typeof(string));
                // Child column of the rCAttributes relation; it is not checked against the loaded
                // files.
                Column("rFile", typeof(Guid));
                Column("rType_Name", typeof(string));
            }

            protected override DataTable CreateInstance() { return new CFileAttributeDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CFileAttribute(builder); }
            public CFileAttribute NewCFileAttribute() { return (CFileAttribute)NewRow(); }
            public void AddCFileAttribute(CFileAttribute row) { Rows.Add(row); }
        }

        public class CFileAttribute : FileHandlerRow
        {
            internal CFileAttribute(DataRowBuilder rb) : base(rb) { }

            public string mRepresentationValue { get { return Get<string>("mRepresentationValue"); } set { Set("mRepresentationValue", value); } }
            public string mDescription { get { return Get<string>("mDescription"); } set { Set("mDescription", value); } }
            public Guid rFile { get { return Get<Guid>("rFile"); } set { Set("rFile", value); } }
            public string rType_Name { get { return Get<string>("rType_Name"); } set { Set("rType_Name", value); } }

            /// <summary>
            /// mDescription is the only column here with a null test.
            /// </summary>
            public bool IsmDescriptionNull() { return IsNull("mDescription"); }
        }

        public class CItemDataTable : FileHandlerTable<CItem>
        {
            public CItemDataTable() : base("CItem")
            {
                ObjectColumns();
                Column("mName", typeof(string));
                Column("mId", typeof(string));
                Column("rType_Name", typeof(string));
            }

            protected override DataTable CreateInstance() { return new CItemDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CItem(builder); }
            public CItem NewCItem() { return (CItem)NewRow(); }
            public void AddCItem(CItem row) { Rows.Add(row); }
        }

        public class CItem : FileHandlerRow
        {
            internal CItem(DataRowBuilder rb) : base(rb) { }

            public string mName { get { return Get<string>("mName"); } set { Set("mName", value); } }
            public string mId { get { return Get<string>("mId"); } set { Set("mId", value); } }
            public string rType_Name { get { return Get<string>("rType_Name"); } set { Set("rType_Name", value); } }
        }

        public class RItem_fileDataTable : FileHandlerTable<RItem_file>
        {
            public RItem_fileDataTable() : base("RItem_file")
            {
                // No object columns: a link row is just the pair of keys, so its row class derives
                // from DataRow and has no C_OID.
                DataColumn item = Column("rItem", typeof(Guid));
                DataColumn file = Column("rFile", typeof(Guid));
                // The pair is the key, so one file and one item can be linked only once; adding
                // the same pair twice throws ConstraintException.
                PrimaryKey = new DataColumn[] { item, file };
            }

            protected override DataTable CreateInstance() { return new RItem_fileDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RItem_file(builder); }
            public RItem_file NewRItem_file() { return (RItem_file)NewRow(); }
            public void AddRItem_file(RItem_file row) { Rows.Add(row); }
            /// <summary>
            /// Values go in key order, item first and file second, as the PrimaryKey above lists
            /// them.
            /// </summary>
            public RItem_file FindByrItemrFile(Guid rItem, Guid rFile) { return (RItem_file)Rows.Find(new object[] { rItem, rFile }); }
        }

        public class RItem_file : DataRow
        {
            internal RItem_file(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// These cast directly with no DBNull check; a new row holds DBNull, so reading it
            /// before both keys are set throws InvalidCastException.
            /// </summary>
            public Guid rItem { get { return (Guid)this["rItem"]; } set { this["rItem"] = value; } }
            public Guid rFile { get { return (Guid)this["rFile"]; } set { this["rFile"] = value; } }

            /// <summary>The item row that rItem names, or null when it is not loaded.</summary>
            public CItem rCItem { get { return (CItem)GetParentRow(Table.DataSet.Relations["rCItem"]); } }
        }

        /// <summary>
        /// File types, item types and file attribute types share this table; C_TYPE tells which.
        /// A name is unique within its kind.
        /// </summary>
        public class ATypeCategoryDataTable : FileHandlerTable<ATypeCategory>
        {
            public ATypeCategoryDataTable() : base("ATypeCategory")
            {
                // No ObjectColumns call, so this table has no C_OID key and its rows derive from
                // DataRow.
                Column("C_UID", typeof(string));
                DataColumn type = Column("C_TYPE", typeof(string));
                Column("C_TSTAMP", typeof(byte[]));
                DataColumn name = Column("mName", typeof(string));
                Column("mDescription", typeof(string));
                // Keyed on name and kind together, so "Image" may be both a file type and an item
                // type, while a second "Image" of the same kind is rejected with
                // ConstraintException.
                PrimaryKey = new DataColumn[] { name, type };
            }

            protected override DataTable CreateInstance() { return new ATypeCategoryDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ATypeCategory(builder); }
            public ATypeCategory NewATypeCategory() { return (ATypeCategory)NewRow(); }
            public void AddATypeCategory(ATypeCategory row) { Rows.Add(row); }
        }

        public class ATypeCategory : DataRow
        {
            internal ATypeCategory(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// A copy of FileHandlerRow.Get, needed because this row derives from DataRow directly;
            /// the table name in the message is fixed.
            /// </summary>
            private T Get<T>(string column)
            {
                object value = this[column];
                if (value == DBNull.Value)
                    throw new StrongTypingException("The value for column '" + column + "' in table 'ATypeCategory' is DBNull.", null);
                return (T)value;
            }

            /// <summary>
            /// The object cast lets ?? combine a string or byte array with DBNull. Setting mName or
            /// C_TYPE to null stores DBNull, which the key rejects on a row in the table.
            /// </summary>
            public string C_UID { get { return Get<string>("C_UID"); } set { this["C_UID"] = (object)value ?? DBNull.Value; } }
            public string C_TYPE { get { return Get<string>("C_TYPE"); } set { this["C_TYPE"] = (object)value ?? DBNull.Value; } }
            public byte[] C_TSTAMP { get { return Get<byte[]>("C_TSTAMP"); } set { this["C_TSTAMP"] = (object)value ?? DBNull.Value; } }
            public string mName { get { return Get<string>("mName"); } set { this["mName"] = (object)value ?? DBNull.Value; } }
            public string mDescription { get { return Get<string>("mDescription"); } set { this["mDescription"] = (object)value ?? DBNull.Value; } }
        }

        public class CThumbnailDataTable : FileHandlerTable<CThumbnail>
        {
            public CThumbnailDataTable() : base("CThumbnail")
            {
                // Thumbnails use the common object columns; CFileSystemObject.rThumbnail points at
                // their C_OID.
                ObjectColumns();
                Column("mName", typeof(string));
                Column("mDescription", typeof(string));
                Column("mImage", typeof(byte[]));
            }

            protected override DataTable CreateInstance() { return new CThumbnailDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CThumbnail(builder); }
            public CThumbnail NewCThumbnail() { return (CThumbnail)NewRow(); }
            public void AddCThumbnail(CThumbnail row) { Rows.Add(row); }
        }

        public class CThumbnail : FileHandlerRow
        {
            internal CThumbnail(DataRowBuilder rb) : base(rb) { }

            public string mName { get { return Get<string>("mName"); } set { Set("mName", value); } }
            public string mDescription { get { return Get<string>("mDescription"); } set { Set("mDescription", value); } }
            /// <summary>
            /// There is no null test for mImage; reading it while it holds DBNull throws
            /// StrongTypingException.
            /// </summary>
            public byte[] mImage { get { return Get<byte[]>("mImage"); } set { Set("mImage", value); } }
        }
    }
}
