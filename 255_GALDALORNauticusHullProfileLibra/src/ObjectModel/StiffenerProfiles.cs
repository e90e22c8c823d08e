
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
  /// <summary>
  /// Container and a quasi Collection for stiffener profiles
  /// </summary> 
  public class StiffenerProfiles : IEnumerable, IXmlSerializable
  {
    /// <summary>
    /// Only this version string is accepted when reading; ReadXml throws for any other non-empty
    /// version found in a file.
    /// </summary>
    private const string SupportedFileVersion1 = "1.00";

    /// <summary>
    /// List of profiles
    /// </summary>
    private SortedList<IdentificationData, StiffenerProfile> profilesInLibrary = new SortedList<IdentificationData, StiffenerProfile>();

    /// <summary>
    /// Constructor
    /// </summary>
    public StiffenerProfiles()
    {
      // Starts at the supported version so ReadXml can compare a file's version against it and
      // WriteXml always writes a known value.
      FileVersionOfProfileObjects = SupportedFileVersion1;
      ShowSelectedOnly = false;
    }

    /// <summary>
    /// Gets the version number of the serialized file 
    /// </summary>
    /// <remarks>
    /// This property is serialized with the rest of the data. It's useful 
    /// if the file version have changed regarding its reading (not its writing!).
    /// We will check this value during streaming (reading) of the file
    /// </remarks>
    public string FileVersionOfProfileObjects { get; private set; }

    /// <summary>
    /// Gets number of profiles in the library
    /// </summary>
    [XmlIgnore]
    public long Count
    {
      // SortedList.Count is an int, widened here to long.
      get { return profilesInLibrary.Count; }
    }

    /// <summary>
    /// Gets or sets value if show selected profiles only
    /// </summary>
    [XmlIgnore]
    public bool ShowSelectedOnly { get; set; }

    /// <summary>
    /// Clear profile list
    /// </summary>
    public void Clear()
    {
      profilesInLibrary.Clear();
    }

    /// <summary>
    /// Get the item in the library with index number
    /// </summary>
    /// <param name="index">Index number</param>
    /// <returns>Profile</returns>
    public StiffenerProfile Item(int index)
    {
      // An out-of-range or negative index yields null rather than an exception.
      if ((index >= 0) &&
          (profilesInLibrary.Count > index))
      {
        // Values are ordered by the IdentificationData key, so an index means a position in key
        // order, not in insertion order.
        return profilesInLibrary.Values[index];
      }

      return null;
    }

    /// <summary>
    /// Get the item in the library with id
    /// </summary>
    /// <param name="index">Id of profile</param>
    /// <returns>Profile</returns>
    public StiffenerProfile Item(IdentificationData index)
    {
      // return null if no lookup key
      if (index == null)
      {
        return null;
      }

      // The key is rebuilt from dimensions by callers, so lookup depends on IdentificationData
      // comparing by value, not by reference.
      if (profilesInLibrary.ContainsKey(index))
      {
        return profilesInLibrary[index];
      }

      return null;
    }

    /// <summary>
    /// We need an Enumerator to use ForEach loop
    /// </summary>
    /// <returns> Enumerator </returns>
    public IEnumerator GetEnumerator()
    {
      // Enumerates values in key order; changing the list while enumerating makes the enumerator
      // throw.
      return profilesInLibrary.Values.GetEnumerator();
    }

    /// <summary>
    /// Add profile to library
    /// </summary>
    /// <param name="profile">Profile data</param>
    public void AddProfile(StiffenerProfile profile)
    {
      // The key is built from type, code and the four dimensions, so two profiles with identical
      // values get the same key and the second Add throws ArgumentException.
      var id = new IdentificationData(
                profile.ProfileType,
                profile.Dimension.RussianCode,
                profile.Dimension.ProfileHeightInMillimeter,
                profile.Dimension.FlangeWidthInMillimeter,
                profile.Dimension.WebThicknessInMillimeter,
                profile.Dimension.FlangeThicknessInMillimeter);
      // A null profile fails above when its properties are read, before anything is added.
      profilesInLibrary.Add(id, profile);
    }

    /// <summary>
    /// Remove profile from library
    /// </summary>
    /// <param name="profile">Profile data</param>
    /// <returns>True if removed otherwise false</returns>
    public bool RemoveProfile(StiffenerProfile profile)
    {
      if (profile == null)
      {
        return false;
      }

      // The key must be built exactly as in AddProfile, or the profile will not be found and false
      // is returned.
      var id = new IdentificationData(
                profile.ProfileType,
                profile.Dimension.RussianCode,
                profile.Dimension.ProfileHeightInMillimeter,
                profile.Dimension.FlangeWidthInMillimeter,
                profile.Dimension.WebThicknessInMillimeter,
                profile.Dimension.FlangeThicknessInMillimeter);
      return profilesInLibrary.Remove(id);
    }

    /// <summary>
    /// Take profiles matching given category
    /// </summary>
    /// <param name="category">Profile category</param>
    /// <returns>The filtered set</returns>
    public StiffenerProfiles FilterByCategory(ProfileCategory category)
    {
      var filteredCollection = new StiffenerProfiles();

      // The all-profiles category ignores the key category and only applies the ShowSelectedOnly
      // filter.
      if (category == ProfileCategory.AllProfilesCategory)
      {
        // When ShowSelectedOnly is false, every profile passes regardless of its Selection flag.
        foreach (var item in profilesInLibrary.Where(keyPair => !ShowSelectedOnly || keyPair.Value.Selection))
        {
          // The existing key is reused, so the new set is never recomputed from dimensions and
          // shares the same profile objects.
          filteredCollection.AddProfile(item.Key, item.Value);
        }
      }
      else
      {
        foreach (var item in profilesInLibrary.Where(keyPair => keyPair.Key.Category == category))
        {
          // Select profile if requested
          if (!ShowSelectedOnly || item.Value.Selection)
          {
            filteredCollection.AddProfile(item.Key, item.Value);
          }
        }
      }

      return filteredCollection;
    }

    /// <summary>
    /// Take profiles matching type
    /// </summary>
    /// <param name="profileType">CR Profile type</param>
    /// <returns>The filtered set</returns>
    public StiffenerProfiles FilterByType(ProfileType profileType)
    {
      var filteredCollection = new StiffenerProfiles();

      if (profileType == ProfileType.AllProfiles)
      {
        // Place all profiles in filtered collection
        filteredCollection = FilterByCategory(ProfileCategory.AllProfilesCategory);
      }
      else
      {
        foreach (var item in profilesInLibrary.Where(keyPair => keyPair.Key.ProfileType == profileType))
        {
          // Select profile if requested
          if (!ShowSelectedOnly || item.Value.Selection)
          {
            filteredCollection.AddProfile(item.Key, item.Value);
          }
        }
      }

      return filteredCollection;
    }

    /// <summary>
    /// Take profiles matching selection value, true/false
    /// </summary>
    /// <param name="selectionValue">Selection value</param>
    /// <returns>The filtered set</returns>
    public StiffenerProfiles FilterBySelected(bool selectionValue = true)
    {
      var filteredCollection = new StiffenerProfiles();

      // Unlike the other filters, ShowSelectedOnly is not applied here.
      foreach (var item in profilesInLibrary.Where(keyPair => keyPair.Value.Selection == selectionValue))
      {
        filteredCollection.AddProfile(item.Key, item.Value);
      }

      return filteredCollection;
    }

    /// <summary>
    /// We need a save operation since we make a 'Java' collection of profiles 
    /// where the actual storage is saved to a file...
    /// <remarks>
    /// XmlSerialize is mapped against this class
    /// </remarks>
    /// </summary>
    /// <param name="fileName">File to save profiles to</param>
    /// <returns>Error string if general error</returns>
    public string SaveProfilesToXml(string fileName)
    {
      var errorString = string.Empty;
      StreamWriter writer = null;
      XmlSerializer mySerializer;

      try
      {
        mySerializer = new XmlSerializer(typeof(StiffenerProfiles));
      }
      catch (Exception e1)
      {
        // Returns at once, since nothing can be written without a serializer.
        errorString = e1.Message + "\r\nCreation of an XmlSerializer failed";
        return errorString;
      }

      try
      {
        writer = new StreamWriter(fileName, false);
      }
      catch (Exception e2)
      {
        // The error is kept and serializing is skipped because writer stays null; a later
        // serializing error would overwrite this message.
        errorString = e2.Message + "\r\nCreation of stiffener data file failed.";
      }

      try
      {
        if (writer != null)
        {
          mySerializer.Serialize(writer, this);
        }
      }
      catch (Exception e3)
      {
        errorString = e3.Message + "\r\nSerializing of stiffener profiles data failed.";
      }
      finally
      {
        if (writer != null)
        {
          // Closing in finally releases the file even when serializing throws.
          writer.Close();
        }
      }

      // An empty string means the save succeeded.
      return errorString;
    }

    /// <summary>
    /// No schema is provided for this class
    /// </summary>
    /// <returns>null</returns>
    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// Read xml stream content, i.e. deserialize
    /// </summary>
    /// <param name="reader">Input stream</param>
    /// <exception cref="Exception">Unsupported file format version</exception>
    public void ReadXml(XmlReader reader)
    {
      // Loops until EOF because Deserialize and ReadElementString advance the reader themselves;
      // only unknown nodes, such as Count, are skipped with Read.
      reader.MoveToContent();

      while (!reader.EOF)
      {
        reader.MoveToElement();

        if (reader.Name == "StiffenerProfile")
        {
          var serializer = new XmlSerializer(typeof(StiffenerProfile));
          var profile = serializer.Deserialize(reader) as StiffenerProfile;
          if (profile != null)
          {
            AddProfile(profile);
          }
        }
        else if (reader.Name == "FileVersionForProfileObjects")
        {
          // This property is serialized. We will use it if an older object 
          // has changed during later iterations!
          var fileVersion = reader.ReadElementString();
          // A missing or empty version element is accepted and leaves the current version
          // unchanged.
          if (!string.IsNullOrEmpty(fileVersion))
          {
            // Raise an exception if we can't read this version
            var supportedVersion = FileVersionOfProfileObjects;
            if (fileVersion != supportedVersion)
            {
              // Throwing here stops reading; profiles already read before this element stay in the
              // collection.
              throw new Exception("Reading of this File version is not implemented: expecting version no: " + supportedVersion +
                  " but file version is: " + fileVersion);
            }

            // Use this FileVersion for any additional sub object is we want to use the same version for all
            FileVersionOfProfileObjects = fileVersion;
          }
        }
        else
        {
          reader.Read();
        }
      }
    }

    /// <summary>
    /// Write xml stream content, i.e. serialize
    /// </summary>
    /// <param name="writer">Output stream</param>
    public void WriteXml(XmlWriter writer)
    {
      // Count is written for information only; ReadXml skips it and counts profiles as they are
      // added.
      writer.WriteElementString("Count", Count.ToString(CultureInfo.InvariantCulture));
      // The element name differs from the property name and must match the name ReadXml looks for.
      writer.WriteElementString("FileVersionForProfileObjects", FileVersionOfProfileObjects);

      //
      // We override the basic serializing method(s) for List generic
      // and uses user defined write methods...
      //
      foreach (var item in profilesInLibrary.Values)
      {
        // Each profile is written as its own StiffenerProfile element, which is what ReadXml
        // expects to find.
        var serializer = new XmlSerializer(typeof(StiffenerProfile));
        serializer.Serialize(writer, item);
      }
    }

    /// <summary>
    /// Adds a profile under an already known identification
    /// </summary>
    /// <param name="idData">Identification data</param>
    /// <param name="profile">Profile data</param>
    private void AddProfile(IdentificationData idData, StiffenerProfile profile)
    {
      // Callers pass keys taken from another collection, so duplicates cannot occur when copying
      // from one sorted list.
      profilesInLibrary.Add(idData, profile);
    }

    /// <summary>
    /// Get profile based on V20 naming convention
    /// </summary>
    /// <param name="profileNameV20">Profile name to look for</param>
    /// <returns>A profile object if a match is found otherwise return null</returns>
    public StiffenerProfile GetProfileByV20Name(string profileNameV20)
    {
      // Returns the first match in key order; with no match the default pair has a null Value, so
      // null is returned.
      return profilesInLibrary.FirstOrDefault(p => p.Value.ProfileNameV20 == profileNameV20).Value;
    }
  }
}
