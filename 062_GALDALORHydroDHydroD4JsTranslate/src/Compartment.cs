using System;
using System.Linq;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// This class is to create a new HydroD4 Compartment class
    /// </summary>
    public class Compartment : H4ConceptBase
    {
        #region Constructor

        /// <summary>
        /// Routes the legacy permeability and deckTank calls to their translators.
        /// </summary>
        public Compartment()
        {
            LineTranslators.Add("permeability", TranslateProperty_permeability);
            LineTranslators.Add("deckTank", TranslateProperty_deckTank);
        }

        #endregion

        /// <summary>
        /// Constructor of Compartment()
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            //Each compartment has its structure model, and each structure has its own compartment model. Each compartment model may contain several compartments
            string[] strArray = H4ConceptBase.GetParameters(dataInfo);
            // Second parameter is the load case number. Fewer than two parameters throws.
            string structureModelName = strArray[0].Trim();//The structure( DefaultStructure_) to which the compartment belongs
            string loadCaseNumber = strArray[1].Trim();
            string compartModelName = StructureModel.GetCompartmentModelName(structureModelName);            
            StringBuilder strBuilder = new StringBuilder();

            // The compartment model creation script is emitted only once per structure model.
            if (!Translator.Workspace.StructureModelToCompartmentModelDictionary.ContainsKey(structureModelName))
            {
                Translator.Workspace.StructureModelToCompartmentModelDictionary.Add(structureModelName, compartModelName);
                // Indexer throws if no create script was registered for this compartment model
                // name.
                string createCompModelScripts = Translator.Workspace.CompartmentModelToItsCreateScriptsDictionary[compartModelName];
                strBuilder.Append(createCompModelScripts);
                if (Translator.Workspace.StructureModelToItsTranslationDictionary.ContainsKey(structureModelName))
                {
                    string translation = Translator.Workspace.StructureModelToItsTranslationDictionary[structureModelName];
                    strBuilder.AppendLine(compartModelName + ".Translation = " + translation + ";");
                }
                strBuilder.AppendLine("////");
            }

            // The index is shared across all compartments, whatever their structure, and
            // incremented before use. It must match the order of the emitted Compartments.Add
            // calls.
            Translator.HydroModel.CompartmentIndex++;
            int cIndex = Translator.HydroModel.CompartmentIndex;
            // Add throws on a duplicate compartment name.
            Translator.HydroModel.CompartmentNameToIndexDictionary.Add(conceptName, cIndex);//Position of the compartment in the CompartmentModel
            Translator.HydroModel.CompartmentNameToItsStructureModelDictionary.Add(conceptName, structureModelName);
            Translator.HydroModel.CompartmentNameToLoadCaseNumberDictionary.Add(conceptName, loadCaseNumber);

            strBuilder.AppendLine(compartModelName + ".Compartments.Add(new Compartment());");
            strBuilder.AppendLine(string.Format("{0}.Compartments[{1}].LoadCaseNumber = {2};", compartModelName, cIndex, loadCaseNumber));
            strBuilder.AppendLine(string.Format("{0}.Compartments[{1}].CompartmentName = \"{2}\";", compartModelName, cIndex, conceptName));
            strBuilder.AppendLine(string.Format("{0}.Compartments[{1}].IsVisible = true;", compartModelName, cIndex));
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API permeability() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public  string TranslateProperty_permeability(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Uses the latest compartment index, not this concept's stored index. The call is
            // assumed to follow its own constructor directly.
            int compartmentPositionIndex = Translator.HydroModel.CompartmentIndex;//Position of the compartment in the CompartmentModel
            // Throws if the compartment constructor was never translated.
            string structureName = Translator.HydroModel.CompartmentNameToItsStructureModelDictionary[conceptName];
            string compartmentModelName = StructureModel.GetCompartmentModelName(structureName);
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine(string.Format("{0}.Compartments[{1}].Permeability = {2};", compartmentModelName, compartmentPositionIndex, dataInfo));
            // The structure reduction is derived from the same permeability reference.
            string reduction_value = Permeability.GetStructureReductionName(dataInfo);
            strBuilder.AppendLine(string.Format("{0}.Compartments[{1}].StructureReduction = {2};", compartmentModelName, compartmentPositionIndex, reduction_value));
            return strBuilder.ToString();
        }


        /// <summary>
        /// Translate the method API deckTank() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public string TranslateProperty_deckTank(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            int compartmentPositionIndex = Translator.HydroModel.CompartmentIndex;//Position of the compartment in the CompartmentModel
            string structureName = Translator.HydroModel.CompartmentNameToItsStructureModelDictionary[conceptName];
            string compartmentModelName = StructureModel.GetCompartmentModelName(structureName);
            // Unknown deck tank names yield no output.
            if (Translator.Workspace.DeckTankDictionary.ContainsKey(dataInfo))
            {
                bool isDeckTank = Translator.Workspace.DeckTankDictionary[dataInfo];
                StringBuilder strBuilder = new StringBuilder();
                // Lower-cased so the script receives true/false rather than True/False.
                strBuilder.AppendLine(string.Format("{0}.Compartments[{1}].IsDeckTank = {2};", compartmentModelName, compartmentPositionIndex, isDeckTank.ToString().ToLower()));
                return strBuilder.ToString();
            }
            return string.Empty;
        }
    }
}
