using System;
using System.Runtime.Remoting.Messaging;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Password and Ticket sit beside the names, so every implementation holds these credentials
	/// together with the identity.
	/// </summary>
	public interface IUserInfo 
	{
		string UserName { get; set; }
		string FullName { get; set; }
		string UserDomainName { get; set; }
		string Password { get; set; }
		string Ticket { get; set; }

		/// <summary>
		/// Values flow from source into the instance this is called on.
		/// </summary>
		void CopyUserInfo(IUserInfo source);
	}

	public interface IUserInfoAuthentication 
	{
		/// <summary>
		/// Reference, read-only to the UserInfo instance.
		/// </summary>
		IUserInfo UserInfo {
			// There is only a getter, so callers cannot swap the instance, but IUserInfo's setters
			// still let them change its fields.
			get;
		}

		/// <summary>
		/// Ticket expiration date
		/// </summary>
		DateTime TicketExpires {
			// The expiry has no fixed time zone here. Implementers and callers must agree on
			// whether it is local time or UTC before comparing it with the current time.
			get;
		}


		/// <summary>
		/// Set the user's login ticket
		/// </summary>
		/// <param name="ticket"></param>
		/// <param name="ticketExpires"></param>
		void SetLatestTicket(string ticket, DateTime ticketExpires);

		
		/// <summary>
		/// Reference to the SecurityAuth instance
		/// </summary>
		ISecurityAuth SecurityAuth {
			// ISecurityAuth is marked [Obsolete] without the error flag. This member therefore
			// compiles with a warning rather than breaking the build, and any implementer of this
			// interface must still supply it.
			get;
		}
		
		event EventHandler<TicketChangedEventArgs> LatestTicketChanged;
	}
  
	/// <summary>
	/// SecurityAuth is responsible for authenticating users and holding data used by this serivce.
	/// </summary>
	[Obsolete]
	public interface ISecurityAuth 
	{
		/// <summary>
		/// Change password for specified user in specified domain. A random password is generated and encrypted
		/// if the encrypt parameter is set to true. 
		/// </summary>
		/// <param name="userName">Username</param>
		/// <param name="domain">Domain</param>
		/// <param name="oldPassword">The old password</param>
		/// <param name="newPassword">The new password</param>
		/// <param name="encrypt">Set to true if the password should be encrypted in database</param>
		void ChangePassword ( string userName, string domain, string oldPassword, string newPassword, bool encrypt );

		/// <summary>
		/// Log the user in via this service (mostly used with .NET Remoting).
		/// </summary>
		/// <param name="userName">Username (w/o domain)</param>
		/// <param name="password">The user's password</param>
		/// <returns>true if the user's credentials were legit</returns>
		bool LogIn(string userName, string password);

		/// <summary>
		/// Log the user in
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="sessionId">out, control output parameter</param>
		/// <returns></returns>
		bool LogInWithSession(string userName, string password, out Guid sessionId);

		/// <summary>
		/// Log the user in specifying a session to be kept, needed e.g. for SOAP
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="sessionId"></param>
		/// <returns></returns>
		bool LogInWithFixedSession(string userName, string password, Guid sessionId);


		/// <summary>
		/// Verify that the user is a valid login user
		/// </summary>
		/// <param name="userName"></param>
		/// <returns></returns>
		UserInfo ValidateUser(string userName);

		/// <summary>
		/// Get information about a user based on his session ID.
		/// This method is used by logged-in SOAP clients.
		/// </summary>
		/// <param name="sessionId">SessionID that identifies the user</param>
		/// <returns>Standard user object for use in all security services.</returns>
		UserInfo ValidateUserFromSession(Guid sessionId);

		/// <summary>Is a certain user member of a certain role?</summary>
		/// <param name="userName">a user of this service</param>
		/// <param name="roleAlias">specific role the user needs to have</param>
		/// <returns></returns>
		bool IsInRole(string userName, string roleAlias);
		

		/// <summary>
		/// &lt;specific role&gt; = a service name especially in other parts of the system, like BTA
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="serviceAlias"></param>
		/// <returns></returns>
		bool HasAccessToService(string userName, string serviceAlias);


		/// <summary>
		/// is a certain role/service active?
		/// </summary>
		/// <param name="serviceAlias"></param>
		/// <returns></returns>
		bool IsService(string serviceAlias);

	}
}
