/*
 * Partial client-side security manager that forwards user and service updates to a SOAP security
 * web service, checks the current user's roles before each change and validates aliases, passwords
 * and e-mail addresses. Each update sets the authentication SOAP header, copies the domain object
 * into a web-service DTO, sends it and then checks that the single returned record matches the one
 * sent. Login obtains a ticket in one of three ways: an integrated token, an exchange of an old
 * ticket, or credentials supplied by an event handler or stored fields. The web-service proxies
 * are created lazily and shared by all calls on the instance.
 */
namespace GALDALOR.BRIX.Security 
{
	using System;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Security.Cryptography;
	using System.Configuration;
	using System.Globalization;
	using System.Diagnostics;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Security;
	using GALDALOR.BRIX.Security.BRIXSecurityWebService;
	using GALDALOR.BRIX.Security.BRIXSecurityLoginService;
	using System.Collections.Generic;
	using System.Security.Principal;

	public partial class BRIXSecurityManagerClient : BRIXSecurityManagerBase
	{
		#region params
		/// <summary>
		/// Configuration attribute names treated as legal for this client; the array is shared by
		/// all instances and never changed here.
		/// </summary>
		private static string[] _legalConfigAttribs =
		{
			"applicationName",
			"passwordFormat",
			"initializationVector",
			"encryptionKey",
			"dbProvider",
			"connectionString",
			"connectionStringKey",
			"passwordStrengthRegularExpression",
			"aliasStrengthRegularExpression",
			"requiresEMail",
			"minRequiredNonalphanumericCharacters",
			"minRequiredPasswordLength",
			"passwordAttemptWindow",
			"managerCoreCLRType",
			"securityCLRType",
			"loginServiceURL",
			"securityServiceURL",
			"enableDecompression",
			"description",
			"passwordExpirationPeriod",
			"passwordExpirationLockOutPeriod",
			"internalDomainAlias"
		};
		#endregion params

		#region virtual and abstract methods
		
		/// <summary>
		/// Requires EditServices, then sends the service as a one-element update request stamped
		/// with the current user's name; if the response does not hold exactly one service, the
		/// method returns without checking it.
		/// </summary>
		internal override void SaveService(BRIXService service) 
		{
			string prefix = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;
			ArgNotNull(service, "service", prefix);

			// HandleNoAccessToRoles always throws, so the update below runs only for users holding
			// the role.
			if( !IsInRole( SecurityRoleConstant.EditServices )) 
				HandleNoAccessToRoles( prefix, new string[] { SecurityRoleConstant.EditServices } );

			// The header must be set before UpdateService so the call carries the current security
			// ticket.
			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			updateServiceRequest request= new updateServiceRequest();
			BRIXSecurityWebService.service updService = new BRIXSecurityWebService.service();
			updService.alias = service.Alias;
			updService.description = service.Description;
			updService.name = service.Name;
			updService.system = service.System;
			updService.oid = service.OID.ToString();
			updService.uid = CurrentUser.Username;
			updService.timestamp = string.Empty;
			request.service = new BRIXSecurityWebService.service[] {updService};

			serviceResponse response = BRIXSecurityServices.UpdateService( request );

			if( response.service != null && response.service.Length == 1) 
			{
				UpdateAuthenticationResult();
				BRIXSecurityWebService.service updatedService =  response.service[0];
				// The returned oid is compared as a string with the Guid's default format, so it
				// must come back in that same format.
				if (! updatedService.oid.Equals(service.OID.ToString()) ) {
					throw new ApplicationException( "Error when updating service : " + service.ToString() );
				}
			}
		}

