/*
 * Defines the in-memory shape of the accountability-type knowledge. It has the CAccountabilityType
 * object table keyed by C_OID, plus two link tables of Guid pairs:
 * RAccountabilityType_commisioners and RPartyType_reports. The classes follow the same pattern as
 * the accountability data set. Each table has typed column handles, a row factory and add and
 * remove helpers, and each row has typed properties with IsXNull and SetXNull pairs.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set AccountabilityKnownledgeData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class AccountabilityKnownledgeData : DataSet {
        /// <summary>
        /// All three tables are created and added here. The get-only properties cannot be
        /// reassigned later.
        /// </summary>
        public AccountabilityKnownledgeData() {
            DataSetName = "AccountabilityKnownledgeData";
            Tables.Add(CAccountabilityTypeTable = new CAccountabilityTypeDataTable());
            Tables.Add(RAccountabilityType_commisionersTable = new RAccountabilityType_commisionersDataTable());
            Tables.Add(RPartyType_reportsTable = new RPartyType_reportsDataTable());
        }

        public CAccountabilityTypeDataTable CAccountabilityTypeTable { get; }

        public class CAccountabilityTypeDataTable : TypedTable<CAccountabilityType> {
            /// <summary>
            /// rSuperType is a plain Guid column on the type row itself. This constructor declares
            /// no relation for it.
            /// </summary>
            public CAccountabilityTypeDataTable() : base("CAccountabilityType", "C_OID", ("mName", typeof(string)), ("rSuperType", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// DataTable.NewRow calls this, so NewCAccountabilityType can cast its result.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CAccountabilityType(builder); }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn rSuperTypeColumn { get { return Columns["rSuperType"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Returns null when no row has the oid. Rows.Find needs the table's primary key.
            /// </summary>
            public CAccountabilityType FindByC_OID(Guid C_OID) { return (CAccountabilityType)Rows.Find(C_OID); }
            /// <summary>
            /// The row is detached until AddCAccountabilityType puts it in Rows.
            /// </summary>
            public CAccountabilityType NewCAccountabilityType() { return (CAccountabilityType)NewRow(); }
            public void AddCAccountabilityType(CAccountabilityType row) { Rows.Add(row); }
            /// <summary>
            /// Remove drops the row rather than marking it deleted.
            /// </summary>
            public void RemoveCAccountabilityType(CAccountabilityType row) { Rows.Remove(row); }
        }

        public class CAccountabilityType : DataRow {
            internal CAccountabilityType(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// The getters cast the stored value and throw on DBNull. Check IsmNameNull before
            /// reading a name that may be missing.
            /// </summary>
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            /// <summary>
            /// When rSuperType holds DBNull the getter throws, so IsrSuperTypeNull must be tested
            /// first.
            /// </summary>
            public Guid rSuperType { get { return (Guid)this["rSuperType"]; } set { this["rSuperType"] = value; } }
            public bool IsrSuperTypeNull() { return IsNull("rSuperType"); }
            public void SetrSuperTypeNull() { this["rSuperType"] = DBNull.Value; }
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

        public RAccountabilityType_commisionersDataTable RAccountabilityType_commisionersTable { get; }

        public class RAccountabilityType_commisionersDataTable : TypedTable<RAccountabilityType_commisioners> {
            /// <summary>
            /// The key name is null, so there is no Find method. The two Guid columns are named
            /// rCommisiones and rCommisioners.
            /// </summary>
            public RAccountabilityType_commisionersDataTable() : base("RAccountabilityType_commisioners", null, ("rCommisiones", typeof(Guid)), ("rCommisioners", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RAccountabilityType_commisioners(builder); }
            public DataColumn rCommisionesColumn { get { return Columns["rCommisiones"]; } }
            public DataColumn rCommisionersColumn { get { return Columns["rCommisioners"]; } }
            public RAccountabilityType_commisioners NewRAccountabilityType_commisioners() { return (RAccountabilityType_commisioners)NewRow(); }
            public void AddRAccountabilityType_commisioners(RAccountabilityType_commisioners row) { Rows.Add(row); }
            public void RemoveRAccountabilityType_commisioners(RAccountabilityType_commisioners row) { Rows.Remove(row); }
        }

        public class RAccountabilityType_commisioners : DataRow {
            internal RAccountabilityType_commisioners(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Both getters unbox a Guid and throw when the column holds DBNull.
            /// </summary>
            public Guid rCommisiones { get { return (Guid)this["rCommisiones"]; } set { this["rCommisiones"] = value; } }
            public bool IsrCommisionesNull() { return IsNull("rCommisiones"); }
            public void SetrCommisionesNull() { this["rCommisiones"] = DBNull.Value; }
            public Guid rCommisioners { get { return (Guid)this["rCommisioners"]; } set { this["rCommisioners"] = value; } }
            public bool IsrCommisionersNull() { return IsNull("rCommisioners"); }
            public void SetrCommisionersNull() { this["rCommisioners"] = DBNull.Value; }
        }

        public RPartyType_reportsDataTable RPartyType_reportsTable { get; }

        public class RPartyType_reportsDataTable : TypedTable<RPartyType_reports> {
            /// <summary>
            /// Another keyless pair table, with the columns rResponsibles and rReports.
            /// </summary>
            public RPartyType_reportsDataTable() : base("RPartyType_reports", null, ("rResponsibles", typeof(Guid)), ("rReports", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RPartyType_reports(builder); }
            public DataColumn rResponsiblesColumn { get { return Columns["rResponsibles"]; } }
            public DataColumn rReportsColumn { get { return Columns["rReports"]; } }
            /// <summary>
            /// Rows are created detached and stored only when AddRPartyType_reports is called.
            /// </summary>
            public RPartyType_reports NewRPartyType_reports() { return (RPartyType_reports)NewRow(); }
            public void AddRPartyType_reports(RPartyType_reports row) { Rows.Add(row); }
            public void RemoveRPartyType_reports(RPartyType_reports row) { Rows.Remove(row); }
        }

        public class RPartyType_reports : DataRow {
            internal RPartyType_reports(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// The same DBNull rule applies: test IsrResponsiblesNull or IsrReportsNull before
            /// reading.
            /// </summary>
            public Guid rResponsibles { get { return (Guid)this["rResponsibles"]; } set { this["rResponsibles"] = value; } }
            public bool IsrResponsiblesNull() { return IsNull("rResponsibles"); }
            public void SetrResponsiblesNull() { this["rResponsibles"] = DBNull.Value; }
            public Guid rReports { get { return (Guid)this["rReports"]; } set { this["rReports"] = value; } }
            public bool IsrReportsNull() { return IsNull("rReports"); }
            public void SetrReportsNull() { this["rReports"] = DBNull.Value; }
        }
    }
}
