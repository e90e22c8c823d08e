/*
 * Defines two strongly typed DataTable classes nested in the RecordingKnownledgeData DataSet. The
 * first holds concept rows with 21 typed columns keyed by a Guid in C_OID. The second holds
 * three-column rows that pair two Guids with a protocol type code. Each table keeps private
 * DataColumn fields: InitClass fills them when it builds the schema, InitVars rebinds them by
 * column name after deserialization or cloning, and the public column properties hand them out.
 * NewRowFromBuilder makes NewRow produce the typed row classes, which lets the Add, New, Find and
 * indexer members cast, and row change and delete notifications are relayed to typed events after
 * the base handlers run.
 */
#pragma warning disable 1591

namespace GALDALOR.BRIX.BRUM.DA {
    public partial class RecordingKnownledgeData : global::System.Data.DataSet {
        public partial class CRecordingConceptDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            /// <summary>
            /// Builds a table that takes its settings from an existing DataTable. The name, prefix
            /// and minimum capacity are always copied. Case sensitivity, locale and namespace are
            /// copied only when the source differs from its own DataSet; otherwise the new table
            /// keeps whatever it inherits. The source must belong to a DataSet, because every
            /// comparison reads table.DataSet and a detached table would throw a
            /// NullReferenceException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal CRecordingConceptDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their string names rather than by reference, so two
                // CultureInfo objects for the same culture count as equal and the locale is not
                // copied.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            /// <summary>
            /// Used on deserialization: the base constructor restores columns and rows from the
            /// serialized data. InitVars then points the typed column fields at those restored
            /// columns, since InitClass does not run on this path.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected CRecordingConceptDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            /// <summary>
            /// Each column property returns the field that InitClass or InitVars set. If no column
            /// with the expected name existed when InitVars ran, the field, and so the property, is
            /// null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mNameColumn {
                get {
                    return this.columnmName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mDescriptionColumn {
                get {
                    return this.columnmDescription;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mTypeCodeColumn {
                get {
                    return this.columnmTypeCode;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mSeverityColumn {
                get {
                    return this.columnmSeverity;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mNChildrenColumn {
                get {
                    return this.columnmNChildren;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mPathColumn {
                get {
                    return this.columnmPath;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mLevelColumn {
                get {
                    return this.columnmLevel;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mNCColumn {
                get {
                    return this.columnmNC;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mAffectsConditionColumn {
                get {
                    return this.columnmAffectsCondition;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mColorColumn {
                get {
                    return this.columnmColor;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn rSupertypeColumn {
                get {
                    return this.columnrSupertype;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mIntLowerBoundColumn {
                get {
                    return this.columnmIntLowerBound;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mIntUpperBoundColumn {
                get {
                    return this.columnmIntUpperBound;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mDateLowerBoundColumn {
                get {
                    return this.columnmDateLowerBound;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mDateUpperBoundColumn {
                get {
                    return this.columnmDateUpperBound;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mRealLowerBoundColumn {
                get {
                    return this.columnmRealLowerBound;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mRealUpperBoundColumn {
                get {
                    return this.columnmRealUpperBound;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn rPhenomenonTypeColumn {
                get {
                    return this.columnrPhenomenonType;
                }
            }

            /// <summary>
            /// C_OID is the primary key: InitClass makes it unique and non-null, and FindByC_OID
            /// looks rows up by it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn C_OIDColumn {
                get {
                    return this.columnC_OID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn C_UIDColumn {
                get {
                    return this.columnC_UID;
                }
            }

            /// <summary>
            /// C_TSTAMP is a byte array column with no rule set in InitClass, so it may hold
            /// DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn C_TSTAMPColumn {
                get {
                    return this.columnC_TSTAMP;
                }
            }

            /// <summary>
            /// Count is the number of entries in Rows, which still includes rows marked Deleted
            /// until their changes are accepted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            /// <summary>
            /// The cast relies on NewRowFromBuilder, which makes every row created by this table a
            /// CRecordingConcept. An index outside 0 to Count-1 throws from Rows.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRecordingConcept this[int index] {
                get {
                    return ((CRecordingConcept)(this.Rows[index]));
                }
            }

            /// <summary>
            /// The four events carry the row as a CRecordingConcept together with its
            /// DataRowAction. The OnRow overrides below raise them after the base DataTable events.
            /// </summary>
            public event CRecordingConceptChangeEventHandler CRecordingConceptChanging;

            public event CRecordingConceptChangeEventHandler CRecordingConceptChanged;

            public event CRecordingConceptChangeEventHandler CRecordingConceptDeleting;

            public event CRecordingConceptChangeEventHandler CRecordingConceptDeleted;

            /// <summary>
            /// Takes a row made by NewCRecordingConcept or NewRow of this table. Adding it enforces
            /// the non-null and unique rules set in InitClass.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddCRecordingConcept(CRecordingConcept row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Creates, fills and adds a row in one call. Values go in through ItemArray, so they
            /// are matched to columns purely by position, and this array must stay in the column
            /// order of InitClass. For example, the eleventh value, rSupertype, lands in the
            /// eleventh column created there. Constraint failures, such as a C_OID already in the
            /// table or an mTypeCode longer than 10 characters, surface from this method.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRecordingConcept AddCRecordingConcept(string mName, string mDescription, string mTypeCode, int mSeverity, int mNChildren, byte[] mPath, int mLevel, bool mNC, bool mAffectsCondition, string mColor, System.Guid rSupertype, int mIntLowerBound, int mIntUpperBound, System.DateTime mDateLowerBound, System.DateTime mDateUpperBound, decimal mRealLowerBound, decimal mRealUpperBound, System.Guid rPhenomenonType, System.Guid C_OID, string C_UID, byte[] C_TSTAMP) {
                CRecordingConcept rowCRecordingConcept = ((CRecordingConcept)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        mName,
                        mDescription,
                        mTypeCode,
                        mSeverity,
                        mNChildren,
                        mPath,
                        mLevel,
                        mNC,
                        mAffectsCondition,
                        mColor,
                        rSupertype,
                        mIntLowerBound,
                        mIntUpperBound,
                        mDateLowerBound,
                        mDateUpperBound,
                        mRealLowerBound,
                        mRealUpperBound,
                        rPhenomenonType,
                        C_OID,
                        C_UID,
                        C_TSTAMP};
                // Setting ItemArray checks each value against its column's type and length rules,
                // so a mistyped or overlong value fails here before the row is added.
                rowCRecordingConcept.ItemArray = columnValuesArray;
                // The row only becomes part of the table here. Until then it is detached, and the
                // primary key on C_OID is not checked against existing rows.
                this.Rows.Add(rowCRecordingConcept);
                return rowCRecordingConcept;
            }

            /// <summary>
            /// Looks the row up through Rows.Find, which works because InitClass registered the
            /// C_OID constraint as the primary key. It returns null when no row has that key.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRecordingConcept FindByC_OID(System.Guid C_OID) {
                return ((CRecordingConcept)(this.Rows.Find(new object[] {
                            C_OID})));
            }

            /// <summary>
            /// Enumerates the underlying DataRowCollection, so a foreach over the table yields
            /// DataRow objects, including rows in the Deleted state.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// base.Clone builds the copy through CreateInstance and copies the schema. InitVars
            /// then rebinds the typed fields by name to the clone's own Columns, so the clone's
            /// properties read its own columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone() {
                CRecordingConceptDataTable cln = ((CRecordingConceptDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// DataTable calls this when it needs a fresh table of the same kind, as in Clone, so
            /// copies come out as this typed class rather than a plain DataTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CRecordingConceptDataTable();
            }

            /// <summary>
            /// Looks each column up by name in Columns. The names must match those used in
            /// InitClass exactly, or the field is left null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmTypeCode = base.Columns["mTypeCode"];
                this.columnmSeverity = base.Columns["mSeverity"];
                this.columnmNChildren = base.Columns["mNChildren"];
                this.columnmPath = base.Columns["mPath"];
                this.columnmLevel = base.Columns["mLevel"];
                this.columnmNC = base.Columns["mNC"];
                this.columnmAffectsCondition = base.Columns["mAffectsCondition"];
                this.columnmColor = base.Columns["mColor"];
                this.columnrSupertype = base.Columns["rSupertype"];
                this.columnmIntLowerBound = base.Columns["mIntLowerBound"];
                this.columnmIntUpperBound = base.Columns["mIntUpperBound"];
                this.columnmDateLowerBound = base.Columns["mDateLowerBound"];
                this.columnmDateUpperBound = base.Columns["mDateUpperBound"];
                this.columnmRealLowerBound = base.Columns["mRealLowerBound"];
                this.columnmRealUpperBound = base.Columns["mRealUpperBound"];
                this.columnrPhenomenonType = base.Columns["rPhenomenonType"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Builds the schema from scratch. It adds the 21 columns in a fixed order, which is
            /// also the position order ItemArray uses in AddCRecordingConcept, and then applies
            /// constraints and column rules.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnmName = new global::System.Data.DataColumn("mName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new global::System.Data.DataColumn("mDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmTypeCode = new global::System.Data.DataColumn("mTypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTypeCode);
                this.columnmSeverity = new global::System.Data.DataColumn("mSeverity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSeverity);
                this.columnmNChildren = new global::System.Data.DataColumn("mNChildren", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNChildren);
                this.columnmPath = new global::System.Data.DataColumn("mPath", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPath);
                this.columnmLevel = new global::System.Data.DataColumn("mLevel", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLevel);
                this.columnmNC = new global::System.Data.DataColumn("mNC", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNC);
                this.columnmAffectsCondition = new global::System.Data.DataColumn("mAffectsCondition", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAffectsCondition);
                this.columnmColor = new global::System.Data.DataColumn("mColor", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmColor);
                this.columnrSupertype = new global::System.Data.DataColumn("rSupertype", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrSupertype);
                this.columnmIntLowerBound = new global::System.Data.DataColumn("mIntLowerBound", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIntLowerBound);
                this.columnmIntUpperBound = new global::System.Data.DataColumn("mIntUpperBound", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIntUpperBound);
                this.columnmDateLowerBound = new global::System.Data.DataColumn("mDateLowerBound", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDateLowerBound);
                this.columnmDateUpperBound = new global::System.Data.DataColumn("mDateUpperBound", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDateUpperBound);
                this.columnmRealLowerBound = new global::System.Data.DataColumn("mRealLowerBound", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRealLowerBound);
                this.columnmRealUpperBound = new global::System.Data.DataColumn("mRealUpperBound", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRealUpperBound);
                this.columnrPhenomenonType = new global::System.Data.DataColumn("rPhenomenonType", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrPhenomenonType);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new global::System.Data.DataColumn("C_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new global::System.Data.DataColumn("C_TSTAMP", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // The third argument true makes this constraint the table's primary key, which
                // Rows.Find in FindByC_OID depends on.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("PK_RecordingConcept", new global::System.Data.DataColumn[] {
                                this.columnC_OID}, true));
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnrSupertype}, false));
                // Rows with DBNull in mName, mDescription, mTypeCode, mNC, C_OID or C_UID are
                // rejected. Strings longer than 1000, 10 and 100 characters are rejected in
                // mDescription, mTypeCode and C_UID respectively.
                this.columnmName.AllowDBNull = false;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 1000;
                this.columnmTypeCode.AllowDBNull = false;
                this.columnmTypeCode.MaxLength = 10;
                this.columnmNC.AllowDBNull = false;
                this.columnrSupertype.Unique = true;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.ExtendedProperties.Add("typedName", "CRecordingConcept");
            }

            /// <summary>
            /// Returns a new detached row holding the column defaults. It joins the table only once
            /// it is passed to AddCRecordingConcept.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRecordingConcept NewCRecordingConcept() {
                return ((CRecordingConcept)(this.NewRow()));
            }

            /// <summary>
            /// This override makes NewRow, and so every row of the table, a CRecordingConcept. The
            /// casts in the indexer, the Find method and the event relays depend on that.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CRecordingConcept(builder);
            }

            /// <summary>
            /// Reports the typed row class to the DataTable base, which uses it when it creates
            /// arrays of rows.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(CRecordingConcept);
            }

            /// <summary>
            /// Each relay calls the base handler first, so ordinary RowChanged subscribers run
            /// before the typed event. With no typed subscribers, the null check skips it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CRecordingConceptChanged != null)) {
                    this.CRecordingConceptChanged(this, new CRecordingConceptChangeEvent(((CRecordingConcept)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// The changing event fires before the change is committed, so a subscriber that throws
            /// stops the change.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CRecordingConceptChanging != null)) {
                    this.CRecordingConceptChanging(this, new CRecordingConceptChangeEvent(((CRecordingConcept)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CRecordingConceptDeleted != null)) {
                    this.CRecordingConceptDeleted(this, new CRecordingConceptChangeEvent(((CRecordingConcept)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Deleting fires while the row's values can still be read. By the time Deleted fires,
            /// reading the current values of the row throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CRecordingConceptDeleting != null)) {
                    this.CRecordingConceptDeleting(this, new CRecordingConceptChangeEvent(((CRecordingConcept)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Rows.Remove deletes the row and accepts that change at once, unlike DataRow.Delete,
            /// which only marks it. No pending deletion is left for a later update to send.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void RemoveCRecordingConcept(CRecordingConcept row) {
                this.Rows.Remove(row);
            }

            /// <summary>
            /// Builds the XML schema type used when the table is serialized on its own. The type is
            /// a sequence of any number of XML Schema elements followed by at least one diffgram
            /// element, plus fixed namespace and tableTypeName attributes. It also makes sure the
            /// DataSet's own schema is present in xs, adding it unless a copy that compares equal
            /// is already there.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                // A new DataSet instance is created only to read its Namespace and its
                // serializable schema.
                RecordingKnownledgeData ds = new RecordingKnownledgeData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                // Setting MaxOccurs to decimal.MaxValue is how XmlSchemaAny expresses an unbounded
                // maximum; with MinOccurs 0, this part may also be absent.
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                // MinOccurs 1 makes the diffgram part required, while the schema part above is
                // optional.
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CRecordingConceptDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                // A comparison is needed only when xs already holds a schema for the same target
                // namespace. Otherwise the DataSet schema is simply added below.
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        // The DataSet schema is written once to s1, and each candidate is written
                        // to s2, so the two can be compared as serialized bytes.
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            // s2 is reused for every candidate, so it is truncated first.
                            // Otherwise a candidate's bytes would follow those of the previous
                            // one.
                            s2.SetLength(0);
                            schema.Write(s2);
                            // Equal lengths act as a cheap first filter. Only then are both
                            // streams rewound and compared byte by byte.
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                // The loop body is empty because the condition does the work. It
                                // advances both streams one byte at a time and stops at the end of
                                // s1 or at the first pair of bytes that differ.
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                // Reaching the end of s1 is taken as a match, and the type is
                                // returned without adding the schema again. Otherwise the search
                                // moves on to the next candidate.
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        // Both streams are closed whether the method returns early on a match or
                        // falls through to add the schema.
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                // Reached when no schema with this namespace existed or none compared equal. The
                // DataSet schema is added to xs, and the same type is returned as on the match
                // path.
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class R_PartyType_protocolsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// The three column fields are set by InitClass or InitVars and exposed through the
            /// properties below.
            /// </summary>
            private global::System.Data.DataColumn columnrResponsible;
            
            private global::System.Data.DataColumn columnrProtocol;
            
            private global::System.Data.DataColumn columnmProtocolTypeCode;

            /// <summary>
            /// Sets the table name, then builds the columns and rules inside a BeginInit and
            /// EndInit pair.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public R_PartyType_protocolsDataTable() {
                this.TableName = "R_PartyType_protocols";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Applies the same copying rules as the concept table's constructor. The source table
            /// must also belong to a DataSet here, or reading table.DataSet throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal R_PartyType_protocolsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            /// <summary>
            /// On deserialization the base constructor restores the data, and InitVars rebinds the
            /// three column fields by name.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected R_PartyType_protocolsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn rResponsibleColumn {
                get {
                    return this.columnrResponsible;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn rProtocolColumn {
                get {
                    return this.columnrProtocol;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn mProtocolTypeCodeColumn {
                get {
                    return this.columnmProtocolTypeCode;
                }
            }

            /// <summary>
            /// Counts every entry in Rows, including rows marked Deleted whose changes have not
            /// been accepted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder makes every row of this table an
            /// R_PartyType_protocols.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public R_PartyType_protocols this[int index] {
                get {
                    return ((R_PartyType_protocols)(this.Rows[index]));
                }
            }

            /// <summary>
            /// Raised from the OnRow overrides below after the base DataTable events, with the
            /// typed row and its action.
            /// </summary>
            public event R_PartyType_protocolsChangeEventHandler R_PartyType_protocolsChanging;

            public event R_PartyType_protocolsChangeEventHandler R_PartyType_protocolsChanged;

            public event R_PartyType_protocolsChangeEventHandler R_PartyType_protocolsDeleting;

            public event R_PartyType_protocolsChangeEventHandler R_PartyType_protocolsDeleted;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddR_PartyType_protocols(R_PartyType_protocols row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Values map to columns by position, in the order rResponsible, rProtocol,
            /// mProtocolTypeCode. The table has no key or unique constraint, so the same triple can
            /// be added any number of times.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public R_PartyType_protocols AddR_PartyType_protocols(System.Guid rResponsible, System.Guid rProtocol, string mProtocolTypeCode) {
                R_PartyType_protocols rowR_PartyType_protocols = ((R_PartyType_protocols)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        rResponsible,
                        rProtocol,
                        mProtocolTypeCode};
                rowR_PartyType_protocols.ItemArray = columnValuesArray;
                this.Rows.Add(rowR_PartyType_protocols);
                return rowR_PartyType_protocols;
            }

            /// <summary>
            /// Yields the raw rows of the collection, Deleted ones included, as DataRow objects.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// After base.Clone copies the schema, InitVars points the clone's typed fields at its
            /// own columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone() {
                R_PartyType_protocolsDataTable cln = ((R_PartyType_protocolsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new R_PartyType_protocolsDataTable();
            }

            /// <summary>
            /// The names looked up here must match those created in InitClass, or the corresponding
            /// field stays null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnrResponsible = base.Columns["rResponsible"];
                this.columnrProtocol = base.Columns["rProtocol"];
                this.columnmProtocolTypeCode = base.Columns["mProtocolTypeCode"];
            }

            /// <summary>
            /// Only rProtocol is made non-nullable, so rResponsible and mProtocolTypeCode may hold
            /// DBNull. No primary key is defined, so Rows.Find cannot be used on this table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                this.columnrResponsible = new global::System.Data.DataColumn("rResponsible", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrResponsible);
                this.columnrProtocol = new global::System.Data.DataColumn("rProtocol", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrProtocol);
                this.columnmProtocolTypeCode = new global::System.Data.DataColumn("mProtocolTypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProtocolTypeCode);
                this.columnrProtocol.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "R_PartyType_protocols");
            }

            /// <summary>
            /// Returns a detached typed row that must be filled and added with
            /// AddR_PartyType_protocols.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public R_PartyType_protocols NewR_PartyType_protocols() {
                return ((R_PartyType_protocols)(this.NewRow()));
            }

            /// <summary>
            /// Makes NewRow return the typed row class, which the casts in the indexer and event
            /// relays depend on.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new R_PartyType_protocols(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Type GetRowType() {
                return typeof(R_PartyType_protocols);
            }

            /// <summary>
            /// Base handlers run first. The typed event is raised only when it has subscribers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.R_PartyType_protocolsChanged != null)) {
                    this.R_PartyType_protocolsChanged(this, new R_PartyType_protocolsChangeEvent(((R_PartyType_protocols)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// A subscriber that throws from the changing event stops the change before it is
            /// committed.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.R_PartyType_protocolsChanging != null)) {
                    this.R_PartyType_protocolsChanging(this, new R_PartyType_protocolsChangeEvent(((R_PartyType_protocols)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.R_PartyType_protocolsDeleted != null)) {
                    this.R_PartyType_protocolsDeleted(this, new R_PartyType_protocolsChangeEvent(((R_PartyType_protocols)(e.Row)), e.Action));
                }
            }

            /// <summary>
            /// Deleting fires while the row is still readable. After Deleted, reading its current
            /// values throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.R_PartyType_protocolsDeleting != null)) {
                    this.R_PartyType_protocolsDeleting(this, new R_PartyType_protocolsChangeEvent(((R_PartyType_protocols)(e.Row)), e.Action));
                }
            }
        }
    }
}

#pragma warning restore 1591