		/// <summary>
		/// Users without EditUsers may still save if a narrower role covers the target user;
		/// otherwise NoAccessException is thrown before anything is sent.
		/// </summary>
		internal override void SaveUser(BRIXUser user) 
		{
			if (!IsInRole(SecurityRoleConstant.EditUsers)) 
			{
				string prefix = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;

				bool noAccess = false;
				if ( IsInRole(SecurityRoleConstant.EditOwnUsers) || IsInRole(SecurityRoleConstant.EditPersonalSettings) )
				{
					if (IsInRole(SecurityRoleConstant.EditPersonalSettings) && !IsInRole(SecurityRoleConstant.EditOwnUsers))
					{
						if(!CurrentUser.OID.Equals(user.OID))
							noAccess = true;
					}
					else if ( IsInRole( SecurityRoleConstant.EditOwnUsers ) && !IsInRole( SecurityRoleConstant.EditPersonalSettings) )
					{
						if(!CurrentUser.OrgUnit.OID.Equals(user.OrgUnit.OID) )
							noAccess = true;
					}
					else
					{
						if (!CurrentUser.OID.Equals(user.OID) && !CurrentUser.OrgUnit.OID.Equals(user.OrgUnit.OID) )
							noAccess = true;
					}
					
					if (noAccess)
					{
						HandleNoAccessToObject(prefix, user);
					}
				} 
				else 
				{
					HandleNoAccessToRoles( prefix, new string[3] {SecurityRoleConstant.EditUsers,SecurityRoleConstant.EditOwnUsers,SecurityRoleConstant.EditPersonalSettings } );
				}
			}

			BRIXSecurityServices.BRIXAuthenticationHeaderValue = SecuritySoapHeader();
			updateUserRequest request= new updateUserRequest();
			BRIXSecurityWebService.user updUser = new BRIXSecurityWebService.user();
			updUser.active = user.Active;
			// Dates are formatted with the invariant culture so the text sent does not depend on
			// the client's locale.
			updUser.created = user.Created.ToString( CultureInfo.InvariantCulture )	;
			updUser.description = user.Description;
			updUser.eMail = user.EMail;
			updUser.externalId = user.ExternalId;
			updUser.externalSource = user.ExternalSource;
			updUser.firstName = user.FirstName;
			updUser.lastName = user.LastName;
			updUser.isLockedOut = user.IsLockedOut;
			updUser.lastLoginDate = user.LastLoginDate.ToString( CultureInfo.InvariantCulture )	;
			updUser.lastPasswordChangeDate = user.LastPasswordChangeDate.ToString( CultureInfo.InvariantCulture )	;
			updUser.mustChangePassword = user.MustChangePassword;
			updUser.oid = user.OID.ToString();
			updUser.orgUnitAlias = user.OrgUnit.Alias;
			updUser.password = user.Password;
			updUser.passwordAnswer = user.PasswordQuestionAnswer;
			updUser.passwordQuestion = user.PasswordQuestion;
			updUser.passwordExpires = user.PasswordExpires.ToString(CultureInfo.InvariantCulture);
			updUser.passwordNeverExpires = user.PasswordNeverExpires;
			updUser.system = user.System;
			updUser.uid = CurrentUser.Username;
			updUser.username = user.Username;
			updUser.timestamp = string.Empty;
			updUser.visibility = user.Visibility.ToString();
			request.user = new BRIXSecurityWebService.user[] {updUser};

			userResponse response = BRIXSecurityServices.UpdateUser( request );

			// The returned user's org unit is resolved from the embedded org unit by oid when
			// present, otherwise looked up by alias, and must match the org unit of the user that
			// was sent.
			if( response.user != null && response.user.Length == 1) 
			{
				UpdateAuthenticationResult();
				BRIXSecurityWebService.user updatedUser =  response.user[0];
				BRIXSecurityWebService.orgUnit orgUnitSource = updatedUser.orgUnit;
				BRIXOrgUnit orgUnit = null;
				if( orgUnitSource != null )
				{
					System.Guid orgUnitOID = new Guid( orgUnitSource.oid );
					orgUnit = GetOrgUnit( orgUnitOID, null, null, orgUnitSource );
				}
				else
					orgUnit = GetOrgUnit( System.Guid.Empty, updatedUser.orgUnitAlias, null, null );

				if( orgUnit.OID != user.OrgUnit.OID ) 
				{
					throw new ApplicationException( "Error when updating user: " + user.ToString() + ", returned user belongs to another Org Unit: " + orgUnit.Alias  );
				}
				
				if( ! updatedUser.oid.Equals(user.OID.ToString()) ) 
				{
					throw new ApplicationException( "Error when updating user : " + user.ToString() );
				}
			}
		}

		/// <summary>
		/// Returns false when nobody is logged on, so every role check denies access until a
		/// current user exists.
		/// </summary>
		internal override bool IsInRole(string roleAlias) 
		{
			if( CurrentUser != null )
				return CurrentUser.IsInRole(roleAlias);

			return false;
		}


