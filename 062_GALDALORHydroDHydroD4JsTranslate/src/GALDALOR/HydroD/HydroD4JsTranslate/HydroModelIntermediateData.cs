/*
 * Collects what is learned about hydro models while a translation runs, so that a later step can
 * look up what an earlier step created. Callers advance the counters, the lists hold pairs of
 * coordinates, and the many dictionaries map one concept's name to another name, a flag, an index
 * or a shared StringBuilder. The only logic is AppendCreateScripts_AdditionalMatrices. It writes a
 * creation line into a script at most once per loading condition and records the variable name it
 * used, so every later caller gets the same name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate
{
    /// <summary>
    /// What the concept translators learn about the hydro models while the blocks are read, so that a
    /// later block can refer to what an earlier one created.
    /// </summary>
    public class HydroModelIntermediateData
    {
        public double ApX { get; set; }
        public double FpX { get; set; }

        // Incremented before use, so each starts one below the first slot.
        public int CompartmentIndex { get; set; } = -1;
        public int CompartmentContentIndex { get; set; } = -1;
        public int StripIndex { get; set; } = -1;
        public int BilgeKeelPointIndex { get; set; } = -1;
        /// <summary>
        /// Unlike the counters above it starts at 0, not -1.
        /// </summary>
        public int OffbodyPointIndex { get; set; }

        public double CurrentStripBowX { get; set; }
        public bool StripModelPositiveXDirection { get; set; }
        public double BilgeKeelXbow { get; set; }
        public double BilgeKeelXstern { get; set; }

        /// <summary>
        /// No member of this class clears these lists, so their contents last for the life of the
        /// instance.
        /// </summary>
        public List<Tuple<double, double>> Strips { get; } = new List<Tuple<double, double>>();
        public List<double> BilgeKeelXList { get; } = new List<double>();
        public List<Tuple<double, double>> BilgeKeelPoints { get; } = new List<Tuple<double, double>>();

        public Dictionary<string, string> BilgeKeelToStripModelDict { get; } = new Dictionary<string, string>();
        /// <summary>
        /// The values are StringBuilder objects held by reference, so text appended through one
        /// lookup is seen by everyone else who holds the same builder.
        /// </summary>
        public Dictionary<string, StringBuilder> BilgeKeelToTranslationDict { get; } = new Dictionary<string, StringBuilder>();
        /// <summary>
        /// The dictionaries are get-only, so the maps can be filled and changed but never replaced;
        /// keys use the default case-sensitive string comparison.
        /// </summary>
        public Dictionary<string, string> CompartmentContentNameToCompartmentNameDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> CompartmentContentNameToHydroD5ReferenceDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, int> CompartmentContentToContentIndexDictionary { get; } = new Dictionary<string, int>();
        public Dictionary<string, int> CompartmentNameToIndexDictionary { get; } = new Dictionary<string, int>();
        public Dictionary<string, string> CompartmentNameToItsStructureModelDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> CompartmentNameToLoadCaseNumberDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> FloodedDictionary { get; } = new Dictionary<string, bool>();
        public Dictionary<string, string> LoadingConditionNameToCompartmentContentNameDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> LoadingConditionToAdditionalMatricesDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> MorisonModelToElementModelDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> OpeningToHydroModelDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> PanelModelToElementModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> PanelModelToHydroModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> PressureAreaToDiameterDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> SectionNameToDrySection { get; } = new Dictionary<string, bool>();
        public Dictionary<string, string> SectionNameToMorisonSectionDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> SectionNumberToMorisonSectionDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> StripModelToHydroModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> StripModelToPanelModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, StringBuilder> StripModelToTranslationDict { get; } = new Dictionary<string, StringBuilder>();

        /// <summary>
        /// Creates the additional matrices of a loading condition the first time a matrix is added to it.
        /// </summary>
        public void AppendCreateScripts_AdditionalMatrices(string loadingCondition, StringBuilder sb)
        {
            // A second call for the same loading condition writes nothing, so the script declares
            // the variable only once; a null loading condition makes this lookup throw
            // ArgumentNullException.
            if (LoadingConditionToAdditionalMatricesDict.ContainsKey(loadingCondition))
            {
                return;
            }

            string name = "AdditionalMatrices_" + loadingCondition;
            // The loading condition is written without quotes, so the script reads it as a name
            // and not as text; for "LC1" the line is AdditionalMatrices_LC1 = new
            // AdditionalMatrices(LC1, "AdditionalMatrices");.
            sb.AppendLine(name + " = new AdditionalMatrices(" + loadingCondition + ", \"AdditionalMatrices\");");
            // The name is recorded only after the line is appended, and the stored value is the
            // variable name that later lines refer to.
            LoadingConditionToAdditionalMatricesDict[loadingCondition] = name;
        }
    }
}
