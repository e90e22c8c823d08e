/*
 * Provides lookup, listing and save operations for roles and categories, plus saves for domains,
 * groups, org units and the role-to-service link, each backed by BRIXSecurityServices calls. Each
 * entry point checks the caller's security roles through IsInRole before contacting the service,
 * and hands failures to HandleNoAccessToRoles or HandleNoAccessToObject. The SOAP authentication
 * header is set from SecuritySoapHeader before every service call. Lookups try the lazily created
 * _roles and _categories caches first and add anything built from a response to them, so later
 * lookups and listings reuse the same objects. Saves send one element built from the object and
 * throw ApplicationException when the returned oid differs from the sent one.
 */
#region Namespaces
using System;
using System.Xml.Serialization;
using System.Web.Services;
using System.Reflection;
using System.Globalization;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
#endregion

namespace GALDALOR.BRIX.Security {
	/// <summary>
	/// BRIXSecurityManagerClient implements the functionality provided in 
	/// <see cref="BRIXSecurityManagerBase" />. It is the clients interface
	/// to BRIX Security Services.
	/// </summary>
	public partial class BRIXSecurityManagerClient : BRIXSecurityManagerBase {

		#region Internal methods implmenting BRIXSecurityManagerBase

		/// <summary>
		/// Looks a role up by its OID. The private overload treats Guid.Empty as "no id" and the
		/// alias is null here, so such a call would find nothing in the cache and send a request
		/// with neither oid nor alias; the argument check runs before that can happen.
		/// </summary>
		public override BRIXRole GetRole(Guid roleId) {
			// Names this method for argument and access errors, from the declaring type's full
			// name plus the method name, e.g.
			// GALDALOR.BRIX.Security.BRIXSecurityManagerClient.GetRole; most methods below build
			// it the same way.
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgGuidNotEmpty(roleId, "roleId", source);
			return GetRole(roleId, null, null);
		}

		/// <summary>
		/// Looks a role up by alias, passing Guid.Empty so that the private overload takes its
		/// alias branch.
		/// </summary>
		public override BRIXRole GetRole(String roleAlias) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNullOrEmpty(roleAlias, "roleAlias", source);
			return GetRole(Guid.Empty, roleAlias, null);
		}

		/// <summary>
		/// Shared lookup: a cache hit is returned as is. On a miss, the role is built from
		/// roleElement when one is supplied, otherwise fetched from the service; a newly built role
		/// is added to _roles before returning.
		/// </summary>
		private BRIXRole GetRole(Guid roleId, String roleAlias, role roleElement) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			// Either ViewRoles or ViewServices is enough to read a single role.
			if (!IsInRole(SecurityRoleConstant.ViewRoles) && !IsInRole(SecurityRoleConstant.ViewServices)) {
				HandleNoAccessToRoles(source, new String[] { SecurityRoleConstant.ViewRoles, SecurityRoleConstant.ViewServices });
			}

			BRIXRole ret = null;

			// The cache is created on first use and owned by this client.
			if (_roles == null) _roles = new BRIXRoleCollection(this);
			// When both an id and an alias are given, the id wins and the alias is ignored, both
			// here and when building the request.
			if (!roleId.Equals(Guid.Empty))
				ret = _roles.FindByOID(roleId);
			else if (!String.IsNullOrEmpty(roleAlias))
				ret = _roles.FindByAlias(roleAlias);

			// Null means a cache miss, or an id and alias that were both empty.
			if (ret == null) {
				if (roleElement != null) {
					// A supplied element is turned into a role without any service call.
					ret = BRIXRole.CreateClass(this, roleElement);
				}
				else {
					//Call Webservice to get information about role
					BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
					// Only one of oid or alias is filled, matching the cache search above.
					lookupRequest request = new lookupRequest();
					if (!roleId.Equals(Guid.Empty))
						request.oid = new String[] { roleId.ToString() };
					else if (!String.IsNullOrEmpty(roleAlias))
						request.alias = new String[] { roleAlias };

					roleResponse response = BRIXSecurityServices.GetRole(request);
					// Only a response holding exactly one role is accepted; zero or several leave
					// ret null, so nothing is cached and null is returned.
					if (response.role != null && response.role.Length == 1) {
						UpdateAuthenticationResult();
						role element = response.role[0];
						ret = BRIXRole.CreateClass(this, element);
					}
				}

				//Add new created items to the _roles collection
				if (ret != null)
					if (!_roles.Contains(ret))
						_roles.AddInternal(ret);
			}

