namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Gives access to the user information used for authentication.
	/// </summary>
	public interface IAuthenticationInfo
	{
		/// <summary>
		/// Unlike IUserInfoAuthentication.UserInfo, this is settable, so the whole instance can be
		/// replaced.
		/// </summary>
		IUserInfo UserInfo { get; set; }
	}
}
