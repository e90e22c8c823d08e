/*
 * Wraps two SOAP proxies, one for logging in and one for security look-ups, and turns their
 * replies into cached User, OrgUnit, Domain and Role objects. The client gets a token in one of
 * three ways: as the current Windows identity (integrated mode), by validating a supplied ticket
 * string, or by logging in with a user name and password given directly or through a callback.
 * Every look-up first calls SecuritySoapHeader, which logs in again when there is no header or it
 * has expired. After a successful reply, UpdateAuthenticationResult copies the proxies' current
 * header back into the client. Objects built from replies are kept in per-client Hashtables keyed
 * by Guid, so repeated look-ups return the same instances.
 */
using GALDALOR.BRIX.Security.BRIXSecurityLoginService;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Principal;
using System.Collections;

namespace GALDALOR.BRIX.Security.Client
{
    /// <summary>
    /// One instance holds one login state and one set of object caches; the header fields and
    /// caches are read and written by both the look-up members and the login members below.
    /// </summary>
    public class BRIXSecurityClient
    {

        /// <summary>
        /// Ticket string checked by Login before asking for credentials; empty when the client was
        /// built without one.
        /// </summary>
        private string _formsAuthenticationTicket = null;
        private string _username = null;
        private string _password = null;
        private string _retrievedusername = null;

        /// <summary>
        /// Set from the "enableDecompression" config entry and passed to the security proxy the
        /// first time it is created.
        /// </summary>
        private bool _enableDecompression = false;
        private string _loginServiceURL = null;
        private string _securityServiceURL = null;
        private AuthenticationHeader _authenticationHeader = null;
        /// <summary>
        /// Guid of the resolved current user; Guid.Empty means CurrentUser still has to search by
        /// logon name.
        /// </summary>
        private Guid _userid = Guid.Empty;
        /// <summary>
        /// True selects Windows-identity login; only the parameterless and config-only constructors
        /// leave it true, because every other constructor resets it to false.
        /// </summary>
        private bool _integrated = false;
        private bool _useOldTicket = false;
        private User _currentUser = null;

        /// <summary>
        /// Caches of users, org units, domains and roles, keyed by the Guid parsed from each
        /// element's oid; each is created the first time it is used.
        /// </summary>
        private Hashtable _authUsers = null;
        private Hashtable _authUserOrgUnits = null;
        private Hashtable _authUserDomains = null;
        private Hashtable _authUserRoles = null;

        /// <summary>
        /// Callback that Login raises, through FireRetrieveCredentials, when no ticket validates;
        /// the handler fills in the UserName and Password of the LogonEventArgs it receives.
        /// </summary>
        private event EventHandler<LogonEventArgs> _RetrieveCredentials;

        /// <summary>
        /// Carries credentials out of the callback: FireRetrieveCredentials passes empty strings
        /// and reads back whatever the handler assigned.
        /// </summary>
        public class LogonEventArgs : EventArgs
        {
            private string _userName;
            private string _password;

            public LogonEventArgs(string userName, string password)
            {
                UserName = userName;
                Password = password;
            }

            public string UserName
            {
                get { return _userName; }
                set { _userName = value; }
            }

            public string Password
            {
                get { return _password; }
                set { _password = value; }
            }
        }

        /// <summary>
        /// Ticket plus callback plus config: Login first validates the ticket and raises the
        /// callback only if the ticket yields no token. The config is checked and applied by
        /// this(config) before this body runs.
        /// </summary>
        public BRIXSecurityClient(EventHandler<LogonEventArgs> retrieveCredentials,
            String FormsAuthenticationTicket,
            NameValueCollection config)
            : this(config)
        {

            if (retrieveCredentials == null)
                throw new ArgumentNullException("Parameter retrieveCredentials is null.");

            if (String.IsNullOrEmpty(FormsAuthenticationTicket))
                throw new ArgumentNullException("Parameter FormsAuthenticationTicket is null.");

            if (config == null)
                throw new ArgumentNullException("Parameter config is null.");

            _formsAuthenticationTicket = FormsAuthenticationTicket;
            _RetrieveCredentials = retrieveCredentials;
            _integrated = false;
        }

        /// <summary>
        /// Same as the constructor above, but the service URLs are not set from config, so they
        /// stay null unless set in another way.
        /// </summary>
        public BRIXSecurityClient(EventHandler<LogonEventArgs> retrieveCredentials,
            String FormsAuthenticationTicket)
            : this()
        {

            if (retrieveCredentials == null)
                throw new ArgumentNullException("Parameter retrieveCredentials is null.");

            if (String.IsNullOrEmpty(FormsAuthenticationTicket))
                throw new ArgumentNullException("Parameter FormsAuthenticationTicket is null.");

            _formsAuthenticationTicket = FormsAuthenticationTicket;
            _RetrieveCredentials = retrieveCredentials;
            _integrated = false;
        }