			return ret;
		}

		/// <summary>
		/// Lists all roles the service reports, without a service filter.
		/// </summary>
		public override BRIXRoleCollection GetRoles() {
			return GetRolesInternal(null);
		}

		/// <summary>
		/// Lists the roles attached to one service; the null check keeps this from silently turning
		/// into the unfiltered listing.
		/// </summary>
		internal override BRIXRoleCollection GetRoles(BRIXService service) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(service, "service", source);
			return GetRolesInternal(service);
		}

		/// <summary>
		/// Fetches the roles either for one service or for all, merges unseen ones into the _roles
		/// cache, and returns a fresh collection holding the cached instances.
		/// </summary>
		private BRIXRoleCollection GetRolesInternal(BRIXService service) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			// Without ViewRoles the ViewRoles-only handler below is reached whatever the service
			// argument; with a service and without ViewServices, the two-role handler is called
			// first.
			if (!IsInRole(SecurityRoleConstant.ViewRoles)) {
				if (service != null && !IsInRole(SecurityRoleConstant.ViewServices)) {
					HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.ViewRoles, SecurityRoleConstant.ViewServices });
				}
				HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.ViewRoles });
			}

			// The returned collection is owned by the service when one is given, otherwise it is
			// created without an owner; it is separate from the _roles cache.
			BRIXRoleCollection tmpRet = null;
			if (service != null)
				tmpRet = new BRIXRoleCollection(service);
			else
				tmpRet = new BRIXRoleCollection();

			if (_roles == null)
				_roles = new BRIXRoleCollection(this);

			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			//Call Webservice to get roles for the service passed as argument
			lookupRequest request = new lookupRequest();
			role[] roleArray = null;
			// For a service, the service itself is fetched by OID with the "roles" response group,
			// and its roles array is read from the single service returned.
			if (service != null) {
				request.oid = new string[] { service.OID.ToString() };
				request.responseGroup = new string[] { "roles" };
				serviceResponse response = BRIXSecurityServices.GetService(request);
				if (response.service != null && response.service.Length == 1) {
					UpdateAuthenticationResult();
					service serviceElement = response.service[0];
					roleArray = serviceElement.roles;
				}
			}
			else {
				// With no service, the role endpoint is queried with the alias "*"; here the
				// authentication result is updated without checking how many roles came back.
				request.alias = new String[] { "*" };
				roleResponse response = BRIXSecurityServices.GetRole(request);
				UpdateAuthenticationResult();
				roleArray = response.role;
			}

			// A null array, such as from a service response without exactly one service, yields an
			// empty collection.
			if (roleArray != null) {
				//Loop through all roles in the array and extract roles that 
				//are not loaded in the local cache existing and extract all roles to the correct collection.
				foreach (role element in roleArray) {
					// Roles are matched by OID; an oid string that is not a valid GUID makes the
					// Guid constructor throw FormatException.
					Guid oid = new Guid(element.oid);
					BRIXRole role = _roles.FindByOID(oid);
					if (role == null) {
						//Create a new role and add it to the internal role collection.
						role = BRIXRole.CreateClass(this, element);
						if (role != null)
							if (!_roles.Contains(role))
								_roles.AddInternal(role);
					}

					//Add either new loaded or from local cache to the return collection.
					if (tmpRet != null)
						if (!tmpRet.Contains(role))
							tmpRet.AddInternal(role);
				}
			}

			return tmpRet;
		}

		/// <summary>
		/// Looks a category up by OID; Guid.Empty is rejected because the private overload reads it
		/// as "no id".
		/// </summary>
		public override BRIXCategory GetCategory(Guid categoryId) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgGuidNotEmpty(categoryId, "categoryId", source);
			return GetCategory(categoryId, null, null);
		}

		/// <summary>
		/// Looks a category up by alias, passing Guid.Empty so the alias branch is taken.
		/// </summary>
		public override BRIXCategory GetCategory(String categoryAlias) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(categoryAlias, "categoryAlias", source);
			return GetCategory(Guid.Empty, categoryAlias, null);
		}

		/// <summary>
		/// Same cache-then-service flow as the private GetRole, working on _categories and the
		/// category endpoint.
		/// </summary>
		private BRIXCategory GetCategory(Guid categoryId, String categoryAlias, category categoryElement) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			// Any one of the five view roles grants reading a single category; all five are
			// reported when none is held.
			if (!IsInRole(SecurityRoleConstant.ViewCategories) &&
				!IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) &&
				!IsInRole(SecurityRoleConstant.ViewOrgUnits) &&
				!IsInRole(SecurityRoleConstant.ViewServices) &&
				!IsInRole(SecurityRoleConstant.ViewRoles)
				) {
				HandleNoAccessToRoles(source,
					new String[] { 
						SecurityRoleConstant.ViewCategories,
						SecurityRoleConstant.ViewOwnOrgUnit,
						SecurityRoleConstant.ViewOrgUnits,
						SecurityRoleConstant.ViewServices, 
						SecurityRoleConstant.ViewRoles 
					});
			}

			BRIXCategory ret = null;

			// The category cache is created on first use.
			if (_categories == null) _categories = new BRIXCategoryCollection(this);
			// An id takes precedence over an alias, both for the cache search and for the request.
			if (!categoryId.Equals(Guid.Empty))
				ret = _categories.FindByOID(categoryId);
			else if (!String.IsNullOrEmpty(categoryAlias))
				ret = _categories.FindByAlias(categoryAlias);

			if (ret == null) {
				if (categoryElement != null) {
					ret = BRIXCategory.CreateClass(this, categoryElement);
				}
				else {
					//Call Webservice to get information about category
					BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
					lookupRequest request = new lookupRequest();
					if (!categoryId.Equals(Guid.Empty))
						request.oid = new String[] { categoryId.ToString() };
					else if (!String.IsNullOrEmpty(categoryAlias))
						request.alias = new String[] { categoryAlias };

					categoryResponse response = BRIXSecurityServices.GetCategory(request);
					// Only a single-category response is accepted; otherwise null is returned and
					// nothing is cached.
					if (response.category != null && response.category.Length == 1) {
						UpdateAuthenticationResult();
						category element = response.category[0];
						ret = BRIXCategory.CreateClass(this, element);
					}
				}

				//Add new created items to the collections
				if (ret != null)
					if (!_categories.Contains(ret))
						_categories.AddInternal(ret);
			}

			return ret;
		}

		/// <summary>
		/// Lists all categories, with neither an org unit nor a service filter.
		/// </summary>
		public override BRIXCategoryCollection GetCategories() {
			return GetCategories(null, null);
		}

		/// <summary>
		/// Lists the categories of one org unit; the null check keeps it from becoming the
		/// unfiltered listing.
		/// </summary>
		internal override BRIXCategoryCollection GetCategories(BRIXOrgUnit orgUnit) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(orgUnit, "orgUnit", source);
			return GetCategories(orgUnit, null);
		}

		/// <summary>
		/// Lists the categories of one service, with the same null check.
		/// </summary>
		internal override BRIXCategoryCollection GetCategories(BRIXService service) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(service, "service", source);
			return GetCategories(null, service);
		}

		/// <summary>
		/// Fetches categories for an org unit, a service, or all, merges new ones into _categories,
		/// and returns a new collection of the cached instances.
		/// </summary>
		private BRIXCategoryCollection GetCategories(BRIXOrgUnit orgUnit, BRIXService service) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

			// ViewCategories covers every case. Otherwise an org-unit listing also accepts
			// ViewOwnOrgUnit or ViewOrgUnits, and a service listing also accepts ViewServices or
			// ViewRoles.
			if (!IsInRole(SecurityRoleConstant.ViewCategories)) {
				if (orgUnit != null && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOrgUnits)) {
					HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.ViewCategories, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits });
				}
				else if (service != null && !IsInRole(SecurityRoleConstant.ViewServices) && !IsInRole(SecurityRoleConstant.ViewRoles)) {
					HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.ViewCategories, SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewRoles });
				}
				else if (orgUnit == null && service == null) {
					HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.ViewCategories });
				}
			}

			// The returned collection is owned by the org unit or the service when one is given;
			// when both are given, the org unit wins here and in the request.
			BRIXCategoryCollection ret = null;
			if (orgUnit != null)
				ret = new BRIXCategoryCollection(orgUnit);
			else if (service != null)
				ret = new BRIXCategoryCollection(service);
			else
				ret = new BRIXCategoryCollection();

			if (_categories == null)
				_categories = new BRIXCategoryCollection(this);

			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			//Call Webservice to get categories for the org unit passed as argument
			lookupRequest request = new lookupRequest();
			category[] categoryArray = null;
			// The org unit is fetched by OID with the "categories" response group, and its
			// categories are read from the single org unit returned.
			if (orgUnit != null) {
				request.oid = new string[] { orgUnit.OID.ToString() };
				request.responseGroup = new string[] { "categories" };
				orgUnitResponse response = BRIXSecurityServices.GetOrgUnit(request);
				if (response.orgUnit != null && response.orgUnit.Length == 1) {
					UpdateAuthenticationResult();
					orgUnit orgUnitElement = response.orgUnit[0];
					categoryArray = orgUnitElement.categories;
				}
			}
			else if (service != null) {
				request.oid = new string[] { service.OID.ToString() };
				request.responseGroup = new string[] { "categories" };
				serviceResponse response = BRIXSecurityServices.GetService(request);
				if (response.service != null && response.service.Length == 1) {
					UpdateAuthenticationResult();
					service serviceElement = response.service[0];
					categoryArray = serviceElement.categories;
				}
			}
			else {
				// The unfiltered case queries the category endpoint with the alias "*" and updates
				// the authentication result unconditionally.
				request.alias = new string[] { "*" };
				categoryResponse response = BRIXSecurityServices.GetCategory(request);
				UpdateAuthenticationResult();
				categoryArray = response.category;
			}

			// A null array gives an empty collection.
			if (categoryArray != null) {
				//Loop through all categories and extract categories that are not loaded in the local cache
				//existing and extract all categories to the correct collection.
				foreach (category categoryElement in categoryArray) {
					// Cache entries are matched by the parsed OID, so an instance already cached
					// is reused instead of being rebuilt.
					Guid oid = new Guid(categoryElement.oid);
					BRIXCategory category = _categories.FindByOID(oid);
					if (category == null) {
						//Create a new category and add it to the interal collection
						category = BRIXCategory.CreateClass(this, categoryElement);
						if (category != null)
							if (!_categories.Contains(category))
								_categories.AddInternal(category);
					}

					//Add either new loaded or from local cache to the return collection.
					if (category != null)
						if (!ret.Contains(category))
							ret.AddInternal(category);
				}
			}
			return ret;
		}


		/// <summary>
		/// Links a role to a service by sending an update of the service that carries a single
		/// addRoles relation, then mirrors the link in whichever local collections are already
		/// loaded.
		/// </summary>
		public override void AssignRoleToService(BRIXService service, BRIXRole role) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(role, "role", source);
			ArgNotNull(service, "service", source);

			// Only EditServices permits changing a service's roles.
			if (!IsInRole(SecurityRoleConstant.EditServices)) {
				HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.EditServices });
			}

			//Call Webservice to save information about the service
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			updateServiceRequest request = new updateServiceRequest();
			// The service's own fields are resent along with the new relation.
			service serviceElement = new service();
			serviceElement.alias = service.Alias;
			serviceElement.description = service.Description;
			serviceElement.name = service.Name;
			serviceElement.system = service.System;
			serviceElement.oid = service.OID.ToString();
			// uid carries the current user's name and timestamp is sent empty, as in every save
			// below.
			serviceElement.uid = CurrentUser.Username;
			serviceElement.timestamp = String.Empty;
			request.service = new service[] { serviceElement };
			// One relation holding only the role's OID is added; the role's other fields are not
			// sent.
			serviceElement.addRoles = new relation[1];
			relation roleRelation = new relation();
			roleRelation.oid = role.OID.ToString();
			serviceElement.addRoles[0] = roleRelation;

			// Here the authentication result is updated before the response is checked.
			serviceResponse response = BRIXSecurityServices.UpdateService(request);
			UpdateAuthenticationResult();
			// A response without exactly one service is passed over without an exception, and the
			// local collections stay unchanged.
			if (response.service != null && response.service.Length == 1) {
				service element = response.service[0];
				// The service returned must be the one sent, compared as default GUID strings.
				if (!element.oid.Equals(service.OID.ToString())) {
					throw new ApplicationException("Error when updating service : " + service.ToString());
				}

				//Add the role to both the local cache roles on the service as well as the service to 
				//the service on the role.
				if (service != null)
					if (service.IsRolesLoaded())
						if (role != null)
							if (!service.Roles.Contains(role))
								service.Roles.AddInternal(role);
				// Like the block above for service.Roles, the service is added to role.Services
				// only when that collection is already loaded and lacks it; unloaded collections
				// are not touched.
				if (role != null)
					if (role.IsServicesLoaded())
						if (service != null)
							if (!role.Services.Contains(service))
								role.Services.AddInternal(service);
			}
		}

		/// <summary>
		/// Sends a category's fields to the service and checks that the same OID comes back.
		/// </summary>
		internal override void SaveCategory(BRIXCategory category) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(category, "categeory", source);

			if (!IsInRole(SecurityRoleConstant.EditCategories)) {
				HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.EditCategories });
			}

			//Call Webservice to save information about the category
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			// The request holds one category element built from the object's current values.
			updateCategoryRequest request = new updateCategoryRequest();
			category categoryElement = new category();
			categoryElement.alias = category.Alias;
			categoryElement.description = category.Description;
			categoryElement.name = category.Name;
			categoryElement.oid = category.OID.ToString();
			categoryElement.uid = CurrentUser.Username;
			categoryElement.timestamp = String.Empty;
			request.category = new category[] { categoryElement };

			// The authentication result is updated only when exactly one category is returned; any
			// other count returns without an error.
			categoryResponse response = BRIXSecurityServices.UpdateCategory(request);
			if (response.category != null && response.category.Length == 1) {
				UpdateAuthenticationResult();
				category element = response.category[0];
				// A different OID in the reply throws ApplicationException.
				if (!element.oid.Equals(category.OID.ToString())) {
					throw new ApplicationException("Error when updating Category: " + category.ToString());
				}
			}
		}

		/// <summary>
		/// Saves a domain by the same pattern, requiring EditDomains.
		/// </summary>
		internal override void SaveDomain(BRIXDomain domain) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(domain, "domain", source);

			if (!IsInRole(SecurityRoleConstant.EditDomains)) {
				HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.EditDomains });
			}

			//Call Webservice to save information about the domain
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			updateDomainRequest request = new updateDomainRequest();
			// Along with the common fields, windowsName is copied from the domain's WindowsName.
			domain domainElement = new domain();
			domainElement.alias = domain.Alias;
			domainElement.description = domain.Description;
			domainElement.windowsName = domain.WindowsName;
			domainElement.name = domain.Name;
			domainElement.oid = domain.OID.ToString();
			domainElement.uid = CurrentUser.Username;
			domainElement.timestamp = String.Empty;
			request.domain = new domain[] { domainElement };

			// Only a single-domain reply is checked; any other count returns silently.
			domainResponse response = BRIXSecurityServices.UpdateDomain(request);
			if (response.domain != null && response.domain.Length == 1) {
				UpdateAuthenticationResult();
				domain element = response.domain[0];
				if (!element.oid.Equals(domain.OID.ToString())) {
					throw new ApplicationException("Error when updating Domain: " + domain.ToString());
				}
			}
		}

		/// <summary>
		/// Saves a group, then checks that the returned group keeps its OID and its org unit, and
		/// updates the locally loaded services of the group.
		/// </summary>
		internal override void SaveGroup(BRIXGroup group) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			// EditGroups allows any group; EditOwnGroups allows only a group whose org unit OID
			// matches the current user's org unit OID.
			if (!IsInRole(SecurityRoleConstant.EditGroups)) {
				if (IsInRole(SecurityRoleConstant.EditOwnGroups)) {
					if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID)) {
						HandleNoAccessToObject(source, group);
					}
				}
				else {
					HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.EditGroups, SecurityRoleConstant.EditOwnGroups });
				}
			}

			// The group is dereferenced by the permission check above before this null check runs.
			ArgNotNull(group, "group", source);

			//Call Webservice to save information about the group
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			updateGroupRequest request = new updateGroupRequest();
			// The org unit is sent by alias only, through orgUnitAlias.
			group groupElement = new group();
			groupElement.active = group.Active;
			groupElement.description = group.Description;
			groupElement.name = group.Name;
			groupElement.oid = group.OID.ToString();
			groupElement.orgUnitAlias = group.OrgUnit.Alias;
			groupElement.responsible = group.Responsible;
			groupElement.uid = CurrentUser.Username;
			groupElement.alias = group.Alias;
			groupElement.timestamp = String.Empty;
			request.group = new group[] { groupElement };

			// Nothing further happens unless exactly one group comes back.
			groupResponse response = BRIXSecurityServices.UpdateGroup(request);
			if (response.group != null && response.group.Length == 1) {
				UpdateAuthenticationResult();
				group element = response.group[0];
				// The returned org unit is resolved from the embedded element when present,
				// otherwise by alias within the group's domain.
				orgUnit orgUnitElement = element.orgUnit;
				BRIXOrgUnit retOrgUnit = null;
				if (orgUnitElement != null) {
					Guid oid = new Guid(orgUnitElement.oid);
					retOrgUnit = GetOrgUnit(oid, null, null, orgUnitElement);
				}
				else {
					retOrgUnit = GetOrgUnit(Guid.Empty, element.orgUnitAlias, group.OrgUnit.Domain.Alias, null);
				}

				// A changed OID means a different group came back.
				if (!element.oid.Equals(group.OID.ToString())) {
					throw new ApplicationException("Error when updating Group: " + group.ToString());
				}
				// The returned group must sit in the same org unit; a null or different org unit
				// throws.
				if ((retOrgUnit == null) || (!retOrgUnit.OID.Equals(group.OrgUnit.OID))) {
					throw new ApplicationException("Error when updating Group: " + group.ToString() + " returned Group is in a different OrgUnit:" + retOrgUnit);
				}

				//Update the local cached services on the group as well
				if (group.IsServicesLoaded()) {
					// When the group's services are loaded, every service of its org unit is added
					// to it if missing.
					foreach (BRIXService service in group.OrgUnit.Services)
						if (!group.Services.Contains(service))
							group.Services.AddInternal(service);
				}
			}
		}

		/// <summary>
		/// Saves an org unit, then checks that the returned unit keeps its OID and its domain.
		/// </summary>
		internal override void SaveOrgUnit(BRIXOrgUnit orgUnit) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(orgUnit, "orgUnit", source);

			// EditOrgUnits allows any org unit; EditOwnOrgUnit allows only the current user's own
			// org unit, matched by OID.
			if (!IsInRole(SecurityRoleConstant.EditOrgUnits)) {
				if (IsInRole(SecurityRoleConstant.EditOwnOrgUnit)) {
					if (!CurrentUser.OrgUnit.OID.Equals(orgUnit.OID)) {
						HandleNoAccessToObject(source, orgUnit);
					}
				}
				else {
					HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.EditOrgUnits, SecurityRoleConstant.EditOwnOrgUnit });
				}
			}

			//Call Webservice to save information about the orgUnit
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			updateOrgUnitRequest request = new updateOrgUnitRequest();
			// The element carries the unit's fields, with its domain sent by alias.
			orgUnit orgUnitElement = new orgUnit();
			orgUnitElement.alias = orgUnit.Alias;
			orgUnitElement.active = orgUnit.Active;
			// The creation time is formatted with the invariant culture, so the text does not
			// depend on the thread's culture.
			orgUnitElement.created = orgUnit.Created.ToString(CultureInfo.InvariantCulture);
			orgUnitElement.description = orgUnit.Description;
			// eMail and password are always sent as empty strings from here.
			orgUnitElement.eMail = String.Empty;
			orgUnitElement.externalId = orgUnit.ExternalId;
			orgUnitElement.externalSource = orgUnit.ExternalSource;
			orgUnitElement.name = orgUnit.Name;
			orgUnitElement.oid = orgUnit.OID.ToString();
			orgUnitElement.domainAlias = orgUnit.Domain.Alias;
			orgUnitElement.password = String.Empty;
			orgUnitElement.country = orgUnit.Country;
			orgUnitElement.region = orgUnit.Region;
			orgUnitElement.station = orgUnit.Station;
			orgUnitElement.uid = CurrentUser.Username;
			orgUnitElement.timestamp = String.Empty;
			// Visibility is sent as its ToString() text.
			orgUnitElement.visibility = orgUnit.Visibility.ToString();
			request.orgUnit = new orgUnit[] { orgUnitElement };

			// The checks below run only when exactly one org unit is returned.
			orgUnitResponse response = BRIXSecurityServices.UpdateOrgUnit(request);
			if (response.orgUnit != null && response.orgUnit.Length == 1) {
				UpdateAuthenticationResult();
				orgUnit element = response.orgUnit[0];
				// The returned domain is resolved from the embedded element if present, otherwise
				// by the returned domainAlias.
				domain domainElement = element.domain;
				BRIXDomain retDomain = null;
				if (domainElement != null) {
					Guid oid = new Guid(domainElement.oid);
					retDomain = GetDomain(oid, null, domainElement);
				}
				else {
					retDomain = GetDomain(Guid.Empty, element.domainAlias, null);
				}

				// A different OID throws ApplicationException.
				if (!element.oid.Equals(orgUnit.OID.ToString())) {
					throw new ApplicationException("Error when updating OrgUnit: " + orgUnit.ToString());
				}
				// The unit must come back in the domain it was saved with; retDomain is
				// dereferenced here without a null check.
				if (!retDomain.OID.Equals(orgUnit.Domain.OID)) {
					throw new ApplicationException("Error when updating OrgUnit: " + orgUnit.ToString() + " returned Org Unit is in a different domain:" + retDomain.ToString());
				}
			}
		}

		/// <summary>
		/// Saves a role's fields, requiring EditRoles, and checks the OID echoed back.
		/// </summary>
		internal override void SaveRole(BRIXRole role) {
			string source = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(role, "role", source);

			if (!IsInRole(SecurityRoleConstant.EditRoles)) {
				HandleNoAccessToRoles(source, new string[] { SecurityRoleConstant.EditRoles });
			}

			//Call Webservice to save information about the role
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			updateRoleRequest request = new updateRoleRequest();
			// Along with the common fields, application and system are copied from the role.
			role roleElement = new role();
			roleElement.alias = role.Alias;
			roleElement.description = role.Description;
			roleElement.application = role.Application;
			roleElement.name = role.Name;
			roleElement.system = role.System;
			roleElement.oid = role.OID.ToString();
			roleElement.uid = CurrentUser.Username;
			roleElement.timestamp = String.Empty;
			request.role = new role[] { roleElement };

			// Only a single-role reply updates the authentication result and is checked.
			roleResponse response = BRIXSecurityServices.UpdateRole(request);
			if (response.role != null && response.role.Length == 1) {
				UpdateAuthenticationResult();
				role element = response.role[0];
				// A mismatched OID throws ApplicationException naming the role.
				if (!element.oid.Equals(role.OID.ToString())) {
					throw new ApplicationException("Error when updating role : " + role.ToString());
				}
			}
		}
		#endregion
	}
}
