using System;
using System.DirectoryServices;
using System.Security.Principal;

using GALDALOR.BRIX.Basis;
using Basis = GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security.LDAP;

namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// Utility class for common operations on LDAP.
	/// </summary>
	public static class LDAPUtils
	{
		#region default roots

		/// <summary>
		/// Relative names used only when the configured value for the matching key comes back
		/// empty.
		/// </summary>
		private const string RdnCustomersOU = @"OU=Customers,OU=DATACENTER,OU=MELVENIX";
		private const string RdnRolesOU = @"OU=Roles,OU=DATACENTER,OU=MELVENIX";
		private const string RdnServicesOU = @"OU=Services,OU=DATACENTER,OU=MELVENIX";

		/// <summary>
		/// These are setting names looked up in config or registry, not LDAP paths themselves.
		/// </summary>
		private const string LDAPRelativeDistinguishedNameCustomersOU = "LDAPRelativeDistinguishedNameCustomersOU";
		private const string LDAPRelativeDistinguishedNameRolesOU = "LDAPRelativeDistinguishedNameRolesOU";
		private const string LDAPRelativeDistinguishedNameServicesOU = "LDAPRelativeDistinguishedNameServicesOU";

		public const string LDAPConnectionString = "LDAPConnectionString";
		public const string LDAPTrustConnectionString = "LDAPTrustConnectionString";
        private const string SecurityBLSubmitInLdap = "GALDALOR.BRIX.Security.SubmitInLDAP";

	    private const string ldapPrefix = "LDAP://";
	    private const string cnPrefix = "CN=";
	    private const string ouPrefix = "OU=";

	    /// <summary>
	    /// Registry subkey passed to every lookup in this class.
	    /// </summary>
	    private const string BrixRegKey = @"Software\MELVENIX\Applications\BRIX";

		#endregion

        #region Finding roots

        public static string GetRelativeDistinguishedNameCustomersOU()
        {
            string rdn = DataObjectUtility.GetResourceFromConfigOrRegistry(BrixRegKey, LDAPRelativeDistinguishedNameCustomersOU);
            // An empty lookup result selects the built-in default; any non-empty value is returned
            // as read, without trimming.
            if (rdn.Length < 1)
                rdn = RdnCustomersOU;
            return rdn;
        }

        public static string GetRelativeDistinguishedNameRolesOU()
        {
            string rdn = DataObjectUtility.GetResourceFromConfigOrRegistry(BrixRegKey, LDAPRelativeDistinguishedNameRolesOU);
            if (rdn.Length < 1)
                rdn = RdnRolesOU;
            return rdn;
        }

        public static string GetRelativeDistinguishedNameServicesOU()
        {
            string rdn = DataObjectUtility.GetResourceFromConfigOrRegistry(BrixRegKey, LDAPRelativeDistinguishedNameServicesOU);
            if (rdn.Length < 1)
                rdn = RdnServicesOU;
            return rdn;
        }

        #endregion

        #region LDAP connection string

        public static bool BLSubmitInLdap()
        {
            string submitInLdapStr =
                DataObjectUtility.GetResourceFromConfigOrRegistry(BrixRegKey,
                                                                  SecurityBLSubmitInLdap);

            // An empty value means off; otherwise only "true" in any letter case turns it on, so
            // "1" or "yes" give false.
            if (submitInLdapStr.Length == 0)
                return false;

            return String.Compare(submitInLdapStr, "true", true) == 0;
        }

        public static string GetLDAPConnectionString()
        {
	        string ldapConnectionString = string.Empty;

            // A failing lookup is treated the same as a missing value, so the RootDSE fallback
            // below still runs.
            try
            {
                //	Try to read ldap connection parameters from the config file or the registry.
                ldapConnectionString = DataObjectUtility.GetResourceFromConfigOrRegistry(BrixRegKey, LDAPConnectionString).Trim();
            }
            catch
            {
                ldapConnectionString = string.Empty;
            }

            //	If the ldap root is not found above (in the config file or registry), 
            //	try to get it automatically from the domain the machine is connected to.
            if (ldapConnectionString.Length == 0)
                ldapConnectionString = GetRootDomain();

            return SkipLdapPrefix(ldapConnectionString);
        }

        public static string GetRootDomain()
        {
	        string defaultNamingContext = string.Empty;

            // Asks RootDSE for DefaultNamingContext through the ADSI Get method; any failure, such
            // as no reachable domain, is swallowed and yields an empty string, which
            // GetLDAPConnectionString then returns as is.
            try
            {
                DirectoryEntry de = new DirectoryEntry("LDAP://RootDSE");
                object[] parms = new object[1];
                parms[0] = "DefaultNamingContext";
                object dn = de.Invoke("Get", parms);
                defaultNamingContext = dn.ToString();
            }
            catch
            {
            }

            return defaultNamingContext;
        }
        #endregion

        #region DistinguishedName related functions

        public static string GetUsersDistinguishedNameBySignature(string ldapPath, string signature)
        {
            // An e-mail signature is cut to the user part from Common.GetEmailUserPart before the
            // sAMAccountName search; any other signature is searched as given.
            string eId = Common.ValidateEmail(signature) ? Common.GetEmailUserPart(signature) : signature;
            DirectoryEntry u = LDAPOperations.FindBySAMAccountName(ldapPath, eId);
            return u.Properties["distinguishedName"].Value.ToString();		
        }

        #endregion

        #region helper methods

        public static string GetLDAPTrustConnectionString()
        {
	        string ldapTrustConnectionString;

            //	Try to read ldap connection parameters from the config file or the registry.
			ldapTrustConnectionString = DataObjectUtility.GetResourceFromConfigOrRegistry(BrixRegKey, LDAPTrustConnectionString).Trim();
			
			return SkipLdapPrefix(ldapTrustConnectionString);	
        }

        public static string SkipLdapPrefix(string cs)
        {
            return cs.ToUpper().IndexOf(ldapPrefix) == 0 ? cs.Substring(7) : cs;
        }

        public static string AddLdapPrefix(string cs)
        {
            // The prefix is added only when it is absent, so calling this twice gives the same
            // result as calling it once.
            return cs.ToUpper().IndexOf(ldapPrefix) == 0 ? cs : ldapPrefix + cs;
        }

        public static string AddCNPrefix(string cs)
        {
            // For example, "jdoe" becomes "CN=jdoe", while "cn=jdoe" is returned unchanged.
            return cs.ToUpper().IndexOf(cnPrefix) == 0 ? cs : cnPrefix + cs;
        }

        public static string AddOUPrefix(string cs)
        {
            // For example, "Roles" becomes "OU=Roles", while "ou=Roles" is returned unchanged.
            return cs.ToUpper().IndexOf(ouPrefix) == 0 ? cs : ouPrefix + cs;
        }

        #endregion
	}
}
