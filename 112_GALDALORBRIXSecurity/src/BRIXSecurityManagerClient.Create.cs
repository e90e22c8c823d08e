using System;

namespace GALDALOR.BRIX.Security
{
    public partial class BRIXSecurityManagerClient : BRIXSecurityManagerBase
    {
        #region Public methods

        /// <summary>
        /// Deletes one user on the remote service and removes it from the local user cache. Returns
        /// true only when the service answers with exactly one oid equal to the user's OID; any
        /// other reply leaves the cache untouched and returns false.
        /// </summary>
        public override bool DeleteUser(BRIXUser user)
        {
            // The prefix is the declaring type and method name, for example
            // "GALDALOR.BRIX.Security.BRIXSecurityManagerClient.DeleteUser". It labels argument
            // and access errors.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNull(user, "user", prefix);

            // Holding DeleteUsers allows deleting any user. Holding only DeleteOwnUsers limits
            // deletion to users in the caller's own org unit. Holding neither goes to
            // HandleNoAccessToRoles with both roles named.
            if (!IsInRole(SecurityRoleConstant.DeleteUsers))
            {
                if (IsInRole(SecurityRoleConstant.DeleteOwnUsers))
                {
                    // Org units are compared by OID, so the target user's OrgUnit must be set when
                    // the caller has only DeleteOwnUsers.
                    if (!this.CurrentUser.OrgUnit.OID.Equals(user.OrgUnit.OID))
                    {
                        HandleNoAccessToObject(prefix, user);
                    }
                }
                else
                {
                    HandleNoAccessToRoles(prefix, SecurityRoleConstant.DeleteUsers, SecurityRoleConstant.DeleteOwnUsers);

                }
            }

            // These two checks run after the role checks and apply to every caller, even one with
            // full DeleteUsers rights. A caller can never delete itself or a user flagged System.
            if (this.CurrentUser.OID.Equals(user.OID))
                ThrowNoAccessException("DeleteUser: Cannot delete own user.");

            if (user.System)
                ThrowNoAccessException("DeleteUser: Cannot delete system user.");

            bool retval = false;
            // The authentication header is set again before each call, because the service proxy
            // is shared and its header is not kept per request.
            BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteUserRequest request = new GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteUserRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.user wsUser = new GALDALOR.BRIX.Security.BRIXSecurityWebService.user();
            wsUser.username = user.Username;
            wsUser.description = user.Description;
            wsUser.lastName = user.LastName;
            // The delete is keyed by the local OID. The other fields are sent only to describe the
            // user, and uid records who made the change.
            wsUser.oid = user.OID.ToString();
            wsUser.uid = CurrentUser.Username;
            wsUser.timestamp = string.Empty;
            // The service takes an array, but each call here sends exactly one element.
            request.user = new GALDALOR.BRIX.Security.BRIXSecurityWebService.user[1];
            request.user[0] = wsUser;
            GALDALOR.BRIX.Security.BRIXSecurityWebService.deleteResponse response = BRIXSecurityServices.DeleteUser(request);
            // The authentication result is refreshed right after the call and before the reply is
            // checked, so it is kept even when the delete returns false or throws.
            UpdateAuthenticationResult();
            if (response.oid != null && response.oid.Length == 1)
            {
                string userId = response.oid[0];
                // new Guid throws a FormatException if the returned oid is not a valid GUID
                // string. That exception reaches the caller, and the cache stays unchanged.
                System.Guid newUserGuid = new System.Guid(userId);
                // If the service reports a different OID than the one requested, this counts as an
                // error rather than a success, and the cache is not changed.
                if (!newUserGuid.Equals(user.OID))
                {
                    throw new ApplicationException("Error when deleting User: " + user.ToString());
                }
                retval = true;

                //REMOVING FROM POPULATED COLLECTIONS
                _users.RemoveInternal(user);
            }

            return retval;
        }

        /// <summary>
        /// Resolves the user by id, then runs the checked delete. An empty Guid is rejected before
        /// any lookup.
        /// </summary>
        public override bool DeleteUser(System.Guid userId)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgGuidNotEmpty(userId, "userId", prefix);

            BRIXUser user = GetUser(userId);

            return DeleteUser(user);
        }

        /// <summary>
        /// Resolves the user by username, then runs the checked delete. A null or empty name is
        /// rejected first.
        /// </summary>
        public override bool DeleteUser(string username)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNullOrEmpty(username, "username", prefix);

