/*
 * Declares the vocabulary and contract for managing a security hierarchy of domains, org units,
 * groups, users, roles, services and categories. SecurityRoleConstant holds the string role
 * aliases. BRIXSecurityEventArgs is a settable property bag that carries one entity's attributes,
 * with every field starting at a non-null default. NoAccessException is the exception type for
 * refused access. BRIXSecurityManagerBase declares the create, look-up, find, assign, remove,
 * delete and save operations as abstract members, and it can only be built around a non-null
 * IPrincipal that it hands to BusinessFacadeBase.
 */
using System;
using System.Security.Principal;
using System.Collections.Generic;

using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// Maps readable permission names to role alias strings. The members are public static
    /// non-readonly fields, not const, so any code can reassign one at run time, and the new value
    /// is then seen by every later reader of that field.
    /// </summary>
    public static class SecurityRoleConstant
    {
        /// <summary>
        /// Permissions over every org unit, group, user, role, service and category, as opposed to
        /// the "Own" set further down.
        /// </summary>
        public static string ViewOrgUnits = "BX_SOU_VIEW";
        public static string ViewGroups = "BX_SOU_GRP";
        public static string ViewUsers = "BX_SOU_UVW";
        public static string ViewUserPasswords = "BX_SOU_SPWD";
        public static string ViewRoles = "BX_R_VIEW";
        public static string ViewServices = "BX_SRV_VIEW";
        public static string ViewCategories = "BX_CAT_VIEW";

        /// <summary>
        /// EditDomains, EditOrgUnits and EditGroups hold the same alias, so they cannot be told
        /// apart by value. Any comparison of a role alias against one of them also matches the
        /// other two.
        /// </summary>
        public static string EditDomains = "BX_SOU_EDIT";
        public static string EditOrgUnits = "BX_SOU_EDIT";
        public static string EditGroups = "BX_SOU_EDIT";
        public static string EditUsers = "BX_SOU_USR";
        /// <summary>
        /// DeleteDomains and DeleteOrgUnits share one alias, while groups and users each have their
        /// own delete alias.
        /// </summary>
        public static string DeleteDomains = "BX_SOU_DEL";
        public static string DeleteOrgUnits = "BX_SOU_DEL";
        public static string DeleteGroups = "BX_SOU_GDEL";
        public static string DeleteUsers = "BX_SOU_UDEL";

        /// <summary>
        /// Edit and delete aliases for roles, services and categories. Each field here has a
        /// distinct value.
        /// </summary>
        public static string EditRoles = "BX_R_EDIT";
        public static string EditServices = "BX_SRV_EDIT";
        public static string EditCategories = "BX_CAT_EDIT";
        public static string DeleteRoles = "BX_R_DEL";
        public static string DeleteServices = "BX_SRV_DEL";
        public static string DeleteCategories = "BX_CAT_DEL";

        /// <summary>
        /// This "Own" family mirrors the view, edit and delete names above with separate aliases,
        /// so holding one of these does not equal holding the matching general alias.
        /// </summary>
        public static string ViewOwnOrgUnit = "BX_OU_VIEW";
        public static string ViewOwnGroups = "BX_OU_VGRP";
        public static string ViewOwnUsers = "BX_OU_UVW";

        public static string EditOwnOrgUnit = "BX_OU_EDIT";
        public static string EditOwnGroups = "BX_OU_GRP";
        public static string EditOwnUsers = "BX_OU_USR";
        public static string DeleteOwnGroups = "BX_OU_GDEL";
        public static string DeleteOwnUsers = "BX_OU_UDEL";

        /// <summary>
        /// Aliases for a user's own settings and password. ChangeOwnPassword is separate from
        /// EditPersonalSettings.
        /// </summary>
        public static string ViewPersonalSettings = "BX_PS_VIEW";
        public static string EditPersonalSettings = "BX_PS_EDIT";
        public static string ChangeOwnPassword = "BX_PS_PWD";
    } // class SecurityRoleConstant

    /// <summary>
    /// Plain mutable carrier for the attributes of a domain, org unit, group, user, service or
    /// admin account. It does no validation, and any setter accepts null or any other value as
    /// given.
    /// </summary>
    public class BRIXSecurityEventArgs
    {
        /// <summary>
        /// Every string field starts as string.Empty and every bool as false, so a freshly built
        /// instance never returns null until a caller assigns null explicitly.
        /// </summary>
        bool _inherit = false;
        bool _active = false;
        string _serviceAlias = string.Empty;
        string _groupAlias = string.Empty;
        string _station = string.Empty;
        string _region = string.Empty;
        string _country = string.Empty;
        string _alias = string.Empty;
        string _orgUnitAlias = string.Empty;
        string _domainAlias = string.Empty;
        string _description = string.Empty;
        string _eMail = string.Empty;
        string _externalId = string.Empty;
        string _externalSource = string.Empty;
        string _firstName = string.Empty;
        string _lastName = string.Empty;
        string _name = string.Empty;
        string _responsible = string.Empty;
        /// <summary>
        /// Holds whatever password text the caller assigns. This class does not transform it.
        /// </summary>
        string _password = string.Empty;
        string _windowsName = string.Empty;

        /// <summary>
        /// The admin fields describe a second account, separate from the entity's own ExternalId,
        /// ExternalSource and Name fields.
        /// </summary>
        string _adminExternalId = string.Empty;
        string _adminExternalSource = string.Empty;
        string _adminUsername = string.Empty;

        bool _system = false;

        /// <summary>
        /// The default visibility is Hidden, not a visible value, so callers that want the entity
        /// shown must set Visibility.
        /// </summary>
        BRIXVisibilityEnum _visibility = BRIXVisibilityEnum.Hidden;

        /// <summary>
        /// Takes no arguments. All state comes from the field initialisers above and is filled in
        /// afterwards through the setters.
        /// </summary>
        public BRIXSecurityEventArgs()
        {
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public string WindowsName
        {
            get { return _windowsName; }
            set { _windowsName = value; }
        }

        public string Station
        {
            get { return _station; }
            set { _station = value; }
        }

        public string Region
        {
            get { return _region; }
            set { _region = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string DomainAlias
        {
            get { return _domainAlias; }
            set { _domainAlias = value; }
        }

        public string OrgUnitAlias
        {
            get { return _orgUnitAlias; }
            set { _orgUnitAlias = value; }
        }

        public string GroupAlias
        {
            get { return _groupAlias; }
            set { _groupAlias = value; }
        }

        public string ServiceAlias
        {
            get { return _serviceAlias; }
            set { _serviceAlias = value; }
        }

        public string Responsible
        {
            get { return _responsible; }
            set { _responsible = value; }
        }

        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string EMail
        {
            get { return _eMail; }
            set { _eMail = value; }
        }

        public string ExternalId
        {
            get { return _externalId; }
            set { _externalId = value; }
        }

        public string ExternalSource
        {
            get { return _externalSource; }
            set { _externalSource = value; }
        }

        public string AdminExternalId
        {
            get { return _adminExternalId; }
            set { _adminExternalId = value; }
        }

        public string AdminExternalSource
        {
            get { return _adminExternalSource; }
            set { _adminExternalSource = value; }
        }

        public string AdminUsername
        {
            get { return _adminUsername; }
            set { _adminUsername = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Inside this class, the simple name System resolves to this property rather than to the
        /// System namespace. Any namespace reference added in this class body would need the
        /// global:: qualifier.
        /// </summary>
        public bool System
        {
            get { return _system; }
            set { _system = value; }
        }

        /// <summary>
        /// Inherit is an independent flag. Its default is false, and no other property here changes
        /// it.
        /// </summary>
        public bool Inherit
        {
            get { return _inherit; }
            set { _inherit = value; }
        }

        public BRIXVisibilityEnum Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }
    }

    /// <summary>
    /// Exception for a refused operation. It derives from ApplicationException, so a catch for
    /// ApplicationException or Exception also catches it.
    /// </summary>
    public class NoAccessException : System.ApplicationException
    {
        /// <summary>
        /// Passes the message straight to the base exception and sets no inner exception.
        /// </summary>
        public NoAccessException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException while presenting it as a
        /// NoAccessException.
        /// </summary>
        public NoAccessException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Abstract contract for the security store. Most entity operations come in overloads that name
    /// a parent or target by object, by Guid or by alias string. The internal abstract members and
    /// the internal constructor mean only types in this assembly can derive from it.
    /// </summary>
    public abstract class BRIXSecurityManagerBase : GALDALOR.BRIX.Security.Internal.BusinessFacadeBase
    {
        /// <summary>
        /// Membership is changed through a pair of calls: this method adds a user to a group, and
        /// RemoveUserFromGroup undoes it.
        /// </summary>
        public abstract void AddUserToGroup(BRIXGroup group, BRIXUser user);

        #region AssignCategoryToOrgUnit
        /// <summary>
        /// The assign and remove members form symmetric pairs for category–org unit,
        /// service–category, service–group and service–org unit links. AssignRoleToService,
        /// declared further down, pairs with RemoveRoleFromService.
        /// </summary>
        public abstract void AssignCategoryToOrgUnit(BRIXOrgUnit orgUnit, BRIXCategory category);

        #endregion

        #region AssignServiceToCategory
        public abstract void AssignServiceToCategory(BRIXCategory category, BRIXService service);

        #endregion

        #region AssignServiceToGroup
        public abstract void AssignServiceToGroup(BRIXGroup group, BRIXService service);

        #endregion

        #region AssignServiceToOrgUnit
        public abstract void AssignServiceToOrgUnit(BRIXOrgUnit orgUnit, BRIXService service);

        #endregion

        #region RemoveCategoryFromOrgUnit
        public abstract void RemoveCategoryFromOrgUnit(BRIXOrgUnit orgUnit, BRIXCategory category);

        #endregion

        #region RemoveServiceFromCategory
        public abstract void RemoveServiceFromCategory(BRIXCategory category, BRIXService service);

        #endregion

        #region RemoveServiceFromOrgUnit
        public abstract void RemoveServiceFromOrgUnit(BRIXOrgUnit orgUnit, BRIXService service);

        #endregion

        #region RemoveServiceFromGroup
        public abstract void RemoveServiceFromGroup(BRIXGroup group, BRIXService service);

        #endregion

        #region RemoveRoleFromService
        public abstract void RemoveRoleFromService(BRIXService service, BRIXRole role);

        #endregion

        public abstract void RemoveUserFromGroup(BRIXGroup group, BRIXUser user);

        /// <summary>
        /// Creates a top-level domain. Unlike the other create methods, it takes no parent.
        /// </summary>
        public abstract BRIXDomain CreateDomain(
            string domainAlias,
            string name,
            string description,
            string windowsName);

        /// <summary>
        /// CreateOrgUnit has six overloads. Three take the admin username, external source and
        /// external id, and three omit them. Each set identifies the parent domain by object, by
        /// alias or by Guid. In every form, externalSource comes before externalId.
        /// </summary>
        public abstract BRIXOrgUnit CreateOrgUnit(
            BRIXDomain domain,
            string orgUnitAlias,
            string name,
            string description,
            string externalSource,
            string externalId,
            string adminUsername,
            string adminExternalSource,
            string adminExternalId,
            string adminPassword,
            string adminEMail,
            bool active,
            string country,
            string region,
            string station,
            BRIXVisibilityEnum visibility);

        public abstract BRIXOrgUnit CreateOrgUnit(
            string domainAlias,
            string orgUnitAlias,
            string name,
            string description,
            string externalSource,
            string externalId,
            string adminUsername,
            string adminExternalSource,
            string adminExternalId,
            string adminPassword,
            string adminEMail,
            bool active,
            string country,
            string region,
            string station,
            BRIXVisibilityEnum visibility);

        public abstract BRIXOrgUnit CreateOrgUnit(
            Guid domainId,
            string orgUnitAlias,
            string name,
            string description,
            string externalSource,
            string externalId,
            string adminUsername,
            string adminExternalSource,
            string adminExternalId,
            string adminPassword,
            string adminEMail,
            bool active,
            string country,
            string region,
            string station,
            BRIXVisibilityEnum visibility);

        /// <summary>
        /// This group of overloads has no admin username or external admin identity, so the only
        /// admin details they receive are the password and e-mail.
        /// </summary>
        public abstract BRIXOrgUnit CreateOrgUnit(
            BRIXDomain domain,
            string orgUnitAlias,
            string name,
            string description,
            string externalSource,
            string externalId,
            string adminPassword,
            string adminEMail,
            bool active,
            string country,
            string region,
            string station,
            BRIXVisibilityEnum visibility);

        public abstract BRIXOrgUnit CreateOrgUnit(
            string domainAlias,
            string orgUnitAlias,
            string name,
            string description,
            string externalSource,
            string externalId,
            string adminPassword,
            string adminEMail,
            bool active,
            string country,
            string region,
            string station,
            BRIXVisibilityEnum visibility);

        public abstract BRIXOrgUnit CreateOrgUnit(
            Guid domainId,
            string orgUnitAlias,
            string name,
            string description,
            string externalSource,
            string externalId,
            string adminPassword,
            string adminEMail,
            bool active,
            string country,
            string region,
            string station,
            BRIXVisibilityEnum visibility);

        /// <summary>
        /// The parent org unit can be given as an object or a Guid. It can also be given as a
        /// domain alias plus org unit alias, which puts one extra string ahead of groupAlias.
        /// </summary>
        public abstract BRIXGroup CreateGroup(
            BRIXOrgUnit orgUnit,
            string groupAlias,
            string name,
            string description,
            string responsible,
            bool inheritRoles,
            bool active);

        public abstract BRIXGroup CreateGroup(
            Guid orgUnitId,
            string groupAlias,
            string name,
            string description,
            string responsible,
            bool inheritRoles,
            bool active);

        public abstract BRIXGroup CreateGroup(
            string domainAlias,
            string orgUnitAlias,
            string groupAlias,
            string name,
            string description,
            string responsible,
            bool inheritRoles,
            bool active);

        /// <summary>
        /// CreateUser can place the new user under a group, an org unit object, an org unit Guid,
        /// or a domain alias plus org unit alias. Every form takes both a passwordExpires date and
        /// a passwordNeverExpires flag, so an implementation has to decide which one wins.
        /// </summary>
        public abstract BRIXUser CreateUser(
            BRIXGroup group,
            string username,
            string firstName,
            string lastName,
            string description,
            string password,
            string eMail,
            string externalSource,
            string externalId,
            DateTime passwordExpires,
            bool mustChangePassword,
            bool passwordNeverExpires,
            string passwordQuestion,
            string passwordQuestionAnswer,
            bool active,
            BRIXVisibilityEnum visibility);

        public abstract BRIXUser CreateUser(
            BRIXOrgUnit orgUnit,
            string username,
            string firstName,
            string lastName,
            string description,
            string password,
            string eMail,
            string externalSource,
            string externalId,
            DateTime passwordExpires,
            bool mustChangePassword,
            bool passwordNeverExpires,
            string passwordQuestion,
            string passwordQuestionAnswer,
            bool active,
            BRIXVisibilityEnum visibility);

        public abstract BRIXUser CreateUser(
            Guid orgUnitId,
            string username,
            string firstName,
            string lastName,
            string description,
            string password,
            string eMail,
            string externalSource,
            string externalId,
            DateTime passwordExpires,
            bool mustChangePassword,
            bool passwordNeverExpires,
            string passwordQuestion,
            string passwordQuestionAnswer,
            bool active,
            BRIXVisibilityEnum visibility);

        /// <summary>
        /// In this overload, two alias strings come before username, so positional arguments shift
        /// by one compared with the org unit and Guid forms.
        /// </summary>
        public abstract BRIXUser CreateUser(
            string domainAlias,
            string orgUnitAlias,
            string username,
            string firstName,
            string lastName,
            string description,
            string password,
            string eMail,
            string externalSource,
            string externalId,
            DateTime passwordExpires,
            bool mustChangePassword,
            bool passwordNeverExpires,
            string passwordQuestion,
            string passwordQuestionAnswer,
            bool active,
            BRIXVisibilityEnum visibility);

        /// <summary>
        /// A role can be created with no service, or attached at creation to a service given by
        /// object, Guid or alias. The same four-way pattern applies to CreateService with
        /// categories.
        /// </summary>
        public abstract BRIXRole CreateRole(
            string roleAlias,
            string name,
            string description,
            string application,
            bool system);

        public abstract BRIXRole CreateRole(
            BRIXService service,
            string roleAlias,
            string name,
            string description,
            string application,
            bool system);

        public abstract BRIXRole CreateRole(
            Guid serviceId,
            string roleAlias,
            string name,
            string description,
            string application,
            bool system);

        public abstract BRIXRole CreateRole(
            string serviceAlias,
            string roleAlias,
            string name,
            string description,
            string application,
            bool system);

        public abstract BRIXService CreateService(
            string serviceAlias,
            string name,
            string description,
            bool system);

        public abstract BRIXService CreateService(
            BRIXCategory category,
            string serviceAlias,
            string name,
            string description,
            bool system);

        public abstract BRIXService CreateService(
            string categoryAlias,
            string serviceAlias,
            string name,
            string description,
            bool system);

        public abstract BRIXService CreateService(
            Guid categoryId,
            string serviceAlias,
            string name,
            string description,
            bool system);

        /// <summary>
        /// Categories have a single create form with no parent.
        /// </summary>
        public abstract BRIXCategory CreateCategory(
            string categoryAlias,
            string name,
            string description);

        /// <summary>
        /// Each Delete overload returns a bool instead of throwing on its own signature, so callers
        /// should check the result. Every entity type can be deleted by object, Guid or alias.
        /// </summary>
        public abstract bool DeleteCategory(BRIXCategory category);

        public abstract bool DeleteCategory(Guid categoryId);

        public abstract bool DeleteCategory(string categoryAlias);

        public abstract bool DeleteDomain(BRIXDomain domain);

        public abstract bool DeleteDomain(Guid domainId);

        public abstract bool DeleteDomain(string domainAlias);

        public abstract bool DeleteGroup(BRIXGroup group);

        public abstract bool DeleteGroup(Guid groupId);

        public abstract bool DeleteGroup(string groupAlias);

        public abstract bool DeleteOrgUnit(BRIXOrgUnit orgUnit);

        public abstract bool DeleteOrgUnit(Guid orgUnitId);

        public abstract bool DeleteOrgUnit(string orgUnitAlias);

        public abstract bool DeleteRole(BRIXRole role);

        public abstract bool DeleteRole(Guid roleId);

        public abstract bool DeleteRole(string roleAlias);

        public abstract bool DeleteService(BRIXService service);

        public abstract bool DeleteService(Guid serviceId);

        public abstract bool DeleteService(string serviceAlias);

        /// <summary>
        /// The user overloads take username where other entities take an alias. The string and Guid
        /// forms are listed in the opposite order from the other Delete groups.
        /// </summary>
        public abstract bool DeleteUser(BRIXUser user);

        public abstract bool DeleteUser(string username);

        public abstract bool DeleteUser(Guid userId);

        /// <summary>
        /// orgunitAlias is an array here, so several org units can be given in one search, while
        /// FindOrgUnits takes single strings. The *Like parameters are separate from exact-match
        /// ones such as domainAlias, and QueryCondition is passed through as the last argument.
        /// </summary>
        public abstract List<BRIXUser> FindUsers(
            string usernameLike,
            string firstNameLike,
            string lastNameLike,
            string emailLike,
            string externalIDLike,
            string domainAlias,
            string[] orgunitAlias,
            string serviceAlias,
            string roleAlias,
            QueryCondition condition);

        /// <summary>
        /// Mixes org unit attributes with member-user filters (usernameLike, emailLike) in one
        /// call, and ends with the same QueryCondition parameter as FindUsers.
        /// </summary>
        public abstract List<BRIXOrgUnit> FindOrgUnits(
            string aliasLike,
            string nameLike,
            string station,
            string region,
            string country,
            string externalIDLike,
            string domainAlias,
            string categoryAlias,
            string serviceAlias,
            string roleAlias,
            string usernameLike,
            string emailLike,
            QueryCondition condition);

        /// <summary>
        /// The string overloads take a username alone, or qualify it with a domain alias, or with
        /// an org unit alias and a domain alias. Note that orgUnitAlias comes before domainAlias in
        /// the three-argument form.
        /// </summary>
        public abstract BRIXUser GetUser(Guid userId);

        public abstract BRIXUser GetUser(string username);

        public abstract BRIXUser GetUser(string username, string domainAlias);

        public abstract BRIXUser GetUser(string username, string orgUnitAlias, string domainAlias);

        /// <summary>
        /// The internal collection getters take a related entity and return its children or links.
        /// Because they are internal, only code in this assembly can call them.
        /// </summary>
        internal abstract BRIXUserCollection GetUsers(BRIXOrgUnit orgUnit);

        internal abstract BRIXUserCollection GetUsers(BRIXGroup group);

        public abstract BRIXGroup GetGroup(Guid groupId);

        public abstract BRIXGroup GetGroup(string groupAlias);

        public abstract BRIXGroup GetGroup(string groupAlias, string domainAlias);

        public abstract BRIXGroup GetGroup(string groupAlias, string orgUnitAlias, string domainAlias);

        internal abstract BRIXGroupCollection GetGroups(BRIXOrgUnit orgUnit);

        internal abstract BRIXGroupCollection GetGroups(BRIXUser user);

        internal abstract BRIXGroupCollection GetGroups(BRIXService service);

        public abstract BRIXDomain GetDomain(Guid domainId);

        public abstract BRIXDomain GetDomain(string domainAlias);

        /// <summary>
        /// The parameterless GetDomains, GetServices, GetRoles and GetCategories are public. Their
        /// filtered counterparts are internal.
        /// </summary>
        public abstract BRIXDomainCollection GetDomains();

        public abstract BRIXOrgUnit GetOrgUnit(Guid orgUnitId);

        public abstract BRIXOrgUnit GetOrgUnit(string orgUnitAlias);

        public abstract BRIXOrgUnit GetOrgUnit(string orgUnitAlias, string domainAlias);

        internal abstract BRIXOrgUnitCollection GetOrgUnits(BRIXDomain domain);

        internal abstract BRIXOrgUnitCollection GetOrgUnits(BRIXCategory category);

        internal abstract BRIXOrgUnitCollection GetOrgUnits(BRIXService service);

        public abstract BRIXService GetService(Guid serviceId);

        public abstract BRIXService GetService(string serviceAlias);

        public abstract BRIXServiceCollection GetServices();

        internal abstract BRIXServiceCollection GetServices(BRIXCategory category);

        internal abstract BRIXServiceCollection GetServices(BRIXOrgUnit orgUnit);

        internal abstract BRIXServiceCollection GetServices(BRIXRole role);

        internal abstract BRIXServiceCollection GetServices(BRIXGroup group);

        public abstract BRIXRole GetRole(Guid roleId);

        public abstract BRIXRole GetRole(string roleAlias);

        public abstract BRIXRoleCollection GetRoles();

        internal abstract BRIXRoleCollection GetRoles(BRIXService service);

        public abstract BRIXCategory GetCategory(Guid categoryId);

        public abstract BRIXCategory GetCategory(string categoryAlias);

        public abstract BRIXCategoryCollection GetCategories();

        internal abstract BRIXCategoryCollection GetCategories(BRIXOrgUnit orgUnit);

        internal abstract BRIXCategoryCollection GetCategories(BRIXService service);

        /// <summary>
        /// Declared apart from the other assign methods. It takes the service first and the role
        /// second, the same order as RemoveRoleFromService.
        /// </summary>
        public abstract void AssignRoleToService(BRIXService service, BRIXRole role);

        /// <summary>
        /// Internal check of a single role alias string. It takes no principal argument, so the
        /// answer has to come from the state the instance was built with.
        /// </summary>
        internal abstract bool IsInRole(string roleAlias);

        /// <summary>
        /// Takes the user together with the encrypted text, so an implementation can base
        /// decryption on that user.
        /// </summary>
        internal abstract string DecryptPassword(BRIXUser user, string encryptedPassword);

        /// <summary>
        /// The internal Save methods take an already built entity object, one per entity type.
        /// Unlike the public create methods, they take no field-by-field arguments.
        /// </summary>
        internal abstract void SaveCategory(BRIXCategory category);

        internal abstract void SaveDomain(BRIXDomain domain);

        internal abstract void SaveGroup(BRIXGroup group);

        internal abstract void SaveOrgUnit(BRIXOrgUnit orgUnit);

        internal abstract void SaveRole(BRIXRole role);

        internal abstract void SaveService(BRIXService service);

        internal abstract void SaveUser(BRIXUser user);

        /// <summary>
        /// The base constructor receives the principal before this body runs, so BusinessFacadeBase
        /// sees the value even when it is null and the throw below happens afterwards.
        /// </summary>
        internal BRIXSecurityManagerBase(IPrincipal principal) : base(principal)
        {
            // The single-string ArgumentNullException constructor treats its argument as the
            // parameter name, so this sentence is stored in ParamName.
            if (principal == null)
                throw new System.ArgumentNullException("Parameter principal is null.");
        }
    }
}
