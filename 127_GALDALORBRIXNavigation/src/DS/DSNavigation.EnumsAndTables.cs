// The CMenu, CMenuVariable and CMenuParameter tables of DSNavigation and the members of CToolDataTable
// that DSNavigation.cs leaves out, written in the form of the generated tables beside them.
namespace GALDALOR.BRIX.Navigation.DS {
    using System;
    using System.Data;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    internal partial class DSNavigation : DataSet {

        // The stored values of the enumerated columns, as the public enums of the navigation model give them.
        internal enum EnumMenuState { Draft = StateEnum.Unused, Active = StateEnum.Active }
        /// <summary>
        /// Each member is set equal to a member of the public enum, so it keeps that member's
        /// number, and a plain int cast moves between the two without a lookup table. Disabled and
        /// Draft both take StateEnum.Unused, so the same stored number reads as Draft in a menu and
        /// as Disabled in a menu element.
        /// </summary>
        internal enum EnumMenuElementState { Disabled = StateEnum.Unused, Enabled = StateEnum.Active }
        /// <summary>
        /// Three actions map one-to-one onto NoAccessActionEnum, so a value cast from one enum to
        /// the other keeps its meaning. HideItem is the value for NoAccessActionEnum.Hidden.
        /// </summary>
        internal enum EnumNoAccessAction { Disable = NoAccessActionEnum.Disabled, HideItem = NoAccessActionEnum.Hidden, ShowInfo = NoAccessActionEnum.ShowInfo }
        /// <summary>
        /// NoAction is the value for OfflineActionEnum.Available, so an available element is stored
        /// as the NoAction number.
        /// </summary>
        internal enum EnumOfflineAction { NoAction = OfflineActionEnum.Available, Disable = OfflineActionEnum.Disabled, Hide = OfflineActionEnum.Hidden }
        /// <summary>
        /// Only Unknown has a name here. C# does not range-check enum casts, so a stored number
        /// other than Unknown's still casts to EnumToolType without error and gives a member with
        /// no name.
        /// </summary>
        internal enum EnumToolType { Unknown = ToolTypeEnum.Unknown }
        /// <summary>
        /// NewWindow is TargetEnum.NewWindow's value; other TargetEnum numbers cast to unnamed
        /// EnumTarget values.
        /// </summary>
        internal enum EnumTarget { Unknown = TargetEnum.Unknown, NewWindow = TargetEnum.NewWindow }
        internal enum EnumEnvironment { Unknown = EnvironmentEnum.Unknown }

        /// <summary>
        /// Has the signature of a CollectionChangeEventHandler. Only a Remove action reruns the
        /// dataset's InitVars, so whatever InitVars sets up is rebuilt after a table or relation is
        /// taken away; Add and Refresh actions do nothing here.
        /// </summary>
        private void SchemaChanged(object sender, CollectionChangeEventArgs e) {
            if ((e.Action == CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        internal partial class CMenuDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Cached references to the table's columns, so typed access skips a lookup by name.
            /// InitClass fills them on normal construction, and InitVars fills them by name after
            /// deserialization or Clone.
            /// </summary>
            private DataColumn columnmAlias;
            private DataColumn columnmDescription;
            private DataColumn columnmHelpUrl;
            private DataColumn columnmName;
            private DataColumn columnmState;
            private DataColumn columnmServiceAlias;
            private DataColumn columnmVersion;
            private DataColumn columnrGroup;
            private DataColumn columnrRootElement;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;
            /// <summary>
            /// BeginInit and EndInit bracket InitClass so the columns and constraints are set up as
            /// one initialization before the table is used.
            /// </summary>
            public CMenuDataTable() {
                this.TableName = "CMenu";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            /// <summary>
            /// Copies only table-level settings from an existing table; it builds no columns and
            /// leaves the column fields null until InitVars runs against columns added later.
            /// </summary>
            internal CMenuDataTable(DataTable table) {
                this.TableName = table.TableName;
                // The source table must belong to a DataSet, because its DataSet is read here.
                // Case sensitivity is copied only when it differs from the DataSet's, so a table
                // that simply inherits the setting keeps following its own DataSet.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) this.CaseSensitive = table.CaseSensitive;
                // Locales are compared by culture name through ToString, so two CultureInfo
                // objects for the same culture count as equal and nothing is copied.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) this.Locale = table.Locale;
                if ((table.Namespace != table.DataSet.Namespace)) this.Namespace = table.Namespace;
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            /// <summary>
            /// The base constructor restores the columns from the serialized stream; InitVars then
            /// binds the column fields to those restored columns by name, since InitClass does not
            /// run on this path.
            /// </summary>
            protected CMenuDataTable(SerializationInfo info, StreamingContext context) : base(info, context) {
                this.InitVars();
            }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mHelpUrlColumn { get { return this.columnmHelpUrl; } }
            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mStateColumn { get { return this.columnmState; } }
            public DataColumn mServiceAliasColumn { get { return this.columnmServiceAlias; } }
            public DataColumn mVersionColumn { get { return this.columnmVersion; } }
            public DataColumn rGroupColumn { get { return this.columnrGroup; } }
            public DataColumn rRootElementColumn { get { return this.columnrRootElement; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }
            /// <summary>
            /// Hidden from property grids and designers; the value is simply the row count,
            /// including rows marked Deleted but not yet accepted.
            /// </summary>
            [Browsable(false)]
            public int Count { get { return this.Rows.Count; } }
            /// <summary>
            /// The cast holds because NewRowFromBuilder makes every row a CMenu. An index outside 0
            /// to Count-1 throws from the row collection.
            /// </summary>
            public CMenu this[int index] { get { return ((CMenu)(this.Rows[index])); } }
            /// <summary>
            /// These four events are raised by the OnRowChanging, OnRowChanged, OnRowDeleting and
            /// OnRowDeleted overrides below, each after the base DataTable event has fired.
            /// </summary>
            public event CMenuChangeEventHandler CMenuChanging;
            public event CMenuChangeEventHandler CMenuChanged;
            public event CMenuChangeEventHandler CMenuDeleting;
            public event CMenuChangeEventHandler CMenuDeleted;
            /// <summary>
            /// The row must come from NewCMenu on this table. Adding checks every constraint from
            /// InitClass, so a repeated mAlias or C_OID throws a ConstraintException and a DBNull
            /// in a required column throws a NoNullAllowedException.
            /// </summary>
            public void AddCMenu(CMenu row) {
                this.Rows.Add(row);
            }
            /// <summary>
            /// Rows.Find works because PK_Menu made C_OID the primary key. It returns null when no
            /// row has that key, so callers must check the result.
            /// </summary>
            public CMenu FindByC_OID(System.Guid C_OID) {
                return ((CMenu)(this.Rows.Find(new object[] { C_OID })));
            }
            /// <summary>
            /// Yields untyped DataRow objects from the row collection; each one is a CMenu and
            /// needs a cast.
            /// </summary>
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            /// <summary>
            /// The base clone copies the schema but no rows, making the new table through
            /// CreateInstance. Its columns are new objects, so InitVars looks them up by name to
            /// point the clone's fields at its own columns; without it, typed column access on the
            /// clone would reach the wrong columns.
            /// </summary>
            public override DataTable Clone() {
                CMenuDataTable cln = ((CMenuDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            /// <summary>
            /// Lets the base Clone and Copy produce a CMenuDataTable rather than a plain DataTable,
            /// which the cast in Clone depends on.
            /// </summary>
            protected override DataTable CreateInstance() {
                return new CMenuDataTable();
            }
            /// <summary>
            /// Looks up each column by name. A name that is missing from Columns leaves its field
            /// null instead of throwing, so a missing column shows up only later, when the matching
            /// property is used.
            /// </summary>
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmHelpUrl = base.Columns["mHelpUrl"];
                this.columnmName = base.Columns["mName"];
                this.columnmState = base.Columns["mState"];
                this.columnmServiceAlias = base.Columns["mServiceAlias"];
                this.columnmVersion = base.Columns["mVersion"];
                this.columnrGroup = base.Columns["rGroup"];
                this.columnrRootElement = base.Columns["rRootElement"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            /// <summary>
            /// Builds the schema of a fresh table: twelve element-mapped columns in a fixed order,
            /// then a unique constraint on mAlias, then the primary key on C_OID, then the null and
            /// length rules. The constraints come after the columns because each one takes column
            /// objects that must already be in the table.
            /// </summary>
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmHelpUrl = new DataColumn("mHelpUrl", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmHelpUrl);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                // mState is a plain int; nothing here limits it to the EnumMenuState numbers, so
                // any int is accepted.
                this.columnmState = new DataColumn("mState", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmState);
                this.columnmServiceAlias = new DataColumn("mServiceAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmServiceAlias);
                this.columnmVersion = new DataColumn("mVersion", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmVersion);
                this.columnrGroup = new DataColumn("rGroup", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrGroup);
                this.columnrRootElement = new DataColumn("rRootElement", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrRootElement);
                this.columnC_OID = new DataColumn("C_OID", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                // C_TSTAMP is the only column left nullable, so a new row may be added without it.
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(global::System.Byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // The last argument, false, marks this as a unique constraint that is not the key.
                // Two menus with the same mAlias cannot both be in the table, and comparing the
                // values follows the table's CaseSensitive setting.
                this.Constraints.Add(new UniqueConstraint("JU_1_Menu", new DataColumn[] { this.columnmAlias }, false));
                // The argument true makes C_OID the table's PrimaryKey, which FindByC_OID relies
                // on.
                this.Constraints.Add(new UniqueConstraint("PK_Menu", new DataColumn[] { this.columnC_OID }, true));
                this.columnmAlias.AllowDBNull = false;
                // MaxLength is checked when a value is set: a 42-character mAlias throws, while 41
                // characters pass. Here mName allows 20 characters and mVersion 63.
                this.columnmAlias.MaxLength = 41;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 255;
                this.columnmHelpUrl.AllowDBNull = false;
                this.columnmHelpUrl.MaxLength = 255;
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 20;
                // Required columns have no default value, so a row from NewCMenu holds DBNull in
                // them and must have each one set before AddCMenu, or the add throws.
                this.columnmState.AllowDBNull = false;
                this.columnmServiceAlias.AllowDBNull = false;
                this.columnmServiceAlias.MaxLength = 255;
                this.columnmVersion.AllowDBNull = false;
                this.columnmVersion.MaxLength = 63;
                this.columnrGroup.AllowDBNull = false;
                this.columnrRootElement.AllowDBNull = false;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                // Both columns are already unique through the constraints added above, so setting
                // Unique here adds no second constraint.
                this.columnmAlias.Unique = true;
                this.columnC_OID.Unique = true;
                // Records the row type's name as an extended property of the table, so it travels
                // with the schema.
                this.ExtendedProperties.Add("typedName", "CMenu");
            }
            /// <summary>
            /// The new row is detached: it is not in Rows and not checked against constraints until
            /// AddCMenu is called.
            /// </summary>
            public CMenu NewCMenu() {
                return ((CMenu)(this.NewRow()));
            }
            /// <summary>
            /// The base NewRow calls this, so every row in the table is a CMenu, which all the
            /// casts in this class need.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CMenu(builder);
            }
            /// <summary>
            /// Tells the base table which row type to expect when it builds rows, matching
            /// NewRowFromBuilder.
            /// </summary>
            protected override System.Type GetRowType() {
                return typeof(CMenu);
            }
            /// <summary>
            /// The base handler runs first, so subscribers to the plain RowChanged event see the
            /// change before subscribers to CMenuChanged. Each raise wraps the same row and action
            /// in a CMenuChangeEvent.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CMenuChanged != null)) this.CMenuChanged(this, new CMenuChangeEvent(((CMenu)(e.Row)), e.Action));
            }
            /// <summary>
            /// Runs before the change is committed; an exception thrown by a CMenuChanging handler
            /// stops the change.
            /// </summary>
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CMenuChanging != null)) this.CMenuChanging(this, new CMenuChangeEvent(((CMenu)(e.Row)), e.Action));
            }
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CMenuDeleted != null)) this.CMenuDeleted(this, new CMenuChangeEvent(((CMenu)(e.Row)), e.Action));
            }
            /// <summary>
            /// An exception thrown by a CMenuDeleting handler stops the delete before the row is
            /// marked.
            /// </summary>
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CMenuDeleting != null)) this.CMenuDeleting(this, new CMenuChangeEvent(((CMenu)(e.Row)), e.Action));
            }
            /// <summary>
            /// Removing equals Delete followed by AcceptChanges, so the row disappears entirely and
            /// leaves no Deleted row for a later update to act on.
            /// </summary>
            public void RemoveCMenu(CMenu row) {
                this.Rows.Remove(row);
            }
            /// <summary>
            /// Named in the XmlSchemaProvider attribute, so XML serialization calls this for the
            /// table's type. It adds the full schema of a new, empty DSNavigation to the set and
            /// returns a complex type whose only content is a fixed tableTypeName attribute naming
            /// this table class.
            /// </summary>
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                // A new dataset is built on every call, only to obtain its schema; no data is read
                // from it.
                DSNavigation ds = new DSNavigation();
                xs.Add(ds.GetSchemaSerializable());
                XmlSchemaAttribute attribute = new XmlSchemaAttribute();
                attribute.Name = "tableTypeName";
                attribute.FixedValue = "CMenuDataTable";
                type.Attributes.Add(attribute);
                return type;
            }
        }

        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        internal partial class CMenuVariableDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Column references for CMenuVariable rows, bound by InitClass on construction and by
            /// InitVars after deserialization or Clone.
            /// </summary>
            private DataColumn columnmAlias;
            private DataColumn columnmDescription;
            private DataColumn columnmName;
            private DataColumn columnmValue;
            private DataColumn columnrGroup;
            private DataColumn columnrTool;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;
            /// <summary>
            /// Same construction sequence as CMenuDataTable: the schema is built within BeginInit
            /// and EndInit.
            /// </summary>
            public CMenuVariableDataTable() {
                this.TableName = "CMenuVariable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            /// <summary>
            /// Copies only table-level settings from a table that must have a DataSet; no columns
            /// are created here, so the fields stay null until InitVars runs.
            /// </summary>
            internal CMenuVariableDataTable(DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) this.CaseSensitive = table.CaseSensitive;
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) this.Locale = table.Locale;
                if ((table.Namespace != table.DataSet.Namespace)) this.Namespace = table.Namespace;
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            /// <summary>
            /// Base deserialization restores the columns; InitVars rebinds the fields to them by
            /// name.
            /// </summary>
            protected CMenuVariableDataTable(SerializationInfo info, StreamingContext context) : base(info, context) {
                this.InitVars();
            }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mValueColumn { get { return this.columnmValue; } }
            public DataColumn rGroupColumn { get { return this.columnrGroup; } }
            public DataColumn rToolColumn { get { return this.columnrTool; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }
            [Browsable(false)]
            public int Count { get { return this.Rows.Count; } }
            /// <summary>
            /// The cast holds because NewRowFromBuilder creates every row as a CMenuVariable.
            /// </summary>
            public CMenuVariable this[int index] { get { return ((CMenuVariable)(this.Rows[index])); } }
            public event CMenuVariableChangeEventHandler CMenuVariableChanging;
            public event CMenuVariableChangeEventHandler CMenuVariableChanged;
            public event CMenuVariableChangeEventHandler CMenuVariableDeleting;
            public event CMenuVariableChangeEventHandler CMenuVariableDeleted;
            /// <summary>
            /// A repeated mAlias or C_OID, or DBNull in a required column, throws when the row is
            /// added.
            /// </summary>
            public void AddCMenuVariable(CMenuVariable row) {
                this.Rows.Add(row);
            }
            /// <summary>
            /// Uses the C_OID primary key set by PK_MenuVariable; returns null when there is no
            /// match.
            /// </summary>
            public CMenuVariable FindByC_OID(System.Guid C_OID) {
                return ((CMenuVariable)(this.Rows.Find(new object[] { C_OID })));
            }
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            /// <summary>
            /// InitVars points the clone's fields at the clone's own columns, which are new objects
            /// made from this schema.
            /// </summary>
            public override DataTable Clone() {
                CMenuVariableDataTable cln = ((CMenuVariableDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            protected override DataTable CreateInstance() {
                return new CMenuVariableDataTable();
            }
            /// <summary>
            /// A column missing by name leaves its field null rather than throwing.
            /// </summary>
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmName = base.Columns["mName"];
                this.columnmValue = base.Columns["mValue"];
                this.columnrGroup = base.Columns["rGroup"];
                this.columnrTool = base.Columns["rTool"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            /// <summary>
            /// Nine columns, then the mAlias unique constraint and the C_OID key, then the null and
            /// length rules.
            /// </summary>
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmValue = new DataColumn("mValue", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmValue);
                this.columnrGroup = new DataColumn("rGroup", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrGroup);
                this.columnrTool = new DataColumn("rTool", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrTool);
                this.columnC_OID = new DataColumn("C_OID", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(global::System.Byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // A repeated mAlias throws a ConstraintException, as in the menu table.
                this.Constraints.Add(new UniqueConstraint("JU_1_MenuVariable", new DataColumn[] { this.columnmAlias }, false));
                this.Constraints.Add(new UniqueConstraint("PK_MenuVariable", new DataColumn[] { this.columnC_OID }, true));
                this.columnmAlias.AllowDBNull = false;
                // mAlias here allows 62 characters, where the menu table allows 41: a 62-character
                // alias passes and a 63-character one throws when set.
                this.columnmAlias.MaxLength = 62;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 255;
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 20;
                // mValue is required and limited to 255 characters, so an empty string is allowed
                // but DBNull is not.
                this.columnmValue.AllowDBNull = false;
                this.columnmValue.MaxLength = 255;
                this.columnrGroup.AllowDBNull = false;
                // rTool and C_TSTAMP are never made required, so a variable row can be added with
                // no rTool value.
                this.columnC_OID.AllowDBNull = false;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.columnmAlias.Unique = true;
                this.columnC_OID.Unique = true;
                this.ExtendedProperties.Add("typedName", "CMenuVariable");
            }
            /// <summary>
            /// Detached until AddCMenuVariable; the required columns start as DBNull and must be
            /// set before the add.
            /// </summary>
            public CMenuVariable NewCMenuVariable() {
                return ((CMenuVariable)(this.NewRow()));
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CMenuVariable(builder);
            }
            protected override System.Type GetRowType() {
                return typeof(CMenuVariable);
            }
            /// <summary>
            /// Base handler first, then the typed CMenuVariableChanged event with the same row and
            /// action.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CMenuVariableChanged != null)) this.CMenuVariableChanged(this, new CMenuVariableChangeEvent(((CMenuVariable)(e.Row)), e.Action));
            }
            /// <summary>
            /// A CMenuVariableChanging handler that throws stops the change.
            /// </summary>
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CMenuVariableChanging != null)) this.CMenuVariableChanging(this, new CMenuVariableChangeEvent(((CMenuVariable)(e.Row)), e.Action));
            }
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CMenuVariableDeleted != null)) this.CMenuVariableDeleted(this, new CMenuVariableChangeEvent(((CMenuVariable)(e.Row)), e.Action));
            }
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CMenuVariableDeleting != null)) this.CMenuVariableDeleting(this, new CMenuVariableChangeEvent(((CMenuVariable)(e.Row)), e.Action));
            }
            /// <summary>
            /// Removes the row and accepts the removal at once, so no Deleted row is left behind.
            /// </summary>
            public void RemoveCMenuVariable(CMenuVariable row) {
                this.Rows.Remove(row);
            }
            /// <summary>
            /// Adds the whole dataset schema to the set and returns a type carrying only the fixed
            /// tableTypeName attribute for this table class.
            /// </summary>
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                DSNavigation ds = new DSNavigation();
                xs.Add(ds.GetSchemaSerializable());
                XmlSchemaAttribute attribute = new XmlSchemaAttribute();
                attribute.Name = "tableTypeName";
                attribute.FixedValue = "CMenuVariableDataTable";
                type.Attributes.Add(attribute);
                return type;
            }
        }

        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        internal partial class CMenuParameterDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Column references for CMenuParameter rows, bound by InitClass or, after
            /// deserialization and Clone, by InitVars.
            /// </summary>
            private DataColumn columnmAlias;
            private DataColumn columnmDescription;
            private DataColumn columnmName;
            private DataColumn columnmOrder;
            private DataColumn columnmUsedBySiteMap;
            private DataColumn columnmValue;
            private DataColumn columnrElement;
            private DataColumn columnrVariable;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;
            /// <summary>
            /// Builds the parameter schema inside BeginInit and EndInit.
            /// </summary>
            public CMenuParameterDataTable() {
                this.TableName = "CMenuParameter";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            /// <summary>
            /// Copies table-level settings only, and needs the source table to have a DataSet; the
            /// column fields stay null until InitVars runs.
            /// </summary>
            internal CMenuParameterDataTable(DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) this.CaseSensitive = table.CaseSensitive;
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) this.Locale = table.Locale;
                if ((table.Namespace != table.DataSet.Namespace)) this.Namespace = table.Namespace;
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            /// <summary>
            /// Restored columns are rebound to the fields by name.
            /// </summary>
            protected CMenuParameterDataTable(SerializationInfo info, StreamingContext context) : base(info, context) {
                this.InitVars();
            }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mOrderColumn { get { return this.columnmOrder; } }
            public DataColumn mUsedBySiteMapColumn { get { return this.columnmUsedBySiteMap; } }
            public DataColumn mValueColumn { get { return this.columnmValue; } }
            public DataColumn rElementColumn { get { return this.columnrElement; } }
            public DataColumn rVariableColumn { get { return this.columnrVariable; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }
            [Browsable(false)]
            public int Count { get { return this.Rows.Count; } }
            /// <summary>
            /// The cast holds because every row is created as a CMenuParameter.
            /// </summary>
            public CMenuParameter this[int index] { get { return ((CMenuParameter)(this.Rows[index])); } }
            public event CMenuParameterChangeEventHandler CMenuParameterChanging;
            public event CMenuParameterChangeEventHandler CMenuParameterChanged;
            public event CMenuParameterChangeEventHandler CMenuParameterDeleting;
            public event CMenuParameterChangeEventHandler CMenuParameterDeleted;
            /// <summary>
            /// Constraint checks run on add: a repeated mAlias or C_OID throws, as does DBNull in
            /// mOrder, mUsedBySiteMap or another required column.
            /// </summary>
            public void AddCMenuParameter(CMenuParameter row) {
                this.Rows.Add(row);
            }
            /// <summary>
            /// Finds by the C_OID key from PK_MenuParameter; null means no row has that key.
            /// </summary>
            public CMenuParameter FindByC_OID(System.Guid C_OID) {
                return ((CMenuParameter)(this.Rows.Find(new object[] { C_OID })));
            }
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            /// <summary>
            /// Rebinds the clone's fields to its own new columns by name.
            /// </summary>
            public override DataTable Clone() {
                CMenuParameterDataTable cln = ((CMenuParameterDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            protected override DataTable CreateInstance() {
                return new CMenuParameterDataTable();
            }
            /// <summary>
            /// A column absent by name leaves its field null.
            /// </summary>
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmName = base.Columns["mName"];
                this.columnmOrder = base.Columns["mOrder"];
                this.columnmUsedBySiteMap = base.Columns["mUsedBySiteMap"];
                this.columnmValue = base.Columns["mValue"];
                this.columnrElement = base.Columns["rElement"];
                this.columnrVariable = base.Columns["rVariable"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            /// <summary>
            /// Eleven columns including an int order and a bool flag, then the mAlias unique
            /// constraint, the C_OID key, and the null and length rules.
            /// </summary>
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                // mOrder is an int with no range rule here; negative and repeated values are both
                // accepted.
                this.columnmOrder = new DataColumn("mOrder", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmOrder);
                // A bool column made required below, so every parameter row must state true or
                // false; no default is set.
                this.columnmUsedBySiteMap = new DataColumn("mUsedBySiteMap", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmUsedBySiteMap);
                this.columnmValue = new DataColumn("mValue", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmValue);
                this.columnrElement = new DataColumn("rElement", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrElement);
                this.columnrVariable = new DataColumn("rVariable", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrVariable);
                this.columnC_OID = new DataColumn("C_OID", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(global::System.Byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Aliases are unique across the whole parameter table, not within each element.
                this.Constraints.Add(new UniqueConstraint("JU_1_MenuParameter", new DataColumn[] { this.columnmAlias }, false));
                this.Constraints.Add(new UniqueConstraint("PK_MenuParameter", new DataColumn[] { this.columnC_OID }, true));
                this.columnmAlias.AllowDBNull = false;
                // A 62-character mAlias passes; a 63-character one throws when set.
                this.columnmAlias.MaxLength = 62;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 255;
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 20;
                this.columnmOrder.AllowDBNull = false;
                this.columnmUsedBySiteMap.AllowDBNull = false;
                this.columnmValue.AllowDBNull = false;
                this.columnmValue.MaxLength = 255;
                // rElement is required while rVariable is never made required, so a parameter can
                // be added with no rVariable value.
                this.columnrElement.AllowDBNull = false;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.columnmAlias.Unique = true;
                this.columnC_OID.Unique = true;
                this.ExtendedProperties.Add("typedName", "CMenuParameter");
            }
            /// <summary>
            /// Returns a detached row whose required columns, mOrder and mUsedBySiteMap among them,
            /// start as DBNull until they are set.
            /// </summary>
            public CMenuParameter NewCMenuParameter() {
                return ((CMenuParameter)(this.NewRow()));
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CMenuParameter(builder);
            }
            protected override System.Type GetRowType() {
                return typeof(CMenuParameter);
            }
            /// <summary>
            /// Base RowChanged subscribers run before CMenuParameterChanged subscribers.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CMenuParameterChanged != null)) this.CMenuParameterChanged(this, new CMenuParameterChangeEvent(((CMenuParameter)(e.Row)), e.Action));
            }
            /// <summary>
            /// Throwing from a CMenuParameterChanging handler stops the change.
            /// </summary>
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CMenuParameterChanging != null)) this.CMenuParameterChanging(this, new CMenuParameterChangeEvent(((CMenuParameter)(e.Row)), e.Action));
            }
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CMenuParameterDeleted != null)) this.CMenuParameterDeleted(this, new CMenuParameterChangeEvent(((CMenuParameter)(e.Row)), e.Action));
            }
            /// <summary>
            /// Throwing from a CMenuParameterDeleting handler stops the delete.
            /// </summary>
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CMenuParameterDeleting != null)) this.CMenuParameterDeleting(this, new CMenuParameterChangeEvent(((CMenuParameter)(e.Row)), e.Action));
            }
            /// <summary>
            /// Removes the row and accepts it at once; no Deleted row remains for a later update.
            /// </summary>
            public void RemoveCMenuParameter(CMenuParameter row) {
                this.Rows.Remove(row);
            }
            /// <summary>
            /// Adds the dataset schema to the set and describes this table only by the fixed
            /// tableTypeName attribute.
            /// </summary>
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                DSNavigation ds = new DSNavigation();
                xs.Add(ds.GetSchemaSerializable());
                XmlSchemaAttribute attribute = new XmlSchemaAttribute();
                attribute.Name = "tableTypeName";
                attribute.FixedValue = "CMenuParameterDataTable";
                type.Attributes.Add(attribute);
                return type;
            }
        }

        internal partial class CToolDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Column references for CTool rows, filled by InitClass on construction and by
            /// InitVars after deserialization or Clone.
            /// </summary>
            private DataColumn columnmAlias;
            private DataColumn columnmDescription;
            private DataColumn columnmFileName;
            private DataColumn columnmName;
            private DataColumn columnrGroup;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;
            /// <summary>
            /// Builds the tool schema inside BeginInit and EndInit.
            /// </summary>
            public CToolDataTable() {
                this.TableName = "CTool";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            /// <summary>
            /// Copies only table-level settings from a table that must belong to a DataSet; no
            /// columns are made, so the fields stay null until InitVars.
            /// </summary>
            internal CToolDataTable(DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) this.CaseSensitive = table.CaseSensitive;
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) this.Locale = table.Locale;
                if ((table.Namespace != table.DataSet.Namespace)) this.Namespace = table.Namespace;
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            /// <summary>
            /// Rebinds the fields to the columns restored by base deserialization.
            /// </summary>
            protected CToolDataTable(SerializationInfo info, StreamingContext context) : base(info, context) {
                this.InitVars();
            }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mFileNameColumn { get { return this.columnmFileName; } }
            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn rGroupColumn { get { return this.columnrGroup; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }
            [Browsable(false)]
            public int Count { get { return this.Rows.Count; } }
            /// <summary>
            /// The cast holds because NewRowFromBuilder makes every row a CTool.
            /// </summary>
            public CTool this[int index] { get { return ((CTool)(this.Rows[index])); } }
            public event CToolChangeEventHandler CToolChanging;
            public event CToolChangeEventHandler CToolChanged;
            public event CToolChangeEventHandler CToolDeleting;
            public event CToolChangeEventHandler CToolDeleted;
            /// <summary>
            /// A repeated mAlias or C_OID, or DBNull in a required column, throws when the row is
            /// added.
            /// </summary>
            public void AddCTool(CTool row) {
                this.Rows.Add(row);
            }
            /// <summary>
            /// Uses the C_OID key set by PK_Tool; returns null when nothing matches.
            /// </summary>
            public CTool FindByC_OID(System.Guid C_OID) {
                return ((CTool)(this.Rows.Find(new object[] { C_OID })));
            }
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            /// <summary>
            /// Rebinds the clone's fields to the clone's own columns by name.
            /// </summary>
            public override DataTable Clone() {
                CToolDataTable cln = ((CToolDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            protected override DataTable CreateInstance() {
                return new CToolDataTable();
            }
            /// <summary>
            /// A column missing by name leaves its field null.
            /// </summary>
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmFileName = base.Columns["mFileName"];
                this.columnmName = base.Columns["mName"];
                this.columnrGroup = base.Columns["rGroup"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            /// <summary>
            /// Eight columns, then the mAlias unique constraint, the C_OID key, and the null and
            /// length rules.
            /// </summary>
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmFileName = new DataColumn("mFileName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmFileName);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnrGroup = new DataColumn("rGroup", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrGroup);
                this.columnC_OID = new DataColumn("C_OID", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(global::System.Byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.Constraints.Add(new UniqueConstraint("JU_1_Tool", new DataColumn[] { this.columnmAlias }, false));
                this.Constraints.Add(new UniqueConstraint("PK_Tool", new DataColumn[] { this.columnC_OID }, true));
                this.columnmAlias.AllowDBNull = false;
                // A 41-character alias passes and a 42-character one throws, the same limit as the
                // menu table.
                this.columnmAlias.MaxLength = 41;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 255;
                this.columnmFileName.AllowDBNull = false;
                this.columnmFileName.MaxLength = 255;
                this.columnmName.AllowDBNull = false;
                // Tool names allow 40 characters, where menu, variable and parameter names allow
                // 20.
                this.columnmName.MaxLength = 40;
                this.columnrGroup.AllowDBNull = false;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.columnmAlias.Unique = true;
                this.columnC_OID.Unique = true;
                this.ExtendedProperties.Add("typedName", "CTool");
            }
            /// <summary>
            /// Detached until AddCTool; the required columns start as DBNull.
            /// </summary>
            public CTool NewCTool() {
                return ((CTool)(this.NewRow()));
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CTool(builder);
            }
            protected override System.Type GetRowType() {
                return typeof(CTool);
            }
            /// <summary>
            /// Base RowChanged subscribers run before CToolChanged subscribers, with the same row
            /// and action.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CToolChanged != null)) this.CToolChanged(this, new CToolChangeEvent(((CTool)(e.Row)), e.Action));
            }
            /// <summary>
            /// A CToolChanging handler that throws stops the change.
            /// </summary>
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CToolChanging != null)) this.CToolChanging(this, new CToolChangeEvent(((CTool)(e.Row)), e.Action));
            }
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CToolDeleted != null)) this.CToolDeleted(this, new CToolChangeEvent(((CTool)(e.Row)), e.Action));
            }
            /// <summary>
            /// A CToolDeleting handler that throws stops the delete.
            /// </summary>
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CToolDeleting != null)) this.CToolDeleting(this, new CToolChangeEvent(((CTool)(e.Row)), e.Action));
            }
            /// <summary>
            /// Removes the row and accepts it at once, so no Deleted row is left to act on later.
            /// </summary>
            public void RemoveCTool(CTool row) {
                this.Rows.Remove(row);
            }
        }
    }
}