        public BRIXSecurityClient(EventHandler<LogonEventArgs> retrieveCredentials,
            NameValueCollection config)
            : this(config)
        {

            if (retrieveCredentials == null)
                throw new ArgumentNullException("Parameter retrieveCredentials is null.");

            if (config == null)
                throw new ArgumentNullException("Parameter config is null.");

            _RetrieveCredentials = retrieveCredentials;
            _integrated = false;
        }

        /// <summary>
        /// Credentials come only from the callback; with no ticket, Login raises it on every login.
        /// </summary>
        public BRIXSecurityClient(EventHandler<LogonEventArgs> retrieveCredentials)
            : this()
        {

            if (retrieveCredentials == null)
                throw new ArgumentNullException("Parameter retrieveCredentials is null.");

            _RetrieveCredentials = retrieveCredentials;
            _integrated = false;
        }

        /// <summary>
        /// Fixed credentials: FireRetrieveCredentials returns these when no callback is set. An
        /// empty password still passes here, but Login rejects it with AccessViolationException.
        /// </summary>
        public BRIXSecurityClient(string username,
            String password,
            NameValueCollection config)
            : this(config)
        {

            if (username == null)
                throw new ArgumentNullException("Parameter username is null.");

            if (password == null)
                throw new ArgumentNullException("Parameter password is null.");

            if (config == null)
                throw new ArgumentNullException("Parameter config is null.");

            _username = username;
            _password = password;
            _integrated = false;
        }

        public BRIXSecurityClient(string username,
            String password)
            : this()
        {

            if (username == null)
                throw new ArgumentNullException("Parameter username is null.");

            if (password == null)
                throw new ArgumentNullException("Parameter password is null.");

            _username = username;
            _password = password;
            _integrated = false;
        }

        /// <summary>
        /// Ticket only, with no callback: if validation fails, Login falls back to
        /// _username/_password, which are null here, so Login throws "No Username provided".
        /// </summary>
        public BRIXSecurityClient(String FormsAuthenticationTicket,
            NameValueCollection config)
            : this(config)
        {

            if (String.IsNullOrEmpty(FormsAuthenticationTicket))
                throw new ArgumentNullException("Parameter FormsAuthenticationTicket is null.");

            if (config == null)
                throw new ArgumentNullException("Parameter config is null.");

            _formsAuthenticationTicket = FormsAuthenticationTicket;
            _integrated = false;
        }

        /// <summary>
        /// Same as the ticket-plus-callback constructor above, with the arguments in the other
        /// order.
        /// </summary>
        public BRIXSecurityClient(String FormsAuthenticationTicket,
            EventHandler<LogonEventArgs> retrieveCredentials,
            NameValueCollection config)
            : this(config)
        {

            if (String.IsNullOrEmpty(FormsAuthenticationTicket))
                throw new ArgumentNullException("Parameter FormsAuthenticationTicket is null.");

            if (retrieveCredentials == null)
                throw new ArgumentNullException("Parameter retrieveCredentials is null.");

            if (config == null)
                throw new ArgumentNullException("Parameter config is null.");

            _formsAuthenticationTicket = FormsAuthenticationTicket;
            _RetrieveCredentials = retrieveCredentials;
            _integrated = false;
        }

        public BRIXSecurityClient(String FormsAuthenticationTicket,
            EventHandler<LogonEventArgs> retrieveCredentials)
            : this()
        {

            if (String.IsNullOrEmpty(FormsAuthenticationTicket))
                throw new ArgumentNullException("Parameter FormsAuthenticationTicket is null.");

            if (retrieveCredentials == null)
                throw new ArgumentNullException("Parameter retrieveCredentials is null.");

            _formsAuthenticationTicket = FormsAuthenticationTicket;
            _RetrieveCredentials = retrieveCredentials;
            _integrated = false;
        }

        /// <summary>
        /// Ticket only and no config, so the service URLs are not set by this constructor.
        /// </summary>
        public BRIXSecurityClient(String FormsAuthenticationTicket)
            : this()
        {

            if (String.IsNullOrEmpty(FormsAuthenticationTicket))
                throw new ArgumentNullException("Parameter FormsAuthenticationTicket is null.");

            _formsAuthenticationTicket = FormsAuthenticationTicket;
            _integrated = false;
        }

        // Constructor. 
        public BRIXSecurityClient(NameValueCollection config)
            : this()
        {
            // Initialize the properties from config
            Initialize(config);
        }

