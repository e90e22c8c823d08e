/*
 * Client-side user, org unit, role, service and category operations that go through a remote
 * security web service and keep local caches of the objects it returns. Each operation first
 * checks the caller's roles with IsInRole and passes a method-name prefix to the no-access handler
 * when none match. It then sets BRIXSecurityServices.BRIXAuthenticationHeaderValue from
 * SecuritySoapHeader before building and sending a request. Returned elements become local objects
 * through the matching CreateClass factory and are added to lazily created collections (_users,
 * _orgUnits, _roles, _services, _categories), which later lookups check before calling the service
 * again. UpdateAuthenticationResult runs after a service call, in most methods only once the
 * response holds the expected element.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Reflection;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;

namespace GALDALOR.BRIX.Security
{
    public partial class BRIXSecurityManagerClient : BRIXSecurityManagerBase
    {
        #region Internal Methods
        /// <summary>
        /// Creates a role through the web service, caches the returned role and, when a service is
        /// given, links the role to it with AssignRoleToService. Requires the EditRoles role.
        /// </summary>
        private BRIXRole CreateRoleInternal(BRIXService service, string roleAlias, string name, string description, string application, bool system, string prefix)
        {
            // Only EditRoles permits role creation; no view or "own" variant is checked here.
            if (!this.IsInRole(SecurityRoleConstant.EditRoles))
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.EditRoles);
            }

            // The role cache is created on first use, so the Contains and AddInternal calls below
            // always have a collection to work on.
            if (this._roles == null)
                this._roles = new BRIXRoleCollection(this);

            //create a new role at the impersonation side
            BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();
            // The header value must be set before CreateRole is called, because the service proxy
            // reads it from the static BRIXSecurityServices holder.
            createRoleRequest createRoleRequest = new createRoleRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.role impRole = new GALDALOR.BRIX.Security.BRIXSecurityWebService.role();
            impRole.alias = roleAlias;
            impRole.description = description;
            impRole.application = application;
            impRole.name = name;
            impRole.system = system;
            // The request carries an empty-GUID oid and an empty timestamp. The local role is
            // later built from the element in the response, not from impRole, so the response's
            // oid and timestamp are what the caller sees.
            impRole.oid = Guid.Empty.ToString();
            impRole.uid = this.CurrentUser.Username;
            impRole.timestamp = string.Empty;

            // A single-element array; the response is accepted only if it also holds exactly one
            // role.
            createRoleRequest.role = new GALDALOR.BRIX.Security.BRIXSecurityWebService.role[]{impRole};
            roleResponse roleResponse = BRIXSecurityServices.CreateRole(createRoleRequest);
            BRIXRole role = null;
            // A null array or a count other than one leaves role null. Nothing is cached, null is
            // passed on to AssignRoleToService when a service was given, and null is returned.
            if (roleResponse.role != null && roleResponse.role.Length == 1)
            {
                this.UpdateAuthenticationResult();
                GALDALOR.BRIX.Security.BRIXSecurityWebService.role impCompleteRole = roleResponse.role[0];
                //create a class locally 
                role = BRIXRole.CreateClass(this, impCompleteRole);
                
            }

            //add it to the collection
            if (role != null)
                if (!this._roles.Contains(role))
                    this._roles.AddInternal(role);


            //Assign the role to the service
            if (service != null)
                this.AssignRoleToService(service, role);


            return role;


        }
        #endregion
        
        #region BRIXUserManager Members

        /// <summary>
        /// Find users from a user collection.
        ///<para>eg. 1 using aliasLike "ppc*mc" means starts with 'ppc' and ends with 'mc'.</para>
        ///<para>eg. 2 using aliasLike "ppc,mc,abc" means starts with 'abc' or 'mc' or 'abc'.</para>
        /// </summary>
        public override List<BRIXUser> FindUsers(string usernameLike, string firstNameLike, string lastNameLike,
            string emailLike, string externalIDLike, string domainAlias, string[] orgunitAlias, string serviceAlias, string roleAlias, QueryCondition condition)
        {
            // Fully qualified method name passed to the argument and access checks, e.g.
            // "GALDALOR.BRIX.Security.BRIXSecurityManagerClient.FindUsers".
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            // isOwn starts true, so if execution continues past the no-access handler below,
            // results are still limited to the caller's own org unit. ViewUsers clears the limit
            // and ViewOwnUsers keeps it. ViewUsers is tested first, so a caller holding both roles
            // sees all users.
            bool isOwn = true;
            
            if (this.IsInRole(SecurityRoleConstant.ViewUsers))
            {
                isOwn = false;
            }
            else if (this.IsInRole(SecurityRoleConstant.ViewOwnUsers))
            {
                isOwn = true;
            }
            else
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.ViewUsers, SecurityRoleConstant.ViewOwnUsers);
            }

            List<BRIXUser> result = null;
            result = new List<BRIXUser>();

            // Found users are cached in _users, so the collection must exist before the lookup
            // loop uses FindByOID.
            if (this._users == null)
                this._users = new BRIXUserCollection(this);

            BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

            lookupRequest request = new lookupRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.user[] foundUsers = null;
            // The service reads named parameters, and this method always sends all eleven in a
            // fixed order. Null or empty inputs are sent as empty strings rather than left out.
            request.lookupParameters = new parameter[11];
            parameter param1 = new parameter();
            param1.name = "usernameLike";
            param1.value = string.IsNullOrEmpty(usernameLike) ? string.Empty : usernameLike;
            request.lookupParameters[0] = param1;
            parameter param2 = new parameter();
            param2.name = "firstnameLike";
            param2.value = string.IsNullOrEmpty(firstNameLike) ? string.Empty : firstNameLike;
            request.lookupParameters[1] = param2;
            parameter param3 = new parameter();
            param3.name = "lastnameLike";
            param3.value = string.IsNullOrEmpty(lastNameLike) ? string.Empty : lastNameLike;
            request.lookupParameters[2] = param3;
            parameter param4 = new parameter();
            param4.name = "emailLike";
            param4.value = string.IsNullOrEmpty(emailLike) ? string.Empty : emailLike;
            request.lookupParameters[3] = param4;
            parameter param5 = new parameter();
            param5.name = "externalidLike";
            param5.value = string.IsNullOrEmpty(externalIDLike) ? string.Empty : externalIDLike;
            request.lookupParameters[4] = param5;
            parameter param6 = new parameter();
            param6.name = "domainAlias";
            param6.value = string.IsNullOrEmpty(domainAlias) ? string.Empty : domainAlias;
            request.lookupParameters[5] = param6;
            parameter param7 = new parameter();
            param7.name = "orgunitAlias";

            // Org unit aliases are joined with commas and no trailing separator, e.g. {"hq","ops"}
            // becomes "hq,ops". A null or empty array gives an empty string.
            string orgunits = String.Empty;
            if (orgunitAlias != null && orgunitAlias.Length > 0)
            {
                for (int i = 0; i < orgunitAlias.Length; i++)
                {
                    if (i > 0)
                        orgunits += ",";
                    orgunits += orgunitAlias[i];
                }
            }
            param7.value = orgunits;
            request.lookupParameters[6] = param7;
            parameter param8 = new parameter();
            // This lookup takes no category argument, so categoryAlias is always sent empty.
            param8.name = "categoryAlias";
            param8.value = string.Empty;


            request.lookupParameters[7] = param8;
            parameter param9 = new parameter();
            param9.name = "serviceAlias";
            param9.value = string.IsNullOrEmpty(serviceAlias) ? string.Empty : serviceAlias;
            request.lookupParameters[8] = param9;
            parameter param10 = new parameter();
            param10.name = "roleAlias";
            param10.value = string.IsNullOrEmpty(roleAlias) ? string.Empty : roleAlias;
            request.lookupParameters[9] = param10;
            parameter param11 = new parameter();
            param11.name = "condition";
            // The caller's condition is sent in lower case, e.g. "and".
            param11.value = condition.ToString().ToLower();
            request.lookupParameters[10] = param11;

            // UpdateAuthenticationResult runs right after the call, before the response is
            // checked, unlike the Find and Create methods that run it only on a non-empty result.
            userResponse response = BRIXSecurityServices.GetUser(request);
			this.UpdateAuthenticationResult();
            foundUsers = response.user;

            // A null user array yields an empty list, not null.
            if (foundUsers != null)
            {
                foreach (GALDALOR.BRIX.Security.BRIXSecurityWebService.user foundUser in foundUsers)
                {
                    // The Guid constructor throws if a returned oid is null or not in a GUID
                    // format, which ends the whole search.
                    Guid oid = new Guid(foundUser.oid);
                    // An already cached user is reused, so repeated searches return the same
                    // instances.
                    BRIXUser user = _users.FindByOID(oid);
                    if (user == null)
                    {
                        BRIXOrgUnit orgUnit = null;

                        // The org unit is resolved from the embedded orgUnit element when present.
                        // Otherwise it falls back to a lookup by orgUnitAlias.
                        GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit foundOrg = foundUser.orgUnit;
                        if (foundOrg != null)
                        {
                            Guid orgOID = new Guid(foundOrg.oid);
                            orgUnit = this.GetOrgUnit(orgOID, null, null, foundOrg);
                        }
                        // A user whose org unit cannot be resolved either way stays null. It is
                        // neither cached nor returned.
                        if (orgUnit != null)
                        {
                            user = BRIXUser.CreateClass(this, orgUnit, foundUser);
                            if (user != null)
                                if (!this._users.Contains(user))
                                    this._users.AddInternal(user);
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(foundUser.orgUnitAlias))
                            {
                                orgUnit = this.GetOrgUnit(Guid.Empty, foundUser.orgUnitAlias, null, null);
                                if (orgUnit != null)
                                {
                                    user = BRIXUser.CreateClass(this, orgUnit, foundUser);
                                    if (user != null)
                                        if (!this._users.Contains(user))
                                            this._users.AddInternal(user);
                                }
                            }

                        }
                    }

                    // Users already in the cache and newly created ones both pass through the same
                    // scope filter.
                    if (user != null)
                    {
                        // In own-users mode a user is returned only if its OrgUnit OID equals the
                        // current user's OrgUnit OID. Users from other org units may still have
                        // been added to the cache above.
                        if (isOwn)
                        {
                            if(this.CurrentUser.OrgUnit.OID.Equals(user.OrgUnit.OID))
                            {
                                if (!result.Contains(user))
                                    result.Add(user);
                            }
                        }
                        else
                        {
                            if(!result.Contains(user))
                                result.Add(user);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Find organization units matching the given criteria.
        /// </summary>
        public override List<BRIXOrgUnit> FindOrgUnits(string aliasLike, string nameLike, string station, string region,
            string country, string externalIDLike, string domainAlias, string categoryAlias, string serviceAlias, string roleAlias, string usernameLike, string emailLike, QueryCondition condition)
        {
            // Same pattern as FindUsers: role check, lazy cache, thirteen named parameters,
            // service call, then conversion and filtering of the returned org units.
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

            List<BRIXOrgUnit> result = new List<BRIXOrgUnit>();
            // isOwn starts false here, unlike FindUsers. If execution continues past the no-access
            // handler, no org-unit filter is applied.
            bool isOwn = false;

            if (this.IsInRole(SecurityRoleConstant.ViewOrgUnits))
            {
                isOwn = false;
            }

            else if (this.IsInRole(SecurityRoleConstant.ViewOwnOrgUnit))
            {
                isOwn = true;
            }
            else
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.ViewOrgUnits, SecurityRoleConstant.ViewOwnOrgUnit);
            }

            // The org unit cache must exist before the loop calls FindByOID and AddInternal.
            if (this._orgUnits == null)
                this._orgUnits = new BRIXOrgUnitCollection(this);

            BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

            lookupRequest request = new lookupRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit[] foundOrgUnits = null;
            // Thirteen parameters in a fixed order, with null or empty filters sent as empty
            // strings. The parameter order differs from FindUsers, e.g. domainAlias is third here.
            request.lookupParameters = new parameter[13];
            parameter param1 = new parameter();
            param1.name = "aliasLike";
            param1.value = string.IsNullOrEmpty(aliasLike) ? string.Empty : aliasLike;
            request.lookupParameters[0] = param1;
            parameter param2 = new parameter();
            param2.name = "nameLike";
            param2.value = string.IsNullOrEmpty(nameLike) ? string.Empty : nameLike;
            request.lookupParameters[1] = param2;
            parameter param3 = new parameter();
            param3.name = "domainAlias";
            param3.value = string.IsNullOrEmpty(domainAlias) ? string.Empty : domainAlias;
            request.lookupParameters[2] = param3;
            parameter param4 = new parameter();
            param4.name = "station";
            param4.value = string.IsNullOrEmpty(station) ? string.Empty : station;
            request.lookupParameters[3] = param4;
            parameter param5 = new parameter();
            param5.name = "region";
            param5.value = string.IsNullOrEmpty(region) ? string.Empty : region;
            request.lookupParameters[4] = param5;
            parameter param6 = new parameter();
            param6.name = "country";
            param6.value = string.IsNullOrEmpty(country) ? string.Empty : country;
            request.lookupParameters[5] = param6;
            parameter param7 = new parameter();
            param7.name = "usernameLike";
            param7.value = string.IsNullOrEmpty(usernameLike) ? string.Empty : usernameLike;
            request.lookupParameters[6] = param7;
            parameter param8 = new parameter();
            param8.name = "emailLike";
            param8.value = string.IsNullOrEmpty(emailLike) ? string.Empty : emailLike;
            request.lookupParameters[7] = param8;
            parameter param9 = new parameter();
            param9.name = "externalidLike";
            param9.value = string.IsNullOrEmpty(externalIDLike) ? string.Empty : externalIDLike;
            request.lookupParameters[8] = param9;
            parameter param10 = new parameter();
            param10.name = "categoryAlias";
            param10.value = string.IsNullOrEmpty(categoryAlias) ? string.Empty : categoryAlias; 
            request.lookupParameters[9] = param10;
            parameter param11 = new parameter();
            param11.name = "serviceAlias";
            param11.value = string.IsNullOrEmpty(serviceAlias) ? string.Empty : serviceAlias;
            request.lookupParameters[10] = param11;
            parameter param12 = new parameter();
            param12.name = "roleAlias";
            param12.value = string.IsNullOrEmpty(roleAlias) ? string.Empty : roleAlias;
            request.lookupParameters[11] = param12;
            parameter param13 = new parameter();
            param13.name = "condition";
            // As in FindUsers, the caller's condition is sent in lower case.
            param13.value = condition.ToString().ToLower();
            request.lookupParameters[12] = param13;

            // The authentication result is updated only when at least one org unit comes back. A
            // null or empty array returns an empty list.
            orgUnitResponse response = BRIXSecurityServices.GetOrgUnit(request);

            BRIXOrgUnit orgUnit = null;
            if (response.orgUnit != null && response.orgUnit.Length > 0)
            {
                this.UpdateAuthenticationResult();
                foundOrgUnits = response.orgUnit;
                foreach (GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit foundOrg in foundOrgUnits)
                {
                    Guid oid = new Guid(foundOrg.oid);
                    // A cache hit skips domain resolution and CreateClass.
                    orgUnit = _orgUnits.FindByOID(oid);
                    if (orgUnit == null)
                    {
                        // Each returned org unit must carry a domain element with a GUID oid.
                        // GetDomain receives that element so it can build the domain from it.
                        Guid domainOID = new Guid(foundOrg.domain.oid);
                        BRIXDomain domain = GetDomain(domainOID, null, foundOrg.domain);
                        orgUnit = BRIXOrgUnit.CreateClass(this, domain, foundOrg);
                    }
                    if (orgUnit != null)
                    {
                        // Without ViewOrgUnits, only the caller's own org unit, matched by OID, is
                        // added to the result.
                        if (!isOwn)
                        {
                            if (!result.Contains(orgUnit))
                                result.Add(orgUnit);
                        }
                        else
                        {
                            if(this.CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
                            {
                                if (!result.Contains(orgUnit))
                                    result.Add(orgUnit);
                            }
                        }
                        // Every resolved org unit, cached or new and in scope or not, is passed to
                        // AddInternal. There is no Contains check here.
                        this._orgUnits.AddInternal(orgUnit);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get a user with the specified userId.
        /// </summary>
        public override BRIXUser GetUser(Guid userId)
        {
            // An empty GUID is rejected before the shared private GetUser is reached.
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgGuidNotEmpty(userId, "userId", prefix);
            // Only the id is passed. The shared GetUser looks in the cache first and asks the
            // service by oid only on a miss.
            return this.GetUser(userId, null, null, null, prefix, null);
        }

        /// <summary>
        /// Get a user with the specified alias defined by username parameter.
        /// </summary>
        public override BRIXUser GetUser(string username)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(username, "username", prefix);
            // A qualified name such as "CORP\jdoe" splits into username "jdoe" and domain "CORP".
            // A plain "jdoe" has no domain, so the lookup uses the username alone.
            string username1 = BRIXSecurityManagerClient.GetUserNameWithoutDomain(username);
            string domainAlias = BRIXSecurityManagerClient.GetDomainName(username);
            
            //type=domain
            if (!String.IsNullOrEmpty(domainAlias))
            {
                // The parsed domain text is swapped for the alias GetDomain returns. If no domain
                // is found, the parsed text is still used as the domain alias.
                BRIXDomain domain = GetDomain(Guid.Empty, domainAlias, null);
                if (null != domain)
                    domainAlias = domain.Alias;
            }
            return this.GetUser(Guid.Empty, username1, null, domainAlias, prefix, null);
        }

        /// <summary>
        /// Returns the text after the last backslash, e.g. "CORP\jdoe" gives "jdoe". A name with no
        /// backslash, or with one only at position 0 such as "\jdoe", is returned unchanged.
        /// </summary>
        private static string GetUserNameWithoutDomain(string username)
        {
            int index = username.LastIndexOf("\\");
            if (index > 0)
                return username.Substring(index + 1);
            else
                return username;
        }

        /// <summary>
        /// Returns the domain part of a backslash-qualified name, or null when the last backslash
        /// is missing or at position 0.
        /// </summary>
        private static string GetDomainName(string username)
        {
            int index = username.LastIndexOf("\\");
            if (index > 0)
            {
                String domain = username.Substring(0, index);
                // With two or more backslashes, the text before the last one is trimmed once more.
                // E.g. "A\B\jdoe" gives "A\B" and then "A", while "CORP\jdoe" gives "CORP" because
                // "CORP" has no backslash.
                index = domain.LastIndexOf("\\");
                if (index > 0)
                {
                    domain = domain.Substring(0, index);
                }
                return domain;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get a user with the specified alias defined by username parameter and located in the domain
        /// </summary>
        public override BRIXUser GetUser(string username, String domainAlias)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            // Both arguments are required, but any domain prefix inside username is dropped and
            // only domainAlias is used.
            ArgNotNullOrEmpty(username, "username", prefix);
            ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
            string username1 = BRIXSecurityManagerClient.GetUserNameWithoutDomain(username);

            //type=domain
            String domain1 = null;
            // Unlike the single-argument overload, an unknown domainAlias leaves domain1 null. The
            // lookup then falls back to matching by username alone.
            BRIXDomain domain = GetDomain(Guid.Empty, domainAlias, null);
            if (null != domain)
                domain1 = domain.Alias;

            return this.GetUser(Guid.Empty, username1, null, domain1, prefix, null);
        }

        /// <summary>
        /// Get a user with the specified alias defined by username parameter
        /// </summary>
        public override BRIXUser GetUser(string username, string orgUnitAlias, String domainAlias)
        {
            // orgUnitAlias is required and passed through. In the shared GetUser it only selects
            // the FindByUsername cache branch and does not filter by org unit.
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(username, "username", prefix);
            ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
            ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
            string username1 = BRIXSecurityManagerClient.GetUserNameWithoutDomain(username);

            //type=domain
            String domain1 = null;
            BRIXDomain domain = GetDomain(Guid.Empty, domainAlias, null);
            if (null != domain)
                domain1 = domain.Alias;

            return this.GetUser(Guid.Empty, username1, orgUnitAlias, domain1, prefix, null);
        }

        /// <summary>
        /// Shared user lookup. It checks view rights, searches the _users cache, then builds the
        /// user from userElement if one is given, or else asks the service. Finally it applies the
        /// own-org-unit or personal scope check.
        /// </summary>
        private BRIXUser GetUser(Guid userId, string username, string orgUnitAlias, String domainAlias, string prefix, GALDALOR.BRIX.Security.BRIXSecurityWebService.user userElement)
        {
            // Rights are tried from widest to narrowest: ViewUsers sees any user, ViewOwnUsers
            // sees users in the caller's org unit, and ViewPersonalSettings sees only the caller.
            bool isOwn = false, isPersonal = false;
            if (this.IsInRole(SecurityRoleConstant.ViewUsers))
            {
                isOwn = false;
                isPersonal = false;
            }
            else if (this.IsInRole(SecurityRoleConstant.ViewOwnUsers))
            {
                isOwn = true;
                isPersonal = false;
            }
            else if (this.IsInRole(SecurityRoleConstant.ViewPersonalSettings))
            {
                isPersonal = true;
                isOwn = false;
            }


            else
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.ViewUsers, SecurityRoleConstant.ViewOwnUsers, SecurityRoleConstant.ViewPersonalSettings);
            }

            BRIXUser result = null;
            if (this._users == null)
                this._users = new BRIXUserCollection(this);

            // A non-empty userId takes priority over username for the cache lookup. If both are
            // empty, result stays null and the service request below carries neither an oid nor an
            // alias.
            if (!userId.Equals(Guid.Empty))
                result = this._users.FindByOID(userId);
            else if (!string.IsNullOrEmpty(username))
            {
                // Only the domain narrows the cache match. With an org unit alias or with neither,
                // the lookup is by username only.
                if (!string.IsNullOrEmpty(domainAlias))
                    result = this._users.FindByUsernameAndDomain(username, domainAlias);
                else if (!string.IsNullOrEmpty(orgUnitAlias))
                    result = this._users.FindByUsername(username);
                else
                    result = this._users.FindByUsername(username);
            }

            if (result == null)
            {
                // When the caller supplies a service element, the user is built from it without a
                // new service call.
                if (userElement != null)
                {
                    GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit implOrgUnit = userElement.orgUnit;
                    BRIXOrgUnit orgUnit = null;
                    if (implOrgUnit != null)
                    {
                        Guid orgUnitID = new Guid(implOrgUnit.oid);
                        orgUnit = this.GetOrgUnit(orgUnitID, null, null, implOrgUnit);
                    }
                    else
                    {
                        orgUnit = this.GetOrgUnit(Guid.Empty, userElement.orgUnitAlias, null, null);
                    }
                    // The user is created even if neither org unit lookup found anything, so
                    // orgUnit may be null here.
                    result = BRIXUser.CreateClass(this, orgUnit, userElement);
                }
                else
                {
                    //if not found, we get one from the The Security Impersonation
                    BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();
                    // The request carries either the oid or the username as alias. Each username
                    // branch sends the same single alias, and the domain and org unit aliases are
                    // not added to the request.
                    lookupRequest request = new lookupRequest();
                    if (!userId.Equals(Guid.Empty))
                    {
                        request.oid = new string[] { userId.ToString() };
                    }
                    else if (!string.IsNullOrEmpty(username))
                    {
                        if (!string.IsNullOrEmpty(orgUnitAlias))
                            request.alias = new string[] { username };
                        else if (!string.IsNullOrEmpty(domainAlias))
                            request.alias = new string[] { username };
                        else
                            request.alias = new string[] { username };
                    }
                    userResponse response = BRIXSecurityServices.GetUser(request);
                    // Exactly one returned user is required. Zero or several leave result null,
                    // which then skips the scope check and is returned as null.
                    if (response.user != null && response.user.Length == 1)
                    {
                        this.UpdateAuthenticationResult();
                        GALDALOR.BRIX.Security.BRIXSecurityWebService.user impUser = response.user[0];
                        GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit implOrgUnit = impUser.orgUnit;
                        BRIXOrgUnit orgUnit = null;
                        if (implOrgUnit != null)
                        {
                            Guid orgUnitID = new Guid(implOrgUnit.oid);
                            orgUnit = this.GetOrgUnit(orgUnitID, null, null, implOrgUnit);
                        }
                        else
                        {
                            orgUnit = this.GetOrgUnit(Guid.Empty, impUser.orgUnitAlias, null, null);
                        }
                        result = BRIXUser.CreateClass(this, orgUnit, impUser);
                    }
                }
                // Users obtained from either source are cached so later calls hit FindByOID or
                // FindByUsername.
                if (result != null)
                    if (!this._users.Contains(result))
                        this._users.AddInternal(result);

            }

            // The scope check also runs for users found in the cache, so a cached user outside the
            // caller's scope is still refused.
            bool forbidden = false;
            if (isOwn)
            {
                if (result != null && !this.CurrentUser.OrgUnit.OID.Equals(result.OrgUnit.OID))
                    forbidden = true;
            }
            else if (isPersonal)
            {
                // Personal mode compares user OIDs, so only the current user's own record passes.
                if (result != null && !this.CurrentUser.OID.Equals(result.OID))
                    forbidden = true;
            }
            // HandleNoAccessToObject receives the user that failed the check, together with the
            // prefix.
            if (forbidden)
            {
                HandleNoAccessToObject(prefix, result);
            }

            return result;
        }

        /// <summary>
        /// Validates orgUnit, then delegates to the two-argument GetUsers with the group slot null.
        /// </summary>
        internal override BRIXUserCollection GetUsers(BRIXOrgUnit orgUnit)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgNotNull(orgUnit, "orgUnit", prefix);
            return this.GetUsers(orgUnit, null);
        }

        /// <summary>
        /// Validates group, then delegates with the org unit slot null.
        /// </summary>
        internal override BRIXUserCollection GetUsers(BRIXGroup group)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgNotNull(group, "group", prefix);
            return this.GetUsers(null, group);
        }

        #endregion

        #region BRIXSecurityManager Members
        /// <summary>
        /// The four CreateService overloads validate the alias and name, resolve an optional
        /// category, and share CreateServiceInternal. This one creates a service with no category.
        /// </summary>
        public override BRIXService CreateService(string serviceAlias, string name, string description, bool system)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ValidateAlias(serviceAlias, "serviceAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            return this.CreateServiceInternal(null, serviceAlias, name,
                description, system, prefix);
        }

        /// <summary>
        /// Uses the given category object directly, with no lookup.
        /// </summary>
        public override BRIXService CreateService(BRIXCategory category, string serviceAlias, string name, string description, bool system)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgNotNull(category, "category", prefix);
            ValidateAlias(serviceAlias, "serviceAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            return this.CreateServiceInternal(category, serviceAlias, name,
                description, system, prefix);
        }
        /// <summary>
        /// The category is looked up by alias before creation. The result of GetCategory is passed
        /// on unchecked.
        /// </summary>
        public override BRIXService CreateService(String categoryAlias, string serviceAlias, string name, string description, bool system)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(categoryAlias, "categoryAlias", prefix);
            ValidateAlias(serviceAlias, "serviceAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            BRIXCategory category = this.GetCategory(categoryAlias);
            return this.CreateServiceInternal(category, serviceAlias, name,
                description, system, prefix);
        }
        /// <summary>
        /// The category is looked up by id after an empty-GUID check.
        /// </summary>
        public override BRIXService CreateService(Guid categoryId, string serviceAlias, string name, string description, bool system)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ArgGuidNotEmpty(categoryId, "categoryId", prefix);
            ValidateAlias(serviceAlias, "serviceAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            BRIXCategory category = this.GetCategory(categoryId);
            return this.CreateServiceInternal(category, serviceAlias, name,
                description, system, prefix);
        }



        /// <summary>
        /// Creates a service remotely, caches the returned service and, when a category is given,
        /// assigns it through AssignServiceToCategory. Requires EditServices.
        /// </summary>
        private BRIXService CreateServiceInternal(BRIXCategory category, string serviceAlias, string name,
 string description, bool system, string prefix)
        {

            if (!this.IsInRole(SecurityRoleConstant.EditServices))
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.EditServices);
            }
            // The service cache is created before the call so the returned service can be added.
            if (_services == null)
                _services = new BRIXServiceCollection(this);

            //create a new service at the impersonation side
            BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();
            createServiceRequest createServiceRequest = new createServiceRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.service impService = new GALDALOR.BRIX.Security.BRIXSecurityWebService.service();
            impService.alias = serviceAlias;
            impService.description = description;
            impService.name = name;
            impService.system = system;
            // As with roles, the empty oid and timestamp are only request values. The local
            // service is built from the response element.
            impService.oid = Guid.Empty.ToString();
            impService.uid = this.CurrentUser.Username;
            impService.timestamp = string.Empty;

            createServiceRequest.service = new GALDALOR.BRIX.Security.BRIXSecurityWebService.service[] { impService };
            serviceResponse response = BRIXSecurityServices.CreateService(createServiceRequest);
            BRIXService service = null;
            // The service is accepted only when exactly one element comes back. Otherwise null is
            // cached nowhere and returned.
            if (response.service != null && response.service.Length == 1)
            {
                this.UpdateAuthenticationResult();
                GALDALOR.BRIX.Security.BRIXSecurityWebService.service impCompleteService = response.service[0];
                //create a class locally 
                service = BRIXService.CreateClass(this, impCompleteService);

            }

            //add it to the collection
            if (service != null)
                if (!this._services.Contains(service))
                    this._services.AddInternal(service);

            //Assign the service to the category
            if (category != null)
                this.AssignServiceToCategory(category, service);


            return service;
        }
        #endregion

        #region BRIXCategoryManager Members
        /// <summary>
        /// Creates a category remotely after validating the alias and name and checking
        /// EditCategories, then caches and returns the category built from the response.
        /// </summary>
        public override BRIXCategory CreateCategory(string categoryAlias, string name, string description)
        {
            string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
            ValidateAlias(categoryAlias, "categoryAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);




            if (!this.IsInRole(SecurityRoleConstant.EditCategories))
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.EditCategories);
            }
            // The header is set immediately before CreateCategory so the request carries the
            // current caller's credentials.
            BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();
            createCategoryRequest createCategoryRequest = new createCategoryRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.category implCategory = new category();
            implCategory.alias = categoryAlias;
            implCategory.description = description;
            implCategory.name = name;

            // The category is sent with an empty-GUID oid, the current username as uid and an
            // empty timestamp.
            implCategory.oid = Guid.Empty.ToString();
            implCategory.uid = this.CurrentUser.Username;
            implCategory.timestamp = string.Empty;

            createCategoryRequest.category = new category[1]{implCategory};
            categoryResponse response = BRIXSecurityServices.CreateCategory(createCategoryRequest);
            BRIXCategory result = null;
            // Exactly one returned category is required. Otherwise the result is null.
            if (response.category != null && response.category.Length == 1)
            {
                this.UpdateAuthenticationResult();
                GALDALOR.BRIX.Security.BRIXSecurityWebService.category impCompleteCategory = response.category[0];
                //create a class locally 
                result = BRIXCategory.CreateClass(this, impCompleteCategory);
            }

            // The category cache is created after the service call, so it exists even when no
            // category was returned.
            if (this._categories == null)
                this._categories = new BRIXCategoryCollection(this);

            //add it to the collection
            if (result != null)
                if (!this._categories.Contains(result))
                    this._categories.AddInternal(result);

            // Returns the category built from the service response, or null when the response held
            // no category or more than one.
            return result;
        }
        #endregion
    }
}
