/*
 * Holds recording rows and four two-Guid link tables in one DataSet for the mappers to fill and
 * edit in memory. The constructor creates all five tables, registers them in Tables and keeps each
 * in a get-only property. CRecordingDataTable is the only one built with a key column, C_OID, so
 * only it offers a FindByC_OID lookup; the link tables are reached by scanning their rows. Row
 * classes wrap each cell in a typed property that throws on a null cell, so callers pair every
 * read of a nullable column with its IsXNull check and clear values with the SetXNull methods.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set RecordingData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class RecordingData : DataSet {
        /// <summary>
        /// Creates the five tables in a fixed order and adds each to Tables in the same expression
        /// that sets its property, so Tables and the properties always share the same objects; a
        /// repeated table name would make Tables.Add throw DuplicateNameException.
        /// </summary>
        public RecordingData() {
            // DataSetName becomes the root element of any XML this set writes.
            DataSetName = "RecordingData";
            Tables.Add(CRecordingTable = new CRecordingDataTable());
            Tables.Add(RRecording_assessmentTable = new RRecording_assessmentDataTable());
            Tables.Add(RRecording_items = new RRecording_itemsDataTable());
            Tables.Add(RRecordingDetail_items = new RRecordingDetail_itemsDataTable());
            Tables.Add(RRecordingDetail_assessmentTable = new RRecordingDetail_assessmentDataTable());
        }

        /// <summary>
        /// Get-only, so the handle is fixed once the constructor has run.
        /// </summary>
        public CRecordingDataTable CRecordingTable { get; }

        public class CRecordingDataTable : TypedTable<CRecording> {
            /// <summary>
            /// The base gets the table name, "C_OID" as key column, and one name and type pair per
            /// column. The type given here decides what the row getters may cast to: each getter
            /// unboxes to exactly this type, so changing a type here without changing the matching
            /// CRecording property makes reads throw InvalidCastException.
            /// </summary>
            public CRecordingDataTable() : base("CRecording", "C_OID", ("mTable", typeof(string)), ("mIsAbsence", typeof(bool)), ("rAssociativeFunction", typeof(Guid)), ("mIsAssociatedRecording", typeof(bool)), ("rX1", typeof(Guid)), ("rX2", typeof(Guid)), ("rY1", typeof(Guid)), ("rY2", typeof(Guid)), ("rZ1", typeof(Guid)), ("rZ2", typeof(Guid)), ("mGeometry", typeof(string)), ("rPhenomenonType", typeof(Guid)), ("mRealValue", typeof(decimal)), ("mMeasurementDataType", typeof(string)), ("mIsMeasurement", typeof(bool)), ("mIsPresence", typeof(bool)), ("rRecordingConcept", typeof(Guid)), ("mIntValue", typeof(int)), ("mPossibleSeverity", typeof(int)), ("mAvailableSeverity", typeof(int)), ("mValidityEndedOn", typeof(DateTime)), ("rReplacement", typeof(Guid)), ("rReplaced", typeof(Guid)), ("rRejected", typeof(Guid)), ("mHasAttachment", typeof(bool)), ("mProperties", typeof(string)), ("mName", typeof(string)), ("mStringValue", typeof(string)), ("mIsNonConformity", typeof(bool)), ("mIsActiveRecording", typeof(bool)), ("mIsHypothesis", typeof(bool)), ("mIsProjection", typeof(bool)), ("mIsQualitativeRecording", typeof(bool)), ("mIsRejected", typeof(bool)), ("mIsPrimary", typeof(bool)), ("mPmodRef", typeof(string)), ("mLocationName1", typeof(string)), ("mLocationName2", typeof(string)), ("mRecordedOn", typeof(DateTime)), ("rItem", typeof(Guid)), ("mItem_TypeCode", typeof(string)), ("rRecordedBy", typeof(Guid)), ("rTask", typeof(Guid)), ("rFollowUp", typeof(Guid)), ("rProtocol", typeof(Guid)), ("mItems", typeof(byte[])), ("mBlobValue", typeof(byte[])), ("rRejection", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// NewRow routes through here, which is what makes the CRecording casts in FindByC_OID
            /// and NewCRecording valid.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CRecording(builder); }
            /// <summary>
            /// Each column property looks its column up by name on every call; the string indexer
            /// of Columns returns null, not an exception, for an unknown name, so a column renamed
            /// in the constructor but not here yields a null DataColumn that only fails where it is
            /// used.
            /// </summary>
            public DataColumn mTableColumn { get { return Columns["mTable"]; } }
            public DataColumn mIsAbsenceColumn { get { return Columns["mIsAbsence"]; } }
            public DataColumn rAssociativeFunctionColumn { get { return Columns["rAssociativeFunction"]; } }
            public DataColumn mIsAssociatedRecordingColumn { get { return Columns["mIsAssociatedRecording"]; } }
            public DataColumn rX1Column { get { return Columns["rX1"]; } }
            public DataColumn rX2Column { get { return Columns["rX2"]; } }
            public DataColumn rY1Column { get { return Columns["rY1"]; } }
            public DataColumn rY2Column { get { return Columns["rY2"]; } }
            public DataColumn rZ1Column { get { return Columns["rZ1"]; } }
            public DataColumn rZ2Column { get { return Columns["rZ2"]; } }
            public DataColumn mGeometryColumn { get { return Columns["mGeometry"]; } }
            public DataColumn rPhenomenonTypeColumn { get { return Columns["rPhenomenonType"]; } }
            public DataColumn mRealValueColumn { get { return Columns["mRealValue"]; } }
            public DataColumn mMeasurementDataTypeColumn { get { return Columns["mMeasurementDataType"]; } }
            public DataColumn mIsMeasurementColumn { get { return Columns["mIsMeasurement"]; } }
            public DataColumn mIsPresenceColumn { get { return Columns["mIsPresence"]; } }
            public DataColumn rRecordingConceptColumn { get { return Columns["rRecordingConcept"]; } }
            public DataColumn mIntValueColumn { get { return Columns["mIntValue"]; } }
            public DataColumn mPossibleSeverityColumn { get { return Columns["mPossibleSeverity"]; } }
            public DataColumn mAvailableSeverityColumn { get { return Columns["mAvailableSeverity"]; } }
            public DataColumn mValidityEndedOnColumn { get { return Columns["mValidityEndedOn"]; } }
            public DataColumn rReplacementColumn { get { return Columns["rReplacement"]; } }
            public DataColumn rReplacedColumn { get { return Columns["rReplaced"]; } }
            public DataColumn rRejectedColumn { get { return Columns["rRejected"]; } }
            public DataColumn mHasAttachmentColumn { get { return Columns["mHasAttachment"]; } }
            public DataColumn mPropertiesColumn { get { return Columns["mProperties"]; } }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mStringValueColumn { get { return Columns["mStringValue"]; } }
            public DataColumn mIsNonConformityColumn { get { return Columns["mIsNonConformity"]; } }
            public DataColumn mIsActiveRecordingColumn { get { return Columns["mIsActiveRecording"]; } }
            public DataColumn mIsHypothesisColumn { get { return Columns["mIsHypothesis"]; } }
            public DataColumn mIsProjectionColumn { get { return Columns["mIsProjection"]; } }
            public DataColumn mIsQualitativeRecordingColumn { get { return Columns["mIsQualitativeRecording"]; } }
            public DataColumn mIsRejectedColumn { get { return Columns["mIsRejected"]; } }
            public DataColumn mIsPrimaryColumn { get { return Columns["mIsPrimary"]; } }
            public DataColumn mPmodRefColumn { get { return Columns["mPmodRef"]; } }
            public DataColumn mLocationName1Column { get { return Columns["mLocationName1"]; } }
            public DataColumn mLocationName2Column { get { return Columns["mLocationName2"]; } }
            public DataColumn mRecordedOnColumn { get { return Columns["mRecordedOn"]; } }
            public DataColumn rItemColumn { get { return Columns["rItem"]; } }
            public DataColumn mItem_TypeCodeColumn { get { return Columns["mItem_TypeCode"]; } }
            public DataColumn rRecordedByColumn { get { return Columns["rRecordedBy"]; } }
            public DataColumn rTaskColumn { get { return Columns["rTask"]; } }
            public DataColumn rFollowUpColumn { get { return Columns["rFollowUp"]; } }
            public DataColumn rProtocolColumn { get { return Columns["rProtocol"]; } }
            public DataColumn mItemsColumn { get { return Columns["mItems"]; } }
            public DataColumn mBlobValueColumn { get { return Columns["mBlobValue"]; } }
            public DataColumn rRejectionColumn { get { return Columns["rRejection"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Matches the Guid against the primary key and returns null when no row has it; rows
            /// made by NewCRecording are not found until AddCRecording puts them in Rows.
            /// </summary>
            public CRecording FindByC_OID(Guid C_OID) { return (CRecording)Rows.Find(C_OID); }
            /// <summary>
            /// Each cell of the new row starts at its column's DefaultValue, which is DBNull.Value
            /// unless a default was set, so every IsXNull check is true until the cell is assigned.
            /// </summary>
            public CRecording NewCRecording() { return (CRecording)NewRow(); }
            /// <summary>
            /// Rows.Add rejects a row owned by another table with ArgumentException and, with C_OID
            /// as primary key, a null or repeated C_OID; the row's RowState becomes Added, so an
            /// adapter would insert it.
            /// </summary>
            public void AddCRecording(CRecording row) { Rows.Add(row); }
            /// <summary>
            /// Removal is immediate and leaves no Deleted row behind, so an adapter update sends no
            /// delete; calling Delete on the row is what keeps a deletion pending.
            /// </summary>
            public void RemoveCRecording(CRecording row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Every property reads and writes its cell by column name. Getters never map null to a
        /// default; each must be guarded by its IsXNull method, and each SetXNull writes
        /// DBNull.Value, the only null these accessors store.
        /// </summary>
        public class CRecording : DataRow {
            internal CRecording(DataRowBuilder builder) : base(builder) { }
            public string mTable { get { return (string)this["mTable"]; } set { this["mTable"] = value; } }
            public bool IsmTableNull() { return IsNull("mTable"); }
            public void SetmTableNull() { this["mTable"] = DBNull.Value; }
            /// <summary>
            /// A bool flag here has three states: true, false and null. Reading a null flag throws
            /// InvalidCastException rather than yielding false, so code that treats missing as
            /// false must test IsmIsAbsenceNull first; the same holds for every bool column below.
            /// </summary>
            public bool mIsAbsence { get { return (bool)this["mIsAbsence"]; } set { this["mIsAbsence"] = value; } }
            public bool IsmIsAbsenceNull() { return IsNull("mIsAbsence"); }
            public void SetmIsAbsenceNull() { this["mIsAbsence"] = DBNull.Value; }
            /// <summary>
            /// Guid is a value type, so the typed setter cannot store a null; a Guid cell is
            /// cleared only through its SetXNull method, and reading a cleared one throws.
            /// </summary>
            public Guid rAssociativeFunction { get { return (Guid)this["rAssociativeFunction"]; } set { this["rAssociativeFunction"] = value; } }
            public bool IsrAssociativeFunctionNull() { return IsNull("rAssociativeFunction"); }
            public void SetrAssociativeFunctionNull() { this["rAssociativeFunction"] = DBNull.Value; }
            public bool mIsAssociatedRecording { get { return (bool)this["mIsAssociatedRecording"]; } set { this["mIsAssociatedRecording"] = value; } }
            public bool IsmIsAssociatedRecordingNull() { return IsNull("mIsAssociatedRecording"); }
            public void SetmIsAssociatedRecordingNull() { this["mIsAssociatedRecording"] = DBNull.Value; }
            /// <summary>
            /// rX1 to rZ2 are six separate nullable Guid cells; each has its own null state, and
            /// nothing in this class keeps them set or cleared together.
            /// </summary>
            public Guid rX1 { get { return (Guid)this["rX1"]; } set { this["rX1"] = value; } }
            public bool IsrX1Null() { return IsNull("rX1"); }
            public void SetrX1Null() { this["rX1"] = DBNull.Value; }
            public Guid rX2 { get { return (Guid)this["rX2"]; } set { this["rX2"] = value; } }
            public bool IsrX2Null() { return IsNull("rX2"); }
            public void SetrX2Null() { this["rX2"] = DBNull.Value; }
            public Guid rY1 { get { return (Guid)this["rY1"]; } set { this["rY1"] = value; } }
            public bool IsrY1Null() { return IsNull("rY1"); }
            public void SetrY1Null() { this["rY1"] = DBNull.Value; }
            public Guid rY2 { get { return (Guid)this["rY2"]; } set { this["rY2"] = value; } }
            public bool IsrY2Null() { return IsNull("rY2"); }
            public void SetrY2Null() { this["rY2"] = DBNull.Value; }
            public Guid rZ1 { get { return (Guid)this["rZ1"]; } set { this["rZ1"] = value; } }
            public bool IsrZ1Null() { return IsNull("rZ1"); }
            public void SetrZ1Null() { this["rZ1"] = DBNull.Value; }
            public Guid rZ2 { get { return (Guid)this["rZ2"]; } set { this["rZ2"] = value; } }
            public bool IsrZ2Null() { return IsNull("rZ2"); }
            public void SetrZ2Null() { this["rZ2"] = DBNull.Value; }
            /// <summary>
            /// Stored as a string; this class does no parsing or check of its content, so any text
            /// the caller sets is kept as given.
            /// </summary>
            public string mGeometry { get { return (string)this["mGeometry"]; } set { this["mGeometry"] = value; } }
            public bool IsmGeometryNull() { return IsNull("mGeometry"); }
            public void SetmGeometryNull() { this["mGeometry"] = DBNull.Value; }
            public Guid rPhenomenonType { get { return (Guid)this["rPhenomenonType"]; } set { this["rPhenomenonType"] = value; } }
            public bool IsrPhenomenonTypeNull() { return IsNull("rPhenomenonType"); }
            public void SetrPhenomenonTypeNull() { this["rPhenomenonType"] = DBNull.Value; }
            /// <summary>
            /// The getter unboxes to decimal, matching the column type, and the setter's typed
            /// parameter lets only decimals reach the cell, so the cast fails only on a null cell:
            /// after SetmRealValueNull, IsmRealValueNull is true and reading mRealValue throws.
            /// </summary>
            public decimal mRealValue { get { return (decimal)this["mRealValue"]; } set { this["mRealValue"] = value; } }
            public bool IsmRealValueNull() { return IsNull("mRealValue"); }
            public void SetmRealValueNull() { this["mRealValue"] = DBNull.Value; }
            public string mMeasurementDataType { get { return (string)this["mMeasurementDataType"]; } set { this["mMeasurementDataType"] = value; } }
            public bool IsmMeasurementDataTypeNull() { return IsNull("mMeasurementDataType"); }
            public void SetmMeasurementDataTypeNull() { this["mMeasurementDataType"] = DBNull.Value; }
            public bool mIsMeasurement { get { return (bool)this["mIsMeasurement"]; } set { this["mIsMeasurement"] = value; } }
            public bool IsmIsMeasurementNull() { return IsNull("mIsMeasurement"); }
            public void SetmIsMeasurementNull() { this["mIsMeasurement"] = DBNull.Value; }
            public bool mIsPresence { get { return (bool)this["mIsPresence"]; } set { this["mIsPresence"] = value; } }
            public bool IsmIsPresenceNull() { return IsNull("mIsPresence"); }
            public void SetmIsPresenceNull() { this["mIsPresence"] = DBNull.Value; }
            public Guid rRecordingConcept { get { return (Guid)this["rRecordingConcept"]; } set { this["rRecordingConcept"] = value; } }
            public bool IsrRecordingConceptNull() { return IsNull("rRecordingConcept"); }
            public void SetrRecordingConceptNull() { this["rRecordingConcept"] = DBNull.Value; }
            /// <summary>
            /// mIntValue, mPossibleSeverity and mAvailableSeverity are int columns; nothing here
            /// limits their range, so any Int32 value, negative ones included, is stored as given.
            /// </summary>
            public int mIntValue { get { return (int)this["mIntValue"]; } set { this["mIntValue"] = value; } }
            public bool IsmIntValueNull() { return IsNull("mIntValue"); }
            public void SetmIntValueNull() { this["mIntValue"] = DBNull.Value; }
            public int mPossibleSeverity { get { return (int)this["mPossibleSeverity"]; } set { this["mPossibleSeverity"] = value; } }
            public bool IsmPossibleSeverityNull() { return IsNull("mPossibleSeverity"); }
            public void SetmPossibleSeverityNull() { this["mPossibleSeverity"] = DBNull.Value; }
            public int mAvailableSeverity { get { return (int)this["mAvailableSeverity"]; } set { this["mAvailableSeverity"] = value; } }
            public bool IsmAvailableSeverityNull() { return IsNull("mAvailableSeverity"); }
            public void SetmAvailableSeverityNull() { this["mAvailableSeverity"] = DBNull.Value; }
            /// <summary>
            /// DateTime cells keep whatever Kind the caller set; this class converts no time zones,
            /// so keeping mValidityEndedOn and mRecordedOn in one convention is left to callers.
            /// </summary>
            public DateTime mValidityEndedOn { get { return (DateTime)this["mValidityEndedOn"]; } set { this["mValidityEndedOn"] = value; } }
            public bool IsmValidityEndedOnNull() { return IsNull("mValidityEndedOn"); }
            public void SetmValidityEndedOnNull() { this["mValidityEndedOn"] = DBNull.Value; }
            /// <summary>
            /// rReplacement, rReplaced, rRejected and rRejection are separate nullable Guids;
            /// setting one changes none of the others, nor the mIsRejected flag.
            /// </summary>
            public Guid rReplacement { get { return (Guid)this["rReplacement"]; } set { this["rReplacement"] = value; } }
            public bool IsrReplacementNull() { return IsNull("rReplacement"); }
            public void SetrReplacementNull() { this["rReplacement"] = DBNull.Value; }
            public Guid rReplaced { get { return (Guid)this["rReplaced"]; } set { this["rReplaced"] = value; } }
            public bool IsrReplacedNull() { return IsNull("rReplaced"); }
            public void SetrReplacedNull() { this["rReplaced"] = DBNull.Value; }
            public Guid rRejected { get { return (Guid)this["rRejected"]; } set { this["rRejected"] = value; } }
            public bool IsrRejectedNull() { return IsNull("rRejected"); }
            public void SetrRejectedNull() { this["rRejected"] = DBNull.Value; }
            /// <summary>
            /// mHasAttachment is a flag of its own; this class neither derives it from mBlobValue
            /// or mItems nor keeps it in step with them.
            /// </summary>
            public bool mHasAttachment { get { return (bool)this["mHasAttachment"]; } set { this["mHasAttachment"] = value; } }
            public bool IsmHasAttachmentNull() { return IsNull("mHasAttachment"); }
            public void SetmHasAttachmentNull() { this["mHasAttachment"] = DBNull.Value; }
            /// <summary>
            /// mProperties, mName and mStringValue are free text; any string is stored, and an
            /// empty string is a value, not a null cell.
            /// </summary>
            public string mProperties { get { return (string)this["mProperties"]; } set { this["mProperties"] = value; } }
            public bool IsmPropertiesNull() { return IsNull("mProperties"); }
            public void SetmPropertiesNull() { this["mProperties"] = DBNull.Value; }
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            public string mStringValue { get { return (string)this["mStringValue"]; } set { this["mStringValue"] = value; } }
            public bool IsmStringValueNull() { return IsNull("mStringValue"); }
            public void SetmStringValueNull() { this["mStringValue"] = DBNull.Value; }
            /// <summary>
            /// mIsNonConformity through mIsPrimary are set and cleared one by one; no property here
            /// reads one flag to decide another.
            /// </summary>
            public bool mIsNonConformity { get { return (bool)this["mIsNonConformity"]; } set { this["mIsNonConformity"] = value; } }
            public bool IsmIsNonConformityNull() { return IsNull("mIsNonConformity"); }
            public void SetmIsNonConformityNull() { this["mIsNonConformity"] = DBNull.Value; }
            public bool mIsActiveRecording { get { return (bool)this["mIsActiveRecording"]; } set { this["mIsActiveRecording"] = value; } }
            public bool IsmIsActiveRecordingNull() { return IsNull("mIsActiveRecording"); }
            public void SetmIsActiveRecordingNull() { this["mIsActiveRecording"] = DBNull.Value; }
            public bool mIsHypothesis { get { return (bool)this["mIsHypothesis"]; } set { this["mIsHypothesis"] = value; } }
            public bool IsmIsHypothesisNull() { return IsNull("mIsHypothesis"); }
            public void SetmIsHypothesisNull() { this["mIsHypothesis"] = DBNull.Value; }
            public bool mIsProjection { get { return (bool)this["mIsProjection"]; } set { this["mIsProjection"] = value; } }
            public bool IsmIsProjectionNull() { return IsNull("mIsProjection"); }
            public void SetmIsProjectionNull() { this["mIsProjection"] = DBNull.Value; }
            public bool mIsQualitativeRecording { get { return (bool)this["mIsQualitativeRecording"]; } set { this["mIsQualitativeRecording"] = value; } }
            public bool IsmIsQualitativeRecordingNull() { return IsNull("mIsQualitativeRecording"); }
            public void SetmIsQualitativeRecordingNull() { this["mIsQualitativeRecording"] = DBNull.Value; }
            public bool mIsRejected { get { return (bool)this["mIsRejected"]; } set { this["mIsRejected"] = value; } }
            public bool IsmIsRejectedNull() { return IsNull("mIsRejected"); }
            public void SetmIsRejectedNull() { this["mIsRejected"] = DBNull.Value; }
            public bool mIsPrimary { get { return (bool)this["mIsPrimary"]; } set { this["mIsPrimary"] = value; } }
            public bool IsmIsPrimaryNull() { return IsNull("mIsPrimary"); }
            public void SetmIsPrimaryNull() { this["mIsPrimary"] = DBNull.Value; }
            public string mPmodRef { get { return (string)this["mPmodRef"]; } set { this["mPmodRef"] = value; } }
            public bool IsmPmodRefNull() { return IsNull("mPmodRef"); }
            public void SetmPmodRefNull() { this["mPmodRef"] = DBNull.Value; }
            public string mLocationName1 { get { return (string)this["mLocationName1"]; } set { this["mLocationName1"] = value; } }
            public bool IsmLocationName1Null() { return IsNull("mLocationName1"); }
            public void SetmLocationName1Null() { this["mLocationName1"] = DBNull.Value; }
            public string mLocationName2 { get { return (string)this["mLocationName2"]; } set { this["mLocationName2"] = value; } }
            public bool IsmLocationName2Null() { return IsNull("mLocationName2"); }
            public void SetmLocationName2Null() { this["mLocationName2"] = DBNull.Value; }
            public DateTime mRecordedOn { get { return (DateTime)this["mRecordedOn"]; } set { this["mRecordedOn"] = value; } }
            public bool IsmRecordedOnNull() { return IsNull("mRecordedOn"); }
            public void SetmRecordedOnNull() { this["mRecordedOn"] = DBNull.Value; }
            /// <summary>
            /// rItem holds one Guid on the row itself, while RRecording_items and
            /// RRecordingDetail_items hold further rRecording and rItem pairs; this class has no
            /// accessor that reads those tables.
            /// </summary>
            public Guid rItem { get { return (Guid)this["rItem"]; } set { this["rItem"] = value; } }
            public bool IsrItemNull() { return IsNull("rItem"); }
            public void SetrItemNull() { this["rItem"] = DBNull.Value; }
            /// <summary>
            /// Stored next to rItem as a plain string; this class does not look it up or check it
            /// against any other table.
            /// </summary>
            public string mItem_TypeCode { get { return (string)this["mItem_TypeCode"]; } set { this["mItem_TypeCode"] = value; } }
            public bool IsmItem_TypeCodeNull() { return IsNull("mItem_TypeCode"); }
            public void SetmItem_TypeCodeNull() { this["mItem_TypeCode"] = DBNull.Value; }
            /// <summary>
            /// rRecordedBy, rTask, rFollowUp and rProtocol are Guids stored as given; no table in
            /// this set is consulted to check them.
            /// </summary>
            public Guid rRecordedBy { get { return (Guid)this["rRecordedBy"]; } set { this["rRecordedBy"] = value; } }
            public bool IsrRecordedByNull() { return IsNull("rRecordedBy"); }
            public void SetrRecordedByNull() { this["rRecordedBy"] = DBNull.Value; }
            public Guid rTask { get { return (Guid)this["rTask"]; } set { this["rTask"] = value; } }
            public bool IsrTaskNull() { return IsNull("rTask"); }
            public void SetrTaskNull() { this["rTask"] = DBNull.Value; }
            public Guid rFollowUp { get { return (Guid)this["rFollowUp"]; } set { this["rFollowUp"] = value; } }
            public bool IsrFollowUpNull() { return IsNull("rFollowUp"); }
            public void SetrFollowUpNull() { this["rFollowUp"] = DBNull.Value; }
            public Guid rProtocol { get { return (Guid)this["rProtocol"]; } set { this["rProtocol"] = value; } }
            public bool IsrProtocolNull() { return IsNull("rProtocol"); }
            public void SetrProtocolNull() { this["rProtocol"] = DBNull.Value; }
            /// <summary>
            /// mItems, mBlobValue and C_TSTAMP hold byte arrays; an empty array is a value distinct
            /// from a null cell, so IsmItemsNull is false for it and the getter returns it.
            /// </summary>
            public byte[] mItems { get { return (byte[])this["mItems"]; } set { this["mItems"] = value; } }
            public bool IsmItemsNull() { return IsNull("mItems"); }
            public void SetmItemsNull() { this["mItems"] = DBNull.Value; }
            public byte[] mBlobValue { get { return (byte[])this["mBlobValue"]; } set { this["mBlobValue"] = value; } }
            public bool IsmBlobValueNull() { return IsNull("mBlobValue"); }
            public void SetmBlobValueNull() { this["mBlobValue"] = DBNull.Value; }
            public Guid rRejection { get { return (Guid)this["rRejection"]; } set { this["rRejection"] = value; } }
            public bool IsrRejectionNull() { return IsNull("rRejection"); }
            public void SetrRejectionNull() { this["rRejection"] = DBNull.Value; }
            /// <summary>
            /// C_OID is the key FindByC_OID searches. With it as primary key, setting a value
            /// another row already holds throws ConstraintException, and SetC_OIDNull on a row in
            /// Rows throws NoNullAllowedException, since key columns refuse nulls.
            /// </summary>
            public Guid C_OID { get { return (Guid)this["C_OID"]; } set { this["C_OID"] = value; } }
            public bool IsC_OIDNull() { return IsNull("C_OID"); }
            public void SetC_OIDNull() { this["C_OID"] = DBNull.Value; }
            public string C_UID { get { return (string)this["C_UID"]; } set { this["C_UID"] = value; } }
            public bool IsC_UIDNull() { return IsNull("C_UID"); }
            public void SetC_UIDNull() { this["C_UID"] = DBNull.Value; }
            /// <summary>
            /// Carried as raw bytes; this class neither creates nor compares it.
            /// </summary>
            public byte[] C_TSTAMP { get { return (byte[])this["C_TSTAMP"]; } set { this["C_TSTAMP"] = value; } }
            public bool IsC_TSTAMPNull() { return IsNull("C_TSTAMP"); }
            public void SetC_TSTAMPNull() { this["C_TSTAMP"] = DBNull.Value; }
        }

        /// <summary>
        /// Like the other link tables, it has only two Guid columns and no key.
        /// </summary>
        public RRecording_assessmentDataTable RRecording_assessmentTable { get; }

        public class RRecording_assessmentDataTable : TypedTable<RRecording_assessment> {
            /// <summary>
            /// A null key column leaves the table without a primary key, so it has no FindBy method
            /// and no key rejects a repeated rBasis and rAssessment pair; rows are found by
            /// scanning Rows or with Select.
            /// </summary>
            public RRecording_assessmentDataTable() : base("RRecording_assessment", null, ("rBasis", typeof(Guid)), ("rAssessment", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRecording_assessment(builder); }
            public DataColumn rBasisColumn { get { return Columns["rBasis"]; } }
            public DataColumn rAssessmentColumn { get { return Columns["rAssessment"]; } }
            public RRecording_assessment NewRRecording_assessment() { return (RRecording_assessment)NewRow(); }
            public void AddRRecording_assessment(RRecording_assessment row) { Rows.Add(row); }
            public void RemoveRRecording_assessment(RRecording_assessment row) { Rows.Remove(row); }
        }

        public class RRecording_assessment : DataRow {
            internal RRecording_assessment(DataRowBuilder builder) : base(builder) { }
            public Guid rBasis { get { return (Guid)this["rBasis"]; } set { this["rBasis"] = value; } }
            public bool IsrBasisNull() { return IsNull("rBasis"); }
            public void SetrBasisNull() { this["rBasis"] = DBNull.Value; }
            public Guid rAssessment { get { return (Guid)this["rAssessment"]; } set { this["rAssessment"] = value; } }
            public bool IsrAssessmentNull() { return IsNull("rAssessment"); }
            public void SetrAssessmentNull() { this["rAssessment"] = DBNull.Value; }
        }

        /// <summary>
        /// Handle for rRecording and rItem pairs, named without the Table suffix the other handles
        /// use.
        /// </summary>
        public RRecording_itemsDataTable RRecording_items { get; }

        public class RRecording_itemsDataTable : TypedTable<RRecording_itemsRow> {
            /// <summary>
            /// RRecording_items and RRecordingDetail_items share the same two columns but are
            /// distinct tables; Rows.Add throws ArgumentException for a row owned by another table,
            /// so moving data between them means copying values or using ImportRow.
            /// </summary>
            public RRecording_itemsDataTable() : base("RRecording_items", null, ("rRecording", typeof(Guid)), ("rItem", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRecording_itemsRow(builder); }
            public DataColumn rRecordingColumn { get { return Columns["rRecording"]; } }
            public DataColumn rItemColumn { get { return Columns["rItem"]; } }
            public RRecording_itemsRow NewRRecording_itemsRow() { return (RRecording_itemsRow)NewRow(); }
            public void AddRRecording_itemsRow(RRecording_itemsRow row) { Rows.Add(row); }
            public void RemoveRRecording_itemsRow(RRecording_itemsRow row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Both cells may be null independently, and reading a null one throws.
        /// </summary>
        public class RRecording_itemsRow : DataRow {
            internal RRecording_itemsRow(DataRowBuilder builder) : base(builder) { }
            public Guid rRecording { get { return (Guid)this["rRecording"]; } set { this["rRecording"] = value; } }
            public bool IsrRecordingNull() { return IsNull("rRecording"); }
            public void SetrRecordingNull() { this["rRecording"] = DBNull.Value; }
            public Guid rItem { get { return (Guid)this["rItem"]; } set { this["rItem"] = value; } }
            public bool IsrItemNull() { return IsNull("rItem"); }
            public void SetrItemNull() { this["rItem"] = DBNull.Value; }
        }

        /// <summary>
        /// Handle to the detail counterpart of RRecording_items, also without a Table suffix.
        /// </summary>
        public RRecordingDetail_itemsDataTable RRecordingDetail_items { get; }

        public class RRecordingDetail_itemsDataTable : TypedTable<RRecordingDetail_itemsRow> {
            public RRecordingDetail_itemsDataTable() : base("RRecordingDetail_items", null, ("rRecording", typeof(Guid)), ("rItem", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRecordingDetail_itemsRow(builder); }
            public DataColumn rRecordingColumn { get { return Columns["rRecording"]; } }
            public DataColumn rItemColumn { get { return Columns["rItem"]; } }
            /// <summary>
            /// The new row is detached; it reaches Rows only through AddRRecordingDetail_itemsRow,
            /// and until then Select and scans of Rows do not see it.
            /// </summary>
            public RRecordingDetail_itemsRow NewRRecordingDetail_itemsRow() { return (RRecordingDetail_itemsRow)NewRow(); }
            public void AddRRecordingDetail_itemsRow(RRecordingDetail_itemsRow row) { Rows.Add(row); }
            public void RemoveRRecordingDetail_itemsRow(RRecordingDetail_itemsRow row) { Rows.Remove(row); }
        }

        public class RRecordingDetail_itemsRow : DataRow {
            internal RRecordingDetail_itemsRow(DataRowBuilder builder) : base(builder) { }
            public Guid rRecording { get { return (Guid)this["rRecording"]; } set { this["rRecording"] = value; } }
            public bool IsrRecordingNull() { return IsNull("rRecording"); }
            public void SetrRecordingNull() { this["rRecording"] = DBNull.Value; }
            public Guid rItem { get { return (Guid)this["rItem"]; } set { this["rItem"] = value; } }
            public bool IsrItemNull() { return IsNull("rItem"); }
            public void SetrItemNull() { this["rItem"] = DBNull.Value; }
        }

        /// <summary>
        /// Handle to the detail counterpart of RRecording_assessmentTable, with the same rBasis and
        /// rAssessment columns.
        /// </summary>
        public RRecordingDetail_assessmentDataTable RRecordingDetail_assessmentTable { get; }

        public class RRecordingDetail_assessmentDataTable : TypedTable<RRecordingDetail_assessment> {
            /// <summary>
            /// Also keyless; its row class differs from RRecording_assessment, so the typed Add
            /// methods cannot move rows between the two tables.
            /// </summary>
            public RRecordingDetail_assessmentDataTable() : base("RRecordingDetail_assessment", null, ("rBasis", typeof(Guid)), ("rAssessment", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRecordingDetail_assessment(builder); }
            public DataColumn rBasisColumn { get { return Columns["rBasis"]; } }
            public DataColumn rAssessmentColumn { get { return Columns["rAssessment"]; } }
            public RRecordingDetail_assessment NewRRecordingDetail_assessment() { return (RRecordingDetail_assessment)NewRow(); }
            public void AddRRecordingDetail_assessment(RRecordingDetail_assessment row) { Rows.Add(row); }
            public void RemoveRRecordingDetail_assessment(RRecordingDetail_assessment row) { Rows.Remove(row); }
        }

        /// <summary>
        /// rBasis and rAssessment are nullable Guids with the same throw-on-null getters as every
        /// row class here.
        /// </summary>
        public class RRecordingDetail_assessment : DataRow {
            internal RRecordingDetail_assessment(DataRowBuilder builder) : base(builder) { }
            public Guid rBasis { get { return (Guid)this["rBasis"]; } set { this["rBasis"] = value; } }
            public bool IsrBasisNull() { return IsNull("rBasis"); }
            public void SetrBasisNull() { this["rBasis"] = DBNull.Value; }
            public Guid rAssessment { get { return (Guid)this["rAssessment"]; } set { this["rAssessment"] = value; } }
            public bool IsrAssessmentNull() { return IsNull("rAssessment"); }
            public void SetrAssessmentNull() { this["rAssessment"] = DBNull.Value; }
        }
    }
}
