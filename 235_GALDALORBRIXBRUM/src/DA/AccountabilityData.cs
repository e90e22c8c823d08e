/*
 * Defines the in-memory shape of the accountability data. It has one object table,
 * CAccountability, keyed by C_OID, and three link tables that pair an accountability with a
 * recording or a task. Each table class names its columns once in the base constructor and exposes
 * typed column handles, a factory for its own row type, and add and remove helpers. Each row class
 * wraps the untyped indexer with typed properties plus IsXNull and SetXNull pairs. Callers create
 * a row with the table's New method, fill it, then add it, and must test IsXNull before reading a
 * column that may be null.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set AccountabilityData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class AccountabilityData : DataSet {
        /// <summary>
        /// The table properties are get-only auto-properties assigned here, so each data set keeps
        /// exactly these four table instances for its whole life.
        /// </summary>
        public AccountabilityData() {
            DataSetName = "AccountabilityData";
            Tables.Add(CAccountabilityTable = new CAccountabilityDataTable());
            Tables.Add(RRecordingDetail_accountability = new RRecordingDetail_accountabilityDataTable());
            Tables.Add(RRecording_accountability = new RRecording_accountabilityDataTable());
            Tables.Add(RTask_accountabilityTable = new RTask_accountabilityDataTable());
        }

        public CAccountabilityDataTable CAccountabilityTable { get; }

        public class CAccountabilityDataTable : TypedTable<CAccountability> {
            /// <summary>
            /// Each column is passed as a name and type tuple, with C_OID named separately as the
            /// key. rResponsible and rCommisioner each have a matching _TypeCode string column,
            /// while rType has none.
            /// </summary>
            public CAccountabilityDataTable() : base("CAccountability", "C_OID", ("mName", typeof(string)), ("mDescription", typeof(string)), ("mStartedOn", typeof(DateTime)), ("mEndedOn", typeof(DateTime)), ("rResponsible", typeof(Guid)), ("mResponsible_TypeCode", typeof(string)), ("rCommisioner", typeof(Guid)), ("mCommisioner_TypeCode", typeof(string)), ("rType", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// DataTable.NewRow calls this override, which is why the New methods below can cast
            /// NewRow's result to the typed row.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CAccountability(builder); }
            /// <summary>
            /// The column handles look the column up by name on every call. They return null if a
            /// column of that name is missing from the constructor list.
            /// </summary>
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mDescriptionColumn { get { return Columns["mDescription"]; } }
            public DataColumn mStartedOnColumn { get { return Columns["mStartedOn"]; } }
            public DataColumn mEndedOnColumn { get { return Columns["mEndedOn"]; } }
            public DataColumn rResponsibleColumn { get { return Columns["rResponsible"]; } }
            public DataColumn mResponsible_TypeCodeColumn { get { return Columns["mResponsible_TypeCode"]; } }
            public DataColumn rCommisionerColumn { get { return Columns["rCommisioner"]; } }
            public DataColumn mCommisioner_TypeCodeColumn { get { return Columns["mCommisioner_TypeCode"]; } }
            public DataColumn rTypeColumn { get { return Columns["rType"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Rows.Find needs a primary key on the table and returns null when no row has the
            /// given C_OID, so the result must be checked before use.
            /// </summary>
            public CAccountability FindByC_OID(Guid C_OID) { return (CAccountability)Rows.Find(C_OID); }
            /// <summary>
            /// The new row is detached: it has the table's columns but is not in Rows, and
            /// FindByC_OID cannot see it until AddCAccountability is called.
            /// </summary>
            public CAccountability NewCAccountability() { return (CAccountability)NewRow(); }
            public void AddCAccountability(CAccountability row) { Rows.Add(row); }
            /// <summary>
            /// Rows.Remove drops the row outright, where DataRow.Delete would only mark it deleted.
            /// A later adapter update therefore has no deleted row to send for it.
            /// </summary>
            public void RemoveCAccountability(CAccountability row) { Rows.Remove(row); }
        }

        public class CAccountability : DataRow {
            /// <summary>
            /// Rows are made only through the table's NewRowFromBuilder. The internal constructor
            /// keeps other assemblies from building them directly.
            /// </summary>
            internal CAccountability(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Each getter casts the stored object, so reading a column that holds DBNull throws
            /// InvalidCastException. Test the matching IsXNull first, as PopulateBO does for image
            /// rows.
            /// </summary>
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            /// <summary>
            /// The Set…Null methods store DBNull.Value, the form a data set uses for a missing
            /// value, and the Is…Null methods test for it.
            /// </summary>
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            public string mDescription { get { return (string)this["mDescription"]; } set { this["mDescription"] = value; } }
            public bool IsmDescriptionNull() { return IsNull("mDescription"); }
            public void SetmDescriptionNull() { this["mDescription"] = DBNull.Value; }
            /// <summary>
            /// The date getters unbox, so a null mStartedOn or mEndedOn must be caught with
            /// IsmStartedOnNull or IsmEndedOnNull. No default date is supplied.
            /// </summary>
            public DateTime mStartedOn { get { return (DateTime)this["mStartedOn"]; } set { this["mStartedOn"] = value; } }
            public bool IsmStartedOnNull() { return IsNull("mStartedOn"); }
            public void SetmStartedOnNull() { this["mStartedOn"] = DBNull.Value; }
            public DateTime mEndedOn { get { return (DateTime)this["mEndedOn"]; } set { this["mEndedOn"] = value; } }
            public bool IsmEndedOnNull() { return IsNull("mEndedOn"); }
            public void SetmEndedOnNull() { this["mEndedOn"] = DBNull.Value; }
            /// <summary>
            /// rResponsible, rCommisioner and rType hold Guids. Unboxing a Guid has the same DBNull
            /// rule as the other getters.
            /// </summary>
            public Guid rResponsible { get { return (Guid)this["rResponsible"]; } set { this["rResponsible"] = value; } }
            public bool IsrResponsibleNull() { return IsNull("rResponsible"); }
            public void SetrResponsibleNull() { this["rResponsible"] = DBNull.Value; }
            public string mResponsible_TypeCode { get { return (string)this["mResponsible_TypeCode"]; } set { this["mResponsible_TypeCode"] = value; } }
            public bool IsmResponsible_TypeCodeNull() { return IsNull("mResponsible_TypeCode"); }
            public void SetmResponsible_TypeCodeNull() { this["mResponsible_TypeCode"] = DBNull.Value; }
            public Guid rCommisioner { get { return (Guid)this["rCommisioner"]; } set { this["rCommisioner"] = value; } }
            public bool IsrCommisionerNull() { return IsNull("rCommisioner"); }
            public void SetrCommisionerNull() { this["rCommisioner"] = DBNull.Value; }
            public string mCommisioner_TypeCode { get { return (string)this["mCommisioner_TypeCode"]; } set { this["mCommisioner_TypeCode"] = value; } }
            public bool IsmCommisioner_TypeCodeNull() { return IsNull("mCommisioner_TypeCode"); }
            public void SetmCommisioner_TypeCodeNull() { this["mCommisioner_TypeCode"] = DBNull.Value; }
            public Guid rType { get { return (Guid)this["rType"]; } set { this["rType"] = value; } }
            public bool IsrTypeNull() { return IsNull("rType"); }
            public void SetrTypeNull() { this["rType"] = DBNull.Value; }
            /// <summary>
            /// C_OID is the value FindByC_OID searches on. Changing it on a row that has already
            /// been added changes which oid finds that row.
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
        /// This property lacks the Table suffix that the other table properties carry.
        /// </summary>
        public RRecordingDetail_accountabilityDataTable RRecordingDetail_accountability { get; }

        public class RRecordingDetail_accountabilityDataTable : TypedTable<RRecordingDetail_accountabilityRow> {
            /// <summary>
            /// A link table with null in place of the key name, so it has no Find method. Its rows
            /// are located through their rRecording and rAccountability values.
            /// </summary>
            public RRecordingDetail_accountabilityDataTable() : base("RRecordingDetail_accountability", null, ("rRecording", typeof(Guid)), ("rAccountability", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRecordingDetail_accountabilityRow(builder); }
            public DataColumn rRecordingColumn { get { return Columns["rRecording"]; } }
            public DataColumn rAccountabilityColumn { get { return Columns["rAccountability"]; } }
            /// <summary>
            /// New rows start detached, as for CAccountability. Nothing is in the table until the
            /// Add method runs.
            /// </summary>
            public RRecordingDetail_accountabilityRow NewRRecordingDetail_accountabilityRow() { return (RRecordingDetail_accountabilityRow)NewRow(); }
            public void AddRRecordingDetail_accountabilityRow(RRecordingDetail_accountabilityRow row) { Rows.Add(row); }
            public void RemoveRRecordingDetail_accountabilityRow(RRecordingDetail_accountabilityRow row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Both columns hold Guids. Reading either one while it holds DBNull throws.
        /// </summary>
        public class RRecordingDetail_accountabilityRow : DataRow {
            internal RRecordingDetail_accountabilityRow(DataRowBuilder builder) : base(builder) { }
            public Guid rRecording { get { return (Guid)this["rRecording"]; } set { this["rRecording"] = value; } }
            public bool IsrRecordingNull() { return IsNull("rRecording"); }
            public void SetrRecordingNull() { this["rRecording"] = DBNull.Value; }
            public Guid rAccountability { get { return (Guid)this["rAccountability"]; } set { this["rAccountability"] = value; } }
            public bool IsrAccountabilityNull() { return IsNull("rAccountability"); }
            public void SetrAccountabilityNull() { this["rAccountability"] = DBNull.Value; }
        }

        public RRecording_accountabilityDataTable RRecording_accountability { get; }

        /// <summary>
        /// It has the same two columns as RRecordingDetail_accountability but is a separate table,
        /// so a row added to one is not seen in the other.
        /// </summary>
        public class RRecording_accountabilityDataTable : TypedTable<RRecording_accountabilityRow> {
            public RRecording_accountabilityDataTable() : base("RRecording_accountability", null, ("rRecording", typeof(Guid)), ("rAccountability", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRecording_accountabilityRow(builder); }
            public DataColumn rRecordingColumn { get { return Columns["rRecording"]; } }
            public DataColumn rAccountabilityColumn { get { return Columns["rAccountability"]; } }
            public RRecording_accountabilityRow NewRRecording_accountabilityRow() { return (RRecording_accountabilityRow)NewRow(); }
            public void AddRRecording_accountabilityRow(RRecording_accountabilityRow row) { Rows.Add(row); }
            public void RemoveRRecording_accountabilityRow(RRecording_accountabilityRow row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Like the other row types, these getters unbox and throw on DBNull. Use IsrRecordingNull
        /// and IsrAccountabilityNull first.
        /// </summary>
        public class RRecording_accountabilityRow : DataRow {
            internal RRecording_accountabilityRow(DataRowBuilder builder) : base(builder) { }
            public Guid rRecording { get { return (Guid)this["rRecording"]; } set { this["rRecording"] = value; } }
            public bool IsrRecordingNull() { return IsNull("rRecording"); }
            public void SetrRecordingNull() { this["rRecording"] = DBNull.Value; }
            public Guid rAccountability { get { return (Guid)this["rAccountability"]; } set { this["rAccountability"] = value; } }
            public bool IsrAccountabilityNull() { return IsNull("rAccountability"); }
            public void SetrAccountabilityNull() { this["rAccountability"] = DBNull.Value; }
        }

        public RTask_accountabilityDataTable RTask_accountabilityTable { get; }

        public class RTask_accountabilityDataTable : TypedTable<RTask_accountability> {
            /// <summary>
            /// mActive is stored as an int rather than a bool, and the three fraction columns as
            /// doubles. Nothing here limits their values to any range.
            /// </summary>
            public RTask_accountabilityDataTable() : base("RTask_accountability", null, ("mActive", typeof(int)), ("rTask", typeof(Guid)), ("rAccountability", typeof(Guid)), ("mPlannedFraction", typeof(double)), ("mImplementedFraction", typeof(double)), ("mEstimatedRemainingFraction", typeof(double)), ("mStatus", typeof(string))) { }
            /// <summary>
            /// As in the other tables, NewRow reaches this override, so NewRTask_accountability's
            /// cast holds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RTask_accountability(builder); }
            public DataColumn mActiveColumn { get { return Columns["mActive"]; } }
            public DataColumn rTaskColumn { get { return Columns["rTask"]; } }
            public DataColumn rAccountabilityColumn { get { return Columns["rAccountability"]; } }
            public DataColumn mPlannedFractionColumn { get { return Columns["mPlannedFraction"]; } }
            public DataColumn mImplementedFractionColumn { get { return Columns["mImplementedFraction"]; } }
            public DataColumn mEstimatedRemainingFractionColumn { get { return Columns["mEstimatedRemainingFraction"]; } }
            public DataColumn mStatusColumn { get { return Columns["mStatus"]; } }
            /// <summary>
            /// Rows follow the same order as in the other tables: create, fill, then add.
            /// </summary>
            public RTask_accountability NewRTask_accountability() { return (RTask_accountability)NewRow(); }
            public void AddRTask_accountability(RTask_accountability row) { Rows.Add(row); }
            public void RemoveRTask_accountability(RTask_accountability row) { Rows.Remove(row); }
        }

        public class RTask_accountability : DataRow {
            internal RTask_accountability(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// mActive reads as an int, so code treating it as a flag has to compare it against
            /// numbers itself.
            /// </summary>
            public int mActive { get { return (int)this["mActive"]; } set { this["mActive"] = value; } }
            public bool IsmActiveNull() { return IsNull("mActive"); }
            public void SetmActiveNull() { this["mActive"] = DBNull.Value; }
            public Guid rTask { get { return (Guid)this["rTask"]; } set { this["rTask"] = value; } }
            public bool IsrTaskNull() { return IsNull("rTask"); }
            public void SetrTaskNull() { this["rTask"] = DBNull.Value; }
            public Guid rAccountability { get { return (Guid)this["rAccountability"]; } set { this["rAccountability"] = value; } }
            public bool IsrAccountabilityNull() { return IsNull("rAccountability"); }
            public void SetrAccountabilityNull() { this["rAccountability"] = DBNull.Value; }
            /// <summary>
            /// The fraction getters unbox to double and throw on DBNull. Check the Is…Null method
            /// before any arithmetic on them.
            /// </summary>
            public double mPlannedFraction { get { return (double)this["mPlannedFraction"]; } set { this["mPlannedFraction"] = value; } }
            public bool IsmPlannedFractionNull() { return IsNull("mPlannedFraction"); }
            public void SetmPlannedFractionNull() { this["mPlannedFraction"] = DBNull.Value; }
            public double mImplementedFraction { get { return (double)this["mImplementedFraction"]; } set { this["mImplementedFraction"] = value; } }
            public bool IsmImplementedFractionNull() { return IsNull("mImplementedFraction"); }
            public void SetmImplementedFractionNull() { this["mImplementedFraction"] = DBNull.Value; }
            public double mEstimatedRemainingFraction { get { return (double)this["mEstimatedRemainingFraction"]; } set { this["mEstimatedRemainingFraction"] = value; } }
            public bool IsmEstimatedRemainingFractionNull() { return IsNull("mEstimatedRemainingFraction"); }
            public void SetmEstimatedRemainingFractionNull() { this["mEstimatedRemainingFraction"] = DBNull.Value; }
            /// <summary>
            /// mStatus is free text. Any string, the empty one included, is accepted here.
            /// </summary>
            public string mStatus { get { return (string)this["mStatus"]; } set { this["mStatus"] = value; } }
            public bool IsmStatusNull() { return IsNull("mStatus"); }
            public void SetmStatusNull() { this["mStatus"] = DBNull.Value; }
        }
    }
}
