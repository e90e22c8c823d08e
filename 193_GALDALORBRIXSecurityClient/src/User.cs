/*
 * Defines the visibility levels shared by users and org units, and the User record built from a
 * service authUser. CreateClass validates its arguments, attaches the shared BRIXSecurityClient,
 * copies the element's fields and then links the owning OrgUnit. Dates are parsed with the
 * invariant culture. The raw element is kept because Roles later passes it back to the client to
 * fetch the user's roles, which are cached after the first read. Both IsInRole overloads search
 * that cached role list, one by alias and one by OID.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
using System.Security.Permissions;
using System.Security;
using System.Globalization;

namespace GALDALOR.BRIX.Security.Client
{
    /// <summary>
    /// User and OrgUnit map service text onto these members by name, not by numeric value. Any text
    /// they do not recognise becomes VisibleInternalOnly.
    /// </summary>
    public enum VisibilityEnum{
    Hidden = 0,
    VisibleInternalOnly = 1,
    VisibleToAll = 2 
    }

    public class User
    {

        /// <summary>
        /// This is the authUser last copied in. Roles passes this element, not the User itself, to
        /// GetAuthUserRoles.
        /// </summary>
        private authUser _userElement;
        private BRIXSecurityClient _bf;
        internal authUser UserElement
        {
            get { return _userElement; }
        }

        internal BRIXSecurityClient BRIXSecurity
        {
            get { return _bf; }
            set { _bf = value; }
        }
        /// <summary>
        /// Null until the first Roles read, then kept for the lifetime of the object.
        /// </summary>
        private List<Role> _roles;

        #region Private class attributes

        private string _username = string.Empty;
        private bool _active = false;
        private string _description = string.Empty;
        private string _eMail = string.Empty;
        private string _externalId = string.Empty;
        private string _externalSource = string.Empty;
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;
        private bool _mustChangePassword = false;
        private string _password = string.Empty;
        /// <summary>
        /// DateTime.MinValue marks a date with no value. IsTemporary relies on that marker for
        /// Expires.
        /// </summary>
        private DateTime _passwordExpires = DateTime.MinValue;
        private bool _passwordNeverExpires = false;
        private bool _system = false;
        private bool _isLockedOut = false;
        private DateTime _created = DateTime.MinValue;
        private DateTime _lastLoginDate = DateTime.MinValue;
        private DateTime _lastPasswordChangeDate = DateTime.MinValue;
        private string _passwordQuestion = string.Empty;
        private string _passwordQuestionAnswer = string.Empty;
        private DateTime _expires = DateTime.MinValue;
        private VisibilityEnum _visibility = VisibilityEnum.Hidden;
        private byte[] _timeStamp = null;
        private Guid _oid = Guid.Empty;
        private string _uid = string.Empty;

        private string _orgUnitAlias = string.Empty;
        private OrgUnit _orgUnit = null;

        #endregion

        public User()
        {
        }

        /// <summary>
        /// The element is stored first, and then each field is copied. Username is upper-cased with
        /// the current culture. The four dates that are always parsed use Convert.ToDateTime with
        /// the invariant culture. It returns DateTime.MinValue for a null string but throws on an
        /// empty or malformed one, which leaves the object partly filled.
        /// </summary>
        private void UpdateClassAttributes(BRIXSecurityWebService.authUser userElement)
        {
            _userElement = userElement;
            Username = userElement.username.ToUpper();
            Active = userElement.active;
            Description = userElement.description;
            EMail = userElement.eMail;
            ExternalId = userElement.externalId;
            ExternalSource = userElement.externalSource;
            FirstName = userElement.firstName;
            LastName = userElement.lastName;
            MustChangePassword = userElement.mustChangePassword;
            Password = userElement.password;
            PasswordExpires = Convert.ToDateTime(userElement.passwordExpires, CultureInfo.InvariantCulture);
            PasswordNeverExpires = userElement.passwordNeverExpires;
            System = userElement.system;
            IsLockedOut = userElement.isLockedOut;
            Created = Convert.ToDateTime(userElement.created, CultureInfo.InvariantCulture);
            LastLoginDate = Convert.ToDateTime(userElement.lastLoginDate, CultureInfo.InvariantCulture);
            LastPasswordChangeDate = Convert.ToDateTime(userElement.lastPasswordChangeDate, CultureInfo.InvariantCulture);
            PasswordQuestion = userElement.passwordQuestion;
            PasswordQuestionAnswer = userElement.passwordAnswer;

            // This uses the same case-sensitive name match as OrgUnit. Only the exact text
            // "VisibleToAll" or "Hidden" maps directly, and anything else becomes
            // VisibleInternalOnly.
            if (userElement.visibility.Equals(VisibilityEnum.VisibleToAll.ToString()))
                Visibility = VisibilityEnum.VisibleToAll;
            else if (userElement.visibility.Equals(VisibilityEnum.Hidden.ToString()))
                Visibility = VisibilityEnum.Hidden;
            else
                Visibility = VisibilityEnum.VisibleInternalOnly;

            if (!String.IsNullOrEmpty(userElement.timestamp))
                TimeStamp = Convert.FromBase64String(userElement.timestamp);
            // Expires is parsed only when the text is present. For a null or empty string it keeps
            // DateTime.MinValue, so IsTemporary stays false.
            if (!String.IsNullOrEmpty(userElement.expires))
            {
                Expires = Convert.ToDateTime(userElement.expires, CultureInfo.InvariantCulture);
            }

            OID = new Guid(userElement.oid);
            UID = userElement.uid;

        }

        internal static User CreateClass(BRIXSecurityClient securityClient, OrgUnit orgUnit, BRIXSecurityWebService.authUser userElement)
        {
            if (securityClient == null)
                throw new ArgumentNullException("securityClient", "SecurityClient must be provided");

            if (orgUnit == null)
                throw new ArgumentNullException("orgUnit", "OrgUnit must be provided");

            if (userElement == null)
                throw new ArgumentNullException("userElement", "UserElement must be provided");

            // OrgUnit is linked after the fields are copied. ToString dereferences OrgUnit.Domain,
            // so a User made with the public constructor needs OrgUnit set before ToString is
            // called.
            User newUser = new User();
            newUser.BRIXSecurity = securityClient;
            newUser.UpdateClassAttributes(userElement);
            newUser.OrgUnit = orgUnit;
            return newUser;
        }

        public OrgUnit OrgUnit
        {
            get { return _orgUnit; }
            set { _orgUnit = value; }
        }

        public override string ToString()
        {
            // For domain CORP, unit SALES and user USER1 this gives
            // GALDALOR.BRIX.Security.Client.User[CORP\SALES\USER1].
            return base.ToString() + "[" + this.OrgUnit.Domain.Alias + "\\" + this.OrgUnit.Alias + "\\" + Username + "]";
        }

        /// <summary>
        /// Compares case-insensitively, so "bx_sou_view" matches a role whose Alias is BX_SOU_VIEW.
        /// The first read of Roles here may trigger the service call.
        /// </summary>
        public bool IsInRole(string roleAlias)
        {
            foreach (Role r in Roles)
            {
                if (String.Compare(roleAlias, r.Alias, true) == 0)
                    return true;
            }
            return false;

        }
        
        /// <summary>
        /// Matches by OID, so a Role object loaded elsewhere still matches if it carries the same
        /// Guid. The role argument must not be null, because its OID is read directly.
        /// </summary>
        public bool IsInRole(Role role)
        {
            foreach (Role r in Roles)
            {
                if (role.OID.Equals(r.OID))
                    return true;
            }
            return false;
        }
        
        public Role[] Roles
        {
            get
            {
                // Roles are fetched once through GetAuthUserRoles with the stored element. Later
                // reads reuse the cached list without calling the service again.
                if (_roles == null)
                {
                    if (BRIXSecurity != null)
                        _roles = BRIXSecurity.GetAuthUserRoles(UserElement);
                }
                // Returns a new array on each call, so the loops in IsInRole and any callers
                // cannot alter the cached list.
                return _roles.ToArray();
            }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
        public bool IsLockedOut
        {
            get { return _isLockedOut; }
            set { _isLockedOut = value; }
        }

        public string PasswordQuestion
        {
            get { return _passwordQuestion; }
            set { _passwordQuestion = value; }
        }

        public string PasswordQuestionAnswer
        {
            get { return _passwordQuestionAnswer; }
            set { _passwordQuestionAnswer = value; }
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

        public bool MustChangePassword
        {
            get { return _mustChangePassword; }
            set { _mustChangePassword = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public DateTime PasswordExpires
        {
            get { return _passwordExpires; }
            set { _passwordExpires = value; }
        }

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        public DateTime LastLoginDate
        {
            get { return _lastLoginDate; }
            set { _lastLoginDate = value; }
        }

        public DateTime LastPasswordChangeDate
        {
            get { return _lastPasswordChangeDate; }
            set { _lastPasswordChangeDate = value; }
        }

        public bool PasswordNeverExpires
        {
            get { return _passwordNeverExpires; }
            set { _passwordNeverExpires = value; }
        }

        public bool System
        {
            get { return _system; }
            set { _system = value; }
        }
        public VisibilityEnum Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }
        public byte[] TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        public Guid OID
        {
            get { return _oid; }
            set { _oid = value; }
        }
        public string UID
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public DateTime Expires
        {
            get { return _expires; }
            set { _expires = value; }
        }

        /// <summary>
        /// Returns true whenever Expires holds anything other than DateTime.MinValue. That happens
        /// when the service sent a non-empty expiry or a caller assigned one.
        /// </summary>
        public bool IsTemporary
        {
            get
            {
                if (Expires.Equals(DateTime.MinValue))
                    return false;
                else
                    return true;
            }
        }
    }

}
