/*
 * Authenticates the desktop Explorer user against the login and security web services and keeps
 * the resulting ticket alive. The constructor picks an authentication type from app settings,
 * which a command-line argument can override. It builds a UserInfo from the logon user or a name
 * saved in the registry, then calls Authenticate; the UserInfo getter repeats that call on every
 * read. For UserNamePassword and Integrated, LogonUser gets a ticket from BRIXLoginService and
 * SetLatestTicket records its expiry; other types log on once through LogonUserOld, using a
 * SecurityCF facade and a Guid session. A WinForms Timer then renews or touches the ticket, and
 * all paths change the shared _userInfo object in place.
 */
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security.BRIXSecurityLoginService;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Win;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Explorer.Win
{
    /// <summary>
    /// State here (_userInfo, _ticketExpires, _security, the timers) is changed by the constructor,
    /// by every UserInfo read and by timer ticks. The timer is a System.Windows.Forms.Timer, so its
    /// ticks arrive through the message loop of the thread that created it.
    /// </summary>
    public class ExplorerAuthentication : IUserInfoAuthentication
    {
        /// <summary>
        /// Only used to time the login service calls through BxLog.LogTimeSpan.
        /// </summary>
        private static TraceSwitch _traceSwitch = new TraceSwitch("GALDALOR.CF", "Client facade tracing for GALDALOR components");
        public const string SaveLogonUserKey = "SaveLogonUser";
        public const string ExplorerAuthenticationTypeKey = "ExplorerAuthenticationType";
        public const string ExplorerAuthenticationTypeCommandLineArgKey = "-ExplorerAuthenticationType";
        public const string ExplorerLoginServiceUrlKey = "ExplorerLoginServiceUrl";
        public const string ExplorerSecurityServiceUrlKey = "ExplorerSecurityServiceUrl";
        public const string GetUserInfoFromBrixSecurityServiceKey = "GetUserInfoFromBrixSecurityService";
        public const string ExplorerExpectedRoundTripTimeKey = "ExplorerExpectedRoundTripTime";
        public const string TicketKeepAliveIntervalKey = "TicketKeepAliveInterval";
        /// <summary>
        /// One minute in milliseconds. It is the fixed tick interval for UserNamePassword, the
        /// default for TicketKeepAliveInterval, and part of the renewal margin in
        /// _ticketTimer_Tick.
        /// </summary>
        private const int DefaultTimerInterval = 60 * 1000;

        /// <summary>
        /// Created lazily by BrixLoginService and then reused. Tickets are always read from this
        /// proxy's BRIXAuthenticationHeaderValue after each call.
        /// </summary>
        private BRIXLoginService _brixLoginService = null;
        /// <summary>
        /// Created lazily by BrixSecurityService and used only when
        /// GetUserInfoFromBrixSecurityService is true.
        /// </summary>
        private BRIXServices _brixSecurityService;

        private readonly ExplorerAuthenticationType _authenticationType;
        private readonly BFConnectionType _connectionType;
        /// <summary>
        /// When it is non-null and reports InvokeRequired, LogonUser re-runs itself on that
        /// object's thread so the logon dialog is shown there.
        /// </summary>
        private readonly ISynchronizeInvoke _synchronizeInvoke;

        private UserInfo _userInfo;
        /// <summary>
        /// True while the user name comes from BasisCommon.LogonUser and not from the registry. The
        /// logon dialogs only put focus on the password field when it is false.
        /// </summary>
        private bool _logonUserIsDefault;
        /// <summary>
        /// Replaced by a fresh SecurityCF on every CreateSecurityFacade call, so it always reflects
        /// _userInfo as it was at that moment.
        /// </summary>
        private ISecurityAuth _security;

		/// <summary>
		/// Read in seconds from ExplorerExpectedRoundTripTime, default 30. It is used as a safety
		/// margin so a ticket is renewed before it can expire during a call.
		/// </summary>
		private TimeSpan _expectedRoundTripTime; // The normal round trip for a web service call

		/// <summary>
		/// MinValue means there is no ticket yet, so the first Authenticate for UserNamePassword or
		/// Integrated always logs on.
		/// </summary>
		private DateTime _ticketExpires = DateTime.MinValue; // The time stamp for when the current ticket expires - Applies to authentication type UserNamePassword and Integrated
        /// <summary>
        /// Stays null unless ExplorerFixedExpireTime is set to more than zero seconds.
        /// </summary>
        private TimeSpan? _explorerFixedExpireTime = null;
        /// <summary>
        /// Only used by the keep-alive branch for sessions created in LogonUserOld.
        /// </summary>
        private DateTime _ticketLastAccessed; // The time stamp for when the ticket was last accessed
        private Timer _ticketTimer;

        private bool _loggedIn = false; // Indicates if the user is logged in - Applies to authentication type None only

        /// <summary>
        /// Passes an empty argument array, so there are no command-line overrides and no -u: or -p:
        /// values.
        /// </summary>
        public ExplorerAuthentication(BFConnectionType connectionType, ISynchronizeInvoke synchronizeInvoke) : this(connectionType, synchronizeInvoke, new string[] { }) { }

        public ExplorerAuthentication(BFConnectionType connectionType, ISynchronizeInvoke synchronizeInvoke, string[] commandLineArguments)
        {
            // Must run before CreateUserInfo, which reads _authenticationType to decide whether to
            // use the saved registry name.
            _authenticationType = GetAuthenticationType(commandLineArguments);
			_expectedRoundTripTime = TimeSpan.FromSeconds(BxContext.GetDoubleValueFromAppSettings(ExplorerExpectedRoundTripTimeKey, 30));
            // The default is -1, and zero also leaves the override off. For example, 120 gives a
            // fixed lifetime of two minutes.
            double expireTimeSeconds = BxContext.GetDoubleValueFromAppSettings("ExplorerFixedExpireTime", -1);
            if (expireTimeSeconds > 0)
                _explorerFixedExpireTime = TimeSpan.FromSeconds(expireTimeSeconds);

            _connectionType = connectionType;
            _synchronizeInvoke = synchronizeInvoke;
            // Authenticate reads and logs _userInfo.UserName, so the user info must exist before
            // it runs.
            CreateUserInfo();
            // The constructor can show the logon dialog. It throws if the user cancels or the
            // service fails, so no instance is returned in those cases.
            Authenticate(true, commandLineArguments);
        }

        private ExplorerAuthenticationType GetAuthenticationType(string[] commandLineArguments)
        {
            // Starts from the app setting, or None when it is missing.
            ExplorerAuthenticationType authenticationType = (ExplorerAuthenticationType)BxContext.GetEnumValueFromAppSettings(ExplorerAuthenticationTypeKey, typeof(ExplorerAuthenticationType), ExplorerAuthenticationType.None);
            if (commandLineArguments != null)
            {
                // The loop stops one element early so that every matched key has a value after it;
                // a key in last place is ignored. The value is consumed with i++, and the last
                // occurrence wins. Example: {"-ExplorerAuthenticationType", "Integrated"} matches
                // at i=0, converts element 1, and then the loop ends. The current type is passed
                // as the third argument to ConvertEnumValue.
                for (int i = 0; i < commandLineArguments.Length - 1; i++)
                {
                    if (string.Equals(commandLineArguments[i], ExplorerAuthenticationTypeCommandLineArgKey, StringComparison.OrdinalIgnoreCase))
                    {
                        i++;
                        authenticationType = (ExplorerAuthenticationType)BxContext.ConvertEnumValue(commandLineArguments[i], typeof(ExplorerAuthenticationType), authenticationType);
                    }
                }
            }
            return authenticationType;
        }

        public IUserInfo UserInfo
        {
			// Every read can log on again. With canChangeUser false and no arguments, a ticket
			// that expires within _expectedRoundTripTime causes a new logon, which may show a
			// dialog, before the shared _userInfo is returned.
			get {
				Authenticate(false, new string[] { });
				return _userInfo; 
			}
        }

        // The time stamp for when the current ticket expires - Applies to authentication type UserNamePassword and Integrated
        public DateTime TicketExpires
        {
            get
            {
                return _ticketExpires;
            }
        }

        /// <summary>
        /// A ticket is accepted only if its expiry is not earlier than the current one; an equal
        /// expiry is accepted. Example: stored 10:05 and new 10:15 stores the new ticket and raises
        /// the event. New 10:00 is dropped and, unless the type is None, an error is logged.
        /// </summary>
        public void SetLatestTicket(string ticket, DateTime ticketExpires)
		{
            BxLog.LogInfo("ExplorerAuthentication.SetLatestTicket", string.Format("TicketExpires, Old={0}, New={1}", _ticketExpires, ticketExpires), _userInfo.UserName, _connectionType, Tracing.ExplorerClient);
            if (ticketExpires >= _ticketExpires)
			{
				_userInfo.Ticket = ticket;
				_ticketExpires = ticketExpires; // For authentication type UserNamePassword, Integrated

                // With the override, the server's expiry is replaced by now plus the round trip
                // plus the fixed time. Example: 30 s + 120 s puts expiry 150 s ahead, and
                // Authenticate then renews it after about 120 s.
                if (_explorerFixedExpireTime != null) // Kludge - Used for testing/debugging of the ticket expires functionality
                    _ticketExpires = DateTime.Now + _expectedRoundTripTime + _explorerFixedExpireTime.Value;

                // Raised only when the ticket was accepted, never for a rejected one.
                OnLatestTicketChanged(ticket);
			}
			else if (_authenticationType != ExplorerAuthenticationType.None)
			{
				const string errorMessage = "The new ticket expire time is smaller than the old ticket expire time.  The probable causes is that the web service does not update the ticket/ticketExpires information in the Soap header (typically BRIXAuthenticationHeader or UserInfoSoapHeader).";
				BxLog.LogError("ExplorerAuthentication.SetLatestTicket", errorMessage, _userInfo.UserName, _connectionType);
			}
		}

        public ISecurityAuth SecurityAuth
        {
            get
            {
                return _security;
            }
        }

        // Event handling
        public event EventHandler<TicketChangedEventArgs> LatestTicketChanged;
        /// <summary>
        /// Raises LatestTicketChanged with the accepted ticket string. With no subscribers it does
        /// nothing.
        /// </summary>
        private void OnLatestTicketChanged(string ticket)
        {
            if (LatestTicketChanged != null)
                LatestTicketChanged(this, new TicketChangedEventArgs(ticket));
        }

        /// <summary>
        /// Authenticates/Logins the user
        /// </summary>
        private delegate void LogonUserDelegate(bool canChangeUser, string[] commandLineArguments);
        /// <summary>
        /// Returns at once for a typeNone connection or when BRIX security users are switched off,
        /// leaving _userInfo as CreateUserInfo made it. Example for the ticket types, with a 30 s
        /// round trip: a ticket with 20 s left triggers LogonUser, while one with 45 s left does
        /// nothing. Other types call LogonUserOld once per instance.
        /// </summary>
        private void Authenticate(bool canChangeUser, string[] commandLineArguments)
        {
            if (_connectionType == BFConnectionType.typeNone)
                return;

            if (!BasisCommon.UseBrixSecurityUsers)  // Do not authenticate anything - Just let is "in"
                return;

            if (_authenticationType == ExplorerAuthenticationType.UserNamePassword || _authenticationType == ExplorerAuthenticationType.Integrated)
            {
                if (_ticketExpires < DateTime.Now + _expectedRoundTripTime) // Not yet logged in or ticket expires
                    LogonUser(canChangeUser, commandLineArguments);
            }
            else
            {
                if (!_loggedIn)
                {
                    LogonUserOld(canChangeUser);
                    // Set only after LogonUserOld returns. If it throws, the next UserInfo read
                    // tries again.
                    _loggedIn = true;
                }
            }
        }

        /// <summary>
        /// Logs in the user
        /// </summary>
        private void LogonUser(bool canChangeUser, string[] commandLineArguments)
        {
            // The None and default cases get no ticket here but still fall through to the
            // user-info lookup and SaveLogonUser below.
            switch (_authenticationType)
            {
                case ExplorerAuthenticationType.None:
                    break;
                case ExplorerAuthenticationType.UserNamePassword:
                    {
                        // Starts from the current name, either the logon user or the saved one, so
                        // the dialog is pre-filled even without -u:.
                        string userName = _userInfo.UserName;
                        string password = string.Empty;

                        if (commandLineArguments != null)
                        {
                            // Reads "-u:" and "-p:" followed by their value, consuming both
                            // elements at once; every other element is skipped one at a time.
                            // Matching is case-sensitive. Example: {"-u:", "a", "-p:", "b"} gives
                            // user a and password b, and i ends at 4.
                            for (int i = 0; i < commandLineArguments.Length; )
                            {
                                switch (commandLineArguments[i])
                                {
                                    case "-u:":
                                        userName = commandLineArguments[i + 1];
                                        i += 2;
                                        break;
                                    case "-p:":
                                        password = commandLineArguments[i + 1];
                                        i += 2;
                                        break;
                                    default:
                                        i++;
                                        break;
                                }
                            }
                        }

                        BxLog.LogInfo("ExplorerAuthentication.LogonUser", "ExplorerAuthenticationType.UserNamePassword", _userInfo.UserName, _connectionType, Tracing.ExplorerClient);

                        // On a thread that needs marshalling, the same method is invoked on the
                        // dialog thread with the original arguments, so they are parsed again
                        // there. Invoke waits for that run to finish before returning.
                        if (_synchronizeInvoke != null && _synchronizeInvoke.InvokeRequired)
                        {
                            _synchronizeInvoke.Invoke(new LogonUserDelegate(LogonUser), new object[] { canChangeUser, commandLineArguments });
                            return;
                        }

                        // Get login user name and password from interactive session
                        Logon logon = new Logon();
                        logon.UserName = userName;
                        logon.Password = password;
                        // A non-empty ticket means an earlier logon succeeded, so this is a
                        // renewal. The dialog locks the user name, shows a retry message and puts
                        // focus on the password.
                        if (!string.IsNullOrEmpty(_userInfo.Ticket)) // Previously logged in, invalid password, try again
                        {
                            logon.ChangeUser = false;
                            logon.ShowRetryMessage = true;
                            logon.FocusPassword = true;
                        }
                        else
                        {
                            // Focus goes to the password only when the name came from the
                            // registry.
                            logon.FocusPassword = !_logonUserIsDefault;
                        }

                        bool authenticated = false;

                        // Repeats until a non-empty ticket arrives. Cancel logs an error, disposes
                        // the dialog and throws InvalidOperationException. A service exception is
                        // rethrown as ApplicationException with the URL written only to the log.
                        while (!authenticated)
                        {
                            DialogResult result = logon.ShowDialog();
                            if (result == DialogResult.Cancel)
                            {
                                string errorMsg = "Login was cancelled, the application will not work correctly";
                                BxLog.LogError("ExplorerAuthentication.LogonUser", errorMsg, _userInfo.UserName, _connectionType);
                                logon.Dispose();
                                throw new InvalidOperationException(errorMsg);
                            }

                            userName = logon.UserName;
                            password = logon.Password;

                            // Handles pending window messages before the blocking web service
                            // call.
                            Application.DoEvents();

                            string ticket;
                            try
                            {
                                DateTime timeStamp = DateTime.Now;
                                BrixLoginService.LogIn(userName, password);
                                BxLog.LogTimeSpan("ExplorerAuthentication calling BrixLoginService.LogIn", timeStamp, _userInfo.UserName, _traceSwitch);
                                // The result of LogIn is not used. The ticket is read from the
                                // proxy's authentication header instead.
                                ticket = BrixLoginService.BRIXAuthenticationHeaderValue.value;
                            }
                            catch (Exception ex)
                            {
                                string errorMsg = "An error occured when authenticating user name and password, the application will not work correctly.";
                                string errorMsgEx = string.Format("{0} Url: {1}", errorMsg, BrixLoginService.Url);
                                BxLog.LogException("ExplorerAuthentication.LogonUser", errorMsgEx, ex, _userInfo.UserName, _connectionType);
                                throw new ApplicationException(errorMsg);
                            }

                            // A null or empty ticket counts as rejected credentials: the dialog
                            // shows an error, and the loop asks again.
                            if (!string.IsNullOrEmpty(ticket))
                            {
                                _userInfo.UserName = userName;
                                // FullName is set to the login name until the lookup further down
                                // replaces it.
                                _userInfo.FullName = userName;
                                // Expiry is the server's lifetime (expiration minus issueDate)
                                // added to the local clock, so only the lifetime matters, not the
                                // server's absolute time. Example: issued 09:00 and expiring 09:20
                                // is a 20-minute lifetime; with local time 14:03 the ticket
                                // expires at 14:23.
                                DateTime ticketExpires = DateTime.Now + (BrixLoginService.BRIXAuthenticationHeaderValue.expiration - BrixLoginService.BRIXAuthenticationHeaderValue.issueDate);
                                SetLatestTicket(ticket, ticketExpires);
                                authenticated = true;
                            }
                            else
                            {
                                logon.ShowError = true;
                                logon.FocusPassword = true;
                            }
                        }

                        logon.Dispose();
                    }
                    break;
                case ExplorerAuthenticationType.Integrated:
                    {
                        BxLog.LogInfo("ExplorerAuthentication.LogonUser", "ExplorerAuthenticationType.Integrated", _userInfo.UserName, _connectionType, Tracing.ExplorerClient);
                        // Impersonation applies when the stored user name differs, ignoring case,
                        // from the Windows Environment.UserName. In that case ImpersonateToken is
                        // called for the stored name; otherwise SecurityToken gets a token for the
                        // current Windows user.
                        bool impersonating = (string.Compare(_userInfo.UserName, Environment.UserName, true) != 0);

                        try
                        {
                            if (!impersonating)
                            {
                                DateTime timeStamp = DateTime.Now;
                                BrixLoginService.SecurityToken();
                                BxLog.LogTimeSpan("ExplorerAuthentication calling BrixLoginService.SecurityToken", timeStamp, _userInfo.UserName, _traceSwitch);
                            }
                            else
                            {
                                DateTime timeStamp = DateTime.Now;
                                BrixLoginService.ImpersonateToken(_userInfo.UserName);
                                BxLog.LogTimeSpan("ExplorerAuthentication calling BrixLoginService.ImpersonateToken", timeStamp, _userInfo.UserName, _traceSwitch);
                            }

                            string ticket = BrixLoginService.BRIXAuthenticationHeaderValue.value;
                            // Only a null ticket is rejected here; an empty string goes on to
                            // SetLatestTicket.
                            if (ticket == null)
                            {
                                string errorMsg = "No token was returned, authentication failed.";
                                BxLog.LogError("ExplorerAuthentication.LogonUser", errorMsg, _userInfo.UserName, _connectionType);
                                throw new InvalidOperationException(errorMsg);
                            }
                        }
                        catch (Exception ex)
                        {
                            // This catch also receives the InvalidOperationException thrown just
                            // above. Every failure is logged with the URL and rethrown as
                            // InvalidOperationException with the inner exception kept.
                            string errorMsg = null;

                            if (!impersonating)
                                errorMsg = string.Format("Cannot authenticate user '{0}', the application will not work correctly.", Environment.UserName);
                            else
                                errorMsg = string.Format("Cannot authenticate user '{0}' impersonating user '{1}', the application will not work correctly.", Environment.UserName, _userInfo.UserName);

                            string errorMsgEx = string.Format("{0} Url: {1}", errorMsg, BrixLoginService.Url);
                            BxLog.LogException("ExplorerAuthentication.LogonUser", errorMsgEx, ex, Environment.UserName, _connectionType);

                            throw new InvalidOperationException(errorMsg, ex);
                        }

                        // Uses the same lifetime calculation as the UserNamePassword case, read
                        // from the header left by the successful call.
                        DateTime ticketExpires = DateTime.Now + (BrixLoginService.BRIXAuthenticationHeaderValue.expiration - BrixLoginService.BRIXAuthenticationHeaderValue.issueDate);
                        string latestTicket = BrixLoginService.BRIXAuthenticationHeaderValue.value;
                        SetLatestTicket(latestTicket, ticketExpires);
                    }
                    break;
                default:
                    break;
            }

            // After logon, the user's details come either from BRIXServices.GetUser, when that
            // setting is true, or from SecurityCF.ValidateUser unless BasisCommon skips the
            // facade.
            bool getUserInfoFromBrixSecurityService = BxContext.GetBoolValueFromAppSettings(GetUserInfoFromBrixSecurityServiceKey, false);
            bool skipBrixSecurityFacade = BasisCommon.SkipBrixSecurityExplorerFacade;
            if (getUserInfoFromBrixSecurityService)
            {
                lookupRequest request = new lookupRequest();
                // Reading the UserInfo property runs Authenticate again. The ticket was just set,
                // so it returns without another logon as long as the ticket lifetime is longer
                // than _expectedRoundTripTime.
                request.alias = new string[] { UserInfo.UserName };
                // The current ticket is copied into the security service's header before GetUser
                // is called.
                BrixSecurityService.BRIXAuthenticationHeaderValue.value = UserInfo.Ticket;
                userResponse uResp = BrixSecurityService.GetUser(request);
                // If no user is returned, the names from the login step stay in place.
                if ((uResp.user != null) && (uResp.user.Length > 0))
                {
                    _userInfo.UserName = uResp.user[0].username;
                    // Built as "last, first", replacing the login name that was stored in
                    // FullName.
                    _userInfo.FullName = string.Format("{0}, {1}", uResp.user[0].lastName, uResp.user[0].firstName);
                    _userInfo.UserDomainName = uResp.user[0].domainAlias;
                    // When the user has no domain alias, the alias of the user's org unit is used,
                    // if it has one.
                    if (string.IsNullOrEmpty(_userInfo.UserDomainName))
                    {
                        if (uResp.user[0].orgUnit != null)
                            _userInfo.UserDomainName = uResp.user[0].orgUnit.alias;
                    }

                }

            }
            // As Brix Security is a dependent, BFMenu (which were previously SecurityCollection is reponsible for wrapping security sensitive method calls with the appropriate try catch statement)
            // But since, we do not want a dependency here in ExplorerAuthentication (to classes like SecurityCollection, it seems appropriate to do the call here
            else if (!skipBrixSecurityFacade)
            {
                // Any exception from building the facade, from ValidateUser or from starting the
                // timer is ignored. The user then keeps the names from login and gets no refresh
                // timer.
                try
                {
                    // Extends the Brix Explorer users ticket
                    CreateSecurityFacade();
                    // Create the Brix Explorer users user info object
                    BxLog.LogInfo("ExplorerAuthentication.LogonUser", string.Format("Calling _security.ValidateUser, token={0}", _userInfo.Ticket != null ? _userInfo.Ticket : "(null)"), _userInfo.UserName, _connectionType, Tracing.ExplorerClient);
                    // A null result leaves _userInfo unchanged and starts no timer.
                    UserInfo bxUser = _security.ValidateUser(_userInfo.UserName);
                    if (bxUser != null)
                    {
                        // ValidateUser() returns the user information from the Brix Explorer users ticket.  Not the security token...
                        string token = _userInfo.Ticket;
                        _userInfo.CopyUserInfo(bxUser);
                        _userInfo.Ticket = token;

                        // -----------------------------------------------------------------
                        // !! This should not be neccessary - ValidateUser() should return the user information from the security token !!
                        // -----------------------------------------------------------------
                        // Create SecurityFacade with authenticated users
                        CreateSecurityFacade();

                        // -----------------------------------------------------------------
                        // Start the ticket refresh timer
                        // -----------------------------------------------------------------
                        if (_authenticationType == ExplorerAuthenticationType.UserNamePassword)
                        {
                            // This path always uses the one-minute interval and ignores
                            // TicketKeepAliveInterval.
                            _ticketTimer = new Timer();
                            _ticketTimer.Interval = DefaultTimerInterval;
                            _ticketTimer.Tick += new EventHandler(_ticketTimer_Tick);
                            _ticketTimer.Start();
                        }
                    }
                }
                catch
                {
                }

            }

            // Store the user name to ease login next time
            SaveLogonUser(_userInfo.UserName);
        }

        /// <summary>
        /// Logins using old technique, logged in user determines security
        /// </summary>
        private void LogonUserOld(bool canChangeUser)
        {
            // Logs on with a Guid session through SecurityCF instead of the login service. It
            // shows a dialog only for Direct connections with web-service authentication, then
            // checks that the user exists. Finally it starts a keep-alive timer when there is a
            // session and checks the impersonation right when there was no dialog.
            if (_security == null)
                CreateSecurityFacade();

            BxLog.LogInfo("ExplorerAuthentication.LogonUser", "ExplorerAuthenticationType.None", _userInfo.UserName, _connectionType, Tracing.ExplorerClient);

            bool authenticated = false;

            // If SecurityAuth is null (not created, the CreateSecurityFacade failed), we are probably running in an offline scenario without the need for security
            if (_security == null)
            {
                _userInfo.Ticket = string.Empty;
                return;
            }

            // Guid.Empty means there is no session. A ticket that does not parse as a Guid is
            // dropped by the empty catch, so guid stays Empty and a new session is created.
            Guid guid = Guid.Empty;

            if (!string.IsNullOrEmpty(_userInfo.Ticket))
            {
                try
                {
                    guid = new Guid(_userInfo.Ticket);
                }
                catch
                {
                }
            }

            // The dialog is shown only when the connection is Direct and
            // BasisCommon.UseBrixSecurityWSAuthentication is true.
            bool logon = _connectionType == BFConnectionType.Direct && BasisCommon.UseBrixSecurityWSAuthentication; // Web Services do currently not support the new authentication
            
            // 1st: We create a ticket, if Web Services are not supported with the new authentication
            if (logon)
            {
                Logon logon1 = new Logon();
                logon1.UserName = _userInfo.UserName;

                // Uses the same renewal presentation as LogonUser: name locked, retry message,
                // password focused.
                if (!string.IsNullOrEmpty(_userInfo.Ticket))
                {
                    logon1.ChangeUser = false;
                    logon1.ShowRetryMessage = true;
                    logon1.FocusPassword = true;
                }
                else
                {
                    logon1.FocusPassword = !_logonUserIsDefault;
                }


                while (!authenticated)
                {
                    DialogResult result = logon1.ShowDialog();
                    if (result == DialogResult.Cancel)
                    {
                        string errorMsg = "Login was cancelled, the application will be closed.";
                        BxLog.LogError("ExplorerAuthentication.LogonUser", errorMsg, _userInfo.UserName, _connectionType);
                        logon1.Dispose();
                        throw new InvalidOperationException(errorMsg);
                    }

                    string userName = logon1.UserName;
                    string password = logon1.Password;
                    Application.DoEvents();

                    try
                    {
                        // The names are set before CreateSecurityFacade so the new facade carries
                        // the typed user.
                        _userInfo.UserName = userName;
                        _userInfo.FullName = userName;
                        CreateSecurityFacade();

                        // With a known Guid the user logs into that same session. Otherwise
                        // LogInWithSession returns a new session Guid through the out parameter.
                        if (guid != Guid.Empty)
                            authenticated = _security.LogInWithFixedSession(userName, password, guid);
                        else
                            authenticated = _security.LogInWithSession(userName, password, out guid);
                    }
                    catch (Exception ex)
                    {
                        const string errorMsg = "An error occured when authenticating user name and password, the application will be closed.";
                        BxLog.LogException("ExplorerAuthentication.LogonUserOld", errorMsg, ex, _userInfo.UserName, _connectionType);
                        throw new InvalidOperationException(errorMsg);
                    }

                    if (authenticated)
                    {
                        // The ticket becomes the session Guid as a string. The facade is rebuilt
                        // with it and the name is saved.
                        _userInfo.Ticket = guid.ToString();
                        CreateSecurityFacade();
                        SaveLogonUser(userName);
                    }
                    else
                    {
                        logon1.ShowError = true;
                        logon1.FocusPassword = true;
                    }
                }

                logon1.Dispose();
            }

            // 2nd: We read the user info of the user associated with the ticket
            UserInfo userInfo = null;
            // Tells "the service said there is no such user" (a null result, which throws) apart
            // from "the call failed" (an exception, which is ignored and lets logon go on).
            bool userInfoRead = false;
            try
            {
                userInfo = _security.ValidateUser(_userInfo.UserName);
                userInfoRead = true;
                if (userInfo != null)
                {
                    _userInfo.CopyUserInfo(userInfo);
                }
            }
            catch
            {
                // There is no need for failing in case the user info cannot be retrieved.
            }

            if (userInfoRead && userInfo == null)
            {
                string errorMsg = _userInfo.UserName + " is not a defined user in Brix Security. The application will be closed.";
                BxLog.LogError("ExplorerAuthentication.LogonUser", errorMsg, _userInfo.UserName, _connectionType);
                throw new ApplicationException(errorMsg);
            }

            // 3rd: We need a ticket when Web Services are used to fetch data from the database
            if (guid != Guid.Empty) // If we created a token, then write it in the user info and start the timer (since we are usually connected to a server this does not apply for local installations)
            {
                _userInfo.Ticket = guid.ToString();

                // -----------------------------------------------------------------
                // Start the ticket refresh timer
                // -----------------------------------------------------------------
                _ticketTimer = new Timer();
                // Read in milliseconds from TicketKeepAliveInterval, default 60000.
                _ticketTimer.Interval = BxContext.GetIntValueFromAppSettings(TicketKeepAliveIntervalKey, DefaultTimerInterval);
                _ticketTimer.Tick += new EventHandler(_ticketTimer_Tick);
                // Starts the idle clock so the first ValidateUser keep-alive comes only after more
                // than ten minutes.
                _ticketLastAccessed = DateTime.Now;
                _ticketTimer.Start();
            }

            // 4th: we check whether the authenticated(!) user may impersonate as the logged in user
            if (!logon)
            {
                // The following only applies to "production" version with the new authentication mechanism 
                if (!BasisCommon.UseBrixSecurityAuth) return;

                string currentUserName = Environment.UserName;
                if (_userInfo.UserName != currentUserName && !_security.HasAccessToService(currentUserName, "BX_IMP")) // The following differs from the common security check strategy....
                {
                    string errorMsg = string.Format("User '{0}' does not have access to impersonate user. The application will be closed.", currentUserName);
                    BxLog.LogError("ExplorerAuthentication.LogonUser", errorMsg, _userInfo.UserName, _connectionType);

                    throw new AccessViolationException(errorMsg);
                }
            }
        }

        /// <summary>
        /// The UserNamePassword branch renews the login-service ticket. Integrated does nothing,
        /// and other types send a ValidateUser keep-alive when the session has been idle.
        /// </summary>
        private void _ticketTimer_Tick(object sender, EventArgs e)
        {
            if (_authenticationType == ExplorerAuthenticationType.UserNamePassword)
            {
                // Renews when the ticket would expire before the next tick plus a round trip. The
                // default margin is 30 s + 60 s = 90 s. Example: 80 s left renews; 100 s left only
                // writes a verbose log.
                if (_ticketExpires < DateTime.Now + _expectedRoundTripTime + TimeSpan.FromMilliseconds(DefaultTimerInterval)) // > 60 seconds
                {
                    BxLog.LogInfo("ExplorerAuthentication._ticketTimer_Tick", "Checking token expiry, logging in.", _userInfo.UserName, _connectionType, Tracing.ExplorerClient);

                    try
                    {
                        DateTime timeStamp = DateTime.Now;
                        // Validating the current ticket returns a renewed one in the proxy header.
                        // SetLatestTicket accepts it only if its expiry is not earlier than the
                        // stored one.
                        BrixLoginService.ValidateSecurityToken(_userInfo.Ticket);
                        BxLog.LogTimeSpan("ExplorerAuthentication calling BrixLoginService.ValidateSecurityToken", timeStamp, _userInfo.UserName, _traceSwitch);
                        string ticket = BrixLoginService.BRIXAuthenticationHeaderValue.value;
                        if (ticket != null)
                        {
                            DateTime ticketExpires = DateTime.Now + (BrixLoginService.BRIXAuthenticationHeaderValue.expiration - BrixLoginService.BRIXAuthenticationHeaderValue.issueDate);
                            SetLatestTicket(ticket, ticketExpires);
                        }
                        else
                        {
                            BxLog.LogError("ExplorerAuthentication._ticketTimer_Tick", "Checking token expiry, BrixLoginService.ValidateSecurityToken failed, token==null.", _userInfo.UserName, _connectionType);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                    BxLog.LogVerbose("ExplorerAuthentication._ticketTimer_Tick", "Checking token expiry, doing nothing", _userInfo.UserName, _connectionType, Tracing.ExplorerClient);
            }
            else
            {
                if (_authenticationType == ExplorerAuthenticationType.Integrated)
                {
                    return; //Don't do anything when using integrated authentication
                }

                // _ticketLastAccessed is updated only after a successful ValidateUser. After a
                // failure, every following tick tries again.
                if ((DateTime.Now - _ticketLastAccessed).Minutes > 10)
                {
                    try
                    {
                        // The result is not used; the call itself keeps the session active.
                        UserInfo userInfo = _security.ValidateUser(_userInfo.UserName);
                        _ticketLastAccessed = DateTime.Now;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Creates user info doing different things depending on BRIX authentication type and connection type
        /// </summary>
        private void CreateUserInfo()
        {
            // The default name is BasisCommon.LogonUser. The registry name replaces it only when
            // SaveLogonUser is true and the type is UserNamePassword, and an empty stored name
            // keeps the default.
            _userInfo = new UserInfo();
            _userInfo.UserName = BasisCommon.LogonUser;
            _logonUserIsDefault = true;
            if (BxContext.GetBoolValueFromAppSettings(SaveLogonUserKey, false) && _authenticationType == ExplorerAuthenticationType.UserNamePassword)
            {
                string username = RegistryPreferences.Read("BrixProfile", "LogonUser");
                if (username.Length > 0)
                {
                    _userInfo.UserName = username;
                    _logonUserIsDefault = false;
                }
            }
            // FullName starts as a copy of the user name until a logon path replaces it.
            _userInfo.FullName = _userInfo.UserName;
        }

        private void SaveLogonUser(string logonUser)
        {
            // Writes to the same BrixProfile/LogonUser value that CreateUserInfo reads.
            bool saveLogonUser = BxContext.GetBoolValueFromAppSettings(SaveLogonUserKey, false);
            if (saveLogonUser)
                RegistryPreferences.Write("BrixProfile", "LogonUser", logonUser);
        }

        private void CreateSecurityFacade()
        {
            // Every call replaces the facade with a new SecurityCF built from the connection type
            // and the current _userInfo. It must be called again after _userInfo changes if the
            // facade should see the change.
            _security = new SecurityCF(_connectionType, _userInfo);
            if (_security == null)
            {
                const string errorMsg = "Cannot create instance of GALDALOR.BRIX.Security.SecurityCF at logon.  Contact system administrator.  The application will be closed.";
                BxLog.LogError("ExplorerAuthentication.CreateSecurityFacade", errorMsg, _userInfo.UserName, _connectionType);
                throw new ApplicationException(errorMsg);
            }
        }

        /// <summary>
        /// Created on first use with the URL from ExplorerLoginServiceUrl, and throws
        /// InvalidOperationException when that setting is empty. UseDefaultCredentials makes the
        /// proxy send the process's Windows credentials with each call.
        /// </summary>
        private BRIXLoginService BrixLoginService
        {
            get
            {
                if (_brixLoginService == null)
                {
                    _brixLoginService = new BRIXLoginService();
                    _brixLoginService.Url = BxContext.GetStringValueFromAppSettings(ExplorerLoginServiceUrlKey, string.Empty);
                    if (string.IsNullOrEmpty(_brixLoginService.Url))
                    {
                        string errorMsg = string.Format("Cannot get the url of the login service - the key '{0}' is not defined.", ExplorerLoginServiceUrlKey);
                        BxLog.LogError("ExplorerAuthentication.BrixLoginService get", errorMsg, _userInfo.UserName, _connectionType);
                        throw new InvalidOperationException(errorMsg);
                    }

                    _brixLoginService.UseDefaultCredentials = true;
                }

                return _brixLoginService;
            }
        }

        private BRIXServices BrixSecurityService
        {
            get
            {
                if (_brixSecurityService == null)
                {
                    _brixSecurityService = new BRIXServices();
                    // The header object is created empty so LogonUser can set its value to the
                    // current ticket before calling GetUser.
                    _brixSecurityService.BRIXAuthenticationHeaderValue = new GALDALOR.BRIX.Security.BRIXSecurityWebService.BRIXAuthenticationHeader();
                    // Read from ExplorerSecurityServiceUrl. An empty value logs an error and
                    // throws InvalidOperationException, and the proxy also sends default Windows
                    // credentials.
                    _brixSecurityService.Url = BxContext.GetStringValueFromAppSettings(ExplorerSecurityServiceUrlKey, string.Empty);
                    if (string.IsNullOrEmpty(_brixSecurityService.Url))
                    {
                        string errorMsg = string.Format("Cannot get the url of the security service - the key '{0}' is not defined.", ExplorerSecurityServiceUrlKey);
                        BxLog.LogError("ExplorerAuthentication.BrixSecurityService get", errorMsg, _userInfo.UserName, _connectionType);
                        throw new InvalidOperationException(errorMsg);
                    }

                    _brixSecurityService.UseDefaultCredentials = true;
                }

                return _brixSecurityService;
            }
        }
    }
}
