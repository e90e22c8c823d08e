/*
 * Answers lookups, searches, creates, deletes and link changes for domains, org units, groups,
 * users, services, roles and categories, all on behalf of one principal. Settings arrive as a
 * name/value collection through Initialize. For each data access they are passed, with the
 * principal, into a new SecurityBFInternal. Most lookups check the caller's roles first, then a
 * per-manager cache collection, and only then the business layer, caching what they build so later
 * calls return the same instance. Every create, delete, assign and remove first asks a lazily
 * created BRIXSecurityManagerCore whether to proceed, then writes through the business layer,
 * updates caches or already-loaded collections, and notifies the core. A BRIXRole is stored
 * through what the business layer calls a service, and a BRIXService through what it calls a role.
 */
namespace GALDALOR.BRIX.Security
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Globalization;
    using System.Reflection;
    using System.Security;
    using System.Security.Principal;
    using System.Text.RegularExpressions;

    using GALDALOR.BRIX.Security.Internal;

    #endregion Using Directives

public partial class BRIXSecurityManager : BRIXSecurityManagerBase
{
    #region private class level variables and properties

    /// <summary>
    /// Identity that every role check and every SecurityBFInternal built by SecurityBF work for;
    /// the constructor stores it after rejecting null.
    /// </summary>
    private IPrincipal _principal;
    /// <summary>
    /// Prefix for app-setting names. It holds whatever config gave as connectionStringKey, which
    /// may be null; the ConnectionStringKey property then falls back to Security.
    /// </summary>
    private string _connectionStringKey;
    /// <summary>
    /// Connection string given directly in config or resolved from app settings. While it stays
    /// empty, the ConnectionString property tries to resolve it again on each read.
    /// </summary>
    private string _connectionString;

    /// <summary>
    /// Gets the current security principal.
    /// </summary>
    /// <value>The security principal.</value>
    private IPrincipal Principal
    {
        get
        {
            return _principal;
        }
    }

    /// <summary>
    /// Gets the security bf.
    /// </summary>
    /// <value>The security bf.</value>
    private SecurityBFInternal SecurityBF
    {
        // Builds a new SecurityBFInternal on every read from the current principal and settings.
        // Methods that need several business-layer calls in one operation store it in a local
        // first, and values changed by Initialize reach all later reads.
        get
        {
            return new SecurityBFInternal(Principal, this.DbProvider, this.ConnectionString, this.Mode, this.InitializationVector, this.EncryptionKey,
                this.MinRequiredPasswordLength, this.MinRequiredNonAlphanumericCharacters, this.PasswordStrengthRegularExpression,
                                           this.UsernameStrengthRegularExpression, this.AliasStrengthRegularExpression, this.SubmitInLDAP, this.ConnectToLDAP,
                                           this.InternalDomainAlias, this.PasswordExpirationPeriod, this.PasswordExpirationLockOutPeriod);
        }
    }

    /// <summary>
    /// Gets the security ticket - i.e. the transactio context.
    /// </summary>
    /// <value>The security ticket.</value>
    [Obsolete]
    public Guid Ticket
    {
        get
        {
            return _securityTicket;
        }
        set
        {
            _securityTicket = value;
            // The ticket is forwarded only to a core that already exists; a core created later
            // copies a non-empty ticket in ManagerCore instead, so the ticket can be set in either
            // order.
            if (_managerCore != null)
        {
                _managerCore.Ticket = this._securityTicket;
            }
        }
    }

#pragma warning disable 612
    /// <summary>
    /// Becomes true once GetDomains has read every domain from the business layer. Until then
    /// _domains holds only domains found by single lookups or built from rows.
    /// </summary>
    private bool _domainsLoaded = false;

    /// <summary>
    /// Per-manager caches that keep one in-memory instance per stored object. Each is created on
    /// first use. Lookups, searches and creates add to it, and a successful delete removes the
    /// matching entry.
    /// </summary>
    private BRIXDomainCollection _domains = null;
    private BRIXOrgUnitCollection _orgUnits = null;
    private BRIXGroupCollection _groups = null;
    private BRIXUserCollection _users = null;
    private BRIXServiceCollection _services = null;
    private BRIXRoleCollection _roles = null;
    private BRIXCategoryCollection _categories = null;

    /// <summary>
    /// Set after the first unfiltered GetCategories, GetServices or GetRoles call reads everything;
    /// later unfiltered calls skip the business layer and return the cached contents, so objects
    /// added elsewhere only appear if they reached the cache.
    /// </summary>
    private bool allCategoriesRead = false;
    private bool allServicesRead = false;
    private bool allRolesRead = false;

    /// <summary>
    /// Set by Initialize from useSecurityTicket; only a case-insensitive TRUE turns it on.
    /// </summary>
    private bool _useSecurityTicket = false;
    /// <summary>
    /// Starting provider name. Initialize or the DbProvider getter may replace it, and on the
    /// connection-string-key route Initialize accepts only MSSQL, File or Oracle.
    /// </summary>
    private string _dbProvider = "MSSQL";
    /// <summary>
    /// Marks that a non-empty provider has been chosen, which stops DbProvider from reading the app
    /// setting again.
    /// </summary>
    private bool _dbProviderSet = false;

    /// <summary>
    /// Password storage mode handed to SecurityBFInternal; Initialize can only set it to CLEAR,
    /// HASHED or ENCRYPTED, through GetPasswordFormat.
    /// </summary>
    private string _mode = "ENCRYPTED";
    /// <summary>
    /// These defaults are replaced by the initializationVector, internalDomainAlias and
    /// encryptionKey settings when those are present and non-empty; they reach the business layer
    /// through SecurityBF.
    /// </summary>
    private string _initializationVector = "<initialization-vector>";
    private string _internalDomainAlias = "MELVENIX";
    private string _encryptionKey = "<encryption-key>";

    /// <summary>
    /// Assembly-qualified type names for the two objects made by reflection. Each joins a full type
    /// name, a comma and this assembly's full name, so Type.GetType can resolve them directly; the
    /// securityCLRType and managerCoreCLRType settings replace them.
    /// </summary>
    private string _securityBaseCLRType = "GALDALOR.BRIX.Security.BRIXSecurity," + Assembly.GetExecutingAssembly().FullName;
    private string _managerCoreCLRType = "GALDALOR.BRIX.Security.BRIXSecurityManagerCore," + Assembly.GetExecutingAssembly().FullName;

    /// <summary>
    /// Password rules for the business layer. Initialize accepts minRequiredPasswordLength from 1
    /// to 128, passwordExpirationPeriod from 0 to 360 and passwordExpirationLockOutPeriod from 0 to
    /// 3650; absent settings keep these defaults.
    /// </summary>
    private int _minRequiredPasswordLength = 5;
    private int _passwordExpirationPeriod = 90;
    private int _passwordExpirationLockOutPeriod = 365;

    public int PasswordExpirationPeriod
    {
        get
        {
            return _passwordExpirationPeriod;
        }
    }

    public int PasswordExpirationLockOutPeriod
    {
        get
        {
            return _passwordExpirationLockOutPeriod;
        }
    }

    /// <summary>
    /// Set from the minRequiredNonalphanumericCharacters setting (note the lower-case a in the
    /// key), which accepts 0 to 128.
    /// </summary>
    private int _minRequiredNonAlphanumericCharacters = 0;

    /// <summary>
    /// The three lookaheads require a digit, a lowercase and an uppercase ASCII letter somewhere,
    /// and the length must be 4 to 30 characters: Abc1 matches, abc1 fails for lack of an uppercase
    /// letter, and Ab1 fails as too short.
    /// </summary>
    private string _passwordStrengthRegularExpression =
        @"^(?=.*\d)(?=.*[a-z])(?=.*[A-Z]).{4,30}$";
    /// <summary>
    /// Alias and username patterns accept 3 to 19 ASCII letters, digits or underscores and nothing
    /// else, so ab fails as too short, user_01 matches and user-01 fails on the hyphen.
    /// </summary>
    private string _aliasStrengthRegularExpression =
        @"^([a-zA-Z0-9_]){3,19}$";
    private string _usernameStrengthRegularExpression =
        @"^([a-zA-Z0-9_]){3,19}$";
    private string _emailStrengthRegularExpression =
        @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
    /// <summary>
    /// Exposed through RequiresEMail; a present requiresEMail setting makes it true only for a
    /// case-insensitive TRUE.
    /// </summary>
    private bool _requiresEMail = true;

    /// <summary>
    /// LDAP switches handed unchanged to every SecurityBFInternal that SecurityBF builds.
    /// </summary>
    private bool _submitInLDAP = false;
    private bool _connectToLDAP = false;

    /// <summary>
    /// The collection given to Initialize; when it is set, ManagerCore passes it as a second
    /// constructor argument to the core.
    /// </summary>
    private NameValueCollection _configSettings = null;
    /// <summary>
    /// Backing field of the obsolete Ticket property; Guid.Empty means no ticket, and ManagerCore
    /// copies only a non-empty ticket into a new core.
    /// </summary>
    private Guid _securityTicket = Guid.Empty;
    /// <summary>
    /// Created by reflection on the first ManagerCore read and reused for the life of this manager.
    /// </summary>
    private BRIXSecurityManagerCore _managerCore = null;
    /// <summary>
    /// Filled once by GetCountries and GetStations and returned unchanged afterward.
    /// </summary>
    private List<Country> _countries = null;
    private List<Station> _stations = null;

    public string InitializationVector
    {
        get
        {
            return _initializationVector;
        }
    }

    public string InternalDomainAlias
    {
        get
        {
            return _internalDomainAlias;
        }
    }

    public string EncryptionKey
    {
        get
        {
            return _encryptionKey;
        }
    }

    public string PasswordStrengthRegularExpression
    {
        get
        {
            return _passwordStrengthRegularExpression;
        }
    }

    public int MinRequiredPasswordLength
    {
        get
        {
            return _minRequiredPasswordLength;
        }
    }

    public int MinRequiredNonAlphanumericCharacters
    {
        get
        {
            return _minRequiredNonAlphanumericCharacters;
        }
    }

    private string Mode
    {
        get
        {
            return _mode;
        }
    }

    public string DbProvider
    {
        get
        {
            // Unless Initialize already marked the provider as set, the app setting named by the
            // key plus DBProvider is read, which is SecurityDBProvider with the default key.
            if (!_dbProviderSet)
            {
                _dbProvider = BSContext.GetStringValueFromAppSettings(ConnectionStringKey + "DBProvider", "");
                // A missing setting stores an empty string and leaves the flag unset, so the
                // getter returns an empty string instead of the MSSQL start value and reads the
                // setting again on the next call.
                if (string.IsNullOrEmpty(_dbProvider))
                    _dbProvider = "";
                else
                    _dbProviderSet = true;
            }
            return _dbProvider;
        }
    }

    public string ConnectionString
    {
        get
        {
            // Resolved lazily from app settings: with key Security and provider Oracle the setting
            // read is SecurityOracleConnectionString. An empty result is not treated as final, so
            // later reads look it up again.
            if (string.IsNullOrEmpty(_connectionString))
            {
                _connectionString = BSContext.GetStringValueFromAppSettings(ConnectionStringKey + this.DbProvider + "ConnectionString", "");
            }
            return _connectionString;
        }
    }

    public string ConnectionStringKey
    {
        get
        {
            // Falls back to Security when no key was configured. This includes the case where
            // Initialize stored a null key because config gave a direct connectionString.
            if (string.IsNullOrEmpty(_connectionStringKey))
            {
                _connectionStringKey = "Security";
            }
            return _connectionStringKey;
        }
    }

    public string EMailStrengthRegularExpression
    {
        get
        {
            return _emailStrengthRegularExpression;
        }
    }

    public bool RequiresEMail
    {
        get
        {
            return _requiresEMail;
        }
    }

    public string AliasStrengthRegularExpression
    {
        get
        {
            return _aliasStrengthRegularExpression;
        }
    }

    public string UsernameStrengthRegularExpression
    {
        get
        {
            return _usernameStrengthRegularExpression;
        }
    }

    private string BRIXSecurityCLRType
    {
        get
        {
            return _securityBaseCLRType;
        }
    }

    private string ManagerCoreCLRType
    {
        get
        {
            return _managerCoreCLRType;
        }
    }

    private bool SubmitInLDAP
    {
        get
        {
            return _submitInLDAP;
        }
    }

    private bool ConnectToLDAP
    {
        get
        {
            return _connectToLDAP;
        }
    }

    public bool AllowReinitialization
    {
        get
        {
            // Because this is true, ReinitializeDB is held back only by its role check.
            return true;
        }
    }

    private BRIXSecurityManagerCore ManagerCore
    {
        get
        {
            // The core is built once. Its constructor gets the principal, plus the config
            // collection when Initialize stored one, so a configured managerCoreCLRType must offer
            // the matching constructor.
            if (_managerCore == null)
            {
                try
                {
                    if (_configSettings == null)
                    {
                        _managerCore = (BRIXSecurityManagerCore)CreateObjectFromType(ManagerCoreCLRType, true, new object[] { Principal });
                    }
                    else
                        _managerCore = (BRIXSecurityManagerCore)CreateObjectFromType(ManagerCoreCLRType, true, new object[] { Principal, _configSettings });
                }
                catch (Exception e)
            {
                    // Any creation failure is rethrown with the type name in the message and the
                    // original as inner exception, so a wrong managerCoreCLRType is easy to spot.
                    throw new Exception(string.Format("Unable to create BRIXSecurityManagerCore from: {0}.", ManagerCoreCLRType), e);
                }
                // Picks up a ticket that was set before the core existed; the Ticket setter only
                // reaches an existing core.
                if (Ticket != Guid.Empty)
                    _managerCore.Ticket = Ticket;
            }
            // Catches reflection returning null without throwing, for example for an empty type
            // name or a name Type.GetType cannot resolve that has no comma.
            if (_managerCore == null)
                throw new Exception(string.Format("Unable to create BRIXSecurityManagerCore from: {0}.", ManagerCoreCLRType));
            return _managerCore;
        }
    }

    #endregion

#pragma warning restore 612

    /// <summary>
    /// Builds the BRIXSecurityBase named by BRIXSecurityCLRType and passes the config collection to
    /// its constructor; a failure is rethrown with the type name attached.
    /// </summary>
    private BRIXSecurityBase CreateBRIXSecurity(NameValueCollection config)
    {
        BRIXSecurityBase bs;
        try
        {
            bs = (BRIXSecurityBase)CreateObjectFromType(BRIXSecurityCLRType, true, new object[] { config });
        }
        catch (Exception e)
        {
            throw new Exception(string.Format("Unable to create BRIXSecurity from: {0}.", BRIXSecurityCLRType), e);
        }
        return bs;
    }

    /// <summary>
    /// Parameterless variant: the object is built with an empty argument list, and failures are not
    /// wrapped as in the config overload.
    /// </summary>
    private BRIXSecurityBase CreateBRIXSecurity()
    {
        BRIXSecurityBase bs = (BRIXSecurityBase)CreateObjectFromType(BRIXSecurityCLRType, true, new object[] { });
        return bs;
    }

    /// <summary>
    /// Creates an object from a type name and constructor arguments. An empty name gives null. An
    /// assembly-qualified name goes through Type.GetType; otherwise a Class,Assembly pair is loaded
    /// by hand.
    /// </summary>
    private static object CreateObjectFromType(string clrType, bool throwException, object[] args)
    {
        object obj = null;
        if (String.IsNullOrEmpty(clrType))
            return null;
        try
        {
            // Type.GetType resolves assembly-qualified names such as the defaults and returns
            // null, rather than throwing, when the type is not found.
            Type type = Type.GetType(clrType);
            if (type != null)
                obj = Activator.CreateInstance(type, args);
            else
            {
                // Fallback only for names with exactly one comma, such as Class,Assembly. A full
                // assembly name with Version, Culture and PublicKeyToken parts splits into more
                // than two pieces and skips this path, leaving obj null.
                string[] classAssembly = clrType.Split(new char[] { ',' });
                if (classAssembly.Length == 2)
                {
                    Assembly assembly = Assembly.Load(classAssembly[1]);
                    if (assembly != null)
                        obj = assembly.CreateInstance(classAssembly[0], true, BindingFlags.CreateInstance, null, args, null, null);
                }
            }
        }
        catch
        {
            // With throwException set, the original exception propagates unchanged; otherwise any
            // failure becomes a null result.
            if (throwException)
                throw;
            return null;
        }
        return obj;
    }

    /// <summary>
    /// Reads an optional boolean setting. A missing key gives the default. True and false are
    /// accepted in any casing, and any other text is passed to ThrowArgumentException with the key
    /// name.
    /// </summary>
    private static bool GetBooleanValue(NameValueCollection config, string valueName, bool defaultValue)
    {
        string param = config[valueName];
        if (param == null)
        {
            return defaultValue;
        }
        
        if (param.ToLower().Equals("true"))
            return true;

        if (param.ToLower().Equals("false"))
            return false;

        ThrowArgumentException("The value must be a boolean for property.", valueName);
        return false;
    }

