namespace GALDALOR.BRIX.Security.Internal
{
    
    
    public partial class DSSecurity : global::System.Data.DataSet {

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable)
        {
            this.tableCGroupTable = ((CGroupDataTable)(this.Tables["CGroup"]));
            if ((initTable == true)) {
                if ((this.tableCGroupTable != null)) {
                    this.tableCGroupTable.InitVars();
                }
            }
            this.tableCDataAccessSchemeTable = ((CDataAccessSchemeDataTable)(this.Tables["CDataAccessScheme"]));
            if ((initTable == true)) {
                if ((this.tableCDataAccessSchemeTable != null)) {
                    this.tableCDataAccessSchemeTable.InitVars();
                }
            }
            this.tableCOrgUnitTable = ((COrgUnitDataTable)(this.Tables["COrgUnit"]));
            if ((initTable == true)) {
                if ((this.tableCOrgUnitTable != null)) {
                    this.tableCOrgUnitTable.InitVars();
                }
            }
            this.tableCRoleTable = ((CRoleDataTable)(this.Tables["CRole"]));
            if ((initTable == true)) {
                if ((this.tableCRoleTable != null)) {
                    this.tableCRoleTable.InitVars();
                }
            }
            this.tableCServiceTable = ((CServiceDataTable)(this.Tables["CService"]));
            if ((initTable == true)) {
                if ((this.tableCServiceTable != null)) {
                    this.tableCServiceTable.InitVars();
                }
            }
            this.tableCUserTable = ((CUserDataTable)(this.Tables["CUser"]));
            if ((initTable == true)) {
                if ((this.tableCUserTable != null)) {
                    this.tableCUserTable.InitVars();
                }
            }
            this.tableCSessionTable = ((CSessionDataTable)(this.Tables["CSession"]));
            if ((initTable == true)) {
                if ((this.tableCSessionTable != null)) {
                    this.tableCSessionTable.InitVars();
                }
            }
            this.tableCAuditLogTable = ((CAuditLogDataTable)(this.Tables["CAuditLog"]));
            if ((initTable == true)) {
                if ((this.tableCAuditLogTable != null)) {
                    this.tableCAuditLogTable.InitVars();
                }
            }
            this.tableCOrgUnitCategoryTable = ((COrgUnitCategoryDataTable)(this.Tables["COrgUnitCategory"]));
            if ((initTable == true)) {
                if ((this.tableCOrgUnitCategoryTable != null)) {
                    this.tableCOrgUnitCategoryTable.InitVars();
                }
            }
            this.tableCDataDomainTable = ((CDataDomainDataTable)(this.Tables["CDataDomain"]));
            if ((initTable == true)) {
                if ((this.tableCDataDomainTable != null)) {
                    this.tableCDataDomainTable.InitVars();
                }
            }
            this.tableCDataAccessFilterTable = ((CDataAccessFilterDataTable)(this.Tables["CDataAccessFilter"]));
            if ((initTable == true)) {
                if ((this.tableCDataAccessFilterTable != null)) {
                    this.tableCDataAccessFilterTable.InitVars();
                }
            }
            this.tableCDataItemTable = ((CDataItemDataTable)(this.Tables["CDataItem"]));
            if ((initTable == true)) {
                if ((this.tableCDataItemTable != null)) {
                    this.tableCDataItemTable.InitVars();
                }
            }
            this.tableCPasswordTable = ((CPasswordDataTable)(this.Tables["CPassword"]));
            if ((initTable == true)) {
                if ((this.tableCPasswordTable != null)) {
                    this.tableCPasswordTable.InitVars();
                }
            }
            this.tableCGroupInDomainTable = ((CGroupInDomainDataTable)(this.Tables["CGroupInDomain"]));
            if ((initTable == true)) {
                if ((this.tableCGroupInDomainTable != null)) {
                    this.tableCGroupInDomainTable.InitVars();
                }
            }
            this.tableCDomainTable = ((CDomainDataTable)(this.Tables["CDomain"]));
            if ((initTable == true)) {
                if ((this.tableCDomainTable != null)) {
                    this.tableCDomainTable.InitVars();
                }
            }
            this.tableRService_hasRoleTable = ((RService_hasRoleDataTable)(this.Tables["RService_hasRole"]));
            if ((initTable == true)) {
                if ((this.tableRService_hasRoleTable != null)) {
                    this.tableRService_hasRoleTable.InitVars();
                }
            }
            this.tableRRole_forGroupTable = ((RRole_forGroupDataTable)(this.Tables["RRole_forGroup"]));
            if ((initTable == true)) {
                if ((this.tableRRole_forGroupTable != null)) {
                    this.tableRRole_forGroupTable.InitVars();
                }
            }
            this.tableRGroup_hasUserTable = ((RGroup_hasUserDataTable)(this.Tables["RGroup_hasUser"]));
            if ((initTable == true)) {
                if ((this.tableRGroup_hasUserTable != null)) {
                    this.tableRGroup_hasUserTable.InitVars();
                }
            }
            this.tableRRole_assignedToOUTable = ((RRole_assignedToOUDataTable)(this.Tables["RRole_assignedToOU"]));
            if ((initTable == true)) {
                if ((this.tableRRole_assignedToOUTable != null)) {
                    this.tableRRole_assignedToOUTable.InitVars();
                }
            }
            this.tableRRole_inCategoryTable = ((RRole_inCategoryDataTable)(this.Tables["RRole_inCategory"]));
            if ((initTable == true)) {
                if ((this.tableRRole_inCategoryTable != null)) {
                    this.tableRRole_inCategoryTable.InitVars();
                }
            }
            this.tableROrgUnit_domainsTable = ((ROrgUnit_domainsDataTable)(this.Tables["ROrgUnit_domains"]));
            if ((initTable == true)) {
                if ((this.tableROrgUnit_domainsTable != null)) {
                    this.tableROrgUnit_domainsTable.InitVars();
                }
            }
            this.tableRDataDomain_categoriesTable = ((RDataDomain_categoriesDataTable)(this.Tables["RDataDomain_categories"]));
            if ((initTable == true)) {
                if ((this.tableRDataDomain_categoriesTable != null)) {
                    this.tableRDataDomain_categoriesTable.InitVars();
                }
            }
            this.tableRDataAccessScheme_itemsTable = ((RDataAccessScheme_itemsDataTable)(this.Tables["RDataAccessScheme_items"]));
            if ((initTable == true)) {
                if ((this.tableRDataAccessScheme_itemsTable != null)) {
                    this.tableRDataAccessScheme_itemsTable.InitVars();
                }
            }
            this.tableROrgUnitCategory_assignedToOUTable = ((ROrgUnitCategory_assignedToOUDataTable)(this.Tables["ROrgUnitCategory_assignedToOU"]));
            if ((initTable == true)) {
                if ((this.tableROrgUnitCategory_assignedToOUTable != null)) {
                    this.tableROrgUnitCategory_assignedToOUTable.InitVars();
                }
            }
            this.tableRRole_accessSchemeTable = ((RRole_accessSchemeDataTable)(this.Tables["RRole_accessScheme"]));
            if ((initTable == true)) {
                if ((this.tableRRole_accessSchemeTable != null)) {
                    this.tableRRole_accessSchemeTable.InitVars();
                }
            }
            this.tableRRole_inDomainTable = ((RRole_inDomainDataTable)(this.Tables["RRole_inDomain"]));
            if ((initTable == true)) {
                if ((this.tableRRole_inDomainTable != null)) {
                    this.tableRRole_inDomainTable.InitVars();
                }
            }
            this.relationCGroup_InOU = this.Relations["CGroup_InOU"];
            this.relationCDataAccessScheme_Category = this.Relations["CDataAccessScheme_Category"];
            this.relationCDataAccessScheme_Group = this.Relations["CDataAccessScheme_Group"];
            this.relationCDataAccessScheme_Filter = this.Relations["CDataAccessScheme_Filter"];
            this.relationCDataAccessScheme_OrgUnit = this.Relations["CDataAccessScheme_OrgUnit"];
            this.relationCDataAccessScheme_Domain = this.Relations["CDataAccessScheme_Domain"];
            this.relationCOrgUnit_InDomain = this.Relations["COrgUnit_InDomain"];
            this.relationCUser_InOU = this.Relations["CUser_InOU"];
            this.relationCDataAccessFilter_Domain = this.Relations["CDataAccessFilter_Domain"];
            this.relationCDataItem_Domain = this.Relations["CDataItem_Domain"];
            this.relationCPassword_User = this.Relations["CPassword_User"];
            this.relationCGroupInDomain_Group = this.Relations["CGroupInDomain_Group"];
            this.relationCGroupInDomain_InDomain = this.Relations["CGroupInDomain_InDomain"];
            this.relationRService_hasRole_HasRole = this.Relations["RService_hasRole_HasRole"];
            this.relationRService_hasRole_HasService = this.Relations["RService_hasRole_HasService"];
            this.relationRRole_forGroup_ForGroup = this.Relations["RRole_forGroup_ForGroup"];
            this.relationRRole_forGroup_HasRole = this.Relations["RRole_forGroup_HasRole"];
            this.relationRGroup_hasUser_HasUser = this.Relations["RGroup_hasUser_HasUser"];
            this.relationRGroup_hasUser_MemberOf = this.Relations["RGroup_hasUser_MemberOf"];
            this.relationRRole_assignedToOU_AssignedToOU = this.Relations["RRole_assignedToOU_AssignedToOU"];
            this.relationRRole_assignedToOU_HasAccessToRole = this.Relations["RRole_assignedToOU_HasAccessToRole"];
            this.relationRRole_inCategory_InCategory = this.Relations["RRole_inCategory_InCategory"];
            this.relationRRole_inCategory_Roles = this.Relations["RRole_inCategory_Roles"];
            this.relationROrgUnit_domains_Domains = this.Relations["ROrgUnit_domains_Domains"];
            this.relationROrgUnit_domains_OrgUnits = this.Relations["ROrgUnit_domains_OrgUnits"];
            this.relationRDataDomain_categories_Categories = this.Relations["RDataDomain_categories_Categories"];
            this.relationRDataDomain_categories_Domains = this.Relations["RDataDomain_categories_Domains"];
            this.relationRDataAccessScheme_items_Items = this.Relations["RDataAccessScheme_items_Items"];
            this.relationRDataAccessScheme_items_Schemes = this.Relations["RDataAccessScheme_items_Schemes"];
            this.relationROrgUnitCategory_assignedToOU_AssignedToOU = this.Relations["ROrgUnitCategory_assignedToOU_AssignedToOU"];
            this.relationROrgUnitCategory_assignedToOU_Categories = this.Relations["ROrgUnitCategory_assignedToOU_Categories"];
            this.relationRRole_accessScheme_AccessScheme = this.Relations["RRole_accessScheme_AccessScheme"];
            this.relationRRole_accessScheme_Role = this.Relations["RRole_accessScheme_Role"];
            this.relationRRole_inDomain_InDomain = this.Relations["RRole_inDomain_InDomain"];
            this.relationRRole_inDomain_Role = this.Relations["RRole_inDomain_Role"];
        }
    }
}
