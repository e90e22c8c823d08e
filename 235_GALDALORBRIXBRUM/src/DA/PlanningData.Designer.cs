namespace GALDALOR.BRIX.BRUM.DA {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PlanningData")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public class PlanningData : global::System.Data.DataSet {
        
        private CTaskDataTable tableCTaskTable;
        
        private CSuspensionDataTable tableCSuspensionTable;
        
        private CReferenceDataTable tableCReferenceTable;
        
        private TaskStateDataTable tableTaskState;

	private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public PlanningData() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler1;
            base.Relations.CollectionChanged += schemaChangedHandler1;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected PlanningData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["CTask"] != null)) {
                    base.Tables.Add(new CTaskDataTable(ds.Tables["CTask"]));
                }
                if ((ds.Tables["CSuspension"] != null)) {
                    base.Tables.Add(new CSuspensionDataTable(ds.Tables["CSuspension"]));
                }
                if ((ds.Tables["CReference"] != null)) {
                    base.Tables.Add(new CReferenceDataTable(ds.Tables["CReference"]));
                }
                if ((ds.Tables["TaskState"] != null)) {
                    base.Tables.Add(new TaskStateDataTable(ds.Tables["TaskState"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            this.GetSerializationData(info, context);
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CTaskDataTable CTaskTable {
            get {
                return this.tableCTaskTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CSuspensionDataTable CSuspensionTable {
            get {
                return this.tableCSuspensionTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CReferenceDataTable CReferenceTable {
            get {
                return this.tableCReferenceTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TaskStateDataTable TaskState {
            get {
                return this.tableTaskState;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
		return this._schemaSerializationMode;
            }
            set {
		this._schemaSerializationMode = value;
            }
        }

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
	public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            PlanningData cln = ((PlanningData)(base.Clone()));
            cln.InitVars();
	    cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["CTask"] != null)) {
                    base.Tables.Add(new CTaskDataTable(ds.Tables["CTask"]));
                }
                if ((ds.Tables["CSuspension"] != null)) {
                    base.Tables.Add(new CSuspensionDataTable(ds.Tables["CSuspension"]));
                }
                if ((ds.Tables["CReference"] != null)) {
                    base.Tables.Add(new CReferenceDataTable(ds.Tables["CReference"]));
                }
                if ((ds.Tables["TaskState"] != null)) {
                    base.Tables.Add(new TaskStateDataTable(ds.Tables["TaskState"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableCTaskTable = ((CTaskDataTable)(base.Tables["CTask"]));
            if ((initTable == true)) {
                if ((this.tableCTaskTable != null)) {
                    this.tableCTaskTable.InitVars();
                }
            }
            this.tableCSuspensionTable = ((CSuspensionDataTable)(base.Tables["CSuspension"]));
            if ((initTable == true)) {
                if ((this.tableCSuspensionTable != null)) {
                    this.tableCSuspensionTable.InitVars();
                }
            }
            this.tableCReferenceTable = ((CReferenceDataTable)(base.Tables["CReference"]));
            if ((initTable == true)) {
                if ((this.tableCReferenceTable != null)) {
                    this.tableCReferenceTable.InitVars();
                }
            }
            this.tableTaskState = ((TaskStateDataTable)(base.Tables["TaskState"]));
            if ((initTable == true)) {
                if ((this.tableTaskState != null)) {
                    this.tableTaskState.InitVars();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "PlanningData";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/planning-dataset.xsd";
            this.Locale = new global::System.Globalization.CultureInfo("nb-NO");
            this.EnforceConstraints = false;
	    this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableCTaskTable = new CTaskDataTable();
            base.Tables.Add(this.tableCTaskTable);
            this.tableCSuspensionTable = new CSuspensionDataTable();
            base.Tables.Add(this.tableCSuspensionTable);
            this.tableCReferenceTable = new CReferenceDataTable();
            base.Tables.Add(this.tableCReferenceTable);
            this.tableTaskState = new TaskStateDataTable();
            base.Tables.Add(this.tableTaskState);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCTaskTable() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCSuspensionTable() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCReferenceTable() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTaskState() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            PlanningData ds = new PlanningData();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        s2.SetLength(0);
                        schema.Write(s2);
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            xs.Add(dsSchema);
            return type;
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public class CTaskDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnmName;
            
            private global::System.Data.DataColumn columnmDescription;
            
            private global::System.Data.DataColumn columnmNumber;
            
            private global::System.Data.DataColumn columnmProposedOn;
            
            private global::System.Data.DataColumn columnmProposedComment;
            
            private global::System.Data.DataColumn columnmImplementedOn;
            
            private global::System.Data.DataColumn columnmImplementedComment;
            
            private global::System.Data.DataColumn columnmImplementedAt;
            
            private global::System.Data.DataColumn columnmCompletedOn;
            
            private global::System.Data.DataColumn columnmCompletedComment;
            
            private global::System.Data.DataColumn columnmAbandonedOn;
            
            private global::System.Data.DataColumn columnmIsPlan;
            
            private global::System.Data.DataColumn columnmIsProposed;
            
            private global::System.Data.DataColumn columnmIsImplemented;
            
            private global::System.Data.DataColumn columnmIsCompleted;
            
            private global::System.Data.DataColumn columnmEstimatedImplementedOn;
            
            private global::System.Data.DataColumn columnmEstimatedCompletedOn;
            
            private global::System.Data.DataColumn columnmStartTimeWindow;
            
            private global::System.Data.DataColumn columnmEndTimeWindow;
            
            private global::System.Data.DataColumn columnmProposedCostAmount;
            
            private global::System.Data.DataColumn columnmImplementedCostAmount;
            
            private global::System.Data.DataColumn columnmCompletedCostAmount;
            
            private global::System.Data.DataColumn columnmPercentageComplete;
            
            private global::System.Data.DataColumn columnmNChildren;
            
            private global::System.Data.DataColumn columnmPath;
            
            private global::System.Data.DataColumn columnmLevel;
            
            private global::System.Data.DataColumn columnmPmodRef;
            
            private global::System.Data.DataColumn columnrParent;
            
            private global::System.Data.DataColumn columnrProtocol;
            
            private global::System.Data.DataColumn columnrCompletedBy;
            
            private global::System.Data.DataColumn columnrImplementedBy;
            
            private global::System.Data.DataColumn columnrProposedBy;
            
            private global::System.Data.DataColumn columnrCurrency;
            
            private global::System.Data.DataColumn columnrItem;
            
            private global::System.Data.DataColumn columnC_OID;
            
            private global::System.Data.DataColumn columnC_UID;
            
            private global::System.Data.DataColumn columnC_TSTAMP;
            
            private global::System.Data.DataColumn columnmItem_TypeCode;
            
            private global::System.Data.DataColumn columnmProposedBy_TypeCode;
            
            private global::System.Data.DataColumn columnmImplementedBy_TypeCode;
            
            private global::System.Data.DataColumn columnmCompletedBy_TypeCode;
            
            private global::System.Data.DataColumn columnmRelativeStartTime;
            
            private global::System.Data.DataColumn columnmRelativeEndTime;
            
            private global::System.Data.DataColumn columnmAggregateable;
            
            private global::System.Data.DataColumn columnmInconsistent;
            
            private global::System.Data.DataColumn columnmProposedByName;
            
            private global::System.Data.DataColumn columnmPriority;
            
            private global::System.Data.DataColumn columnmProposedManhoursBottomUp;
            
            private global::System.Data.DataColumn columnmProposedManhoursTopDown;
            
            private global::System.Data.DataColumn columnmImplementedManhoursBottomUp;
            
            private global::System.Data.DataColumn columnmImplementedManhoursTopDown;
            
            private global::System.Data.DataColumn columnmPercentageCompleteBottomUp;
            
            private global::System.Data.DataColumn columnmEstimatedRemainingManhoursBottomUp;
            
            private global::System.Data.DataColumn columnmEstimatedRemainingManhoursTopDown;
            
            private global::System.Data.DataColumn columnmProperties;
            
            private global::System.Data.DataColumn columnmHasAttachment;
            
            private global::System.Data.DataColumn columnmHasAccountability;
            
            private global::System.Data.DataColumn columnrProposedImplementedBy;
            
            private global::System.Data.DataColumn columnmProposedImplementedBy_TypeCode;
            
            private global::System.Data.DataColumn columnmExternalReference;
            
            private global::System.Data.DataColumn columnmIsAccepted;
            
            private global::System.Data.DataColumn columnmIsApplicable;
            
            private global::System.Data.DataColumn columnmEarliestEndTimeWindowBottomUp;
            
            private global::System.Data.DataColumn columnmLatestEndTimeWindowBottomUp;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTaskDataTable() {
                this.TableName = "CTask";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTaskDataTable(global::System.Data.DataTable table) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected CTaskDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mNameColumn {
                get {
                    return this.columnmName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mDescriptionColumn {
                get {
                    return this.columnmDescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mNumberColumn {
                get {
                    return this.columnmNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedOnColumn {
                get {
                    return this.columnmProposedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedCommentColumn {
                get {
                    return this.columnmProposedComment;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplementedOnColumn {
                get {
                    return this.columnmImplementedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplementedCommentColumn {
                get {
                    return this.columnmImplementedComment;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplementedAtColumn {
                get {
                    return this.columnmImplementedAt;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mCompletedOnColumn {
                get {
                    return this.columnmCompletedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mCompletedCommentColumn {
                get {
                    return this.columnmCompletedComment;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mAbandonedOnColumn {
                get {
                    return this.columnmAbandonedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIsPlanColumn {
                get {
                    return this.columnmIsPlan;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIsProposedColumn {
                get {
                    return this.columnmIsProposed;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIsImplementedColumn {
                get {
                    return this.columnmIsImplemented;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIsCompletedColumn {
                get {
                    return this.columnmIsCompleted;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEstimatedImplementedOnColumn {
                get {
                    return this.columnmEstimatedImplementedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEstimatedCompletedOnColumn {
                get {
                    return this.columnmEstimatedCompletedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mStartTimeWindowColumn {
                get {
                    return this.columnmStartTimeWindow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEndTimeWindowColumn {
                get {
                    return this.columnmEndTimeWindow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedCostAmountColumn {
                get {
                    return this.columnmProposedCostAmount;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplementedCostAmountColumn {
                get {
                    return this.columnmImplementedCostAmount;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mCompletedCostAmountColumn {
                get {
                    return this.columnmCompletedCostAmount;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mPercentageCompleteColumn {
                get {
                    return this.columnmPercentageComplete;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mNChildrenColumn {
                get {
                    return this.columnmNChildren;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mPathColumn {
                get {
                    return this.columnmPath;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mLevelColumn {
                get {
                    return this.columnmLevel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mPmodRefColumn {
                get {
                    return this.columnmPmodRef;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rParentColumn {
                get {
                    return this.columnrParent;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rProtocolColumn {
                get {
                    return this.columnrProtocol;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rCompletedByColumn {
                get {
                    return this.columnrCompletedBy;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rImplementedByColumn {
                get {
                    return this.columnrImplementedBy;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rProposedByColumn {
                get {
                    return this.columnrProposedBy;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rCurrencyColumn {
                get {
                    return this.columnrCurrency;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rItemColumn {
                get {
                    return this.columnrItem;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_OIDColumn {
                get {
                    return this.columnC_OID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_UIDColumn {
                get {
                    return this.columnC_UID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_TSTAMPColumn {
                get {
                    return this.columnC_TSTAMP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mItem_TypeCodeColumn {
                get {
                    return this.columnmItem_TypeCode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedBy_TypeCodeColumn {
                get {
                    return this.columnmProposedBy_TypeCode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplementedBy_TypeCodeColumn {
                get {
                    return this.columnmImplementedBy_TypeCode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mCompletedBy_TypeCodeColumn {
                get {
                    return this.columnmCompletedBy_TypeCode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mRelativeStartTimeColumn {
                get {
                    return this.columnmRelativeStartTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mRelativeEndTimeColumn {
                get {
                    return this.columnmRelativeEndTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mAggregateableColumn {
                get {
                    return this.columnmAggregateable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mInconsistentColumn {
                get {
                    return this.columnmInconsistent;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedByNameColumn {
                get {
                    return this.columnmProposedByName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mPriorityColumn {
                get {
                    return this.columnmPriority;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedManhoursBottomUpColumn {
                get {
                    return this.columnmProposedManhoursBottomUp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedManhoursTopDownColumn {
                get {
                    return this.columnmProposedManhoursTopDown;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplementedManhoursBottomUpColumn {
                get {
                    return this.columnmImplementedManhoursBottomUp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplementedManhoursTopDownColumn {
                get {
                    return this.columnmImplementedManhoursTopDown;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mPercentageCompleteBottomUpColumn {
                get {
                    return this.columnmPercentageCompleteBottomUp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEstimatedRemainingManhoursBottomUpColumn {
                get {
                    return this.columnmEstimatedRemainingManhoursBottomUp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEstimatedRemainingManhoursTopDownColumn {
                get {
                    return this.columnmEstimatedRemainingManhoursTopDown;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mPropertiesColumn {
                get {
                    return this.columnmProperties;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mHasAttachmentColumn {
                get {
                    return this.columnmHasAttachment;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mHasAccountabilityColumn {
                get {
                    return this.columnmHasAccountability;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rProposedImplementedByColumn {
                get {
                    return this.columnrProposedImplementedBy;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProposedImplementedBy_TypeCodeColumn {
                get {
                    return this.columnmProposedImplementedBy_TypeCode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mExternalReferenceColumn {
                get {
                    return this.columnmExternalReference;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIsAcceptedColumn {
                get {
                    return this.columnmIsAccepted;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIsApplicableColumn {
                get {
                    return this.columnmIsApplicable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEarliestEndTimeWindowBottomUpColumn {
                get {
                    return this.columnmEarliestEndTimeWindowBottomUp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mLatestEndTimeWindowBottomUpColumn {
                get {
                    return this.columnmLatestEndTimeWindowBottomUp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTask this[int index] {
                get {
                    return ((CTask)(this.Rows[index]));
                }
            }
            
            public event CTaskChangeEventHandler CTaskChanging;
            
            public event CTaskChangeEventHandler CTaskChanged;
            
            public event CTaskChangeEventHandler CTaskDeleting;
            
            public event CTaskChangeEventHandler CTaskDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCTask(CTask row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTask AddCTask(string mName, string mDescription, string mNumber, System.DateTime mProposedOn, string mProposedComment, System.DateTime mImplementedOn, string mImplementedComment, string mImplementedAt, System.DateTime mCompletedOn, string mCompletedComment, System.DateTime mAbandonedOn, bool mIsPlan, bool mIsProposed, bool mIsImplemented, bool mIsCompleted, System.DateTime mEstimatedImplementedOn, System.DateTime mEstimatedCompletedOn, System.DateTime mStartTimeWindow, System.DateTime mEndTimeWindow, decimal mProposedCostAmount, decimal mImplementedCostAmount, decimal mCompletedCostAmount, double mPercentageComplete, int mNChildren, byte[] mPath, int mLevel, string mPmodRef, System.Guid rParent, System.Guid rProtocol, System.Guid rCompletedBy, System.Guid rImplementedBy, System.Guid rProposedBy, System.Guid rCurrency, System.Guid rItem, System.Guid C_OID, string C_UID, byte[] C_TSTAMP, string mItem_TypeCode, string mProposedBy_TypeCode, string mImplementedBy_TypeCode, string mCompletedBy_TypeCode, int mRelativeStartTime, int mRelativeEndTime, bool mAggregateable, bool mInconsistent, string mProposedByName, string mPriority, double mProposedManhoursBottomUp, double mProposedManhoursTopDown, double mImplementedManhoursBottomUp, double mImplementedManhoursTopDown, double mPercentageCompleteBottomUp, double mEstimatedRemainingManhoursBottomUp, double mEstimatedRemainingManhoursTopDown, string mProperties, bool mHasAttachment, bool mHasAccountability, System.Guid rProposedImplementedBy, string mProposedImplementedBy_TypeCode, string mExternalReference, bool mIsAccepted, bool mIsApplicable, System.DateTime mEarliestEndTimeWindowBottomUp, System.DateTime mLatestEndTimeWindowBottomUp) {
                CTask rowCTask = ((CTask)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        mName,
                        mDescription,
                        mNumber,
                        mProposedOn,
                        mProposedComment,
                        mImplementedOn,
                        mImplementedComment,
                        mImplementedAt,
                        mCompletedOn,
                        mCompletedComment,
                        mAbandonedOn,
                        mIsPlan,
                        mIsProposed,
                        mIsImplemented,
                        mIsCompleted,
                        mEstimatedImplementedOn,
                        mEstimatedCompletedOn,
                        mStartTimeWindow,
                        mEndTimeWindow,
                        mProposedCostAmount,
                        mImplementedCostAmount,
                        mCompletedCostAmount,
                        mPercentageComplete,
                        mNChildren,
                        mPath,
                        mLevel,
                        mPmodRef,
                        rParent,
                        rProtocol,
                        rCompletedBy,
                        rImplementedBy,
                        rProposedBy,
                        rCurrency,
                        rItem,
                        C_OID,
                        C_UID,
                        C_TSTAMP,
                        mItem_TypeCode,
                        mProposedBy_TypeCode,
                        mImplementedBy_TypeCode,
                        mCompletedBy_TypeCode,
                        mRelativeStartTime,
                        mRelativeEndTime,
                        mAggregateable,
                        mInconsistent,
                        mProposedByName,
                        mPriority,
                        mProposedManhoursBottomUp,
                        mProposedManhoursTopDown,
                        mImplementedManhoursBottomUp,
                        mImplementedManhoursTopDown,
                        mPercentageCompleteBottomUp,
                        mEstimatedRemainingManhoursBottomUp,
                        mEstimatedRemainingManhoursTopDown,
                        mProperties,
                        mHasAttachment,
                        mHasAccountability,
                        rProposedImplementedBy,
                        mProposedImplementedBy_TypeCode,
                        mExternalReference,
                        mIsAccepted,
                        mIsApplicable,
                        mEarliestEndTimeWindowBottomUp,
                        mLatestEndTimeWindowBottomUp};
                rowCTask.ItemArray = columnValuesArray;
                this.Rows.Add(rowCTask);
                return rowCTask;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTask FindByC_OID(System.Guid C_OID) {
                return ((CTask)(this.Rows.Find(new object[] {
                            C_OID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CTaskDataTable cln = ((CTaskDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

	    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CTaskDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmNumber = base.Columns["mNumber"];
                this.columnmProposedOn = base.Columns["mProposedOn"];
                this.columnmProposedComment = base.Columns["mProposedComment"];
                this.columnmImplementedOn = base.Columns["mImplementedOn"];
                this.columnmImplementedComment = base.Columns["mImplementedComment"];
                this.columnmImplementedAt = base.Columns["mImplementedAt"];
                this.columnmCompletedOn = base.Columns["mCompletedOn"];
                this.columnmCompletedComment = base.Columns["mCompletedComment"];
                this.columnmAbandonedOn = base.Columns["mAbandonedOn"];
                this.columnmIsPlan = base.Columns["mIsPlan"];
                this.columnmIsProposed = base.Columns["mIsProposed"];
                this.columnmIsImplemented = base.Columns["mIsImplemented"];
                this.columnmIsCompleted = base.Columns["mIsCompleted"];
                this.columnmEstimatedImplementedOn = base.Columns["mEstimatedImplementedOn"];
                this.columnmEstimatedCompletedOn = base.Columns["mEstimatedCompletedOn"];
                this.columnmStartTimeWindow = base.Columns["mStartTimeWindow"];
                this.columnmEndTimeWindow = base.Columns["mEndTimeWindow"];
                this.columnmProposedCostAmount = base.Columns["mProposedCostAmount"];
                this.columnmImplementedCostAmount = base.Columns["mImplementedCostAmount"];
                this.columnmCompletedCostAmount = base.Columns["mCompletedCostAmount"];
                this.columnmPercentageComplete = base.Columns["mPercentageComplete"];
                this.columnmNChildren = base.Columns["mNChildren"];
                this.columnmPath = base.Columns["mPath"];
                this.columnmLevel = base.Columns["mLevel"];
                this.columnmPmodRef = base.Columns["mPmodRef"];
                this.columnrParent = base.Columns["rParent"];
                this.columnrProtocol = base.Columns["rProtocol"];
                this.columnrCompletedBy = base.Columns["rCompletedBy"];
                this.columnrImplementedBy = base.Columns["rImplementedBy"];
                this.columnrProposedBy = base.Columns["rProposedBy"];
                this.columnrCurrency = base.Columns["rCurrency"];
                this.columnrItem = base.Columns["rItem"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
                this.columnmItem_TypeCode = base.Columns["mItem_TypeCode"];
                this.columnmProposedBy_TypeCode = base.Columns["mProposedBy_TypeCode"];
                this.columnmImplementedBy_TypeCode = base.Columns["mImplementedBy_TypeCode"];
                this.columnmCompletedBy_TypeCode = base.Columns["mCompletedBy_TypeCode"];
                this.columnmRelativeStartTime = base.Columns["mRelativeStartTime"];
                this.columnmRelativeEndTime = base.Columns["mRelativeEndTime"];
                this.columnmAggregateable = base.Columns["mAggregateable"];
                this.columnmInconsistent = base.Columns["mInconsistent"];
                this.columnmProposedByName = base.Columns["mProposedByName"];
                this.columnmPriority = base.Columns["mPriority"];
                this.columnmProposedManhoursBottomUp = base.Columns["mProposedManhoursBottomUp"];
                this.columnmProposedManhoursTopDown = base.Columns["mProposedManhoursTopDown"];
                this.columnmImplementedManhoursBottomUp = base.Columns["mImplementedManhoursBottomUp"];
                this.columnmImplementedManhoursTopDown = base.Columns["mImplementedManhoursTopDown"];
                this.columnmPercentageCompleteBottomUp = base.Columns["mPercentageCompleteBottomUp"];
                this.columnmEstimatedRemainingManhoursBottomUp = base.Columns["mEstimatedRemainingManhoursBottomUp"];
                this.columnmEstimatedRemainingManhoursTopDown = base.Columns["mEstimatedRemainingManhoursTopDown"];
                this.columnmProperties = base.Columns["mProperties"];
                this.columnmHasAttachment = base.Columns["mHasAttachment"];
                this.columnmHasAccountability = base.Columns["mHasAccountability"];
                this.columnrProposedImplementedBy = base.Columns["rProposedImplementedBy"];
                this.columnmProposedImplementedBy_TypeCode = base.Columns["mProposedImplementedBy_TypeCode"];
                this.columnmExternalReference = base.Columns["mExternalReference"];
                this.columnmIsAccepted = base.Columns["mIsAccepted"];
                this.columnmIsApplicable = base.Columns["mIsApplicable"];
                this.columnmEarliestEndTimeWindowBottomUp = base.Columns["mEarliestEndTimeWindowBottomUp"];
                this.columnmLatestEndTimeWindowBottomUp = base.Columns["mLatestEndTimeWindowBottomUp"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnmName = new global::System.Data.DataColumn("mName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new global::System.Data.DataColumn("mDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmNumber = new global::System.Data.DataColumn("mNumber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNumber);
                this.columnmProposedOn = new global::System.Data.DataColumn("mProposedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedOn);
                this.columnmProposedComment = new global::System.Data.DataColumn("mProposedComment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedComment);
                this.columnmImplementedOn = new global::System.Data.DataColumn("mImplementedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplementedOn);
                this.columnmImplementedComment = new global::System.Data.DataColumn("mImplementedComment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplementedComment);
                this.columnmImplementedAt = new global::System.Data.DataColumn("mImplementedAt", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplementedAt);
                this.columnmCompletedOn = new global::System.Data.DataColumn("mCompletedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompletedOn);
                this.columnmCompletedComment = new global::System.Data.DataColumn("mCompletedComment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompletedComment);
                this.columnmAbandonedOn = new global::System.Data.DataColumn("mAbandonedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAbandonedOn);
                this.columnmIsPlan = new global::System.Data.DataColumn("mIsPlan", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsPlan);
                this.columnmIsProposed = new global::System.Data.DataColumn("mIsProposed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsProposed);
                this.columnmIsImplemented = new global::System.Data.DataColumn("mIsImplemented", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsImplemented);
                this.columnmIsCompleted = new global::System.Data.DataColumn("mIsCompleted", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsCompleted);
                this.columnmEstimatedImplementedOn = new global::System.Data.DataColumn("mEstimatedImplementedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEstimatedImplementedOn);
                this.columnmEstimatedCompletedOn = new global::System.Data.DataColumn("mEstimatedCompletedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEstimatedCompletedOn);
                this.columnmStartTimeWindow = new global::System.Data.DataColumn("mStartTimeWindow", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmStartTimeWindow);
                this.columnmEndTimeWindow = new global::System.Data.DataColumn("mEndTimeWindow", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEndTimeWindow);
                this.columnmProposedCostAmount = new global::System.Data.DataColumn("mProposedCostAmount", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedCostAmount);
                this.columnmImplementedCostAmount = new global::System.Data.DataColumn("mImplementedCostAmount", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplementedCostAmount);
                this.columnmCompletedCostAmount = new global::System.Data.DataColumn("mCompletedCostAmount", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompletedCostAmount);
                this.columnmPercentageComplete = new global::System.Data.DataColumn("mPercentageComplete", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPercentageComplete);
                this.columnmNChildren = new global::System.Data.DataColumn("mNChildren", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNChildren);
                this.columnmPath = new global::System.Data.DataColumn("mPath", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPath);
                this.columnmLevel = new global::System.Data.DataColumn("mLevel", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLevel);
                this.columnmPmodRef = new global::System.Data.DataColumn("mPmodRef", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPmodRef);
                this.columnrParent = new global::System.Data.DataColumn("rParent", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrParent);
                this.columnrProtocol = new global::System.Data.DataColumn("rProtocol", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrProtocol);
                this.columnrCompletedBy = new global::System.Data.DataColumn("rCompletedBy", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrCompletedBy);
                this.columnrImplementedBy = new global::System.Data.DataColumn("rImplementedBy", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrImplementedBy);
                this.columnrProposedBy = new global::System.Data.DataColumn("rProposedBy", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrProposedBy);
                this.columnrCurrency = new global::System.Data.DataColumn("rCurrency", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrCurrency);
                this.columnrItem = new global::System.Data.DataColumn("rItem", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrItem);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new global::System.Data.DataColumn("C_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new global::System.Data.DataColumn("C_TSTAMP", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.columnmItem_TypeCode = new global::System.Data.DataColumn("mItem_TypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmItem_TypeCode);
                this.columnmProposedBy_TypeCode = new global::System.Data.DataColumn("mProposedBy_TypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedBy_TypeCode);
                this.columnmImplementedBy_TypeCode = new global::System.Data.DataColumn("mImplementedBy_TypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplementedBy_TypeCode);
                this.columnmCompletedBy_TypeCode = new global::System.Data.DataColumn("mCompletedBy_TypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCompletedBy_TypeCode);
                this.columnmRelativeStartTime = new global::System.Data.DataColumn("mRelativeStartTime", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRelativeStartTime);
                this.columnmRelativeEndTime = new global::System.Data.DataColumn("mRelativeEndTime", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmRelativeEndTime);
                this.columnmAggregateable = new global::System.Data.DataColumn("mAggregateable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAggregateable);
                this.columnmInconsistent = new global::System.Data.DataColumn("mInconsistent", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInconsistent);
                this.columnmProposedByName = new global::System.Data.DataColumn("mProposedByName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedByName);
                this.columnmPriority = new global::System.Data.DataColumn("mPriority", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPriority);
                this.columnmProposedManhoursBottomUp = new global::System.Data.DataColumn("mProposedManhoursBottomUp", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedManhoursBottomUp);
                this.columnmProposedManhoursTopDown = new global::System.Data.DataColumn("mProposedManhoursTopDown", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedManhoursTopDown);
                this.columnmImplementedManhoursBottomUp = new global::System.Data.DataColumn("mImplementedManhoursBottomUp", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplementedManhoursBottomUp);
                this.columnmImplementedManhoursTopDown = new global::System.Data.DataColumn("mImplementedManhoursTopDown", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplementedManhoursTopDown);
                this.columnmPercentageCompleteBottomUp = new global::System.Data.DataColumn("mPercentageCompleteBottomUp", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmPercentageCompleteBottomUp);
                this.columnmEstimatedRemainingManhoursBottomUp = new global::System.Data.DataColumn("mEstimatedRemainingManhoursBottomUp", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEstimatedRemainingManhoursBottomUp);
                this.columnmEstimatedRemainingManhoursTopDown = new global::System.Data.DataColumn("mEstimatedRemainingManhoursTopDown", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEstimatedRemainingManhoursTopDown);
                this.columnmProperties = new global::System.Data.DataColumn("mProperties", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProperties);
                this.columnmHasAttachment = new global::System.Data.DataColumn("mHasAttachment", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHasAttachment);
                this.columnmHasAccountability = new global::System.Data.DataColumn("mHasAccountability", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHasAccountability);
                this.columnrProposedImplementedBy = new global::System.Data.DataColumn("rProposedImplementedBy", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrProposedImplementedBy);
                this.columnmProposedImplementedBy_TypeCode = new global::System.Data.DataColumn("mProposedImplementedBy_TypeCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProposedImplementedBy_TypeCode);
                this.columnmExternalReference = new global::System.Data.DataColumn("mExternalReference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmExternalReference);
                this.columnmIsAccepted = new global::System.Data.DataColumn("mIsAccepted", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsAccepted);
                this.columnmIsApplicable = new global::System.Data.DataColumn("mIsApplicable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIsApplicable);
                this.columnmEarliestEndTimeWindowBottomUp = new global::System.Data.DataColumn("mEarliestEndTimeWindowBottomUp", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEarliestEndTimeWindowBottomUp);
                this.columnmLatestEndTimeWindowBottomUp = new global::System.Data.DataColumn("mLatestEndTimeWindowBottomUp", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmLatestEndTimeWindowBottomUp);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("PK_Task", new global::System.Data.DataColumn[] {
                                this.columnC_OID}, true));
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 400;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 2000;
                this.columnmNumber.AllowDBNull = false;
                this.columnmNumber.MaxLength = 80;
                this.columnmProposedComment.MaxLength = 2000;
                this.columnmImplementedComment.MaxLength = 1000;
                this.columnmImplementedAt.MaxLength = 80;
                this.columnmCompletedComment.MaxLength = 1000;
                this.columnmPath.AllowDBNull = false;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.columnmHasAccountability.AllowDBNull = false;
                this.columnmIsApplicable.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CTask");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTask NewCTask() {
                return ((CTask)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CTask(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CTask);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CTaskChanged != null)) {
                    this.CTaskChanged(this, new CTaskChangeEvent(((CTask)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CTaskChanging != null)) {
                    this.CTaskChanging(this, new CTaskChangeEvent(((CTask)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CTaskDeleted != null)) {
                    this.CTaskDeleted(this, new CTaskChangeEvent(((CTask)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CTaskDeleting != null)) {
                    this.CTaskDeleting(this, new CTaskChangeEvent(((CTask)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCTask(CTask row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PlanningData ds = new PlanningData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CTaskDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public class CSuspensionDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnmName;
            
            private global::System.Data.DataColumn columnmSuspendedOn;
            
            private global::System.Data.DataColumn columnmSuspensionLiftedOn;
            
            private global::System.Data.DataColumn columnrTask;
            
            private global::System.Data.DataColumn columnC_OID;
            
            private global::System.Data.DataColumn columnC_UID;
            
            private global::System.Data.DataColumn columnC_TSTAMP;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CSuspensionDataTable() {
                this.TableName = "CSuspension";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CSuspensionDataTable(global::System.Data.DataTable table) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected CSuspensionDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mNameColumn {
                get {
                    return this.columnmName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mSuspendedOnColumn {
                get {
                    return this.columnmSuspendedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mSuspensionLiftedOnColumn {
                get {
                    return this.columnmSuspensionLiftedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rTaskColumn {
                get {
                    return this.columnrTask;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_OIDColumn {
                get {
                    return this.columnC_OID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_UIDColumn {
                get {
                    return this.columnC_UID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_TSTAMPColumn {
                get {
                    return this.columnC_TSTAMP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CSuspension this[int index] {
                get {
                    return ((CSuspension)(this.Rows[index]));
                }
            }
            
            public event CSuspensionChangeEventHandler CSuspensionChanging;
            
            public event CSuspensionChangeEventHandler CSuspensionChanged;
            
            public event CSuspensionChangeEventHandler CSuspensionDeleting;
            
            public event CSuspensionChangeEventHandler CSuspensionDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCSuspension(CSuspension row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CSuspension AddCSuspension(string mName, System.DateTime mSuspendedOn, System.DateTime mSuspensionLiftedOn, System.Guid rTask, System.Guid C_OID, string C_UID, byte[] C_TSTAMP) {
                CSuspension rowCSuspension = ((CSuspension)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        mName,
                        mSuspendedOn,
                        mSuspensionLiftedOn,
                        rTask,
                        C_OID,
                        C_UID,
                        C_TSTAMP};
                rowCSuspension.ItemArray = columnValuesArray;
                this.Rows.Add(rowCSuspension);
                return rowCSuspension;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CSuspension FindByC_OID(System.Guid C_OID) {
                return ((CSuspension)(this.Rows.Find(new object[] {
                            C_OID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CSuspensionDataTable cln = ((CSuspensionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
	    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CSuspensionDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmSuspendedOn = base.Columns["mSuspendedOn"];
                this.columnmSuspensionLiftedOn = base.Columns["mSuspensionLiftedOn"];
                this.columnrTask = base.Columns["rTask"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnmName = new global::System.Data.DataColumn("mName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmSuspendedOn = new global::System.Data.DataColumn("mSuspendedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSuspendedOn);
                this.columnmSuspensionLiftedOn = new global::System.Data.DataColumn("mSuspensionLiftedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmSuspensionLiftedOn);
                this.columnrTask = new global::System.Data.DataColumn("rTask", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrTask);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new global::System.Data.DataColumn("C_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new global::System.Data.DataColumn("C_TSTAMP", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("PK_Suspension", new global::System.Data.DataColumn[] {
                                this.columnC_OID}, true));
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 80;
                this.columnmSuspendedOn.AllowDBNull = false;
                this.columnrTask.AllowDBNull = false;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.ExtendedProperties.Add("typedName", "CSuspension");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CSuspension NewCSuspension() {
                return ((CSuspension)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CSuspension(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CSuspension);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CSuspensionChanged != null)) {
                    this.CSuspensionChanged(this, new CSuspensionChangeEvent(((CSuspension)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CSuspensionChanging != null)) {
                    this.CSuspensionChanging(this, new CSuspensionChangeEvent(((CSuspension)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CSuspensionDeleted != null)) {
                    this.CSuspensionDeleted(this, new CSuspensionChangeEvent(((CSuspension)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CSuspensionDeleting != null)) {
                    this.CSuspensionDeleting(this, new CSuspensionChangeEvent(((CSuspension)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCSuspension(CSuspension row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PlanningData ds = new PlanningData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CSuspensionDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public class CReferenceDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnrProtocolReference;
            
            private global::System.Data.DataColumn columnrReferencedTask;
            
            private global::System.Data.DataColumn columnrPlan;
            
            private global::System.Data.DataColumn columnrReferencedRecording;
            
            private global::System.Data.DataColumn columnC_OID;
            
            private global::System.Data.DataColumn columnC_UID;
            
            private global::System.Data.DataColumn columnC_TSTAMP;
            
            private global::System.Data.DataColumn columnmDependents;
            
            private global::System.Data.DataColumn columnmConsequents;
            
            private global::System.Data.DataColumn columnmDependentInfo;
            
            private global::System.Data.DataColumn columnmConsequentInfo;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CReferenceDataTable() {
                this.TableName = "CReference";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CReferenceDataTable(global::System.Data.DataTable table) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected CReferenceDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rProtocolReferenceColumn {
                get {
                    return this.columnrProtocolReference;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rReferencedTaskColumn {
                get {
                    return this.columnrReferencedTask;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rPlanColumn {
                get {
                    return this.columnrPlan;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rReferencedRecordingColumn {
                get {
                    return this.columnrReferencedRecording;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_OIDColumn {
                get {
                    return this.columnC_OID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_UIDColumn {
                get {
                    return this.columnC_UID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_TSTAMPColumn {
                get {
                    return this.columnC_TSTAMP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mDependentsColumn {
                get {
                    return this.columnmDependents;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mConsequentsColumn {
                get {
                    return this.columnmConsequents;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mDependentInfoColumn {
                get {
                    return this.columnmDependentInfo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mConsequentInfoColumn {
                get {
                    return this.columnmConsequentInfo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CReference this[int index] {
                get {
                    return ((CReference)(this.Rows[index]));
                }
            }
            
            public event CReferenceChangeEventHandler CReferenceChanging;
            
            public event CReferenceChangeEventHandler CReferenceChanged;
            
            public event CReferenceChangeEventHandler CReferenceDeleting;
            
            public event CReferenceChangeEventHandler CReferenceDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCReference(CReference row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CReference AddCReference(System.Guid rProtocolReference, System.Guid rReferencedTask, System.Guid rPlan, System.Guid rReferencedRecording, System.Guid C_OID, string C_UID, byte[] C_TSTAMP, byte[] mDependents, byte[] mConsequents, string mDependentInfo, string mConsequentInfo) {
                CReference rowCReference = ((CReference)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        rProtocolReference,
                        rReferencedTask,
                        rPlan,
                        rReferencedRecording,
                        C_OID,
                        C_UID,
                        C_TSTAMP,
                        mDependents,
                        mConsequents,
                        mDependentInfo,
                        mConsequentInfo};
                rowCReference.ItemArray = columnValuesArray;
                this.Rows.Add(rowCReference);
                return rowCReference;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CReference FindByC_OID(System.Guid C_OID) {
                return ((CReference)(this.Rows.Find(new object[] {
                            C_OID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CReferenceDataTable cln = ((CReferenceDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
	    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CReferenceDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnrProtocolReference = base.Columns["rProtocolReference"];
                this.columnrReferencedTask = base.Columns["rReferencedTask"];
                this.columnrPlan = base.Columns["rPlan"];
                this.columnrReferencedRecording = base.Columns["rReferencedRecording"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
                this.columnmDependents = base.Columns["mDependents"];
                this.columnmConsequents = base.Columns["mConsequents"];
                this.columnmDependentInfo = base.Columns["mDependentInfo"];
                this.columnmConsequentInfo = base.Columns["mConsequentInfo"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnrProtocolReference = new global::System.Data.DataColumn("rProtocolReference", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrProtocolReference);
                this.columnrReferencedTask = new global::System.Data.DataColumn("rReferencedTask", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrReferencedTask);
                this.columnrPlan = new global::System.Data.DataColumn("rPlan", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrPlan);
                this.columnrReferencedRecording = new global::System.Data.DataColumn("rReferencedRecording", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrReferencedRecording);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new global::System.Data.DataColumn("C_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new global::System.Data.DataColumn("C_TSTAMP", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.columnmDependents = new global::System.Data.DataColumn("mDependents", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDependents);
                this.columnmConsequents = new global::System.Data.DataColumn("mConsequents", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmConsequents);
                this.columnmDependentInfo = new global::System.Data.DataColumn("mDependentInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmDependentInfo);
                this.columnmConsequentInfo = new global::System.Data.DataColumn("mConsequentInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmConsequentInfo);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("PK_Reference", new global::System.Data.DataColumn[] {
                                this.columnC_OID}, true));
                this.columnrPlan.AllowDBNull = false;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.ExtendedProperties.Add("typedName", "CReference");
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CReference NewCReference() {
                return ((CReference)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CReference(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CReference);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CReferenceChanged != null)) {
                    this.CReferenceChanged(this, new CReferenceChangeEvent(((CReference)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CReferenceChanging != null)) {
                    this.CReferenceChanging(this, new CReferenceChangeEvent(((CReference)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CReferenceDeleted != null)) {
                    this.CReferenceDeleted(this, new CReferenceChangeEvent(((CReference)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CReferenceDeleting != null)) {
                    this.CReferenceDeleting(this, new CReferenceChangeEvent(((CReference)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCReference(CReference row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PlanningData ds = new PlanningData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CReferenceDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public class TaskStateDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnC_OID;
            
            private global::System.Data.DataColumn columnmState;
            
            private global::System.Data.DataColumn columnmManhoursBottomUp;
            
            private global::System.Data.DataColumn columnmManhoursTopDown;
            
            private global::System.Data.DataColumn columnrEnteredBy;
            
            private global::System.Data.DataColumn columnmEstimatedEnterOn;
            
            private global::System.Data.DataColumn columnmEnteredOn;
            
            private global::System.Data.DataColumn columnmExitedOn;
            
            private global::System.Data.DataColumn columnC_UID;
            
            private global::System.Data.DataColumn columnC_TSTAMP;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TaskStateDataTable() {
                this.TableName = "TaskState";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TaskStateDataTable(global::System.Data.DataTable table) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected TaskStateDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_OIDColumn {
                get {
                    return this.columnC_OID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mStateColumn {
                get {
                    return this.columnmState;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mManhoursBottomUpColumn {
                get {
                    return this.columnmManhoursBottomUp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mManhoursTopDownColumn {
                get {
                    return this.columnmManhoursTopDown;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rEnteredByColumn {
                get {
                    return this.columnrEnteredBy;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEstimatedEnterOnColumn {
                get {
                    return this.columnmEstimatedEnterOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mEnteredOnColumn {
                get {
                    return this.columnmEnteredOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mExitedOnColumn {
                get {
                    return this.columnmExitedOn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_UIDColumn {
                get {
                    return this.columnC_UID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn C_TSTAMPColumn {
                get {
                    return this.columnC_TSTAMP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TaskStateRow this[int index] {
                get {
                    return ((TaskStateRow)(this.Rows[index]));
                }
            }
            
            public event TaskStateRowChangeEventHandler TaskStateRowChanging;
            
            public event TaskStateRowChangeEventHandler TaskStateRowChanged;
            
            public event TaskStateRowChangeEventHandler TaskStateRowDeleting;
            
            public event TaskStateRowChangeEventHandler TaskStateRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTaskStateRow(TaskStateRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TaskStateRow AddTaskStateRow(System.Guid C_OID, int mState, double mManhoursBottomUp, double mManhoursTopDown, System.Guid rEnteredBy, System.DateTime mEstimatedEnterOn, System.DateTime mEnteredOn, System.DateTime mExitedOn, string C_UID, byte[] C_TSTAMP) {
                TaskStateRow rowTaskStateRow = ((TaskStateRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        C_OID,
                        mState,
                        mManhoursBottomUp,
                        mManhoursTopDown,
                        rEnteredBy,
                        mEstimatedEnterOn,
                        mEnteredOn,
                        mExitedOn,
                        C_UID,
                        C_TSTAMP};
                rowTaskStateRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTaskStateRow);
                return rowTaskStateRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TaskStateDataTable cln = ((TaskStateDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
	    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TaskStateDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnC_OID = base.Columns["C_OID"];
                this.columnmState = base.Columns["mState"];
                this.columnmManhoursBottomUp = base.Columns["mManhoursBottomUp"];
                this.columnmManhoursTopDown = base.Columns["mManhoursTopDown"];
                this.columnrEnteredBy = base.Columns["rEnteredBy"];
                this.columnmEstimatedEnterOn = base.Columns["mEstimatedEnterOn"];
                this.columnmEnteredOn = base.Columns["mEnteredOn"];
                this.columnmExitedOn = base.Columns["mExitedOn"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnmState = new global::System.Data.DataColumn("mState", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmState);
                this.columnmManhoursBottomUp = new global::System.Data.DataColumn("mManhoursBottomUp", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmManhoursBottomUp);
                this.columnmManhoursTopDown = new global::System.Data.DataColumn("mManhoursTopDown", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmManhoursTopDown);
                this.columnrEnteredBy = new global::System.Data.DataColumn("rEnteredBy", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrEnteredBy);
                this.columnmEstimatedEnterOn = new global::System.Data.DataColumn("mEstimatedEnterOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEstimatedEnterOn);
                this.columnmEnteredOn = new global::System.Data.DataColumn("mEnteredOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmEnteredOn);
                this.columnmExitedOn = new global::System.Data.DataColumn("mExitedOn", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmExitedOn);
                this.columnC_UID = new global::System.Data.DataColumn("C_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new global::System.Data.DataColumn("C_TSTAMP", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.columnC_UID.MaxLength = 100;
                this.columnC_TSTAMP.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TaskStateRow NewTaskStateRow() {
                return ((TaskStateRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TaskStateRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TaskStateRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TaskStateRowChanged != null)) {
                    this.TaskStateRowChanged(this, new TaskStateRowChangeEvent(((TaskStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TaskStateRowChanging != null)) {
                    this.TaskStateRowChanging(this, new TaskStateRowChangeEvent(((TaskStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TaskStateRowDeleted != null)) {
                    this.TaskStateRowDeleted(this, new TaskStateRowChangeEvent(((TaskStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TaskStateRowDeleting != null)) {
                    this.TaskStateRowDeleting(this, new TaskStateRowChangeEvent(((TaskStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTaskStateRow(TaskStateRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PlanningData ds = new PlanningData();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "TaskStateDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CTask : global::System.Data.DataRow {
            
            private CTaskDataTable tableCTaskTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTask(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCTaskTable = ((CTaskDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCTaskTable.mNameColumn]));
                }
                set {
                    this[this.tableCTaskTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCTaskTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCTaskTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mNumber {
                get {
                    return ((string)(this[this.tableCTaskTable.mNumberColumn]));
                }
                set {
                    this[this.tableCTaskTable.mNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mProposedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mProposedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedOn\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProposedComment {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mProposedCommentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedComment\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedCommentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mImplementedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mImplementedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplementedOn\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mImplementedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mImplementedComment {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mImplementedCommentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplementedComment\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mImplementedCommentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mImplementedAt {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mImplementedAtColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplementedAt\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mImplementedAtColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mCompletedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mCompletedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCompletedOn\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mCompletedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mCompletedComment {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mCompletedCommentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCompletedComment\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mCompletedCommentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mAbandonedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mAbandonedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mAbandonedOn\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mAbandonedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsPlan {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mIsPlanColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsPlan\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mIsPlanColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsProposed {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mIsProposedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsProposed\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mIsProposedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsImplemented {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mIsImplementedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsImplemented\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mIsImplementedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsCompleted {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mIsCompletedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsCompleted\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mIsCompletedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mEstimatedImplementedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mEstimatedImplementedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEstimatedImplementedOn\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mEstimatedImplementedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mEstimatedCompletedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mEstimatedCompletedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEstimatedCompletedOn\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mEstimatedCompletedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mStartTimeWindow {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mStartTimeWindowColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mStartTimeWindow\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mStartTimeWindowColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mEndTimeWindow {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mEndTimeWindowColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEndTimeWindow\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mEndTimeWindowColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal mProposedCostAmount {
                get {
                    try {
                        return ((decimal)(this[this.tableCTaskTable.mProposedCostAmountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedCostAmount\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedCostAmountColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal mImplementedCostAmount {
                get {
                    try {
                        return ((decimal)(this[this.tableCTaskTable.mImplementedCostAmountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplementedCostAmount\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mImplementedCostAmountColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal mCompletedCostAmount {
                get {
                    try {
                        return ((decimal)(this[this.tableCTaskTable.mCompletedCostAmountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCompletedCostAmount\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mCompletedCostAmountColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mPercentageComplete {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mPercentageCompleteColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mPercentageComplete\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mPercentageCompleteColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mNChildren {
                get {
                    try {
                        return ((int)(this[this.tableCTaskTable.mNChildrenColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mNChildren\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mNChildrenColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] mPath {
                get {
                    return ((byte[])(this[this.tableCTaskTable.mPathColumn]));
                }
                set {
                    this[this.tableCTaskTable.mPathColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mLevel {
                get {
                    try {
                        return ((int)(this[this.tableCTaskTable.mLevelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mLevel\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mLevelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mPmodRef {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mPmodRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mPmodRef\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mPmodRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rParent {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rParentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rParent\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rParentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rProtocol {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rProtocolColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rProtocol\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rProtocolColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rCompletedBy {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rCompletedByColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rCompletedBy\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rCompletedByColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rImplementedBy {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rImplementedByColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rImplementedBy\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rImplementedByColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rProposedBy {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rProposedByColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rProposedBy\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rProposedByColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rCurrency {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rCurrencyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rCurrency\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rCurrencyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rItem {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rItemColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rItem\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rItemColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCTaskTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCTaskTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCTaskTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCTaskTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCTaskTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mItem_TypeCode {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mItem_TypeCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mItem_TypeCode\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mItem_TypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProposedBy_TypeCode {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mProposedBy_TypeCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedBy_TypeCode\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedBy_TypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mImplementedBy_TypeCode {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mImplementedBy_TypeCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplementedBy_TypeCode\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mImplementedBy_TypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mCompletedBy_TypeCode {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mCompletedBy_TypeCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mCompletedBy_TypeCode\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mCompletedBy_TypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mRelativeStartTime {
                get {
                    try {
                        return ((int)(this[this.tableCTaskTable.mRelativeStartTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mRelativeStartTime\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mRelativeStartTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mRelativeEndTime {
                get {
                    try {
                        return ((int)(this[this.tableCTaskTable.mRelativeEndTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mRelativeEndTime\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mRelativeEndTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mAggregateable {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mAggregateableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mAggregateable\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mAggregateableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mInconsistent {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mInconsistentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mInconsistent\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mInconsistentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProposedByName {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mProposedByNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedByName\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedByNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mPriority {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mPriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mPriority\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mPriorityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mProposedManhoursBottomUp {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mProposedManhoursBottomUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedManhoursBottomUp\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedManhoursBottomUpColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mProposedManhoursTopDown {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mProposedManhoursTopDownColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedManhoursTopDown\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedManhoursTopDownColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mImplementedManhoursBottomUp {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mImplementedManhoursBottomUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplementedManhoursBottomUp\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mImplementedManhoursBottomUpColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mImplementedManhoursTopDown {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mImplementedManhoursTopDownColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mImplementedManhoursTopDown\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mImplementedManhoursTopDownColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mPercentageCompleteBottomUp {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mPercentageCompleteBottomUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mPercentageCompleteBottomUp\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mPercentageCompleteBottomUpColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mEstimatedRemainingManhoursBottomUp {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mEstimatedRemainingManhoursBottomUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEstimatedRemainingManhoursBottomUp\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mEstimatedRemainingManhoursBottomUpColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mEstimatedRemainingManhoursTopDown {
                get {
                    try {
                        return ((double)(this[this.tableCTaskTable.mEstimatedRemainingManhoursTopDownColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEstimatedRemainingManhoursTopDown\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mEstimatedRemainingManhoursTopDownColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProperties {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mPropertiesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProperties\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mPropertiesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mHasAttachment {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mHasAttachmentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mHasAttachment\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mHasAttachmentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mHasAccountability {
                get {
                    return ((bool)(this[this.tableCTaskTable.mHasAccountabilityColumn]));
                }
                set {
                    this[this.tableCTaskTable.mHasAccountabilityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rProposedImplementedBy {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCTaskTable.rProposedImplementedByColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rProposedImplementedBy\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.rProposedImplementedByColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProposedImplementedBy_TypeCode {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mProposedImplementedBy_TypeCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mProposedImplementedBy_TypeCode\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mProposedImplementedBy_TypeCodeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mExternalReference {
                get {
                    try {
                        return ((string)(this[this.tableCTaskTable.mExternalReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mExternalReference\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mExternalReferenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsAccepted {
                get {
                    try {
                        return ((bool)(this[this.tableCTaskTable.mIsAcceptedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mIsAccepted\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mIsAcceptedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsApplicable {
                get {
                    return ((bool)(this[this.tableCTaskTable.mIsApplicableColumn]));
                }
                set {
                    this[this.tableCTaskTable.mIsApplicableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mEarliestEndTimeWindowBottomUp {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mEarliestEndTimeWindowBottomUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEarliestEndTimeWindowBottomUp\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mEarliestEndTimeWindowBottomUpColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mLatestEndTimeWindowBottomUp {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTaskTable.mLatestEndTimeWindowBottomUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mLatestEndTimeWindowBottomUp\' in table \'CTask\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTaskTable.mLatestEndTimeWindowBottomUpColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedOnNull() {
                return this.IsNull(this.tableCTaskTable.mProposedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedOnNull() {
                this[this.tableCTaskTable.mProposedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedCommentNull() {
                return this.IsNull(this.tableCTaskTable.mProposedCommentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedCommentNull() {
                this[this.tableCTaskTable.mProposedCommentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplementedOnNull() {
                return this.IsNull(this.tableCTaskTable.mImplementedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplementedOnNull() {
                this[this.tableCTaskTable.mImplementedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplementedCommentNull() {
                return this.IsNull(this.tableCTaskTable.mImplementedCommentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplementedCommentNull() {
                this[this.tableCTaskTable.mImplementedCommentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplementedAtNull() {
                return this.IsNull(this.tableCTaskTable.mImplementedAtColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplementedAtNull() {
                this[this.tableCTaskTable.mImplementedAtColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCompletedOnNull() {
                return this.IsNull(this.tableCTaskTable.mCompletedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCompletedOnNull() {
                this[this.tableCTaskTable.mCompletedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCompletedCommentNull() {
                return this.IsNull(this.tableCTaskTable.mCompletedCommentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCompletedCommentNull() {
                this[this.tableCTaskTable.mCompletedCommentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmAbandonedOnNull() {
                return this.IsNull(this.tableCTaskTable.mAbandonedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmAbandonedOnNull() {
                this[this.tableCTaskTable.mAbandonedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsPlanNull() {
                return this.IsNull(this.tableCTaskTable.mIsPlanColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsPlanNull() {
                this[this.tableCTaskTable.mIsPlanColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsProposedNull() {
                return this.IsNull(this.tableCTaskTable.mIsProposedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsProposedNull() {
                this[this.tableCTaskTable.mIsProposedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsImplementedNull() {
                return this.IsNull(this.tableCTaskTable.mIsImplementedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsImplementedNull() {
                this[this.tableCTaskTable.mIsImplementedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsCompletedNull() {
                return this.IsNull(this.tableCTaskTable.mIsCompletedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsCompletedNull() {
                this[this.tableCTaskTable.mIsCompletedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEstimatedImplementedOnNull() {
                return this.IsNull(this.tableCTaskTable.mEstimatedImplementedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEstimatedImplementedOnNull() {
                this[this.tableCTaskTable.mEstimatedImplementedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEstimatedCompletedOnNull() {
                return this.IsNull(this.tableCTaskTable.mEstimatedCompletedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEstimatedCompletedOnNull() {
                this[this.tableCTaskTable.mEstimatedCompletedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmStartTimeWindowNull() {
                return this.IsNull(this.tableCTaskTable.mStartTimeWindowColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmStartTimeWindowNull() {
                this[this.tableCTaskTable.mStartTimeWindowColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEndTimeWindowNull() {
                return this.IsNull(this.tableCTaskTable.mEndTimeWindowColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEndTimeWindowNull() {
                this[this.tableCTaskTable.mEndTimeWindowColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedCostAmountNull() {
                return this.IsNull(this.tableCTaskTable.mProposedCostAmountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedCostAmountNull() {
                this[this.tableCTaskTable.mProposedCostAmountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplementedCostAmountNull() {
                return this.IsNull(this.tableCTaskTable.mImplementedCostAmountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplementedCostAmountNull() {
                this[this.tableCTaskTable.mImplementedCostAmountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCompletedCostAmountNull() {
                return this.IsNull(this.tableCTaskTable.mCompletedCostAmountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCompletedCostAmountNull() {
                this[this.tableCTaskTable.mCompletedCostAmountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmPercentageCompleteNull() {
                return this.IsNull(this.tableCTaskTable.mPercentageCompleteColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmPercentageCompleteNull() {
                this[this.tableCTaskTable.mPercentageCompleteColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmNChildrenNull() {
                return this.IsNull(this.tableCTaskTable.mNChildrenColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmNChildrenNull() {
                this[this.tableCTaskTable.mNChildrenColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmLevelNull() {
                return this.IsNull(this.tableCTaskTable.mLevelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmLevelNull() {
                this[this.tableCTaskTable.mLevelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmPmodRefNull() {
                return this.IsNull(this.tableCTaskTable.mPmodRefColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmPmodRefNull() {
                this[this.tableCTaskTable.mPmodRefColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrParentNull() {
                return this.IsNull(this.tableCTaskTable.rParentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrParentNull() {
                this[this.tableCTaskTable.rParentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrProtocolNull() {
                return this.IsNull(this.tableCTaskTable.rProtocolColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrProtocolNull() {
                this[this.tableCTaskTable.rProtocolColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrCompletedByNull() {
                return this.IsNull(this.tableCTaskTable.rCompletedByColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrCompletedByNull() {
                this[this.tableCTaskTable.rCompletedByColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrImplementedByNull() {
                return this.IsNull(this.tableCTaskTable.rImplementedByColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrImplementedByNull() {
                this[this.tableCTaskTable.rImplementedByColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrProposedByNull() {
                return this.IsNull(this.tableCTaskTable.rProposedByColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrProposedByNull() {
                this[this.tableCTaskTable.rProposedByColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrCurrencyNull() {
                return this.IsNull(this.tableCTaskTable.rCurrencyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrCurrencyNull() {
                this[this.tableCTaskTable.rCurrencyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrItemNull() {
                return this.IsNull(this.tableCTaskTable.rItemColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrItemNull() {
                this[this.tableCTaskTable.rItemColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCTaskTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCTaskTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmItem_TypeCodeNull() {
                return this.IsNull(this.tableCTaskTable.mItem_TypeCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmItem_TypeCodeNull() {
                this[this.tableCTaskTable.mItem_TypeCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedBy_TypeCodeNull() {
                return this.IsNull(this.tableCTaskTable.mProposedBy_TypeCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedBy_TypeCodeNull() {
                this[this.tableCTaskTable.mProposedBy_TypeCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplementedBy_TypeCodeNull() {
                return this.IsNull(this.tableCTaskTable.mImplementedBy_TypeCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplementedBy_TypeCodeNull() {
                this[this.tableCTaskTable.mImplementedBy_TypeCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmCompletedBy_TypeCodeNull() {
                return this.IsNull(this.tableCTaskTable.mCompletedBy_TypeCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmCompletedBy_TypeCodeNull() {
                this[this.tableCTaskTable.mCompletedBy_TypeCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmRelativeStartTimeNull() {
                return this.IsNull(this.tableCTaskTable.mRelativeStartTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmRelativeStartTimeNull() {
                this[this.tableCTaskTable.mRelativeStartTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmRelativeEndTimeNull() {
                return this.IsNull(this.tableCTaskTable.mRelativeEndTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmRelativeEndTimeNull() {
                this[this.tableCTaskTable.mRelativeEndTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmAggregateableNull() {
                return this.IsNull(this.tableCTaskTable.mAggregateableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmAggregateableNull() {
                this[this.tableCTaskTable.mAggregateableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmInconsistentNull() {
                return this.IsNull(this.tableCTaskTable.mInconsistentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmInconsistentNull() {
                this[this.tableCTaskTable.mInconsistentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedByNameNull() {
                return this.IsNull(this.tableCTaskTable.mProposedByNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedByNameNull() {
                this[this.tableCTaskTable.mProposedByNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmPriorityNull() {
                return this.IsNull(this.tableCTaskTable.mPriorityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmPriorityNull() {
                this[this.tableCTaskTable.mPriorityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedManhoursBottomUpNull() {
                return this.IsNull(this.tableCTaskTable.mProposedManhoursBottomUpColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedManhoursBottomUpNull() {
                this[this.tableCTaskTable.mProposedManhoursBottomUpColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedManhoursTopDownNull() {
                return this.IsNull(this.tableCTaskTable.mProposedManhoursTopDownColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedManhoursTopDownNull() {
                this[this.tableCTaskTable.mProposedManhoursTopDownColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplementedManhoursBottomUpNull() {
                return this.IsNull(this.tableCTaskTable.mImplementedManhoursBottomUpColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplementedManhoursBottomUpNull() {
                this[this.tableCTaskTable.mImplementedManhoursBottomUpColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmImplementedManhoursTopDownNull() {
                return this.IsNull(this.tableCTaskTable.mImplementedManhoursTopDownColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmImplementedManhoursTopDownNull() {
                this[this.tableCTaskTable.mImplementedManhoursTopDownColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmPercentageCompleteBottomUpNull() {
                return this.IsNull(this.tableCTaskTable.mPercentageCompleteBottomUpColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmPercentageCompleteBottomUpNull() {
                this[this.tableCTaskTable.mPercentageCompleteBottomUpColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEstimatedRemainingManhoursBottomUpNull() {
                return this.IsNull(this.tableCTaskTable.mEstimatedRemainingManhoursBottomUpColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEstimatedRemainingManhoursBottomUpNull() {
                this[this.tableCTaskTable.mEstimatedRemainingManhoursBottomUpColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEstimatedRemainingManhoursTopDownNull() {
                return this.IsNull(this.tableCTaskTable.mEstimatedRemainingManhoursTopDownColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEstimatedRemainingManhoursTopDownNull() {
                this[this.tableCTaskTable.mEstimatedRemainingManhoursTopDownColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmPropertiesNull() {
                return this.IsNull(this.tableCTaskTable.mPropertiesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmPropertiesNull() {
                this[this.tableCTaskTable.mPropertiesColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmHasAttachmentNull() {
                return this.IsNull(this.tableCTaskTable.mHasAttachmentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmHasAttachmentNull() {
                this[this.tableCTaskTable.mHasAttachmentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrProposedImplementedByNull() {
                return this.IsNull(this.tableCTaskTable.rProposedImplementedByColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrProposedImplementedByNull() {
                this[this.tableCTaskTable.rProposedImplementedByColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmProposedImplementedBy_TypeCodeNull() {
                return this.IsNull(this.tableCTaskTable.mProposedImplementedBy_TypeCodeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmProposedImplementedBy_TypeCodeNull() {
                this[this.tableCTaskTable.mProposedImplementedBy_TypeCodeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmExternalReferenceNull() {
                return this.IsNull(this.tableCTaskTable.mExternalReferenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmExternalReferenceNull() {
                this[this.tableCTaskTable.mExternalReferenceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmIsAcceptedNull() {
                return this.IsNull(this.tableCTaskTable.mIsAcceptedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmIsAcceptedNull() {
                this[this.tableCTaskTable.mIsAcceptedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEarliestEndTimeWindowBottomUpNull() {
                return this.IsNull(this.tableCTaskTable.mEarliestEndTimeWindowBottomUpColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEarliestEndTimeWindowBottomUpNull() {
                this[this.tableCTaskTable.mEarliestEndTimeWindowBottomUpColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmLatestEndTimeWindowBottomUpNull() {
                return this.IsNull(this.tableCTaskTable.mLatestEndTimeWindowBottomUpColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmLatestEndTimeWindowBottomUpNull() {
                this[this.tableCTaskTable.mLatestEndTimeWindowBottomUpColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CSuspension : global::System.Data.DataRow {
            
            private CSuspensionDataTable tableCSuspensionTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CSuspension(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCSuspensionTable = ((CSuspensionDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCSuspensionTable.mNameColumn]));
                }
                set {
                    this[this.tableCSuspensionTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mSuspendedOn {
                get {
                    return ((global::System.DateTime)(this[this.tableCSuspensionTable.mSuspendedOnColumn]));
                }
                set {
                    this[this.tableCSuspensionTable.mSuspendedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mSuspensionLiftedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCSuspensionTable.mSuspensionLiftedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mSuspensionLiftedOn\' in table \'CSuspension\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCSuspensionTable.mSuspensionLiftedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rTask {
                get {
                    return ((global::System.Guid)(this[this.tableCSuspensionTable.rTaskColumn]));
                }
                set {
                    this[this.tableCSuspensionTable.rTaskColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCSuspensionTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCSuspensionTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCSuspensionTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCSuspensionTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCSuspensionTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CSuspension\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCSuspensionTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmSuspensionLiftedOnNull() {
                return this.IsNull(this.tableCSuspensionTable.mSuspensionLiftedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmSuspensionLiftedOnNull() {
                this[this.tableCSuspensionTable.mSuspensionLiftedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCSuspensionTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCSuspensionTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CReference : global::System.Data.DataRow {
            
            private CReferenceDataTable tableCReferenceTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CReference(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCReferenceTable = ((CReferenceDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rProtocolReference {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCReferenceTable.rProtocolReferenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rProtocolReference\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.rProtocolReferenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rReferencedTask {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCReferenceTable.rReferencedTaskColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rReferencedTask\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.rReferencedTaskColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rPlan {
                get {
                    return ((global::System.Guid)(this[this.tableCReferenceTable.rPlanColumn]));
                }
                set {
                    this[this.tableCReferenceTable.rPlanColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rReferencedRecording {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCReferenceTable.rReferencedRecordingColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rReferencedRecording\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.rReferencedRecordingColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCReferenceTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCReferenceTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCReferenceTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCReferenceTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCReferenceTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] mDependents {
                get {
                    try {
                        return ((byte[])(this[this.tableCReferenceTable.mDependentsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mDependents\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.mDependentsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] mConsequents {
                get {
                    try {
                        return ((byte[])(this[this.tableCReferenceTable.mConsequentsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mConsequents\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.mConsequentsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDependentInfo {
                get {
                    try {
                        return ((string)(this[this.tableCReferenceTable.mDependentInfoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mDependentInfo\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.mDependentInfoColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mConsequentInfo {
                get {
                    try {
                        return ((string)(this[this.tableCReferenceTable.mConsequentInfoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mConsequentInfo\' in table \'CReference\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCReferenceTable.mConsequentInfoColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrProtocolReferenceNull() {
                return this.IsNull(this.tableCReferenceTable.rProtocolReferenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrProtocolReferenceNull() {
                this[this.tableCReferenceTable.rProtocolReferenceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrReferencedTaskNull() {
                return this.IsNull(this.tableCReferenceTable.rReferencedTaskColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrReferencedTaskNull() {
                this[this.tableCReferenceTable.rReferencedTaskColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrReferencedRecordingNull() {
                return this.IsNull(this.tableCReferenceTable.rReferencedRecordingColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrReferencedRecordingNull() {
                this[this.tableCReferenceTable.rReferencedRecordingColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCReferenceTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCReferenceTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmDependentsNull() {
                return this.IsNull(this.tableCReferenceTable.mDependentsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmDependentsNull() {
                this[this.tableCReferenceTable.mDependentsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmConsequentsNull() {
                return this.IsNull(this.tableCReferenceTable.mConsequentsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmConsequentsNull() {
                this[this.tableCReferenceTable.mConsequentsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmDependentInfoNull() {
                return this.IsNull(this.tableCReferenceTable.mDependentInfoColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmDependentInfoNull() {
                this[this.tableCReferenceTable.mDependentInfoColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmConsequentInfoNull() {
                return this.IsNull(this.tableCReferenceTable.mConsequentInfoColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmConsequentInfoNull() {
                this[this.tableCReferenceTable.mConsequentInfoColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TaskStateRow : global::System.Data.DataRow {
            
            private TaskStateDataTable tableTaskState;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TaskStateRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTaskState = ((TaskStateDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableTaskState.C_OIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_OID\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mState {
                get {
                    try {
                        return ((int)(this[this.tableTaskState.mStateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mState\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.mStateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mManhoursBottomUp {
                get {
                    try {
                        return ((double)(this[this.tableTaskState.mManhoursBottomUpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mManhoursBottomUp\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.mManhoursBottomUpColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double mManhoursTopDown {
                get {
                    try {
                        return ((double)(this[this.tableTaskState.mManhoursTopDownColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mManhoursTopDown\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.mManhoursTopDownColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rEnteredBy {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableTaskState.rEnteredByColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'rEnteredBy\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.rEnteredByColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mEstimatedEnterOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableTaskState.mEstimatedEnterOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEstimatedEnterOn\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.mEstimatedEnterOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mEnteredOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableTaskState.mEnteredOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mEnteredOn\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.mEnteredOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mExitedOn {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableTaskState.mExitedOnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mExitedOn\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.mExitedOnColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    try {
                        return ((string)(this[this.tableTaskState.C_UIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_UID\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableTaskState.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'TaskState\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskState.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_OIDNull() {
                return this.IsNull(this.tableTaskState.C_OIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_OIDNull() {
                this[this.tableTaskState.C_OIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmStateNull() {
                return this.IsNull(this.tableTaskState.mStateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmStateNull() {
                this[this.tableTaskState.mStateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmManhoursBottomUpNull() {
                return this.IsNull(this.tableTaskState.mManhoursBottomUpColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmManhoursBottomUpNull() {
                this[this.tableTaskState.mManhoursBottomUpColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmManhoursTopDownNull() {
                return this.IsNull(this.tableTaskState.mManhoursTopDownColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmManhoursTopDownNull() {
                this[this.tableTaskState.mManhoursTopDownColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrEnteredByNull() {
                return this.IsNull(this.tableTaskState.rEnteredByColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrEnteredByNull() {
                this[this.tableTaskState.rEnteredByColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEstimatedEnterOnNull() {
                return this.IsNull(this.tableTaskState.mEstimatedEnterOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEstimatedEnterOnNull() {
                this[this.tableTaskState.mEstimatedEnterOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmEnteredOnNull() {
                return this.IsNull(this.tableTaskState.mEnteredOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmEnteredOnNull() {
                this[this.tableTaskState.mEnteredOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmExitedOnNull() {
                return this.IsNull(this.tableTaskState.mExitedOnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmExitedOnNull() {
                this[this.tableTaskState.mExitedOnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_UIDNull() {
                return this.IsNull(this.tableTaskState.C_UIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_UIDNull() {
                this[this.tableTaskState.C_UIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableTaskState.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableTaskState.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CTaskChangeEvent : global::System.EventArgs {
            
            private CTask eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTaskChangeEvent(CTask row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTask Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CSuspensionChangeEvent : global::System.EventArgs {
            
            private CSuspension eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CSuspensionChangeEvent(CSuspension row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CSuspension Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CReferenceChangeEvent : global::System.EventArgs {
            
            private CReference eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CReferenceChangeEvent(CReference row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CReference Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TaskStateRowChangeEvent : global::System.EventArgs {
            
            private TaskStateRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TaskStateRowChangeEvent(TaskStateRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TaskStateRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        public delegate void CReferenceChangeEventHandler(object sender, CReferenceChangeEvent e);
        
        public delegate void CSuspensionChangeEventHandler(object sender, CSuspensionChangeEvent e);
        
        public delegate void CTaskChangeEventHandler(object sender, CTaskChangeEvent e);
        
        public delegate void TaskStateRowChangeEventHandler(object sender, TaskStateRowChangeEvent e);
    }
}

#pragma warning restore 1591
