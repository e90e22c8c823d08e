/*
 * Holds one security user's account details and caches the user's roles and principal. Each of the
 * three CreateClass factories builds a User from a different source: a CUser row, a database
 * reader, or an authUser element from the BRIXSecurityManagerClient. Each factory attaches either
 * a BRIXSecurityBase or the manager client, copies fields through the matching
 * UpdateClassAttributes overload, and then sets OrgUnit. Which back end was attached decides how
 * Roles later loads the user's roles. Every overload stores Username uppercased.
 */
using System;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using static GALDALOR.BRIX.Security.Internal.DSSecurity;
using GALDALOR.BRIX.Security.BRIXSecurityWebService;
using System.Security.Principal;
using GALDALOR.BRIX.Security.Classes.Interfaces;
using System.Globalization;

namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// Represents a user known to BRIXSecurity.
	/// </summary>
	public class User : IUser
	{
		#region private variables
		/// <summary>
		/// Kept only for users built from an authUser, so Roles can pass it to GetAuthUserRoles;
		/// Roles sets it back to null once roles have loaded.
		/// </summary>
		private authUser			_userElement;
		/// <summary>
		/// Created on the first GetPrincipal call and reused after that.
		/// </summary>
		private IPrincipal			_principal = null;

		private string				_username = string.Empty;
		private bool				_active = false;
		private string				_description = string.Empty;
		private string				_eMail = string.Empty;
		private string				_externalId = string.Empty;
		private string				_externalSource = string.Empty;
		private string				_firstName = string.Empty;
		private string				_lastName = string.Empty;
		private bool				_mustChangePassword = false;
		private string				_password = string.Empty;
		private DateTime			_passwordExpires = DateTime.MinValue;
		private bool				_passwordNeverExpires = false;
		private bool				_system = false;
		private bool				_isLockedOut = false;
		private DateTime			_created = DateTime.MinValue;
		private DateTime			_lastLoginDate = DateTime.MinValue;
		private DateTime			_lastPasswordChangeDate = DateTime.MinValue;
		private string				_passwordQuestion = string.Empty;
		private string				_passwordQuestionAnswer = string.Empty;
		/// <summary>
		/// DateTime.MinValue here means the account has no expiry, and IsTemporary depends on that
		/// value.
		/// </summary>
		private DateTime			_expires = DateTime.MinValue;
		private BRIXVisibilityEnum	_visibility = BRIXVisibilityEnum.Hidden;
		/// <summary>
		/// Stays null until a source supplies a timestamp; the reader path always sets an 8-byte
		/// array.
		/// </summary>
		private byte[]				_timeStamp = null;
		private Guid				_oid = Guid.Empty;
		private string				_uid = string.Empty;
		private string				_orgUnitAlias = string.Empty;
		/// <summary>
		/// Holds the orgUnit object
		/// </summary>
		private OrgUnit				_orgUnit = null;

		// Create pointer to BRIXSecurity layer.
		private		BRIXSecurityBase		_bf;
		/// <summary>
		/// Set only by the authUser factory; Roles uses it when _bf is null.
		/// </summary>
		private		BRIXSecurityManagerClient _client;

		/// <summary>
		/// Null until Roles is first read, then cached on this instance.
		/// </summary>
		private		RoleCollection	_roles;
		
		#endregion

		#region internal helper methods

		/// <summary>
		/// Returns null for users built from a CUser row or a reader, which never set it, and for
		/// authUser-based users once Roles has loaded.
		/// </summary>
		internal authUser UserElement
		{
			get { return this._userElement; }
		}

		internal BRIXSecurityBase BRIXSecurity
		{
			get { return this._bf; }
			set { this._bf = value; }
		}

		internal BRIXSecurityManagerClient ManagerClient
		{
			get { return this._client; }
			set { this._client = value; }
		}

		#endregion


		#region class creation
		public User()
		{
		}

		/// <summary>
		/// Update the business class with the new attribute values
		/// </summary>
		/// <param name="userElement"></param>
		private void UpdateClassAttributes(authUser userElement)
		{
			// Stored so that Roles can later send this element back to the manager client.
			this._userElement = userElement;
			this.Username = userElement.username.ToUpper();
			this.Active = userElement.active;
			this.Description = userElement.description;
			this.EMail = userElement.eMail;
			this.ExternalId = userElement.externalId;
			this.ExternalSource = userElement.externalSource;
			this.FirstName = userElement.firstName;
			this.LastName = userElement.lastName;
			this.MustChangePassword = userElement.mustChangePassword;
			this.Password = userElement.password;
			// The invariant culture keeps date parsing independent of the current thread culture.
			this.PasswordExpires = Convert.ToDateTime(userElement.passwordExpires, CultureInfo.InvariantCulture);
			this.PasswordNeverExpires = userElement.passwordNeverExpires;
			this.System = userElement.system;
			this.IsLockedOut = userElement.isLockedOut;
			this.Created = Convert.ToDateTime(userElement.created, CultureInfo.InvariantCulture);
			this.LastLoginDate = Convert.ToDateTime(userElement.lastLoginDate, CultureInfo.InvariantCulture);
			this.LastPasswordChangeDate = Convert.ToDateTime(userElement.lastPasswordChangeDate, CultureInfo.InvariantCulture);
			this.PasswordQuestion = userElement.passwordQuestion;
			this.PasswordQuestionAnswer = userElement.passwordAnswer;
			// Visibility arrives as an enum member's name. Only "VisibleToAll" and "Hidden" map to
			// themselves; any other text, including "VisibleInternalOnly" or an unknown name,
			// falls through to VisibleInternalOnly.
			if (userElement.visibility.Equals(BRIXVisibilityEnum.VisibleToAll.ToString()))
				this.Visibility = BRIXVisibilityEnum.VisibleToAll;
			else if (userElement.visibility.Equals(BRIXVisibilityEnum.Hidden.ToString()))
				this.Visibility = BRIXVisibilityEnum.Hidden;
			else this.Visibility = BRIXVisibilityEnum.VisibleInternalOnly;

			// An empty or missing timestamp leaves TimeStamp null; otherwise the text is
			// Base64-decoded into bytes.
			if (!string.IsNullOrEmpty(userElement.timestamp))
				this.TimeStamp = Convert.FromBase64String(userElement.timestamp);

			// Only a non-empty expiry is parsed, so Expires keeps MinValue and IsTemporary stays
			// false when the element has none.
			if (!string.IsNullOrEmpty(userElement.expires))
			{
				this.Expires = Convert.ToDateTime(userElement.expires, CultureInfo.InvariantCulture);
			}

			this.OID = new Guid(userElement.oid);
			this.UID = userElement.uid;
		}

		/// <summary>
		/// Update the business class with the new attribute values
		/// </summary>
		/// <param name="userRow"></param>
		/// <returns></returns>
		private void UpdateClassAttributes(CUser userRow)
		{
			// The username comes from SecurityBFInternal.GetSignature rather than a plain column,
			// and it is uppercased as in the other overloads.
			this.Username = SecurityBFInternal.GetSignature(userRow).ToUpper();
			this.Active = userRow.mActive;
			this.Description = userRow.mDescription;
			this.EMail = userRow.mEMail;
			this.ExternalId = userRow.mExternalId;
			this.ExternalSource = userRow.mExternalSource;
			this.FirstName = userRow.mFirstName;
			this.LastName = userRow.mLastName;
			this.MustChangePassword = userRow.mMustChangePassword;
			this.Password = userRow.mPassword;
			this.PasswordExpires = userRow.mPasswordExpires;
			this.PasswordNeverExpires = userRow.mPasswordNeverExpires;
			this.System = userRow.mSystem;
			this.IsLockedOut = userRow.mIsLockedOut;
			this.Created = userRow.mCreated;
			this.LastLoginDate = userRow.mLastLoginDate;
			this.LastPasswordChangeDate = userRow.mLastPasswordChangeDate;
			this.PasswordQuestion = userRow.mPasswordQuestion;
			this.PasswordQuestionAnswer = userRow.mPasswordAnswer;
            // The stored integer is cast to VisibilityEnum. A value outside the three cases
            // reaches default and leaves Visibility unchanged, which is Hidden for a new User.
            switch ((VisibilityEnum)userRow.mVisibility)
            {
                case VisibilityEnum.Hidden:
                    this.Visibility = BRIXVisibilityEnum.Hidden;
                    break;
                case VisibilityEnum.VisibleInternalOnly:
                    this.Visibility = BRIXVisibilityEnum.VisibleInternalOnly;
                    break;
                case VisibilityEnum.VisibleToAll:
                    this.Visibility = BRIXVisibilityEnum.VisibleToAll;
                    break;
                default:
                    break;
            }

			// TimeStamp stays null when the row's C_TSTAMP is null.
			if (!userRow.IsC_TSTAMPNull())
				this.TimeStamp = userRow.C_TSTAMP;

			// A null or MinValue expiry leaves _expires untouched, so IsTemporary stays false; the
			// field is written directly rather than through Expires.
			if (!userRow.IsmExpiresNull())
			{
				DateTime expires = userRow.mExpires;
				if (!expires.Equals(DateTime.MinValue))
				{
					this._expires = expires;
				}
			}

			this.OID = userRow.C_OID;
			this.UID = userRow.C_UID;
		}


		/// <summary>
		/// Reads columns by fixed ordinal, so the query feeding this reader must return them in
		/// exactly this order: 0 OID, 1 UID, 2 timestamp, 3 to 5 first name, last name and
		/// description, 8 to 12 username through e-mail, 13 to 21 flags and dates, 22 visibility,
		/// 23 and 24 password question and answer, and 25 expiry. Ordinals 6 and 7 are not read. A
		/// SqlDataReader gets typed reads; every other reader is read in the Sqlite format.
		/// </summary>
		internal virtual void UpdateClassAttributes(System.Data.IDataReader userReader)
		{
			if (userReader as System.Data.SqlClient.SqlDataReader != null)
			{
				this.OID = userReader.GetGuid(0);
			}
			else
			{
				//	Sqlite has a different format for the read - is always byte array unless is Guid object
				object objectValue = userReader.GetValue(0);
				// Other providers must return the id as a byte[]; the cast throws for any other
				// type, and Guid(byte[]) requires exactly 16 bytes.
				this.OID = new Guid((byte[])objectValue);
			}
			this.UID = userReader.GetString(1);
			// Column 2 is copied into an 8-byte buffer by GetTimeStamp.
			this.GetTimeStamp(userReader, 2);

			this.FirstName = userReader.GetString(3);
			this.LastName = userReader.GetString(4);
			this.Description = userReader.GetString(5);
			this.Username = userReader.GetString(8).ToUpper();
			this.Password = userReader.GetString(9);
			this.ExternalSource = userReader.GetString(10);
			this.ExternalId = userReader.GetString(11);
			this.EMail = userReader.GetString(12);
			if (userReader as System.Data.SqlClient.SqlDataReader != null)
			{
				this.Active = userReader.GetBoolean(13);
				this.System = userReader.GetBoolean(14);
				this.IsLockedOut = userReader.GetBoolean(15);
			}
			else
			{
				//	Sqlite does not store boolean so need to get it from 1 or 0
				this.Active = userReader.GetValue(13).ToString() == "1";
				// Only a value whose text is exactly "1" reads as true, so "0", "True" or a DBNull
				// value all read as false.
				this.System = userReader.GetValue(14).ToString() == "1";
				this.IsLockedOut = userReader.GetValue(15).ToString() == "1";
			}
			this.Created = userReader.GetDateTime(16);
			this.LastLoginDate = userReader.GetDateTime(17);
			this.LastPasswordChangeDate = userReader.GetDateTime(18);
			this.PasswordExpires = userReader.GetDateTime(19);
			if (userReader as System.Data.SqlClient.SqlDataReader != null)
			{
				this.MustChangePassword = userReader.GetBoolean(20);
				this.PasswordNeverExpires = userReader.GetBoolean(21);
			}
			else
			{
				//	Sqlite does not store boolean so need to get it from 1 or 0
				this.MustChangePassword = userReader.GetValue(20).ToString() == "1";
				this.PasswordNeverExpires = userReader.GetValue(21).ToString() == "1";
			}
			// Column 22 is an integer mapped to a visibility value through SetVisibility.
			this.SetVisibility(userReader.GetInt32(22));
			this.PasswordQuestion = userReader.GetString(23);
			this.PasswordQuestionAnswer = userReader.GetString(24);

			// A NULL or MinValue expiry leaves _expires at MinValue, which IsTemporary reads as a
			// permanent account.
			if (!userReader.IsDBNull(25))
			{
				DateTime expires = userReader.GetDateTime(25);
				if (!expires.Equals(DateTime.MinValue))
				{
					this._expires = expires;
				}
			}
		}
		
		/// <summary>
		/// Copies at most 8 bytes from offset 0 of the column. A shorter value leaves the remaining
		/// bytes zero, and a longer one is cut to 8.
		/// </summary>
		private void GetTimeStamp(System.Data.IDataReader reader, int ordinal)
		{
			byte[] timeStamp = new Byte[8];
			reader.GetBytes(ordinal, 0L, timeStamp, 0, 8);
			this.TimeStamp = timeStamp;
		}

		/// <summary>
		/// Uses the same mapping as the CUser overload: an unknown integer leaves Visibility
		/// unchanged.
		/// </summary>
		private void SetVisibility(int visibility)
		{
            switch ((VisibilityEnum)visibility)
            {
                case VisibilityEnum.Hidden:
                    this.Visibility = BRIXVisibilityEnum.Hidden;
                    break;
                case VisibilityEnum.VisibleInternalOnly:
                    this.Visibility = BRIXVisibilityEnum.VisibleInternalOnly;
                    break;
                case VisibilityEnum.VisibleToAll:
                    this.Visibility = BRIXVisibilityEnum.VisibleToAll;
                    break;
                default:
                    break;
            }
		}


		/// <summary>
		/// Create an in-process user record
		/// </summary>
		/// <param name="brixSecurity"></param>
		/// <param name="orgUnit"></param>
		/// <param name="userRow"></param>
		/// <returns></returns>
		internal static User CreateClass(BRIXSecurityBase brixSecurity, OrgUnit orgUnit, CUser userRow)
		{
			// Only orgUnit and the row are checked; brixSecurity is stored as passed, even if it
			// is null.
			BSAssert.ArgNotNull(orgUnit, "orgUnit");
			BSAssert.ArgNotNull(userRow, "userRow");

			User businessClass = new User();

			// Setting BRIXSecurity makes Roles load its roles through BRIXSecurityBase.GetRoles.
			businessClass.BRIXSecurity = brixSecurity;
			businessClass.UpdateClassAttributes(userRow);
			businessClass.OrgUnit = orgUnit;

			return businessClass;
		}

		/// <summary>
		/// Create a Business User Record from a Data Reader.
		/// </summary>
		/// <param name="brixSecurity"></param>
		/// <param name="orgUnit"></param>
		/// <param name="userReader"></param>
		/// <returns></returns>
		internal static User CreateClass(BRIXSecurityBase brixSecurity, OrgUnit orgUnit, System.Data.IDataReader userReader)
		{
			BSAssert.ArgNotNull(orgUnit, "orgUnit");
			BSAssert.ArgNotNull(userReader, "userReader");

			User businessClass = new User();

			businessClass.BRIXSecurity = brixSecurity;
			// The reader must already be positioned on a row; columns are read at the ordinals the
			// reader overload expects.
			businessClass.UpdateClassAttributes(userReader);
			businessClass.OrgUnit = orgUnit;

			return businessClass;
		}

		/// <summary>
		/// Create an outProcess user record
		/// </summary>
		/// <param name="securityClient"></param>
		/// <param name="orgUnit"></param>
		/// <param name="userElement"></param>
		/// <returns></returns>
		internal static User CreateClass(BRIXSecurityManagerClient securityClient, OrgUnit orgUnit, authUser userElement)
		{
			BSAssert.ArgNotNull(orgUnit, "orgUnit");
			BSAssert.ArgNotNull(userElement, "userElement");

			User businessClass = new User();

			// With ManagerClient set and BRIXSecurity null, Roles loads through GetAuthUserRoles
			// using the stored element.
			businessClass.ManagerClient = securityClient;
			businessClass.UpdateClassAttributes(userElement);
			businessClass.OrgUnit = orgUnit;

			return businessClass;
		}

		#endregion

		#region public accessors

		#region OrgUnit
		public GALDALOR.BRIX.Security.Classes.Interfaces.IOrgUnit GetOrgUnit()
		{
			return this.OrgUnit;
		}

		/// <summary>
		/// Builds one BRIXPrincipal around this user on the first call and returns that same
		/// instance on every later call.
		/// </summary>
		public IPrincipal GetPrincipal()
		{
			if (this._principal == null)
				this._principal = new BRIXPrincipal(this);
			return this._principal;
		}

		/// <summary>
		/// Get the User Org Unit object 
		/// </summary>
		public OrgUnit OrgUnit
		{
            get { return this._orgUnit; }
            set { this._orgUnit = value; }
		}

		public override string ToString()
		{
			// Requires OrgUnit and its Domain to be set. With the type-name prefix, the result
			// reads like GALDALOR.BRIX.Security.User[DOM\SALES\USER1].
			return base.ToString() + "[" + this.OrgUnit.Domain.Alias + "\\" + this.OrgUnit.Alias + "\\" + this.Username + "]";
		}
		#endregion

		#region Role Methods

		/// <summary>
		/// The first call loads roles through Roles, and the cached collection is then searched by
		/// alias.
		/// </summary>
		public bool IsInRole(string roleAlias)
		{
			return (null != this.Roles.FindByAlias(roleAlias));
		}
		public bool IsInRole(Role role)
		{
			// Matches on the role's OID rather than its alias, so a Role object from another
			// collection still matches when the ids agree.
			return (null != this.Roles.FindByOID(role.OID));
		}

		public RoleCollection Roles
		{
			get
			{
				// BRIXSecurity takes precedence over ManagerClient. With neither set the result is
				// null and nothing is cached, so a later read tries again.
				if (this._roles == null)
				{
					if (this.BRIXSecurity != null)
						this._roles = this.BRIXSecurity.GetRoles(this);
					else
						if (this.ManagerClient != null)
						{
							this._roles = this.ManagerClient.GetAuthUserRoles(this._userElement);
							// The element is dropped only after a non-null result, so a lookup
							// that returns nothing can be retried with it.
							if (this._roles != null)
								this._userElement = null; 
						}
				}
				return this._roles;
			}
		}
		#endregion

		#region User Details
		public string Username
		{
			get { return this._username; }
			set { this._username = value; }
		}
		public bool Active
		{
			get { return this._active; }
			set { this._active = value; }
		}
		public bool IsLockedOut
		{
			get { return _isLockedOut; }
			set { _isLockedOut = value; }
		}
		public string PasswordQuestion
		{
			get { return _passwordQuestion; }
			set { _passwordQuestion = value; }
		}
		public string PasswordQuestionAnswer
		{
			get { return _passwordQuestionAnswer; }
			set { _passwordQuestionAnswer = value; }
		}
		#endregion

		#region User Properties
		public string Description
		{
			get { return this._description; }
			set { this._description = value; }
		}
		public string EMail
		{
			get { return this._eMail; }
			set { this._eMail = value; }
		}
		public string ExternalId
		{
			get { return this._externalId; }
			set { this._externalId = value; }
		}
		public string ExternalSource
		{
			get { return this._externalSource; }
			set { this._externalSource = value; }
		}
		public string FirstName
		{
			get { return this._firstName; }
			set { this._firstName = value; }
		}
		public string LastName
		{
			get { return this._lastName; }
			set { this._lastName = value; }
		}
		public bool MustChangePassword
		{
			get { return this._mustChangePassword; }
			set { this._mustChangePassword = value; }
		}
		public string Password
		{
			get { return this._password; }
			set { this._password = value; }
		}
		public DateTime PasswordExpires
		{
			get { return this._passwordExpires; }
			set { this._passwordExpires = value; }
		}
		public DateTime Created
		{
			get { return this._created; }
			set { this._created = value; }
		}
		public DateTime LastLoginDate
		{
			get { return this._lastLoginDate; }
			set { this._lastLoginDate = value; }
		}
		public DateTime LastPasswordChangeDate
		{
			get { return this._lastPasswordChangeDate; }
			set { this._lastPasswordChangeDate = value; }
		}
		public bool PasswordNeverExpires
		{
			get { return this._passwordNeverExpires; }
			set { this._passwordNeverExpires = value; }
		}
		public bool System
		{
			get { return this._system; }
			set { this._system = value; }
		}
		# endregion

		/// <summary>
		/// Visibility property of the user account 
		/// </summary>
		public BRIXVisibilityEnum Visibility 
		{
			get { return this._visibility; }
			set { this._visibility = value; }
		}

		public byte[] TimeStamp
		{
			get { return this._timeStamp; }
			set { this._timeStamp = value; }
		}
		public Guid OID
		{
			get { return this._oid; }
			set { this._oid = value; }
		}
		public string UID
		{
			get { return this._uid; }
			set { this._uid = value; }
		}

		public DateTime Expires
		{
			get {return _expires;}
			set {_expires = value;}
		}

		/// <summary>
		/// True whenever Expires holds any value other than DateTime.MinValue, such as an expiry
		/// read from a row or reader; the default MinValue means no expiry.
		/// </summary>
		public bool IsTemporary
		{
			get
			{
				if (this.Expires.Equals(DateTime.MinValue))
					return false;
				else return true;
			}
		}


		#endregion

	}
}
