/*
 * Configures and drives the security back end for administrative work: checking user and password
 * log-ons, validating passwords, signatures and aliases, and rebuilding the security store with
 * its standard contents. Every constructor funnels into one full Init, which stores only the
 * arguments that were given and leaves the rest to properties that read app settings once per
 * instance. Those settings feed three things: password, signature and alias validation; password
 * comparison at log-on, which uses the mode, IV and key; and the choice of data-access assembly
 * that DataFacade loads by reflection. ReInitializeDB empties the store and recreates roles,
 * services, domains, org units and a guest user in an order where each item exists before it is
 * referenced. The two log-on methods check that the user and its org unit exist, are active and
 * have not expired before they compare passwords.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Data;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.Services;
using System.Web.SessionState;
using System.Security.Principal;
using System.Reflection;

using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal.DA;
using DSSecurity = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal 
{
	/// <summary>
	/// Summary description for SecurityBFInternal.
	/// This class is the core class for the BRIX security system. 
	/// You should only use this class if you are a security administrator doing administative tasks
	/// The class is an internal class, by calling SetupAndGenerate on the BRIXSecurityManager class
	/// you can generate a new non-internal version (IBRIXSecurity) witch should be used by other code units .
	/// </summary>
	[System.Obsolete("This class is only intended for internal usage. It is however public to support applications that uses earlier versions of BRIX Security. You should use BRIXSecurityManager or BRIXSecurity.")]
	public partial class SecurityBFInternal : BusinessFacadeBase, ISecurity
	{
		#region Internal Only Security Service
	
		#region Private Constants concerning encryption and password strength
		
		/// <summary>
		/// Fallback symmetric encryption key, used only when no key is passed to Init and the app
		/// setting for the key is missing or empty (see the Key property).
		/// </summary>
		private const string C_ENC_KEY			= "ENCRYPTION_KEY_PLACEHOLDER";		// Default encryption key
		/// <summary>
		/// Fallback initialization vector, used by the IV property under the same rule as the key
		/// above.
		/// </summary>
		private const string C_ENC_IV			= "IV_PLACEHOLDER";				// Default initialization vector
		/// <summary>
		/// Anchored at both ends, so the whole signature must be 8 to 20 letters, digits or
		/// underscores; for example "guest_user1" (11 characters) matches and "abc" does not.
		/// </summary>
		private const string C_VALID_EXT_SIGNATURE = "^([a-zA-Z0-9_]){8,20}$";			// 8-20 characters in length for external users
		/// <summary>
		/// Internal signatures must be 1 to 7 of the same characters, so "ab12" matches and
		/// "ab123456" (8 characters) does not; the internal and external length ranges do not
		/// overlap.
		/// </summary>
		private const string C_VALID_INT_SIGNATURE = "^([a-zA-Z0-9_]){1,7}$";			// 1-7 characters in length for internal users
		/// <summary>
		/// The three lookaheads each require a digit, a lowercase letter and an uppercase letter
		/// anywhere in the string, and then the total length must be 8 to 30 of any characters;
		/// "Abcdefg1" passes, while "abcdefg1" fails for lack of an uppercase letter.
		/// </summary>
		private const string C_VALID_PASSWORD	= "^(?=.*\\d)(?=.*[a-z])(?=.*[A-Z]).{8,30}$";		// 8-30 characters with at least 1 digit, 1 lowercase and 1 uppercase letter
		
		#endregion  /// CONSTANTS
		
		#region Private Global Variables
		
		/// <summary>
		/// Cached data facade; the DataFacade getter returns it when it is set and otherwise tries
		/// to build a provider-specific facade.
		/// </summary>
		private ISecurityDF	_securityDF	= null;		// Lager Security data facade

		/// <summary>
		/// Only the full Init sets this to true, as its last step; until then the DataFacade getter
		/// loads nothing and returns the cached value, so no assembly is loaded before the provider
		/// and connection string are settled.
		/// </summary>
		private bool _initializeDataFacade	= false;	// Indicates that a data facade should be generated after you have initialized the class

		/// <summary>
		/// Resolved password storage mode; read it through Mode, which fills it from app settings
		/// on first use unless a value was already assigned.
		/// </summary>
		private PWDEncryptionMode _mode;

		/// <summary>
		/// Built on the first read of PasswordStrength and then reused, so changes to the regex or
		/// to the minimums after that first read are not reflected in it.
		/// </summary>
		private NameValueCollection _passwordStrength;
		
		private TraceSwitch _traceSwitch		= new TraceSwitch("GALDALOR.BRIX.Security", "GALDALOR.BRIX.Security assembly");

		private string aliasMessage				= ": The alias must be between 3 and 20 characters long and only characters A-Z0-9: ";	//: Key character must be alphanumeric only
		private string internalSignatureMessage = ": The signature must be between 1 and 7 characters long and only characters A-Z0-9 or valid email address: ";	//: Key character must be alphanumeric only
		private string externalSignatureMessage = ": The signature must be between 9 and 20 characters long and only characters A-Z0-9 or valid email address: ";	//: Key character must be alphanumeric only
		private string ouExistsMessage			= ": The Organisation Unit Alias allready exists: ";
		private string groupExistsMessage		= ": The User Group Alias allready exits: ";
		private string userExistsMessage		= ": The User Signature allready exits: ";
		private string domainExistsMessage		= ": The Domain Alias allready exists: ";

		/// <summary>
		/// Default internal domain alias; Init replaces it only with a non-empty value, while
		/// ReInitializeDB overwrites it with whatever it is given.
		/// </summary>
		private string _internalDomainAlias		= "MELVENIX";
		/// <summary>
		/// Each setting below is paired with a Set flag: a getter consults app settings only while
		/// its flag is false, and a setter raises the flag, so a value supplied through Init always
		/// wins over configuration.
		/// </summary>
		private bool _modeSet					= false;
		private string _IV						= C_ENC_IV;
		private bool _IVSet						= false;
		private string _Key						= C_ENC_KEY;
		private bool _KeySet					= false;
		private string _passwordRegEx			= string.Empty;
		private bool _passwordRegExSet			= false;
		/// <summary>
		/// The first character must be a letter or digit, followed by one or more letters, digits,
		/// underscores or dots, so the shortest accepted alias is 2 characters; "a" fails and
		/// "ou.1" passes, and ValidateAlias also caps the length at 19.
		/// </summary>
		private string _aliasRegEx				= "^[a-zA-Z0-9][a-zA-Z0-9_\\.]+$";
		private string _intSignatureRegEx		= string.Empty;
		private bool _intSignatureRegExSet		= false;
		/// <summary>
		/// Zero means no minimum length; Init overwrites it only with a non-negative value, so
		/// passing -1 keeps the current value.
		/// </summary>
		private int _minRequiredPasswordLength	= 0;
		private bool _minRequiredPasswordLengthSet = false;
		private int _minRequiredNonalphanumericCharacters = 0;
		private bool _minRequiredNonalphanumericCharactersSet = false;
		private string _extSignatureRegEx		= string.Empty;
		private bool _extSignatureRegExSet		= false;
		/// <summary>
		/// Default provider name; both the DBProvider getter and its setter store values in upper
		/// case.
		/// </summary>
		private string _DBProvider				= "MSSQL";
		private bool _DBProviderSet				= false;
		/// <summary>
		/// Stays empty until the ConnectionString getter resolves it from a key built out of the
		/// provider name, or until Init assigns it.
		/// </summary>
		private string _ConnectionString		= "";
		private bool _ConnectionStringSet		= false;
		
		#endregion  /// VARIABLES
		
		#region Default and Public Methods that mirror the Interface -------------------------------------------------------------
		
		/// <summary>
		/// Constructor with an identity. 
		/// The Identity is used to decern which user is working/avaialble in the class.
		/// </summary>
		/// <param name="principal">A Identity object</param>
		public SecurityBFInternal(IPrincipal principal): base(principal)
		{
			// The parameterless Init reads the skip-password flag and the signature patterns from
			// app settings, then calls the full Init with null and -1 arguments so that everything
			// else is resolved lazily.
			Init();	// Initialize the class with no queries to the DB
		}
		
		
		/// <summary>
		/// Constructor with specific settings. 
		/// The Identity is used to decern which user is working/available in the class.
		/// WARNING - You should not use this constructor.
		/// </summary>
		/// <param name="principal">A Identity object</param>
		/// <param name="dbProvider">The database to access. use "MSSQL" for Microsoft SQL Server</param>
		/// <param name="connectionString">the connection string for the database</param>
		/// <param name="mode">What encryption to use. "NONE" for clear text or "ENCRYPT" for fast symetric encryption (rinjdael) or "HASH" for MD5 hashing. default = "NONE"</param>
		/// <param name="initializationVector">Password salting for more encrypted password strength. Not used if NONE or HASH. default = the built-in initialization vector </param>
		/// <param name="encryptionKey">The key used for symetric encryption. Not used if NONE or HASH. default = the built-in key </param>
		/// <param name="minRequiredPasswordLength">The minimum allowed length of a new password set. default = 0</param>
		/// <param name="minRequiredNonalphanumericCharacters">The minimum allowed number of charachers, other than those in the alphabet (0..9 and 
		/// free charachers) required in a new password. default = 0</param>
		/// <param name="passwordStrengthRegularExpression">An expression against which a new password is tested. 
		/// default = "^(?=.*\d)(?=.*[a-z])(?=.*[A-Z]).{8,30}$" (more than 8 and less than 30 charachters with at least one upper, one lower and one number)</param> 
		/// <param name="signatureStrengthRegularExpression">The expression used to validate both internal and external signatures. 
		/// default = "^([a-zA-Z0-9_]){1,7}$" for internal and "^([a-zA-Z0-9_]){8,20}$" for external signatures</param>
		/// <param name="submitInLDAP">If true then the current security BF will write all changes to the DB also to the LDAP server</param>
		/// <param name="connectToLDAP">If true then logon requests will check for existance in the LDAP server</param>
		/// <param name="internalDomainAlias">The Alias of the internal domain</param>
		public SecurityBFInternal(
			IPrincipal principal, 
			string dbProvider, 
			string connectionString, 
			string mode, 
			string initializationVector, 
			string encryptionKey, 
			int minRequiredPasswordLength, 
			int minRequiredNonalphanumericCharacters, 
			string passwordStrengthRegularExpression, 
			string signatureStrengthRegularExpression, 
			bool submitInLDAP, 
			bool connectToLDAP, 
			string internalDomainAlias) : base(principal)
		{			
			// Passes a null alias pattern, which keeps the built-in alias regex, and the default
			// expiration periods of 90 and 365 days.
			Init(
				dbProvider,
				connectionString,
				mode,
				initializationVector,
				encryptionKey,
				minRequiredPasswordLength,
				minRequiredNonalphanumericCharacters,
				passwordStrengthRegularExpression,
				signatureStrengthRegularExpression,
				null,
				internalDomainAlias,
				90,
				365);
		}
		
		/// <summary>
		/// Constructor with specific settings. 
		/// The Identity is used to decern which user is working/available in the class.
		/// WARNING - You should not use this constructor.
		/// </summary>
		/// <param name="principal">A Identity object</param>
		/// <param name="dbProvider">The database to access. use "MSSQL" for Microsoft SQL Server</param>
		/// <param name="connectionString">the connection string for the database</param>
		/// <param name="mode">What encryption to use. "NONE" for clear text or "ENCRYPT" for fast symetric encryption (rinjdael) or "HASH" for MD5 hashing. default = "NONE"</param>
		/// <param name="initializationVector">Password salting for more encrypted password strength. Not used if NONE or HASH. default = the built-in initialization vector </param>
		/// <param name="encryptionKey">The key used for symetric encryption. Not used if NONE or HASH. default = the built-in key </param>
		/// <param name="minRequiredPasswordLength">The minimum allowed length of a new password set. default = 0</param>
		/// <param name="minRequiredNonalphanumericCharacters">The minimum allowed number of charachers, other than those in the alphabet (0..9 and 
		/// free charachers) required in a new password. default = 0</param>
		/// <param name="passwordStrengthRegularExpression">An expression against which a new password is tested. 
		/// default = "^(?=.*\d)(?=.*[a-z])(?=.*[A-Z]).{8,30}$" (more than 8 and less than 30 charachters with at least one upper, one lower and one number)</param> 
		/// <param name="signatureStrengthRegularExpression">The expression used to validate both internal and external signatures. 
		/// default = "^([a-zA-Z0-9_]){1,7}$" for internal and "^([a-zA-Z0-9_]){8,20}$" for external signatures</param>
		/// <param name="submitInLDAP">If true then the current security BF will write all changes to the DB also to the LDAP server</param>
		/// <param name="connectToLDAP">If true then logon requests will check for existance in the LDAP server</param>
		/// <param name="internalDomainAlias">The Alias of the internal domain</param>
		/// <param name="passwordExpirationPeriod">The number of days before a user have to change the password</param>
		/// <param name="passwordExpirationLockOutPeriod">The maximum number of days of not changing the password before the user will be locked out. 
		/// When the password should be replaced again an administrator will have to participate</param>
		public SecurityBFInternal(
			IPrincipal principal, 
			string dbProvider, 
			string connectionString, 
			string mode, 
			string initializationVector, 
			string encryptionKey, 
			int minRequiredPasswordLength, 
			int minRequiredNonalphanumericCharacters, 
			string passwordStrengthRegularExpression, 
			string signatureStrengthRegularExpression, 
			bool submitInLDAP, 
			bool connectToLDAP, 
			string internalDomainAlias,
			int passwordExpirationPeriod,
			int passwordExpirationLockOutPeriod) : base(principal)
		{			
			// Same as the constructor above, but passes the caller's expiration and lock-out
			// periods through.
			Init(
				dbProvider,
				connectionString,
				mode,
				initializationVector,
				encryptionKey,
				minRequiredPasswordLength,
				minRequiredNonalphanumericCharacters,
				passwordStrengthRegularExpression,
				signatureStrengthRegularExpression,
				null,
				internalDomainAlias,
				passwordExpirationPeriod,
				passwordExpirationLockOutPeriod);
		}
		
		/// <summary>
		/// Constructor with specific settings. 
		/// The Identity is used to decern which user is working/available in the class.
		/// WARNING - You should not use this constructor.
		/// </summary>
		/// <param name="principal">A Identity object</param>
		/// <param name="dbProvider">The database to access. use "MSSQL" for Microsoft SQL Server</param>
		/// <param name="connectionString">the connection string for the database</param>
		/// <param name="mode">What encryption to use. "NONE" for clear text or "ENCRYPT" for fast symetric encryption (rinjdael) or "HASH" for MD5 hashing. default = "NONE"</param>
		/// <param name="initializationVector">Password salting for more encrypted password strength. Not used if NONE or HASH. default = the built-in initialization vector </param>
		/// <param name="encryptionKey">The key used for symetric encryption. Not used if NONE or HASH. default = the built-in key </param>
		/// <param name="minRequiredPasswordLength">The minimum allowed length of a new password set. default = 0</param>
		/// <param name="minRequiredNonalphanumericCharacters">The minimum allowed number of charachers, other than those in the alphabet (0..9 and 
		/// free charachers) required in a new password. default = 0</param>
		/// <param name="passwordStrengthRegularExpression">An expression against which a new password is tested. 
		/// default = "^(?=.*\d)(?=.*[a-z])(?=.*[A-Z]).{8,30}$" (more than 8 and less than 30 charachters with at least one upper, one lower and one number)</param> 
		/// <param name="signatureStrengthRegularExpression">The expression used to validate both internal and external signatures. 
		/// default = "^([a-zA-Z0-9_]){1,7}$" for internal and "^([a-zA-Z0-9_]){8,20}$" for external signatures</param>
		/// <param name="aliasStrengthRegularExpression">The expression used to validate an Alias. default = "^[a-zA-Z0-9][a-zA-Z0-9_\.]+$"</param>
		/// <param name="submitInLDAP">If true then the current security BF will write all changes to the DB also to the LDAP server</param>
		/// <param name="connectToLDAP">If true then logon requests will check for existance in the LDAP server</param>
		/// <param name="internalDomainAlias">The Alias of the internal domain</param>
		public SecurityBFInternal(
			IPrincipal principal, 
			string dbProvider, 
			string connectionString, 
			string mode, 
			string initializationVector, 
			string encryptionKey, 
			int minRequiredPasswordLength, 
			int minRequiredNonalphanumericCharacters, 
			string passwordStrengthRegularExpression, 
			string signatureStrengthRegularExpression, 
			string aliasStrengthRegularExpression,
			bool submitInLDAP, 
			bool connectToLDAP, 
			string internalDomainAlias) : base(principal)
		{			
			// Forwards the caller's alias pattern; the expiration periods fall back to 90 and 365
			// days.
			Init(
				dbProvider,
				connectionString,
				mode,
				initializationVector,
				encryptionKey,
				minRequiredPasswordLength,
				minRequiredNonalphanumericCharacters,
				passwordStrengthRegularExpression,
				signatureStrengthRegularExpression,
				aliasStrengthRegularExpression,
				internalDomainAlias,
				90,
				365);
		}
		
		/// <summary>
		/// Constructor with specific settings. 
		/// The Identity is used to decern which user is working/available in the class.
		/// WARNING - You should not use this constructor.
		/// </summary>
		/// <param name="principal">A Identity object</param>
		/// <param name="dbProvider">The database to access. use "MSSQL" for Microsoft SQL Server</param>
		/// <param name="connectionString">the connection string for the database</param>
		/// <param name="mode">What encryption to use. "NONE" for clear text or "ENCRYPT" for fast symetric encryption (rinjdael) or "HASH" for MD5 hashing. default = "NONE"</param>
		/// <param name="initializationVector">Password salting for more encrypted password strength. Not used if NONE or HASH. default = the built-in initialization vector </param>
		/// <param name="encryptionKey">The key used for symetric encryption. Not used if NONE or HASH. default = the built-in key </param>
		/// <param name="minRequiredPasswordLength">The minimum allowed length of a new password set. default = 0</param>
		/// <param name="minRequiredNonalphanumericCharacters">The minimum allowed number of charachers, other than those in the alphabet (0..9 and 
		/// free charachers) required in a new password. default = 0</param>
		/// <param name="passwordStrengthRegularExpression">An expression against which a new password is tested. 
		/// default = "^(?=.*\d)(?=.*[a-z])(?=.*[A-Z]).{8,30}$" (more than 8 and less than 30 charachters with at least one upper, one lower and one number)</param> 
		/// <param name="signatureStrengthRegularExpression">The expression used to validate both internal and external signatures. 
		/// default = "^([a-zA-Z0-9_]){1,7}$" for internal and "^([a-zA-Z0-9_]){8,20}$" for external signatures</param>
		/// <param name="aliasStrengthRegularExpression">The expression used to validate an Alias. default = "^[a-zA-Z0-9][a-zA-Z0-9_\.]+$"</param>
		/// <param name="submitInLDAP">If true then the current security BF will write all changes to the DB also to the LDAP server</param>
		/// <param name="connectToLDAP">If true then logon requests will check for existance in the LDAP server</param>
		/// <param name="internalDomainAlias">The Alias of the internal domain</param>
		/// <param name="passwordExpirationPeriod">The number of days before a user have to change the password</param>
		/// <param name="passwordExpirationLockOutPeriod">The maximum number of days of not changing the password before the user will be locked out. 
		/// When the password should be replaced again an administrator will have to participate</param>
		public SecurityBFInternal(
			IPrincipal principal, 
			string dbProvider, 
			string connectionString, 
			string mode, 
			string initializationVector, 
			string encryptionKey, 
			int minRequiredPasswordLength, 
			int minRequiredNonalphanumericCharacters, 
			string passwordStrengthRegularExpression, 
			string signatureStrengthRegularExpression, 
			string aliasStrengthRegularExpression,
			bool submitInLDAP, 
			bool connectToLDAP, 
			string internalDomainAlias,
			int passwordExpirationPeriod,
			int passwordExpirationLockOutPeriod) : base(principal)
		{			
			// Every setting is forwarded; null strings and negative minimums still mean "keep the
			// current or configured value" inside Init.
			Init(
				dbProvider,
				connectionString,
				mode,
				initializationVector,
				encryptionKey,
				minRequiredPasswordLength,
				minRequiredNonalphanumericCharacters,
				passwordStrengthRegularExpression,
				signatureStrengthRegularExpression,
				aliasStrengthRegularExpression,
				internalDomainAlias,
				passwordExpirationPeriod,
				passwordExpirationLockOutPeriod);
		}
		
		#endregion  /// DEFAULT / PUBLIC METHODS
		
		#region Public Methods that doesn´t match the Security interface -------------------------------------------------------------
		
		/// <summary>
		/// Validates if the password is compliant to password strength specifications.
		/// </summary>
		/// <param name="password">the password to be verified</param>
		/// <param name="signature">the signature to be verified</param>
		/// <returns>true if password complies with strength specification</returns>
		public bool ValidatePassword(string password, string signature)
		{
			// The strength rules come from PasswordStrength, which is built once from
			// PasswordRegEx and the two minimums on first use.
			return Common.ValidatePassword(password, signature, PasswordStrength);		
		}

		/// <summary>
		/// Validates if the signature is compliant with the signature specifications for internal or external users
		/// </summary>
		/// <param name="signature"></param>
		/// <param name="isInternal">specifies wether the signature must comply with the internal or external signature regex</param>
		/// <returns></returns>
		public bool ValidateSignature(string signature, bool isInternal)
		{
			// When the constructors were given a single signature pattern, Init stored it in both
			// properties, so this choice then makes no difference.
			string regEx = isInternal ? InternalSignatureRegEx : ExternalSignatureRegEx;
			return Common.ValidateSignature(signature, regEx);		
		}
		#endregion
		
		#region Private validation methods --------------------------------------------------------------------------
		
		/// <summary>
		/// Returns false for null, rejects anything longer than 19 characters before the regex is
		/// tried, and then requires a full match; with the default pattern, "ORG_UNIT.01" (11
		/// characters) passes and any 20-character string fails.
		/// </summary>
		private bool ValidateAlias(string alias)
		{
			// Read through the property so that a pattern supplied through Init is the one used.
			string aliasRegEx = AliasRegEx;
			if (alias == null) return false;
			if (alias.Length > 19) return false;
			// The ECMAScript option makes classes such as \d and \w in a custom pattern match only
			// ASCII characters.
			if (System.Text.RegularExpressions.Regex.IsMatch(alias, aliasRegEx, System.Text.RegularExpressions.RegexOptions.ECMAScript)) return true; else return false;
		}

		#endregion  /// PRIVATE VALIDATION METHODS

		#region Data Facade method related methods ---------------------------------------------------------------------

		/// <summary>
		/// Data Facade used by this organization unit (read-only)
		/// </summary>
		public override DataFacadeBase DataFacade
		{
			// A facade is built only when none is cached and Init has raised
			// _initializeDataFacade; the provider name picks an assembly, which is loaded by name,
			// and its facade type is created through a constructor that takes the connection
			// string.
			get
			{
				// Check for existing data facade
				if(_securityDF == null)
				{
					// Before the full Init has run, control skips to the final return, which
					// yields the cached value (null when nothing has been cached).
					if (_initializeDataFacade)
					{
						// Create specific data facade depending on provider
						string provider = DBProvider;
						// The comparison ignores case, although DBProvider already returns an
						// upper-case name.
						if(string.Compare(provider, "mssql", true) == 0)
						{
							// Setup MSSQL Data Facade
							try
							{
								// Find and Load the C# MSSQL DLL
								Assembly assembly = Assembly.Load("GALDALOR.BRIX.Security.SQLServerDataAccess");
					
								// Any failure while loading the assembly, finding the type or
								// creating the instance is caught below and rethrown wrapped, with
								// the original exception kept as the inner exception.
								if (assembly == null)
								{
									throw new NullReferenceException("Unable to load GALDALOR.BRIX.Security.SQLServerDataAccess");
								}

								// Find the happy data facade in the loaded assembly
								Type dataFacadeType = assembly.GetType("GALDALOR.BRIX.Security.Internal.DA.MSSQL.SecurityMSSQLDF",true,true);
								
								// GetType is called here with throwOnError and ignoreCase both
								// true, so a missing type already throws inside the try block and
								// the name lookup ignores case.
								if (dataFacadeType == null)
								{
									throw new NullReferenceException("Unable to load GALDALOR.BRIX.Security.Internal.DA.MSSQL.SecurityMSSQLDF");
								}
								
								// Load data facade
								return Activator.CreateInstance(dataFacadeType, new object[] {ConnectionString}) as DataFacadeBase;
							}
							catch(Exception e)
							{
								// Callers therefore see an ApplicationException whose
								// InnerException holds the actual loading or construction error.
								throw new ApplicationException("Unable to load SQL Server Data Access", e);
							}
						}
						else if(string.Compare(provider, "oracle", true) == 0)
						{
							// Setup Oracle Data Facade
							try
							{
								// Find and Load the C# Oracle DLL
								Assembly assembly = Assembly.Load("GALDALOR.BRIX.Security.OracleServerDataAccess");
					
								if (assembly == null)
								{
									throw new NullReferenceException("Unable to load GALDALOR.BRIX.Security.OracleServerDataAccess");
								}

								// Find the happy data facade in the loaded assembly
								Type dataFacadeType = assembly.GetType("GALDALOR.BRIX.Security.Internal.DA.Oracle.SecurityOracleDF");
								
								// This GetType overload returns null when the type is not found
								// and matches the name with case, so this null check is what turns
								// a missing type into an exception, which is then wrapped.
								if (dataFacadeType == null)
								{
									throw new NullReferenceException("Unable to load GALDALOR.BRIX.Security.Internal.DA.Oracle.SecurityOracleDF");
								}
								
								// Load data facade
								return Activator.CreateInstance(dataFacadeType, new object[] {ConnectionString}) as DataFacadeBase;
							}
							catch(Exception e)
							{
								// Same wrapping as in the SQL Server branch, so every failure
								// surfaces as one exception type.
								throw new ApplicationException("Unable to load Oracle Data Access", e);
							}
						}
						else
						{
							// Reached for any other provider name, for example "DB2"; this
							// exception is thrown outside any try block and is not wrapped.
							throw new ApplicationException("No DB provider provided for BrixSecurity");
						}
					}
				}
				
				// Returns the cached facade, or null when none is cached and no provider branch
				// ran.
				return _securityDF as DataFacadeBase;
			}
		}
		
		/// <summary>
		/// Causes a cast of the data facade to the types specific data facade interface. Thus giving us intellisense
		/// to the specific provider from within this class. This helps out when changeing the specific provider.
		/// </summary>
		protected ISecurityDF SecurityDataFacade
		{
			// A direct cast: a facade that does not implement ISecurityDF throws
			// InvalidCastException, and a null facade passes through as null.
			get { return (ISecurityDF)DataFacade; }
		}

		#endregion  /// Data access methods
		

		#region Security specific methods ---  Methods for internal use only ------------------------------------

		/// <summary>
		/// ReInitializeDB with the default internal and external domains
		/// </summary>
		public void ReInitializeDB()
		{
			// Rebuilds the store with the built-in internal and external domain settings by
			// calling the full overload.
			ReInitializeDB(
				"MELVENIX",
				"MELVENIX users",
				"CALDELIO",
				"Domain for Internal MELVENIX users.",
				"EXT",
				"External users",
				"DATACENTER01",
				"Domain for External users.");
		}
			
		/// <summary>
		/// ReInitializeDB
		/// </summary>
		/// <param name="internalDomainAlias">The alias of the internal domain</param>
		/// <param name="internalDomainName">The name of the internal domain</param>
		/// <param name="internalDomainWindowsName">the windows name of the internal domain</param>
		/// <param name="internalDomainDescription">The description of the internal domain</param>
		/// <param name="externalDomainAlias">The alias of the external domain</param>
		/// <param name="externalDomainName">The name of the external domain</param>
		/// <param name="externalDomainWindowsName">The windows name of the external domain</param>
		/// <param name="externalDomainDescription">The description of the external domain</param>
		public void ReInitializeDB(
			string internalDomainAlias,
			string internalDomainName,
			string internalDomainWindowsName,
			string internalDomainDescription,
			string externalDomainAlias,
			string externalDomainName,
			string externalDomainWindowsName,
			string externalDomainDescription)
		{
			// Stored on the instance before anything else runs, so later work on this instance
			// uses the internal domain being created here.
			_internalDomainAlias = internalDomainAlias;

			// Empties the store, so everything below is created from scratch and order matters: a
			// role before the services added to it, a service before it is reused by alias,
			// domains before org units, and roles and org units before roles are assigned.
			TruncateDatabase();

			// Each AddNewServiceToRole call that follows creates a service and attaches it to the
			// role named by its first argument, so this role must exist first.
			CreateRoleInit("SYS: System Administrators","System defined role for System Administrators", "BX_SYSADM",true);
			
			AddNewServiceToRole("BX_SYSADM", "SYS: View Services", string.Empty, "BX_SRV_VIEW", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Edit Services", string.Empty, "BX_SRV_EDIT", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Delete Services", string.Empty, "BX_SRV_DEL", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Edit Categories", string.Empty, "BX_CAT_EDIT", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: View Categories", string.Empty, "BX_CAT_VIEW", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Delete Categories", string.Empty, "BX_CAT_DEL", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Edit Domains", string.Empty, "BX_D_EDIT", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: View Domains", string.Empty, "BX_D_VIEW", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Delete Domains", string.Empty, "BX_D_DEL", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Edit Roles", string.Empty, "BX_R_EDIT", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: View Roles", string.Empty, "BX_R_VIEW", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS: Delete Roles", string.Empty, "BX_R_DEL", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  View Users", string.Empty, "BX_SOU_UVW", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  View Orgunit Groups", string.Empty, "BX_SOU_GRP", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Edit Users", string.Empty, "BX_SOU_USR", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Delete Users", string.Empty, "BX_SOU_UDEL", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Change Password for Users", string.Empty, "BX_SOU_UPWD", true, String.Empty);
			AddNewServiceToRole("BX_SYSADM", "SYS:  View Password for Users", string.Empty, "BX_SOU_SPWD", true, String.Empty);
			AddNewServiceToRole("BX_SYSADM", "SYS:  View OrgUnits", string.Empty, "BX_SOU_VIEW", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Edit OrgUnits", string.Empty, "BX_SOU_EDIT", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Delete OrgUnits", string.Empty, "BX_SOU_DEL", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Delete Groups", string.Empty, "BX_SOU_GDEL", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  View OrgUnit DataItems", string.Empty, "BX_SOU_ITEM", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Manage OrgUnit DataItems", string.Empty, "BX_SOU_ED_ITM", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  View Category DataItems", string.Empty, "BX_SYS_ITEM", true, "BRIX");
			AddNewServiceToRole("BX_SYSADM", "SYS:  Manage Category DataItems", string.Empty, "BX_SYS_ED_ITM", true, "BRIX");

			// Adding a system defined read only services
			CreateRoleInit("SYS: System Readers","System defined role for Read Only version of SysAdm", "BX_SYSREAD",true);
			
			// These four are the org unit view services; the four after them cover category,
			// domain, role and service views.
			AddServiceToRole("BX_SYSREAD", "BX_SOU_ITEM");
			AddServiceToRole("BX_SYSREAD", "BX_SOU_GRP");
			AddServiceToRole("BX_SYSREAD", "BX_SOU_VIEW");
			AddServiceToRole("BX_SYSREAD", "BX_SOU_UVW");
			
			AddServiceToRole("BX_SYSREAD", "BX_CAT_VIEW");
			AddServiceToRole("BX_SYSREAD", "BX_D_VIEW");
			AddServiceToRole("BX_SYSREAD", "BX_R_VIEW");
			AddServiceToRole("BX_SYSREAD", "BX_SRV_VIEW");
			
			// The OU administrator services created here include BX_OU_VGRP and BX_OU_VIEW, which
			// the basic user role reuses further down.
			CreateRoleInit("SYS: OU Administrators","System defined role for OrgUnit Administrators", "BX_OUADM",true);
			
			AddNewServiceToRole("BX_OUADM", "OU: View own Users", string.Empty, "BX_OU_UVW", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: Edit own Users", string.Empty, "BX_OU_USR", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: Delete own Users", string.Empty, "BX_OU_UDEL", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: Edit own OU", string.Empty, "BX_OU_EDIT", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: Change Password for own Users", string.Empty, "BX_OU_UPWD", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: View own Groups", string.Empty, "BX_OU_VGRP", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: Edit own Groups", string.Empty, "BX_OU_GRP", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: Delete own Groups", string.Empty, "BX_OU_GDEL", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU: View own OrgUnit", string.Empty, "BX_OU_VIEW", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU:  View own OU DataItems", string.Empty, "BX_OU_ITEM", true, "BRIX");
			AddNewServiceToRole("BX_OUADM", "OU:  Manage own OU DataItems", string.Empty, "BX_OU_ED_ITM", true, "BRIX");

			
			// Both personal-settings services are created together with this role and belong only
			// to it.
			CreateRoleInit("SYS: Edit Personal Settings","System defined service. Required for all users if they shall be able to edit own settings.", "BX_EDPS",true);
			AddNewServiceToRole("BX_EDPS", "PS: Change Password", string.Empty, "BX_PS_PWD", true, "BRIX");
			AddNewServiceToRole("BX_EDPS", "PS: Edit Personal Settings", string.Empty, "BX_PS_EDIT", true, "BRIX");
			
			// Must come after the OU administrator block, because the two AddServiceToRole calls
			// below refer to services that were created there.
			CreateRoleInit("SYS: Basic User","System defined service. Required service for all users.", "BX_BASIC",true);
			AddNewServiceToRole("BX_BASIC", "PS: View Personal Settings", string.Empty, "BX_PS_VIEW", true, "BRIX");
			AddServiceToRole("BX_BASIC", "BX_OU_VGRP");
			AddServiceToRole("BX_BASIC", "BX_OU_VIEW");
			
			// The role and its single service share the alias BX_IMP, and the same pattern is used
			// for the two workflow roles that follow.
			CreateRoleInit("BX: SecurityServicesBasis ImpersonateUser","System defined role. Required to be able to impersonate other users in Brix WorkFlow", "BX_IMP",true);
			AddNewServiceToRole("BX_IMP", "BX: SecurityServicesBasis ImpersonateUser", "Represents basic security services", "BX_IMP", true, "BRIX");
			
			CreateRoleInit("BX: SecurityServicesWorkflow Basic","System defined role. Required to be able to use Brix WorkFlow", "BX_WF_BASIC",true);
			// Unlike most services above, the workflow services pass "WORKFLOW" instead of "BRIX"
			// as their last argument.
			AddNewServiceToRole("BX_WF_BASIC", "BX: SecurityServicesWorkflow Basic", "Represents basic workflow services", "BX_WF_BASIC", true, "WORKFLOW");
			
			CreateRoleInit("BX: SecurityServicesWorkflow Administrator","System defined role. Required ro Brix WorkFlow Administrators", "BX_WF_ADM",true);
			AddNewServiceToRole("BX_WF_ADM", "BX: SecurityServicesWorkflow Administrator", "Represents basic workflow services", "BX_WF_ADM", true, "WORKFLOW");
			
			// Both domains are created before the org units, because each CreateOrgUnit call names
			// a domain by its alias.
			CreateDomain(externalDomainName,externalDomainDescription,externalDomainAlias,externalDomainWindowsName,true);
			CreateDomain(internalDomainName,internalDomainDescription,internalDomainAlias,internalDomainWindowsName,true);
			// The administrator org unit is placed in the internal domain, visible internally
			// only, and created with a fixed initial password and a placeholder contact address.
			CreateOrgUnit("System Administrator Account","System defined OU","SYSADM", string.Empty, string.Empty, DateTime.Now, true, internalDomainAlias, string.Empty, string.Empty, string.Empty, string.Empty, VisibilityEnum.VisibleInternalOnly,"Password01","invalid@melvenix.example");
			CreateOrgUnit("Guest Account","System defined OU","GUESTS", string.Empty, string.Empty, DateTime.Now, true, externalDomainAlias, string.Empty, string.Empty, string.Empty, string.Empty, VisibilityEnum.VisibleInternalOnly,"Password01","invalid@melvenix.example");
			// Runs after the guest org unit has been created in the external domain, and adds a
			// visible-to-all guest user with the same fixed initial password.
			AddNewUserToGroup("GUESTS_USR", externalDomainAlias,"User","Guest","Default guest user","GUEST","Password01",VisibilityEnum.VisibleToAll);
			
			// Role assignments come last because they need both the role and the SYSADM org unit
			// to exist in the internal domain.
			AssignRoleToOU("BX_SYSADM", "SYSADM", internalDomainAlias);
			AssignRoleToOU("BX_BASIC", "SYSADM", internalDomainAlias);
			AssignRoleToOU("BX_EDPS", "SYSADM", internalDomainAlias);
			AssignRoleToOU("BX_WF_BASIC", "SYSADM", internalDomainAlias);
			AssignRoleToOU("BX_WF_ADM", "SYSADM", internalDomainAlias);
			AssignRoleToOU("BX_IMP", "SYSADM", internalDomainAlias);
			AssignRoleToOU("EXCH_MENU", "SYSADM", internalDomainAlias);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Initiaises / Prepares the SecurityBF to work without connecting to the database, because everything is initiated.
		/// </summary>
		private void Init()
		{
			// The flag defaults to false when the app setting is missing.
			bool skipChecking = BSContext.GetBoolValueFromAppSettings("GALDALOR.BRIX.Security.SkipPasswordCheck",false);

			// Assigning through the setters raises their Set flags, so the configured password
			// regex is never read and PasswordStrength will carry an empty regex and zero
			// minimums; the full Init called below keeps these values because it passes null and
			// -1.
			if(skipChecking)
			{
				// Password requirements should be ignored.
				MinRequiredPasswordLength = 0;
				MinRequiredNonalphanumericCharacters = 0;
				PasswordRegEx = string.Empty;
			}

			// Signature patterns come from app settings, with the built-in constants as fallbacks
			// when the settings are missing.
			_intSignatureRegEx = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.ValidInternalSignature", C_VALID_INT_SIGNATURE);
			_extSignatureRegEx = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.ValidExternalSignature", C_VALID_EXT_SIGNATURE);
		
			// Nulls and -1 mean "leave unchanged" in the full Init; only the internal domain alias
			// and the 90- and 365-day periods are given explicitly.
			Init(null,null,null,null,null,-1,-1,null,null, null, "MELVENIX",90,365);
		}


		/// <summary>
		/// Arguments that are null, or below zero for the minimums, leave the current value alone
		/// so the lazy configuration lookups stay in charge; other values go through the setters,
		/// which mark them as set. The data-facade flag is raised last, and DataFacade is then read
		/// so that any facade it returns is handed to InitialiseLateCreatedDataFacade.
		/// </summary>
		private void Init(
			string dbProvider, 
			string connectionString, 
			string mode, 
			string initializationVector, 
			string encryptionKey, 
			int minRequiredPasswordLength, 
			int minRequiredNonalphanumericCharacters, 
			string passwordStrengthRegularExpression,
			string signatureStrengthRegularExpression,
			string aliasStrengthRegularExpression,
			string internalDomainAlias,
			int passwordExpirationPeriod,
			int passwordExpirationLockOutPeriod)
		{
			// Both periods are assigned without any check, so zero or negative values are stored
			// as given.
			_passwordExpirationPeriod = passwordExpirationPeriod;
			_passwordExpirationLockOutPeriod = passwordExpirationLockOutPeriod;
			
			// A null or empty alias leaves the current internal domain alias unchanged.
			if (internalDomainAlias != null && internalDomainAlias.Length > 0) _internalDomainAlias = internalDomainAlias;
			
			// Unrecognized mode text becomes PWDEncryptionMode.None; see GetMode.
			if (mode != null) Mode = GetMode(mode);
			if (initializationVector != null) IV = initializationVector;
			if (encryptionKey != null) Key = encryptionKey;

			if (dbProvider != null) DBProvider = dbProvider;
			if (connectionString != null) ConnectionString = connectionString;

			// An empty string is stored here too, and PasswordStrength then passes that empty
			// pattern on; only null keeps the configured pattern.
			if (passwordStrengthRegularExpression != null) PasswordRegEx = passwordStrengthRegularExpression;
			
			// A single signature pattern replaces both the internal and the external pattern; null
			// or empty keeps both as they are.
			if (!(signatureStrengthRegularExpression==null || signatureStrengthRegularExpression==string.Empty))
			{
				InternalSignatureRegEx = signatureStrengthRegularExpression;
				ExternalSignatureRegEx = signatureStrengthRegularExpression;
			}

			if (!(aliasStrengthRegularExpression==null || aliasStrengthRegularExpression==string.Empty))
			{
				AliasRegEx = aliasStrengthRegularExpression;
			}
			
			// -1 is the "not given" marker, while 0 is a real value meaning no requirement.
			if (minRequiredPasswordLength>=0) MinRequiredPasswordLength = minRequiredPasswordLength;
			if (minRequiredNonalphanumericCharacters>=0) MinRequiredNonalphanumericCharacters = minRequiredNonalphanumericCharacters;
			
			// Set flag indicating that a data facade has to be generated on request
			_initializeDataFacade = true;
			
			// Is there already a data facade there?
			if (DataFacade!=null) InitialiseLateCreatedDataFacade(DataFacade);

		}

		/// <summary>
		/// Translates a textual encryption mode into a PWDEncryptionMode. Unknown values gives None.
		/// </summary>
		private PWDEncryptionMode GetMode(string mode)
		{
			PWDEncryptionMode encryptionMode;
			// The text is upper-cased first, so "hash", "Hashed" and "HASH" all give Hash, and
			// each mode accepts two spellings.
			switch (mode.ToUpper())
			{
				case "NONE":
					encryptionMode = PWDEncryptionMode.None;
					break;
				case "CLEAR":
					encryptionMode = PWDEncryptionMode.None;
					break;
				case "HASH":
					encryptionMode = PWDEncryptionMode.Hash;
					break;
				case "HASHED":
					encryptionMode = PWDEncryptionMode.Hash;
					break;
				case "ENCRYPT":
					encryptionMode = PWDEncryptionMode.Encrypt;
					break;
				case "ENCRYPTED":
					encryptionMode = PWDEncryptionMode.Encrypt;
					break;
				// Any other text, for example "AES", quietly gives None instead of raising an
				// error.
				default:
					encryptionMode = PWDEncryptionMode.None;
					break;
			}
			return encryptionMode;
		}

		/// <summary>
		/// The IV as specified in web.config or the default IV if not found in web.config.
		/// </summary>
		protected string IV
		{	
			// On the first read, the app setting is tried with the built-in IV as its fallback,
			// and the flag is then raised so that configuration is read only once.
			get
			{
				// Only query the config file once per instance!!!
				if (!_IVSet)
				{
					string iv = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.Web.Encryption.IV", C_ENC_IV);
					// An empty configured value keeps the current IV, so an empty setting never
					// becomes the IV.
					if (iv != string.Empty) _IV = iv;
					_IVSet = true;
				}
				return _IV;
			}
			// An assigned IV raises the flag, so the app setting is never read afterwards.
			set	{_IVSet = true; _IV = value;}
		}

		/// <summary>
		/// The Key as specified in web.config or the default Key if not found in web.config.
		/// </summary>
		protected string Key
		{	
			// Works like IV: the app setting is read once, with the built-in key as fallback and
			// empty values ignored.
			get
			{
				// Only query the config file once per instance!!!
				if (!_KeySet)
				{
					string key = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.Web.Encryption.Key", C_ENC_KEY);
					if (key != string.Empty) _Key = key;
					_KeySet = true;
				}
				return _Key;
			}
			set	{_KeySet = true; _Key = value;}
		}
		
		/// <summary>
		/// The PW Encryption Mode as specified in web.config or the default PW Encryption Mode if not found in web.config.
		/// </summary>
		protected PWDEncryptionMode Mode
		{	
			// When nothing has been assigned, the mode comes from app settings, "NONE" is used
			// when the setting is absent, and the text is translated by GetMode.
			get
			{
				if (!_modeSet)
				{
					string mode = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.Web.Encryption.mode", "NONE");
					_mode = GetMode(mode);
					_modeSet = true;
				}
				return _mode;
			}
			// An assigned mode raises the flag, so the configured mode is then ignored.
			set	{_modeSet = true; _mode = value;}
		}
	
		/// <summary>
		/// The regular expression tested when a new password is submitted as specified in web.config 
		/// or the default expression if not found in web.config.
		/// </summary>
		private string PasswordRegEx
		{	
			// Unlike IV and Key, the configured value is taken as it is, so an empty setting gives
			// an empty password pattern.
			get
			{
				// Only query the config file once per instance!!!
				if (!_passwordRegExSet)
				{
					_passwordRegEx = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.ValidPassword", C_VALID_PASSWORD);
					_passwordRegExSet = true;
				}
				return _passwordRegEx;
			}
			set	{_passwordRegExSet = true; _passwordRegEx = value;}
		}
	
		/// <summary>
		/// The regular expression tested to Aliases.
		/// </summary>
		private string AliasRegEx
		{	
			get
			{
				// There is no configuration lookup for aliases: the value is the field default
				// unless Init assigned another pattern.
				return _aliasRegEx;
			}
			set	
			{
				_aliasRegEx = value;
			}
		}

	
		/// <summary>
		/// The regular expression test of Internal Signatures as specified in web.config 
		/// or the default expression if not found in web.config.
		/// </summary>
		private string InternalSignatureRegEx
		{	
			// On the first read, the app setting is used, with the 1-to-7-character constant as
			// fallback, unless Init has already assigned a pattern.
			get
			{
				// Only query the config file once per instance!!!
				if (!_intSignatureRegExSet)
				{
					_intSignatureRegEx = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.ValidInternalSignature", C_VALID_INT_SIGNATURE);
					_intSignatureRegExSet = true;
				}
				return _intSignatureRegEx;
			}
			set	{_intSignatureRegExSet = true; _intSignatureRegEx = value;}
		}


		/// <summary>
		/// The number of days before a user have to change the password.
		/// </summary>
		private int _passwordExpirationPeriod = 90;


		/// <summary>
		/// Indicates how many days of not changing the password befor the user will be locked out requireing administrative intervention.
		/// </summary>
		private int _passwordExpirationLockOutPeriod = 365;
		
		
		/// <summary>
		/// The regular expression tested for external signatures as specified in web.config 
		/// or the default expression if not found in web.config.
		/// </summary>
		private string ExternalSignatureRegEx
		{	
			// Same lookup as for internal signatures, with the 8-to-20-character constant as
			// fallback.
			get
			{
				// Only query the config file once per instance!!!
				if (!_extSignatureRegExSet)
				{
					_extSignatureRegEx = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.ValidExternalSignature", C_VALID_EXT_SIGNATURE);
					_extSignatureRegExSet = true;
				}
				return _extSignatureRegEx;
			}
			set	{_extSignatureRegExSet = true; _extSignatureRegEx = value;}
		}
		
		/// <summary>
		/// The minimum required length of a new password
		/// </summary>
		private int MinRequiredPasswordLength
		{	
			// The flag is raised but nothing is read from configuration, so the value is always
			// the field default of 0 or a value assigned through Init.
			get
			{
				if (!_minRequiredPasswordLengthSet)
				{
					_minRequiredPasswordLengthSet = true;
				}
				return _minRequiredPasswordLength;
			}
			set	{_minRequiredPasswordLengthSet = true; _minRequiredPasswordLength = value;}
		}
		
		/// <summary>
		/// Indicates how many chars from the password strength requirements list that must be in the password
		/// Typically the set of chars used is strong alphanumeric with entension ASCII chars)
		/// </summary>
		private int MinRequiredNonalphanumericCharacters
		{	
			// Same as MinRequiredPasswordLength: either the default of 0 or a value assigned
			// through Init.
			get
			{
				if (!_minRequiredNonalphanumericCharactersSet)
				{
					_minRequiredNonalphanumericCharactersSet = true;
				}
				return _minRequiredNonalphanumericCharacters;
			}
			set	{_minRequiredNonalphanumericCharactersSet = true; _minRequiredNonalphanumericCharacters = value;}
		}


		/// <summary>
		/// Expose a NameValueCollection used for passwordStrengthRequirements
		/// A few keys are used:
		/// 
		/// -  "passwordStrengthRegularExpression" contain a regular expression to test new passwords against, 
		///    set to null or empty string for no password regular expression test.
		/// -  "minRequiredNonalphanumericCharacters" contain the minimum number of non alphanumeric charachters in the password.
		/// -  "minRequiredPasswordLength" contain the minimum length of the password.
		/// </summary>
		protected NameValueCollection PasswordStrength
		{
			// On the first read, the three keys are filled from the current settings, with the
			// numbers stored as strings; with all defaults the collection holds C_VALID_PASSWORD,
			// "0" and "0". Later changes to the settings do not reach the cached collection.
			get
			{
				if (_passwordStrength == null)
				{
					_passwordStrength = new NameValueCollection();
					_passwordStrength.Add("passwordStrengthRegularExpression", PasswordRegEx);
					_passwordStrength.Add("minRequiredNonalphanumericCharacters", MinRequiredNonalphanumericCharacters.ToString());
					_passwordStrength.Add("minRequiredPasswordLength", MinRequiredPasswordLength.ToString());
				}
				return _passwordStrength;
			}
		}


		
		/// <summary>
		/// Resolved once per instance unless Init assigned a value.
		/// </summary>
		private string ConnectionString
		{	
			get
			{
				// Only query the BSContext once per instance!!!
				if (!_ConnectionStringSet)
				{
					// The lookup key is "Security" followed by the upper-cased provider, for
					// example "SecurityMSSQL" or "SecurityORACLE".
					string conn = DataObjectUtility.GetConnectionString("Security"+DBProvider);
					_ConnectionString = conn;
					_ConnectionStringSet = true;
				}
				return _ConnectionString;
			}
			set	{_ConnectionStringSet = true; _ConnectionString = value;}
		}

		/// <summary>
		/// The DBProvider (MSSQL) as specified in web.config or the default DBProvider (MSSQL) if not found in web.config.
		/// </summary>
		private string DBProvider
		{	
			// Read from the "SecurityDBProvider" app setting and upper-cased; an empty setting
			// keeps "MSSQL".
			get
			{
				// Only query the config file once per instance!!!
				if (!_DBProviderSet)
				{
					string provider = BSContext.GetStringValueFromAppSettings("SecurityDBProvider", "MSSQL");
					if (provider != string.Empty) _DBProvider = provider.ToUpper();
					_DBProviderSet = true;
				}
				return _DBProvider;
			}
			// The setter upper-cases the value as well, so provider names always reach the
			// DataFacade getter in upper case.
			set	{_DBProviderSet = true; _DBProvider = value.ToUpper();}
		}
		#endregion

		#region Private methods for internal use only
		
		/// <summary>
		/// Currently not passing filterType when logging on - a seldom used feature
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <returns>If failed DSSecurity.CUser will be null (does not exists) or an empty dataset with no rows or CUser.mActive will be false 
		/// if exists but is not active</returns>
		public DSSecurity.CUser LogOnInternal(
			string userName,
			string password)
		{
			// Any domain part of the user name is dropped and the lookup uses the signature only.
			// The checks run in this order: a matching row exists, the user is active, the user
			// has not expired, the org unit is active, and the password matches; the first failed
			// check returns null.
			string sigStr = Common.GetUserNameWithoutDomain(userName);
			DSSecurity ds = GetUserBySignature(sigStr, false);
			
			// An empty result means no user has this signature.
			if (ds.CUserTable.Rows.Count == 0) return null;				// No users returned with this signature
			
			// Only the first returned row is checked when several rows share the signature.
			DSSecurity.CUser au = (DSSecurity.CUser)ds.CUserTable.Rows[0];
			if (!au.mActive) return null;						// The user is here inactive - return null
			// Example: with mExpires set to yesterday the user is rejected, while mExpires set to
			// today still passes because the test is >=.
			if (!(au.IsmExpiresNull() || au.mExpires.Equals(DateTime.MinValue) || au.mExpires >= DateTime.Today)) return null;	// .NET bug? IsmExpiresNull operating not correctly. Users expiring today is also found!
			
			// Follows the user row's relation to its parent org unit row.
			DSSecurity.COrgUnit OU = au.rCInOU;
			if (!OU.mActive) return null;	// The org unit is here inactive - return null
			
			// Uses the current Mode, IV and Key, so the stored password must have been written
			// with the same settings for the comparison to succeed.
			if (!Common.ComparePasswords(au.mPassword, password, Mode, IV, Key))
			{
				return null;
			}
			return au;
		}

		/// <summary>
		/// Needed for Web/Windows authentication/authorization
		/// </summary>
		///<param name="userName">the BRIX signature of the user attempting to log on. can be null or empty</param>
		///<param name="password">the password provided by the user</param>
		/// <returns></returns>
		public bool LogOnInternal2(
			string userName,
			string password)
		{
			// With a domain in the user name, the lookup uses both domain and signature; without
			// one, it uses the signature alone. The reader is then walked through three result
			// sets in a fixed order.
			string sigStr = Common.GetUserNameWithoutDomain(userName);
			string domain = Common.GetDomainFromUserName(userName);
			IDbCommand selectCommand = null;

			try
			{
				using(IDataReader retVal = string.IsNullOrEmpty(domain)? GetUserReaderBySignature(sigStr, false, out selectCommand) : 
					GetUserReaderByDomainAndSignature(sigStr, domain, false, out selectCommand))
				{
					// See if a user exists
					bool result = retVal.Read();
					// First result set: a row here only shows that the user exists.
					if (result==false) return false;

					// The org unit of the user must exist and be active
					retVal.NextResult();
					// Second result set: the user's org unit, which must exist and be active.
					if (!retVal.Read()) return false;
					BRIXOrgUnit orgUnit = new BRIXOrgUnit();
					orgUnit.UpdateClassAttributes(retVal);
					if (!orgUnit.Active) return false;

					// The user must exist, be active, not locked out and not expired
					retVal.NextResult();
					if (!retVal.Read()) return false;
					// Third result set: the user details, read into a BRIXUser constructed with
					// the password expiration period.
					BRIXUser user = new BRIXUser(_passwordExpirationPeriod);
					user.UpdateClassAttributes(retVal);
					if (!user.Active) return false;
					if (user.IsLockedOut) return false;
					// DateTime.MinValue means the account never expires; otherwise an Expires of
					// yesterday fails, while today still passes because the comparison is strict.
					if (!user.Expires.Equals(DateTime.MinValue) && user.Expires < DateTime.Today) return false;
					
					// Finally reach for a valid and correct password match
					if (Common.ComparePasswords(user.Password, password, Mode, IV, Key))
					{
						return true;
					}

					return false;
				}
			}
			finally
			{
				// Runs after the using block has disposed the reader, so the command is disposed
				// after its reader.
				selectCommand.Dispose();
			}
		}

		/// <summary>
		/// True if the array contains the string (case insensitive). 
		/// A null array only contains a null string.
		/// </summary>
		/// <param name="array">the array to search</param>
		/// <param name="str">the string to search for</param>
		/// <returns>true if the string is found in the array, false otherwise</returns>
		private bool stringArrayContains(string[] array, string str)
		{
			// A null array matches only a null string, and an empty array or a null search string
			// gives false. Matching ignores case by upper-casing both sides, so {"Admin", "User"}
			// with "USER" gives true.
			bool returnValue = false;
			if (array != null)
			{
				if ((array.Length > 0) && (str != null))
				{
					foreach (string arrayString in array)
					{
						if (arrayString.ToUpper().Equals(str.ToUpper()))
						{
							returnValue = true;
							break;
						}
					}
				}
			}
			else returnValue = (str == null);

			return returnValue;
		}

		/// <summary>
		/// Linear scan that returns the first data item whose concept id matches, ignoring case, or
		/// null when none matches.
		/// </summary>
		private DSSecurity.CDataItem FinDataItem(DSSecurity ds, string conceptId)
		{
			DSSecurity.CDataItem returnValue = null;
			foreach (DSSecurity.CDataItem ci in ds.CDataItemTable)
			{
				if (ci.mConceptId.ToUpper().Equals(conceptId.ToUpper()))
				{
					returnValue = ci;
					break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// A null filter gives an empty function name rather than an exception.
		/// </summary>
		private string GetFilterSPName(DSSecurity.CDataAccessFilter filter)
		{
			if (filter == null) return string.Empty;
			return filter.mSqlFunctionName;
		}

		/// <summary>
		/// Returns the filter's SQL body, with every "!CONCEPT_LOCATION!" token replaced by the
		/// domain's concept location when the filter has a domain and that location is non-empty;
		/// for example, a location of "DB1" turns "!CONCEPT_LOCATION!.dbo.T" into "DB1.dbo.T". The
		/// replacement is case-sensitive.
		/// </summary>
		private string GetFilterSPBody(DSSecurity.CDataAccessFilter filter)
		{
			if (filter == null) return string.Empty;
			DSSecurity.CDataDomain domain = filter.rCDomain;
			string retVal = filter.mSqlFunctionBody;
			if (domain != null)
			{
				string location = domain.mConceptLocation;
				if (!location.Equals(string.Empty))
				{
					retVal = retVal.Replace("!CONCEPT_LOCATION!",location);
				}
			}
			return retVal;
		}
		#endregion  /// PRIVATE / INTERNAL SERVICE METHODS 

		#endregion
	}
}
