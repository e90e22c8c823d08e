namespace GALDALOR.BRIX.Basis
{
    using System;
    using System.Diagnostics;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Abstract base class for all client facades providing authentication and
    /// client facade methods for connecting to a remote business facades.
    /// </summary>
    public class ClientFacadeBase : IAuthenticationInfo
    {
        /// <summary>
        /// Fixed at construction; it decides which Create...Connections override CreateConnections
        /// calls.
        /// </summary>
        private BFConnectionType _connectionType;

        public BFConnectionType ConnectionType { get { return _connectionType; } }

        OfflineSession _offlineSession = null;

        protected OfflineSession OfflineSession { get { return _offlineSession; } }

        [Obsolete("Regenenerate client facades to use ClientFacadeBase(BFConnectionType connectionType, IUserInfo userInfo, string sessionId) instead.")]
        protected ClientFacadeBase(BFConnectionType connectionType, IUserInfo userInfo) : this(connectionType, userInfo, string.Empty) { }

        //Stores the last known identity of the user, this is for making it single sign on
        private IUserInfo _userInfo = null;

        /// <summary>
        /// A session id is only allowed with Offline. Offline without an id leaves _offlineSession
        /// null, and that null is passed on to CreateOfflineConnections.
        /// </summary>
        protected ClientFacadeBase(BFConnectionType connectionType, IUserInfo userInfo, string sessionId)
        {
            if (userInfo == null)
                throw new System.ApplicationException("Error creating business facade; UserInfo not defined");

            bool sessionIdIsValid = !string.IsNullOrEmpty(sessionId);

            if (sessionIdIsValid && connectionType != BFConnectionType.Offline)
                throw new ApplicationException("Parameter sessionId must be empty when parameter connectionType is not Offline.");

            _connectionType = connectionType;

            _userInfo = userInfo;

            // UserInfo is read through the property, so _userInfo must be assigned first.
            if (connectionType == BFConnectionType.Offline && sessionIdIsValid)
                _offlineSession = new OfflineSession(UserInfo.UserName, sessionId);

            // Runs inside the base constructor, so overrides execute before the derived class
            // constructor body has run.
            this.CreateConnections();

        }

        protected virtual void CreateDirectConnections()
        {
            // Derived client facades must override each connection type they support; reaching the
            // base version fails.
            BxAssert.Fail("Dummy implementation. Should never be called");
        }

        protected virtual void CreateSOAPConnections()
        {
            BxAssert.Fail("Dummy implementation. Should never be called");
        }
        
        [Obsolete("Regenenerate client facades to use CreateOfflineConnections(OfflineSession session) instead.")]
        protected virtual void CreateOfflineConnections(string sessionId)
        {
            BxAssert.Fail("Dummy implementation. Will never be called");
        }

        protected virtual void CreateOfflineConnections(OfflineSession session)
        {
            BxAssert.Fail("Dummy implementation. Should never be called");
        }

        protected void CreateConnections()
        {
            switch (_connectionType)
            {
                case BFConnectionType.Local:
                case BFConnectionType.Direct:
                    // Direct and SOAP facades must not carry an offline session, which the
                    // constructor guarantees.
                    BxAssert.ArgRange(_offlineSession == null, "_offlineSession", _offlineSession, "Should be null when connection type is 'Direct'");
                    CreateDirectConnections();
                    break;
                case BFConnectionType.SOAP:
                    BxAssert.ArgRange(_offlineSession == null, "_offlineSession", _offlineSession, "Should be null when connection type is 'SOAP'");
                    CreateSOAPConnections();
                    break;
                case BFConnectionType.Offline:
                    CreateOfflineConnections(_offlineSession);
                    break;
                default:
                    BxAssert.ArgRange(false, "connectionType", _connectionType, "Unsupported connection type");
                    break;
            }
        }

        #region Authentication Methods

       /// <summary>
       /// Gets the latest identity ticket from the identity provider if one exists.
       /// </summary>
        protected virtual void GetLatestTicket()
        {
            if (UserInfoAuthentication.Instance != null)
            {
                IUserInfo userInfoIdentity = UserInfoAuthentication.Instance.UserInfo;
                // Copies the newer ticket only when the two differ, keeping this facade's user in
                // step with the shared identity.
                if (this.UserInfo.Ticket != userInfoIdentity.Ticket)
                    this.UserInfo.Ticket = userInfoIdentity.Ticket;
            }
        }

        /// <summary>
        /// Sets the latest identity ticket and gets the latest identity ticket from the identity provider if one exists.
        /// </summary>
        protected virtual void SetLatestTicket(string ticket, DateTime ticketExpires)
        {
            if (UserInfoAuthentication.Instance != null)
            {
                UserInfoAuthentication.Instance.SetLatestTicket(ticket, ticketExpires);

                // Reads the ticket back so this facade's UserInfo picks up the value just set.
                this.GetLatestTicket();
            }
        }
        #endregion

        /// <summary>
        /// Returns the tracePrefix having added any extra trace info that is appropriate
        /// </summary>
        /// <param name="innerBF">The inner business facade, as ail as the client facade itself</param>
        /// <param name="prefix">The usual prefix (usuall the method signature)</param>
        /// <returns>modified prefix</returns>
        /// <remarks>
        /// This method is not public and cannot be overridded in the derived class because when
        /// doing so it tended to incorrectly hide the BusinessFacadeBase.DataFacade property of the
        /// innerBF.
        /// </remarks>
        protected String GetTracePrefix(Object innerBF, String tracePrefix)
        {
            String prefix = tracePrefix;

            if (innerBF is System.Web.Services.Protocols.SoapHttpClientProtocol)
            {
                // For SOAP proxies the endpoint URL is put in front of the prefix, so traces show
                // which server was called.
                prefix = ((System.Web.Services.Protocols.SoapHttpClientProtocol) innerBF).Url + " " + prefix ;
            }

            return prefix;
        }

        /// <summary>
        /// Convenience method to log to info log including user and bf interface type.
        /// </summary>
        public void LogInfo(String prefix, String message, TraceSwitch traceSwitch, bool logStackTrace)
        {
            BxLog.LogInfo(prefix, message, this.UserInfo.UserName, this.ConnectionType, traceSwitch, logStackTrace);
            }

        /// <summary>
        /// Convenience method to log to error log including user and bf interface type.
        /// </summary>
        public void LogError(String prefix, String message, TraceSwitch traceSwitch, bool logStackTrace)
        {
            BxLog.LogError(prefix, message, this.UserInfo.UserName, this.ConnectionType, traceSwitch, logStackTrace);
        }

        /// <summary>
        /// Convenience method to format and log an exception to error log including user and bf interface type.
        /// </summary>
        public void LogException(String prefix, String message, Exception e, TraceSwitch traceSwitch, bool logStackTrace)
        {
            BxLog.LogException(prefix, message, e, this.UserInfo.UserName, this.ConnectionType, traceSwitch, logStackTrace);
        }

        /// <summary>
        /// Convenience method to format and log a TimeSpan
        /// </summary>
        public void LogTimeSpan(String prefix, TimeSpan ts, TraceSwitch traceSwitch)
        {
            BxLog.LogTimeSpan(prefix, ts, this.UserInfo.UserName, this.ConnectionType, traceSwitch);
        }

        /// <summary>
        /// Convenience method to format and log a TimeSpan
        /// </summary>
        public void LogTimeSpan(String prefix, DateTime before, TraceSwitch traceSwitch)
        {
            BxLog.LogTimeSpan(prefix, before, this.UserInfo.UserName, this.ConnectionType, traceSwitch);
        }

        public IUserInfo UserInfo
        {
            get { return _userInfo; }

            // User info is fixed after construction; any attempt to set it fails.
            set { BxAssert.Fail("Setting of user info is not permitted in the Client Facade"); }
        }
    }
}