        /// <summary>
        /// Reads the service settings from config. Runs after this(), so the integrated flag set
        /// there is kept when only config is given.
        /// </summary>
        private void Initialize(NameValueCollection config)
        {
            double dblValue;

            if (config == null)
                throw new ArgumentNullException("Parameter config is null.");

            // Adds a default description to the caller's collection, so the passed
            // NameValueCollection is changed.
            if (String.IsNullOrEmpty(config["description"]))
            {
                config.Remove("description");
                config.Add("description", "BRIXSecurityClient");
            }

            // The comparison ignores case, so "true" and "True" both turn decompression on; any
            // other text turns it off.
            if (!String.IsNullOrEmpty(config["enableDecompression"]))
                _enableDecompression = config["enableDecompression"].ToUpper().Equals("TRUE");

            if (String.IsNullOrEmpty(config["securityServiceURL"]))
                throw new ArgumentNullException("The config attribute must include 'securityServiceURL'.", "");

            if (String.IsNullOrEmpty(config["loginServiceURL"]))
                throw new ArgumentNullException("The config attribute must include 'loginServiceURL'.", "");


            // Number of seconds CloseToExpiration adds to the current time; text that does not
            // parse leaves the default of 0.
            if (!String.IsNullOrEmpty(config["expirationRefreshInterval"]))
            {
                if (Double.TryParse(config["expirationRefreshInterval"], out dblValue))
                    _SecurityAuthenticationHeaderCloseToExpirationSeconds = dblValue;
            }

            _securityServiceURL = config["securityServiceURL"];
            _loginServiceURL = config["loginServiceURL"];
        }

        /// <summary>
        /// Base constructor that every other constructor chains to, directly or through
        /// this(config); it starts in integrated mode.
        /// </summary>
        public BRIXSecurityClient()
        {
            _username = null;
            _password = null;
            _integrated = true;
        }

        /// <summary>
        /// In integrated mode, fills _username once from the current Windows identity and then
        /// reuses it. Otherwise, with no fixed user name, it returns the name last taken from a
        /// token prefix or from the callback, which may still be null.
        /// </summary>
        private String LogedOnUserName
        {
            get
            {
                if (String.IsNullOrEmpty(_username))
                {
                    if (_integrated)
                    {
                        IIdentity impersonation = WindowsIdentity.GetCurrent();
                        _username = impersonation.Name;
                    }
                    else return _retrievedusername;
                }
                return _username;
            }
        }

        /// <summary>
        /// Brings _SecurityAuthenticationHeader in line with the proxies' headers. In every branch,
        /// a null header on the security proxy is replaced by a copy of the login proxy's header,
        /// and the received time is reset. In credential mode an existing header is also replaced
        /// when the login header expires later, but the received time is left unchanged.
        /// </summary>
        private void UpdateAuthenticationResult()
        {
            if(_integrated)
            {
                _SecurityAuthenticationHeader = BRIXSecurityServices.BRIXAuthenticationHeaderValue;
                if (_SecurityAuthenticationHeader == null)
                {
                    _IntegratedAuthenticationHeader = BRIXLogin.BRIXAuthenticationHeaderValue;
                    SetSecurityAutenticationHeader(_IntegratedAuthenticationHeader,true);
                }
              
            }
            else
            {
                if(_useOldTicket)
                {
                    _SecurityAuthenticationHeader = BRIXSecurityServices.BRIXAuthenticationHeaderValue;
                    if (_SecurityAuthenticationHeader == null)
                    {
                        _IntegratedAuthenticationHeader = BRIXLogin.BRIXAuthenticationHeaderValue;
                        SetSecurityAutenticationHeader(_IntegratedAuthenticationHeader,true);
                    }
                }
                else // use credentials
                {
                    _SecurityAuthenticationHeader = BRIXSecurityServices.BRIXAuthenticationHeaderValue;
                    if (_SecurityAuthenticationHeader == null)
                    {
                        _IntegratedAuthenticationHeader = BRIXLogin.BRIXAuthenticationHeaderValue;
                        SetSecurityAutenticationHeader(_IntegratedAuthenticationHeader, true);
                    }
                    else
                    {
                        // Example: security header expires at 10:30 and the login header at 11:00,
                        // so the copy is made. With the same received time, IsExpired then
                        // measures the longer life against the older start.
                        if (BRIXLogin.BRIXAuthenticationHeaderValue.expiration > _SecurityAuthenticationHeader.expiration)
                        {
                            _IntegratedAuthenticationHeader = BRIXLogin.BRIXAuthenticationHeaderValue;
                            SetSecurityAutenticationHeader(_IntegratedAuthenticationHeader, false);
                        }
                    }
                }
            }
        }




