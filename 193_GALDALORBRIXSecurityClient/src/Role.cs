/*
 * Holds one role record from the security web service. CreateClass checks its arguments, copies
 * the userRole fields and then attaches the shared BRIXSecurityClient. User.IsInRole compares
 * these roles either by Alias or by OID.
 */
using System;
using System.Security.Principal;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
using System.Security.Permissions;
using System.Security;

namespace GALDALOR.BRIX.Security.Client
{
    public class Role
    {

        private BRIXSecurityClient _bf;
        internal BRIXSecurityClient BRIXSecurity
        {
            get { return _bf; }
            set { _bf = value; }
        }


        #region Private class attributes

        private string _alias = string.Empty;
        private bool _system = false;
        private string _name = string.Empty;
        private string _description = string.Empty;
        private string _application = string.Empty;
        private byte[] _timeStamp = null;
        /// <summary>
        /// This is the identity that User.IsInRole(Role) compares. It stays Guid.Empty until it is
        /// filled from the service element.
        /// </summary>
        private Guid _oid = Guid.Empty;
        private string _uid = string.Empty;
        #endregion

        public Role()
        {
        }

        /// <summary>
        /// Alias is upper-cased with the current culture. TimeStamp is Base64-decoded only for a
        /// non-empty string and otherwise stays as before. An oid that is not a valid GUID string
        /// throws. Because the method is internal virtual, a derived class in this assembly may
        /// override the copy.
        /// </summary>
        internal virtual void UpdateClassAttributes(BRIXSecurityWebService.userRole roleElement)
        {
            Alias = roleElement.alias.ToUpper();
            System = roleElement.system;
            Description = roleElement.description;
            Name = roleElement.name;
            Application = roleElement.application;

            if (!String.IsNullOrEmpty(roleElement.timestamp))
                TimeStamp = Convert.FromBase64String(roleElement.timestamp);

            OID = new Guid(roleElement.oid);
            UID = roleElement.uid;
        }

        internal static Role CreateClass(BRIXSecurityClient securityClient, BRIXSecurityWebService.userRole roleElement)
        {
            if (securityClient == null)
                throw new ArgumentNullException("securityClient", "SecurityClient must be provided");

            if (roleElement == null)
                throw new ArgumentNullException("roleElement", "RoleElement must be provided");

            // Unlike in Domain and OrgUnit, the fields are copied here before BRIXSecurity is set.
            // This class's UpdateClassAttributes never reads BRIXSecurity, so the order matters
            // only for an override that does.
            Role newRole = new Role();
            newRole.UpdateClassAttributes(roleElement);
            newRole.BRIXSecurity = securityClient;
            return newRole;
        }

        /// <summary>
        /// For alias ADMIN this returns GALDALOR.BRIX.Security.Client.Role[ADMIN].
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + "[" + Alias + "]";
        }

        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Application
        {
            get { return _application; }
            set { _application = value; }
        }

        public bool System
        {
            get { return _system; }
            set { _system = value; }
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





    }
}
