/*
 * Declares the single contract through which the security data-access classes read and write the
 * security store. Lookups turn aliases into Guids, and queries return the typed DSSecurity set, a
 * plain DataSet or an IDataReader. Yes/no membership checks, data-domain inheritance and removal,
 * deletes, sessions, audit logging and filter-procedure maintenance are covered too. Many members
 * accept both a Guid and an alias for the same object, so a caller can identify it either way.
 * Writes arrive either as a whole DSSecurity through the two commit methods or as single targeted
 * Add, Remove, Inherit and Delete calls.
 */
using System;
using System.Collections;
using System.Data;

namespace GALDALOR.BRIX.Security.Internal.DA
{
	/// <summary>
	/// The interface between the Security DA classes and the store procedures in the database.
	/// </summary>
	public interface ISecurityDF
	{
		/// <summary>
		/// Commits a ds of changes to the database.
		/// </summary>
		/// <param name="ds">The security ds to commit.</param>
		void CommitImport(DSSecurity ds);
		/// <summary>
		/// Takes the same DSSecurity shape as CommitImport, so one data set can be handed to either
		/// commit path.
		/// </summary>
		void CommitChanges(DSSecurity ds);
		/// <summary>
		/// Each lookup maps a text key to a Guid. Org units, users and groups also need a domain
		/// alias, so their key alone does not pick out one object here.
		/// </summary>
		Guid GetOrgUnitCategoryId(string alias);
		Guid GetDomainId(string alias);
		Guid GetOrgUnitId(string alias, string domainAlias);
		Guid GetUserId(string signature, string domainAlias);
		Guid GetGroupId(string alias, string domainAlias);
		Guid GetFilterId(string alias);
		Guid GetDataDomainId(string alias);
		Guid GetRoleId(string alias);
		Guid GetServiceId(string alias);
		DSSecurity GetOrgUnitCategoriesForRole(Guid roleId, string alias, bool includeRelatedConcepts);
		DSSecurity GetOrgUnitCategoriesForOrgUnit(Guid ouId, string alias, string domainAlias, bool includeRelatedConcepts);
		/// <summary>
		/// Parameters ending in Like are the search values. On overloads that have it, andCondition
		/// selects how several of them are combined.
		/// </summary>
		DSSecurity GetOrgUnitCategories(string aliasLike, string nameLike, string descriptionLike);
		DSSecurity GetOrgUnitCategory(Guid catId, string alias);
		DSSecurity GetDomain(Guid domainId, string alias);
		DSSecurity GetRolesForOrgUnitCategory(Guid catId, string alias, bool includeRelatedConcepts);
		DSSecurity GetRolesForOrgUnitCategories(Guid[] catIds, bool includeRelatedConcepts);
		DSSecurity GetOrgUnitsForOrgUnitCategory(Guid catId, string alias, bool includeDomains);
		DSSecurity GetOrgUnit(Guid ouId, string alias, string domainAlias, bool includeGroups, bool includeUsers, bool includeDataAccess);
		/// <summary>
		/// Takes the same search values as GetOrgUnits but has no include flags and yields only the
		/// matching ids, not a filled data set.
		/// </summary>
		Guid[] GetOrgUnitIds(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool andCondition);
		DSSecurity GetOrgUnits(string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike, bool includeGroups, bool includeUsers, bool andCondition);
		DSSecurity GetOrgUnitsForDomain(string domainAlias, bool includeGroups, bool includeUsers);
		DSSecurity GetOrgUnitsForRole(Guid roleId, string alias, bool includeRelatedConcepts);
		DSSecurity GetOrgUnitsForService(Guid serviceId, string alias, bool includeRelatedConcepts);
		DSSecurity GetUser(Guid uId, string domainAlias, string ouAlias, string signature, string eMail, bool includeGroups);
		/// <summary>
		/// Hands back a forward-only reader together with the command that produced it through the
		/// out parameter. The caller therefore holds both objects and can dispose of them once
		/// reading ends.
		/// </summary>
		IDataReader GetUserReader(Guid uId, string domainAlias, string ouAlias, string signature, string eMail, bool includeGroups, out IDbCommand command);
		/// <summary>
		/// Membership and access checks answer with a bool and take an id and a text key for each
		/// of the two objects involved.
		/// </summary>
		bool IsUserInRole(Guid userId, string signature, Guid roleId, string alias);
		bool IsOrgUnitInCategory(Guid ouId, string ouAlias, Guid categoryId, string categoryAlias);
		bool HasOrgUnitAccessToDataDomain(Guid ouId, string ouAlias, Guid domainId, string domainAlias);
		bool HasUserAccessToService(Guid userId, string signature, Guid serviceId, string alias);
		DSSecurity GetUsersForRole(Guid roleId, string alias, bool includeRelatedConcepts);
		DSSecurity GetUsersForService(Guid serviceId, string alias, bool includeRelatedConcepts);
		DSSecurity GetGroup(Guid groupId, string alias, string domainAlias, bool includeUsers);
		DSSecurity GetGroups(string aliasLike, string nameLike, string descriptionLike, string responsibleLike, bool includeUsers, bool andCondition);
		DSSecurity GetGroupsForRole(Guid roleId, string alias, bool includeRelatedConcepts);
		DSSecurity GetGroupsForService(Guid serviceId, string alias, bool includeRelatedConcepts);
		DSSecurity GetRole(Guid roleId, string alias);
		DSSecurity GetRolesForService(Guid serviceId, string alias, bool includeRelatedConcepts);
		DSSecurity GetRolesForOrgUnit(Guid orgUnitId, string alias, string domainAlias, bool includeRelatedConcepts);
		/// <summary>
		/// The first GetUsers overload splits the name into last and first parts and adds domain,
		/// org unit, role and service filters. Org units can be matched against several aliases at
		/// once.
		/// </summary>
		DSSecurity GetUsers(string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, string domainAlias, string[] orgUnitAlias, string roleAlias, string serviceAlias, bool includeGroups, bool andCondition);
		/// <summary>
		/// Narrower overload with a single nameLike value and no domain, org unit, role or service
		/// filters.
		/// </summary>
		DSSecurity GetUsers(string signatureLike, string nameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, bool includeGroups, bool andCondition);
		/// <summary>
		/// Carries two include flags, includeGroups and includeGroupsAndRoles, which the caller
		/// sets independently.
		/// </summary>
		DSSecurity GetUsersOfOUAndRole(string OUAliasLike, string OUStationLike, string roleAliasLike, string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike, bool includeGroups, bool includeGroupsAndRoles, bool andCondition);
		DSSecurity GetUsersForGroup(Guid groupId, string alias, string domainAlias, bool includeRelatedConcepts);
		DSSecurity GetRoles(string aliasLike, string nameLike, string descriptionLike, bool andCondition);
		DSSecurity GetService(Guid serviceId, string alias);
		DSSecurity GetServices(string aliasLike, string nameLike, string descriptionLike, string applicationLike, bool andCondition);
		DSSecurity GetDomains();
		/// <summary>
		/// Follows the same reader-plus-command pattern as GetUserReader.
		/// </summary>
		IDataReader GetDomainsReader(out IDbCommand command);
		/// <summary>
		/// Countries, stations and regions come back as an untyped DataSet rather than DSSecurity.
		/// </summary>
		DataSet GetCountries();
		DataSet GetStations();
		DataSet GetRegions();
		DSSecurity GetRolesForGroup(Guid groupId, string alias, string domainAlias, bool includeRelatedConcepts);
		DSSecurity GetRolesForUser(Guid userId, string signature, string domainAlias, bool includeRelatedConcepts);
		DSSecurity GetServicesForUser(Guid userId, string signature, string domainAlias, bool includeGroups);
		DSSecurity GetServicesForGroup(Guid groupId, string alias, string domainAlias, bool includeRelatedConcepts);
		DSSecurity GetServicesForRole(Guid roleId, string alias, bool includeRelatedConcepts);

