/*
 * Declares the hull structure position codes (MEnumLevel1) and the bow door kinds
 * (MEnumBowDoorType), each tagged with the RuleInterfaceVisible attribute. Every member has an
 * explicit integer, so moving members around never changes a code. Only the original members carry
 * a shortText label; the later ones have none. MEnumLevel1 uses three bands: 0 and 101–199 for the
 * labelled positions, 1001–1157 for names the cross-section commands use, and 1158–1220 for names
 * the rule calculator uses.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
	/// <summary>
	/// Enum with level 1 hull structure type terminology. Should not be extended without concern for and changes 
	/// to code handling hull structure type enums in MELVENIX/Rules/*.cs.cpp for both structure, structure adjust and 
	/// adjacent structure, Hull/HullBlocks.cpp, HullBlocksMrg.cpp and Report/AnnReport.cpp
	/// </summary>
	[RuleInterfaceVisible("EnumLevel1","object",false,"Position in structure")]
    public enum MEnumLevel1
	{
        /// <summary>
        /// Zero is the enum's default, so a field that is never set reads as Undefined, not as any
        /// structure position.
        /// </summary>
        [shortText( "Undefined" )]
        Undefined = 0,
        /// <summary>
        /// The labelled positions begin at 101 and run without gaps up to 154.
        /// </summary>
        [shortText( "Bottom" )]
        GBOTTOM = 101,
        [shortText( "Single bottom" )]
        SBOTTOM = 102,
        [shortText( "Double bottom" )]
        DBOTTOM = 103,
        [shortText( "Bilge" )]
        BILGE = 104,
        [shortText( "Side" )]
        SIDE = 105,
        [shortText( "Sheer" )]
        SHEER = 106,
        [shortText( "Strength deck" )]
        STRDECK = 107,
        [shortText( "Longitudinal WT bulkhead" )]
        LONGBHD = 108,
        [shortText( "Longitudinal wash bulkhead" )]
        LWASHBHD = 109,
        [shortText( "Inner bottom" )]
        INNERBOTT = 110,
        [shortText( "Hopper tank top" )]
        HOPPERTANKTOP = 111,
        [shortText( "Inner side" )]
        INNERSIDE = 112,
        [shortText( "Inner deck" )]
        INNERDECK = 113,
        [shortText( "Top side" )]
        TOPSIDE = 114,
        [shortText( "Transverse WT bulkhead" )]
        TRANSVBHD = 115,
        [shortText( "Transverse wash bulkhead" )]
        TWASHBHD = 116,
        [shortText( "Tween deck" )]
        TWEENDECK = 117,
        [shortText( "Deck for cargo" )]
        CARGODECK = 118,
        [shortText( "Weather deck" )]
        WEATHERDECK = 119,
        [shortText( "Deck between hatches" )]
        DECKHATCH = 120,
        [shortText( "Forecastle deck" )]
        FCLE_DECK = 121,
        [shortText( "Poop deck" )]
        POOP_DECK = 122,
        [shortText( "Hatch side coaming" )]
        HSIDECOAMING = 123,
        [shortText( "Hatch end coaming" )]
        HENDCOAMING = 124,
        /// <summary>
        /// The stool members come in pairs, one for the longitudinal and one for the transverse
        /// bulkhead (125/127, 126/128, 129/130, 131/132). A new stool kind must keep that pairing
        /// and take a free code.
        /// </summary>
        [shortText( "Lower stool, long bhd" )]
        LSTOOL_LBHD = 125,
        [shortText( "Upper stool, long bhd" )]
        USTOOL_LBHD = 126,
        [shortText( "Lower stool, trv bhd" )]
        LSTOOL_TBHD = 127,
        [shortText( "Upper stool, trv bhd" )]
        USTOOL_TBHD = 128,
        [shortText( "Top of lower stool, long bhd" )]
        LSTOOLTOP_LBHD = 129,
        [shortText( "Top of lower stool, trv bhd" )]
        LSTOOLTOP_TBHD = 130,
        [shortText( "Bottom of upper stool, long bhd" )]
        USTOOLBOT_LBHD = 131,
        [shortText( "Bottom of upper stool, trv bhd" )]
        USTOOLBOT_TBHD = 132,
        /// <summary>
        /// Deck house members (133–137) and superstructure members (138–142) use the same five-part
        /// split: front, side, aft, deck, top. Code that maps one group to the other can rely on a
        /// fixed offset of five.
        /// </summary>
        [shortText( "Deck house, front bulkhead" )]
        HOUSE_FRONT = 133,
        [shortText( "Deck house, side" )]
        HOUSE_SIDE = 134,
        [shortText( "Deck house, aft bulkhead" )]
        HOUSE_AFT = 135,
        [shortText( "Deck in a deckhouse" )]
        HOUSE_DECK = 136,
        [shortText( "Top of deckhouse" )]
        HOUSE_TOP = 137,
        [shortText( "Superstructure, front bulkhead" )]
        SUPER_FRONT = 138,
        [shortText( "Superstructure, side" )]
        SUPER_SIDE = 139,
        [shortText( "Superstructure, aft bulkhead" )]
        SUPER_AFT = 140,
        [shortText( "Deck in a superstructure" )]
        SUPER_DECK = 141,
        [shortText( "Top of a superstructure" )]
        SUPER_TOP = 142,
        [shortText( "Accomodation deck" )]
        ACCOM_DECK = 143,
        [shortText( "Platform deck in engine room" )]
        PLATFORM_ENG = 144,
        [shortText( "Machinery casing" )]
        CASING = 145,
        /// <summary>
        /// Hatch covers are told apart by the deck they sit on: weather deck is 146, sheltered deck
        /// is 147.
        /// </summary>
        [shortText( "Hatch cover on weather deck" )]
        HATCHCOVER_WD = 146,
        [shortText( "Hatch cover on sheltered deck" )]
        HATCHCOVER_SD = 147,
        [shortText( "Stringer deck" )]
        STRINGER_DECK = 148,
        [shortText( "Border line (for girders etc)" )]
        BORDER_LINE = 149,
        [shortText( "Path for stiffeners on transv. panels" )]
        STIFFENER_PATH = 150,
        /// <summary>
        /// UNDEF_POS is a separate code from Undefined (0). Its label marks a known position that
        /// has no rules, so tests for "undefined" must say which of the two they mean.
        /// </summary>
        [shortText( "Undefined (no rules)" )]
        UNDEF_POS = 151,
        [shortText( "Trunk deck" )]
        TRUNKDECK = 152,
        [shortText( "Platform" )]
        PLATFORM = 153,
        [shortText( "Transom" )]
        TRANSOM = 154,
        /// <summary>
        /// The codes jump from TRANSOM (154) to 160, so no member uses 155–159.
        /// </summary>
        [shortText( "Wet deck" )]
        WETDECK = 160,
        /// <summary>
        /// DUMMY_PANEL takes 199, the top of the labelled band; no member uses 161–198.
        /// </summary>
        [shortText( "Dummy panel" )]
        DUMMY_PANEL = 199,
        // Names the cross-section commands use that no copy holds, numbered from 1001 so no stored code moves.
        ABL = 1001,
        /// <summary>
        /// From here on members have no shortText label. Any lookup of that label for these codes
        /// gets nothing back, and ABL (1001), just above, starts this band.
        /// </summary>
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
        /// <summary>
        /// Bulkhead (1014), BHD (1006) and the other bulkhead names are separate codes. Equal
        /// meaning in a name does not make two values compare equal.
        /// </summary>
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
        /// <summary>
        /// DECK (1025), Deck (1028) and deck (1145) are three separate members because C# names are
        /// case-sensitive. Text matching that ignores case would find more than one of them.
        /// </summary>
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
        /// <summary>
        /// Weather follows VoidTop (1142) at 1144, so no member uses 1143 in this band.
        /// </summary>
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
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        Ballast_tank__double_bottom___double_bottom_girder__SBT_UPP__upper__ = 1158,
        /// <summary>
        /// The rule calculator band carries on from 1158 (the long ballast-tank name just above) in
        /// steps of one.
        /// </summary>
        CargoHoldLower = 1159,
        CargoHoldUpper = 1160,
        Cargo_tank___single_bottom___single_bottom_girder___Wing_tank_UPP__upper__ = 1161,
        DECK_1 = 1162,
        DECK_2 = 1163,
        DECK_2_LOWER = 1164,
        DECK_3 = 1165,
        DECK_4 = 1166,
        DECK_4_UPPER = 1167,
        DECK_5 = 1168,
        DECK_5_UPPER = 1169,
        DECK_LOWER = 1170,
        /// <summary>
        /// DOUBLE_BOTTOM_FLOORS_AND_GIRDERS (1171) and DOUBLE_BOTTOM_FLOORS___GIRDERS (1172) differ
        /// only in spelling but are distinct codes, so a value written as one never equals the
        /// other.
        /// </summary>
        DOUBLE_BOTTOM_FLOORS_AND_GIRDERS = 1171,
        DOUBLE_BOTTOM_FLOORS___GIRDERS = 1172,
        FLAT_INNER_BOTTOM = 1173,
        FLAT_OF_KEEL = 1174,
        INNER_BOTTOM = 1175,
        INNER_BOTTOM_LOWER = 1176,
        IceBorneBarrierLower = 1177,
        IceBorneBarrierMiddle = 1178,
        IceBorneBarrierUpper = 1179,
        InternalDeck = 1180,
        InternalDeckLongitudinalSpan = 1181,
        InternalDeckPlating = 1182,
        InternalDeckPlatingSpan = 1183,
        InternalDeckTransverseSpan = 1184,
        Internal_Deck = 1185,
        Internal_Deck_Longitudinal = 1186,
        Internal_Deck_Transverse = 1187,
        LevelFirstTier = 1188,
        LevelFirstTierSideTank = 1189,
        LevelLower = 1190,
        LevelLower2TankTop = 1191,
        LevelMiddle = 1192,
        LevelSecondTier = 1193,
        LevelSecondTierSideTank = 1194,
        LevelThirdTier = 1195,
        LevelUpper = 1196,
        LevelUpper2Deck = 1197,
        PSM_InnerHullOOlPS = 1198,
        PSM_InnerHullOOlSS = 1199,
        PSM_PeakAftStep_FWDBhdOfPeakTank = 1200,
        PSM_PeakFrntStep_BWDBhdOfPeakTank = 1201,
        /// <summary>
        /// These long names hold whole compartment descriptions as identifiers. Like every member,
        /// they are matched by their code, 1202 and 1203, and not by their text.
        /// </summary>
        Random_deep_tank_incl__upper_region__of_ballast_tanks___Bilge_hopper___Wing_tank__full_height__UPP___Side_tank___Pump_room___Electric_motor_room___Peak_tank__wet__ = 1202,
        Random_external_compartment_incl__ballast_tank___portside___starboard___Main_ballast_tank__upper___Side_tank__upper__Hold_with_water_ballast___Void_space___Peak_tank__dry_ = 1203,
        SEC_BULKHEAD = 1204,
        SEC_DECK_1 = 1205,
        SEC_DECK_3 = 1206,
        /// <summary>
        /// SIDE_TRANSVERSES (1207) and SIDE___TRANSVERSES (1208) are again two codes for names that
        /// differ only in underscores.
        /// </summary>
        SIDE_TRANSVERSES = 1207,
        SIDE___TRANSVERSES = 1208,
        ShellInSlopBottomBrkZone = 1209,
        ShellInSlopDeckBrkZone = 1210,
        ShellInTankBottomBrkZone = 1211,
        ShellInTankTopBrkZone = 1212,
        TRANS_BHD = 1213,
        c107Deck = 1214,
        c119Platform = 1215,
        c120Catwalk = 1216,
        c121Gratings = 1217,
        c122Hatch = 1218,
        c137UpperDeck = 1219,
        /// <summary>
        /// c142Superstructure (1220) is the highest code, so a new member appended after it would
        /// take 1221.
        /// </summary>
        c142Superstructure = 1220,
	};

    /// <summary>
    /// Enum with bow door type using NAUTICUS-HULL based terminology. 
    /// Should not be extended without concern for and changes 
	/// to code handling the enum in MELVENIX/Rules/*.cs.cpp for both structure and structure adjust
    /// </summary>
    [RuleInterfaceVisible( "EnumBowDoorType", "object", false, "Inner or outer bow door" )]
    public enum MEnumBowDoorType
	{
        /// <summary>
        /// Inner (0) is the default value, so an unset bow door type reads as an inner door; no
        /// member means "not set" at zero.
        /// </summary>
        [shortText( "Inner bow door" )]
        Inner = 0,
        /// <summary>
        /// Only Inner and Outer carry labels; NO (2) and Rolling (3) follow without one.
        /// </summary>
        [shortText( "Outer bow door" )]
        Outer = 1,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        NO = 2,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        Rolling = 3,
	};
}
