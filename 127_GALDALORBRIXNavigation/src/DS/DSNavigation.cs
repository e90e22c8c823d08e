namespace GALDALOR.BRIX.Navigation.DS {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    internal partial class DSNavigation : DataSet {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        internal class CToolParameterDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnmAlias;
            private DataColumn columnmDescription;
            private DataColumn columnmName;
            private DataColumn columnmOrder;
            private DataColumn columnrTool;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;
            [DebuggerNonUserCode()]
            public CToolParameterDataTable() {
                this.TableName = "CToolParameter";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            [DebuggerNonUserCode()]
            internal CToolParameterDataTable(DataTable table) {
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
            [DebuggerNonUserCode()]
            protected CToolParameterDataTable(SerializationInfo info, StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mAliasColumn {
                get {
                    return this.columnmAlias;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mDescriptionColumn {
                get {
                    return this.columnmDescription;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mNameColumn {
                get {
                    return this.columnmName;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mOrderColumn {
                get {
                    return this.columnmOrder;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn rToolColumn {
                get {
                    return this.columnrTool;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn C_OIDColumn {
                get {
                    return this.columnC_OID;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn C_UIDColumn {
                get {
                    return this.columnC_UID;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn C_TSTAMPColumn {
                get {
                    return this.columnC_TSTAMP;
                }
            }
            
            [DebuggerNonUserCode()]
            [Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [DebuggerNonUserCode()]
            public CToolParameter this[int index] {
                get {
                    return ((CToolParameter)(this.Rows[index]));
                }
            }
            
            public event CToolParameterChangeEventHandler CToolParameterChanging;
            
            public event CToolParameterChangeEventHandler CToolParameterChanged;
            
            public event CToolParameterChangeEventHandler CToolParameterDeleting;
            
            public event CToolParameterChangeEventHandler CToolParameterDeleted;
            
            [DebuggerNonUserCode()]
            public void AddCToolParameter(CToolParameter row) {
                this.Rows.Add(row);
            }
            
            [DebuggerNonUserCode()]
            public CToolParameter AddCToolParameter(string mAlias, string mDescription, string mName, int mOrder, CTool parentCToolByCToolParameter_Tool, System.Guid C_OID, string C_UID, byte[] C_TSTAMP) {
                CToolParameter rowCToolParameter = ((CToolParameter)(this.NewRow()));
                rowCToolParameter.ItemArray = new object[] {
                        mAlias,
                        mDescription,
                        mName,
                        mOrder,
                        parentCToolByCToolParameter_Tool[5],
                        C_OID,
                        C_UID,
                        C_TSTAMP};
                this.Rows.Add(rowCToolParameter);
                return rowCToolParameter;
            }
            
            [DebuggerNonUserCode()]
            public CToolParameter FindByC_OID(System.Guid C_OID) {
                return ((CToolParameter)(this.Rows.Find(new object[] {
                            C_OID})));
            }
            
            [DebuggerNonUserCode()]
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [DebuggerNonUserCode()]
            public override DataTable Clone() {
                CToolParameterDataTable cln = ((CToolParameterDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [DebuggerNonUserCode()]
            protected override DataTable CreateInstance() {
                return new CToolParameterDataTable();
            }
            
            [DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmName = base.Columns["mName"];
                this.columnmOrder = base.Columns["mOrder"];
                this.columnrTool = base.Columns["rTool"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            
            [DebuggerNonUserCode()]
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmOrder = new DataColumn("mOrder", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmOrder);
                this.columnrTool = new DataColumn("rTool", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrTool);
                this.columnC_OID = new DataColumn("C_OID", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(global::System.Byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.Constraints.Add(new UniqueConstraint("JU_1_ToolParameter", new DataColumn[] {
                                this.columnmAlias}, false));
                this.Constraints.Add(new UniqueConstraint("PK_ToolParameter", new DataColumn[] {
                                this.columnC_OID}, true));
                this.columnmAlias.AllowDBNull = false;
                this.columnmAlias.Unique = true;
                this.columnmAlias.MaxLength = 62;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 255;
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 20;
                this.columnmOrder.AllowDBNull = false;
                this.columnrTool.AllowDBNull = false;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.ExtendedProperties.Add("typedName", "CToolParameter");
            }
            
            [DebuggerNonUserCode()]
            public CToolParameter NewCToolParameter() {
                return ((CToolParameter)(this.NewRow()));
            }

            [DebuggerNonUserCode()]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CToolParameter(builder);
            }

            [DebuggerNonUserCode()]
            protected override System.Type GetRowType() {
                return typeof(CToolParameter);
            }

            [DebuggerNonUserCode()]
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CToolParameterChanged != null)) {
                    this.CToolParameterChanged(this, new CToolParameterChangeEvent(((CToolParameter)(e.Row)), e.Action));
                }
            }
            
            [DebuggerNonUserCode()]
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CToolParameterChanging != null)) {
                    this.CToolParameterChanging(this, new CToolParameterChangeEvent(((CToolParameter)(e.Row)), e.Action));
                }
            }
            
            [DebuggerNonUserCode()]
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CToolParameterDeleted != null)) {
                    this.CToolParameterDeleted(this, new CToolParameterChangeEvent(((CToolParameter)(e.Row)), e.Action));
                }
            }
            [DebuggerNonUserCode()]
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CToolParameterDeleting != null)) {
                    this.CToolParameterDeleting(this, new CToolParameterChangeEvent(((CToolParameter)(e.Row)), e.Action));
                }
            }
            
            [DebuggerNonUserCode()]
            public void RemoveCToolParameter(CToolParameter row) {
                this.Rows.Remove(row);
            }
            
            [DebuggerNonUserCode()]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                DSNavigation ds = new DSNavigation();
                xs.Add(ds.GetSchemaSerializable());
                XmlSchemaAny any1 = new XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                XmlSchemaAny any2 = new XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CToolParameterDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        internal partial class CMenuGroupDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnmAlias;
            private DataColumn columnmDescription;
            private DataColumn columnmEnvironment;
            private DataColumn columnmInfrastructureAlias;
            private DataColumn columnmName;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;
            [DebuggerNonUserCode()]
            public CMenuGroupDataTable() {
                this.TableName = "CMenuGroup";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            [DebuggerNonUserCode()]
            internal CMenuGroupDataTable(DataTable table) {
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
            [DebuggerNonUserCode()]
            protected CMenuGroupDataTable(SerializationInfo info, StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [DebuggerNonUserCode()]
            public DataColumn mAliasColumn {
                get {
                    return this.columnmAlias;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mDescriptionColumn {
                get {
                    return this.columnmDescription;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mEnvironmentColumn {
                get {
                    return this.columnmEnvironment;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mInfrastructureAliasColumn {
                get {
                    return this.columnmInfrastructureAlias;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn mNameColumn {
                get {
                    return this.columnmName;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn C_OIDColumn {
                get {
                    return this.columnC_OID;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn C_UIDColumn {
                get {
                    return this.columnC_UID;
                }
            }
            
            [DebuggerNonUserCode()]
            public DataColumn C_TSTAMPColumn {
                get {
                    return this.columnC_TSTAMP;
                }
            }
            
            [DebuggerNonUserCode()]
            [Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [DebuggerNonUserCode()]
            public CMenuGroup this[int index] {
                get {
                    return ((CMenuGroup)(this.Rows[index]));
                }
            }
            
            public event CMenuGroupChangeEventHandler CMenuGroupChanging;
            
            public event CMenuGroupChangeEventHandler CMenuGroupChanged;
            
            public event CMenuGroupChangeEventHandler CMenuGroupDeleting;
            
            public event CMenuGroupChangeEventHandler CMenuGroupDeleted;
            
            [DebuggerNonUserCode()]
            public void AddCMenuGroup(CMenuGroup row) {
                this.Rows.Add(row);
            }
            
            [DebuggerNonUserCode()]
            public CMenuGroup AddCMenuGroup(string mAlias, string mDescription, int mEnvironment, string mInfrastructureAlias, string mName, System.Guid C_OID, string C_UID, byte[] C_TSTAMP) {
                CMenuGroup rowCMenuGroup = ((CMenuGroup)(this.NewRow()));
                rowCMenuGroup.ItemArray = new object[] {
                        mAlias,
                        mDescription,
                        mEnvironment,
                        mInfrastructureAlias,
                        mName,
                        C_OID,
                        C_UID,
                        C_TSTAMP};
                this.Rows.Add(rowCMenuGroup);
                return rowCMenuGroup;
            }
            
            [DebuggerNonUserCode()]
            public CMenuGroup FindByC_OID(System.Guid C_OID) {
                return ((CMenuGroup)(this.Rows.Find(new object[] {
                            C_OID})));
            }
            
            [DebuggerNonUserCode()]
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [DebuggerNonUserCode()]
            public override DataTable Clone() {
                CMenuGroupDataTable cln = ((CMenuGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [DebuggerNonUserCode()]
            protected override DataTable CreateInstance() {
                return new CMenuGroupDataTable();
            }
            
            [DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmEnvironment = base.Columns["mEnvironment"];
                this.columnmInfrastructureAlias = base.Columns["mInfrastructureAlias"];
                this.columnmName = base.Columns["mName"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }
            
            [DebuggerNonUserCode()]
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmEnvironment = new DataColumn("mEnvironment", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmEnvironment);
                this.columnmInfrastructureAlias = new DataColumn("mInfrastructureAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmInfrastructureAlias);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnC_OID = new DataColumn("C_OID", typeof(global::System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(global::System.Byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                this.Constraints.Add(new UniqueConstraint("JU_1_MenuGroup", new DataColumn[] {
                                this.columnmAlias}, false));
                this.Constraints.Add(new UniqueConstraint("PK_MenuGroup", new DataColumn[] {
                                this.columnC_OID}, true));
                this.columnmAlias.AllowDBNull = false;
                this.columnmAlias.Unique = true;
                this.columnmAlias.MaxLength = 20;
                this.columnmDescription.AllowDBNull = false;
                this.columnmDescription.MaxLength = 255;
                this.columnmEnvironment.AllowDBNull = false;
                this.columnmInfrastructureAlias.AllowDBNull = false;
                this.columnmInfrastructureAlias.MaxLength = 20;
                this.columnmName.AllowDBNull = false;
                this.columnmName.MaxLength = 60;
                this.columnC_OID.AllowDBNull = false;
                this.columnC_OID.Unique = true;
                this.columnC_UID.AllowDBNull = false;
                this.columnC_UID.MaxLength = 100;
                this.ExtendedProperties.Add("typedName", "CMenuGroup");
            }
            
            [DebuggerNonUserCode()]
            public CMenuGroup NewCMenuGroup() {
                return ((CMenuGroup)(this.NewRow()));
            }

            [DebuggerNonUserCode()]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CMenuGroup(builder);
            }

            [DebuggerNonUserCode()]
            protected override System.Type GetRowType() {
                return typeof(CMenuGroup);
            }

            [DebuggerNonUserCode()]
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CMenuGroupChanged != null)) {
                    this.CMenuGroupChanged(this, new CMenuGroupChangeEvent(((CMenuGroup)(e.Row)), e.Action));
                }
            }
            
            [DebuggerNonUserCode()]
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CMenuGroupChanging != null)) {
                    this.CMenuGroupChanging(this, new CMenuGroupChangeEvent(((CMenuGroup)(e.Row)), e.Action));
                }
            }
            
            [DebuggerNonUserCode()]
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CMenuGroupDeleted != null)) {
                    this.CMenuGroupDeleted(this, new CMenuGroupChangeEvent(((CMenuGroup)(e.Row)), e.Action));
                }
            }
            [DebuggerNonUserCode()]
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CMenuGroupDeleting != null)) {
                    this.CMenuGroupDeleting(this, new CMenuGroupChangeEvent(((CMenuGroup)(e.Row)), e.Action));
                }
            }
            
            [DebuggerNonUserCode()]
            public void RemoveCMenuGroup(CMenuGroup row) {
                this.Rows.Remove(row);
            }
        }
        
        internal partial class CToolDataTable : DataTable, System.Collections.IEnumerable {
            [DebuggerNonUserCode()]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                DSNavigation ds = new DSNavigation();
                xs.Add(ds.GetSchemaSerializable());
                XmlSchemaAny any1 = new XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                XmlSchemaAny any2 = new XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "CToolDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
    }
}
#pragma warning restore 1591
