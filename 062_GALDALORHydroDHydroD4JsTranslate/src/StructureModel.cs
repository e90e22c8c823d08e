/*
 * Translates a structure-model concept into two script fragments. The first is an element model
 * creation script, which the constructor returns. The second is a compartment model creation
 * script, which it files in Translator.Workspace keyed by compartment model name. It also records
 * the links from structure model to element model to compartment model, and from hydro model to
 * structure model. setModelTranslation keeps the concept's translation vector on the workspace in
 * Direction3D syntax.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class StructureModel
    */
    public class StructureModel : H4ConceptBase
    {
        /// <summary>
        /// Both methods use this, so the compartment model name always matches; for example concept
        /// "S1" gives "CompartmentModel_S1".
        /// </summary>
        public static string GetCompartmentModelName(string conceptName)
        {
            return "CompartmentModel_" + conceptName;
        }

        public StructureModel()
        {
            LineTranslators.Add("setModelTranslation", TranslateMethod_setModelTranslation);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Resets the compartment counter on Translator.HydroModel for the new structure model.
            Translator.HydroModel.CompartmentIndex = -1;

            // The values read are the hydro model name (first parameter) and the structure file
            // name (third).
            string[] tokens = GetParameters(dataInfo);
            var hydroModelName = tokens[0].Trim();
            tokens[1].Trim();
            var structureFileName = tokens[2].Trim();

            StringBuilder scripts = new StringBuilder();
            var elementModelName = AppendElementModelCreateScripts(scripts, conceptName, structureFileName, cleanJsFilePath, workspaceFolderPath);

            var compartmentModelName = GetCompartmentModelName(conceptName);
            StringBuilder compartmentScripts = new StringBuilder();
            compartmentScripts.AppendLine(hydroModelName + " = Reference(\"/Workspace/HydroModels/" + hydroModelName + "\");");
            compartmentScripts.AppendLine(compartmentModelName + " = new CompartmentModel(" + hydroModelName + ", \"" + compartmentModelName + "\");");
            compartmentScripts.AppendLine(compartmentModelName + ".ElementModel = DeferredReference(\"/Workspace/Models/" + elementModelName + "\");");
            compartmentScripts.AppendLine(compartmentModelName + ".Compartments.Clear();");

            Translator.Workspace.CompartmentModelToItsCreateScriptsDictionary.Add(compartmentModelName, compartmentScripts.ToString());
            Translator.Workspace.StructureModelToElementModelDict[conceptName] = elementModelName;

            Translator.Workspace.ElementModelToCompartmentModelDict[elementModelName] = compartmentModelName;
            Translator.Workspace.HydroModelToStructureModelDict[hydroModelName] = conceptName;

            return scripts.ToString();
        }

        public string TranslateMethod_setModelTranslation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder compartmentScripts = new StringBuilder();

            // For example, Vector3d(0_m, 0_m, 0_m) becomes new Direction3D(0_m, 0_m, 0_m).
            var clean = dataInfo.Replace("Vector3d", "new Direction3D");

            // Only the first translation per concept is stored; later calls do not replace it.
            if (!Translator.Workspace.StructureModelToItsTranslationDictionary.ContainsKey(conceptName))
            {
                Translator.Workspace.StructureModelToItsTranslationDictionary.Add(conceptName, clean);
            }

            var compartmentModelName = GetCompartmentModelName(conceptName);
            compartmentScripts.AppendLine(compartmentModelName + ".Translation = " + clean + ";");

            return string.Empty;
        }
    }
}
