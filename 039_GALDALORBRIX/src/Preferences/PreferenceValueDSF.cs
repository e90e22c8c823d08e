using System;
using System.Collections;
using System.Data;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Preferences {
	/// <summary>
	/// A Db Support Library for manipulating PreferenceValues.
	/// </summary>
	public static class PreferenceValueDSF {
		/// <summary>
		/// Validates that a PreferenceValue row has been correctly constructed.
		/// </summary>
		/// <param name="dr">The PreferenceValue to validate.</param>
		public static void Validate(
			PreferencesDataSet.CPreferenceValue dr) {
			BxAssert.Assert(
				dr != null,
				"dr == null");
		}

		private static string
		Truncate(
			string s,
			int len) {
			// A length of -1 means the column has no maximum, so the string is kept whole. Strings
			// shorter than the limit are returned as they are, so Substring is only called when it
			// can cut, e.g. "abcdef" with len 4 becomes "abcd".
			if (len == -1 || s.Length < len)
				return s;
			else
				return s.Substring(0, len);
		}

		/// <summary>
		/// Construct a new preference value.
		/// </summary>
		/// <param name="ds">The PreferencesDataSet.</param>
		/// <param name="C_UID">The client updating this row.</param>
		/// <param name="mValue">The current value of preference</param>
		/// <param name="preference">The preference to hang the value off.</param>
		/// <returns>A new preference value.</returns>
		public static PreferencesDataSet.CPreferenceValue
		CreatePreferenceValue(
			PreferencesDataSet ds,
			string C_UID,
			string mValue,
			string mDisplayValue,
			PreferencesDataSet.CPreference preference) {
			PreferencesDataSet.CPreferenceValue
				CPreferenceValue = ds.CPreferenceValueTable.NewCPreferenceValue();
			// MaxLength is read from the schema so that the value fits the column instead of
			// failing when assigned; -1 leaves it untouched in Truncate.
			int valueLength = ds.CPreferenceValueTable.Columns["mValue"].MaxLength;
			int displayValueLength = ds.CPreferenceValueTable.Columns["mDisplayValue"].MaxLength;

			CPreferenceValue.BeginEdit();
			CPreferenceValue.C_OID = Guid.NewGuid();
			CPreferenceValue.C_UID = C_UID;
			CPreferenceValue.mValue = Truncate(mValue, valueLength);
			CPreferenceValue.mDisplayValue = Truncate(mDisplayValue, displayValueLength);
			// This shifts the existing history and may delete its oldest entry, so it has to run
			// before the new row is added, or the new row would be shifted and counted too.
			PrependToHistory(preference, CPreferenceValue);
			CPreferenceValue.EndEdit();

			Validate(CPreferenceValue);
			ds.CPreferenceValueTable.AddCPreferenceValue(CPreferenceValue);

			return CPreferenceValue;
		}

		private static void
		PrependToHistory(
			PreferencesDataSet.CPreference preference,
			PreferencesDataSet.CPreferenceValue newPreferenceValue) {
			// cut off any old history elements
			PreferencesDataSet.CPreferenceValue oldestPreferenceValue = null;
			foreach (PreferencesDataSet.CPreferenceValue preferenceValue
				in preference.rCPreferenceValueSet()) {
				// Every existing value moves back one place to free order 0 for the new value.
				// With orders 0,1,2 they become 1,2,3.
				preferenceValue.mOrder++;

				if (oldestPreferenceValue == null ||
					preferenceValue.mOrder > oldestPreferenceValue.mOrder)
					oldestPreferenceValue = preferenceValue;
			}

			// The count still includes the row about to be deleted, so with mHistoryLength 3 and
			// three existing values the oldest goes and the new one brings the total back to 3.
			// With no existing values, oldestPreferenceValue stays null and nothing is deleted.
			if (preference.rCPreferenceValueSet().Length >= preference.mHistoryLength &&
				oldestPreferenceValue != null)
				oldestPreferenceValue.Delete();

			// Order 0 marks the current value; GetCurrentValue and GetPreferenceValuesInOrder both
			// rely on it being the lowest order.
			newPreferenceValue.mOrder = 0;
			newPreferenceValue.rCPreference = preference;
		}

		/// <summary>
		/// Finds the preference value with the given value in the preference
		/// and returns null if not found.
		/// </summary>
		/// <param name="preference">The preference to search in.  The exact
		///		DataSet is not determined since we have the specific
		///		PreferenceGUID.</param>
		/// <param name="val">The value to search for.</param>
		/// <returns>The PreferenceValue</returns>
		public static PreferencesDataSet.CPreferenceValue
		GetByValue(
			PreferencesDataSet.CPreference preference,
			string val) {
			foreach (PreferencesDataSet.CPreferenceValue preferenceValue
				in preference.rCPreferenceValueSet()) {
				// This is an exact, case-sensitive match, so values differing only in case are
				// stored as separate history entries.
				if (preferenceValue.mValue == val)
					return preferenceValue;
			}

			return null;
		}

		/// <summary>
		/// Finds the current value for the contextProperty in the preference.  Finds
		/// the first PreferenceValue.Order first and returns null if not found.
		/// </summary>
		/// <param name="preference">The preference to search in.  The exact
		///		DataSet is not determined since we have the specific
		///		PreferenceGUID.</param>
		/// <returns>The PreferenceValue</returns>
		public static PreferencesDataSet.CPreferenceValue
		GetCurrentValue(
			PreferencesDataSet.CPreference preference) {
			if (preference == null)
				return null;
			else {
				PreferencesDataSet.CPreferenceValue currentPreferenceValue = null;
				foreach (PreferencesDataSet.CPreferenceValue preferenceValue
					in preference.rCPreferenceValueSet()) {
					// The lowest mOrder wins, so the result is still correct if the orders have
					// gaps. A preference with no values gives null.
					if (currentPreferenceValue == null ||
						preferenceValue.mOrder < currentPreferenceValue.mOrder)
						currentPreferenceValue = preferenceValue;
				}
				return currentPreferenceValue;
			}
		}

		/// <summary>
		/// Finds all preferenceValues for the preference and returns the value.
		/// </summary>
		/// <param name="preference">The preference to search in.  The exact
		///		DataSet is not determined since we have the specific
		///		PreferenceGUID.</param>
		/// <returns>An array of values in order with the most current first.</returns>
		public static PreferencesDataSet.CPreferenceValue[]
		GetPreferenceValuesInOrder(
			PreferencesDataSet.CPreference preference) {
			SortedList sortedList = new SortedList();

			foreach (PreferencesDataSet.CPreferenceValue c
				in preference.rCPreferenceValueSet()) {
				// SortedList keys must be unique, so two values sharing an order mean the history
				// is inconsistent, and this stops with both values named instead of losing one.
				if (sortedList.ContainsKey(c.mOrder)) {
					PreferencesDataSet.CPreferenceValue other =
						sortedList[c.mOrder] as PreferencesDataSet.CPreferenceValue;
					throw new InvalidOperationException(
						"There are multiple preferenceValues with order = " +
						c.mOrder + " (" +
						c.mValue + " {" + c.C_OID + "} and " +
						other.mValue + " {" + other.C_OID + "}).");
				}
				sortedList.Add(c.mOrder, c);
			}

			PreferencesDataSet.CPreferenceValue[] values =
				new PreferencesDataSet.CPreferenceValue[sortedList.Count];
			// SortedList orders by key, so the array runs from order 0, the current value, upward
			// to the oldest.
			sortedList.Values.CopyTo(values, 0);

			return values;
		}

		/// <summary>
		/// Updates a preferenceValue in the history stack by putting it to the front.
		/// </summary>
		/// <param name="preference">The preference to work with.</param>
		/// <param name="contextProperty">The preference value to set on the preference.</param>
		/// <param name="C_UID">The user.</param>
		/// <returns>True if preference value was updated in the stack, false if it was
		///		already first.</returns>
		public static bool
		SetPreferenceValue(
			PreferencesDataSet.CPreference preference,
			ContextProperty contextProperty,
			string C_UID) {
			bool changed = false;

			PreferencesDataSet ds = preference.Table.DataSet as PreferencesDataSet;
			int historyLength = preference.mHistoryLength;
			// historyLength and historyLengthMin are worked out here, but the trimming itself
			// happens in PrependToHistory, which uses preference.mHistoryLength.
			int historyLengthMin = historyLength > 1 ? historyLength : 1;

			// demote old history if necessary
			PreferencesDataSet.CPreferenceValue
				preferenceValue = GetByValue(preference, contextProperty.ValueAsString);

			if (preferenceValue != null) {
				// A value already at order 0 is current, so its order is left as is. Otherwise
				// only the values ahead of it move back by one, so the orders stay contiguous:
				// moving order 2 to the front turns 0,1,2 into 1,2,0.
				if (preferenceValue.mOrder != 0) {
					foreach (PreferencesDataSet.CPreferenceValue value
						in preference.rCPreferenceValueSet()) {
						if (value.mOrder < preferenceValue.mOrder)
							value.mOrder++;
					}
					preferenceValue.mOrder = 0;
					changed = true;
				}

				if (contextProperty.HasDisplayValue &&
					preferenceValue.mDisplayValue != Truncate(contextProperty.DisplayValue, ds.CPreferenceValueTable.Columns["mDisplayValue"].MaxLength)) {
					int displayValueLength = ds.CPreferenceValueTable.Columns["mDisplayValue"].MaxLength;
					preferenceValue.mDisplayValue = Truncate(contextProperty.DisplayValue, displayValueLength);
					changed = true;
				}
			}
			else {
				string displayValue = string.Empty;
				if (contextProperty.HasDisplayValue)
					displayValue = contextProperty.DisplayValue;

				// A new value goes to the front through PrependToHistory, which may evict the
				// oldest entry.
				PreferenceValueDSF.CreatePreferenceValue(
					ds,
					C_UID,
					contextProperty.ValueAsString,
					displayValue,
					preference);
				changed = true;
			}

			return changed;
		}

		/// <summary>
		/// Creates a context propery from a preference and preferenceValue.
		/// </summary>
		/// <param name="preference">The preference to create the type from,
		///		and to use to initialize from.</param>
		/// <param name="preferenceValue">The preferenceValue to use for initialization.</param>
		/// <returns>A new context property.</returns>
		public static ContextProperty
		CreateContextProperty(
			PreferencesDataSet.CPreference preference,
			PreferencesDataSet.CPreferenceValue preferenceValue) {
			// The value has to belong to the preference, because its key and type come from the
			// preference.
			BxAssert.ArgExpression(preference == preferenceValue.rCPreference,
				"preferenceValue", "Preference value must belong to preference.");
			PropertyType type = PropertyType.String;
			// An empty mType falls back to String.
			if (preference.mType.Length > 0)
				type = ContextProperty.GetTypeFromName(preference.mType);

			ContextProperty contextProperty = null;
			// An empty stored value builds a property with no value, so it does not come back as
			// an empty string.
			if (preferenceValue.mValue != string.Empty)
				contextProperty = new ContextProperty(preference.mKey, preferenceValue.mValue, type);
			else
				contextProperty = new ContextProperty(preference.mKey, type);
			if (preferenceValue.mDisplayValue != string.Empty)
				contextProperty.DisplayValue = preferenceValue.mDisplayValue;

			return contextProperty;
		}

		/// <summary>
		/// Creates an array of context properties from a preference history.
		/// </summary>
		/// <param name="preference">The preference to create contextProperties
		///		for.</param>
		/// <returns>An array of context properties.</returns>
		public static ContextProperty[]
		CreateContextPropertyHistory(
			PreferencesDataSet.CPreference preference) {
			PreferencesDataSet.CPreferenceValue[]
				preferenceValues = GetPreferenceValuesInOrder(preference);
			ContextProperty[] preferences = new ContextProperty[preferenceValues.Length];

			int i = 0;
			foreach (PreferencesDataSet.CPreferenceValue preferenceValue
				in preferenceValues)
				preferences[i++] = CreateContextProperty(preference, preferenceValue);

			return preferences;
		}
	}
}
