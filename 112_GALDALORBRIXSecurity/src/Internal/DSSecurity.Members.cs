// The parts of the DSSecurity data set and its rows that the designer files do not hold: the
// table and relation members of the data set, and the column, null and relation accessors of the
// rows, written from the schema in SecurityConstants and the relations built in DSSecurity.InitClass.
namespace GALDALOR.BRIX.Security.Internal {
    using System;
    using System.Data;

    public partial class DSSecurity {
        /// <summary>
        /// One field per typed table. The read-only properties further down return these objects
        /// directly, with no lookup in Tables by name, so each property yields whatever its field
        /// currently holds, null included.
        /// </summary>
        private CGroupDataTable tableCGroupTable;
        private CDataAccessSchemeDataTable tableCDataAccessSchemeTable;
        private COrgUnitDataTable tableCOrgUnitTable;
        private CRoleDataTable tableCRoleTable;
        private CServiceDataTable tableCServiceTable;
        private CUserDataTable tableCUserTable;
        private CSessionDataTable tableCSessionTable;
        private CAuditLogDataTable tableCAuditLogTable;
        private COrgUnitCategoryDataTable tableCOrgUnitCategoryTable;
        private CDataDomainDataTable tableCDataDomainTable;
        private CDataAccessFilterDataTable tableCDataAccessFilterTable;
        private CDataItemDataTable tableCDataItemTable;
        private CPasswordDataTable tableCPasswordTable;
        private CGroupInDomainDataTable tableCGroupInDomainTable;
        private CDomainDataTable tableCDomainTable;
        private RService_hasRoleDataTable tableRService_hasRoleTable;
        private RRole_forGroupDataTable tableRRole_forGroupTable;
        private RGroup_hasUserDataTable tableRGroup_hasUserTable;
        private RRole_assignedToOUDataTable tableRRole_assignedToOUTable;
        private RRole_inCategoryDataTable tableRRole_inCategoryTable;
        private ROrgUnit_domainsDataTable tableROrgUnit_domainsTable;
        private RDataDomain_categoriesDataTable tableRDataDomain_categoriesTable;
        private RDataAccessScheme_itemsDataTable tableRDataAccessScheme_itemsTable;
        private ROrgUnitCategory_assignedToOUDataTable tableROrgUnitCategory_assignedToOUTable;
        private RRole_accessSchemeDataTable tableRRole_accessSchemeTable;
        private RRole_inDomainDataTable tableRRole_inDomainTable;
        /// <summary>
        /// One field per DataRelation. Each name is "relation" followed by a relation name, such as
        /// CGroup_InOU or RGroup_hasUser_MemberOf, that the row classes below also use as lookup
        /// strings. Those row accessors do not read these fields: they resolve the relation by name
        /// in ParentRelations or ChildRelations on every call.
        /// </summary>
        private DataRelation relationCGroup_InOU;
        private DataRelation relationCDataAccessScheme_Category;
        private DataRelation relationCDataAccessScheme_Group;
        private DataRelation relationCDataAccessScheme_Filter;
        private DataRelation relationCDataAccessScheme_OrgUnit;
        private DataRelation relationCDataAccessScheme_Domain;
        private DataRelation relationCOrgUnit_InDomain;
        private DataRelation relationCUser_InOU;
        private DataRelation relationCDataAccessFilter_Domain;
        private DataRelation relationCDataItem_Domain;
        private DataRelation relationCPassword_User;
        private DataRelation relationCGroupInDomain_Group;
        private DataRelation relationCGroupInDomain_InDomain;
        private DataRelation relationRService_hasRole_HasRole;
        private DataRelation relationRService_hasRole_HasService;
        private DataRelation relationRRole_forGroup_ForGroup;
        private DataRelation relationRRole_forGroup_HasRole;
        private DataRelation relationRGroup_hasUser_HasUser;
        private DataRelation relationRGroup_hasUser_MemberOf;
        private DataRelation relationRRole_assignedToOU_AssignedToOU;
        private DataRelation relationRRole_assignedToOU_HasAccessToRole;
        private DataRelation relationRRole_inCategory_InCategory;
        private DataRelation relationRRole_inCategory_Roles;
        private DataRelation relationROrgUnit_domains_Domains;
        private DataRelation relationROrgUnit_domains_OrgUnits;
        private DataRelation relationRDataDomain_categories_Categories;
        private DataRelation relationRDataDomain_categories_Domains;
        private DataRelation relationRDataAccessScheme_items_Items;
        private DataRelation relationRDataAccessScheme_items_Schemes;
        private DataRelation relationROrgUnitCategory_assignedToOU_AssignedToOU;
        private DataRelation relationROrgUnitCategory_assignedToOU_Categories;
        private DataRelation relationRRole_accessScheme_AccessScheme;
        private DataRelation relationRRole_accessScheme_Role;
        private DataRelation relationRRole_inDomain_InDomain;
        private DataRelation relationRRole_inDomain_Role;

