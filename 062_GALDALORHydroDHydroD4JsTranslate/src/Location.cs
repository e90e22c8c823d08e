/*
 * Translates location constructors, their environment property lines and setDepth into script
 * lines under /Workspace/Environment. Each constructor appends its name to
 * Translator.Workspace.LocationNameList, which LoadingCondition reads to decide whether a location
 * can be assigned automatically. The property translators pass their value through UnitTranslator.
 * The water density translator also reads the density units: it records the workspace mass and
 * length units the first time they are seen, and clears a supported-units flag for unit pairs that
 * are not listed.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class Location: H4ConceptBase
    {
        /// <summary>
        /// Keys include the accessor chain, such as "air().density", so lookups must match that
        /// exact text.
        /// </summary>
        public Location()
        {
            // properties
            this.LineTranslators.Add("gravity", TranslateProperty_gravity);
            this.LineTranslators.Add("air().density", TranslateProperty_air_density);
            this.LineTranslators.Add("air().kinematicViscosity", TranslateProperty_air_kinematicViscosity);
            this.LineTranslators.Add("water().density", TranslateProperty_water_density);
            this.LineTranslators.Add("water().kinematicViscosity", TranslateProperty_water_kinematicViscosity);
            // methods
            this.LineTranslators.Add("setDepth", TranslateMethod_setDepth);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // The check runs before this name is added, so the limitation is logged when the
            // second location arrives. A third or later location finds a count above 1 and logs
            // nothing more here.
            if (Translator.Workspace.LocationNameList.Count == 1)
            {
                AddLimitationInfo("Location", "Number of locations specified is more than 1. Assignment to locations must be done manually for each loading condition.");
            }
                
            var builder = new StringBuilder(); 
            builder.AppendLine("Environment = Reference(\"/Workspace/Environment\");");
            string locationAssignment = string.Format("{0} = new Location(Environment, \"{0}\");", conceptName);
            builder.AppendLine(locationAssignment);
            
            // This add comes after the check above, so the list length equals the number of
            // locations translated so far.
            Translator.Workspace.LocationNameList.Add(conceptName);
            return builder.ToString();
        }

        public string TranslateProperty_gravity(string conceptName, string dataInfo, string cleanJsFilePath, 
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string value = conceptName + ".Gravity = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            return builder.ToString();
        }

        public string TranslateProperty_air_density(string conceptName, string dataInfo, string cleanJsFilePath, 
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string value = conceptName + ".AirDensity = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            return builder.ToString();
        }

        public string TranslateProperty_air_kinematicViscosity(string conceptName, string dataInfo, 
            string cleanJsFilePath, string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string value = conceptName + ".AirKinematicViscosity = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            return builder.ToString();
        }

        public string TranslateProperty_water_density(string conceptName, string dataInfo, string cleanJsFilePath, 
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string value = conceptName + ".WaterDensity = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            // Group 2 captures the letters before "/" and group 3 the letters before "^3". For
            // example, "1025 Kg/m^3" gives mass "Kg" and length "m". Text without a space before
            // the unit, or without "^3", does not match.
            var densityRegex = new Regex("^([0-9]*[.])?[0-9]+[e[\\+|-]*[0-9]+]* ([A-Za-z]*)\\/([A-Za-z]*)\\^3");
            Match densityMatch = densityRegex.Match(dataInfo);
            if (densityMatch.Success)
            {
                string massUnit = densityMatch.Groups[2].Value;
                string lengthUnit = densityMatch.Groups[3].Value;
                // Each clause is false for exactly one listed pair, so the flag is cleared when
                // the pair is none of the eight accepted combinations, e.g. "Kg" with "mm". The
                // comparison is case-sensitive, so "kg" with "m" also clears it.
                if ((!lengthUnit.Equals("m") || !massUnit.Equals("Kg")) && 
                    (!lengthUnit.Equals("m") || !massUnit.Equals("tonne")) && 
                    (!lengthUnit.Equals("mm") || !massUnit.Equals("tonne")) && 
                    (!lengthUnit.Equals("ft") || !massUnit.Equals("slug")) && 
                    (!lengthUnit.Equals("ft") || !massUnit.Equals("lb")) && 
                    (!lengthUnit.Equals("ft") || !massUnit.Equals("kips")) &&
                    (!lengthUnit.Equals("in") || !massUnit.Equals("lb")) &&
                    (!lengthUnit.Equals("in") || !massUnit.Equals("kips")))
               {
                    // This flag is only ever set to false here, so one unsupported density in any
                    // location marks the whole workspace.
                    Translator.Workspace.IsInputUnitSupported = false;
               }
               string massUnitTranslate = UnitTranslator.Translate(massUnit);
               string lengthUnitTranslate = UnitTranslator.Translate(lengthUnit);
               // The first density that matches sets these values. Later locations never overwrite
               // unit information that is already set, even when their units differ.
               if (string.IsNullOrEmpty(Translator.Workspace.InputUnitInformation))
               {
                    Translator.Workspace.InputUnitInformation = "Mass: " + massUnit + "   Length: " + lengthUnit;
               }
               if (string.IsNullOrEmpty(Translator.Workspace.MassUnit))
               {
                    Translator.Workspace.MassUnit = massUnitTranslate;
               }
               if (string.IsNullOrEmpty(Translator.Workspace.LengthUnit))
               {
                    Translator.Workspace.LengthUnit = lengthUnitTranslate;
               }
            }
            else
            {
                // A density text the pattern cannot read also clears the supported-units flag.
                Translator.Workspace.IsInputUnitSupported = false;
            }
            
            return builder.ToString();
        }

        public string TranslateProperty_water_kinematicViscosity(string conceptName, string dataInfo, string cleanJsFilePath, 
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string value = conceptName + ".WaterKinematicViscosity = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            return builder.ToString();
        }

        public string TranslateMethod_setDepth(string conceptName, string dataInfo, string cleanJsFilePath, 
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string value = conceptName + ".WaterDepth = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            return builder.ToString();
        }
    }
}