		DSSecurity GetSchemesForOrgUnit(Guid orgUnitId, string alias, string domainAlias, Guid domainId, string dataDomainAlias, bool includeRoles, bool includeItems);
		DSSecurity GetSchemesForGroup(Guid groupId, string alias, string domainAlias, Guid domainId, string dataDomainAlias, bool includeRoles, bool includeItems);
		DSSecurity GetSchemesForCategory(Guid categoryId, string alias, Guid domainId, string domainAlias, bool includeRoles, bool includeItems);
		/// <summary>
		/// Identifies the item by a string id. The subject can be given by signature, group alias
		/// or org unit alias, each within a domain and a data domain.
		/// </summary>
		DSSecurity GetServicesForItem(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string itemId);
		/// <summary>
		/// Plural form of GetServicesForItem that takes an array of item ids. The ignoreItemIds
		/// flag is passed alongside the array.
		/// </summary>
		DSSecurity GetServicesForItems(string signature, string groupAlias, string ouAlias, string domainAlias, string dataDomainAlias, string[] itemIds, bool ignoreItemIds);

		DSSecurity GetDataDomains();
		DSSecurity GetDataDomainsForCategory(Guid categoryId, string categoryAlias, bool includeRelatedConcepts);
		DSSecurity GetDataDomainsForOrgUnit(Guid ouId, string ouAlias, string domainAlias, bool includeRelatedConcepts);
		DSSecurity GetDataDomainsForGroup(Guid groupId, string groupAlias, string domainAlias, bool includeRelatedConcepts);

