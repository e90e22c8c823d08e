/*
 * Represents one organisational unit from the security web service, tied to the Domain it was
 * loaded for and to the shared BRIXSecurityClient. CreateClass validates its three arguments,
 * copies the service's userOrgUnit fields, maps the visibility text onto VisibilityEnum and then
 * links the parent domain. The Users property fetches the unit's users through the client on the
 * first read and caches them. ToString relies on Domain being set, which CreateClass does.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
using System.Security.Permissions;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace GALDALOR.BRIX.Security.Client
{
    public class OrgUnit
    {

        /// <summary>
        /// This is the parent domain. CreateClass sets it after the fields are copied, and ToString
        /// reads its Alias.
        /// </summary>
        private Domain _domain;
        private List<User> _users;
        private BRIXSecurityClient _bf;

        internal BRIXSecurityClient BRIXSecurity
        {
            get { return _bf; }
            set { _bf = value; }
        }

        #region Private class attributes

        private string _alias = string.Empty;
        private string _name = string.Empty;
        private bool _active = false;
        private string _description = string.Empty;
        private string _externalId = string.Empty;
        private string _externalSource = string.Empty;
        private VisibilityEnum _visibility = VisibilityEnum.Hidden;
        /// <summary>
        /// UpdateClassAttributes does not copy this field from the service element. Unless Created
        /// is assigned, it holds the local time at which this object was constructed.
        /// </summary>
        private DateTime _created = DateTime.Now;
        private string _country = string.Empty;
        private string _region = string.Empty;
        private string _station = string.Empty;
        private byte[] _timeStamp = null;
        private Guid _oid = Guid.Empty;
        private string _uid = string.Empty;

        #endregion

        public OrgUnit()
        {
        }

        /// <summary>
        /// Alias is upper-cased with the current culture. The timestamp is Base64-decoded only when
        /// it is non-empty. An oid that is not a valid GUID string throws after the earlier fields
        /// have already been copied.
        /// </summary>
        private void UpdateClassAttributes(BRIXSecurityWebService.userOrgUnit orgUnitElement)
        {
            Alias = orgUnitElement.alias.ToUpper();
            Active = orgUnitElement.active;
            Description = orgUnitElement.description;
            ExternalId = orgUnitElement.externalId;
            ExternalSource = orgUnitElement.externalSource;
            Region = orgUnitElement.region;
            Station = orgUnitElement.station;
            Country = orgUnitElement.country;
            Name = orgUnitElement.name;

            // The visibility text is matched case-sensitively against the enum member names.
            // "VisibleToAll" and "Hidden" map directly. Any other value, including "hidden" in
            // lower case, falls to VisibleInternalOnly.
            if (orgUnitElement.visibility.Equals(VisibilityEnum.VisibleToAll.ToString()))
                Visibility = VisibilityEnum.VisibleToAll;
            else if (orgUnitElement.visibility.Equals(VisibilityEnum.Hidden.ToString()))
                Visibility = VisibilityEnum.Hidden;
            else
                Visibility = VisibilityEnum.VisibleInternalOnly;

            if (!String.IsNullOrEmpty(orgUnitElement.timestamp))
                TimeStamp = Convert.FromBase64String(orgUnitElement.timestamp);

            OID = new Guid(orgUnitElement.oid);
            UID = orgUnitElement.uid;
        }

        internal static OrgUnit CreateClass(BRIXSecurityClient securityClient, Domain domain, BRIXSecurityWebService.userOrgUnit orgUnitElement)
        {
            if (securityClient == null)
                throw new ArgumentNullException("securityClient", "SecurityClient must be provided");

            if (domain == null)
                throw new ArgumentNullException("domain", "Domain must be provided");

            if (orgUnitElement == null)
                throw new ArgumentNullException("orgUnitElement", "OrgUnitElement must be provided");

            // The fields are copied before Domain is linked. If UpdateClassAttributes throws, no
            // object is returned.
            OrgUnit newOru = new OrgUnit();
            newOru.BRIXSecurity = securityClient;
            newOru.UpdateClassAttributes(orgUnitElement);
            newOru.Domain = domain;
            return newOru;
        }


        public Domain Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        public override string ToString()
        {
            // Gives the type name plus the domain and unit aliases. Domain CORP and unit SALES
            // give GALDALOR.BRIX.Security.Client.OrgUnit[CORP\SALES]. Domain must be non-null
            // here.
            return base.ToString() + "[" + this.Domain.Alias + "\\" + Alias + "]";
        }

        public User[] Users
        {
            get
            {
                // Loaded once through GetAuthUsers for this unit and then cached. Unlike
                // Domain.OrgUnits, no role is checked before the call.
                if (_users == null)
                {
                    if (BRIXSecurity != null)
                        _users = BRIXSecurity.GetAuthUsers(this);
                }
                // Returns a fresh array copy, so callers cannot change the cached list itself.
                return _users.ToArray();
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
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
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
        public VisibilityEnum Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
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
