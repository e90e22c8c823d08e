namespace GALDALOR.BRIX.Explorer.Preferences {
	/// <summary>
	/// Preference values read and written per scope and key, kept until Save.
	/// </summary>
	public interface IPreferences {
		bool IgnoreSave { get; set; }
		T Get<T>(string scope, string key, T defaultValue);
		void Set<T>(string scope, string key, T value);
		void Save();
	}
}
