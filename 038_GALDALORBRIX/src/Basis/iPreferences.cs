namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Callback, to provide preference events to client code.
	/// </summary>
	public delegate void PreferenceEventHandler(IPreferences sender, PreferenceEventArgs e);

	/// <summary>
	/// User GUI-related preferences functionality are exposed with this interface.
	/// Used for user preferences and service settings (later).
	/// Behaviour depends on the instance: DataSet or Offline= based: DataSetPreferences,
	/// Service (online)-based: ServicePreferences.
	/// </summary>
	public interface IPreferences 
	{

		/// <summary>
		/// Will fire if a preference (set/changed - not add new/remove) is carried out successfully.
		/// </summary>
		event PreferenceEventHandler PreferenceChanged;


		/// <summary>
		/// Will fire if a preference is removed successfully.
		/// </summary>
		event PreferenceEventHandler PreferenceDeleted;

		/// <summary>
		/// Is a named preference present in this Preferences section?
		/// </summary>
		/// <param name="ownerId"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		bool ContainsPreference(string ownerId, string key);

		/// <summary>
		/// Retrieve the preferences by key, in a ContextProperty object
		/// </summary>
		/// <param name="ownerId"></param>
		/// <param name="key"></param>
		/// <returns>null if no such preference existsq</returns>
		ContextProperty GetPreference(string ownerId, string key);

		/// <summary>
		/// Set my preferences
		/// Keeps a number of previous values (based on "HistoryElements" configuration tag) if
		/// the name ends with _history
		/// </summary>
		/// <param name="ownerId">userId of the preferences owner</param>
		/// <param name="contextProperty">Context Property with name/value to set</param>		
		/// <param name="historyLength">How many history elements to keep for this particular preference</param>
		/// <returns>true if it worked</returns>
		bool AddPreference(string ownerId, ContextProperty contextProperty, int historyLength);

		// remove preferences
		/// <summary>
		/// Delete a named preference and its entire history.
		/// </summary>
		/// <param name="ownerId">Specify what to be deleted by ownerId.key</param>
		/// <param name="key">Specify what to be deleted by ownerId.key -combo</param>
		/// <returns></returns>
		bool DeletePreference(string ownerId, string key);

		/// <summary>
		/// Set the value of a preference - creates a new one if it does not already exist.
		/// Note that you cannot change the type of a preference from a non-string one into another.
		/// If you want to do so you have to remove it and add a new one.
		/// </summary>
		/// <param name="ownerId">userId of the preferences owner</param>
		/// <param name="contextProperty">Context Property with name/value to set</param>		
		/// <param name="historyLength">How many history elements to keep for this particular preference</param>
		/// <returns></returns>
		bool SetPreferenceValue(string ownerId, ContextProperty contextProperty, int historyLength);

		/// <summary>
		/// get all previous values of a key ( = P1_history, P1_history1 etc.) - names.
		/// </summary>
		/// <param name="ownerId">userId of the preferences user</param>
		/// <param name="key">key/name of preference to get history elements of</param>
		/// <returns>null if no</returns>
		ContextProperty[] GetPreferenceHistory(string ownerId, string key);
		
		/// <summary>
		/// Get the complete DataSet describing preferences of a certain user in all categories.
		/// </summary>
		/// <param name="ownerId">the userId</param>
		/// <returns>Returns ContextPropertyCollection of the preferences using the name attribute
		/// (which could contain a dot and then the category in which it is alocated)</returns>
		ContextPropertyCollection GetPreferences(string ownerId);
	}
}
