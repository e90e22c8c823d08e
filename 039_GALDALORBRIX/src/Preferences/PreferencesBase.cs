using System;
using System.Data;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Preferences {
	/// <summary>
	/// Preferences is a dataset-backed implementation of the IPreferences interface
	/// for accessing the Preference*DSF data access classes.
	/// </summary>
	/// <remarks>
	/// To create a new preference set, derive a new class from this class and add
	/// methods that handle the persistence of the underlying data structure.
	/// </remarks>
	public class PreferencesBase : IPreferences {
		private string _preferenceSetName;
		private string _userName;
		private PreferencesDataSet _ds;
		private PreferencesDataSet.CUser _user;

		protected PreferencesBase(
			string preferenceSetName,
			string userName) {
			_preferenceSetName = preferenceSetName;
			_userName = userName;
		}

		/// <summary>
		/// The name of the preference set.
		/// </summary>
		public string PreferenceSetName {
			get { return _preferenceSetName; }
		}

		/// <summary>
		/// The name of the user.
		/// </summary>
		public string UserName {
			get { return _userName; }
		}

		protected PreferencesDataSet DataSet {
			get { return _ds; }
			set { _ds = value; }
		}

		protected PreferencesDataSet.CUser User {
			get { return _user; }
			set { _user = value; }
		}

		//
		// IPreferences
		//


		/// <summary>
		/// Occurrs when a preference value is changed.
		/// </summary>
		public event PreferenceEventHandler PreferenceChanged;

		/// <summary>
		/// Occurrs when a preference value is deleted.
		/// </summary>
		public event PreferenceEventHandler PreferenceDeleted;


		/// <summary>
		/// Determines if the specified preference is in the Preferences list.
		/// </summary>
		/// <param name="ownerId">The owner of the context preference.</param>
		/// <param name="key">The key for the preference.</param>
		/// <returns>True if the preference exists, otherwise false.</returns>
		public bool
		ContainsPreference(
			string ownerId,
			string key) {
			// Each lookup is scoped to this preference set and owner, so the same key can exist
			// separately per owner.
			PreferencesDataSet.CPreference preference =
				PreferenceDSF.FindPreference(_ds, _preferenceSetName, ownerId, key);
			return preference != null;
		}

		/// <summary>
		/// GetPreference
		/// </summary>
		/// <param name="ownerId">The owner of the context preference.</param>
		/// <param name="key">The key for the preference.</param>
		/// <returns>The ContextPreference for the given key, or null if the preference
		///		has not yet been recorded.</returns>
		public ContextProperty
		GetPreference(
			string ownerId,
			string key) {
			PreferencesDataSet.CPreference preference =
				PreferenceDSF.FindPreference(_ds, _preferenceSetName, ownerId, key);
			if (preference != null)
				return PreferenceDSF.CreateContextProperty(preference);
			else
				return null;
		}

		/// <summary>
		/// An internal change to the preference for a value that doesn't yet exist.  This
		/// handles updating both the preferences and the preference value objects to reflect
		/// changes.
		/// </summary>
		/// <param name="ownerId">The owner of the context preference.</param>
		/// <param name="contextProperty">The updated ContextPreference.</param>
		/// <param name="historyLength">The maximum length of the preference history.</param>
		/// <returns>True if the preference was added, otherwise false.</returns>
		public bool
		AddPreference(
			string ownerId,
			ContextProperty contextProperty,
			int historyLength) {
			bool added = SetPreferenceValueInternal(ownerId, contextProperty, historyLength);
			// The event fires only when the dataset actually changed. Setting the value that is
			// already current raises nothing.
			if (added)
				OnPreferenceChanged(ownerId, contextProperty.Key);
			return added;
		}

		/// <summary>
		/// Deletes the given preference.
		/// </summary>
		/// <param name="ownerId">The owner of the context preference.</param>
		/// <param name="key">The key for the preference to delete.</param>
		/// <returns>True if the preference was deleted, false otherwise.</returns>
		public bool
		DeletePreference(
			string ownerId,
			string key) {
			bool deleted = false;

			PreferencesDataSet.CPreference preference =
				PreferenceDSF.FindPreference(_ds, _preferenceSetName, ownerId, key);
			if (preference != null) {
				// The value rows are deleted before their parent preference, so no child row is
				// left pointing at a deleted preference.
				foreach (
					PreferencesDataSet.CPreferenceValue preferenceValue in
					preference.rCPreferenceValueSet())
					preferenceValue.Delete();
				preference.Delete();
				deleted = true;
			}

			// The event fires only when a preference existed, so deleting an unknown key is
			// silent.
			if (deleted)
				OnPreferenceDeleted(ownerId, key);

			return deleted;
		}

		/// <summary>
		/// SetPreferenceValue is used to set a new preference from code.
		/// </summary>
		/// <param name="ownerId">The owner of the context preference.</param>
		/// <param name="contextProperty">The context perpoerty to use.</param>
		/// <param name="historyLength">The desired history length.</param>
		/// <returns>True if the preference was set, test if the preference
		///		wasn't already the valu you passed in.</returns>
		public bool
		SetPreferenceValue(
			string ownerId,
			ContextProperty contextProperty,
			int historyLength) {
			bool setOk = SetPreferenceValueInternal(ownerId, contextProperty, historyLength);
			if (setOk)
				OnPreferenceChanged(ownerId, contextProperty.Key);
			return setOk;
		}

		/// <summary>
		/// Gets the history of a preference.
		/// </summary>
		/// <param name="ownerId">The owner of the context preference.</param>
		/// <param name="key">The key of the preference.</param>
		/// <returns>An array of preferences, starting with the most current.</returns>
		public ContextProperty[]
		GetPreferenceHistory(
			string ownerId,
			string key) {
			PreferencesDataSet.CPreference preference =
				PreferenceDSF.FindPreference(_ds, _preferenceSetName, ownerId, key);
			if (preference == null)
				return null;
			else
				return PreferenceValueDSF.CreateContextPropertyHistory(preference);
		}

		/// <summary>
		/// Gets all the preferences tied to the specific owner.
		/// </summary>
		/// <param name="ownerId">The owner of the context perferences.</param>
		/// <returns>An array of the latest values for each preference.</returns>
		public ContextPropertyCollection
		GetPreferences(
			string ownerId) {
			return PreferenceDSF.CreateContextProperties(_ds, _preferenceSetName, ownerId);
		}

		/// <summary>
		/// Fires the updated event.
		/// </summary>
		/// <param name="ownerId">The owner of the context property.</param>
		/// <param name="key">The context property key that was updated.</param>
		protected void OnPreferenceChanged(string ownerId, string key) {
			// The handler is tested for null first, since raising an event with no subscribers
			// would throw.
			if (PreferenceChanged != null)
				PreferenceChanged(this, new PreferenceEventArgs(ownerId, key));
		}

		/// <summary>
		/// Fires the deleted event.
		/// </summary>
		/// <param name="ownerId">The owner of the context property.</param>
		/// <param name="key">The context property key that was deleted.</param>
		protected void OnPreferenceDeleted(string ownerId, string key) {
			if (PreferenceDeleted != null)
				PreferenceDeleted(this, new PreferenceEventArgs(ownerId, key));
		}

		private bool
		SetPreferenceValueInternal(
			string ownerId,
			ContextProperty contextProperty,
			int historyLength) {
			bool changed = false;

			PreferencesDataSet.CPreference preference =
				PreferenceDSF.FindPreference(_ds, _preferenceSetName, ownerId, contextProperty.Key);

			if (preference != null) {
				PropertyType propertyType =
					ContextProperty.GetTypeFromName(preference.mType);
				// A stored preference of another type is dropped together with its whole history,
				// so the old values cannot be read back as the new type. This also raises
				// PreferenceDeleted.
				if (contextProperty.Type != propertyType) {
					// property types do not mix, delete preference if already defined
					DeletePreference(ownerId, contextProperty.Key);
					preference = null;
				}
			}

			if (preference == null) {
				// No preference is created for a null or empty value, so a first set with an empty
				// value returns false and stores nothing.
				if (contextProperty.Value != null &&
					!contextProperty.IsValueEmpty()) {
					preference =
						PreferenceDSF.CreatePreference(
							_ds,
							_userName,
							_preferenceSetName,
							ownerId,
							contextProperty.Key,
							contextProperty.TypeId,
							historyLength,
							_user);
					changed = true;
				}
			}
			// This runs for both found and newly created preferences, so a new preference receives
			// its first value here.
			if (preference != null) {
				if (PreferenceValueDSF.SetPreferenceValue(
					preference, contextProperty, _userName))
					changed = true;
			}

			return changed;
		}
	}
}
