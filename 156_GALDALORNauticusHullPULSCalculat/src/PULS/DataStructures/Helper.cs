/*
 * Looks up display metadata for named parameters in the plugin's string resources, plus the choice
 * lists for selectable parameters. Each resource is stored under "PULS" plus the parameter name,
 * and its value is a '|'-separated list of fields, each tagged with a two-character prefix (c$,
 * s$, u$, d$, t$). Each getter splits the value and returns the first field carrying its tag. For
 * example, "c$Length|s$L|u$mm" gives the name "Length", the symbol "L" and the unit "mm". Every
 * method returns an empty string unless iMode is 1.
 */
using System;
using System.Text;
using PULS.DataStructures;
using System.Resources;

namespace PULS.DataStructures
{
  public class Helper 
  {

    /// <summary>
    /// Returns the c$ field. If the resource is missing, or no field carries c$, it returns the
    /// name followed by " unknown".
    /// </summary>
    public static string GetParamName(int iMode, string iName)
    {
      // Mode 1 is the only mode that does any lookup.
      if (iMode != 1)
        return "";
      else
      {
        var a = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("PULS"+iName);
        if (string.IsNullOrEmpty(a))
          return iName + " unknown";
        else
        {
          // Fields are split only on '|', so a tag's text cannot itself contain '|'.
          String[] splitted = a.Split('|');
          foreach (String s in splitted)
          {
            // Replace strips every "c$" in the field, not only the leading one.
            if (s.StartsWith("c$"))
              return s.Replace("c$", "");
          }
          return iName + " unknown";
        }
      }

    }

    public static string GetParamSymbol(int iMode, string iName)
    {
      if (iMode != 1)
        return "";
      else
      {
        var a = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("PULS" + iName);
        if (string.IsNullOrEmpty(a))
          return iName + " unknown";
        else
        {
          String[] splitted = a.Split('|');
          foreach (String s in splitted)
          {
            if (s.StartsWith("s$"))
              return s.Replace("s$", "");
          }
          return iName + " unknown";
        }
      }


    }


    public static string GetParamUnit(int iMode, string iName)
    {
      if (iMode != 1)
        return "";
      else
      {
        var a = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("PULS" + iName);
        if (string.IsNullOrEmpty(a))
          return iName + " unknown";
        else
        {
          String[] splitted = a.Split('|');
          foreach (String s in splitted)
          {
            if (s.StartsWith("u$"))
              return s.Replace("u$", "");
          }
          // When the resource exists but has no u$ field, the unit is empty rather than "
          // unknown", so unitless parameters show no unit text.
          return "";
        }
      }
    }


    public static string GetParamDigits(int iMode, string iName)
    {
      if (iMode != 1)
        return "";
      else
      {
        var a = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("PULS" + iName);
        if (string.IsNullOrEmpty(a))
          return iName + " unknown";
        else
        {
          String[] splitted = a.Split('|');
          foreach (String s in splitted)
          {
            if (s.StartsWith("d$"))
              return s.Replace("d$", "");
          }
          return iName + " unknown";
        }
      }
    }


    /// <summary>
    /// Returns the choices for a selectable parameter as one tab-separated string, or "" for any
    /// name not matched below.
    /// </summary>
    public static string GetItemSource(int iMode, string iName)
    {
      if (iMode != 1)
        return "";
      else
      {
        if (iName == "ShipType")
          return "LNG Carrier\tGas carrier\tTanker\tRefrigerated cargo carrier\tBulk carrier\tCombination carrier\tGeneral cargo ship\tContainer ship\tRo-ro cargo ship\tRo-ro cargo ship (vehicle carrier)\tRo-ro passenger ship\tCruise passenger ship";
        else
          if (iName == "PlateMat")
          return GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData.GetMaterialList(true);
        else
          if (iName == "PlateAluMat")
          return GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData.GetMaterialList(false);
        else
          if (iName == "StiffenerMaterial")
          return GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData.GetMaterialList(true);
        else
          if (iName == "StiffenerAluMaterial")
          return GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model.PULSData.GetMaterialList(false);
        else
          if ((iName == "RotationalSupportLeft") || (iName == "RotationalSupportRight")
          || (iName == "RotationalSupportUpper") || (iName == "RotationalSupportLower")
          || (iName == "RotationalSupport"))
          return "Simply supported\tClamped\tUser defined";
        else
          if (iName == "StiffenerType")
          return "T-profile\tAngle\tFlatbar\tUser defined";
        else
          if (iName == "SecStiffenerType")
          return "Flatbar\tAngle\tT-bar";
        else
          if (iName == "CrossSectionFabrication")
          return "Welded\tExtruded";

        return "";
      }
    }


    /// <summary>
    /// Returns the t$ field, or "" when the resource or the field is missing, so callers get no
    /// tooltip text instead of an "unknown" marker.
    /// </summary>
    public static string GetTooltip(int iMode, string iName)
    {
      if (iMode != 1)
        return "";
      else
      {
        var a = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager.GetString("PULS" + iName);
        if (string.IsNullOrEmpty(a))
          return "";
        else
        {
          String[] splitted = a.Split('|');
          foreach (String s in splitted)
          {
            if (s.StartsWith("t$"))
              return s.Replace("t$", "");
          }
          return "";
        }
      }
    }



  }
}
