/*
 * Resolves org units, domains, the signed-in user (with that user's org unit, domain and roles)
 * and services by sending lookup requests to the security web service. Resolved objects are kept
 * in per-client caches (_orgUnits, _domains, _services, _authUsers, _authUserOrgUnits,
 * _authUserDomains, _authUserRoles), so repeated lookups return the same instances. Most public
 * and internal overloads check their argument and then delegate to a private worker that takes
 * several optional keys; the first non-null key chooses the query. Every web call here first sets
 * the authentication SOAP header, and org unit and service lookups check the caller's roles before
 * querying.
 */
using System;
using System.Reflection;
using System.Web;
using System.Data.SqlClient;

using GALDALOR.BRIX.Security.BRIXSecurityWebService;


namespace GALDALOR.BRIX.Security {
	public partial class BRIXSecurityManagerClient: BRIXSecurityManagerBase {

		#region OrgUnits
		
		/// <summary>
		/// Gets the Org Units associated with a specific domain, category or service
		/// </summary>
		private BRIXOrgUnitCollection GetOrgUnits(BRIXDomain domain, BRIXCategory category, BRIXService service) {
			// The qualified method name is built only for error reporting through
			// HandleNoAccessToRoles.
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

			// The role check runs before any collection is built or any request is sent.
			if (IsInRole(SecurityRoleConstant.ViewOrgUnits) == false) { HandleNoAccessToRoles(name, SecurityRoleConstant.ViewOrgUnits); }

			BRIXOrgUnitCollection orgUnits = null;

			// The internal overloads pass exactly one owner, and that owner decides which
			// collection type is returned and which service call is made.
			if (domain != null) {
				orgUnits = new BRIXOrgUnitCollection(domain);
			}
			else if (category != null) {
				orgUnits = new BRIXOrgUnitCollection(category);
			}
			else if (service != null) {
				orgUnits = new BRIXOrgUnitCollection(service);
			}

			// _orgUnits is a cache shared across calls, so an org unit reached through a domain
			// and later through a category or service is the same object.
			if (_orgUnits == null) _orgUnits = new BRIXOrgUnitCollection(this);

			// The header must be set before each call on BRIXSecurityServices, because it carries
			// this client's credentials.
			this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

			BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();

			orgUnit[] ouArray = null;

			if (domain != null) {

				// The request selects the owner by its OID and asks for its org units through the
				// "orgUnits" response group.
				request.oid = new string[] { domain.OID.ToString() };
				request.responseGroup = new string[] { "orgUnits" };

				GALDALOR.BRIX.Security.BRIXSecurityWebService.domainResponse dr = BRIXSecurityServices.GetDomains(request);
				// Only a response with exactly one domain is accepted; on zero or several matches
				// ouArray stays null and the method returns an empty collection.
				if (dr.domain != null && dr.domain.Length == 1) {
					UpdateAuthenticationResult();
					GALDALOR.BRIX.Security.BRIXSecurityWebService.domain d = dr.domain[0];
					ouArray = d.orgUnits;

				}
			}
			else if (category != null) {
				request.oid = new string[] { category.OID.ToString() };
				request.responseGroup = new string[] { "orgUnits" };

				categoryResponse cr = BRIXSecurityServices.GetCategory(request);
				if (cr.category != null && cr.category.Length == 1) {
					UpdateAuthenticationResult();
					GALDALOR.BRIX.Security.BRIXSecurityWebService.category c = cr.category[0];
					ouArray = c.orgUnits;
				}
			}
			else if (service != null) {
				request.oid = new string[] { service.OID.ToString() };
				request.responseGroup = new string[] { "orgUnits" };

				serviceResponse sr = BRIXSecurityServices.GetService(request);
				if (sr.service != null && sr.service.Length == 1) {
					UpdateAuthenticationResult();
					GALDALOR.BRIX.Security.BRIXSecurityWebService.service s = sr.service[0];
					ouArray = s.orgUnits;
				}
			}

			// Coalescing a null array to an empty one turns "no match" into an empty result
			// instead of an exception.
			foreach (GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit ou in ouArray ?? new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit[0]) {
				Guid oid = new Guid(ou.oid);
				// The cache is checked first, so an org unit is built from the response element
				// only the first time its OID is seen.
				BRIXOrgUnit orgUnit = _orgUnits.FindByOID(oid);
				if (orgUnit == null) {
					if (domain != null) {
						// When the owner is a domain, that domain becomes the org unit's parent
						// directly, with no extra lookup.
						orgUnit = BRIXOrgUnit.CreateClass(this, domain, ou);
						if (orgUnit != null) _orgUnits.AddInternal(orgUnit);
					}
					else {
						// For a category or service owner, the parent domain is resolved from the
						// element's domainAlias through GetDomain. If the alias is empty or no
						// domain matches, the org unit is skipped.
						if (!String.IsNullOrEmpty(ou.domainAlias)) {
							BRIXDomain d = GetDomain(Guid.Empty, ou.domainAlias, null);
							if (d != null) {
								orgUnit = BRIXOrgUnit.CreateClass(this, d, ou);
								if (orgUnit != null) _orgUnits.AddInternal(orgUnit);
							}
						}
					}
				}

				// Cached and newly created org units are both added to the owner's collection.
				if (orgUnit != null) orgUnits.AddInternal(orgUnit);
			}

			return orgUnits;
		}

