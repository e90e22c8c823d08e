namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// <para>Services are used by OrgUnits to gain access to things. Service mainly consist of an ID. We have created some
    /// service aliases that are used by the BRIX application it self.</para>
    /// </summary>
    public static class ServiceAliases
    {
        /// <summary>
        /// Identifies which OrgUnit the User is allowed to administrate user accounts in.
        /// </summary>
        public static string OUAdministrator
        {
            get
            {
                return "BX_OUADM";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to DELETE (or update DELETE flag) a User.
        /// </summary>
        public static string SysUserDelete
        {
            get
            {
                return "BX_SOU_UDEL";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is  allowed to CHANGE PASSWORD of a User.
        /// </summary>
        public static string SysUserChangePassword
        {
            get
            {
                return "BX_SOU_UPWD";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is  allowed to SHOW PASSWORD of a User.
        /// </summary>
        public static string SysUserShowPassword
        {
            get
            {
                return "BX_SOU_SPWD";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is  allowed to EDIT a User.
        /// </summary>
        public static string SysUserEdit
        {
            get
            {
                return "BX_SOU_USR";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to VIEW a User.
        /// </summary>
        public static string SysUserView
        {
            get
            {
                return "BX_SOU_UVW";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to VIEW a Group.
        /// </summary>
        public static string SysGroupView
        {
            get
            {
                return "BX_SOU_GRP";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to DELETE a group.
        /// </summary>
        public static string SysGroupDelete
        {
            get
            {
                return "BX_SOU_GDEL";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to EDIT a group.
        /// </summary>
        public static string SysGroupEdit
        {
            get
            {
                return "BX_SOU_GEDIT";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to DELETE an OrgUnit.
        /// </summary>
        public static string SysOrgUnitDelete
        {
            get
            {
                return "BX_SOU_DEL";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to EDIT an OrgUnit.
        /// </summary>
        public static string SysOrgUnitEdit
        {
            get
            {
                return "BX_SOU_EDIT";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to VIEW an OrgUnit.
        /// </summary>
        public static string SysOrgUnitView
        {
            get
            {
                return "BX_SOU_VIEW";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to EDIT an OrgUnit.
        /// </summary>
        public static string OuOrgUnitEdit
        {
            get
            {
                return "BX_OU_EDIT";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to VIEW an OrgUnit.
        /// </summary>
        public static string OuOrgUnitView
        {
            get
            {
                return "BX_OU_VIEW";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to VIEW Items (Categories and Services).
        /// </summary>
        public static string OuViewItems
        {
            get
            {
                return "BX_OU_ITEM";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to EDIT Items (Categories and Services).
        /// </summary>
        public static string OuEditItems
        {
            get
            {
                return "BX_OU_ED_ITM";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to VIEW Items (Categories and Services).
        /// </summary>
        public static string SysOuViewItems
        {
            get
            {
                return "BX_SOU_ITEM";
            }
        }

        /// <summary>
        /// Identifies if a SystemUser is allowed to EDIT Items (Categories and Services).
        /// </summary>
        public static string SysOuEditItems
        {
            get
            {
                return "BX_SOU_ED_ITM";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to VIEW Items (Categories and Services).
        /// </summary>
        public static string SysViewItems
        {
            get
            {
                return "BX_SYS_ITEM";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to EDIT Items (Categories and Services).
        /// </summary>
        public static string SysEditItems
        {
            get
            {
                return "BX_SYS_ED_ITM";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is  allowed to DELETE a group.
        /// </summary>
        public static string OuGroupDelete
        {
            get
            {
                return "BX_OU_GDEL";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to EDIT a group.
        /// </summary>
        public static string OuGroupEdit
        {
            get
            {
                return "BX_OU_GRP";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to VIEW a group.
        /// </summary>
        public static string OuGroupView
        {
            get
            {
                return "BX_OU_VGRP";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to DELETE (or update DELETE flag) a User.
        /// </summary>
        public static string OuUserDelete
        {
            get
            {
                return "BX_OU_UDEL";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is  allowed to EDIT a User.
        /// </summary>
        public static string OuUserEdit
        {
            get
            {
                return "BX_OU_USR";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator is allowed to VIEW a User.
        /// </summary>
        public static string OuUserView
        {
            get
            {
                return "BX_OU_UVW";
            }
        }

        /// <summary>
        /// Identifies if a OrgUnitAdministrator  is allowed to CHANGE PASSWORD of a User.
        /// </summary>
        public static string OuUserChangePassword
        {
            get
            {
                return "BX_OU_UPWD";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to change his/her PASSWORD
        /// </summary>
        public static string PersonalSettingsChangePassword
        {
            get
            {
                return "BX_PS_PWD";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to EDIT his/her personal settings.
        /// </summary>
        public static string PersonalSettingsEdit
        {
            get
            {
                return "BX_PS_EDIT";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to VIEW his/her personal settings.
        /// </summary>
        public static string PersonalSettingsView
        {
            get
            {
                return "BX_PS_VIEW";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to EDIT a service.
        /// </summary>
        public static string ServiceEdit
        {
            get
            {
                return "BX_SRV_EDIT";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to VIEW a service.
        /// </summary>
        public static string ServiceView
        {
            get
            {
                return "BX_SRV_VIEW";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to DELETE a service.
        /// </summary>
        public static string ServiceDelete
        {
            get
            {
                return "BX_SRV_DEL";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to DELETE a role.
        /// </summary>
        public static string RoleDelete
        {
            get
            {
                return "BX_R_DEL";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to VIEW a role.
        /// </summary>

        public static string RoleView
        {
            get
            {
                return "BX_R_VIEW";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to EDIT a role.
        /// </summary>
        public static string RoleEdit
        {
            get
            {
                return "BX_R_EDIT";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to DELETE a domain.
        /// </summary>
        public static string DomainDelete
        {
            get
            {
                return "BX_D_DEL";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to VIEW a domain.
        /// </summary>
        public static string DomainView
        {
            get
            {
                return "BX_D_VIEW";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to EDIT a Domain.
        /// </summary>
        public static string DomainEdit
        {
            get
            {
                return "BX_D_EDIT";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to DELETE a category.
        /// </summary>
        public static string CategoryDelete
        {
            get
            {
                return "BX_CAT_DEL";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to VIEW a category.
        /// </summary>
        public static string CategoryView
        {
            get
            {
                return "BX_CAT_VIEW";
            }
        }

        /// <summary>
        /// Identifies if a user is allowed to EDIT a category.
        /// </summary>
        public static string CategoryEdit
        {
            get
            {
                return "BX_CAT_EDIT";
            }
        }

    }
}
