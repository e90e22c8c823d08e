/*
 * Translates a hydro model constructor and four of its setter calls into script lines. The
 * constructor resets Translator.HydroModel to fresh intermediate data. It creates the model under
 * /Workspace/HydroModels together with a companion Openings object, and records in the workspace
 * whether the model is fixed. The AP and FP setters emit a line and also store the parsed value in
 * that intermediate data, so they need the constructor for the current model to have run first.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class HydroModel: H4ConceptBase
    {
        /// <summary>
        /// Handlers are keyed by the called method's name. Add throws if the same key is registered
        /// twice.
        /// </summary>
        public HydroModel()
        {
            // methods
            this.LineTranslators.Add("setColumnStabilized", TranslateMethod_setColumnStabilized);
            this.LineTranslators.Add("setBaselineZPos", TranslateMethod_setBaselineZPos);
            this.LineTranslators.Add("setAPXPos", TranslateMethod_setAPXPos);
            this.LineTranslators.Add("setFPXPos", TranslateMethod_setFPXPos);
        }

        /// <summary>
        /// Other translators can rebuild the openings variable from the model name, e.g. "Model1"
        /// gives "Openings_Model1".
        /// </summary>
        public static string GetOpeningsName(string hydroModelName)
        {
            return "Openings_" + hydroModelName;
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            Translator.HydroModel = new HydroModelIntermediateData();
            
            var builder = new StringBuilder();
            builder.AppendLine("HydroModels = Reference(\"/Workspace/HydroModels\");");
            string hydroModelAssignment = string.Format("{0} = new HydroModel(HydroModels, \"{0}\");", conceptName);
            builder.AppendLine(hydroModelAssignment);

            // create a corresponding openings
            builder.AppendLine(string.Format("{0} = new Openings({1}, \"{0}\");", GetOpeningsName(conceptName), conceptName));

            // Indexer assignment means a repeated model name overwrites its entry instead of
            // throwing. The value is true only for the exact argument text "HydroModelFixed".
            Translator.Workspace.HydroModelToIsFixedStructureDict[conceptName] = dataInfo.Equals("HydroModelFixed");
            return builder.ToString();
        }

        string TranslateMethod_setColumnStabilized(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var builder = new StringBuilder();
            string value = conceptName + ".MobileOffshoreDrillingUnitType = MobileOffshoreDrillingUnitType.ColumnStabilizedUnit;";
            // Any argument other than the exact text "false", including "true" or text with spaces
            // around it, keeps the column-stabilized type.
            if (dataInfo.Equals("false"))
            {
                value = conceptName + ".MobileOffshoreDrillingUnitType = MobileOffshoreDrillingUnitType.None;";
            }
            builder.AppendLine(value);
            return builder.ToString();
        }

        string TranslateMethod_setBaselineZPos(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder builder = new StringBuilder();
            // The argument is copied as it is, without the unit translation that the AP and FP
            // setters apply.
            string value = conceptName + ".BaselineZ = " + dataInfo + ";";
            builder.AppendLine(value);
            return builder.ToString();
        }

        string TranslateMethod_setAPXPos(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var builder = new StringBuilder();
            string value = conceptName + ".APx = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            var data = GetValueUnit(dataInfo);
            // Only the value part (Item1) of the parsed pair is kept in the shared intermediate
            // data.
            Translator.HydroModel.ApX = data.Item1;
            return builder.ToString();
        }

        string TranslateMethod_setFPXPos(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var builder = new StringBuilder();
            string value = conceptName + ".FPx = " + UnitTranslator.Translate(dataInfo) + ";";
            builder.AppendLine(value);
            var data = GetValueUnit(dataInfo);
            Translator.HydroModel.FpX = data.Item1;
            return builder.ToString();
        }
    }
}
