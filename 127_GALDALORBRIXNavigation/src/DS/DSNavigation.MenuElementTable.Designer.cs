#pragma warning disable 1591

namespace GALDALOR.BRIX.Navigation.DS {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    internal partial class DSNavigation : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        internal class CMenuElementDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnmAlias;
            
            private global::System.Data.DataColumn columnmHelpUrl;
            
            private global::System.Data.DataColumn columnmMenuAlias;
            
            private global::System.Data.DataColumn columnmName;
            
            private global::System.Data.DataColumn columnmNoAccessAction;
            
            private global::System.Data.DataColumn columnmOrder;
            
            private global::System.Data.DataColumn columnmServiceAlias;
            
            private global::System.Data.DataColumn columnmState;
            
            private global::System.Data.DataColumn columnmToolTip;
            
            private global::System.Data.DataColumn columnrParent;
            
            private global::System.Data.DataColumn columnrTool;
            
            private global::System.Data.DataColumn columnrMenu;
            
            private global::System.Data.DataColumn columnmIconUrl;
            
            private global::System.Data.DataColumn columnmInfoUrl;
            
            private global::System.Data.DataColumn columnmProvider;
            
            private global::System.Data.DataColumn columnmTarget;
            
            private global::System.Data.DataColumn columnmTargetUrl;
            
            private global::System.Data.DataColumn columnmUrl;
            
            private global::System.Data.DataColumn columnmExplicitResourceKeys;
            
            private global::System.Data.DataColumn columnmImplicitResourceKey;

            private global::System.Data.DataColumn columnmCLRType;
            
            private global::System.Data.DataColumn columnmConfig;

            private global::System.Data.DataColumn columnmIconKey;

            private global::System.Data.DataColumn columnmOfflineAction;

            private global::System.Data.DataColumn columnmToolType;
            
            private global::System.Data.DataColumn columnC_OID;
            
            private global::System.Data.DataColumn columnC_UID;
            
            private global::System.Data.DataColumn columnC_TSTAMP;
            