    /// <summary>
    /// Parses an optional integer setting with the invariant culture and range-checks it. Missing
    /// keys give the default, zeroAllowed decides whether 0 passes, and a positive maxValueAllowed
    /// sets an inclusive upper bound.
    /// </summary>
    private static int GetIntValue(NameValueCollection config, string valueName, int defaultValue, bool zeroAllowed, int maxValueAllowed)
    {
        string param = config[valueName];

        if (param == null)
        {
            return defaultValue;
        }

        int num = 0;
        try
        {
            num = Convert.ToInt32(param, CultureInfo.InvariantCulture);
        }
        catch (InvalidCastException e)
        {
            if (zeroAllowed)
            {
                ThrowArgumentException("The value must be a non-negative integer for property.", valueName, e);
            }
            ThrowArgumentException("The value must be a positive integer for property.", valueName, e);
        }

        // Negative numbers fail whatever zeroAllowed says; zero fails only when zeroAllowed is
        // false, as for minRequiredPasswordLength.
        if (zeroAllowed && num < 0)
        {
            ThrowArgumentException("The value must be a non-negative integer for property.", valueName);
        }
        if ((!zeroAllowed && num <= 0))
        {
            ThrowArgumentException("The value must be a non-negative integer for property.", valueName);
        }

        // A bound of 0 or less disables this check. With passwordExpirationPeriod's bound of 360,
        // 360 passes and 400 is reported as too big, naming the key and the limit.
        if (maxValueAllowed > 0 && num > maxValueAllowed)
        {
            ThrowArgumentException("The value is too big for '" + valueName + "' must be smaller than " + maxValueAllowed.ToString(CultureInfo.InvariantCulture), valueName);
        }
        return num;
    }

    private string GetUserName(IPrincipal principal)
    {
        IIdentity id = principal.Identity;
        string signature = id.Name.ToUpper();
        int pos = signature.LastIndexOf(@"\");
        if (pos > 0) return signature.Substring(pos + 1);
        else return signature;
    }

    private string GetUserDomain(IPrincipal principal)
    {
        IIdentity id = principal.Identity;
        string signature = id.Name.ToUpper();
        int pos = signature.LastIndexOf(@"\");
        if (pos > 0)
        {
            return signature.Substring(0, pos);
        }
        else
            return null;
    }

    #region public constructors
    /// <summary>
    /// Initializes and returns a new instance of the <see cref="BRIXSecurityManager"/> class.
    /// The <paramref name="config"/> nameValueCollection are used to setup the default state of this instance
    /// </summary>
    public BRIXSecurityManager(IPrincipal principal, NameValueCollection config)
        : this(principal)
    {
        if (principal == null)
            throw new ArgumentNullException("Parameter principal is null.");
        if (config == null)
            throw new ArgumentNullException("Parameter config is null.");

        // By the time Initialize runs, the chained constructor has already run the base
        // constructor and stored the principal.
        Initialize(config);
    }

    /// <summary>
    /// Initializes and returns a new instance of the <see cref="BRIXSecurityManager"/> class.
    /// </summary>
    /// <param name="principal">The principal.</param>
    public BRIXSecurityManager(IPrincipal principal)
        : base(principal)
    {
        // Without a config collection every setting keeps its field default, the connection
        // details are resolved from app settings under the Security prefix, and the core is built
        // with the principal alone.
        if (principal == null)
            throw new ArgumentNullException("Parameter principal is null.");
        this._principal = principal;
    }
    #endregion

    /// <summary>
    /// Initializes the specified collection of custom settings.
    /// </summary>
    /// <param name="config">A NameValueCollection of the name/value pairs representing
    /// the provider-specific attributes specified in the configuration for this
    /// provider.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="config"/> is null. </exception>
    private void Initialize(NameValueCollection config)
    {
        if (config == null)
            throw new ArgumentNullException("Parameter config is null.");

        // Initialize values from web.config.
        this._configSettings = config;

        // An empty or missing description is replaced with the manager's class name. Remove comes
        // first because NameValueCollection.Add appends a value to an existing key rather than
        // replacing it.
        if (string.IsNullOrEmpty(config["description"]))
        {
            config.Remove("description");
            config.Add("description", "BRIXSecurityManager");
        }

        // Only a case-insensitive TRUE turns the ticket on; any other non-empty text turns it off,
        // and an absent setting keeps the current value.
        if (!string.IsNullOrEmpty(config["useSecurityTicket"]))
            _useSecurityTicket = (config["useSecurityTicket"].ToUpper().Equals("TRUE"));


        // Each call passes the field's current value as default, so an absent key keeps it: with
        // no setting, passwordExpirationPeriod stays 90. Out-of-range values are passed to
        // ThrowArgumentException.
        _passwordExpirationPeriod = GetIntValue(config, "passwordExpirationPeriod", _passwordExpirationPeriod, true, 360);
        _passwordExpirationLockOutPeriod = GetIntValue(config, "passwordExpirationLockOutPeriod", _passwordExpirationLockOutPeriod, true, 3650);
        _minRequiredPasswordLength = GetIntValue(config, "minRequiredPasswordLength", _minRequiredPasswordLength, false, 128);
        _minRequiredNonAlphanumericCharacters = GetIntValue(config, "minRequiredNonalphanumericCharacters", _minRequiredNonAlphanumericCharacters, true, 128);

        // Patterns and type names are replaced only by non-empty settings; an empty value keeps
        // the built-in default.
        if (!string.IsNullOrEmpty(config["passwordStrengthRegularExpression"]))
            _passwordStrengthRegularExpression = config["passwordStrengthRegularExpression"];

        if (!string.IsNullOrEmpty(config["aliasStrengthRegularExpression"]))
            _aliasStrengthRegularExpression = config["aliasStrengthRegularExpression"];

        if (!string.IsNullOrEmpty(config["userNameStrengthRegularExpression"]))
            _usernameStrengthRegularExpression = config["userNameStrengthRegularExpression"];

        if (!string.IsNullOrEmpty(config["requiresEMail"]))
            _requiresEMail = (config["requiresEMail"].ToUpper().Equals("TRUE"));

        if (!string.IsNullOrEmpty(config["managerCoreCLRType"]))
            _managerCoreCLRType = config["managerCoreCLRType"];

        if (!string.IsNullOrEmpty(config["securityCLRType"]))
            _securityBaseCLRType = config["securityCLRType"];

        // The setting is mapped rather than copied: Hash becomes HASHED and an unknown word
        // becomes ENCRYPTED.
        if (!string.IsNullOrEmpty(config["passwordFormat"]))
        {
            _mode = GetPasswordFormat(config["passwordFormat"]);
        }

        // Both are copied as given, possibly null; the next two checks demand exactly one of them.
        this._connectionStringKey = config["connectionStringKey"];
        this._connectionString = config["connectionString"];
        
        if (String.IsNullOrEmpty(_connectionString) && String.IsNullOrEmpty(_connectionStringKey))
            ThrowArgumentException("The provider definition must include either 'connectionString' or 'connectionStringKey'.", "");

        if (!String.IsNullOrEmpty(_connectionString) && !String.IsNullOrEmpty(_connectionStringKey))
            ThrowArgumentException("The provider definition can not include both 'connectionString' and 'connectionStringKey'.", "");

        // Key route: the provider comes from config dbProvider, else from the app setting named
        // key plus DBProvider, else keeps the field's current value. Either source marks it as
        // set, so the DbProvider getter will not reread it.
        if (!String.IsNullOrEmpty(_connectionStringKey))
        {
            string pName = config["dbProvider"];
            if (String.IsNullOrEmpty(pName))
                pName = BSContext.GetStringValueFromAppSettings(_connectionStringKey + "DBProvider", "");
            if (!String.IsNullOrEmpty(pName))
            {
                this._dbProvider = pName;
                _dbProviderSet = true;
            }
            // String.Equals here is ordinal and case-sensitive, so mssql or oracle in lower case
            // is rejected.
            if (!String.Equals("MSSQL", _dbProvider) && !String.Equals("File", _dbProvider) && !String.Equals("Oracle", _dbProvider))
                 ThrowArgumentException("Illegal dbProvider defined: '" + this._dbProvider + "'", "dbProvider");

            // With key Security and provider MSSQL this reads SecurityMSSQLConnectionString. An
            // empty result is kept as is, and the ConnectionString getter will try again when
            // first read.
            this._connectionString = BSContext.GetStringValueFromAppSettings(this._connectionStringKey + this._dbProvider + "ConnectionString", "");
        }
        else
        {
            // Direct route: config dbProvider overrides the provider, otherwise the field keeps
            // its current value, which starts as MSSQL. The provider name is not checked against a
            // list on this route.
            string pName = config["dbProvider"];
            if (!String.IsNullOrEmpty(pName))
            {
                this._dbProvider = pName;
                _dbProviderSet = true;
            }
            if (string.IsNullOrEmpty(_dbProvider))
                ThrowArgumentException("The provider definition must include 'dbProvider' when 'connectionString' is used.", "");
        }

        // Key, vector and internal domain alias change only with non-empty settings; they reach
        // the business layer on every SecurityBF read.
        if (!string.IsNullOrEmpty(config["encryptionKey"]))
            _encryptionKey = config["encryptionKey"];

        if (!string.IsNullOrEmpty(config["initializationVector"]))
            _initializationVector = config["initializationVector"];

        if (!string.IsNullOrEmpty(config["internalDomainAlias"]))
            _internalDomainAlias = config["internalDomainAlias"];
    }

    /// <summary>
    /// Maps a passwordFormat setting, case-insensitively, to one of three modes. NONE and CLEAR
    /// give CLEAR, HASH and HASHED give HASHED, and ENCRYPT, ENCRYPTED or any other text gives
    /// ENCRYPTED, so a misspelt value falls back to encryption.
    /// </summary>
    private string GetPasswordFormat(string passwordFormat)
    {
        string mode;
        switch (passwordFormat.ToUpper())
        {
            case "NONE":
                mode = "CLEAR";
                break;
            case "CLEAR":
                mode = "CLEAR";
                break;
            case "HASH":
                mode = "HASHED";
                break;
            case "HASHED":
                mode = "HASHED";
                break;
            case "ENCRYPT":
                mode = "ENCRYPTED";
                break;
            case "ENCRYPTED":
                mode = "ENCRYPTED";
                break;
            default:
                mode = "ENCRYPTED";
                break;
        }
        return mode;
    }

    [Obsolete("This method is only intended for initializing the BRIX Security Database. Do not call it on a running system; it will completely delete the content of the database and reinitialize it.")]
    public bool ReinitializeDB()
    {
        // Passes a fixed pair of internal and external domain definitions; role checks and the
        // actual reset happen in the eight-argument overload.
        return this.ReinitializeDB(
            "MELVENIX", "MELVENIX users", "CALDELIO", "Domain for Internal MELVENIX users.",
            "EXT", "External users", "DATACENTER01", "Domain for External users.");
    }

    [Obsolete("This method is only intended for initializing the BRIX Security Database. Do not call it on a running system; it will completely delete the content of the database and reinitialize it.")]
    public bool ReinitializeDB(
        string internalDomainAlias, string internalDomainName, string internalDomainWindowsName, string internalDomainDescription,
        string externalDomainAlias, string externalDomainName, string externalDomainWindowsName, string externalDomainDescription)
    {
        // The prefix is the declaring type plus method name, for example
        // GALDALOR.BRIX.Security.BRIXSecurityManager.ReinitializeDB, and labels the access reports
        // made below.
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        // The whole database is deleted, so the caller must be allowed to delete every kind of object in it.
        if(!IsInRole(SecurityRoleConstant.DeleteDomains) || !IsInRole(SecurityRoleConstant.DeleteRoles) || !IsInRole(SecurityRoleConstant.DeleteServices) || !IsInRole(SecurityRoleConstant.DeleteCategories))
        {
            // All four delete roles are listed together in the report, even when only one of them
            // is missing.
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteDomains, SecurityRoleConstant.DeleteRoles, SecurityRoleConstant.DeleteServices, SecurityRoleConstant.DeleteCategories });
        }

        bool result = false;
        // The business layer receives both domain definitions in one call; result turns true only
        // after that call returns.
        if (this.AllowReinitialization)
        {
            SecurityBFInternal sbf = this.SecurityBF;
            sbf.ReInitializeDB(internalDomainAlias, internalDomainName, internalDomainWindowsName, internalDomainDescription, externalDomainAlias, externalDomainName, externalDomainWindowsName, externalDomainDescription);
            result = true;
        }
        return result;
    }

    #region User

    /// <summary>
    /// Gets the specified user as identified by userId.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="userId"/> is null. </exception>
    public override BRIXUser GetUser(Guid userId)
    {
        // Only the id is passed on, so cache and database are searched by OID alone and the access
        // rules of the private GetUser decide what is returned.
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        ArgGuidNotEmpty(userId, "userId", prefix);

        return GetUser(userId, null, null, null, prefix);
    }

    /// <summary>
    /// Gets the specified user as identified by username.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="username"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="username"/> is empty. </exception>
    public override BRIXUser GetUser(string username)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(username, "username", prefix);

        string signatureWithoutDomain = GetUserNameWithoutDomain(username);
        string domainName = GetDomainName(username);
        if (!string.IsNullOrEmpty(domainName))
        {
            BRIXDomain domain = this.GetDomain(domainName);
            if (domain != null)
                domainName = domain.Alias;
        }

