/*
 * Picks the authentication back end that the security client facade delegates to. Every
 * constructor ends in a SecurityCF base constructor, which sets up the connection and user state.
 * GetAuthProvider then turns the connection type and provider into the ISecurityAuth stored in
 * _securityAuth. The two constructors that take no provider default to database sign-in.
 */
using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security
{
	public class SecurityClientFacade: SecurityCF
	{
        /// <summary>
        /// LDAP works with any connection type. Database sign-in supports only Direct and SOAP, and
        /// any other connection type returns null. Any other provider throws.
        /// </summary>
        private ISecurityAuth GetAuthProvider(BFConnectionType connectionType, AuthProviderEnum authProvider, ISecurity session)
        {
            ISecurityAuth securityAuth = null;

            if (authProvider == AuthProviderEnum.LDAP)
            {
                LDAPAuth ldapAuth = new LDAPAuth();
                // The LDAP provider is given the session object as its SecurityFacade.
                ldapAuth.SecurityFacade = session;
                securityAuth = ldapAuth;

            }
            else if (authProvider == AuthProviderEnum.DB)
            {
                switch (connectionType)
                {
                    case BFConnectionType.Direct:
                        // Direct connections build a SecurityBF locally, with a principal named
                        // after the facade's current user.
                        securityAuth = new SecurityBF(new BRIXPrincipal(this.UserInfo.UserName));
                        break;

                    case BFConnectionType.SOAP:
                        // SOAP reuses the session itself as the provider, and the cast throws
                        // InvalidCastException if the session does not implement ISecurityAuth.
                        securityAuth = (ISecurityAuth)session;
                        break;
                }
            }
            else
            {
                throw new ApplicationException("Unsupported authentication provider");
            }

            return securityAuth;
        }

		/// <summary>
		/// Chains to the provider overload with DB as the default.
		/// </summary>
		public SecurityClientFacade(BFConnectionType connectionType, IUserInfo userInfo) : this(connectionType, userInfo, AuthProviderEnum.DB)
		{
		}

        public SecurityClientFacade(BFConnectionType connectionType, 
            IUserInfo userInfo, 
            string sessionId): this(connectionType, userInfo, sessionId, AuthProviderEnum.DB)
        {
        }
		
		public SecurityClientFacade(BFConnectionType connectionType, IUserInfo userInfo, AuthProviderEnum authProvider) : base (connectionType, userInfo)
		{
            // This runs after the base constructor, so this._security already holds whatever the
            // base assigned by the time GetAuthProvider sees it.
            this._securityAuth = GetAuthProvider(connectionType, authProvider, this._security);

		}

        public SecurityClientFacade(BFConnectionType connectionType, 
                                    IUserInfo userInfo, 
                                    string sessionId, 
                                    AuthProviderEnum authProvider):base(connectionType, userInfo, sessionId)
        {
            this._securityAuth = GetAuthProvider(connectionType, authProvider, this._security);
        }
	}
}
