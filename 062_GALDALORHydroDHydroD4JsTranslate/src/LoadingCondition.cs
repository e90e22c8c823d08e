/*
 * Translates a loading condition constructor and three of its method calls into script lines. The
 * constructor registers the condition-to-hydro-model link that stability analyses look up later.
 * It also resets the compartment content index on the current hydro model data. It assigns a
 * location only when exactly one location has been translated so far. The setters map "true" and
 * other arguments to enum choices, and damping interpolation is reported as not supported instead
 * of being emitted.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class LoadingCondition: H4ConceptBase
    {
        public LoadingCondition()
        {
            // methods
            this.LineTranslators.Add("setByDraft", TranslateMethod_setByDraft);
            this.LineTranslators.Add("addDampingMatricesToWadam", TranslateMethod_addDampingMatricesToWadam);
            this.LineTranslators.Add("interpolateDampingMatrices", TranslateMethod_interpolateDampingMatrices);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Expects the hydro model, waterline Z, heel angle and trim angle in that order. The
            // last three are copied without unit translation.
            string[] dataSplits = GetParameters(dataInfo);
            string hydroModelName = dataSplits[0].Trim();
            string waterlineZ = dataSplits[1].Trim();
            string heelAngle = dataSplits[2].Trim();
            string trimAngle = dataSplits[3].Trim();

            // initialize hydro model compartment content index
            Translator.HydroModel.CompartmentContentIndex = -1;

            // update workspace dictionary
            Translator.Workspace.LoadingConditionToHydroModelDictionary.Add(conceptName, hydroModelName);

            var builder = new StringBuilder(); 
            builder.AppendLine(conceptName + " = new LoadingCondition(" + hydroModelName + ", \"" + conceptName + "\");");
            // Only locations translated before this condition count. With zero locations nothing
            // is emitted. With two or more, explanatory comment lines go into the output script
            // instead of an assignment.
            if (Translator.Workspace.LocationNameList.Count == 1)
            {
                builder.AppendLine(conceptName + ".Location = DeferredReference(\"/Workspace/Environment/" + Translator.Workspace.LocationNameList[0] + "\");");
            }
            else if (Translator.Workspace.LocationNameList.Count > 1)
            {
                builder.AppendLine("// If there is only one location in the workspace, it would be used for all loading conditions.");
                builder.AppendLine("// If there are more than one location in the workspace, the location property of loading conditions would not be assigned automatically.");
                builder.AppendLine("// In such case, please assign the location property manually after importing.");
            }

            builder.AppendLine(conceptName + ".WaterLineZ = " + waterlineZ + ";");
            builder.AppendLine(conceptName + ".HeelAngle = " + heelAngle + ";");
            builder.AppendLine(conceptName + ".TrimAngle = " + trimAngle + ";");

            return builder.ToString();
        }
        
        public string TranslateMethod_setByDraft(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            string value;
            // Only the exact text "true" selects drafts. Anything else, including "True", selects
            // waterline and trim.
            if (dataInfo.Equals("true"))
            {
                value = conceptName + ".LoadingConditionType = LoadingConditionType.Drafts;";
            }
            else
            {
                value = conceptName + ".LoadingConditionType = LoadingConditionType.WaterlineTrim;";
            }
            builder.AppendLine(value);
            return builder.ToString();
        }

        public string TranslateMethod_addDampingMatricesToWadam(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            var builder = new StringBuilder(); 
            // As with setByDraft, only the exact text "true" selects AddTo, and every other value
            // selects Overwrite.
            if (dataInfo.Equals("true"))
            {
                builder.AppendLine(conceptName + ".AdditionalMatricesUsage = AdditionalMatricesUsage.AddTo;");
            }
            else
            {
                builder.AppendLine(conceptName + ".AdditionalMatricesUsage = AdditionalMatricesUsage.Overwrite;");
            }
            return builder.ToString();  
        }

        public string TranslateMethod_interpolateDampingMatrices(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            // Only "true" is reported. Any other value is dropped silently, and no line is emitted
            // in either case.
            if (dataInfo.Equals("true"))
            {
                AddNotSupportedInfo("LoadingCondition->interpolateDampingMatrices(true)", "Damping matrices interpolation is no longer supported");
            }

            // no result
            return string.Empty;    
        }
    }
}
