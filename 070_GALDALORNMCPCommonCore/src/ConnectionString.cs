/*
 * Holds the parts of a database connection string and converts between them and the text form.
 * Text given to the constructor or to Parse is split by Build into server, database, credentials,
 * provider, certificate trust and a few extra settings. The other constructor and the setters fill
 * the parts directly. ToString and ToSimpleString assemble text from the parts through
 * MakeConnectionString, using either an integrated-security layout or a user-and-password layout.
 * Equality and hashing look only at server, database and mode, plus the credentials in
 * user-and-password mode.
 */
using System;

namespace GALDALOR.NMCP.Common.Core
{
	/// <summary>
	/// Summary description for ConnectionString
	/// </summary>
	public class ConnectionString				// 16.0.2.0
	{
		private string _connectionString;

		/// <summary>
		/// Both shared instances are created on first access and then handed to every caller, so
		/// changing one through its setters changes it for all of them.
		/// </summary>
		private static ConnectionString _defaultConnectionString;
		private static ConnectionString _nullConnectionString;

		private string _databaseName;
		private string _username;
		private string _password;
		private string _serverName;
		private string _providerName;

		/// <summary>
		/// These hold the key names as written in the text, and Build stores them lower-cased.
		/// MakeConnectionString never reads them, because its patterns fix their own keys.
		/// </summary>
		private string _serverKey;
		private string _databaseKey;

		private AuthenticationModes _authentication;

		private bool _trustServerCertificate = false;

		/// <summary>
		/// Extra settings that MakeConnectionString appends after the generated part, unless a
		/// simple string is asked for.
		/// </summary>
		private string _additional;

		private const string _SERVERKEY_DATASOURCE = "data source";
		private const string _SERVERKEY_SERVER = "server";

		private const string _DATABASEKEY_DATABASE = "database";
		private const string _DATABASEKEY_INITIALCATALOG = "initial catalog";

		private const string _CONNECTIONSTRING_INTEGRATEDPATTERN = "data source={0};initial catalog={1};integrated security=True;";
		private const string _CONNECTIONSTRING_USERNAMEPASSWORD = "server={0};uid={1};pwd={2};database={3};";

		private const string _USERNAME_DEFAULT = "MachineryUser";
		private const string _DATABASENAME_DEFAULT = "MachineryDataEF";

		public const string EFADDITIONAL = "MultipleActiveResultSets=True;App=EntityFramework";

		public ConnectionString()
		{
			// The empty text makes ToString build the string from the parts on its first call.
			_connectionString = string.Empty;
		}

		public ConnectionString(string connectionString)
		{
			_connectionString = connectionString;
			// Parsing fills the parts but keeps the original text, which ToString then returns as
			// it is.
			Build();
		}

		public ConnectionString(string servername, string databasename, AuthenticationModes authenticationmode, string username = null, string password = null, string additional = null)
		{
			_serverName = servername;
			_databaseName = databasename;

			// If the mode is not integrated and the username is null or empty, neither keys nor
			// mode are set. The mode then stays at the enum's default value and the password is
			// dropped.
			if (authenticationmode == AuthenticationModes.WindowsIntegrated)
			{
				_serverKey = _SERVERKEY_DATASOURCE;
				_databaseKey = _DATABASEKEY_INITIALCATALOG;

				_authentication = AuthenticationModes.WindowsIntegrated;
			}
			else if (!string.IsNullOrEmpty(username))
			{
				_username = username;
				_password = password;

				_authentication = AuthenticationModes.UsernamePassword;

				_databaseKey = _DATABASEKEY_DATABASE;
				_serverKey = _SERVERKEY_SERVER;
			}

			if (!string.IsNullOrEmpty(additional))
			{
				_additional = additional;
			}
		}

		public static ConnectionString DefaultConnectionString							// 15.0.0.0
		{																				// 15.0.0.0
			get																			// 15.0.0.0
			{																			// 15.0.0.0
				if (_defaultConnectionString == null)									// 15.0.0.0
				{																		// 15.0.0.0
					// Username-and-password mode with no server and no password; the name
					// constants supply the user and the database.
					_defaultConnectionString = new ConnectionString
					{																	// 15.0.0.0
						ServerKey = _SERVERKEY_SERVER,									// 15.0.0.0
						ServerName = String.Empty,										// 15.0.0.0
						DatabaseKey = _DATABASEKEY_DATABASE,							// 15.0.0.0
						DatabaseName = _DATABASENAME_DEFAULT,							// 15.0.0.0
						UserName = _USERNAME_DEFAULT,									// 15.0.0.0
						AuthenticationMode = AuthenticationModes.UsernamePassword		// 15.0.0.0
					};																	// 15.0.0.0
				}																		// 15.0.0.0
				return _defaultConnectionString;										// 15.0.0.0
			}																			// 15.0.0.0
		}																				// 15.0.0.0