		/// <summary>
		/// Without ViewUserPasswords the result is an empty string, not an exception. ENCRYPTED or
		/// ENCRYPT decrypts with the configured initialization vector and key, CLEAR or NONE
		/// returns the input unchanged, and any other mode also gives an empty string.
		/// </summary>
		internal override string DecryptPassword(BRIXUser user, string encryptedPassword) 
		{
			string prefix = MethodInfo.GetCurrentMethod().DeclaringType + "." + MethodInfo.GetCurrentMethod().Name;

			if(! IsInRole(SecurityRoleConstant.ViewUserPasswords)) 
				return string.Empty;

			if (Mode.Equals("ENCRYPTED") || Mode.Equals("ENCRYPT"))
				return Common.DecryptPassword( encryptedPassword, InitializationVector, EncryptionKey );
			else if (Mode.Equals("CLEAR") || Mode.Equals("NONE")) 	
				return encryptedPassword;
			else
				return string.Empty;
		}

		/// <summary>
		/// Drops cached groups and users whose OrgUnit is the given instance (compared with ==).
		/// Matches are collected first and removed afterwards so the collections are not changed
		/// while they are enumerated; users are removed before groups.
		/// </summary>
		internal void RemoveGroupsAndUsersReferencingOrgUnit( BRIXOrgUnit orgUnit )
		{
			List<BRIXGroup> groupsRef = new List<BRIXGroup>();

			List<BRIXUser> usersRef = new List<BRIXUser>();

			if( null != _groups )
				foreach( BRIXGroup grp in _groups ) 
				{
					BRIXGroup group = grp;
					if (group.OrgUnit == orgUnit)
						groupsRef.Add( group );
				}

			if( null != _users )
				foreach( BRIXUser usr in _users ) 
				{
					BRIXUser user = usr;
					if (user.OrgUnit == orgUnit)
						usersRef.Add( user );
				}

			// usersRef can only be non-empty when _users was non-null, so _users is not
			// dereferenced for a missing cache.
			foreach( BRIXUser usr in usersRef ) 
			{
				BRIXUser user = usr;
				_users.RemoveInternal( user );
			}

			foreach(  BRIXGroup grp in groupsRef ) 
			{
				BRIXGroup group = grp;
				_groups.RemoveInternal( group );
			}

			groupsRef = null;
			usersRef = null;

		}
		#endregion virtual and abstract methods

		#region private methods

		/// <summary>
		/// Integrated mode takes a token straight from the login service; old-ticket mode exchanges
		/// _oldTicket for a new one; otherwise credentials come from FireRetrieveCredentials. A
		/// null or malformed answer throws NoAccessException, and UpdateAuthenticationResult runs
		/// only once a ticket exists.
		/// </summary>
		private string Login() 
		{
			string ticket = null;

			if (BRIXLogin == null)
				throw new NoAccessException( "Unable to find Login Web Service" );
			
			if (_integrated)
			{
				ticket = BRIXLogin.SecurityToken();
				if (ticket == null)
					throw new NoAccessException( "No Security token returned from web service. Check access level on WS.");
	
			}
			else if (_useOldTicket) 
			{
				string tempTicket = BRIXLogin.GetSecurityTokenFromOld( _oldTicket );
				if( tempTicket == null ) 
					throw new NoAccessException( "No Security token returned from web service. Configuration of WS." );

				// The exchanged token has the form "user|ticket", split at the first bar: "u1|T9"
				// sets _username to "u1" and returns "T9".
				int inx = tempTicket.IndexOf( "|" );
				if( inx < 0 ) 
					throw new NoAccessException( "No Valid Security token returned from web service. Unable to log on user." );

				_username = tempTicket.Substring( 0, inx );
				ticket = tempTicket.Substring( inx + 1 );
			} 
			else 
			{
				string username;
				string password;
				FireRetrieveCredentials(out username, out password);
				ticket = BRIXLogin.LogIn( username, password );
				if (ticket == null)
					throw new NoAccessException( "No Security token returned from web service. Unable to log on user."  );
			}

			UpdateAuthenticationResult();
			return ticket;
		}

		#region Singelton web service access
		/// <summary>
		/// Created on first access with the URL read at that moment; later changes to
		/// _loginServiceURL do not reach an existing proxy.
		/// </summary>
		private BRIXLoginService BRIXLogin 
		{
			get 
			{
				if(_BRIXLogin == null) 
				{
					_BRIXLogin = new BRIXLoginService();
					_BRIXLogin.Url = _loginServiceURL;
					_BRIXLogin.UseDefaultCredentials = true;
				}
				return _BRIXLogin;
			}
		}

