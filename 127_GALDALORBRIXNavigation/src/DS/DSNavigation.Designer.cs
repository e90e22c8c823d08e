namespace GALDALOR.BRIX.Navigation.DS {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DSNavigation")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    internal partial class DSNavigation : global::System.Data.DataSet {
        private CMenuDataTable tableCMenuTable;

        private CMenuVariableDataTable tableCMenuVariableTable;

        private CMenuParameterDataTable tableCMenuParameterTable;

        private CToolDataTable tableCToolTable;

        private CToolParameterDataTable tableCToolParameterTable;

        private CMenuGroupDataTable tableCMenuGroupTable;

        private CMenuElementDataTable tableCMenuElementTable;

        private global::System.Data.DataRelation relationCMenu_Group;

        private global::System.Data.DataRelation relationCMenu_RootElement;

        private global::System.Data.DataRelation relationCMenuVariable_Group;

        private global::System.Data.DataRelation relationCMenuVariable_Tool;

        private global::System.Data.DataRelation relationCMenuParameter_Variable;

        private global::System.Data.DataRelation relationCMenuParameter_Element;

        private global::System.Data.DataRelation relationCTool_Group;

        private global::System.Data.DataRelation relationCToolParameter_Tool;

        private global::System.Data.DataRelation relationCMenuElement_Menu;

        private global::System.Data.DataRelation relationCMenuElement_Tool;

        private global::System.Data.DataRelation relationCMenuElement_Parent;

        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DSNavigation() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler1;
            base.Relations.CollectionChanged += schemaChangedHandler1;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected DSNavigation(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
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
                if ((ds.Tables["CMenu"] != null)) {
                    base.Tables.Add(new CMenuDataTable(ds.Tables["CMenu"]));
                }
                if ((ds.Tables["CMenuVariable"] != null)) {
                    base.Tables.Add(new CMenuVariableDataTable(ds.Tables["CMenuVariable"]));
                }
                if ((ds.Tables["CMenuParameter"] != null)) {
                    base.Tables.Add(new CMenuParameterDataTable(ds.Tables["CMenuParameter"]));
                }
                if ((ds.Tables["CTool"] != null)) {
                    base.Tables.Add(new CToolDataTable(ds.Tables["CTool"]));
                }
                if ((ds.Tables["CToolParameter"] != null)) {
                    base.Tables.Add(new CToolParameterDataTable(ds.Tables["CToolParameter"]));
                }
                if ((ds.Tables["CMenuGroup"] != null)) {
                    base.Tables.Add(new CMenuGroupDataTable(ds.Tables["CMenuGroup"]));
                }
                if ((ds.Tables["CMenuElement"] != null)) {
                    base.Tables.Add(new CMenuElementDataTable(ds.Tables["CMenuElement"]));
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
        public CMenuDataTable CMenuTable {
            get {
                return this.tableCMenuTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CMenuVariableDataTable CMenuVariableTable {
            get {
                return this.tableCMenuVariableTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CMenuParameterDataTable CMenuParameterTable {
            get {
                return this.tableCMenuParameterTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CToolDataTable CToolTable {
            get {
                return this.tableCToolTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CToolParameterDataTable CToolParameterTable {
            get {
                return this.tableCToolParameterTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CMenuGroupDataTable CMenuGroupTable {
            get {
                return this.tableCMenuGroupTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CMenuElementDataTable CMenuElementTable {
            get {
                return this.tableCMenuElementTable;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [global::System.ComponentModel.Browsable(true)]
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
            DSNavigation cln = ((DSNavigation)(base.Clone()));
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
                if ((ds.Tables["CMenu"] != null)) {
                    base.Tables.Add(new CMenuDataTable(ds.Tables["CMenu"]));
                }
                if ((ds.Tables["CMenuVariable"] != null)) {
                    base.Tables.Add(new CMenuVariableDataTable(ds.Tables["CMenuVariable"]));
                }
                if ((ds.Tables["CMenuParameter"] != null)) {
                    base.Tables.Add(new CMenuParameterDataTable(ds.Tables["CMenuParameter"]));
                }
                if ((ds.Tables["CTool"] != null)) {
                    base.Tables.Add(new CToolDataTable(ds.Tables["CTool"]));
                }
                if ((ds.Tables["CToolParameter"] != null)) {
                    base.Tables.Add(new CToolParameterDataTable(ds.Tables["CToolParameter"]));
                }
                if ((ds.Tables["CMenuGroup"] != null)) {
                    base.Tables.Add(new CMenuGroupDataTable(ds.Tables["CMenuGroup"]));
                }
                if ((ds.Tables["CMenuElement"] != null)) {
                    base.Tables.Add(new CMenuElementDataTable(ds.Tables["CMenuElement"]));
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
            this.tableCMenuTable = ((CMenuDataTable)(base.Tables["CMenu"]));
            if ((initTable == true)) {
                if ((this.tableCMenuTable != null)) {
                    this.tableCMenuTable.InitVars();
                }
            }
            this.tableCMenuVariableTable = ((CMenuVariableDataTable)(base.Tables["CMenuVariable"]));
            if ((initTable == true)) {
                if ((this.tableCMenuVariableTable != null)) {
                    this.tableCMenuVariableTable.InitVars();
                }
            }
            this.tableCMenuParameterTable = ((CMenuParameterDataTable)(base.Tables["CMenuParameter"]));
            if ((initTable == true)) {
                if ((this.tableCMenuParameterTable != null)) {
                    this.tableCMenuParameterTable.InitVars();
                }
            }
            this.tableCToolTable = ((CToolDataTable)(base.Tables["CTool"]));
            if ((initTable == true)) {
                if ((this.tableCToolTable != null)) {
                    this.tableCToolTable.InitVars();
                }
            }
            this.tableCToolParameterTable = ((CToolParameterDataTable)(base.Tables["CToolParameter"]));
            if ((initTable == true)) {
                if ((this.tableCToolParameterTable != null)) {
                    this.tableCToolParameterTable.InitVars();
                }
            }
            this.tableCMenuGroupTable = ((CMenuGroupDataTable)(base.Tables["CMenuGroup"]));
            if ((initTable == true)) {
                if ((this.tableCMenuGroupTable != null)) {
                    this.tableCMenuGroupTable.InitVars();
                }
            }
            this.tableCMenuElementTable = ((CMenuElementDataTable)(base.Tables["CMenuElement"]));
            if ((initTable == true)) {
                if ((this.tableCMenuElementTable != null)) {
                    this.tableCMenuElementTable.InitVars();
                }
            }
            this.relationCMenu_Group = base.Relations["CMenu_Group"];
            this.relationCMenu_RootElement = base.Relations["CMenu_RootElement"];
            this.relationCMenuVariable_Group = base.Relations["CMenuVariable_Group"];
            this.relationCMenuVariable_Tool = base.Relations["CMenuVariable_Tool"];
            this.relationCMenuParameter_Variable = base.Relations["CMenuParameter_Variable"];
            this.relationCMenuParameter_Element = base.Relations["CMenuParameter_Element"];
            this.relationCTool_Group = base.Relations["CTool_Group"];
            this.relationCToolParameter_Tool = base.Relations["CToolParameter_Tool"];
            this.relationCMenuElement_Menu = base.Relations["CMenuElement_Menu"];
            this.relationCMenuElement_Tool = base.Relations["CMenuElement_Tool"];
            this.relationCMenuElement_Parent = base.Relations["CMenuElement_Parent"];
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "DSNavigation";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/Navigation-dataset.xsd";
            this.Locale = new global::System.Globalization.CultureInfo("nb-NO");
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableCMenuTable = new CMenuDataTable();
            base.Tables.Add(this.tableCMenuTable);
            this.tableCMenuVariableTable = new CMenuVariableDataTable();
            base.Tables.Add(this.tableCMenuVariableTable);
            this.tableCMenuParameterTable = new CMenuParameterDataTable();
            base.Tables.Add(this.tableCMenuParameterTable);
            this.tableCToolTable = new CToolDataTable();
            base.Tables.Add(this.tableCToolTable);
            this.tableCToolParameterTable = new CToolParameterDataTable();
            base.Tables.Add(this.tableCToolParameterTable);
            this.tableCMenuGroupTable = new CMenuGroupDataTable();
            base.Tables.Add(this.tableCMenuGroupTable);
            this.tableCMenuElementTable = new CMenuElementDataTable();
            base.Tables.Add(this.tableCMenuElementTable);
            global::System.Data.ForeignKeyConstraint fkc0;
            fkc0 = new global::System.Data.ForeignKeyConstraint("CMenu_Group", new global::System.Data.DataColumn[] {
                        this.tableCMenuGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuTable.rGroupColumn});
            this.tableCMenuTable.Constraints.Add(fkc0);
            fkc0.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc0.DeleteRule = global::System.Data.Rule.Cascade;
            fkc0.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc1;
            fkc1 = new global::System.Data.ForeignKeyConstraint("CMenu_RootElement", new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuTable.rRootElementColumn});
            this.tableCMenuTable.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc2;
            fkc2 = new global::System.Data.ForeignKeyConstraint("CMenuVariable_Group", new global::System.Data.DataColumn[] {
                        this.tableCMenuGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuVariableTable.rGroupColumn});
            this.tableCMenuVariableTable.Constraints.Add(fkc2);
            fkc2.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc2.DeleteRule = global::System.Data.Rule.Cascade;
            fkc2.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc3;
            fkc3 = new global::System.Data.ForeignKeyConstraint("CMenuVariable_Tool", new global::System.Data.DataColumn[] {
                        this.tableCToolTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuVariableTable.rToolColumn});
            this.tableCMenuVariableTable.Constraints.Add(fkc3);
            fkc3.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc3.DeleteRule = global::System.Data.Rule.Cascade;
            fkc3.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc4;
            fkc4 = new global::System.Data.ForeignKeyConstraint("CMenuParameter_Variable", new global::System.Data.DataColumn[] {
                        this.tableCMenuVariableTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuParameterTable.rVariableColumn});
            this.tableCMenuParameterTable.Constraints.Add(fkc4);
            fkc4.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc4.DeleteRule = global::System.Data.Rule.Cascade;
            fkc4.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc5;
            fkc5 = new global::System.Data.ForeignKeyConstraint("CMenuParameter_Element", new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuParameterTable.rElementColumn});
            this.tableCMenuParameterTable.Constraints.Add(fkc5);
            fkc5.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc5.DeleteRule = global::System.Data.Rule.Cascade;
            fkc5.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc6;
            fkc6 = new global::System.Data.ForeignKeyConstraint("CTool_Group", new global::System.Data.DataColumn[] {
                        this.tableCMenuGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCToolTable.rGroupColumn});
            this.tableCToolTable.Constraints.Add(fkc6);
            fkc6.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc6.DeleteRule = global::System.Data.Rule.Cascade;
            fkc6.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc7;
            fkc7 = new global::System.Data.ForeignKeyConstraint("CToolParameter_Tool", new global::System.Data.DataColumn[] {
                        this.tableCToolTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCToolParameterTable.rToolColumn});
            this.tableCToolParameterTable.Constraints.Add(fkc7);
            fkc7.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc7.DeleteRule = global::System.Data.Rule.Cascade;
            fkc7.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc8;
            fkc8 = new global::System.Data.ForeignKeyConstraint("CMenuElement_Menu", new global::System.Data.DataColumn[] {
                        this.tableCMenuTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.rMenuColumn});
            this.tableCMenuElementTable.Constraints.Add(fkc8);
            fkc8.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc8.DeleteRule = global::System.Data.Rule.Cascade;
            fkc8.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc9;
            fkc9 = new global::System.Data.ForeignKeyConstraint("CMenuElement_Tool", new global::System.Data.DataColumn[] {
                        this.tableCToolTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.rToolColumn});
            this.tableCMenuElementTable.Constraints.Add(fkc9);
            fkc9.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc9.DeleteRule = global::System.Data.Rule.Cascade;
            fkc9.UpdateRule = global::System.Data.Rule.Cascade;
            global::System.Data.ForeignKeyConstraint fkc10;
            fkc10 = new global::System.Data.ForeignKeyConstraint("CMenuElement_Parent", new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.rParentColumn});
            this.tableCMenuElementTable.Constraints.Add(fkc10);
            fkc10.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc10.DeleteRule = global::System.Data.Rule.Cascade;
            fkc10.UpdateRule = global::System.Data.Rule.Cascade;
            this.relationCMenu_Group = new global::System.Data.DataRelation("CMenu_Group", new global::System.Data.DataColumn[] {
                        this.tableCMenuGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuTable.rGroupColumn}, false);
            this.relationCMenu_Group.ExtendedProperties.Add("typedChildren", "rCMenuSet");
            this.relationCMenu_Group.ExtendedProperties.Add("typedParent", "rCGroup");
            base.Relations.Add(this.relationCMenu_Group);
            this.relationCMenu_RootElement = new global::System.Data.DataRelation("CMenu_RootElement", new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuTable.rRootElementColumn}, false);
            this.relationCMenu_RootElement.ExtendedProperties.Add("typedChildren", "rCMenu_RootElementSet");
            this.relationCMenu_RootElement.ExtendedProperties.Add("typedParent", "rCRootElement");
            base.Relations.Add(this.relationCMenu_RootElement);
            this.relationCMenuVariable_Group = new global::System.Data.DataRelation("CMenuVariable_Group", new global::System.Data.DataColumn[] {
                        this.tableCMenuGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuVariableTable.rGroupColumn}, false);
            this.relationCMenuVariable_Group.ExtendedProperties.Add("typedChildren", "rCVariableSet");
            this.relationCMenuVariable_Group.ExtendedProperties.Add("typedParent", "rCGroup");
            base.Relations.Add(this.relationCMenuVariable_Group);
            this.relationCMenuVariable_Tool = new global::System.Data.DataRelation("CMenuVariable_Tool", new global::System.Data.DataColumn[] {
                        this.tableCToolTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuVariableTable.rToolColumn}, false);
            this.relationCMenuVariable_Tool.ExtendedProperties.Add("typedChildren", "rCVariableSet");
            this.relationCMenuVariable_Tool.ExtendedProperties.Add("typedParent", "rCTool");
            base.Relations.Add(this.relationCMenuVariable_Tool);
            this.relationCMenuParameter_Variable = new global::System.Data.DataRelation("CMenuParameter_Variable", new global::System.Data.DataColumn[] {
                        this.tableCMenuVariableTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuParameterTable.rVariableColumn}, false);
            this.relationCMenuParameter_Variable.ExtendedProperties.Add("typedChildren", "rCParameterSet");
            this.relationCMenuParameter_Variable.ExtendedProperties.Add("typedParent", "rCVariable");
            base.Relations.Add(this.relationCMenuParameter_Variable);
            this.relationCMenuParameter_Element = new global::System.Data.DataRelation("CMenuParameter_Element", new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuParameterTable.rElementColumn}, false);
            this.relationCMenuParameter_Element.ExtendedProperties.Add("typedChildren", "rCParameterSet");
            this.relationCMenuParameter_Element.ExtendedProperties.Add("typedParent", "rCElement");
            base.Relations.Add(this.relationCMenuParameter_Element);
            this.relationCTool_Group = new global::System.Data.DataRelation("CTool_Group", new global::System.Data.DataColumn[] {
                        this.tableCMenuGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCToolTable.rGroupColumn}, false);
            this.relationCTool_Group.ExtendedProperties.Add("typedChildren", "rCToolSet");
            this.relationCTool_Group.ExtendedProperties.Add("typedParent", "rCGroup");
            base.Relations.Add(this.relationCTool_Group);
            this.relationCToolParameter_Tool = new global::System.Data.DataRelation("CToolParameter_Tool", new global::System.Data.DataColumn[] {
                        this.tableCToolTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCToolParameterTable.rToolColumn}, false);
            this.relationCToolParameter_Tool.ExtendedProperties.Add("typedChildren", "rCParameterSet");
            this.relationCToolParameter_Tool.ExtendedProperties.Add("typedParent", "rCTool");
            base.Relations.Add(this.relationCToolParameter_Tool);
            this.relationCMenuElement_Menu = new global::System.Data.DataRelation("CMenuElement_Menu", new global::System.Data.DataColumn[] {
                        this.tableCMenuTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.rMenuColumn}, false);
            this.relationCMenuElement_Menu.ExtendedProperties.Add("typedChildren", "rCElementSet");
            this.relationCMenuElement_Menu.ExtendedProperties.Add("typedParent", "rCMenu");
            base.Relations.Add(this.relationCMenuElement_Menu);
            this.relationCMenuElement_Tool = new global::System.Data.DataRelation("CMenuElement_Tool", new global::System.Data.DataColumn[] {
                        this.tableCToolTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.rToolColumn}, false);
            this.relationCMenuElement_Tool.ExtendedProperties.Add("typedChildren", "rCElementSet");
            this.relationCMenuElement_Tool.ExtendedProperties.Add("typedParent", "rCTool");
            base.Relations.Add(this.relationCMenuElement_Tool);
            this.relationCMenuElement_Parent = new global::System.Data.DataRelation("CMenuElement_Parent", new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCMenuElementTable.rParentColumn}, false);
            this.relationCMenuElement_Parent.ExtendedProperties.Add("typedChildren", "rCChildSet");
            this.relationCMenuElement_Parent.ExtendedProperties.Add("typedParent", "rCParent");
            base.Relations.Add(this.relationCMenuElement_Parent);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCMenuTable() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCMenuVariableTable() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCMenuParameterTable() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCToolTable() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCToolParameterTable() {
            return false;
        }
    }
}

#pragma warning restore 1591