        return GetUser(Guid.Empty, signatureWithoutDomain, null, domainName, prefix);
    }

    /// <summary>
    /// Gets the name of the user without domain.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <returns></returns>
    private static string GetUserNameWithoutDomain(string username)
    {
        // Same split as GetUserName, but on the raw string, keeping the original casing; a
        // backslash at index 0 counts as no domain.
        int pos = username.LastIndexOf(@"\");
        if (pos > 0) return username.Substring(pos + 1);
        else return username;
    }

    /// <summary>
    /// Gets the name of the user domain.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <returns></returns>
    private static string GetDomainName(string username)
    {
        int pos = username.LastIndexOf(@"\");
        if (pos > 0)
        {
            string domainName = username.Substring(0, pos);
            pos = domainName.LastIndexOf(@"\");
            if (pos > 0)
            {
                domainName = domainName.Substring(0, pos);
            }
            return domainName;
        }
        else
            return null;
    }

    /// <summary>
    /// Gets the specified user as identified by username and domainAlias.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="username"/> ordq <paramref name="domainAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="username"/> ordq <paramref name="domainAlias"/> is empty. </exception>
    public override BRIXUser GetUser(string username, string domainAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        ArgNotNullOrEmpty(username, "username", prefix);
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);

        // Any domain prefix inside username is discarded; the explicit domainAlias decides.
        string signatureWithoutDomain = GetUserNameWithoutDomain(username);

        string domainName = null;
        // An unknown domain leaves domainName null, and the private GetUser then searches by
        // username alone.
        BRIXDomain domain = this.GetDomain(domainAlias);
        if (domain != null)
            domainName = domain.Alias;

        return GetUser(Guid.Empty, signatureWithoutDomain, null, domainName, prefix);
    }

    /// <summary>
    /// Gets the specified user as identified by username, orgUnitAlias and domainAlias.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <param name="orgUnitAlias">The org unit alias.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="username"/> , <paramref name="orgUnitAlias"/>  or <paramref name="domainAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="username"/> , <paramref name="orgUnitAlias"/>  or <paramref name="domainAlias"/> is empty. </exception>
    public override BRIXUser GetUser(string username, string orgUnitAlias, string domainAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        ArgNotNullOrEmpty(username, "username", prefix);
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);

        string signatureWithoutDomain = GetUserNameWithoutDomain(username);

        string domainName = null;

        BRIXDomain domain = this.GetDomain(domainAlias);
        if(domain != null)
            domainName = domain.Alias;

        // The org unit alias is passed on, but the private GetUser does not use it to narrow
        // either its cache or its database search.
        return GetUser(Guid.Empty, signatureWithoutDomain, orgUnitAlias, domainName, prefix);
    }

    /// <summary>
    /// Gets the specified user as identified by userId, username, orgUnitAlias and domainAlias.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <param name="username">The username.</param>
    /// <param name="orgUnitAlias">The org unit alias.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <param name="prefix"></param>
    /// <returns></returns>
    /// <exception cref="BRIXException">
    /// The exception that is thrown when the security could not be updated.
    /// </exception>
    private BRIXUser GetUser(Guid userId, string username, string orgUnitAlias, string domainAlias, string prefix)
    {
        username = NormalizeString(username);
        orgUnitAlias = NormalizeString(orgUnitAlias);
        domainAlias = NormalizeString(domainAlias);

        bool viewOwnUser = false;
        bool viewPersonalSettings = false;
        // Since && binds tighter than ||, ViewUsers, or ViewOwnUsers with an id, allows any user.
        // ViewOwnUsers by name limits the result to the caller's org unit, and
        // ViewPersonalSettings to the caller's own user.
        if(IsInRole(SecurityRoleConstant.ViewUsers) || IsInRole(SecurityRoleConstant.ViewOwnUsers) && !userId.Equals(Guid.Empty))
        {
            viewOwnUser = false;
            viewPersonalSettings = false;
        }
        else if(IsInRole(SecurityRoleConstant.ViewOwnUsers))
        {
            viewOwnUser = true;
            viewPersonalSettings = false;
        }
        else if(IsInRole(SecurityRoleConstant.ViewPersonalSettings))
        {
            viewPersonalSettings = true;
            viewOwnUser = false;
        }
        else
        {
            // With none of the three roles, the denial is handed to HandleNoAccessToRoles with the
            // full list of roles that would have allowed it.
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewUsers, SecurityRoleConstant.ViewOwnUsers, SecurityRoleConstant.ViewPersonalSettings });
        }

        BRIXUser user = null;

        // One user cache is shared by every user lookup, list and search, so they return the same
        // instance for one OID.
        if (_users == null)
            _users = new BRIXUserCollection(this);

        // Cache order is id, then username with domain. An org unit alias alone does not narrow
        // the search, so both remaining branches search by username only.
        if(!userId.Equals(Guid.Empty))
            user = _users.FindByOID(userId);
        else if(!string.IsNullOrEmpty(username))
        {
            if(!string.IsNullOrEmpty(domainAlias))
                user = _users.FindByUsernameAndDomain(username, domainAlias);
            else if(!string.IsNullOrEmpty(orgUnitAlias))
                user = _users.FindByUsername(username);
            else
                user = _users.FindByUsername(username);
        }

        // Cache miss: the business layer is asked with the same precedence. A domain-qualified
        // name returns a reader with its command, while id and plain-name lookups return a data
        // set.
        if(user == null)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            DSSecurity ds = null;
            IDataReader reader = null;
            IDbCommand cmd = null;

            try
            {
                if(!userId.Equals(Guid.Empty))
                    ds = securityBF.GetUser(userId, false);
                else if(!string.IsNullOrEmpty(username))
                {
                    if(!string.IsNullOrEmpty(domainAlias))
                        reader = securityBF.GetUserReaderByDomainAndSignature(username, domainAlias, false, out cmd);
                    else if(!string.IsNullOrEmpty(orgUnitAlias))
                        ds = securityBF.GetUserBySignature(username, false);
                    else
                        ds = securityBF.GetUserBySignature(username, false);
                }

                if(reader != null)
                {
                    // The reader's result sets come as domain, org unit, user. Each set is read
                    // only if the one before it had a row, so a missing domain or org unit row
                    // leaves user null, and each object is built on its parent.
                    if(reader.Read())
                    {
                        BRIXDomain domain = BRIXDomain.CreateClass(this, reader);
                        reader.NextResult();
                        if(reader.Read())
                        {
                            BRIXOrgUnit ou = BRIXOrgUnit.CreateClass(this, domain, reader);
                            reader.NextResult();
                            if(reader.Read())
                            {
                                user = BRIXUser.CreateClass(this, ou, reader);
                            }
                        }
                    }
                }
                else if(ds != null)
                {
                    // Exactly one user row is required; none or several leave user null. The
                    // owning org unit comes from the row relation and is resolved through
                    // GetOrgUnit with that row, which reuses a cached instance or builds one
                    // without a query.
                    if(ds.CUserTable.Rows.Count == 1)
                    {
                        DSSecurity.CUser row = ds.CUserTable[0];
                        DSSecurity.COrgUnit rowOU = row.rCInOU;
                        BRIXOrgUnit ou = GetOrgUnit(rowOU.C_OID, rowOU);
                        user = BRIXUser.CreateClass(this, ou, row);
                    }
                }
            }
            finally
            {
                // Closing the reader and the connection behind cmd happens even when building the
                // objects throws; the data-set path needs no cleanup here.
                if(reader != null)
                    reader.Close();
                if(cmd != null)
                {
                    cmd.Connection.Close();
                    cmd.Dispose();
                }
            }

            // Only found users are cached, so a miss queries the business layer again next time.
            if(user != null)
                _users.AddInternal(user);
        }

        bool noAccess = false;
        // Ownership check after loading. A restricted caller gets a user from another org unit
        // (viewOwnUser) or any user but themself (viewPersonalSettings) reported through
        // HandleNoAccessToObject; a null user skips this and null is returned.
        if(viewOwnUser)
        {
            if(user != null)
            {
                if(!CurrentUser.OrgUnit.OID.Equals(user.OrgUnit.OID))
                    noAccess = true;
            }
        }
        else if(viewPersonalSettings)
        {
            if(user != null)
            {
                if(!CurrentUser.OID.Equals(user.OID))
                    noAccess = true;
            }
        }

        if(noAccess)
        {
            HandleNoAccessToObject(prefix, user);
        }

        return user;
    }

    #endregion

    #region Group

    /// <summary>
    /// Gets the specified BRIXGroup as identified by groupId.
    /// </summary>
    /// <param name="groupId">The group identifier.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="groupId"/> is null. </exception>
    public override BRIXGroup GetGroup(Guid groupId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(groupId, "groupId", prefix);

        // The id goes on alone; the other filters are null.
        return GetGroup(groupId, null, null, null);
    }

    /// <summary>
    /// Gets the specified BRIXGroup as identified by groupAlias.
    /// </summary>
    /// <param name="groupAlias">The group alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="groupAlias"/> is null. </exception>
    public override BRIXGroup GetGroup(string groupAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(groupAlias, "groupAlias", prefix);
        
        // Alias alone: the private GetGroup searches its cache and the database by group alias
        // without a domain.
        return GetGroup(Guid.Empty, groupAlias, null, null);
    }

    /// <summary>
    /// Gets the specified BRIXGroup as identified by groupAlias and domainAlias.
    /// </summary>
    /// <param name="groupAlias">The group alias.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="groupAlias"/> or <paramref name="domainAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="groupAlias"/> or <paramref name="domainAlias"/> is empty. </exception>
    public override BRIXGroup GetGroup(string groupAlias, string domainAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(groupAlias, "groupAlias", prefix);
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);

        // The domain alias does not narrow the cache search but is sent with the database query.
        return GetGroup(Guid.Empty, groupAlias, null, domainAlias);
    }

    /// <summary>
    /// Gets the specified BRIXGroup as identified by groupAlias, oruAlias and domainAlias.
    /// </summary>
    /// <param name="groupAlias">The group alias.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <param name="orgUnitAlias"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="groupAlias"/>, <paramref name="orgUnitAlias"/> or <paramref name="domainAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="groupAlias"/>, <paramref name="orgUnitAlias"/> or <paramref name="domainAlias"/> is empty. </exception>
    public override BRIXGroup GetGroup(string groupAlias, string orgUnitAlias, string domainAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(groupAlias, "groupAlias", prefix);
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);

        // All three names are passed, but only the group alias and domain alias reach the database
        // query.
        return GetGroup(Guid.Empty, groupAlias, orgUnitAlias, domainAlias);
    }

    /// <summary>
    /// Gets the specified group as identified by groupId, groupAlias and domainAlias.
    /// </summary>
    /// <param name="groupId">The group identifier.</param>
    /// <param name="groupAlias">The group alias.</param>
    /// <param name="orgUnitAlias">The org unit alias.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <returns></returns>
    /// <exception cref="BRIXException">
    /// The exception that is thrown when the security could not be updated.
    /// </exception>
    private BRIXGroup GetGroup(Guid groupId, string groupAlias, string orgUnitAlias, string domainAlias)
    {
        groupAlias = NormalizeString(groupAlias);
        orgUnitAlias = NormalizeString(orgUnitAlias);
        domainAlias = NormalizeString(domainAlias);

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        // ViewGroups allows any group. ViewOwnGroups, ViewOwnUsers or ViewPersonalSettings allow
        // only groups in the caller's org unit, checked after loading.
        bool viewOwnGroup = false;
        if(IsInRole(SecurityRoleConstant.ViewGroups))
        {
            viewOwnGroup = false;
        }
        else if(IsInRole(SecurityRoleConstant.ViewOwnGroups) || IsInRole(SecurityRoleConstant.ViewOwnUsers) || IsInRole(SecurityRoleConstant.ViewPersonalSettings))
        {
            viewOwnGroup = true;
        }
        else
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewGroups, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewOwnUsers, SecurityRoleConstant.ViewPersonalSettings });
        }

        BRIXGroup group = null;

        if (_groups == null)
            _groups = new BRIXGroupCollection(this);

        // Cache search ignores the org unit and domain aliases: every alias branch calls
        // FindByAlias with the group alias alone.
        if(!groupId.Equals(Guid.Empty))
            group = _groups.FindByOID(groupId);
        else if(!string.IsNullOrEmpty(groupAlias))
        {
            if(!string.IsNullOrEmpty(orgUnitAlias))
                group = _groups.FindByAlias(groupAlias);
            else if(!string.IsNullOrEmpty(domainAlias))
                group = _groups.FindByAlias(groupAlias);
            else
                group = _groups.FindByAlias(groupAlias);
        }

        if(group == null)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            DSSecurity ds = null;
            // The database query uses the group alias with the domain alias, or the id;
            // orgUnitAlias is not sent.
            if(!groupId.Equals(Guid.Empty))
                ds = securityBF.GetGroup(groupId, false);
            else if(!string.IsNullOrEmpty(groupAlias))
            {
                ds = securityBF.GetGroupByAlias(groupAlias, domainAlias, false);
            }
            // Exactly one row yields a group. Its org unit is resolved by id through the public
            // GetOrgUnit, so that method's own role checks also apply here.
            if(ds.CGroupTable.Rows.Count == 1)
            {
                DSSecurity.CGroup row = ds.CGroupTable[0];
                BRIXOrgUnit ou = this.GetOrgUnit(row.rCInOU.C_OID);
                group = BRIXGroup.CreateClass(this, ou, row);
            }
            if(group != null)
                _groups.AddInternal(group);
        }

        // Restricted callers get a group from another org unit reported through
        // HandleNoAccessToObject; a null group is returned unchecked.
        if (viewOwnGroup && group != null)
        {
            if(!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
            {
                HandleNoAccessToObject(prefix, group);
            }
        }

        return group;
    }

    #endregion

    #region Role

    /// <summary>
    /// Gets the specified BRIXRole as identified by roleId.
    /// </summary>
    /// <param name="roleId">The role identifier.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="roleId"/> is null. </exception>
    public override BRIXRole GetRole(Guid roleId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(roleId, "roleId", prefix);

        // Id only; the alias is null.
        return GetRole(roleId, null);
    }

    /// <summary>
    /// Gets the specified BRIXRole as identified by roleAlias.
    /// </summary>
    /// <param name="roleAlias">The role alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="roleAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="roleAlias"/> is empty. </exception>
    public override BRIXRole GetRole(string roleAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(roleAlias, "roleAlias", prefix);

        // Alias only; the id is Guid.Empty.
        return GetRole(Guid.Empty, roleAlias);
    }

    /// <summary>
    /// Gets the specified role as identified by roleId and roleAlias.
    /// </summary>
    /// <param name="roleId">The role identifier.</param>
    /// <param name="roleAlias">The role alias.</param>
    /// <returns></returns>
    /// <exception cref="BRIXException">
    /// The exception that is thrown when the security could not be updated.
    /// </exception>
    private BRIXRole GetRole(Guid roleId, string roleAlias)
    {
        roleAlias = NormalizeString(roleAlias);

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        // Either ViewRoles or ViewServices is enough to look up a role.
        if(!IsInRole(SecurityRoleConstant.ViewRoles) && !IsInRole(SecurityRoleConstant.ViewServices))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewRoles, SecurityRoleConstant.ViewServices });
        }

        BRIXRole role = null;

        if (_roles == null)
            _roles = new BRIXRoleCollection(this);

        // Cache first, by id when given, otherwise by alias.
        if(!roleId.Equals(Guid.Empty))
            role = _roles.FindByOID(roleId);
        else if(!string.IsNullOrEmpty(roleAlias))
            role = _roles.FindByAlias(roleAlias);

        if(role == null)
        {
            // Names swap between layers: a BRIXRole is read with the business layer's GetService
            // or GetServiceByAlias and built from a CService row.
            SecurityBFInternal securityBF = this.SecurityBF;
            DSSecurity ds = null;
            if(!roleId.Equals(Guid.Empty))
                ds = securityBF.GetService(roleId);
            else if(!string.IsNullOrEmpty(roleAlias))
                ds = securityBF.GetServiceByAlias(roleAlias);
            // Exactly one row yields a role; none or several leave it null and nothing is cached.
            if(ds.CServiceTable.Rows.Count == 1)
            {
                DSSecurity.CService row = ds.CServiceTable[0];
                role = BRIXRole.CreateClass(this, row);
            }
            if(role != null)
                _roles.AddInternal(role);
        }

        return role;
    }

    #endregion

    #region Service

    /// <summary>
    /// Gets the specified BRIXService as identified by serviceId.
    /// </summary>
    /// <param name="serviceId">The roleId identifier.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="serviceId"/> is null. </exception>
    public override BRIXService GetService(Guid serviceId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(serviceId, "serviceId", prefix);

        // Id only; the alias is null.
        return GetService(serviceId, null);
    }

    /// <summary>
    /// Gets the specified BRIXService as identified by serviceAlias.
    /// </summary>
    /// <param name="serviceAlias">The service alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="serviceAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="serviceAlias"/> is empty. </exception>
    public override BRIXService GetService(string serviceAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(serviceAlias, "serviceAlias", prefix);

        // Alias only; the id is Guid.Empty.
        return GetService(Guid.Empty, serviceAlias);
    }

    /// <summary>
    /// Gets the specified service as identified by serviceId and serviceAlias.
    /// </summary>
    /// <param name="serviceId">The role id.</param>
    /// <param name="serviceAlias">The service alias.</param>
    /// <returns></returns>
    /// <exception cref="BRIXException">
    /// The exception that is thrown when the security could not be updated.
    /// </exception>
    private BRIXService GetService(Guid serviceId, string serviceAlias)
    {
        serviceAlias = NormalizeString(serviceAlias);

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        // Any one of seven view roles permits a service lookup, since services are reachable from
        // org units, groups, categories and roles.
        if(!IsInRole(SecurityRoleConstant.ViewServices) && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOwnGroups) && !IsInRole(SecurityRoleConstant.ViewOrgUnits) && !IsInRole(SecurityRoleConstant.ViewGroups) && !IsInRole(SecurityRoleConstant.ViewCategories) && !IsInRole(SecurityRoleConstant.ViewRoles))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits, SecurityRoleConstant.ViewGroups, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewRoles });
        }

        BRIXService service = null;

        if (_services == null)
            _services = new BRIXServiceCollection(this);

        if(!serviceId.Equals(Guid.Empty))
            service = _services.FindByOID(serviceId);
        else if(!string.IsNullOrEmpty(serviceAlias))
            service = _services.FindByAlias(serviceAlias);
        
        if(service == null)
        {
            // Mirror of GetRole: a BRIXService is read with the business layer's GetRole or
            // GetRoleByAlias and built from a CRole row.
            SecurityBFInternal securityBF = this.SecurityBF;
            DSSecurity ds = null;
            if(!serviceId.Equals(Guid.Empty))
                ds = securityBF.GetRole(serviceId);
            else if(!string.IsNullOrEmpty(serviceAlias))
                ds = securityBF.GetRoleByAlias(serviceAlias);
            // A single matching row is cached; otherwise null is returned and the next call
            // queries again.
            if(ds.CRoleTable.Rows.Count == 1)
            {
                DSSecurity.CRole row = ds.CRoleTable[0];
                service = BRIXService.CreateClass(this, row);
            }
            if(service != null)
                _services.AddInternal(service);
        }

        return service;
    }

    #endregion

    #region OrgUnit

    /// <summary>
    /// Gets the specified BRIXOrgUnit as identified by orgUnitId.
    /// </summary>
    /// <param name="orgUnitId">The org unit id.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="orgUnitId"/> is null. </exception>
    public override BRIXOrgUnit GetOrgUnit(Guid orgUnitId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(orgUnitId, "orgUnitId", prefix);

        // Public id lookup without a row, so a cache miss goes to the business layer.
        return GetOrgUnit(orgUnitId, null, null, null);
    }

    /// <summary>
    /// Gets the specified BRIXOrgUnit as identified by orgUnitId.
    /// </summary>
    /// <param name="orgUnitId">The org unit id.</param>
    /// <param name="orgUnitRow"></param>
    /// <returns></returns>
    internal BRIXOrgUnit GetOrgUnit(Guid orgUnitId, DSSecurity.COrgUnit orgUnitRow)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(orgUnitId, "orgUnitId", prefix);

        // Supplying the row lets a cache miss build the org unit, and its domain, from data
        // already loaded instead of querying again.
        return GetOrgUnit(orgUnitId, null, null, orgUnitRow);
    }

    /// <summary>
    /// Gets the specified BRIXOrgUnit as identified by orgUnitAlias.
    /// </summary>
    /// <param name="orgUnitAlias">The org unit alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="orgUnitAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="orgUnitAlias"/> is empty. </exception>
    public override BRIXOrgUnit GetOrgUnit(string orgUnitAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);

        // Alias only, without a domain, so the first cached org unit with that alias is returned.
        return GetOrgUnit(Guid.Empty, orgUnitAlias, null, null);
    }

    /// <summary>
    /// Gets the specified BRIXOrgUnit as identified by orgUnitAlias.
    /// </summary>
    /// <param name="orgUnitAlias">The org unit alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="orgUnitAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="orgUnitAlias"/> is empty. </exception>
    internal BRIXOrgUnit GetOrgUnit(string orgUnitAlias, DSSecurity.COrgUnit orgUnitRow)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
        ArgNotNull(orgUnitRow, "orgUnitRow", prefix);

        // Alias with a preloaded row; both are checked before the private lookup.
        return GetOrgUnit(Guid.Empty, orgUnitAlias, null, orgUnitRow);
    }

    /// <summary>
    /// Gets the specified BRIXOrgUnit as identified by orgUnitAlias and domainAlias.
    /// </summary>
    /// <param name="orgUnitAlias">The org unit alias.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="orgUnitAlias"/> or <paramref name="domainAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="orgUnitAlias"/> or <paramref name="domainAlias"/> is empty. </exception>
    public override BRIXOrgUnit GetOrgUnit(string orgUnitAlias, string domainAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);

        // Alias with domain; a cached entry is kept only if its domain alias matches.
        return GetOrgUnit(Guid.Empty, orgUnitAlias, domainAlias, null);
    }

    internal BRIXOrgUnit GetOrgUnit(string orgUnitAlias, string domainAlias, DSSecurity.COrgUnit orgUnitRow)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
        ArgNotNull(orgUnitRow, "orgUnitRow", prefix);

        // Alias, domain and preloaded row together; all three are checked first.
        return GetOrgUnit(Guid.Empty, orgUnitAlias, domainAlias, orgUnitRow);
    }

    /// <summary>
    /// Gets the specified org unit as identified by orgUnitId, orgUnitAlias and domainAlias.
    /// </summary>
    /// <param name="orgUnitId">The org unit id.</param>
    /// <param name="orgUnitAlias">The org unit alias.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <param name="orgUnitRow"></param>
    /// <returns></returns>
    /// <exception cref="BRIXException">
    /// The exception that is thrown when the security could not be updated.
    /// </exception>
    private BRIXOrgUnit GetOrgUnit(Guid orgUnitId, string orgUnitAlias, string domainAlias, DSSecurity.COrgUnit orgUnitRow)
    {
        orgUnitAlias = NormalizeString(orgUnitAlias);
        domainAlias = NormalizeString(domainAlias);

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        bool viewOwnOrgUnit = false;
        // && binds tighter than ||: ViewOrgUnits, ViewGroups, ViewUsers, or ViewOwnUsers with an
        // id allow any org unit. Otherwise the own-unit roles allow only the caller's org unit,
        // and with none of them the denial is reported.
        if(IsInRole(SecurityRoleConstant.ViewOrgUnits) || IsInRole(SecurityRoleConstant.ViewGroups) || IsInRole(SecurityRoleConstant.ViewUsers) || IsInRole(SecurityRoleConstant.ViewOwnUsers) && !orgUnitId.Equals(Guid.Empty))
        {
            viewOwnOrgUnit = false;
        }
        else if(IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) || IsInRole(SecurityRoleConstant.ViewOwnGroups) || IsInRole(SecurityRoleConstant.ViewOwnUsers) || IsInRole(SecurityRoleConstant.ViewPersonalSettings))
        {
            viewOwnOrgUnit = true;
        }
        else
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOrgUnits, SecurityRoleConstant.ViewOwnOrgUnit });
        }

        BRIXOrgUnit orgUnit = null;

        if (_orgUnits == null)
            _orgUnits = new BRIXOrgUnitCollection(this);

        if(!orgUnitId.Equals(Guid.Empty))
            orgUnit = _orgUnits.FindByOID(orgUnitId);
        else if(!string.IsNullOrEmpty(orgUnitAlias))
        {
            if(!string.IsNullOrEmpty(domainAlias))
            {
                // A cached alias hit counts only when its domain alias matches case-insensitively.
                // A mismatch clears it and falls through to a database query by alias and domain.
                orgUnit = _orgUnits.FindByAlias(orgUnitAlias);
                if(orgUnit != null && !string.Equals(orgUnit.Domain.Alias, domainAlias, StringComparison.OrdinalIgnoreCase))
                    orgUnit = null;
            }
            else
                orgUnit = _orgUnits.FindByAlias(orgUnitAlias);
        }

        if(orgUnit == null)
        {
            // With a supplied row, the domain comes from the row relation, resolved from the cache
            // or built from its row, and the org unit query is skipped.
            if(orgUnitRow != null)
            {
                DSSecurity.CDomain domainRow = orgUnitRow.rCInDomain;
                BRIXDomain domain = this.GetDomain(domainRow.C_OID, domainRow);
                orgUnit = BRIXOrgUnit.CreateClass(this, domain, orgUnitRow);
            }
            else
            {
                SecurityBFInternal securityBF = this.SecurityBF;
                DSSecurity ds = null;
                if(!orgUnitId.Equals(Guid.Empty))
                    ds = securityBF.GetOrgUnit(orgUnitId, false, false);
                else if(!string.IsNullOrEmpty(orgUnitAlias))
                {
                    ds = securityBF.GetOrgUnitByAlias(orgUnitAlias, domainAlias, false, false);
                }

                // Exactly one row yields an org unit, built on its domain from the same data set.
                if(ds.COrgUnitTable.Rows.Count == 1)
                {
                    DSSecurity.COrgUnit row = ds.COrgUnitTable[0];
                    DSSecurity.CDomain domainRow = row.rCInDomain;
                    BRIXDomain domain = this.GetDomain(domainRow.C_OID, domainRow);
                    orgUnit = BRIXOrgUnit.CreateClass(this, domain, row);
                }
            }

            if(orgUnit != null)
                _orgUnits.AddInternal(orgUnit);
        }

        // Restricted callers get only their own org unit; any other is reported through
        // HandleNoAccessToObject.
        if (viewOwnOrgUnit && orgUnit != null)
        {
            if(!CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
            {
                HandleNoAccessToObject(prefix, orgUnit);
            }
        }

        return orgUnit;
    }

    #endregion

    #region Domain

    /// <summary>
    /// Gets the specified BRIXDomain as identified by domainId.
    /// </summary>
    /// <param name="domainId">The domain id.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="domainId"/> is null. </exception>
    public override BRIXDomain GetDomain(Guid domainId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(domainId, "domainId", prefix);

        // Id only, without a row.
        return GetDomain(domainId, null, null);
    }

    /// <summary>
    /// Gets the specified BRIXDomain as identified by domainId.
    /// </summary>
    /// <param name="domainId">The domain id.</param>
    /// <param name="domainRow"></param>
    /// <returns></returns>
    internal BRIXDomain GetDomain(Guid domainId, DSSecurity.CDomain domainRow)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(domainId, "domainId", prefix);
        ArgNotNull(domainRow, "domainRow", prefix);

        // Id with a preloaded row, used by GetOrgUnit so a cache miss needs no query.
        return GetDomain(domainId, null, domainRow);
    }

    /// <summary>
    /// Gets the specified BRIXDomain as identified by domainAlias.
    /// </summary>
    /// <param name="domainAlias">The domain alias.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="domainAlias"/> is null. </exception>
    /// <exception cref="ArgumentException">
    /// The exception that is thrown when the <paramref name="domainAlias"/> is empty. </exception>
    public override BRIXDomain GetDomain(string domainAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);

        // Alias only; the private lookup also matches Windows names.
        return GetDomain(Guid.Empty, domainAlias, null);
    }

    /// <summary>
    /// Gets the specified BRIXDomain as identified by domainAlias.
    /// </summary>
    /// <param name="domainAlias">The domain alias.</param>
    /// <param name="domainRow"></param>
    /// <returns></returns>
    internal BRIXDomain GetDomain(string domainAlias, DSSecurity.CDomain domainRow)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
        ArgNotNull(domainRow, "domainRow", prefix);

        return GetDomain(Guid.Empty, domainAlias, domainRow);
    }

    /// <summary>
    /// Gets the specified domain as identified by domainId and domainAlias.
    /// </summary>
    /// <param name="domainId">The domain id.</param>
    /// <param name="domainAlias">The domain alias.</param>
    /// <param name="domainRow"></param>
    /// <returns></returns>
    /// <exception cref="BRIXException">
    /// The exception that is thrown when the security could not be updated.
    /// </exception>
    private BRIXDomain GetDomain(Guid domainId, string domainAlias, DSSecurity.CDomain domainRow)
    {
        // No role check here; the GetDomains fallback below has its own.
        domainAlias = NormalizeString(domainAlias);

        if (_domains == null)
            _domains = new BRIXDomainCollection(this);

        BRIXDomain domain = null;
        if(domainId != Guid.Empty)
        {
            domain = _domains.FindByOID(domainId);
        }
        else if(!string.IsNullOrEmpty(domainAlias))
        {
            domain = _domains.FindByAlias(domainAlias);
            if(domain == null)
            {
                foreach(BRIXDomain d in _domains)
                {
                    if(string.Compare(d.WindowsName, domainAlias, true) == 0)
                    {
                        domain = d;
                        break;
                    }
                }
            }
        } 

        if(domain == null)
        {
            // A supplied row builds and caches the domain directly.
            if(domainRow != null)
            {
                domain = BRIXDomain.CreateClass(this, domainRow);
                if(domain != null)
                    _domains.AddInternal(domain);
            }
            else
            {
                // Otherwise GetDomains loads all domains once into this same cache and the search
                // is repeated over that full set. A domain still not found gives null.
                if(domainId != Guid.Empty)
                {
                    domain = this.GetDomains().FindByOID(domainId);
                }
                else if(!string.IsNullOrEmpty(domainAlias))
                {
                    domain = this.GetDomains().FindByAlias(domainAlias);
                    if (domain == null)
                    {
                        foreach (BRIXDomain d in this.GetDomains())
                        {
                            if (string.Compare(d.WindowsName, domainAlias, true) == 0)
                            {
                                domain = d;
                                break;
                            }
                        }
                    }

                }
            }
        }

        return domain;
    }

    #endregion

    #region Category

    /// <summary>
    /// Gets the specified BRIXCategory as identified by categoryId.
    /// </summary>
    /// <param name="categoryId"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// The exception that is thrown when the <paramref name="categoryId"/> is null. </exception>
    public override BRIXCategory GetCategory(Guid categoryId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(categoryId, "categoryId", prefix);

        // Id only, no row.
        return GetCategory(categoryId, null, null);
    }

    public override BRIXCategory GetCategory(string categoryAlias)
    {
        // The alias is normalised first, and only null is then rejected; the private lookup skips
        // the cache search for an empty alias.
        categoryAlias = NormalizeString(categoryAlias);

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(categoryAlias, "categoryAlias", prefix);

        return GetCategory(Guid.Empty, categoryAlias, null);
    }

    private BRIXCategory GetCategory(Guid categoryId, string categoryAlias, DSSecurity.COrgUnitCategory categoryRow)
    {
        categoryAlias = NormalizeString(categoryAlias);

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        // Any of five view roles allows a category lookup, since categories are reached from org
        // units, services and roles.
        if(!IsInRole(SecurityRoleConstant.ViewCategories) && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOrgUnits) && !IsInRole(SecurityRoleConstant.ViewServices) && !IsInRole(SecurityRoleConstant.ViewRoles))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewCategories, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits, SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewRoles });
        }

        BRIXCategory category = null;
        if (_categories == null)
            _categories = new BRIXCategoryCollection(this);

        if(!categoryId.Equals(Guid.Empty))
            category = _categories.FindByOID(categoryId);
        else if (!string.IsNullOrEmpty(categoryAlias))
            category = _categories.FindByAlias(categoryAlias);

        if(category == null)
        {
            // A supplied row builds the category without a query.
            if(categoryRow != null)
            {
                category = BRIXCategory.CreateClass(this, categoryRow);
            }
            else
            {
                SecurityBFInternal securityBF = this.SecurityBF;
                DSSecurity ds = null;
                if(!categoryId.Equals(Guid.Empty))
                    ds = securityBF.GetOrgUnitCategory(categoryId);
                else if(!string.IsNullOrEmpty(categoryAlias))
                    ds = securityBF.GetOrgUnitCategoryByAlias(categoryAlias);
                // Exactly one row yields a category; a miss leaves it null and uncached.
                if(ds.COrgUnitCategoryTable.Rows.Count == 1)
                {
                    DSSecurity.COrgUnitCategory row = ds.COrgUnitCategoryTable[0];
                    category = BRIXCategory.CreateClass(this, row);
                }
            }

            if(category != null)
                _categories.AddInternal(category);
        }

        return category;
    }

    #endregion

    public override BRIXDomainCollection GetDomains()
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        // Requires ViewOwnOrgUnit. The private GetDomain falls back on this method, so a domain
        // lookup that misses the cache is subject to this role too.
        if(!IsInRole(SecurityRoleConstant.ViewOwnOrgUnit))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnOrgUnit });
        }

        if (_domains == null)
            _domains = new BRIXDomainCollection(this);

        // The full load runs once per manager. Domains already cached by single lookups are kept
        // and the reader's duplicate is dropped, so references handed out earlier stay valid.
        if(!_domainsLoaded)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            IDbCommand cmd = null;
            try
            {
                using (IDataReader rdr = securityBF.GetAllDomainsReader(out cmd))
                {
                    while(rdr.Read())
                    {
                        BRIXDomain domain = BRIXDomain.CreateClass(this, rdr);
                        if(_domains.FindByOID(domain.OID) == null)
                        {
                            _domains.AddInternal(domain);
                        }
                    }
                }
            }
            finally
            {
                // The reader is closed by its using block; the command it came with is disposed
                // here afterward.
                if (cmd != null)
                    cmd.Dispose();
            }
            _domainsLoaded = true;
        }

        return _domains;
    }

    internal override BRIXOrgUnitCollection GetOrgUnits(BRIXDomain domain)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(domain, "domain", prefix);

        // Each internal overload fills one owner and leaves the other two null.
        return GetOrgUnits(domain, null, null);
    }

    internal override BRIXOrgUnitCollection GetOrgUnits(BRIXCategory category)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(category, "category", prefix);

        return GetOrgUnits(null, category, null);
    }

    internal override BRIXOrgUnitCollection GetOrgUnits(BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);

        return GetOrgUnits(null, null, service);
    }

    private BRIXOrgUnitCollection GetOrgUnits(BRIXDomain domain, BRIXCategory category, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        // Listing org units of any owner requires ViewOrgUnits.
        if(!IsInRole(SecurityRoleConstant.ViewOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOrgUnits });
        }

        // The returned collection is new on each call and tied to its owner; object identity comes
        // from the shared _orgUnits cache.
        BRIXOrgUnitCollection orgUnits = null;
        if(domain != null)
            orgUnits = new BRIXOrgUnitCollection(domain);
        else if(category != null)
            orgUnits = new BRIXOrgUnitCollection(category);
        else if(service != null)
            orgUnits = new BRIXOrgUnitCollection(service);

        if (_orgUnits == null)
            _orgUnits = new BRIXOrgUnitCollection(this);

        // Find OrgUnits from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;

        // Only one owner applies. A domain is queried by alias with an empty id, while services
        // and categories are queried by their ids.
        if(domain != null)
            ds = securityBF.GetOrgUnitsForDomain(Guid.Empty, domain.Alias, false, false);
        else if(service != null)
            ds = securityBF.GetOrgUnitsForRole(service.OID, false);
        else if(category != null)
            ds = securityBF.GetOrgUnitsForOrgUnitCategory(category.OID, false);

        foreach (DSSecurity.COrgUnit row in ds.COrgUnitTable)
        {
            BRIXOrgUnit orgUnit = _orgUnits.FindByOID(row.C_OID);
            if (orgUnit == null)
            {
                // A new org unit's domain is resolved by id through the public GetDomain before
                // the org unit is built on it.
                BRIXDomain parentDomain = this.GetDomain(row.rCInDomain.C_OID);
                orgUnit = BRIXOrgUnit.CreateClass(this, parentDomain, row);
                if (orgUnit != null)
                    _orgUnits.AddInternal(orgUnit);
            }
            if(orgUnit != null)
                orgUnits.AddInternal(orgUnit);
        }
        return orgUnits;
    }

    internal override BRIXUserCollection GetUsers(BRIXOrgUnit orgUnit)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);

        return GetUsers(orgUnit, null);
    }

    internal override BRIXUserCollection GetUsers(BRIXGroup group)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(group, "group", prefix);

        return GetUsers(null, group); 
    }

    private BRIXUserCollection GetUsers(BRIXOrgUnit orgUnit, BRIXGroup group)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        bool viewOnlyOrgUnitUsers = false;
        // Without ViewUsers: an own org unit needs ViewOwnUsers. A group in the caller's org unit
        // needs ViewOwnUsers and its members are then filtered to that org unit. Any other owner
        // is denied.
        if(!IsInRole(SecurityRoleConstant.ViewUsers))
        {
            if(orgUnit != null && orgUnit.OID.Equals(CurrentUser.OrgUnit.OID))
            {
                if(!IsInRole(SecurityRoleConstant.ViewOwnUsers))
                {
                    HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnUsers });
                }
            }
            else if(group != null && group.OrgUnit.OID.Equals(CurrentUser.OrgUnit.OID))
            {
                if(!IsInRole(SecurityRoleConstant.ViewOwnUsers))
                {
                    HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnUsers });
                }
                else
                {
                    viewOnlyOrgUnitUsers = true;
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewUsers });
            }
        }

        BRIXUserCollection users = null;
        if(orgUnit != null)
            users = new BRIXUserCollection(orgUnit);
        else if(group != null)
            users = new BRIXUserCollection(group);

        if (_users == null)
            _users = new BRIXUserCollection(this);

        // Find Users from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;

        // The business layer's GetOrgUnit is called with the flags false, true and its users are
        // read; GetGroups uses true, false and reads groups, so the flags pick which child table
        // is filled.
        if(orgUnit != null)
            ds = securityBF.GetOrgUnit(orgUnit.OID, false, true);
        else if(group != null)
            ds = securityBF.GetUsersForGroup(group.OID, false);

        foreach (DSSecurity.CUser row in ds.CUserTable)
        {
            BRIXUser user = _users.FindByOID(row.C_OID);
            if (user == null)
            {
                // When restricted, new user objects are built only for rows belonging to the
                // caller's org unit.
                if(!viewOnlyOrgUnitUsers || CurrentUser.OrgUnit.OID.Equals(row.rCInOU.C_OID))
                {
                    BRIXOrgUnit ou = GetOrgUnit(row.rCInOU.C_OID, row.rCInOU);
                    user = BRIXUser.CreateClass(this, ou, row);
                    if (user != null)
                        _users.AddInternal(user);
                }
            }
            // Users reach the result through the shared cache, so each OID maps to one instance
            // across calls.
            if(user != null)
                users.AddInternal(user);
        }
        return users;
    }

    internal override BRIXGroupCollection GetGroups(BRIXOrgUnit orgUnit)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);

        return GetGroups(orgUnit, null, null);
    }

    internal override BRIXGroupCollection GetGroups(BRIXUser user)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(user, "user", prefix);

        return GetGroups(null, user, null);
    }

    internal override BRIXGroupCollection GetGroups(BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);

        return GetGroups(null, null, service);
    }

    private BRIXGroupCollection GetGroups(BRIXOrgUnit orgUnit, BRIXUser user, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        bool viewOwnOrgUnit = false;
        // ViewGroups or ViewOrgUnits allow any owner. Otherwise an own org unit, or a user in it,
        // needs one of the own-scope roles. A service needs ViewServices or ViewRoles.
        if(!IsInRole(SecurityRoleConstant.ViewGroups) && !IsInRole(SecurityRoleConstant.ViewOrgUnits))
        {
            if(orgUnit != null && orgUnit.OID.Equals(CurrentUser.OrgUnit.OID))
            {
                if(!IsInRole(SecurityRoleConstant.ViewOwnGroups) && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOwnUsers) && !IsInRole(SecurityRoleConstant.ViewPersonalSettings))
                {
                    HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOwnUsers, SecurityRoleConstant.ViewPersonalSettings });
                }
            }
            else if(user != null && user.OrgUnit.OID.Equals(CurrentUser.OrgUnit.OID))
            {
                if(!IsInRole(SecurityRoleConstant.ViewOwnGroups) && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOwnUsers) && !IsInRole(SecurityRoleConstant.ViewPersonalSettings))
                {
                    HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewPersonalSettings });
                }
                else
                {
                    // Only the user branch sets the restriction; the listed groups are then
                    // limited to the caller's org unit.
                    viewOwnOrgUnit = true;
                }
            }
            else if(service != null)
            {
                if(!IsInRole(SecurityRoleConstant.ViewServices) && !IsInRole(SecurityRoleConstant.ViewRoles))
                {
                    HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewRoles });
                }
            }
            else
            {
                // No branch matched, meaning the org unit or user is outside the caller's own, so
                // the object is reported through HandleNoAccessToObject.
                if(orgUnit != null)
                    HandleNoAccessToObject(prefix, orgUnit);
                if(user != null)
                    HandleNoAccessToObject(prefix, user);
            }
        }

        BRIXGroupCollection groups = null;
        if(orgUnit != null)
            groups = new BRIXGroupCollection(orgUnit);
        else if(user != null)
            groups = new BRIXGroupCollection(user);
        else if(service != null)
            groups = new BRIXGroupCollection(service);

        if (_groups == null)
            _groups = new BRIXGroupCollection(this);

        // Find Groups from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;

        // Org unit groups come from the business layer's GetOrgUnit with the group flag set, a
        // user's groups from GetUser with its flag set, and a service's from GetGroupsForRole.
        if(orgUnit != null)
            ds = securityBF.GetOrgUnit(orgUnit.OID, true, false);
        else if(user != null)
            ds = securityBF.GetUser(user.OID, true);
        else if(service != null)
            ds = securityBF.GetGroupsForRole(service.OID, false);

        foreach (DSSecurity.CGroup row in ds.CGroupTable)
        {
            BRIXGroup group = _groups.FindByOID(row.C_OID);
            if (group == null)
            {
                // A new group object is built only when unrestricted or when its row belongs to
                // the caller's org unit.
                if(!viewOwnOrgUnit || CurrentUser.OrgUnit.OID.Equals(row.rCInOU.C_OID))
                {
                    BRIXOrgUnit ou = GetOrgUnit(row.rCInOU.C_OID, row.rCInOU);
                    group = BRIXGroup.CreateClass(this, ou, row);
                    if (group != null)
                        _groups.AddInternal(group);
                }
            }
            // The add repeats the org unit test, so groups already cached from other org units are
            // left out as well when restricted.
            if(group != null && (!viewOwnOrgUnit || CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID)))
                groups.AddInternal(group);
        }
        return groups;
    }

    public override BRIXRoleCollection GetRoles()
    {
        // Unfiltered list: read from the business layer once, then served from the role cache.
        return GetRolesInternal(null);
    }

    internal override BRIXRoleCollection GetRoles(BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);

        return GetRolesInternal(service);
    }

    private BRIXRoleCollection GetRolesInternal(BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        // Without ViewRoles, HandleNoAccessToRoles is called with ViewRoles and ViewServices when
        // a service was given and ViewServices is also missing, and then with ViewRoles alone.
        if(!IsInRole(SecurityRoleConstant.ViewRoles))
        {
            if(service != null && !IsInRole(SecurityRoleConstant.ViewServices))
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewRoles, SecurityRoleConstant.ViewServices });
            }

            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewRoles });
        }

        BRIXRoleCollection roles = null;
        if(service != null)
            roles = new BRIXRoleCollection(service);
        else
            roles = new BRIXRoleCollection();

        if (_roles == null)
            _roles = new BRIXRoleCollection(this);

        // Find Roles from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;
        // A service's roles come from GetServicesForRole, with the names swapped between layers.
        // The full list is read only once; later unfiltered calls find ds null and copy the cache
        // instead.
        if(service != null)
            ds = securityBF.GetServicesForRole(service.OID, false);
        else if(!allRolesRead)
        {
            ds = securityBF.GetAllServices();
            allRolesRead = true;
        }

        if (ds != null)
        {
            foreach (DSSecurity.CService row in ds.CServiceTable)
            {
                BRIXRole role = _roles.FindByOID(row.C_OID);
                if (role == null)
                {
                    role = BRIXRole.CreateClass(this, row);
                    // The Contains checks keep both the cache and the result free of duplicates
                    // when rows repeat.
                    if (role != null)
                        if (!_roles.Contains(role))
                            _roles.AddInternal(role);
                }
                if(role != null)
                    if (!roles.Contains(role))
                        roles.AddInternal(role);
            }
        }
        else
        {
            foreach (BRIXRole role in _roles)
            {
                if (role != null)
                    if (!roles.Contains(role))
                        roles.AddInternal(role);
            }
        }

        return roles;
    }

    public override BRIXServiceCollection GetServices()
    {
        // Unfiltered list: all services are read once, then served from the cache.
        return GetServices(null, null, null, null);
    }

    internal override BRIXServiceCollection GetServices(BRIXCategory category)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(category, "category", prefix);

        return GetServices(null, null, null, category);
    }

    internal override BRIXServiceCollection GetServices(BRIXOrgUnit orgUnit)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);

        return GetServices(orgUnit, null, null, null);
    }

    internal override BRIXServiceCollection GetServices(BRIXRole role)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(role, "role", prefix);

        return GetServices(null, null, role, null);
    }

    internal override BRIXServiceCollection GetServices(BRIXGroup group)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(group, "group", prefix);

        return GetServices(null, group, null, null);
    }

    private BRIXServiceCollection GetServices(BRIXOrgUnit orgUnit, BRIXGroup group, BRIXRole role, BRIXCategory category)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        BRIXServiceCollection services = null;

        // For an org unit, ViewOrgUnits allows any; otherwise ViewOwnOrgUnit allows only the
        // caller's own org unit, and without either the roles are reported.
        if(orgUnit != null)
        {
            if(!IsInRole(SecurityRoleConstant.ViewOrgUnits))
            {
                if(!IsInRole(SecurityRoleConstant.ViewOwnOrgUnit))
                {
                    HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits });
                }
                else if(!CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, orgUnit);
                }
            }
            services = new BRIXServiceCollection(orgUnit);
        }
        else if(group != null)
        {
            // Same scheme for groups: ViewGroups allows any, ViewOwnGroups only groups in the
            // caller's org unit.
            if(!IsInRole(SecurityRoleConstant.ViewGroups))
            {
                if(!IsInRole(SecurityRoleConstant.ViewOwnGroups))
                {
                    HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewGroups });
                }
                else if(!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, group);
                }
            }
            services = new BRIXServiceCollection(group);
        }
        else if(role != null)
        {
            if(!IsInRole(SecurityRoleConstant.ViewRoles))
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewRoles });
            }
            services = new BRIXServiceCollection(role);
        }
        else if(category != null)
        {
            // A category's services need ViewOwnOrgUnit or ViewOrgUnits.
            if(!IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOrgUnits))
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits });
            }
            services = new BRIXServiceCollection(category);
        }
        else
        {
            // The unfiltered list needs any one of six view roles.
            if(!IsInRole(SecurityRoleConstant.ViewServices) && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOrgUnits) && !IsInRole(SecurityRoleConstant.ViewGroups) && !IsInRole(SecurityRoleConstant.ViewOwnGroups) && !IsInRole(SecurityRoleConstant.ViewRoles))
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits, SecurityRoleConstant.ViewGroups, SecurityRoleConstant.ViewOwnGroups, SecurityRoleConstant.ViewRoles });
            }
            services = new BRIXServiceCollection();
        }

        if (_services == null)
            _services = new BRIXServiceCollection(this);

        // Find Services from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;
        // Names swap between layers: services are fetched with the business layer's GetRolesFor
        // calls. The unfiltered list is read once, and later unfiltered calls leave ds null and
        // copy the cache.
        if(orgUnit != null)
            ds = securityBF.GetRolesForOrgUnit(orgUnit.OID, false);
        else if(group != null)
            ds = securityBF.GetRolesForGroup(group.OID, false);
        else if(role != null)
            ds = securityBF.GetRolesForService(role.OID, false);
        else if(category != null)
            ds = securityBF.GetRolesForOrgUnitCategory(category.OID, false);
        else if(!allServicesRead)
        {
            ds = securityBF.GetAllRoles();
            allServicesRead = true;
        }

        if (ds != null)
        {
            foreach (DSSecurity.CRole row in ds.CRoleTable)
            {
                BRIXService service = _services.FindByOID(row.C_OID);
                if (service == null)
                {
                    service = BRIXService.CreateClass(this, row);
                    if (service != null)
                        if (!_services.Contains(service))
                            _services.AddInternal(service);
                }
                // A service is added to the result once, whether it came from the cache or was
                // just built.
                if(service != null)
                    if (!services.Contains(service))
                        services.AddInternal(service);
            }
        }
        else
        {
            foreach (BRIXService service in _services)
            {
                if (!services.Contains(service))
                    services.AddInternal(service);
            }
        }

        return services;
    }

    public override BRIXCategoryCollection GetCategories()
    {
        // Unfiltered list: read once, then served from the category cache.
        return GetCategories(null, null);
    }

    internal override BRIXCategoryCollection GetCategories(BRIXOrgUnit orgUnit)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);
        
        return GetCategories(orgUnit, null);
    }

    internal override BRIXCategoryCollection GetCategories(BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);


        return GetCategories(null, service);
    }

    private BRIXCategoryCollection GetCategories(BRIXOrgUnit orgUnit, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        // Without ViewCategories: an org unit lookup needs ViewOwnOrgUnit or ViewOrgUnits, a
        // service lookup ViewServices or ViewRoles, and the unfiltered list is reported as denied.
        if(!IsInRole(SecurityRoleConstant.ViewCategories))
        {
            if(orgUnit != null && !IsInRole(SecurityRoleConstant.ViewOwnOrgUnit) && !IsInRole(SecurityRoleConstant.ViewOrgUnits))
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewCategories, SecurityRoleConstant.ViewOwnOrgUnit, SecurityRoleConstant.ViewOrgUnits });
            }
            else if(service != null && !IsInRole(SecurityRoleConstant.ViewServices) && !IsInRole(SecurityRoleConstant.ViewRoles))
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewCategories, SecurityRoleConstant.ViewServices, SecurityRoleConstant.ViewRoles });
            }
            else if(orgUnit == null && service == null)
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewCategories });
            }
        }

        BRIXCategoryCollection categories = null;
        if(orgUnit != null)
            categories = new BRIXCategoryCollection(orgUnit);
        else if(service != null)
            categories = new BRIXCategoryCollection(service);
        else
            categories = new BRIXCategoryCollection();

        if (_categories == null)
            _categories = new BRIXCategoryCollection(this);

        // Find Categories from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;
        // An org unit's categories, a service's categories, or on the first unfiltered call all
        // categories; later unfiltered calls copy the cache.
        if(orgUnit != null)
            ds = securityBF.GetOrgUnitCategoriesForOrgUnit(orgUnit.OID, false);
        else if(service != null)
            ds = securityBF.GetOrgUnitCategoriesForRole(service.OID, false);
        else if(!allCategoriesRead)
        {
            ds = securityBF.GetAllOrgUnitCategories();
            allCategoriesRead = true;
        }

        if (ds != null)
        {
            foreach (DSSecurity.COrgUnitCategory row in ds.COrgUnitCategoryTable)
            {
                BRIXCategory category = _categories.FindByOID(row.C_OID);
                if (category == null)
                {
                    category = BRIXCategory.CreateClass(this, row);
                    if (category != null)
                        if (!_categories.Contains(category))
                            _categories.AddInternal(category);
                }
                if(category != null)
                    if (!categories.Contains(category))
                        categories.AddInternal(category);
            }
        }
        else
        {
            foreach (BRIXCategory category in _categories)
            {
                if (!categories.Contains(category))
                    categories.AddInternal(category);
            }
        }
        
        return categories;
    }

    /// <summary>
    /// Convenience overload with no domain filter that returns the matches as a
    /// BRIXOrgUnitCollection. The overload it calls normalises the filters again and performs the
    /// role check.
    /// </summary>
    public BRIXOrgUnitCollection FindOrgUnits(string aliasLike, string nameLike, string station,
        string region, string country, string externalIDLike, string categoryAlias, string serviceAlias, string roleAlias, 
        string usernameLike, string emailLike, QueryCondition condition)
    {
        aliasLike = NormalizeString(aliasLike);
        categoryAlias = NormalizeString(categoryAlias);
        serviceAlias = NormalizeString(serviceAlias);
        roleAlias = NormalizeString(roleAlias);
        usernameLike = NormalizeString(usernameLike);

        BRIXOrgUnitCollection ouc = new BRIXOrgUnitCollection();
        List<BRIXOrgUnit> l = FindOrgUnits(aliasLike, nameLike, station, region, country, externalIDLike, null, categoryAlias, serviceAlias, 
            roleAlias, usernameLike, emailLike, condition);

        foreach (BRIXOrgUnit ou in l)
            ouc.AddInternal(ou);
        return ouc;
    }

    public override List<BRIXOrgUnit> FindOrgUnits(string aliasLike, string nameLike, string station,
        string region, string country, string externalIDLike, string domainAlias, string categoryAlias, string serviceAlias, string roleAlias,
        string usernameLike, string emailLike, QueryCondition condition)
    {
        aliasLike = NormalizeString(aliasLike);
        domainAlias = NormalizeString(domainAlias);
        categoryAlias = NormalizeString(categoryAlias);
        serviceAlias = NormalizeString(serviceAlias);
        roleAlias = NormalizeString(roleAlias);
        usernameLike = NormalizeString(usernameLike);

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        // Searching org units requires ViewOrgUnits.
        if(!IsInRole(SecurityRoleConstant.ViewOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewOrgUnits });
        }

        List<BRIXOrgUnit> orgUnits = null;

        orgUnits = new List<BRIXOrgUnit>();

        if (_orgUnits == null)
            _orgUnits = new BRIXOrgUnitCollection(this);

        // Find OrgUnits from db
        SecurityBFInternal securityBF = SecurityBF;
        DSSecurity ds = null;

        // One business-layer query with all filters; the two false flags leave out the child
        // tables, as the loop only reads org unit rows.
        ds = securityBF.GetOrgUnits(aliasLike, nameLike, null, station, region, country, null, null,
            externalIDLike, categoryAlias, roleAlias, serviceAlias, usernameLike, false, false, condition);

        foreach (DSSecurity.COrgUnit row in ds.COrgUnitTable)
        {
            // Matches are merged into the shared cache, so a search returns the same instances as
            // single lookups.
            BRIXOrgUnit orgUnit = _orgUnits.FindByOID(row.C_OID);
            if (orgUnit == null)
            {
                BRIXDomain parentDomain = this.GetDomain(row.rCInDomain.C_OID);
                orgUnit = BRIXOrgUnit.CreateClass(this, parentDomain, row);
                if (orgUnit != null)
                    _orgUnits.AddInternal(orgUnit);
            }
            if (orgUnit != null)
                orgUnits.Add(orgUnit);
        }

        return orgUnits;
    }

    public override List<BRIXUser> FindUsers(string usernameLike, string firstNameLike, string lastNameLike, string emailLike, 
        string externalIDLike, string domainAlias, string[] orgunitAlias, string serviceAlias, string roleAlias, QueryCondition condition)
    {
        domainAlias = NormalizeString(domainAlias);
        serviceAlias = NormalizeString(serviceAlias);
        roleAlias = NormalizeString(roleAlias);
        usernameLike = NormalizeString(usernameLike);

        List<BRIXUser> users = new List<BRIXUser>();

        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        // Searching users requires ViewUsers; no own-unit variant applies here.
        if (!IsInRole(SecurityRoleConstant.ViewUsers))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewUsers });
        }

        if (_users == null)
            _users = new BRIXUserCollection(this);

        // Find Users from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;

        // A single role alias is wrapped in a one-element array, and null is passed as null.
        ds = securityBF.GetUsers(usernameLike, lastNameLike, firstNameLike, null, emailLike, null, externalIDLike,
            domainAlias, orgunitAlias, serviceAlias, roleAlias == null ? null : new[] { roleAlias }, false, condition);

        foreach (DSSecurity.CUser row in ds.CUserTable)
        {
            BRIXUser user = _users.FindByOID(row.C_OID);
            if (user == null)
            {
                // A new user is built on its org unit, resolved with the row relation so no extra
                // query is needed for a cache miss.
                BRIXOrgUnit ou = GetOrgUnit(row.rCInOU.C_OID, row.rCInOU);
                user = BRIXUser.CreateClass(this, ou, row);
                if (user != null)
                    _users.AddInternal(user);
            }
            if (user != null)
                users.Add(user);
        }

        return users;
    }

    public List<BRIXGroup> FindGroups(string groupAliasLike, string groupNameLike, string descriptionLike, 
        string responsibleLike, string serviceAlias, string roleAlias, QueryCondition condition)
    {
        groupAliasLike = NormalizeString(groupAliasLike);
        serviceAlias = NormalizeString(serviceAlias);
        roleAlias = NormalizeString(roleAlias);

        List<BRIXGroup> groups = new List<BRIXGroup>();
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        // Searching groups requires ViewGroups.
        if (!IsInRole(SecurityRoleConstant.ViewGroups))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.ViewGroups });
        }

        if (_groups == null)
            _groups = new BRIXGroupCollection(this);

        // Find Groups from db
        SecurityBFInternal securityBF = this.SecurityBF;
        DSSecurity ds = null;

        // The role alias is wrapped in a one-element array just as in FindUsers.
        ds = securityBF.GetGroups(groupAliasLike, groupNameLike, descriptionLike, responsibleLike, serviceAlias,
                                  roleAlias == null ? null : new[] { roleAlias }, false, condition);

        foreach (DSSecurity.CGroup row in ds.CGroupTable)
        {
            BRIXGroup group = _groups.FindByOID(row.C_OID);
            if (group == null)
            {
                BRIXOrgUnit ou = GetOrgUnit(row.rCInOU.C_OID, row.rCInOU);
                group = BRIXGroup.CreateClass(this, ou, row);
                if (group != null)
                    if (!_groups.Contains(group))
                        _groups.AddInternal(group);
            }
            // The Contains check keeps a group from being listed twice when the query returns it
            // more than once.
            if (group != null)
                if (!groups.Contains(group))
                    groups.Add(group);
        }
        return groups;
    }

    #region Create INSERT

    public override BRIXDomain CreateDomain(
        string domainAlias, string name, string description, string windowsName)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);
        ArgNotNullOrEmpty(description, "description", prefix);
        ArgNotNullOrEmpty(windowsName, "windowsName", prefix);

        // Creating a domain requires EditDomains.
        if(!IsInRole(SecurityRoleConstant.EditDomains))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditDomains });
        }

        // The event args carry the upper-cased alias that will be stored, so the core's
        // OnCreatingDomain judges the final values; a false return vetoes the create and null is
        // returned.
        BRIXSecurityEventArgs e = new BRIXSecurityEventArgs();
        e.Alias = domainAlias.ToUpper();
        e.Name = name;
        e.Description = description;
        e.WindowsName = windowsName;
        if (this.ManagerCore.OnCreatingDomain(this, e))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // The alias is upper-cased for storage; the returned id is used to read the domain
            // back.
            Guid guid = securityBF.CreateDomain(name, description, domainAlias.ToUpper(), windowsName, true);
            BRIXDomain domain = this.GetDomain(guid);
            // OnCreated runs only after the store write and read-back.
            this.ManagerCore.OnCreated(domain);
            return domain;
        }

        return null;
    }

    public override BRIXOrgUnit CreateOrgUnit(
        BRIXDomain domain, string orgUnitAlias, string name,
        string description, string externalSource, string externalId,
        string adminPassword, string adminEMail, bool active,
        string country, string region, string station, BRIXVisibilityEnum visibility
        )
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(domain, "domain", prefix);
        ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
        ValidateEmail(adminEMail, "adminEMail", prefix);
        ValidatePassword(adminPassword, "adminPassword", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // Delegates to the alias overload with no admin username or external admin ids.
        return CreateOrgUnit(domain.Alias, orgUnitAlias, name,
                description, externalSource, externalId,
                null, null, null,
                adminPassword, adminEMail, active,
                country, region, station, visibility
               );
    }

    public override BRIXOrgUnit CreateOrgUnit(
        BRIXDomain domain, string orgUnitAlias, 
        string name, string description, 
        string externalSource, string externalId,
        string adminUsername, string adminExternalSource, string adminExternalId,
        string adminPassword, string adminEMail, bool active,
        string country, string region, string station,  BRIXVisibilityEnum visibility
        )
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(domain, "domain", prefix);
        ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
        ValidateEmail(adminEMail, "adminEMail", prefix);
        ValidatePassword(adminPassword, "adminPassword", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);


        // Delegates to the alias overload with all admin details; the checks there run again.
        return CreateOrgUnit(domain.Alias, orgUnitAlias, name,
                description, externalSource, externalId,
                adminUsername, adminExternalSource, adminExternalId,
                adminPassword, adminEMail, active,
                country, region, station, visibility
               );
    }

    public override BRIXOrgUnit CreateOrgUnit(
        string domainAlias, string orgUnitAlias, 
        string name, string description, 
        string externalSource, string externalId,
        string adminPassword, string adminEMail, bool active,
        string country, string region, string station,  BRIXVisibilityEnum visibility
        )
    {
        // Passes null admin username and external ids; all checks happen in the full overload.
        return CreateOrgUnit(domainAlias, orgUnitAlias, name,
                description, externalSource, externalId, 
                null, null, null, 
                adminPassword, adminEMail, active,
                country, region, station, visibility
               );
    }

    public override BRIXOrgUnit CreateOrgUnit(
        string domainAlias, string orgUnitAlias, 
        string name, string description, 
        string externalSource, string externalId,
        string adminUsername, string adminExternalSource, string adminExternalId,
        string adminPassword, string adminEMail, bool active,
        string country, string region, string station, BRIXVisibilityEnum visibility)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
        ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
        ValidateEmail(adminEMail, "adminEMail", prefix);
        ValidatePassword(adminPassword, "adminPassword", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);
        // adminUsername can be null
        ValidateUsername(adminUsername, "adminUsername", prefix, true);


        // Only EditOrgUnits allows this; there is no own-scope variant for creating org units.
        if(!IsInRole(SecurityRoleConstant.EditOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditOrgUnits });
        }

        // The event args carry every value that will be stored, including the admin details, so
        // OnCreatingOrgUnit can reject the whole create.
        BRIXSecurityEventArgs e = new BRIXSecurityEventArgs();
        e.Alias = orgUnitAlias.ToUpper();
        e.Name = name;
        e.Description = description;
        e.Active = active;
        e.ExternalSource = externalSource;
        e.ExternalId = externalId;
        e.Password = adminPassword;
        e.EMail = adminEMail;
        e.Active = active;
        e.Visibility = visibility;
        e.Station = station;
        e.Region = region;
        e.Country = country;
        e.AdminExternalId = adminExternalId;
        e.AdminExternalSource = adminExternalSource;
        e.AdminUsername = adminUsername;
        if (this.ManagerCore.OnCreatingOrgUnit(this, e))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // The business layer receives the upper-cased alias, the current local time, the
            // domain alias and the admin password, e-mail and optional username. The visibility
            // enum is converted by value to the business layer's enum.
            Guid ouId = securityBF.NewCreateOrgUnit(name, description, orgUnitAlias.ToUpper(), externalSource, externalId, DateTime.Now,
                active, domainAlias, country, region, station, string.Empty, (VisibilityEnum)visibility,
                adminPassword, adminEMail, adminUsername, adminExternalSource, adminExternalId);

            // The new org unit is read back by id. It is added to its domain's list only when that
            // list is already loaded; an unloaded list will include it on its first load.
            BRIXOrgUnit orgUnit = GetOrgUnit(ouId);
            if (orgUnit.Domain.IsOrgUnitsLoaded())
                orgUnit.Domain.OrgUnits.AddInternal(orgUnit);
            this.ManagerCore.OnCreated(orgUnit);
            return orgUnit;
        }
        return null;
    }

    public override BRIXOrgUnit CreateOrgUnit(
        Guid domainId, string orgUnitAlias, 
        string name, string description, 
        string externalSource, string externalId,
        string adminPassword, string adminEMail, bool active,
        string country, string region, string station, BRIXVisibilityEnum visibility
        )
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(domainId, "domainId", prefix);
        ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
        ValidateEmail(adminEMail, "adminEMail", prefix);
        ValidatePassword(adminPassword, "adminPassword", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // The domain is resolved by id and the create continues with its alias.
        BRIXDomain domain = GetDomain(domainId);
        return CreateOrgUnit(domain.Alias, orgUnitAlias, name,
                description, externalSource, externalId,
                null, null, null,
                adminPassword, adminEMail, active,
                country, region, station, visibility
               );
    }

    public override BRIXOrgUnit CreateOrgUnit(
        Guid domainId, string orgUnitAlias, 
        string name, string description, 
        string externalSource, string externalId,
        string adminUsername, string adminExternalSource, string adminExternalId,
        string adminPassword, string adminEMail, bool active,
        string country, string region, string station, BRIXVisibilityEnum visibility
        )
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(domainId, "domainId", prefix);
        ValidateAlias(orgUnitAlias, "orgUnitAlias", prefix);
        ValidateEmail(adminEMail, "adminEMail", prefix);
        ValidatePassword(adminPassword, "adminPassword", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // Same as the shorter Guid overload, with admin details passed on.
        BRIXDomain domain = GetDomain(domainId);
        return CreateOrgUnit(domain.Alias, orgUnitAlias, name,
                description, externalSource, externalId,
                adminUsername, adminExternalSource, adminExternalId,
                adminPassword, adminEMail, active,
                country, region, station, visibility
               );
    }

    public override BRIXUser CreateUser(BRIXGroup group, string username, string firstName,
        string lastName, string description, string password, string eMail, string externalSource, 
        string externalId, DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires,
        string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(group, "group", prefix);
        ValidateUsername(username, "username", prefix, false);
        ArgNotNullOrEmpty(firstName, "firstName", prefix);
        ArgNotNullOrEmpty(lastName, "lastName", prefix);
        ValidateEmail(eMail, "eMail", prefix);
        ValidatePassword(password, "password", prefix);

        // The user is created in the group's org unit and then added to the group.
        BRIXOrgUnit orgUnit = group.OrgUnit;
        return CreateUser(orgUnit, group, username, firstName, lastName, description, password, eMail, externalSource,
            externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion,
                                 passwordQuestionAnswer, active, visibility, prefix);
    }

    public override BRIXUser CreateUser(BRIXOrgUnit orgUnit, string username, string firstName,
        string lastName, string description, string password, string eMail, string externalSource, 
        string externalId, DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires,
        string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);
        ValidateUsername(username, "username", prefix, false);
        ArgNotNullOrEmpty(firstName, "firstName", prefix);
        ArgNotNullOrEmpty(lastName, "lastName", prefix);
        ValidateEmail(eMail, "eMail", prefix);
        ValidatePassword(password, "password", prefix);

        // No group: the user only joins the org unit.
        return CreateUser(orgUnit, null, username, firstName, lastName, description, password, eMail, externalSource,
            externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion,
            passwordQuestionAnswer, active, visibility, prefix);
    }

    public override BRIXUser CreateUser(Guid orgUnitId, string username, string firstName,
        string lastName, string description, string password, string eMail, string externalSource, 
        string externalId, DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires,
        string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(orgUnitId, "orgUnitId", prefix);
        ValidateUsername(username, "username", prefix, false);
        ArgNotNullOrEmpty(firstName, "firstName", prefix);
        ArgNotNullOrEmpty(lastName, "lastName", prefix);
        ValidateEmail(eMail, "eMail", prefix);
        ValidatePassword(password, "password", prefix);

        // The org unit is resolved by id before creating.
        BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitId);
        return CreateUser(orgUnit, null, username, firstName, lastName, description, password, eMail, externalSource,
            externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion,
            passwordQuestionAnswer, active, visibility, prefix);
    }

    public override BRIXUser CreateUser(string domainAlias, string orgUnitAlias, 
        string username, string firstName, string lastName, string description, string password, string eMail, string externalSource, 
        string externalId, DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires,
        string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
        ValidateUsername(username, "username", prefix, false);
        ArgNotNullOrEmpty(firstName, "firstName", prefix);
        ArgNotNullOrEmpty(lastName, "lastName", prefix);
        ValidateEmail(eMail, "eMail", prefix);
        ValidatePassword(password, "password", prefix);

        // The org unit is resolved by alias within the given domain.
        BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitAlias, domainAlias);
        return CreateUser(orgUnit, null, username, firstName, lastName, description, password, eMail, externalSource,
            externalId, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion,
            passwordQuestionAnswer, active, visibility, prefix);
    }


    private BRIXUser CreateUser(BRIXOrgUnit orgUnit, BRIXGroup group, string username, string firstName,
        string lastName, string description, string password, string eMail, string externalSource, 
        string externalId, DateTime passwordExpires, bool mustChangePassword, bool passwordNeverExpires,
        string passwordQuestion, string passwordQuestionAnswer, bool active, BRIXVisibilityEnum visibility, string prefix)
    {
        // EditUsers allows any org unit; EditOwnUsers only the caller's own; without either, both
        // roles are reported.
        if(!IsInRole(SecurityRoleConstant.EditUsers))
        {
            if(IsInRole(SecurityRoleConstant.EditOwnUsers))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, orgUnit);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditUsers, SecurityRoleConstant.EditOwnUsers });
            }
        }

        // Group, org unit and domain aliases are filled from the resolved objects, or empty
        // strings, for the core's OnCreatingUser check.
        BRIXSecurityEventArgs e = new BRIXSecurityEventArgs();
        e.Alias = username.ToUpper();
        e.GroupAlias = group != null ? group.Alias : string.Empty;
        e.OrgUnitAlias = orgUnit != null ? orgUnit.Alias : string.Empty;
        e.DomainAlias = orgUnit != null ? orgUnit.Domain.Alias : string.Empty;
        e.LastName = lastName;
        e.FirstName = firstName;
        e.Description = description;
        e.Active = active;
        e.ExternalSource = externalSource;
        e.ExternalId = externalId;
        e.Password = password;
        e.EMail = eMail;
        e.Active = active;
        e.Visibility = visibility;

        bool created = false;
        try
        {
            // Only an ApplicationException from the hook is wrapped with its message; other
            // exception types reach the caller unchanged.
            created = this.ManagerCore.OnCreatingUser(this, e);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to create user: " + argex.Message;
            throw new ApplicationException(message, argex);
        }

        if (created)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // The username is stored upper-cased, matching the alias in the event args, and
            // visibility is converted by value.
            Guid guid = securityBF.CreateUser(orgUnit.OID, lastName, firstName, description, username.ToUpper(), password, externalSource, externalId, 
                eMail, passwordExpires, mustChangePassword, passwordNeverExpires, passwordQuestion, passwordQuestionAnswer, active, 
                false, (VisibilityEnum)visibility);
            // The new user is read back by id; the collection updates below run only for a
            // non-null user.
            BRIXUser user = GetUser(guid);
            // Membership is added only when a group was given. The group's user list changes only
            // if it is already loaded and the business layer reports the add as done.
            if (group != null)
                if (securityBF.AddUserToGroup(guid, group.OID) && group.IsUsersLoaded())
                    if (user != null)
                        group.Users.AddInternal(user);

            // The org unit's user list is updated only when already loaded.
            if (orgUnit.IsUsersLoaded())
                if (user != null)
                    orgUnit.Users.AddInternal(user);
            this.ManagerCore.OnCreated(user);
            return user;
        }

        return null;
    }

    public override BRIXGroup CreateGroup(BRIXOrgUnit orgUnit, string groupAlias, string name, string description, string responsible, bool inheritRoles, bool active)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);
        ValidateAlias(groupAlias, "groupAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // EditGroups allows any org unit; EditOwnGroups only the caller's own.
        if(!IsInRole(SecurityRoleConstant.EditGroups))
        {
            if(IsInRole(SecurityRoleConstant.EditOwnGroups))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, orgUnit);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditGroups, SecurityRoleConstant.EditOwnGroups });
            }
        }

        BRIXSecurityEventArgs e = new BRIXSecurityEventArgs();
        e.Alias = groupAlias.ToUpper();
        e.Name = name;
        e.Description = description;
        e.Responsible = responsible;
        e.OrgUnitAlias = orgUnit != null ? orgUnit.Alias : string.Empty;
        e.DomainAlias = orgUnit != null ? orgUnit.Domain.Alias : string.Empty;
        e.Inherit = inheritRoles;
        e.Active = active;
        bool created = false;
        try
        {
            // A false return from the hook vetoes the create and the method returns null.
            created = ManagerCore.OnCreatingGroup(this, e);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to create group.";
            throw new ApplicationException(message, argex);
        }

        if (created)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Alias stored upper-cased. The returned id is read back, and the org unit's group
            // list is updated only if it is loaded.
            Guid guid = securityBF.CreateGroup(orgUnit.OID, name, description, groupAlias.ToUpper(), responsible, false, inheritRoles, active);
            BRIXGroup group = GetGroup(guid);
            if (orgUnit.IsGroupsLoaded())
                if (group != null)
                    orgUnit.Groups.AddInternal(group);
            this.ManagerCore.OnCreated(group);
            return group;
        }

        return null;
    }

    public override BRIXGroup CreateGroup(Guid orgUnitId, string groupAlias, string name, string description, string responsible, bool inheritRoles, bool active)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;

        ArgGuidNotEmpty(orgUnitId, "orgUnitId", prefix);
        ValidateAlias(groupAlias, "groupAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // The org unit is resolved by id before creating.
        BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitId);
        return CreateGroup(orgUnit, groupAlias, name, description, responsible, inheritRoles, active);
    }

    public override BRIXGroup CreateGroup(string domainAlias, string orgUnitAlias, string groupAlias, string name, string description, string responsible, bool inheritRoles, bool active)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);
        ValidateAlias(groupAlias, "groupAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // The org unit is resolved by alias within the given domain.
        BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitAlias, domainAlias);
        return CreateGroup(orgUnit, groupAlias, name, description, responsible, inheritRoles, active);
    }

    public override BRIXRole CreateRole(string roleAlias, string name, string description, string application, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ValidateAlias(roleAlias, "roleAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // No service: the role is created unlinked.
        return this.CreateRoleInternal(null, roleAlias, name, description, application, system, prefix);
    }

    public override BRIXRole CreateRole(BRIXService service, string roleAlias, string name, string description, string application, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);
        ValidateAlias(roleAlias, "roleAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        return this.CreateRoleInternal(service, roleAlias, name, description, application, system, prefix);
    }

    public override BRIXRole CreateRole(string serviceAlias, string roleAlias, string name, string description, string application, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(serviceAlias, "serviceAlias", prefix);
        ValidateAlias(roleAlias, "roleAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // The service is resolved by alias, which applies GetService's view-role check.
        BRIXService service = this.GetService(serviceAlias);
        return this.CreateRoleInternal(service, roleAlias, name, description, application, system, prefix);
    }

    public override BRIXRole CreateRole(Guid serviceId, string roleAlias, string name, string description, string application, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(serviceId, "serviceId", prefix);
        ValidateAlias(roleAlias, "roleAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // The service is resolved by id.
        BRIXService service = this.GetService(serviceId);
        return this.CreateRoleInternal(service, roleAlias, name, description, application, system, prefix);
    }

    private BRIXRole CreateRoleInternal(BRIXService service, string roleAlias, string name, string description, string application, bool system, string prefix)
    {
        roleAlias = NormalizeString(roleAlias);

        // Creating a role requires EditRoles whether or not it is linked to a service.
        if(!IsInRole(SecurityRoleConstant.EditRoles))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditRoles });
        }

        BRIXSecurityEventArgs e = new BRIXSecurityEventArgs();
        e.Alias = roleAlias.ToUpper();
        e.Name = name;
        e.ServiceAlias = service != null ? service.Alias : string.Empty;
        e.Description = description;
        e.System = system;
        bool created = false;
        try
        {
            created = ManagerCore.OnCreatingRole(this, e);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to create role.";
            throw new ApplicationException(message, argex);
        }

        if (created)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Names swap between layers: the role is stored by the business layer's CreateService
            // and read back by id. When a service was given it is linked with AddServiceToRole,
            // service id first.
            Guid guid = securityBF.CreateService(name, description, roleAlias.ToUpper(), system, application);
            BRIXRole role = GetRole(guid);
            if(service != null)
                securityBF.AddServiceToRole(service.OID, guid);
            // OnCreated runs after the optional link is stored.
            this.ManagerCore.OnCreated(role);
            return role;
        }

        return null;
    }

    public override BRIXService CreateService(string serviceAlias, string name, string description, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ValidateAlias(serviceAlias, "serviceAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // No category: the service is created unlinked.
        return CreateServiceInternal(null, serviceAlias, name, description, system, prefix);
    }

    public override BRIXService CreateService(BRIXCategory category, string serviceAlias, string name, string description, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(category, "category", prefix);
        ValidateAlias(serviceAlias, "serviceAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        return CreateServiceInternal(category, serviceAlias, name, description, system, prefix);
    }

    public override BRIXService CreateService(string categoryAlias, string serviceAlias, string name, string description, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(categoryAlias, "categoryAlias", prefix);
        ValidateAlias(serviceAlias, "serviceAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // The category is resolved by alias before creating.
        BRIXCategory category = this.GetCategory(categoryAlias);
        return CreateServiceInternal(category, serviceAlias, name, description, system, prefix);
    }

    public override BRIXService CreateService(Guid categoryId, string serviceAlias, string name, string description, bool system)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(categoryId, "categoryId", prefix);
        ValidateAlias(serviceAlias, "serviceAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        BRIXCategory category = this.GetCategory(categoryId);
        return CreateServiceInternal(category, serviceAlias, name, description, system, prefix);
    }

    private BRIXService CreateServiceInternal(BRIXCategory category, string serviceAlias, string name, string description, bool system, string prefix)
    {
        // Creating a service requires EditServices.
        if(!IsInRole(SecurityRoleConstant.EditServices))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditServices });
        }

        BRIXSecurityEventArgs e = new BRIXSecurityEventArgs();
        e.Alias = serviceAlias.ToUpper();
        e.Name = name;
        e.Description = description;
        e.System = system;
        bool created = false;
        try
        {
            created = ManagerCore.OnCreatingService(this, e);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to create role.";
            throw new ApplicationException(message, argex);
        }

        if (created)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Stored through the business layer's CreateRole because of the name swap, read back
            // by id, then linked to the category with AddRoleToCategory when one was given.
            Guid guid = securityBF.CreateRole(name, description, serviceAlias.ToUpper(), system);
            BRIXService service = this.GetService(guid);
            if (category != null)
                securityBF.AddRoleToCategory(guid, null, category.OID, null);
            this.ManagerCore.OnCreated(service);
            return service;
        }

        return null;
    }

    public override BRIXCategory CreateCategory(string categoryAlias, string name, string description)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ValidateAlias(categoryAlias, "categoryAlias", prefix);
        ArgNotNullOrEmpty(name, "name", prefix);

        // Creating a category requires EditCategories.
        if(!IsInRole(SecurityRoleConstant.EditCategories))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditCategories });
        }

        BRIXSecurityEventArgs e = new BRIXSecurityEventArgs();
        e.Alias = categoryAlias.ToUpper();
        e.Name = name;
        e.Description = description;
        bool created = false;
        try
        {
            created = ManagerCore.OnCreatingCategory(this, e);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to create category.";
            throw new ApplicationException(message, argex);
        }

        if (created)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Stored with the upper-cased alias and read back by id before OnCreated runs.
            Guid guid = securityBF.CreateCategory(name, description, categoryAlias.ToUpper());
            BRIXCategory category = this.GetCategory(guid);
            this.ManagerCore.OnCreated(category);
            return category;
        }

        return null;
    }

    #endregion

    #region DELETE
    public override bool DeleteUser(BRIXUser user)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(user, "user", prefix);

        // DeleteUsers allows any user; DeleteOwnUsers only users in the caller's org unit.
        if(!IsInRole(SecurityRoleConstant.DeleteUsers))
        {
            if(IsInRole(SecurityRoleConstant.DeleteOwnUsers))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(user.OrgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, user);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteUsers, SecurityRoleConstant.DeleteOwnUsers });
            }
        }

        // Deleting one's own account or a system user is refused through ThrowNoAccessException
        // regardless of roles.
        if (CurrentUser.OID.Equals(user.OID))
            ThrowNoAccessException("DeleteUser: Cannot delete own user.");

        if (user.System)
            ThrowNoAccessException("DeleteUser: Cannot delete system user.");

        bool result = false;

        bool deleteCalled = false;
        try
        {
            // The core's OnDeleting can veto: false skips the delete and returns false. An
            // ApplicationException from it is wrapped.
            deleteCalled = ManagerCore.OnDeleting(user);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to delete user.";
            throw new ApplicationException(message, argex);
        }

        if (deleteCalled)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // The cache entry is removed and the core notified only when the business layer
            // reports success.
            result = securityBF.DeleteUser(user.OID, null, null);

            if (result)
            {
                _users.RemoveInternal(user);
                this.ManagerCore.OnDeleted(user);
            }
        }

        return result;
    }

    public override bool DeleteUser(Guid userId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(userId, "userId", prefix);
        

        // An unknown id gives null, which is then passed to the ArgNotNull check in
        // DeleteUser(BRIXUser).
        BRIXUser user = GetUser(userId);

        return DeleteUser(user);
    }

    public override bool DeleteUser(string username)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(username, "username", prefix);
        
        // The name may carry a domain prefix, resolved as in GetUser(string).
        BRIXUser user = GetUser(username);
        return DeleteUser(user);
    }

    public override bool DeleteGroup(BRIXGroup group)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(group, "group", prefix);

        // DeleteGroups allows any group; DeleteOwnGroups only groups in the caller's org unit.
        if(!IsInRole(SecurityRoleConstant.DeleteGroups))
        {
            if(IsInRole(SecurityRoleConstant.DeleteOwnGroups))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, group);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteGroups, SecurityRoleConstant.DeleteOwnGroups });
            }
        }

        // Administrator groups are refused regardless of roles.
        if (group.Administrator)
            ThrowNoAccessException("DeleteUser: Cannot delete administrator group.");

        bool result = false;
        bool deleteCalled = false;
        try
        {
            deleteCalled = ManagerCore.OnDeleting(group);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to delete group.";
            throw new ApplicationException(message, argex);
        }

        if (deleteCalled)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Only a successful delete updates the group cache and notifies the core.
            result = securityBF.DeleteGroup(group.OID, null, null);
            if (result)
            {
                _groups.RemoveInternal(group);
                this.ManagerCore.OnDeleted(group);
            }
        }

        return result;
    }

    public override bool DeleteGroup(Guid groupId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(groupId, "groupId", prefix);

        // An unknown id gives null, which DeleteGroup(BRIXGroup) passes to its ArgNotNull check.
        BRIXGroup group = GetGroup(groupId);

        return DeleteGroup(group);
    }

    public override bool DeleteGroup(string groupAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(groupAlias, "groupAlias", prefix);
        
        // Resolved by group alias alone, without a domain.
        BRIXGroup group = GetGroup(groupAlias);

        return DeleteGroup(group);
    }

    public override bool DeleteOrgUnit(BRIXOrgUnit orgUnit)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);

        // Deleting org units requires DeleteOrgUnits; there is no own-scope variant.
        if(!IsInRole(SecurityRoleConstant.DeleteOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteOrgUnits });
        }

        // The caller's own org unit is refused.
        if (CurrentUser.OrgUnit.OID.Equals(orgUnit.OID))
            ThrowNoAccessException("DeleteOrgUnit: Cannot delete own orgUnit.");

        bool result = false;
        bool deleteCalled = false;
        try
        {
            deleteCalled = ManagerCore.OnDeleting(orgUnit);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to delete OrgUnit.";
            throw new ApplicationException(message, argex);
        }

        if (deleteCalled)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Only a successful delete updates the org unit cache and notifies the core.
            result = securityBF.DeleteOrgUnit(orgUnit.OID, null, null);
            if (result)
            {
                _orgUnits.RemoveInternal(orgUnit);
                this.ManagerCore.OnDeleted(orgUnit);
            }
        }

        return result;
    }

    public override bool DeleteOrgUnit(Guid orgUnitId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(orgUnitId, "orgUnitId", prefix);

        BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitId);

        return DeleteOrgUnit(orgUnit);
    }

    public override bool DeleteOrgUnit(string orgUnitAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(orgUnitAlias, "orgUnitAlias", prefix);

        // Resolved by alias alone, without a domain.
        BRIXOrgUnit orgUnit = GetOrgUnit(orgUnitAlias);

        return DeleteOrgUnit(orgUnit);

    }


    public override bool DeleteDomain(BRIXDomain domain)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(domain, "domain", prefix);
        
        // Deleting domains requires DeleteDomains.
        if(!IsInRole(SecurityRoleConstant.DeleteDomains))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteDomains });
        }

        // The domain of the caller's org unit is refused.
        if (CurrentUser.OrgUnit.Domain.OID.Equals(domain.OID))
            ThrowNoAccessException("DeleteDomain: Cannot delete own domain.");

        bool result = false;
        
        bool deleteCalled = false;
        try
        {
            deleteCalled = ManagerCore.OnDeleting(domain);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to delete Domain.";
            throw new ApplicationException(message, argex);
        }

        if (deleteCalled)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Only a successful delete removes the domain from the cache and notifies the core.
            result = securityBF.DeleteDomain(domain.OID);
            if (result)
            {
                _domains.RemoveInternal(domain);
                this.ManagerCore.OnDeleted(domain);
            }
        }
        return result;
    }

    public override bool DeleteDomain(Guid domainId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(domainId, "domainId", prefix);

        BRIXDomain domain = GetDomain(domainId);

        return DeleteDomain(domain);
    }

    public override bool DeleteDomain(string domainAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(domainAlias, "domainAlias", prefix);
        
        // The alias may also be a Windows name, as GetDomain accepts either.
        BRIXDomain domain = GetDomain(domainAlias);

        return DeleteDomain(domain);
    }

    public override bool DeleteRole(BRIXRole role)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(role, "role", prefix);

        if(!IsInRole(SecurityRoleConstant.DeleteRoles))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteRoles });
        }

        // System roles are refused regardless of roles held.
        if (role.System)
            ThrowNoAccessException("DeleteRole: Cannot delete system roles");

        bool result = false;
        
        bool deleteCalled = false;
        try
        {
            deleteCalled = ManagerCore.OnDeleting(role);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to delete Role.";
            throw new ApplicationException(message, argex);
        }

        if (deleteCalled)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // The business layer's DeleteService removes a BRIXRole, because of the name swap.
            result = securityBF.DeleteService(role.OID, null);
            if (result)
            {
                _roles.RemoveInternal(role);
                this.ManagerCore.OnDeleted(role);
            }
        }

        return result;
    }

    public override bool DeleteRole(Guid roleId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(roleId, "roleId", prefix);

        BRIXRole role = GetRole(roleId);

        return DeleteRole(role);
    }

    public override bool DeleteRole(string roleAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(roleAlias, "roleAlias", prefix);

        BRIXRole role = GetRole(roleAlias);

        return DeleteRole(role);
    }

    public override bool DeleteService(BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);

        if(!IsInRole(SecurityRoleConstant.DeleteServices))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteServices });
        }

        // System services are refused.
        if (service.System)
            ThrowNoAccessException("DeleteService: Cannot delete system services");

        bool result = false;
        
        bool deleteCalled = false;
        try
        {
            deleteCalled = ManagerCore.OnDeleting(service);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to delete Service.";
            throw new ApplicationException(message, argex);
        }

        if (deleteCalled)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // The business layer's DeleteRole removes a BRIXService, mirroring DeleteRole above.
            result = securityBF.DeleteRole(service.OID, null);
            if (result)
            {
                _services.RemoveInternal(service);
                this.ManagerCore.OnDeleted(service);
            }
        }

        return result;
    }

    public override bool DeleteService(System.Guid serviceId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(serviceId, "serviceId", prefix);

        BRIXService service = GetService(serviceId);

        return DeleteService(service);
    }

    public override bool DeleteService(string serviceAlias)
    {
        // This overload has no argument check of its own; GetService(string) performs it.
        BRIXService service = GetService(serviceAlias);

        return DeleteService(service);
    }

    public override bool DeleteCategory(BRIXCategory category)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(category, "category", prefix);

        // Deleting categories requires DeleteCategories; no system flag is checked.
        if(!IsInRole(SecurityRoleConstant.DeleteCategories))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.DeleteCategories });
        }

        bool result = false;
        
        bool deleteCalled = false;
        try
        {
            deleteCalled = ManagerCore.OnDeleting(category);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to delete Category.";
            throw new ApplicationException(message, argex);
        }

        if (deleteCalled)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Only a successful delete updates the category cache and notifies the core.
            result = securityBF.DeleteCategory(category.OID, null);
            if (result)
            {
                _categories.RemoveInternal(category);
                this.ManagerCore.OnDeleted(category);
            }
        }

        return result;
    }

    public override bool DeleteCategory(Guid categoryId)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgGuidNotEmpty(categoryId, "categoryId", prefix);

        BRIXCategory category = GetCategory(categoryId);

        return DeleteCategory(category);
    }

    public override bool DeleteCategory(string categoryAlias)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNullOrEmpty(categoryAlias, "categoryAlias", prefix);

        BRIXCategory category = GetCategory(categoryAlias);

        return DeleteCategory(category);
    }

    #endregion

    #region UPDATE

    public override void AssignServiceToOrgUnit(BRIXOrgUnit orgUnit, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);
        ArgNotNull(orgUnit, "orgUnit", prefix);

        // Linking services to org units requires EditOrgUnits.
        if(!IsInRole(SecurityRoleConstant.EditOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditOrgUnits });
        }

        bool validated = false;
        
        try
        {
            // The core validates the link first; false skips it silently, and an
            // ApplicationException is wrapped.
            validated = ManagerCore.OnAssigning(orgUnit, service);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to assign Service to OrgUnit.";
            throw new ApplicationException(message, argex);
        }
        if (validated)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // The link is stored with AssignRoleToOU because of the name swap. Each side's list is
            // updated only when already loaded, so an unloaded list picks up the link on first
            // load.
            securityBF.AssignRoleToOU(service.OID, orgUnit.OID);
            if(orgUnit.IsServicesLoaded())
                if (service != null)
                    orgUnit.Services.AddInternal(service);
            if (service.IsOrgUnitsLoaded())
                if (orgUnit != null)
                    service.OrgUnits.AddInternal(orgUnit);
            this.ManagerCore.OnAssigned(orgUnit, service);
        }
    }

    public override void AssignServiceToGroup(BRIXGroup group, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);
        ArgNotNull(group, "group", prefix);

        // EditGroups allows any group; EditOwnGroups only groups in the caller's org unit.
        if(!IsInRole(SecurityRoleConstant.EditGroups))
        {
            if(IsInRole(SecurityRoleConstant.EditOwnGroups))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, group);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditGroups, SecurityRoleConstant.EditOwnGroups });
            }
        }

        bool validated = false;
        
        try
        {
            validated = ManagerCore.OnAssigning(group, service);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to assign Service to Group.";
            throw new ApplicationException(message, argex);
        }

        if (validated)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Stored with AssignRoleToGroup; loaded lists on both sides are updated.
            securityBF.AssignRoleToGroup(service.OID, group.OID);
            if(group.IsServicesLoaded())
                if (service != null)
                    group.Services.AddInternal(service);
            if (service.IsGroupsLoaded())
                if (group != null)
                    service.Groups.AddInternal(group);
            this.ManagerCore.OnAssigned(group, service);
        }
    }

    public override void AssignServiceToCategory(BRIXCategory category, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(service, "service", prefix);
        ArgNotNull(category, "category", prefix);

        // Linking services to categories requires EditCategories.
        if(!IsInRole(SecurityRoleConstant.EditCategories))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditCategories });
        }

        bool validated = false;
        
        try
        {
            validated = ManagerCore.OnAssigning(category, service);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to assign Service to Category.";
            throw new ApplicationException(message, argex);
        }

        if (validated)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Stored with AddRoleToCategory, service id first; loaded lists on both sides are
            // updated.
            securityBF.AddRoleToCategory(service.OID, null, category.OID, null);
            if (category.IsServicesLoaded())
                if (service != null)
                    category.Services.AddInternal(service);
            if (service.IsCategoriesLoaded())
                if (category != null)
                    service.Categories.AddInternal(category);
            if (this._orgUnits != null)
            {
                foreach (BRIXOrgUnit ou in this._orgUnits)
                {
                    if (ou.IsServicesLoaded())
                    {
                        if (ou.IsCategoriesLoaded())
                        {
                            if (ou.Categories.Contains(category))
                            {
                            }
                        }
                    }
                }
            }
            this.ManagerCore.OnAssigned(category, service);
        }
    }

    public override void AssignCategoryToOrgUnit(BRIXOrgUnit orgUnit, BRIXCategory category)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);
        ArgNotNull(category, "category", prefix);

        // Linking categories to org units requires EditOrgUnits.
        if(!IsInRole(SecurityRoleConstant.EditOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditOrgUnits });
        }

        bool validated = false;
        
        try
        {
            validated = ManagerCore.OnAssigning(orgUnit, category);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to assign Category to OrgUnit.";
            throw new ApplicationException(message, argex);
        }

        if (validated)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Category id first; loaded lists on both sides are updated.
            securityBF.AssignCategoryToOU(category.OID, orgUnit.OID);
            if (category.IsOrgUnitsLoaded())
                if (orgUnit != null)
                    category.OrgUnits.AddInternal(orgUnit);
            if (orgUnit.IsCategoriesLoaded())
                if (category != null)
                    orgUnit.Categories.AddInternal(category);
            this.ManagerCore.OnAssigned(orgUnit, category);
        }
    }

    public override void AssignRoleToService(BRIXService service, BRIXRole role)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(role, "role", prefix);
        ArgNotNull(service, "service", prefix);

        // Linking roles to services requires EditServices.
        if(!IsInRole(SecurityRoleConstant.EditServices))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditServices });
        }

        bool validated = false;
        
        try
        {
            validated = ManagerCore.OnAssigning(service, role);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to assign Role to Service.";
            throw new ApplicationException(message, argex);
        }

        if (validated)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // AddServiceToRole takes the service id first and the role id second, the same order
            // CreateRoleInternal uses.
            securityBF.AddServiceToRole(service.OID, role.OID);
            if (service.IsRolesLoaded())
                if (role != null)
                    service.Roles.AddInternal(role);
            if (role.IsServicesLoaded())
                if (service != null)
                    role.Services.AddInternal(service);
            this.ManagerCore.OnAssigned(service, role);
        }
    }

    public override void AddUserToGroup(BRIXGroup group, BRIXUser user)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(user, "user", prefix);
        ArgNotNull(group, "group", prefix);

        // Same group edit scheme as AssignServiceToGroup.
        if(!IsInRole(SecurityRoleConstant.EditGroups))
        {
            if(IsInRole(SecurityRoleConstant.EditOwnGroups))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, group);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditGroups, SecurityRoleConstant.EditOwnGroups });
            }
        }

        bool validated = false;
        
        try
        {
            validated = ManagerCore.OnAssigning(group, user);
        }
        catch (ApplicationException argex)
        {
            string message = "Unable to adding User to roup.";
            throw new ApplicationException(message, argex);
        }

        if (validated)
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // In-memory lists change only when the business layer reports the membership as added,
            // and Contains guards against duplicates. OnAssigned is raised whenever the hook
            // approved, whatever that result.
            if (securityBF.AddUserToGroup(user.OID, group.OID))
            {
                if (group.IsUsersLoaded() && !group.Users.Contains(user))
                    if (user != null)
                        group.Users.AddInternal(user);
                if (user.IsGroupsLoaded() && !user.Groups.Contains(group))
                    if (group != null)
                        user.Groups.AddInternal(group);
            }
            this.ManagerCore.OnAssigned(group, user);
        }
    }

    public override void RemoveServiceFromOrgUnit(BRIXOrgUnit orgUnit, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(orgUnit, "orgUnit", prefix);
        ArgNotNull(service, "service", prefix);

        
        // Removing services from org units requires EditOrgUnits.
        if(!IsInRole(SecurityRoleConstant.EditOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditOrgUnits });
        }


        // The OnRemoving hook is not wrapped as in the assign methods, so its exceptions reach the
        // caller unchanged; false skips the removal.
        if (ManagerCore.OnRemoving(orgUnit, service))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Only org unit and service ids are given; the business layer drops the link and
            // loaded lists on both sides follow.
            securityBF.RemoveOrgUnitFromRole(orgUnit.OID, null, null, service.OID, null);
            if (service.IsOrgUnitsLoaded())
                service.OrgUnits.RemoveInternal(orgUnit);
            if (orgUnit.IsServicesLoaded())
                orgUnit.Services.RemoveInternal(service);
            this.ManagerCore.OnRemoved(orgUnit, service);
        }
    }

    public override void RemoveServiceFromGroup(BRIXGroup group, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(group, "group", prefix);
        ArgNotNull(service, "service", prefix);

        // Same group edit scheme as AssignServiceToGroup.
        if(!IsInRole(SecurityRoleConstant.EditGroups))
        {
            if(IsInRole(SecurityRoleConstant.EditOwnGroups))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, group);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditGroups, SecurityRoleConstant.EditOwnGroups });
            }
        }

        if (ManagerCore.OnRemoving(group, service))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Loaded lists on both sides follow the stored removal.
            securityBF.RemoveGroupFromRole(group.OID, service.OID);
            if (service.IsGroupsLoaded())
                service.Groups.RemoveInternal(group);
            if (group.IsServicesLoaded())
                group.Services.RemoveInternal(service);
            this.ManagerCore.OnRemoved(group, service);
        }
    }

    public override void RemoveServiceFromCategory(BRIXCategory category, BRIXService service)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(category, "category", prefix);
        ArgNotNull(service, "service", prefix);

        // Removing services from categories requires EditCategories.
        if(!IsInRole(SecurityRoleConstant.EditCategories))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditCategories });
        }

        if (ManagerCore.OnRemoving(category, service))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Service id first, category id third, matching AddRoleToCategory.
            securityBF.RemoveRoleFromCategory(service.OID, null, category.OID, null);
            if (service.IsCategoriesLoaded())
                service.Categories.RemoveInternal(category);
            if (category.IsServicesLoaded())
                category.Services.RemoveInternal(service);
            this.ManagerCore.OnRemoved(category, service);
        }
    }

    public override void RemoveCategoryFromOrgUnit(BRIXOrgUnit orgUnit, BRIXCategory category)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(category, "category", prefix);
        ArgNotNull(orgUnit, "orgUnit", prefix);

        // Removing categories from org units requires EditOrgUnits.
        if(!IsInRole(SecurityRoleConstant.EditOrgUnits))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditOrgUnits });
        }


        if (ManagerCore.OnRemoving(orgUnit, category))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Loaded lists on both sides follow the stored removal.
            securityBF.RemoveOrgUnitFromCategory(orgUnit.OID, null, null, category.OID, null);
            if (orgUnit.IsCategoriesLoaded())
                orgUnit.Categories.RemoveInternal(category);
            if (category.IsOrgUnitsLoaded())
                category.OrgUnits.RemoveInternal(orgUnit);
            this.ManagerCore.OnRemoved(orgUnit, category);
        }
    }

    public override void RemoveRoleFromService(BRIXService service, BRIXRole role)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(role, "role", prefix);
        ArgNotNull(service, "service", prefix);

        // Removing roles from services requires EditServices.
        if(!IsInRole(SecurityRoleConstant.EditServices))
        {
            HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditServices });
        }

        if (ManagerCore.OnRemoving(service, role))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            // Service id first, role id second, as in AddServiceToRole.
            securityBF.RemoveRoleFromService(service.OID, role.OID);
            if (service.IsRolesLoaded())
                service.Roles.RemoveInternal(role);
            if (role.IsServicesLoaded())
                role.Services.RemoveInternal(service);
            this.ManagerCore.OnRemoved(service, role);
        }
    }

    public override void RemoveUserFromGroup(BRIXGroup group, BRIXUser user)
    {
        string prefix = MethodBase.GetCurrentMethod().DeclaringType + "." + MethodBase.GetCurrentMethod().Name;
        ArgNotNull(user, "user", prefix);
        ArgNotNull(group, "group", prefix);

        // Same group edit scheme as AssignServiceToGroup.
        if(!IsInRole(SecurityRoleConstant.EditGroups))
        {
            if(IsInRole(SecurityRoleConstant.EditOwnGroups))
            {
                if (!CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                {
                    HandleNoAccessToObject(prefix, group);
                }
            }
            else
            {
                HandleNoAccessToRoles(prefix, new string[] { SecurityRoleConstant.EditGroups, SecurityRoleConstant.EditOwnGroups });
            }
        }

        if (ManagerCore.OnRemoving(group, user))
        {
            SecurityBFInternal securityBF = this.SecurityBF;
            securityBF.RemoveUserFromGroup(user.OID, group.OID);
            // Contains checks skip lists that were loaded before the membership existed.
            if (group.IsUsersLoaded() && group.Users.Contains(user))
                group.Users.RemoveInternal(user);
            if (user.IsGroupsLoaded() && user.Groups.Contains(group))
                user.Groups.RemoveInternal(group);
            this.ManagerCore.OnRemoved(group, user);
        }
    }

    #endregion

    public List<Country> GetCountries()
    {
        // Built once per manager from the first table the business layer returns, with column 0 as
        // alias and column 1 as name; later calls return the same list, so store changes after
        // that are not seen.
        if (_countries == null)
        {
            _countries = new List<Country>();
            SecurityBFInternal sbf = this.SecurityBF;
            DataSet countryset = new DataSet();
            countryset = sbf.GetAllStations();
            foreach(DataRow dr in countryset.Tables[0].Rows)
            {
                Country c = new Country();
                c.Alias = dr[0].ToString();
                c.Name = dr[1].ToString();
                _countries.Add(c);
            }
        }

        return _countries;
    }


    public List<Station> GetStations()
    {
        // Same pattern as GetCountries, cached separately in _stations; no role check applies to
        // either list.
        if (_stations == null)
        {
            _stations = new List<Station>();
            SecurityBFInternal sbf = this.SecurityBF;
            DataSet stationset = new DataSet();
            stationset = sbf.GetAllStations();
            foreach(DataRow dr in stationset.Tables[0].Rows)
            {
                Station s = new Station();
                s.Alias = dr[0].ToString();
                s.Name = dr[1].ToString();
                _stations.Add(s);
            }
        }

        return _stations;
    }
}
}
