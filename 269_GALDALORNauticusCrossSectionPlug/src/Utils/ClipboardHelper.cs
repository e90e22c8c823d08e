/*
 * Moves cross-section parts through the clipboard as XML text. Copying serializes the part and
 * puts an identifier in front of it, built from the current workspace's vessel id, file name and
 * OpenCompleted value, followed by one separator character. CheckAndRemoveWorkspacePrefix strips
 * that identifier again and reports whether the paste lands in the same workspace. Pasting
 * deserializes the XML after giving its scriptable names new names suggested by the workspace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
  using System.Globalization;
  using System.IO;
  using System.Text;
  using System.Xml.Serialization;
  
  /// <summary>
  /// Class with static helper methods for reading from/writing to clipboard.
  /// </summary>
  public class ClipboardHelper
  {
    /// <summary>
    /// Writes a CSPart to xml, prefixed with the id of the current workspace.
    /// </summary>
    /// <typeparam name="T">Type of structural member to prepare.</typeparam>
    /// <param name="part">a Cross section part.</param>
    /// <returns>A string containing the xml representation of the given structural member.</returns>
    public static string PrepareCsPartForClipboard<T>(T part)
       where T : CrossSectionPart
    {
      using (StringWriter writer = new StringWriter())
      {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        serializer.Serialize(writer, part);

        string uniqueID = CreateUniqueVesselWorkspaceId();
        string uniqueStamp = uniqueID + ((char)(59)) + writer.ToString();////XML file saved in Clipboard along with vessel name and file name.

        return uniqueStamp;
      }
    }

    /// <summary>
    /// Reads a Cross-section from IDDATA xml or NewImplementation XML format.
    /// </summary>
    /// <typeparam name="T">Cross-section part type.</typeparam>
    /// <param name="clipboardString">: xml data in a string.</param>
    /// <returns>The cross-section part read from the data.</returns>
    public static T PrepareCsPartFromClipboard<T>(string clipboardString)
      where T : CrossSectionPart
    {
      
      T csPart;
      // Text containing an <IDDATA> element goes to Read2DLX. Anything else is treated as
      // XmlSerializer output for T.
      if (clipboardString.Contains("<IDDATA>"))
      {
        csPart = Read2DLX<T>(clipboardString);
      }
      else
      {
        csPart = ReadString<T>(clipboardString);
      }

      return csPart;
    }

    /// <summary>
    /// Returns the text from "&lt;?xml" onward and sets the out flag when the text before the
    /// separator equals the current workspace identifier. For example, with "A.b.c", then a
    /// separator, then "&lt;?xml…", the declaration is found at 6, the separator sits at 5, and the
    /// prefix is "A.b.c".
    /// </summary>
    public static string CheckAndRemoveWorkspacePrefix(string clipboardStringParam, out bool isPasteWithinWorkspaceAndProcess)
    {
      isPasteWithinWorkspaceAndProcess = false;
      string xmlFlag = "<?xml";
      int xmlFlagStartIndex = clipboardStringParam.IndexOf(xmlFlag, 0, StringComparison.Ordinal);
      // Text without "<?xml", or with it past index 256, throws. This limits the prefix to 255
      // characters.
      if (xmlFlagStartIndex < 0 || xmlFlagStartIndex > 256)
      {
        throw new Exception("Not a valid Cross-section XML file");
      }
      xmlFlagStartIndex = xmlFlagStartIndex - 1;
      // When "<?xml" is at index 0 or 1, the text is returned unchanged and the flag stays false.
      if (xmlFlagStartIndex > 0)
      {
        char[] charsNewString = new char[clipboardStringParam.Length - xmlFlagStartIndex - 1];
        clipboardStringParam.CopyTo(xmlFlagStartIndex + 1, charsNewString, 0, clipboardStringParam.Length - xmlFlagStartIndex - 1);
        string newString = string.Concat(charsNewString);

        char[] charsOldStringWithoutxmlFlag = new char[xmlFlagStartIndex];
        clipboardStringParam.CopyTo(0, charsOldStringWithoutxmlFlag, 0, xmlFlagStartIndex);
        string oldStringWithoutxmlFlag = string.Concat(charsOldStringWithoutxmlFlag);

        string currentString = CreateUniqueVesselWorkspaceId();
        if (oldStringWithoutxmlFlag == currentString)
        {
          isPasteWithinWorkspaceAndProcess = true;
        }
        return newString;
      }
      else
      {
        return clipboardStringParam;
      }
    }

    /// <summary>
    /// Joins the vessel id, file name and OpenCompleted with dots, formatting OpenCompleted with
    /// the invariant culture. Returns null when no workspace service resolves.
    /// </summary>
    private static string CreateUniqueVesselWorkspaceId()
    {
      IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
      if (workspaceService != null)
      {
        string vesselId = ((PluginWorkspace)workspaceService.CurrentWorkspace).VesselId;
        string fileName = ((PluginWorkspace)workspaceService.CurrentWorkspace).FileName;
        var builder = new System.Text.StringBuilder();
        builder.AppendFormat("{0}.", vesselId);
        builder.AppendFormat("{0}.", fileName);
        builder.AppendFormat("{0}", ((PluginWorkspace)workspaceService.CurrentWorkspace).OpenCompleted.ToString(CultureInfo.InvariantCulture));

        return builder.ToString();
      }

      return null;
    }

    /// <summary>
    /// Yields null when there is no workspace service or no current workspace. The counter is
    /// passed by reference into SuggestConceptNameWithCounter.
    /// </summary>
    private static string SuggestConceptName(string name, ref int counter)
    {
      return ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace)?.SuggestConceptNameWithCounter(name, ref counter);
    }

    /// <summary>
    /// Renames the scriptable names in the XML starting from the first one. The first name is split
    /// into a base and a trailing number, so "Deck12" becomes "Deck" and 12, or a counter of 0 when
    /// there are no trailing digits. If the workspace suggests the same name back, the text is
    /// returned unchanged.
    /// </summary>
    private static string CheckAndReplaceCSScriptableName(string clipboardString)
    {
      string scriptableNameStart = "<ScriptableName>";
      string scriptableNameEnd = "</ScriptableName>";

      var idx = 0;
      var scrNamesFullList = new List<string>();
      // Collects the text between each <ScriptableName> and </ScriptableName> pair, stopping as
      // soon as either tag is no longer found.
      while (idx < clipboardString.Length)
      {
        var scrNameStart = clipboardString.IndexOf(scriptableNameStart, idx, StringComparison.Ordinal);
        if (scrNameStart < 0)
          break;
        var scrNameEnd = clipboardString.IndexOf(scriptableNameEnd, idx, StringComparison.Ordinal);
        if (scrNameEnd < 0)
          break;

        scrNamesFullList.Add(clipboardString.Substring(scrNameStart + scriptableNameStart.Length, scrNameEnd - scrNameStart - scriptableNameStart.Length));
        idx = scrNameEnd + 1;
      }

      if (!scrNamesFullList.Any())
        return clipboardString;

      var firstScrName = scrNamesFullList.First();

      var nameEndIdx = firstScrName.Length;
      while (nameEndIdx > 0 && char.IsDigit(firstScrName[nameEndIdx - 1]))
        nameEndIdx--;

      var name = firstScrName.Substring(0, nameEndIdx);
      var digits = nameEndIdx < firstScrName.Length
        ? int.Parse(firstScrName.Substring(nameEndIdx, firstScrName.Length - nameEndIdx))
        : 0;

      var newScrName = SuggestConceptName(name, ref digits);

      if (newScrName == firstScrName)
        return clipboardString;

      if (scrNamesFullList.Count > 1)
      {
        // find conflicts
        while (scrNamesFullList.Any(n => n.IndexOf(newScrName, 0, StringComparison.Ordinal) >= 0))
        {
          digits++;
          newScrName = SuggestConceptName(name, ref digits);
        }

        var otherScrNamesList = new List<string>();
        // Looks for other names that contain the first name followed by more digits. For example,
        // with first name "Deck1", the name "Deck12_A" yields "Deck12". Each distinct extension is
        // kept for renaming.
        for (int i = 1; i < scrNamesFullList.Count; i++)
        {
          var otherScrNameIdx = scrNamesFullList[i].IndexOf(firstScrName, 0, StringComparison.Ordinal);
          if (otherScrNameIdx >= 0)
          {
            var otherScrNameEndIdx = firstScrName.Length;
            while (otherScrNameEndIdx < scrNamesFullList[i].Length - otherScrNameIdx && char.IsDigit(scrNamesFullList[i][otherScrNameIdx + otherScrNameEndIdx]))
              otherScrNameEndIdx++;
            var otherScrName = scrNamesFullList[i].Substring(otherScrNameIdx, otherScrNameEndIdx);

            if (otherScrName != firstScrName && !otherScrNamesList.Contains(otherScrName))
              otherScrNamesList.Add(otherScrName);
          }
        }

        if (otherScrNamesList.Any())
        {
          otherScrNamesList.Add(firstScrName);
          var cs = new StringBuilder(clipboardString);

          // Longer names are replaced first, and each keeps its extra digits after the new name.
          // With new name "Deck5", "Deck12" becomes "Deck52" and "Deck1" becomes "Deck5".
          var orderedScrNamesToReplace = otherScrNamesList.OrderByDescending(s => s.Length).ToList();

          foreach (var scrn in orderedScrNamesToReplace)
            ReplaceScriptableName(cs, scrn, newScrName + scrn.Substring(firstScrName.Length));
          
          return cs.ToString();
        }
      }

      var cs2 = new StringBuilder(clipboardString);
      ReplaceScriptableName(cs2, firstScrName, newScrName);
      return cs2.ToString();
    }
    
    /// <summary>
    /// A name is replaced only where it has '&gt;' or '_' on its left and '&lt;', '_' or '.' on its
    /// right. A name with '_' on its left is replaced only when '&lt;' follows it.
    /// </summary>
    private static void ReplaceScriptableName(StringBuilder sb, string oldName, string newName)
    {
      sb.Replace(">" + oldName + "<", ">" + newName + "<");
      sb.Replace(">" + oldName + "_", ">" + newName + "_");
      sb.Replace(">" + oldName + ".", ">" + newName + ".");
      sb.Replace("_" + oldName + "<", "_" + newName + "<");
    }
    private static T Read2DLX<T>(string clipboardString)
    where T : CrossSectionPart
    {
      return null;
    }

    private static T ReadString<T>(string clipboardStringParam)
    where T : CrossSectionPart
    {
      
      // Renaming runs on the raw text before deserialization, so the part that comes back already
      // carries the new names.
      string clipboardString = CheckAndReplaceCSScriptableName(clipboardStringParam);
     
      using (StringReader reader = new StringReader(clipboardString))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        return serializer.Deserialize(reader) as T;
      }
    }
  }
}
