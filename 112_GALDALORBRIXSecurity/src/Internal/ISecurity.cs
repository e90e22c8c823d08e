/*
 * Declares the contract for a security store that covers users, groups, org units, roles,
 * services, org unit categories, data domains with their filters, schemes and items, login
 * sessions and an audit log, along with the search constants and enums that callers pass to it.
 * Most reads come in two forms, one keyed by Guid and one by alias, and return a DSSecurity; a few
 * return Guid arrays or a plain DataSet. The Create methods other than CreateFixedSessionForUser
 * return a Guid, and the Update, Delete, Add and Remove members identify records by Guid, some
 * also by alias. Aliases for users, groups and org units are paired with a domain alias, while
 * roles, services and categories are looked up by alias alone.
 */
using System;
using System.Data;


namespace GALDALOR.BRIX.Security.Internal
{
	/// <summary>
	/// Members are grouped by concept: id resolution, then org unit, category, user, group, role
	/// and service reads, then passwords and sessions, creation, update, deletion, link management,
	/// data domain and scheme access, and audit.
	/// </summary>
	public interface ISecurity 
	{
        /// <summary>
        /// The Get...Id members are the only ones that turn alias keys into the Guid keys that the
        /// Create, Update and link methods take. A user name alone is not enough; the domain alias
        /// must be passed with it.
        /// </summary>
        Guid GetUserId(string userName, string domainAlias);

        Guid GetGroupId(string groupAlias, string domainAlias);

        Guid GetRoleId(string roleAlias);

        Guid GetServiceId(string serviceAlias);

        Guid GetOrgUnitId(string orgUnitAlias, string domainAlias);

        Guid GetOrgUnitCategoryId(string alias);

        /// <summary>
        /// One pattern per org unit attribute, plus exact category, role and service aliases; the
        /// QueryCondition is the only argument here that is not a filter value. GetOrgUnits takes
        /// the same filters and returns full records instead of ids.
        /// </summary>
        Guid[] GetOrgUnitIds(string aliasLike, string nameLike, string descriptionLike, 
			string stationLike, string regionLike, string countryLike, string domainLike, 
			string externalSourceLike, string externalIdLike, string categoryAlias, 
			string roleAlias, string serviceAlias, string signatureLike, QueryCondition condition);

		/// <summary>
		/// Takes no filters, unlike GetOrgUnitIds above.
		/// </summary>
		Guid[] GetAllOrgUnitIds();

		/// <summary>
		/// Same filter list as GetOrgUnitIds, with two extra flags placed before the condition that
		/// choose whether groups and users are included in the result.
		/// </summary>
		DSSecurity GetOrgUnits(string aliasLike, string nameLike, string descriptionLike, string stationLike, 
			string regionLike, string countryLike, string domainLike, string externalSourceLike, 
			string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, 
			bool includeGroups, bool includeUsers, QueryCondition condition);

		DSSecurity GetAllOrgUnits(bool includeGroups, bool includeUsers);

		DSSecurity GetOrgUnit(Guid ouId, bool includeGroups, bool includeUsers);

        /// <summary>
        /// The alias form needs the domain alias as well as the org unit alias, just as
        /// GetOrgUnitId does.
        /// </summary>
        DSSecurity GetOrgUnitByAlias(string ouAlias, string domainAlias, bool includeGroups, bool includeUsers);

		/// <summary>
		/// From here on, relation reads come in Guid and alias pairs. Each takes a trailing bool
		/// named for the related records, either by naming one concept or by using
		/// includeRelatedConcepts.
		/// </summary>
		DSSecurity GetOrgUnitsForRole(Guid roleId, bool includeRole);

		DSSecurity GetOrgUnitsForOrgUnitCategory(Guid catId, bool includeRelatedConcepts);

        DSSecurity GetOrgUnitsForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts);

        DSSecurity GetOrgUnitsForRoleByAlias(string roleAlias, bool includeRole);

