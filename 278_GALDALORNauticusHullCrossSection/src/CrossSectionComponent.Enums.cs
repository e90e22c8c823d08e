using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    // This namespace declaration is there to be sure that the enums can be accessed from all commands
    // without using namespaces and with access to the .Description property

    /// <summary>
    /// DistRefTest enum lists the prime points in defining stiffener conditions
    /// </summary>
    public enum DistRefTest
    {
        /// <summary>
        /// A point on a reference curve.
        /// </summary>
        [shortText("Curve")]
        DISTCURVE = 4,
        /// <summary>
        /// A point local x = 0 and local y > 0.
        /// </summary>
        [shortText("Y-axis")]
        LOCALY = 2,
        /// <summary>
        /// A point local x = 0 and local z > 0.
        /// </summary>
        [shortText("Z-axis")]
        LOCALZ = 3,
        /// <summary>
        /// A point on global +y-axis.
        /// </summary>
        [shortText("Abs Y")]
        GLOBALY = 6,
        /// <summary>
        /// A point on global +z-axis.
        /// </summary>
        [shortText("Abs Z")]
        GLOBALZ = 7
    }

    /// <summary>
    /// The members have no explicit numbers, so they run from 0 to 3 in the order listed. The
    /// default value 0 is therefore TRANSTIFF, and reordering the members changes any value already
    /// stored as a number.
    /// </summary>
    public enum ElementTypeTest
    {
        /// <summary>
        /// This member is value 0, so an unset field of this type reads as a transverse stiffener.
        /// </summary>
        [shortText("Transverse stiffener")]
        TRANSTIFF,
        /// <summary>
        /// Value 1, taken from its position in the list.
        /// </summary>
        [shortText("Main frame")]
        MAINFRAME,
        /// <summary>
        /// Value 2, taken from its position. The label begins with an apostrophe as part of the
        /// text.
        /// </summary>
        [shortText("'tween deck frame")]
        DECKFRAME,
        /// <summary>
        /// Value 3. Adding a member after this one keeps the existing numbers, while inserting one
        /// above it shifts them.
        /// </summary>
        [shortText("Floor/Deep girder")]
        FLOORGIRDER
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 of an unset field is not one of the listed
    /// forms.
    /// </summary>
    public enum MEnumFormTest
    {
        /// <summary>
        /// No shortText is attached, so any label shown for this member has to come from somewhere
        /// other than this attribute.
        /// </summary>
        Straight = 1,
        /// <summary>
        /// Value 2 is fixed explicitly, so stored values stay valid if the order of members
        /// changes.
        /// </summary>
        Circular = 2,
        /// <summary>
        /// Value 3 is fixed explicitly, so moving this member within the list does not change it.
        /// </summary>
        Corrugated = 3,
        /// <summary>
        /// This is the only form here with a shortText. It is needed because the member name has no
        /// space, unlike the label.
        /// </summary>
        [shortText("Vertical Corrugated")]
        VerticalCorrugated = 4
    }

    /// <summary>
    /// PanelRBTest enum lists which reference points that apply on panel creation.
    /// </summary>
    public enum PanelRBTest
    {
        /// <summary> Reference points in way of forward bottom and backward upper frames. </summary>
        Continuous = 0,
        /// <summary> Only refererence points in way of backward upper frame. </summary>
        [shortText("Aft only")]
        Aft_only,
        /// <summary> Only reference points in way of forward bottom frame. </summary>
        [shortText("Forward only")]
        Forward_only
    }

    /// <summary>
    /// SteelType enum lists material used to manufacture structure. Basically used in fatigue calculation.
    /// </summary>
    public enum SteelTypeTest : int
    {
        /// <summary> Standard steel. </summary>
        [shortText("Standard")]
        STDSTEEL = MEnumSteelType.STDSTEEL,
        /// <summary> Stainless steel. </summary>
        [shortText("Stainless")]
        STAINLESS = MEnumSteelType.STAINLESS,
        /// <summary> Clad steel. </summary>
        [shortText("Clad steel")]
        CLADSTEEL = MEnumSteelType.CLADSTEEL,
    }

    /// <summary>
    /// MEnumSteelType enum lists material steel types used to manufacture structure. Basically used in fatigue calculation.
    /// <para>This enum is for use in model-code (no localized descriptions etc.)</para>
    /// <para>Don't add a spacial MEnumSteelTypeTest. Use SteelTypeTest instead (mod: Solve).</para>
    /// </summary>
    public enum MEnumSteelType : int
    {
        /// <summary> Standard steel. </summary>
        [shortText("Standard")]
        STDSTEEL = 1,
        /// <summary> Stainless steel. </summary>
        [shortText("Stainless")]
        STAINLESS,
        /// <summary> Clad steel. </summary>
        [shortText("Clad steel")]
        CLADSTEEL,
        // Materials the commands use that no copy holds, numbered from 101.
        AH36 = 101,
        Alloy = 102,
        Aluminium = 5,
        AluminiumETP = 104,
        CCSA_CCSB = 105,
        FRP = 106,
        FRPGL30 = 107,
        HighTensile = 108,
        Intermediate = 109,
        MAluminium = 110,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        ANTICORROSION_STEEL,
    }

    /// <summary>
    /// This enum list the possible positions for panels
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EnumLevel1", "object", false, "Position in structure")]
    public enum MEnumLevel1
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = 0,

        /// <summary>
        /// <para>Bottom in general (Bottom).</para>
        /// </summary>
        [shortText("Bottom")]
        GBOTTOM = 101,

        /// <summary>
        /// <para>Single bottom (Bottom).</para>
        /// </summary>
        [shortText("Single bottom")]
        SBOTTOM,

        /// <summary>
        /// <para>Double bottom (Bottom).</para>
        /// </summary>
        [shortText("Double bottom")]
        DBOTTOM,

        /// <summary>
        /// <para>Panel position Bilge (Bottom).</para>
        /// </summary>
        [shortText("Bilge")]
        BILGE,

        /// <summary>
        /// <para>Side plating (Side).</para>
        /// </summary>
        [shortText("Side")]
        SIDE,

        /// <summary>
        /// <para>Sheer strake (Side).</para>
        /// </summary>
        [shortText("Sheer")]
        SHEER,

        /// <summary>
        /// <para>Strength deck (Side).</para>
        /// </summary>
        [shortText("Strength deck")]
        STRDECK,

        /// <summary>
        /// <para>Longitudinal watertight bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal WT bulkhead")]
        LONGBHD,

        /// <summary>
        /// <para>Longitudinal wash bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal wash bulkhead")]
        LWASHBHD,

        /// <summary>
        /// <para>Inner bottom (Inner).</para>
        /// </summary>
        [shortText("Inner bottom")]
        INNERBOTT,

        /// <summary>
        /// <para>Hopper tank top (Inner).</para>
        /// </summary>
        [shortText("Hopper tank top")]
        HOPPERTANKTOP,

        /// <summary>
        /// <para>Inner side (Inner).</para>
        /// </summary>
        [shortText("Inner side")]
        INNERSIDE,

        /// <summary>
        /// <para>Inner deck (Inner).</para>
        /// </summary>
        [shortText("Inner deck")]
        INNERDECK,

        /// <summary>
        /// <para>Top side (Inner).</para>
        /// </summary>
        [shortText("Top side")]
        TOPSIDE,

        /// <summary>
        /// <para>Transverse watertight bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse WT bulkhead")]
        TRANSVBHD,

        /// <summary>
        /// <para>Transverse wash bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse wash bulkhead")]
        TWASHBHD,

        /// <summary>
        /// <para>Tween deck (Deck).</para>
        /// </summary>
        [shortText("Tween deck")]
        TWEENDECK,

        /// <summary>
        /// <para>Deck for cargo (Deck).</para>
        /// </summary>
        [shortText("Deck for cargo")]
        CARGODECK,

        /// <summary>
        /// <para>Weather deck (Deck).</para>
        /// </summary>
        [shortText("Weather deck")]
        WEATHERDECK,

        /// <summary>
        /// <para>Weather deck between hatches (Deck).</para>
        /// </summary>
        [shortText("Deck between hatches")]
        DECKHATCH,

        /// <summary>
        /// <para>Forecastle deck (Deck).</para>
        /// </summary>
        [shortText("Forecastle deck")]
        FCLE_DECK,

        /// <summary>
        /// <para>Poop deck (Deck).</para>
        /// </summary>
        [shortText("Poop deck")]
        POOP_DECK,

        /// <summary>
        /// <para>Hatch side coaming (Other).</para>
        /// </summary>
        [shortText("Hatch side coaming")]
        HSIDECOAMING,

        /// <summary>
        /// <para>Hatch end coaming (Other).</para>
        /// </summary>
        [shortText("Hatch end coaming")]
        HENDCOAMING,

        /// <summary>
        /// <para>Lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, long bhd")]
        LSTOOL_LBHD,

        /// <summary>
        /// <para>Upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, long bhd")]
        USTOOL_LBHD,

        /// <summary>
        /// <para>Lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, trv bhd")]
        LSTOOL_TBHD,

        /// <summary>
        /// <para>Upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, trv bhd")]
        USTOOL_TBHD,

        /// <summary>
        /// <para>Top of lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, long bhd")]
        LSTOOLTOP_LBHD,

        /// <summary>
        /// <para>Top of lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, trv bhd")]
        LSTOOLTOP_TBHD,

        /// <summary>
        /// <para>Bottom of upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, long bhd")]
        USTOOLBOT_LBHD,

        /// <summary>
        /// <para>Bottom of upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, trv bhd")]
        USTOOLBOT_TBHD,

        /// <summary>
        /// <para>Deck house, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, front bulkhead")]
        HOUSE_FRONT,

        /// <summary>
        /// <para>Deck house, side plating (Other).</para>
        /// </summary>
        [shortText("Deck house, side")]
        HOUSE_SIDE,

        /// <summary>
        /// <para>Deck house, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, aft bulkhead")]
        HOUSE_AFT,

        /// <summary>
        /// <para>Deck house, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a deckhouse")]
        HOUSE_DECK,

        /// <summary>
        /// <para>Top of deckhouse (Other).</para>
        /// </summary>
        [shortText("Top of deckhouse")]
        HOUSE_TOP,

        /// <summary>
        /// <para>Superstructure, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, front bulkhead")]
        SUPER_FRONT,

        /// <summary>
        /// <para>Superstructure, side plating (Other).</para>
        /// </summary>
        [shortText("Superstructure, side")]
        SUPER_SIDE,

        /// <summary>
        /// <para>Superstructure, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, aft bulkhead")]
        SUPER_AFT,

        /// <summary>
        /// <para>Superstructure, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a superstructure")]
        SUPER_DECK,

        /// <summary>
        /// <para>Top of Superstructure (Other).</para>
        /// </summary>
        [shortText("Top of a superstructure")]
        SUPER_TOP,

        /// <summary>
        /// <para>Accomodation deck.</para>
        /// </summary>
        [shortText("Accomodation deck")]
        ACCOM_DECK,

        /// <summary>
        /// <para>Platform deck in engine room.</para>
        /// </summary>
        [shortText("Platform deck in engine room")]
        PLATFORM_ENG,

        /// <summary>
        /// <para>Machinery casing.</para>
        /// </summary>
        [shortText("Machinery casing")]
        CASING,

        /// <summary>
        /// <para>Hatch cover of weather deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on weather deck")]
        HATCHCOVER_WD,

        /// <summary>
        /// <para>Hatch cover of sheltered deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on sheltered deck")]
        HATCHCOVER_SD,

        /// <summary>
        /// <para>Stringer deck.</para>
        /// </summary>
        [shortText("Stringer deck")]
        STRINGER_DECK,

        /// <summary>
        /// <para>Border line (for girders).</para>
        /// </summary>
        [shortText("Border line (for girders etc)")]
        BORDER_LINE,

        /// <summary>
        /// <para>Reference path for stiffeners on transverse panels.</para>
        /// </summary>
        [shortText("Path for stiffeners on transv. panels")]
        STIFFENER_PATH,

        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined (no rules)")]
        UNDEF_POS,

        /// <summary>
        /// <para>Trunk deck.</para>
        /// </summary>
        [shortText("Trunk deck")]
        TRUNKDECK,

        /// <summary>
        /// <para>Platform.</para>
        /// </summary>
        [shortText("Platform")]
        PLATFORM,

        /// <summary>
        /// <para>Dummy panel.</para>
        /// </summary>
        [shortText("Dummy panel")]
        DUMMY_PANEL = 199,
        // Names the commands use that no copy holds, numbered from 1001 so no stored code moves.
        ABL = 1001,
        ABLE = 1002,
        B1 = 1003,
        B2 = 1004,
        B3 = 1005,
        BHD = 1006,
        BHDAXI = 1007,
        BHD_Corrugrated = 1008,
        BL = 1009,
        BLE = 1010,
        BOTTOM_FREE = 1011,
        BOTTOM_SIDE_TANK = 1012,
        BOTTOND = 1013,
        Bulkhead = 1014,
        CE = 1015,
        COAMING = 1016,
        COAMINGDITCH = 1017,
        COF = 1018,
        CROSSDECK = 1019,
        CrossSectionEndLine = 1020,
        D1 = 1021,
        D2 = 1022,
        D3 = 1023,
        D4 = 1024,
        DECK = 1025,
        DECK_TRIPPING_BRACKET_TANK = 1026,
        DblBtmPs = 1027,
        Deck = 1028,
        DeckWatertight = 1029,
        DoubleBottomGirders = 1030,
        EMiddleLeftTop = 1031,
        EMiddleRightMiddle = 1032,
        ENoPanel = 1033,
        FB = 1034,
        FB_BilgeStrtTurn = 1035,
        FB_Camber = 1036,
        FB_Deck = 1037,
        FB_DeckSideStartTurn = 1038,
        FB_End = 1039,
        FB_SideShell = 1040,
        Floor = 1041,
        GIR = 1042,
        GIRAXI = 1043,
        HATCH = 1044,
        HopperKneeOrSide = 1045,
        HopperTank = 1046,
        HorizontalWatertight_corru = 1047,
        INN = 1048,
        INNERSHELL = 1049,
        INTERNAL = 1050,
        InnerBottomOrSide = 1051,
        KEEL = 1052,
        LATERAL = 1053,
        LEVEL1_COAMING = 1054,
        LEVEL1_CORUGATED_TOP = 1055,
        LEVEL1_DECK = 1056,
        LEVEL1_MIDDLE_DECK = 1057,
        LEVEL1_UPPER_DECK = 1058,
        LOWERBOTTOM = 1059,
        LOWERBULKHEAD = 1060,
        LOWERSIDE = 1061,
        LOWERSTOOLLONGBHD = 1062,
        LOWERSTOOLSIDE = 1063,
        LSTOOL = 1064,
        Level1_Bottom_Tank = 1065,
        Level1_Bulkhead_Stiffness_Determination = 1066,
        Level1_General_Outer_Hull = 1067,
        Level1_Lower_Side_Tank = 1068,
        Level1_Other_Bulkhead_12secEI = 1069,
        Level1_Other_Bulkhead_12secIE = 1070,
        Level1_Other_Bulkhead_With_Box = 1071,
        Level1_Side_Bulkhead = 1072,
        Level1_Side_Bulkhead_A60 = 1073,
        Level1_Side_Fore_Shell = 1074,
        Level1_Stiffeners_General = 1075,
        LongWatertight = 1076,
        LowerStoolPlate = 1077,
        LowerStoolTankBoundary = 1078,
        M2ndDeckPosition = 1079,
        MBilge = 1080,
        MBone = 1081,
        MBottom = 1082,
        MCentrLongBhd = 1083,
        MDB = 1084,
        MFlange = 1085,
        MGenShipPosition = 1086,
        MKnuckleGroup = 1087,
        MMD = 1088,
        MOpen = 1089,
        MPanel = 1090,
        MSide = 1091,
        MSideStringers = 1092,
        MTop = 1093,
        MTopStrMemb = 1094,
        MTopUpperStool = 1095,
        MUCStool = 1096,
        MainDeckline = 1097,
        OUTER_SIDE = 1098,
        OtherSide = 1099,
        PANEL_BOUNDARY = 1100,
        PERRECESS = 1101,
        PLATE_PANEL = 1102,
        POSCSDELRECT = 1103,
        ProfileLongBhd = 1104,
        QUARTERDECK = 1105,
        SECONDDECK = 1106,
        SHELL = 1107,
        SHELL_DBL_BTTM = 1108,
        SHELL_DBL_SIDE = 1109,
        SHELL_DBL_SIDE_TRA = 1110,
        SHELL_TOP_SIDE = 1111,
        SIDEHATCH = 1112,
        SIDES = 1113,
        SIDE_LONG = 1114,
        SIDE_corrugated = 1115,
        SSL = 1116,
        SSLAXI = 1117,
        STRRECESS = 1118,
        SUMPTANK = 1119,
        SUPERSTRUCTURESIDE = 1120,
        SideShellPS = 1121,
        StartBulkhead = 1122,
        TOP_FREE = 1123,
        TRANSVERSE_BHD_BETWEEN_DECKS = 1124,
        TST = 1125,
        TSTAXI = 1126,
        TTOP = 1127,
        TTOP_Corrugated = 1128,
        TankTopPs = 1129,
        TankWellBoundary = 1130,
        UPPERBOTTOM = 1131,
        UPPERDECK = 1132,
        UPPERSTOOLLONGBHD = 1133,
        UPPERSTOOLSIDE = 1134,
        USTOOL = 1135,
        UpperStoolPlate = 1136,
        UpperStoolTankBoundary = 1137,
        VBHD = 1138,
        VerticalWatertight = 1139,
        VoidBot = 1140,
        VoidInner = 1141,
        VoidTop = 1142,
        WETDECK = 1143,
        Weather = 1144,
        deck = 1145,
        decklongbhd = 1146,
        dwtank = 1147,
        eBottomForeAft = 1148,
        eBottomForeAftDblAtCL = 1149,
        eCentreLine = 1150,
        eInnerSideAtDblSide = 1151,
        eSideAftBilge = 1152,
        hwbulkhd = 1153,
        hwside = 1154,
        outboardlongbhd = 1155,
        outersidelongbhd_1 = 1156,
        outersidelongbhd_2 = 1157,

        // Names the hull model uses; no evidence for their codes: appended.
        LevelExVWashBhdBall = 1158,
        LevelExVWashBhdBallAC,
        LevelExVWashBhdBallFC,
        LevelExVoidWashBhdDCo,
        LevelExWBGla,
        LevelExterior,
        LevelSLOtherNbxOtheLS,
        LevelSLOtherObxOtheLS,
        LevelSlBiBallastTank,
        LevelSlOtherNbxOtheLs_4,
        LevelSlOtherNbxOtheTs_5,
        LevelSlOtherObxOtheLs_3,
        LevelSlOtherObxOtheTs_4,
        LevelSlbkBhdTank,
        LevelSlbkFfStructure,
        LevelSlbkIntWBPair,
        LevelSlbkIntWBPairWSBhds,
        LevelSlbkIntWashBhd,
        LevelSlbkSloperBhdTank,
        LevelSlbkWashBhdWBAlt,
        LevelSlbkWashBhdWBPair,
        LevelSlctCargoHoldBulkCarrier,
        LevelSlctCargoHoldOreCarrier,
        LevelSlctCargoMudTank,
        LevelSlctCargoTank,
        LevelSlctLsIntTank,
        LevelSlctWashBhdDCo,
        LevelSlctWashBhdDCo2,
        LevelSlctWashBhdPairDCo2,
        LevelSlftBiBall,
        LevelSlftBottom,
        LevelSlftDoubleBottomSloping,
        LevelSlftLsBalCargoOilt,
        LevelSlftLsBalLiquidMudTank,
        LevelSlftLsBalMudTank,
        LevelSlftLsBalSloperTank,
        LevelSlftLsCargoOilTank,
        LevelSlftLsCombo,
        LevelSlftLsGbsTank,
        LevelSlftNarSloperTank,
        LevelSlftSideTank,
        LevelSlftSloperTank,
        LevelSlftTranston,
        LevelSlftWashBhdBiBall,
        LevelSlftWashBhdBiBallAc,
        LevelSlftWashBhdBiBallFc,
        LevelSlftWashBhdBiSp,
        LevelSlftWashBhdWBPair,
        LevelSlftWashBhdWdHow,
        // Structure positions of the FE commands' structure-type codes, numbered on from the last code.
        FloraStandard_BottomShell = 1207,
        FloraStandard_InnerBottom = 1208,
        FloraStandard_HopperSide = 1209,
        FloraStandard_HopperTop = 1210,
        FloraStandard_InnerSide = 1211,
        FloraStandard_SideShell = 1212,
        FloraStandard_StrengthDeck = 1213,
        FloraStandard_TopsideTop = 1214,
        FloraStandard_TopsideDeck = 1215,
        FloraStandard_UpperDeck = 1216,
        FloraStandard_DoubleBottomCenterGirder = 1217,
        FloraStandard_DoubleBottomSideGirder = 1218,
        FloraStandard_DoubleBottomPartTransverse = 1219,
        FloraStandard_CLLongiBhdTransverse = 1220,
        FloraStandard_SideLongiBhd = 1221,
        FloraStandard_TransverseBhd = 1222,
        FloraStandard_HopperTankCenterGirder = 1223,
        FloraStandard_HopperTankSideLongiBhd = 1224,
        FloraStandard_HopperTankSideGirder = 1225,
        FloraStandard_HopperTankTransverseBhdOutboard = 1226,
        FloraStandard_HopperTankTransverseBhd = 1227,
        FloraStandard_HopperTankSlope = 1228,
        FloraStandard_HopperSideLower = 1229,
        FloraStandard_TopsideTankOutboardTransverseBhd = 1230,
        FloraStandard_TopsideTankTransverseBhd = 1231,
        FloraStandard_TopsideTankLongiBhd = 1232,
        FloraStandard_TopsideTankLowerDeck = 1233,
        FloraStandard_HatchEndBeam = 1234,
        FloraStandard_HatchCoamingPlate = 1235,
        FloraStandard_HatchCoamingBrackets = 1236,
        FloraStandard_HatchCoverTopPlate = 1237,
        FloraStandard_UpperDeckGirder = 1238,
        FloraStandard_UpperDeckSideGirder = 1239,
        FloraStandard_UpperDeckTransverseBhd = 1240,
        FloraStandard_UpperDeckSideShell = 1241,
        FloraStandard_TopsideTankTop = 1242,
        FloraStandard_SeatAreaOfTanktops = 1243,
        FloraStandard_InnerBottomOrHopper = 1244,
        FloraStandard_HopperCornerPlate = 1245,
        FloraStandard_DoubleBottomCrossTie = 1246,
        FloraStandard_DoubleBottomAccessHole = 1247,
        FloraStandard_DoubleBottomGuideLug = 1248,
        FloraStandard_DoubleBottomManhole = 1249,
        FloraStandard_DoubleBottomFloorAccessHole = 1250,
        FloraStandard_DoubleBottomFloorCrossTie = 1251,
        FloraStandard_DoubleBottomFloorManhole = 1252,
        FloraStandard_DoubleBottomFloorDrainageHole = 1253,
        FloraStandard_DoubleBottomFloorWeldingHole = 1254,
        FloraStandard_DoubleBottomFloorConnectPillar = 1255,
        FloraStandard_HatchSideCoaming = 1256,
        // Positions the hull girder calculation (267) asks for, numbered on from the last code.
        L1_CONTINUOS_DECK = 1257,
        L1_CROSS_DECK_AFT_UPPER = 1258,
        L1_CROSS_DECK_FWD_LOWER = 1259,
        L1_CROSS_DECK_MID_UPPER = 1260,
        L1_TRUNK_PLANE_PORT = 1261,
        L1_HATCH_COAMING = 1262,
        L1_HATCH_COAMING_ADDITIONAL_WIDE = 1263,
        L1_SIDE_SUSPPORING_STIFFENER = 1264,
        L1_LONGITUDINAL_GIRDER = 1265,
        L1_HOPPER_SIDE_GIRDER = 1266,
        L1_HOPPER_SIDE_PLATING = 1267,
        L1_CENTER_GIRDER = 1268,
        L1_SIDE_GIRDER = 1269,
        L1_CENTER_GIRDER_FRONT_PART = 1270,
        L1_SIDE_GIRDER_FRONT_PART = 1271,
        L1_TRANSVERSE_BULKHEAD = 1272,
        L1_TRANSVERSE_BULKHEAD_FRONT_PART_IN_C_OR_D_PLUS = 1273,
        L1_FRAME_IN_D_OR_CONVENTIONAL = 1274,
        L1_FRAME_IN_C_CONVENTIONAL = 1275,
        N = 1276,
        SideShellPort = 1277,
        SideShellStarboard = 1278,
        DelettedFlats = 1279,
        // The transom, which the panel calculation library tells apart; the code of the hull model's copy of this enum.
        TRANSOM = 154,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        BOTTOM_AND_TRIPPING = 1300,
        BULWARK = 1301,
        Block_Long = 1302,
        BottomSide_Long = 1303,
        CentralDeckAfter = 1304,
        CentralDeckFwd = 1305,
        CoamingForHatchCover_1 = 1306,
        CoamingForHatchCover_1narr = 1307,
        CoamingForHatchCover_2 = 1308,
        CoamingForHatchCover_2narr = 1309,
        DECK_HATCH_SIDE = 1310,
        DECK_STRINGER = 1311,
        DOUBLESIDE_AND_DOUBLEBOTTOM = 1312,
        Deck_Long = 1313,
        Deckhouse = 1314,
        Deckhouse_Long = 1315,
        Deckhouse_Shell = 1316,
        Deckhouse_Trans = 1317,
        ECOT_CurvedplateAff = 1318,
        ECOT_CurvedplateAft = 1319,
        ECOT_KeelDesc = 1320,
        ECOT_PlateKeel = 1321,
        EDSL_Main = 1322,
        EINT_UpperSide = 1323,
        ETWD = 1324,
        HATCHGIRDEROPENING = 1325,
        Hatch = 1326,
        INNERHULLTOP = 1327,
        INNERLONGBHD = 1328,
        INTERMEDIATEDECKTOP = 1329,
        Keel = 1330,
        LOWERSTOOL = 1331,
        LOWERSTOOL_INNERBHDANDINNERSIDE = 1332,
        LP_HATCH = 1333,
        LP_HATCHCOAMING = 1334,
        LP_HATCHCOVER = 1335,
        LP_HATCHCSLOT = 1336,
        LP_L1 = 1337,
        LP_L2 = 1338,
        LP_MAST = 1339,
        LowerDeck = 1340,
        MEnumLevel1_DOUBLE_BOTTOM_INNER_BOARD = 1341,
        NarrowStiffenedDeck = 1342,
        OUTERSIDERECESS = 1343,
        OUTERSIDETOP = 1344,
        PRIMARYSUPPORTING = 1345,
        Plane_Long = 1346,
        Platform_Long = 1347,
        RuleOver = 1348,
        SHELLTOP = 1349,
        STRUCTURE_BULWARK = 1350,
        STRUCTURE_OTHER = 1351,
        STRUCTURE_SUPERSTRUCTURE = 1352,
        STRUCTURE_TANK_BOUNDARY = 1353,
        ShellPlating = 1354,
        StrDoubleBottomStool = 1355,
        StrDoubleBottomStoolPlate = 1356,
        StrHoppersideGirder = 1357,
        StrInnerBottomGirder = 1358,
        StrInnerBottomLong = 1359,
        StrInnerSideTank = 1360,
        StrSideSkin = 1361,
        StrSideSkinMainAbove = 1362,
        StrStringerBottomStoolPlate = 1363,
        StrStringerTopStoolPlate = 1364,
        StrUpperSideTank = 1365,
        Superstructure = 1366,
        Superstructure_Long = 1367,
        Superstructure_Shell = 1368,
        Superstructure_Trans = 1369,
        Tunnel = 1370,
        UPPERSTOOL = 1371,
        Void_Trans = 1372,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Align_Bracket,
        BOTTOM_AFT,
        BOTTOM_FORWARD,
        BOTTOM_SINGLE,
        B_side_ballast_tank_boundary_wall_Byxx,
        B_side_cargo_tank_boundary_wall_Bxxx,
        B_side_independent_tank_boundary_wall_Bzxx,
        Berting_Pad,
        Bottom_Longitudinal_wash_l_h,
        Bottom_Transverse_O,
        CallTtube,
        Centipede,
        Coamings,
        Cylindrical_Shell,
        DECK_SINGLE,
        DockStrip,
        Ends_Longitudinal_wash_l_h,
        FlatBottomInner,
        FlatBottomInnerBhdStools,
        FlatBottomInnerLongBhd,
        FlatBottomInnerWashBhd,
        FlatBottomOuter,
        Frames,
        Hopper_Tank_W,
        Horizontal_Side_Transverse_N1,
        Horizontal_TopSide_S,
        Innerbottom_plating_Cx_Lx,
        LBP_Cover_Plates_AP,
        LNG__BARRIERS,
        LNG__INSULATION__CARGO__SPACES__B_Y_C,
        Longitudinal_BHD_C,
        MAIN_BULKHEAD_SLOPE,
        MooringBraket,
        MooringCrossingPlate,
        Oil_tank_ends_L,
        Oil_tank_single_bottom_J,
        Orthopedic_Deck_R,
        Other,
        Plale_in_topsidetank_G,
        Plane_longitudinal_single_bottom_Q,
        Plated_Deck_R,
        SHELL_AFT,
        SHELL_FORWARD,
        SHELL_SINGLE,
        STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_AFT_SIDE,
        STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_CENTER,
        STOOL_AND_SLOPE_ON_OT_MAIN_BULKHEAD_FORWARD_SIDE,
        STOOL_ON_OT_MAIN_BULKHEAD_AFT_SIDE_SLOPING,
        STOOL_ON_OT_MAIN_BULKHEAD_CENTER,
        STOOL_ON_OT_MAIN_BULKHEAD_CENTER_MIDDLE,
        STOOL_ON_OT_MAIN_BULKHEAD_CENTER_SLOPING,
        STOOL_ON_OT_MAIN_BULKHEAD_FORWARD_SIDE_SLOPING,
        ShellIB,
        Side_Longitudinal_wash_l_H,
        Side_Transverse_N2,
        Sloped_Topside_BHD_T1,
        Sloping_End_BHD_T2,
        Stool_E,
        StructureInjection,
        Transverse_BHD_D,
        Vertical_Plane_Ci,
        Workdeck,
        Chain_Locker,
        // names the transverse bulkhead plugin (206) uses
        AllHull,
        Centerline_OilTightBhd_ObstructionBhd,
        Centerline_ScreenBhd,
        CoffInternalBoundary_BulkheadOtherwiseNsp,
        CoffInternalBoundary_Centerline,
        CoffInternalBoundary_SideHolds,
        CoffInternalBoundary_Transom,
        CoffInternalBoundary_TransverseHolds,
        DD_HD_DoubleBottom_Unspecified,
        DD_HD_Doublebottom_ForLength,
        DD_HD_Doublebottom_ForTransverseFraming,
        DECKHOUSE,
        DECKHOUSE_PROT_LIN,
        Deck_ForeDecAft,
        Deck_ForecastleDeck,
        Deck_MainOrQuarterDeck,
        DeckhouseTopAndDeck,
        LongitudinalBulkheadInFreeSpacePo,
        LongitudinalBulkheadInFreeSpaceSb,
        LowerStoolBottom_or_UpperStoolTop_BhdOrBhd_with_Manhole,
        PipeTunnelCfg_ToHoldLoadBoundary,
        SUPERSTRUCTURE,
        SUPERSTRUCTURE_PROT_LIN,
        ScreenBhd,
        ShellPlating_Casing,
        SideLongitudinalBhd_OilTightBhd_ObstructionBhd,
        SlopingHopper_BhdOrBhdWithManhole,
        TopInternalHold_Hatchcoaming,
        TransomFloor,
        TrueStrake,
        beam_hatch_coaming,
        beam_hatch_cover,
        inner_bilge,
        local_strengthening,
        outer_bilge,
        outer_bottom,
        strength,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        ARTIFICIALSKEGKEEL = 1473,
        BILGEHOPPER = 1474,
        BILGERADIUSWL = 1475,
        BILGERADIUS_SIDE = 1476,
        CHINE = 1477,
        CLOSEBOW_STRINGERKEEL = 1478,
        DECK_SIDE_PORT = 1479,
        DECK_SIDE_STBD = 1480,
        Exposed_inner_side_or_longitudinal_BHD_MFTB = 1481,
        FLATBOTTOMTRANSITION = 1482,
        Inner_side_or_longitudinal_BHD_MFTB_exposed = 1483,
        Inner_side_or_longitudinal_BHD_MFTB_not_exposed = 1484,
        KNUCKLE_AFT = 1485,
        KNUCKLE_FWD = 1486,
        LBHD_PLATELEFT = 1487,
        LBHD_PLATERIGHT = 1488,
        LONGBHDFLOOR = 1489,
        LONGBHDFLOOR_AFT = 1490,
        LONGBHDFLOOR_FWD = 1491,
        LONGKNUCKLE = 1492,
        Outer_shell_side_other_than_bottom_flat = 1493,
        SKEGTRANSITION = 1494,
        TRANS_BHD_SIDE_PORT = 1495,
        TRANS_BHD_SIDE_PORT_UPPER = 1496,
        TRANS_BHD_SIDE_STBD = 1497,
        TRANS_BHD_SIDE_STBD_UPPER = 1498,
        TUNNEL_FLOOR_PORT = 1499,
        TUNNEL_FLOOR_STBD = 1500,
        TUNNEL_SIDE_PORT = 1501,
        TUNNEL_SIDE_STBD = 1502,
        USE_LEVEL2 = 1503,
        VLCC_ALTERNATE_INNERBOTTOM = 1504,
        V_BOTTOM = 1505,
        V_BOTTOM_BTTM_INNER = 1506,
        V_BOTTOM_BTTM_OUTER = 1507,
        V_BOTTOM_SIDE_INNER = 1508,
        V_BOTTOM_SIDE_OUTER = 1509,
        InnerHull = 1510,
        OuterCentreWT = 1511,
        OuterSideShell = 1512,
        CollisionBulkhead = 1513,
    }

    #region MEnumLevel1Test
    /// <summary>
    /// Each member copies its number from the matching MEnumLevel1 member, so a cast in either
    /// direction keeps the same position (for example GBOTTOM is 101 in both). The Level 1 values
    /// after GBOTTOM are numbered by position: SBOTTOM is 102, DBOTTOM 103 and so on up to PLATFORM
    /// at 153. Inserting or reordering members there renumbers every later member, and those
    /// numbers flow through to this enum as well. DUMMY_PANEL is set to 199 explicitly, so it does
    /// not move. MEnumLevel1.PLATFORM (153) has a matching member here as well.
    /// </summary>
    public enum MEnumLevel1Test
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = MEnumLevel1.Undefined,


    /// <summary>
    /// <para>Bottom in general (Bottom).</para>
    /// </summary>
        [shortText("Bottom")]
        GBOTTOM = MEnumLevel1.GBOTTOM,

        /// <summary>
        /// <para>Single bottom (Bottom).</para>
        /// </summary>
        [shortText("Single bottom")]
        SBOTTOM = MEnumLevel1.SBOTTOM,

        /// <summary>
        /// <para>Double bottom (Bottom).</para>
        /// </summary>
        [shortText("Double bottom")]
        DBOTTOM = MEnumLevel1.DBOTTOM,

        /// <summary>
        /// <para>Panel position Bilge (Bottom).</para>
        /// </summary>
        [shortText("Bilge")]
        BILGE = MEnumLevel1.BILGE,

        /// <summary>
        /// <para>Side plating (Side).</para>
        /// </summary>
        [shortText("Side")]
        SIDE = MEnumLevel1.SIDE,

        /// <summary>
        /// <para>Sheer strake (Side).</para>
        /// </summary>
        [shortText("Sheer")]
        SHEER = MEnumLevel1.SHEER,

        /// <summary>
        /// <para>Strength deck (Side).</para>
        /// </summary>
        [shortText("Strength deck")]
        STRDECK = MEnumLevel1.STRDECK,

        /// <summary>
        /// <para>Longitudinal watertight bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal WT bulkhead")]
        LONGBHD = MEnumLevel1.LONGBHD,

        /// <summary>
        /// <para>Longitudinal wash bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal wash bulkhead")]
        LWASHBHD = MEnumLevel1.LWASHBHD,

        /// <summary>
        /// <para>Inner bottom (Inner).</para>
        /// </summary>
        [shortText("Inner bottom")]
        INNERBOTT = MEnumLevel1.INNERBOTT,

        /// <summary>
        /// <para>Hopper tank top (Inner).</para>
        /// </summary>
        [shortText("Hopper tank top")]
        HOPPERTANKTOP = MEnumLevel1.HOPPERTANKTOP,

        /// <summary>
        /// <para>Inner side (Inner).</para>
        /// </summary>
        [shortText("Inner side")]
        INNERSIDE = MEnumLevel1.INNERSIDE,

        /// <summary>
        /// <para>Inner deck (Inner).</para>
        /// </summary>
        [shortText("Inner deck")]
        INNERDECK = MEnumLevel1.INNERDECK,

        /// <summary>
        /// <para>Top side (Inner).</para>
        /// </summary>
        [shortText("Top side")]
        TOPSIDE = MEnumLevel1.TOPSIDE,

        /// <summary>
        /// <para>Transverse watertight bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse WT bulkhead")]
        TRANSVBHD = MEnumLevel1.TRANSVBHD,

        /// <summary>
        /// <para>Transverse wash bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse wash bulkhead")]
        TWASHBHD = MEnumLevel1.TWASHBHD,

        /// <summary>
        /// <para>Tween deck (Deck).</para>
        /// </summary>
        [shortText("Tween deck")]
        TWEENDECK = MEnumLevel1.TWEENDECK,

        /// <summary>
        /// <para>Deck for cargo (Deck).</para>
        /// </summary>
        [shortText("Deck for cargo")]
        CARGODECK = MEnumLevel1.CARGODECK,

        /// <summary>
        /// <para>Weather deck (Deck).</para>
        /// </summary>
        [shortText("Weather deck")]
        WEATHERDECK = MEnumLevel1.WEATHERDECK,

        /// <summary>
        /// <para>Weather deck between hatches (Deck).</para>
        /// </summary>
        [shortText("Deck between hatches")]
        DECKHATCH = MEnumLevel1.DECKHATCH,

        /// <summary>
        /// <para>Forecastle deck (Deck).</para>
        /// </summary>
        [shortText("Forecastle deck")]
        FCLE_DECK = MEnumLevel1.FCLE_DECK,

        /// <summary>
        /// <para>Poop deck (Deck).</para>
        /// </summary>
        [shortText("Poop deck")]
        POOP_DECK = MEnumLevel1.POOP_DECK,

        /// <summary>
        /// <para>Hatch side coaming (Other).</para>
        /// </summary>
        [shortText("Hatch side coaming")]
        HSIDECOAMING = MEnumLevel1.HSIDECOAMING,

        /// <summary>
        /// <para>Hatch end coaming (Other).</para>
        /// </summary>
        [shortText("Hatch end coaming")]
        HENDCOAMING = MEnumLevel1.HENDCOAMING,

        /// <summary>
        /// <para>Lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, long bhd")]
        LSTOOL_LBHD = MEnumLevel1.LSTOOL_LBHD,

        /// <summary>
        /// <para>Upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, long bhd")]
        USTOOL_LBHD = MEnumLevel1.USTOOL_LBHD,

        /// <summary>
        /// <para>Lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, trv bhd")]
        LSTOOL_TBHD = MEnumLevel1.LSTOOL_TBHD,

        /// <summary>
        /// <para>Upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, trv bhd")]
        USTOOL_TBHD = MEnumLevel1.USTOOL_TBHD,

        /// <summary>
        /// <para>Top of lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, long bhd")]
        LSTOOLTOP_LBHD = MEnumLevel1.LSTOOLTOP_LBHD,

        /// <summary>
        /// <para>Top of lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, trv bhd")]
        LSTOOLTOP_TBHD = MEnumLevel1.LSTOOLTOP_TBHD,

        /// <summary>
        /// <para>Bottom of upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, long bhd")]
        USTOOLBOT_LBHD = MEnumLevel1.USTOOLBOT_LBHD,

        /// <summary>
        /// <para>Bottom of upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, trv bhd")]
        USTOOLBOT_TBHD = MEnumLevel1.USTOOLBOT_TBHD,

        /// <summary>
        /// <para>Deck house, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, front bulkhead")]
        HOUSE_FRONT = MEnumLevel1.HOUSE_FRONT,

        /// <summary>
        /// <para>Deck house, side plating (Other).</para>
        /// </summary>
        [shortText("Deck house, side")]
        HOUSE_SIDE = MEnumLevel1.HOUSE_SIDE,

        /// <summary>
        /// <para>Deck house, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, aft bulkhead")]
        HOUSE_AFT = MEnumLevel1.HOUSE_AFT,

        /// <summary>
        /// <para>Deck house, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a deckhouse")]
        HOUSE_DECK = MEnumLevel1.HOUSE_DECK,

        /// <summary>
        /// <para>Top of deckhouse (Other).</para>
        /// </summary>
        [shortText("Top of deckhouse")]
        HOUSE_TOP = MEnumLevel1.HOUSE_TOP,

        /// <summary>
        /// <para>Superstructure, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, front bulkhead")]
        SUPER_FRONT = MEnumLevel1.SUPER_FRONT,

        /// <summary>
        /// <para>Superstructure, side plating (Other).</para>
        /// </summary>
        [shortText("Superstructure, side")]
        SUPER_SIDE = MEnumLevel1.SUPER_SIDE,

        /// <summary>
        /// <para>Superstructure, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, aft bulkhead")]
        SUPER_AFT = MEnumLevel1.SUPER_AFT,

        /// <summary>
        /// <para>Superstructure, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a superstructure")]
        SUPER_DECK = MEnumLevel1.SUPER_DECK,

        /// <summary>
        /// <para>Top of Superstructure (Other).</para>
        /// </summary>
        [shortText("Top of a superstructure")]
        SUPER_TOP = MEnumLevel1.SUPER_TOP,

        /// <summary>
        /// <para>Accomodation deck.</para>
        /// </summary>
        [shortText("Accomodation deck")]
        ACCOM_DECK = MEnumLevel1.ACCOM_DECK,

        /// <summary>
        /// <para>Platform deck in engine room.</para>
        /// </summary>
        [shortText("Platform deck in engine room")]
        PLATFORM_ENG = MEnumLevel1.PLATFORM_ENG,

        /// <summary>
        /// <para>Machinery casing.</para>
        /// </summary>
        [shortText("Machinery casing")]
        CASING = MEnumLevel1.CASING,

        /// <summary>
        /// <para>Hatch cover of weather deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on weather deck")]
        HATCHCOVER_WD = MEnumLevel1.HATCHCOVER_WD,

        /// <summary>
        /// <para>Hatch cover of sheltered deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on sheltered deck")]
        HATCHCOVER_SD = MEnumLevel1.HATCHCOVER_SD,

        /// <summary>
        /// <para>Stringer deck.</para>
        /// </summary>
        [shortText("Stringer deck")]
        STRINGER_DECK = MEnumLevel1.STRINGER_DECK,

        /// <summary>
        /// <para>Border line (for girders).</para>
        /// </summary>
        [shortText("Border line (for girders etc)")]
        BORDER_LINE = MEnumLevel1.BORDER_LINE,

        /// <summary>
        /// <para>Reference path for stiffeners on transverse panels.</para>
        /// </summary>
        [shortText("Path for stiffeners on transv. panels")]
        STIFFENER_PATH = MEnumLevel1.STIFFENER_PATH,

        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined (no rules)")]
        UNDEF_POS = MEnumLevel1.UNDEF_POS,

        /// <summary>
        /// <para>Trunk deck.</para>
        /// </summary>
        [shortText("Trunk deck")]
        TRUNKDECK = MEnumLevel1.TRUNKDECK,

        /// <summary>
        /// <para>Platform.</para>
        /// </summary>
        [shortText("Platform")]
        PLATFORM = MEnumLevel1.PLATFORM,

        /// <summary>
        /// <para>Dummy panel.</para>
        /// </summary>
        [shortText("Dummy panel")]
        DUMMY_PANEL = MEnumLevel1.DUMMY_PANEL,
    }