		public static ConnectionString NullConnectionString
		{
			get
			{
				if (_nullConnectionString == null)
				{
					// Every text part is empty; the mode is not set, so it stays at the enum's
					// default value.
					_nullConnectionString = new ConnectionString
					{
						ServerKey = String.Empty,
						ServerName = String.Empty,
						DatabaseKey = String.Empty,
						DatabaseName = String.Empty,
						UserName = String.Empty,
						Password = String.Empty
					};
				}
				return _nullConnectionString;
			}
		}

		//---------------------------------------------------------

		private bool Build()
		{
			// Null or empty text leaves every part unset.
			if (string.IsNullOrEmpty(_connectionString))
			{
				return false;
			}

			bool isValid = true;

			// Empty items from doubled or trailing semicolons are dropped, so
			// "server=S;;database=D;" gives two items.
			string[] keyvalue = _connectionString.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

			foreach (string item in keyvalue)
			{
				string[] pair = item.Split(new char[] { '=' }, System.StringSplitOptions.RemoveEmptyEntries);

				// An item without exactly one value, such as "a=b=c" or "key=", marks the text
				// invalid, but the remaining items are still read.
				if (pair.Length != 2)
				{
					isValid = false;
					continue;
				}

				// Keys are lower-cased and compared case-insensitively, while values keep their
				// case. For "Server=S;uid=u" the server key is stored as "server".
				string facet = pair[0].ToLower().Trim();
				string value = pair[1].Trim();

				if ((string.Compare(facet, _SERVERKEY_DATASOURCE, true) == 0) || (string.Compare(facet, _SERVERKEY_SERVER, true) == 0))
				{
					_serverKey = facet;
					_serverName = value;
				}
				else if (string.Compare(facet, "uid", true) == 0)
				{
					_username = value;
				}
				else if (string.Compare(facet, "pwd", true) == 0)
				{
					_password = value;
				}
				else if ((string.Compare(facet, _DATABASEKEY_DATABASE, true) == 0) || (string.Compare(facet, _DATABASEKEY_INITIALCATALOG, true) == 0))
				{
					_databaseKey = facet;
					_databaseName = value;
				}
				else if ((string.Compare(facet, "integrated security", true) == 0) && (string.Compare(value, "true", true) == 0))
				{
					_authentication = AuthenticationModes.WindowsIntegrated;
				}
				else if (string.Compare(facet, "TrustServerCertificate", true) == 0)
				{
					_trustServerCertificate = string.Compare(value, "true", true) == 0;
				}
				else if ((string.Compare(facet, "app", true) == 0) || (string.Compare(facet, "MultipleActiveResultSets", true) == 0) || (string.Compare(facet, "User Instance", true) == 0))
				{
					if (string.IsNullOrEmpty(_additional) || !_additional.ToLower().Contains(facet.ToLower()))
					{
						_additional += (facet + "=" + value + ";");
					}
				}
				else if (string.Compare(facet, "provider", true) == 0)
				{
					_providerName = value;
				}
				else
				{
					// Any unknown key makes the result false without stopping the scan.
					isValid = false;
				}
			}

			return isValid;
		}

		//---------------------------------------------------------

		public string ProviderName
		{
			get
			{
				// The getters turn null into an empty string, so comparisons and formatting never
				// see null.
				return _providerName ?? string.Empty;
			}
			set
			{
				_providerName = value;
			}
		}

		public string ServerName
		{
			get
			{
				return _serverName ?? string.Empty;
			}
			set
			{
				_serverName = value;
			}
		}

		public string DatabaseName
		{
			get
			{
				return _databaseName ?? string.Empty;
			}
			set
			{
				_databaseName = value;
			}
		}

		public string UserName
		{
			get
			{
				return _username ?? string.Empty;
			}
			set
			{
				_username = value;
			}
		}

		public string Password
		{
			get
			{
				return _password ?? string.Empty;
			}
			set
			{
				_password = value;
			}
		}

		public AuthenticationModes AuthenticationMode
		{
			get
			{
				return _authentication;
			}
			set
			{
				_authentication = value;
			}
		}

		public void ForceTrustServerCertificate()
		{
			_trustServerCertificate = true;
		}

		#region String to ConnectionString
		public static ConnectionString Parse(string connectionstring)
		{
			return new ConnectionString(connectionstring);
		}

