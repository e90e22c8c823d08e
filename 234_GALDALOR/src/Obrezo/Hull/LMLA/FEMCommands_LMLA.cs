/*
 * Writes and parses the plain-text input file that drives a load-application run, where each
 * setting is a key=value line and text from // onward is a comment. CreateLMLAInputFile writes the
 * five settings marked required plus translation and angular tolerance, each after commented help
 * lines. ReadLMLAInputFile checks every line of such a file against all sixteen keys held in the
 * static fields. Each line goes through GetLineValue, which strips comments with RemoveComments
 * and accepts the line only when the text from the key up to the first = is exactly that key.
 * Numeric values then pass through ConvertStringToDouble and the translation through
 * GetTranslationFromString. Writer and reader share the key fields, so changing one changes both
 * what is written and what is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Obrezo.Hull.LMLA
{
  public class FEMCommands_LMLA
  {
    private static string _keySin = "--glo_sin";
    private static string _keyFem = "--loc_fem";
    private static string _keyRes = "--res_fem";
    private static string _keyTol = "--tol";
    private static string _keyTolAngle = "--angleTol";
    /// <summary>
    /// --distribute is the leading part of --distribute_temperature and --distribute_support. Those
    /// lines reach GetLineValue for this key first and are rejected by its exact comparison before
    /// their own keys are tried.
    /// </summary>
    private static string _keyDis = "--distribute";
    private static string _keyTra = "--translation";
    private static string _keyTemperatureGradient = "--temperatureGradient";
    private static string _keyDistributeTemperature = "--distribute_temperature";
    private static string _keyDistribute_support = "--distribute_support";                 //CSA
    private static string _keySupportContactSurfaceSet = "--supportContactSurfaceSet";     //CSA
    private static string _keyLoadsForState = "--loadsForState";                           //CSA
    private static string _keySupportType = "--supportType";                               //CSA
    private static string _keyFrictionCoefficient = "--frictionCoefficient";                      //CSA
    private static string _keyCargoTankSet = "--cargoTankSet";   // The name of the set which defines cargo tank model units to include local pressure for                 
    private static string _keyWaveLoadAnalysis = "--waveLoad";                             //Wave Loads 

    /// <summary>
    /// Creates or overwrites lmlaInputFile. Numbers are formatted with the current culture, which
    /// ConvertStringToDouble tries first, so a file written and read under the same culture gives
    /// back the same values. Returns true once the file is closed.
    /// </summary>
    public static bool CreateLMLAInputFile(string lmlaInputFile, string globalModelResultsFile, string localModelFEMFile, string lmlaResultingFEMFile, double distTol,
      double angleTol,bool distributePointLoads, string localModelTranslation)
    {
      StreamWriter inputSw = new StreamWriter( lmlaInputFile, false);
      if ( inputSw == null )
      {
        return false;
      }

      inputSw.WriteLine("// Below are all attributes that are utilized by LMLA. You need to set up all REQUIRED PARAMETERS and you can alter how LMLA works, by changing OPTIONAL PARAMETERS.");
      inputSw.WriteLine("//*********************************************************************************************************");
      inputSw.WriteLine("// REQUIRED PARAMETERS");
      inputSw.WriteLine("//");
      inputSw.WriteLine("	// Input SIN file from cargo hold analysis.");
      inputSw.WriteLine("	// * {required}");
      inputSw.WriteLine("	// * examples:");
      // Help lines start with a tab and //, so RemoveComments leaves only whitespace and the
      // reader skips them; the key shown in the example is never read as a setting.
      inputSw.WriteLine("	//"+ _keySin+"=path");
      inputSw.WriteLine(_keySin + "=" + globalModelResultsFile);
      inputSw.WriteLine();
      inputSw.WriteLine("	// Input FEM file for local model without loads.");
      inputSw.WriteLine("	// * {required}");
      inputSw.WriteLine("	// * examples:");
      inputSw.WriteLine("	//" + _keyFem + "=path");
      inputSw.WriteLine(_keyFem+"=" + localModelFEMFile);
      inputSw.WriteLine();
      inputSw.WriteLine("	// Resulting FEM file for local model including local loads.");
      inputSw.WriteLine("	// * {required}");
      inputSw.WriteLine("	// * examples:");
      inputSw.WriteLine("	//" + _keyRes + "=path");
      inputSw.WriteLine(_keyRes + "=" + lmlaResultingFEMFile);
      inputSw.WriteLine();
      inputSw.WriteLine("	// Tolerance for mapping local model elements to global model elements [FEM units].");
      inputSw.WriteLine("	// * {required}");
      inputSw.WriteLine("	// * examples:");
      inputSw.WriteLine("	//" + _keyTol + "=<tolerance>");
      inputSw.WriteLine(_keyTol + "=" + distTol.ToString());
      inputSw.WriteLine();
	  inputSw.WriteLine("	// Distribute point loads in refined mesh areas");
	  inputSw.WriteLine("	// * {required}");
      inputSw.WriteLine("	// * examples:");
	  inputSw.WriteLine("	//" + _keyDis + "=yes or no");
	  // Only the literal yes is read back as true, so the flag is written in that form.
	  if (distributePointLoads)
	  {
		  inputSw.WriteLine(_keyDis + "=yes");
	  }
	  else
	  {
		  inputSw.WriteLine(_keyDis + "=no");
	  }

	  inputSw.WriteLine();
	  inputSw.WriteLine("//");
      inputSw.WriteLine("//*********************************************************************************************************");
      inputSw.WriteLine("// OPTIONAL PARAMETERS");
      inputSw.WriteLine();
      inputSw.WriteLine("	// Translation of local model in x, y and z direction [FEM units]");
      inputSw.WriteLine("	// * {optional}");
	  inputSw.WriteLine("	// * Default is 0.0 0.0 0.0");
      inputSw.WriteLine("	// * examples:");
      inputSw.WriteLine("	//" + _keyTra + "=10.0 0.0 0.0");
      // The translation string is written unchanged. The reader splits it on single spaces, so it
      // should hold up to three numbers such as 10.0 0.0 0.0. An empty string gives
      // --translation=, which reads back as an unmodified new Vector().
      inputSw.WriteLine(_keyTra + "=" + localModelTranslation);
      inputSw.WriteLine();
      inputSw.WriteLine("	// Angular tolerance for mapping local model elements to global model elements [deg].");
      inputSw.WriteLine("	// * {optional}");
      inputSw.WriteLine("	// * Default is 20.0 deg");
      inputSw.WriteLine("	// * examples:");
      inputSw.WriteLine("	//" + _keyTolAngle + "=20.0");
      inputSw.WriteLine(_keyTolAngle + "=" + angleTol.ToString());
      // Close flushes the buffered text to disk; until then the file may be incomplete.
      inputSw.Close();

      return true;
    }

    /// <summary>
    /// Every out value is set before any check, so callers receive defaults even on a false return.
    /// False comes only from an empty name or a missing file. Lines without a known key are
    /// skipped, a key given twice keeps its last value, and absent required keys still yield true,
    /// leaving those checks to Program.ReadInputFile. A numeric key with an empty or unreadable
    /// value throws from ConvertStringToDouble.
    /// </summary>
    public static bool ReadLMLAInputFile(string fileName,
      out string sinFileName, out string femFileName, out string resFileName, out double distTol, out double angleTol,
      out Vector translation, out bool distribute, out double temperatureGradient, out bool distribute_temperature,
      out bool distribute_support, out string supportContactSurfaceSet, out string loadsForState, out string supportType, out double frictionCoefficient, out string cargoTankSet, out bool waveLoadAnalysis)
    {
      sinFileName = "";
      femFileName = "";
      resFileName = "";
      distTol      = 0.0;
      // These values apply when a key is absent. The angle default of 20.0 matches the help text
      // CreateLMLAInputFile writes, while a distTol of 0.0 is rejected by the caller, which makes
      // --tol required in practice.
      angleTol     = 20.0;
      temperatureGradient = 500.0;
      translation = new Vector();
      distribute = false;
      distribute_temperature = false;

      distribute_support = false;
      supportContactSurfaceSet = "";
      loadsForState = "";
      supportType = "";
      frictionCoefficient = 0.0;
      cargoTankSet = "";
      waveLoadAnalysis = false;

      if (fileName.Length <= 0 || !File.Exists(fileName))
      {
        return false;
      }

      StreamReader sw = new StreamReader( fileName);

      while (! sw.EndOfStream)
      {
        string sline = sw.ReadLine();

        string stringVal = "";
        // At most one key is taken per line: the first key in this chain whose exact text precedes
        // the = wins.
        if (GetLineValue(sline, _keySin, out stringVal))
        {
          sinFileName = stringVal;
        }
        else if (GetLineValue(sline, _keyFem, out stringVal))
        {
          femFileName = stringVal;
        }
        else if (GetLineValue(sline, _keyRes, out stringVal))
        {
          resFileName = stringVal;
        }
        else if (GetLineValue(sline, _keyTol, out stringVal))
        {
          distTol = ConvertStringToDouble(stringVal);
        }
        else if (GetLineValue(sline, _keyTolAngle, out stringVal))
        {
          angleTol = ConvertStringToDouble(stringVal);
        }
        else if (GetLineValue(sline, _keyDis, out stringVal))
        {
          // Yes in any letter case gives true; no, true or 1 all give false.
          distribute = (stringVal.ToLower() == "yes");
        }
        else if (GetLineValue(sline, _keyTra, out stringVal))
        {
          translation = GetTranslationFromString(stringVal);
        }
        else if (GetLineValue(sline, _keyTemperatureGradient, out stringVal))
        {
          temperatureGradient = ConvertStringToDouble(stringVal);
        }
        else if (GetLineValue(sline, _keyDistributeTemperature, out stringVal))
        {
          distribute_temperature = (stringVal.ToLower() == "yes");
        }
        else if (GetLineValue(sline, _keyDistribute_support, out stringVal))
        {
          distribute_support = (stringVal.ToLower() == "yes");
        }
        else if (GetLineValue(sline, _keySupportContactSurfaceSet, out stringVal))
        {
          supportContactSurfaceSet = stringVal;
        }
        else if (GetLineValue(sline, _keyLoadsForState, out stringVal))
        {
          loadsForState = stringVal;
        }
        else if (GetLineValue(sline, _keySupportType, out stringVal))
        {
          supportType = stringVal;
        }
        else if (GetLineValue(sline, _keyFrictionCoefficient, out stringVal))
        {
          frictionCoefficient = ConvertStringToDouble(stringVal);
        }
        else if (GetLineValue(sline, _keyCargoTankSet, out stringVal))
        {
          cargoTankSet = stringVal;
        }
        else if (GetLineValue(sline, _keyWaveLoadAnalysis, out stringVal))
        {
           waveLoadAnalysis = (stringVal.ToLower() == "yes");
        }

      }
      
      sw.Close();
      return true;
    }

    /// <summary>
    /// Everything from the first // to the end of the line is dropped, so a value containing // is
    /// cut there: --tol=5 // mm becomes --tol=5 followed by a space.
    /// </summary>
    private static string RemoveComments(string line)
    {
      if (line.Length <= 0)
      {
        return "";
      }
      string noCommentLine = line;
      int commentNo = line.IndexOf("//");
      if (commentNo  >= 0)
      {
        noCommentLine = line.Remove(commentNo);
      }
      return noCommentLine;
    }

    /// <summary>
    /// Trace for key --tol on the line "  --Tol = 0.5 // mm": the comment is removed, the key is
    /// found at index 2 and the first = at index 8. The text between them trims and lowercases to
    /// --tol, and the value after the = trims to 0.5. Blank, comment-only or =-less lines return
    /// false with an empty value.
    /// </summary>
    private static bool GetLineValue(string line, string key , out string stringValue)
    {
      stringValue = "";

      line = RemoveComments(line);
      if (line.Length <= 0)
      {
        return false;
      }
      bool retValBool = false;
      int startNo = -1;
      if (key.Length > 0)
      {
          // Case is ignored here as in the comparison below. The substring test is confirmed by
          // the exact comparison, so --tol does not match a --tolX line.
          startNo = line.IndexOf(key, StringComparison.OrdinalIgnoreCase);
          if (startNo >= 0)
          {
              // The first = on the line ends the key, so any further = signs stay inside the
              // value.
              int equalNo = line.IndexOf("=");
              if (equalNo >= 0)
              {
                  string lineKey = line.Substring(startNo, equalNo-startNo);
                  lineKey = lineKey.Trim().ToLower();
                  if (lineKey == key.ToLower())
                  {
                      stringValue = line.Substring(equalNo + 1);
                      stringValue = stringValue.Trim();
                      retValBool = true;
                  }
              }
          } 
      }
      
      return retValBool;
    }

    /// <summary>
    /// Get Vector translation from string
    /// </summary>
    public static Vector GetTranslationFromString(string traslationStr)
    {
      // Tokens are positional among the pieces of a single-space split, and only the first three
      // count. With "10.0  0.0 5.0" the double space makes an empty second piece, so slot 1 is
      // left as constructed, slot 2 gets 0.0 and 5.0 is ignored. A token that is not a number
      // throws from ConvertStringToDouble.
      Vector retVal = new Vector();

      char[] sp = { ' '};
      string[] comp = traslationStr.Split(sp);
      if (comp != null && comp.Length > 0)
      {
        int noComp = Math.Min(3, comp.Length);
        for (int n = 0; n < noComp; n++)
        {
          string cstr = comp[n];
          cstr = cstr.Trim();
          if ( cstr.Length > 0 )
          {
            retVal.SetComponent(n, ConvertStringToDouble(cstr));
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// Throws a plain Exception, rather than returning a default, for null, empty or whitespace
    /// input and for text that neither parse accepts. NumberStyles.Float accepts surrounding
    /// whitespace, a leading sign and an exponent such as 1E-3.
    /// </summary>
    private static double ConvertStringToDouble(string stringValue)
    {
      if (String.IsNullOrWhiteSpace(stringValue))
      {
        throw new Exception("Unable to read double value from empty string.");
      }

      double retVal;
      // Current culture is tried first, without group separators, then invariant culture, so
      // "1.5" is read as 1.5 under a comma-decimal locale.
      if (!double.TryParse(stringValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out retVal) && !double.TryParse(stringValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out retVal))
      {
        throw new Exception("Unable to read double value from string '" + stringValue + "'.");
      }
      return retVal;
    }
  }
}
