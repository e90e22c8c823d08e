using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
  /// <summary>
  /// The parent class for all Pc capacity model objects
  /// </summary>
  public class TrvBhdPcObject
  {
    /// <summary>
    /// Gets or sets the script id of the capacity model object.
    /// </summary>
    public string ScriptId { get; set; }

    /// <summary>
    /// Constructs a ScriptId for the capacity model object using the specified name.
    /// If the constructed name already exists in the specified list of existing objects then an integer is appended to it.
    /// The returned value is that new unique value.
    /// </summary>
    /// <param name="name"> The name of the model object of which to use a script name. </param>
    /// <param name="existingObjects"> The existing ScriptId's. </param>
    /// <returns> A unique ScriptId name. </returns>
    public static string CreateScriptId(string name, List<TrvBhdPcObject> existingObjects)
    {
      // Numbering starts at 1, so even a name with no clash gets a suffix, e.g. "P1_plate_"
      // becomes "P1_plate_1".
      int iNum = 1;
      string baseName = PluginWorkspace.ReplaceInvalidScriptChars(name);
      string newName = baseName + iNum.ToString();

      // Each clash bumps the number and rescans the whole list from the start, because the new
      // name may clash with an entry already passed.
      bool bFoundDuplicate = true;
      while (bFoundDuplicate)
      {
        bFoundDuplicate = false;
        foreach (TrvBhdPcObject obj in existingObjects)
        {
          // The comparison ignores case, so "A1" and "a1" count as duplicates.
          if (obj.ScriptId.ToLower() == newName.ToLower())
          {
            iNum++;
            newName = baseName + iNum.ToString();
            bFoundDuplicate = true;
            break;
          }
        }
      }

      return newName;
    }

    /// <summary>
    /// These counters are shared by every instance and never reset here, so ids keep rising across
    /// models within one process.
    /// </summary>
    public static int RectPanelCount = 0;
    public static int StiffenerSpanCount = 0;

    public static string CreateRectPanelId()
    {
      string sPrefix = "Epp";

      // Returns the value before incrementing, so the first ids are "Epp0" and "Span0".
      int iNum = RectPanelCount;
      RectPanelCount++;
      return sPrefix + iNum.ToString();
    }

    public static string CreateStiffenerSpanId()
    {
      string sPrefix = "Span";

      int iNum = StiffenerSpanCount;
      StiffenerSpanCount++;
      return sPrefix + iNum.ToString();
    }

    /// <summary>
    /// Converts the v into millimeters (KISS!).
    /// </summary>
    /// <returns> The result of the calculation. </returns>
    /// <param name="v"> </param>
    public static double ConvertMToMM(double v)
    {
      // Rounds after scaling, e.g. 0.0123456 m gives 12.35 mm.
      return Math.Round(v * 1000.0, 2, MidpointRounding.AwayFromZero);
    }

    //Does the metric conversion preserving precession to 2 decimal places
    public static double ConvertMMToM(double v)
    {
      // Rounds the millimetre value before dividing, so 12.345 mm gives 12.35 and then 0.01235 m.
      double midResult = Math.Round(v, 2, MidpointRounding.AwayFromZero);
      double result = midResult / 1000.0;
      return result;
    }
  }
}
