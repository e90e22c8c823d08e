/*
 * A serialisable holder of user identity and credentials. The default user comes from the
 * LogonUser setting and the process's domain. Every path that sets the user name (the constructor,
 * the UserName setter and CopyUserInfo) runs it through TruncateUserName, so the stored name never
 * exceeds 127 characters.
 */
using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Represents an IUserInfo implementation that can be
	/// serialised and passed through web services calls
	/// for authentication
	/// </summary>
	[Serializable]
	public class UserInfo : IUserInfo
	{
		private String _userName = null;
		private String _userFullName = null;
		private String _userDomainName = null;
		private String _password = null;
		private String _ticket = null;

		public UserInfo()
		{
			// By default, set username to the current user logged on to the box
			_userName = TruncateUserName(BasisCommon.LogonUser);
			_userFullName = _userName;
			_userDomainName = System.Environment.UserDomainName;
		}

		public String UserName
		{
			get
			{
				return this._userName;
			}
			set
			{
				// A null value throws NullReferenceException in TruncateUserName, which reads
				// Length without a null check.
				this._userName = TruncateUserName(value);
			}
		}

		public String FullName
		{
			get
			{
				return this._userFullName;
			}
			set
			{
				this._userFullName = value;
			}
		}

		public String UserDomainName
		{
			get
			{
				return this._userDomainName;
			}
			set
			{
				this._userDomainName = value;
			}
		}

		public String Password
		{
			get
			{
				return this._password;
			}
			set
			{
				this._password = value;
			}
		}

		public String Ticket
		{
			get
			{
				return this._ticket;
			}
			set
			{
				this._ticket = value;
			}
		}
		
		public void CopyUserInfo(IUserInfo source)
		{
			// A null source leaves every field unchanged. Otherwise all five fields are
			// overwritten, including with null password or ticket values.
			if (source == null)
				return;
			this._userName = TruncateUserName(source.UserName);
			this._userFullName = source.FullName;
			this._userDomainName = source.UserDomainName;
			this._password = source.Password;
			this._ticket = source.Ticket;
		}

		/// <summary>
		/// Example: a 130-character name keeps its first 127 characters, and a shorter name is
		/// returned as is.
		/// </summary>
		private String TruncateUserName(String usr)
		{
			// Truncate first 127 characters for username. This is the max length 
			// the security db can handle (nvarachar(127))
			if (usr.Length > 127)
				return usr.Substring(0, 127);
			else
				return usr;
		}
	}
}
