/*
 * Writes and reads the key=value text file that sets up an LMLA run: the global results file, the
 * local FEM file, the output file, tolerances, the point-load flag and a translation.
 * CreateLMLAInputFile writes each key under tab-indented comment lines that describe it.
 * ReadLMLAInputFile reads a file line by line and passes each line through GetLineValue, which
 * strips everything from "//" onward and compares the text before the first '=' with one key from
 * the static key table at the end of the class. The writer and reader share only that key table,
 * so every key the writer emits is one the reader recognises. GetTranslationFromString turns the
 * translation value into up to three vector components.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{

    /// <summary>
    /// Holds only static file helpers, plus a constructor that hands the ship model to the parent;
    /// none of the helpers touch instance state.
    /// </summary>
    public class FEMCommands_LMLA : FEMCommands_Parent
    {
        //**************************************************************************
		//**************************************************************************
        public FEMCommands_LMLA(CsisShip csisShip) : base(csisShip)
        {
        }

        //**************************************************************************
		//**************************************************************************
        public static bool CreateLMLAInputFile(string lmlaInputFile, string globalModelResultsFile, string localModelFEMFile, 
            string lmlaResultingFEMFile, double distTol, double angleTol, bool distributePointLoads, string localModelTranslation)
        {
            // Any existing file is overwritten, since append is false. Only seven keys are
            // written: sin, fem, res, tol, distribute, translation and angle tolerance. The
            // temperature, support, friction, cargo tank and wave keys that ReadLMLAInputFile
            // accepts are not written, so reading this file back leaves those at their defaults.
            StreamWriter sw = new(lmlaInputFile, false);
            if (sw == null)
                return false;

            // Some information to the user
            sw.WriteLine("// Below are all attributes that are utilized by LMLA. You need to set up all REQUIRED PARAMETERS and you can alter how LMLA works, by changing OPTIONAL PARAMETERS.");
            // Every descriptive line starts with "//", so on reading, RemoveComments drops it.
            // This includes example lines such as "\t//--glo_sin=path", which therefore never
            // match a key.
            sw.WriteLine("//*********************************************************************************************************");
            sw.WriteLine("// REQUIRED PARAMETERS");
            sw.WriteLine("//");

            // Write input SIN file name
            sw.WriteLine("\t// Input SIN file from cargo hold analysis.");
            sw.WriteLine("\t// * {required}");
            sw.WriteLine("\t// * examples:");
            sw.WriteLine("\t//--glo_sin=path");
            // Each value line is the key, '=', then the value with no spaces around it; paths go
            // in exactly as given.
            sw.WriteLine(_keySin + "=" + globalModelResultsFile);
            sw.WriteLine();

            // Write input FEM file name
            sw.WriteLine("\t// Input FEM file for local model without loads.");
            sw.WriteLine("\t// * {required}");
            sw.WriteLine("\t// * examples:");
            sw.WriteLine("\t//--loc_fem=path");
            sw.WriteLine(_keyFem + "=" + localModelFEMFile);
            sw.WriteLine();

            // Write resulting FEM file name (including local load)
            sw.WriteLine("\t// Resulting FEM file for local model including local loads.");
            sw.WriteLine("\t// * {required}");
            sw.WriteLine("\t// * examples:");
            sw.WriteLine("\t//--res_fem=path");
            sw.WriteLine(_keyRes + "=" + lmlaResultingFEMFile);
            sw.WriteLine();

            // Write tolerance parameter
            sw.WriteLine("\t// Tolerance for mapping local model elements to global model elements [FEM units].");
            sw.WriteLine("\t// * {required}");
            sw.WriteLine("\t// * examples:");
            sw.WriteLine("\t//--tol=<tolerance>");
            // The tolerance is written with the default ToString, so its decimal separator follows
            // the current culture.
            sw.WriteLine(_keyTol + "=" + distTol.ToString());
            sw.WriteLine();

            // Write distribute parameter
            sw.WriteLine("\t// Distribute point loads in refined mesh areas");
            sw.WriteLine("\t// * {required}");
            sw.WriteLine("\t// * examples:");
            sw.WriteLine("\t//--distribute=yes or no");
            // The flag is written as the words yes or no, which is the form the reader compares
            // against.
            if (distributePointLoads)
                sw.WriteLine(_keyDis + "=yes");
            else
                sw.WriteLine(_keyDis + "=no");
            sw.WriteLine();

            // Write everything related to optional parameters.
            sw.WriteLine("//");
            sw.WriteLine("//*********************************************************************************************************");
            sw.WriteLine("// OPTIONAL PARAMETERS");
            sw.WriteLine();

            // Write translation parameter.
            sw.WriteLine("\t// Translation of local model in x, y and z direction [FEM units]");
            sw.WriteLine("\t// * {optional}");
            sw.WriteLine("\t// * Default is 0.0 0.0 0.0");
            sw.WriteLine("\t// * examples:");
            sw.WriteLine("\t//--translation=10.0 0.0 0.0");
            // The translation string is written unchanged; the reader expects up to three
            // space-separated numbers, which is the form GetTranslationFromString parses.
            sw.WriteLine(_keyTra + "=" + localModelTranslation);
            sw.WriteLine();

            // Write angle tolerance parameter
            sw.WriteLine("\t// Angular tolerance for mapping local model elements to global model elements [deg].");
            sw.WriteLine("\t// * {optional}");
            sw.WriteLine("\t// * Default is 20.0 deg");
            sw.WriteLine("\t// * examples:");
            sw.WriteLine("\t//--angleTol=20.0");
            sw.WriteLine(_keyTolAngle + "=" + angleTol.ToString());


            sw.Close();

            return true;
        }

        //**************************************************************************
		//**************************************************************************
        public static bool ReadLMLAInputFile(string fileName, out string sinFileName, out string femFileName, out string resFileName  
            , out double distTol, out double angleTol, out Vector translation, out bool distribute, 
            out double temperatureGradient,
            out bool distribute_temperature,
            out bool distribute_support,
            out string supportContactSurfaceSet,
            out string loadsForState,
            out string supportType,
            out double frictionCoefficient,
            out string cargoTankSet,
            out bool waveLoadAnalysis)
        {
            // Every out parameter gets a value before any return. A caller whose file is missing,
            // or whose file lacks a key, gets these defaults: tolerance 0, angle tolerance 20,
            // temperature gradient 500, all flags false and all strings empty.
            sinFileName = "";
            femFileName = "";
            resFileName = "";
            distTol = 0.0;
            temperatureGradient = 500.0;
            angleTol = 20.0;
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

            // An empty name or a nonexistent file returns false with the defaults above. Otherwise
            // the result is true, even if no line matched any key.
            if (fileName.Length <= 0)
                return false;
            if(File.Exists(fileName) == false)
                return false;

            StreamReader sr = new(fileName);
            while (!sr.EndOfStream)
            {
                // Each line is tested against the keys in a fixed order, and the first match ends
                // the chain. A key repeated later in the file overwrites the earlier value, and
                // unrecognised lines are skipped.
                string aLine = sr.ReadLine();

                // Check if any of the tags are here.
                string stringValue = "";
                if (GetLineValue(aLine, _keySin, out stringValue))
                {
                    sinFileName = stringValue;
                }
                else
                if (GetLineValue(aLine, _keyFem, out stringValue))
                {
                    femFileName = stringValue;
                }
                else
                if (GetLineValue(aLine, _keyRes, out stringValue))
                {
                    resFileName = stringValue;
                }
                else
                if (GetLineValue(aLine, _keyTol, out stringValue))
                {
                    distTol = ConvertStringToDouble(stringValue);
                }
                else
                if (GetLineValue(aLine, _keyTolAngle, out stringValue))
                {
                    angleTol = ConvertStringToDouble(stringValue);
                }
                else
                if (GetLineValue(aLine, _keyDis, out stringValue))
                {
                    // Only "yes", in any letter case, sets the flag; "no", "true" or anything else
                    // leaves it false.
                    distribute = (stringValue.ToLower() == "yes");
                }
                else
                if (GetLineValue(aLine, _keyTra, out stringValue))
                {
                    // A translation with fewer than three numbers sets only the leading
                    // components; see GetTranslationFromString.
                    translation = GetTranslationFromString(stringValue);
                }
                else
                if (GetLineValue(aLine, _keyTemperatureGradient, out stringValue))
                {
                    temperatureGradient = ConvertStringToDouble(stringValue);
                }
                else 
                if (GetLineValue(aLine, _keyDistributeTemperature, out stringValue)) 
                {
                    distribute_temperature = stringValue.ToLower() == "yes";
                    
                }
                else 
                if (GetLineValue(aLine, _keyDistribute_support, out stringValue)) 
                {
                    distribute_support = stringValue.ToLower() == "yes";
                }
                else 
                if (GetLineValue(aLine, _keySupportContactSurfaceSet, out stringValue)) 
                {
                    supportContactSurfaceSet = stringValue;
                }
                else 
                if (GetLineValue(aLine, _keyLoadsForState, out stringValue)) 
                {
                    loadsForState = stringValue;
                }
                else 
                if (GetLineValue(aLine, _keySupportType, out stringValue)) 
                {
                    supportType = stringValue;
                }
                else 
                if (GetLineValue(aLine, _keyFrictionCoefficient, out stringValue)) 
                {
                    frictionCoefficient = ConvertStringToDouble(stringValue);
                }
                else 
                if (GetLineValue(aLine, _keyCargoTankSet, out stringValue)) 
                {
                    cargoTankSet = stringValue;
                }
                else 
                if (GetLineValue(aLine, _keyWaveLoadAnalysis, out stringValue)) 
                {
                    waveLoadAnalysis = stringValue.ToLower() == "yes";
                }

            }

            sr.Close();

            return true;
        }

        //**************************************************************************
		//**************************************************************************
        private static string RemoveComments(string line)
        {
            // Cuts the line at its first "//" with no notion of quoting, so a value that itself
            // contains "//" is truncated there. An empty line comes back empty.
            if (line.Length <= 0)
                return "";

            string returnLine = line;
            
            int removeIndex = line.IndexOf("//");
            if(removeIndex >= 0)
                returnLine = line.Remove(removeIndex);

            return returnLine;
        }

        //**************************************************************************
		//**************************************************************************
        private static bool GetLineValue(string line, string key, out string stringValue)
        {
            // Returns true with the trimmed text after the first '=' when the text from the key up
            // to that '=' equals the key, ignoring letter case and surrounding spaces. For
            // example, "  --tol = 0.5 // note" becomes "  --tol = 0.5 " after comment removal. The
            // key is found at index 2 and '=' at index 8, so the part "--tol " trims to "--tol"
            // and the value is "0.5".
            stringValue = "";

            line = RemoveComments(line);
            if (line.Length <= 0)
                return false;

            bool retValue = false;
            int keyIndex = -1;

            if (key.Length > 0)
            {
                // The tag should be at the beginning of the line. So we search for
                // the tag from the beginning of the line.
                keyIndex = line.IndexOf(key, StringComparison.OrdinalIgnoreCase);
                if (keyIndex >= 0)
                {
                    // Let's find the assignment character
                    int assignmentChar = line.IndexOf("=");
                    if (assignmentChar >= 0)
                    {
                        // Let's see that the beginning of the string the assignment character contains the key.
                        string part = line.Substring(keyIndex, assignmentChar - keyIndex).Trim();
                        if (part.ToLower() == key.ToLower())
                        {
                            // The value is everything after the first '=', so any later '='
                            // characters stay in it.
                            stringValue = line.Substring(assignmentChar + 1);
                            stringValue = stringValue.Trim();
                            retValue = true;
                        }
                    }
                }
            }

            return retValue;

        }

        //**************************************************************************
		//**************************************************************************
        public static Vector GetTranslationFromString(string traslationStr)
        {
            // Components that the loop below does not set keep whatever the Vector constructor
            // gives them.
            Vector translation = new();

            // Parse the translation string into parts
            char[] delims = { ' ' };
            // Splitting on single spaces keeps an empty entry for each repeated space, and empty
            // entries still use up one of the three slots. For example, "10.0  0.0 5.0" gives
            // "10.0", "", "0.0", "5.0": component 0 becomes 10.0, component 1 is left untouched,
            // component 2 becomes 0.0, and 5.0 is ignored.
            string[] parts = traslationStr.Split(delims);
            if (parts != null && parts.Length > 0)
            {
                // Only the first three tokens are considered, mapped by position to components 0,
                // 1 and 2.
                for (int i = 0; i < Math.Min(3, parts.Length); ++i)
                {
                    // Parse into a vector class
                    string aStr = parts[i].Trim();
                    if(aStr.Length > 0)
                    {
                        translation.SetComponent(i, ConvertStringToDouble(aStr));
                    }
                }
            }

            return translation;
        }

        /// <summary>
        /// Keys are matched case-insensitively against the trimmed text before a line's first '='.
        /// The match must be exact, so each key must stay unique as a whole string, though one key
        /// may be a prefix of another, as "--distribute" is of "--distribute_support".
        /// </summary>
        private static string _keySin = "--glo_sin";
        private static string _keyFem = "--loc_fem";
        private static string _keyRes = "--res_fem";
        private static string _keyTol = "--tol";
        private static string _keyTolAngle = "--angleTol";
        private static string _keyDis = "--distribute";
        private static string _keyTra = "--translation";
        private static string _keyTemperatureGradient = "--temperatureGradient";
        private static string _keyDistributeTemperature = "--distribute_temperature";
        private static string _keyDistribute_support = "--distribute_support";
        private static string _keySupportContactSurfaceSet = "--supportContactSurfaceSet";
        private static string _keyLoadsForState = "--loadsForState";
        private static string _keySupportType = "--supportType";
        private static string _keyFrictionCoefficient = "--frictionCoefficient";
        private static string _keyCargoTankSet = "--cargoTankSet";
        private static string _keyWaveLoadAnalysis = "--waveLoad";
    }
}