        /// <summary>
        /// Builds the schema between BeginInit and EndInit, so the data set stays in its
        /// ISupportInitialize initializing state for the whole of InitClass. DataSet.Clone creates
        /// its copy through the parameterless constructor of the runtime type, which is why Clone
        /// below can cast its result to DSSecurity.
        /// </summary>
        public DSSecurity() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        public CGroupDataTable CGroupTable { get { return this.tableCGroupTable; } }
        public CDataAccessSchemeDataTable CDataAccessSchemeTable { get { return this.tableCDataAccessSchemeTable; } }
        public COrgUnitDataTable COrgUnitTable { get { return this.tableCOrgUnitTable; } }
        public CRoleDataTable CRoleTable { get { return this.tableCRoleTable; } }
        public CServiceDataTable CServiceTable { get { return this.tableCServiceTable; } }
        public CUserDataTable CUserTable { get { return this.tableCUserTable; } }
        public CSessionDataTable CSessionTable { get { return this.tableCSessionTable; } }
        public CAuditLogDataTable CAuditLogTable { get { return this.tableCAuditLogTable; } }
        public COrgUnitCategoryDataTable COrgUnitCategoryTable { get { return this.tableCOrgUnitCategoryTable; } }
        public CDataDomainDataTable CDataDomainTable { get { return this.tableCDataDomainTable; } }
        public CDataAccessFilterDataTable CDataAccessFilterTable { get { return this.tableCDataAccessFilterTable; } }
        public CDataItemDataTable CDataItemTable { get { return this.tableCDataItemTable; } }
        public CPasswordDataTable CPasswordTable { get { return this.tableCPasswordTable; } }
        public CGroupInDomainDataTable CGroupInDomainTable { get { return this.tableCGroupInDomainTable; } }
        public CDomainDataTable CDomainTable { get { return this.tableCDomainTable; } }
        public RService_hasRoleDataTable RService_hasRoleTable { get { return this.tableRService_hasRoleTable; } }
        public RRole_forGroupDataTable RRole_forGroupTable { get { return this.tableRRole_forGroupTable; } }
        public RGroup_hasUserDataTable RGroup_hasUserTable { get { return this.tableRGroup_hasUserTable; } }
        public RRole_assignedToOUDataTable RRole_assignedToOUTable { get { return this.tableRRole_assignedToOUTable; } }
        public RRole_inCategoryDataTable RRole_inCategoryTable { get { return this.tableRRole_inCategoryTable; } }
        public ROrgUnit_domainsDataTable ROrgUnit_domainsTable { get { return this.tableROrgUnit_domainsTable; } }
        public RDataDomain_categoriesDataTable RDataDomain_categoriesTable { get { return this.tableRDataDomain_categoriesTable; } }
        public RDataAccessScheme_itemsDataTable RDataAccessScheme_itemsTable { get { return this.tableRDataAccessScheme_itemsTable; } }
        public ROrgUnitCategory_assignedToOUDataTable ROrgUnitCategory_assignedToOUTable { get { return this.tableROrgUnitCategory_assignedToOUTable; } }
        public RRole_accessSchemeDataTable RRole_accessSchemeTable { get { return this.tableRRole_accessSchemeTable; } }
        public RRole_inDomainDataTable RRole_inDomainTable { get { return this.tableRRole_inDomainTable; } }

        /// <summary>
        /// Parameterless form that forwards true to the InitVars(bool) overload; Clone below calls
        /// this form on the copy it returns.
        /// </summary>
        internal void InitVars() {
            this.InitVars(true);
        }

