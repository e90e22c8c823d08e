using System;
using System.Collections;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Preferences
{
  /// <summary>
  /// Provides methods for manipulating the Preference dataset.
  /// </summary>
  public static class PreferenceDSF
  {
    /// <summary>
    /// Check to see if the preference is a valid preference to add to the Preference dataset.
    /// </summary>
    /// <param name="dr">The Preference row to check.</param>
    public static void Validate(PreferencesDataSet.CPreference dr)
    {
      // Only a null row is rejected; field values are not checked here.
      BxAssert.Assert(dr != null, "dr == null");
    }

    /// <summary>
    /// Create a new Preference to add to the dataset.
    /// </summary>
    /// <param name="ds">The dataset to add teh Preference to.</param>
    /// <param name="C_UID">The globally unique ID of the preference.</param>
    /// <param name="mPreferenceSetName">The name of the preference set.</param>
    /// <param name="mOwnerId">The ownerId of the preference set.</param>
    /// <param name="mKey">The key of the preference.</param>
    /// <param name="mType">The data-type of the preference.</param>
    /// <param name="mHistoryLength">The length of the preference history.</param>
    /// <returns>Returns the new Preference row.</returns>
    public static PreferencesDataSet.CPreference CreatePreference(PreferencesDataSet ds, string C_UID, 
      string mPreferenceSetName, string mOwnerId, string mKey, string mType, int mHistoryLength,
      PreferencesDataSet.CUser user)
    {
      // The row is created from the table but is not attached to it until AddCPreference below.
      PreferencesDataSet.CPreference dr = ds.CPreferenceTable.NewCPreference();
      dr.BeginEdit();
      // Each new row gets a fresh object ID, so calling this twice with the same arguments adds
      // two distinct rows.
      dr.C_OID               = Guid.NewGuid();
      dr.C_UID               = C_UID;
      dr.mPreferenceSetName  = mPreferenceSetName;
      dr.mOwnerId            = mOwnerId;
      dr.mKey                = mKey;
      dr.mType               = mType;
      dr.mHistoryLength      = mHistoryLength;
      // Sets the parent user relation; the row is tied to this CUser inside the same dataset.
      dr.rCUser              = user;
      // EndEdit before Validate and Add, so the row is complete when it is checked and inserted.
      dr.EndEdit();
      Validate(dr);
      // No duplicate check is made; FindPreference returns only the first row matching set name,
      // owner and key.
      ds.CPreferenceTable.AddCPreference(dr);

      return dr;
    }

    /// <summary>
    /// Find a preference in the dataset.
    /// </summary>
    /// <param name="ds">The dataset to search.</param>
    /// <param name="preferenceSetName">The name of the preference set.</param>
    /// <param name="ownerId">The ownerId of the preference set.</param>
    /// <param name="key">The key of the preference.</param>
    /// <returns>Returns the preference row, or null if the preference row isn't found.</returns>
    public static PreferencesDataSet.CPreference FindPreference(PreferencesDataSet ds,
      string preferenceSetName, string ownerId, string key)
    {
      // Don't use the Find(Object[] keys) because it appears to have a bug with DateTime fields.
      foreach (PreferencesDataSet.CPreference cpref in ds.CPreferenceTable)
      {
        // String comparison is ordinal and case-sensitive; a null argument matches only a null
        // field.
        if (cpref.mPreferenceSetName != preferenceSetName)
          continue;
        if (cpref.mOwnerId != ownerId)
          continue;
        if (cpref.mKey != key)
          continue;
        // First match in table order wins.
        return cpref;
      }
      // Null when no row has this set name, owner and key, including when the table is empty.
      return null;
    }

    /// <summary>
    /// Get the preferences of a specific preference set and user.
    /// </summary>
    /// <param name="ds">The dataset to search.</param>
    /// <param name="preferenceSetName">The name of the preference set.</param>
    /// <param name="ownerId">The ownerId of the preference set.</param>
    /// <returns>Returns the preferences of the preference set.</returns>
    public static PreferencesDataSet.CPreference[] GetPreferences(PreferencesDataSet ds,
      string preferenceSetName, string ownerId)
    {
      // Rows are collected in table order; the result is an empty array, never null, when nothing
      // matches.
      ArrayList rows = new ArrayList();
      foreach (PreferencesDataSet.CPreference cpref in ds.CPreferenceTable)
      {
        if (cpref.mPreferenceSetName != preferenceSetName)
          continue;
        if (cpref.mOwnerId != ownerId)
          continue;
        rows.Add(cpref);
      }
      // The typed ToArray overload is needed so the result can be cast to CPreference[].
      return (PreferencesDataSet.CPreference[])rows.ToArray(typeof(PreferencesDataSet.CPreference));
    }

    /// <summary>
    /// Create a ContextProperty that represents the Preference using the current (most recent) value.
    /// </summary>
    /// <param name="preference">The Preference to create the ContextProperty from.</param>
    /// <returns>Returns the ContextProperty.</returns>
    public static ContextProperty CreateContextProperty(PreferencesDataSet.CPreference preference)
    {
      // The preference's current value decides the property; with no value the property is built
      // from the key and type alone.
      PreferencesDataSet.CPreferenceValue value = PreferenceValueDSF.GetCurrentValue(preference);
      ContextProperty prop = null;
      if (value != null)
      {
        prop = PreferenceValueDSF.CreateContextProperty(preference, value);
      }
      else
      {
        // There is not value, so use the type and defualt value.
        PropertyType type = PropertyType.String;
        // The type name is parsed only when it is non-empty, so an empty mType never reaches
        // GetTypeFromName.
        if (preference.mType.Length > 0)
          type = ContextProperty.GetTypeFromName(preference.mType);
        // No value is assigned here, so the property keeps the default for its type.
        prop = new ContextProperty(preference.mKey, type);
      }
      return prop;
    }

    /// <summary>
    /// Create a ContextPropertyCollection from a Preference Set using current (most recent) values.
    /// </summary>
    /// <param name="ds">The Preference dataset to pull the Preference Set from.</param>
    /// <param name="preferenceSetName">The preference set name.</param>
    /// <param name="ownerId">The owner ID of the preference.</param>
    /// <returns>Returns a ConextPropertyCollection that represents the current preference set.</returns>
    public static ContextPropertyCollection CreateContextProperties(PreferencesDataSet ds,
      string preferenceSetName, string ownerId)
    {
      PreferencesDataSet.CPreference[] prefs = GetPreferences(ds, preferenceSetName, ownerId);
      // Capacity is preset to the match count, for example 3 matching preferences give capacity 3.
      ContextPropertyCollection props = new ContextPropertyCollection(prefs.Length);
      // Properties are added in the same order as GetPreferences returns the rows.
      foreach (PreferencesDataSet.CPreference cpref in prefs)
      {
        props.Add(CreateContextProperty(cpref));
      }
      return props;
    }
  }
}