        /// <summary>
        /// Returns the header to attach to the next security call. Login runs when there is no
        /// header or IsExpired reports true, and Login refills the field through
        /// UpdateAuthenticationResult. The result can still be null, and it is wrapped into the
        /// public AuthenticationHeader either way.
        /// </summary>
        private BRIXSecurityWebService.BRIXAuthenticationHeader SecuritySoapHeader()
        {
            BRIXSecurityWebService.BRIXAuthenticationHeader AuthHeader = null;
            String FAT = null;
            if (_SecurityAuthenticationHeader == null)
            {
                FAT = Login(); // This will assign _SecurityAuthenticationHeader
            }
            else
            {
                if (_SecurityAuthenticationHeader != null)
                {
                    if (IsExpired(_SecurityAuthenticationHeader))
                    {
                        FAT = Login(); // This will assign _SecurityAuthenticationHeader
                    }
                }
            }

            if (_SecurityAuthenticationHeader != null)
            {
                AuthHeader = _SecurityAuthenticationHeader;
            }

            // Passes false so the received time set at login is kept; otherwise every call would
            // restart the expiry clock.
            SetAuthenticatonHeader(new AuthenticationHeader(AuthHeader), false);

            return AuthHeader;
        }

 

        
        /// <summary>
        /// Copies value, expiration, issueDate and authenticated from the login-service header type
        /// into the security-service header type, because the two proxies declare separate classes.
        /// </summary>
        private void SetSecurityAutenticationHeader(BRIXSecurityLoginService.BRIXAuthenticationHeader integratedAuthenticationHeader, bool setReceivedTime)
        {
            BRIXSecurityWebService.BRIXAuthenticationHeader _securityAuthenticationHeader = new BRIXSecurityWebService.BRIXAuthenticationHeader();

            _securityAuthenticationHeader.value = integratedAuthenticationHeader.value;
            _securityAuthenticationHeader.expiration = integratedAuthenticationHeader.expiration;
            _securityAuthenticationHeader.issueDate = integratedAuthenticationHeader.issueDate;
            _securityAuthenticationHeader.authenticated = integratedAuthenticationHeader.authenticated;

            _SecurityAuthenticationHeader = _securityAuthenticationHeader;
            SetAuthenticatonHeader(new AuthenticationHeader(_securityAuthenticationHeader), setReceivedTime);
        }

        /// <summary>
        /// Only a true argument stamps DateTime.Now; the expiry checks measure elapsed time from
        /// that stamp.
        /// </summary>
        private void SetAuthenticatonHeader(AuthenticationHeader authenticationHeader, bool setReceivedTime)
        {
            if (setReceivedTime)
                _SecurityAuthenticationHeaderReceivedTime = DateTime.Now;

            _authenticationHeader = authenticationHeader;
        }

        public AuthenticationHeader AuthenticationHeader
        {
            get
            {
                return _authenticationHeader;
            }
        }