		DSSecurity GetDataDomain(Guid domainId, string domainAlias, bool includeFilters, bool includeSchemes);
		DSSecurity GetScheme(Guid schemeId, bool includeRoles, bool includeItems);
		DSSecurity GetFilter(Guid filterId, string filterAlias);
		DSSecurity GetDataItem(Guid itemId);

		/// <summary>
		/// The two category-level inheritance calls return an int. The data-domain link operations
		/// that follow return nothing.
		/// </summary>
		int InheritDataDomainForCategory(Guid domainId, string domainAlias, Guid categoryId, string categoryAlias);
		int RemoveInheritedDataDomainForCategory(Guid domainId, string domainAlias, Guid categoryId, string categoryAlias);
		void RemoveDataDomainFromCategory(Guid domainId, string domainAlias, Guid categoryId, string categoryAlias);
		/// <summary>
		/// Inheritance runs from category to org unit and from org unit to groups. Each step has a
		/// matching RemoveInherited call taking the same kind of identifiers.
		/// </summary>
		void InheritDataDomainFromCategoryToOU(Guid domainId, string dataDomainAlias, Guid categoryId, string categoryAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias);
		void RemoveInheritedDataDomainForCategoryFromOU(Guid domainId, string dataDomainAlias, Guid categoryId, string categoryAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias);
		void InheritDataDomainFromOUToGroups(Guid domainId, string domainAlias, Guid orgUnitId, string orgUnitAlias, Guid groupId, string groupAlias);
		void RemoveInheritedDataDomainForOUFromGroups(Guid domainId, string dataDomainAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias);
		/// <summary>
		/// Org units are passed as a Guid array and an alias array side by side.
		/// </summary>
		void RemoveRolesFromDataDomain(Guid domainId, string dataDomainAlias, Guid[] orgUnitIds, string[] orgUnitAliases);
		
		/// <summary>
		/// Every delete takes the object's Guid and alias. Users, groups and org units also take a
		/// domain alias, matching their lookups.
		/// </summary>
		void DeleteUser(Guid userId, string signature, string domainAlias);
		void DeleteGroup(Guid groupId, string alias, string domainAlias);
		void DeleteOrgUnit(Guid orgUnitId, string alias, string domainAlias);
		void DeleteRole(Guid roleId, string alias);
		void DeleteDataDomain(Guid domainId, string alias);
		void DeleteCategory(Guid categoryId, string alias);
		void DeleteService(Guid serviceId, string alias);
		void DeleteFilter(Guid filterId, string alias);