		/// <summary>
		/// Same lazy pattern as BRIXLogin; the URL and decompression setting are fixed when the
		/// proxy is first built.
		/// </summary>
		private BRIXServices BRIXSecurityServices 
		{
			get 
			{
				if(_BRIXSecurityServices == null) 
				{
					_BRIXSecurityServices = new BRIXServices();
					_BRIXSecurityServices.Url = _securityServiceURL;
					_BRIXSecurityServices.UseDefaultCredentials = true;
					_BRIXSecurityServices.EnableDecompression = _enableDecompression;
				}
				return _BRIXSecurityServices;
			}
		}
		#endregion Singelton web service access

		#region utility methods
		/// <summary>
		/// An empty alias is always rejected, but when no alias pattern is configured every
		/// non-empty alias is accepted without the underscore rules below.
		/// </summary>
		private void ValidateAlias(string arg, string argName, string prefix) 
		{
			string regularExpressionPattern = AliasStrengthRegularExpression;

			if( string.IsNullOrEmpty(arg) ) 
			{
				string message2 = "The argument " + argName + " off " + prefix + " can not be null or string.Empty.";
				ThrowArgumentException( message2, argName );
			}

			if( string.IsNullOrEmpty(regularExpressionPattern) ) 
				return;

			if (! Regex.IsMatch(arg, regularExpressionPattern)) 
			{
				string message2 = "The argument " + argName + " off " + prefix +  " does not match regular expression: \"" + AliasStrengthRegularExpression + "\".";
				ThrowArgumentException( message2, argName );
			}

			if( arg.Substring(0,1).Equals("_") ) 
			{
				string message2 = "The argument " + argName + " off " + prefix +  " can not start with underscore \"_\".";
				ThrowArgumentException( message2, argName );
			}

			if( arg.Substring(arg.Length-1,1).Equals("_") ) 
			{
				
				string message2 = "The argument " + argName + " off " + prefix +  " can not end with underscore \"_\".";
				ThrowArgumentException( message2, argName );
			}

			// The loop starts only when the first underscore is past index 0, and because the last
			// character is already known not to be "_", count+1 always lies inside the string.
			// Example: "a__b" finds "_" at 1, sees "_" at 2 and throws.
			int count = arg.IndexOf("_");
			for( ; count > 0 && count < arg.Length ; count = arg.IndexOf("_", count + 1) ) 
			{
				if( arg.Substring(count+1,1).Equals("_") ) 
				{
					
					string message2 = "The argument " + argName + " off " + prefix +  " can not have more successive underscores \"_\".";
					ThrowArgumentException( message2, argName );
				}
			}
		}

		/// <summary>
		/// Builds the message from every role given, pluralising for more than one: roles A and B
		/// give "...does not have access to roles: A, B". Always throws after tracing.
		/// </summary>
		private void HandleNoAccessToRoles( string prefix, params string[] roleAlias ) 
		{
			string message = prefix + ": Logged on user (" + GetUserName() + ") does not have access to role";
			if( roleAlias.Length > 1 ) message += "s";

			string dep = ": ";
			foreach ( string roleAlia in roleAlias ) 
			{
				message += dep + roleAlia;
				dep = ", ";
			}

			Trace.TraceError( message );
			throw new NoAccessException( message );
		}

		/// <summary>
		/// Traces and always throws NoAccessException naming the object the user may not touch.
		/// </summary>
		private void HandleNoAccessToObject( string prefix, BRIXSecurityObject securityObject ) 
		{
			string message = prefix + ": Logged on user (" + GetUserName() + ") has not access to to object " + securityObject.ToString();

			Trace.TraceError( message );
			throw new NoAccessException( message );
		}

		private static void ThrowNoAccessException( string message ) 
		{
			Trace.TraceError( message );
			throw new NoAccessException( message );
		}

		/// <summary>
		/// Traces the message with the argument name appended in angle brackets, then throws with
		/// the untouched message.
		/// </summary>
		private static void ThrowArgumentException( string message, string argName ) 
		{
			string log = message;
			Trace.TraceError( log + ": <" + argName + ">" );
			throw new ArgumentException( message, argName );
		}

		/// <summary>
		/// This overload reports through Trace.Fail instead of TraceError and keeps the inner
		/// exception on the thrown ArgumentException.
		/// </summary>
		private static void ThrowArgumentException( string message, string argName, Exception innerException ) 
		{
			string log = message;
			Trace.Fail( log + ": <" + argName + ">" );
			throw new ArgumentException( message, argName, innerException );
		}

