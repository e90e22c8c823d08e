/*
 * Holds four related in-memory tables in one DataSet, each table a TypedTable<T> subclass built
 * from a table name, an optional key column name and a list of column name/type pairs, and each
 * producing its own DataRow subclass. The PmodData constructor creates every table once and
 * reaches it both through Tables and through a get-only property, so either path gives the same
 * object. Row classes read and write cells through the DataRow string indexer and cast to the
 * column's type, so a DBNull cell must be tested with the matching IsXNull method before its
 * property is read. Rows are made with NewX, filled, then attached with AddX, and keyed tables
 * look rows up with FindByC_OID.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set PmodData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class PmodData : DataSet {
        /// <summary>
        /// Each table is created inside the Tables.Add call and stored in its property by the same
        /// assignment expression, so the property and the Tables entry are one instance. Table
        /// names must be unique within Tables, or DuplicateNameException is thrown; the four names
        /// here all differ. Fresh instances are used because a DataTable that already belongs to
        /// another DataSet cannot be added.
        /// </summary>
        public PmodData() {
            // DataSetName becomes the root element name when the set is written with WriteXml and
            // is matched when XML is read back into it.
            DataSetName = "PmodData";
            Tables.Add(CItemTable = new CItemDataTable());
            Tables.Add(CDesignTable = new CDesignDataTable());
            Tables.Add(R_DesignPart_wholeTable = new R_DesignPart_wholeDataTable());
            Tables.Add(CConnectionTable = new CConnectionDataTable());
        }

        /// <summary>
        /// Assigned only in the constructor and never reassigned, so after construction it always
        /// refers to the CItem table held in Tables.
        /// </summary>
        public CItemDataTable CItemTable { get; }

        /// <summary>
        /// Table of CItem rows keyed by C_OID; its rows carry two parallel sets of descriptive
        /// columns suffixed 1 and 2 (name, code, short name, description, number, type code, child
        /// count, level, whole and type references) plus C_OID2 beside the key.
        /// </summary>
        public class CItemDataTable : TypedTable<CItem> {
            /// <summary>
            /// Each pair's type must match the cast in the CItem property of the same name:
            /// mNChildren2 is declared int, so its getter's (int) unbox works only while the column
            /// stores Int32; declaring it long here would make that getter throw
            /// InvalidCastException. The second argument names C_OID as the key column that
            /// FindByC_OID searches.
            /// </summary>
            public CItemDataTable() : base("CItem", "C_OID", ("mName2", typeof(string)), ("mCode2", typeof(string)), ("mShortName2", typeof(string)), ("mDescription2", typeof(string)), ("mNumber2", typeof(string)), ("mNChildren2", typeof(int)), ("mLevel2", typeof(int)), ("rComponentClassifier", typeof(Guid)), ("rWhole2", typeof(Guid)), ("rType2", typeof(Guid)), ("mTypeCode2", typeof(string)), ("rDesignation", typeof(Guid)), ("mTypeCode1", typeof(string)), ("mCode1", typeof(string)), ("mName1", typeof(string)), ("mShortName1", typeof(string)), ("mDescription1", typeof(string)), ("mNumber1", typeof(string)), ("mPmodRef", typeof(string)), ("mContent", typeof(string)), ("mCondition", typeof(string)), ("mStatus", typeof(string)), ("mPosX", typeof(string)), ("mPosY", typeof(string)), ("mPosZ", typeof(string)), ("mBoundingBox", typeof(string)), ("mVolume", typeof(double)), ("mArea", typeof(double)), ("mAggregateRule", typeof(string)), ("mNChildren1", typeof(int)), ("mLevel1", typeof(int)), ("mProperties1", typeof(string)), ("rTask", typeof(Guid)), ("rFunctionClassifier", typeof(Guid)), ("mFunctionClassifierTypeCode", typeof(string)), ("C_OID2", typeof(Guid)), ("rWhole1", typeof(Guid)), ("rType1", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// DataTable.NewRow calls this to build each row object, which is what makes NewRow
            /// return a CItem; without the override the base builds a plain DataRow and the cast in
            /// NewCItem throws InvalidCastException.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CItem(builder); }
            /// <summary>
            /// Every column accessor looks the column up by name on each call; the
            /// DataColumnCollection string indexer returns null instead of throwing when no column
            /// has that name, so renaming a column in the constructor list makes the matching
            /// accessor return null silently.
            /// </summary>
            public DataColumn mName2Column { get { return Columns["mName2"]; } }
            public DataColumn mCode2Column { get { return Columns["mCode2"]; } }
            public DataColumn mShortName2Column { get { return Columns["mShortName2"]; } }
            public DataColumn mDescription2Column { get { return Columns["mDescription2"]; } }
            public DataColumn mNumber2Column { get { return Columns["mNumber2"]; } }
            public DataColumn mNChildren2Column { get { return Columns["mNChildren2"]; } }
            public DataColumn mLevel2Column { get { return Columns["mLevel2"]; } }
            public DataColumn rComponentClassifierColumn { get { return Columns["rComponentClassifier"]; } }
            public DataColumn rWhole2Column { get { return Columns["rWhole2"]; } }
            public DataColumn rType2Column { get { return Columns["rType2"]; } }
            public DataColumn mTypeCode2Column { get { return Columns["mTypeCode2"]; } }
            public DataColumn rDesignationColumn { get { return Columns["rDesignation"]; } }
            public DataColumn mTypeCode1Column { get { return Columns["mTypeCode1"]; } }
            public DataColumn mCode1Column { get { return Columns["mCode1"]; } }
            public DataColumn mName1Column { get { return Columns["mName1"]; } }
            public DataColumn mShortName1Column { get { return Columns["mShortName1"]; } }
            public DataColumn mDescription1Column { get { return Columns["mDescription1"]; } }
            public DataColumn mNumber1Column { get { return Columns["mNumber1"]; } }
            public DataColumn mPmodRefColumn { get { return Columns["mPmodRef"]; } }
            public DataColumn mContentColumn { get { return Columns["mContent"]; } }
            public DataColumn mConditionColumn { get { return Columns["mCondition"]; } }
            public DataColumn mStatusColumn { get { return Columns["mStatus"]; } }
            public DataColumn mPosXColumn { get { return Columns["mPosX"]; } }
            public DataColumn mPosYColumn { get { return Columns["mPosY"]; } }
            public DataColumn mPosZColumn { get { return Columns["mPosZ"]; } }
            public DataColumn mBoundingBoxColumn { get { return Columns["mBoundingBox"]; } }
            public DataColumn mVolumeColumn { get { return Columns["mVolume"]; } }
            public DataColumn mAreaColumn { get { return Columns["mArea"]; } }
            public DataColumn mAggregateRuleColumn { get { return Columns["mAggregateRule"]; } }
            public DataColumn mNChildren1Column { get { return Columns["mNChildren1"]; } }
            public DataColumn mLevel1Column { get { return Columns["mLevel1"]; } }
            public DataColumn mProperties1Column { get { return Columns["mProperties1"]; } }
            public DataColumn rTaskColumn { get { return Columns["rTask"]; } }
            public DataColumn rFunctionClassifierColumn { get { return Columns["rFunctionClassifier"]; } }
            public DataColumn mFunctionClassifierTypeCodeColumn { get { return Columns["mFunctionClassifierTypeCode"]; } }
            /// <summary>
            /// C_OID2 is an ordinary Guid column, not part of the key, so FindByC_OID never matches
            /// against it and two rows may share a C_OID2 value.
            /// </summary>
            public DataColumn C_OID2Column { get { return Columns["C_OID2"]; } }
            public DataColumn rWhole1Column { get { return Columns["rWhole1"]; } }
            public DataColumn rType1Column { get { return Columns["rType1"]; } }
            /// <summary>
            /// C_OID is the key column even though it is listed near the end of the constructor
            /// list; its position there does not affect lookup by FindByC_OID.
            /// </summary>
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Rows.Find searches the primary key index and returns null when no row has that
            /// value, so callers get null for an unknown id rather than an exception; if the table
            /// had no primary key, Find would throw MissingPrimaryKeyException.
            /// </summary>
            public CItem FindByC_OID(Guid C_OID) { return (CItem)Rows.Find(C_OID); }
            /// <summary>
            /// NewRow gives a detached row whose cells start at each column's default, DBNull
            /// unless a default is set, so reading a property such as mName2 before assigning it
            /// throws InvalidCastException; the row is not in the table until AddCItem.
            /// </summary>
            public CItem NewCItem() { return (CItem)NewRow(); }
            /// <summary>
            /// Rows.Add attaches the row in the Added state; it throws ArgumentException if the row
            /// already belongs to a table, and, with the C_OID key enforced, ConstraintException
            /// for a C_OID already present.
            /// </summary>
            public void AddCItem(CItem row) { Rows.Add(row); }
            /// <summary>
            /// Rows.Remove takes the row out entirely, the same as Delete followed by
            /// AcceptChanges, so unlike row.Delete() it leaves no Deleted row for GetChanges or a
            /// data adapter update to see.
            /// </summary>
            public void RemoveCItem(CItem row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Row type for CItemDataTable; each column gets a typed property plus an IsXNull test and
        /// a SetXNull method, all going through the DataRow string indexer.
        /// </summary>
        public class CItem : DataRow {
            /// <summary>
            /// Internal, so code outside this assembly cannot build a CItem directly; the table's
            /// NewRowFromBuilder is the route that supplies the DataRowBuilder.
            /// </summary>
            internal CItem(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// The getter casts the raw cell, so a DBNull cell throws InvalidCastException; test
            /// IsmName2Null first. Assigning through the setter on an attached Unchanged row moves
            /// its RowState to Modified.
            /// </summary>
            public string mName2 { get { return (string)this["mName2"]; } set { this["mName2"] = value; } }
            public bool IsmName2Null() { return IsNull("mName2"); }
            /// <summary>
            /// Stores DBNull.Value, after which IsmName2Null returns true and the mName2 getter
            /// throws until a string is assigned again.
            /// </summary>
            public void SetmName2Null() { this["mName2"] = DBNull.Value; }
            public string mCode2 { get { return (string)this["mCode2"]; } set { this["mCode2"] = value; } }
            public bool IsmCode2Null() { return IsNull("mCode2"); }
            public void SetmCode2Null() { this["mCode2"] = DBNull.Value; }
            public string mShortName2 { get { return (string)this["mShortName2"]; } set { this["mShortName2"] = value; } }
            public bool IsmShortName2Null() { return IsNull("mShortName2"); }
            public void SetmShortName2Null() { this["mShortName2"] = DBNull.Value; }
            public string mDescription2 { get { return (string)this["mDescription2"]; } set { this["mDescription2"] = value; } }
            public bool IsmDescription2Null() { return IsNull("mDescription2"); }
            public void SetmDescription2Null() { this["mDescription2"] = DBNull.Value; }
            public string mNumber2 { get { return (string)this["mNumber2"]; } set { this["mNumber2"] = value; } }
            public bool IsmNumber2Null() { return IsNull("mNumber2"); }
            public void SetmNumber2Null() { this["mNumber2"] = DBNull.Value; }
            /// <summary>
            /// Unboxes the cell as int: a cell holding 3 returns 3, while a DBNull cell throws
            /// rather than yielding 0, so a zero count and a missing count stay distinct.
            /// </summary>
            public int mNChildren2 { get { return (int)this["mNChildren2"]; } set { this["mNChildren2"] = value; } }
            public bool IsmNChildren2Null() { return IsNull("mNChildren2"); }
            public void SetmNChildren2Null() { this["mNChildren2"] = DBNull.Value; }
            public int mLevel2 { get { return (int)this["mLevel2"]; } set { this["mLevel2"] = value; } }
            public bool IsmLevel2Null() { return IsNull("mLevel2"); }
            public void SetmLevel2Null() { this["mLevel2"] = DBNull.Value; }
            /// <summary>
            /// A DBNull cell throws InvalidCastException here; the getter does not substitute a
            /// default Guid, so unset references show only through IsrComponentClassifierNull.
            /// </summary>
            public Guid rComponentClassifier { get { return (Guid)this["rComponentClassifier"]; } set { this["rComponentClassifier"] = value; } }
            public bool IsrComponentClassifierNull() { return IsNull("rComponentClassifier"); }
            public void SetrComponentClassifierNull() { this["rComponentClassifier"] = DBNull.Value; }
            public Guid rWhole2 { get { return (Guid)this["rWhole2"]; } set { this["rWhole2"] = value; } }
            public bool IsrWhole2Null() { return IsNull("rWhole2"); }
            public void SetrWhole2Null() { this["rWhole2"] = DBNull.Value; }
            public Guid rType2 { get { return (Guid)this["rType2"]; } set { this["rType2"] = value; } }
            public bool IsrType2Null() { return IsNull("rType2"); }
            public void SetrType2Null() { this["rType2"] = DBNull.Value; }
            public string mTypeCode2 { get { return (string)this["mTypeCode2"]; } set { this["mTypeCode2"] = value; } }
            public bool IsmTypeCode2Null() { return IsNull("mTypeCode2"); }
            public void SetmTypeCode2Null() { this["mTypeCode2"] = DBNull.Value; }
            public Guid rDesignation { get { return (Guid)this["rDesignation"]; } set { this["rDesignation"] = value; } }
            public bool IsrDesignationNull() { return IsNull("rDesignation"); }
            public void SetrDesignationNull() { this["rDesignation"] = DBNull.Value; }
            public string mTypeCode1 { get { return (string)this["mTypeCode1"]; } set { this["mTypeCode1"] = value; } }
            public bool IsmTypeCode1Null() { return IsNull("mTypeCode1"); }
            public void SetmTypeCode1Null() { this["mTypeCode1"] = DBNull.Value; }
            public string mCode1 { get { return (string)this["mCode1"]; } set { this["mCode1"] = value; } }
            public bool IsmCode1Null() { return IsNull("mCode1"); }
            public void SetmCode1Null() { this["mCode1"] = DBNull.Value; }
            public string mName1 { get { return (string)this["mName1"]; } set { this["mName1"] = value; } }
            public bool IsmName1Null() { return IsNull("mName1"); }
            public void SetmName1Null() { this["mName1"] = DBNull.Value; }
            public string mShortName1 { get { return (string)this["mShortName1"]; } set { this["mShortName1"] = value; } }
            public bool IsmShortName1Null() { return IsNull("mShortName1"); }
            public void SetmShortName1Null() { this["mShortName1"] = DBNull.Value; }
            public string mDescription1 { get { return (string)this["mDescription1"]; } set { this["mDescription1"] = value; } }
            public bool IsmDescription1Null() { return IsNull("mDescription1"); }
            public void SetmDescription1Null() { this["mDescription1"] = DBNull.Value; }
            public string mNumber1 { get { return (string)this["mNumber1"]; } set { this["mNumber1"] = value; } }
            public bool IsmNumber1Null() { return IsNull("mNumber1"); }
            public void SetmNumber1Null() { this["mNumber1"] = DBNull.Value; }
            public string mPmodRef { get { return (string)this["mPmodRef"]; } set { this["mPmodRef"] = value; } }
            public bool IsmPmodRefNull() { return IsNull("mPmodRef"); }
            public void SetmPmodRefNull() { this["mPmodRef"] = DBNull.Value; }
            public string mContent { get { return (string)this["mContent"]; } set { this["mContent"] = value; } }
            public bool IsmContentNull() { return IsNull("mContent"); }
            public void SetmContentNull() { this["mContent"] = DBNull.Value; }
            public string mCondition { get { return (string)this["mCondition"]; } set { this["mCondition"] = value; } }
            public bool IsmConditionNull() { return IsNull("mCondition"); }
            public void SetmConditionNull() { this["mCondition"] = DBNull.Value; }
            public string mStatus { get { return (string)this["mStatus"]; } set { this["mStatus"] = value; } }
            public bool IsmStatusNull() { return IsNull("mStatus"); }
            public void SetmStatusNull() { this["mStatus"] = DBNull.Value; }
            /// <summary>
            /// mPosX, mPosY, mPosZ and mBoundingBox are string columns, so the setter accepts any
            /// text and nothing in this class checks that it holds a number.
            /// </summary>
            public string mPosX { get { return (string)this["mPosX"]; } set { this["mPosX"] = value; } }
            public bool IsmPosXNull() { return IsNull("mPosX"); }
            public void SetmPosXNull() { this["mPosX"] = DBNull.Value; }
            public string mPosY { get { return (string)this["mPosY"]; } set { this["mPosY"] = value; } }
            public bool IsmPosYNull() { return IsNull("mPosY"); }
            public void SetmPosYNull() { this["mPosY"] = DBNull.Value; }
            public string mPosZ { get { return (string)this["mPosZ"]; } set { this["mPosZ"] = value; } }
            public bool IsmPosZNull() { return IsNull("mPosZ"); }
            public void SetmPosZNull() { this["mPosZ"] = DBNull.Value; }
            public string mBoundingBox { get { return (string)this["mBoundingBox"]; } set { this["mBoundingBox"] = value; } }
            public bool IsmBoundingBoxNull() { return IsNull("mBoundingBox"); }
            public void SetmBoundingBoxNull() { this["mBoundingBox"] = DBNull.Value; }
            /// <summary>
            /// mVolume and mArea are the only double columns in CItem; a DBNull cell throws on the
            /// unbox rather than returning 0 or NaN.
            /// </summary>
            public double mVolume { get { return (double)this["mVolume"]; } set { this["mVolume"] = value; } }
            public bool IsmVolumeNull() { return IsNull("mVolume"); }
            public void SetmVolumeNull() { this["mVolume"] = DBNull.Value; }
            public double mArea { get { return (double)this["mArea"]; } set { this["mArea"] = value; } }
            public bool IsmAreaNull() { return IsNull("mArea"); }
            public void SetmAreaNull() { this["mArea"] = DBNull.Value; }
            public string mAggregateRule { get { return (string)this["mAggregateRule"]; } set { this["mAggregateRule"] = value; } }
            public bool IsmAggregateRuleNull() { return IsNull("mAggregateRule"); }
            public void SetmAggregateRuleNull() { this["mAggregateRule"] = DBNull.Value; }
            /// <summary>
            /// mNChildren1 and mLevel1 mirror mNChildren2 and mLevel2 in the other suffix set; the
            /// four are separate int columns and nothing here keeps them in step.
            /// </summary>
            public int mNChildren1 { get { return (int)this["mNChildren1"]; } set { this["mNChildren1"] = value; } }
            public bool IsmNChildren1Null() { return IsNull("mNChildren1"); }
            public void SetmNChildren1Null() { this["mNChildren1"] = DBNull.Value; }
            public int mLevel1 { get { return (int)this["mLevel1"]; } set { this["mLevel1"] = value; } }
            public bool IsmLevel1Null() { return IsNull("mLevel1"); }
            public void SetmLevel1Null() { this["mLevel1"] = DBNull.Value; }
            public string mProperties1 { get { return (string)this["mProperties1"]; } set { this["mProperties1"] = value; } }
            public bool IsmProperties1Null() { return IsNull("mProperties1"); }
            public void SetmProperties1Null() { this["mProperties1"] = DBNull.Value; }
            public Guid rTask { get { return (Guid)this["rTask"]; } set { this["rTask"] = value; } }
            public bool IsrTaskNull() { return IsNull("rTask"); }
            public void SetrTaskNull() { this["rTask"] = DBNull.Value; }
            public Guid rFunctionClassifier { get { return (Guid)this["rFunctionClassifier"]; } set { this["rFunctionClassifier"] = value; } }
            public bool IsrFunctionClassifierNull() { return IsNull("rFunctionClassifier"); }
            public void SetrFunctionClassifierNull() { this["rFunctionClassifier"] = DBNull.Value; }
            public string mFunctionClassifierTypeCode { get { return (string)this["mFunctionClassifierTypeCode"]; } set { this["mFunctionClassifierTypeCode"] = value; } }
            public bool IsmFunctionClassifierTypeCodeNull() { return IsNull("mFunctionClassifierTypeCode"); }
            public void SetmFunctionClassifierTypeCodeNull() { this["mFunctionClassifierTypeCode"] = DBNull.Value; }
            /// <summary>
            /// Changing C_OID2 on an attached row leaves the key index untouched, because only
            /// C_OID is the key.
            /// </summary>
            public Guid C_OID2 { get { return (Guid)this["C_OID2"]; } set { this["C_OID2"] = value; } }
            public bool IsC_OID2Null() { return IsNull("C_OID2"); }
            public void SetC_OID2Null() { this["C_OID2"] = DBNull.Value; }
            public Guid rWhole1 { get { return (Guid)this["rWhole1"]; } set { this["rWhole1"] = value; } }
            public bool IsrWhole1Null() { return IsNull("rWhole1"); }
            public void SetrWhole1Null() { this["rWhole1"] = DBNull.Value; }
            public Guid rType1 { get { return (Guid)this["rType1"]; } set { this["rType1"] = value; } }
            public bool IsrType1Null() { return IsNull("rType1"); }
            public void SetrType1Null() { this["rType1"] = DBNull.Value; }
            /// <summary>
            /// Setting C_OID on an attached row changes its key; with the key constraint enforced,
            /// assigning a value another row already holds throws ConstraintException and leaves
            /// the cell unchanged.
            /// </summary>
            public Guid C_OID { get { return (Guid)this["C_OID"]; } set { this["C_OID"] = value; } }
            public bool IsC_OIDNull() { return IsNull("C_OID"); }
            public void SetC_OIDNull() { this["C_OID"] = DBNull.Value; }
            public string C_UID { get { return (string)this["C_UID"]; } set { this["C_UID"] = value; } }
            public bool IsC_UIDNull() { return IsNull("C_UID"); }
            public void SetC_UIDNull() { this["C_UID"] = DBNull.Value; }
            /// <summary>
            /// The cast to byte[] throws on a DBNull cell like the other getters, so test
            /// IsC_TSTAMPNull before reading.
            /// </summary>
            public byte[] C_TSTAMP { get { return (byte[])this["C_TSTAMP"]; } set { this["C_TSTAMP"] = value; } }
            public bool IsC_TSTAMPNull() { return IsNull("C_TSTAMP"); }
            public void SetC_TSTAMPNull() { this["C_TSTAMP"] = DBNull.Value; }
        }

        /// <summary>
        /// Assigned only in the constructor, always the CDesign table held in Tables.
        /// </summary>
        public CDesignDataTable CDesignTable { get; }

        /// <summary>
        /// Table of CDesign rows keyed by C_OID, with a single set of descriptive columns plus
        /// mNumber2, mLocation, mProperties, mPath and the Guid references rProduct, rType and
        /// rWhole.
        /// </summary>
        public class CDesignDataTable : TypedTable<CDesign> {
            /// <summary>
            /// The list fixes the types the CDesign casts rely on: mNChildren and mLevel int,
            /// mVolume and mArea double, mPath and C_TSTAMP byte[], the references Guid and the
            /// rest string.
            /// </summary>
            public CDesignDataTable() : base("CDesign", "C_OID", ("mName", typeof(string)), ("mCode", typeof(string)), ("mShortName", typeof(string)), ("mDescription", typeof(string)), ("mNumber", typeof(string)), ("mNumber2", typeof(string)), ("mPmodRef", typeof(string)), ("mContent", typeof(string)), ("mNChildren", typeof(int)), ("mPosX", typeof(string)), ("mPosY", typeof(string)), ("mPosZ", typeof(string)), ("mBoundingBox", typeof(string)), ("mVolume", typeof(double)), ("mArea", typeof(double)), ("mLevel", typeof(int)), ("mLocation", typeof(string)), ("mProperties", typeof(string)), ("rProduct", typeof(Guid)), ("rType", typeof(Guid)), ("mPath", typeof(byte[])), ("mTypeCode", typeof(string)), ("rWhole", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// Makes NewRow return a CDesign, so the cast in NewCDesign succeeds; a plain DataRow
            /// would make that cast throw.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CDesign(builder); }
            /// <summary>
            /// Looked up by name on each call; returns null rather than throwing if no column named
            /// mName exists.
            /// </summary>
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mCodeColumn { get { return Columns["mCode"]; } }
            public DataColumn mShortNameColumn { get { return Columns["mShortName"]; } }
            public DataColumn mDescriptionColumn { get { return Columns["mDescription"]; } }
            public DataColumn mNumberColumn { get { return Columns["mNumber"]; } }
            public DataColumn mNumber2Column { get { return Columns["mNumber2"]; } }
            public DataColumn mPmodRefColumn { get { return Columns["mPmodRef"]; } }
            public DataColumn mContentColumn { get { return Columns["mContent"]; } }
            public DataColumn mNChildrenColumn { get { return Columns["mNChildren"]; } }
            public DataColumn mPosXColumn { get { return Columns["mPosX"]; } }
            public DataColumn mPosYColumn { get { return Columns["mPosY"]; } }
            public DataColumn mPosZColumn { get { return Columns["mPosZ"]; } }
            public DataColumn mBoundingBoxColumn { get { return Columns["mBoundingBox"]; } }
            public DataColumn mVolumeColumn { get { return Columns["mVolume"]; } }
            public DataColumn mAreaColumn { get { return Columns["mArea"]; } }
            public DataColumn mLevelColumn { get { return Columns["mLevel"]; } }
            public DataColumn mLocationColumn { get { return Columns["mLocation"]; } }
            public DataColumn mPropertiesColumn { get { return Columns["mProperties"]; } }
            public DataColumn rProductColumn { get { return Columns["rProduct"]; } }
            public DataColumn rTypeColumn { get { return Columns["rType"]; } }
            public DataColumn mPathColumn { get { return Columns["mPath"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn rWholeColumn { get { return Columns["rWhole"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Returns null when no row has this C_OID; the lookup uses only the C_OID key.
            /// </summary>
            public CDesign FindByC_OID(Guid C_OID) { return (CDesign)Rows.Find(C_OID); }
            /// <summary>
            /// The new row is detached and its cells start as DBNull, so every property read before
            /// assignment throws InvalidCastException.
            /// </summary>
            public CDesign NewCDesign() { return (CDesign)NewRow(); }
            /// <summary>
            /// With the key enforced, adding a second row with an existing C_OID throws
            /// ConstraintException and leaves the table unchanged.
            /// </summary>
            public void AddCDesign(CDesign row) { Rows.Add(row); }
            /// <summary>
            /// Removes the row outright, leaving no Deleted state for change tracking, as
            /// Rows.Remove does in the CItem table.
            /// </summary>
            public void RemoveCDesign(CDesign row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Row type for CDesignDataTable, with the same property, IsXNull and SetXNull pattern as
        /// CItem.
        /// </summary>
        public class CDesign : DataRow {
            internal CDesign(DataRowBuilder builder) : base(builder) { }
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            public string mCode { get { return (string)this["mCode"]; } set { this["mCode"] = value; } }
            public bool IsmCodeNull() { return IsNull("mCode"); }
            public void SetmCodeNull() { this["mCode"] = DBNull.Value; }
            public string mShortName { get { return (string)this["mShortName"]; } set { this["mShortName"] = value; } }
            public bool IsmShortNameNull() { return IsNull("mShortName"); }
            public void SetmShortNameNull() { this["mShortName"] = DBNull.Value; }
            public string mDescription { get { return (string)this["mDescription"]; } set { this["mDescription"] = value; } }
            public bool IsmDescriptionNull() { return IsNull("mDescription"); }
            public void SetmDescriptionNull() { this["mDescription"] = DBNull.Value; }
            public string mNumber { get { return (string)this["mNumber"]; } set { this["mNumber"] = value; } }
            public bool IsmNumberNull() { return IsNull("mNumber"); }
            public void SetmNumberNull() { this["mNumber"] = DBNull.Value; }
            /// <summary>
            /// mNumber2 is the only suffixed column in CDesign; it sits beside mNumber as a
            /// separate string column.
            /// </summary>
            public string mNumber2 { get { return (string)this["mNumber2"]; } set { this["mNumber2"] = value; } }
            public bool IsmNumber2Null() { return IsNull("mNumber2"); }
            public void SetmNumber2Null() { this["mNumber2"] = DBNull.Value; }
            public string mPmodRef { get { return (string)this["mPmodRef"]; } set { this["mPmodRef"] = value; } }
            public bool IsmPmodRefNull() { return IsNull("mPmodRef"); }
            public void SetmPmodRefNull() { this["mPmodRef"] = DBNull.Value; }
            public string mContent { get { return (string)this["mContent"]; } set { this["mContent"] = value; } }
            public bool IsmContentNull() { return IsNull("mContent"); }
            public void SetmContentNull() { this["mContent"] = DBNull.Value; }
            /// <summary>
            /// Unboxes as int; DBNull throws rather than reading as zero children.
            /// </summary>
            public int mNChildren { get { return (int)this["mNChildren"]; } set { this["mNChildren"] = value; } }
            public bool IsmNChildrenNull() { return IsNull("mNChildren"); }
            public void SetmNChildrenNull() { this["mNChildren"] = DBNull.Value; }
            public string mPosX { get { return (string)this["mPosX"]; } set { this["mPosX"] = value; } }
            public bool IsmPosXNull() { return IsNull("mPosX"); }
            public void SetmPosXNull() { this["mPosX"] = DBNull.Value; }
            public string mPosY { get { return (string)this["mPosY"]; } set { this["mPosY"] = value; } }
            public bool IsmPosYNull() { return IsNull("mPosY"); }
            public void SetmPosYNull() { this["mPosY"] = DBNull.Value; }
            public string mPosZ { get { return (string)this["mPosZ"]; } set { this["mPosZ"] = value; } }
            public bool IsmPosZNull() { return IsNull("mPosZ"); }
            public void SetmPosZNull() { this["mPosZ"] = DBNull.Value; }
            public string mBoundingBox { get { return (string)this["mBoundingBox"]; } set { this["mBoundingBox"] = value; } }
            public bool IsmBoundingBoxNull() { return IsNull("mBoundingBox"); }
            public void SetmBoundingBoxNull() { this["mBoundingBox"] = DBNull.Value; }
            public double mVolume { get { return (double)this["mVolume"]; } set { this["mVolume"] = value; } }
            public bool IsmVolumeNull() { return IsNull("mVolume"); }
            public void SetmVolumeNull() { this["mVolume"] = DBNull.Value; }
            public double mArea { get { return (double)this["mArea"]; } set { this["mArea"] = value; } }
            public bool IsmAreaNull() { return IsNull("mArea"); }
            public void SetmAreaNull() { this["mArea"] = DBNull.Value; }
            /// <summary>
            /// mLevel is an int column; nothing in this class checks its range or ties it to
            /// mNChildren.
            /// </summary>
            public int mLevel { get { return (int)this["mLevel"]; } set { this["mLevel"] = value; } }
            public bool IsmLevelNull() { return IsNull("mLevel"); }
            public void SetmLevelNull() { this["mLevel"] = DBNull.Value; }
            public string mLocation { get { return (string)this["mLocation"]; } set { this["mLocation"] = value; } }
            public bool IsmLocationNull() { return IsNull("mLocation"); }
            public void SetmLocationNull() { this["mLocation"] = DBNull.Value; }
            public string mProperties { get { return (string)this["mProperties"]; } set { this["mProperties"] = value; } }
            public bool IsmPropertiesNull() { return IsNull("mProperties"); }
            public void SetmPropertiesNull() { this["mProperties"] = DBNull.Value; }
            public Guid rProduct { get { return (Guid)this["rProduct"]; } set { this["rProduct"] = value; } }
            public bool IsrProductNull() { return IsNull("rProduct"); }
            public void SetrProductNull() { this["rProduct"] = DBNull.Value; }
            public Guid rType { get { return (Guid)this["rType"]; } set { this["rType"] = value; } }
            public bool IsrTypeNull() { return IsNull("rType"); }
            public void SetrTypeNull() { this["rType"] = DBNull.Value; }
            /// <summary>
            /// mPath is a byte[] column, like C_TSTAMP; a DBNull cell makes the cast throw.
            /// </summary>
            public byte[] mPath { get { return (byte[])this["mPath"]; } set { this["mPath"] = value; } }
            public bool IsmPathNull() { return IsNull("mPath"); }
            public void SetmPathNull() { this["mPath"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
            /// <summary>
            /// A column named rWhole also exists in R_DesignPart_whole, but the PmodData
            /// constructor adds no DataRelation, so matching the two is left to callers, for
            /// example with Select on the link table.
            /// </summary>
            public Guid rWhole { get { return (Guid)this["rWhole"]; } set { this["rWhole"] = value; } }
            public bool IsrWholeNull() { return IsNull("rWhole"); }
            public void SetrWholeNull() { this["rWhole"] = DBNull.Value; }
            /// <summary>
            /// Key column; changing it on an attached row moves the row in the key index, and a
            /// duplicate value throws ConstraintException while the key is enforced.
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
        }

        /// <summary>
        /// Assigned only in the constructor, always the R_DesignPart_whole table held in Tables.
        /// </summary>
        public R_DesignPart_wholeDataTable R_DesignPart_wholeTable { get; }

        /// <summary>
        /// Link table with just two Guid columns, rPart and rWhole, and no key.
        /// </summary>
        public class R_DesignPart_wholeDataTable : TypedTable<R_DesignPart_whole> {
            /// <summary>
            /// The key argument is null, so this table has no FindBy method and rows must be found
            /// by scanning Rows or with Select, for example "rWhole = 'guid-text'"; this class
            /// declares no check against adding the same rPart/rWhole pair twice.
            /// </summary>
            public R_DesignPart_wholeDataTable() : base("R_DesignPart_whole", null, ("rPart", typeof(Guid)), ("rWhole", typeof(Guid))) { }
            /// <summary>
            /// Makes NewRow return an R_DesignPart_whole, so the cast in NewR_DesignPart_whole
            /// succeeds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new R_DesignPart_whole(builder); }
            public DataColumn rPartColumn { get { return Columns["rPart"]; } }
            public DataColumn rWholeColumn { get { return Columns["rWhole"]; } }
            /// <summary>
            /// Both cells start as DBNull on the detached row; set rPart and rWhole before reading
            /// them or the getters throw.
            /// </summary>
            public R_DesignPart_whole NewR_DesignPart_whole() { return (R_DesignPart_whole)NewRow(); }
            /// <summary>
            /// Attaches the row in the Added state; without a key, a repeated pair is accepted as a
            /// second row.
            /// </summary>
            public void AddR_DesignPart_whole(R_DesignPart_whole row) { Rows.Add(row); }
            /// <summary>
            /// Removes the row outright; no Deleted row remains for change tracking.
            /// </summary>
            public void RemoveR_DesignPart_whole(R_DesignPart_whole row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Row type for the link table; each instance records one rPart/rWhole pair.
        /// </summary>
        public class R_DesignPart_whole : DataRow {
            internal R_DesignPart_whole(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Guid cast throws on a DBNull cell; check IsrPartNull first.
            /// </summary>
            public Guid rPart { get { return (Guid)this["rPart"]; } set { this["rPart"] = value; } }
            public bool IsrPartNull() { return IsNull("rPart"); }
            public void SetrPartNull() { this["rPart"] = DBNull.Value; }
            /// <summary>
            /// Same rule as rPart: a DBNull cell throws, so test IsrWholeNull before reading.
            /// </summary>
            public Guid rWhole { get { return (Guid)this["rWhole"]; } set { this["rWhole"] = value; } }
            public bool IsrWholeNull() { return IsNull("rWhole"); }
            public void SetrWholeNull() { this["rWhole"] = DBNull.Value; }
        }

        /// <summary>
        /// Assigned only in the constructor, always the CConnection table held in Tables.
        /// </summary>
        public CConnectionDataTable CConnectionTable { get; }

        /// <summary>
        /// Table of CConnection rows keyed by C_OID, each holding two Guid references,
        /// rConnectedToA and rConnectedToB.
        /// </summary>
        public class CConnectionDataTable : TypedTable<CConnection> {
            /// <summary>
            /// C_OID is named as the key and also listed among the columns; here it comes first in
            /// the list, unlike CItem and CDesign, which does not change how FindByC_OID works.
            /// </summary>
            public CConnectionDataTable() : base("CConnection", "C_OID", ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[])), ("rConnectedToA", typeof(Guid)), ("rConnectedToB", typeof(Guid))) { }
            /// <summary>
            /// Makes NewRow return a CConnection, so the cast in NewCConnection succeeds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CConnection(builder); }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            public DataColumn rConnectedToAColumn { get { return Columns["rConnectedToA"]; } }
            public DataColumn rConnectedToBColumn { get { return Columns["rConnectedToB"]; } }
            /// <summary>
            /// Returns null when no connection has this C_OID; the A and B references are not
            /// searched.
            /// </summary>
            public CConnection FindByC_OID(Guid C_OID) { return (CConnection)Rows.Find(C_OID); }
            /// <summary>
            /// New rows are detached with DBNull cells until assigned.
            /// </summary>
            public CConnection NewCConnection() { return (CConnection)NewRow(); }
            /// <summary>
            /// With the key enforced, a repeated C_OID throws ConstraintException.
            /// </summary>
            public void AddCConnection(CConnection row) { Rows.Add(row); }
            /// <summary>
            /// Removes the row outright, leaving no Deleted row for GetChanges to report.
            /// </summary>
            public void RemoveCConnection(CConnection row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Row type for CConnectionDataTable, using the same typed property, IsXNull and SetXNull
        /// pattern.
        /// </summary>
        public class CConnection : DataRow {
            internal CConnection(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Changing C_OID on an attached row changes its key; a value another row holds throws
            /// ConstraintException while the key is enforced.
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
            /// Nothing here orders A and B or checks them against keys in other tables, so a
            /// connection from X to Y and one from Y to X are separate rows.
            /// </summary>
            public Guid rConnectedToA { get { return (Guid)this["rConnectedToA"]; } set { this["rConnectedToA"] = value; } }
            public bool IsrConnectedToANull() { return IsNull("rConnectedToA"); }
            public void SetrConnectedToANull() { this["rConnectedToA"] = DBNull.Value; }
            /// <summary>
            /// Like rConnectedToA, a DBNull cell throws on read; check IsrConnectedToBNull first.
            /// </summary>
            public Guid rConnectedToB { get { return (Guid)this["rConnectedToB"]; } set { this["rConnectedToB"] = value; } }
            public bool IsrConnectedToBNull() { return IsNull("rConnectedToB"); }
            public void SetrConnectedToBNull() { this["rConnectedToB"] = DBNull.Value; }
        }
    }
}
