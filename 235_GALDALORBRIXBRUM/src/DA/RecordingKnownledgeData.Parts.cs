/*
 * Declares the handler types and the argument class for row-change events, gives
 * CRecordingConceptDataTable its column fields and constructor, and defines the typed
 * CRecordingConcept row. Each row keeps a typed reference to its owning table, and every property
 * reads or writes its field through that table's column object, so the properties work only once
 * the table's columns exist. The getters cast the stored object directly. Values that may be
 * DBNull should therefore be checked first with the IsXNull methods, and they are cleared with the
 * SetXNull methods.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    // The parts of RecordingKnownledgeData that its designer files lack: the data set's event
    // types, the CRecordingConcept table's constructor and columns, and the CRecordingConcept row.
    public partial class RecordingKnownledgeData {
        /// <summary>
        /// Handler shape for CRecordingConcept change events: sender is whatever raises the event,
        /// and e carries the row and the action.
        /// </summary>
        public delegate void CRecordingConceptChangeEventHandler(object sender, CRecordingConceptChangeEvent e);

        public delegate void R_PartyType_protocolsChangeEventHandler(object sender, R_PartyType_protocolsChangeEvent e);

        /// <summary>
        /// Pairs the affected row with the DataRowAction that describes the change, such as Add,
        /// Change or Delete. Both are fixed at construction and are read-only afterward, so a
        /// handler cannot swap the row or action that later handlers see.
        /// </summary>
        public class R_PartyType_protocolsChangeEvent : EventArgs {
            /// <summary>
            /// The row is stored as given and is not checked, so a null row is accepted here.
            /// </summary>
            public R_PartyType_protocolsChangeEvent(R_PartyType_protocols row, DataRowAction action) {
                this.Row = row;
                this.Action = action;
            }

            public R_PartyType_protocols Row { get; }

            public DataRowAction Action { get; }
        }

        public partial class CRecordingConceptDataTable {
            /// <summary>
            /// One field per column of CRecordingConcept, twenty-one in all, from mName through the
            /// C_OID, C_UID and C_TSTAMP columns.
            /// </summary>
            private DataColumn columnmName;
            private DataColumn columnmDescription;
            private DataColumn columnmTypeCode;
            private DataColumn columnmSeverity;
            private DataColumn columnmNChildren;
            private DataColumn columnmPath;
            private DataColumn columnmLevel;
            private DataColumn columnmNC;
            private DataColumn columnmAffectsCondition;
            private DataColumn columnmColor;
            private DataColumn columnrSupertype;
            private DataColumn columnmIntLowerBound;
            private DataColumn columnmIntUpperBound;
            private DataColumn columnmDateLowerBound;
            private DataColumn columnmDateUpperBound;
            private DataColumn columnmRealLowerBound;
            private DataColumn columnmRealUpperBound;
            private DataColumn columnrPhenomenonType;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// TableName is set first, so the table already carries its name when InitClass runs.
            /// InitClass runs between BeginInit and EndInit, the DataTable's ISupportInitialize
            /// bracket for setting up its schema as one batch.
            /// </summary>
            public CRecordingConceptDataTable() {
                this.TableName = "CRecordingConcept";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
        }

        public partial class CRecordingConcept {
            /// <summary>
            /// Typed view of this.Table, captured once in the constructor so that each property can
            /// use the table's column properties without casting again.
            /// </summary>
            private CRecordingConceptDataTable tableCRecordingConceptTable;

            /// <summary>
            /// Rows are built by the DataTable through a DataRowBuilder, and code outside the
            /// assembly cannot call this constructor. The cast throws InvalidCastException unless
            /// the owning table is a CRecordingConceptDataTable.
            /// </summary>
            internal CRecordingConcept(DataRowBuilder rb) : base(rb) {
                this.tableCRecordingConceptTable = (CRecordingConceptDataTable)this.Table;
            }

            /// <summary>
            /// DBNull cannot be cast to string, so reading a field that holds DBNull throws
            /// InvalidCastException; call IsmNameNull first.
            /// </summary>
            public string mName {
                get { return (string)this[this.tableCRecordingConceptTable.mNameColumn]; }
                set { this[this.tableCRecordingConceptTable.mNameColumn] = value; }
            }

            /// <summary>
            /// Checks the field that the mName getter would fail on, because the getter does no
            /// null test of its own.
            /// </summary>
            public bool IsmNameNull() { return this.IsNull(this.tableCRecordingConceptTable.mNameColumn); }

            /// <summary>
            /// Writes DBNull, the value DataRow uses for a missing field; if the column disallows
            /// nulls, the assignment throws NoNullAllowedException.
            /// </summary>
            public void SetmNameNull() { this[this.tableCRecordingConceptTable.mNameColumn] = DBNull.Value; }

            public string mDescription {
                get { return (string)this[this.tableCRecordingConceptTable.mDescriptionColumn]; }
                set { this[this.tableCRecordingConceptTable.mDescriptionColumn] = value; }
            }

            public bool IsmDescriptionNull() { return this.IsNull(this.tableCRecordingConceptTable.mDescriptionColumn); }

            public void SetmDescriptionNull() { this[this.tableCRecordingConceptTable.mDescriptionColumn] = DBNull.Value; }

            public string mTypeCode {
                get { return (string)this[this.tableCRecordingConceptTable.mTypeCodeColumn]; }
                set { this[this.tableCRecordingConceptTable.mTypeCodeColumn] = value; }
            }

            public bool IsmTypeCodeNull() { return this.IsNull(this.tableCRecordingConceptTable.mTypeCodeColumn); }

            public void SetmTypeCodeNull() { this[this.tableCRecordingConceptTable.mTypeCodeColumn] = DBNull.Value; }

            /// <summary>
            /// Unboxing DBNull to int throws InvalidCastException, so no default is ever returned
            /// for a missing severity; check IsmSeverityNull first.
            /// </summary>
            public int mSeverity {
                get { return (int)this[this.tableCRecordingConceptTable.mSeverityColumn]; }
                set { this[this.tableCRecordingConceptTable.mSeverityColumn] = value; }
            }

            public bool IsmSeverityNull() { return this.IsNull(this.tableCRecordingConceptTable.mSeverityColumn); }

            public void SetmSeverityNull() { this[this.tableCRecordingConceptTable.mSeverityColumn] = DBNull.Value; }

            public int mNChildren {
                get { return (int)this[this.tableCRecordingConceptTable.mNChildrenColumn]; }
                set { this[this.tableCRecordingConceptTable.mNChildrenColumn] = value; }
            }

            public bool IsmNChildrenNull() { return this.IsNull(this.tableCRecordingConceptTable.mNChildrenColumn); }

            public void SetmNChildrenNull() { this[this.tableCRecordingConceptTable.mNChildrenColumn] = DBNull.Value; }

            /// <summary>
            /// The path is held as a byte array, and a DBNull field makes the cast throw, as it
            /// does for the other getters.
            /// </summary>
            public byte[] mPath {
                get { return (byte[])this[this.tableCRecordingConceptTable.mPathColumn]; }
                set { this[this.tableCRecordingConceptTable.mPathColumn] = value; }
            }

            public bool IsmPathNull() { return this.IsNull(this.tableCRecordingConceptTable.mPathColumn); }

            public void SetmPathNull() { this[this.tableCRecordingConceptTable.mPathColumn] = DBNull.Value; }

            public int mLevel {
                get { return (int)this[this.tableCRecordingConceptTable.mLevelColumn]; }
                set { this[this.tableCRecordingConceptTable.mLevelColumn] = value; }
            }

            public bool IsmLevelNull() { return this.IsNull(this.tableCRecordingConceptTable.mLevelColumn); }

            public void SetmLevelNull() { this[this.tableCRecordingConceptTable.mLevelColumn] = DBNull.Value; }

            /// <summary>
            /// A DBNull field throws on unboxing to bool instead of reading as false, so IsmNCNull
            /// is the only way to tell unset from false.
            /// </summary>
            public bool mNC {
                get { return (bool)this[this.tableCRecordingConceptTable.mNCColumn]; }
                set { this[this.tableCRecordingConceptTable.mNCColumn] = value; }
            }

            public bool IsmNCNull() { return this.IsNull(this.tableCRecordingConceptTable.mNCColumn); }

            public void SetmNCNull() { this[this.tableCRecordingConceptTable.mNCColumn] = DBNull.Value; }

            public bool mAffectsCondition {
                get { return (bool)this[this.tableCRecordingConceptTable.mAffectsConditionColumn]; }
                set { this[this.tableCRecordingConceptTable.mAffectsConditionColumn] = value; }
            }

            public bool IsmAffectsConditionNull() { return this.IsNull(this.tableCRecordingConceptTable.mAffectsConditionColumn); }

            public void SetmAffectsConditionNull() { this[this.tableCRecordingConceptTable.mAffectsConditionColumn] = DBNull.Value; }

            public string mColor {
                get { return (string)this[this.tableCRecordingConceptTable.mColorColumn]; }
                set { this[this.tableCRecordingConceptTable.mColorColumn] = value; }
            }

            public bool IsmColorNull() { return this.IsNull(this.tableCRecordingConceptTable.mColorColumn); }

            public void SetmColorNull() { this[this.tableCRecordingConceptTable.mColorColumn] = DBNull.Value; }

            /// <summary>
            /// An unset value is stored as DBNull and the Guid unboxing throws, so check
            /// IsrSupertypeNull before reading.
            /// </summary>
            public Guid rSupertype {
                get { return (Guid)this[this.tableCRecordingConceptTable.rSupertypeColumn]; }
                set { this[this.tableCRecordingConceptTable.rSupertypeColumn] = value; }
            }

            public bool IsrSupertypeNull() { return this.IsNull(this.tableCRecordingConceptTable.rSupertypeColumn); }

            public void SetrSupertypeNull() { this[this.tableCRecordingConceptTable.rSupertypeColumn] = DBNull.Value; }

            /// <summary>
            /// This is the only bound property here with an IsNull pair. For the upper bound and
            /// the date and decimal bounds, a caller checks with the inherited DataRow.IsNull and
            /// the matching column before reading.
            /// </summary>
            public int mIntLowerBound {
                get { return (int)this[this.tableCRecordingConceptTable.mIntLowerBoundColumn]; }
                set { this[this.tableCRecordingConceptTable.mIntLowerBoundColumn] = value; }
            }

            public bool IsmIntLowerBoundNull() { return this.IsNull(this.tableCRecordingConceptTable.mIntLowerBoundColumn); }

            public int mIntUpperBound {
                get { return (int)this[this.tableCRecordingConceptTable.mIntUpperBoundColumn]; }
                set { this[this.tableCRecordingConceptTable.mIntUpperBoundColumn] = value; }
            }

            public DateTime mDateLowerBound {
                get { return (DateTime)this[this.tableCRecordingConceptTable.mDateLowerBoundColumn]; }
                set { this[this.tableCRecordingConceptTable.mDateLowerBoundColumn] = value; }
            }

            public DateTime mDateUpperBound {
                get { return (DateTime)this[this.tableCRecordingConceptTable.mDateUpperBoundColumn]; }
                set { this[this.tableCRecordingConceptTable.mDateUpperBoundColumn] = value; }
            }

            /// <summary>
            /// The real bounds are decimal, not double, so a value stored as double would fail this
            /// unboxing even when it is not DBNull.
            /// </summary>
            public decimal mRealLowerBound {
                get { return (decimal)this[this.tableCRecordingConceptTable.mRealLowerBoundColumn]; }
                set { this[this.tableCRecordingConceptTable.mRealLowerBoundColumn] = value; }
            }

            public decimal mRealUpperBound {
                get { return (decimal)this[this.tableCRecordingConceptTable.mRealUpperBoundColumn]; }
                set { this[this.tableCRecordingConceptTable.mRealUpperBoundColumn] = value; }
            }

            public Guid rPhenomenonType {
                get { return (Guid)this[this.tableCRecordingConceptTable.rPhenomenonTypeColumn]; }
                set { this[this.tableCRecordingConceptTable.rPhenomenonTypeColumn] = value; }
            }

            /// <summary>
            /// Guid unboxing throws on DBNull, so a row whose C_OID has not been assigned yet must
            /// be checked with IsC_OIDNull.
            /// </summary>
            public Guid C_OID {
                get { return (Guid)this[this.tableCRecordingConceptTable.C_OIDColumn]; }
                set { this[this.tableCRecordingConceptTable.C_OIDColumn] = value; }
            }

            public bool IsC_OIDNull() { return this.IsNull(this.tableCRecordingConceptTable.C_OIDColumn); }

            public void SetC_OIDNull() { this[this.tableCRecordingConceptTable.C_OIDColumn] = DBNull.Value; }

            public string C_UID {
                get { return (string)this[this.tableCRecordingConceptTable.C_UIDColumn]; }
                set { this[this.tableCRecordingConceptTable.C_UIDColumn] = value; }
            }

            public bool IsC_UIDNull() { return this.IsNull(this.tableCRecordingConceptTable.C_UIDColumn); }

            public void SetC_UIDNull() { this[this.tableCRecordingConceptTable.C_UIDColumn] = DBNull.Value; }

            /// <summary>
            /// The timestamp comes back as the byte array held in the field. With no IsNull pair
            /// here, a DBNull value is found only through DataRow.IsNull on C_TSTAMPColumn.
            /// </summary>
            public byte[] C_TSTAMP {
                get { return (byte[])this[this.tableCRecordingConceptTable.C_TSTAMPColumn]; }
                set { this[this.tableCRecordingConceptTable.C_TSTAMPColumn] = value; }
            }
        }
    }
}
