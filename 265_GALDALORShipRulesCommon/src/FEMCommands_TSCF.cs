/*
 * Writes and reads the small key=value parameter file passed to TSCF, and reads or filters load
 * cases in a cargo hold FEM file. The key strings are held in static fields, so the writer and the
 * reader always use the same text. The FEM helpers read fixed-width fields: GetIref and
 * DoubleStringToInt turn a 14-character floating field into a load case number. CopyFEMFile then
 * uses SetIref and IntToDoubleString to write the renumbered value back at the same columns. Every
 * member except the constructor is static and keeps no state between calls.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
  public class FEMCommands_TSCF : FEMCommands_Parent
  {
    #region Constuctor
    /// <summary>
    /// Only forwards the ship to the base class; none of the static members below use it.
    /// </summary>
    public FEMCommands_TSCF(CsisShip csisShip) : base(csisShip)
    {
    }
    #endregion

    #region TSCF Input File

    /// <summary>
    /// Keys shared by CreateTSCFInputFile and ReadTSCFInputFile; changing one text changes both the
    /// written format and what the reader matches.
    /// </summary>
    private static string _keyFemSource = "--source_fem";
    private static string _keySinStep1 = "--step1_sin";
    private static string _keyFemStep2 = "--step2_fem";
    private static string _keySetSupports = "--set_supports";
    private static string _keySetCargoTanks = "--set_cargoTanks";
    private static string _keyMinFrictionCoeff = "--min_friction";

    /// <summary>
    /// Overwrites any existing file (append is false) and writes one key=value line per parameter.
    /// Each line is preceded by descriptive lines that start with a tab and "//". The example lines
    /// also contain the key, but they sit after "//", so RemoveComments drops them and
    /// ReadTSCFInputFile does not mistake them for values. Values are written exactly as given,
    /// with no quoting.
    /// </summary>
    public static bool CreateTSCFInputFile(string tscfInputFile, string cargoHoldModelFEMFile, string cargoHoldModelSINFileStep1, string cargoHoldModelSEMFileStep2, string setSupports, string setCargoTanks, double minFrictionCoeff)
    {
      StreamWriter sw = new StreamWriter(tscfInputFile, false);
      if (sw == null)
      {
        return false;
      }
      sw.WriteLine("// Below are all attributes that are utilized by TSCF. ");
      sw.WriteLine("//*********************************************************************************************************");

      sw.WriteLine("// REQUIRED PARAMETERS");
      sw.WriteLine("//");

      sw.WriteLine("\t// Input cargo hold model FEM file without coupling forces.");
      sw.WriteLine("\t// * {required}");
      sw.WriteLine("\t// * examples:");
      sw.WriteLine("\t//--source_fem=path");
      sw.WriteLine(_keyFemSource + "=" + cargoHoldModelFEMFile);
      sw.WriteLine();
      sw.WriteLine("\t// Input SIN file with results from first T/C analysis including load combinations relevant for coupling forces.");
      sw.WriteLine("\t// * {required}");
      sw.WriteLine("\t// * examples:");
      sw.WriteLine("\t//--step1_sin=path");
      sw.WriteLine(_keySinStep1 + "=" + cargoHoldModelSINFileStep1);
      sw.WriteLine();
      sw.WriteLine("\t// Resulting FEM file including copuling forces.");
      sw.WriteLine("\t// * {required}");
      sw.WriteLine("\t// * examples:");
      sw.WriteLine("\t//--step2_fem=path");
      sw.WriteLine(_keyFemStep2 + "=" + cargoHoldModelSEMFileStep2);
      sw.WriteLine();
      sw.WriteLine("\t// Set including truss elements representing vertical supports");
      sw.WriteLine("\t// * {required}");
      sw.WriteLine("\t// * examples:");
      sw.WriteLine("\t//--set_supports=<set name>");
      sw.WriteLine(_keySetSupports + "=" + setSupports);
      sw.WriteLine();
      sw.WriteLine("\t// Set including shell elements representing cargo tanks");
      sw.WriteLine("\t// * {required}");
      sw.WriteLine("\t// * examples:");
      sw.WriteLine("\t//--set_cargoTanks=<set name>");
      sw.WriteLine(_keySetCargoTanks + "=" + setCargoTanks);
      sw.WriteLine();
      sw.WriteLine("\t// Minimum friction coefficient");
      sw.WriteLine("\t// * {required}");
      sw.WriteLine("\t// * examples:");
      sw.WriteLine("\t//--min_friction=<friction coefficient>");
      // ToString uses the invariant culture, so the decimal separator written is always a dot
      // whatever the machine's settings.
      sw.WriteLine(_keyMinFrictionCoeff + "=" + minFrictionCoeff.ToString(CultureInfo.InvariantCulture));
      sw.Close();
      return true;
    }

    /// <summary>
    /// Returns false only when the path is empty or the file does not exist; otherwise it returns
    /// true, even if some keys were never found. Missing keys leave the outputs at their defaults:
    /// empty strings and -1 for the friction coefficient. If a key appears twice, the later line
    /// wins because each match overwrites the output.
    /// </summary>
    public static bool ReadTSCFInputFile(string tscfInputFile, out string cargoHoldModelFEMFile, out string cargoHoldModelSINFileStep1, out string cargoHoldModelSEMFileStep2, out string setSupports, out string setCargoTanks, out double minFrictionCoeff)
    {
      cargoHoldModelFEMFile = "";
      cargoHoldModelSINFileStep1 = "";
      cargoHoldModelSEMFileStep2 = "";
      setSupports = "";
      setCargoTanks = "";
      minFrictionCoeff = -1;

      if (tscfInputFile.Length <= 0 || !File.Exists(tscfInputFile))
      {
        return false;
      }

      StreamReader sr = new StreamReader(tscfInputFile);
      while (!sr.EndOfStream)
      {
        string line = sr.ReadLine();
        string stringValue = "";
        // The else-if chain lets one line fill at most one output; if a line held several keys,
        // the first key in this order would take it.
        if (GetLineValue(line, _keyFemSource, out stringValue))
        {
          cargoHoldModelFEMFile = stringValue;
        }
        else if (GetLineValue(line, _keySinStep1, out stringValue))
        {
          cargoHoldModelSINFileStep1 = stringValue;
        }
        else if (GetLineValue(line, _keyFemStep2, out stringValue))
        {
          cargoHoldModelSEMFileStep2 = stringValue;
        }
        else if (GetLineValue(line, _keySetSupports, out stringValue))
        {
          setSupports = stringValue;
        }
        else if (GetLineValue(line, _keySetCargoTanks, out stringValue))
        {
          setCargoTanks = stringValue;
        }
        else if (GetLineValue(line, _keyMinFrictionCoeff, out stringValue))
        {
          // minFrictionCoeff only changes from -1 when the friction key is actually present in the
          // file.
          minFrictionCoeff = ConvertStringToDouble(stringValue);
        }
      }
      sr.Close();
      return true;
    }

    /// <summary>
    /// Keeps the text before the first "//", so for "--step2_fem=a.FEM // result" it returns
    /// "--step2_fem=a.FEM ". An empty line gives an empty string.
    /// </summary>
    private static string RemoveComments(string line)
    {
      if (line.Length <= 0)
      {
        return "";
      }
      string modifiedString = line;
      int idx = line.IndexOf("//");
      if (idx >= 0)
      {
        modifiedString = line.Remove(idx);
      }
      return modifiedString;
    }

    /// <summary>
    /// Returns true with the trimmed text after the first "=" when the key occurs in the
    /// uncommented part of the line. For example, "--min_friction = 0.3 // x" with key
    /// "--min_friction" gives "0.3". An empty key, a comment-only line or a line without "=" gives
    /// false and "".
    /// </summary>
    private static bool GetLineValue(string line, string key, out string stringValue)
    {
      stringValue = "";
      line = RemoveComments(line);
      if (line.Length <= 0)
      {
        return false;
      }
      bool keyValueFound = false;
      int idx = -1;
      if (key.Length > 0)
      {
        // The key is matched anywhere in the line, not only at its start.
        idx = line.IndexOf(key);
        if (idx >= 0)
        {
          // This looks for the first "=" in the whole line, not necessarily the one after the key.
          idx = line.IndexOf("=");
          if (idx >= 0)
          {
            stringValue = line.Substring(idx + 1);
            stringValue = stringValue.Trim();
            keyValueFound = true;
          }
        }
      }
      return keyValueFound;
    }
    #endregion

    #region FEM File

    /// <summary>
    /// Collects every set name and every load case name from the FEM file. The name is taken from
    /// the line that directly follows a TDSETNAM or TDLOAD record. Loads are keyed by the load case
    /// number read from the TDLOAD line. Any exception returns false with its text in message, and
    /// loads and sets hold whatever was read up to that point.
    /// </summary>
    public static bool ReadLoadsAndSetsFromFEMFile(string femFileName, out Dictionary<int, string> loads, out List<string> sets, out string message)
    {
      loads = new Dictionary<int, string>();
      sets = new List<string>();
      message = "";
      if (!File.Exists(femFileName))
      {
        message = "File " + femFileName + " was not found!";
        return false;
      }
      bool isSuccessful = true;

      try
      {
        // Only space characters are trimmed from the name lines, so tabs or other whitespace would
        // stay in the names.
        char[] charsToTrim = { ' ' };
        StreamReader sr = new StreamReader(femFileName);
        while (!sr.EndOfStream)
        {
          string line1 = sr.ReadLine();
          if (line1.StartsWith("TDSETNAM"))
          {
            string line2 = sr.ReadLine();
            line2 = line2.TrimStart(charsToTrim);
            line2 = line2.TrimEnd(charsToTrim);
            sets.Add(line2);
          }
          else if (line1.StartsWith("TDLOAD"))
          {
            string line2 = sr.ReadLine();
            line2 = line2.TrimStart(charsToTrim);
            line2 = line2.TrimEnd(charsToTrim);
            // Characters 26 to 39 of the TDLOAD line hold the load case number as floating text,
            // for example "1.52000000E+02", which becomes 152. A line shorter than 40 characters
            // throws here and is caught below.
            string sub_lcIdStr = line1.Substring(26, 14);
            int lcId = DoubleStringToInt(sub_lcIdStr);
            // Dictionary.Add throws on a repeated load case number, so a duplicate ends the read
            // through the catch block.
            loads.Add(lcId, line2);
          }
        }
        sr.Close();
      }
      catch (Exception e)
      {
        message = e.Message;
        return false;
      }
      return isSuccessful;
    }

    /// <summary>
    /// Copies the FEM file line by line and keeps only the load records whose load case number is
    /// in includeLCs. Each kept record is renumbered to its 1-based position in that list. Dropped
    /// records are skipped together with their continuation lines, and any other line is copied
    /// unchanged. The method returns false only for a missing source file or a null list.
    /// </summary>
    public static bool CopyFEMFile(string sourceFileName, string targetFileName, List<int> includeLCs, out string message)
    {
      message = "";
      if (!File.Exists(sourceFileName))
      {
        message = "File " + sourceFileName + " was not found!";
        return false;
      }

      // A null list returns false with an empty message, before either file is opened.
      if (includeLCs == null) { return false; }
      StreamReader sr = new StreamReader(sourceFileName);
      StreamWriter sw = new StreamWriter(targetFileName, false);
      if (!(sw != null))
      {
        message = "Could not create file " + targetFileName;
        return false;
      }

      while (!sr.EndOfStream)
      {
        string line = sr.ReadLine();
        int lcId = 0;

        // force fields
        if (line.StartsWith("TDLOAD"))
        {
          // TDLOAD carries its load case number at column 26; the other load records below read it
          // at column 10.
          lcId = GetIref(line, 26);
          // The position in the list becomes the new number. With includeLCs {5, 12}, a record for
          // case 12 is written as case 2; for a list holding duplicates, IndexOf uses the first
          // occurrence.
          int val = includeLCs.IndexOf(lcId);
          if (val >= 0)
          {
            line = SetIref(line, 26, val + 1);
            sw.WriteLine(line);
            // A TDLOAD record is taken as exactly two lines, so the single following line (the
            // load name) is copied or skipped with it.
            line = sr.ReadLine();
            sw.WriteLine(line);
          }
          else
          {
            line = sr.ReadLine();
          }
        }

        // GRAVITY
        else if (line.StartsWith("BGRAV"))
        {
          lcId = GetIref(line, 10);
          int val = includeLCs.IndexOf(lcId);
          if (val >= 0)
          {
            line = SetIref(line, 10, val + 1);
            sw.WriteLine(line);
            line = sr.ReadLine();
            sw.WriteLine(line);
          }
          else
          {
            line = sr.ReadLine();
          }
        }

        // BEUSLO   152              3              0   1.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        // ++    -9.635038E+06  3.465700E+00  1.125100E+01 -9.239100E+06 -2.446150E+01  1.125100E+01 -1.018478E+07 -1.501030E+01 -6.050000E-01+      
        // ++    -1.034072E+07 -1.501030E+01  1.176000E+00 -1.047972E+07  3.465700E+00  1.132600E+01 -1.043578E+07 -2.446150E+01  1.132600E+01+      
        // ++    -1.237303E+07 -1.501030E+01 -4.840000E-01
        else if (line.StartsWith("BEUSLO"))
        {
          string line2 = sr.ReadLine();
          // The data count comes from column 26 of the second record line. The number of further
          // lines to copy or skip is nData/4 rounded up: nData 10 gives (int)2.5 = 2, and the
          // remainder 0.5 adds one, making 3 lines.
          int nData = GetIref(line2, 26);
          int noLine = (int)(nData / 4.0);
          // The fraction test rounds up. The 0.00001 threshold treats exact multiples of four as
          // having no remainder, so nData 24 gives exactly 6 lines.
          if ((nData / 4.0) - ((int)(nData / 4.0)) > 0.00001) { noLine += 1; }
          lcId = GetIref(line, 10);
          int val = includeLCs.IndexOf(lcId);
          if (val >= 0)
          {
            line = SetIref(line, 10, val + 1);
            sw.WriteLine(line);
            sw.WriteLine(line2);
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
              sw.WriteLine(line);
            }
          }
          else
          {
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
            }
          }
        }

        // BELLO2                  1              0  9.402508E-01  1.271800E+00  5.484340E-10  0.000000E+00                          +      
        // ++    -0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        // ++    -0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00 -7.464600E+07 -3.403100E+07  1.687200E+08+      
        // ++     7.909400E+07 -1.987300E+07  9.118200E+07  1.140900E+08 -3.820600E+07  1.710000E+08 -2.768520E+08  8.720000E+06 -3.036830E+08+      
        // ++     1.186300E+10 -7.356700E+09
        else if (line.StartsWith("BELLO2"))
        {
          string line2 = sr.ReadLine();
          int nData = GetIref(line2, 26);
          // Here the count is one line plus (nData - 3)/4 rounded up. nData 7 gives 1 + 1 = 2
          // lines, and nData 8 gives 1 + 1.25 rounded up to 2, so 3 lines. When nData is below 3
          // the fraction is negative, so the count stays at 1.
          int noLine = (int)((nData - 3) / 4.0) + 1;
          if (((nData - 3) / 4.0) - ((int)((nData - 3) / 4.0)) > 0.00001) { noLine += 1; }
          lcId = GetIref(line, 10);
          int val = includeLCs.IndexOf(lcId);
          if (val >= 0)
          {
            line = SetIref(line, 10, val + 1);
            sw.WriteLine(line);
            sw.WriteLine(line2);
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
              sw.WriteLine(line);
            }
          }
          else
          {
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
            }
          }
        }

        // BELOAD1  21                0  6308-SCTUITT BT BHD A 25-PR 5  6380-SCTUITT BT BHD A 25-PR 5  0.000000E+00  0.000000E+00        +      
        // ++    -1.264099E+06 -8.746270E+06 -3.464567E+02  9.550950E+06  1.059434E+05  1.071900E+04 -9.912800E-08 -1.478100E-07  0.000000E+00+
        // ++     1.000000E+00
        else if (line.StartsWith("BELOAD1"))
        {
          string line2 = sr.ReadLine();
          // Same line count rule as BELLO2, but the data count is read at column 58 of the second
          // record line.
          int nData = GetIref(line2, 58);
          int noLine = (int)((nData - 3) / 4.0) + 1;
          if (((nData - 3) / 4.0) - ((int)((nData - 3) / 4.0)) > 0.00001) { noLine += 1; }
          lcId = GetIref(line, 10);
          int val = includeLCs.IndexOf(lcId);
          if (val >= 0)
          {
            line = SetIref(line, 10, val + 1);
            sw.WriteLine(line);
            sw.WriteLine(line2);
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
              sw.WriteLine(line);
            }
          }
          else
          {
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
            }
          }
        }

        //BNLOAD                  1              1  0.000000E+00  0.000000E+00  0.000000E+00  1.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     1.301750E-06  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00 -3.490800E-07  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00+      
        //++     0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00  0.000000E+00 +      
        //++     ...
        else if (line.StartsWith("BNLOAD"))
        {
          string line2 = sr.ReadLine();
          int nData = GetIref(line2, 26);
          // The line count is (nData - 2)/4 rounded up: nData 30 gives 7 lines, and nData 7 gives
          // 1.25, so 2 lines.
          int noLine = (int)((nData - 2) / 4.0);
          if (((nData - 2) / 4.0) - ((int)((nData - 2) / 4.0)) > 0.00001) { noLine += 1; }
          lcId = GetIref(line, 10);
          int val = includeLCs.IndexOf(lcId);
          if (val >= 0)
          {
            line = SetIref(line, 10, val + 1);
            sw.WriteLine(line);
            sw.WriteLine(line2);
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
              sw.WriteLine(line);
            }
          }
          else
          {
            for (int i = 0; i < noLine; i++)
            {
              line = sr.ReadLine();
            }
          }
        }
        else
        {
          // Any other line is copied as is. Continuation lines are always consumed inside the
          // branches above, so they only reach this point if a record's count does not match its
          // actual lines.
          sw.WriteLine(line);
        }
      }

      sr.Close();
      sw.Close();
      return true;
    }

    /// <summary>
    /// Returns 0 for an empty or unparseable string. Otherwise "." is swapped for the current
    /// culture's decimal separator so that double.TryParse, which uses the current culture, accepts
    /// file text written with dots. Surrounding spaces in the 14-character field are allowed by
    /// TryParse's default number styles.
    /// </summary>
    private static int DoubleStringToInt(string doubleString)
    {
      if (doubleString == "")
      {
        return 0;
      }
      string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      double doubleValue;
      int intValue = 0;
      if (double.TryParse(doubleString.Replace(".", decimalSeparator), out doubleValue))
      {
        // The small offset keeps a value parsed as, say, 151.99999999 from truncating to 151; the
        // cast then truncates toward zero, so 152.0000001 becomes 152.
        doubleValue += 0.0000001;
        intValue = (int)doubleValue;
      }
      return intValue;
    }

    /// <summary>
    /// Formats the integer as a 14-character floating field. 12 formats with "E8" as
    /// "1.20000000E+001", and removing character 12 drops one exponent digit to give
    /// "1.20000000E+01". Replacing the culture's separator keeps the dot whatever the machine's
    /// settings. The length works out to 14 for non-negative values, which is what SetIref needs.
    /// </summary>
    private static string IntToDoubleString(int intVal)
    {
      string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      string strValue = (intVal * 1.0).ToString("E8").Remove(12, 1).Replace(decimalSeparator, ".");
      return strValue;
    }

    /// <summary>
    /// Reads the 14-character field starting at idx, so the line must be at least idx + 14 long or
    /// Substring throws. Only an empty line returns 0 early.
    /// </summary>
    private static int GetIref(string line, int idx)
    {
      if (line == "")
      {
        return 0;
      }
      string refText = line.Substring(idx, 14);
      int iRef = DoubleStringToInt(refText);
      return iRef;
    }

    /// <summary>
    /// Replaces the 14 characters at idx with the formatted number, keeping the line length and
    /// every other column in place.
    /// </summary>
    private static string SetIref(string line, int idx, int iRef)
    {
      string strValue = IntToDoubleString(iRef);
      string newLine = line.Substring(0, idx) + strValue + line.Substring(idx + 14);
      return newLine;
    }

    #endregion
  }
}
