using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// Custom colours of the explorer skin, read from the application settings as "R,G,B" text.
	/// </summary>
	public static class ExplorerConfiguration
	{
		/// <summary>
		/// A skin's own setting (prefix + key) wins over the plain key; with neither the default is returned.
		/// </summary>
		public static string GetCustomColor(string key, string skinPrefix, string defaultValue)
		{
			if (!string.IsNullOrEmpty(skinPrefix))
			{
				string skinned = BxContext.GetStringValueFromAppSettings(skinPrefix + key, string.Empty);
				if (skinned.Length > 0)
					return skinned;
			}
			return BxContext.GetStringValueFromAppSettings(key, defaultValue);
		}
	}
}