#endregion
    #region MEnumLevel2
    /// <summary>
    /// This enum list the possible positions for girders described by Level 1 property and Level 2 property
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EnumLevel2", "object", false, "Level 2 position in structure")]
    public enum MEnumLevel2
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = 0,

        /// <summary>
        /// <para>Longitudinal girder.</para>
        /// </summary>
        [shortText("Long. girder")]
        LGIRDER = 201,

        /// <summary>
        /// <para>Transverse girder.</para>
        /// </summary>
        [shortText("Transv. girder")]
        TGIRDER,

        /// <summary>
        /// <para>Vertical girder.</para>
        /// </summary>
        [shortText("Vertical girder")]
        VGIRDER,

        /// <summary>
        /// <para>Transverse web frame. Point of discontinuty for stiffeners.</para>
        /// </summary>
        [shortText("Transverse web frame")]
        WEBFRAME,

        /// <summary>
        /// <para>Transverse web frame. Supporting web for web frames in combined panels.</para>
        /// </summary>
        [shortText("Transverse web frame")]
        TWEBFRAME = 204,

        /// <summary>
        /// <para>Longitudinal web frame.</para>
        /// </summary>
        [shortText("Longitudinal web frame")]
        LWEBFRAME = 205,

        /// <summary>
        /// <para>Stringer in other part sides etc.</para>
        /// </summary>
        [shortText("Stringer")]
        STRINGER,

        /// <summary>
        /// <para>Floor inner sides and stool.</para>
        /// </summary>
        [shortText("Floor")]
        FLOOR,

        /// <summary>
        /// <para>Cross tie in double bottom.</para>
        /// </summary>
        [shortText("Cross tie")]
        CROSSTIE,

        /// <summary>
        /// <para>Bracket in general.</para>
        /// </summary>
        [shortText("Bracket in general")]
        BRACKET,

        /// <summary>
        /// <para>Upper bracket.</para>
        /// </summary>
        [shortText("Upper bracket")]
        UBRACKET,

        /// <summary>
        /// <para>Lower bracket.</para>
        /// </summary>
        [shortText("Lower bracket")]
        LBRACKET,

        /// <summary>
        /// <para>Girder flange.</para>
        /// </summary>
        [shortText("Girder flange")]
        GIRDERFLG,
        // Names the commands use that no copy holds, numbered from 1001 so no stored code moves.
        BasicFloor = 1001,
        COLLISION = 1002,
        ECrsSplit = 1003,
        ECrsSplitFrame = 1004,
        LEVEL2_CENTER_GIRDER = 1005,
        LEVEL2_CENTER_GIRDER_ON_DOUBLE_BOTTOM = 1006,
        LEVEL2_DECK_SEGMENT = 1007,
        LEVEL2_GIRDER_WEB_SEGMENT = 1008,
        MGenPosition = 1009,
        MSMid = 1010,
        MU = 1011,
        OLDFLANGERING = 1012,
        PERBULK = 1013,
        STIFFENER = 1014,
        STRBULK = 1015,
        STRENCTH_DECK_COAMING = 1016,
        STRENCTH_DECK_STWL = 1017,
        STRSSL = 1018,
        Stool_Bracket = 1019,
        StructuralMemberGirder = 1020,
        TankSideStringerOrLongStiffenerInWell = 1021,
        WEB = 1022,

        // Structure positions of the FE commands' structure-type codes, numbered on from the last code.
        FloraStandard_StoolDeckTrans = 1023,
        FloraStandard_StoolInnerBotLong = 1024,
        FloraStandard_Girder = 1025,
        FloraStandard_NonTightTransverseBhd = 1026,
        FloraStandard_TransverseWeb = 1027,
        FloraStandard_LongiBhd = 1028,
        FloraStandard_HoriGirder = 1029,
        FloraStandard_HorizontalStringer = 1030,
        FloraStandard_HemisphericalDome = 1031,
        FloraStandard_InnerTankShellOfSphericalType = 1032,
        FloraStandard_SecondaryBarrier = 1033,
        FloraStandard_Membrane = 1034,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        ESTR_LongMem = 1100,
        ESTR_VertHorzGird = 1101,
        GIRDERONTRANSVERSEELEMENTSOVERWEATHERDECK = 1102,
        Long_Inner = 1103,
        Main = 1104,
        STRINGERORFLOORONREGULARLONGBHD = 1105,
        Side_LSide = 1106,
        // The deck position of a segment the deck load of the prescriptive model (128) is applied to; appended.
        DECK = 1107,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        BHD_T2_for_oil_tank_ends_212,
        BHD_T2_for_oil_tank_single_bottom_209,
        BHD_T2_for_oil_tank_top_204,
        Floor_for_oil_tank_top_203,
        Inner_bottom_for_oil_tank_ends_211,
        Inner_bottom_for_oil_tank_single_bottom_208,
        Inner_side_for_oil_tank_hopper_206,
        Side_for_oil_tank_side_201,
        Stool_for_oil_tank_ends_210,
        Stool_for_oil_tank_hopper_205,
        Stool_for_oil_tank_single_bottom_207,
        Stool_for_oil_tank_top_202,
        // names the transverse bulkhead plugin (206) uses
        BhdOrBhdWithManhole,
        FaceplateOfPSM,
        Girder,
        IslandGirderOrKeelOrAtCenterline,
        ND,
        UnknownUse,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        BOTTOM_GIRDER_FWD = 1126,
        BOTTOM_PLATE_FWD = 1127,
        BOTTOM_STIFFENER_FWD = 1128,
        DECK_GIRDER_FWD = 1129,
        DECK_PLATE_FWD = 1130,
        DECK_STIFFENER_FWD = 1131,
        FOLLOW_PLATE_FWD = 1132,
        FOLLOW_PLATING_FWD = 1133,
        GIRDER_FWD = 1134,
        TOP_PLATE_FWD = 1135,
        TOP_STIFFENER_FWD = 1136,
        USE_LEVEL1 = 1137,
    }

    /// <summary>
    /// Each member takes its number from MEnumLevel2, so casting between the two keeps the value
    /// (for example LGIRDER is 201 in both). In MEnumLevel2, WEBFRAME is numbered by position (201,
    /// 202, 203, then 204), and TWEBFRAME is set to 204 explicitly. Both names therefore share the
    /// value 204 and carry the same label, so once a value is stored as a number they cannot be
    /// told apart. Here WEBFRAME stands for 204. LWEBFRAME is fixed at 205, so adding a member
    /// between TGIRDER and WEBFRAME would shift WEBFRAME to 205 and make it collide with LWEBFRAME.
    /// </summary>
    public enum MEnumLevel2Test
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = MEnumLevel2.Undefined,



        /// <summary>
        /// <para>Longitudinal girder.</para>
        /// </summary>
      [shortText("Long. girder")]
        LGIRDER = MEnumLevel2.LGIRDER,

        /// <summary>
        /// <para>Transverse girder.</para>
        /// </summary>
        [shortText("Transv. girder")]
        TGIRDER = MEnumLevel2.TGIRDER,

        /// <summary>
        /// <para>Vertical girder.</para>
        /// </summary>
        [shortText("Vertical girder")]
        VGIRDER = MEnumLevel2.VGIRDER,

        /// <summary>
        /// <para>Transverse web frame. Point of discontinuty for stiffeners.</para>
        /// </summary>
        [shortText("Transverse web frame")]
        WEBFRAME = MEnumLevel2.WEBFRAME,

        /// <summary>
        /// <para>Longitudinal web frame.</para>
        /// </summary>
        [shortText("Longitudinal web frame")]
        LWEBFRAME = MEnumLevel2.LWEBFRAME,

        /// <summary>
        /// <para>Stringer in other part sides etc.</para>
        /// </summary>
        [shortText("Stringer")]
        STRINGER = MEnumLevel2.STRINGER,

        /// <summary>
        /// <para>Floor inner sides and stool.</para>
        /// </summary>
        [shortText("Floor")]
        FLOOR = MEnumLevel2.FLOOR,

        /// <summary>
        /// <para>Cross tie in double bottom.</para>
        /// </summary>
        [shortText("Cross tie")]
        CROSSTIE = MEnumLevel2.CROSSTIE,

        /// <summary>
        /// <para>Bracket in general.</para>
        /// </summary>
        [shortText("Bracket in general")]
        BRACKET = MEnumLevel2.BRACKET,

        /// <summary>
        /// <para>Upper bracket.</para>
        /// </summary>
        [shortText("Upper bracket")]
        UBRACKET = MEnumLevel2.UBRACKET,

        /// <summary>
        /// <para>Lower bracket.</para>
        /// </summary>
        [shortText("Lower bracket")]
        LBRACKET = MEnumLevel2.LBRACKET,

        /// <summary>
        /// <para>Girder flange.</para>
        /// </summary>
        [shortText("Girder flange")]
        GIRDERFLG = MEnumLevel2.GIRDERFLG,
    }
    #endregion
} // end namespace
