namespace GALDALOR.BRIX.Security.Internal {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;


    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [Serializable()]
    [XmlSchemaProvider("GetTypedDataSetSchema")]
    [XmlRoot("DSSecurity")]
    [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class DSSecurity : DataSet {

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ROrgUnit_domainsDataTable : DataTable, System.Collections.IEnumerable {
            
            private DataColumn columnrOrgUnits;
            
            private DataColumn columnrDomains;

            public event ROrgUnit_domainsChangeEventHandler ROrgUnit_domainsChanging;

            public event ROrgUnit_domainsChangeEventHandler ROrgUnit_domainsChanged;

            public event ROrgUnit_domainsChangeEventHandler ROrgUnit_domainsDeleting;

            public event ROrgUnit_domainsChangeEventHandler ROrgUnit_domainsDeleted;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public ROrgUnit_domainsDataTable() {
                this.TableName = "ROrgUnit_domains";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            internal ROrgUnit_domainsDataTable(DataTable table) {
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

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected ROrgUnit_domainsDataTable(SerializationInfo info, StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public DataColumn rOrgUnitsColumn {
                get {
                    return this.columnrOrgUnits;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public DataColumn rDomainsColumn {
                get {
                    return this.columnrDomains;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            [Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public ROrgUnit_domains this[int index] {
                get {
                    return ((ROrgUnit_domains)(this.Rows[index]));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void AddROrgUnit_domains(ROrgUnit_domains row) {
                this.Rows.Add(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RRole_inCategoryDataTable : DataTable, System.Collections.IEnumerable {
            
            private DataColumn columnrRoles;
            
            private DataColumn columnrInCategory;

            public event RRole_inCategoryChangeEventHandler RRole_inCategoryChanging;

            public event RRole_inCategoryChangeEventHandler RRole_inCategoryChanged;

            public event RRole_inCategoryChangeEventHandler RRole_inCategoryDeleting;

            public event RRole_inCategoryChangeEventHandler RRole_inCategoryDeleted;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_inCategoryDataTable() {
                this.TableName = "RRole_inCategory";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            internal RRole_inCategoryDataTable(DataTable table) {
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

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected RRole_inCategoryDataTable(SerializationInfo info, StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public DataColumn rRolesColumn {
                get {
                    return this.columnrRoles;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public DataColumn rInCategoryColumn {
                get {
                    return this.columnrInCategory;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            [Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_inCategory this[int index] {
                get {
                    return ((RRole_inCategory)(this.Rows[index]));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void AddRRole_inCategory(RRole_inCategory row) {
                this.Rows.Add(row);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_inCategory AddRRole_inCategory(CRole parentCRoleByRRole_inCategory_Roles, COrgUnitCategory parentCOrgUnitCategoryByRRole_inCategory_InCategory) {
                RRole_inCategory rowRRole_inCategory = ((RRole_inCategory)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null};
                if ((parentCRoleByRRole_inCategory_Roles != null)) {
                    columnValuesArray[0] = parentCRoleByRRole_inCategory_Roles[4];
                }
                if ((parentCOrgUnitCategoryByRRole_inCategory_InCategory != null)) {
                    columnValuesArray[1] = parentCOrgUnitCategoryByRRole_inCategory_InCategory[3];
                }
                rowRRole_inCategory.ItemArray = columnValuesArray;
                this.Rows.Add(rowRRole_inCategory);
                return rowRRole_inCategory;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_inCategory FindByrRolesrInCategory(System.Guid rRoles, System.Guid rInCategory) {
                return ((RRole_inCategory)(this.Rows.Find(new object[] {
                            rRoles,
                            rInCategory})));
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public override DataTable Clone() {
                RRole_inCategoryDataTable cln = ((RRole_inCategoryDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override DataTable CreateInstance() {
                return new RRole_inCategoryDataTable();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            internal void InitVars() {
                this.columnrRoles = base.Columns["rRoles"];
                this.columnrInCategory = base.Columns["rInCategory"];
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            private void InitClass() {
                this.columnrRoles = new DataColumn("rRoles", typeof(System.Guid), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnrRoles);
                this.columnrInCategory = new DataColumn("rInCategory", typeof(System.Guid), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnrInCategory);
                this.Constraints.Add(new UniqueConstraint("PK_Role_inCategory", new DataColumn[] {
                                this.columnrRoles,
                                this.columnrInCategory}, true));
                this.columnrRoles.AllowDBNull = false;
                this.columnrInCategory.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RRole_inCategory");
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_inCategory NewRRole_inCategory() {
                return ((RRole_inCategory)(this.NewRow()));
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RRole_inCategory(builder);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override System.Type GetRowType() {
                return typeof(RRole_inCategory);
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RRole_inCategoryChanged != null)) {
                    this.RRole_inCategoryChanged(this, new RRole_inCategoryChangeEvent(((RRole_inCategory)(e.Row)), e.Action));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RRole_inCategoryChanging != null)) {
                    this.RRole_inCategoryChanging(this, new RRole_inCategoryChangeEvent(((RRole_inCategory)(e.Row)), e.Action));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RRole_inCategoryDeleted != null)) {
                    this.RRole_inCategoryDeleted(this, new RRole_inCategoryChangeEvent(((RRole_inCategory)(e.Row)), e.Action));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RRole_inCategoryDeleting != null)) {
                    this.RRole_inCategoryDeleting(this, new RRole_inCategoryChangeEvent(((RRole_inCategory)(e.Row)), e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void RemoveRRole_inCategory(RRole_inCategory row) {
                this.Rows.Remove(row);
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                DSSecurity ds = new DSSecurity();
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
                attribute2.FixedValue = "RRole_inCategoryDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    MemoryStream s1 = new MemoryStream();
                    MemoryStream s2 = new MemoryStream();
                    try {
                        XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((XmlSchema)(schemas.Current));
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
        [Serializable()]
        [XmlSchemaProvider("GetTypedTableSchema")]
        [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RRole_assignedToOUDataTable : DataTable, System.Collections.IEnumerable {
            
            private DataColumn columnrHasAccessToRole;
            
            private DataColumn columnrAssignedToOU;

            public event RRole_assignedToOUChangeEventHandler RRole_assignedToOUChanging;

            public event RRole_assignedToOUChangeEventHandler RRole_assignedToOUChanged;

            public event RRole_assignedToOUChangeEventHandler RRole_assignedToOUDeleting;

            public event RRole_assignedToOUChangeEventHandler RRole_assignedToOUDeleted;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_assignedToOUDataTable() {
                this.TableName = "RRole_assignedToOU";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            internal RRole_assignedToOUDataTable(DataTable table) {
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

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected RRole_assignedToOUDataTable(SerializationInfo info, StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public DataColumn rHasAccessToRoleColumn {
                get {
                    return this.columnrHasAccessToRole;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public DataColumn rAssignedToOUColumn {
                get {
                    return this.columnrAssignedToOU;
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            [Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_assignedToOU this[int index] {
                get {
                    return ((RRole_assignedToOU)(this.Rows[index]));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void AddRRole_assignedToOU(RRole_assignedToOU row) {
                this.Rows.Add(row);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_assignedToOU AddRRole_assignedToOU(CRole parentCRoleByRRole_assignedToOU_HasAccessToRole, COrgUnit parentCOrgUnitByRRole_assignedToOU_AssignedToOU) {
                RRole_assignedToOU rowRRole_assignedToOU = ((RRole_assignedToOU)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null};
                if ((parentCRoleByRRole_assignedToOU_HasAccessToRole != null)) {
                    columnValuesArray[0] = parentCRoleByRRole_assignedToOU_HasAccessToRole[4];
                }
                if ((parentCOrgUnitByRRole_assignedToOU_AssignedToOU != null)) {
                    columnValuesArray[1] = parentCOrgUnitByRRole_assignedToOU_AssignedToOU[14];
                }
                rowRRole_assignedToOU.ItemArray = columnValuesArray;
                this.Rows.Add(rowRRole_assignedToOU);
                return rowRRole_assignedToOU;
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_assignedToOU FindByrHasAccessToRolerAssignedToOU(System.Guid rHasAccessToRole, System.Guid rAssignedToOU) {
                return ((RRole_assignedToOU)(this.Rows.Find(new object[] {
                            rHasAccessToRole,
                            rAssignedToOU})));
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public override DataTable Clone() {
                RRole_assignedToOUDataTable cln = ((RRole_assignedToOUDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override DataTable CreateInstance() {
                return new RRole_assignedToOUDataTable();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            internal void InitVars() {
                this.columnrHasAccessToRole = base.Columns["rHasAccessToRole"];
                this.columnrAssignedToOU = base.Columns["rAssignedToOU"];
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            private void InitClass() {
                this.columnrHasAccessToRole = new DataColumn("rHasAccessToRole", typeof(System.Guid), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnrHasAccessToRole);
                this.columnrAssignedToOU = new DataColumn("rAssignedToOU", typeof(System.Guid), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnrAssignedToOU);
                this.Constraints.Add(new UniqueConstraint("PK_Role_assignedToOU", new DataColumn[] {
                                this.columnrHasAccessToRole,
                                this.columnrAssignedToOU}, true));
                this.columnrHasAccessToRole.AllowDBNull = false;
                this.columnrAssignedToOU.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RRole_assignedToOU");
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public RRole_assignedToOU NewRRole_assignedToOU() {
                return ((RRole_assignedToOU)(this.NewRow()));
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RRole_assignedToOU(builder);
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override System.Type GetRowType() {
                return typeof(RRole_assignedToOU);
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.RRole_assignedToOUChanged != null)) {
                    this.RRole_assignedToOUChanged(this, new RRole_assignedToOUChangeEvent(((RRole_assignedToOU)(e.Row)), e.Action));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.RRole_assignedToOUChanging != null)) {
                    this.RRole_assignedToOUChanging(this, new RRole_assignedToOUChangeEvent(((RRole_assignedToOU)(e.Row)), e.Action));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.RRole_assignedToOUDeleted != null)) {
                    this.RRole_assignedToOUDeleted(this, new RRole_assignedToOUChangeEvent(((RRole_assignedToOU)(e.Row)), e.Action));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.RRole_assignedToOUDeleting != null)) {
                    this.RRole_assignedToOUDeleting(this, new RRole_assignedToOUChangeEvent(((RRole_assignedToOU)(e.Row)), e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void RemoveRRole_assignedToOU(RRole_assignedToOU row) {
                this.Rows.Remove(row);
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs) {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                DSSecurity ds = new DSSecurity();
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
                attribute2.FixedValue = "RRole_assignedToOUDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    MemoryStream s1 = new MemoryStream();
                    MemoryStream s2 = new MemoryStream();
                    try {
                        XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((XmlSchema)(schemas.Current));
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
    }
}