		DSSecurity GetOrgUnitsForService(Guid serviceId, bool includeRelatedConcepts);

		DSSecurity GetOrgUnitsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts);

        DSSecurity GetOrgUnitCategory(Guid catId);

        DSSecurity GetOrgUnitCategoryByAlias(string alias);

        DSSecurity GetAllOrgUnitCategories();

        DSSecurity GetOrgUnitCategoriesForRole(Guid roleId, bool includeRole);

        DSSecurity GetOrgUnitCategoriesForRoleByAlias(string alias, bool includeRole);

        DSSecurity GetOrgUnitCategoriesForOrgUnit(Guid ouId, bool includeOU);

        DSSecurity GetOrgUnitCategoriesForOrgUnitByAlias(string orgUnitAlias, string domainAlias, bool includeOU);

        /// <summary>
        /// Takes only patterns and no QueryCondition, unlike the other multi-pattern searches.
        /// </summary>
        DSSecurity GetOrgUnitCategories(string aliasLike, string nameLike, string descriptionLike);

        /// <summary>
        /// Users can be read by Guid, by signature, by signature within a domain, or by e-mail
        /// address; each of these takes the same includeGroups flag.
        /// </summary>
        DSSecurity GetUser(Guid userId, bool includeGroups);

        DSSecurity GetUserBySignature(string signature, bool includeGroups);

        DSSecurity GetUserByDomainAndSignature(string signature, string domain, bool includeGroups);

        DSSecurity GetUserByEMail(string eMail, bool includeGroups);

        /// <summary>
        /// orgUnitAlias and serviceAlias are arrays, so several org units and services can be
        /// given, but only one role alias. domainAlias is an exact value, not a pattern.
        /// </summary>
        DSSecurity GetUsers(string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, 
			string emailLike, string externalSourceLike, string externalIdLike, string domainAlias, 
			string[] orgUnitAlias, string roleAlias, string[] serviceAlias, bool includeGroups, QueryCondition condition);

		/// <summary>
		/// Uses a single nameLike instead of the separate last and first name patterns, and has no
		/// domain or org unit filter.
		/// </summary>
		DSSecurity GetUsersByOneName(string signatureLike, string nameLike, string descriptionLike, 
			string emailLike, string externalSourceLike, string externalIdLike, string roleAlias, 
            string[] serviceAlias, bool includeGroups, QueryCondition condition);

		/// <summary>
		/// The org unit and role filters here are patterns, not exact aliases as in GetUsers. The
		/// second flag separately controls whether groups and roles are included.
		/// </summary>
		DSSecurity GetUsersOfOUAndRole(string OUAliasLike, string OUStationLike, string roleAliasLike, 
			string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, 
			string externalSourceLike, string externalIdLike, bool includeGroups, bool includeGroupsAndRoles, QueryCondition condition);

		DSSecurity GetUsersForGroup(Guid groupId, bool includeGroup);

        DSSecurity GetUsersForGroupByAlias(string groupAlias, string domainAlias, bool includeGroup);

		DSSecurity GetUsersForRole(Guid roleId, bool includeRelatedConcepts);

        DSSecurity GetUsersForRoleByAlias(string roleAlias, bool includeRelatedConcepts);

		DSSecurity GetUsersForService(Guid serviceId, bool includeRelatedConcepts);

        DSSecurity GetUsersForServiceByAlias(string serviceAlias, bool includeRelatedConcepts);
		
		DSSecurity GetGroup(Guid groupId, bool includeUsers);

        DSSecurity GetGroupByAlias(string alias, string domainAlias, bool includeUsers);

        /// <summary>
        /// serviceAlias is an array here too, while roleAlias stays single.
        /// </summary>
        DSSecurity GetGroups(string aliasLike, string nameLike, string descriptionLike, string responsibleLike, string roleAlias, string[] serviceAlias, bool includeUsers, QueryCondition condition);

		DSSecurity GetGroupsForRole(Guid roleId, bool includeRelatedConcepts);

		DSSecurity GetGroupsForRoleByAlias(string roleAlias, bool includeRelatedConcepts);

		DSSecurity GetGroupsForService(Guid serviceId, bool includeRelatedConcepts);

		DSSecurity GetGroupsForServiceByAlias(string serviceAlias, bool includeRelatedConcepts);
		
		DSSecurity GetRole(Guid roleId);

        DSSecurity GetRoleByAlias(string alias);

        DSSecurity GetRolesForGroup(Guid groupId, bool includeRelatedConcepts);

        DSSecurity GetRolesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts);

        DSSecurity GetRolesForUser(Guid userId, bool includeRelatedConcepts);

        DSSecurity GetRolesForUserBySignature(string signature, string domainAlias, bool includeRelatedConcepts);

        DSSecurity GetRolesForService(Guid serviceId, bool includeRelatedConcepts);

        DSSecurity GetRolesForServiceByAlias(string serviceAlias, bool includeRelatedConcepts);

        DSSecurity GetRolesForOrgUnit(Guid orgUnitId, bool includeRelatedConcepts);

        DSSecurity GetRolesForOrgUnitCategory(Guid catId, bool includeRelatedConcepts);

        DSSecurity GetRolesForOrgUnitCategoryByAlias(string alias, bool includeRelatedConcepts);

        DSSecurity GetRolesForOrgUnitByAlias(string orgUnitAlias, string domainAlias, bool includeRelatedConcepts);

        DSSecurity GetRoles(string aliasLike, string nameLike, string descriptionLike, QueryCondition condition);

        DSSecurity GetAllRoles();
		
		DSSecurity GetService(Guid serviceId);

        DSSecurity GetServiceByAlias(string alias);

        DSSecurity GetServices(string aliasLike, string nameLike, string descriptionLike, string applicationLike, QueryCondition condition);

		DSSecurity GetAllServices();

        /// <summary>
        /// These three return a plain DataSet and take no arguments.
        /// </summary>
        DataSet GetAllStations();

        DataSet GetAllCountries();

        DataSet GetAllRegions();

		DSSecurity GetServicesForUser(Guid userId, bool includeGroups);

        DSSecurity GetServicesForUserBySignature(string signature, string domainAlias, bool includeGroups);

        DSSecurity GetServicesForGroup(Guid groupId, bool includeRelatedConcepts);

        DSSecurity GetServicesForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts);

        DSSecurity GetServicesForRole(Guid roleId, bool includeRelatedConcepts);

        DSSecurity GetServicesForRoleByAlias(string roleAlias, bool includeRelatedConcepts);
		
		/// <summary>
		/// The password comes before the signature, the reverse of SetPassword, where the user name
		/// and domain come first. Swapping the two still compiles because both are strings.
		/// </summary>
		bool ValidatePassword(string password, string signature);

        bool ValidateSignature(string signature, bool isInternal);

		/// <summary>
		/// Sessions are keyed by Guid. CreateSessionForUser returns that key, while
		/// CreateFixedSessionForUser takes a caller-chosen sessionId and returns nothing.
		/// </summary>
		DateTime GetSessionExpiryTime(Guid sessionId);

        string CheckLogin(Guid sessionId);

		/// <summary>
		/// userId is a string here, although users are identified by Guid elsewhere in this
		/// interface.
		/// </summary>
		Guid CreateSessionForUser(string userId, AuthProviderEnum provider, string providerUserId);

        void CreateFixedSessionForUser(string userId, AuthProviderEnum provider, string providerUserId, Guid sessionId);

		/// <summary>
		/// The change is given in whole minutes as an int.
		/// </summary>
		void ChangeExpiryTime(Guid sessionId, int minutesToAdd);
		
		string SetPassword(string userName, string domainAlias, string password);
		
		/// <summary>
		/// Takes a password string and returns a string.
		/// </summary>
		string DecryptPassword(string password);
		
		/// <summary>
		/// A scheme is created against a data domain id and a filter id, so both must already
		/// exist, for example from CreateDataDomain and CreateFilter.
		/// </summary>
		Guid CreateScheme(Guid domainId, Guid filterId, bool useFilters, bool required);
		
		Guid CreateItem(Guid domainId, string conceptId, string conceptName);

		/// <summary>
		/// Takes an SQL function name and body and a non-SQL function name and body as separate
		/// pairs, with a FilterTypeEnum value alongside them.
		/// </summary>
		Guid CreateFilter(Guid domainId, 
				string name, 
				string description, 
				string alias, string sqlFunctionName, 
				string functionName, string sqlFunctionBody, 
				string functionBody,
				FilterTypeEnum filterType,
				bool active);

        /// <summary>
        /// Gets the data domain id by alias.
        /// </summary>
        /// <param name="alias">Alias to get id of.</param>
        /// <returns>Id of the data domain, <see cref="Guid.Empty"/> if there is no data domain with that alias.</returns>
        Guid GetDataDomainId(string alias);

        /// <summary>
        /// Gets the filter id by alias.
        /// </summary>
        /// <param name="alias">Filter alias to get id of.</param>
        /// <returns>Id of the filter, <see cref="Guid.Empty"/> if there are no filter with that alias.</returns>
        Guid GetFilterId(string alias);

		Guid CreateDataDomain(
				string name, 
				string description,
				string alias,
				string conceptName,
				string conceptLocation,
				bool active);
		
		/// <summary>
		/// NewCreateOrgUnit below takes these same fifteen parameters in the same order, followed
		/// by three more for the admin user name, external source and external id.
		/// </summary>
		Guid CreateOrgUnit(string name, 
				string description, 
				string alias, 
				string externalSource, 
				string externalId,
				DateTime created,
				bool active, 
				string domainAlias, 
				string country, 
				string region, 
				string station, 
				string melvenixDomain, 
				VisibilityEnum visibility,
				string adminPassword,
				string adminEMail);

        Guid NewCreateOrgUnit(string name,
                string description,
                string alias,
                string externalSource,
                string externalId,
                DateTime created,
                bool active,
                string domainAlias,
                string country,
                string region,
                string station,
                string melvenixDomain,
                VisibilityEnum visibility,
                string adminPassword,
                string adminEMail,
                string adminUsername,
                string adminExternalSource,
                string adminExternalId);

        /// <summary>
        /// Creates an org unit category, the concept that the OrgUnitCategory reads and the
        /// category link methods work with.
        /// </summary>
        Guid CreateCategory(string name,
				string description,
				string alias);

        /// <summary>
        /// The first argument is the Guid of an existing org unit, so the org unit must be created
        /// or resolved before its groups.
        /// </summary>
        Guid CreateGroup(Guid orgUnitId,
				string name, 
				string description, 
				string alias, 
				string responsible,
				bool administrator,
				bool inheritRoles,
				bool active);
		
		/// <summary>
		/// Also starts with an org unit Guid. The password expiry date, the must-change flag and
		/// the never-expires flag are independent arguments, so callers must pass values for all
		/// three.
		/// </summary>
		Guid CreateUser(Guid orgUnitId,
				string lastName,
				string firstName,
				string description,
				string signature,
				string password,
				string externalSource,
				string externalId,
				string eMail,
				DateTime passwordExpires,
				bool mustChangePassword,
				bool passwordNeverExpires,
				string passwordQuestion,
				string passwordAnswer,
				bool active,
				bool system,
				VisibilityEnum visibility);
		
		Guid CreateRole(string name,
				string description,
				string alias,
				bool system);

		Guid CreateService(string name,
			string description,
			string alias,
			bool system,
			string application);
		
		/// <summary>
		/// Takes no arguments and returns a bool.
		/// </summary>
		bool UpdateAccessProcedures();

		/// <summary>
		/// Each Update method takes a DSSecurity holding the new values and the Guid of the record
		/// to change, and returns nothing.
		/// </summary>
		void UpdateGroupInDomain(DSSecurity ds, Guid groupInDomainId);
	
		void UpdateScheme(DSSecurity ds, Guid schemeId);
						
		void UpdateFilter(DSSecurity ds, Guid filterId);
		
		void UpdateDataDomain(DSSecurity ds, Guid domainId);
		
		void UpdateOrgUnit(DSSecurity ds, Guid orgUnitId);
		
		void UpdateUser(DSSecurity ds, Guid userId);
		
		void UpdateGroup(DSSecurity ds, Guid groupId);

		void UpdateRole(DSSecurity ds, Guid roleId);
		
		void UpdateCategory(DSSecurity ds, Guid catId);

		void UpdateService(DSSecurity ds, Guid serviceId);
		
		/// <summary>
		/// Scheme and item deletes take only a Guid. The other deletes also take an alias, and org
		/// unit, group and user deletes add a domain alias.
		/// </summary>
		bool DeleteScheme(Guid schemeId);
		
		bool DeleteItem(Guid itemId);
		
		bool DeleteFilter(Guid filterId, string alias);
			
		bool DeleteDataDomain(Guid domainId, string alias);
		
		bool DeleteOrgUnit(Guid orgUnitId, string orgUnitAlias, string domainAlias);
		
		bool DeleteGroup(Guid groupId, string groupAlias, string domainAlias);
		
		bool DeleteUser(Guid userId, string signature, string domainAlias);
		
		bool DeleteRole(Guid roleId, string alias);
		
		bool DeleteCategory(Guid catId, string alias);

		bool DeleteService(Guid serviceId, string alias);

		/// <summary>
		/// Link methods return bool. The plural forms take an array of target ids, and for org
		/// units and data domains they also take an array of role aliases.
		/// </summary>
		bool AddItemToScheme(Guid itemId, Guid schemeId);
		
		bool AddSchemeToCategory(Guid schemeId, Guid catId);
		
        bool AddSchemeToOrgUnit(Guid schemeId, Guid ouId);
		
		bool AddSchemeToGroup(Guid schemeId, Guid groupId);
		
		bool AddSchemeToRole(Guid schemeId, Guid roleId);

        bool AddSchemeToRoles(Guid schemeId, Guid[] roleIds);
		
		bool AddRoleToCategory(Guid roleId, string roleAlias, Guid categoryId, string categoryAlias);
			
		bool AddOrgUnitToCategory(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid categoryId, string categoryAlias);
		
		bool AddOrgUnitToRole(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid roleId, string roleAlias);

		bool AddOrgUnitToRoles(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid[] roleIds, string[] roleAliases);

		bool AddUserToGroup(Guid userId, Guid groupId);
		
		bool AddUserToGroups(Guid userId, Guid[] groupIds);

		bool AddGroupToRole(Guid groupId, Guid roleId);

		bool AddGroupToRoles(Guid groupId, Guid[] roleIds);

		bool AddRoleToService(Guid roleId, Guid serviceId);

		bool AddRoleToServices(Guid roleId, Guid[] serviceIds);

		bool AddDataDomainToCategory(Guid dataDomainId, string dataDomainAlias, Guid catId, string categoryAlias);

		bool AddDataDomainToOrgUnit(Guid dataDomainId, string dataDomainAlias, Guid ouId, string orgUnitAlias, string domainAlias);
		
		/// <summary>
		/// This is the only data domain link that takes an inheritAccess flag.
		/// </summary>
		bool AddDataDomainToGroup(Guid dataDomainId, string dataDomainAlias, Guid groupId, string groupAlias, string domainAlias, bool inheritAccess);

		bool AddDataDomainToRole(Guid dataDomainId, string dataDomainAlias, Guid roleId, string roleAlias);

        bool AddDataDomainToRoles(Guid dataDomainId, string dataDomainAlias, Guid[] roleIds, string[] roleAliases);

        /// <summary>
        /// Takes Guids only, whereas AddDataDomainToRole takes both an id and an alias, so a caller
        /// that holds only aliases must resolve them first.
        /// </summary>
        bool RemoveDataDomainFromRole(Guid domainId, Guid roleId);

        bool RemoveDataDomainFromRoles(Guid domainId, Guid[] roleIds);

        /// <summary>
        /// Unlike the role and group removals beside it, this takes ids and aliases, including the
        /// domain alias of the org unit.
        /// </summary>
        bool RemoveDataDomainFromOrgUnit(Guid dataDomainId, string dataDomainAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias);

        bool RemoveDataDomainFromGroup(Guid domainId, Guid groupId);
		
		bool RemoveItemFromScheme(Guid itemId, Guid schemeId);
		
		bool RemoveSchemeFromCategory(Guid schemeId, Guid catId);
		
        bool RemoveSchemeFromOrgUnit(Guid schemeId, Guid ouId);
		
		bool RemoveSchemeFromGroup(Guid schemeId, Guid groupId);
		
		bool RemoveSchemeFromRole(Guid schemeId, Guid roleId);

        bool RemoveSchemeFromRoles(Guid schemeId, Guid[] roleIds);
		
		bool RemoveDataDomainFromCategory(Guid dataDomainId, string dataDomainAlias, Guid catId, string categoryAlias);

		bool RemoveRoleFromCategory(Guid roleId, string roleAlias, Guid categoryId, string categoryAlias);
			
		bool RemoveOrgUnitFromCategory(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid categoryId, string categoryAlias);
		
		bool RemoveOrgUnitFromRole(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid roleId, string roleAlias);

		bool RemoveOrgUnitFromRoles(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid[] roleIds, string[] roleAliases);

		bool RemoveUserFromGroup(Guid userId, Guid groupId);
		
		bool RemoveUserFromGroups(Guid userId, Guid[] groupIds);
		
		bool RemoveGroupFromRole(Guid groupId, Guid roleId);

		bool RemoveGroupFromRoles(Guid groupId, Guid[] roleIds);

		bool RemoveRoleFromService(Guid roleId, Guid serviceId);

		bool RemoveRoleFromServices(Guid roleId, Guid[] serviceIds);
		
		/// <summary>
		/// Gives a group access to items of a data domain by concept id;
		/// RemoveItemAccessForGroupByAlias below takes no concept ids, only the group and data
		/// domain.
		/// </summary>
		bool SetItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, string[] conceptIds);

		bool RemoveItemAccessForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias);

		/// <summary>
		/// Guid form of the pair above, taking the group id and the data domain id.
		/// </summary>
		bool SetItemAccessForGroup(Guid groupId, Guid domainId, string[] conceptIds);

		bool RemoveItemAccessForGroup(Guid groupId, Guid domainId);

		/// <summary>
		/// Takes a data domain id and an org unit id and returns nothing.
		/// </summary>
		void InheritAllSchemesFromOuToGroups(Guid domainId, Guid ouId);

		DSSecurity GetAllDataDomains();

		DSSecurity GetDataDomainsForCategory(Guid categoryId, bool includeRelatedConcepts);

		DSSecurity GetDataDomainsForCategoryByAlias(string categoryAlias, bool includeRelatedConcepts); 

		DSSecurity GetDataDomainsForOrgUnit(Guid ouId, bool includeRelatedConcepts);

        DSSecurity GetDataDomainsForOrgUnitByAlias(string ouAlias, string domainAlias, bool includeRelatedConcepts);

        DSSecurity GetDataDomainsForGroup(Guid groupId, bool includeRelatedConcepts);

        DSSecurity GetDataDomainsForGroupByAlias(string groupAlias, string domainAlias, bool includeRelatedConcepts);

        /// <summary>
        /// Two separate flags control whether filters and schemes are included.
        /// </summary>
        DSSecurity GetDataDomain(Guid domainId, bool includeFilters, bool includeSchemes);

		DSSecurity GetDataDomainByAlias(string domainAlias, bool includeFilters, bool includeSchemes);

		DSSecurity GetScheme(Guid schemeId, bool includeRoles);

		DSSecurity GetFilter(Guid filterId);
		
		DSSecurity GetFilterByAlias(string alias);

		/// <summary>
		/// Needs both the category id and the data domain id, so schemes are read per category
		/// within one data domain.
		/// </summary>
		DSSecurity GetSchemesForCategory(Guid catId, Guid domainId, bool includeRoles);
		
		/// <summary>
		/// Here domainAlias stands in the place of the Guid form's domainId. In the org unit and
		/// group variants below, the data domain is named by dataDomainAlias, and domainAlias goes
		/// with the org unit or group alias.
		/// </summary>
		DSSecurity GetSchemesForCategoryByAlias(string catAlias, string domainAlias, bool includeRoles);

        DSSecurity GetSchemesForOrgUnit(Guid ouId, Guid domainId, bool includeRoles);

        DSSecurity GetSchemesForOrgUnitByAlias(string ouAlias, string domainAlias, string dataDomainAlias, bool includeRoles);

        DSSecurity GetSchemesForGroup(Guid groupId, Guid domainId, bool includeRoles);

        DSSecurity GetSchemesForGroupByAlias(string groupAlias, string domainAlias, string dataDomainAlias, bool includeRoles);
		
		// Checks if the user has access to this itemId
		bool HasAccessToItem(DSSecurity ds, 
							string Signature,
							string DomainAlias,
							string DataDomainAlias,
							string ServiceAlias,
							string ItemId);

		/// <summary>
		/// The subject is given by signature, group alias and org unit alias alongside a domain
		/// alias, all as strings, and the data domain by alias.
		/// </summary>
		DSSecurity GetServicesForItem(
			string signature,
			string groupAlias,
			string ouAlias,
			string domainAlias,
			string dataDomainAlias,
			string itemId);
		
		/// <summary>
		/// Takes an array of item ids and an ignoreItemIds flag.
		/// </summary>
		DSSecurity GetServicesForItems(
			string signature,
			string groupAlias,
			string ouAlias,
			string domainAlias,
			string dataDomainAlias,
			string[] itemIds,
			bool ignoreItemIds);

		DSSecurity GetItemsForService(
			string signature,
			string groupAlias,
			string ouAlias,
			string domainAlias,
			string dataDomainAlias,
			string serviceAlias);
		
		/// <summary>
		/// Takes an array of service aliases; andOperator is the flag that sets how they are
		/// combined.
		/// </summary>
		DSSecurity GetItemsForServices(
			string signature,
			string groupAlias,
			string ouAlias,
			string domainAlias,
			string dataDomainAlias,
			string[] serviceAlias,
			bool andOperator);

		/// <summary>
		/// Completes the role reads for data domains and schemes; the scheme form has no alias
		/// variant.
		/// </summary>
		DSSecurity GetRolesForDataDomain(Guid domainId, bool includeRelatedConcepts);

		DSSecurity GetRolesForDataDomainByAlias(string domainAlias, bool includeRelatedConcepts);

		DSSecurity GetRolesForScheme(Guid schemeId, bool includeRelatedConcepts);

		// audit
		void AddAuditLogEntry(AuditOperationEnum operation, 
			AuditedObjectEnum auditedObject, 
			string objectName,
			Guid guid1,
			Guid guid2,
			string value,
            string application);

		/// <summary>
		/// Audit entries can be read all at once, from a DateTime, from a byte-array timestamp, the
		/// newest for one operation, by filtered search, or one at a time by Guid.
		/// </summary>
		DSSecurity GetAllAuditLogEntries();

		DSSecurity GetAuditLogEntriesFromDateTime(DateTime fromDateTime);
	
		/// <summary>
		/// The timestamp is a raw byte array, unlike the DateTime used by the previous method.
		/// </summary>
		DSSecurity GetAuditLogEntriesFromTstamp(byte[] fromTstamp);

		DSSecurity GetNewestAuditLogEntry(AuditOperationEnum operation);
	
		/// <summary>
		/// operationEqual and auditedObjectEqual are ints, while AddAuditLogEntry takes
		/// AuditOperationEnum and AuditedObjectEnum, so callers must cast the enum values.
		/// andCondition is the flag that sets how the criteria are combined.
		/// </summary>
		DSSecurity GetAuditLogEntries(
			byte[] TstampGT,
			DateTime logTimeGT,
			int operationEqual,
			int auditedObjectEqual,
			string objectNameLike,
			Guid guid1Equal,
			Guid guid2Equal,
			string valueLike,
            string applicationLike,
			bool andCondition);

		/// <summary>
		/// Looks up one entry by its Guid.
		/// </summary>
		DSSecurity GetAuditLogEntry(Guid OID);
    }



	/// <summary>
	/// Holds only const strings and no instance state. C# compiles const values into the assemblies
	/// that use them, so any change here only takes effect after those callers are rebuilt.
	/// </summary>
	public struct SecuritySearchCriteria
	{
		// This struct is used by methods where you can specify a search condition on properties. 
		// Using properties in search criteria is better than using literals as the search criteria
		// is type checked at compile time. 

		public const String UserFirstName      = "CUser.mFirstName";
		/// <summary>
		/// Each value has a dotted form, a prefix for the entity followed by an m-prefixed member
		/// name; new criteria should keep that shape.
		/// </summary>
		public const String UserLastName       = "CUser.mLastName";
		public const String UserSignature      = "CUser.mSignature";
        public const String UserEmail          = "CUser.mEMail";
		public const String UserDescription    = "CUser.mDescription";
		public const String UserExternalSource = "CUser.mExternalSource";
        public const String UserExternalId = "CUser.mExternalId";

		/// <summary>
		/// Groups expose four criteria, including the responsible person, which matches the
		/// responsibleLike filter of GetGroups.
		/// </summary>
		public const String GroupName          = "CGroup.mName";
		public const String GroupResponsible   = "CGroup.mResponsible";
		public const String GroupAlias         = "CGroup.mAlias";
		public const String GroupDescription   = "CGroup.mDescription";

		/// <summary>
		/// Roles and services offer only an alias criterion here, even though GetRoles and
		/// GetServices also take name and description patterns.
		/// </summary>
		public const String RoleAlias          = "CRole.mAlias";
		
		public const String ServiceAlias       = "CService.mAlias";

		/// <summary>
		/// For external ids, org units use abbreviated names (OrgUnitExtId, OrgUnitExtSource),
		/// while users spell them out (UserExternalId).
		/// </summary>
		public const String OrgUnitAlias       = "COrgUnit.mAlias";
		public const String OrgUnitName        = "COrgUnit.mName";
		public const String OrgUnitCountry     = "COrgUnit.mCountry";
		public const String OrgUnitStation     = "COrgUnit.mStation";
		public const String OrgUnitRegion      = "COrgUnit.mRegion";
		public const String OrgUnitExtId       = "COrgUnit.mExternalId";
		public const String OrgUnitExtSource   = "COrgUnit.mExternalSource";		
	}



	/// <summary>
	/// The explicit values keep each state's integer fixed even if the members are reordered.
	/// </summary>
	public enum TransactionState
	{
	    Active     = 0,	// XA transaction is active
	    Committed  = 1,	// XA transaction has committed
	    Rolledback = 2,	// XA transaction has rolled back
	}

    /// <summary>
    /// Taken by CreateOrgUnit and CreateUser. The values rise from Hidden through internal-only to
    /// visible to all, and being explicit they keep their integers if the members are reordered.
    /// </summary>
    public enum VisibilityEnum
    {
        Hidden = 0,
        VisibleInternalOnly = 1,
        VisibleToAll = 2,
    }
} 