		/// <summary>
		/// An empty pattern ends validation here, so the minimum length below is checked only when
		/// a pattern is configured; a MinRequiredPasswordLength of zero or less skips the length
		/// check.
		/// </summary>
		private void ValidatePassword(string password, string argName, string prefix) 
		{
			string message;
			string regularExpressionPattern = PasswordStrengthRegularExpression;

			if( string.IsNullOrEmpty(regularExpressionPattern) ) 
				return;

			if (! Regex.IsMatch(password, regularExpressionPattern)) 
			{
				message = "The argument " + argName + " off " + prefix + " does not match the regular expression: \"" + regularExpressionPattern + "\".";
				ThrowArgumentException( message, argName );
			}

			if( MinRequiredPasswordLength > 0 )
				if( password.Length < MinRequiredPasswordLength ) 
				{
					message = "The argument " + argName + " off " + prefix + " must be at least " + MinRequiredPasswordLength + " characters long.";
					ThrowArgumentException( "Password must be at least " + MinRequiredPasswordLength + " characters long.", argName );
				}
		}

		/// <summary>
		/// An empty address passes only when _requiresEMail is false; any non-empty value must
		/// match the configured e-mail pattern.
		/// </summary>
		private void ValidateEmail(string arg, string argName, string prefix) 
		{
			string regularExpressionPattern = EMailStrengthRegularExpression;
			string message;

			if( string.IsNullOrEmpty(arg) ) 
			{
				if( ! _requiresEMail )
					return;

				message = "The argument " + argName + " off " + prefix + " can not be null.";
				ThrowArgumentException( message, argName );
			}

			if (! Regex.IsMatch(arg, regularExpressionPattern)) 
			{
				message = "The argument " + argName + " off " + prefix + " is not a valid e-mail address (" + regularExpressionPattern + ").";
				ThrowArgumentException( message, argName );
			}
		}

		/// <summary>
		/// Shared guard helpers: each throws ArgumentException through ThrowArgumentException,
		/// naming the argument and the calling method prefix.
		/// </summary>
		private static void ArgNotNullOrEmpty(string arg, string argName, string prefix ) 
		{
			if( string.IsNullOrEmpty(arg) ) 
			{
				string message = "The argument " + argName + " off " + prefix + " can not be null or string.Empty.";
				ThrowArgumentException( message, argName );
			}
		}

		private static void ArgNotNull(object arg, string argName, string prefix) 
		{
			if( arg == null ) 
			{
				string message = "The argument " + argName + " off " + prefix + " can not be null.";
				ThrowArgumentException( message, argName );
			}
		}

		/// <summary>
		/// Guid.Empty stands for "no identifier", so it is rejected like a null reference.
		/// </summary>
		private static void ArgGuidNotEmpty(System.Guid arg, string argName, string prefix) 
		{
			if( arg.Equals(System.Guid.Empty) ) 
			{
				string message = "The argument " + argName + " off " + prefix + " can not be Guid.Empty.";
				ThrowArgumentException( message, argName );
			}
		}


		/// <summary>
		/// A subscribed handler receives empty credentials to fill in, and its user name is also
		/// kept in _retrievedusername. Without a handler the stored fields are used, and in
		/// integrated mode an empty _username is first filled from the current Windows identity.
		/// </summary>
		private void FireRetrieveCredentials(out string userName, out string password)
		{
			EventHandler<LogonEventArgs> handler = this._RetrieveCredentials;
			if (null != handler)
			{
				LogonEventArgs args = new LogonEventArgs(string.Empty, string.Empty);
				handler(this, args); 
				userName = args.UserName;
                _retrievedusername = args.UserName;
				password = args.Password;
			}
			else
			{
				if (string.IsNullOrEmpty(_username))
				{
					if (_integrated)
					{
						System.Security.Principal.WindowsIdentity user = System.Security.Principal.WindowsIdentity.GetCurrent();
						_username = user.Name;
					}
				}
				userName = _username;
				password = _password;
			}
		}
		#endregion utility methods

		#endregion private methods
		
		#region Events 

		/// <summary>
		/// Carries the credentials between FireRetrieveCredentials and its subscriber; the handler
		/// writes UserName and Password on the same instance that is read back.
		/// </summary>
		public class LogonEventArgs : EventArgs
		{

			private string _userName;
			private string _password;

			public LogonEventArgs(string userName, string password)
			{
				this.UserName = userName;
				this.Password = password;
			}

			public string UserName
			{
				get { return this._userName; }
				set { this._userName = value; }
			}

			public string Password
			{
				get { return this._password; }
				set { this._password = value; }
			}
		};
		#endregion Events
	}
}
