/*
 * Translates compartment contents: each one becomes an entry in a per-loading-condition contents
 * list, and its later method calls become assignments on that entry. The constructor must run
 * first, because it creates the list on first use, takes the next value of a single content
 * counter, and records the entry's reference and compartment on Translator.HydroModel. The
 * property handlers then look these up by concept name. Compartments must already be registered by
 * their own constructor, and setKidTag emits the compartment model update once the counter equals
 * the compartment count minus one.
 */
using System;
using System.Linq;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// This class is to create a new HydroD4 CompartmentContent class
    /// </summary>
    public class CompartmentContent : H4ConceptBase
    {
        #region Constructor

        public CompartmentContent()
        {
            LineTranslators.Add("intactFluid", TranslateProperty_intactFluid);
            LineTranslators.Add("fillingFraction", TranslateProperty_fillingFraction);
            LineTranslators.Add("flooded", TranslateProperty_flooded);
            LineTranslators.Add("damageFluid", TranslateProperty_damageFluid);
            LineTranslators.Add("setKidTag", TranslateProperty_setKidTag);
        }
        #endregion

        /// <summary>
        /// By default, every loading condition has a same compartment contents list.
        /// </summary>
        /// <param name="loadingCondition"></param>
        /// <returns></returns>
        public static string GetCompartmentContentsName(string loadingCondition)
        {
            // Example: loading condition LC1 gives Compartments1_LC1, so each loading condition
            // gets its own list name.
            return "Compartments1_" + loadingCondition;
        }

        /// <summary>
        /// Constructor of CompartmentContent()
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] strArray = H4ConceptBase.GetParameters(dataInfo);

            // The parameters are the loading condition name, then the compartment name.
            string loadingCondition = strArray[0].Trim();
            string compartment = strArray[1].Trim();

            StringBuilder strBuilder = new StringBuilder();
            // A compartment missing from the load case dictionary produces no output and consumes
            // no index. Its later property calls then find no reference and emit nothing, except
            // flooded and setKidTag, which throw KeyNotFoundException.
            if (Translator.HydroModel.CompartmentNameToLoadCaseNumberDictionary.ContainsKey(compartment))
            {
                string compartmentContentsName = GetCompartmentContentsName(loadingCondition);
                // Only the first content of a loading condition creates and clears its list; later
                // ones append to it.
                if (!Translator.HydroModel.LoadingConditionNameToCompartmentContentNameDictionary.ContainsKey(loadingCondition))
                {
                    strBuilder.AppendLine(compartmentContentsName + " = new CompartmentContents(" + loadingCondition + ", \"" + compartmentContentsName + "\");");
                    Translator.HydroModel.LoadingConditionNameToCompartmentContentNameDictionary.Add(loadingCondition, compartmentContentsName);
                    strBuilder.AppendLine(string.Format("{0}.Contents.Clear();", compartmentContentsName));
                }

                // One counter serves all loading conditions and advances before use, so the index
                // written into the script continues across lists instead of restarting for each
                // list.
                Translator.HydroModel.CompartmentContentIndex++;
                int cIndex = Translator.HydroModel.CompartmentContentIndex;
                // A repeated concept name keeps its first index here, but the Add calls below
                // throw on a duplicate key.
                if (!Translator.HydroModel.CompartmentContentToContentIndexDictionary.ContainsKey(conceptName))
                {
                    Translator.HydroModel.CompartmentContentToContentIndexDictionary.Add(conceptName, cIndex);
                }

                string loadCaseNumber = Translator.HydroModel.CompartmentNameToLoadCaseNumberDictionary[compartment];
                // Stores the script reference, for example Compartments1_LC1.Contents[3], that
                // intactFluid, fillingFraction and flooded write through.
                Translator.HydroModel.CompartmentContentNameToHydroD5ReferenceDictionary.Add(conceptName, string.Format("{0}.Contents[{1}]", compartmentContentsName, cIndex));
                Translator.HydroModel.CompartmentContentNameToCompartmentNameDictionary.Add(conceptName, compartment);
                //Body
                strBuilder.AppendLine(compartmentContentsName + ".Contents.Add(new CompartmentContent());");//Add empty CompartmentContent instance
                strBuilder.AppendLine(string.Format("{0}.Contents[{1}].LoadCaseNumber = {2};", compartmentContentsName, cIndex, loadCaseNumber));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Echoes the call as a script comment, then decides whether the compartment update is due.
        /// </summary>
        private string TranslateProperty_setKidTag(string conceptName, String dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            string[] strArray = H4ConceptBase.GetParameters(dataInfo);
            string kidTag = strArray[0].Trim();
            strBuilder.AppendLine("// " + conceptName + ".setKidTag(" + kidTag + ");");

            // Despite the variable name, this is the compartment name recorded by the constructor;
            // it keys the compartment-to-structure lookup below.
            string structureModelName = Translator.HydroModel.CompartmentContentNameToCompartmentNameDictionary[conceptName];
            
            //The following is moved from CompartmentContents constructor
            if (Translator.HydroModel.CompartmentContentIndex == Translator.HydroModel.CompartmentNameToLoadCaseNumberDictionary.Count - 1)
            {
                string compartmentModelName = StructureModel.GetCompartmentModelName(Translator.HydroModel.CompartmentNameToItsStructureModelDictionary[structureModelName]);
                strBuilder.AppendLine("// ***********************************************************"); strBuilder.AppendLine("// Update Compartments" + ""); strBuilder.AppendLine("// ***********************************************************".Replace("\r\n", ""));
                strBuilder.AppendLine(compartmentModelName + ".UpdateCompartments();");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API intactFluid() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public string TranslateProperty_intactFluid(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // An unregistered content yields an empty string; the argument text is inserted as
            // written.
            StringBuilder strBuilder = new StringBuilder();
            if (Translator.HydroModel.CompartmentContentNameToHydroD5ReferenceDictionary.ContainsKey(conceptName))
            {
                string cCIndex = Translator.HydroModel.CompartmentContentNameToHydroD5ReferenceDictionary[conceptName];
                strBuilder.AppendLine(cCIndex + ".IntactFluid = " + dataInfo + ";");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API damageFluid() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns> </returns>
        public string TranslateProperty_damageFluid(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            //Not supported in HydroD 5.6
            AddLimitationInfo("CompartmentContent->damageFluid", "The water property specified for the location is always used as damaged fluid in the new version of HydroD.");
            // Nothing is emitted for this call; only a limitation message is recorded.
            return string.Empty;
        }

        /// <summary>
        /// Translate the method API fillingFraction() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public string TranslateProperty_fillingFraction(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Uses the same lookup as intactFluid, and the fraction text is written as given.
            if (Translator.HydroModel.CompartmentContentNameToHydroD5ReferenceDictionary.ContainsKey(conceptName))
            {
                string cCIndex = Translator.HydroModel.CompartmentContentNameToHydroD5ReferenceDictionary[conceptName];
                strBuilder.AppendLine(cCIndex + ".FillingFraction = " + dataInfo + ";");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API flooded() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public string TranslateProperty_flooded(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Unlike the other property handlers, there is no ContainsKey guard, so an unknown
            // flooded concept or content throws KeyNotFoundException.
            bool isFlooded = Translator.HydroModel.FloodedDictionary[dataInfo];
            StringBuilder strBuilder = new StringBuilder();
            string cCIndex = Translator.HydroModel.CompartmentContentNameToHydroD5ReferenceDictionary[conceptName];
            if(isFlooded)
            {
                strBuilder.AppendLine(cCIndex + ".IsDamaged = true;");
            }
            else
            {
                strBuilder.AppendLine(cCIndex + ".IsDamaged = false;");
            }
            return strBuilder.ToString();
        }
    }
}