		/// <summary>
		/// Each overload checks its argument and passes it to the private worker as the only
		/// non-null owner.
		/// </summary>
		internal override BRIXOrgUnitCollection GetOrgUnits(BRIXDomain domain) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(domain, "domain", name);
			return GetOrgUnits(domain, null, null);
		}
		internal override BRIXOrgUnitCollection GetOrgUnits(BRIXCategory category) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(category, "category", name);
			return GetOrgUnits(null, category, null);
		}
		internal override BRIXOrgUnitCollection GetOrgUnits(BRIXService service) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(service, "service", name);
			return GetOrgUnits(null, null, service);
		}

		#endregion

		#region Domains

		public override BRIXDomain GetDomain(Guid domainId) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgGuidNotEmpty(domainId, "domainId", name);
			return GetDomain(domainId, null, null);
		}

		/// <summary>
		/// The supplied domainElement lets the worker build the domain from data already received,
		/// without calling GetDomains, when the OID is not cached.
		/// </summary>
		internal BRIXDomain GetDomain(Guid domainId, GALDALOR.BRIX.Security.BRIXSecurityWebService.domain domainElement) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgGuidNotEmpty(domainId, "domainId", name);
			ArgNotNull(domainElement, "domainElement", name);
			return GetDomain(domainId, null, domainElement);
		}

		public override BRIXDomain GetDomain(string domainAlias) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNullOrEmpty(domainAlias, "domainAlias", name);
			return GetDomain(Guid.Empty, domainAlias, null);
		}

		/// <summary>
		/// Same as the OID variant, but the cache is searched by alias and then by Windows name.
		/// </summary>
		internal BRIXDomain GetDomain(string domainAlias, GALDALOR.BRIX.Security.BRIXSecurityWebService.domain domainElement) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNullOrEmpty(domainAlias, "domainAlias", name);
			ArgNotNull(domainElement, "domainElement", name);
			return GetDomain(Guid.Empty, domainAlias, domainElement);
		}

		/// <summary>
		/// A non-empty id takes precedence over the alias. On a cache miss, a supplied element is
		/// turned into a new cached domain; otherwise the result of GetDomains() is searched with
		/// the same id or alias rules.
		/// </summary>
		private BRIXDomain GetDomain(Guid domainId, string domainAlias, GALDALOR.BRIX.Security.BRIXSecurityWebService.domain domainElement) {
			// The domain cache is created lazily on first use.
			if (_domains == null) _domains = new BRIXDomainCollection(this);


			BRIXDomain d = null;

			if (domainId != Guid.Empty) {
				d = _domains.FindByOID(domainId);
			}
			else if (!String.IsNullOrEmpty(domainAlias)) {
				// An alias that matches no domain alias is compared next against each cached
				// domain's WindowsName.
				d = _domains.FindByAlias(domainAlias);
				if (d == null) {
					foreach (BRIXDomain d2 in _domains) {
						BRIXDomain d3 = d2;
						// The comparison ignores case, so an alias "CORP" matches a WindowsName of
						// "corp".
						if (String.Compare(d3.WindowsName, domainAlias, true) == 0) {
							d = d3;
							break;
						}

					}
				}
			}

			// Only when the cache has no match does the method build from the element or fall back
			// to the full domain list.
			if (d == null) {
				if (domainElement != null) {
					d = BRIXDomain.CreateClass(this, domainElement);
					if (d != null) _domains.AddInternal(d);
				}
				else {
					if (domainId != Guid.Empty) {
						// Without an element, a cache miss by OID is looked up in the full set
						// returned by GetDomains().
						d = GetDomains().FindByOID(domainId);
					}
					else if (!String.IsNullOrEmpty(domainAlias)) {
						d = GetDomains().FindByAlias(domainAlias);
						if (d == null) {
							foreach (BRIXDomain d2 in GetDomains()) {
								BRIXDomain d3 = d2;
								if (String.Compare(d3.WindowsName, domainAlias, true) == 0) {
									d = d3;
									break;
								}

							}
						}
					}
				}
			}

			return d;
		}
		#endregion

		#region Security
		/// <summary>
		/// The user is resolved once and held in _currentUser. The lookup uses _userid if it is
		/// set, else LogedOnUserName, first in the _authUsers cache and then through the web
		/// service. If nothing is found, _currentUser stays null and the next read tries again.
		/// </summary>
		public User CurrentUser {
			get {
				if (_currentUser == null) {
					User user = null;

					if (_authUsers == null) _authUsers = new UserCollection();

					if (_userid != Guid.Empty) user = _authUsers.FindByOID(_userid);
					else if (!String.IsNullOrEmpty(LogedOnUserName)) {
						user = _authUsers.FindByUsername(LogedOnUserName);
					}

					// The cache missed, so the service is queried by OID, or by alias when only
					// the user name is known.
					if (user == null) {

						this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

						BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();

						if (_userid != Guid.Empty) {
							request.oid = new string[] { _userid.ToString() };
						}
						else if (!String.IsNullOrEmpty(LogedOnUserName)) {
							request.alias = new string[] { LogedOnUserName };

						}

						authUserResponse ur = BRIXSecurityServices.GetAuthUser(request);
						// Exactly one matching user is required; any other count leaves user null.
						if (ur.authUser != null && ur.authUser.Length == 1) {
							UpdateAuthenticationResult();
							GALDALOR.BRIX.Security.BRIXSecurityWebService.authUser u = ur.authUser[0];
							user = GetAuthUser(u);
						}
					}

					// Storing the OID means later lookups use the OID instead of the logged-on
					// user name.
					if (user != null) _userid = user.OID;

					_currentUser = user;
				}

				return _currentUser;
			}

		}

		/// <summary>
		/// Builds the User from the response element, first resolving its org unit and, through
		/// that, its domain, each from its own cache. A malformed oid string makes the Guid
		/// constructor throw FormatException.
		/// </summary>
		private User GetAuthUser(GALDALOR.BRIX.Security.BRIXSecurityWebService.authUser usr) {
			Guid oid = new Guid(usr.oid);

			if (_authUsers == null) _authUsers = new UserCollection();

			User tmpUser = _authUsers.FindByOID(oid);
			if (tmpUser == null) {

				OrgUnit orgunit = GetAuthUserOU(usr.userOrgUnit);

				tmpUser = User.CreateClass(this, orgunit, usr);
				// The Contains check keeps the cache from holding the same user twice.
				if (tmpUser != null) if (!_authUsers.Contains(tmpUser)) _authUsers.Add(tmpUser);
			}

			return tmpUser;
		}

		/// <summary>
		/// Returns the cached org unit for the element's OID. On a miss it creates one under the
		/// domain resolved by GetAuthUserDomain and caches it.
		/// </summary>
		private OrgUnit GetAuthUserOU(GALDALOR.BRIX.Security.BRIXSecurityWebService.userOrgUnit ou) {
			Guid oid = new Guid(ou.oid);

			if (_authUserOrgUnits == null) _authUserOrgUnits = new OrgUnitCollection();

			OrgUnit tmpOU = _authUserOrgUnits.FindByOID(oid);
			if (tmpOU == null) {

				Domain domain = GetAuthUserDomain(ou.userDomain);

				tmpOU = OrgUnit.CreateClass(this, domain, ou);
				if (tmpOU != null) if (!_authUserOrgUnits.Contains(tmpOU)) _authUserOrgUnits.Add(tmpOU);
			}
			return tmpOU;
		}

		/// <summary>
		/// Returns the cached domain for the element's OID, or creates and caches one from the
		/// element.
		/// </summary>
		private Domain GetAuthUserDomain(userDomain dom) {
			Guid oid = new Guid(dom.oid);

			if (_authUserDomains == null) _authUserDomains = new DomainCollection();

			Domain tmpDomain = _authUserDomains.FindByOID(oid);
			if (tmpDomain == null) {
				tmpDomain = Domain.CreateClass(this, dom);
				if (tmpDomain != null) if (!_authUserDomains.Contains(tmpDomain)) _authUserDomains.Add(tmpDomain);
			}

			return tmpDomain;
		}

		/// <summary>
		/// Returns a new collection on each call, filled with role instances shared through
		/// _authUserRoles. A role listed twice in userRoles appears once in the result.
		/// </summary>
		internal RoleCollection GetAuthUserRoles(GALDALOR.BRIX.Security.BRIXSecurityWebService.authUser userElement) {
			RoleCollection roles = new RoleCollection();
			if (_authUserRoles == null) _authUserRoles = new RoleCollection();

			// Each role element is matched against the cache by OID before a new Role is created.
			foreach (userRole ur in userElement.userRoles) {
				Guid oid = new Guid(ur.oid);

				Role role = _authUserRoles.FindByOID(oid);
				if (role == null) {
					role = Role.CreateClass(this, ur);
					if (role != null) if (!_authUserRoles.Contains(role)) _authUserRoles.Add(role);
				}

				if (role != null) if (!roles.Contains(role)) roles.Add(role);
			}
			return roles;
		}

		/// <summary>
		/// Fetches the org units of an authenticated user's domain from the web service and returns
		/// them in a new collection. Cached instances from _authUserOrgUnits are reused, and new
		/// ones are created under the given domain.
		/// </summary>
		internal OrgUnitCollection GetAuthUserDomainOrgUnits(Domain domain) {
			if (domain == null) throw new ArgumentNullException("Parameter domain is null.");

			OrgUnitCollection orgUnits = new OrgUnitCollection();

			if (_authUserOrgUnits == null) _authUserOrgUnits = new OrgUnitCollection();

			this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

			BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();

			userOrgUnit[] ouArray = null;

			if (domain != null) {
				// The request selects the domain by OID and asks for its org units; only a
				// response with exactly one domain is used.
				request.oid = new string[] { domain.OID.ToString() };
				request.responseGroup = new string[] { "orgUnits" };

				authUserDomainResponse udr = BRIXSecurityServices.GetAuthUserDomain(request);
				if (udr.userDomain != null && udr.userDomain.Length == 1) {
					UpdateAuthenticationResult();
					userDomain d = udr.userDomain[0];
					ouArray = d.userOrgUnits;

				}
			}

			// With no usable response, the loop runs over an empty array and the result is empty.
			foreach (userOrgUnit ou in ouArray ?? new userOrgUnit[0]) {
				Guid oid = new Guid(ou.oid);
				OrgUnit orgUnit = _authUserOrgUnits.FindByOID(oid);
				if (orgUnit == null) {
					// New org units are created under the domain passed in, not under a domain
					// taken from the response.
					orgUnit = OrgUnit.CreateClass(this, domain, ou);
					if (orgUnit != null) if (!_authUserOrgUnits.Contains(orgUnit)) _authUserOrgUnits.Add(orgUnit);
				}

				if (orgUnit != null) if (!orgUnits.Contains(orgUnit)) orgUnits.Add(orgUnit);

			}

			return orgUnits;
		}

		/// <summary>
		/// Lists the users of an org unit. Cached User instances are reused, and new ones are
		/// created with the given org unit as parent. A null orgUnit sends no request and yields an
		/// empty collection.
		/// </summary>
		internal UserCollection GetAuthUsers(OrgUnit orgUnit) {
			if (_authUsers == null) _authUsers = new UserCollection();

			UserCollection users = new UserCollection();

			this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

			BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();

			authUser[] userArray = null;

			if (orgUnit != null) {
				request.oid = new string[] { orgUnit.OID.ToString() };
				// The request uses the org unit's OID with the "orgUnit" response group. Unlike
				// single lookups, any number of users above zero is accepted.
				request.responseGroup = new string[] { "orgUnit" };

				authUserResponse ur = BRIXSecurityServices.GetAuthUser(request);
				if (ur.authUser != null && ur.authUser.Length > 0) {
					UpdateAuthenticationResult();
					userArray = ur.authUser;
				}
			}

			foreach (GALDALOR.BRIX.Security.BRIXSecurityWebService.authUser u in userArray ?? new authUser[0]) {
				Guid oid = new Guid(u.oid);
				User user = _authUsers.FindByOID(oid);
				if (user == null) {
					user = User.CreateClass(this, orgUnit, u);
					if (user != null) if (!_authUsers.Contains(user)) _authUsers.Add(user);
				}

				if (user != null) if (!users.Contains(user)) users.Add(user);
			}

			return users;
		}

		#endregion

		#region Services

		/// <summary>
		/// Both overloads check the key and pass null as the element, so a cache miss always leads
		/// to a service call.
		/// </summary>
		public override BRIXService GetService(Guid serviceId) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgGuidNotEmpty(serviceId, "serviceId", name);
			return GetService(serviceId, null, null);
		}

		public override BRIXService GetService(string serviceAlias) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNullOrEmpty(serviceAlias, "serviceAlias", name);
			return GetService(Guid.Empty, serviceAlias, null);
		}

		/// <summary>
		/// Access needs any one of seven view roles; the denial reports only ViewServices. The
		/// cache is searched by id, or by alias when the id is empty. On a miss, the service is
		/// built from the element or fetched from the web service, then cached.
		/// </summary>
		private BRIXService GetService(Guid serviceId, string serviceAlias, GALDALOR.BRIX.Security.BRIXSecurityWebService.service serviceElement) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			if (IsInRole(SecurityRoleConstant.ViewServices) == false && IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) == false &&
				IsInRole(SecurityRoleConstant.ViewOwnGroups) == false && IsInRole(SecurityRoleConstant.ViewOrgUnits) == false &&
				IsInRole(SecurityRoleConstant.ViewGroups) == false && IsInRole(SecurityRoleConstant.ViewCategories) == false &&
				IsInRole(SecurityRoleConstant.ViewRoles) == false) {
				HandleNoAccessToRoles(name, SecurityRoleConstant.ViewServices);
			}


			BRIXService svc = null;

			if (_services == null) _services = new BRIXServiceCollection(this);

			if (serviceId != Guid.Empty) svc = _services.FindByOID(serviceId);
			else if (!String.IsNullOrEmpty(serviceAlias)) svc = _services.FindByAlias(serviceAlias);

			if (svc == null) {

				// A supplied element is turned into a service without any web request.
				if (serviceElement != null) {
					svc = BRIXService.CreateClass(this, serviceElement);
				}
				else {
					this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

					BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();

					if (serviceId != Guid.Empty) {
						request.oid = new string[] { serviceId.ToString() };
					}
					else if (!String.IsNullOrEmpty(serviceAlias)) {
						request.alias = new string[] { serviceAlias };
					}

					serviceResponse ur = BRIXSecurityServices.GetService(request);
					// Exactly one matching service is required; otherwise svc stays null and
					// nothing is cached.
					if (ur.service != null && ur.service.Length == 1) {
						UpdateAuthenticationResult();
						GALDALOR.BRIX.Security.BRIXSecurityWebService.service u = ur.service[0];
						svc = BRIXService.CreateClass(this, u);
					}
				}

				// Services found in the cache skip this step; only newly built ones are added.
				if (svc != null) if (!_services.Contains(svc)) _services.AddInternal(svc);
			}

			return svc;
		}


		/// <summary>
		/// Passing no owner asks the worker for every service.
		/// </summary>
		public override BRIXServiceCollection GetServices() {
			return GetServices(null, null, null, null);
		}

		internal override BRIXServiceCollection GetServices(BRIXCategory category) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(category, "category", name);
			return GetServices(null, null, null, category);
		}

		internal override BRIXServiceCollection GetServices(BRIXOrgUnit orgUnit) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(orgUnit, "orgUnit", name);
			return GetServices(orgUnit, null, null, null);
		}

		internal override BRIXServiceCollection GetServices(BRIXRole role) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(role, "role", name);
			return GetServices(null, null, role, null);
		}

		internal override BRIXServiceCollection GetServices(BRIXGroup group) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
			ArgNotNull(group, "group", name);
			return GetServices(null, group, null, null);
		}

		/// <summary>
		/// Checks access for the single owner given, then fetches that owner's services. Instances
		/// come from the shared _services cache and go into a new owner-bound collection. With no
		/// owner, all services are requested through the "*" alias.
		/// </summary>
		private BRIXServiceCollection GetServices(BRIXOrgUnit orgUnit, BRIXGroup group, BRIXRole role, BRIXCategory category) {
			string name = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

			if (orgUnit != null) {
				// ViewOrgUnits grants access to any org unit. ViewOwnOrgUnit grants it only when
				// the requested org unit is the current user's own.
				if (!IsInRole(SecurityRoleConstant.ViewOrgUnits)) {
					if (!IsInRole(SecurityRoleConstant.ViewOwnOrgUnit)) {
						HandleNoAccessToRoles(name, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits);
					}
					else {
						// Reading CurrentUser may itself send a web request when the user is not
						// yet resolved.
						if (!CurrentUser.OrgUnit.OID.Equals(orgUnit.OID)) {
							HandleNoAccessToObject(name, orgUnit);
						}
					}
				}
			}
			else if (group != null) {
				// Groups follow the same rule as org units: ViewOwnGroups only covers groups whose
				// org unit is the current user's.
				if (!IsInRole(SecurityRoleConstant.ViewGroups)) {
					if (!IsInRole(SecurityRoleConstant.ViewOwnGroups)) {
						HandleNoAccessToRoles(name, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewGroups);
					}
					else {
						if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID)) {
							HandleNoAccessToObject(name, group);
						}
					}
				}
			}
			else if (role != null) {
				if (!IsInRole(SecurityRoleConstant.ViewRoles)) {
					HandleNoAccessToRoles(name, SecurityRoleConstant.ViewRoles);
				}
			}
			else if (category != null) {
				// A category is viewable with either org unit role.
				if (!IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOrgUnits)) {
					HandleNoAccessToRoles(name, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits);
				}
			}
			else {
				// Listing all services needs any one of six view roles; the denial names all six.
				if (!IsInRole(SecurityRoleConstant.ViewServices) && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOrgUnits) &&
					!IsInRole(SecurityRoleConstant.ViewGroups) && !IsInRole(SecurityRoleConstant.ViewOwnGroups) && !IsInRole(SecurityRoleConstant.ViewRoles)) {
					HandleNoAccessToRoles(name, SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits,
						SecurityRoleConstant.ViewGroups, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewRoles);
				}
			}


			BRIXServiceCollection services;
			// The result collection is bound to whichever owner was given, or unbound when listing
			// all services.
			if (orgUnit != null) services = new BRIXServiceCollection(orgUnit);
			else if (group != null) services = new BRIXServiceCollection(group);
			else if (role != null) services = new BRIXServiceCollection(role);
			else if (category != null) services = new BRIXServiceCollection(category);
			else services = new BRIXServiceCollection();

			if (_services == null) _services = new BRIXServiceCollection(this);

			this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

			BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();

			GALDALOR.BRIX.Security.BRIXSecurityWebService.service[] serviceArray = null;

			if (orgUnit != null) {
				request.oid = new string[] { orgUnit.OID.ToString() };
				request.responseGroup = new string[] { "services" };

				orgUnitResponse ur = BRIXSecurityServices.GetOrgUnit(request);
				// For org unit, group, role and category owners, only a response with exactly one
				// matching owner supplies services; otherwise the result is empty.
				if (ur.orgUnit != null && ur.orgUnit.Length == 1) {
					UpdateAuthenticationResult();
					GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit ou = ur.orgUnit[0];
					serviceArray = ou.services;
				}
			}
			else if (group != null) {
				request.oid = new string[] { group.OID.ToString() };
				request.responseGroup = new string[] { "services" };

				groupResponse gr = BRIXSecurityServices.GetGroup(request);
				if (gr.group != null && gr.group.Length == 1) {
					UpdateAuthenticationResult();
					GALDALOR.BRIX.Security.BRIXSecurityWebService.group g = gr.group[0];
					serviceArray = g.services;
				}
			}
			else if (role != null) {
				request.oid = new string[] { role.OID.ToString() };
				request.responseGroup = new string[] { "services" };

				roleResponse rr = BRIXSecurityServices.GetRole(request);
				if (rr.role != null && rr.role.Length == 1) {
					UpdateAuthenticationResult();
					GALDALOR.BRIX.Security.BRIXSecurityWebService.role r = rr.role[0];
					serviceArray = r.services;
				}
			}
			else if (category != null) {
				request.oid = new string[] { category.OID.ToString() };
				request.responseGroup = new string[] { "services" };

				categoryResponse cr = BRIXSecurityServices.GetCategory(request);

				if (cr.category != null && cr.category.Length == 1) {
					UpdateAuthenticationResult();
					GALDALOR.BRIX.Security.BRIXSecurityWebService.category c = cr.category[0];
					serviceArray = c.services;
				}
			}
			else {
				// The "*" alias requests all services. Here UpdateAuthenticationResult runs
				// without any response check, and the returned array is used whatever its length.
				request.alias = new string[] { "*" };

				serviceResponse sr = BRIXSecurityServices.GetService(request);
				UpdateAuthenticationResult();
				serviceArray = sr.service;
			}

			// A null service array is treated as empty. Each element is matched by OID against the
			// cache before a new service is built.
			foreach (GALDALOR.BRIX.Security.BRIXSecurityWebService.service s in serviceArray ?? new GALDALOR.BRIX.Security.BRIXSecurityWebService.service[0]) {
				Guid oid = new Guid(s.oid);
				BRIXService svc = _services.FindByOID(oid);
				if (svc == null) {
					svc = BRIXService.CreateClass(this, s);
					if (svc != null) if (!_services.Contains(svc)) _services.AddInternal(svc);

				}

				// The Contains check keeps a service listed twice in the response from appearing
				// twice in the result.
				if (svc != null) if (!services.Contains(svc)) services.AddInternal(svc);
			}

			return services;
		}

		#endregion
	}
}
