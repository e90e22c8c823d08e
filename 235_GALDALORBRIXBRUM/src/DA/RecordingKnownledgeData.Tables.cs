/*
 * Builds the RecordingKnownledgeData data set. The constructor creates one typed table per entity
 * or link, adds each to Tables and keeps it in a get-only property, so each property and the
 * Tables collection always refer to the same instance. Each nested table class passes TypedTable
 * its name, an optional key column, and its columns as name and type pairs. It overrides
 * NewRowFromBuilder so that NewRow yields the matching typed row, and it exposes column accessors
 * with New, Add and Remove helpers. Tables named with a C prefix add a FindByC_OID lookup. Tables
 * named with an R prefix pass null for the key and are searched by scanning.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Typed data set RecordingKnownledgeData (its designer file was not shipped): the tables, columns and rows the mappers use.
    /// </summary>
    [Serializable]
    public partial class RecordingKnownledgeData : DataSet {
        /// <summary>
        /// Tables.Add throws DuplicateNameException when two tables share a name, and
        /// ArgumentException when a table already belongs to another DataSet. Each table is
        /// therefore created fresh here, and the twelve names must stay distinct. No DataRelation
        /// or constraint between tables is added here, so a Guid link column is resolved by a
        /// lookup such as FindByC_OID, not by navigation.
        /// </summary>
        public RecordingKnownledgeData() {
            DataSetName = "RecordingKnownledgeData";
            // The assignment inside the Add call gives the property the same object that Tables
            // holds. CRecordingConceptDataTable runs its own BeginInit, InitClass and EndInit, so
            // its columns exist before it joins the set.
            Tables.Add(CRecordingConceptTable = new CRecordingConceptDataTable());
            Tables.Add(R_PartyType_protocolsTable = new R_PartyType_protocolsDataTable());
            Tables.Add(CAssociativeFunctionTable = new CAssociativeFunctionDataTable());
            Tables.Add(CPhenomenonTypeTable = new CPhenomenonTypeDataTable());
            Tables.Add(CUnitTable = new CUnitDataTable());
            Tables.Add(CConversionRatioTable = new CConversionRatioDataTable());
            Tables.Add(CRecordingProtocolTable = new CRecordingProtocolDataTable());
            Tables.Add(RRecordingConcept_superTypeTable = new RRecordingConcept_superTypeDataTable());
            Tables.Add(RQualitativeRecordingProtocol_possibleRecordingConceptTable = new RQualitativeRecordingProtocol_possibleRecordingConceptDataTable());
            Tables.Add(RTypeRecordingProtocol_possibleTypes = new RTypeRecordingProtocol_possibleTypesDataTable());
            Tables.Add(RAssociativeFunction_argumentsTable = new RAssociativeFunction_argumentsDataTable());
            Tables.Add(CProtocolReferenceTable = new CProtocolReferenceDataTable());
        }

        /// <summary>
        /// Get-only auto-properties can be assigned only in the constructor, so each table
        /// reference is fixed for the life of the set.
        /// </summary>
        public CRecordingConceptDataTable CRecordingConceptTable { get; }

        public R_PartyType_protocolsDataTable R_PartyType_protocolsTable { get; }

        public CAssociativeFunctionDataTable CAssociativeFunctionTable { get; }

        public class CAssociativeFunctionDataTable : TypedTable<CAssociativeFunction> {
            /// <summary>
            /// The base arguments are the table name, the column FindByC_OID searches, and the
            /// (name, type) pairs that define the columns. The names in these pairs are the same
            /// strings the column accessors below look up, so renaming a column means changing both
            /// places.
            /// </summary>
            public CAssociativeFunctionDataTable() : base("CAssociativeFunction", "C_OID", ("mName", typeof(string)), ("mTypeCode", typeof(string)), ("mNc", typeof(bool)), ("mIntLowerBound", typeof(int)), ("mIntUpperBound", typeof(int)), ("mDateLowerBound", typeof(DateTime)), ("mDateUpperBound", typeof(DateTime)), ("mRealLowerBound", typeof(decimal)), ("mRealUpperBound", typeof(decimal)), ("rPhenomenonType", typeof(Guid)), ("rProduct", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            /// <summary>
            /// NewRow calls this override, which is why NewCAssociativeFunction can cast its
            /// result. Returning any other row type would make that cast throw
            /// InvalidCastException.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CAssociativeFunction(builder); }
            /// <summary>
            /// Each accessor looks the column up by name on every call. DataColumnCollection's
            /// string indexer returns null when no column has that name, and passing that null
            /// column to a row indexer then throws.
            /// </summary>
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn mNcColumn { get { return Columns["mNc"]; } }
            public DataColumn mIntLowerBoundColumn { get { return Columns["mIntLowerBound"]; } }
            public DataColumn mIntUpperBoundColumn { get { return Columns["mIntUpperBound"]; } }
            public DataColumn mDateLowerBoundColumn { get { return Columns["mDateLowerBound"]; } }
            public DataColumn mDateUpperBoundColumn { get { return Columns["mDateUpperBound"]; } }
            public DataColumn mRealLowerBoundColumn { get { return Columns["mRealLowerBound"]; } }
            public DataColumn mRealUpperBoundColumn { get { return Columns["mRealUpperBound"]; } }
            public DataColumn rPhenomenonTypeColumn { get { return Columns["rPhenomenonType"]; } }
            public DataColumn rProductColumn { get { return Columns["rProduct"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// DataRowCollection.Find searches the primary key and returns null when no row
            /// matches, so callers must test the result. It throws MissingPrimaryKeyException on a
            /// table without a primary key, so this lookup relies on C_OID having been made the
            /// key.
            /// </summary>
            public CAssociativeFunction FindByC_OID(Guid C_OID) { return (CAssociativeFunction)Rows.Find(C_OID); }
            /// <summary>
            /// The new row is detached. Its fields start at the column defaults, and it is not
            /// visible to FindByC_OID until AddCAssociativeFunction adds it.
            /// </summary>
            public CAssociativeFunction NewCAssociativeFunction() { return (CAssociativeFunction)NewRow(); }
            /// <summary>
            /// Adding a row whose C_OID is already present violates the key and throws
            /// ConstraintException. Adding a row created by another table throws ArgumentException.
            /// </summary>
            public void AddCAssociativeFunction(CAssociativeFunction row) { Rows.Add(row); }
            /// <summary>
            /// Rows.Remove acts as Delete followed by AcceptChanges, so the row leaves the
            /// collection outright and no Deleted-state row is kept to record the removal. Calling
            /// Delete on the row instead leaves it marked as Deleted until changes are accepted.
            /// </summary>
            public void RemoveCAssociativeFunction(CAssociativeFunction row) { Rows.Remove(row); }
        }

        public CPhenomenonTypeDataTable CPhenomenonTypeTable { get; }

        public class CPhenomenonTypeDataTable : TypedTable<CPhenomenonType> {
            /// <summary>
            /// rUnit is a plain Guid column. A CPhenomenonType row is tied to a unit only by
            /// whatever value the caller stores there.
            /// </summary>
            public CPhenomenonTypeDataTable() : base("CPhenomenonType", "C_OID", ("mName", typeof(string)), ("rUnit", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[])), ("mCode", typeof(string))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CPhenomenonType(builder); }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn rUnitColumn { get { return Columns["rUnit"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            public DataColumn mCodeColumn { get { return Columns["mCode"]; } }
            /// <summary>
            /// Returns null for an unknown C_OID instead of throwing, so a missing phenomenon type
            /// shows up as null at the caller.
            /// </summary>
            public CPhenomenonType FindByC_OID(Guid C_OID) { return (CPhenomenonType)Rows.Find(C_OID); }
            public CPhenomenonType NewCPhenomenonType() { return (CPhenomenonType)NewRow(); }
            public void AddCPhenomenonType(CPhenomenonType row) { Rows.Add(row); }
            public void RemoveCPhenomenonType(CPhenomenonType row) { Rows.Remove(row); }
        }

        public CUnitDataTable CUnitTable { get; }

        public class CUnitDataTable : TypedTable<CUnit> {
            /// <summary>
            /// mMultiple is decimal, so values read through a row must be unboxed as decimal.
            /// </summary>
            public CUnitDataTable() : base("CUnit", "C_OID", ("mName", typeof(string)), ("mDescription", typeof(string)), ("mTypeCode", typeof(string)), ("mMultiple", typeof(decimal)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[])), ("mCode", typeof(string))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CUnit(builder); }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mDescriptionColumn { get { return Columns["mDescription"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn mMultipleColumn { get { return Columns["mMultiple"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            public DataColumn mCodeColumn { get { return Columns["mCode"]; } }
            public CUnit FindByC_OID(Guid C_OID) { return (CUnit)Rows.Find(C_OID); }
            public CUnit NewCUnit() { return (CUnit)NewRow(); }
            public void AddCUnit(CUnit row) { Rows.Add(row); }
            public void RemoveCUnit(CUnit row) { Rows.Remove(row); }
        }

        public CConversionRatioDataTable CConversionRatioTable { get; }

        public class CConversionRatioDataTable : TypedTable<CConversionRatio> {
            /// <summary>
            /// mNumber is the only double column in the set; the bound and multiple columns
            /// elsewhere use decimal. Reading it through a row needs a double cast, because
            /// unboxing it to decimal throws InvalidCastException.
            /// </summary>
            public CConversionRatioDataTable() : base("CConversionRatio", "C_OID", ("mNumber", typeof(double)), ("rToUnit", typeof(Guid)), ("rFromUnit", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[]))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CConversionRatio(builder); }
            public DataColumn mNumberColumn { get { return Columns["mNumber"]; } }
            public DataColumn rToUnitColumn { get { return Columns["rToUnit"]; } }
            public DataColumn rFromUnitColumn { get { return Columns["rFromUnit"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            /// <summary>
            /// A conversion ratio is reached either by its own C_OID here or, for a given pair of
            /// unit Guids, by scanning rows and comparing rFromUnit and rToUnit.
            /// </summary>
            public CConversionRatio FindByC_OID(Guid C_OID) { return (CConversionRatio)Rows.Find(C_OID); }
            public CConversionRatio NewCConversionRatio() { return (CConversionRatio)NewRow(); }
            public void AddCConversionRatio(CConversionRatio row) { Rows.Add(row); }
            public void RemoveCConversionRatio(CConversionRatio row) { Rows.Remove(row); }
        }

        public CRecordingProtocolDataTable CRecordingProtocolTable { get; }

        public class CRecordingProtocolDataTable : TypedTable<CRecordingProtocol> {
            /// <summary>
            /// The widest table, with twenty-nine columns: C_OID is the eighth, and the versioning
            /// columns (mVersionNo, three DateTime stamps, mIsOpenForEditing, mMaturityLevel,
            /// mVersionLabel) come before mRecordingType at the end. The names must match the
            /// accessor strings exactly, including the spelling mOccurence.
            /// </summary>
            public CRecordingProtocolDataTable() : base("CRecordingProtocol", "C_OID", ("mName", typeof(string)), ("mCode", typeof(string)), ("mDescription", typeof(string)), ("mTypeCode", typeof(string)), ("rProtocol", typeof(Guid)), ("rPossibleRecordingConcept", typeof(Guid)), ("rPossiblePhenomenonType", typeof(Guid)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[])), ("mOccurence", typeof(string)), ("mName2", typeof(string)), ("mName3", typeof(string)), ("mSetExpression", typeof(string)), ("mGetExpression", typeof(string)), ("mActivationRule", typeof(string)), ("mIsAttribute", typeof(bool)), ("mIsNested", typeof(bool)), ("mIsTopProtocol", typeof(bool)), ("mSimpleProperties", typeof(string)), ("rExtendsProtocol", typeof(Guid)), ("mVersionNo", typeof(int)), ("mVersionCreated", typeof(DateTime)), ("mVersionModified", typeof(DateTime)), ("mVersionCheckedIn", typeof(DateTime)), ("mIsOpenForEditing", typeof(bool)), ("mMaturityLevel", typeof(int)), ("mVersionLabel", typeof(string)), ("mRecordingType", typeof(string))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CRecordingProtocol(builder); }
            public DataColumn mNameColumn { get { return Columns["mName"]; } }
            public DataColumn mCodeColumn { get { return Columns["mCode"]; } }
            public DataColumn mDescriptionColumn { get { return Columns["mDescription"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn rProtocolColumn { get { return Columns["rProtocol"]; } }
            public DataColumn rPossibleRecordingConceptColumn { get { return Columns["rPossibleRecordingConcept"]; } }
            public DataColumn rPossiblePhenomenonTypeColumn { get { return Columns["rPossiblePhenomenonType"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            public DataColumn mOccurenceColumn { get { return Columns["mOccurence"]; } }
            public DataColumn mName2Column { get { return Columns["mName2"]; } }
            public DataColumn mName3Column { get { return Columns["mName3"]; } }
            public DataColumn mSetExpressionColumn { get { return Columns["mSetExpression"]; } }
            public DataColumn mGetExpressionColumn { get { return Columns["mGetExpression"]; } }
            public DataColumn mActivationRuleColumn { get { return Columns["mActivationRule"]; } }
            public DataColumn mIsAttributeColumn { get { return Columns["mIsAttribute"]; } }
            public DataColumn mIsNestedColumn { get { return Columns["mIsNested"]; } }
            public DataColumn mIsTopProtocolColumn { get { return Columns["mIsTopProtocol"]; } }
            public DataColumn mSimplePropertiesColumn { get { return Columns["mSimpleProperties"]; } }
            /// <summary>
            /// rExtendsProtocol is a Guid like the other r columns; following it to another row
            /// takes an explicit lookup.
            /// </summary>
            public DataColumn rExtendsProtocolColumn { get { return Columns["rExtendsProtocol"]; } }
            public DataColumn mVersionNoColumn { get { return Columns["mVersionNo"]; } }
            public DataColumn mVersionCreatedColumn { get { return Columns["mVersionCreated"]; } }
            public DataColumn mVersionModifiedColumn { get { return Columns["mVersionModified"]; } }
            public DataColumn mVersionCheckedInColumn { get { return Columns["mVersionCheckedIn"]; } }
            public DataColumn mIsOpenForEditingColumn { get { return Columns["mIsOpenForEditing"]; } }
            public DataColumn mMaturityLevelColumn { get { return Columns["mMaturityLevel"]; } }
            public DataColumn mVersionLabelColumn { get { return Columns["mVersionLabel"]; } }
            public DataColumn mRecordingTypeColumn { get { return Columns["mRecordingType"]; } }
            /// <summary>
            /// The same Find rules apply as for the other keyed tables: null on no match, and the
            /// lookup uses the C_OID key.
            /// </summary>
            public CRecordingProtocol FindByC_OID(Guid C_OID) { return (CRecordingProtocol)Rows.Find(C_OID); }
            public CRecordingProtocol NewCRecordingProtocol() { return (CRecordingProtocol)NewRow(); }
            public void AddCRecordingProtocol(CRecordingProtocol row) { Rows.Add(row); }
            public void RemoveCRecordingProtocol(CRecordingProtocol row) { Rows.Remove(row); }
        }

        public RRecordingConcept_superTypeDataTable RRecordingConcept_superTypeTable { get; }

        public class RRecordingConcept_superTypeDataTable : TypedTable<RRecordingConcept_superType> {
            /// <summary>
            /// null is passed for the key column, so no FindBy helper exists and Rows.Find is not
            /// usable for this table. Rows are found with Select on rSubType or rSuperType, or by
            /// scanning Rows.
            /// </summary>
            public RRecordingConcept_superTypeDataTable() : base("RRecordingConcept_superType", null, ("rSubType", typeof(Guid)), ("rSuperType", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRecordingConcept_superType(builder); }
            public DataColumn rSubTypeColumn { get { return Columns["rSubType"]; } }
            public DataColumn rSuperTypeColumn { get { return Columns["rSuperType"]; } }
            public RRecordingConcept_superType NewRRecordingConcept_superType() { return (RRecordingConcept_superType)NewRow(); }
            public void AddRRecordingConcept_superType(RRecordingConcept_superType row) { Rows.Add(row); }
            public void RemoveRRecordingConcept_superType(RRecordingConcept_superType row) { Rows.Remove(row); }
        }

        public RQualitativeRecordingProtocol_possibleRecordingConceptDataTable RQualitativeRecordingProtocol_possibleRecordingConceptTable { get; }

        public class RQualitativeRecordingProtocol_possibleRecordingConceptDataTable : TypedTable<RQualitativeRecordingProtocol_possibleRecordingConcept> {
            /// <summary>
            /// A link table with two Guid columns and no key, searched by scanning in the same way
            /// as RRecordingConcept_superType.
            /// </summary>
            public RQualitativeRecordingProtocol_possibleRecordingConceptDataTable() : base("RQualitativeRecordingProtocol_possibleRecordingConcept", null, ("rQualitativeRecordingProtocol", typeof(Guid)), ("rPossibleRecordingConcept", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RQualitativeRecordingProtocol_possibleRecordingConcept(builder); }
            public DataColumn rQualitativeRecordingProtocolColumn { get { return Columns["rQualitativeRecordingProtocol"]; } }
            public DataColumn rPossibleRecordingConceptColumn { get { return Columns["rPossibleRecordingConcept"]; } }
            public RQualitativeRecordingProtocol_possibleRecordingConcept NewRQualitativeRecordingProtocol_possibleRecordingConcept() { return (RQualitativeRecordingProtocol_possibleRecordingConcept)NewRow(); }
            public void AddRQualitativeRecordingProtocol_possibleRecordingConcept(RQualitativeRecordingProtocol_possibleRecordingConcept row) { Rows.Add(row); }
            public void RemoveRQualitativeRecordingProtocol_possibleRecordingConcept(RQualitativeRecordingProtocol_possibleRecordingConcept row) { Rows.Remove(row); }
        }

        public RTypeRecordingProtocol_possibleTypesDataTable RTypeRecordingProtocol_possibleTypes { get; }

        public class RTypeRecordingProtocol_possibleTypesDataTable : TypedTable<RTypeRecordingProtocol_possibleTypesRow> {
            /// <summary>
            /// Unlike the other link tables, its row type carries a Row suffix, and it holds a
            /// third, string column mTypeCode alongside its two Guid columns.
            /// </summary>
            public RTypeRecordingProtocol_possibleTypesDataTable() : base("RTypeRecordingProtocol_possibleTypes", null, ("rTypeRecordingProtocol", typeof(Guid)), ("rPossibleTypes", typeof(Guid)), ("mTypeCode", typeof(string))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RTypeRecordingProtocol_possibleTypesRow(builder); }
            public DataColumn rTypeRecordingProtocolColumn { get { return Columns["rTypeRecordingProtocol"]; } }
            public DataColumn rPossibleTypesColumn { get { return Columns["rPossibleTypes"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public RTypeRecordingProtocol_possibleTypesRow NewRTypeRecordingProtocol_possibleTypesRow() { return (RTypeRecordingProtocol_possibleTypesRow)NewRow(); }
            public void AddRTypeRecordingProtocol_possibleTypesRow(RTypeRecordingProtocol_possibleTypesRow row) { Rows.Add(row); }
            public void RemoveRTypeRecordingProtocol_possibleTypesRow(RTypeRecordingProtocol_possibleTypesRow row) { Rows.Remove(row); }
        }

        public RAssociativeFunction_argumentsDataTable RAssociativeFunction_argumentsTable { get; }

        public class RAssociativeFunction_argumentsDataTable : TypedTable<RAssociativeFunction_arguments> {
            /// <summary>
            /// Each row joins one associative function to one argument Guid. A function with
            /// several arguments therefore has one row per argument, and a function's arguments are
            /// gathered by scanning rows on rAssociativeFunction.
            /// </summary>
            public RAssociativeFunction_argumentsDataTable() : base("RAssociativeFunction_arguments", null, ("rAssociativeFunction", typeof(Guid)), ("rArguments", typeof(Guid))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RAssociativeFunction_arguments(builder); }
            public DataColumn rAssociativeFunctionColumn { get { return Columns["rAssociativeFunction"]; } }
            public DataColumn rArgumentsColumn { get { return Columns["rArguments"]; } }
            public RAssociativeFunction_arguments NewRAssociativeFunction_arguments() { return (RAssociativeFunction_arguments)NewRow(); }
            public void AddRAssociativeFunction_arguments(RAssociativeFunction_arguments row) { Rows.Add(row); }
            public void RemoveRAssociativeFunction_arguments(RAssociativeFunction_arguments row) { Rows.Remove(row); }
        }

        public CProtocolReferenceDataTable CProtocolReferenceTable { get; }

        public class CProtocolReferenceDataTable : TypedTable<CProtocolReference> {
            /// <summary>
            /// Keyed by C_OID like the C tables, so it gets FindByC_OID even though it also carries
            /// the two Guid link columns rParent and rReferredProtocol, plus the int
            /// mParentVersionNo.
            /// </summary>
            public CProtocolReferenceDataTable() : base("CProtocolReference", "C_OID", ("rParent", typeof(Guid)), ("rReferredProtocol", typeof(Guid)), ("mTypeCode", typeof(string)), ("C_OID", typeof(Guid)), ("C_UID", typeof(string)), ("C_TSTAMP", typeof(byte[])), ("mParentVersionNo", typeof(int))) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CProtocolReference(builder); }
            public DataColumn rParentColumn { get { return Columns["rParent"]; } }
            public DataColumn rReferredProtocolColumn { get { return Columns["rReferredProtocol"]; } }
            public DataColumn mTypeCodeColumn { get { return Columns["mTypeCode"]; } }
            public DataColumn C_OIDColumn { get { return Columns["C_OID"]; } }
            public DataColumn C_UIDColumn { get { return Columns["C_UID"]; } }
            public DataColumn C_TSTAMPColumn { get { return Columns["C_TSTAMP"]; } }
            public DataColumn mParentVersionNoColumn { get { return Columns["mParentVersionNo"]; } }
            public CProtocolReference FindByC_OID(Guid C_OID) { return (CProtocolReference)Rows.Find(C_OID); }
            /// <summary>
            /// As with the other New helpers, the row stays detached and unkeyed until
            /// AddCProtocolReference puts it into Rows.
            /// </summary>
            public CProtocolReference NewCProtocolReference() { return (CProtocolReference)NewRow(); }
            public void AddCProtocolReference(CProtocolReference row) { Rows.Add(row); }
            public void RemoveCProtocolReference(CProtocolReference row) { Rows.Remove(row); }
        }
    }
}