        /// <summary>
        /// Like IsExpired, but it counts elapsed time up to now plus the configured margin.
        /// Example: issued 10:00, expires 10:30 (life 30 min), received 10:00, margin 120 s, now
        /// 10:29. Runtime is 10:31 - 10:00 = 31 min, which is more than 30, so the result is true.
        /// The check compares elapsed time with the lifetime; it does not compare with the
        /// expiration itself.
        /// </summary>
        private bool CloseToExpiration(AuthenticationHeader header)
        {
            // Allow for some drift
            DateTime receivedTime = DateTime.Now.AddSeconds(_SecurityAuthenticationHeaderCloseToExpirationSeconds);
            long ticksNow = _SecurityAuthenticationHeaderReceivedTime.Ticks;
            long ticksUpdate = receivedTime.Ticks;
            long issued = header.Issued.Ticks;
            long expires = header.Expiration.Ticks;
            // Elapsed time since the header was received, plus the margin; the value is negative
            // while the received time is still DateTime.MinValue... only if the clock is behind,
            // so normally this is positive.
            long runtime = ticksUpdate - ticksNow;
            long life = expires - issued;

            if (life < runtime)
            {
                // Expired!
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the current token, or a refreshed one when CloseToExpiration says it is near its
        /// end. Returns null before any header exists, because there is nothing to refresh.
        /// </summary>
        public String AutoRefreshAutenticationHeader()
        {
            String FAT = null;
            if (AuthenticationHeader != null)
            {
                FAT = AuthenticationHeader.FAT;
                if (CloseToExpiration(AuthenticationHeader))
                {
                    // Expired!
                    FAT = RefreshAutenticationHeader();
                }
            }

            return FAT;
        }

        /// <summary>
        /// Gets a new token. Integrated mode asks the service for one. Other modes try to renew the
        /// current token and fall back to Login, then remove any user-name prefix and update the
        /// stored header.
        /// </summary>
        public String RefreshAutenticationHeader()
        {
            String FAT = null;

            if (BRIXLogin == null)
                throw new AccessViolationException("Unable to find Logon Web Service");

            if (_integrated)
            {   // If Integrated, then simple ask for a new one..
                FAT = BRIXLogin.SecurityToken();
                if (FAT == null)
                    throw new AccessViolationException("No Security token returned from web service. Check access level on WS.");
            }
            else
            {   // Otherwise Validate And Renew
                // With no header yet, this skips validation and goes straight to Login.
                FAT = AuthenticationHeader == null ? null : BRIXLogin.ValidateSecurityToken(AuthenticationHeader.FAT);
                if (FAT == null)
                {
                    // We have to try to login to get a new one...
                    FAT = Login();
                }
                if (FAT == null)
                    throw new AccessViolationException("No Security token returned from web service. Unable to log on user.");

              
                // Tokens may look like "name|token": the part before the first '|' becomes the
                // retrieved user name and the rest is returned. A '|' at index 0, or none at all,
                // leaves the string as it is.
                int sep = FAT.IndexOf("|");
                if (sep > 0)
                {
                    String loggedonuser = FAT.Substring(0, sep);
                    _retrievedusername = loggedonuser;
                    // strip off user name :
                    FAT = FAT.Substring(sep + 1);
                }
            }

            UpdateAuthenticationResult();
            return FAT;

        }

        /// <summary>
        /// Gets a token by one of three steps in order: Windows identity, then the stored ticket,
        /// then credentials. Each step that yields nothing throws AccessViolationException instead
        /// of returning null. Afterwards UpdateAuthenticationResult takes the header the login
        /// proxy now holds.
        /// </summary>
        private String Login()
        {
            String FAT = null;

            if (BRIXLogin == null)
                throw new AccessViolationException("Unable to find Logon Web Service");

            if (_integrated)
            {
                FAT = BRIXLogin.SecurityToken();

                if (FAT == null)
                    throw new AccessViolationException("No Security token returned from web service. Check access level on WS.");
            }
            else
            {
                // A validated ticket may carry a "name|" prefix, which is split off the same way
                // as in RefreshAutenticationHeader.
                if (!String.IsNullOrEmpty(_formsAuthenticationTicket))
                {
                    FAT = BRIXLogin.ValidateSecurityToken(_formsAuthenticationTicket);
                    if (!String.IsNullOrEmpty(FAT))
                    {

                        int sep = FAT.IndexOf("|");
                        if (sep > 0)
                        {
                            String loggedonuser = FAT.Substring(0, sep);
                            _retrievedusername = loggedonuser;
                            // strip off user name :
                            FAT = FAT.Substring(sep + 1);
                        }
                    }
                }
                // Else, if Ticket is null or it fails validation
                if (String.IsNullOrEmpty(FAT))
                {
                    String userName;
                    String password;
                    // Takes credentials from the callback when one is set, and from the fixed user
                    // name and password otherwise.
                    FireRetrieveCredentials(out userName, out password);
                    if (String.IsNullOrEmpty(userName))
                        throw new AccessViolationException("No Username provided. Unable to log on user.");

                    if (String.IsNullOrEmpty(password))
                        throw new AccessViolationException(String.Format("No Password provided for user {0}. Unable to log on user.", userName));

                    // In the credential branch, a null reply throws; an empty string is returned
                    // as it is.
                    FAT = BRIXLogin.LogIn(userName, password);

                    if (FAT == null)
                        throw new AccessViolationException(String.Format("No Security token returned from web service. Unable to log on user {0}.", userName));
                }
            }

            UpdateAuthenticationResult();
            return FAT;

            

        }

        /// <summary>
        /// True once the time since the header was received is longer than its issue-to-expiration
        /// lifetime. Example: issued 9:00, expires 9:20 (life 20 min), received 12:00, now 12:25:
        /// runtime is 25 min, which is more than 20, so it has expired. Before any login, the
        /// received time is DateTime.MinValue, which makes the runtime huge.
        /// </summary>
        private bool IsExpired(BRIXSecurityWebService.BRIXAuthenticationHeader header)
        {
            long ticksNow = _SecurityAuthenticationHeaderReceivedTime.Ticks;
            long ticksUpdate = DateTime.Now.Ticks;
            long issued = header.issueDate.Ticks;
            long expires = header.expiration.Ticks;
            long runtime = ticksUpdate - ticksNow;
            long life = expires - issued;

            return (life < runtime);
        }

        /// <summary>
        /// Created on first use by BRIXLogin and BRIXSecurityServices, using the URLs read in
        /// Initialize.
        /// </summary>
        private BRIXLoginService _BRIXLogin = null;       // BRIXSecurity Login Client
        private GALDALOR.BRIX.Security.BRIXSecurityWebService.BRIXServices _BRIXSecurityServices = null;     
        /// <summary>
        /// Margin in seconds used only by CloseToExpiration; 0 unless config sets
        /// "expirationRefreshInterval".
        /// </summary>
        private double _SecurityAuthenticationHeaderCloseToExpirationSeconds = 0.0;


        private BRIXSecurityLoginService.BRIXAuthenticationHeader _IntegratedAuthenticationHeader = null;
        private BRIXSecurityWebService.BRIXAuthenticationHeader _SecurityAuthenticationHeader = null;
        /// <summary>
        /// Start point that IsExpired and CloseToExpiration measure elapsed time from; it is set
        /// only by SetAuthenticatonHeader with a true argument.
        /// </summary>
        private DateTime _SecurityAuthenticationHeaderReceivedTime = DateTime.MinValue;

        /// <summary>
        /// Creates the login proxy on first use with the current Windows credentials. The URL is
        /// read at creation, so a later change to _loginServiceURL has no effect.
        /// </summary>
        private BRIXLoginService BRIXLogin
        {
            get
            {
                if (_BRIXLogin == null)
                {
                    _BRIXLogin = new BRIXLoginService();
                    _BRIXLogin.Url = _loginServiceURL;
                    _BRIXLogin.UseDefaultCredentials = true;
                }
                return _BRIXLogin;
            }
        }

        /// <summary>
        /// Like BRIXLogin, but also applies the decompression setting; the header value set on this
        /// instance goes with each security call.
        /// </summary>
        private BRIXSecurityWebService.BRIXServices BRIXSecurityServices
        {
            get
            {
                if (_BRIXSecurityServices == null)
                {
                    _BRIXSecurityServices = new BRIXSecurityWebService.BRIXServices();
                    _BRIXSecurityServices.Url = _securityServiceURL;
                    _BRIXSecurityServices.UseDefaultCredentials = true;
                    _BRIXSecurityServices.EnableDecompression = _enableDecompression;
                }
                return _BRIXSecurityServices;
            }
        }

        /// <summary>
        /// Resolves the user once and keeps it. It looks in the cache first: by Guid when one is
        /// known, otherwise by logon name without regard to case. Only after a miss does it call
        /// the service.
        /// </summary>
        public User CurrentUser
        {
            get
            {
                if (_currentUser == null)
                {
                    User FoundUser = null;

                    if (_authUsers == null)
                        _authUsers = new Hashtable();

                    if (!_userid.Equals(Guid.Empty))
                        FoundUser = _authUsers[_userid] as User;
                    else
                    {
                        // logon user name looking
                        if (!String.IsNullOrEmpty(LogedOnUserName)) // there is any names
                        {
                            // Scans every cached user because the cache is keyed by Guid, not by
                            // name.
                            foreach (User usr in _authUsers.Values)
                            {
                                if (String.Compare(usr.Username, LogedOnUserName, true) == 0) // compare names
                                {
                                    FoundUser = usr;
                                    break;
                                }
                            }
                        }           
                    }

                    // Sets the header first, since SecuritySoapHeader may log in, which can also
                    // fill _retrievedusername for the name used in the request.
                    if (FoundUser == null)
                    {
                        BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

                        lookupRequest req = new lookupRequest();
                        if (!_userid.Equals(Guid.Empty))
                            req.oid = new String[] { _userid.ToString() };
                        else
                        {
                            if (!String.IsNullOrEmpty(LogedOnUserName))
                                req.alias = new String[] { LogedOnUserName };
                        }

                        authUserResponse res = BRIXSecurityServices.GetAuthUser(req);
                        // A reply is used only when it holds exactly one user; none or several
                        // leave _currentUser null, so the next read tries again.
                        if (res.authUser != null && res.authUser.Length == 1)
                        {
                            UpdateAuthenticationResult();
                            authUser userElement = res.authUser[0];
                            FoundUser = GetAuthUser(userElement);
                        }
                    }
                    // Storing the Guid lets later reads, and this one when it runs again, use the
                    // keyed cache instead of a name search.
                    if (FoundUser != null)
                        _userid = FoundUser.OID;
                    _currentUser = FoundUser;
                }
                return _currentUser;
            }
        }

        /// <summary>
        /// Returns the cached User for this element's oid, or builds it, with its org unit and
        /// domain, through the chain of caches below. new Guid throws FormatException when oid is
        /// not a Guid string.
        /// </summary>
        private User GetAuthUser(authUser usr)
        {
            Guid usrOID = new Guid(usr.oid);
            User authUser; 
            OrgUnit authUserOrgUnit;

            if (_authUsers == null)
                _authUsers = new Hashtable();

            authUser = _authUsers[usrOID] as User;

            if (authUser == null)
            {
                authUserOrgUnit = GetAuthUserOU(usr.userOrgUnit);
                // The User is built only after its OrgUnit is resolved, so a new user shares the
                // cached OrgUnit and Domain instances.
                authUser = User.CreateClass(this, authUserOrgUnit, usr);
                if (authUser != null)
                {
                    if (!_authUsers.Contains(authUser.OID))
                        _authUsers.Add(authUser.OID, authUser);
                }
            }
            return authUser;
        }

        /// <summary>
        /// Same cache-or-create pattern one level up; it resolves the unit's domain first so that
        /// the units of one domain share one Domain object.
        /// </summary>
        private OrgUnit GetAuthUserOU(userOrgUnit ou)
        {
            Guid ouOID = new Guid(ou.oid);
            OrgUnit authUserOrgUnit;
            Domain authUserDomain;

            if (_authUserOrgUnits == null)
                _authUserOrgUnits = new Hashtable();

            authUserOrgUnit = _authUserOrgUnits[ouOID] as OrgUnit;

            if (authUserOrgUnit == null)
            {
                authUserDomain = GetAuthUserDomain(ou.userDomain);
                authUserOrgUnit = OrgUnit.CreateClass(this, authUserDomain, ou);
                if (authUserOrgUnit != null)
                {
                    if (!_authUserOrgUnits.Contains(authUserOrgUnit.OID))
                        _authUserOrgUnits.Add(authUserOrgUnit.OID, authUserOrgUnit);
                }
            }
            return authUserOrgUnit;
        }

        /// <summary>
        /// Top of the chain: returns the cached Domain for the oid or creates and caches it.
        /// </summary>
        private Domain GetAuthUserDomain(userDomain dom)
        {
            Guid domOID = new Guid(dom.oid);
            Domain authUserDomain;

            if (_authUserDomains == null)
                _authUserDomains = new Hashtable();

            authUserDomain = _authUserDomains[domOID] as Domain;

            if (authUserDomain == null)
            {
                authUserDomain = Domain.CreateClass(this, dom);
                if (authUserDomain != null)
                {
                    if (!_authUserDomains.Contains(authUserDomain.OID))
                        _authUserDomains.Add(authUserDomain.OID, authUserDomain);
                }
            }
            return authUserDomain;
        }

        /// <summary>
        /// Turns the element's roles into a list of shared Role objects, creating and caching only
        /// the ones not seen before.
        /// </summary>
        internal List<Role> GetAuthUserRoles(authUser userElement)
        {
            List<Role> AuthUserRoles = new List<Role>();
            Guid roleOID;
            Role authUserRole;

            if (_authUserRoles == null)
                _authUserRoles = new Hashtable();

            foreach (userRole uRole in userElement.userRoles)
            {
                roleOID = new Guid(uRole.oid);
                authUserRole = _authUserRoles[roleOID] as Role;

                if (authUserRole == null)
                {
                    authUserRole = Role.CreateClass(this, uRole);
                    if (authUserRole != null)
                    {
                        if (!_authUserRoles.Contains(authUserRole.OID))
                            _authUserRoles.Add(authUserRole.OID, authUserRole);
                    }
                }
                if (authUserRole != null)
                {
                    // Skips a role that appears twice in the element, so each Role is in the list
                    // once.
                    if (!AuthUserRoles.Contains(authUserRole))
                        AuthUserRoles.Add(authUserRole);
                }
            }

            return AuthUserRoles;
        }

        /// <summary>
        /// Asks the service for one domain with its org units and returns them as cached OrgUnit
        /// objects. An empty list comes back when the reply holds no domain or more than one.
        /// </summary>
        internal List<OrgUnit> GetAuthUserDomainOrgUnits(Domain domain)
        {
            List<OrgUnit> AuthUserOrgUnits = new List<OrgUnit>();
            Guid ouOID;
            OrgUnit authUserOrgUnit = null;

            if (domain == null)
                throw new ArgumentNullException("Parameter domain is null.");

            if (_authUserOrgUnits == null)
                _authUserOrgUnits = new Hashtable();

            // Refreshes or logs in before the look-up, so this call can raise
            // AccessViolationException from Login.
            BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

            lookupRequest req = new lookupRequest();

            userOrgUnit[] userOUs = null;

            if (domain != null)
            {
                req.oid = new String[] { domain.OID.ToString() };
                // Asks for the domain's org units in the same reply; without it userOrgUnits would
                // be read from a reply that was not asked to include them.
                req.responseGroup = new String[] { "orgUnits" };
                authUserDomainResponse res = BRIXSecurityServices.GetAuthUserDomain(req);
                if (res.userDomain != null && res.userDomain.Length == 1)
                {
                    UpdateAuthenticationResult();
                    userDomain userElement = res.userDomain[0];
                    userOUs = userElement.userOrgUnits;
                }
            }

            // With no units, nothing is cached and the empty list is returned.
            if (userOUs == null)
                return AuthUserOrgUnits;

            foreach (userOrgUnit uou in userOUs)
            {
                ouOID = new Guid(uou.oid);
                authUserOrgUnit = _authUserOrgUnits[ouOID] as OrgUnit;

                if (authUserOrgUnit == null)
                {
                    authUserOrgUnit = OrgUnit.CreateClass(this, domain, uou);
                    if (authUserOrgUnit != null)
                    {
                        if (!_authUserOrgUnits.Contains(authUserOrgUnit.OID))
                            _authUserOrgUnits.Add(authUserOrgUnit.OID, authUserOrgUnit);
                    }
                }
                if (authUserOrgUnit != null)
                {
                    if (!AuthUserOrgUnits.Contains(authUserOrgUnit))
                        AuthUserOrgUnits.Add(authUserOrgUnit);
                }
            }
            return AuthUserOrgUnits;
        }

        /// <summary>
        /// Loads every user of one org unit by its oid and returns them as cached User objects; at
        /// least one user must come back, otherwise the list is empty.
        /// </summary>
        internal List<User> GetAuthUsers(OrgUnit orgUnit)
        {
            if (_authUsers == null)
                _authUsers = new Hashtable();

            List<User> AuthUsers = new List<User>();
            Guid userOID;
            User authUser;

            // Runs even when orgUnit is null, so a login may happen before the empty list is
            // returned.
            BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

            lookupRequest req = new lookupRequest();

            authUser[] AuthUserList = null;

            if (orgUnit != null)
            {
                req.oid = new String[] { orgUnit.OID.ToString() };
                // Asks for the users of an org unit; the oid sent here is the unit's, not a
                // user's.
                req.responseGroup = new String[] { "orgUnit" };
                authUserResponse res = BRIXSecurityServices.GetAuthUser(req);
                if (res.authUser != null && res.authUser.Length > 0)
                {
                    UpdateAuthenticationResult();
                    AuthUserList = res.authUser;
                }
            }

            if (AuthUserList == null)
                return AuthUsers;

            foreach (authUser userElement in AuthUserList)
            {
                userOID = new Guid(userElement.oid);
                authUser = _authUsers[userOID] as User;

                if (authUser == null)
                {
                    authUser = User.CreateClass(this, orgUnit, userElement);
                    if (authUser != null)
                    {
                        if (!_authUsers.Contains(authUser.OID))
                            _authUsers.Add(authUser.OID, authUser);
                    }
                }
                if (authUser != null)
                {
                    if (!AuthUsers.Contains(authUser))
                        AuthUsers.Add(authUser);
                }
            }

            return AuthUsers;
        }


        /// <summary>
        /// Supplies credentials to Login. A registered callback takes priority and its user name is
        /// also stored as the retrieved name; otherwise the fixed user name and password are used.
        /// </summary>
        private void FireRetrieveCredentials(out String userName, out String password)
        {
            EventHandler<LogonEventArgs> tempEvent = _RetrieveCredentials;

            if (tempEvent != null)
            {
                //
                // User has supplied an event to handle the retrieval of userName and password, call the event
                //
                LogonEventArgs e = new LogonEventArgs(String.Empty, String.Empty);
                // The handler runs synchronously; any value it does not set stays an empty string,
                // which Login then rejects.
                tempEvent(this, e);
                userName = e.UserName;
                _retrievedusername = e.UserName;
                password = e.Password;
            }
            else
            {
                // Without a callback, integrated mode fills in the Windows identity name, but the
                // password stays null, so Login would reject it.
                if (String.IsNullOrEmpty(_username))
                {
                    if (_integrated)
                    {
                        IIdentity impersonation = WindowsIdentity.GetCurrent();
                        _username = impersonation.Name;
                    }
                }
                userName = _username;
                password = _password;
            }
        }
    }
}
