namespace GALDALOR.BRIX.Security.Internal {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DSSecurity : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CSession: global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCSessionTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCSessionTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCSessionTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CSession\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCSessionTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCSessionTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCSessionTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CAuditLog: global::System.Data.DataRow {
            
            private CAuditLogDataTable tableCAuditLogTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CAuditLog(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCAuditLogTable = ((CAuditLogDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mLogTime {
                get {
                    return ((global::System.DateTime)(this[this.tableCAuditLogTable.mLogTimeColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.mLogTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mOperation {
                get {
                    return ((int)(this[this.tableCAuditLogTable.mOperationColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.mOperationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mAuditedObject {
                get {
                    return ((int)(this[this.tableCAuditLogTable.mAuditedObjectColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.mAuditedObjectColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mObjectName {
                get {
                    return ((string)(this[this.tableCAuditLogTable.mObjectNameColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.mObjectNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid mGuid1 {
                get {
                    return ((global::System.Guid)(this[this.tableCAuditLogTable.mGuid1Column]));
                }
                set {
                    this[this.tableCAuditLogTable.mGuid1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid mGuid2 {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableCAuditLogTable.mGuid2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mGuid2\' in table \'CAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAuditLogTable.mGuid2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mValue {
                get {
                    return ((string)(this[this.tableCAuditLogTable.mValueColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.mValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mApplication {
                get {
                    return ((string)(this[this.tableCAuditLogTable.mApplicationColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.mApplicationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCAuditLogTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCAuditLogTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCAuditLogTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCAuditLogTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAuditLogTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmGuid2Null() {
                return this.IsNull(this.tableCAuditLogTable.mGuid2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmGuid2Null() {
                this[this.tableCAuditLogTable.mGuid2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCAuditLogTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCAuditLogTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class COrgUnitCategory: global::System.Data.DataRow {
            
            private COrgUnitCategoryDataTable tableCOrgUnitCategoryTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal COrgUnitCategory(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCOrgUnitCategoryTable = ((COrgUnitCategoryDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCOrgUnitCategoryTable.mNameColumn]));
                }
                set {
                    this[this.tableCOrgUnitCategoryTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCOrgUnitCategoryTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCOrgUnitCategoryTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCOrgUnitCategoryTable.mAliasColumn]));
                }
                set {
                    this[this.tableCOrgUnitCategoryTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCOrgUnitCategoryTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCOrgUnitCategoryTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCOrgUnitCategoryTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCOrgUnitCategoryTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCOrgUnitCategoryTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'COrgUnitCategory\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCOrgUnitCategoryTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCOrgUnitCategoryTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCOrgUnitCategoryTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ROrgUnitCategory_assignedToOU[] rRAssignedToOUSet() {
                if ((this.Table.ChildRelations["ROrgUnitCategory_assignedToOU_Categories"] == null)) {
                    return new ROrgUnitCategory_assignedToOU[0];
                }
                else {
                    return ((ROrgUnitCategory_assignedToOU[])(base.GetChildRows(this.Table.ChildRelations["ROrgUnitCategory_assignedToOU_Categories"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RDataDomain_categories[] rRDomainsSet() {
                if ((this.Table.ChildRelations["RDataDomain_categories_Categories"] == null)) {
                    return new RDataDomain_categories[0];
                }
                else {
                    return ((RDataDomain_categories[])(base.GetChildRows(this.Table.ChildRelations["RDataDomain_categories_Categories"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_inCategory[] rRRolesSet() {
                if ((this.Table.ChildRelations["RRole_inCategory_InCategory"] == null)) {
                    return new RRole_inCategory[0];
                }
                else {
                    return ((RRole_inCategory[])(base.GetChildRows(this.Table.ChildRelations["RRole_inCategory_InCategory"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataAccessScheme[] rCAccessSchemeSet() {
                if ((this.Table.ChildRelations["CDataAccessScheme_Category"] == null)) {
                    return new CDataAccessScheme[0];
                }
                else {
                    return ((CDataAccessScheme[])(base.GetChildRows(this.Table.ChildRelations["CDataAccessScheme_Category"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CDataDomain: global::System.Data.DataRow {
            
            private CDataDomainDataTable tableCDataDomainTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CDataDomain(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCDataDomainTable = ((CDataDomainDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCDataDomainTable.mAliasColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCDataDomainTable.mNameColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCDataDomainTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mConceptName {
                get {
                    return ((string)(this[this.tableCDataDomainTable.mConceptNameColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.mConceptNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mConceptLocation {
                get {
                    return ((string)(this[this.tableCDataDomainTable.mConceptLocationColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.mConceptLocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mActive {
                get {
                    return ((bool)(this[this.tableCDataDomainTable.mActiveColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.mActiveColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCDataDomainTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCDataDomainTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCDataDomainTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCDataDomainTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CDataDomain\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCDataDomainTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCDataDomainTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCDataDomainTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_inDomain[] rRRoleSet() {
                if ((this.Table.ChildRelations["RRole_inDomain_InDomain"] == null)) {
                    return new RRole_inDomain[0];
                }
                else {
                    return ((RRole_inDomain[])(base.GetChildRows(this.Table.ChildRelations["RRole_inDomain_InDomain"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RDataDomain_categories[] rRCategoriesSet() {
                if ((this.Table.ChildRelations["RDataDomain_categories_Domains"] == null)) {
                    return new RDataDomain_categories[0];
                }
                else {
                    return ((RDataDomain_categories[])(base.GetChildRows(this.Table.ChildRelations["RDataDomain_categories_Domains"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ROrgUnit_domains[] rROrgUnitsSet() {
                if ((this.Table.ChildRelations["ROrgUnit_domains_Domains"] == null)) {
                    return new ROrgUnit_domains[0];
                }
                else {
                    return ((ROrgUnit_domains[])(base.GetChildRows(this.Table.ChildRelations["ROrgUnit_domains_Domains"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CGroupInDomain[] rCGroupSet() {
                if ((this.Table.ChildRelations["CGroupInDomain_InDomain"] == null)) {
                    return new CGroupInDomain[0];
                }
                else {
                    return ((CGroupInDomain[])(base.GetChildRows(this.Table.ChildRelations["CGroupInDomain_InDomain"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataItem[] rCItemsSet() {
                if ((this.Table.ChildRelations["CDataItem_Domain"] == null)) {
                    return new CDataItem[0];
                }
                else {
                    return ((CDataItem[])(base.GetChildRows(this.Table.ChildRelations["CDataItem_Domain"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataAccessFilter[] rCFiltersSet() {
                if ((this.Table.ChildRelations["CDataAccessFilter_Domain"] == null)) {
                    return new CDataAccessFilter[0];
                }
                else {
                    return ((CDataAccessFilter[])(base.GetChildRows(this.Table.ChildRelations["CDataAccessFilter_Domain"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataAccessScheme[] rCAccessSchemesSet() {
                if ((this.Table.ChildRelations["CDataAccessScheme_Domain"] == null)) {
                    return new CDataAccessScheme[0];
                }
                else {
                    return ((CDataAccessScheme[])(base.GetChildRows(this.Table.ChildRelations["CDataAccessScheme_Domain"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CDataAccessFilter: global::System.Data.DataRow {
            
            private CDataAccessFilterDataTable tableCDataAccessFilterTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CDataAccessFilter(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCDataAccessFilterTable = ((CDataAccessFilterDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.mAliasColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.mNameColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mFilterType {
                get {
                    return ((int)(this[this.tableCDataAccessFilterTable.mFilterTypeColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mFilterTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mSqlFunctionName {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.mSqlFunctionNameColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mSqlFunctionNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mFunctionName {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.mFunctionNameColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mFunctionNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mSqlFunctionBody {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.mSqlFunctionBodyColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mSqlFunctionBodyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mFunctionBody {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.mFunctionBodyColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mFunctionBodyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mActive {
                get {
                    return ((bool)(this[this.tableCDataAccessFilterTable.mActiveColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.mActiveColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rDomain {
                get {
                    return ((global::System.Guid)(this[this.tableCDataAccessFilterTable.rDomainColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.rDomainColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCDataAccessFilterTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCDataAccessFilterTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCDataAccessFilterTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCDataAccessFilterTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CDataAccessFilter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCDataAccessFilterTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataDomain rCDomain {
                get {
                    return ((CDataDomain)(this.GetParentRow(this.Table.ParentRelations["CDataAccessFilter_Domain"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CDataAccessFilter_Domain"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCDataAccessFilterTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCDataAccessFilterTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataAccessScheme[] rCAccessSchemeSet() {
                if ((this.Table.ChildRelations["CDataAccessScheme_Filter"] == null)) {
                    return new CDataAccessScheme[0];
                }
                else {
                    return ((CDataAccessScheme[])(base.GetChildRows(this.Table.ChildRelations["CDataAccessScheme_Filter"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CDataItem: global::System.Data.DataRow {
            
            private CDataItemDataTable tableCDataItemTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CDataItem(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCDataItemTable = ((CDataItemDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mConceptId {
                get {
                    return ((string)(this[this.tableCDataItemTable.mConceptIdColumn]));
                }
                set {
                    this[this.tableCDataItemTable.mConceptIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mConceptName {
                get {
                    return ((string)(this[this.tableCDataItemTable.mConceptNameColumn]));
                }
                set {
                    this[this.tableCDataItemTable.mConceptNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rDomain {
                get {
                    return ((global::System.Guid)(this[this.tableCDataItemTable.rDomainColumn]));
                }
                set {
                    this[this.tableCDataItemTable.rDomainColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCDataItemTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCDataItemTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCDataItemTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCDataItemTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCDataItemTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CDataItem\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCDataItemTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataDomain rCDomain {
                get {
                    return ((CDataDomain)(this.GetParentRow(this.Table.ParentRelations["CDataItem_Domain"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CDataItem_Domain"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCDataItemTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCDataItemTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RDataAccessScheme_items[] rRSchemesSet() {
                if ((this.Table.ChildRelations["RDataAccessScheme_items_Items"] == null)) {
                    return new RDataAccessScheme_items[0];
                }
                else {
                    return ((RDataAccessScheme_items[])(base.GetChildRows(this.Table.ChildRelations["RDataAccessScheme_items_Items"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CPassword: global::System.Data.DataRow {
            
            private CPasswordDataTable tableCPasswordTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CPassword(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCPasswordTable = ((CPasswordDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mPassword {
                get {
                    return ((string)(this[this.tableCPasswordTable.mPasswordColumn]));
                }
                set {
                    this[this.tableCPasswordTable.mPasswordColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mExpiryDate {
                get {
                    return ((global::System.DateTime)(this[this.tableCPasswordTable.mExpiryDateColumn]));
                }
                set {
                    this[this.tableCPasswordTable.mExpiryDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rUser {
                get {
                    return ((global::System.Guid)(this[this.tableCPasswordTable.rUserColumn]));
                }
                set {
                    this[this.tableCPasswordTable.rUserColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCPasswordTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCPasswordTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCPasswordTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCPasswordTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCPasswordTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CPassword\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCPasswordTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CUser rCUser {
                get {
                    return ((CUser)(this.GetParentRow(this.Table.ParentRelations["CPassword_User"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CPassword_User"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCPasswordTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCPasswordTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CGroupInDomain: global::System.Data.DataRow {
            
            private CGroupInDomainDataTable tableCGroupInDomainTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CGroupInDomain(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCGroupInDomainTable = ((CGroupInDomainDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mInheritsAccess {
                get {
                    return ((bool)(this[this.tableCGroupInDomainTable.mInheritsAccessColumn]));
                }
                set {
                    this[this.tableCGroupInDomainTable.mInheritsAccessColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rInDomain {
                get {
                    return ((global::System.Guid)(this[this.tableCGroupInDomainTable.rInDomainColumn]));
                }
                set {
                    this[this.tableCGroupInDomainTable.rInDomainColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rGroup {
                get {
                    return ((global::System.Guid)(this[this.tableCGroupInDomainTable.rGroupColumn]));
                }
                set {
                    this[this.tableCGroupInDomainTable.rGroupColumn] = value;
                }
            }
        }
    }
}
