/*
 * Holds one domain record received from the security web service and loads the org units under it
 * on demand. CreateClass checks its arguments, attaches the shared BRIXSecurityClient and copies
 * the service's userDomain fields into the properties. OrgUnits later goes back through that
 * client, checks the current user's role before the first fetch, and keeps the result for later
 * reads.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
using System.Security.Permissions;
using System.Security;

namespace GALDALOR.BRIX.Security.Client
{
    public class Domain
    {

        /// <summary>
        /// Filled on the first OrgUnits read and reused afterwards; null means the units have not
        /// been loaded yet.
        /// </summary>
        private List<OrgUnit> _orgUnits;

        private BRIXSecurityClient _bf;
        internal BRIXSecurityClient BRIXSecurity
        {
            get { return _bf; }
            set { _bf = value; }
        }
        #region Private class attributes
        private string _name = string.Empty;
        private string _alias = string.Empty;
        private string _description = string.Empty;
        private string _windowsName = string.Empty;
        private byte[] _timeStamp = null;
        private Guid _oid = Guid.Empty;
        private string _uid = string.Empty;
        #endregion

        public Domain()
        {
        }

        /// <summary>
        /// Alias is upper-cased with the current culture. TimeStamp is Base64-decoded only when the
        /// service sent a non-empty string; otherwise it keeps its previous value, which is null
        /// for a new object. new Guid throws if oid is not a valid GUID string, and the fields
        /// copied before that point stay set.
        /// </summary>
        private void UpdateClassAttributes(BRIXSecurityWebService.userDomain domainElement)
        {
            Alias = domainElement.alias.ToUpper();
            Description = domainElement.description;
            Name = domainElement.name;
            WindowsName = domainElement.windowsName;

            if (!String.IsNullOrEmpty(domainElement.timestamp))
                TimeStamp = Convert.FromBase64String(domainElement.timestamp);

            OID = new Guid(domainElement.oid);
            UID = domainElement.uid;
        }

        internal static Domain CreateClass(BRIXSecurityClient securityClient, BRIXSecurityWebService.userDomain domainElement)
        {
            if (securityClient == null)
                throw new ArgumentNullException("securityClient", "SecurityClient must be provided");

            if (domainElement == null)
                throw new ArgumentNullException("domainElement", "DomainElement must be provided");

            Domain newDomain = new Domain();
            newDomain.BRIXSecurity = securityClient;
            newDomain.UpdateClassAttributes(domainElement);

            return newDomain;
        }

        /// <summary>
        /// Appends the alias to the full type name, so alias CORP gives
        /// GALDALOR.BRIX.Security.Client.Domain[CORP].
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + "[" + Alias + "]";
        }
        public OrgUnit[] OrgUnits
        {
            get
            {
                // The BX_SOU_VIEW check runs only on the first load. Once the list is cached,
                // later reads return it without asking again.
                if (_orgUnits == null)
                {
                    if (BRIXSecurity != null)
                    {
                        if (BRIXSecurity.CurrentUser.IsInRole("BX_SOU_VIEW"))
                        {
                            _orgUnits = BRIXSecurity.GetAuthUserDomainOrgUnits(this);

                        }
                        else
                            throw new AccessViolationException("Current User has not access to the role BX_SOU_VIEW");
                    }
                }
                // ToArray hands out a new array on each call, so callers cannot change the cached
                // list, but the OrgUnit objects themselves are shared.
                return _orgUnits.ToArray();
            }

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

        public string WindowsName
        {
            get { return _windowsName; }
            set { _windowsName = value; }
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
