/*
 * Loads security records from SQL Server into a caller-supplied DSSecurity dataset and hands back
 * typed rows from it. Each method creates a SecurityDBDF on the connection string stored under
 * SecurityMSSQL, passes it a textual where clause built from one Guid, and lets it fill the
 * matching dataset table. The single-entity methods then look the row up by C_OID and return null
 * or throw InvalidOperationException when it is absent. The relation methods instead scan the
 * whole filled table and copy out only the rows whose key column equals the Guid, because that
 * table can already hold rows from earlier calls.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using GALDALOR.BRIX.Security.Internal;


namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
    public static class SelectDF
    {
        /// <summary>
        /// The value is looked up anew through DataObjectUtility.GetConnectionString on every
        /// access, and each Select call reads it once to build its SecurityDBDF.
        /// </summary>
        private static String SecurityConnectionString
        {
            get
            {
                return DataObjectUtility.GetConnectionString("SecurityMSSQL");
            }
        }

        #region Domain class

        /// <summary>
        /// Loads the domain whose C_OID is domainId into ds.CDomainTable and returns it. With
        /// throwErrorOnNotFound false a missing record yields null, so callers must check; with
        /// true the method throws instead.
        /// </summary>
        public static DSSecurity.CDomain Security_VXBMC_Domain_Select(Guid domainId, DSSecurity ds, bool throwErrorOnNotFound)
        {
            BSAssert.ArgNotNull(domainId, "domainId");
            BSAssert.ArgNotNull(ds, "ds");

            // Concatenating a Guid uses its default hyphenated 36-character form, so the clause
            // compares C_OID with that text inside single quotes.
            String whereClause = "C_OID = '" + domainId + "'";

            // A new SecurityDBDF is created per call, so no data-access object is shared between
            // calls.
            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMC_Domain_Select(ds.CDomainTable, whereClause, false);

            // The lookup runs on the in-memory table after the fill, so the result is whatever the
            // table holds for that key at this point.
            DSSecurity.CDomain dr = ds.CDomainTable.FindByC_OID(domainId);

            // The exception message embeds the Guid to identify the missing record.
            if ((dr == null) && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CDomain row from the database, domainId= '" + domainId + "'.");

            return dr;
        }
        #endregion // Domain class
        #region OrgUnit class

        /// <summary>
        /// Same pattern as the domain lookup, against COrgUnitTable; a missing row returns null or
        /// throws, depending on the flag.
        /// </summary>
        public static DSSecurity.COrgUnit Security_VXBMC_OrgUnit_Select(Guid orgUnitId, DSSecurity ds, bool throwErrorOnNotFound)
        {
            BSAssert.ArgNotNull(orgUnitId, "orgUnitId");
            BSAssert.ArgNotNull(ds, "ds");

            String whereClause = "C_OID = '" + orgUnitId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMC_OrgUnit_Select(ds.COrgUnitTable, whereClause, false);

            DSSecurity.COrgUnit dr = ds.COrgUnitTable.FindByC_OID(orgUnitId);

            if ((dr == null) && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read COrgUnit row from the database, orgUnitId= '" + orgUnitId + "'.");

            return dr;
        }
        #endregion // OrgUnit class
        #region User class

        /// <summary>
        /// Same pattern against CUserTable, keyed by userId.
        /// </summary>
        public static DSSecurity.CUser Security_VXBMC_User_Select(Guid userId, DSSecurity ds, bool throwErrorOnNotFound)
        {
            BSAssert.ArgNotNull(userId, "userId");
            BSAssert.ArgNotNull(ds, "ds");

            String whereClause = "C_OID = '" + userId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMC_User_Select(ds.CUserTable, whereClause, false);

            DSSecurity.CUser dr = ds.CUserTable.FindByC_OID(userId);

            if ((dr == null) && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CUser row from the database, userId= '" + userId + "'.");

            return dr;
        }
        #endregion // User class
        #region Group class

        /// <summary>
        /// Same pattern against CGroupTable, keyed by groupId.
        /// </summary>
        public static DSSecurity.CGroup Security_VXBMC_Group_Select(Guid groupId, DSSecurity ds, bool throwErrorOnNotFound)
        {
            BSAssert.ArgNotNull(groupId, "groupId");
            BSAssert.ArgNotNull(ds, "ds");

            String whereClause = "C_OID = '" + groupId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMC_Group_Select(ds.CGroupTable, whereClause, false);

            DSSecurity.CGroup dr = ds.CGroupTable.FindByC_OID(groupId);

            if ((dr == null) && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CGroup row from the database, groupId= '" + groupId + "'.");

            return dr;
        }
        #endregion // Group class
        #region Role class

        /// <summary>
        /// Same pattern against CRoleTable, keyed by roleId.
        /// </summary>
        public static DSSecurity.CRole Security_VXBMC_Role_Select(Guid roleId, DSSecurity ds, bool throwErrorOnNotFound)
        {
            BSAssert.ArgNotNull(roleId, "roleId");
            BSAssert.ArgNotNull(ds, "ds");

            String whereClause = "C_OID = '" + roleId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMC_Role_Select(ds.CRoleTable, whereClause, false);

            DSSecurity.CRole dr = ds.CRoleTable.FindByC_OID(roleId);

            if ((dr == null) && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CRole row from the database, roleId= '" + roleId + "'.");

            return dr;
        }
        #endregion // Role class
        #region Service class

        /// <summary>
        /// Same pattern against CServiceTable, keyed by serviceId.
        /// </summary>
        public static DSSecurity.CService Security_VXBMC_Service_Select(Guid serviceId, DSSecurity ds, bool throwErrorOnNotFound)
        {
            BSAssert.ArgNotNull(serviceId, "serviceId");
            BSAssert.ArgNotNull(ds, "ds");

            String whereClause = "C_OID = '" + serviceId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMC_Service_Select(ds.CServiceTable, whereClause, false);

            DSSecurity.CService dr = ds.CServiceTable.FindByC_OID(serviceId);

            if ((dr == null) && throwErrorOnNotFound)
                throw new InvalidOperationException("Cannot read CService row from the database, serviceId= '" + serviceId + "'.");

            return dr;
        }
        #endregion // Service class

        #region GroupHasUser class

        /// <summary>
        /// Returns the membership rows for one group, matched on rMemberOf. When no row matches,
        /// the result is an empty array rather than null.
        /// </summary>
        public static DSSecurity.RGroup_hasUser[] SelectUsersForGroup(Guid groupId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(groupId, "GroupId");
            #endregion

            // The filter is on rMemberOf rather than C_OID, so the database can return several
            // rows.
            String whereClause = "rMemberOf = '" + groupId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            // This fills the same RGroup_hasUserTable that SelectGroupsForUser fills, so after
            // both calls the table mixes rows loaded for different keys.
            dbDF.Security_VXBMR_Group_hasUser_Select(ds.RGroup_hasUserTable, whereClause, false);

            ArrayList subset = new ArrayList();
            // Example: if an earlier call loaded three rows for user U and this call loads two for
            // group G, the loop keeps the rows with rMemberOf G. That includes any of U's rows
            // that also point to G.
            foreach (DSSecurity.RGroup_hasUser refrow in ds.RGroup_hasUserTable.Rows)
            {
                if (refrow.rMemberOf == groupId)
                    subset.Add(refrow);
            }

            // ArrayList.ToArray with the row type produces a typed array whose order follows the
            // table's row order.
            return (DSSecurity.RGroup_hasUser[])subset.ToArray(typeof(DSSecurity.RGroup_hasUser));
        }

        /// <summary>
        /// Mirror of SelectUsersForGroup keyed on rHasUser, returning every group link held for one
        /// user.
        /// </summary>
        public static DSSecurity.RGroup_hasUser[] SelectGroupsForUser(Guid userId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(userId, "UserId");
            #endregion

            String whereClause = "rHasUser = '" + userId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMR_Group_hasUser_Select(ds.RGroup_hasUserTable, whereClause, false);

            ArrayList subset = new ArrayList();
            foreach (DSSecurity.RGroup_hasUser refrow in ds.RGroup_hasUserTable.Rows)
            {
                if (refrow.rHasUser == userId)
                    subset.Add(refrow);
            }

            return (DSSecurity.RGroup_hasUser[])subset.ToArray(typeof(DSSecurity.RGroup_hasUser));
        }
        #endregion // GroupHasUser class
        #region RoleForGroup class

        /// <summary>
        /// Returns the RRole_forGroup rows whose rHasRole equals roleId, after loading them into
        /// the shared RRole_forGroupTable.
        /// </summary>
        public static DSSecurity.RRole_forGroup[] SelectGroupsForRole(Guid roleId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(roleId, "RoleId");
            #endregion

            String whereClause = "rHasRole = '" + roleId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMR_Role_forGroup_Select(ds.RRole_forGroupTable, whereClause, false);

            ArrayList subset = new ArrayList();
            foreach (DSSecurity.RRole_forGroup refrow in ds.RRole_forGroupTable.Rows)
            {
                if (refrow.rHasRole == roleId)
                    subset.Add(refrow);
            }

            return (DSSecurity.RRole_forGroup[])subset.ToArray(typeof(DSSecurity.RRole_forGroup));
        }

        /// <summary>
        /// Counterpart of SelectGroupsForRole, which loads and filters the same table on rForGroup
        /// instead.
        /// </summary>
        public static DSSecurity.RRole_forGroup[] SelectRolesForGroup(Guid groupId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(groupId, "GroupId");
            #endregion

            String whereClause = "rForGroup = '" + groupId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMR_Role_forGroup_Select(ds.RRole_forGroupTable, whereClause, false);

            ArrayList subset = new ArrayList();
            foreach (DSSecurity.RRole_forGroup refrow in ds.RRole_forGroupTable.Rows)
            {
                if (refrow.rForGroup == groupId)
                    subset.Add(refrow);
            }

            return (DSSecurity.RRole_forGroup[])subset.ToArray(typeof(DSSecurity.RRole_forGroup));
        }
        #endregion // RoleForGroup class
        #region RoleAssignedToOU class

        /// <summary>
        /// Returns the RRole_assignedToOU rows whose rHasAccessToRole equals roleId; rows already
        /// in the table for that role are included too.
        /// </summary>
        public static DSSecurity.RRole_assignedToOU[] SelectOrgUnitsForRole(Guid roleId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(roleId, "RoleId");
            #endregion

            String whereClause = "rHasAccessToRole = '" + roleId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMR_Role_assignedToOU_Select(ds.RRole_assignedToOUTable, whereClause, false);

            ArrayList subset = new ArrayList();
            foreach (DSSecurity.RRole_assignedToOU refrow in ds.RRole_assignedToOUTable.Rows)
            {
                if (refrow.rHasAccessToRole == roleId)
                    subset.Add(refrow);
            }

            return (DSSecurity.RRole_assignedToOU[])subset.ToArray(typeof(DSSecurity.RRole_assignedToOU));
        }

        /// <summary>
        /// Counterpart keyed on rAssignedToOU, sharing RRole_assignedToOUTable with
        /// SelectOrgUnitsForRole.
        /// </summary>
        public static DSSecurity.RRole_assignedToOU[] SelectRolesForOrgUnit(Guid orgUnitId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(orgUnitId, "OrgUnitId");
            #endregion

            String whereClause = "rAssignedToOU = '" + orgUnitId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMR_Role_assignedToOU_Select(ds.RRole_assignedToOUTable, whereClause, false);

            ArrayList subset = new ArrayList();
            foreach (DSSecurity.RRole_assignedToOU refrow in ds.RRole_assignedToOUTable.Rows)
            {
                if (refrow.rAssignedToOU == orgUnitId)
                    subset.Add(refrow);
            }

            return (DSSecurity.RRole_assignedToOU[])subset.ToArray(typeof(DSSecurity.RRole_assignedToOU));
        }
        #endregion // RoleAssignedToOU class
        #region ServiceHasRole class

        /// <summary>
        /// Returns the RService_hasRole links of one service, matched on rHasService in both the
        /// where clause and the in-memory filter.
        /// </summary>
        public static DSSecurity.RService_hasRole[] SelectRolesForService(Guid serviceId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(serviceId, "ServiceId");
            #endregion

            String whereClause = "rHasService = '" + serviceId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMR_Service_hasRole_Select(ds.RService_hasRoleTable, whereClause, false);

            ArrayList subset = new ArrayList();
            foreach (DSSecurity.RService_hasRole refrow in ds.RService_hasRoleTable.Rows)
            {
                if (refrow.rHasService == serviceId)
                    subset.Add(refrow);
            }

            return (DSSecurity.RService_hasRole[])subset.ToArray(typeof(DSSecurity.RService_hasRole));
        }

        /// <summary>
        /// Counterpart keyed on rHasRole. It fills the same RService_hasRoleTable, so the loop
        /// again narrows the rows to those for roleId.
        /// </summary>
        public static DSSecurity.RService_hasRole[] SelectServicesForRole(Guid roleId, SqlConnection conn, DSSecurity ds, bool throwExOnError)
        {
            #region Check Parameters
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(roleId, "RoleId");
            #endregion

            String whereClause = "rHasRole = '" + roleId + "'";

            SecurityDBDF dbDF = new SecurityDBDF(SelectDF.SecurityConnectionString);
            dbDF.Security_VXBMR_Service_hasRole_Select(ds.RService_hasRoleTable, whereClause, false);

            ArrayList subset = new ArrayList();
            foreach (DSSecurity.RService_hasRole refrow in ds.RService_hasRoleTable.Rows)
            {
                if (refrow.rHasRole == roleId)
                    subset.Add(refrow);
            }

            return (DSSecurity.RService_hasRole[])subset.ToArray(typeof(DSSecurity.RService_hasRole));
        }
        #endregion // ServiceHasRole class
    }
}
