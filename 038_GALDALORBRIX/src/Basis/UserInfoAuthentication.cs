namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Holds the application's identity provider; null until the application sets one.
	/// </summary>
	public static class UserInfoAuthentication
	{
		public static IUserInfoAuthentication Instance { get; set; }
	}
}