		// Sessions
		Guid CreateSessionForUser(string userId, AuthProviderEnum provider, string providerUserId);
		/// <summary>
		/// Unlike CreateSessionForUser, which returns a new session Guid, this variant takes the
		/// session id from the caller and returns nothing.
		/// </summary>
		void CreateFixedSessionForUser(string userId, AuthProviderEnum provider, string providerUserId, Guid sessionId);
		/// <summary>
		/// Returns a string for the given session id. ChangeExpiryTime moves the expiry by a whole
		/// number of minutes.
		/// </summary>
		string CheckSession(Guid sessionId);
		DateTime GetSessionExpiryTime(Guid sessionId);
		void ChangeExpiryTime(Guid sessionId, int minutesToAdd);
		
		// audit log
		void AddAuditLogEntry(AuditOperationEnum operation, AuditedObjectEnum auditedObject, string objectName, Guid guid1, Guid guid2, string value, string application);
		/// <summary>
		/// Takes the target row and the changed row as a pair. The create variant takes one row,
		/// and the delete and relation variants take a whole DataTable plus a user name.
		/// </summary>
		void AddAuditLogEntryForUpdateObject(DataRow targetDr, DataRow dr);
		void AddAuditLogEntryForCreateObject(DataRow dr);
		void AddAuditLogEntryForDeleteObject(DataTable dt, string userName);
		void AddAuditLogEntryForCreateRelation(DataTable dt, string userName);
		void AddAuditLogEntryForDeleteRelation(DataTable dt, string userName);
		/// <summary>
		/// Filters are named by suffix: GT on the byte-array stamp and the log time, Equal on the
		/// integer codes and Guids, and Like on the text fields. They are combined according to
		/// andCondition.
		/// </summary>
		DSSecurity GetAuditLogEntries(byte[] TstampGT, DateTime logTimeGT, int operationEqual, int auditedObjectEqual, string objectNameLike, Guid guid1Equal, Guid guid2Equal, string valueLike, string applicationLike, bool andCondition);
		/// <summary>
		/// Selects by operation only and yields a DSSecurity.
		/// </summary>
		DSSecurity GetNewestAuditLogEntry(AuditOperationEnum operation);
		DSSecurity GetAuditLogEntry(Guid OID);

		// DataDomainAdmin
		DSSecurity GetRolesForDataDomain(Guid domainId, string domainAlias, bool includeRelatedConcepts);
		DSSecurity GetRolesForScheme(Guid schemeId, bool includeRelatedConcepts);
		/// <summary>
		/// Receives the filter definitions as an untyped ArrayList, so the element type is not
		/// fixed by this contract. It reports the outcome as a bool.
		/// </summary>
		bool UpdateAccessProcedures(ArrayList filterDefinitions);
		bool DeleteFilterProcedures(string spNam);
		/// <summary>
		/// Takes a procedure name and body plus a newSP flag that separates creating a procedure
		/// from replacing one. It returns a bool like the delete call above it.
		/// </summary>
		bool UpdateFilterProcedures(string spName, string spBody, bool newSP);

		/// <summary>
		/// Roles are given as parallel Guid and alias arrays, as in RemoveRolesFromDataDomain.
		/// </summary>
		void AddRolesToCategory(Guid categoryId, string alias, Guid[] roleIds, string[] roleAliases);
		void RemoveRolesFromCategory(Guid categoryId, string alias, Guid[] roleIds, string[] roleAliases);
		/// <summary>
		/// Org units are named by Guid, alias and domain alias, and categories by Guid and alias.
		/// </summary>
		void AddOrgUnitToCategory(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid categoryId, string categoryAlias);
		void RemoveOrgUnitFromCategory(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid categoryId, string categoryAlias);
		void AddOrgUnitToRoles(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid[] roleIds, string[] roleAlias);
		void RemoveOrgUnitFromRoles(Guid orgUnitId, string orgUnitAlias, string domainAlias, Guid[] roleIds, string[] roleAlias);
		/// <summary>
		/// Takes no arguments and returns nothing, so no scope can be chosen by the caller.
		/// </summary>
		void TruncateDatabase();
	}
}