            BRIXUser user = GetUser(username);
            return DeleteUser(user);
        }

        /// <summary>
        /// Creates a new BRIX Domain
        /// </summary>
        /// <param name="domainAlias">Domain Alias</param>
        /// <param name="name">Domain Name</param>
        /// <param name="description">Domain Description</param>
        public override BRIXDomain CreateDomain(string domainAlias, string name, string description, string windowsName)
        {
            // All four strings are required. An empty description or windowsName is rejected here,
            // before the role check.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);
            ArgNotNullOrEmpty(description, "description", prefix);
            ArgNotNullOrEmpty(windowsName, "windowsName", prefix);

            // Creating a domain needs EditDomains. Unlike the user and group paths, there is no
            // narrower role that allows it.
            if (!IsInRole(SecurityRoleConstant.EditDomains))
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.EditDomains);
            }

            BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.createDomainRequest request = new GALDALOR.BRIX.Security.BRIXSecurityWebService.createDomainRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.domain wsDomain = new GALDALOR.BRIX.Security.BRIXSecurityWebService.domain();
            wsDomain.alias = domainAlias;
            wsDomain.description = description;
            wsDomain.windowsName = windowsName;
            wsDomain.name = name;
            // An empty GUID is sent as the oid of a new record. The service's reply supplies the
            // real oid.
            wsDomain.oid = System.Guid.Empty.ToString();
            wsDomain.uid = CurrentUser.Username;
            wsDomain.timestamp = string.Empty;
            request.domain = new GALDALOR.BRIX.Security.BRIXSecurityWebService.domain[1];
            request.domain[0] = wsDomain;
            GALDALOR.BRIX.Security.BRIXSecurityWebService.domainResponse response = BRIXSecurityServices.CreateDomain(request);
            BRIXDomain domain = null;
            // The authentication result is refreshed only when exactly one domain comes back. With
            // any other reply, no domain is built and null is returned.
            if (response.domain != null && response.domain.Length == 1)
            {
                UpdateAuthenticationResult();
                GALDALOR.BRIX.Security.BRIXSecurityWebService.domain wsDomainResult = response.domain[0];

                domain = BRIXDomain.CreateClass(this, wsDomainResult);
            }

            // The Contains check keeps a domain already in the cache from being added twice.
            if (domain != null)
                if (!_domains.Contains(domain))
                    _domains.AddInternal(domain);

            return domain;
        }

        /// <summary>
        /// Creates a new BRIX Organization Unit
        /// </summary>
        /// <param name="domain">Organization unit domain</param>
        /// <param name="orgUnitAlias">Organization unit alias</param>
        /// <param name="name">Organization unit name</param>
        /// <param name="description">Organization unit description</param>
        /// <param name="externalSource">External Source name</param>
        /// <param name="externalId">Extrenal Id</param>
        /// <param name="adminPassword">Password for the newly generated admin user</param>
        /// <param name="adminEMail">E-Mail for the newly generated admin user</param>
        /// <param name="active">Boolean active parameter for the record</param>
        /// <param name="country">Country string</param>
        /// <param name="region">Region string</param>
        /// <param name="station">Station string</param>
        public override BRIXOrgUnit CreateOrgUnit(BRIXDomain domain, string orgUnitAlias, string name, string description, string externalSource, string externalId, string adminPassword, string adminEMail, bool active, string country, string region, string station, BRIXVisibilityEnum visibility)
        {
            // The checks here repeat the ones in the alias-based overload so that an error names
            // this method. The domain is only needed for its Alias.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNull(domain, "domain", prefix);
            ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
            ValidateEmail(adminEMail, "adminEMail", prefix);
            ValidatePassword(adminPassword, "adminPassword", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            // The three null arguments (admin username, admin external source, admin external id)
            // mean no admin identity is given. Only the password and e-mail go to the service.
            return CreateOrgUnit(domain.Alias, orgUnitAlias, name, description, externalSource, externalId, null, null, null, adminPassword, adminEMail, active, country, region, station, visibility);

        }

        /// <summary>
        /// Creates a new BRIX Organization Unit
        /// </summary>
        /// <param name="domain">Organization unit domain</param>
        /// <param name="orgUnitAlias">Organization unit alias</param>
        /// <param name="name">Organization unit name</param>
        /// <param name="description">Organization unit description</param>
        /// <param name="externalSource">External Source name</param>
        /// <param name="externalId">Extrenal Id</param>
        /// <param name="adminUsername">Username for Administrator for the newly generated org unit</param>
        /// <param name="adminExternalSource">External source for Administrator for the newly generated org unit</param>
        /// <param name="adminExternalId">External Id for Administrator for the newly generated org unit</param>
        /// <param name="adminPassword">Password for the newly generated admin user</param>
        /// <param name="adminEMail">E-Mail for the newly generated admin user</param>
        /// <param name="active">Boolean active parameter for the record</param>
        /// <param name="country">Country string</param>
        /// <param name="region">Region string</param>
        /// <param name="station">Station string</param>
        public override BRIXOrgUnit CreateOrgUnit(BRIXDomain domain, string orgUnitAlias, string name, string description, string externalSource, string externalId, string adminUsername, string adminExternalSource, string adminExternalId, string adminPassword, string adminEMail, bool active, string country, string region, string station, BRIXVisibilityEnum visibility)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNull(domain, "domain", prefix);
            ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
            ValidateEmail(adminEMail, "adminEMail", prefix);
            ValidatePassword(adminPassword, "adminPassword", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            return CreateOrgUnit(domain.Alias, orgUnitAlias, name, description, externalSource, externalId, adminUsername, adminExternalSource, adminExternalId, adminPassword, adminEMail, active, country, region, station, visibility);
        }

        /// <summary>
        /// Creates a new BRIX OrganizationUnit
        /// </summary>
        public override BRIXOrgUnit CreateOrgUnit(string domainAlias, string orgUnitAlias, string name, string description, string externalSource, string externalId, string adminPassword, string adminEMail, bool active, string country, string region, string station, BRIXVisibilityEnum visibility)
        {
            // This overload does no checks of its own. All validation happens in the full
            // alias-based overload.
            return CreateOrgUnit(domainAlias, orgUnitAlias, name, description, externalSource, externalId, null, null, null, adminPassword, adminEMail, active, country, region, station, visibility);
        }

        /// <summary>
        /// Creates a new BRIX OrganizationUnit
        /// </summary>
        public override BRIXOrgUnit CreateOrgUnit(string domainAlias, string orgUnitAlias, string name, string description, string externalSource, string externalId, string adminUsername, string adminExternalSource, string adminExternalId, string adminPassword, string adminEMail, bool active, string country, string region, string station, BRIXVisibilityEnum visibility)
        {
            // This overload does all the work for every CreateOrgUnit variant. The others resolve
            // a domain alias and forward here.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            // The adminEMail and adminPassword are validated because the service uses them for the
            // admin user that comes with the new org unit.
            ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
            ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
            ValidateEmail(adminEMail, "adminEMail", prefix);
            ValidatePassword(adminPassword, "adminPassword", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            if (!IsInRole(SecurityRoleConstant.EditOrgUnits))
            {
                HandleNoAccessToRoles(prefix, SecurityRoleConstant.EditOrgUnits);
            }

            // The org unit cache is created lazily here, so the add at the end always has a
            // collection to use.
            if (_orgUnits == null)
                _orgUnits = new BRIXOrgUnitCollection(this);

            BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.createOrgUnitRequest request = new GALDALOR.BRIX.Security.BRIXSecurityWebService.createOrgUnitRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit wsOrgUnit = new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit();
            wsOrgUnit.alias = orgUnitAlias;
            wsOrgUnit.active = active;
            // Timestamps are formatted with the invariant culture so the service gets the same
            // text format whatever the client's locale.
            wsOrgUnit.created = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            wsOrgUnit.description = description;
            wsOrgUnit.eMail = adminEMail;
            wsOrgUnit.externalId = externalId;
            wsOrgUnit.externalSource = externalSource;
            wsOrgUnit.name = name;
            wsOrgUnit.oid = System.Guid.Empty.ToString();
            wsOrgUnit.domainAlias = domainAlias;
            wsOrgUnit.password = adminPassword;
            wsOrgUnit.country = country;
            wsOrgUnit.region = region;
            wsOrgUnit.station = station;
            wsOrgUnit.uid = CurrentUser.Username;
            wsOrgUnit.timestamp = string.Empty;
            // Visibility is sent as the enum member's name, not as its number.
            wsOrgUnit.visibility = visibility.ToString();
            // The admin source and id are sent only when a username is given. A null username
            // leaves all three fields unset, even if a source or id was passed.
            if (adminUsername != null)
            {
                wsOrgUnit.username = adminUsername;
                wsOrgUnit.admSource = adminExternalSource;
                wsOrgUnit.admId = adminExternalId;
            }
            request.orgUnit = new GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit[1];
            request.orgUnit[0] = wsOrgUnit;
            GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnitResponse response = BRIXSecurityServices.CreateOrgUnit(request);
            BRIXOrgUnit newOrgUnit = null;
            if (response.orgUnit != null && response.orgUnit.Length == 1)
            {
                UpdateAuthenticationResult();
                GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit wsOrgUnitResult = response.orgUnit[0];
                // If the reply carries the full domain, it is resolved by its oid and handed the
                // service's data. Otherwise the domain is looked up by the alias in the reply.
                GALDALOR.BRIX.Security.BRIXSecurityWebService.domain wsDomian = wsOrgUnitResult.domain;
                BRIXDomain domain = null;
                if (wsDomian != null)
                {
                    System.Guid domainGuid = new System.Guid(wsDomian.oid);
                    domain = GetDomain(domainGuid, null, wsDomian);
                }
                else
                {
                    domain = GetDomain(System.Guid.Empty, wsOrgUnitResult.domainAlias, null);
                }
                newOrgUnit = BRIXOrgUnit.CreateClass(this, domain, wsOrgUnitResult);
            }

            //ADD TO DOMAIN COLLECTION IF LOADED
            if (newOrgUnit != null && newOrgUnit.Domain.IsOrgUnitsLoaded())
                newOrgUnit.Domain.OrgUnits.AddInternal(newOrgUnit);

            //ADD TO CACHE
            if (newOrgUnit != null)
                if (!_orgUnits.Contains(newOrgUnit))
                    _orgUnits.AddInternal(newOrgUnit);


            return newOrgUnit;
        }

        /// <summary>
        /// Creates a new BRIX OrganizationUnit
        /// </summary>
        public override BRIXOrgUnit CreateOrgUnit(System.Guid domainId, string orgUnitAlias, string name, string description, string externalSource, string externalId, string adminPassword, string adminEMail, bool active, string country, string region, string station, BRIXVisibilityEnum visibility)
        {
            // Turns the domain id into its alias through GetDomain, then forwards. An empty Guid
            // is rejected before any lookup.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgGuidNotEmpty(domainId, "domainId", prefix);
            ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
            ValidateEmail(adminEMail, "adminEMail", prefix);
            ValidatePassword(adminPassword, "adminPassword", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            BRIXDomain domain = GetDomain(domainId, null, null);
            return CreateOrgUnit(domain.Alias, orgUnitAlias, name, description, externalSource, externalId, null, null, null, adminPassword, adminEMail, active, country, region, station, visibility);
        }

        /// <summary>
        /// Creates a new BRIX OrganizationUnit
        /// </summary>
        public override BRIXOrgUnit CreateOrgUnit(System.Guid domainId, string orgUnitAlias, string name, string description, string externalSource, string externalId, string adminUsername, string adminExternalSource, string adminExternalId, string adminPassword, string adminEMail, bool active, string country, string region, string station, BRIXVisibilityEnum visibility)
        {
            // Same as the previous overload, but also passes an admin username, source and id.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgGuidNotEmpty(domainId, "domainId", prefix);
            ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
            ValidateEmail(adminEMail, "adminEMail", prefix);
            ValidatePassword(adminPassword, "adminPassword", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            BRIXDomain domain = GetDomain(domainId, null, null);
            return CreateOrgUnit(domain.Alias, orgUnitAlias, name, description, externalSource, externalId, adminUsername, adminExternalSource, adminExternalId, adminPassword, adminEMail, active, country, region, station, visibility);
        }

        /// <summary>
        /// Creates a new BRIX User based on a BRIXGroup object
        /// </summary>
        /// <param name="group">Group for the new user</param>
        /// <param name="username">User Name</param>
        /// <param name="firstName">First Name</param>
        /// <param name="lastName">Last Name</param>
        /// <param name="description">Description</param>
        /// <param name="password">New user's password</param>
        /// <param name="eMail">New user's e-mail address</param>
        /// <param name="externalSource">External Source name</param>
        /// <param name="externalId">Extrenal Id</param>
        /// <param name="passwordExpires">Password expiration date</param>
        /// <param name="mustChangePassword">Flag specifying whether the password must be changed at next logon</param>
        /// <param name="passwordNeverExpires">Flag specifying whether the password will expire</param>
        /// <param name="passwordQuestion">New user's password question question</param>
        /// <param name="passwordQuestionAnswer">New user's password question answer</param>
        /// <param name="active">Boolean active parameter for the record</param>
        public override BRIXUser CreateUser(BRIXGroup group, string username, string firstName, string lastName, string description, string password, string eMail, string externalSource, string externalId, System.DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires, string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
        {
            // The new user is created in the group's org unit and then added to the group.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNull(group, "group", prefix);
            ValidateAlias(username, "username", prefix);
            ArgNotNullOrEmpty(firstName, "firstName", prefix);
            ArgNotNullOrEmpty(lastName, "lastName", prefix);
            ValidateEmail(eMail, "eMail", prefix);
            ValidatePassword(password, "password", prefix);

            // The group's OrgUnit is used as the target. The role check in the shared CreateUser
            // compares against it.
            BRIXOrgUnit orgUnit = group.OrgUnit;

            return CreateUser(orgUnit, group, username, firstName, lastName, description, password, eMail, externalSource, externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion, passwordQuestionAnswer, active, visibility, prefix);
        }

        /// <summary>
        /// Creates a new BRIX User based on a BRIXOrgUnit object
        /// </summary>
        /// <param name="orgUnit">Organization unit for the new user</param>
        /// <param name="username">New user's username</param>
        /// <param name="firstName">New user's first name</param>
        /// <param name="lastName">New user's last name</param>
        /// <param name="description">Description of the user</param>
        /// <param name="password">New user's password</param>
        /// <param name="eMail">New user's e-mail address</param>
        /// <param name="externalSource">New user's external source</param>
        /// <param name="externalId">New user's external ID</param>
        /// <param name="passwordExpires">Password expiration date</param>
        /// <param name="mustChangePassword">Flag specifying whether the password must be changed at next logon</param>
        /// <param name="passwordNeverExpires">Flag specifying whether the password will expire</param>
        /// <param name="passwordQuestion">New user's password question question</param>
        /// <param name="passwordQuestionAnswer">New user's password question answer</param>
        /// <param name="active">Boolean active parameter for the record</param>
        public override BRIXUser CreateUser(BRIXOrgUnit orgUnit, string username, string firstName, string lastName, string description, string password, string eMail, string externalSource, string externalId, System.DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires, string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNull(orgUnit, "orgUnit", prefix);
            ValidateAlias(username, "username", prefix);
            ArgNotNullOrEmpty(firstName, "firstName", prefix);
            ArgNotNullOrEmpty(lastName, "lastName", prefix);
            ValidateEmail(eMail, "eMail", prefix);
            ValidatePassword(password, "password", prefix);

            // A null group means the user is created in the org unit without being added to any
            // group.
            return CreateUser(orgUnit, null, username, firstName, lastName, description, password, eMail, externalSource, externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion, passwordQuestionAnswer, active, visibility, prefix);
        }

        /// <summary>
        /// Creates a new BRIX User based on a organization unit ID
        /// </summary>
        /// <param name="orgUnitId">Organization unit ID</param>
        /// <param name="username">New user's username</param>
        /// <param name="firstName">New user's first name</param>
        /// <param name="lastName">New user's last name</param>
        /// <param name="description">Description of the user</param>
        /// <param name="password">New user's password</param>
        /// <param name="eMail">New user's e-mail address</param>
        /// <param name="externalSource">External Source name</param>
        /// <param name="externalId">Extrenal Id</param>
        /// <param name="passwordExpires">Password expiration date</param>
        /// <param name="mustChangePassword">Flag specifying whether the password must be changed at next logon</param>
        /// <param name="passwordNeverExpires">Flag specifying whether the password will expire</param>
        /// <param name="passwordQuestion">New user's password question question</param>
        /// <param name="passwordQuestionAnswer">New user's password question answer</param>
        /// <param name="active">Boolean active parameter for the record</param>
        public override BRIXUser CreateUser(System.Guid orgUnitId, string username, string firstName, string lastName, string description, string password, string eMail, string externalSource, string externalId, System.DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires, string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgGuidNotEmpty(orgUnitId, "orgUnitId", prefix);
            ValidateAlias(username, "username", prefix);
            ArgNotNullOrEmpty(firstName, "firstName", prefix);
            ArgNotNullOrEmpty(lastName, "lastName", prefix);
            ValidateEmail(eMail, "eMail", prefix);
            ValidatePassword(password, "password", prefix);

            // The org unit is fetched by id before the user is created, so an unknown id fails
            // during that lookup rather than at the service.
            BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitId, null, null, null);
            return CreateUser(orgUnit, null, username, firstName, lastName, description, password, eMail, externalSource, externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion, passwordQuestionAnswer, active, visibility, prefix);
        }

        /// <summary>
        /// Creates a new BRIX User based on a organization unit alias and owner domain alias
        /// </summary>
        /// <param name="domainAlias">Owner's domain alias</param>
        /// <param name="orgUnitAlias">Organization alias</param>
        /// <param name="username">New user's username</param>
        /// <param name="firstName">New user's first name</param>
        /// <param name="lastName">New user's last name</param>
        /// <param name="description">Description of the user</param>
        /// <param name="password">New user's password</param>
        /// <param name="eMail">New user's e-mail address</param>
        /// <param name="externalSource">External Source name</param>
        /// <param name="externalId">Extrenal Id</param>
        /// <param name="passwordExpires">Password expiration date</param>
        /// <param name="mustChangePassword">Flag specifying whether the password must be changed at next logon</param>
        /// <param name="passwordNeverExpires">Flag specifying whether the password will expire</param>
        /// <param name="passwordQuestion">New user's password question question</param>
        /// <param name="passwordQuestionAnswer">New user's password question answer</param>
        /// <param name="active">Boolean active parameter for the record</param>
        public override BRIXUser CreateUser(string domainAlias, string orgUnitAlias, string username, string firstName, string lastName, string description, string password, string eMail, string externalSource, string externalId, System.DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires, string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            // domainAlias is not checked here. It is passed on to GetOrgUnit so the org unit alias
            // can be resolved within that domain.
            ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
            ValidateAlias(username, "username", prefix);
            ArgNotNullOrEmpty(firstName, "firstName", prefix);
            ArgNotNullOrEmpty(lastName, "lastName", prefix);
            ValidateEmail(eMail, "eMail", prefix);
            ValidatePassword(password, "password", prefix);

            BRIXOrgUnit orgUnit = GetOrgUnit(System.Guid.Empty, orgUnitAlias, domainAlias, null);
            return CreateUser(orgUnit, null, username, firstName, lastName, description, password, eMail, externalSource, externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion, passwordQuestionAnswer, active, visibility, prefix);
        }


        /// <summary>
        /// Shared body of every CreateUser overload. The prefix is the public caller's, so access
        /// errors name the method that was actually called.
        /// </summary>
        private BRIXUser CreateUser(BRIXOrgUnit orgUnit, BRIXGroup group, string username, string firstName, string lastName, string description, string password, string eMail, string externalSource, string externalId, System.DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires, string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility, string prefix)
        {
            // EditUsers allows creating users in any org unit. EditOwnUsers allows only the
            // caller's own org unit. Holding neither is refused.
            if (!IsInRole(SecurityRoleConstant.EditUsers))
            {
                if (IsInRole(SecurityRoleConstant.EditOwnUsers))
                {
                    if (!this.CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
                    {
                        HandleNoAccessToObject(prefix, orgUnit);
                    }
                }
                else
                {
                    HandleNoAccessToRoles(prefix, SecurityRoleConstant.EditUsers, SecurityRoleConstant.EditOwnUsers);
                }
            }

            // The user cache is created lazily because it is written to unconditionally after a
            // successful create.
            if (_users == null)
                _users = new BRIXUserCollection(this);

            BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.createUserRequest request = new GALDALOR.BRIX.Security.BRIXSecurityWebService.createUserRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.user wsUser = new GALDALOR.BRIX.Security.BRIXSecurityWebService.user();
            wsUser.active = active;
            wsUser.created = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            wsUser.description = description;
            wsUser.eMail = eMail;
            wsUser.externalId = externalId;
            wsUser.externalSource = externalSource;
            wsUser.firstName = firstName;
            wsUser.lastName = lastName;
            // A new user always starts unlocked and non-system, whatever was passed in.
            wsUser.isLockedOut = false;
            // Last login and last password change are both set to the creation time.
            wsUser.lastLoginDate = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            wsUser.lastPasswordChangeDate = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            wsUser.mustChangePassword = mustChangePassword;
            wsUser.oid = System.Guid.Empty.ToString();
            wsUser.orgUnitAlias = orgUnit.Alias;
            wsUser.password = password;
            wsUser.passwordAnswer = passwordQuestionAnswer;
            wsUser.passwordQuestion = passwordQuestion;
            // The expiry date is sent as invariant-culture text, whatever passwordNeverExpires
            // says. The service gets both values.
            wsUser.passwordExpires = passwordExpires.ToString(System.Globalization.CultureInfo.InvariantCulture);
            wsUser.passwordNeverExpires = passwordNeverExpires;
            wsUser.system = false;
            wsUser.uid = CurrentUser.Username;
            wsUser.username = username;
            wsUser.timestamp = string.Empty;
            wsUser.visibility = visibility.ToString();
            request.user = new GALDALOR.BRIX.Security.BRIXSecurityWebService.user[1];
            request.user[0] = wsUser;
            GALDALOR.BRIX.Security.BRIXSecurityWebService.userResponse response = BRIXSecurityServices.CreateUser(request);
            BRIXUser user = null;
            if (response.user != null && response.user.Length == 1)
            {
                UpdateAuthenticationResult();
                GALDALOR.BRIX.Security.BRIXSecurityWebService.user wsUserResult = response.user[0];
                // The org unit named in the reply is resolved in the same way as the domain in
                // CreateOrgUnit: by oid when the full object is returned, otherwise by alias
                // alone.
                GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit wsOrgUnit = wsUserResult.orgUnit;
                BRIXOrgUnit newOrgUnit = null;
                if (wsOrgUnit != null)
                {
                    System.Guid orgUnitGuid = new System.Guid(wsOrgUnit.oid);
                    newOrgUnit = GetOrgUnit(orgUnitGuid, null, null, wsOrgUnit);
                }
                else
                {
                    newOrgUnit = GetOrgUnit(System.Guid.Empty, wsUserResult.orgUnitAlias, null, null);
                }

                // If the service placed the user in a different org unit than requested, an
                // exception is thrown. In that case the user exists on the server but is not added
                // to any local cache.
                if (newOrgUnit.OID != orgUnit.OID)
                {
                    throw new ApplicationException("Error when creating new user for Orgun Unit: " + orgUnit.OID.ToString() + ". The user will be generated in Org Unit: " + newOrgUnit.OID.ToString());
                }

                // The requested orgUnit object is used, not the resolved copy, so the user links
                // to the instance the caller holds.
                user = BRIXUser.CreateClass(this, orgUnit, wsUserResult);
            }

            //WRITE TO COLLECTIONS IF INITIALIZED
            if (user != null)
            {
                //ADD IT THE CACHE
                if (!_users.Contains(user))
                    _users.AddInternal(user);

                //ADD TO USERS COLLECTION IF LOADED
                if (orgUnit.IsUsersLoaded())
                    orgUnit.Users.AddInternal(user);

                // Group membership is added last, after the caches are updated. If AddUserToGroup
                // fails, the created user stays cached and exists on the server.
                if (group != null)
                {
                    this.AddUserToGroup(group, user);
                }
            }

            return user;
        }

        /// <summary>
        /// Creates a new BRIX Group
        /// </summary>
        /// <param name="orgUnit">Organization unit of the new group</param>
        /// <param name="groupAlias">Group alias</param>
        /// <param name="name">Group name</param>
        /// <param name="description">Group description</param>
        /// <param name="responsible">Person responsible for the group</param>
        /// <param name="inheritRoles">Flag specifying whether the group inherits roles</param>
        /// <param name="active">Boolean active parameter for the record</param>
        public override BRIXGroup CreateGroup(BRIXOrgUnit orgUnit, string groupAlias, string name, string description, string responsible, bool inheritRoles, bool active)
        {
            // Creates a group in the given org unit. It is added to the manager's cache and, if
            // already loaded, to the org unit's Groups list.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNull(orgUnit, "orgUnit", prefix);
            ValidateAlias(groupAlias, "groupAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            // EditGroups allows any org unit. EditOwnGroups allows only the caller's own org unit.
            // Holding neither is refused.
            if (!IsInRole(SecurityRoleConstant.EditGroups))
            {
                if (IsInRole(SecurityRoleConstant.EditOwnGroups))
                {
                    if (!this.CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
                    {
                        HandleNoAccessToObject(prefix, orgUnit);
                    }
                }
                else
                {
                    HandleNoAccessToRoles(prefix, SecurityRoleConstant.EditGroups, SecurityRoleConstant.EditOwnGroups);
                }
            }

            BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.createGroupRequest request = new GALDALOR.BRIX.Security.BRIXSecurityWebService.createGroupRequest();
            GALDALOR.BRIX.Security.BRIXSecurityWebService.group wsGroup = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group();
            wsGroup.active = active;
            wsGroup.description = description;
            wsGroup.name = name;
            wsGroup.oid = System.Guid.Empty.ToString();
            wsGroup.orgUnitAlias = orgUnit.Alias;
            wsGroup.responsible = responsible;
            wsGroup.uid = CurrentUser.Username;
            wsGroup.alias = groupAlias;
            wsGroup.inheritRoles = inheritRoles;
            wsGroup.timestamp = string.Empty;
            request.group = new GALDALOR.BRIX.Security.BRIXSecurityWebService.group[1];
            request.group[0] = wsGroup;
            GALDALOR.BRIX.Security.BRIXSecurityWebService.groupResponse response = BRIXSecurityServices.CreateGroup(request);
            BRIXGroup group = null;
            if (response.group != null && response.group.Length == 1)
            {
                UpdateAuthenticationResult();
                GALDALOR.BRIX.Security.BRIXSecurityWebService.group wsGroupResult = response.group[0];
                GALDALOR.BRIX.Security.BRIXSecurityWebService.orgUnit wsOrgUnit = wsGroupResult.orgUnit;

                BRIXOrgUnit newOrgUnit = null;
                if (wsOrgUnit != null)
                {
                    System.Guid orgUnitGuid = new System.Guid(wsOrgUnit.oid);
                    newOrgUnit = GetOrgUnit(orgUnitGuid, null, null, wsOrgUnit);
                }
                else
                {
                    // When the reply carries only an alias, the requested org unit's domain alias
                    // is used to look it up, so aliases that repeat across domains resolve to the
                    // right unit.
                    newOrgUnit = GetOrgUnit(System.Guid.Empty, wsGroupResult.orgUnitAlias, orgUnit.Domain.Alias, null);
                }

                // If the service placed the group in another org unit, an exception is thrown
                // before any cache is updated.
                if (newOrgUnit.OID != orgUnit.OID)
                {
                    throw new ApplicationException("Error when creating new group for Org Unit: " + orgUnit.OID.ToString() + ". The group will be generated in Org Unit: " + newOrgUnit.OID.ToString());
                }

                group = BRIXGroup.CreateClass(this, orgUnit, wsGroupResult);
            }

            if (_groups == null)
                _groups = new BRIXGroupCollection(this);

            if (group != null)
                if (!_groups.Contains(group))
                    _groups.AddInternal(group);

            // The org unit's Groups list is updated only if already loaded, with a duplicate
            // check.
            if (orgUnit.IsGroupsLoaded())
                if (group != null)
                    if (!orgUnit.Groups.Contains(group))
                        orgUnit.Groups.AddInternal(group);


            return group;
        }

        /// <summary>
        /// Creates a new BRIX Group
        /// </summary>
        public override BRIXGroup CreateGroup(System.Guid orgUnitId, string groupAlias, string name, string description, string responsible, bool inheritRoles, bool active)
        {
            // Resolves the org unit by id and forwards. An empty Guid is rejected first.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgGuidNotEmpty(orgUnitId, "orgUnitId", prefix);
            ValidateAlias(groupAlias, "groupAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitId);
            return CreateGroup(orgUnit, groupAlias, name, description, responsible, inheritRoles, active);
        }

        /// <summary>
        /// Creates a new BRIX Group
        /// </summary>
        public override BRIXGroup CreateGroup(string domainAlias, string orgUnitAlias, string groupAlias, string name, string description, string responsible, bool inheritRoles, bool active)
        {
            // domainAlias may be empty here. It only narrows the alias lookup in GetOrgUnit.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
            ValidateAlias(groupAlias, "groupAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            BRIXOrgUnit orgUnit = GetOrgUnit(System.Guid.Empty, orgUnitAlias, domainAlias, null);
            return CreateGroup(orgUnit, groupAlias, name, description, responsible, inheritRoles, active);
        }


        /// <summary>
        /// Creates a new BRIX Role
        /// </summary>
        /// <param name="roleAlias">Role alias</param>
        /// <param name="name">Role name</param>
        /// <param name="description">Role description</param>
        /// <param name="application">Application name</param>
        public override BRIXRole CreateRole(string roleAlias, string name, string description, string application, bool system)
        {
            // A null service is passed on, so the role is created without a service.
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ValidateAlias(roleAlias, "roleAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            return CreateRoleInternal(null, roleAlias, name, description, application, system, prefix);
        }

        /// <summary>
        /// Creates a new BRIX Role
        /// </summary>
        /// <param name="service">Service of the new role</param>
        /// <param name="roleAlias">Role alias</param>
        /// <param name="name">Role name</param>
        /// <param name="description">Role description</param>
        /// <param name="application">Application name</param>
        public override BRIXRole CreateRole(BRIXService service, string roleAlias, string name, string description, string application, bool system)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNull(service, "service", prefix);
            ValidateAlias(roleAlias, "roleAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            return CreateRoleInternal(service, roleAlias, name, description, application, system, prefix);
        }

        /// <summary>
        /// Creates a new BRIX Role
        /// </summary>
        /// <param name="serviceAlias">Alias of the service of the new role</param>
        /// <param name="roleAlias">Role alias</param>
        /// <param name="name">Role name</param>
        /// <param name="description">Role description</param>
        /// <param name="application">Application name</param>
        public override BRIXRole CreateRole(string serviceAlias, string roleAlias, string name, string description, string application, bool system)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgNotNullOrEmpty(serviceAlias, "serviceAlias", prefix);
            ValidateAlias(roleAlias, "roleAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            // The service is resolved by alias before the create. The role check is done in
            // CreateRoleInternal.
            BRIXService service = GetService(serviceAlias);
            return CreateRoleInternal(service, roleAlias, name, description, application, system, prefix);
        }

        /// <summary>
        /// Creates a new BRIX Role
        /// </summary>
        /// <param name="serviceId">Id of the service the new role</param>
        /// <param name="roleAlias">Role alias</param>
        /// <param name="name">Role name</param>
        /// <param name="description">Role description</param>
        /// <param name="application">Application name</param>
        public override BRIXRole CreateRole(System.Guid serviceId, string roleAlias, string name, string description, string application, bool system)
        {
            string prefix = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            ArgGuidNotEmpty(serviceId, "serviceId", prefix);
            ValidateAlias(roleAlias, "roleAlias", prefix);
            ArgNotNullOrEmpty(name, "name", prefix);

            BRIXService service = GetService(serviceId);
            return CreateRoleInternal(service, roleAlias, name, description, application, system, prefix);
        }
        #endregion
    }
}
