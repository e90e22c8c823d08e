using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Security.Principal;
using GALDALOR.BRIX.Security.Internal.DA;

namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// This is the business facade for the security module.<br/>
	/// It provides you with methods to...<br/>
	/// <list type="bullet">
	///		<item>
	///			<description>Get and set users in the system.</description>
	///		</item>
	///		<item>
	///			<description>Locate a user given his domain.</description>
	///		</item>
	///		<item>
	///			<description>Validate user credentials/passwords.</description>
	///		</item>
	///		<item>
	///			<description>Check if a user/group belongs to one or more roles/services.</description>
	///		</item>
	///	</list>
	/// </summary>
    public partial class SecurityBFInternal : BusinessFacadeBase, ISecurity
    {
        #region private functions

        /// <summary>
        /// Adds a specific role to all groups directly connected with the given OU that inherits
        /// their roles from the given OU. This is a helper function used when adding roles to an OU
        /// that wants all children to inherit this role.
        /// </summary>
        /// <param name="ds">The existing DataSet to which we want to add this new role</param>
        /// <param name="orgUnitId">The OU that we want to add the role(s) for</param>
        /// <param name="roleId">The Id of the role we want to add</param>
        private void AddInheritedRoleInternal(DSSecurity ds, Guid orgUnitId, Guid roleId)
        {
            // The OU row has to be merged into ds before FindByC_OID can find it, because the
            // lookup below searches ds and not roleDs.
            DSSecurity roleDs = this.SecurityDataFacade.GetOrgUnit(orgUnitId, null, null, true, false, false);
            ds.Merge(roleDs);
            DSSecurity.COrgUnit orgUnit = ds.COrgUnitTable.FindByC_OID(orgUnitId);
            if (orgUnit != null)
            {
                foreach (DSSecurity.CGroup cgroup in orgUnit.rCHasGroupSet())
                {
                    // Only groups that take their roles from this OU get the new role. Groups with
                    // mInheritRoles false keep their own role set.
                    if (cgroup.mInheritRoles)
                    {
                        // The group rows are taken from ds, so the role links go into the same
                        // DataSet the caller will commit.
                        this.AddGroupToRoleInternal(ds, cgroup.C_OID, roleId);
                    }
                }
            }
        }


        /// <summary>
		/// Copies all roles of an OU to a specific group
		/// </summary>
		/// <param name="ouId">OU id</param>
		/// <param name="groupId">Group id</param>
		private void CopyOURolesToGroup(Guid ouId, Guid groupId) 
		{
            DSSecurity dsRoles = this.SecurityDataFacade.GetRolesForOrgUnit(ouId, null, null, false);
			// An OU with no roles adds nothing, so AddGroupToRoles is not called with an empty
			// array.
			if (dsRoles.CRoleTable.Count > 0)
			{
				Guid[] roleIds = new Guid[dsRoles.CRoleTable.Count];
                // The role ids are gathered first so that every role of the OU goes to the group
                // in a single AddGroupToRoles call.
                for (int index = 0; index < dsRoles.CRoleTable.Count; index++) 
				{
					roleIds[index] = dsRoles.CRoleTable[index].C_OID;
				}
				this.AddGroupToRoles(groupId, roleIds);
			}
		}


        /// <summary>
        /// Logs a message and the message to the console and debug/trace output streams.
        /// </summary>
        /// <param name="prefix">A prefix describing the error</param>
        /// <param name="message">The exception message</param>
        /// <param name="e">The exception in case of logging an exception</param>
        /// <param name="traceSwitch">The output level</param>
        /// <param name="logStackTrace">Whether to include the complete stacktrace</param>
        private void LogException(string prefix, string message, Exception e, TraceSwitch traceSwitch, bool logStackTrace)
        {
            BSLog.LogException(prefix, message, e, Principal.Identity.Name, traceSwitch, logStackTrace);
        }

        /// <summary>
        /// Merges DataSets with OrgUnits according to a condition
        /// </summary>
        /// <param name="ds1"></param>
        /// <param name="ds2"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        private DSSecurity MergeOrgUnits(DSSecurity ds1, DSSecurity ds2, QueryCondition condition)
        {
            // A missing set means no filter was applied on that side, so the other set is returned
            // as it is, whatever the condition.
            if (ds1 == null)
                return ds2;

            if (ds2 == null)
                return ds1;

            // For And, ds1 is changed in place and keeps only the OUs whose C_OID is also in ds2.
            // For example, ds1 {A,B,C} and ds2 {B,D} give {B}.
            if (condition == QueryCondition.And)
            {
                foreach (DSSecurity.COrgUnit colu in ds1.COrgUnitTable)
                {
                    // Delete only marks the row while the loop runs over the table. The row is
                    // removed when AcceptChanges is called below.
                    if (ds2.COrgUnitTable.FindByC_OID(colu.C_OID) == null)
                        colu.Delete();
                }
            }
            else
            {
                // For Or, the rows of ds2 go into ds1, and rows with the same key become one row.
                // {A,B,C} and {B,D} give {A,B,C,D}.
                ds1.Merge(ds2);
            }

            // AcceptChanges removes the rows marked as deleted, so the caller gets a plain result
            // set with no pending changes.
            ds1.AcceptChanges();

            return ds1;
        }

        /// <summary>
        /// Merges OrgUnits according to a condition
        /// </summary>
        /// <param name="ouIds"></param>
        /// <param name="ds"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        private Guid[] MergeOrgUnitIds(Guid[] ouIds, DSSecurity ds, QueryCondition condition)
        {
            // With no DataSet there is nothing to combine, so the ids come back unchanged. This
            // can be null.
            if (ds == null)
                return ouIds;

            ArrayList list = new ArrayList();
            if (ouIds != null)
                list.AddRange(ouIds);

            // For And, only ids that are also in ds are kept. For example, ouIds {A,B,C} and ds
            // {B,D} give {B}.
            if (condition == QueryCondition.And && ouIds != null)
            {
                // The loop runs over the original array and removes from the copy, so the
                // collection being enumerated is never changed.
                foreach (Guid id in ouIds)
                {
                    if (ds.COrgUnitTable.FindByC_OID(id) == null)
                        list.Remove(id);
                }
            }
            else
            {
                foreach (DSSecurity.COrgUnit colu in ds.COrgUnitTable)
                {
                    if (!list.Contains(colu.C_OID))
                        list.Add(colu.C_OID);
                }
            }

            // The result is always a new array and never the ouIds instance.
            return (Guid[]) list.ToArray(typeof(Guid));
        }

        /// <summary>
        /// Merges DataSets with users according to a condition
        /// </summary>
        /// <param name="ds1"></param>
        /// <param name="ds2"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        private DSSecurity MergeUsers(DSSecurity ds1, DSSecurity ds2, QueryCondition condition)
        {
            // As in MergeOrgUnits, a missing set means no filter was applied on that side, so the
            // other set is returned as it is, whatever the condition.
            if (ds1 == null)
                return ds2;
            if (ds2 == null)
                return ds1;

            bool and = condition == QueryCondition.And;

            if (and)
            {
                // For And, the users of ds1 are cut down to those whose C_OID is also in ds2, and
                // the group rows are cut down the same way below.
                foreach (DSSecurity.CUser cuser in ds1.CUserTable)
                {
                    // Delete marks the row during the loop. AcceptChanges below removes it from
                    // the table.
                    if (ds2.CUserTable.FindByC_OID(cuser.C_OID) == null)
                        cuser.Delete();
                }

                foreach (DSSecurity.CGroup cgroup in ds1.CGroupTable)
                {
                    if (ds2.CGroupTable.FindByC_OID(cgroup.C_OID) == null)
                        cgroup.Delete();
                }
            }
            else
            {
                // The rows of ds2 are merged into ds1 by key, so a user found on both sides
                // appears once.
                ds1.Merge(ds2);
            }

            // AcceptChanges makes the deletions from And final. ds1 is returned as a changed
            // instance and not as a copy.
            ds1.AcceptChanges();

            return ds1;
        }

        /// <summary>
        /// Merges DataSets with groups according to a condition
        /// </summary>
        /// <param name="ds1"></param>
        /// <param name="ds2"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        private DSSecurity MergeGroups(DSSecurity ds1, DSSecurity ds2, QueryCondition condition)
        {
            // This follows the same rules as MergeUsers but touches only the group table. Users in
            // ds1 are not cut down here.
            if (ds1 == null)
                return ds2;
            if (ds2 == null)
                return ds1;

            bool and = condition == QueryCondition.And;

            if (and)
            {
                // A group stays only if ds2 holds a row with the same C_OID.
                foreach (DSSecurity.CGroup cgroup in ds1.CGroupTable)
                {
                    if (ds2.CGroupTable.FindByC_OID(cgroup.C_OID) == null)
                        cgroup.Delete();
                }
            }
            else
            {
                ds1.Merge(ds2);
            }

            // AcceptChanges removes the rows marked as deleted by the And branch.
            ds1.AcceptChanges();

            return ds1;
        }

        /// <summary>
        /// Adds users connect to multiple services according to an operator
        /// </summary>
        /// <param name="serviceAlias"></param>
        /// <param name="andCondition"></param>
        /// <param name="includeGroups"></param>
        /// <returns></returns>
        private DSSecurity FindUsersForServices(string[] serviceAlias, bool andCondition, bool includeGroups)
        {
            // serviceAlias must hold at least one entry, because index 0 is read without a check.
            // An empty array throws IndexOutOfRangeException.
            DSSecurity ds = this.SecurityDataFacade.GetUsersForService(Guid.Empty, serviceAlias[0], includeGroups);

            // A single service needs no merging, so the first query result is returned directly.
            if (serviceAlias.Length == 1)
                return ds;

            // When we get here then we know we have more than one service

            QueryCondition condition = QueryCondition.Or;
            if (andCondition)
                condition = QueryCondition.And;

            // The sets are folded from left to right. For services S1, S2 and S3 with And, the
            // result is (S1 ∩ S2) ∩ S3, and with Or it is the union of all three.
            for (int index = 1; index < serviceAlias.Length; index++)
            {
                DSSecurity ds2 = this.SecurityDataFacade.GetUsersForService(Guid.Empty, serviceAlias[index], includeGroups);
                // The result of MergeUsers is assigned back, because a null side gives the other
                // set and not ds.
                ds = this.MergeUsers(ds, ds2, condition);
            }

            return ds;
        }

        /// <summary>
        /// Finds the groups connected to one or more services.
        /// </summary>
        /// <param name="serviceAlias">The service alias to filter the result on</param>
        /// <param name="andCondition">Whether the groups must be connected to all the services in the serviceAlias array or one of the services</param>
        /// <param name="includeUsers">Whether to include the users in the result</param>
        /// <returns>The dataset with the result</returns>
        private DSSecurity FindGroupsForServices(string[] serviceAlias, bool andCondition, bool includeUsers)
        {
            // Service aliases are upper-cased before the query, as in the other alias lookups in
            // this class. Index 0 must exist.
            DSSecurity ds = this.SecurityDataFacade.GetGroupsForService(Guid.Empty, serviceAlias[0].ToUpper(), includeUsers);
            bool update = ds.CGroupTable.Rows.Count > 0;
            // With And, an empty first result already makes the intersection empty, so the
            // remaining services are not queried.
            if (andCondition && update == false)
                return new DSSecurity();
            // A single service needs no merging.
            if (serviceAlias.Length == 1)
                return ds;

            QueryCondition condition = QueryCondition.Or;
            if (andCondition)
                condition = QueryCondition.And;

            for (int index = 1; index < serviceAlias.Length; index++)
            {
                DSSecurity ds2 = this.SecurityDataFacade.GetGroupsForService(Guid.Empty, serviceAlias[index].ToUpper(), includeUsers);
                // When both sets are non-null, MergeGroups changes ds in place and returns that
                // same instance.
                this.MergeGroups(ds, ds2, condition);
            }

            return ds;
        }

        #endregion

        #region public functions
        /// <summary>
        /// Decrypts the provided password given the encryption method
        /// provided in the configuration file
        /// </summary>
        public string DecryptPassword(string password)
        {
            // Mode, IV and Key must be the same values that were used by GetEncryptedPassword, or
            // the text will not decrypt back.
            string decryptedText = Common.GetDecryptedPassword(password, this.Mode, this.IV, this.Key);
            return decryptedText;
        }

        /// <summary>
        /// Sets the password for a given user
        /// </summary>
        /// <param name="userName">The users UiD</param>
        /// <param name="domainAlias">The users domain alias</param>
        /// <param name="password">The new unencrypted password</param>
        /// <returns>The encrypted password</returns>
        public string SetPassword(string userName, string domainAlias, string password)
        {
            // This stays empty only if an exception is thrown before the encryption step, and in
            // that case it is never returned.
            string encryptedPassword = string.Empty;

            // password length etc
            bool pass = Common.ValidatePassword(password, userName, this.PasswordStrength);
            // The strength check runs before the transaction starts, so a rejected password
            // touches no data and needs no rollback. The check also gets the user name.
            if (pass == false)
                throw new Exception("The new password was invalid for user: " + userName);

            // The user lookup, the change and the commit all run in this one transaction. Any
            // failure in the try block rolls all of them back.
            this.StartTransaction();

            try
            {
                DSSecurity ds = this.GetUserByDomainAndSignature(userName, domainAlias, false);
                // No matching user aborts the call inside the try block, so the transaction is
                // rolled back before the exception reaches the caller.
                if (ds.CUserTable.Rows.Count == 0)
                    throw new Exception("User not found - username: " + userName);

                // Only the first matching row is updated.
                DSSecurity.CUser cuser = (DSSecurity.CUser) ds.CUserTable.Rows[0];

                DSSecurity.COrgUnit orgUnit = cuser.rCInOU;

                // The stored value is the encrypted text. The caller gets this same encrypted text
                // back, not the plain password.
                string encrypted = Common.GetEncryptedPassword(password, this.Mode, this.IV, this.Key);

                cuser.mPassword = encrypted;
                encryptedPassword = encrypted;
                // Setting a password clears the must-change flag, so the user is not asked again
                // straight away.
                cuser.mMustChangePassword = false;
                if (cuser.mPasswordNeverExpires )
                {
                    // A password that never expires gets the largest value a SQL datetime can
                    // hold, because DateTime.MaxValue lies outside that range.
                    cuser.mPasswordExpires = SqlDateTime.MaxValue.Value;
                }
                else
                {
                    // A zero or negative period gives 0 days, so the password expires at the
                    // current time. A period of 90 gives now plus 90 days.
                    int effectiveValidPeriod = _passwordExpirationPeriod > 0 ? _passwordExpirationPeriod : 0;
                    DateTime expiresTime = DateTime.Now.AddDays(effectiveValidPeriod);
                    // A very large period could push the date past the SQL datetime range, so the
                    // date is capped at SqlDateTime.MaxValue.
                    if (expiresTime > SqlDateTime.MaxValue.Value) expiresTime = SqlDateTime.MaxValue.Value;
                    cuser.mPasswordExpires = expiresTime;
                }
                // The changes to the row are written through the data facade before the
                // transaction is committed.
                this.SecurityDataFacade.CommitChanges(ds);

                this.CommitTransaction();
            }
            catch (Exception)
            {
                // The rollback covers validation failures inside the try block as well as database
                // errors. "throw;" rethrows the same exception and keeps its stack trace.
                this.RollbackTransaction();
                throw;
            }

            return encryptedPassword;
        }

        /// <summary>
        /// Gets the id of a given user
        /// </summary>
        /// <param name="userName">The users UiD</param>
        /// <param name="domainAlias">The users domain alias</param>
        /// <returns>The HRS id</returns>
        /// <exception cref="Exception">The specified user cannot be found</exception>
        public Guid GetUserId(string userName, string domainAlias)
        {
            // Any domain part is removed from the user name before the lookup, so the domain comes
            // only from domainAlias.
            string shortName = Common.GetUserNameWithoutDomain(userName);
            Guid userId = this.SecurityDataFacade.GetUserId(shortName, domainAlias);
            return userId;
        }

        /// <summary>
        /// Gets a specific group
        /// </summary>
        /// <param name="groupAlias">The group alias</param>
        /// <param name="domainAlias">The group's domain</param>
        /// <returns>The group hrs id</returns>
        public Guid GetGroupId(string groupAlias, string domainAlias)
        {
            // Group aliases are upper-cased before the lookup. A null alias throws
            // NullReferenceException here.
            groupAlias = groupAlias.ToUpper();

            Guid groupId = this.SecurityDataFacade.GetGroupId(groupAlias, domainAlias);
            return groupId;
        }

        /// <summary>
        /// Gets a specific role
        /// </summary>
        /// <param name="roleAlias">The role alias</param>
        /// <returns>The role hrs id</returns>
        public Guid GetRoleId(string roleAlias)
        {
            // A null roleAlias throws NullReferenceException from ToUpper.
            Guid roleId = this.SecurityDataFacade.GetRoleId(roleAlias.ToUpper());
            return roleId;
        }

        /// <summary>
        /// Gets a specific service
        /// </summary>
        /// <param name="serviceAlias">The service alias</param>
        /// <returns>The service hrs id</returns>
        public Guid GetServiceId(string serviceAlias)
        {
            // A null serviceAlias throws NullReferenceException from ToUpper.
            serviceAlias = serviceAlias.ToUpper();

            Guid serviceId = this.SecurityDataFacade.GetServiceId(serviceAlias);
            return serviceId;
        }

        /// <summary>
        /// Gets a specific OrgUnit
        /// </summary>
        /// <param name="orgUnitAlias">The OrgUnit alias</param>
        /// <param name="domainAlias">The OrgUnit's domain</param>
        /// <returns>The OrgUnits id</returns>
        public Guid GetOrgUnitId(string orgUnitAlias, string domainAlias)
        {
            // A null orgUnitAlias throws NullReferenceException from ToUpper.
            orgUnitAlias = orgUnitAlias.ToUpper();

            Guid orgUnitId = this.SecurityDataFacade.GetOrgUnitId(orgUnitAlias, domainAlias);
            return orgUnitId;
        }

        /// <summary>
        /// Gets the id of a specific OrgUnitCategory
        /// </summary>
        /// <param name="orgUnitCategoryAlias">The OrgUnitCategory alias</param>
        /// <returns>The OrgUnitCategory id</returns>
        public Guid GetOrgUnitCategoryId(string orgUnitCategoryAlias)
        {
            // This alias is passed as given, without upper-casing.
            Guid id = this.SecurityDataFacade.GetOrgUnitCategoryId(orgUnitCategoryAlias);
            return id;
        }


        /// <summary>
        /// Gets a specific OrgUnitCategory
        /// </summary>
        /// <param name="catId">The OrgUnitCategory hrs id</param> 
        /// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitCategory(Guid catId)
        {
            // The lookup is by id only. The alias argument is null.
            return this.SecurityDataFacade.GetOrgUnitCategory(catId, null);
        }


        /// <summary>
        /// Gets a specific OrgUnitCategory
        /// </summary>
        /// <param name="orgUnitCategoryAlias">The OrgUnitCategory alias</param>
        /// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitCategoryByAlias(string orgUnitCategoryAlias)
        {
            // The lookup is by alias only. Guid.Empty stands for no id.
            return this.SecurityDataFacade.GetOrgUnitCategory(Guid.Empty, orgUnitCategoryAlias);
        }

        /// <summary>
        /// Gets all the OrgUnitCategories in the database.
        /// </summary>
        /// <returns>All OrgUnitCategories</returns>
        public DSSecurity GetAllOrgUnitCategories()
        {
            DSSecurity ds = this.SecurityDataFacade.GetOrgUnitCategories(null, null, null);

            return ds;
        }


        /// <summary>
        /// Gets a list of OrgUnitCategories where the OrgUnitCategories match a specific filter
        /// </summary>
        /// <param name="aliasLike">The alias pattern to filter OrgUnitCategories by.</param>
        /// <param name="nameLike">The OrgUnitCategory's name.</param> 
        /// <param name="descriptionLike">The OrgUnitCategory's description pattern to filter by.</param>
        /// <returns>The OrgUnitCategories that matches the specific query</returns>
        /// <remarks>If you specify no query criteria (that is all parameters as null) then no OrgUnitCategories is returned.
        /// If you want to query on a single field only then specify only that filter and set the rest to null</remarks>
        public DSSecurity GetOrgUnitCategories(string aliasLike, string nameLike, string descriptionLike)
        {
            // A call with no criteria returns an empty set, not all categories. Use
            // GetAllOrgUnitCategories to get all of them.
            if (aliasLike == null && nameLike == null && descriptionLike == null)
                return new DSSecurity();

            DSSecurity ds = null;

            ds = this.SecurityDataFacade.GetOrgUnitCategories(aliasLike, nameLike, descriptionLike);
            return ds;
        }

        /// <summary>
        /// Gets a list of OrgUnitCategories for a specific role
        /// </summary>
        /// <param name="roleId">The roles hrs id</param>
        /// <param name="includeRole">Whether to user or not</param> 
        /// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitCategoriesForRole(Guid roleId, bool includeRole)
        {
            return this.SecurityDataFacade.GetOrgUnitCategoriesForRole(roleId, null, includeRole);
        }

        /// <summary>
        /// Gets a list of OrgUnitCategories for a specific role by its alias
        /// </summary>
        /// <param name="alias">The roles alias</param> 
        /// <param name="includeRole">Whether to user or not</param> 
        /// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitCategoriesForRoleByAlias(string alias, bool includeRole)
        {
            return this.SecurityDataFacade.GetOrgUnitCategoriesForRole(Guid.Empty, alias, includeRole);
        }

				#region OrgUnitCategories


		/// <summary>
		/// Gets a list of OrgUnitCategories for a specific OrgUnit
		/// </summary>
		/// <param name="ouId">The OrgUnits hrs id</param> 
		/// <param name="includeRole">Whether to include the role or not</param> 
		/// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitCategoriesForOrgUnit(Guid ouId, bool includeRole)
		{
            return this.SecurityDataFacade.GetOrgUnitCategoriesForOrgUnit(ouId, null, null, includeRole);
		}
	
	
		/// <summary>
		/// Gets a list of OrgUnitCategories for a specific OrgUnit
		/// </summary>
		/// <param name="alias">The OrgUnits alias.</param> 
		/// <param name="domainAlias">The OrgUnits domain name.</param> 
		/// <param name="includeRole">Whether to include the role or not</param> 
        /// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitCategoriesForOrgUnitByAlias(string alias, string domainAlias, bool includeRole) 
		{
            return this.SecurityDataFacade.GetOrgUnitCategoriesForOrgUnit(Guid.Empty, alias, domainAlias, includeRole);
		}
	
	
		#endregion


		#region OrgUnits

		/// <summary>
		/// Gets a list of OrgUnits for a specific OrgUnitCategory
		/// </summary>
		/// <param name="catId">The OrgUnitCategories hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to use included concepts below or over in the entity inheritance</param> 
		/// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitsForOrgUnitCategory(Guid catId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetOrgUnitsForOrgUnitCategory(catId, null, includeRelatedConcepts);
		}
	
	
		/// <summary>
		/// Gets a list of OrgUnits for a specific OrgUnitCategory
		/// </summary>
		/// <param name="alias">The OrgUnitCategory's alias</param> 
		/// <param name="includeRelatedConcepts">Whether to use included concepts below or over in the entity inheritance</param> 
		/// <returns>The results of the specific query.</returns>
        public DSSecurity GetOrgUnitsForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetOrgUnitsForOrgUnitCategory(Guid.Empty, alias, includeRelatedConcepts);
		}

		#endregion


		#region Roles

		/// <summary>
		/// Gets a list of roles for a specific OrgUnitCategory
		/// </summary>
		/// <param name="catId">The OrgUnitCategories hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to use included concepts below or over in the entity inheritance</param> 
		/// <returns>The results of the specific query.</returns>
        public DSSecurity GetRolesForOrgUnitCategory(Guid catId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetRolesForOrgUnitCategory(catId, null, includeRelatedConcepts);
		}
	
	
		/// <summary>
		/// Gets a list of roles for a specific OrgUnitCategory
		/// </summary>
		/// <param name="alias">The OrgUnitCategory's alias</param> 
		/// <param name="includeRelatedConcepts">Whether to use included concepts below or over in the entity inheritance</param> 
		/// <returns>The results of the specific query.</returns>
        public DSSecurity GetRolesForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetRolesForOrgUnitCategory(Guid.Empty, alias, includeRelatedConcepts);
		}
	
	
		#endregion

		/// <summary>
		/// Gets a list of OrgUnits matching a given filter
		/// </summary>
		/// <param name="aliasLike">A filter pattern to filter OrgUnits on the alias.</param> 
		/// <param name="nameLike">A filter pattern to filter OrgUnits on the name.</param> 
		/// <param name="descriptionLike">A filter pattern to filter OrgUnits on the description.</param> 
        /// <param name="stationLike">A filter pattern to filter OrgUnits on the station.</param>
        /// <param name="regionLike">A filter pattern to filter OrgUnits on the region.</param>
        /// <param name="countryLike">A filter pattern to filter OrgUnits on the country.</param>
        /// <param name="domainLike">A filter pattern to filter OrgUnits on the name of the domain to which the OrgUnit belongs.</param> 
        /// <param name="externalSourceLike">A filter pattern to filter OrgUnits on the name of the external data source.</param> 
		/// <param name="externalIdLike">A filter pattern to filter OrgUnits on the id of the OrgUnit in the external data source.</param> 
		/// <param name="categoryAlias">A filter pattern to filter OrgUnits on the category the OrgUnit belongs to.</param> 
		/// <param name="roleAlias">A specific roll that the OrgUnit must be connected to.</param> 
		/// <param name="serviceAlias">A specific service that the OrgUnit must be connected to.</param> 
		/// <param name="signatureLike">A filter pattern to filter OrgUnits on the signature of a user/group that belongs to the OrgUnit</param> 
		/// <param name="condition">Whether the filter criterias should be combined with AND or OR</param> 
		/// <returns>The list of OrgUnits matching the given filter.</returns>
		/// <remarks>This is a light-weight function that only returns Id's as guids - call GetOrgUnits for a more heavy and powerfull alternative!</remarks>
        public Guid[] GetOrgUnitIds(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, QueryCondition condition)
        {
            // A call with no criteria returns an empty array, not every OU id. GetAllOrgUnitIds is
            // the call for all ids.
            if (aliasLike == null && nameLike == null && descriptionLike == null && stationLike == null && regionLike == null && countryLike == null && domainLike == null && externalSourceLike == null && externalIdLike == null && categoryAlias == null && roleAlias == null && serviceAlias == null && signatureLike == null)
                return new Guid[0];

            bool and = condition == QueryCondition.And;

            Guid[] ouIds = null;

            if (aliasLike != null || nameLike != null || descriptionLike != null || stationLike != null || regionLike != null || countryLike != null || domainLike != null || externalSourceLike != null || externalIdLike != null || signatureLike != null || categoryAlias != null || roleAlias != null || serviceAlias != null || signatureLike != null)
            {
                // Only the alias, role, service and signature filters are upper-cased. The other
                // patterns go through as given.
                aliasLike = (aliasLike == null ? null : aliasLike.ToUpper());
                roleAlias = (roleAlias == null ? null : roleAlias.ToUpper());
                serviceAlias = (serviceAlias == null ? null : serviceAlias.ToUpper());
                signatureLike = (signatureLike == null ? null : signatureLike.ToUpper());

                ouIds = this.SecurityDataFacade.GetOrgUnitIds(aliasLike, nameLike, descriptionLike, stationLike, regionLike, countryLike, domainLike, externalSourceLike, externalIdLike, categoryAlias, roleAlias == null ? null : roleAlias, serviceAlias, signatureLike, and);
            }


            // The caller always gets an array back, never null.
            if (ouIds == null)
                ouIds = new Guid[0];

            return ouIds;
        }

        /// <summary>
        /// All filters are null here. This calls the data facade directly, so the empty-filter
        /// check in GetOrgUnitIds does not apply.
        /// </summary>
        public Guid[] GetAllOrgUnitIds()
        {
            return this.SecurityDataFacade.GetOrgUnitIds(null, null, null, null, null, null, null, null, null, null, null, null, null, false);
        }


		/// <summary>
		/// Gets a list of OrgUnits matching a given filter
		/// </summary>
		/// <param name="aliasLike">A filter pattern to filter OrgUnits on the alias.</param> 
		/// <param name="nameLike">A filter pattern to filter OrgUnits on the name.</param> 
		/// <param name="descriptionLike">A filter pattern to filter OrgUnits on the description.</param> 
        /// <param name="stationLike">A filter pattern to filter OrgUnits on the station.</param>
        /// <param name="regionLike">A filter pattern to filter OrgUnits on the region.</param>
        /// <param name="countryLike">A filter pattern to filter OrgUnits on the country.</param>
        /// <param name="domainLike">A filter pattern to filter OrgUnits on the name of the domain to which the OrgUnit belongs.</param> 
        /// <param name="externalSourceLike">A filter pattern to filter OrgUnits on the name of the external data source.</param> 
		/// <param name="externalIdLike">A filter pattern to filter OrgUnits on the id of the OrgUnit in the external data source.</param> 
		/// <param name="categoryAlias">A filter pattern to filter OrgUnits on the category the OrgUnit belongs to.</param> 
		/// <param name="roleAlias">A specific roll that the OrgUnit must be connected to.</param> 
		/// <param name="serviceAlias">A specific service that the OrgUnit must be connected to.</param> 
		/// <param name="signatureLike">A filter pattern to filter OrgUnits on the signature of a user/group that belongs to the OrgUnit</param> 
		/// <param name="includeGroups">Whether to include the information about the groups that belongs to the OrgUnit</param> 
		/// <param name="includeUsers">Whether to include the information about the users that belongs to the OrgUnit</param> 
		/// <param name="condition">Whether the filter criterias should be combined with AND or OR</param> 
		/// <returns>The list of OrgUnits matching the given filter.</returns>
        public DSSecurity GetOrgUnits(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool includeGroups, bool includeUsers, QueryCondition condition)
		{
            // A call with no criteria returns an empty DataSet, not every OU. GetAllOrgUnits is
            // the call for all of them.
            if (aliasLike == null && nameLike == null && descriptionLike == null && stationLike == null && regionLike == null && countryLike == null && domainLike == null && externalSourceLike == null && externalIdLike == null && categoryAlias == null && roleAlias == null && serviceAlias == null && signatureLike == null)
                return new DSSecurity();

            // A category, role or service filter cannot be combined with loading groups or users.
            // Such a call throws before any query runs.
            if ((categoryAlias != null || roleAlias != null || serviceAlias != null) && (includeGroups || includeUsers))
                throw new ApplicationException("No support for retrieving based on role/service when you want users and groups - use instead GetOrgUnitIds and then populate the dataset yourself if this is really what you want");

            bool and = condition == QueryCondition.And;
            
            DSSecurity ret = null;

            if (aliasLike != null || nameLike != null || descriptionLike != null || stationLike != null || regionLike != null || countryLike != null || domainLike != null || externalSourceLike != null || externalIdLike != null || signatureLike != null || categoryAlias != null || roleAlias != null || serviceAlias != null || signatureLike != null)
            {
                // The alias, domain, role, service and signature filters are upper-cased. The
                // name, description, location and external filters go through as given.
                ret = this.SecurityDataFacade.GetOrgUnits((aliasLike == null ? null : aliasLike.ToUpper()), nameLike, descriptionLike, stationLike, regionLike, countryLike, (domainLike == null ? null : domainLike.ToUpper()), externalSourceLike, externalIdLike, categoryAlias, (roleAlias == null ? null : roleAlias.ToUpper()), (serviceAlias == null ? null : serviceAlias.ToUpper()), (signatureLike == null ? null : signatureLike.ToUpper()), includeGroups, includeUsers, and);
            }

            return ret;
		}

        /// <summary>
        /// Gets all OrgUnits for a specific domain
        /// </summary>
        /// <param name="domainId">Domain ID</param>
        /// <param name="domainAlias">Domain alias. If empty the string will be looked up using the guid domainId</param> 
        /// <param name="includeGroups"></param>
        /// <param name="includeUsers"></param>
        /// <returns></returns>
        public DSSecurity GetOrgUnitsForDomain(Guid domainId, string domainAlias, bool includeGroups, bool includeUsers)
        {
            string alias = string.Empty;
            // With no alias given, the alias is taken from the domain row with that id in the full
            // domain list.
            if (string.IsNullOrEmpty(domainAlias))
            {
                DSSecurity ds = this.GetAllDomains();
                DSSecurity.CDomain cdomain = ds.CDomainTable.FindByC_OID(domainId);
                // FindByC_OID returns null when no domain has that id, and reading mAlias then
                // throws NullReferenceException.
                alias = cdomain.mAlias;
            }
            else
            {
                alias = domainAlias;
            }

            // The domain alias is always upper-cased before the query.
            return this.SecurityDataFacade.GetOrgUnitsForDomain((alias == null ? null : alias.ToUpper()), includeGroups, includeUsers);
        }

		/// <summary>
		/// Gets all OrgUnits
		/// </summary>
		/// <param name="includeGroups"></param>
		/// <param name="includeUsers"></param>
		/// <returns></returns>
        public DSSecurity GetAllOrgUnits(bool includeGroups, bool includeUsers)
		{
			return this.SecurityDataFacade.GetOrgUnits(null, null, null, null, null, null, null, null, null, null, null, null, null, includeGroups, includeUsers, false);
		}


		/// <summary>
		/// Gets a specific OrgUnit
		/// </summary>
		/// <param name="ouId">The OrgUnit hrs id</param> 
		/// <param name="includeGroups">Whether to include the information about the groups that belongs to the OrgUnit</param> 
		/// <param name="includeUsers">Whether to include the information about the users that belongs to the OrgUnit</param> 
		/// <returns>The specific user</returns>
        public DSSecurity GetOrgUnit(Guid ouId, bool includeGroups, bool includeUsers)
		{		
            return this.SecurityDataFacade.GetOrgUnit(ouId, null, null, includeGroups, includeUsers, false);
		}	
	
	
		/// <summary>
		/// Gets a specific OrgUnit
		/// </summary>
		/// <param name="ouAlias">The OrgUnit alias</param> 
		/// <param name="domainAlias">The OrgUnit's domain</param> 
		/// <param name="includeGroups">Whether to include the information about the groups that belongs to the OrgUnit</param> 
		/// <param name="includeUsers">Whether to include the information about the users that belongs to the OrgUnit</param> 
		/// <returns>The specific user</returns>
        public DSSecurity GetOrgUnitByAlias(string ouAlias, string domainAlias, bool includeGroups, bool includeUsers)
		{		
			// A null ouAlias throws NullReferenceException. A null domainAlias is passed through
			// as null.
			ouAlias = ouAlias.ToUpper();

            return this.SecurityDataFacade.GetOrgUnit(Guid.Empty, ouAlias, (domainAlias == null ? null : domainAlias.ToUpper()), includeGroups, includeUsers, false);
		}


		/// <summary>
		/// Gets OrgUnits for a specific role
		/// </summary>
		/// <param name="roleId">The roles hrs id</param> 
		/// <param name="includeRole">Whether to include role for each orgunit</param> 
		/// <returns></returns>
        public DSSecurity GetOrgUnitsForRole(Guid roleId, bool includeRole)
		{		
            return this.SecurityDataFacade.GetOrgUnitsForRole(roleId, null, includeRole);
		}


		/// <summary>
		/// Gets OrgUnits for a specific role
		/// </summary>
		/// <param name="roleAlias">The roles alias</param> 
		/// <param name="includeRole">Whether to include role for each orgunit</param> 
		/// <returns></returns>
        public DSSecurity GetOrgUnitsForRoleByAlias(string roleAlias, bool includeRole)
		{		
            // A null roleAlias throws NullReferenceException from ToUpper.
            return this.SecurityDataFacade.GetOrgUnitsForRole(Guid.Empty, roleAlias.ToUpper(), includeRole);
		}


		/// <summary>
		/// Gets a list of OrgUnits for a specific service
		/// </summary>
		/// <param name="serviceId">The service hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to include the related OrgUnitCategories
		/// or the default association</param> 
		/// <returns></returns>
        public DSSecurity GetOrgUnitsForService(Guid serviceId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetOrgUnitsForService(serviceId, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of OrgUnits for a specific service
		/// </summary>
		/// <param name="serviceAlias">The service alias</param> 
		/// <param name="includeRelatedConcepts">Whether to include the related OrgUnitCategories
		/// or the default association</param> 
        public DSSecurity GetOrgUnitsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
		{		
			// A null serviceAlias throws NullReferenceException from ToUpper.
			serviceAlias = serviceAlias.ToUpper();

            return this.SecurityDataFacade.GetOrgUnitsForService(Guid.Empty, serviceAlias, includeRelatedConcepts);
		}

        /// <summary>
        /// Gets a specific user
        /// </summary>
        /// <param name="userId">The users hrs id</param> 
        /// <param name="includeGroups">Whether to include the groups connected to the user or not</param>
        /// <returns>The specific user</returns>
        public DSSecurity GetUser(Guid userId, bool includeGroups)
		{
            return this.SecurityDataFacade.GetUser(userId, null, null, null, null, includeGroups);
		}


        /// <summary>
        /// Gets a specific user
        /// </summary>
        /// <param name="signature">The name the user uses when authenticating.</param> 
        /// <param name="includeGroups">Whether to include the groups connected to the user or not</param>
        /// <returns></returns>
        public DSSecurity GetUserBySignature(string signature, bool includeGroups)
        {
            // Any domain part is removed from the signature, so users with the same short name in
            // different domains can all match.
            string shortName = Common.GetUserNameWithoutDomain(signature);

            DSSecurity ret = this.SecurityDataFacade.GetUser(Guid.Empty, null, null, shortName, null, includeGroups);
            return ret;
        }
        /// <summary>
        /// As <see cref="GetUserBySignature"/>, but return a reader instead
        /// of a dataset.
        /// </summary>
        /// <param name="signature"></param>
        /// <param name="includeGroups"></param>
        /// <param name="command">
        /// The <see cref="System.Data.IDbCommand"/> object associated with the
        /// reader.  It is returned as an out value rather than populated for
        /// performance reasons - that way, clients interested in accessing
        /// parameters may do so, but other's need not incur a performance
        /// penalty for populating parameters that they don't need.
        /// </param>
        /// <returns></returns>
        public IDataReader GetUserReaderBySignature(string signature, bool includeGroups, out IDbCommand command)
        {
            string shortName = Common.GetUserNameWithoutDomain(signature);
            // The command comes back through the out parameter together with the reader, so the
            // caller can read its parameters.
            IDataReader ret = this.SecurityDataFacade.GetUserReader(Guid.Empty, null, null, shortName, null, includeGroups, out command);
            return ret;
        }


        /// <summary>
        /// Gets a specific user
        /// </summary>
        /// <param name="signature">The name the user uses when authenticating.</param> 
        /// <param name="domain">The domain alias of the users domain</param> 
        /// <param name="includeGroups">Whether to include the groups connected to the user or not</param>
        /// <returns></returns>
        public DSSecurity GetUserByDomainAndSignature(string signature, string domain, bool includeGroups)
        {
            string shortName = Common.GetUserNameWithoutDomain(signature);

            // domain must not be null, because it is upper-cased here. The domain part inside
            // signature is removed, so only this domain argument counts.
            DSSecurity ret = this.SecurityDataFacade.GetUser(Guid.Empty, domain.ToUpper(), null, shortName, null, includeGroups);
            return ret;
        }
        /// <summary>
        /// As <see cref="GetUserByDomainAndSignature"/>, but return a reader
        /// instead of a dataset.
        /// </summary>
        /// <param name="signature"></param>
        /// <param name="domain"></param>
        /// <param name="includeGroups"></param>
        /// <param name="command">
        /// The <see cref="System.Data.IDbCommand"/> object associated with the
        /// reader.  It is returned as an out value rather than populated for
        /// performance reasons - that way, clients interested in accessing
        /// parameters may do so, but other's need not incur a performance
        /// penalty for populating parameters that they don't need.
        /// </param>
        /// <returns></returns>
        public IDataReader GetUserReaderByDomainAndSignature(string signature, string domain, bool includeGroups, out IDbCommand command)
        {
            string shortName = Common.GetUserNameWithoutDomain(signature);
            // domain must not be null, because it is upper-cased here.
            IDataReader ret = this.SecurityDataFacade.GetUserReader(Guid.Empty, domain.ToUpper(), null, shortName, null, includeGroups, out command);
            return ret;
        }

		/// <summary>
		/// Gets a specific user by email.
		/// </summary>
		/// <param name="eMail">The email adress belonging to the user</param> 
		/// <param name="includeGroups">Whether to include the groups connected to the user or not</param>
		/// <returns></returns>
        public DSSecurity GetUserByEMail(string eMail, bool includeGroups)
		{
            // The email is passed as given, without upper-casing.
            return this.SecurityDataFacade.GetUser(Guid.Empty, null, null, null, eMail, includeGroups);
		}
	
	
		/// <summary>
		/// Gets users matching a specific filter
		/// </summary>
		/// <param name="signatureLike">The pattern to filter users for by the signature</param> 
		/// <param name="lastNameLike">The pattern to filter users for by the users last name</param> 
		/// <param name="firstNameLike">The pattern to filter users for by the users first name</param> 
		/// <param name="descriptionLike">The pattern to filter users for by the users description</param> 
		/// <param name="emailLike">The pattern to filter users for by the users email address</param> 
		/// <param name="externalSourceLike">The pattern to filter users for by the users external source</param> 
		/// <param name="externalIdLike">The pattern to filter users for by the users external id</param> 
		/// <param name="domainAlias">The alias of the domain the user belongs to</param> 
		/// <param name="orgUnitAlias">A specific orgunit that the users belongs to</param> 
		/// <param name="roleAlias">A specific role that the users must be connected to</param> 
		/// <param name="serviceAlias">A specific service that the users must be connected to</param> 
		/// <param name="includeGroups">Whether to include the groups connected to the user or not</param>
		/// <param name="condition">Whether to combine all filters with an AND or OR operator</param>
		/// <returns></returns>
        public DSSecurity GetUsers(string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, string domainAlias, string[] orgUnitAlias, string roleAlias, string[] serviceAlias, bool includeGroups, QueryCondition condition)
		{
            // Unlike the other filter methods, this treats empty strings as missing. A call made
            // only of empty strings returns an empty set.
            if (string.IsNullOrEmpty(signatureLike) && string.IsNullOrEmpty(lastNameLike) && string.IsNullOrEmpty(firstNameLike) && string.IsNullOrEmpty(descriptionLike) && string.IsNullOrEmpty(emailLike) && string.IsNullOrEmpty(externalSourceLike) && string.IsNullOrEmpty(externalIdLike) && string.IsNullOrEmpty(roleAlias) && serviceAlias == null && orgUnitAlias == null && string.IsNullOrEmpty(domainAlias))
                return new DSSecurity();

            bool and = condition == QueryCondition.And;
            DSSecurity ret = null;
            List<string> orgUnits = null;
			if (orgUnitAlias != null) 
			{
				// Each OU alias is upper-cased. A null entry in orgUnitAlias throws
				// NullReferenceException.
				orgUnits = new List<string> (orgUnitAlias.Length); // minimum capacity
                foreach (string org in orgUnitAlias)
                {
                    orgUnits.Add(org.ToUpper());
                }
			}
			string signature = signatureLike;
			// The signature filter loses its domain part before the query, as the single-user
			// lookups do.
			if (signature != null)
				signature = Common.GetUserNameWithoutDomain(signature);
            // Only the first service alias is passed on. A null or empty array means no service
            // filter.
            ret = this.SecurityDataFacade.GetUsers(signature, lastNameLike, firstNameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike, (domainAlias == null ? null : domainAlias.ToUpper()), (orgUnits == null ? null : orgUnits.ToArray()), (roleAlias == null ? roleAlias : roleAlias.ToUpper()), (serviceAlias == null || serviceAlias.Length <= 0 ? null : serviceAlias[0].ToUpper()), includeGroups, and);

            return ret;
		}

        /// <summary>
        /// Gets users matching a specific filter
        /// </summary>
        /// <param name="signatureLike">The pattern to filter users for by the signature</param> 
        /// <param name="nameLike">The pattern to filter users for by the users name, last- or firstname is supported</param> 
        /// <param name="descriptionLike">The pattern to filter users for by the users description</param> 
        /// <param name="emailLike">The pattern to filter users for by the users email address</param> 
        /// <param name="externalSourceLike">The pattern to filter users for by the users external source</param> 
        /// <param name="externalIdLike">The pattern to filter users for by the users external id</param> 
        /// <param name="roleAlias">A specific role that the users must be connected to</param> 
        /// <param name="serviceAlias">A specific service that the users must be member of</param> 
        /// <param name="includeGroups">Whether to include the groups connected to the user or not</param>
        /// <param name="condition">Whether to combine all filters with an AND or OR operator</param>
        /// <returns></returns>
        public DSSecurity GetUsersByOneName(string signatureLike, string nameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, string roleAlias, string[] serviceAlias, bool includeGroups, QueryCondition condition)
        {

            // Unlike GetUsers, only null counts as missing here, so an empty string is used as a
            // filter.
            if (signatureLike == null && nameLike == null && descriptionLike == null && emailLike == null && externalSourceLike == null && externalIdLike == null && roleAlias == null && serviceAlias == null)
                return new DSSecurity();
            bool and = condition == QueryCondition.And;

            DSSecurity ret = null;

            // The text filters go in one query. Role and service results are then combined with it
            // through MergeUsers, using the same condition.
            if (signatureLike != null || nameLike != null || descriptionLike != null || emailLike != null || externalSourceLike != null || externalIdLike != null)
            {
                string signature = signatureLike;
                if (signature != null)
                    signature = Common.GetUserNameWithoutDomain(signature);

                ret = this.SecurityDataFacade.GetUsers(signature, nameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike, includeGroups, and);
            }

            if (roleAlias != null)
            {
                // The role alias is passed as given, without upper-casing.
                DSSecurity roleDs = this.SecurityDataFacade.GetUsersForRole(Guid.Empty, roleAlias, includeGroups);
                ret = this.MergeUsers(ret, roleDs, condition);
            }

            if (serviceAlias != null)
            {
                // With And, the user must be linked to every listed service. With Or, one of them
                // is enough.
                DSSecurity serviceDs = this.FindUsersForServices(serviceAlias, and, includeGroups);
                ret = this.MergeUsers(ret, serviceDs, condition);
            }

            return ret;
        }

        /// <summary>
        /// Gets users matching a specific filter with respect to OU's and to a role a user is a member of
        /// </summary>
        /// <param name="OUAliasLike">The pattern to filter users for by the alias of their OrgUnit</param> 
        /// <param name="OUStationLike">The pattern to filter users for by the station of their OrgUnit</param> 
        /// <param name="roleAliasLike">The pattern to filter users for by the alias of a role they are member of</param> 
        /// <param name="signatureLike">The pattern to filter users for by the signature</param> 
        /// <param name="lastNameLike">The pattern to filter users for by the users last name</param> 
        /// <param name="firstNameLike">The pattern to filter users for by the users first name</param> 
        /// <param name="descriptionLike">The pattern to filter users for by the users description</param> 
        /// <param name="emailLike">The pattern to filter users for by the users email address</param> 
        /// <param name="externalSourceLike">The pattern to filter users for by the users external source</param> 
        /// <param name="externalIdLike">The pattern to filter users for by the users external id</param> 
        /// <param name="includeGroups">Whether to include the groups connected to the user or not</param>
        /// <param name="includeGroupsAndRoles">Whether to include the groups and their roles in the result</param>
        /// <param name="condition">Whether to combine all filters with an AND or OR operator</param>
        /// <returns></returns>
        public DSSecurity GetUsersOfOUAndRole(string OUAliasLike, string OUStationLike, string roleAliasLike, string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, bool includeGroups, bool includeGroupsAndRoles, QueryCondition condition)
        {

            // A call with no criteria returns an empty set.
            if (OUAliasLike == null && OUStationLike == null && roleAliasLike == null && signatureLike == null && lastNameLike == null && firstNameLike == null && descriptionLike == null && emailLike == null && externalSourceLike == null && externalIdLike == null)
            {
                return new DSSecurity();
            }
            bool and = condition == QueryCondition.And;

            DSSecurity ret = null;
            string signature = signatureLike;
            if (signature != null)
                signature = Common.GetUserNameWithoutDomain(signature);
            // Only the OU alias and the role alias are upper-cased. The station and the user
            // fields go through as given.
            ret = this.SecurityDataFacade.GetUsersOfOUAndRole((OUAliasLike == null ? null : OUAliasLike.ToUpper()), OUStationLike, (roleAliasLike == null ? null : roleAliasLike.ToUpper()), signature, lastNameLike, firstNameLike, descriptionLike, emailLike, externalSourceLike, externalIdLike, includeGroups, includeGroupsAndRoles, and);

            return ret;
        }

        /// <summary>
        /// Gets the users for a specific group
        /// </summary>
        /// <param name="groupId">The groups hrs id</param> 
        /// <param name="includeGroup">Whether to include the group`s info or not</param> 
        /// <returns></returns>
        public DSSecurity GetUsersForGroup(Guid groupId, bool includeGroup)
		{
            return this.SecurityDataFacade.GetUsersForGroup(groupId, null, null, includeGroup);
		}


		/// <summary>
		/// Gets the users for a specific group
		/// </summary>
		/// <param name="groupAlias">The groups's alias</param> 
		/// <param name="domainAlias">The group's domain alias</param> 
		/// <returns></returns>
        public DSSecurity GetUsersForGroupByAlias(string groupAlias, string domainAlias, bool includeGroup)
		{
            // A null groupAlias throws NullReferenceException. The domain alias is passed as
            // given.
            return this.SecurityDataFacade.GetUsersForGroup(Guid.Empty, groupAlias.ToUpper(), domainAlias, includeGroup);
		}

		/// <summary>
		/// Gets the users for a specific role
		/// </summary>
		/// <param name="roleId">The roles hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether the related service should be included or not</param> 
		/// <returns>The users For role.</returns>
        public DSSecurity GetUsersForRole(Guid roleId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetUsersForRole(roleId, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets the users for a specific role
		/// </summary>
		/// <param name="roleAlias">The roles alias</param> 
		/// <param name="includeRelatedConcepts">Whether the related service should be included or not</param> 
		/// <returns></returns>
        public DSSecurity GetUsersForRoleByAlias(string roleAlias, bool includeRelatedConcepts)
		{
            // A null roleAlias throws NullReferenceException from ToUpper.
            return this.SecurityDataFacade.GetUsersForRole(Guid.Empty, roleAlias.ToUpper(), includeRelatedConcepts);
		}


		/// <summary>
		/// Gets the users for a specific service
		/// </summary>
		/// <param name="serviceId">The services hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether the related role should be included or not</param> 
		/// <returns></returns>
        public DSSecurity GetUsersForService(Guid serviceId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetUsersForService(serviceId, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets the users for a specific service
		/// </summary>
		/// <param name="serviceAlias">The services alias</param> 
		/// <param name="includeRelatedConcepts">Whether the related role should be included or not</param> 
		/// <returns></returns>
        public DSSecurity GetUsersForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
		{
            // A null serviceAlias throws NullReferenceException from ToUpper.
            return this.SecurityDataFacade.GetUsersForService(Guid.Empty, serviceAlias.ToUpper(), includeRelatedConcepts);
		}

		/// <summary>
		/// Gets a specific group
		/// </summary>
		/// <param name="groupId">The groups hrs id</param> 
		/// <param name="includeUsers">Whether to include the users of the group or not</param> 
		/// <returns></returns>
        public DSSecurity GetGroup(Guid groupId, bool includeUsers)
		{
            return this.SecurityDataFacade.GetGroup(groupId, null, null, includeUsers);
		}


		/// <summary>
		/// Gets a specific group
		/// </summary>
		/// <param name="alias">The groups alias</param> 
		/// <param name="domainAlias">The groups domain alias</param> 
		/// <param name="includeUsers">Whether to include the users of the group or not</param> 
		/// <returns></returns>
        public DSSecurity GetGroupByAlias(string alias, string domainAlias, bool includeUsers)
		{
            // A null alias throws NullReferenceException. The domain alias is not upper-cased.
            return this.SecurityDataFacade.GetGroup(Guid.Empty, alias.ToUpper(), domainAlias, includeUsers);
		}


		/// <summary>
		/// Gets groups matching a specific filter
		/// </summary>
		/// <param name="aliasLike">The pattern to filter groups for by the alias</param> 
		/// <param name="nameLike">The pattern to filter groups for by the groups name</param> 
		/// <param name="descriptionLike">The pattern to filter groups for by the group description</param> 
		/// <param name="responsibleLike">The pattern to filter groups for by the signature of the responsible user</param> 
		/// <param name="roleAlias">A role that the groups must be connected to</param> 
		/// <param name="serviceAlias">A specific service that the groups must be connected to</param> 
		/// <param name="includeUsers">Whether to include users or not</param>
        /// <param name="condition">Whether to combine all filters with an AND or OR operator</param>
        /// <returns></returns>
        public DSSecurity GetGroups(string aliasLike, string nameLike, string descriptionLike, string responsibleLike, string roleAlias, string[] serviceAlias, bool includeUsers, QueryCondition condition)
		{
            // A call with no criteria returns an empty set.
            if (aliasLike == null && nameLike == null && descriptionLike == null && responsibleLike == null && roleAlias == null && serviceAlias == null)
                return new DSSecurity();

            // Role and service filters cannot be combined with loading users. Such a call throws
            // before any query runs.
            if ((roleAlias != null || serviceAlias != null) && includeUsers == true)
                throw new ApplicationException("No support for retrieving groups based on role/service when you want to include the users");

			bool and = condition == QueryCondition.And;
            
            DSSecurity ret = null;
			
			if (aliasLike != null || nameLike != null || descriptionLike != null || responsibleLike != null)
			{
				string responsible = responsibleLike;
				// Any domain part is removed from the responsible user's signature before the
				// query.
				if (responsible != null)
					responsible = Common.GetUserNameWithoutDomain(responsible);
				ret = this.SecurityDataFacade.GetGroups((aliasLike == null ? aliasLike : aliasLike.ToUpper()), nameLike, descriptionLike, responsible, includeUsers, and);
			}

			if (roleAlias != null)
			{
				// Groups for a role are loaded without related data, so that they can be merged
				// with the text-filter result.
				DSSecurity roleDs = this.SecurityDataFacade.GetGroupsForRole(Guid.Empty, roleAlias.ToUpper(), false);
				ret = this.MergeGroups(ret, roleDs, condition);
			}

			if (serviceAlias != null)
			{
				// With And, the group must be linked to every listed service. With Or, one of them
				// is enough.
				DSSecurity serviceDs = this.FindGroupsForServices(serviceAlias, and, includeUsers);
				ret = this.MergeGroups(ret, serviceDs, condition);
			}
				
			return ret;
		}


		/// <summary>
		/// Gets a list of groups for a specific role
		/// </summary>
		/// <param name="roleId">The roles hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles/groups, OrgUnits, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetGroupsForRole(Guid roleId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetGroupsForRole(roleId, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of groups for a specific role
		/// </summary>
		/// <param name="roleAlias">The roles hrs alias</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles/groups, OrgUnits, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetGroupsForRoleByAlias(string roleAlias, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetGroupsForRole(Guid.Empty, roleAlias.ToUpper(), includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of groups for a specific service
		/// </summary>
		/// <param name="serviceId">The services hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to include related services/groups, OrgUnits, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetGroupsForService(Guid serviceId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetGroupsForService(serviceId, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of groups for a specific service
		/// </summary>
		/// <param name="serviceAlias">The services alias</param> 
		/// <param name="includeRelatedConcepts">Whether to include related services/groups, OrgUnits, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetGroupsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetGroupsForService(Guid.Empty, serviceAlias.ToUpper(), includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a specific role
		/// </summary>
		/// <param name="roleId">The roles hrs id</param> 
		/// <returns></returns>
        public DSSecurity GetRole(Guid roleId)
		{
            return this.SecurityDataFacade.GetRole(roleId, null);
		}


		/// <summary>
		/// Gets a specific role
		/// </summary>
		/// <param name="alias">The roles alias</param> 
		/// <returns></returns>
        public DSSecurity GetRoleByAlias(string alias)
		{
            // A null alias throws NullReferenceException from ToUpper.
            return this.SecurityDataFacade.GetRole(Guid.Empty, alias.ToUpper());
		}

		/// <summary>
		/// Gets the roles for a specific group
		/// </summary>
		/// <param name="groupId">The groups hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForGroup(Guid groupId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetRolesForGroup(groupId, null, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets the roles for a specific group
		/// </summary>
		/// <param name="groupAlias">The groups alias</param> 
		/// <param name="domainAlias">The groups domain</param>
		/// <param name="includeRelatedConcepts">Whether to include related roles, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts)
		{
            // A null groupAlias throws NullReferenceException. The domain alias is passed as
            // given.
            return this.SecurityDataFacade.GetRolesForGroup(Guid.Empty, groupAlias.ToUpper(), domainAlias, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets the roles for a specific user
		/// </summary>
		/// <param name="userId">The users hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForUser(Guid userId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetRolesForUser(userId, null, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets the roles for a specific user
		/// </summary>
		/// <param name="signature">The user's signature</param> 
		/// <param name="domainAlias">The alias of the users's domain</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForUserBySignature(string signature, string domainAlias, bool includeRelatedConcepts)
		{
            // The domain part of the signature is removed. The domain comes only from domainAlias.
            string shortName = Common.GetUserNameWithoutDomain(signature);
            return this.SecurityDataFacade.GetRolesForUser(Guid.Empty, shortName, domainAlias, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of roles for a specific service
		/// </summary>
		/// <param name="serviceId">The services hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForService(Guid serviceId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetRolesForService(serviceId, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of roles for a specific service
		/// </summary>
		/// <param name="serviceAlias">The services alias</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles, OrgUnitCategories or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForServiceByAlias(string serviceAlias, bool includeRelatedConcepts)
		{
            // A null serviceAlias throws NullReferenceException from ToUpper.
            return this.SecurityDataFacade.GetRolesForService(Guid.Empty, serviceAlias.ToUpper(), includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of roles for a specific OrgUnit
		/// </summary>
		/// <param name="orgUnitId">The users hrs id</param> 
		/// <param name="includeRelatedConcepts">Whether to include related roles/OrgUnits, OrgUnitCategories, OrgUnitTypes or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForOrgUnit(Guid orgUnitId, bool includeRelatedConcepts)
		{
            return this.SecurityDataFacade.GetRolesForOrgUnit(orgUnitId, null, null, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of roles for a specific OrgUnit
		/// </summary>
		/// <param name="orgUnitAlias">The OrgUnits alias</param> 
		/// <param name="domainAlias">The OrgUnits domain alias</param>
		/// <param name="includeRelatedConcepts">Whether to include related roles/OrgUnits, OrgUnitCategories, OrgUnitTypes or not</param> 
		/// <returns></returns>
        public DSSecurity GetRolesForOrgUnitByAlias(string orgUnitAlias, string domainAlias, bool includeRelatedConcepts)
		{
            // A null orgUnitAlias throws NullReferenceException. The domain alias is passed as
            // given.
            return this.SecurityDataFacade.GetRolesForOrgUnit(Guid.Empty, orgUnitAlias.ToUpper(), domainAlias, includeRelatedConcepts);
		}


		/// <summary>
		/// Gets a list of roles matching a specific filter
		/// </summary>
		/// <param name="aliasLike">The alias pattern</param> 
		/// <param name="nameLike">The name pattern</param> 
		/// <param name="descriptionLike">The description pattern</param> 
		/// <param name="condition">Whether to combine the filter criterias with an AND or OR operator</param> 
		/// <returns></returns>
        public DSSecurity GetRoles(string aliasLike, string nameLike, string descriptionLike, QueryCondition condition)
        {
            // A call with no criteria returns an empty set. GetAllRoles is the call for all roles.
            if (aliasLike == null && nameLike == null && descriptionLike == null)
                return new DSSecurity();

            bool and = condition == QueryCondition.And;

            // Only the alias filter is upper-cased.
            return this.SecurityDataFacade.GetRoles((aliasLike == null ? null : aliasLike.ToUpper()), nameLike, descriptionLike, and);
        }


		/// <summary>
		/// Gets all roles
		/// </summary>
		/// <returns></returns>
        public DSSecurity GetAllRoles()
        {
            // All filters are null, so this calls the data facade directly and gets every role.
            return this.SecurityDataFacade.GetRoles(null, null, null, false);
        }


		/// <summary>
		/// Gets a specific sevice
		/// </summary>
		/// <param name="serviceId">The services hrs id</param> 
		/// <returns></returns>
        public DSSecurity GetService(Guid serviceId)
		{
            return this.SecurityDataFacade.GetService(serviceId, null);
		}


		/// <summary>
		/// Gets a specific sevice
		/// </summary>
		/// <param name="alias">The services alias</param> 
		/// <returns></returns>
        public DSSecurity GetServiceByAlias(string alias)
		{
            // A null alias throws NullReferenceException from ToUpper.
            return this.SecurityDataFacade.GetService(Guid.Empty, alias.ToUpper());
		}
        #endregion
    }
}
