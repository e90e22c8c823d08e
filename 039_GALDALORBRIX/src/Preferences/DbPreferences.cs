using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Preferences {
	/// <summary>
	/// DbPreferences is a dataset-backed implementation of the IPreferences interface
	/// intended for database persistence.
	/// </summary>
	public class DbPreferences : PreferencesBase {
		public DbPreferences(
			string preferenceSetName,
			string userName)
			: base(preferenceSetName, userName) {
		}

		/// <summary>
		/// Loading and saving are empty, so this class holds its data only in memory.
		/// </summary>
		public void
		LoadFromDb() {
		}

		public void
		SaveToDb() {
		}
	}
}
