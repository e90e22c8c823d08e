namespace GALDALOR.BRIX.Navigation
{
    using System;
    using System.Text;
    using System.Diagnostics;
    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.Navigation.DA;
    using GALDALOR.BRIX.Navigation.DS;

    /// <summary>
    /// Business facade for GALDALOR.BRIX.Navigation.
    /// </summary>
    public sealed class NavigationBF : BusinessFacadeBase, INavigation
	{
        #region Data
        /// <summary>The provider string, if defined.</summary>
        private string _provider;
        /// <summary>The connection string key, if defined.</summary>
        private string _connectionStringKey;
        /// <summary>The connection string, if defined.</summary>
        private string _connectionString;
        /// <summary>Trace switch for the GALDALOR.BRIX.Navigation business facade.</summary>
        private System.Diagnostics.TraceSwitch _traceSwitch = new System.Diagnostics.TraceSwitch("GALDALOR.BRIX.Navigation", "GALDALOR.BRIX.Navigation assembly");
        /// <summary>Data facade for Navigation data, set upon first use.</summary>
        private INavigationDF _dataFacade = null;
        /// <summary>True if initialised.</summary>
        private bool _initialised = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the Navigation business facade.
        /// </summary>
        /// <param name="txw">The current transaction.</param>
		public NavigationBF(TransactionWrapper txw) : base(txw) { Init(); }

        /// <summary>
        /// Constructor for the Navigation business facade.
        /// </summary>
        /// <param name="userInfo">User information.</param>
		public NavigationBF(IUserInfo userInfo) : base(userInfo) { Init(); }

        /// <summary>
        /// Constructor for the Navigation business facade.
        /// </summary>
        /// <param name="txw">The current transaction.</param>
        /// <param name="connectionStringKey">Connection string key.</param>
		public NavigationBF(TransactionWrapper txw, string connectionStringKey) : base(txw)
        {
            // A null or empty key falls back to "Navigation" when the data facade is first
            // created.
            _connectionStringKey = connectionStringKey;
            Init();
        }

        /// <summary>
        /// Constructor for the Navigation business facade.
        /// </summary>
        /// <param name="userInfo">User information.</param>
        /// <param name="connectionStringKey">Connection string key.</param>
		public NavigationBF(IUserInfo userInfo, string connectionStringKey) : base(userInfo)
        {
            _connectionStringKey = connectionStringKey;
            Init();
        }

        /// <summary>
        /// Constructor for the Navigation business facade.
        /// </summary>
        /// <param name="txw">The current transaction.</param>
        /// <param name="provider">Provider string.</param>
        /// <param name="connectionString">Connection string.</param>
		public NavigationBF(TransactionWrapper txw, string provider, string connectionString) : base(txw)
        {
            // When both provider and connection string are given, configuration is not read for
            // them.
            _provider = provider;
            _connectionString = connectionString;
			Init();
        }

        /// <summary>
        /// Constructor for the Navigation business facade.
        /// </summary>
        /// <param name="userInfo">User information.</param>
        /// <param name="provider">Provider string.</param>
        /// <param name="connectionString">Connection string.</param>
		public NavigationBF(IUserInfo userInfo, string provider, string connectionString) : base(userInfo)
        {
            _provider = provider;
            _connectionString = connectionString;
			Init();
        }

        /// <summary>
        /// Initialisation.
        /// </summary>
        private void Init()
        {
            // The flag must be set before DataFacade is read, because the getter creates nothing
            // until it is true; base constructors that read DataFacade earlier get null.
            _initialised = true;
            // Reading DataFacade here creates the provider-specific facade, so a missing or
            // unknown provider throws from the constructor rather than from the first call.
            if (DataFacade != null) InitialiseLateCreatedDataFacade(DataFacade);
        }
        #endregion

        #region DataFacade Property
        /// <summary>
        /// Gets the underlying data facade object, which meets the <see cref="DataFacadeBase"/> interface.
        /// </summary>
        public override DataFacadeBase DataFacade
        {
            get
            {
                // Defer creation of the dataFacade until it is really needed.
                if (_dataFacade == null && _initialised)
                {
                    // With no key, the settings read are "NavigationDBProvider" and then the
                    // connection string "NavigationMSSQL" for the default provider.
                    if (string.IsNullOrEmpty(_connectionStringKey)) _connectionStringKey = "Navigation";
                    // The provider setting is the key plus "DBProvider" and defaults to "MSSQL";
                    // e.g. key "Nav" reads "NavDBProvider".
                    if (string.IsNullOrEmpty(_provider)) _provider = BxContext.GetStringValueFromAppSettings(_connectionStringKey + "DBProvider", "MSSQL");
                    // The connection string name is the key followed by the provider, e.g. "Nav"
                    // with "Oracle" gives "NavOracle".
                    if (string.IsNullOrEmpty(_connectionString)) _connectionString = DataObjectUtility.GetConnectionString(_connectionStringKey + _provider);
                    // Provider names are matched ignoring case, so "mssql", "oracle" and "file"
                    // are accepted.
                    if (string.Compare(_provider, "MSSQL", true) == 0)
                        _dataFacade = new DA.MSSQL.NavigationMSSQLDF(_connectionString);
                    else if (string.Compare(_provider, "Oracle", true) == 0)
                        _dataFacade = new DA.Oracle.NavigationOracleDF(_connectionString);
                    else if (string.Compare(_provider, "File", true) == 0)
                        _dataFacade = new DA.File.NavigationFileDF(_connectionString);
                    else
                        throw new System.ApplicationException("No provider string is defined for BRIX Navigation.");
                }
                // Before Init has run this returns null, because creation is skipped while
                // _initialised is false.
                return (object)_dataFacade as DataFacadeBase;
            }
        }

        private INavigationDF NavigationDataFacade
        {
            // Callers rely on every facade created in DataFacade also implementing INavigationDF;
            // otherwise this cast throws InvalidCastException.
            get { return (INavigationDF)(object)DataFacade; }
        }
        #endregion

        #region Transactions
        private bool UseTransactions()
        {
            // This comparison is case-sensitive, while DataFacade matches "File" ignoring case, so
            // a provider of "file" uses the file facade but still starts transactions.
            return !(string.Compare(_provider, "File", System.StringComparison.CurrentCulture) == 0);
        }
        #endregion

        #region RetrieveMenuGroups
        /// <summary>
        /// Retrieves MenuGroups by Alias (all, if null or empty).
        /// </summary>
        /// <param name="menuGroupAlias">The Menu Group's Alias (all if null or empty).</param>
        /// <param name="menuGroups">Returns the Menu Groups.</param>
        /// <param name="errorMsg">Returns any error message.</param>
        /// <returns>True if successful.</returns>
        public bool RetrieveMenuGroups(string menuGroupAlias, out MenuGroup[] menuGroups, out string errorMsg)
        {
            // Captured before any work so the logged MethodTime includes the data access.
            DateTime startTime = DateTime.Now;

            bool retVal = true;

            // Initialise out parameter(s)...
            menuGroups = null;
            errorMsg = string.Empty;

            try
            {
                // Read the data into a dataset...
                DSNavigation dsNavigation = NavigationDataFacade.GetMenuGroups(menuGroupAlias);

                // Create menu group objects...
                menuGroups = new MenuGroup[dsNavigation.CMenuGroupTable.Count];

                ValidationError error;
                // The first invalid group aborts the loop; the exception is caught below and the
                // method returns false with a partly filled array.
                for (int i = 0; i < dsNavigation.CMenuGroupTable.Count; i++)
                {
                    menuGroups[i] = MenuGroup.CreateClass(dsNavigation.CMenuGroupTable[i]);
                    bool valid = Validation.Validate(menuGroups[i], out error);
                    if (!valid) throw new ValidationException(menuGroups[i].Alias, error);
                }
            }
            catch (Exception e)
            {
                Tracing.LogException(this, e);
                errorMsg = e.Message;
                retVal = false;
            }

            // Trace...
            if (Tracing.TraceSwitch.TraceInfo)
            {
                StringBuilder sb = new StringBuilder();
                // menuGroups is null only when GetMenuGroups itself threw, so the count logged is
                // then 0.
                sb.AppendFormat("menuGroups.Length={0}", (menuGroups != null ? menuGroups.Length : 0));
                if (Tracing.TraceSwitch.TraceVerbose)
                {
                    int length = 0;
                    if (menuGroups != null) foreach (MenuGroup menuGroup in menuGroups) if (menuGroup != null) length += menuGroup.GetXml().Length;
                    sb.AppendFormat(" sumof(menuGroup[i].GetXml().Length)={0}", length);
                }
                Tracing.LogInfo(this, startTime, sb.ToString());
            }

            return retVal;
        }
        #endregion

        #region RetrieveMenuGroup
        /// <summary>
        /// Retrieves a MenuGroup by Alias.
        /// </summary>
        /// <param name="menuGroupAlias">The Menu Group's Alias.</param>
        /// <param name="menuGroup">Returns the Menu Group.</param>
        /// <param name="errorMsg">Returns any error message.</param>
        /// <returns>True if successful.</returns>
        public bool RetrieveMenuGroup(string menuGroupAlias, out MenuGroup menuGroup, out string errorMsg)
        {
            DateTime startTime = DateTime.Now;
            bool retVal = true;

            // Initialise out parameter(s)...
            menuGroup = null;
            errorMsg = string.Empty;

            try
            {
                // Validate input parameters...
                BxAssert.ArgStringLength(menuGroupAlias, 1, "The menu group's alias must be defined.");

                // Read the data into a dataset...
                DSNavigation ds = NavigationDataFacade.GetMenuGroup(System.Guid.Empty, menuGroupAlias);

                //
                // Convert the dataset into object(s)...
                //
                if (ds.CMenuGroupTable.Count > 0)
                {
                    menuGroup = MenuGroup.CreateClass(ds, menuGroupAlias);
                    ValidationError error;
                    bool valid = Validation.Validate(menuGroup, out error);
                    if (!valid) throw new ValidationException(menuGroupAlias, error);
                }
            }
            catch (Exception e)
            {
                Tracing.LogException(this, e);
                errorMsg = e.Message;
                retVal = false;
            }

            // Trace...
            if (Tracing.TraceSwitch.TraceInfo)
            {
                StringBuilder sb = new StringBuilder();
                if (Tracing.TraceSwitch.TraceVerbose)
                    sb.AppendFormat("menuGroup.GetXml().Length={0}", (menuGroup != null ? menuGroup.GetXml().Length : 0));
                Tracing.LogInfo(this, startTime, sb.ToString());
            }

            return retVal;
        }
        #endregion

        #region SaveMenuGroup
        /// <summary>
        /// Saves a MenuGroup.
        /// </summary>
        /// <param name="menuGroup">The Menu Group.</param>
        /// <param name="errorMsg">Returns any error message.</param>
        /// <returns>True if successful.</returns>
        public bool SaveMenuGroup(MenuGroup menuGroup, out string errorMsg)
        {
            DateTime startTime = DateTime.Now;
            bool retVal = true;

            // Initialise out parameter(s)...
            errorMsg = string.Empty;

            try
            {
                // Validate input parameters...
                BxAssert.ArgNotNull(menuGroup, "menuGroup");
                BxAssert.ArgStringLength(menuGroup.Alias, 1, "The menu group's alias must be defined.");

                // Validate the data to be saved...
                ValidationError error;
                // Validation runs before any read or transaction, so an invalid group never
                // touches storage.
                bool valid = Validation.Validate(menuGroup, out error);
                if (!valid) throw new ValidationException(menuGroup.Alias, error);

                // Read the existing menu group, or create an empty dataset if it does not exist yet...
                bool isNew = false;
                // Existence is decided by alias only, so saving a group whose alias matches an
                // existing one overwrites that row instead of adding a new one.
                DSNavigation ds = NavigationDataFacade.GetMenuGroup(System.Guid.Empty, menuGroup.Alias);
                if (ds == null || ds.CMenuGroupTable.Count == 0)
                {
                    isNew = true;
                    ds = new DSNavigation();
                }

                // Populate the dataset with the object's data...
                menuGroup.UpdateMenuGroupRow(ds, isNew);

                // Reading and filling the dataset happen outside the transaction; only the commit
                // is wrapped.
                if (UseTransactions()) StartTransaction();
                try
                {
                    NavigationDataFacade.CommitChanges(ds);
                    if (UseTransactions()) CommitTransaction();
                }
                catch
                {
                    // The rollback runs before the rethrow so the outer handler sees the original
                    // exception with no open transaction left behind.
                    if (UseTransactions()) RollbackTransaction();
                    throw;
                }
            }
            catch (Exception e)
            {
                // Validation failures are caller errors, so they are logged as warnings without
                // the full exception log.
                if (e is ValidationException) Tracing.LogWarning(this, e.Message);
                else Tracing.LogException(this, e);
                errorMsg = e.Message;
                retVal = false;
            }

            // Trace...
            if (Tracing.TraceSwitch.TraceInfo)
            {
                StringBuilder sb = new StringBuilder();
                if (Tracing.TraceSwitch.TraceVerbose)
                    sb.AppendFormat("menuGroup.GetXml().Length={0}", (menuGroup != null ? menuGroup.GetXml().Length : 0));
                Tracing.LogInfo(this, startTime, sb.ToString());
            }

            return retVal;
        }
        #endregion

        #region DeleteMenuGroup
        /// <summary>
        /// Deletes a MenuGroup by Alias.
        /// </summary>
        /// <param name="menuGroupAlias">The Menu Group's Alias.</param>
        /// <param name="errorMsg">Returns any error message.</param>
        /// <returns>True if successful.</returns>
        public bool DeleteMenuGroup(string menuGroupAlias, out string errorMsg)
        {
            DateTime startTime = DateTime.Now;
            bool retVal = true;

            // Initialise out parameter(s)...
            errorMsg = string.Empty;

            try
            {
                // Validate input parameters...
                BxAssert.ArgStringLength(menuGroupAlias, 1, "The menu group's alias must be defined.");

                // Deleting an alias that does not exist is left to the data facade; no existence
                // check is made here.
                if (UseTransactions()) StartTransaction();
                try
                {
                    NavigationDataFacade.DeleteMenuGroup(menuGroupAlias);
                    if (UseTransactions()) CommitTransaction();
                }
                catch
                {
                    if (UseTransactions()) RollbackTransaction();
                    throw;
                }
            }
            catch (Exception e)
            {
                Tracing.LogException(this, e);
                errorMsg = e.Message;
                retVal = false;
            }

            // Trace...
            if (Tracing.TraceSwitch.TraceInfo)
                Tracing.LogInfo(this, startTime);

            return retVal;
        }
        #endregion

	}
}