		#endregion

		#region == and !=
		/// <summary>
		/// Two nulls or the same object are equal, and one null against a non-null is not. Strings
		/// compare ordinally and case-sensitively. Provider, extra settings and certificate trust
		/// are ignored.
		/// </summary>
		public static bool operator ==(ConnectionString left, ConnectionString right)
		{
			if (ReferenceEquals(left, right))
			{
				return true;
			}

			if (ReferenceEquals(left, null))
			{
				return false;
			}

			if (ReferenceEquals(right, null))
			{
				return false;
			}

			if (left.ServerName != right.ServerName)
			{
				return false;
			}

			if (left.DatabaseName != right.DatabaseName)
			{
				return false;
			}

			if (left.AuthenticationMode != right.AuthenticationMode)
			{
				return false;
			}

			// Credentials count only in username-and-password mode, so two integrated strings with
			// different stored users are equal.
			if (left.AuthenticationMode == AuthenticationModes.UsernamePassword)
			{
				if (left.UserName != right.UserName)
				{
					return false;
				}

				if (left.Password != right.Password)
				{
					return false;
				}
			}
			return true;
		}

		public static bool operator !=(ConnectionString left, ConnectionString right)
		{
			return !(left == right);
		}

		public override bool Equals(Object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// An object of another type becomes null here, and the operator then returns false
			// because this instance is not null.
			ConnectionString connectionstring = obj as ConnectionString;

			return this == connectionstring;
		}

		public override int GetHashCode()
		{
			// Uses only fields that the equality operator also compares, so equal instances hash
			// alike; unchecked lets the products wrap on overflow.
			unchecked
			{
				return (ServerName.GetHashCode() * 31 + DatabaseName.GetHashCode()) * 31 + AuthenticationMode.GetHashCode();
			}
		}
		#endregion == and !=

		public string ServerKey
		{
			get
			{
				return _serverKey;
			}
			set
			{
				_serverKey = value;
			}
		}

		public string DatabaseKey
		{
			get
			{
				return _databaseKey;
			}
			set
			{
				_databaseKey = value;
			}
		}
		
		public bool TrustServerCertificate
		{
			get
			{
				return _trustServerCertificate;
			}
			set
			{
				_trustServerCertificate = value;
			}
		}

		public string AdditionalString
		{
			get
			{
				return _additional;			// NEW 9.2.27.0
			}
			set
			{
				_additional = value;		// NEW 9.2.27.0
			}
		}

		/// <summary>
		/// The built text is stored, so later changes to the parts do not alter what this returns.
		/// </summary>
		public override string ToString()
		{
			if (string.IsNullOrEmpty(_connectionString))
			{
				_connectionString = MakeConnectionString();
			}
			return _connectionString;
		}

		/// <summary>
		/// Builds the text afresh on each call and leaves out the extra settings, but still adds
		/// the provider and certificate trust.
		/// </summary>
		public string ToSimpleString()
		{
			return MakeConnectionString(true);
		}

		private string MakeConnectionString(
			bool						simple = false)
		{
			string connectionstring = String.Empty;

			// Any mode other than the two handled here leaves the base empty, so the result holds
			// only the added pieces.
			if (AuthenticationMode == AuthenticationModes.WindowsIntegrated)
			{
				connectionstring = String.Format(_CONNECTIONSTRING_INTEGRATEDPATTERN, ServerName, DatabaseName);
			}
			else if (AuthenticationMode == AuthenticationModes.UsernamePassword)
			{
				connectionstring = String.Format(_CONNECTIONSTRING_USERNAMEPASSWORD, ServerName, UserName, Password, DatabaseName);
			}
			if (!simple)																// V14.0.5.0
			{																			// V14.0.5.0
				// A missing semicolon is added after the extra part. For example, integrated mode
				// with server S, database D and EFADDITIONAL gives "data source=S;initial
				// catalog=D;integrated
				// security=True;MultipleActiveResultSets=True;App=EntityFramework;".
				if (!String.IsNullOrEmpty(_additional))
				{
					connectionstring += _additional;
					if (!_additional.EndsWith(";"))
					{
						connectionstring += ";";
					}
				}
			}
			// The provider goes in front of everything else, and the certificate flag goes after
			// everything.
			if (!String.IsNullOrEmpty(ProviderName))
			{
				connectionstring = "provider=" + ProviderName + ";" + connectionstring;
			}
			if (_trustServerCertificate)
			{
				connectionstring += "TrustServerCertificate=True;";
			}
			return connectionstring;
		}
	}
}
