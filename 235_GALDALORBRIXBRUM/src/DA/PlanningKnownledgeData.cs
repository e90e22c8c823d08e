/*
 * Builds an in-memory DataSet of four tables: CProtocol and CProtocolReference, both with a C_OID
 * key column, and two link tables that pair a protocol Guid with another Guid and a type code.
 * Each table derives from TypedTable<T>, which is given a table name, a key column name or null,
 * and name/type pairs for the columns. Each table also overrides NewRowFromBuilder, so NewRow
 * returns the matching row class. Callers create a row with the table's New… method, fill its
 * typed properties, then attach it with Add…. Every typed getter casts the stored object, so a
 * nullable column must be checked with its Is…Null method before it is read.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set PlanningKnownledgeData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class PlanningKnownledgeData : DataSet {
        /// <summary>
        /// Creates each table once and adds it to Tables in a fixed order, so Tables[0] is
        /// CProtocol and Tables[3] holds the applicable-types links. The get-only properties can
        /// only be assigned here, so each property and its entry in Tables are always the same
        /// instance. Tables.Add throws on a duplicate table name, so every table class must keep a
        /// distinct name.
        /// </summary>
        public PlanningKnownledgeData() {
            DataSetName = "PlanningKnownledgeData";
            Tables.Add(CProtocolTable = new CProtocolDataTable());
            Tables.Add(CProtocolReferenceTable = new CProtocolReferenceDataTable());
            Tables.Add(R_Protocol_applicableConcepts = new R_Protocol_applicableConceptsDataTable());
            Tables.Add(R_Protocol_applicableTypes = new R_Protocol_applicableTypesDataTable());
        }

        /// <summary>
        /// The same instance as Tables[0]; it is assigned only in the constructor.
        /// </summary>
        public CProtocolDataTable CProtocolTable { get; }

        /// <summary>
        /// Protocol table with 18 columns, keyed by C_OID, with typed helpers for lookup, creation
        /// and attaching or detaching rows.
        /// </summary>
        public class CProtocolDataTable : TypedTable<CProtocol> {
            /// <summary>
            /// The names in this list must match the strings the CProtocol properties index by,
            /// because the DataRow string indexer throws ArgumentException for a column name the
            /// table lacks. A misspelled name therefore fails only at run time, on first access.
            /// "C_OID" is given as the key column name, and FindByC_OID relies on it.
            /// </summary>
            public CProtocolDataTable() : base("CProtocol", "C_OID", ("mName", typeof(string)), ("mName2", typeof(string)), ("mName3", typeof(string)), ("mDescription", typeof(string)), ("mCode", typeof(string)), ("mOccurence", typeof(string)), ("mIsTopProtocol", typeof(bool)), ("rExtendsProtocol", typeof(Guid)), ("mSimpleProperties", typeof(string)), ("mTypeCode", typeof(string)), ("mActivationRule", typeof(string)), ("mIsNested", typeof(bool)), ("mGetExpression", typeof(string)), ("mIsAttribute", typeof(bool)), ("mSetExpression", typeof(string)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// DataTable.NewRow calls this hook, so every row this table creates is a CProtocol.
            /// That is what lets the casts in NewCProtocol and FindByC_OID succeed.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CProtocol(builder); }
            /// <summary>
            /// Each column accessor looks the column up by name on every call. DataColumnCollection
            /// returns null, not an exception, for a name the table does not have.
            /// </summary>
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mName2Column { get { return Columns["mName2"]; } }
            public DataColumn mName3Column { get { return Columns["mName3"]; } }
            public DataColumn mDescriptionColumn { get { return Columns["mDescription"]; } }
            public DataColumn mCodeColumn { get { return Columns["mCode"]; } }
            public DataColumn mOccurenceColumn { get { return Columns["mOccurence"]; } }
            public DataColumn mIsTopProtocolColumn { get { return Columns["mIsTopProtocol"]; } }
            public DataColumn rExtendsProtocolColumn { get { return Columns["rExtendsProtocol"]; } }
            public DataColumn mSimplePropertiesColumn { get { return Columns["mSimpleProperties"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn mActivationRuleColumn { get { return Columns["mActivationRule"]; } }
            public DataColumn mIsNestedColumn { get { return Columns["mIsNested"]; } }
            public DataColumn mGetExpressionColumn { get { return Columns["mGetExpression"]; } }
            public DataColumn mIsAttributeColumn { get { return Columns["mIsAttribute"]; } }
            public DataColumn mSetExpressionColumn { get { return Columns["mSetExpression"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Rows.Find works only when the table has a primary key. It returns null when no row
            /// carries this C_OID, and the cast passes the null through, so callers must test the
            /// result.
            /// </summary>
            public CProtocol FindByC_OID(Guid C_OID) { return (CProtocol)Rows.Find(C_OID); }
            /// <summary>
            /// The new row is detached: it has the table's schema but is not in Rows, so Find
            /// cannot see it until AddCProtocol is called.
            /// </summary>
            public CProtocol NewCProtocol() { return (CProtocol)NewRow(); }
            /// <summary>
            /// Rows.Add throws if the row already belongs to a table, or if another row has the
            /// same primary key value.
            /// </summary>
            public void AddCProtocol(CProtocol row) { Rows.Add(row); }
            /// <summary>
            /// Rows.Remove takes the row out at once, unlike DataRow.Delete, which only marks it.
            /// No deletion is therefore left in the change tracking for a later data adapter
            /// update.
            /// </summary>
            public void RemoveCProtocol(CProtocol row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Typed view of one CProtocol row: each column has a property plus an Is…Null and a
        /// Set…Null method. Getters cast the stored object, and casting DBNull throws
        /// InvalidCastException, so a column that may be empty must be checked with Is…Null first.
        /// </summary>
        public class CProtocol : DataRow {
            /// <summary>
            /// Internal, so rows can only come from the table's NewRowFromBuilder, which supplies a
            /// builder tied to that table.
            /// </summary>
            internal CProtocol(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Setters store the value as given, and a null string reference stores null, not
            /// DBNull. SetmNameNull is the way to record a missing value that IsmNameNull will
            /// report.
            /// </summary>
            public string mName { get { return (string)this["mName"]; } set { this["mName"] = value; } }
            public bool IsmNameNull() { return IsNull("mName"); }
            public void SetmNameNull() { this["mName"] = DBNull.Value; }
            public string mName2 { get { return (string)this["mName2"]; } set { this["mName2"] = value; } }
            public bool IsmName2Null() { return IsNull("mName2"); }
            public void SetmName2Null() { this["mName2"] = DBNull.Value; }
            public string mName3 { get { return (string)this["mName3"]; } set { this["mName3"] = value; } }
            public bool IsmName3Null() { return IsNull("mName3"); }
            public void SetmName3Null() { this["mName3"] = DBNull.Value; }
            public string mDescription { get { return (string)this["mDescription"]; } set { this["mDescription"] = value; } }
            public bool IsmDescriptionNull() { return IsNull("mDescription"); }
            public void SetmDescriptionNull() { this["mDescription"] = DBNull.Value; }
            public string mCode { get { return (string)this["mCode"]; } set { this["mCode"] = value; } }
            public bool IsmCodeNull() { return IsNull("mCode"); }
            public void SetmCodeNull() { this["mCode"] = DBNull.Value; }
            public string mOccurence { get { return (string)this["mOccurence"]; } set { this["mOccurence"] = value; } }
            public bool IsmOccurenceNull() { return IsNull("mOccurence"); }
            public void SetmOccurenceNull() { this["mOccurence"] = DBNull.Value; }
            /// <summary>
            /// A bool property cannot carry null, so SetmIsTopProtocolNull is the only way to store
            /// a missing flag, and IsmIsTopProtocolNull the only way to detect one before the cast
            /// throws.
            /// </summary>
            public bool mIsTopProtocol { get { return (bool)this["mIsTopProtocol"]; } set { this["mIsTopProtocol"] = value; } }
            public bool IsmIsTopProtocolNull() { return IsNull("mIsTopProtocol"); }
            public void SetmIsTopProtocolNull() { this["mIsTopProtocol"] = DBNull.Value; }
            /// <summary>
            /// The same rule applies to this Guid column: there is no null Guid, so an absent
            /// reference must be written with SetrExtendsProtocolNull and tested with
            /// IsrExtendsProtocolNull.
            /// </summary>
            public Guid rExtendsProtocol { get { return (Guid)this["rExtendsProtocol"]; } set { this["rExtendsProtocol"] = value; } }
            public bool IsrExtendsProtocolNull() { return IsNull("rExtendsProtocol"); }
            public void SetrExtendsProtocolNull() { this["rExtendsProtocol"] = DBNull.Value; }
            public string mSimpleProperties { get { return (string)this["mSimpleProperties"]; } set { this["mSimpleProperties"] = value; } }
            public bool IsmSimplePropertiesNull() { return IsNull("mSimpleProperties"); }
            public void SetmSimplePropertiesNull() { this["mSimpleProperties"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
            public string mActivationRule { get { return (string)this["mActivationRule"]; } set { this["mActivationRule"] = value; } }
            public bool IsmActivationRuleNull() { return IsNull("mActivationRule"); }
            public void SetmActivationRuleNull() { this["mActivationRule"] = DBNull.Value; }
            public bool mIsNested { get { return (bool)this["mIsNested"]; } set { this["mIsNested"] = value; } }
            public bool IsmIsNestedNull() { return IsNull("mIsNested"); }
            public void SetmIsNestedNull() { this["mIsNested"] = DBNull.Value; }
            public string mGetExpression { get { return (string)this["mGetExpression"]; } set { this["mGetExpression"] = value; } }
            public bool IsmGetExpressionNull() { return IsNull("mGetExpression"); }
            public void SetmGetExpressionNull() { this["mGetExpression"] = DBNull.Value; }
            public bool mIsAttribute { get { return (bool)this["mIsAttribute"]; } set { this["mIsAttribute"] = value; } }
            public bool IsmIsAttributeNull() { return IsNull("mIsAttribute"); }
            public void SetmIsAttributeNull() { this["mIsAttribute"] = DBNull.Value; }
            public string mSetExpression { get { return (string)this["mSetExpression"]; } set { this["mSetExpression"] = value; } }
            public bool IsmSetExpressionNull() { return IsNull("mSetExpression"); }
            public void SetmSetExpressionNull() { this["mSetExpression"] = DBNull.Value; }
            /// <summary>
            /// C_OID is the column FindByC_OID searches. Giving an attached row a value another row
            /// already has, or nulling it while it is the primary key, makes the table reject the
            /// change.
            /// </summary>
            public Guid C_OID { get { return (Guid)this["C_OID"]; } set { this["C_OID"] = value; } }
            public bool IsC_OIDNull() { return IsNull("C_OID"); }
            public void SetC_OIDNull() { this["C_OID"] = DBNull.Value; }
            public string C_UID { get { return (string)this["C_UID"]; } set { this["C_UID"] = value; } }
            public bool IsC_UIDNull() { return IsNull("C_UID"); }
            public void SetC_UIDNull() { this["C_UID"] = DBNull.Value; }
            /// <summary>
            /// The getter casts the stored object to byte[], so a column holding DBNull throws
            /// rather than returning null.
            /// </summary>
            public byte[] C_TSTAMP { get { return (byte[])this["C_TSTAMP"]; } set { this["C_TSTAMP"] = value; } }
            public bool IsC_TSTAMPNull() { return IsNull("C_TSTAMP"); }
            public void SetC_TSTAMPNull() { this["C_TSTAMP"] = DBNull.Value; }
        }

        /// <summary>
        /// The same instance as Tables[1]; it is assigned only in the constructor.
        /// </summary>
        public CProtocolReferenceDataTable CProtocolReferenceTable { get; }

        /// <summary>
        /// Seven-column table keyed by C_OID. Its rows carry the Guid columns rParent and
        /// rReferredProtocol and an int mParentVersionNo. This constructor adds no DataRelation or
        /// constraint, so nothing in this data set checks that those Guids match rows of
        /// CProtocolTable.
        /// </summary>
        public class CProtocolReferenceDataTable : TypedTable<CProtocolReference> {
            /// <summary>
            /// The key and the lookup helpers follow the same rules as CProtocolDataTable. The
            /// names here must match the strings the CProtocolReference properties index by.
            /// </summary>
            public CProtocolReferenceDataTable() : base("CProtocolReference", "C_OID", ("rParent", typeof(Guid)), ("rReferredProtocol", typeof(Guid)), ("mTypeCode", typeof(string)), ("mParentVersionNo", typeof(int)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CProtocolReference(builder); }
            public DataColumn rParentColumn { get { return Columns["rParent"]; } }
            public DataColumn rReferredProtocolColumn { get { return Columns["rReferredProtocol"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn mParentVersionNoColumn { get { return Columns["mParentVersionNo"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// Returns null when no row has this C_OID, so callers must check the result before
            /// using it.
            /// </summary>
            public CProtocolReference FindByC_OID(Guid C_OID) { return (CProtocolReference)Rows.Find(C_OID); }
            public CProtocolReference NewCProtocolReference() { return (CProtocolReference)NewRow(); }
            public void AddCProtocolReference(CProtocolReference row) { Rows.Add(row); }
            /// <summary>
            /// Removes the row outright, like RemoveCProtocol, so the removal is not kept as a
            /// pending deletion.
            /// </summary>
            public void RemoveCProtocolReference(CProtocolReference row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Typed CProtocolReference row. Reading a column that holds DBNull throws on the cast, so
        /// check the matching Is…Null method first.
        /// </summary>
        public class CProtocolReference : DataRow {
            internal CProtocolReference(DataRowBuilder builder) : base(builder) { }
            public Guid rParent { get { return (Guid)this["rParent"]; } set { this["rParent"] = value; } }
            public bool IsrParentNull() { return IsNull("rParent"); }
            public void SetrParentNull() { this["rParent"] = DBNull.Value; }
            public Guid rReferredProtocol { get { return (Guid)this["rReferredProtocol"]; } set { this["rReferredProtocol"] = value; } }
            public bool IsrReferredProtocolNull() { return IsNull("rReferredProtocol"); }
            public void SetrReferredProtocolNull() { this["rReferredProtocol"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
            /// <summary>
            /// Reading this int when the column is null throws, so IsmParentVersionNoNull must be
            /// checked before the value is used as a number.
            /// </summary>
            public int mParentVersionNo { get { return (int)this["mParentVersionNo"]; } set { this["mParentVersionNo"] = value; } }
            public bool IsmParentVersionNoNull() { return IsNull("mParentVersionNo"); }
            public void SetmParentVersionNoNull() { this["mParentVersionNo"] = DBNull.Value; }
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
        /// The same instance as Tables[2]. Unlike the other table properties, its name has no Table
        /// suffix.
        /// </summary>
        public R_Protocol_applicableConceptsDataTable R_Protocol_applicableConcepts { get; }

        /// <summary>
        /// Passes null where the entity tables pass "C_OID" and offers no FindBy method. Rows must
        /// therefore be found by scanning Rows or with Select, and nothing here stops two rows from
        /// carrying the same rProtocol and rApplicableConcept pair.
        /// </summary>
        public class R_Protocol_applicableConceptsDataTable : TypedTable<R_Protocol_applicableConceptsRow> {
            public R_Protocol_applicableConceptsDataTable() : base("R_Protocol_applicableConcepts", null, ("rProtocol", typeof(Guid)), ("rApplicableConcept", typeof(Guid)), ("mTypeCode", typeof(string))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new R_Protocol_applicableConceptsRow(builder); }
            public DataColumn rProtocolColumn { get { return Columns["rProtocol"]; } }
            public DataColumn rApplicableConceptColumn { get { return Columns["rApplicableConcept"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            /// <summary>
            /// The row stays detached until AddR_Protocol_applicableConceptsRow puts it in Rows.
            /// </summary>
            public R_Protocol_applicableConceptsRow NewR_Protocol_applicableConceptsRow() { return (R_Protocol_applicableConceptsRow)NewRow(); }
            public void AddR_Protocol_applicableConceptsRow(R_Protocol_applicableConceptsRow row) { Rows.Add(row); }
            /// <summary>
            /// Removes the row outright rather than marking it deleted.
            /// </summary>
            public void RemoveR_Protocol_applicableConceptsRow(R_Protocol_applicableConceptsRow row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Typed link row holding two Guids and a type code. Each getter throws on DBNull, so check
        /// the Is…Null method first.
        /// </summary>
        public class R_Protocol_applicableConceptsRow : DataRow {
            internal R_Protocol_applicableConceptsRow(DataRowBuilder builder) : base(builder) { }
            public Guid rProtocol { get { return (Guid)this["rProtocol"]; } set { this["rProtocol"] = value; } }
            public bool IsrProtocolNull() { return IsNull("rProtocol"); }
            public void SetrProtocolNull() { this["rProtocol"] = DBNull.Value; }
            public Guid rApplicableConcept { get { return (Guid)this["rApplicableConcept"]; } set { this["rApplicableConcept"] = value; } }
            public bool IsrApplicableConceptNull() { return IsNull("rApplicableConcept"); }
            public void SetrApplicableConceptNull() { this["rApplicableConcept"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
        }

        /// <summary>
        /// The same instance as Tables[3]; it is assigned only in the constructor.
        /// </summary>
        public R_Protocol_applicableTypesDataTable R_Protocol_applicableTypes { get; }

        /// <summary>
        /// Same layout as the applicable-concepts table, except the second Guid column is
        /// rApplicableTypes. It gets no key column name and no Find helper, so duplicate pairs are
        /// accepted and lookups must scan the rows.
        /// </summary>
        public class R_Protocol_applicableTypesDataTable : TypedTable<R_Protocol_applicableTypesRow> {
            public R_Protocol_applicableTypesDataTable() : base("R_Protocol_applicableTypes", null, ("rProtocol", typeof(Guid)), ("rApplicableTypes", typeof(Guid)), ("mTypeCode", typeof(string))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new R_Protocol_applicableTypesRow(builder); }
            public DataColumn rProtocolColumn { get { return Columns["rProtocol"]; } }
            public DataColumn rApplicableTypesColumn { get { return Columns["rApplicableTypes"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public R_Protocol_applicableTypesRow NewR_Protocol_applicableTypesRow() { return (R_Protocol_applicableTypesRow)NewRow(); }
            public void AddR_Protocol_applicableTypesRow(R_Protocol_applicableTypesRow row) { Rows.Add(row); }
            /// <summary>
            /// Removes the row outright, so no pending deletion is left for a later update.
            /// </summary>
            public void RemoveR_Protocol_applicableTypesRow(R_Protocol_applicableTypesRow row) { Rows.Remove(row); }
        }

        /// <summary>
        /// Typed link row for the applicable-types table. The Guid getters cast the stored object,
        /// so a DBNull column throws unless IsrProtocolNull or IsrApplicableTypesNull is checked
        /// first.
        /// </summary>
        public class R_Protocol_applicableTypesRow : DataRow {
            internal R_Protocol_applicableTypesRow(DataRowBuilder builder) : base(builder) { }
            public Guid rProtocol { get { return (Guid)this["rProtocol"]; } set { this["rProtocol"] = value; } }
            public bool IsrProtocolNull() { return IsNull("rProtocol"); }
            public void SetrProtocolNull() { this["rProtocol"] = DBNull.Value; }
            public Guid rApplicableTypes { get { return (Guid)this["rApplicableTypes"]; } set { this["rApplicableTypes"] = value; } }
            public bool IsrApplicableTypesNull() { return IsNull("rApplicableTypes"); }
            public void SetrApplicableTypesNull() { this["rApplicableTypes"] = DBNull.Value; }
            public string mTypeCode { get { return (string)this["mTypeCode"]; } set { this["mTypeCode"] = value; } }
            public bool IsmTypeCodeNull() { return IsNull("mTypeCode"); }
            public void SetmTypeCodeNull() { this["mTypeCode"] = DBNull.Value; }
        }
    }
}
