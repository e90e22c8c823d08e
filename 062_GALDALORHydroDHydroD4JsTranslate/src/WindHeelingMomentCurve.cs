/*
 * Translates a wind heeling moment curve in two steps. The constructor writes no script. For the
 * user-defined type, it only records which hydrostatic analysis owns the curve. When the curve
 * property is translated later, that record is followed through the workspace maps to the loading
 * condition and hydro model. It then writes script for a heeling force model, a user-defined
 * moments object with one azimuth, and a table of moment values, and finally attaches the model to
 * the analysis. The drag coefficient and wind profile properties belong to the unsupported empiric
 * type, so they only log notices.
 */
using GALDALOR.HydroD.HydroModeling;
using System;
using System.Linq;
using System.Text;

using GALDALOR.HydroD.Analysis;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class WindHeelingMomentCurve : H4ConceptBase
    {
        public WindHeelingMomentCurve()
        {
            // Each key is a property or method name from the source script, and the matching
            // handler translates that line.
            this.LineTranslators.Add("curve", TranslateProperty_curve);
            this.LineTranslators.Add("dragCoefficientCurve", TranslateProperty_dragCoefficientCurve);
            this.LineTranslators.Add("dragBlockCoefficientCurve", TranslateProperty_dragBlockCoefficientCurve);
            this.LineTranslators.Add("windProfile", TranslateProperty_windProfile);
        }
        public override string TranslateConstructor(string conceptName, string dataInfo,string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();

            // first, analyze the constructor parameters
            var fields = dataInfo.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
            // The fields are split on a comma followed by a space. fields[0] is the hydrostatic
            // analysis name and fields[1] is the curve type, so input with fewer than two fields
            // makes the indexing throw.
            string HydroStaticAnalysisName = fields[0];
            string WindHeelingMomentCurveType = fields[1].Trim();
            
            // Curve types other than these two are passed over without a notice.
            if (WindHeelingMomentCurveType.Equals("WindHeelingMomentUserDefined"))
            {
                // record this curve, will be used in "curve" method
                Translator.Workspace.WindHeelingMomentCurveToHydroStaticAnalysisDictionary.Add(conceptName, HydroStaticAnalysisName);
            }
            else if (WindHeelingMomentCurveType.Equals("WindHeelingMomentEmpiricFlowGrid"))
            {
                AddNotSupportedInfo("WindHeelingMomentCurve->curveType=WindHeelingMomentEmpiricFlowGrid", "Heeling force model will not be created");
            }

            // Nothing is appended here, so the constructor always returns an empty string. The
            // script for this concept comes from the curve property.
            return sb.ToString();
        }
        public string TranslateProperty_curve(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            // Each link in the chain from curve to analysis, loading condition and hydro model
            // must already be recorded in the workspace. The constructor adds the first link only
            // for the user-defined type.
            string HydroStaticAnalysisName = Translator.Workspace.WindHeelingMomentCurveToHydroStaticAnalysisDictionary[conceptName];
            string LoadingConditionName = Translator.Workspace.HydroStaticAnalysisToLoadingConditionDictionary[HydroStaticAnalysisName];
            string HydroModelName = Translator.Workspace.LoadingConditionToHydroModelDictionary[LoadingConditionName];
            string HeelingForceModelName = HydroStaticAnalysis.GetHeelingForceModelName(HydroStaticAnalysisName);
            // remove the Array brackets "Array(...)"
            dataInfo = dataInfo.Replace("Array(", "");
            // Every closing parenthesis is removed, not only the one that ends the array.
            dataInfo = dataInfo.Replace(")", "");

            // retrieve all user defined items from the string
            string[] curveItems = dataInfo.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);

            // get the number of user defined items 
            // there are 2 elemets for a user defined item, HeelAngle and one of the element values in above table
            // so that the number is divided by 2
            int numberOfItems = curveItems.Length / 2;

            // define two string arrays to hold multiple HeelAngle and Element value
            string[] HelleAngle = new string[numberOfItems];
            string[] ElementValue = new string[numberOfItems];

            // extract the HeelAngle and element value from HydroD3's parameters to two string arrays
            for (int i = 0; i < numberOfItems; i++)
            {
                // Items alternate between heel angle and value. For "Array(0 deg, 1.5, 10 deg,
                // 2.0)", the split gives four items, so two pairs produce angles 0 deg and 10 deg
                // with values 1.5 and 2.0. A trailing odd item is dropped by the integer division.
                HelleAngle[i] = UnitTranslator.Translate(curveItems[i * 2]);
                ElementValue[i] = UnitTranslator.Translate(curveItems[i * 2 + 1]);
            }

            // The hydro model is bound again by its workspace path so the new heeling force model
            // can be created under it.
            sb.AppendLine(HydroModelName + " = Reference(\"/Workspace/HydroModels/" + HydroModelName + "\");");

            // The moments and table objects below use fixed script names, not names derived from
            // conceptName.
            sb.AppendLine(HeelingForceModelName + " = new HeelingForceModel(" + HydroModelName + ", \"" + HeelingForceModelName + "\");");
            sb.AppendLine(HeelingForceModelName + ".ElementModel = null;");
            sb.AppendLine(HeelingForceModelName + ".Translation = null;");
            
            //UserDefinedWindHeelingMomentsType.Azimuth => (HydroD3's)“Tabulate for selected azimuth”
            sb.AppendLine("UserDefinedWindHeelingMoments1 = new UserDefinedWindHeelingMoments(" + HeelingForceModelName + ", \"UserDefinedWindHeelingMoments1\");");
            sb.AppendLine("UserDefinedWindHeelingMoments1.Type = UserDefinedWindHeelingMomentsType.Azimuth;");
            sb.AppendLine("UserDefinedWindHeelingMoments1.WaterlineZ = 0 m;");
            sb.AppendLine("UserDefinedWindHeelingMoments1.RotationAngle = 0 deg;");
            sb.AppendLine("UserDefinedWindHeelingMoments1.RotationAxisAzimuthAngle = 0 deg;");

            // add default azimuth=0, waterline_z=0 values
            sb.AppendLine("UserDefinedWindHeelingMoments1.Azimuths.Add(0 deg);");
            // There is exactly one azimuth and one waterline, so the table has a single azimuth
            // row. That is why every value is written into ItemsAzimuth[0].
            sb.AppendLine("UserDefinedWindHeelingMoments1.WaterlineZs.Add(0 m);");
            
            foreach (var i in HelleAngle)
            {
                sb.AppendLine("UserDefinedWindHeelingMoments1.HeelAngles.Add(" + i + ");");
            }

            //UserDefinedWindHeelingMomentTable->user defined wind heeling moment
            sb.AppendLine("UserDefinedWindHeelingMomentTable1 = new UserDefinedWindHeelingMomentTable(UserDefinedWindHeelingMoments1, \"UserDefinedWindHeelingMomentTable1\");");
            
            for (int i = 0; i < numberOfItems; i++)
            {
                // Column i pairs with the i-th heel angle added earlier, so both loops must keep
                // the same order.
                sb.AppendLine(string.Format("UserDefinedWindHeelingMomentTable1.ItemsAzimuth[0][{0}] = {1};", i, ElementValue[i]));
            }
            sb.AppendLine("UserDefinedWindHeelingMomentTable1.WaterlineZ = null;");
            sb.AppendLine("UserDefinedWindHeelingMomentTable1.RotationAxisAzimuthAngle = 0 deg;");
            sb.AppendLine("UserDefinedWindHeelingMomentTable1.HeelAngle = null;");
            
            //LoadingCondition->HydroStaticAnalysis
            sb.AppendLine(HydroStaticAnalysisName+" = Reference(\"/Workspace/Analyses/"+ HydroStaticAnalysisName + "\");");
            // The analysis is fetched by its path and its HeelingForceModel is set to the newly
            // created model.
            sb.AppendLine(HydroStaticAnalysisName+".HeelingForceModel = " + HeelingForceModelName+";");
            return sb.ToString();
        }
        /// <summary>
        /// This handler and the two that follow only log that their data belongs to the empiric
        /// flow grid type. They return no script.
        /// </summary>
        public string TranslateProperty_dragCoefficientCurve(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("DragCoefficientCurve", "Used by the unsupported feature: WindHeelingMomentCurve->curveType=WindHeelingMomentEmpiricFlowGrid");
            return string.Empty;
        }
        public string TranslateProperty_dragBlockCoefficientCurve(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("DragBlockCoefficientCurve", "Used by the unsupported feature: WindHeelingMomentCurve->curveType=WindHeelingMomentEmpiricFlowGrid");
            return string.Empty;
        }
        public string TranslateProperty_windProfile(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("WindProfile", "Used by the unsupported feature: WindHeelingMomentCurve->curveType=WindHeelingMomentEmpiricFlowGrid");
            // A wind profile logs two notices, one for the profile and one for its IMO MODU
            // variant.
            AddNotSupportedInfo("WindProfileIMO_MODU", "Used by the unsupported feature: WindHeelingMomentCurve->curveType=WindHeelingMomentEmpiricFlowGrid");
            return string.Empty;
        }
    }
}
