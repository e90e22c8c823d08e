/*
 * Holds, in memory, one keyed table of party type records, each with a name, an rSuper Guid, and
 * the C_OID key, C_UID and C_TSTAMP columns. Rows are created detached by NewCPartyType, filled
 * through typed properties, added with AddCPartyType and looked up by Guid with FindByC_OID. The
 * constructor creates the table once and exposes it through a read-only property.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set OrganisationKnownledgeData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class OrganisationKnownledgeData : DataSet {
        public OrganisationKnownledgeData() {
            DataSetName = "OrganisationKnownledgeData";
            Tables.Add(CPartyTypeTable = new CPartyTypeDataTable());
        }

        public CPartyTypeDataTable CPartyTypeTable { get; }

        public class CPartyTypeDataTable : TypedTable<CPartyType> {
            /// <summary>
            /// C_OID is named as the key column. rSuper is a plain Guid column, and no constraint
            /// here ties it to another row's C_OID, so a value that points at no row, or at the row
            /// itself, is accepted.
            /// </summary>
            public CPartyTypeDataTable() : base("CPartyType", "C_OID", ("mName", typeof(string)), ("rSuper", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CPartyType(builder); }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn rSuperColumn { get { return Columns["rSuper"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Returns null when no row has that Guid, including rows created but not yet added.
            /// </summary>
            public CPartyType FindByC_OID(Guid C_OID) { return (CPartyType)Rows.Find(C_OID); }
            public CPartyType NewCPartyType() { return (CPartyType)NewRow(); }
            public void AddCPartyType(CPartyType row) { Rows.Add(row); }
            public void RemoveCPartyType(CPartyType row) { Rows.Remove(row); }
        }

        public class CPartyType : DataRow {
            internal CPartyType(DataRowBuilder builder) : base(builder) { }
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            /// <summary>
            /// Reading rSuper while it holds DBNull throws InvalidCastException, so test
            /// IsrSuperNull first.
            /// </summary>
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
    }
}
