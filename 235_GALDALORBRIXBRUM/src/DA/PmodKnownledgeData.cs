/*
 * Holds item-type rows and a table of rSuper/rSub Guid pairs in one DataSet, for the mappers to
 * fill and edit in memory. The constructor builds both tables, adds them to Tables and keeps each
 * in a get-only property. Each table class passes its name and columns to its base and makes its
 * own row class in NewRowFromBuilder, so NewRow, Rows.Find and the typed Add and Remove methods
 * all deal in typed rows. A null cell holds DBNull.Value, which every typed getter's cast rejects,
 * so each read of a nullable column needs its IsXNull check first.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set PmodKnownledgeData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class PmodKnownledgeData : DataSet {
        /// <summary>
        /// Each property is set inside its own Tables.Add call, so it always refers to the very
        /// table the set holds; Tables.Add throws DuplicateNameException on a repeated table name.
        /// </summary>
        public PmodKnownledgeData() {
            DataSetName = "PmodKnownledgeData";
            Tables.Add(CItemTypeTable = new CItemTypeDataTable());
            Tables.Add(AItemType_HierarchyTable = new AItemType_HierarchyDataTable());
        }

        public CItemTypeDataTable CItemTypeTable { get; }

        public class CItemTypeDataTable : TypedTable<CItemType> {
            /// <summary>
            /// The base receives "C_OID" as its key column; Rows.Find in FindByC_OID throws
            /// MissingPrimaryKeyException on a table without a primary key.
            /// </summary>
            public CItemTypeDataTable() : base("CItemType", "C_OID", ("mName", typeof(string)), ("mCode", typeof(string)), ("mTypeCode", typeof(string)), ("rSuper", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// DataTable.NewRow calls this override, so every row the table creates is a CItemType,
            /// which the casts in FindByC_OID and NewCItemType depend on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CItemType(builder); }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mCodeColumn { get { return Columns["mCode"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn rSuperColumn { get { return Columns["rSuper"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Returns null rather than throwing when no row holds that key.
            /// </summary>
            public CItemType FindByC_OID(Guid C_OID) { return (CItemType)Rows.Find(C_OID); }
            /// <summary>
            /// The row is detached: it has this table's columns but stays out of Rows, and out of
            /// reach of FindByC_OID, until AddCItemType.
            /// </summary>
            public CItemType NewCItemType() { return (CItemType)NewRow(); }
            /// <summary>
            /// Rows.Add throws if the row belongs to another table, and, with C_OID as primary key,
            /// if its C_OID is null or already present.
            /// </summary>
            public void AddCItemType(CItemType row) { Rows.Add(row); }
            /// <summary>
            /// Rows.Remove drops the row at once, as Delete then AcceptChanges would, so a later
            /// adapter update sends no delete for it.
            /// </summary>
            public void RemoveCItemType(CItemType row) { Rows.Remove(row); }
        }

        public class CItemType : DataRow {
            internal CItemType(DataRowBuilder builder) : base(builder) { }
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            public string mCode { get { return (string)this["mCode"]; } set { this["mCode"] = value; } }
            public bool IsmCodeNull() { return IsNull("mCode"); }
            public void SetmCodeNull() { this["mCode"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
            public Guid rSuper { get { return (Guid)this["rSuper"]; } set { this["rSuper"] = value; } }
            public bool IsrSuperNull() { return IsNull("rSuper"); }
            public void SetrSuperNull() { this["rSuper"] = DBNull.Value; }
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

        public AItemType_HierarchyDataTable AItemType_HierarchyTable { get; }

        public class AItemType_HierarchyDataTable : TypedTable<AItemType_Hierarchy> {
            /// <summary>
            /// A null key column means no primary key, hence no FindBy method; rows are found by
            /// scanning Rows or with Select.
            /// </summary>
            public AItemType_HierarchyDataTable() : base("AItemType_Hierarchy", null, ("rSuper", typeof(Guid)), ("rSub", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AItemType_Hierarchy(builder); }
            public DataColumn rSuperColumn { get { return Columns["rSuper"]; } }
            public DataColumn rSubColumn { get { return Columns["rSub"]; } }
            public AItemType_Hierarchy NewAItemType_Hierarchy() { return (AItemType_Hierarchy)NewRow(); }
            public void AddAItemType_Hierarchy(AItemType_Hierarchy row) { Rows.Add(row); }
            public void RemoveAItemType_Hierarchy(AItemType_Hierarchy row) { Rows.Remove(row); }
        }

        public class AItemType_Hierarchy : DataRow {
            internal AItemType_Hierarchy(DataRowBuilder builder) : base(builder) { }
            public Guid rSuper { get { return (Guid)this["rSuper"]; } set { this["rSuper"] = value; } }
            public bool IsrSuperNull() { return IsNull("rSuper"); }
            public void SetrSuperNull() { this["rSuper"] = DBNull.Value; }
            public Guid rSub { get { return (Guid)this["rSub"]; } set { this["rSub"] = value; } }
            public bool IsrSubNull() { return IsNull("rSub"); }
            public void SetrSubNull() { this["rSub"] = DBNull.Value; }
        }
    }
}
