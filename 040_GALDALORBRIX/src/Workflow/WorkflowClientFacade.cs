/*
 * Builds a workflow client that works with the workflow layer either in process or through a SOAP
 * web service proxy. Each constructor checks any explicit database or SOAP settings, stores them,
 * sets _createFacade and then calls the inherited CreateConnections. The overrides below fill the
 * inherited _workflow and _workflowQueries fields from those stored settings.
 */
using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow.WSProxies;

namespace GALDALOR.BRIX.Workflow
{
    public class WorkflowClientFacade : WorkflowCF
    {
        #region constructors and fields

        /// <summary>
        /// Guards all three overrides: until a constructor of this class sets it, any call to them
        /// returns without creating anything.
        /// </summary>
        private bool _createFacade;

        /// <summary>
        /// True only after the Direct constructor has checked and stored the provider and
        /// connection string; it selects the WorkflowBF constructor that takes them.
        /// </summary>
        private bool _dbInfoSet;		
        private string _dbProvider;
        private string _dbConnectionString;

        /// <summary>
        /// True only after the SOAP-url constructor has run; it makes CreateSOAPConnections use
        /// _soapUrl instead of the configured service string.
        /// </summary>
        private bool _soapInfoSet;
        private string _soapUrl;

        public WorkflowClientFacade(
            BFConnectionType connectionType,
            IUserInfo userInfo)
            : base(connectionType, userInfo, string.Empty)
        {
            _createFacade = true;
            CreateConnections();
        }

        public WorkflowClientFacade(
            BFConnectionType connectionType,
            IUserInfo userInfo,
            string sessionId)
            : base(connectionType, userInfo, sessionId)
        {
            _createFacade = true;
            CreateConnections();
        }

        public WorkflowClientFacade(
            BFConnectionType connectionType,
            IUserInfo userInfo,
            string sessionId,
            string dbProvider, 
            string dbConnectionString)
            : base(connectionType, userInfo, sessionId)
        {
            // Explicit database settings are accepted only with a Direct connection, and empty
            // strings are rejected like null.
            if (connectionType != BFConnectionType.Direct)
                throw new ArgumentOutOfRangeException("connectionType", connectionType, "ConnectionType must be Direct when specifying db provider and connection string.");
            if (string.IsNullOrEmpty(dbProvider))
                throw new ArgumentNullException("dbProvider");
            if (string.IsNullOrEmpty(dbConnectionString))
                throw new ArgumentNullException("dbConnectionString");
            
            _dbProvider = dbProvider;
            _dbConnectionString = dbConnectionString;

            _createFacade = true;
            _dbInfoSet = true;
            CreateConnections();
        }

        public WorkflowClientFacade(
            BFConnectionType connectionType,
            IUserInfo userInfo,
            string sessionId,
            string soapUrl)
            : base(connectionType, userInfo, sessionId)
        {
            if (connectionType != BFConnectionType.SOAP)
                throw new ArgumentOutOfRangeException("connectionType", connectionType, "ConnectionType must be SOAP when specifying soap url.");
            if (string.IsNullOrEmpty(soapUrl))
                throw new ArgumentNullException("soapUrl");

            _soapUrl = soapUrl;

            _createFacade = true;
            _soapInfoSet = true;
            CreateConnections();
        }

        #endregion

        #region private methods

        protected override void CreateDirectConnections()
        {
            if (!_createFacade)
                return;

            if (_dbInfoSet)
                _workflow = new WorkflowBF(UserInfo, _dbProvider, _dbConnectionString);
            else
                _workflow = new WorkflowBF(UserInfo);

            // One WorkflowBF object serves as both the workflow and the queries; the cast throws
            // if it does not implement IWorkflowQueries.
            _workflowQueries = (IWorkflowQueries)_workflow;
        }

        protected override void CreateOfflineConnections(OfflineSession session)
        {
            if (!_createFacade)
                return;

            base.CreateOfflineConnections(session);
        }

        protected override void CreateSOAPConnections()
        {
            if (!_createFacade)
                return;

            _wsProxy = new WorkflowWS(UserInfo);

            // The "BRIXWeb" service setting, with the localhost address as its fallback, is used
            // unless a SOAP url was given.
            string appService = DataObjectUtility.GetServiceString("BRIXWeb", "http://localhost/BRIXWeb");
            if (_soapInfoSet)
                appService = _soapUrl;

            // For example, a base ending in /app becomes /app/BRIXWebServices/WorkflowWS.asmx; a
            // base that already ends in a slash gets a double slash.
            appService += "/BRIXWebServices/WorkflowWS.asmx";

            this._wsProxy.Url = appService;
            this._wsProxy.Timeout = 1200000; //20 * 60 * 1000 ms, 20 min
            // The proxy object serves as both the workflow and the queries.
            this._workflow = this._wsProxy;
            this._workflowQueries = this._wsProxy;
        }

        #endregion
    }
}
