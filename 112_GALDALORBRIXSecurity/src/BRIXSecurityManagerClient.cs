using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Security.Principal;
using GALDALOR.BRIX.Security.BRIXSecurityLoginService;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;

namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// BRIX Security Manager implementation.
	/// This class is the client implementation of the BRIX security manager that
	/// talks to the BRIX security web services.
	/// </summary>
	public partial class BRIXSecurityManagerClient : BRIXSecurityManagerBase
	{
		private System.Guid _userid = System.Guid.Empty;

		/*integration settings*/
		private bool _integrated = false;
		private bool _useOldTicket = false;

		private string _oldTicket;
		private string _username;
		private string _retrievedusername;
		private string _password;

		/*global caching*/
		private bool _domainsLoaded = false;
		private BRIXDomainCollection _domains = null;

		private BRIXOrgUnitCollection _orgUnits = null;

		private BRIXGroupCollection _groups = null;

		private BRIXUserCollection _users = null;

		private UserCollection _authUsers = null;

		private OrgUnitCollection _authUserOrgUnits = null;

		private DomainCollection _authUserDomains = null;

		private RoleCollection _authUserRoles = null;


		private BRIXServiceCollection _services = null;

		private BRIXRoleCollection _roles = null;

		private BRIXCategoryCollection _categories = null;
	
		private User _currentUser;
		
		/*the settings for the encryption*/
		private string _mode = "ENCRYPT";
		private string _initializationVector = "<initialization-vector>";
		private string _encryptionKey = "<encryption-key>";

		//validation
		private int _minRequiredPasswordLength = 5;
		private int _minRequiredNonAlphanumericCharacters = 0;

		private string _passwordStrengthRegularExpression ="^(?=.*\\d)(?=.*[a-z])(?=.*[A-Z]).{6,30}$";
		private string _aliasStrengthRegularExpression = "^([a-zA-Z0-9_]){4,20}$"; 
		private string _emailStrengthRegularExpression =@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";		

		private bool _requiresEMail = true;		
		
		/*encryption and compression*/
		private bool _enableDecompression = false;

				
		private string _loginServiceURL = null;
		private string _securityServiceURL = null;		
	
		/*password attributes*/
		private int _passwordExpirationPeriod = 90;
		private int _passwordExpirationLockOutPeriod = 365;	

		private BRIXSecurityLoginService.BRIXAuthenticationHeader _IntegratedAuthenticationHeader = null;
		private BRIXSecurityWebService.BRIXAuthenticationHeader _SecurityAuthenticationHeader = null;

		private BRIXLoginService _BRIXLogin = null;

		private BRIXServices _BRIXSecurityServices = null;

		private EventHandler<LogonEventArgs> _RetrieveCredentials;

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class with the
		/// provided principal
		/// </summary>		
		/// <exception cref="System.ArgumentNullException">In the case that the parameter 'principal' is null</exception>		
		private BRIXSecurityManagerClient(IPrincipal principal) : base(principal)
		{
			// The base constructor has already run with this principal by the time this check
			// executes, so the guard only stops construction from completing.
			if (principal == null) throw new ArgumentNullException("Parameter principal is null.");		
		}

		/// <summary>
		/// Reads the expected config section from the config collection and configures the class with the values
		/// as required
		/// </summary>
		/// <param name="config">the configuration name-values</param>		
		private void Initialize(NameValueCollection config)
		{
			// Initialize runs last in every public constructor chain, after the credential fields
			// are set, so a config error leaves no usable instance behind.
			if (config == null) throw new ArgumentNullException("Parameter config is null.");

			// A missing or empty description is replaced with a default so later readers of the
			// collection always find a value. Note that this changes the caller's collection.
			if (config["description"] == null || config["description"] == String.Empty)
			{
				config.Remove("description");
				config.Add("description", "BRIXSecurityManager");
			}

			//Get other configuration values
			if (!String.IsNullOrEmpty(config["enableDecompression"])) this._enableDecompression = (config["enableDecompression"].ToUpper().Equals("TRUE")); 

			// Every integer setting is capped at 128. An absent key keeps the field default, even
			// one above the cap: the lock-out default of 365 survives when the key is absent, but
			// a configured "365" is rejected.
			this._passwordExpirationPeriod =GetIntValue( config,"passwordExpirationPeriod", this._passwordExpirationPeriod, false, 128);
			this._passwordExpirationLockOutPeriod  = GetIntValue( config,"passwordExpirationLockOutPeriod", this._passwordExpirationLockOutPeriod, false, 128);
			this._minRequiredPasswordLength = GetIntValue(config, "minRequiredPasswordLength", this._minRequiredPasswordLength, false, 128);
			// This is the only integer setting where zero is accepted, so "0" passes here but
			// fails for the three settings above.
			this._minRequiredNonAlphanumericCharacters = GetIntValue(config, "minRequiredNonalphanumericCharacters", this._minRequiredNonAlphanumericCharacters, true, 128);

			
			// Empty values are treated like absent ones, so the built-in patterns stay in force
			// unless a non-empty replacement is given.
			if (!String.IsNullOrEmpty(config["passwordStrengthRegularExpression"])) this._passwordStrengthRegularExpression=config["passwordStrengthRegularExpression"];
			if (!String.IsNullOrEmpty(config["aliasStrengthRegularExpression"])) this._aliasStrengthRegularExpression=config["aliasStrengthRegularExpression"];
			// Only the text "true" in any letter case turns this on. Any other non-empty text,
			// such as "yes", turns it off.
			if (!String.IsNullOrEmpty(config["requiresEMail"]))
			{
				this._requiresEMail =config["requiresEMail"].ToUpper().Equals("TRUE");
			}
			if (!String.IsNullOrEmpty(config["passwordFormat"]))
			{
				// Whatever text is configured is stored as the mode. It is not checked against
				// known formats here.
				this._mode = config["passwordFormat"];
			}

			// Both service addresses are checked before either is assigned, so a failure leaves
			// neither field half-set.
			if (config["securityServiceURL"] == null || config["securityServiceURL"]==String.Empty) 
			{
				ThrowArgumentException("The config attribute must include 'securityServiceURL'.", "");
			}

			if (config["loginServiceURL"] == null || config["loginServiceURL"]==String.Empty) 
			{
				ThrowArgumentException("The config attribute must include 'loginServiceURL'.", "");
			}
			
			this._securityServiceURL = config["securityServiceURL"];
			this._loginServiceURL = config["loginServiceURL"];			

			// The encryption settings are overwritten only by non-empty values; otherwise the
			// field initialisers remain.
			if (!String.IsNullOrEmpty(config["encryptionKey"])) this._encryptionKey = config["encryptionKey"];
				
			if (!String.IsNullOrEmpty(config["initializationVector"])) this._initializationVector = config["initializationVector"];						
		}

		/// <summary>
		/// Gets an integer value from the configuration
		/// </summary>
		/// <param name="config">the configuration name-values</param>
		/// <param name="valueName">the name of the attribute</param>
		/// <param name="defaultValue">the default value</param>
		/// <param name="zeroAllowed">true if 0 is allowed (only positive integers are allowed)</param>
		/// <param name="maxValueAllowed">the max value allowed (throws an exception if negative or invalid number)</param>
		/// <returns>the value</returns>
		/// <exception cref="System.ArgumentException">thrown if an invalid number is provided in the configuration</exception>
		private static int GetIntValue(NameValueCollection config, string valueName, int defaultValue, bool zeroAllowed, int maxValueAllowed)
		{
			// A null return means the key is absent, and then the default applies with no range
			// check. An empty string is not null and goes on to the parse below.
			string valueText = config[valueName];
			if (valueText == null)
			{
				return defaultValue;
			}

			int val = 0;

			try
			{
				// Invalid text such as "" or "abc" raises FormatException and is converted below.
				// Text out of Int32 range, such as "99999999999", raises OverflowException, which
				// this catch does not handle and which therefore reaches the caller unchanged.
				val = Convert.ToInt32(valueText, CultureInfo.InvariantCulture);
			}
			catch (System.FormatException ex)
			{
				// The message wording depends on whether zero is an accepted value.
				if (zeroAllowed)
				{
					ThrowArgumentException("The value must be a non-negative integer for property.", valueName, ex);
				}
				ThrowArgumentException("The value must be a positive integer for property.", valueName, ex);
			}

			// The bounds apply in order. With zeroAllowed false, "0" and "-3" are refused. With
			// zeroAllowed true, "0" passes and "-1" is refused.
			if (zeroAllowed && val < 0)
			{
				ThrowArgumentException("The value must be a non-negative integer for property.", valueName);
			}
			if (!zeroAllowed && val <= 0) 
			{
				ThrowArgumentException("The value must be a non-negative integer for property.", valueName);
			}
			// A maxValueAllowed of zero or less switches the upper bound off. With 128, "128"
			// passes and "129" is refused.
			if (maxValueAllowed > 0 && val > maxValueAllowed)
			{
				ThrowArgumentException("The value is too big for '" + valueName + "' must be smaller than " + maxValueAllowed.ToString(CultureInfo.InvariantCulture), valueName);
			}

			return val;
		}
		
		/// <summary>
		/// The logon user name 
		/// </summary>
		private string LogedOnUserName 
		{
			get 
			{
				// Once a name is stored it wins over every other source, including the Windows
				// identity.
				if (!(String.IsNullOrEmpty(_username)))
					return _username;
				else
					if (_integrated)
					{
						// In integrated mode the Windows account is read once and cached in
						// _username, so later reads return that name even if the thread identity
						// changes.
						WindowsIdentity wi = WindowsIdentity.GetCurrent();
						_username = wi.Name;
						return wi.Name;
					}
					else
					{
						// When no credentials were given, the name comes from the retrieved value,
						// which stays null until something fills it.
						return _retrievedusername;
					}
			}
		}

		/// <summary>
		/// The password format mode
		/// </summary>
		private string Mode
		{
			get
			{
				return this._mode;
			}
		}

		/// <summary>
		/// The ending chars in a passwrd when doing 2-way-encryption
		/// </summary>
		private string InitializationVector
		{
			get
			{
				return this._initializationVector;
			}
		}

		/// <summary>
		/// The key used to hash the password
		/// </summary>
		private string EncryptionKey
		{
			get
			{
				return this._encryptionKey;
			}
		}


		/// <summary>
		/// The MinRequiredPasswordLength  public property.
		/// </summary>
		private int MinRequiredPasswordLength 
		{
			get {return this._minRequiredPasswordLength;}
		}

		/// <summary>
		/// The MinRequiredNonAlphanumericCharacters  public property.
		/// </summary>
		private int MinRequiredNonAlphanumericCharacters
		{
			get {return this._minRequiredNonAlphanumericCharacters;}
		}

		/// <summary>
		///  Create object for bypass validator indicates that certain configuration
		///  is not supported.
		/// </summary>
		/// <param name="clrType">the name of the CLR type to create</param>
		/// <param name="throwException">true to throw the exception if it occurs</param>
		/// <param name="args">the instance constructors arguments</param>
		/// <returns>the instance of the provided CLR object</returns>
		private static object CreateObjectFromType(string clrType, bool throwException, object[] args)
		{
			// The method returns null for an empty type name, for a type that cannot be resolved,
			// and, when throwException is false, for any failure during load or construction.
			object val = null;

			if (String.IsNullOrEmpty(clrType)) return null;

			try
			{
				// The name is tried first as a type name or an assembly-qualified type name, and
				// then args are passed to the matching constructor.
				System.Type t = System.Type.GetType(clrType);

				if (t != null)
				{

					val = Activator.CreateInstance(t, args);
				}
				else
				{
					// The fallback applies only when the name has exactly one comma, in the form
					// "Type, Assembly". A name that also carries version or culture parts has more
					// commas, so it skips this branch and yields null.
					string[] temp = clrType.Split(',');

					if (temp.Length == 2)
					{

						Assembly bypassAss = Assembly.Load(temp[1]);

						if (bypassAss != null)
						{
							// The type name is matched here ignoring case, unlike the Type.GetType
							// path above.
							val = bypassAss.CreateInstance(temp[0], true, BindingFlags.CreateInstance, null, args, null, null);
						}

					}
				}
			}
			catch
			{
				// Every exception is caught here, not only load failures, so with throwException
				// false an error thrown by a constructor also becomes null.
				if (throwException)
					throw;
				else
					return null;
			}

			return val;
		}
		
		/// <summary>
		/// Check if a name exists in a config collection and get the value. If the value does not exist or is null, then return the default value.
		/// </summary>
		/// <param name="config">the configuration</param>
		/// <param name="valueName">the name of the attribute to get the value for</param>
		/// <param name="defaultValue">the default value if the value is null or doesn't exist</param>
		/// <returns>the corresponding value</returns>
		/// <exception cref="System.ArgumentException">If the value is not a boolean type.</exception>
		private static bool GetBooleanValue(NameValueCollection config, 
			string valueName, 
			bool defaultValue)
		{
			// "True" and "FALSE" are accepted in any letter case. An absent key gives the default.
			// Any other text, including an empty string, is reported as an error.
			string valueText = config[valueName];
			if (valueText == null)
			{
				return defaultValue;
			}
			else if (valueText.ToLower().Equals("true")) 
			{
				return true;
			}
			else if (valueText.ToLower().Equals("false"))
			{
				return false;
			}

			ThrowArgumentException("The value must be a boolean for property.", valueName);

			// This line is reached only if the preceding call returns without throwing.
			return false;
		}

		/// <summary>
		/// Get the logon name to use. This may be a retrieved one
		/// </summary>
		/// <returns>the user name of the loged on user</returns>		
		private string GetUserName()
		{
			string username = this.LogedOnUserName;

			// Null is mapped to an empty string so callers never receive null from this method.
			username = (username != null ? username : String.Empty);
		
			return username;
		}

		/// <summary>
		/// get the user domain from the current principal/identity
		/// </summary>
		/// <param name="principal">the principal</param>
		/// <returns>the domain for the currently loged on user</returns>
		private string GetUserDomain(IPrincipal principal)
		{
			IIdentity userIdentity = principal.Identity;


			string UserName = userIdentity.Name.ToUpper(); 

			//In case of Windows Integrated login take domain name from windows login
			int DomainEnd = UserName.LastIndexOf(@"\");

			if (DomainEnd > 0) 
			{
				return UserName.Substring(0,DomainEnd);
			}

			return null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for not
		/// integrated logons
		/// </summary>
		/// <param name="username">the username to use for logon and authentication</param>
		/// <param name="password">the password to use for logon and authentication</param>
		/// <remarks>use a string of 0 length "" for not to use the provided user/password</remarks>
		/// <exception cref="System.ArgumentNullException">
		/// In the case that either the parameters username, password or config are null</exception>
		public BRIXSecurityManagerClient(string username, string password, NameValueCollection config) : this(username, password)
		{
			// These checks run only after the chained constructor has already stored the values
			// and done its own checks.
			if (username == null) throw new ArgumentNullException("Parameter username is null.");
			if (password == null) throw new ArgumentNullException("Parameter password is null.");
			if (config == null) throw new ArgumentNullException("Parameter config is null.");

			this.Initialize(config);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for not
		/// integrated logons
		/// </summary>
		/// <param name="username">the username to use for logon and authentication</param>
		/// <param name="password">the password to use for logon and authentication</param>
		/// <remarks>use a string of 0 length "" for not to use the provided user/password</remarks>
		/// <exception cref="System.ArgumentNullException">In the case that either the parameters username or password are null</exception>
		public BRIXSecurityManagerClient(string username, string password) : this(new BRIXPrincipal("UNKNOWN"))
		{
			if (username == null) throw new ArgumentNullException("Parameter username is null.");
			if (password == null) throw new ArgumentNullException("Parameter password is null.");

			this._username = username;
			this._password = password;	
			
			this._oldTicket = null;
			this._integrated = false;
			this._useOldTicket = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for not
		/// integrated logons
		/// </summary>
		/// <param name="retrieveCredentials">
		/// the callback function that will be called when the logon operation requires a new user 
		/// name and password to be entered</param>		
		/// <param name="config">the configuration name-values</param>				
		/// <exception cref="System.ArgumentNullException">
		/// In the case that the parameters retrieveCredentials or config are null</exception>
		public BRIXSecurityManagerClient(EventHandler<LogonEventArgs> retrieveCredentials, NameValueCollection config) : this(config)
		{
			// The chained config constructor runs first. It sets integrated mode and runs
			// Initialize, so a bad config throws before this callback check. The flag is then
			// reset to non-integrated.
			if (retrieveCredentials == null) throw new ArgumentNullException("Parameter retrieveCredentials is null.");
			if (config == null) throw new ArgumentNullException("Parameter config is null.");

			this._RetrieveCredentials = retrieveCredentials;
			this._integrated = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for not
		/// integrated logons
		/// </summary>
		/// <param name="retrieveCredentials">
		/// the callback function that will be called when the logon operation requires a new user 
		/// name and password to be entered</param>		
		/// <exception cref="System.ArgumentNullException">In the case that the parameter retrieveCredentials is null</exception>		
		public BRIXSecurityManagerClient(EventHandler<LogonEventArgs> retrieveCredentials) : this()
		{
			if (retrieveCredentials == null) throw new ArgumentNullException("Parameter retrieveCredentials is null.");

			this._RetrieveCredentials = retrieveCredentials;
			this._integrated = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for
		/// integrated logons
		/// </summary>		
		/// <param name="config">the configuration name-values</param>						
		/// <exception cref="System.ArgumentNullException">In the case that the parameter config is null</exception>				
		public BRIXSecurityManagerClient(NameValueCollection config) : this()
		{
			this.Initialize(config);	
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for
		/// integrated logons
		/// </summary>		
		private BRIXSecurityManagerClient() : this(new BRIXPrincipal("UNKNOWN"))
		{
			// With _username null and _integrated true, LogedOnUserName falls back to the Windows
			// account.
			this._username = null;
			this._password = null;	
			
			this._oldTicket = null;
			this._integrated = true;
			this._useOldTicket = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for not
		/// integrated logons
		/// </summary>		
		/// <param name="ticket">The ticket to use for the logon operation</param>		
		/// <exception cref="System.ArgumentNullException">In the case that the parameter ticket is null</exception>		
		private BRIXSecurityManagerClient(string ticket) : this(new BRIXPrincipal("UNKNOWN"))
		{
			// A ticket logon clears the user name and password and marks the ticket for reuse.
			if (ticket == null) throw new ArgumentNullException("Parameter ticket is null.");

			this._username = null;
			this._password = null;	
			
			this._integrated = false;

			this._oldTicket = ticket;
			this._useOldTicket = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIXSecurityManagerClient"/> class, for not
		/// integrated logons
		/// </summary>		
		/// <param name="config">the configuration name-values</param>				
		/// <param name="ticket">The ticket to use for the logon operation</param>		
		/// <exception cref="System.ArgumentNullException">In the case that the parameter ticket or config is null</exception>		
		[Obsolete]
		public BRIXSecurityManagerClient(string ticket, NameValueCollection config) : this(ticket)
		{
			if (ticket == null) throw new ArgumentNullException("Parameter ticket is null.");
			if (config == null) throw new ArgumentNullException("Parameter config is null.");

			this.Initialize(config);
		}

		/// <summary>
		/// All valid configuration attributes - and hopefully they are used and are
		/// available in the documentation.
		/// </summary> 

		public static string[] ValidConfigurationKeys
		{
			get
			{ 
				// This returns the shared array itself, so callers can change its elements.
				return _legalConfigAttribs;
			}
		}

#region Settings Properties

		/// <summary>
		/// The regex of the password
		/// </summary>
		public string PasswordStrengthRegularExpression
		{

			get {return _passwordStrengthRegularExpression;}
		}

		/// <summary>
		/// The regex of the email address - email
		/// </summary>
		public string EMailStrengthRegularExpression
		{

			get {return _emailStrengthRegularExpression;}
		}

		/// <summary>
		/// If a email address is required when user is inserted
		/// </summary>
		public bool RequiresEMail
		{

			get {return _requiresEMail;}
		}

		/// <summary>
		/// The regex of the alias
		/// </summary>
		public string AliasStrengthRegularExpression
		{
			get {return this._aliasStrengthRegularExpression;}
		}

		/// <summary>
		/// The SecurityServices url
		/// </summary>
		public string SecurityServiceURL
		{
			get {return this._securityServiceURL;}
		}

		/// <summary>
		/// Always true - the password can always be reinitialized
		/// </summary>
		public bool AllowReinitialization
		{

			// This is a fixed value and does not depend on configuration.
			get {return true;}
		}
		
		/// <summary>
		/// If compression is enabled or not
		/// </summary>
		public bool EnableDecompression
		{

			get {return this._enableDecompression;}
		}
		

		/// <summary>
		/// The days after the first logon that it expires
		/// </summary>
		public int PasswordExpirationPeriod
		{
			get 
			{
				return this._passwordExpirationPeriod;
			}
		}
#endregion

#region CategoryFunctions

        public override void AssignServiceToCategory(BRIXCategory category,BRIXService service)
        {
            // The result has the form "Namespace.Class.Method". It is passed to the argument and
            // access handlers to identify the failing operation.
            string LogonName = String.Concat(MethodBase.GetCurrentMethod().DeclaringType, ".", MethodBase.GetCurrentMethod().Name);

            ArgNotNull(service, "service", LogonName);

            ArgNotNull(category, "category", LogonName);

            //kontrollerer først om innlogget bruker har rolle
            if (!IsInRole(SecurityRoleConstant.EditCategories))
            {
                HandleNoAccessToRoles(LogonName, SecurityRoleConstant.EditCategories);
            }

            // add header
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

            updateCategoryRequest request = new updateCategoryRequest();

			/*populate the service*/
			category xcategory = new category();

			xcategory.alias = category.Alias;
			xcategory.description = category.Description;
			xcategory.name = category.Name;
			xcategory.oid = category.OID.ToString();
			// The request records the current user as the one making the change, so CurrentUser
			// must be available here.
			xcategory.uid = this.CurrentUser.Username;
			// An empty timestamp is sent in every update request built in this class.
			xcategory.timestamp = String.Empty;

			request.category=new category[]{xcategory}; 

			/*populate the service*/
			xcategory.addServices = new relation[]{new relation()};			
			xcategory.addServices[0].oid=service.OID.ToString();

			categoryResponse retur = this.BRIXSecurityServices.UpdateCategory(request);
		
			//updates the cached information if needed
			if (retur.category != null && retur.category.Length==1) 
			{
				// Here the authentication result is refreshed only on a single-item response. The
				// group and AssignServiceToOrgUnit methods refresh it after every call.
				this.UpdateAuthenticationResult();

				category cat = retur.category[0];

				/*kontroller at det som kommer tilbake samsvarer med det som skulle sendes inn*/
				if (!cat.oid.Equals(category.OID.ToString()))
				{
					throw new System.ApplicationException("Error when updating Category: " + category.ToString());
				}


				/*synkroniser inne bokholderene*/
				if	(category.IsServicesLoaded() && service != null) category.Services.AddInternal(service);				
				if	(service.IsCategoriesLoaded() && category != null) service.Categories.AddInternal(category);	
			}
		}
#endregion
#region GroupFunctions

        public override void AddUserToGroup(BRIXGroup group, BRIXUser user)
        {
            string LogonName = String.Concat(MethodBase.GetCurrentMethod().DeclaringType, ".", MethodBase.GetCurrentMethod().Name);

            ArgNotNull(user, "user", LogonName);

            ArgNotNull(group, "group", LogonName);

            //kontrollerer først om innlogget bruker har tilgang til å legge til bruker

            if (!IsInRole(SecurityRoleConstant.EditGroups))
            {
                // EditOwnGroups is enough only when the group belongs to the same org unit as the
                // signed-in user. Both OrgUnit references must be non-null.
                if (IsInRole(SecurityRoleConstant.EditOwnGroups))
                {
                    if (!this.CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                    {
                        HandleNoAccessToObject(LogonName, group);
                    }
                }
                else
                {
                    // With neither role, both accepted role names are passed on so the handler can
                    // report them.
                    HandleNoAccessToRoles(LogonName, 
						new string[]{SecurityRoleConstant.EditGroups,
										SecurityRoleConstant.EditOwnGroups});
                }
            }

            // add header
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

            updateGroupRequest request = new updateGroupRequest();

			/*populate the user*/
			group xgroup = new group();

			xgroup.active = group.Active;
			xgroup.description = group.Description;
			xgroup.name = group.Name;
			xgroup.oid = group.OID.ToString();
			// The group is sent by its org unit's alias, so group.OrgUnit must be set.
			xgroup.orgUnitAlias = group.OrgUnit.Alias;
			xgroup.responsible = group.Responsible;
			xgroup.uid = this.CurrentUser.Username;
			xgroup.alias = group.Alias;
			xgroup.timestamp = String.Empty;

			request.group=new group[]{xgroup}; 

			/*populate the orgunit service link*/
			xgroup.addUsers = new relation[]{new relation()};			
			xgroup.addUsers[0].oid=user.OID.ToString();

			groupResponse retur = this.BRIXSecurityServices.UpdateGroup(request);
			
			// The authentication result is refreshed here even when the response carries no group.
			UpdateAuthenticationResult();

			//updates the cached information if needed
			if (retur.group != null && retur.group.Length==1) 
			{
				group gr = retur.group[0];

				/*kontroller at det som kommer tilbake samsvarer med det som skulle sendes inn*/
				if (!gr.oid.Equals(group.OID.ToString()))
				{
					throw new System.ApplicationException("Error when updating Group: " + group.ToString());
				}

				/*synkroniser inne bokholderene*/
				if	(user != null && user.IsGroupsLoaded() && group != null) user.Groups.AddInternal(group);
				if	(group != null && group.IsUsersLoaded() && user != null) group.Users.AddInternal(user);

			}
		}
		
        public override void AssignServiceToGroup(BRIXGroup group, BRIXService service)
        {
            string LogonName = String.Concat(MethodBase.GetCurrentMethod().DeclaringType, ".", MethodBase.GetCurrentMethod().Name);

            ArgNotNull(service, "service", LogonName);

            ArgNotNull(group, "group", LogonName);


            //kontrollerer først om innlogget bruker har tilgang til å legge til tjeneste til gruppe

            if (!IsInRole(SecurityRoleConstant.EditGroups))
            {
                if (IsInRole(SecurityRoleConstant.EditOwnGroups))
                {
                    if (!this.CurrentUser.OrgUnit.OID.Equals(group.OrgUnit.OID))
                    {
                        HandleNoAccessToObject(LogonName, group);
                    }
                }
                else
                {
                    HandleNoAccessToRoles(LogonName, 
						new string[]{SecurityRoleConstant.EditGroups,
										SecurityRoleConstant.EditOwnGroups});
                }
            }

            // add header
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();

			updateGroupRequest request = new updateGroupRequest();

			/*populate the user*/
			group xgroup = new group();

			xgroup.active = group.Active;
			xgroup.description = group.Description;
			xgroup.name = group.Name;
			xgroup.oid = group.OID.ToString();
			xgroup.orgUnitAlias = group.OrgUnit.Alias;
			xgroup.responsible = group.Responsible;
			xgroup.uid = this.CurrentUser.Username;
			xgroup.alias = group.Alias;
			xgroup.timestamp = String.Empty;

			request.group=new group[]{xgroup}; 

			/*populate the orgunit service link*/
			xgroup.addServices = new relation[]{new relation()};			
			xgroup.addServices[0].oid=service.OID.ToString();

			groupResponse retur = this.BRIXSecurityServices.UpdateGroup(request);
			
			UpdateAuthenticationResult();

			//updates the cached information if needed
			if (retur.group != null && retur.group.Length==1) 
			{
				group gr = retur.group[0];

				/*kontroller at det som kommer tilbake samsvarer med det som skulle sendes inn*/
				if (!gr.oid.Equals(group.OID.ToString()))
				{
					throw new System.ApplicationException("Error when updating Group: " + group.ToString());
				}

				/*synkroniser inne bokholderene*/
				if	(service != null && service.IsGroupsLoaded() && group != null) service.Groups.AddInternal(group);
				if	(group != null && group.IsServicesLoaded() && service != null) group.Services.AddInternal(service);

			}
		}
#endregion
#region OrgUnitFunctions
        public override void AssignServiceToOrgUnit(BRIXOrgUnit orgUnit,BRIXService service)
        {
            string LogonName = String.Concat(MethodBase.GetCurrentMethod().DeclaringType, ".", MethodBase.GetCurrentMethod().Name);

            ArgNotNull(service, "service", LogonName);

            ArgNotNull(orgUnit, "orgUnit", LogonName);

            //kontrollerer først om innlogget bruker har rolle
            if (!IsInRole(SecurityRoleConstant.EditOrgUnits))
            {
                HandleNoAccessToRoles(LogonName, SecurityRoleConstant.EditOrgUnits);
            }

            // add header
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

            updateOrgUnitRequest request = new updateOrgUnitRequest();

			/*populate the service*/
			orgUnit xorgUnit = new orgUnit();

			xorgUnit.alias = orgUnit.Alias;
			xorgUnit.active = orgUnit.Active;
			// The invariant culture keeps the date text independent of the client's regional
			// settings.
			xorgUnit.created = orgUnit.Created.ToString(CultureInfo.InvariantCulture);
			xorgUnit.description = orgUnit.Description;
			// The e-mail and password fields are sent as empty strings, not copied from the org
			// unit.
			xorgUnit.eMail = String.Empty;
			xorgUnit.externalId = orgUnit.ExternalId;
			xorgUnit.externalSource = orgUnit.ExternalSource;
			xorgUnit.name = orgUnit.Name;
			xorgUnit.oid = orgUnit.OID.ToString();
			// The org unit is sent by its domain's alias, so orgUnit.Domain must be set.
			xorgUnit.domainAlias = orgUnit.Domain.Alias;
			xorgUnit.password = String.Empty;
			xorgUnit.country = orgUnit.Country;
			xorgUnit.region = orgUnit.Region;
			xorgUnit.station = orgUnit.Station;
			xorgUnit.uid = this.CurrentUser.Username;
			xorgUnit.timestamp = String.Empty;
			// The visibility is sent as the enum member's name.
			xorgUnit.visibility = orgUnit.Visibility.ToString(); 

			request.orgUnit=new orgUnit[]{xorgUnit}; 

			/*populate the user service link*/
			xorgUnit.addServices = new relation[]{new relation()};			
			xorgUnit.addServices[0].oid=service.OID.ToString();

			orgUnitResponse retur = this.BRIXSecurityServices.UpdateOrgUnit(request);
			
			UpdateAuthenticationResult();

			//updates the cached information if needed
			if (retur.orgUnit != null && retur.orgUnit.Length==1) 
			{
				orgUnit orgUn = retur.orgUnit[0];

				/*kontroller at det som kommer tilbake samsvarer med det som skulle sendes inn*/
				if (!orgUn.oid.Equals(orgUnit.OID.ToString()))
				{
					throw new System.ApplicationException("Error when updating OrgUnit: " + orgUnit.ToString());
				}

				/*synkroniser inne bokholderene*/
				if	(service != null && service.IsOrgUnitsLoaded() && orgUnit != null) service.OrgUnits.AddInternal(orgUnit);
				if	(orgUnit != null && orgUnit.IsServicesLoaded() && service != null) orgUnit.Services.AddInternal(service);
			}
		}

        public override void AssignCategoryToOrgUnit(BRIXOrgUnit orgUnit, BRIXCategory category)
        {
            string LogonName = String.Concat(MethodBase.GetCurrentMethod().DeclaringType, ".", MethodBase.GetCurrentMethod().Name);

            ArgNotNull(orgUnit, "orgUnit", LogonName);

            ArgNotNull(category, "category", LogonName);

            //kontrollerer først om innlogget bruker har rolle
            if (!IsInRole(SecurityRoleConstant.EditOrgUnits))
            {
                this.HandleNoAccessToRoles(LogonName, SecurityRoleConstant.EditOrgUnits);
            }

            // add header
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

            updateOrgUnitRequest request = new updateOrgUnitRequest();

			/*populate the service*/
			orgUnit xorgUnit = new orgUnit();

			xorgUnit.alias = orgUnit.Alias;
			xorgUnit.active = orgUnit.Active;
			xorgUnit.created = orgUnit.Created.ToString(CultureInfo.InvariantCulture);
			xorgUnit.description = orgUnit.Description;
			xorgUnit.eMail = String.Empty;
			xorgUnit.externalId = orgUnit.ExternalId;
			xorgUnit.externalSource = orgUnit.ExternalSource;
			xorgUnit.name = orgUnit.Name;
			xorgUnit.oid = orgUnit.OID.ToString();
			xorgUnit.domainAlias = orgUnit.Domain.Alias;
			xorgUnit.password = String.Empty;
			xorgUnit.country = orgUnit.Country;
			xorgUnit.region = orgUnit.Region;
			xorgUnit.station = orgUnit.Station;
			xorgUnit.uid = this.CurrentUser.Username;
			xorgUnit.timestamp = String.Empty;
			xorgUnit.visibility = orgUnit.Visibility.ToString(); 

			request.orgUnit=new orgUnit[]{xorgUnit}; 

			/*populate the user service link*/
			xorgUnit.addCategories = new relation[]{new relation()};			
			xorgUnit.addCategories[0].oid=category.OID.ToString();

			orgUnitResponse retur = this.BRIXSecurityServices.UpdateOrgUnit(request);
			
			//updates the cached information if needed
			if (retur.orgUnit != null && retur.orgUnit.Length==1) 
			{
				UpdateAuthenticationResult();

				orgUnit orgUn = retur.orgUnit[0];

				/*kontroller at det som kommer tilbake samsvarer med det som skulle sendes inn*/
				if (!orgUn.oid.Equals(orgUnit.OID.ToString()))
				{
					throw new System.ApplicationException("Error when updating OrgUnit: " + orgUnit.ToString());
				}

				/*synkroniser inne bokholderene*/
				if	(category != null && category.IsOrgUnitsLoaded() && orgUnit != null) category.OrgUnits.AddInternal(orgUnit);
				if	(orgUnit != null && orgUnit.IsCategoriesLoaded() && category != null) orgUnit.Categories.AddInternal(category);
			}
		}
#endregion
#region CategoryFunctions

#region RemoveFunctions

		/// <summary>
		/// remove a Service from a Category
		/// </summary>
		/// <param name="category">the Category to remove the service from</param>
        /// <param name="service">the service to remove from the Category</param>
        public override void RemoveServiceFromCategory(BRIXCategory category,BRIXService service)
        {
            string LogonName = String.Concat(MethodBase.GetCurrentMethod().DeclaringType, ".", MethodBase.GetCurrentMethod().Name);

            ArgNotNull(category, "category", LogonName);

            ArgNotNull(service, "service", LogonName);

            //kontrollerer først om innlogget bruker har rolle
            if (!IsInRole(SecurityRoleConstant.EditCategories))
            {
                this.HandleNoAccessToRoles(LogonName, SecurityRoleConstant.EditCategories);
            }

            // add header
            this.BRIXSecurityServices.BRIXAuthenticationHeaderValue = this.SecuritySoapHeader();

            updateCategoryRequest request = new updateCategoryRequest();

			/*populate the category*/
			category xcategory = new category();
			
			xcategory.alias = category.Alias;
			xcategory.description = category.Description;
			xcategory.name = category.Name;
			xcategory.oid = category.OID.ToString();
			xcategory.uid = this.CurrentUser.Username;
			xcategory.timestamp = String.Empty;

			request.category = new category[]{xcategory}; 

			/*populate the service*/
			xcategory.removeServices = new relation[]{new relation()};			
			xcategory.removeServices[0].oid = service.OID.ToString();

			categoryResponse retur = this.BRIXSecurityServices.UpdateCategory(request);
			
			//updates the cached information if needed
			if (retur.category != null && retur.category.Length==1) 
			{
				category cat = retur.category[0];

				/*kontroller at det som kommer tilbake samsvarer med det som skulle sendes inn*/
				if (!cat.oid.Equals(category.OID.ToString()))
				{
					throw new System.ApplicationException("Error when updating Category: " + category.ToString());
				}


				/*synkroniser inne bokholderene*/
				if	(service != null && service.IsCategoriesLoaded()) service.Categories.RemoveInternal(category);
				if	(category.IsServicesLoaded() && service != null) category.Services.RemoveInternal(service);
			}
		}

#endregion
#endregion
	}
}
