namespace GALDALOR.BRIX.Security.Internal {
    using System;

    public partial class DSSecurity : System.Data.DataSet {

        public partial class CDataAccessScheme : global::System.Data.DataRow {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_accessScheme[] rRRoleSet() {
                if ((this.Table.ChildRelations["RRole_accessScheme_AccessScheme"] == null)) {
                    return new RRole_accessScheme[0];
                }
                else {
                    return ((RRole_accessScheme[])(base.GetChildRows(this.Table.ChildRelations["RRole_accessScheme_AccessScheme"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RDataAccessScheme_items[] rRItemsSet() {
                if ((this.Table.ChildRelations["RDataAccessScheme_items_Schemes"] == null)) {
                    return new RDataAccessScheme_items[0];
                }
                else {
                    return ((RDataAccessScheme_items[])(base.GetChildRows(this.Table.ChildRelations["RDataAccessScheme_items_Schemes"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class COrgUnit : global::System.Data.DataRow {
            
            private COrgUnitDataTable tableCOrgUnitTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal COrgUnit(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCOrgUnitTable = ((COrgUnitDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mNameColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDomainAlias {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mDomainAliasColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mDomainAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mAliasColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mExternalSource {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mExternalSourceColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mExternalSourceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mExternalId {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mExternalIdColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mExternalIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mCreated {
                get {
                    return ((global::System.DateTime)(this[this.tableCOrgUnitTable.mCreatedColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mCreatedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mActive {
                get {
                    return ((bool)(this[this.tableCOrgUnitTable.mActiveColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mActiveColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mCountry {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mCountryColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mCountryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mRegion {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mRegionColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mRegionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mStation {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mStationColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mStationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDomain {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.mDomainColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mDomainColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mVisibility {
                get {
                    return ((int)(this[this.tableCOrgUnitTable.mVisibilityColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.mVisibilityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rInDomain {
                get {
                    return ((global::System.Guid)(this[this.tableCOrgUnitTable.rInDomainColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.rInDomainColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCOrgUnitTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCOrgUnitTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCOrgUnitTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCOrgUnitTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'COrgUnit\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCOrgUnitTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDomain rCInDomain {
                get {
                    return ((CDomain)(this.GetParentRow(this.Table.ParentRelations["COrgUnit_InDomain"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["COrgUnit_InDomain"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCOrgUnitTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCOrgUnitTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ROrgUnitCategory_assignedToOU[] rRCategoriesSet() {
                if ((this.Table.ChildRelations["ROrgUnitCategory_assignedToOU_AssignedToOU"] == null)) {
                    return new ROrgUnitCategory_assignedToOU[0];
                }
                else {
                    return ((ROrgUnitCategory_assignedToOU[])(base.GetChildRows(this.Table.ChildRelations["ROrgUnitCategory_assignedToOU_AssignedToOU"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ROrgUnit_domains[] rRDomainsSet() {
                if ((this.Table.ChildRelations["ROrgUnit_domains_OrgUnits"] == null)) {
                    return new ROrgUnit_domains[0];
                }
                else {
                    return ((ROrgUnit_domains[])(base.GetChildRows(this.Table.ChildRelations["ROrgUnit_domains_OrgUnits"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_assignedToOU[] rRHasAccessToRoleSet() {
                if ((this.Table.ChildRelations["RRole_assignedToOU_AssignedToOU"] == null)) {
                    return new RRole_assignedToOU[0];
                }
                else {
                    return ((RRole_assignedToOU[])(base.GetChildRows(this.Table.ChildRelations["RRole_assignedToOU_AssignedToOU"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CUser[] rCHasUserSet() {
                if ((this.Table.ChildRelations["CUser_InOU"] == null)) {
                    return new CUser[0];
                }
                else {
                    return ((CUser[])(base.GetChildRows(this.Table.ChildRelations["CUser_InOU"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CDataAccessScheme[] rCAccessSchemeSet() {
                if ((this.Table.ChildRelations["CDataAccessScheme_OrgUnit"] == null)) {
                    return new CDataAccessScheme[0];
                }
                else {
                    return ((CDataAccessScheme[])(base.GetChildRows(this.Table.ChildRelations["CDataAccessScheme_OrgUnit"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CGroup[] rCHasGroupSet() {
                if ((this.Table.ChildRelations["CGroup_InOU"] == null)) {
                    return new CGroup[0];
                }
                else {
                    return ((CGroup[])(base.GetChildRows(this.Table.ChildRelations["CGroup_InOU"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CRole : global::System.Data.DataRow {
            
            private CRoleDataTable tableCRoleTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CRole(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCRoleTable = ((CRoleDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCRoleTable.mNameColumn]));
                }
                set {
                    this[this.tableCRoleTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCRoleTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCRoleTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCRoleTable.mAliasColumn]));
                }
                set {
                    this[this.tableCRoleTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mSystem {
                get {
                    return ((bool)(this[this.tableCRoleTable.mSystemColumn]));
                }
                set {
                    this[this.tableCRoleTable.mSystemColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCRoleTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCRoleTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCRoleTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCRoleTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCRoleTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CRole\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCRoleTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCRoleTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCRoleTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_inDomain[] rRInDomainSet() {
                if ((this.Table.ChildRelations["RRole_inDomain_Role"] == null)) {
                    return new RRole_inDomain[0];
                }
                else {
                    return ((RRole_inDomain[])(base.GetChildRows(this.Table.ChildRelations["RRole_inDomain_Role"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_accessScheme[] rRAccessSchemeSet() {
                if ((this.Table.ChildRelations["RRole_accessScheme_Role"] == null)) {
                    return new RRole_accessScheme[0];
                }
                else {
                    return ((RRole_accessScheme[])(base.GetChildRows(this.Table.ChildRelations["RRole_accessScheme_Role"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_inCategory[] rRInCategorySet() {
                if ((this.Table.ChildRelations["RRole_inCategory_Roles"] == null)) {
                    return new RRole_inCategory[0];
                }
                else {
                    return ((RRole_inCategory[])(base.GetChildRows(this.Table.ChildRelations["RRole_inCategory_Roles"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_assignedToOU[] rRAssignedToOUSet() {
                if ((this.Table.ChildRelations["RRole_assignedToOU_HasAccessToRole"] == null)) {
                    return new RRole_assignedToOU[0];
                }
                else {
                    return ((RRole_assignedToOU[])(base.GetChildRows(this.Table.ChildRelations["RRole_assignedToOU_HasAccessToRole"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RRole_forGroup[] rRForGroupSet() {
                if ((this.Table.ChildRelations["RRole_forGroup_HasRole"] == null)) {
                    return new RRole_forGroup[0];
                }
                else {
                    return ((RRole_forGroup[])(base.GetChildRows(this.Table.ChildRelations["RRole_forGroup_HasRole"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RService_hasRole[] rRHasServiceSet() {
                if ((this.Table.ChildRelations["RService_hasRole_HasRole"] == null)) {
                    return new RService_hasRole[0];
                }
                else {
                    return ((RService_hasRole[])(base.GetChildRows(this.Table.ChildRelations["RService_hasRole_HasRole"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CService : global::System.Data.DataRow {
            
            private CServiceDataTable tableCServiceTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CService(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCServiceTable = ((CServiceDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mName {
                get {
                    return ((string)(this[this.tableCServiceTable.mNameColumn]));
                }
                set {
                    this[this.tableCServiceTable.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCServiceTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCServiceTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mAlias {
                get {
                    return ((string)(this[this.tableCServiceTable.mAliasColumn]));
                }
                set {
                    this[this.tableCServiceTable.mAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mSystem {
                get {
                    return ((bool)(this[this.tableCServiceTable.mSystemColumn]));
                }
                set {
                    this[this.tableCServiceTable.mSystemColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mApplication {
                get {
                    return ((string)(this[this.tableCServiceTable.mApplicationColumn]));
                }
                set {
                    this[this.tableCServiceTable.mApplicationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCServiceTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCServiceTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCServiceTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCServiceTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCServiceTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CService\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCServiceTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCServiceTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCServiceTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RService_hasRole[] rRHasRoleSet() {
                if ((this.Table.ChildRelations["RService_hasRole_HasService"] == null)) {
                    return new RService_hasRole[0];
                }
                else {
                    return ((RService_hasRole[])(base.GetChildRows(this.Table.ChildRelations["RService_hasRole_HasService"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CUser : global::System.Data.DataRow {
            
            private CUserDataTable tableCUserTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CUser(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCUserTable = ((CUserDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mFirstName {
                get {
                    return ((string)(this[this.tableCUserTable.mFirstNameColumn]));
                }
                set {
                    this[this.tableCUserTable.mFirstNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mLastName {
                get {
                    return ((string)(this[this.tableCUserTable.mLastNameColumn]));
                }
                set {
                    this[this.tableCUserTable.mLastNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDescription {
                get {
                    return ((string)(this[this.tableCUserTable.mDescriptionColumn]));
                }
                set {
                    this[this.tableCUserTable.mDescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mDomainAlias {
                get {
                    return ((string)(this[this.tableCUserTable.mDomainAliasColumn]));
                }
                set {
                    this[this.tableCUserTable.mDomainAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mOuAlias {
                get {
                    return ((string)(this[this.tableCUserTable.mOuAliasColumn]));
                }
                set {
                    this[this.tableCUserTable.mOuAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mSignature {
                get {
                    return ((string)(this[this.tableCUserTable.mSignatureColumn]));
                }
                set {
                    this[this.tableCUserTable.mSignatureColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mPassword {
                get {
                    return ((string)(this[this.tableCUserTable.mPasswordColumn]));
                }
                set {
                    this[this.tableCUserTable.mPasswordColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mExternalSource {
                get {
                    return ((string)(this[this.tableCUserTable.mExternalSourceColumn]));
                }
                set {
                    this[this.tableCUserTable.mExternalSourceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mExternalId {
                get {
                    return ((string)(this[this.tableCUserTable.mExternalIdColumn]));
                }
                set {
                    this[this.tableCUserTable.mExternalIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mEMail {
                get {
                    return ((string)(this[this.tableCUserTable.mEMailColumn]));
                }
                set {
                    this[this.tableCUserTable.mEMailColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mActive {
                get {
                    return ((bool)(this[this.tableCUserTable.mActiveColumn]));
                }
                set {
                    this[this.tableCUserTable.mActiveColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mSystem {
                get {
                    return ((bool)(this[this.tableCUserTable.mSystemColumn]));
                }
                set {
                    this[this.tableCUserTable.mSystemColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mIsLockedOut {
                get {
                    return ((bool)(this[this.tableCUserTable.mIsLockedOutColumn]));
                }
                set {
                    this[this.tableCUserTable.mIsLockedOutColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mCreated {
                get {
                    return ((global::System.DateTime)(this[this.tableCUserTable.mCreatedColumn]));
                }
                set {
                    this[this.tableCUserTable.mCreatedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mLastLoginDate {
                get {
                    return ((global::System.DateTime)(this[this.tableCUserTable.mLastLoginDateColumn]));
                }
                set {
                    this[this.tableCUserTable.mLastLoginDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mLastPasswordChangeDate {
                get {
                    return ((global::System.DateTime)(this[this.tableCUserTable.mLastPasswordChangeDateColumn]));
                }
                set {
                    this[this.tableCUserTable.mLastPasswordChangeDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mPasswordExpires {
                get {
                    return ((global::System.DateTime)(this[this.tableCUserTable.mPasswordExpiresColumn]));
                }
                set {
                    this[this.tableCUserTable.mPasswordExpiresColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mMustChangePassword {
                get {
                    return ((bool)(this[this.tableCUserTable.mMustChangePasswordColumn]));
                }
                set {
                    this[this.tableCUserTable.mMustChangePasswordColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool mPasswordNeverExpires {
                get {
                    return ((bool)(this[this.tableCUserTable.mPasswordNeverExpiresColumn]));
                }
                set {
                    this[this.tableCUserTable.mPasswordNeverExpiresColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mVisibility {
                get {
                    return ((int)(this[this.tableCUserTable.mVisibilityColumn]));
                }
                set {
                    this[this.tableCUserTable.mVisibilityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mPasswordQuestion {
                get {
                    return ((string)(this[this.tableCUserTable.mPasswordQuestionColumn]));
                }
                set {
                    this[this.tableCUserTable.mPasswordQuestionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mPasswordAnswer {
                get {
                    return ((string)(this[this.tableCUserTable.mPasswordAnswerColumn]));
                }
                set {
                    this[this.tableCUserTable.mPasswordAnswerColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mExpires {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCUserTable.mExpiresColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mExpires\' in table \'CUser\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCUserTable.mExpiresColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid rInOU {
                get {
                    return ((global::System.Guid)(this[this.tableCUserTable.rInOUColumn]));
                }
                set {
                    this[this.tableCUserTable.rInOUColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCUserTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCUserTable.C_OIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string C_UID {
                get {
                    return ((string)(this[this.tableCUserTable.C_UIDColumn]));
                }
                set {
                    this[this.tableCUserTable.C_UIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] C_TSTAMP {
                get {
                    try {
                        return ((byte[])(this[this.tableCUserTable.C_TSTAMPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'C_TSTAMP\' in table \'CUser\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCUserTable.C_TSTAMPColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public COrgUnit rCInOU {
                get {
                    return ((COrgUnit)(this.GetParentRow(this.Table.ParentRelations["CUser_InOU"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CUser_InOU"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsmExpiresNull() {
                return this.IsNull(this.tableCUserTable.mExpiresColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetmExpiresNull() {
                this[this.tableCUserTable.mExpiresColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsC_TSTAMPNull() {
                return this.IsNull(this.tableCUserTable.C_TSTAMPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetC_TSTAMPNull() {
                this[this.tableCUserTable.C_TSTAMPColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RGroup_hasUser[] rRMemberOfSet() {
                if ((this.Table.ChildRelations["RGroup_hasUser_HasUser"] == null)) {
                    return new RGroup_hasUser[0];
                }
                else {
                    return ((RGroup_hasUser[])(base.GetChildRows(this.Table.ChildRelations["RGroup_hasUser_HasUser"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CPassword[] rCOldPasswordsSet() {
                if ((this.Table.ChildRelations["CPassword_User"] == null)) {
                    return new CPassword[0];
                }
                else {
                    return ((CPassword[])(base.GetChildRows(this.Table.ChildRelations["CPassword_User"])));
                }
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class CSession : global::System.Data.DataRow {
            
            private CSessionDataTable tableCSessionTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CSession(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCSessionTable = ((CSessionDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mUserId {
                get {
                    return ((string)(this[this.tableCSessionTable.mUserIdColumn]));
                }
                set {
                    this[this.tableCSessionTable.mUserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int mProvider {
                get {
                    return ((int)(this[this.tableCSessionTable.mProviderColumn]));
                }
                set {
                    this[this.tableCSessionTable.mProviderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string mProviderUserId {
                get {
                    return ((string)(this[this.tableCSessionTable.mProviderUserIdColumn]));
                }
                set {
                    this[this.tableCSessionTable.mProviderUserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mCreated {
                get {
                    return ((global::System.DateTime)(this[this.tableCSessionTable.mCreatedColumn]));
                }
                set {
                    this[this.tableCSessionTable.mCreatedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime mExpires {
                get {
                    return ((global::System.DateTime)(this[this.tableCSessionTable.mExpiresColumn]));
                }
                set {
                    this[this.tableCSessionTable.mExpiresColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.Guid C_OID {
                get {
                    return ((global::System.Guid)(this[this.tableCSessionTable.C_OIDColumn]));
                }
                set {
                    this[this.tableCSessionTable.C_OIDColumn] = value;
                }
            }
        }
    }
}
