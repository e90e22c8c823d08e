/*
 * Resolves users, groups, org units and domains for the security client. It checks the caller's
 * roles, looks in per-client caches, and otherwise queries the security web service and wraps each
 * returned element with CreateClass. Before each web call the SOAP authentication header is
 * refreshed through SecuritySoapHeader, and after a successful single-result reply
 * UpdateAuthenticationResult keeps the header the service proxy now holds. Resolved objects go
 * into the shared _users, _groups and _orgUnits collections, so later lookups by OID or alias
 * reuse the same instances. Group and user lookups resolve their owning org unit through
 * GetOrgUnit, which in turn resolves a domain, so one request can fill several caches. Callers who
 * hold only "own" roles have results filtered or rejected when the object's org unit differs from
 * their own.
 */
namespace GALDALOR.BRIX.Security {
    using System;

    public partial class BRIXSecurityManagerClient : BRIXSecurityManagerBase {
        
        /// <summary>
        /// Returns the users of either an org unit or a group. When both are given, the org unit is
        /// used. Only the group branch of the role check sets bPermissionToObject. That flag later
        /// keeps a not-yet-cached user only when it belongs to the caller's org unit. A group in
        /// the caller's org unit can therefore yield a partial list.
        /// </summary>
        private BRIXUserCollection GetUsers(BRIXOrgUnit orgUnit, BRIXGroup group) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            Boolean bPermissionToObject = false;
            BRIXUserCollection resultCollection = null;

