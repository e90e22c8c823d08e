/*
 * Holds CItem2 rows keyed by C_OID and an R_Item2Part_whole table whose rows pair an rWhole Guid
 * with an rPart Guid. A CItem2 row is wide: besides C_OID it carries the Guid columns C_OID1 and
 * C_OID2. It also has two parallel groups of name, short name, description, number, child count,
 * type id and type code columns, suffixed 1 and 2. Both tables derive from TypedTable<T> and
 * override NewRowFromBuilder, so NewRow returns the typed row. Rows are created with New…, filled,
 * then attached with Add…. Typed getters cast the stored object, so nullable columns need their
 * Is…Null check before they are read.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set Pmod2Data (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class Pmod2Data : DataSet {
        /// <summary>
        /// Creates both tables once and adds them in order, so Tables[0] is CItem2 and Tables[1] is
        /// the whole/part link table. The get-only properties are set only here, so each always
        /// matches its Tables entry.
        /// </summary>
        public Pmod2Data() {
            DataSetName = "Pmod2Data";
            Tables.Add(CItem2Table = new CItem2DataTable());
            Tables.Add(R_Item2Part_wholeTable = new R_Item2Part_wholeDataTable());
        }

        public CItem2DataTable CItem2Table { get; }

        /// <summary>
        /// CItem2 table with 31 columns, keyed by C_OID, with the same helper pattern as the other
        /// typed tables.
        /// </summary>
        public class CItem2DataTable : TypedTable<CItem2> {
            /// <summary>
            /// The names here must match the strings the CItem2 properties index by, or the row
            /// indexer throws ArgumentException at run time. The two groups are not symmetric:
            /// group 1 has mCode1 and group 2 has no code column. The positions mPosX, mPosY, mPosZ
            /// and mBoundingBox are strings, while mVolume and mArea are doubles.
            /// </summary>
            public CItem2DataTable() : base("CItem2", "C_OID", ("mName1", typeof(string)), ("mCode1", typeof(string)), ("mShortName1", typeof(string)), ("mDescription1", typeof(string)), ("mNumber1", typeof(string)), ("mContent", typeof(string)), ("mCondition", typeof(string)), ("mStatus", typeof(string)), ("mPosX", typeof(string)), ("mPosY", typeof(string)), ("mPosZ", typeof(string)), ("mBoundingBox", typeof(string)), ("mVolume", typeof(double)), ("mArea", typeof(double)), ("mAggregateRule", typeof(string)), ("mNChildren1", typeof(int)), ("rTask", typeof(Guid)), ("C_OID2", typeof(Guid)), ("rType1", typeof(Guid)), ("mTypeCode1", typeof(string)), ("C_OID1", typeof(Guid)), ("mTypeCode2", typeof(string)), ("mName2", typeof(string)), ("mShortName2", typeof(string)), ("mDescription2", typeof(string)), ("mNumber2", typeof(string)), ("mNChildren2", typeof(int)), ("rType2", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// NewRow goes through this hook, so every row the table makes is a CItem2, and the
            /// casts in NewCItem2 and FindByC_OID succeed.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CItem2(builder); }
            /// <summary>
            /// Column accessors look the column up by name on every call and return null for a name
            /// the table lacks.
            /// </summary>
            public DataColumn mName1Column { get { return Columns["mName1"]; } }
            public DataColumn mCode1Column { get { return Columns["mCode1"]; } }
            public DataColumn mShortName1Column { get { return Columns["mShortName1"]; } }
            public DataColumn mDescription1Column { get { return Columns["mDescription1"]; } }
            public DataColumn mNumber1Column { get { return Columns["mNumber1"]; } }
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
            public DataColumn rTaskColumn { get { return Columns["rTask"]; } }
            /// <summary>
            /// C_OID2 and C_OID1 are ordinary Guid columns. Only C_OID is named as the key, so
            /// FindByC_OID searches that column alone.
            /// </summary>
            public DataColumn C_OID2Column { get { return Columns["C_OID2"]; } }
            public DataColumn rType1Column { get { return Columns["rType1"]; } }
            public DataColumn mTypeCode1Column { get { return Columns["mTypeCode1"]; } }
            public DataColumn C_OID1Column { get { return Columns["C_OID1"]; } }
            public DataColumn mTypeCode2Column { get { return Columns["mTypeCode2"]; } }
            public DataColumn mName2Column { get { return Columns["mName2"]; } }
            public DataColumn mShortName2Column { get { return Columns["mShortName2"]; } }
            public DataColumn mDescription2Column { get { return Columns["mDescription2"]; } }
            public DataColumn mNumber2Column { get { return Columns["mNumber2"]; } }
            public DataColumn mNChildren2Column { get { return Columns["mNChildren2"]; } }
            public DataColumn rType2Column { get { return Columns["rType2"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Rows.Find needs the table's primary key and returns null when no row matches, so the
            /// result must be checked.
            /// </summary>
            public CItem2 FindByC_OID(Guid C_OID) { return (CItem2)Rows.Find(C_OID); }
            /// <summary>
            /// The row is detached and invisible to FindByC_OID until AddCItem2 is called.
            /// </summary>
            public CItem2 NewCItem2() { return (CItem2)NewRow(); }
            /// <summary>
            /// Throws if the row already belongs to a table, or if another row has the same primary
            /// key value.
            /// </summary>
            public void AddCItem2(CItem2 row) { Rows.Add(row); }
            /// <summary>
            /// Takes the row out of Rows at once instead of marking it deleted, so no deletion is
            /// tracked for a later update.
            /// </summary>
            public void RemoveCItem2(CItem2 row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Typed view of one CItem2 row. Every getter casts the stored object, so reading a column
        /// that holds DBNull throws InvalidCastException unless its Is…Null method is checked
        /// first.
        /// </summary>
        public class CItem2 : DataRow {
            /// <summary>
            /// Internal, so rows can only be created through the table's NewRowFromBuilder.
            /// </summary>
            internal CItem2(DataRowBuilder builder) : base(builder) { }
            public string mName1 { get { return (string)this["mName1"]; } set { this["mName1"] = value; } }
            public bool IsmName1Null() { return IsNull("mName1"); }
            public void SetmName1Null() { this["mName1"] = DBNull.Value; }
            public string mCode1 { get { return (string)this["mCode1"]; } set { this["mCode1"] = value; } }
            public bool IsmCode1Null() { return IsNull("mCode1"); }
            public void SetmCode1Null() { this["mCode1"] = DBNull.Value; }
            public string mShortName1 { get { return (string)this["mShortName1"]; } set { this["mShortName1"] = value; } }
            public bool IsmShortName1Null() { return IsNull("mShortName1"); }
            public void SetmShortName1Null() { this["mShortName1"] = DBNull.Value; }
            public string mDescription1 { get { return (string)this["mDescription1"]; } set { this["mDescription1"] = value; } }
            public bool IsmDescription1Null() { return IsNull("mDescription1"); }
            public void SetmDescription1Null() { this["mDescription1"] = DBNull.Value; }
            public string mNumber1 { get { return (string)this["mNumber1"]; } set { this["mNumber1"] = value; } }
            public bool IsmNumber1Null() { return IsNull("mNumber1"); }
            public void SetmNumber1Null() { this["mNumber1"] = DBNull.Value; }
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
            /// The position values are stored as text, so any arithmetic on them needs the caller
            /// to parse the string.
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
            /// Reading this double when the column is null throws instead of returning 0, so check
            /// IsmVolumeNull first. The same applies to mArea.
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
            /// A null child count is not read as zero: the int cast throws, so IsmNChildren1Null
            /// must be checked. The same holds for mNChildren2.
            /// </summary>
            public int mNChildren1 { get { return (int)this["mNChildren1"]; } set { this["mNChildren1"] = value; } }
            public bool IsmNChildren1Null() { return IsNull("mNChildren1"); }
            public void SetmNChildren1Null() { this["mNChildren1"] = DBNull.Value; }
            public Guid rTask { get { return (Guid)this["rTask"]; } set { this["rTask"] = value; } }
            public bool IsrTaskNull() { return IsNull("rTask"); }
            public void SetrTaskNull() { this["rTask"] = DBNull.Value; }
            /// <summary>
            /// Plain Guid value with no key or uniqueness rule in this table, so several rows may
            /// share it.
            /// </summary>
            public Guid C_OID2 { get { return (Guid)this["C_OID2"]; } set { this["C_OID2"] = value; } }
            public bool IsC_OID2Null() { return IsNull("C_OID2"); }
            public void SetC_OID2Null() { this["C_OID2"] = DBNull.Value; }
            public Guid rType1 { get { return (Guid)this["rType1"]; } set { this["rType1"] = value; } }
            public bool IsrType1Null() { return IsNull("rType1"); }
            public void SetrType1Null() { this["rType1"] = DBNull.Value; }
            public string mTypeCode1 { get { return (string)this["mTypeCode1"]; } set { this["mTypeCode1"] = value; } }
            public bool IsmTypeCode1Null() { return IsNull("mTypeCode1"); }
            public void SetmTypeCode1Null() { this["mTypeCode1"] = DBNull.Value; }
            public Guid C_OID1 { get { return (Guid)this["C_OID1"]; } set { this["C_OID1"] = value; } }
            public bool IsC_OID1Null() { return IsNull("C_OID1"); }
            public void SetC_OID1Null() { this["C_OID1"] = DBNull.Value; }
            public string mTypeCode2 { get { return (string)this["mTypeCode2"]; } set { this["mTypeCode2"] = value; } }
            public bool IsmTypeCode2Null() { return IsNull("mTypeCode2"); }
            public void SetmTypeCode2Null() { this["mTypeCode2"] = DBNull.Value; }
            public string mName2 { get { return (string)this["mName2"]; } set { this["mName2"] = value; } }
            public bool IsmName2Null() { return IsNull("mName2"); }
            public void SetmName2Null() { this["mName2"] = DBNull.Value; }
            public string mShortName2 { get { return (string)this["mShortName2"]; } set { this["mShortName2"] = value; } }
            public bool IsmShortName2Null() { return IsNull("mShortName2"); }
            public void SetmShortName2Null() { this["mShortName2"] = DBNull.Value; }
            public string mDescription2 { get { return (string)this["mDescription2"]; } set { this["mDescription2"] = value; } }
            public bool IsmDescription2Null() { return IsNull("mDescription2"); }
            public void SetmDescription2Null() { this["mDescription2"] = DBNull.Value; }
            public string mNumber2 { get { return (string)this["mNumber2"]; } set { this["mNumber2"] = value; } }
            public bool IsmNumber2Null() { return IsNull("mNumber2"); }
            public void SetmNumber2Null() { this["mNumber2"] = DBNull.Value; }
            public int mNChildren2 { get { return (int)this["mNChildren2"]; } set { this["mNChildren2"] = value; } }
            public bool IsmNChildren2Null() { return IsNull("mNChildren2"); }
            public void SetmNChildren2Null() { this["mNChildren2"] = DBNull.Value; }
            public Guid rType2 { get { return (Guid)this["rType2"]; } set { this["rType2"] = value; } }
            public bool IsrType2Null() { return IsNull("rType2"); }
            public void SetrType2Null() { this["rType2"] = DBNull.Value; }
            /// <summary>
            /// The key column FindByC_OID searches. Giving an attached row a duplicate value, or
            /// nulling it while it is the primary key, makes the table reject the change.
            /// </summary>
            public Guid C_OID { get { return (Guid)this["C_OID"]; } set { this["C_OID"] = value; } }
            public bool IsC_OIDNull() { return IsNull("C_OID"); }
            public void SetC_OIDNull() { this["C_OID"] = DBNull.Value; }
            public string C_UID { get { return (string)this["C_UID"]; } set { this["C_UID"] = value; } }
            public bool IsC_UIDNull() { return IsNull("C_UID"); }
            public void SetC_UIDNull() { this["C_UID"] = DBNull.Value; }
            /// <summary>
            /// The getter casts to byte[], so a DBNull column throws rather than returning null.
            /// </summary>
            public byte[] C_TSTAMP { get { return (byte[])this["C_TSTAMP"]; } set { this["C_TSTAMP"] = value; } }
            public bool IsC_TSTAMPNull() { return IsNull("C_TSTAMP"); }
            public void SetC_TSTAMPNull() { this["C_TSTAMP"] = DBNull.Value; }
        }

        /// <summary>
        /// The same instance as Tables[1]; it is assigned only in the constructor.
        /// </summary>
        public R_Item2Part_wholeDataTable R_Item2Part_wholeTable { get; }

        /// <summary>
        /// Two-column link table given null for the key column and no Find helper. Duplicate
        /// whole/part pairs are accepted, and lookups must scan Rows or use Select.
        /// </summary>
        public class R_Item2Part_wholeDataTable : TypedTable<R_Item2Part_whole> {
            public R_Item2Part_wholeDataTable() : base("R_Item2Part_whole", null, ("rWhole", typeof(Guid)), ("rPart", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new R_Item2Part_whole(builder); }
            public DataColumn rWholeColumn { get { return Columns["rWhole"]; } }
            public DataColumn rPartColumn { get { return Columns["rPart"]; } }
            /// <summary>
            /// The new row stays detached until AddR_Item2Part_whole adds it.
            /// </summary>
            public R_Item2Part_whole NewR_Item2Part_whole() { return (R_Item2Part_whole)NewRow(); }
            public void AddR_Item2Part_whole(R_Item2Part_whole row) { Rows.Add(row); }
            /// <summary>
            /// Removes the row outright, so no pending deletion remains for a later update.
            /// </summary>
            public void RemoveR_Item2Part_whole(R_Item2Part_whole row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Typed whole/part link row. Both Guid getters throw on DBNull, so check IsrWholeNull or
        /// IsrPartNull before reading.
        /// </summary>
        public class R_Item2Part_whole : DataRow {
            internal R_Item2Part_whole(DataRowBuilder builder) : base(builder) { }
            public Guid rWhole { get { return (Guid)this["rWhole"]; } set { this["rWhole"] = value; } }
            public bool IsrWholeNull() { return IsNull("rWhole"); }
            public void SetrWholeNull() { this["rWhole"] = DBNull.Value; }
            public Guid rPart { get { return (Guid)this["rPart"]; } set { this["rPart"] = value; } }
            public bool IsrPartNull() { return IsNull("rPart"); }
            public void SetrPartNull() { this["rPart"] = DBNull.Value; }
        }
    }
}
