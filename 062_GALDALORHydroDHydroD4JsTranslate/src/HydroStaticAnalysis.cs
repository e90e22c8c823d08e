/*
 * Translates a stability analysis and its property and method lines into script lines, using
 * Translator.Workspace dictionaries to link the analysis to its loading condition and hydro model.
 * The constructor needs the condition to be registered already. It computes an azimuth angle from
 * the rotation-axis vector and records the analysis-to-condition link. The three heel-angle
 * properties emit nothing and only store their text. The later setKidTag line reads all three back
 * to build a HeelAngles object and, when the model has sectional-load data, a matching strength
 * analysis. Unsupported options become workspace messages instead of lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class HydroStaticAnalysis: H4ConceptBase
    {
        /// <summary>
        /// Each key has a matching message text. The text repeats the key padded with spaces so the
        /// explanation lines up in a column, and the rotation-axis text continues on a second,
        /// indented line.
        /// </summary>
        public static readonly string NotSupportedCutOffTypeKey = "StabilityAnalysis->cutOffType=GMInitialCutOff";
        public static readonly string NotSupportedCutOffTypeInfo =
                      "StabilityAnalysis->cutOffType=GMInitialCutOff                           The option \"No cut off\" is used";
        public static readonly string NotSupportedUndamagedLoadingConditionKey = "StabilityAnalysis->undamagedLoadingCondition";
        public static readonly string NotSupportedUndamagedLoadingConditionInfo =
                      "StabilityAnalysis->undamagedLoadingCondition                            Replaced by a reference to Upright condition in the new version of HydroD";
        public static readonly string LimitationRotationAxisKey = "StabilityAnalysis->rotationAxis";
        public static readonly string LimitationRotationAxisInfo =
                      "StabilityAnalysis->rotationAxis                                         Stability analysis with rotation axis Z-component different from zero has been specified. The projection of the rotation axis" + Environment.NewLine +
                      "                                                                        in the XY-plane will be used to obtain the azimuth angle.";

        /// <summary>
        /// These name helpers let other translators refer to objects derived from an analysis, e.g.
        /// "SA1" gives "HeelAngles_SA1", "StrengthAnalysis_SA1" and "HeelingForceModel_SA1".
        /// </summary>
        public static string GetHeelAnglesName(string stabilityAnalysisName)
        {
            return "HeelAngles_" + stabilityAnalysisName;
        }

        public static string GetStrengthAnalysisName(string stabilityAnalysisName)
        {
            return "StrengthAnalysis_" + stabilityAnalysisName;
        }

        public static string GetHeelingForceModelName(string stabilityAnalysisName)
        {
            return "HeelingForceModel_" + stabilityAnalysisName;
        }

        /// <summary>
        /// Property names and method names share one handler table keyed by the text that follows
        /// the concept name.
        /// </summary>
        public HydroStaticAnalysis()
        {
            // properties setting
            this.LineTranslators.Add("intervalStartAngle", TranslateProperty_intervalStartAngle);
            this.LineTranslators.Add("intervalEndAngle", TranslateProperty_intervalEndAngle);
            this.LineTranslators.Add("angleStep", TranslateProperty_angleStep);
            this.LineTranslators.Add("cutOffType", TranslateProperty_cutOffType);
            this.LineTranslators.Add("undamagedLoadingCondition", TranslateProperty_undamagedLoadingCondition);
            // methods setting 
            this.LineTranslators.Add("setKidTag", TranslateMethodSetKidTag);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Expects the fields in this order: loading condition, direction, rotation axis,
            // free-trim flag. The vector's inner commas must not be followed by a space, because
            // ", " is also the separator here and would split the vector.
            string[] dataSplitString = dataInfo.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
            string loadingConditionName = dataSplitString[0].Trim();
            string directionInput = dataSplitString[1].Trim();
            string rotationAxis = dataSplitString[2].Trim();
            string isFreeTrim = dataSplitString[3].Trim();

            // update workspace dictionary information, for merge multiple scripts
            Translator.Workspace.HydroStaticAnalysisToLoadingConditionDictionary.Add(conceptName, loadingConditionName);
            // The indexer throws KeyNotFoundException unless the LoadingCondition constructor for
            // this name was translated earlier.
            string hydroModelName = Translator.Workspace.LoadingConditionToHydroModelDictionary[loadingConditionName];

            var builder = new StringBuilder(); 
            builder.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            builder.AppendLine(conceptName + " = new StabilityAnalysis(Analyses, \"" + conceptName + "\");");
            builder.AppendLine(conceptName + ".HydroModel = DeferredReference(\"/Workspace/HydroModels/" + hydroModelName + "\");");
            builder.AppendLine(conceptName + ".LoadCaseDefinition = LoadCaseDefinition.LoadingCondition;");
            // The condition is addressed as a child of its hydro model in the deferred path.
            builder.AppendLine(conceptName + ".LoadingCondition = DeferredReference(\"/Workspace/HydroModels/" + hydroModelName + "/" + loadingConditionName + "\");");

            // azimuth angle information
            rotationAxis = rotationAxis.Replace("Vector3d(", "");
            rotationAxis = rotationAxis.Replace(")", "");
            var axisInformationArray = rotationAxis.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            string xAxisInfo = axisInformationArray[0].Trim();
            string yAxisInfo = axisInformationArray[1].Trim();
            string zAxisInfo = axisInformationArray[2].Trim();
            // Splitting on whitespace (null separators) and keeping the first token drops a
            // trailing unit, e.g. "1 m" becomes "1".
            string xAxisInfoParse = xAxisInfo.Split((string[])null, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
            string yAxisInfoParse = yAxisInfo.Split((string[])null, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
            string zAxisInfoParse = zAxisInfo.Split((string[])null, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
            // Invariant culture fixes "." as the decimal separator whatever the machine locale is.
            // A non-numeric token throws FormatException.
            double nxValue = double.Parse(xAxisInfoParse, CultureInfo.InvariantCulture);
            double nyValue = double.Parse(yAxisInfoParse, CultureInfo.InvariantCulture);
            double nzValue = double.Parse(zAxisInfoParse, CultureInfo.InvariantCulture);
            // Only the XY projection feeds the angle, so a nonzero Z is recorded as a limitation
            // and otherwise ignored.
            if (nzValue != 0)
            {
                AddLimitationInfo("StabilityAnalysis->rotationAxis", "Stability analysis with rotation axis Z-component different from zero has been specified. The projection of the rotation axis" + Environment.NewLine + "                                                                        in the XY-plane will be used to obtain the azimuth angle.");
            }
            // Atan2 returns the direction of the XY projection in radians, from -pi to pi, which
            // is then converted to degrees. For example, axis (0, 1, 0) gives 90, (-1, 0, 0) gives
            // 180, and (0, 0, 1) gives 0.
            double azimuthAngleValue = Math.Atan2(nyValue, nxValue) * 180 / Math.PI;
            // The format "0.######" keeps up to six decimals and drops trailing zeros. So 90
            // prints as "90", and axis (2, 1, 0), whose angle is 26.5650511..., prints as
            // "26.565051".
            builder.AppendLine(conceptName + ".AzimuthAngles.Add(" + azimuthAngleValue.ToString("0.######", CultureInfo.InvariantCulture) + " deg);");

            // free trim
            builder.AppendLine(conceptName + ".FreeTrim = " + isFreeTrim + ";");
            
            return builder.ToString();
        }

        /// <summary>
        /// Creates the per-analysis dictionary on first use, so the three angle properties may
        /// arrive in any order. The "0 deg" placeholder is overwritten at once, so the stored value
        /// is always the latest argument. An empty string is returned because the angles are only
        /// written out by setKidTag.
        /// </summary>
        public string TranslateProperty_intervalStartAngle(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            // add stability properties information into workspace dictionary
            if (!Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary.ContainsKey(conceptName))
            {
                Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary.Add(conceptName, new Dictionary<string,string>());
            }
            Dictionary<string, string> stablilityPropertiesInfo = Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary[conceptName];
            if (!stablilityPropertiesInfo.ContainsKey("intervalStartAngle"))
            {
                stablilityPropertiesInfo.Add("intervalStartAngle", "0 deg");
            }
            stablilityPropertiesInfo["intervalStartAngle"] = dataInfo;

            // no result
            return string.Empty;
        }

        /// <summary>
        /// Same storage pattern as the start angle, under the key "intervalEndAngle".
        /// </summary>
        public string TranslateProperty_intervalEndAngle(string conceptName, string dataInfo, string cleanJsFilePath, 
            string workspaceFolderPath)
        {
            // add stability properties information into workspace dictionary
            if (!Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary.ContainsKey(conceptName))
            {
                Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary.Add(conceptName, new Dictionary<string, string>());
            }
            Dictionary<string, string> stablilityPropertiesInfo = Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary[conceptName];
            if (!stablilityPropertiesInfo.ContainsKey("intervalEndAngle"))
            {
                stablilityPropertiesInfo.Add("intervalEndAngle", "0 deg");
            }
            stablilityPropertiesInfo["intervalEndAngle"] = dataInfo;

            // no result
            return string.Empty;
        }

        /// <summary>
        /// Same storage pattern as the start angle, under the key "angleStep".
        /// </summary>
        public string TranslateProperty_angleStep(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            // add stability properties information into workspace dictionary
            if (!Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary.ContainsKey(conceptName))
            {
                Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary.Add(conceptName, new Dictionary<string, string>());
            }
            Dictionary<string, string> stablilityPropertiesInfo = Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary[conceptName];
            if (!stablilityPropertiesInfo.ContainsKey("angleStep"))
            {
                stablilityPropertiesInfo.Add("angleStep", "0 deg");
            }
            stablilityPropertiesInfo["angleStep"] = dataInfo;

            // no result
            return string.Empty;
        }

        /// <summary>
        /// Maps the old cut-off names to target names, with SecondInterceptCutOff becoming
        /// SecondZeroCutOff. Any unrecognized name falls through to NoCutOff and still emits a
        /// line. GMInitialCutOff emits nothing and records a not-supported message; the ContainsKey
        /// check keeps repeats from throwing on Add.
        /// </summary>
        public string TranslateProperty_cutOffType(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string cutOffType = "CutOff.NoCutOff";
            dataInfo = dataInfo.Trim();
            if (dataInfo.Equals("FirstFloodCutOff"))
            {
                cutOffType = "CutOff.FirstFloodCutOff";
            }
            else if (dataInfo.Equals("SecondInterceptCutOff"))
            {
                cutOffType = "CutOff.SecondZeroCutOff";
            }
            else if (dataInfo.Equals("GMInitialCutOff"))
            {
                if (!Translator.Workspace.FeaturesNotSupported.ContainsKey(NotSupportedCutOffTypeKey))
                {
                    Translator.Workspace.FeaturesNotSupported.Add(NotSupportedCutOffTypeKey, NotSupportedCutOffTypeInfo);
                }
                return string.Empty;
            }
            builder.AppendLine(conceptName + ".CutOff = " + cutOffType + ";");
            return builder.ToString();
        }

        /// <summary>
        /// The argument is ignored. Any use of this property only records the not-supported
        /// message, once per workspace.
        /// </summary>
        public string TranslateProperty_undamagedLoadingCondition(string conceptName, string dataInfo, 
            string cleanJsFilePath, string workspaceFolderPath)
        {
            if (!Translator.Workspace.FeaturesNotSupported.ContainsKey(NotSupportedUndamagedLoadingConditionKey))
            {
                Translator.Workspace.FeaturesNotSupported.Add(NotSupportedUndamagedLoadingConditionKey, NotSupportedUndamagedLoadingConditionInfo);
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes out the stored heel-angle settings. All three of intervalStartAngle,
        /// intervalEndAngle and angleStep must have been translated for this analysis before this
        /// line, otherwise the dictionary lookups throw KeyNotFoundException.
        /// </summary>
        public string TranslateMethodSetKidTag(string conceptName, string dataInfo, string cleanJsFilePath, 
            string workspaceFolderPath)
        {
            StringBuilder builder = new StringBuilder();
            
            // heel angles related information
            Dictionary<string, string> stabilityPropertyDictionary = 
                   Translator.Workspace.HydroStaticAnalysisToItsHeelAnglesDictionary[conceptName];            
            string fromAngle = stabilityPropertyDictionary["intervalStartAngle"];
            string toAngle = stabilityPropertyDictionary["intervalEndAngle"];
            string step = stabilityPropertyDictionary["angleStep"];
            builder.AppendLine("StabilityProperties = Reference(\"/Workspace/StabilityProperties\");");
            string heelAnglesName = GetHeelAnglesName(conceptName);
            builder.AppendLine(heelAnglesName + " = new HeelAngles(StabilityProperties, \"" + heelAnglesName + "\");");
            // A single interval at index 0 carries the whole from, to and step range.
            builder.AppendLine(heelAnglesName + ".Items.Add(new HeelAngleInterval());");
            builder.AppendLine(heelAnglesName + ".Items[0].FromAngle = " + fromAngle + ";");
            builder.AppendLine(heelAnglesName + ".Items[0].ToAngle = " + toAngle + ";");
            builder.AppendLine(heelAnglesName + ".Items[0].Step = " + step + ";");
            builder.AppendLine(conceptName + " = Reference(\"/Workspace/Analyses/" + conceptName + "\");");
            builder.AppendLine(conceptName + ".HeelAngles =DeferredReference(\"/Workspace/StabilityProperties/" + heelAnglesName + "\");");

            // strength analysis
            string loadingConditionName = Translator.Workspace.HydroStaticAnalysisToLoadingConditionDictionary[conceptName];
            string hydroModelName = Translator.Workspace.LoadingConditionToHydroModelDictionary[loadingConditionName];
            if (Translator.Workspace.HydroModelToSectionalLoadInfoToLoadCrossSectionsNameDictionary.ContainsKey(hydroModelName))
            {
                builder.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
                string strengthAnalysisName = GetStrengthAnalysisName(conceptName);
                builder.AppendLine(strengthAnalysisName + " = new StrengthAnalysis(Analyses, \"" + strengthAnalysisName + "\");");
                builder.AppendLine(strengthAnalysisName + ".HydroModel = DeferredReference(\"/Workspace/HydroModels/" + hydroModelName + "\");");
                builder.AppendLine(strengthAnalysisName + ".LoadCaseDefinition = LoadCaseDefinition.LoadingCondition;");
                builder.AppendLine(strengthAnalysisName + ".LoadingCondition = DeferredReference(\"/Workspace/HydroModels/" + hydroModelName + "/" + loadingConditionName + "\");");   
            }
            return builder.ToString();
        }
    }
}
