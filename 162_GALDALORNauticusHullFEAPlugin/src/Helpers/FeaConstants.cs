/*
 * Holds the fixed values the FE export shares: enums for debug, export and model-type modes,
 * option tables that map stored codes or enum values to display text, and name strings and
 * prefixes for objects, sets, meshes and scripts in the generated model. It also holds script
 * fragments for hull-face creation and tolerant modelling, and minimum version strings. Every
 * member is static and has no logic, so the values are read directly wherever they are needed.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    public static class FeaConstants
    {
        /// <summary>
        /// Numbering starts at 1, not 0. GeneralSettings.DebugMode is a plain int that defaults to
        /// 1, which matches NormalExport.
        /// </summary>
        public enum DebugMode
        {
            NormalExport = 1,
            SkipOutershellScantling = 2,
            OnlyOutershell = 3,
            OnlyGeometry = 4,
        }

      
        public enum ModelExportingMode
        {
            CrossSection = 0,
            M3d = 1,
            TrvsBhd = 2
        }

        /// <summary>
        /// The labels in ModelTypeOptions are listed in the same order as these values (0, 1, 2).
        /// Changing the order of either one breaks that match.
        /// </summary>
        public enum ModelTypeEnum
        {
            CargoHoldPartialShip = 0,
            GlobalModel = 1,
            LocalModel = 2,
        }

        /// <summary>
        /// Keys are the string codes "0" and "1", not list positions. A lookup must use the stored
        /// code text.
        /// </summary>
        internal static  Dictionary<string, string> ClosedOrOpenDeckOptions = new Dictionary<string, string>() {
            { "0", "Ship with closed decks" },
            { "1", "Ship with large deck openings (e.g. container ship, bulk carrier, ore carrier)" },
        };

        internal static Dictionary<string, string> FixedOrFreeOptions = new Dictionary<string, string>() {            
            { "0", "Free" },
            { "1", "Fixed" },
        };

        /// <summary>
        /// The keys are "0" and "2", with no "1". These codes cannot be treated as indexes of a
        /// two-item list.
        /// </summary>
        internal static Dictionary<string, string> RigidedLinkedOrFreeOptions = new Dictionary<string, string>() {
            { "0", "Free" },
            { "2", "RL" },
        };

        /// <summary>
        /// This is a public, non-readonly List, so any caller can change or replace it for the
        /// whole process.
        /// </summary>
        public static  List<string> ModelTypeOptions = new List<string>() {
            "Cargo hold/partial ship model",
            "Global model",
            "Local model"
        };

        /// <summary>
        /// Only five CargoRegionEnum members have labels. CargoRegionEnum.Undefined, which
        /// GeneralSettings uses as its unset case, has no entry, so indexing this table with it
        /// throws KeyNotFoundException.
        /// </summary>
        internal static  Dictionary<CargoRegionEnum, string> CargoHoldRegionOptions = new Dictionary<CargoRegionEnum, string>() {
            { CargoRegionEnum.MidshipCargoArea, "Midship cargo region" },
            { CargoRegionEnum.AftRegion, "Aft region" },
            { CargoRegionEnum.ForwardRegion, "Forward region" },
            { CargoRegionEnum.AftmostCargoHold, "Aftmost cargo hold" },
            { CargoRegionEnum.ForemostCargoHold, "Foremost cargo hold" },
        };

        // the internal/default name of genie objects
        internal static readonly string GenieAnalysisName = "Analysis1";
        /// <summary>
        /// These names are static readonly rather than const. They are read at run time and cannot
        /// be used as switch case labels or attribute arguments.
        /// </summary>
        internal static readonly string TempCurveNamePrefix = "FeaCurve_";
        internal static readonly string TempPointNamePrefix = "Point_";

        /// <summary>
        /// This is the file name of the data lock, kept apart from the object names.
        /// </summary>
        internal static readonly string GenieDataLockFileName = "database.lock";

        internal static readonly string EndBeamMaterialName = "EndBeamMaterial";
        internal static readonly string EndBeamSectionName = "EndBeamSection";
        internal static readonly string EndBeamNamePrefix = "EndBeam_";

        internal static readonly string SupportCurveNamePrefix = "SupportCurve_";

        /// <summary>
        /// There are two separate wet-surface property names, one for the outer shell and one for
        /// the deck.
        /// </summary>
        internal static readonly string WetSurfacePropertyName_os = "nh_wet_surface_os";
        internal static readonly string WetSurfacePropertyName_deck = "nh_wet_surface_deck";

        /// <summary>
        /// These support names are fixed rather than prefixes, and the aft and forward links differ
        /// only in their trailing number.
        /// </summary>
        internal static readonly string IntersectPointName = "SupportPoint_1";
        internal static readonly string RigidLinkNameAft = "SupportPlane_1";
        internal static readonly string RigidLinkNameFwd = "SupportPlane_2";

        internal static readonly string PlateNamePrefix = "NhPl_";

        // thickness for unique plate
        internal static readonly string DummyMaterialName_NS = @"DummyMat_NS";
        /// <summary>
        /// The zero and 10 mm thickness names are separate entries, so each thickness gets its own
        /// named object.
        /// </summary>
        internal static readonly string DummyZeroThicknessName = "DummyTh_0";
        internal static readonly string Dummy10mmThicknessName = "DummyTh_10";

        // the hull form's name
        internal static readonly string HullFormName = "Hull";

        /// <summary>
        /// This is an affix, not a prefix.
        /// </summary>
        internal static readonly string MirrorNameAffix = "_mirrored";

        // structure type
        internal static readonly string NonStrTypeName = "NonStr";

        // modelling grid
        internal static readonly string ModellingGridName = "ModellingGrid1";

        // CreateStiffenerAction
        internal static readonly string CreateStiffener_YZ_Horizontal = "CreateHorizontalStiffenersOnYZPlane";
        /// <summary>
        /// These action names name the plane and the direction in the text itself, so each
        /// plane/direction pair needs its own constant.
        /// </summary>
        internal static readonly string CreateStiffener_YZ_Vertical = "CreateVerticalStiffenersOnYZPlane";
        internal static readonly string CreateStiffener_XZ_Longitudinal = "CreateLongitudinalStiffenersOnXZPlane";
        internal static readonly string CreateStiffener_XZ_Transverse = "CreateTransverseStiffenersOnXZPlane";
        internal static readonly string CreateStiffener_XY_Longitudinal = "CreateLongitudinalStiffenersOnXYPlane";
        internal static readonly string CreateStiffener_XY_Transverse = "CreateTransverseStiffenersOnXYPlane";
        /// <summary>
        /// These are text tokens, not double values. They are written as literal strings such as
        /// "-Infinity".
        /// </summary>
        internal static readonly string CreateStiffener_Infinity_Negtive = "-Infinity";
        internal static readonly string CreateStiffener_Infinity_Positive = "+Infinity";

        // make a custom named curve copy
        internal static readonly string KeptCurveNamePrefix = "ToBeKept_";

        internal static readonly string GlobalGenieModelName = "global3d";

        internal static readonly string PlateSegmentCogArrayPrefix = "SegCog_";
        internal static readonly string PlateSegmentArrayPrefix = "Seg_";

        internal static readonly string DummyCurveNamePrefix = "DummyCv_";
        internal static readonly string YPlane3dPrefix = "YPlane3d_";
        internal static readonly string ZPlane3dPrefix = "ZPlane3d_";
        /// <summary>
        /// FlangePlateNameKey and StiffenerNameKey begin with an underscore. They read as keys
        /// inside a name rather than prefixes.
        /// </summary>
        internal static readonly string FlangePlateNameKey = "_flange";

        // mesh
        internal static readonly string MeshOptionName_Outershell = "Outershell_QuadMesh";
        /// <summary>
        /// This value is the short option "Remove", unlike the other mesh option name, which is a
        /// full name.
        /// </summary>
        internal static readonly string MeshOptionName_RemoveHole = "Remove";

        internal static readonly string StiffenerNameKey = "_bm";

        // the fea set name
        internal static readonly string FeaSetName_OuterShell = "OuterShell";
        internal static readonly string FeaSetName_OuterShellBottom = "OuterShellBottom";
        internal static readonly string FeaSetName_OuterShellBilge = "OuterShellBilge";
        internal static readonly string FeaSetName_OuterShellSide = "OuterShellSide";
        internal static readonly string FeaSetName_StrengthDeck = "StrengthDeck";
        internal static readonly string FeaSetName_WeatherDeck = "WeatherDeck";
        internal static readonly string FeaSetName_InnerSide = "InnerSide";
        internal static readonly string FeaSetName_TopSideTankBottom = "TopSideTankBottom";
        internal static readonly string FeaSetName_HopperTankTop = "HopperTankTop";
        internal static readonly string FeaSetName_InnerBottom = "InnerBottom";
        internal static readonly string FeaSetName_VerticalGirders = "VerticalGirders";
        internal static readonly string FeaSetName_LongitudinalGirders = "LongitudinalGirders";
        internal static readonly string FeaSetName_LongitudinalBulkhead = "LongitudinalBulkhead";
        internal static readonly string FeaSetName_LongitudinalUpperStool = "LongitudinalUpperStool";
        internal static readonly string FeaSetName_LongitudinalLowerStool = "LongitudinalLowerStool";
        internal static readonly string FeaSetName_Stringers = "Stringers";
        internal static readonly string FeaSetName_TweenDeck = "TweenDeck";
        internal static readonly string FeaSetName_InnerDeck = "InnerDeck";
        internal static readonly string FeaSetName_TransverseGirders = "TransverseGirders";
        internal static readonly string FeaSetName_TransverseWebFrame = "TransverseWebFrame";
        internal static readonly string FeaSetName_TransverseUpperStool = "TransverseUpperStool";
        internal static readonly string FeaSetName_TransverseLowerStool = "TransverseLowerStool";
        internal static readonly string FeaSetName_TransverseBulkhead = "TransverseBulkhead";
        /// <summary>
        /// TBHD is a separate string from TransverseBulkhead, so the two names lead to two
        /// different sets.
        /// </summary>
        internal static readonly string FeaSetName_TBHD = "TBHD";
        internal static readonly string FeaSetName_HatchSideCoaming = "HatchSideCoaming";
        internal static readonly string FeaSetName_HatchEndCoaming = "HatchEndCoaming";
        internal static readonly string FeaSetName_HatchCoamingStays = "HatchCoamingStays";
        /// <summary>
        /// These two set names are lower case, unlike the others. Ordinal string comparison treats
        /// them as different from any capitalised form.
        /// </summary>
        internal static readonly string FeaSetName_Hgla_Hgbe = "hgla_hgbe";
        internal static readonly string FeaSetName_Hgla_Hgse = "hgla_hgse";

        // hull face method
        internal static readonly string HullFaceMethod_RectangularNet = "InterpolateRectangularNetShapePreserving (tmpPointGrid,rocC0Continuity)";
        /// <summary>
        /// These hull-face values are script call expressions, not plain names. Each one refers to
        /// a variable called tmpPointGrid, so any script that embeds them must define that
        /// identifier.
        /// </summary>
        internal static readonly string HullFaceMethod_G1CubicShapePreserving = "InterpolateRectangularNetG1CubicShapePreserving(tmpPointGrid, sptChordLength, sptChordLength)";
        internal static readonly string HullFaceMethod_FitToNet = "FitSurfaceToRectangularNet(tmpPointGrid, 0.01)";

        /// <summary>
        /// These are complete script statements that end in a semicolon, so they can be emitted as
        /// whole lines.
        /// </summary>
        internal static readonly string ToleranceModeling_ON = @"GenieRules.Tolerances.useTolerantModelling = true;";
        internal static readonly string ToleranceModeling_OFF = @"GenieRules.Tolerances.useTolerantModelling = false;";

        // the list of version constants
        internal static readonly string MinGenieVersion_JsToolkit = @"8.11.2";
        /// <summary>
        /// The versions are kept as text. Comparing them as plain strings would put "8.9.0" after
        /// "8.12.0", so they must be parsed into numeric parts before ordering. Parsed that way,
        /// "8.2.04" has build 4.
        /// </summary>
        internal static readonly string MinGenieVersion_Saving = @"8.12.0";
        internal static readonly string MinGenieVersion_TryCatch = @"8.3.60";
        internal static readonly string MinGenieVersion_ShipMode = @"8.0.5";
        internal static readonly string MinGenieVersion_DualAssembly = @"8.2.04";
        internal static readonly string MinGenieVersion_ModellingGrid = @"8.2.61";
        internal static readonly string MinGenieVersion_StructureType = @"8.8.2";
        internal static readonly string MinGenieVersion_IncludeCopiesInSet = @"8.9.0";
        internal static readonly string MinGenieVersion_NodeLoadsFromDisconnectedPointLoads = @"8.11.0";
        internal static readonly string MinGenieVersion_HullG1CubicShapePreserving = @"99.12.0";
    }
}
