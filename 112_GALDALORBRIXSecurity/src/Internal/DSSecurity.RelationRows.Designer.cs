#pragma warning disable 1591

namespace GALDALOR.BRIX.Security.Internal {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DSSecurity : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        public partial class CGroupInDomain : global::System.Data.DataRow {

            /// <summary>
            ///Gets or sets the value of the 'C_OID' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCGroupInDomainTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCGroupInDomainTable.C_OIDColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'C_UID' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCGroupInDomainTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCGroupInDomainTable.C_UIDColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'C_TSTAMP' column.
            ///</summary>
            ///<exception cref='global::System.Data.StrongTypingException'>
            ///Throws StrongTypingException if the value is DBNull.
            ///</exception>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCGroupInDomainTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CGroupInDomain\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCGroupInDomainTable.C_TSTAMPColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CGroup rCGroup {
                get {
                    return ((CGroup)(this.GetParentRow(this.Table.ParentRelations["CGroupInDomain_Group"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CGroupInDomain_Group"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataDomain rCInDomain {
                get {
                    return ((CDataDomain)(this.GetParentRow(this.Table.ParentRelations["CGroupInDomain_InDomain"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CGroupInDomain_InDomain"]);
                }
            }
            
            /// <summary>
            ///Gets a value indicating whether the 'C_TSTAMP' column value is NULL.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCGroupInDomainTable.C_TSTAMPColumn);
            }
            
            /// <summary>
            ///Sets the 'C_TSTAMP' column value to DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetC_TSTAMPNull() {
                this[this.tableCGroupInDomainTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CDomain : global::System.Data.DataRow {
            
            private CDomainDataTable tableCDomainTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal CDomain(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCDomainTable = ((CDomainDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'mName' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string mName {
                get {
                    return ((string)(this[this.tableCDomainTable.mNameColumn]));
                }
                set {
                    this[this.tableCDomainTable.mNameColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'mAlias' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCDomainTable.mAliasColumn]));
                }
                set {
                    this[this.tableCDomainTable.mAliasColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'mDescription' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCDomainTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCDomainTable.mDescriptionColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'mWindowsName' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string mWindowsName {
                get {
                    return ((string)(this[this.tableCDomainTable.mWindowsNameColumn]));
                }
                set {
                    this[this.tableCDomainTable.mWindowsNameColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'mSystem' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool mSystem {
                get {
                    return ((bool)(this[this.tableCDomainTable.mSystemColumn]));
                }
                set {
                    this[this.tableCDomainTable.mSystemColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'C_OID' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCDomainTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCDomainTable.C_OIDColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'C_UID' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCDomainTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCDomainTable.C_UIDColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'C_TSTAMP' column.
            ///</summary>
            ///<exception cref='global::System.Data.StrongTypingException'>
            ///Throws StrongTypingException if the value is DBNull.
            ///</exception>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCDomainTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CDomain\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCDomainTable.C_TSTAMPColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets a value indicating whether the 'C_TSTAMP' column value is NULL.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCDomainTable.C_TSTAMPColumn);
            }
            
            /// <summary>
            ///Sets the 'C_TSTAMP' column value to DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetC_TSTAMPNull() {
                this[this.tableCDomainTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            ///Represents the strongly named DataRelation "COrgUnit_InDomain".
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnit[] rCOrgUnitsSet() {
                if ((this.Table.ChildRelations["COrgUnit_InDomain"] == null)) {
                    return new COrgUnit[0];
                }
                else {
                    return ((COrgUnit[])(base.GetChildRows(this.Table.ChildRelations["COrgUnit_InDomain"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RService_hasRole : global::System.Data.DataRow {
            
            private RService_hasRoleDataTable tableRService_hasRoleTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RService_hasRole(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRService_hasRoleTable = ((RService_hasRoleDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rHasService' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rHasService {
                get {
                    return ((global::System.Guid)(this[this.tableRService_hasRoleTable.rHasServiceColumn]));
                }
                set {
                    this[this.tableRService_hasRoleTable.rHasServiceColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rHasRole' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rHasRole {
                get {
                    return ((global::System.Guid)(this[this.tableRService_hasRoleTable.rHasRoleColumn]));
                }
                set {
                    this[this.tableRService_hasRoleTable.rHasRoleColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRole rCHasRole {
                get {
                    return ((CRole)(this.GetParentRow(this.Table.ParentRelations["RService_hasRole_HasRole"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RService_hasRole_HasRole"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CService rCHasService {
                get {
                    return ((CService)(this.GetParentRow(this.Table.ParentRelations["RService_hasRole_HasService"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RService_hasRole_HasService"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RRole_forGroup : global::System.Data.DataRow {
            
            private RRole_forGroupDataTable tableRRole_forGroupTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RRole_forGroup(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRRole_forGroupTable = ((RRole_forGroupDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rHasRole' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rHasRole {
                get {
                    return ((global::System.Guid)(this[this.tableRRole_forGroupTable.rHasRoleColumn]));
                }
                set {
                    this[this.tableRRole_forGroupTable.rHasRoleColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rForGroup' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rForGroup {
                get {
                    return ((global::System.Guid)(this[this.tableRRole_forGroupTable.rForGroupColumn]));
                }
                set {
                    this[this.tableRRole_forGroupTable.rForGroupColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CGroup rCForGroup {
                get {
                    return ((CGroup)(this.GetParentRow(this.Table.ParentRelations["RRole_forGroup_ForGroup"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_forGroup_ForGroup"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRole rCHasRole {
                get {
                    return ((CRole)(this.GetParentRow(this.Table.ParentRelations["RRole_forGroup_HasRole"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_forGroup_HasRole"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RGroup_hasUser : global::System.Data.DataRow {
            
            private RGroup_hasUserDataTable tableRGroup_hasUserTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RGroup_hasUser(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRGroup_hasUserTable = ((RGroup_hasUserDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rMemberOf' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rMemberOf {
                get {
                    return ((global::System.Guid)(this[this.tableRGroup_hasUserTable.rMemberOfColumn]));
                }
                set {
                    this[this.tableRGroup_hasUserTable.rMemberOfColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rHasUser' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rHasUser {
                get {
                    return ((global::System.Guid)(this[this.tableRGroup_hasUserTable.rHasUserColumn]));
                }
                set {
                    this[this.tableRGroup_hasUserTable.rHasUserColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CUser rCHasUser {
                get {
                    return ((CUser)(this.GetParentRow(this.Table.ParentRelations["RGroup_hasUser_HasUser"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RGroup_hasUser_HasUser"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CGroup rCMemberOf {
                get {
                    return ((CGroup)(this.GetParentRow(this.Table.ParentRelations["RGroup_hasUser_MemberOf"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RGroup_hasUser_MemberOf"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RRole_assignedToOU : global::System.Data.DataRow {
            
            private RRole_assignedToOUDataTable tableRRole_assignedToOUTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RRole_assignedToOU(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRRole_assignedToOUTable = ((RRole_assignedToOUDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rHasAccessToRole' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rHasAccessToRole {
                get {
                    return ((global::System.Guid)(this[this.tableRRole_assignedToOUTable.rHasAccessToRoleColumn]));
                }
                set {
                    this[this.tableRRole_assignedToOUTable.rHasAccessToRoleColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rAssignedToOU' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rAssignedToOU {
                get {
                    return ((global::System.Guid)(this[this.tableRRole_assignedToOUTable.rAssignedToOUColumn]));
                }
                set {
                    this[this.tableRRole_assignedToOUTable.rAssignedToOUColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnit rCAssignedToOU {
                get {
                    return ((COrgUnit)(this.GetParentRow(this.Table.ParentRelations["RRole_assignedToOU_AssignedToOU"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_assignedToOU_AssignedToOU"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRole rCHasAccessToRole {
                get {
                    return ((CRole)(this.GetParentRow(this.Table.ParentRelations["RRole_assignedToOU_HasAccessToRole"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_assignedToOU_HasAccessToRole"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RRole_inCategory : global::System.Data.DataRow {
            
            private RRole_inCategoryDataTable tableRRole_inCategoryTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RRole_inCategory(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRRole_inCategoryTable = ((RRole_inCategoryDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rRoles' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rRoles {
                get {
                    return ((global::System.Guid)(this[this.tableRRole_inCategoryTable.rRolesColumn]));
                }
                set {
                    this[this.tableRRole_inCategoryTable.rRolesColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rInCategory' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rInCategory {
                get {
                    return ((global::System.Guid)(this[this.tableRRole_inCategoryTable.rInCategoryColumn]));
                }
                set {
                    this[this.tableRRole_inCategoryTable.rInCategoryColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnitCategory rCInCategory {
                get {
                    return ((COrgUnitCategory)(this.GetParentRow(this.Table.ParentRelations["RRole_inCategory_InCategory"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_inCategory_InCategory"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRole rCRoles {
                get {
                    return ((CRole)(this.GetParentRow(this.Table.ParentRelations["RRole_inCategory_Roles"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_inCategory_Roles"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ROrgUnit_domains : global::System.Data.DataRow {
            
            private ROrgUnit_domainsDataTable tableROrgUnit_domainsTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal ROrgUnit_domains(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableROrgUnit_domainsTable = ((ROrgUnit_domainsDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rOrgUnits' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rOrgUnits {
                get {
                    return ((global::System.Guid)(this[this.tableROrgUnit_domainsTable.rOrgUnitsColumn]));
                }
                set {
                    this[this.tableROrgUnit_domainsTable.rOrgUnitsColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rDomains' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rDomains {
                get {
                    return ((global::System.Guid)(this[this.tableROrgUnit_domainsTable.rDomainsColumn]));
                }
                set {
                    this[this.tableROrgUnit_domainsTable.rDomainsColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataDomain rCDomains {
                get {
                    return ((CDataDomain)(this.GetParentRow(this.Table.ParentRelations["ROrgUnit_domains_Domains"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ROrgUnit_domains_Domains"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnit rCOrgUnits {
                get {
                    return ((COrgUnit)(this.GetParentRow(this.Table.ParentRelations["ROrgUnit_domains_OrgUnits"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ROrgUnit_domains_OrgUnits"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RDataDomain_categories : global::System.Data.DataRow {
            
            private RDataDomain_categoriesDataTable tableRDataDomain_categoriesTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RDataDomain_categories(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRDataDomain_categoriesTable = ((RDataDomain_categoriesDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rDomains' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rDomains {
                get {
                    return ((global::System.Guid)(this[this.tableRDataDomain_categoriesTable.rDomainsColumn]));
                }
                set {
                    this[this.tableRDataDomain_categoriesTable.rDomainsColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rCategories' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rCategories {
                get {
                    return ((global::System.Guid)(this[this.tableRDataDomain_categoriesTable.rCategoriesColumn]));
                }
                set {
                    this[this.tableRDataDomain_categoriesTable.rCategoriesColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnitCategory rCCategories {
                get {
                    return ((COrgUnitCategory)(this.GetParentRow(this.Table.ParentRelations["RDataDomain_categories_Categories"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RDataDomain_categories_Categories"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataDomain rCDomains {
                get {
                    return ((CDataDomain)(this.GetParentRow(this.Table.ParentRelations["RDataDomain_categories_Domains"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RDataDomain_categories_Domains"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RDataAccessScheme_items : global::System.Data.DataRow {
            
            private RDataAccessScheme_itemsDataTable tableRDataAccessScheme_itemsTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RDataAccessScheme_items(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRDataAccessScheme_itemsTable = ((RDataAccessScheme_itemsDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rSchemes' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rSchemes {
                get {
                    return ((global::System.Guid)(this[this.tableRDataAccessScheme_itemsTable.rSchemesColumn]));
                }
                set {
                    this[this.tableRDataAccessScheme_itemsTable.rSchemesColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rItems' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rItems {
                get {
                    return ((global::System.Guid)(this[this.tableRDataAccessScheme_itemsTable.rItemsColumn]));
                }
                set {
                    this[this.tableRDataAccessScheme_itemsTable.rItemsColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataItem rCItems {
                get {
                    return ((CDataItem)(this.GetParentRow(this.Table.ParentRelations["RDataAccessScheme_items_Items"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RDataAccessScheme_items_Items"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataAccessScheme rCSchemes {
                get {
                    return ((CDataAccessScheme)(this.GetParentRow(this.Table.ParentRelations["RDataAccessScheme_items_Schemes"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["RDataAccessScheme_items_Schemes"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ROrgUnitCategory_assignedToOU : global::System.Data.DataRow {
            
            private ROrgUnitCategory_assignedToOUDataTable tableROrgUnitCategory_assignedToOUTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal ROrgUnitCategory_assignedToOU(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableROrgUnitCategory_assignedToOUTable = ((ROrgUnitCategory_assignedToOUDataTable)(this.Table));
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rCategories' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rCategories {
                get {
                    return ((global::System.Guid)(this[this.tableROrgUnitCategory_assignedToOUTable.rCategoriesColumn]));
                }
                set {
                    this[this.tableROrgUnitCategory_assignedToOUTable.rCategoriesColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the value of the 'rAssignedToOU' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rAssignedToOU {
                get {
                    return ((global::System.Guid)(this[this.tableROrgUnitCategory_assignedToOUTable.rAssignedToOUColumn]));
                }
                set {
                    this[this.tableROrgUnitCategory_assignedToOUTable.rAssignedToOUColumn] = value;
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnit rCAssignedToOU {
                get {
                    return ((COrgUnit)(this.GetParentRow(this.Table.ParentRelations["ROrgUnitCategory_assignedToOU_AssignedToOU"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ROrgUnitCategory_assignedToOU_AssignedToOU"]);
                }
            }
            
            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnitCategory rCCategories {
                get {
                    return ((COrgUnitCategory)(this.GetParentRow(this.Table.ParentRelations["ROrgUnitCategory_assignedToOU_Categories"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ROrgUnitCategory_assignedToOU_Categories"]);
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RRole_accessScheme : global::System.Data.DataRow
        {

            private RRole_accessSchemeDataTable tableRRole_accessSchemeTable;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RRole_accessScheme(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableRRole_accessSchemeTable = ((RRole_accessSchemeDataTable)(this.Table));
            }

            /// <summary>
            ///Gets or sets the value of the 'rRole' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rRole
            {
                get
                {
                    return ((global::System.Guid)(this[this.tableRRole_accessSchemeTable.rRoleColumn]));
                }
                set
                {
                    this[this.tableRRole_accessSchemeTable.rRoleColumn] = value;
                }
            }

            /// <summary>
            ///Gets or sets the value of the 'rAccessScheme' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rAccessScheme
            {
                get
                {
                    return ((global::System.Guid)(this[this.tableRRole_accessSchemeTable.rAccessSchemeColumn]));
                }
                set
                {
                    this[this.tableRRole_accessSchemeTable.rAccessSchemeColumn] = value;
                }
            }

            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataAccessScheme rCAccessScheme
            {
                get
                {
                    return ((CDataAccessScheme)(this.GetParentRow(this.Table.ParentRelations["RRole_accessScheme_AccessScheme"])));
                }
                set
                {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_accessScheme_AccessScheme"]);
                }
            }

            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRole rCRole
            {
                get
                {
                    return ((CRole)(this.GetParentRow(this.Table.ParentRelations["RRole_accessScheme_Role"])));
                }
                set
                {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_accessScheme_Role"]);
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        /// <remarks>
        ///</remarks>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RRole_inDomain : global::System.Data.DataRow
        {

            private RRole_inDomainDataTable tableRRole_inDomainTable;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal RRole_inDomain(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableRRole_inDomainTable = ((RRole_inDomainDataTable)(this.Table));
            }

            /// <summary>
            ///Gets or sets the value of the 'rRole' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rRole
            {
                get
                {
                    return ((global::System.Guid)(this[this.tableRRole_inDomainTable.rRoleColumn]));
                }
                set
                {
                    this[this.tableRRole_inDomainTable.rRoleColumn] = value;
                }
            }

            /// <summary>
            ///Gets or sets the value of the 'rInDomain' column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid rInDomain
            {
                get
                {
                    return ((global::System.Guid)(this[this.tableRRole_inDomainTable.rInDomainColumn]));
                }
                set
                {
                    this[this.tableRRole_inDomainTable.rInDomainColumn] = value;
                }
            }

            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataDomain rCInDomain
            {
                get
                {
                    return ((CDataDomain)(this.GetParentRow(this.Table.ParentRelations["RRole_inDomain_InDomain"])));
                }
                set
                {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_inDomain_InDomain"]);
                }
            }

            /// <summary>
            ///Gets or sets the parent row.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRole rCRole
            {
                get
                {
                    return ((CRole)(this.GetParentRow(this.Table.ParentRelations["RRole_inDomain_Role"])));
                }
                set
                {
                    this.SetParentRow(value, this.Table.ParentRelations["RRole_inDomain_Role"]);
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CGroupChangeEvent : global::System.EventArgs
        {
            
            private CGroup eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CGroupChangeEvent(CGroup row, global::System.Data.DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CGroup Row
            {
                get
                {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataRowAction Action
            {
                get
                {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CDataAccessSchemeChangeEvent : global::System.EventArgs {
            
            private CDataAccessScheme eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataAccessSchemeChangeEvent(CDataAccessScheme row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CDataAccessScheme Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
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
        public class COrgUnitChangeEvent : global::System.EventArgs
        {
            
            private COrgUnit eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnitChangeEvent(COrgUnit row, global::System.Data.DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public COrgUnit Row
            {
                get
                {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataRowAction Action
            {
                get
                {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CRoleChangeEvent : global::System.EventArgs
        {
            
            private CRole eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRoleChangeEvent(CRole row, global::System.Data.DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CRole Row
            {
                get
                {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataRowAction Action
            {
                get
                {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
