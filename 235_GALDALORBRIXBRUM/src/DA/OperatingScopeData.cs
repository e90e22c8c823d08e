/*
 * Holds, in memory, one table of operating scope records keyed by Guid, plus two link tables whose
 * rows pair Guids with each other and with type codes. The constructor creates all three tables
 * and exposes each through its own read-only property. Scope rows are looked up by C_OID through
 * the keyed table. The two link tables are built with null for the key and offer no FindBy method,
 * so their rows can only be added, removed or scanned. Rows for every table are made by that
 * table's New method, filled through typed properties and then added explicitly.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set OperatingScopeData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class OperatingScopeData : DataSet {
        /// <summary>
        /// This constructor adds no DataRelation between the three tables. Tables.Add would throw
        /// DuplicateNameException if two of them shared a name, so each table keeps its own
        /// distinct name.
        /// </summary>
        public OperatingScopeData() {
            DataSetName = "OperatingScopeData";
            Tables.Add(COperatingScopeTable = new COperatingScopeDataTable());
            Tables.Add(R_OperatingScope_protocolTable = new R_OperatingScope_protocolDataTable());
            Tables.Add(R_OperatingScope_ItemReferencesTable = new R_OperatingScope_ItemReferencesDataTable());
        }

        public COperatingScopeDataTable COperatingScopeTable { get; }

        public class COperatingScopeDataTable : TypedTable<COperatingScope> {
            /// <summary>
            /// C_OID comes after the data columns in this list, yet the second argument still names
            /// it as the key column that FindByC_OID searches. The names here must stay in step
            /// with the accessors and row properties below, since those find their columns by
            /// string.
            /// </summary>
            public COperatingScopeDataTable() : base("COperatingScope", "C_OID", ("mName", typeof(string)), ("rAccountability", typeof(Guid)), ("rItem", typeof(Guid)), ("mItemTypeCode", typeof(string)), ("mReferences", typeof(string)), ("mRights", typeof(string)), ("mWeight", typeof(int)), ("mStartedOn", typeof(DateTime)), ("mEndedOn", typeof(DateTime)), ("mTypeCode", typeof(string)), ("mAmount", typeof(decimal)), ("mUnit", typeof(string)), ("mReference", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// NewRow goes through this override, so the cast to COperatingScope in
            /// NewCOperatingScope holds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new COperatingScope(builder); }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn rAccountabilityColumn { get { return Columns["rAccountability"]; } }
            public DataColumn rItemColumn { get { return Columns["rItem"]; } }
            public DataColumn mItemTypeCodeColumn { get { return Columns["mItemTypeCode"]; } }
            public DataColumn mReferencesColumn { get { return Columns["mReferences"]; } }
            public DataColumn mRightsColumn { get { return Columns["mRights"]; } }
            public DataColumn mWeightColumn { get { return Columns["mWeight"]; } }
            public DataColumn mStartedOnColumn { get { return Columns["mStartedOn"]; } }
            public DataColumn mEndedOnColumn { get { return Columns["mEndedOn"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn mAmountColumn { get { return Columns["mAmount"]; } }
            public DataColumn mUnitColumn { get { return Columns["mUnit"]; } }
            public DataColumn mReferenceColumn { get { return Columns["mReference"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Returns null when no row carries that Guid. Rows made by NewCOperatingScope but not
            /// yet added are never found.
            /// </summary>
            public COperatingScope FindByC_OID(Guid C_OID) { return (COperatingScope)Rows.Find(C_OID); }
            /// <summary>
            /// The returned row is detached; its values reach the table only after
            /// AddCOperatingScope.
            /// </summary>
            public COperatingScope NewCOperatingScope() { return (COperatingScope)NewRow(); }
            /// <summary>
            /// Rows.Add throws ArgumentException if the row already belongs to a table. When C_OID
            /// is the primary key, a duplicate C_OID throws ConstraintException and a null C_OID
            /// throws NoNullAllowedException.
            /// </summary>
            public void AddCOperatingScope(COperatingScope row) { Rows.Add(row); }
            /// <summary>
            /// Removing through the collection discards the row without leaving it in the Deleted
            /// state, unlike DataRow.Delete.
            /// </summary>
            public void RemoveCOperatingScope(COperatingScope row) { Rows.Remove(row); }
        }

        public class COperatingScope : DataRow {
            internal COperatingScope(DataRowBuilder builder) : base(builder) { }
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            /// <summary>
            /// rAccountability and rItem are plain Guid columns, and nothing in this table checks
            /// that they match existing rows. Reading either while it holds DBNull throws
            /// InvalidCastException, so test IsrAccountabilityNull or IsrItemNull first.
            /// </summary>
            public Guid rAccountability { get { return (Guid)this["rAccountability"]; } set { this["rAccountability"] = value; } }
            public bool IsrAccountabilityNull() { return IsNull("rAccountability"); }
            public void SetrAccountabilityNull() { this["rAccountability"] = DBNull.Value; }
            public Guid rItem { get { return (Guid)this["rItem"]; } set { this["rItem"] = value; } }
            public bool IsrItemNull() { return IsNull("rItem"); }
            public void SetrItemNull() { this["rItem"] = DBNull.Value; }
            public string mItemTypeCode { get { return (string)this["mItemTypeCode"]; } set { this["mItemTypeCode"] = value; } }
            public bool IsmItemTypeCodeNull() { return IsNull("mItemTypeCode"); }
            public void SetmItemTypeCodeNull() { this["mItemTypeCode"] = DBNull.Value; }
            public string mReferences { get { return (string)this["mReferences"]; } set { this["mReferences"] = value; } }
            public bool IsmReferencesNull() { return IsNull("mReferences"); }
            public void SetmReferencesNull() { this["mReferences"] = DBNull.Value; }
            public string mRights { get { return (string)this["mRights"]; } set { this["mRights"] = value; } }
            public bool IsmRightsNull() { return IsNull("mRights"); }
            public void SetmRightsNull() { this["mRights"] = DBNull.Value; }
            /// <summary>
            /// mWeight is a non-nullable int property over a column that may hold DBNull. A cleared
            /// weight is not read back as zero; reading it throws.
            /// </summary>
            public int mWeight { get { return (int)this["mWeight"]; } set { this["mWeight"] = value; } }
            public bool IsmWeightNull() { return IsNull("mWeight"); }
            public void SetmWeightNull() { this["mWeight"] = DBNull.Value; }
            /// <summary>
            /// The start and end times are independent columns: either may be null on its own, and
            /// no code here checks how mEndedOn relates to mStartedOn.
            /// </summary>
            public DateTime mStartedOn { get { return (DateTime)this["mStartedOn"]; } set { this["mStartedOn"] = value; } }
            public bool IsmStartedOnNull() { return IsNull("mStartedOn"); }
            public void SetmStartedOnNull() { this["mStartedOn"] = DBNull.Value; }
            public DateTime mEndedOn { get { return (DateTime)this["mEndedOn"]; } set { this["mEndedOn"] = value; } }
            public bool IsmEndedOnNull() { return IsNull("mEndedOn"); }
            public void SetmEndedOnNull() { this["mEndedOn"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
            /// <summary>
            /// mAmount and mUnit are separate columns, so setting or clearing one leaves the other
            /// unchanged.
            /// </summary>
            public decimal mAmount { get { return (decimal)this["mAmount"]; } set { this["mAmount"] = value; } }
            public bool IsmAmountNull() { return IsNull("mAmount"); }
            public void SetmAmountNull() { this["mAmount"] = DBNull.Value; }
            public string mUnit { get { return (string)this["mUnit"]; } set { this["mUnit"] = value; } }
            public bool IsmUnitNull() { return IsNull("mUnit"); }
            public void SetmUnitNull() { this["mUnit"] = DBNull.Value; }
            public Guid mReference { get { return (Guid)this["mReference"]; } set { this["mReference"] = value; } }
            public bool IsmReferenceNull() { return IsNull("mReference"); }
            public void SetmReferenceNull() { this["mReference"] = DBNull.Value; }
            /// <summary>
            /// Changing C_OID on a row already in the table changes the value FindByC_OID matches
            /// against. When C_OID is the key, the new value must be unique among the rows.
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

        public R_OperatingScope_protocolDataTable R_OperatingScope_protocolTable { get; }

        public class R_OperatingScope_protocolDataTable : TypedTable<R_OperatingScope_protocol> {
            /// <summary>
            /// Passes null where the scope table passes C_OID, and the class offers no FindBy
            /// method, so finding a row means scanning Rows or using Select.
            /// </summary>
            public R_OperatingScope_protocolDataTable() : base("R_OperatingScope_protocol", null, ("rProtocolScope", typeof(Guid)), ("rProtocol", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new R_OperatingScope_protocol(builder); }
            public DataColumn rProtocolScopeColumn { get { return Columns["rProtocolScope"]; } }
            public DataColumn rProtocolColumn { get { return Columns["rProtocol"]; } }
            /// <summary>
            /// The row is detached until AddR_OperatingScope_protocol adds it to Rows.
            /// </summary>
            public R_OperatingScope_protocol NewR_OperatingScope_protocol() { return (R_OperatingScope_protocol)NewRow(); }
            /// <summary>
            /// Adding a row that already belongs to a table, this one included, throws
            /// ArgumentException.
            /// </summary>
            public void AddR_OperatingScope_protocol(R_OperatingScope_protocol row) { Rows.Add(row); }
            public void RemoveR_OperatingScope_protocol(R_OperatingScope_protocol row) { Rows.Remove(row); }
        }

        public class R_OperatingScope_protocol : DataRow {
            internal R_OperatingScope_protocol(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Each row pairs rProtocolScope with rProtocol. Both getters throw on DBNull, so a
            /// partly filled row must be checked with the Is...Null methods before it is read.
            /// </summary>
            public Guid rProtocolScope { get { return (Guid)this["rProtocolScope"]; } set { this["rProtocolScope"] = value; } }
            public bool IsrProtocolScopeNull() { return IsNull("rProtocolScope"); }
            public void SetrProtocolScopeNull() { this["rProtocolScope"] = DBNull.Value; }
            public Guid rProtocol { get { return (Guid)this["rProtocol"]; } set { this["rProtocol"] = value; } }
            public bool IsrProtocolNull() { return IsNull("rProtocol"); }
            public void SetrProtocolNull() { this["rProtocol"] = DBNull.Value; }
        }

        public R_OperatingScope_ItemReferencesDataTable R_OperatingScope_ItemReferencesTable { get; }

        public class R_OperatingScope_ItemReferencesDataTable : TypedTable<R_OperatingScope_ItemReferences> {
            /// <summary>
            /// This link table puts a type code beside each Guid: mOperatingScopeTypeCode next to
            /// rOperatingScope and mItemTypeCode next to rItem. Like the protocol table, it passes
            /// null for the key.
            /// </summary>
            public R_OperatingScope_ItemReferencesDataTable() : base("R_OperatingScope_ItemReferences", null, ("rOperatingScope", typeof(Guid)), ("mOperatingScopeTypeCode", typeof(string)), ("rItem", typeof(Guid)), ("mItemTypeCode", typeof(string))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new R_OperatingScope_ItemReferences(builder); }
            public DataColumn rOperatingScopeColumn { get { return Columns["rOperatingScope"]; } }
            public DataColumn mOperatingScopeTypeCodeColumn { get { return Columns["mOperatingScopeTypeCode"]; } }
            public DataColumn rItemColumn { get { return Columns["rItem"]; } }
            public DataColumn mItemTypeCodeColumn { get { return Columns["mItemTypeCode"]; } }
            public R_OperatingScope_ItemReferences NewR_OperatingScope_ItemReferences() { return (R_OperatingScope_ItemReferences)NewRow(); }
            public void AddR_OperatingScope_ItemReferences(R_OperatingScope_ItemReferences row) { Rows.Add(row); }
            /// <summary>
            /// Remove takes the row out of the collection at once, so later scans of Rows no longer
            /// see the link.
            /// </summary>
            public void RemoveR_OperatingScope_ItemReferences(R_OperatingScope_ItemReferences row) { Rows.Remove(row); }
        }

        public class R_OperatingScope_ItemReferences : DataRow {
            internal R_OperatingScope_ItemReferences(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Getters cast the stored object directly, so a DBNull in rOperatingScope or rItem
            /// throws InvalidCastException rather than returning Guid.Empty.
            /// </summary>
            public Guid rOperatingScope { get { return (Guid)this["rOperatingScope"]; } set { this["rOperatingScope"] = value; } }
            public bool IsrOperatingScopeNull() { return IsNull("rOperatingScope"); }
            public void SetrOperatingScopeNull() { this["rOperatingScope"] = DBNull.Value; }
            /// <summary>
            /// The string properties work the same way: reading a cleared type code throws rather
            /// than returning null or an empty string.
            /// </summary>
            public string mOperatingScopeTypeCode { get { return (string)this["mOperatingScopeTypeCode"]; } set { this["mOperatingScopeTypeCode"] = value; } }
            public bool IsmOperatingScopeTypeCodeNull() { return IsNull("mOperatingScopeTypeCode"); }
            public void SetmOperatingScopeTypeCodeNull() { this["mOperatingScopeTypeCode"] = DBNull.Value; }
            public Guid rItem { get { return (Guid)this["rItem"]; } set { this["rItem"] = value; } }
            public bool IsrItemNull() { return IsNull("rItem"); }
            public void SetrItemNull() { this["rItem"] = DBNull.Value; }
            public string mItemTypeCode { get { return (string)this["mItemTypeCode"]; } set { this["mItemTypeCode"] = value; } }
            public bool IsmItemTypeCodeNull() { return IsNull("mItemTypeCode"); }
            public void SetmItemTypeCodeNull() { this["mItemTypeCode"] = DBNull.Value; }
        }
    }
}
