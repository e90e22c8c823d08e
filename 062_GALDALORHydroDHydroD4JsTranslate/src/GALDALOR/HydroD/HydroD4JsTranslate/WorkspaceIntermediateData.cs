/*
 * Holds what is learned about the workspace while one translation runs: the units, notes on
 * features that could not be translated or were only partly translated, and many maps from one
 * concept's name to another. It also writes script lines. The six folder methods share one private
 * set of created folder names. Each folder's creation lines are therefore written the first time
 * any caller asks, and never again for the life of the instance, so a separate script needs a new
 * instance. AppendElementModelUnits writes unit lines from the stored units and falls back to
 * metres and kilograms.
 */
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate
{
    /// <summary>
    /// What the concept translators learn about the workspace during one translation: units, folders
    /// already created, links between concepts, and the notes on what could not be translated.
    /// </summary>
    public class WorkspaceIntermediateData
    {
        /// <summary>
        /// These are null until a caller sets them; AppendElementModelUnits treats null and empty
        /// alike and writes the fallback unit.
        /// </summary>
        public string LengthUnit { get; set; }
        public string MassUnit { get; set; }
        public string InputUnitInformation { get; set; }
        /// <summary>
        /// Starts true and changes only when a caller sets it.
        /// </summary>
        public bool IsInputUnitSupported { get; set; } = true;
        public int NumberOfMultiBodyBodies { get; set; }

        /// <summary>
        /// Both maps are keyed by string: Add with a key that is already present throws, while the
        /// indexer overwrites the earlier note.
        /// </summary>
        public Dictionary<string, string> FeaturesNotSupported { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> FeaturesWithLimitation { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The list keeps duplicates and their order, while the set below keeps each loading
        /// condition only once.
        /// </summary>
        public List<string> LocationNameList { get; } = new List<string>();
        public HashSet<string> LoadingConditionWithGzCurveSet { get; } = new HashSet<string>();

        public Dictionary<string, string> CompartmentModelToItsCreateScriptsDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> DeckTankDictionary { get; } = new Dictionary<string, bool>();
        public Dictionary<string, string> DirectionDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> ElementModelToCompartmentModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> HydroModelToBilgeKeelMethodDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> HydroModelToIsFixedStructureDict { get; } = new Dictionary<string, bool>();
        public Dictionary<string, string> HydroModelToMorisonModelDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> HydroModelToRollDampingVelocityDict { get; } = new Dictionary<string, string>();
        /// <summary>
        /// The outer map starts empty, so an inner dictionary must be created and stored for a
        /// hydro model before anything can be added under it.
        /// </summary>
        public Dictionary<string, Dictionary<string, LoadCrossSectionsNameNumber>> HydroModelToSectionalLoadInfoToLoadCrossSectionsNameDictionary { get; } = new Dictionary<string, Dictionary<string, LoadCrossSectionsNameNumber>>();
        public Dictionary<string, string> HydroModelToStructureModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, Dictionary<string, string>> HydroStaticAnalysisToItsHeelAnglesDictionary { get; } = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, string> HydroStaticAnalysisToLoadingConditionDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> LoadingConditionToHydroModelDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> LoadingConditionToTankDynamicsDict { get; } = new Dictionary<string, bool>();
        public Dictionary<string, string> MassModelToLoadingConditionDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> MassModelToMassCoordinateSystemDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> Morison3DSection_setMass_Dict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> MorisonModelToItsTranslationDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> MultiBodyModelHydroModelToLoadingConditionDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> MultiBodyModelToHydroModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, int> NumberOfPressurePanelsAddedToPanelModelDict { get; } = new Dictionary<string, int>();
        /// <summary>
        /// As with the nested maps, each list value must be created the first time its key is used.
        /// </summary>
        public Dictionary<string, List<string>> OpeningToConnectedCompartmentLoadCaseNumberListDictionary { get; } = new Dictionary<string, List<string>>();
        public Dictionary<string, string> OpeningToItsCreateScriptsDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> PanelModelSymmetryDictionary { get; } = new Dictionary<string, bool>();
        public Dictionary<string, string> PressurePanelToPanelModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> SecondOrderCombinationsDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> StructureModelToCompartmentModelDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> StructureModelToElementModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> StructureModelToCombinedElementModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, HashSet<string>> WadamRunToAutoSetPropertiesDict { get; } = new Dictionary<string, HashSet<string>>();
        public Dictionary<string, string> WadamRunToHydroModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> WadamRunToMultibodyModelDict { get; } = new Dictionary<string, string>();
        public Dictionary<string, GALDALOR.HydroD.Analysis.Wadam.LoadTransferStructuralModelType> WadamRunToStructuralModelTypeDict { get; } = new Dictionary<string, GALDALOR.HydroD.Analysis.Wadam.LoadTransferStructuralModelType>();
        public Dictionary<string, bool> WadamRunToUseSeaStateDict { get; } = new Dictionary<string, bool>();
        public Dictionary<string, string> StructureModelToItsTranslationDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> WindHeelingMomentCurveToHydroStaticAnalysisDictionary { get; } = new Dictionary<string, string>();

        // The folders the translated concepts are created in; each is created once, by the first concept that needs it.
        public string WaterFolder => "Water1";
        public string DirectionsFolder => "Directions1";
        public string AnchorPropertiesFolder => "AnchorProperties1";
        public string TLPPropertiesFolder => "TLPProperties1";
        public string Morison2DPropertiesFolder => "Morison2DProperties1";
        public string Morison3DPropertiesFolder => "Morison3DProperties1";

        /// <summary>
        /// Keyed by folder name, not by folder type, and kept per instance; it is the only state
        /// the folder methods depend on.
        /// </summary>
        private readonly HashSet<string> createdFolders = new HashSet<string>();

        /// <summary>
        /// Called twice on the same instance, this writes the two creation lines the first time and
        /// nothing the second time, even when the second call passes a different StringBuilder.
        /// </summary>
        public void AppendCreateScripts_Water(StringBuilder sb) => AppendCreateFolder(sb, "Environment", "Water", WaterFolder);
        public void AppendCreateScripts_Directions(StringBuilder sb) => AppendCreateFolder(sb, "Environment", "Directions", DirectionsFolder);
        public void AppendCreateScripts_AnchorProperties(StringBuilder sb) => AppendCreateFolder(sb, "Properties", "AnchorProperties", AnchorPropertiesFolder);
        public void AppendCreateScripts_TLPProperties(StringBuilder sb) => AppendCreateFolder(sb, "Properties", "TLPProperties", TLPPropertiesFolder);
        public void AppendCreateScripts_Morison2DPropertiesFolder(StringBuilder sb) => AppendCreateFolder(sb, "Properties", "Morison2DProperties", Morison2DPropertiesFolder);
        public void AppendCreateScripts_Morison3DPropertiesFolder(StringBuilder sb) => AppendCreateFolder(sb, "Properties", "Morison3DProperties", Morison3DPropertiesFolder);

        /// <summary>
        /// Sets the units of a new element model to the units of the workspace (metres and kilograms
        /// when the export named none, as for the workspace itself).
        /// </summary>
        public void AppendElementModelUnits(StringBuilder sb, string elementModelName)
        {
            // For element model EM1 with LengthUnit null this writes EM1.LengthUnit = "m";, and
            // with LengthUnit "mm" it writes EM1.LengthUnit = "mm";. The value is put in quotes
            // exactly as given.
            sb.AppendLine(elementModelName + ".LengthUnit = \"" + (string.IsNullOrEmpty(LengthUnit) ? "m" : LengthUnit) + "\";");
            sb.AppendLine(elementModelName + ".MassUnit = \"" + (string.IsNullOrEmpty(MassUnit) ? "kg" : MassUnit) + "\";");
        }

        /// <summary>
        /// Shared by the six public folder methods. The parent folder and the type become script
        /// text, and the name becomes both the script variable and the folder's own name.
        /// </summary>
        private void AppendCreateFolder(StringBuilder sb, string parentFolder, string type, string name)
        {
            // HashSet.Add returns false when the name is already present, so checking and
            // recording happen in one step, before any line is written.
            if (!createdFolders.Add(name))
            {
                return;
            }

            // The parent variable is assigned again for every first-time folder, each time to the
            // same workspace path, so the creation line never depends on an earlier call having
            // set it. For water this gives Environment = Reference("/Workspace/Environment");
            // followed by Water1 = new Water(Environment, "Water1");.
            sb.AppendLine(parentFolder + " = Reference(\"/Workspace/" + parentFolder + "\");");
            sb.AppendLine(name + " = new " + type + "(" + parentFolder + ", \"" + name + "\");");
        }
    }
}
