/*
 * Holds, in memory, one table of image records: each row carries a Guid key, C_UID and C_TSTAMP,
 * the image bytes, a path, file name and extension, a creation time, a reference Guid, a
 * description and a type code. The constructor creates the single table and keeps it in a
 * read-only property, so callers reach it without string lookups. Callers get a row from
 * NewCImage, set its fields through the typed properties, add it with AddCImage, and can then find
 * it by Guid with FindByC_OID.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set ImageData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class ImageData : DataSet {
        /// <summary>
        /// Naming the set and registering the table happen once per instance. The table property
        /// has no setter, so the table object stays the same for the set's lifetime, though its
        /// rows can change freely.
        /// </summary>
        public ImageData() {
            DataSetName = "ImageData";
            Tables.Add(CImageTable = new CImageDataTable());
        }

        public CImageDataTable CImageTable { get; }

        public class CImageDataTable : TypedTable<CImage> {
            /// <summary>
            /// The base receives the table name, then the column used as the key, then a name and
            /// type pair for every column. These names must match the ones the column accessors and
            /// row properties use, because both look columns up by name at run time. A misspelt
            /// name gives a null column from Columns, or an ArgumentException from the row indexer.
            /// </summary>
            public CImageDataTable() : base("CImage", "C_OID", ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[])), ("mImage", typeof(byte[])), ("mPath", typeof(string)), ("mFilename", typeof(string)), ("mFileextension", typeof(string)), ("mCreatedOn", typeof(DateTime)), ("mReference", typeof(Guid)), ("mDescription", typeof(string)), ("mTypeCode", typeof(string))) { }
            /// <summary>
            /// DataTable.NewRow calls this override, which is why NewCImage can cast its result to
            /// CImage. Without it the cast would fail with InvalidCastException.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CImage(builder); }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            public DataColumn mImageColumn { get { return Columns["mImage"]; } }
            public DataColumn mPathColumn { get { return Columns["mPath"]; } }
            public DataColumn mFilenameColumn { get { return Columns["mFilename"]; } }
            public DataColumn mFileextensionColumn { get { return Columns["mFileextension"]; } }
            public DataColumn mCreatedOnColumn { get { return Columns["mCreatedOn"]; } }
            public DataColumn mReferenceColumn { get { return Columns["mReference"]; } }
            public DataColumn mDescriptionColumn { get { return Columns["mDescription"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            /// <summary>
            /// Rows.Find searches the table's primary key and returns null when no row has that
            /// Guid. It throws MissingPrimaryKeyException if the table has no primary key set.
            /// </summary>
            public CImage FindByC_OID(Guid C_OID) { return (CImage)Rows.Find(C_OID); }
            /// <summary>
            /// The new row starts detached: Find cannot see it and it is not in Rows until
            /// AddCImage is called.
            /// </summary>
            public CImage NewCImage() { return (CImage)NewRow(); }
            public void AddCImage(CImage row) { Rows.Add(row); }
            /// <summary>
            /// DataRowCollection.Remove drops the row outright rather than marking it Deleted, so
            /// an adapter that saves this table later sees no deletion to send.
            /// </summary>
            public void RemoveCImage(CImage row) { Rows.Remove(row); }
        }

        public class CImage : DataRow {
            internal CImage(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Each typed getter casts the stored object directly, so reading a column that holds
            /// DBNull throws InvalidCastException. Callers check the matching Is...Null method
            /// first and use Set...Null to clear a value, for value and reference columns alike.
            /// </summary>
            public Guid C_OID { get { return (Guid)this["C_OID"]; } set { this["C_OID"] = value; } }
            public bool IsC_OIDNull() { return IsNull("C_OID"); }
            public void SetC_OIDNull() { this["C_OID"] = DBNull.Value; }
            public string C_UID { get { return (string)this["C_UID"]; } set { this["C_UID"] = value; } }
            public bool IsC_UIDNull() { return IsNull("C_UID"); }
            public void SetC_UIDNull() { this["C_UID"] = DBNull.Value; }
            public byte[] C_TSTAMP { get { return (byte[])this["C_TSTAMP"]; } set { this["C_TSTAMP"] = value; } }
            public bool IsC_TSTAMPNull() { return IsNull("C_TSTAMP"); }
            public void SetC_TSTAMPNull() { this["C_TSTAMP"] = DBNull.Value; }
            /// <summary>
            /// An empty byte array and a null column are different states here; only the null
            /// column makes IsmImageNull return true.
            /// </summary>
            public byte[] mImage { get { return (byte[])this["mImage"]; } set { this["mImage"] = value; } }
            public bool IsmImageNull() { return IsNull("mImage"); }
            public void SetmImageNull() { this["mImage"] = DBNull.Value; }
            public string mPath { get { return (string)this["mPath"]; } set { this["mPath"] = value; } }
            public bool IsmPathNull() { return IsNull("mPath"); }
            public void SetmPathNull() { this["mPath"] = DBNull.Value; }
            public string mFilename { get { return (string)this["mFilename"]; } set { this["mFilename"] = value; } }
            public bool IsmFilenameNull() { return IsNull("mFilename"); }
            public void SetmFilenameNull() { this["mFilename"] = DBNull.Value; }
            public string mFileextension { get { return (string)this["mFileextension"]; } set { this["mFileextension"] = value; } }
            public bool IsmFileextensionNull() { return IsNull("mFileextension"); }
            public void SetmFileextensionNull() { this["mFileextension"] = DBNull.Value; }
            public DateTime mCreatedOn { get { return (DateTime)this["mCreatedOn"]; } set { this["mCreatedOn"] = value; } }
            public bool IsmCreatedOnNull() { return IsNull("mCreatedOn"); }
            public void SetmCreatedOnNull() { this["mCreatedOn"] = DBNull.Value; }
            public Guid mReference { get { return (Guid)this["mReference"]; } set { this["mReference"] = value; } }
            public bool IsmReferenceNull() { return IsNull("mReference"); }
            public void SetmReferenceNull() { this["mReference"] = DBNull.Value; }
            public string mDescription { get { return (string)this["mDescription"]; } set { this["mDescription"] = value; } }
            public bool IsmDescriptionNull() { return IsNull("mDescription"); }
            public void SetmDescriptionNull() { this["mDescription"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
        }
    }
}