        /// <summary>
        /// base.Clone copies the schema (tables, columns, constraints and relations) into a new
        /// DSSecurity but copies no rows. The copy goes through InitVars(true) before it is handed
        /// back, so callers receive it only after that step.
        /// </summary>
        public override DataSet Clone() {
            DSSecurity cln = ((DSSecurity)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        public partial class CGroup : DataRow {
            /// <summary>
            /// Only a DataRowBuilder, which DataTable passes to NewRowFromBuilder, can create a
            /// CGroup. Rows therefore come from CGroupTable.NewCGroup or from loading data, never
            /// from new in code outside this assembly.
            /// </summary>
            internal CGroup(DataRowBuilder rb) : base(rb) {
            }
            /// <summary>
            /// Every accessor here resolves its column by name in this row's table on each call and
            /// then indexes the row with that column. The getter casts the cell straight to string,
            /// so DBNull, which every cell of a new row holds until it is set, raises
            /// InvalidCastException. mName has no IsNull helper, so call IsNull("mName") first.
            /// </summary>
            public string mName {
                get { return ((string)(this[this.Table.Columns["mName"]])); }
                set { this[this.Table.Columns["mName"]] = value; }
            }
            public string mDescription {
                get { return ((string)(this[this.Table.Columns["mDescription"]])); }
                set { this[this.Table.Columns["mDescription"]] = value; }
            }
            public string mDomainAlias {
                get { return ((string)(this[this.Table.Columns["mDomainAlias"]])); }
                set { this[this.Table.Columns["mDomainAlias"]] = value; }
            }
            public string mOuAlias {
                get { return ((string)(this[this.Table.Columns["mOuAlias"]])); }
                set { this[this.Table.Columns["mOuAlias"]] = value; }
            }
            public string mAlias {
                get { return ((string)(this[this.Table.Columns["mAlias"]])); }
                set { this[this.Table.Columns["mAlias"]] = value; }
            }
            public string mResponsible {
                get { return ((string)(this[this.Table.Columns["mResponsible"]])); }
                set { this[this.Table.Columns["mResponsible"]] = value; }
            }
            /// <summary>
            /// Unboxing to bool throws InvalidCastException when the cell is DBNull, so a row whose
            /// mAdministrator was never assigned fails here instead of reading false.
            /// </summary>
            public bool mAdministrator {
                get { return ((bool)(this[this.Table.Columns["mAdministrator"]])); }
                set { this[this.Table.Columns["mAdministrator"]] = value; }
            }
            public bool mInheritRoles {
                get { return ((bool)(this[this.Table.Columns["mInheritRoles"]])); }
                set { this[this.Table.Columns["mInheritRoles"]] = value; }
            }
            public bool mActive {
                get { return ((bool)(this[this.Table.Columns["mActive"]])); }
                set { this[this.Table.Columns["mActive"]] = value; }
            }
            /// <summary>
            /// The Guid getter follows the same rule: an unset rInOU throws on read instead of
            /// yielding Guid.Empty, and the property has no null test of its own.
            /// </summary>
            public System.Guid rInOU {
                get { return ((System.Guid)(this[this.Table.Columns["rInOU"]])); }
                set { this[this.Table.Columns["rInOU"]] = value; }
            }
            /// <summary>
            /// C_OID is the primary key of CGroupDataTable with AllowDBNull false, so a row inside
            /// the table holds a Guid here. Assigning a value that another row already has throws
            /// ConstraintException while constraints are enforced.
            /// </summary>
            public System.Guid C_OID {
                get { return ((System.Guid)(this[this.Table.Columns["C_OID"]])); }
                set { this[this.Table.Columns["C_OID"]] = value; }
            }
            public string C_UID {
                get { return ((string)(this[this.Table.Columns["C_UID"]])); }
                set { this[this.Table.Columns["C_UID"]] = value; }
            }
            /// <summary>
            /// C_TSTAMP may be DBNull, so check IsC_TSTAMPNull before reading; the byte[] cast
            /// throws on DBNull.
            /// </summary>
            public byte[] C_TSTAMP {
                get { return ((byte[])(this[this.Table.Columns["C_TSTAMP"]])); }
                set { this[this.Table.Columns["C_TSTAMP"]] = value; }
            }
            /// <summary>
            /// IsC_TSTAMPNull tests the cell through DataRow.IsNull. SetC_TSTAMPNull stores
            /// Convert.DBNull, which is DBNull.Value, so afterwards IsC_TSTAMPNull is true and the
            /// getter above throws.
            /// </summary>
            public bool IsC_TSTAMPNull() { return this.IsNull(this.Table.Columns["C_TSTAMP"]); }
            public void SetC_TSTAMPNull() { this[this.Table.Columns["C_TSTAMP"]] = Convert.DBNull; }
            /// <summary>
            /// Reaches the COrgUnit parent through relation CGroup_InOU. GetParentRow returns null
            /// when no parent matches this row's child key, including when that key is DBNull. The
            /// setter copies the given parent's key into this row's child columns, and a null value
            /// writes DBNull there instead.
            /// </summary>
            public COrgUnit rCInOU {
                get { return ((COrgUnit)(this.GetParentRow(this.Table.ParentRelations["CGroup_InOU"]))); }
                set { this.SetParentRow(value, this.Table.ParentRelations["CGroup_InOU"]); }
            }
            /// <summary>
            /// Returns the child CDataAccessScheme rows through relation CDataAccessScheme_Group.
            /// If the name lookup in ChildRelations finds nothing it yields null, and a new empty
            /// array comes back. Otherwise the cast succeeds because the child table's GetRowType
            /// makes GetChildRows allocate a CDataAccessScheme array. A group without such children
            /// also gets length 0, not null.
            /// </summary>
            public CDataAccessScheme[] rCAccessSchemeSet() {
                if ((this.Table.ChildRelations["CDataAccessScheme_Group"] == null)) {
                    return new CDataAccessScheme[0];
                }
                return ((CDataAccessScheme[])(base.GetChildRows(this.Table.ChildRelations["CDataAccessScheme_Group"])));
            }
            /// <summary>
            /// Same pattern through relation CGroupInDomain_Group. The array is built at call time,
            /// so rows added to the child table later do not appear in an array already returned.
            /// </summary>
            public CGroupInDomain[] rCInDomainSet() {
                if ((this.Table.ChildRelations["CGroupInDomain_Group"] == null)) {
                    return new CGroupInDomain[0];
                }
                return ((CGroupInDomain[])(base.GetChildRows(this.Table.ChildRelations["CGroupInDomain_Group"])));
            }
            /// <summary>
            /// The elements are RRole_forGroup link rows reached through RRole_forGroup_ForGroup,
            /// not CRole rows. Each one carries the rHasRole and rForGroup pair that forms that
            /// table's key.
            /// </summary>
            public RRole_forGroup[] rRHasRoleSet() {
                if ((this.Table.ChildRelations["RRole_forGroup_ForGroup"] == null)) {
                    return new RRole_forGroup[0];
                }
                return ((RRole_forGroup[])(base.GetChildRows(this.Table.ChildRelations["RRole_forGroup_ForGroup"])));
            }
            /// <summary>
            /// Returns the RGroup_hasUser link rows through RGroup_hasUser_MemberOf; a group with
            /// no members yields an empty RGroup_hasUser array.
            /// </summary>
            public RGroup_hasUser[] rRHasUserSet() {
                if ((this.Table.ChildRelations["RGroup_hasUser_MemberOf"] == null)) {
                    return new RGroup_hasUser[0];
                }
                return ((RGroup_hasUser[])(base.GetChildRows(this.Table.ChildRelations["RGroup_hasUser_MemberOf"])));
            }
        }

        public partial class CDataAccessScheme {
            /// <summary>
            /// Built the same way as CGroup, from the DataRowBuilder passed to
            /// CDataAccessSchemeDataTable.NewRowFromBuilder.
            /// </summary>
            internal CDataAccessScheme(DataRowBuilder rb) : base(rb) {
            }
            /// <summary>
            /// Both bool flags start as DBNull on a new row and throw InvalidCastException if read
            /// before they are set.
            /// </summary>
            public bool mUseFilters {
                get { return ((bool)(this[this.Table.Columns["mUseFilters"]])); }
                set { this[this.Table.Columns["mUseFilters"]] = value; }
            }
            public bool mRequired {
                get { return ((bool)(this[this.Table.Columns["mRequired"]])); }
                set { this[this.Table.Columns["mRequired"]] = value; }
            }
            /// <summary>
            /// rDomain and rFilter have no null helpers, unlike rOrgUnit, rGroup and rCategory
            /// below. None of the five Guid getters tolerates DBNull, so for those three the
            /// Is...Null helpers are the typed way to tell whether the link is set.
            /// </summary>
            public System.Guid rDomain {
                get { return ((System.Guid)(this[this.Table.Columns["rDomain"]])); }
                set { this[this.Table.Columns["rDomain"]] = value; }
            }
            public System.Guid rOrgUnit {
                get { return ((System.Guid)(this[this.Table.Columns["rOrgUnit"]])); }
                set { this[this.Table.Columns["rOrgUnit"]] = value; }
            }
            /// <summary>
            /// IsrOrgUnitNull is true while the cell holds DBNull. SetrOrgUnitNull writes
            /// Convert.DBNull, which the column accepts because
            /// CDataAccessSchemeDataTable.InitClass sets AllowDBNull false on C_OID alone.
            /// </summary>
            public bool IsrOrgUnitNull() { return this.IsNull(this.Table.Columns["rOrgUnit"]); }
            public void SetrOrgUnitNull() { this[this.Table.Columns["rOrgUnit"]] = Convert.DBNull; }
            public System.Guid rFilter {
                get { return ((System.Guid)(this[this.Table.Columns["rFilter"]])); }
                set { this[this.Table.Columns["rFilter"]] = value; }
            }
            public System.Guid rGroup {
                get { return ((System.Guid)(this[this.Table.Columns["rGroup"]])); }
                set { this[this.Table.Columns["rGroup"]] = value; }
            }
            public bool IsrGroupNull() { return this.IsNull(this.Table.Columns["rGroup"]); }
            public void SetrGroupNull() { this[this.Table.Columns["rGroup"]] = Convert.DBNull; }
            public System.Guid rCategory {
                get { return ((System.Guid)(this[this.Table.Columns["rCategory"]])); }
                set { this[this.Table.Columns["rCategory"]] = value; }
            }
            public bool IsrCategoryNull() { return this.IsNull(this.Table.Columns["rCategory"]); }
            public void SetrCategoryNull() { this[this.Table.Columns["rCategory"]] = Convert.DBNull; }
            public System.Guid C_OID {
                get { return ((System.Guid)(this[this.Table.Columns["C_OID"]])); }
                set { this[this.Table.Columns["C_OID"]] = value; }
            }
            public string C_UID {
                get { return ((string)(this[this.Table.Columns["C_UID"]])); }
                set { this[this.Table.Columns["C_UID"]] = value; }
            }
            public byte[] C_TSTAMP {
                get { return ((byte[])(this[this.Table.Columns["C_TSTAMP"]])); }
                set { this[this.Table.Columns["C_TSTAMP"]] = value; }
            }
            public bool IsC_TSTAMPNull() { return this.IsNull(this.Table.Columns["C_TSTAMP"]); }
            public void SetC_TSTAMPNull() { this[this.Table.Columns["C_TSTAMP"]] = Convert.DBNull; }
            /// <summary>
            /// Parent accessors, one per relation in which CDataAccessScheme is the child:
            /// Category, Group, Filter, OrgUnit and Domain. Each getter returns null when its
            /// relation finds no matching parent, which is the case whenever the child key is
            /// DBNull.
            /// </summary>
            public COrgUnitCategory rCCategory {
                get { return ((COrgUnitCategory)(this.GetParentRow(this.Table.ParentRelations["CDataAccessScheme_Category"]))); }
                set { this.SetParentRow(value, this.Table.ParentRelations["CDataAccessScheme_Category"]); }
            }
            /// <summary>
            /// Assigning null writes DBNull into the child columns of CDataAccessScheme_Group, so
            /// later reads of rCGroup return null.
            /// </summary>
            public CGroup rCGroup {
                get { return ((CGroup)(this.GetParentRow(this.Table.ParentRelations["CDataAccessScheme_Group"]))); }
                set { this.SetParentRow(value, this.Table.ParentRelations["CDataAccessScheme_Group"]); }
            }
            public CDataAccessFilter rCFilter {
                get { return ((CDataAccessFilter)(this.GetParentRow(this.Table.ParentRelations["CDataAccessScheme_Filter"]))); }
                set { this.SetParentRow(value, this.Table.ParentRelations["CDataAccessScheme_Filter"]); }
            }
            public COrgUnit rCOrgUnit {
                get { return ((COrgUnit)(this.GetParentRow(this.Table.ParentRelations["CDataAccessScheme_OrgUnit"]))); }
                set { this.SetParentRow(value, this.Table.ParentRelations["CDataAccessScheme_OrgUnit"]); }
            }
            public CDataDomain rCDomain {
                get { return ((CDataDomain)(this.GetParentRow(this.Table.ParentRelations["CDataAccessScheme_Domain"]))); }
                set { this.SetParentRow(value, this.Table.ParentRelations["CDataAccessScheme_Domain"]); }
            }
        }

        public partial class CSession {
            /// <summary>
            /// mExpires may hold DBNull on a CSession. IsmExpiresNull tests for it, and
            /// SetmExpiresNull stores Convert.DBNull.
            /// </summary>
            public bool IsmExpiresNull() { return this.IsNull(this.Table.Columns["mExpires"]); }
            public void SetmExpiresNull() { this[this.Table.Columns["mExpires"]] = Convert.DBNull; }
        }

        public partial class CGroupInDomain {
            /// <summary>
            /// rGroup on CGroupInDomain accepts DBNull because its table requires a value in C_OID
            /// alone; these two methods test and clear that cell.
            /// </summary>
            public bool IsrGroupNull() { return this.IsNull(this.Table.Columns["rGroup"]); }
            public void SetrGroupNull() { this[this.Table.Columns["rGroup"]] = Convert.DBNull; }
        }
    }
}