            // Without ViewUsers, the target must sit in the caller's own org unit and the caller
            // needs ViewOwnUsers. A target anywhere else is reported against ViewUsers.
            if (!this.IsInRole(SecurityRoleConstant.ViewUsers)) {
                if (orgUnit != null && orgUnit.OID.Equals(this.CurrentUser.OrgUnit.OID)) {
                    if (!this.IsInRole(SecurityRoleConstant.ViewOwnUsers)) {
                        HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewOwnUsers);
                    }
                } else if (group != null && group.OrgUnit.OID.Equals(this.CurrentUser.OrgUnit.OID)) {
                    if (!this.IsInRole(SecurityRoleConstant.ViewOwnUsers)) {
                        HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewOwnUsers);
                    } else {
                        bPermissionToObject = true;
                    }
                } else {
                    HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewUsers);
                }
            }

            // The result collection is bound to its owner, the org unit or group, while the shared
            // _users cache holds every user resolved so far.
            if (orgUnit != null) {
                resultCollection = new BRIXUserCollection(orgUnit);
            } else if (group != null) {
                resultCollection = new BRIXUserCollection(group);
            }

            // The cache is created lazily on first use, so the FindByOID and Contains calls below
            // always have an instance to work on.
            if (this._users == null)
                this._users = new BRIXUserCollection(this);

            // refresh the soap header with new session if required
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

            // The lookup names a single OID and asks only for the "users" response group. The
            // owner's users therefore come back embedded in the org unit or group element.
            BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();
            BRIXSecurityWebService.user[] users = null;
            if (orgUnit != null) {
                request.oid = new String[1];
                request.oid[0] = orgUnit.OID.ToString();
                request.responseGroup = new String[1];
                request.responseGroup[0] = "users";
                BRIXSecurityWebService.orgUnitResponse response = BRIXSecurityServices.GetOrgUnit(request);
                // Only a reply with exactly one org unit is accepted. Zero or several matches
                // leave users null, and the method then returns an empty collection.
                if (response.orgUnit != null && response.orgUnit.Length == 1) {
                    // The header is stored only after a usable reply, so the next
                    // SecuritySoapHeader call reuses this session rather than logging in again.
                    this.UpdateAuthenticationResult();
                    BRIXSecurityWebService.orgUnit result = response.orgUnit[0];
                    users = result.users;
                }
            } else if (group != null) {
                request.oid = new String[1];
                request.oid[0] = group.OID.ToString();
                request.responseGroup = new String[1];
                request.responseGroup[0] = "users";
                BRIXSecurityWebService.groupResponse response = BRIXSecurityServices.GetGroup(request);
                if (response.group != null && response.group.Length == 1) {
                    this.UpdateAuthenticationResult();
                    BRIXSecurityWebService.group result = response.group[0];
                    users = result.users;

                }
            }

            // A missing users array is treated as empty, so the loop simply does not run.
            foreach (BRIXSecurityWebService.user user in users ?? new BRIXSecurityWebService.user[0]) {
                Guid oid = new Guid(user.oid);
                // A user already in the cache is reused as is. It goes straight to the result
                // without the org-unit test that new users pass through below.
                BRIXUser resultUser = this._users.FindByOID(oid);
                if (resultUser == null) {
                    // Example: the caller is in org unit A and asks for a group in A that holds
                    // users from A and B. The user from B fails this test when not cached, stays
                    // null and is left out. With bPermissionToObject false, every new user passes.
                    if (bPermissionToObject == false || this.CurrentUser.OrgUnit.OID.Equals(new Guid(user.orgUnit.oid))) {
                        // With an org unit as owner, that org unit is used directly. Otherwise the
                        // user's org unit is resolved from orgUnitAlias, and a user with no alias
                        // is skipped.
                        if (orgUnit != null) {
                            resultUser = BRIXUser.CreateClass(this, orgUnit, user);
                            if (resultUser != null && !this._users.Contains(resultUser))
                                this._users.AddInternal(resultUser);
                        } else {
                            if (!String.IsNullOrEmpty(user.orgUnitAlias)) {
                                // This lookup applies its own role check and may call the web
                                // service once per user whose org unit is not yet cached.
                                BRIXOrgUnit tmpOrgUnit = this.GetOrgUnit(Guid.Empty, user.orgUnitAlias, null, null);
                                if (tmpOrgUnit != null) {
                                    resultUser = BRIXUser.CreateClass(this, tmpOrgUnit, user);
                                    if (resultUser != null && !this._users.Contains(resultUser))
                                        this._users.AddInternal(resultUser);
                                }
                            }
                        }
                    }
                }
                // The Contains check keeps a user listed twice in the reply from appearing twice
                // in the result.
                if (resultUser != null && !resultCollection.Contains(resultUser))
                    resultCollection.AddInternal(resultUser);
            }
            return resultCollection;
        }

        /// <summary>
        /// Validates that the id is not Guid.Empty and delegates to the private lookup with no
        /// aliases and no preloaded element.
        /// </summary>
        public override BRIXGroup GetGroup(Guid groupId) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgGuidNotEmpty(groupId, "groupId", MethodName);
            return this.GetGroup(groupId, null, null, null, null);
        }

        /// <summary>
        /// Validates the alias and delegates a lookup by group alias alone.
        /// </summary>
        public override BRIXGroup GetGroup(string groupAlias) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(groupAlias, "groupAlias", MethodName);
            return this.GetGroup(Guid.Empty, groupAlias, null, null, null);
        }

        /// <summary>
        /// Both aliases are validated before delegating. domainAlias is passed on as a hint to the
        /// private lookup.
        /// </summary>
        public override BRIXGroup GetGroup(string groupAlias, string domainAlias) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(groupAlias, "groupAlias", MethodName);
            ArgNotNullOrEmpty(domainAlias, "domainAlias", MethodName);
            return this.GetGroup(Guid.Empty, groupAlias, null, domainAlias, null);
        }

        /// <summary>
        /// All three aliases must be non-empty. They are passed to the private lookup, which
        /// searches by group alias.
        /// </summary>
        public override BRIXGroup GetGroup(string groupAlias, string orgUnitAlias, string domainAlias) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(groupAlias, "groupAlias", MethodName);
            ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", MethodName);
            ArgNotNullOrEmpty(domainAlias, "domainAlias", MethodName);
            return this.GetGroup(Guid.Empty, groupAlias, orgUnitAlias, domainAlias, null);
        }

        /// <summary>
        /// Returns one group, found by OID or alias, from the cache, from a supplied groupElement,
        /// or from the web service, in that order. The OID takes precedence over the alias. A
        /// groupElement lets callers that already hold the service data build the group without
        /// another request.
        /// </summary>
        private BRIXGroup GetGroup(Guid groupId, String groupAlias, String orgUnitAlias, String domainAlias, BRIXSecurityWebService.group groupElement) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            Boolean bPermissionToObject = false;
            BRIXGroup resultGroup = null;

            // check the specific role for this call
            if (this.IsInRole(SecurityRoleConstant.ViewGroups)) {
                // ViewGroups grants access to any group, so the org-unit test at the end is
                // skipped.
                bPermissionToObject = false;
            } else if (this.IsInRole(SecurityRoleConstant.ViewOwnGroups) || this.IsInRole(SecurityRoleConstant.ViewOwnUsers) || IsInRole(SecurityRoleConstant.ViewPersonalSettings)) {
                // Any of these narrower roles allows the lookup, but the group found must then
                // belong to the caller's org unit.
                bPermissionToObject = true;
            } else {
                HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewGroups, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewOwnUsers, SecurityRoleConstant.ViewPersonalSettings);
            }

            // Created lazily so the find, Contains and AddInternal calls below have a cache to
            // use.
            if (this._groups == null)
                this._groups = new BRIXGroupCollection(this);

            // A non-empty OID wins. Otherwise, whichever of orgUnitAlias or domainAlias is set,
            // the cache is searched by groupAlias alone.
            if (!groupId.Equals(Guid.Empty))
                resultGroup = this._groups.FindByOID(groupId);
            else if (!String.IsNullOrEmpty(groupAlias)) {
                if (!String.IsNullOrEmpty(orgUnitAlias))
                    resultGroup = this._groups.FindByAlias(groupAlias);
                else if (!String.IsNullOrEmpty(domainAlias))
                    resultGroup = this._groups.FindByAlias(groupAlias);
                else
                    resultGroup = this._groups.FindByAlias(groupAlias);
            }

            if (resultGroup == null) {
                // A supplied element is converted without a web call. Its org unit comes from the
                // embedded orgUnit element when present, or else is resolved by orgUnitAlias.
                if (groupElement != null) {
                    BRIXSecurityWebService.orgUnit orgUnitElement = groupElement.orgUnit;
                    BRIXOrgUnit ouResult = null;
                    if (orgUnitElement != null) {
                        // The Guid constructor throws FormatException if the element carries an
                        // OID that is not a valid GUID string.
                        Guid oid = new Guid(orgUnitElement.oid);
                        ouResult = this.GetOrgUnit(oid, null, null, orgUnitElement);
                    } else {
                        ouResult = this.GetOrgUnit(System.Guid.Empty, groupElement.orgUnitAlias, null, null);
                    }
                    resultGroup = BRIXGroup.CreateClass(this, ouResult, groupElement);
                } else {
                    // refresh the soap header with new session if required
                    this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

                    // The request carries the OID when one is given, and otherwise the group
                    // alias. The org unit and domain aliases are not sent.
                    BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();
                    if (!groupId.Equals(Guid.Empty))
                        request.oid = new String[1] { groupId.ToString() };
                    else if (!String.IsNullOrEmpty(groupAlias)) {
                        if (!String.IsNullOrEmpty(orgUnitAlias))
                            request.alias = new String[1] { groupAlias };
                        else if (!String.IsNullOrEmpty(domainAlias))
                            request.alias = new String[1] { groupAlias };
                        else
                            request.alias = new String[1] { groupAlias };
                    }
                    BRIXSecurityWebService.groupResponse response = BRIXSecurityServices.GetGroup(request);
                    // Only an unambiguous reply of exactly one group is used. Any other count
                    // leaves resultGroup null and nothing is cached.
                    if (response.group != null && response.group.Length == 1) {
                        this.UpdateAuthenticationResult();
                        BRIXSecurityWebService.group result = response.group[0];
                        BRIXSecurityWebService.orgUnit orgUnitElement = result.orgUnit;
                        BRIXOrgUnit ouResult = null;
                        if (orgUnitElement != null) {
                            Guid oid = new Guid(orgUnitElement.oid);
                            ouResult = this.GetOrgUnit(oid, null, null, orgUnitElement);
                        } else {
                            ouResult = this.GetOrgUnit(System.Guid.Empty, result.orgUnitAlias, null, null);
                        }
                        resultGroup = BRIXGroup.CreateClass(this, ouResult, result);
                    }
                }
                // The group is cached before the access check below, so a group refused to this
                // caller still stays in _groups for later lookups.
                if (resultGroup != null && !this._groups.Contains(resultGroup))
                    this._groups.AddInternal(resultGroup);
            }

            // Example: with only ViewOwnGroups, a caller in org unit A asking for a group of org
            // unit B gets HandleNoAccessToObject for that group. A group in A is returned
            // normally.
            if (bPermissionToObject) {
                if (resultGroup != null && !this.CurrentUser.OrgUnit.OID.Equals(resultGroup.OrgUnit.OID)) {
                    HandleNoAccessToObject(MethodName, resultGroup);
                }
            }

            // The result is null when neither the cache, the element nor the service produced a
            // group.
            return resultGroup;
        }

        /// <summary>
        /// Rejects a null org unit and delegates with the org unit as the only owner.
        /// </summary>
        internal override BRIXGroupCollection GetGroups(BRIXOrgUnit orgUnit) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNull(orgUnit, "orgUnit", MethodName);
            return this.GetGroups(orgUnit, null, null);
        }

        /// <summary>
        /// Rejects a null user and delegates with the user as the only owner.
        /// </summary>
        internal override BRIXGroupCollection GetGroups(BRIXUser user) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNull(user, "user", MethodName);
            return this.GetGroups(null, user, null);
        }

        /// <summary>
        /// Rejects a null service and delegates with the service as the only owner.
        /// </summary>
        internal override BRIXGroupCollection GetGroups(BRIXService service) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNull(service, "service", MethodName);
            return this.GetGroups(null, null, service);
        }

        /// <summary>
        /// Returns the groups of exactly one owner: an org unit, a user or a service, checked in
        /// that order. ViewGroups or ViewOrgUnits skip every scoping rule. Otherwise access depends
        /// on whether the owner lies in the caller's org unit. bPermissionToObject, set only for a
        /// user owner, filters groups to the caller's org unit.
        /// </summary>
        private BRIXGroupCollection GetGroups(BRIXOrgUnit orgUnit, BRIXUser user, BRIXService service) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            Boolean bPermissionToObject = false;
            BRIXGroupCollection resultCollection = null;

            // check the specific role for this call
            if (!this.IsInRole(SecurityRoleConstant.ViewGroups) && !this.IsInRole(SecurityRoleConstant.ViewOrgUnits)) {
                // An org unit owner that is the caller's own org unit passes with any of the four
                // own-scope roles, and no later filtering applies.
                if (orgUnit != null && orgUnit.OID.Equals(this.CurrentUser.OrgUnit.OID)) {
                    if (!this.IsInRole(SecurityRoleConstant.ViewOwnGroups) && !this.IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !this.IsInRole(SecurityRoleConstant.ViewOwnUsers) && !IsInRole(SecurityRoleConstant.ViewPersonalSettings)) {
                        HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOwnUsers, SecurityRoleConstant.ViewPersonalSettings);
                    }
                } else if (user != null && user.OrgUnit.OID.Equals(this.CurrentUser.OrgUnit.OID)) {
                    // A user owner in the caller's org unit passes with the same own-scope roles
                    // and turns on per-group filtering, since such a user may belong to groups of
                    // other org units.
                    if (!this.IsInRole(SecurityRoleConstant.ViewOwnGroups) && !this.IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !this.IsInRole(SecurityRoleConstant.ViewOwnUsers) && !IsInRole(SecurityRoleConstant.ViewPersonalSettings)) {
                        HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewPersonalSettings);
                    } else {
                        bPermissionToObject = true;
                    }
                } else if (service != null) {
                    // For a service owner, the org-unit test is replaced by a check for
                    // ViewServices or ViewRoles.
                    if (!this.IsInRole(SecurityRoleConstant.ViewServices) && !this.IsInRole(SecurityRoleConstant.ViewRoles)) {
                        HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewRoles);
                    }
                } else {
                    // An org unit or user outside the caller's org unit is reported as an object
                    // the caller may not access.
                    if (orgUnit != null)
                        HandleNoAccessToObject(MethodName, orgUnit);
                    if (user != null)
                        HandleNoAccessToObject(MethodName, user);
                }
            }

            // The result collection is tied to whichever owner was given, and the shared _groups
            // cache collects every group resolved.
            if (orgUnit != null) {
                resultCollection = new BRIXGroupCollection(orgUnit);
            } else if (user != null) {
                resultCollection = new BRIXGroupCollection(user);
            } else if (service != null) {
                resultCollection = new BRIXGroupCollection(service);
            }

            if (this._groups == null)
                this._groups = new BRIXGroupCollection(this);

            // refresh the soap header with new session if required
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

            // The same lookup request, one OID with the "groups" response group, is sent to the
            // service operation that matches the owner type.
            BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();
            BRIXSecurityWebService.group[] groups = null;
            if (orgUnit != null) {
                request.oid = new String[1];
                request.oid[0] = orgUnit.OID.ToString();
                request.responseGroup = new String[1];
                request.responseGroup[0] = "groups";
                BRIXSecurityWebService.orgUnitResponse response = BRIXSecurityServices.GetOrgUnit(request);
                // A reply with exactly one org unit is required. Otherwise groups stays null and
                // an empty collection is returned.
                if (response.orgUnit != null && response.orgUnit.Length == 1) {
                    this.UpdateAuthenticationResult();
                    BRIXSecurityWebService.orgUnit result = response.orgUnit[0];
                    groups = result.groups;
                }
            } else if (user != null) {
                request.oid = new String[1];
                request.oid[0] = user.OID.ToString();
                request.responseGroup = new String[1];
                request.responseGroup[0] = "groups";
                BRIXSecurityWebService.userResponse response = BRIXSecurityServices.GetUser(request);
                if (response.user != null && response.user.Length == 1) {
                    // The session header is stored only after the user lookup succeeded.
                    this.UpdateAuthenticationResult();
                    BRIXSecurityWebService.user result = response.user[0];
                    groups = result.groups;
                }
            }else if (service != null) {
                request.oid = new String[1];
                request.oid[0] = service.OID.ToString();
                request.responseGroup = new String[1];
                request.responseGroup[0] = "groups";
                BRIXSecurityWebService.serviceResponse response = BRIXSecurityServices.GetService(request);
                if (response.service != null && response.service.Length == 1) {
                    // The service branch follows the same one-result rule as the org unit and user
                    // branches.
                    this.UpdateAuthenticationResult();
                    BRIXSecurityWebService.service result = response.service[0];
                    groups = result.groups;
                }
            }

            // Unlike users, both first-time and cached groups are checked against the caller's
            // org unit.
            foreach (BRIXSecurityWebService.group group in groups ?? new BRIXSecurityWebService.group[0]) {
                // The Guid constructor throws FormatException for a malformed OID in the reply.
                Guid oid = new Guid(group.oid);
                BRIXGroup resultGroup = this._groups.FindByOID(oid);
                if (resultGroup == null) {
                    // Example: a caller in org unit A looks at a user of A who belongs to groups
                    // in A and B. The uncached B group is skipped here, and the A group is built.
                    if (bPermissionToObject == false || this.CurrentUser.OrgUnit.OID.Equals(new Guid(group.orgUnit.oid))) {
                        if (orgUnit != null) {
                            resultGroup = BRIXGroup.CreateClass(this, orgUnit, group);
                            if (resultGroup != null && !this._groups.Contains(resultGroup))
                                this._groups.AddInternal(resultGroup);
                        } else {
                            // Without an org unit owner, each group's org unit is resolved by
                            // alias. Groups with no alias, or whose org unit cannot be resolved,
                            // are left out.
                            if (!String.IsNullOrEmpty(group.orgUnitAlias)) {
                                BRIXOrgUnit tmpOrgUnit = this.GetOrgUnit(Guid.Empty, group.orgUnitAlias, null, null);
                                if (tmpOrgUnit != null) {
                                    resultGroup = BRIXGroup.CreateClass(this, tmpOrgUnit, group);
                                    if (resultGroup != null && !this._groups.Contains(resultGroup))
                                        this._groups.AddInternal(resultGroup);
                                }
                            }
                        }
                    }
                }
                if (resultGroup != null && !resultCollection.Contains(resultGroup)
                    && (bPermissionToObject == false || this.CurrentUser.OrgUnit.OID.Equals(resultGroup.OrgUnit.OID)))
                    resultCollection.AddInternal(resultGroup);
            }
            return resultCollection;
        }

        /// <summary>
        /// Requires ViewOwnOrgUnit. On the first successful call it loads every domain into the
        /// client and then returns the shared _domains collection.
        /// </summary>
        public override BRIXDomainCollection GetDomains() {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            // check the specific role for this call
            if (!this.IsInRole(SecurityRoleConstant.ViewOwnOrgUnit)) {
                HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewOwnOrgUnit);
            }

            if (this._domains == null)
                this._domains = new BRIXDomainCollection(this);
            // _domainsLoaded is set only when the reply holds at least one domain. An empty or
            // failed reply is therefore retried on the next call.
            if (!this._domainsLoaded) {
                // refresh the soap header with new session if required
                this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

                BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();
                // The wildcard alias requests all domains in one call.
                request.alias = new String[] { "*" };
                BRIXSecurityWebService.domainResponse response = BRIXSecurityServices.GetDomains(request);
                if (response.domain != null && response.domain.Length > 0) {
                    this.UpdateAuthenticationResult();
                    foreach (BRIXSecurityWebService.domain domain in response.domain) {
                        Guid oid = new Guid(domain.oid);
                        // Each domain is resolved through GetDomain with its element passed in, so
                        // no further request per domain is needed.
                        BRIXDomain resultDomain = this.GetDomain(oid, null, domain);
                    }
                    this._domainsLoaded = true;
                }
            }

            return this._domains;
        }

        /// <summary>
        /// Compares against local time. Example: an expiration of 10:00 checked at 10:00:01 is
        /// expired, while one equal to the current instant is not.
        /// </summary>
        private Boolean IsExpired(DateTime expiration) {
            return expiration < System.DateTime.Now;
        }

        /// <summary>
        /// Keeps the header the service proxy now holds in _SecurityAuthenticationHeader for reuse
        /// by SecuritySoapHeader. If the proxy holds none, a new header is built from the BRIXLogin
        /// header by copying value, expiration, issueDate and authenticated. The same steps run
        /// whichever of _integrated or _useOldTicket is set.
        /// </summary>
        private void UpdateAuthenticationResult() {
            if (this._integrated) {
                this._SecurityAuthenticationHeader = this.BRIXSecurityServices.BRIXAuthenticationHeaderValue;
                if (this._SecurityAuthenticationHeader == null) {
                    // refresh integrated authentication session
                    this._IntegratedAuthenticationHeader = this.BRIXLogin.BRIXAuthenticationHeaderValue;
                    BRIXSecurityWebService.BRIXAuthenticationHeader header = new BRIXSecurityWebService.BRIXAuthenticationHeader();
                    header.value = this._IntegratedAuthenticationHeader.value;
                    header.expiration = this._IntegratedAuthenticationHeader.expiration;
                    header.issueDate = this._IntegratedAuthenticationHeader.issueDate;
                    header.authenticated = this._IntegratedAuthenticationHeader.authenticated;
                    this._SecurityAuthenticationHeader = header;
                }
            } else if (this._useOldTicket) {
                this._SecurityAuthenticationHeader = this.BRIXSecurityServices.BRIXAuthenticationHeaderValue;
                if (this._SecurityAuthenticationHeader == null) {
                    // refresh integrated authentication session
                    this._IntegratedAuthenticationHeader = this.BRIXLogin.BRIXAuthenticationHeaderValue;
                    BRIXSecurityWebService.BRIXAuthenticationHeader header = new BRIXSecurityWebService.BRIXAuthenticationHeader();
                    header.value = this._IntegratedAuthenticationHeader.value;
                    header.expiration = this._IntegratedAuthenticationHeader.expiration;
                    header.issueDate = this._IntegratedAuthenticationHeader.issueDate;
                    header.authenticated = this._IntegratedAuthenticationHeader.authenticated;
                    this._SecurityAuthenticationHeader = header;
                }
            } else {
                this._SecurityAuthenticationHeader = this.BRIXSecurityServices.BRIXAuthenticationHeaderValue;
                if (this._SecurityAuthenticationHeader == null) {
                    // refresh integrated authentication session
                    this._IntegratedAuthenticationHeader = this.BRIXLogin.BRIXAuthenticationHeaderValue;
                    BRIXSecurityWebService.BRIXAuthenticationHeader header = new BRIXSecurityWebService.BRIXAuthenticationHeader();
                    header.value = this._IntegratedAuthenticationHeader.value;
                    header.expiration = this._IntegratedAuthenticationHeader.expiration;
                    header.issueDate = this._IntegratedAuthenticationHeader.issueDate;
                    header.authenticated = this._IntegratedAuthenticationHeader.authenticated;
                    this._SecurityAuthenticationHeader = header;
                }
            }
        }

        /// <summary>
        /// Returns the header to attach to the next web call. It calls Login when no header is held
        /// or the held one has expired, then returns whatever _SecurityAuthenticationHeader holds,
        /// which may be null.
        /// </summary>
        private BRIXSecurityWebService.BRIXAuthenticationHeader SecuritySoapHeader() {
            BRIXSecurityWebService.BRIXAuthenticationHeader header = null;
            String session = null;

            if (this._SecurityAuthenticationHeader == null) {
                session = this.Login();
            } else if (this._SecurityAuthenticationHeader != null) {
                // Example: a header expiring at 09:59 used at 10:00 triggers Login before the
                // header is read below.
                if (this.IsExpired(this._SecurityAuthenticationHeader.expiration)) {
                    session = this.Login();
                }
            }
            
            // The field is read after any Login call, so a header set during login is the one
            // returned.
            if (this._SecurityAuthenticationHeader != null) {
                header = this._SecurityAuthenticationHeader;
            }

            return header;
        }

        /// <summary>
        /// Validates that the id is not Guid.Empty and delegates a lookup by OID only.
        /// </summary>
        public override BRIXOrgUnit GetOrgUnit(Guid orgUnitId) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgGuidNotEmpty(orgUnitId, "orgUnitId", MethodName);
            return this.GetOrgUnit(orgUnitId, null, null, null);
        }

        /// <summary>
        /// Validates the alias and delegates a lookup by org unit alias alone.
        /// </summary>
        public override BRIXOrgUnit GetOrgUnit(string orgUnitAlias) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", MethodName);
            return this.GetOrgUnit(System.Guid.Empty, orgUnitAlias, null, null);
        }

        /// <summary>
        /// Both aliases are validated. domainAlias is passed through, although the private lookup
        /// searches its cache by org unit alias.
        /// </summary>
        public override BRIXOrgUnit GetOrgUnit(string orgUnitAlias, string domainAlias) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", MethodName);
            ArgNotNullOrEmpty(domainAlias, "domainAlias", MethodName);
            return this.GetOrgUnit(System.Guid.Empty, orgUnitAlias, domainAlias, null);
        }

        /// <summary>
        /// Returns one org unit from the cache, a supplied element, or the web service. An org unit
        /// is only created once its domain is resolved, from an embedded domain element or a domain
        /// alias. Without a domain, the result stays null.
        /// </summary>
        private BRIXOrgUnit GetOrgUnit(Guid orgUnitId, String orgUnitAlias, String domainAlias, BRIXSecurityWebService.orgUnit orgUnitElement) {
            String MethodName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            Boolean bPermissionToObject = false;
            BRIXOrgUnit resultOrgUnit = null;

            // check the specific role for this call
            if (this.IsInRole(SecurityRoleConstant.ViewOrgUnits) || this.IsInRole(SecurityRoleConstant.ViewGroups) || this.IsInRole(SecurityRoleConstant.ViewUsers)) {
                // These broad roles allow any org unit, so the ownership test at the end is
                // skipped.
                bPermissionToObject = false;
            } else if (this.IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) || this.IsInRole(SecurityRoleConstant.ViewOwnGroups) || this.IsInRole(SecurityRoleConstant.ViewOwnUsers) || IsInRole(SecurityRoleConstant.ViewPersonalSettings)) {
                // Own-scope roles allow the lookup, but only the caller's own org unit may be
                // returned without a rejection.
                bPermissionToObject = true;
            } else {
                HandleNoAccessToRoles(MethodName, SecurityRoleConstant.ViewOrgUnits, SecurityRoleConstant.ViewOwnOrgUnit);
            }

            if (this._orgUnits == null)
                this._orgUnits = new BRIXOrgUnitCollection(this);

            // A non-empty OID wins. Otherwise the cache is searched by orgUnitAlias, whether or
            // not domainAlias is set.
            if (!orgUnitId.Equals(Guid.Empty))
                resultOrgUnit = this._orgUnits.FindByOID(orgUnitId);
            else if (!String.IsNullOrEmpty(orgUnitAlias)) {
                if (!String.IsNullOrEmpty(domainAlias))
                    resultOrgUnit = this._orgUnits.FindByAlias(orgUnitAlias);
                else
                    resultOrgUnit = this._orgUnits.FindByAlias(orgUnitAlias);
            }

            if (resultOrgUnit == null) {
                // A supplied element avoids a web call. Its domain comes from the embedded element
                // or from domainAlias, and with neither, no org unit is created.
                if (orgUnitElement != null) {
                    BRIXSecurityWebService.domain dom = orgUnitElement.domain;
                    BRIXDomain domain = null;
                    if (dom != null) {
                        Guid oid = new Guid(dom.oid);
                        domain = this.GetDomain(oid, null, dom);
                    } else if(!String.IsNullOrEmpty(orgUnitElement.domainAlias)) {
                        domain = this.GetDomain(orgUnitElement.domainAlias);
                    }
                    if (domain != null)
                        resultOrgUnit = BRIXOrgUnit.CreateClass(this, domain, orgUnitElement);
                } else {
                    // refresh the soap header with new session if required
                    this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

                    BRIXSecurityWebService.lookupRequest request = new BRIXSecurityWebService.lookupRequest();
                    // Both the OID and the alias are sent when both are set. domainAlias is never
                    // part of the request.
                    if (!orgUnitId.Equals(Guid.Empty))
                        request.oid = new String[1] { orgUnitId.ToString() };
                    if (!String.IsNullOrEmpty(orgUnitAlias))
                        request.alias = new String[1] { orgUnitAlias };
                    BRIXSecurityWebService.orgUnitResponse response = this.BRIXSecurityServices.GetOrgUnit(request);
                    // Only a single matching org unit is used. Other reply sizes leave the result
                    // null and nothing is cached.
                    if (response.orgUnit != null && response.orgUnit.Length == 1) {
                        this.UpdateAuthenticationResult();
                        BRIXSecurityWebService.orgUnit result = response.orgUnit[0];
                        BRIXSecurityWebService.domain dom = result.domain;
                        BRIXDomain domain = null;
                        if (dom != null) {
                            Guid oid = new Guid(dom.oid);
                            domain = this.GetDomain(oid, null, dom);
                        } else if (!String.IsNullOrEmpty(result.domainAlias)) {
                            domain = this.GetDomain(result.domainAlias);
                        }
                        if (domain != null)
                            resultOrgUnit = BRIXOrgUnit.CreateClass(this, domain, result);
                    }
                }
                // Caching happens before the access test, so an org unit refused below is still
                // stored in _orgUnits.
                if (resultOrgUnit != null)
                    this._orgUnits.AddInternal(resultOrgUnit);
            }

            // The org unit's own OID is compared with the caller's org unit. Example: a caller in
            // org unit A with only ViewOwnUsers may fetch A, while fetching B reaches
            // HandleNoAccessToObject.
            if (bPermissionToObject) {
                if (resultOrgUnit != null && !this.CurrentUser.OrgUnit.OID.Equals(resultOrgUnit.OID)) {
                    HandleNoAccessToObject(MethodName, resultOrgUnit);
                }
            }

            // The result is null when no source produced the org unit or its domain could not be
            // resolved.
            return resultOrgUnit;
        }
    }
}
