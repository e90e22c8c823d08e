#pragma warning disable 1591

namespace GALDALOR.BRIX.Security.Internal {
    
    
    public partial class DSSecurity : global::System.Data.DataSet {
        /// <summary>
        /// Marks InitClass as non-user code, so a debugger with Just My Code enabled steps over it.
        /// The method is a fixed, linear build: each table field is assigned before any constraint
        /// reads it, and each relation is added only after the constraint on the same column pair
        /// is in place.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            // DataSetName becomes the root element name when the set or its schema is written as
            // XML, so renaming it changes the XML that other readers expect.
            this.DataSetName = "DSSecurity";
            this.Prefix = "";
            // The XML namespace is applied to the schema and the data when the set is written or
            // read as XML. Incoming XML in another namespace will not match these tables.
            this.Namespace = "http://tempuri.org/Security-dataset.xsd";
            // Tables added after this line take the set's culture unless they set their own. The
            // culture controls how strings compare and sort in Select, in filter expressions and
            // in sorted views. Changing it can change which string values count as equal or in
            // which order rows come back.
            this.Locale = new global::System.Globalization.CultureInfo("nb-NO");
            // With enforcement on, each constraint added below is checked on every later row
            // insert, update or delete. Adding the constraints here cannot fail on old data,
            // because the new tables hold no rows yet.
            this.EnforceConstraints = true;
            // IncludeSchema makes serialization carry the full schema, including tables,
            // constraints and relations, together with the data. The receiving side can rebuild
            // the same structure from the payload alone.
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            // Tables are added in a fixed order, which sets their index positions in the Tables
            // collection. Any code that reads Tables by index depends on this order, so inserting
            // a table here shifts every later index by one.
            this.tableCGroupTable = new CGroupDataTable();
            base.Tables.Add(this.tableCGroupTable);
            // CDataAccessSchemeTable receives five foreign keys further down, more than any other
            // table, so its rows depend on the most parent tables.
            this.tableCDataAccessSchemeTable = new CDataAccessSchemeDataTable();
            base.Tables.Add(this.tableCDataAccessSchemeTable);
            // COrgUnitTable sits in the middle of the cascade chain. It is a child of CDomainTable
            // and a parent of CGroup, CUser, CDataAccessScheme and three link tables.
            this.tableCOrgUnitTable = new COrgUnitDataTable();
            base.Tables.Add(this.tableCOrgUnitTable);
            this.tableCRoleTable = new CRoleDataTable();
            base.Tables.Add(this.tableCRoleTable);
            this.tableCServiceTable = new CServiceDataTable();
            base.Tables.Add(this.tableCServiceTable);
            this.tableCUserTable = new CUserDataTable();
            base.Tables.Add(this.tableCUserTable);
            // CSessionTable gets no constraint and no relation in this method. Its rows are never
            // removed or rewritten by any cascade defined here.
            this.tableCSessionTable = new CSessionDataTable();
            base.Tables.Add(this.tableCSessionTable);
            // CAuditLogTable also has no constraint or relation here. Deleting users, groups or
            // org units leaves its rows untouched.
            this.tableCAuditLogTable = new CAuditLogDataTable();
            base.Tables.Add(this.tableCAuditLogTable);
            this.tableCOrgUnitCategoryTable = new COrgUnitCategoryDataTable();
            base.Tables.Add(this.tableCOrgUnitCategoryTable);
            this.tableCDataDomainTable = new CDataDomainDataTable();
            base.Tables.Add(this.tableCDataDomainTable);
            this.tableCDataAccessFilterTable = new CDataAccessFilterDataTable();
            base.Tables.Add(this.tableCDataAccessFilterTable);
            // CDataItemTable is a child of CDataDomainTable and a parent of the
            // RDataAccessScheme_items link table.
            this.tableCDataItemTable = new CDataItemDataTable();
            base.Tables.Add(this.tableCDataItemTable);
            // CPasswordTable is a child of CUserTable only. Each of its rows follows its user row
            // through deletes and key changes.
            this.tableCPasswordTable = new CPasswordDataTable();
            base.Tables.Add(this.tableCPasswordTable);
            // CGroupInDomainTable has two foreign keys, to CGroupTable and CDataDomainTable, like
            // the R tables. It is the only C table that pairs two parents this way.
            this.tableCGroupInDomainTable = new CGroupInDomainDataTable();
            base.Tables.Add(this.tableCGroupInDomainTable);
            // CDomainTable is a different table from CDataDomainTable. Only COrgUnit_InDomain
            // points at CDomainTable; every other domain-named key points at CDataDomainTable.
            this.tableCDomainTable = new CDomainDataTable();
            base.Tables.Add(this.tableCDomainTable);
            // From here on, each R table carries exactly two foreign key columns. Each pair points
            // at two different parent tables, so every row pairs one row of each parent.
            this.tableRService_hasRoleTable = new RService_hasRoleDataTable();
            base.Tables.Add(this.tableRService_hasRoleTable);
            this.tableRRole_forGroupTable = new RRole_forGroupDataTable();
            base.Tables.Add(this.tableRRole_forGroupTable);
            this.tableRGroup_hasUserTable = new RGroup_hasUserDataTable();
            base.Tables.Add(this.tableRGroup_hasUserTable);
            this.tableRRole_assignedToOUTable = new RRole_assignedToOUDataTable();
            base.Tables.Add(this.tableRRole_assignedToOUTable);
            this.tableRRole_inCategoryTable = new RRole_inCategoryDataTable();
            base.Tables.Add(this.tableRRole_inCategoryTable);
            // ROrgUnit_domainsTable pairs COrgUnit rows with CDataDomain rows. This is a separate
            // path from COrgUnit's own rInDomain column, which points at CDomainTable.
            this.tableROrgUnit_domainsTable = new ROrgUnit_domainsDataTable();
            base.Tables.Add(this.tableROrgUnit_domainsTable);
            this.tableRDataDomain_categoriesTable = new RDataDomain_categoriesDataTable();
            base.Tables.Add(this.tableRDataDomain_categoriesTable);
            this.tableRDataAccessScheme_itemsTable = new RDataAccessScheme_itemsDataTable();
            base.Tables.Add(this.tableRDataAccessScheme_itemsTable);
            this.tableROrgUnitCategory_assignedToOUTable = new ROrgUnitCategory_assignedToOUDataTable();
            base.Tables.Add(this.tableROrgUnitCategory_assignedToOUTable);
            this.tableRRole_accessSchemeTable = new RRole_accessSchemeDataTable();
            base.Tables.Add(this.tableRRole_accessSchemeTable);
            // This is the last table added, so the Tables collection holds 26 tables before the
            // first constraint is built.
            this.tableRRole_inDomainTable = new RRole_inDomainDataTable();
            base.Tables.Add(this.tableRRole_inDomainTable);
            // One variable is reused for all 35 constraints. Each block creates a constraint, adds
            // it to the child table, then sets its three rules. The rules are read when rows
            // change, so setting them after Add still governs every later edit.
            global::System.Data.ForeignKeyConstraint fkc;
            // The constructor takes the parent columns first and the child columns second. Here
            // COrgUnit.C_OID is the parent and CGroup.rInOU the child, so a CGroup row's rInOU
            // must equal an existing COrgUnit C_OID or be DBNull; child rows with null keys are
            // not checked.
            fkc = new global::System.Data.ForeignKeyConstraint("CGroup_InOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.rInOUColumn});
            // The constraint goes into the child table's collection, where its name must be
            // unique. If the parent column has no unique constraint yet, adding a foreign key
            // makes the framework create one, so COrgUnit.C_OID values must then be unique. Parent
            // and child columns must share a data type, or the add throws.
            this.tableCGroupTable.Constraints.Add(fkc);
            // With AcceptRejectRule.None, calling AcceptChanges or RejectChanges on a COrgUnit row
            // does not pass that call on to its CGroup rows. Their pending changes stay until
            // accepted or rejected on their own, or by a table-wide or set-wide call.
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            // Cascade delete: removing a COrgUnit row removes every CGroup row whose rInOU holds
            // that C_OID. Those removals cascade further along any constraint where CGroup is the
            // parent.
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            // Cascade update: if a COrgUnit C_OID changes from 7 to 9, every CGroup rInOU holding
            // 7 is rewritten to 9. The link survives the key change instead of failing the
            // constraint.
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // This is the first of five keys on CDataAccessScheme. A scheme row must match
            // existing parents in COrgUnitCategory, CGroup, CDataAccessFilter, COrgUnit and
            // CDataDomain wherever its key columns are not null. Deleting any one of those parents
            // deletes the scheme row.
            fkc = new global::System.Data.ForeignKeyConstraint("CDataAccessScheme_Category", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rCategoryColumn});
            this.tableCDataAccessSchemeTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // CDataAccessScheme.rGroup points at CGroup.C_OID. Deleting a group therefore deletes
            // its schemes, and through RDataAccessScheme_items and RRole_accessScheme it also
            // deletes their link rows.
            fkc = new global::System.Data.ForeignKeyConstraint("CDataAccessScheme_Group", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rGroupColumn});
            this.tableCDataAccessSchemeTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // A scheme's rFilter column points at CDataAccessFilter. That filter table in turn
            // cascades from CDataDomain, so deleting a data domain can reach a scheme through this
            // path as well as through rDomain.
            fkc = new global::System.Data.ForeignKeyConstraint("CDataAccessScheme_Filter", new global::System.Data.DataColumn[] {
                        this.tableCDataAccessFilterTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rFilterColumn});
            this.tableCDataAccessSchemeTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Deleting a COrgUnit reaches CDataAccessScheme by two routes: directly through
            // rOrgUnit, and indirectly through CGroup via rGroup. A scheme can be removed by
            // either path.
            fkc = new global::System.Data.ForeignKeyConstraint("CDataAccessScheme_OrgUnit", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rOrgUnitColumn});
            this.tableCDataAccessSchemeTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rDomain links to CDataDomainTable, not CDomainTable. A scheme is tied to the
            // data-domain side of the schema.
            fkc = new global::System.Data.ForeignKeyConstraint("CDataAccessScheme_Domain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rDomainColumn});
            this.tableCDataAccessSchemeTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // This is the top of the longest chain. Deleting one CDomain row cascades to its
            // COrgUnit rows, then to their CGroup and CUser rows, then to CPassword,
            // CGroupInDomain, CDataAccessScheme and the R link rows hanging off each. One delete
            // can empty large parts of the set.
            fkc = new global::System.Data.ForeignKeyConstraint("COrgUnit_InDomain", new global::System.Data.DataColumn[] {
                        this.tableCDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.rInDomainColumn});
            this.tableCOrgUnitTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // CUser.rInOU shares its parent column with CGroup.rInOU. Deleting an org unit removes
            // users and groups in the same cascade, and each deleted user then takes its CPassword
            // and RGroup_hasUser rows.
            fkc = new global::System.Data.ForeignKeyConstraint("CUser_InOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCUserTable.rInOUColumn});
            this.tableCUserTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // A data access filter follows its CDataDomain row. Deleting a domain deletes its
            // filters, and each filter deletion cascades to the schemes that reference it.
            fkc = new global::System.Data.ForeignKeyConstraint("CDataAccessFilter_Domain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessFilterTable.rDomainColumn});
            this.tableCDataAccessFilterTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // A data item follows its CDataDomain row. Deleting an item removes its
            // RDataAccessScheme_items rows through the constraint added later.
            fkc = new global::System.Data.ForeignKeyConstraint("CDataItem_Domain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataItemTable.rDomainColumn});
            this.tableCDataItemTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // CPassword.rUser points at CUser.C_OID. Every password row for a user is deleted with
            // the user and rekeyed if the user's C_OID changes.
            fkc = new global::System.Data.ForeignKeyConstraint("CPassword_User", new global::System.Data.DataColumn[] {
                        this.tableCUserTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPasswordTable.rUserColumn});
            this.tableCPasswordTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // This is the first of CGroupInDomain's two keys, pointing at the group. A
            // CGroupInDomain row is deleted if either its group or its data domain is deleted.
            fkc = new global::System.Data.ForeignKeyConstraint("CGroupInDomain_Group", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGroupInDomainTable.rGroupColumn});
            this.tableCGroupInDomainTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // This second key points at CDataDomainTable. A CGroupInDomain row needs matches in
            // both CGroup and CDataDomain whenever both columns hold values.
            fkc = new global::System.Data.ForeignKeyConstraint("CGroupInDomain_InDomain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGroupInDomainTable.rInDomainColumn});
            this.tableCGroupInDomainTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Link-table keys come in pairs from here on. RService_hasRole.rHasRole points at
            // CRole, and the next block points rHasService at CService.
            fkc = new global::System.Data.ForeignKeyConstraint("RService_hasRole_HasRole", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRService_hasRoleTable.rHasRoleColumn});
            this.tableRService_hasRoleTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // With both keys cascading, a RService_hasRole row is removed when either its service
            // or its role is removed. The other parent row stays.
            fkc = new global::System.Data.ForeignKeyConstraint("RService_hasRole_HasService", new global::System.Data.DataColumn[] {
                        this.tableCServiceTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRService_hasRoleTable.rHasServiceColumn});
            this.tableRService_hasRoleTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RRole_forGroup pairs groups with roles. Deleting a group drops the group's role
            // links but never deletes a CRole row.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_forGroup_ForGroup", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_forGroupTable.rForGroupColumn});
            this.tableRRole_forGroupTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Deleting a CRole row cascades into six link tables, each holding a key to
            // CRole.C_OID: RService_hasRole, RRole_forGroup, RRole_assignedToOU, RRole_inCategory,
            // RRole_accessScheme and RRole_inDomain.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_forGroup_HasRole", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_forGroupTable.rHasRoleColumn});
            this.tableRRole_forGroupTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RGroup_hasUser.rHasUser points at CUser. A user's group memberships disappear when
            // the user row is deleted.
            fkc = new global::System.Data.ForeignKeyConstraint("RGroup_hasUser_HasUser", new global::System.Data.DataColumn[] {
                        this.tableCUserTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRGroup_hasUserTable.rHasUserColumn});
            this.tableRGroup_hasUserTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rMemberOf points at CGroup. Deleting a group removes its membership rows but leaves
            // the member CUser rows in place.
            fkc = new global::System.Data.ForeignKeyConstraint("RGroup_hasUser_MemberOf", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRGroup_hasUserTable.rMemberOfColumn});
            this.tableRGroup_hasUserTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RRole_assignedToOU.rAssignedToOU points at COrgUnit. This is one of three link
            // tables, with ROrgUnit_domains and ROrgUnitCategory_assignedToOU, that follow org
            // unit deletes.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_assignedToOU_AssignedToOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_assignedToOUTable.rAssignedToOUColumn});
            this.tableRRole_assignedToOUTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rHasAccessToRole points at CRole.C_OID. Together with the previous block, this lets
            // a row pair one org unit with one role.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_assignedToOU_HasAccessToRole", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_assignedToOUTable.rHasAccessToRoleColumn});
            this.tableRRole_assignedToOUTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RRole_inCategory.rInCategory points at COrgUnitCategory, not at a table of its own.
            // Deleting a category removes these links along with the schemes tied to it through
            // CDataAccessScheme_Category.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_inCategory_InCategory", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inCategoryTable.rInCategoryColumn});
            this.tableRRole_inCategoryTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rRoles points at CRole. A RRole_inCategory row is removed if either its category or
            // its role goes.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_inCategory_Roles", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inCategoryTable.rRolesColumn});
            this.tableRRole_inCategoryTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // ROrgUnit_domains.rDomains points at CDataDomainTable, even though COrgUnit's own
            // rInDomain points at CDomainTable.
            fkc = new global::System.Data.ForeignKeyConstraint("ROrgUnit_domains_Domains", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnit_domainsTable.rDomainsColumn});
            this.tableROrgUnit_domainsTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rOrgUnits points at COrgUnit.C_OID. The link row is removed with the org unit and
            // rekeyed if the org unit's C_OID changes.
            fkc = new global::System.Data.ForeignKeyConstraint("ROrgUnit_domains_OrgUnits", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnit_domainsTable.rOrgUnitsColumn});
            this.tableROrgUnit_domainsTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RDataDomain_categories.rCategories points at COrgUnitCategory. Category deletes
            // cascade here as well as into RRole_inCategory, ROrgUnitCategory_assignedToOU and
            // CDataAccessScheme.
            fkc = new global::System.Data.ForeignKeyConstraint("RDataDomain_categories_Categories", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataDomain_categoriesTable.rCategoriesColumn});
            this.tableRDataDomain_categoriesTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rDomains points at CDataDomain. A link row needs a match on both sides wherever both
            // columns hold values.
            fkc = new global::System.Data.ForeignKeyConstraint("RDataDomain_categories_Domains", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataDomain_categoriesTable.rDomainsColumn});
            this.tableRDataDomain_categoriesTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RDataAccessScheme_items.rItems points at CDataItem. Deleting a data item removes
            // only its link rows, not the schemes.
            fkc = new global::System.Data.ForeignKeyConstraint("RDataAccessScheme_items_Items", new global::System.Data.DataColumn[] {
                        this.tableCDataItemTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataAccessScheme_itemsTable.rItemsColumn});
            this.tableRDataAccessScheme_itemsTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rSchemes points at CDataAccessScheme.C_OID. Because scheme rows are themselves
            // cascade children of five parents, these link rows can vanish through any of those
            // five deletes.
            fkc = new global::System.Data.ForeignKeyConstraint("RDataAccessScheme_items_Schemes", new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataAccessScheme_itemsTable.rSchemesColumn});
            this.tableRDataAccessScheme_itemsTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // ROrgUnitCategory_assignedToOU.rAssignedToOU points at COrgUnit. This link table
            // follows both org unit and category deletes.
            fkc = new global::System.Data.ForeignKeyConstraint("ROrgUnitCategory_assignedToOU_AssignedToOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnitCategory_assignedToOUTable.rAssignedToOUColumn});
            this.tableROrgUnitCategory_assignedToOUTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rCategories points at COrgUnitCategory. The two keys of this table point at
            // different parents, so each row pairs one org unit with one category.
            fkc = new global::System.Data.ForeignKeyConstraint("ROrgUnitCategory_assignedToOU_Categories", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnitCategory_assignedToOUTable.rCategoriesColumn});
            this.tableROrgUnitCategory_assignedToOUTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RRole_accessScheme.rAccessScheme points at CDataAccessScheme. It is the second link
            // table that cascades from scheme rows.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_accessScheme_AccessScheme", new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_accessSchemeTable.rAccessSchemeColumn});
            this.tableRRole_accessSchemeTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // rRole points at CRole. The row is removed with either its role or its scheme.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_accessScheme_Role", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_accessSchemeTable.rRoleColumn});
            this.tableRRole_accessSchemeTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // RRole_inDomain.rInDomain points at CDataDomainTable. Deleting a data domain
            // therefore removes these links too.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_inDomain_InDomain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inDomainTable.rInDomainColumn});
            this.tableRRole_inDomainTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // This is the last constraint, bringing the total to 35, each with cascade delete,
            // cascade update and no accept/reject propagation.
            fkc = new global::System.Data.ForeignKeyConstraint("RRole_inDomain_Role", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inDomainTable.rRoleColumn});
            this.tableRRole_inDomainTable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Each relation reuses the name and column pair of the constraint built above. Passing
            // false means the relation adds no constraint of its own. It serves for parent and
            // child row navigation, such as GetChildRows and GetParentRow.
            this.relationCGroup_InOU = new global::System.Data.DataRelation("CGroup_InOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.rInOUColumn}, false);
            // typedChildren and typedParent are plain string metadata kept in the relation's
            // ExtendedProperties. Nothing in this method reads them. Across all 35 relations, each
            // typedChildren value is distinct among relations sharing a parent table, and each
            // typedParent value is distinct among relations sharing a child table.
            this.relationCGroup_InOU.ExtendedProperties.Add("typedChildren", "rCHasGroupSet");
            this.relationCGroup_InOU.ExtendedProperties.Add("typedParent", "rCInOU");
            // Relation names must be unique within the set, and both tables must already belong to
            // it, which holds because they were added above. Parent and child columns must match
            // in type, as for the constraint.
            this.Relations.Add(this.relationCGroup_InOU);
            // COrgUnitCategory to CDataAccessScheme. This and the next three relations all carry
            // the children name rCAccessSchemeSet, but each has a different parent table.
            this.relationCDataAccessScheme_Category = new global::System.Data.DataRelation("CDataAccessScheme_Category", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rCategoryColumn}, false);
            this.relationCDataAccessScheme_Category.ExtendedProperties.Add("typedChildren", "rCAccessSchemeSet");
            this.relationCDataAccessScheme_Category.ExtendedProperties.Add("typedParent", "rCCategory");
            this.Relations.Add(this.relationCDataAccessScheme_Category);
            // CGroup to CDataAccessScheme. Its typedParent value, rCGroup, also appears on
            // CGroupInDomain_Group, whose child table is a different one.
            this.relationCDataAccessScheme_Group = new global::System.Data.DataRelation("CDataAccessScheme_Group", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rGroupColumn}, false);
            this.relationCDataAccessScheme_Group.ExtendedProperties.Add("typedChildren", "rCAccessSchemeSet");
            this.relationCDataAccessScheme_Group.ExtendedProperties.Add("typedParent", "rCGroup");
            this.Relations.Add(this.relationCDataAccessScheme_Group);
            this.relationCDataAccessScheme_Filter = new global::System.Data.DataRelation("CDataAccessScheme_Filter", new global::System.Data.DataColumn[] {
                        this.tableCDataAccessFilterTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rFilterColumn}, false);
            this.relationCDataAccessScheme_Filter.ExtendedProperties.Add("typedChildren", "rCAccessSchemeSet");
            this.relationCDataAccessScheme_Filter.ExtendedProperties.Add("typedParent", "rCFilter");
            this.Relations.Add(this.relationCDataAccessScheme_Filter);
            // COrgUnit to CDataAccessScheme. Together with the Category, Group, Filter and Domain
            // relations, a scheme row can be reached from five parent tables.
            this.relationCDataAccessScheme_OrgUnit = new global::System.Data.DataRelation("CDataAccessScheme_OrgUnit", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rOrgUnitColumn}, false);
            this.relationCDataAccessScheme_OrgUnit.ExtendedProperties.Add("typedChildren", "rCAccessSchemeSet");
            this.relationCDataAccessScheme_OrgUnit.ExtendedProperties.Add("typedParent", "rCOrgUnit");
            this.Relations.Add(this.relationCDataAccessScheme_OrgUnit);
            // CDataDomain to CDataAccessScheme. Its children name is rCAccessSchemesSet, which
            // differs from the rCAccessSchemeSet used by the other four scheme relations.
            this.relationCDataAccessScheme_Domain = new global::System.Data.DataRelation("CDataAccessScheme_Domain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.rDomainColumn}, false);
            this.relationCDataAccessScheme_Domain.ExtendedProperties.Add("typedChildren", "rCAccessSchemesSet");
            this.relationCDataAccessScheme_Domain.ExtendedProperties.Add("typedParent", "rCDomain");
            this.Relations.Add(this.relationCDataAccessScheme_Domain);
            // The parent is CDomainTable, and the CDomain to COrgUnit link is the only relation
            // that uses it.
            this.relationCOrgUnit_InDomain = new global::System.Data.DataRelation("COrgUnit_InDomain", new global::System.Data.DataColumn[] {
                        this.tableCDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.rInDomainColumn}, false);
            this.relationCOrgUnit_InDomain.ExtendedProperties.Add("typedChildren", "rCOrgUnitsSet");
            this.relationCOrgUnit_InDomain.ExtendedProperties.Add("typedParent", "rCInDomain");
            this.Relations.Add(this.relationCOrgUnit_InDomain);
            // COrgUnit to CUser shares the typedParent value rCInOU with CGroup_InOU; the two
            // differ by child table.
            this.relationCUser_InOU = new global::System.Data.DataRelation("CUser_InOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCUserTable.rInOUColumn}, false);
            this.relationCUser_InOU.ExtendedProperties.Add("typedChildren", "rCHasUserSet");
            this.relationCUser_InOU.ExtendedProperties.Add("typedParent", "rCInOU");
            this.Relations.Add(this.relationCUser_InOU);
            this.relationCDataAccessFilter_Domain = new global::System.Data.DataRelation("CDataAccessFilter_Domain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataAccessFilterTable.rDomainColumn}, false);
            this.relationCDataAccessFilter_Domain.ExtendedProperties.Add("typedChildren", "rCFiltersSet");
            this.relationCDataAccessFilter_Domain.ExtendedProperties.Add("typedParent", "rCDomain");
            this.Relations.Add(this.relationCDataAccessFilter_Domain);
            // CDataDomain is the parent of seven relations, to scheme, filter, item,
            // CGroupInDomain and three link tables, each with a distinct typedChildren name.
            this.relationCDataItem_Domain = new global::System.Data.DataRelation("CDataItem_Domain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCDataItemTable.rDomainColumn}, false);
            this.relationCDataItem_Domain.ExtendedProperties.Add("typedChildren", "rCItemsSet");
            this.relationCDataItem_Domain.ExtendedProperties.Add("typedParent", "rCDomain");
            this.Relations.Add(this.relationCDataItem_Domain);
            // CUser to CPassword. Its children name is rCOldPasswordsSet.
            this.relationCPassword_User = new global::System.Data.DataRelation("CPassword_User", new global::System.Data.DataColumn[] {
                        this.tableCUserTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPasswordTable.rUserColumn}, false);
            this.relationCPassword_User.ExtendedProperties.Add("typedChildren", "rCOldPasswordsSet");
            this.relationCPassword_User.ExtendedProperties.Add("typedParent", "rCUser");
            this.Relations.Add(this.relationCPassword_User);
            // CGroup to CGroupInDomain, followed by CDataDomain to CGroupInDomain. These give
            // navigation in both directions across that table.
            this.relationCGroupInDomain_Group = new global::System.Data.DataRelation("CGroupInDomain_Group", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGroupInDomainTable.rGroupColumn}, false);
            this.relationCGroupInDomain_Group.ExtendedProperties.Add("typedChildren", "rCInDomainSet");
            this.relationCGroupInDomain_Group.ExtendedProperties.Add("typedParent", "rCGroup");
            this.Relations.Add(this.relationCGroupInDomain_Group);
            this.relationCGroupInDomain_InDomain = new global::System.Data.DataRelation("CGroupInDomain_InDomain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableCGroupInDomainTable.rInDomainColumn}, false);
            this.relationCGroupInDomain_InDomain.ExtendedProperties.Add("typedChildren", "rCGroupSet");
            this.relationCGroupInDomain_InDomain.ExtendedProperties.Add("typedParent", "rCInDomain");
            this.Relations.Add(this.relationCGroupInDomain_InDomain);
            // From here on the relations come in pairs, one per foreign key of each R table, so a
            // link row can reach both of its parents.
            this.relationRService_hasRole_HasRole = new global::System.Data.DataRelation("RService_hasRole_HasRole", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRService_hasRoleTable.rHasRoleColumn}, false);
            this.relationRService_hasRole_HasRole.ExtendedProperties.Add("typedChildren", "rRHasServiceSet");
            this.relationRService_hasRole_HasRole.ExtendedProperties.Add("typedParent", "rCHasRole");
            this.Relations.Add(this.relationRService_hasRole_HasRole);
            this.relationRService_hasRole_HasService = new global::System.Data.DataRelation("RService_hasRole_HasService", new global::System.Data.DataColumn[] {
                        this.tableCServiceTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRService_hasRoleTable.rHasServiceColumn}, false);
            this.relationRService_hasRole_HasService.ExtendedProperties.Add("typedChildren", "rRHasRoleSet");
            this.relationRService_hasRole_HasService.ExtendedProperties.Add("typedParent", "rCHasService");
            this.Relations.Add(this.relationRService_hasRole_HasService);
            // CGroup to RRole_forGroup reuses the children name rRHasRoleSet from
            // RService_hasRole_HasService. The parent tables differ, CGroup here and CService
            // there.
            this.relationRRole_forGroup_ForGroup = new global::System.Data.DataRelation("RRole_forGroup_ForGroup", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_forGroupTable.rForGroupColumn}, false);
            this.relationRRole_forGroup_ForGroup.ExtendedProperties.Add("typedChildren", "rRHasRoleSet");
            this.relationRRole_forGroup_ForGroup.ExtendedProperties.Add("typedParent", "rCForGroup");
            this.Relations.Add(this.relationRRole_forGroup_ForGroup);
            this.relationRRole_forGroup_HasRole = new global::System.Data.DataRelation("RRole_forGroup_HasRole", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_forGroupTable.rHasRoleColumn}, false);
            this.relationRRole_forGroup_HasRole.ExtendedProperties.Add("typedChildren", "rRForGroupSet");
            this.relationRRole_forGroup_HasRole.ExtendedProperties.Add("typedParent", "rCHasRole");
            this.Relations.Add(this.relationRRole_forGroup_HasRole);
            // CUser to RGroup_hasUser. With RGroup_hasUser_MemberOf below, it lets code walk from
            // a user to its groups and back.
            this.relationRGroup_hasUser_HasUser = new global::System.Data.DataRelation("RGroup_hasUser_HasUser", new global::System.Data.DataColumn[] {
                        this.tableCUserTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRGroup_hasUserTable.rHasUserColumn}, false);
            this.relationRGroup_hasUser_HasUser.ExtendedProperties.Add("typedChildren", "rRMemberOfSet");
            this.relationRGroup_hasUser_HasUser.ExtendedProperties.Add("typedParent", "rCHasUser");
            this.Relations.Add(this.relationRGroup_hasUser_HasUser);
            this.relationRGroup_hasUser_MemberOf = new global::System.Data.DataRelation("RGroup_hasUser_MemberOf", new global::System.Data.DataColumn[] {
                        this.tableCGroupTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRGroup_hasUserTable.rMemberOfColumn}, false);
            this.relationRGroup_hasUser_MemberOf.ExtendedProperties.Add("typedChildren", "rRHasUserSet");
            this.relationRGroup_hasUser_MemberOf.ExtendedProperties.Add("typedParent", "rCMemberOf");
            this.Relations.Add(this.relationRGroup_hasUser_MemberOf);
            // COrgUnit to RRole_assignedToOU. Its children name, rRHasAccessToRoleSet, is distinct
            // among the six relations whose parent is COrgUnit.
            this.relationRRole_assignedToOU_AssignedToOU = new global::System.Data.DataRelation("RRole_assignedToOU_AssignedToOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_assignedToOUTable.rAssignedToOUColumn}, false);
            this.relationRRole_assignedToOU_AssignedToOU.ExtendedProperties.Add("typedChildren", "rRHasAccessToRoleSet");
            this.relationRRole_assignedToOU_AssignedToOU.ExtendedProperties.Add("typedParent", "rCAssignedToOU");
            this.Relations.Add(this.relationRRole_assignedToOU_AssignedToOU);
            this.relationRRole_assignedToOU_HasAccessToRole = new global::System.Data.DataRelation("RRole_assignedToOU_HasAccessToRole", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_assignedToOUTable.rHasAccessToRoleColumn}, false);
            this.relationRRole_assignedToOU_HasAccessToRole.ExtendedProperties.Add("typedChildren", "rRAssignedToOUSet");
            this.relationRRole_assignedToOU_HasAccessToRole.ExtendedProperties.Add("typedParent", "rCHasAccessToRole");
            this.Relations.Add(this.relationRRole_assignedToOU_HasAccessToRole);
            // COrgUnitCategory to RRole_inCategory. COrgUnitCategory is the parent of four
            // relations here in all.
            this.relationRRole_inCategory_InCategory = new global::System.Data.DataRelation("RRole_inCategory_InCategory", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inCategoryTable.rInCategoryColumn}, false);
            this.relationRRole_inCategory_InCategory.ExtendedProperties.Add("typedChildren", "rRRolesSet");
            this.relationRRole_inCategory_InCategory.ExtendedProperties.Add("typedParent", "rCInCategory");
            this.Relations.Add(this.relationRRole_inCategory_InCategory);
            this.relationRRole_inCategory_Roles = new global::System.Data.DataRelation("RRole_inCategory_Roles", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inCategoryTable.rRolesColumn}, false);
            this.relationRRole_inCategory_Roles.ExtendedProperties.Add("typedChildren", "rRInCategorySet");
            this.relationRRole_inCategory_Roles.ExtendedProperties.Add("typedParent", "rCRoles");
            this.Relations.Add(this.relationRRole_inCategory_Roles);
            // CDataDomain to ROrgUnit_domains, then COrgUnit to ROrgUnit_domains. The names
            // rRDomainsSet and rRCategoriesSet recur later on different parent tables.
            this.relationROrgUnit_domains_Domains = new global::System.Data.DataRelation("ROrgUnit_domains_Domains", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnit_domainsTable.rDomainsColumn}, false);
            this.relationROrgUnit_domains_Domains.ExtendedProperties.Add("typedChildren", "rROrgUnitsSet");
            this.relationROrgUnit_domains_Domains.ExtendedProperties.Add("typedParent", "rCDomains");
            this.Relations.Add(this.relationROrgUnit_domains_Domains);
            this.relationROrgUnit_domains_OrgUnits = new global::System.Data.DataRelation("ROrgUnit_domains_OrgUnits", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnit_domainsTable.rOrgUnitsColumn}, false);
            this.relationROrgUnit_domains_OrgUnits.ExtendedProperties.Add("typedChildren", "rRDomainsSet");
            this.relationROrgUnit_domains_OrgUnits.ExtendedProperties.Add("typedParent", "rCOrgUnits");
            this.Relations.Add(this.relationROrgUnit_domains_OrgUnits);
            // COrgUnitCategory to RDataDomain_categories reuses rRDomainsSet, which also names
            // ROrgUnit_domains_OrgUnits on the COrgUnit parent.
            this.relationRDataDomain_categories_Categories = new global::System.Data.DataRelation("RDataDomain_categories_Categories", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataDomain_categoriesTable.rCategoriesColumn}, false);
            this.relationRDataDomain_categories_Categories.ExtendedProperties.Add("typedChildren", "rRDomainsSet");
            this.relationRDataDomain_categories_Categories.ExtendedProperties.Add("typedParent", "rCCategories");
            this.Relations.Add(this.relationRDataDomain_categories_Categories);
            this.relationRDataDomain_categories_Domains = new global::System.Data.DataRelation("RDataDomain_categories_Domains", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataDomain_categoriesTable.rDomainsColumn}, false);
            this.relationRDataDomain_categories_Domains.ExtendedProperties.Add("typedChildren", "rRCategoriesSet");
            this.relationRDataDomain_categories_Domains.ExtendedProperties.Add("typedParent", "rCDomains");
            this.Relations.Add(this.relationRDataDomain_categories_Domains);
            // CDataItem to RDataAccessScheme_items, then CDataAccessScheme to the same link table.
            this.relationRDataAccessScheme_items_Items = new global::System.Data.DataRelation("RDataAccessScheme_items_Items", new global::System.Data.DataColumn[] {
                        this.tableCDataItemTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataAccessScheme_itemsTable.rItemsColumn}, false);
            this.relationRDataAccessScheme_items_Items.ExtendedProperties.Add("typedChildren", "rRSchemesSet");
            this.relationRDataAccessScheme_items_Items.ExtendedProperties.Add("typedParent", "rCItems");
            this.Relations.Add(this.relationRDataAccessScheme_items_Items);
            this.relationRDataAccessScheme_items_Schemes = new global::System.Data.DataRelation("RDataAccessScheme_items_Schemes", new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRDataAccessScheme_itemsTable.rSchemesColumn}, false);
            this.relationRDataAccessScheme_items_Schemes.ExtendedProperties.Add("typedChildren", "rRItemsSet");
            this.relationRDataAccessScheme_items_Schemes.ExtendedProperties.Add("typedParent", "rCSchemes");
            this.Relations.Add(this.relationRDataAccessScheme_items_Schemes);
            // COrgUnit to ROrgUnitCategory_assignedToOU. It reuses rRCategoriesSet from
            // RDataDomain_categories_Domains, whose parent is CDataDomain instead.
            this.relationROrgUnitCategory_assignedToOU_AssignedToOU = new global::System.Data.DataRelation("ROrgUnitCategory_assignedToOU_AssignedToOU", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnitCategory_assignedToOUTable.rAssignedToOUColumn}, false);
            this.relationROrgUnitCategory_assignedToOU_AssignedToOU.ExtendedProperties.Add("typedChildren", "rRCategoriesSet");
            this.relationROrgUnitCategory_assignedToOU_AssignedToOU.ExtendedProperties.Add("typedParent", "rCAssignedToOU");
            this.Relations.Add(this.relationROrgUnitCategory_assignedToOU_AssignedToOU);
            this.relationROrgUnitCategory_assignedToOU_Categories = new global::System.Data.DataRelation("ROrgUnitCategory_assignedToOU_Categories", new global::System.Data.DataColumn[] {
                        this.tableCOrgUnitCategoryTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableROrgUnitCategory_assignedToOUTable.rCategoriesColumn}, false);
            this.relationROrgUnitCategory_assignedToOU_Categories.ExtendedProperties.Add("typedChildren", "rRAssignedToOUSet");
            this.relationROrgUnitCategory_assignedToOU_Categories.ExtendedProperties.Add("typedParent", "rCCategories");
            this.Relations.Add(this.relationROrgUnitCategory_assignedToOU_Categories);
            // CDataAccessScheme to RRole_accessScheme. Its children name rRRoleSet recurs on
            // RRole_inDomain_InDomain, whose parent is CDataDomain.
            this.relationRRole_accessScheme_AccessScheme = new global::System.Data.DataRelation("RRole_accessScheme_AccessScheme", new global::System.Data.DataColumn[] {
                        this.tableCDataAccessSchemeTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_accessSchemeTable.rAccessSchemeColumn}, false);
            this.relationRRole_accessScheme_AccessScheme.ExtendedProperties.Add("typedChildren", "rRRoleSet");
            this.relationRRole_accessScheme_AccessScheme.ExtendedProperties.Add("typedParent", "rCAccessScheme");
            this.Relations.Add(this.relationRRole_accessScheme_AccessScheme);
            this.relationRRole_accessScheme_Role = new global::System.Data.DataRelation("RRole_accessScheme_Role", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_accessSchemeTable.rRoleColumn}, false);
            this.relationRRole_accessScheme_Role.ExtendedProperties.Add("typedChildren", "rRAccessSchemeSet");
            this.relationRRole_accessScheme_Role.ExtendedProperties.Add("typedParent", "rCRole");
            this.Relations.Add(this.relationRRole_accessScheme_Role);
            // CDataDomain to RRole_inDomain, then CRole to the same table. These are the last two
            // relations.
            this.relationRRole_inDomain_InDomain = new global::System.Data.DataRelation("RRole_inDomain_InDomain", new global::System.Data.DataColumn[] {
                        this.tableCDataDomainTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inDomainTable.rInDomainColumn}, false);
            this.relationRRole_inDomain_InDomain.ExtendedProperties.Add("typedChildren", "rRRoleSet");
            this.relationRRole_inDomain_InDomain.ExtendedProperties.Add("typedParent", "rCInDomain");
            this.Relations.Add(this.relationRRole_inDomain_InDomain);
            // CRole becomes the parent of six relations with this one, each into a different link
            // table.
            this.relationRRole_inDomain_Role = new global::System.Data.DataRelation("RRole_inDomain_Role", new global::System.Data.DataColumn[] {
                        this.tableCRoleTable.C_OIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableRRole_inDomainTable.rRoleColumn}, false);
            this.relationRRole_inDomain_Role.ExtendedProperties.Add("typedChildren", "rRInDomainSet");
            this.relationRRole_inDomain_Role.ExtendedProperties.Add("typedParent", "rCRole");
            // After this line the set holds 35 relations, matching the 35 constraints one to one
            // by name and column pair. Any new link between tables needs both a constraint and a
            // relation added in the same order.
            this.Relations.Add(this.relationRRole_inDomain_Role);
        }
    }
}

#pragma warning restore 1591