            private global::System.Data.DataColumn columnC_TYPE;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElementDataTable() {
                this.TableName = "CMenuElement";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CMenuElementDataTable(global::System.Data.DataTable table) {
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
            protected CMenuElementDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mAliasColumn {
                get {
                    return this.columnmAlias;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mHelpUrlColumn {
                get {
                    return this.columnmHelpUrl;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mMenuAliasColumn {
                get {
                    return this.columnmMenuAlias;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mNameColumn {
                get {
                    return this.columnmName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mNoAccessActionColumn {
                get {
                    return this.columnmNoAccessAction;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mOrderColumn {
                get {
                    return this.columnmOrder;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mServiceAliasColumn {
                get {
                    return this.columnmServiceAlias;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mStateColumn {
                get {
                    return this.columnmState;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mToolTipColumn {
                get {
                    return this.columnmToolTip;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rParentColumn {
                get {
                    return this.columnrParent;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rToolColumn {
                get {
                    return this.columnrTool;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rMenuColumn {
                get {
                    return this.columnrMenu;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIconUrlColumn {
                get {
                    return this.columnmIconUrl;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mInfoUrlColumn {
                get {
                    return this.columnmInfoUrl;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mProviderColumn {
                get {
                    return this.columnmProvider;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mTargetColumn {
                get {
                    return this.columnmTarget;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mTargetUrlColumn {
                get {
                    return this.columnmTargetUrl;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mUrlColumn {
                get {
                    return this.columnmUrl;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mExplicitResourceKeysColumn {
                get {
                    return this.columnmExplicitResourceKeys;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mImplicitResourceKeyColumn {
                get {
                    return this.columnmImplicitResourceKey;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mCLRTypeColumn {
                get {
                    return this.columnmCLRType;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mConfigColumn {
                get {
                    return this.columnmConfig;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mIconKeyColumn {
                get {
                    return this.columnmIconKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mOfflineActionColumn {
                get {
                    return this.columnmOfflineAction;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn mToolTypeColumn {
                get {
                    return this.columnmToolType;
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
            public global::System.Data.DataColumn C_TYPEColumn
            {
                get
                {
                    return this.columnC_TYPE;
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
            public CMenuElement this[int index] {
                get {
                    return ((CMenuElement)(this.Rows[index]));
                }
            }
            
            public event CMenuElementChangeEventHandler CMenuElementChanging;
            
            public event CMenuElementChangeEventHandler CMenuElementChanged;

            public event CMenuElementChangeEventHandler CMenuElementDeleting;
            
            public event CMenuElementChangeEventHandler CMenuElementDeleted;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCMenuElement(CMenuElement row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement AddCMenuElement(string mAlias, string mHelpUrl, string mMenuAlias, string mName, int mNoAccessAction, int mOrder, string mServiceAlias, int mState, string mToolTip, CMenuElement parentCMenuElementByCMenuElement_Parent, CTool parentCToolByCMenuElement_Tool, CMenu parentCMenuByCMenuElement_Menu, string mIconUrl, string mInfoUrl, string mProvider, int mTarget, string mTargetUrl, string mUrl, string mExplicitResourceKeys, string mImplicitResourceKey, string mCLRType, string mConfig, string mIconKey, int mOfflineAction, int mToolType, System.Guid C_OID, string C_UID, byte[] C_TSTAMP, string C_TYPE) {
                CMenuElement rowCMenuElement = ((CMenuElement)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        mAlias,
                        mHelpUrl,
                        mMenuAlias,
                        mName,
                        mNoAccessAction,
                        mOrder,
                        mServiceAlias,
                        mState,
                        mToolTip,
                        parentCMenuElementByCMenuElement_Parent[25],
                        parentCToolByCMenuElement_Tool[5],
                        parentCMenuByCMenuElement_Menu[9],
                        mIconUrl,
                        mInfoUrl,
                        mProvider,
                        mTarget,
                        mTargetUrl,
                        mUrl,
                        mExplicitResourceKeys,
                        mImplicitResourceKey,
                        mCLRType,
                        mConfig,
                        mIconKey,
                        mOfflineAction,
                        mToolType,
                        C_OID,
                        C_UID,
                        C_TSTAMP,
                        C_TYPE};
                rowCMenuElement.ItemArray = columnValuesArray;
                this.Rows.Add(rowCMenuElement);
                return rowCMenuElement;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement FindByC_OID(System.Guid C_OID) {
                return ((CMenuElement)(this.Rows.Find(new object[] {
                            C_OID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CMenuElementDataTable cln = ((CMenuElementDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CMenuElementDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmHelpUrl = base.Columns["mHelpUrl"];
                this.columnmMenuAlias = base.Columns["mMenuAlias"];
                this.columnmName = base.Columns["mName"];
                this.columnmNoAccessAction = base.Columns["mNoAccessAction"];
                this.columnmOrder = base.Columns["mOrder"];
                this.columnmServiceAlias = base.Columns["mServiceAlias"];
                this.columnmState = base.Columns["mState"];
                this.columnmToolTip = base.Columns["mToolTip"];
                this.columnrParent = base.Columns["rParent"];
                this.columnrTool = base.Columns["rTool"];
                this.columnrMenu = base.Columns["rMenu"];
                this.columnmIconUrl = base.Columns["mIconUrl"];
                this.columnmInfoUrl = base.Columns["mInfoUrl"];
                this.columnmProvider = base.Columns["mProvider"];
                this.columnmTarget = base.Columns["mTarget"];
                this.columnmTargetUrl = base.Columns["mTargetUrl"];
                this.columnmUrl = base.Columns["mUrl"];
                this.columnmExplicitResourceKeys = base.Columns["mExplicitResourceKeys"];
                this.columnmImplicitResourceKey = base.Columns["mImplicitResourceKey"];
                this.columnmCLRType = base.Columns["mCLRType"];
                this.columnmConfig = base.Columns["mConfig"];
                this.columnmIconKey = base.Columns["mIconKey"];
                this.columnmOfflineAction = base.Columns["mOfflineAction"];
                this.columnmToolType = base.Columns["mToolType"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
                this.columnC_TYPE = base.Columns["C_TYPE"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnmAlias = new global::System.Data.DataColumn("mAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmHelpUrl = new global::System.Data.DataColumn("mHelpUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmHelpUrl);
                this.columnmMenuAlias = new global::System.Data.DataColumn("mMenuAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmMenuAlias);
                this.columnmName = new global::System.Data.DataColumn("mName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmNoAccessAction = new global::System.Data.DataColumn("mNoAccessAction", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmNoAccessAction);
                this.columnmOrder = new global::System.Data.DataColumn("mOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOrder);
                this.columnmServiceAlias = new global::System.Data.DataColumn("mServiceAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmServiceAlias);
                this.columnmState = new global::System.Data.DataColumn("mState", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmState);
                this.columnmToolTip = new global::System.Data.DataColumn("mToolTip", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmToolTip);
                this.columnrParent = new global::System.Data.DataColumn("rParent", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrParent);
                this.columnrTool = new global::System.Data.DataColumn("rTool", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrTool);
                this.columnrMenu = new global::System.Data.DataColumn("rMenu", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrMenu);
                this.columnmIconUrl = new global::System.Data.DataColumn("mIconUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIconUrl);
                this.columnmInfoUrl = new global::System.Data.DataColumn("mInfoUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmInfoUrl);
                this.columnmProvider = new global::System.Data.DataColumn("mProvider", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmProvider);
                this.columnmTarget = new global::System.Data.DataColumn("mTarget", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTarget);
                this.columnmTargetUrl = new global::System.Data.DataColumn("mTargetUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmTargetUrl);
                this.columnmUrl = new global::System.Data.DataColumn("mUrl", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmUrl);
                this.columnmExplicitResourceKeys = new global::System.Data.DataColumn("mExplicitResourceKeys", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmExplicitResourceKeys);
                this.columnmImplicitResourceKey = new global::System.Data.DataColumn("mImplicitResourceKey", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmImplicitResourceKey);
                this.columnmCLRType = new global::System.Data.DataColumn("mCLRType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmCLRType);
                this.columnmConfig = new global::System.Data.DataColumn("mConfig", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmConfig);
                this.columnmIconKey = new global::System.Data.DataColumn("mIconKey", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmIconKey);
                this.columnmOfflineAction = new global::System.Data.DataColumn("mOfflineAction", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmOfflineAction);
                this.columnmToolType = new global::System.Data.DataColumn("mToolType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmToolType);
                this.columnC_OID = new global::System.Data.DataColumn("C_OID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new global::System.Data.DataColumn("C_UID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new global::System.Data.DataColumn("C_TSTAMP", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.columnC_TYPE = new global::System.Data.DataColumn("C_TYPE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnC_TYPE);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("PK_MenuElement", new global::System.Data.DataColumn[] {
                                this.columnC_OID}, true));
                this.columnmAlias.MaxLength = 62;
                this.columnmHelpUrl.MaxLength = 255;
                this.columnmMenuAlias.MaxLength = 20;
                this.columnmName.MaxLength = 60;
                this.columnmServiceAlias.MaxLength = 255;
                this.columnmToolTip.MaxLength = 255;
                this.columnmIconUrl.MaxLength = 255;
                this.columnmInfoUrl.MaxLength = 255;
                this.columnmProvider.MaxLength = 40;
                this.columnmTargetUrl.MaxLength = 255;
                this.columnmUrl.MaxLength = 255;
                this.columnmExplicitResourceKeys.MaxLength = 50;
                this.columnmImplicitResourceKey.MaxLength = 20;
                this.columnmCLRType.MaxLength = 255;
                this.columnmConfig.MaxLength = 4095;
                this.columnmIconKey.MaxLength = 255;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.columnC_TYPE.AllowDBNull = false;
                this.columnC_TYPE.MaxLength = 80;
                this.ExtendedProperties.Add("typedName", "CMenuElement");
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CMenuElement NewCMenuElement() {
                return ((CMenuElement)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CMenuElement(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CMenuElement);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CMenuElementChanged != null)) {
                    this.CMenuElementChanged(this, new CMenuElementChangeEvent(((CMenuElement)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CMenuElementChanging != null)) {
                    this.CMenuElementChanging(this, new CMenuElementChangeEvent(((CMenuElement)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CMenuElementDeleted != null)) {
                    this.CMenuElementDeleted(this, new CMenuElementChangeEvent(((CMenuElement)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CMenuElementDeleting != null)) {
                    this.CMenuElementDeleting(this, new CMenuElementChangeEvent(((CMenuElement)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCMenuElement(CMenuElement row) {
                this.Rows.Remove(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs)
            {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                DSNavigation ds = new DSNavigation();
                xs.Add(ds.GetSchemaSerializable());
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
                attribute2.FixedValue = "CMenuElementDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        internal partial class CMenu : global::System.Data.DataRow {
            
            private CMenuDataTable tableCMenuTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CMenu(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCMenuTable = ((CMenuDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCMenuTable.mAliasColumn]));
                }
                set {
                    this[this.tableCMenuTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCMenuTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCMenuTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mHelpUrl {
                get {
                    return ((string)(this[this.tableCMenuTable.mHelpUrlColumn]));
                }
                set {
                    this[this.tableCMenuTable.mHelpUrlColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCMenuTable.mNameColumn]));
                }
                set {
                    this[this.tableCMenuTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mState {
                get {
                    return ((int)(this[this.tableCMenuTable.mStateColumn]));
                }
                set {
                    this[this.tableCMenuTable.mStateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mServiceAlias {
                get {
                    return ((string)(this[this.tableCMenuTable.mServiceAliasColumn]));
                }
                set {
                    this[this.tableCMenuTable.mServiceAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mVersion {
                get {
                    return ((string)(this[this.tableCMenuTable.mVersionColumn]));
                }
                set {
                    this[this.tableCMenuTable.mVersionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rRootElement {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuTable.rRootElementColumn]));
                }
                set {
                    this[this.tableCMenuTable.rRootElementColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rGroup {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuTable.rGroupColumn]));
                }
                set {
                    this[this.tableCMenuTable.rGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCMenuTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCMenuTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCMenuTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCMenuTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCMenuTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CMenu\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCMenuTable.C_TSTAMPColumn] = value;
                }
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        internal partial class CMenuGroupDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                DSNavigation ds = new DSNavigation();
                xs.Add(ds.GetSchemaSerializable());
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
                attribute2.FixedValue = "CMenuGroupDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
    }
}

#pragma warning restore 1591
