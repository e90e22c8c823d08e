/*
 * Holds the fixed codes the hull model works with; no method is declared here, and all behaviour
 * lives in code that reads these values. Two const-only structs name object sets and single
 * objects by text. Attribute-code enums exist for the ship, load objects, point loads, points,
 * load conditions, frame tables, frame sections, stiffeners and compartment loads, and six of them
 * end with the same 900–902 block. Further enums cover dynamic value kinds, restricted service,
 * bulk notations, longitudinal positions, compartment load types, relations, member info and
 * model-object types. Members with explicit numbers keep their value wherever they sit, while
 * unnumbered members are numbered by position.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel;

using System;

/// <summary>
/// A struct with only const members acts as a named group of strings, reached through the type name
/// with no instance needed. Const values are copied into calling assemblies at compile time, so a
/// changed text reaches them only after they are rebuilt.
/// </summary>
public struct ObjectSetId
{
    public const string IDSET_FATIGUE_STIFFENERS = "Fatigue Stiffeners";
    public const string IDSET_BRACKETS = "Brackets";
    public const string IDSET_BENDING_MOMENTS = "Bending Moment Tables";
    public const string IDSET_BENDING_MOMENT_VALUES = "Bending Moment Values";
    /// <summary>
    /// Same text as ObjectId.IDOBJ_LOAD_COND, so a comparison by string value can't tell this
    /// folder name from that object id.
    /// </summary>
    public const string LOADCOND_FOLDER = "LoadConditions";
}
/// <summary>
/// The texts within this struct are all distinct, so a lookup by value maps back to exactly one
/// constant; a new text must not repeat an existing one.
/// </summary>
public struct ObjectId
{
    public const string IDOBJ_FATIGUE_BRACKET1 = "Bracket 1";
    public const string IDOBJ_FATIGUE_BRACKET2 = "Bracket 2";
    public const string IDOBJ_STILLWATER_HOGGING = "SWHoggingTable";
    public const string IDOBJ_STILLWATER_SAGGING = "SWSaggingTable";
    public const string IDOBJ_WAVE_HOGGING = "WHoggingTable";
    public const string IDOBJ_WAVE_SAGGING_REDUCED = "WSaggingTableReduced";
    public const string IDOBJ_WAVE_HOGGING_REDUCED = "WHoggingTableReduced";
    public const string IDOBJ_WAVE_HORIZONTAL = "WHorizontalTable";
    public const string IDOBJ_WAVE_SAGGING = "WSaggingTable";
    public const string IDOBJ_WAVE_TORSIONAL = "WTorsionalTable";
    public const string IDOBJ_STILLWATER_TORSIONAL = "SWTorsionalTable";
    public const string IDOBJ_FRAME_TABLE = "FrameTable";
    public const string IDOBJ_LOAD_COND = "LoadConditions";
    public const string IDOBJ_STILLWATER_FLOOD_HOGGING = "SWFloodHogging";
    public const string IDOBJ_STILLWATER_FLOOD_SAGGING = "SWFloodSagging";
    public const string IDOBJ_WAVE_FLOOD_HOGGING = "WFloodHogging";
    public const string IDOBJ_WAVE_FLOOD_SAGGING = "WFloodSagging";
    public const string IDOBJ_HARBOUR_SAGGING = "HarbourSagging";
    public const string IDOBJ_HARBOUR_HOGGING = "HarbourHogging";
    public const string IDOBJ_HARBOUR_WAVE_SAGGING = "HarbourWaveSagging";
    public const string IDOBJ_HARBOUR_WAVE_HOGGING = "HarbourWaveHogging";
    public const string IDOBJ_FATIGUE_SW_BALLAST = "FatigueSWBallast";
    public const string IDOBJ_FATIGUE_SW_FULLOAD = "FatigueSWFulload";
    public const string IDOBJ_FATIGUE_SW_HEAVYBALLAST = "FatigueSWHeavyBallast";
    public const string IDOBJ_FATIGUE_WAVE_BALLAST = "FatigueWBallast";
    public const string IDOBJ_FATIGUE_WAVE_FULLOAD = "FatigueWFulload";
    public const string IDOBJ_FATIGUE_ALT = "FatigueAlternate";
    public const string IDOBJ_FATIGUE_HOMO = "FatigueHomogeneous";
    public const string IDOBJ_FATIGUE_HORIZONTAL = "FatigueHorizontal";
    public const string IDOBJ_FATIGUE_WAVE_SAG = "FatigueWaveSag";
    public const string IDOBJ_FATIGUE_WAVE_HOG = "FatigueWaveHog";
    public const string IDOBJ_FATIGUE_WAVE_TORSION = "FatigueWaveTorsion";
    public const string IDOBJ_SHEAR_STILLWATER_POS_HARBOUR = "ShearSWPositiveHarbour";
    public const string IDOBJ_SHEAR_STILLWATER_NEG_HARBOUR = "ShearSWNegativeHarbour";
    public const string IDOBJ_SHEAR_WAVE_POS_HARBOUR = "ShearWPositiveHarbour";
    public const string IDOBJ_SHEAR_WAVE_NEG_HARBOUR = "ShearWNegativeHarbour";
    public const string IDOBJ_SHEAR_STILLWATER_POS = "ShearSWPositive";
    public const string IDOBJ_SHEAR_STILLWATER_NEG = "ShearSWNegative";
    public const string IDOBJ_SHEAR_WAVE_POS = "ShearWPositive";
    public const string IDOBJ_SHEAR_WAVE_NEG = "ShearWNegative";
    public const string IDOBJ_SHEAR_STILLWATER_POS_FLOOD = "ShearSWPositiveFlood";
    public const string IDOBJ_SHEAR_STILLWATER_NEG_FLOOD = "ShearSWNegativeFlood";
    public const string IDOBJ_SHEAR_WAVE_POS_FLOOD = "ShearWPositiveFlood";
    public const string IDOBJ_SHEAR_WAVE_NEG_FLOOD = "ShearWNegativeFlood";
}

/// <summary>
/// Every member has an explicit value, and the declaration order is not numeric: 223 and 224 follow
/// 119, and 110 follows 138. Free numbers can therefore be found only by scanning the whole list.
/// If two members shared a number they would compare equal, and ToString would return only one of
/// the names.
/// </summary>
public enum AttrShip
{
    IDAS_SHIP_ID_NO = 1,
    IDAS_SHIP_ID_TEXT = 2,
    IDAS_SHIP_COMMENT = 3,
    IDAS_SHIP_SIGNATURE = 4,
    IDAS_SHIP_DATE = 5,

    /// <summary>
    /// Codes 6–9 are unused between the text block 1–5 and this block, which starts at 10.
    /// </summary>
    IDAD_SHIP_LBP = 10,
    IDAD_SHIP_L = 11,
    IDAD_SHIP_B = 12,
    IDAD_SHIP_D = 13,
    IDAD_SHIP_T = 14,
    IDAD_SHIP_CB = 15,
    IDAD_SHIP_V = 16,
    IDAD_SHIP_TMA = 17,
    IDAD_SHIP_TMF = 18,
    IDAL_SHIP_RULE_CLASS_CODE = 19,
    IDAS_SHIP_RULE_CLASS_TEXT = 20,
    IDAL_SHIP_RULE_EDITION = 21,
    IDAD_SHIP_CWP = 22,
    IDAD_SHIP_LLL = 23,
    IDAL_SHIP_RULE_CATEGORY = 24,
    IDAD_SHIP_FWD_X_OF_LLL = 25,
    /// <summary>
    /// 26 and 27 are unused; numbering resumes here at 28 and runs without gaps to 83.
    /// </summary>
    IDAD_SHIP_THBA = 28,
    IDAD_SHIP_THBF = 29,
    IDAB_SHIP_BILGE = 30,
    IDAB_SHIP_ROLLD = 31,
    IDAD_SHIP_TR = 32,
    IDAD_SHIP_GM = 33,
    IDAD_SHIP_RODC = 34,
    IDAD_SHIP_KR = 35,
    IDAD_SHIP_DECKS = 36,
    IDAB_SHIP_DWFREEBOARD = 37,
    IDAL_SHIP_FREEBOARD = 38,
    IDAB_SHIP_OFFSHORESHIP = 39,
    IDAL_SHIP_TANKER = 40,
    IDAB_SHIP_ORE = 41,
    IDAL_SHIP_BULKCARRIER = 42,
    IDAB_SHIP_BARGE = 43,
    IDAL_SHIP_ICECODE = 44,
    IDAB_SHIP_CONTAINER = 45,
    IDAL_SHIP_SERVICE_CODE = 46,
    IDAB_SHIP_SUPPLY = 47,
    IDAB_SHIP_TUG = 48,
    IDAL_SHIP_ICMBT = 49,
    IDAL_SHIP_ICMCT = 50,
    IDAL_SHIP_ICMCH = 51,

    IDAB_SHIP_LARGE_DECK_OPENINGS = 52,
    IDAB_SHIP_CB_LESS_THAN_07 = 53,

    IDAL_SHIP_ES = 54,
    IDAL_SHIP_HSLC = 55,
    IDAL_SHIP_HSLC_TYPE = 56,
    IDAL_SHIP_HSLC_SERVICE_CODE = 57,

    IDAB_SHIP_OFFSHORE_DRILLING = 58,
    IDAB_SHIP_OFFSHORE_PRODUCTION = 59,
    IDAB_SHIP_OFFSHORE_STORAGE = 60,
    IDAB_SHIP_OFFSHORE_OFFLOADING = 61,
    IDAB_SHIP_OFFSHORE_WELL = 62,
    IDAB_SHIP_OFFSHORE_ACCOMODATION = 63,
    IDAB_SHIP_OFFSHORE_FIRE = 64,
    IDAB_SHIP_OFFSHORE_SUPPORT = 65,
    IDAB_SHIP_OFFSHORE_CRANE = 66,

    IDAB_SHIP_NOMP = 67,
    IDAB_SHIP_ROMAX_OPT = 68,
    IDAD_SHIP_ROMAX = 69,
    IDAB_SHIP_HL = 70,
    IDAD_SHIP_RO = 71,

    IDAB_SHIP_GND = 72,
    IDAB_SHIP_IBPLUS = 73,
    IDAB_SHIP_PWDK = 74,
    IDAB_SHIP_EMPTYHOLDS_OPT = 75,
    IDAS_SHIP_EMPTYHOLDS = 76,

    IDAB_SHIP_ESP = 77,
    IDAL_SHIP_RULE_APPLIED = 78,
    IDAD_SHIP_GRAB_WEIGHT = 79,
    IDAS_SHIP_AFTPEAKBHD = 80,
    IDAS_SHIP_FOREPEAKBHD = 81,
    IDAS_SHIP_ENGINEFWDEND = 82,
    IDAD_SHIP_TD = 83,

    /// <summary>
    /// 84–89 are unused before this code; 90–98 then follow without gaps.
    /// </summary>
    IDAD_SHIP_E = 90,

    IDAD_SHIP_SIGMAF_DECK = 91,
    IDAD_SHIP_SIGMAF_BOTT = 92,
    IDAD_SHIP_SIGMAF_MID = 93,

    IDAS_SHIP_FR_START_HS = 94,
    IDAS_SHIP_FR_END_HS = 95,
    IDAB_SHIP_ENTIRE_SHIP = 96,
    IDAD_SHIP_HS_STEEL_BOTTOM = 97,
    IDAD_SHIP_HS_STEEL_DECK = 98,

    /// <summary>
    /// 99 is unused. 100–109 run on, and the next codes jump to 115–119, because 110–114 are
    /// declared further down.
    /// </summary>
    IDAD_SHIP_UTFACT_SWSAG = 100,
    IDAD_SHIP_UTFACT_SWHOG = 101,
    IDAD_SHIP_SWSAG = 102,
    IDAD_SHIP_SWHOG = 103,
    IDAD_SHIP_WMSAG = 104,
    IDAD_SHIP_WMHOG = 105,
    IDAD_SHIP_STDRULES_SWSAG = 106,
    IDAD_SHIP_STDRULES_SWHOG = 107,
    IDAD_SHIP_STDRULES_WMSAG = 108,
    IDAD_SHIP_STDRULES_WMHOG = 109,
    IDAD_SHIP_BENDING_MOMENT_XAP = 115,
    IDAD_SHIP_BENDING_MOMENT_K = 116,
    IDAB_SAGGING_MIN_HOGGING = 117,
    IDAD_SHIP_SWSAG_HARBOUR = 118,
    IDAD_SHIP_SWHOG_HARBOUR = 119,

    /// <summary>
    /// 223 and 224 lie above the 130–218 codes declared below; 213 and 219–222 are not used
    /// anywhere in this enum.
    /// </summary>
    IDAD_SHIP_SWPLUSWMSAG = 223,
    IDAD_SHIP_SWPLUSWMHOG = 224,

    IDAD_SHIP_REDUCED_STRESS_WAVE_SAG = 130,
    IDAD_SHIP_REDUCED_STRESS_WAVE_HOG = 131,
    IDAD_SHIP_TORSIONAL_BIMOMENT_WAVE = 132,
    IDAD_SHIP_TORSIONAL_BIMOMENT_STILL_WATER = 133,
    IDAD_SHIP_HORIZONTAL_WAVE = 134,
    IDAB_SHIP_OFFSHORE_OSC102REQ = 135,
    IDAB_SHIP_OFFSHORE_USEOSC102 = 136,
    IDAL_SHIP_HSLC_SHIP_TYPE = 137,
    IDAL_SHIP_HSLC_HULL_TYPE = 138,

    /// <summary>
    /// The false argument makes any use of this member a compiler warning rather than an error.
    /// While the member is declared, giving 110 to a new member would make both names share one
    /// value.
    /// </summary>
    [Obsolete("IDAD_SHIP_FLAREAREA: Flare area fwd of 0.2 L from FP (m2)  //QZ 95.09.06 NOT IN USE //", false)]
    IDAD_SHIP_FLAREAREA = 110,

    IDAD_SHIP_ZDECKFP = 111,
    IDAD_SHIP_CAF = 112,
    IDAD_SHIP_DECK_AREA = 113,
    IDAD_SHIP_WL_AREA = 114,
    IDAD_SHIP_ZV = 120,
    IDAD_SHIP_N0 = 121,
    IDAD_SHIP_ZH = 122,
    IDAD_SHIP_BWL = 140,
    IDAD_SHIP_BWL2 = 141,
    IDAD_SHIP_DISPLACEMENTHSLC = 142,
    IDAD_SHIP_ACG = 143,
    IDAD_SHIP_BCG = 144,
    IDAD_SHIP_BSAFT = 145,
    IDAD_SHIP_BSFWD = 146,
    IDAD_SHIP_BSMID = 147,
    IDAD_SHIP_EW = 148,
    IDAD_SHIP_BTN = 149,
    IDAD_SHIP_ZWET = 211,
    IDAD_SHIP_CBHSLC = 212,
    IDAD_SHIP_BDIST = 214,
    IDAD_SHIP_ZNEUTRAL = 215,
    IDAD_SHIP_FY = 216,
    IDAD_SHIP_BUW = 217,
    IDAD_SHIP_LCG = 218,
    /// <summary>
    /// 150–152 here, then 160–166 below; 153–159 are unused.
    /// </summary>
    IDAS_SHIP_SECTSCA_LOADCONDID = 150,
    IDAD_SHIP_FAT_DESIGNLIFE = 151,
    IDAD_SHIP_FAT_FE = 152,
    IDAD_SHIP_SWFAT_FULLOAD = 160,
    IDAD_SHIP_SWFAT_BALLAST = 161,
    IDAD_SHIP_SWFAT_HBALLAST = 162,
    IDAD_SHIP_SWFAT_ALTERNATE = 163,
    IDAD_SHIP_SW_FLOOD_SAG = 164,
    IDAD_SHIP_SW_FLOOD_HOG = 165,
    IDAD_SHIP_SWFAT_HOMO = 166,
    IDAD_SHEAR_STILLWATER_POS_HARBOUR = 170,
    IDAD_SHEAR_STILLWATER_NEG_HARBOUR = 171,
    IDAD_SHEAR_WAVE_POS_HARBOUR = 172,
    IDAD_SHEAR_WAVE_NEG_HARBOUR = 173,
    IDAD_SHEAR_STILLWATER_POS = 174,
    IDAD_SHEAR_STILLWATER_NEG = 175,
    IDAD_SHEAR_WAVE_POS = 176,
    IDAD_SHEAR_WAVE_NEG = 177,
    IDAD_SHEAR_STILLWATER_POS_FLOOD = 178,
    IDAD_SHEAR_STILLWATER_NEG_FLOOD = 179,
    IDAD_SHEAR_WAVE_POS_FLOOD = 180,
    IDAD_SHEAR_WAVE_NEG_FLOOD = 181,
    /// <summary>
    /// 197 and 198 belong to the shear group by name, but numerically they come after
    /// IDAD_SHIP_WAVE_TORSION = 196 further down.
    /// </summary>
    IDAD_SHEAR_SWPLUSWAVE_POS = 197,
    IDAD_SHEAR_SWPLUSWAVE_NEG = 198,
    IDAD_SHIP_SW_TORSION = 182,
    IDAD_SHIP_WAVE_FAT_FULLOAD = 183,
    IDAD_SHIP_WAVE_FAT_BALLAST = 184,
    IDAD_SHIP_WAVE_FAT_HBALLAST = 185,
    IDAD_SHIP_WAVE_FAT_ALTERNATE = 186,
    IDAD_SHIP_WAVE_FAT_HOMO = 187,
    IDAD_SHIP_WAVE_FAT_HORIZONTAL = 188,
    IDAD_SHIP_WAVE_FAT_TORSION = 189,
    IDAD_SHIP_WAVE_FAT_SAG = 190,
    IDAD_SHIP_WAVE_FAT_HOG = 191,
    IDAD_SHIP_WAVE_HARBOUR_SAG = 192,
    IDAD_SHIP_WAVE_HARBOUR_HOG = 193,
    IDAD_SHIP_WAVE_FLOOD_SAG = 194,
    IDAD_SHIP_WAVE_FLOOD_HOG = 195,
    IDAD_SHIP_WAVE_TORSION = 196,
    /// <summary>
    /// 200–205 follow here; 199 and 206–209 are unused.
    /// </summary>
    IDAS_SHIP_WATERBALLASTHOLDS_HARBOUR = 200,
    IDAS_SHIP_WATERBALLASTHOLDS_SEA = 201,
    IDAS_SHIP_CYLINDRICAL_CARGO_HOLD_AREA_AFT = 202,
    IDAS_SHIP_CYLINDRICAL_CARGO_HOLD_AREA_FWD = 203,
    IDAD_SHIP_TNBA = 204,
    IDAD_SHIP_TNBF = 205,

    /// <summary>
    /// 210 sits just below the 211–218 codes declared higher up.
    /// </summary>
    IDAL_SHIP_IBGRAB = 210,

    /// <summary>
    /// The 900–902 block recurs with the same names and numbers in AttrLoadObject, AttrPointLoad,
    /// AttrPoint, AttrLoadCondition and AttrStiffener, so each of these integers carries the same
    /// member name in every one of those enums.
    /// </summary>
    IDAS_DBID = 900,
    IDAS_CIBS_FUNC_CODE = 901,
    IDAS_CIBS_COMP_CODE = 902,

    /// <summary>
    /// Top position of the fore body; the cross-section commands read it through the dynamic attributes.
    /// </summary>
    TopF_Position = 903,

    /// <summary>
    /// int.MaxValue (2147483647) is the highest value an int can hold, so UNDEFINED lies above
    /// every other code and can't collide with codes numbered on from 904.
    /// </summary>
    UNDEFINED = int.MaxValue,
    // Names the rule calculator (155) uses; no evidence for their codes: appended.
    BxBallast = 904,
}

public enum AttrLoadObject
{
    /// <summary>
    /// Codes 1–6 cover the load object's own values without gaps and are followed by the shared
    /// 900–902 block.
    /// </summary>
    IDAS_LOADOBJECT_NAME = 1,
    IDAD_LOADOBJECT_MASS = 2,
    IDAD_LOADOBJECT_X_COG = 3,
    IDAD_LOADOBJECT_Y_COG = 4,
    IDAD_LOADOBJECT_Z_COG = 5,
    IDAS_LOADOBJECT_MODELID = 6,
    IDAS_DBID = 900,
    IDAS_CIBS_FUNC_CODE = 901,
    IDAS_CIBS_COMP_CODE = 902,
}
public enum AttrPointLoad
{
    /// <summary>
    /// Codes 1–9 run without gaps, then the shared 900–902 block follows.
    /// </summary>
    IDAS_POINTLOAD_NAME = 1,
    IDAD_POINTLOAD_XFORCE = 2,
    IDAD_POINTLOAD_YFORCE = 3,
    IDAD_POINTLOAD_ZFORCE = 4,
    IDAS_POINTLOAD_LOADOBJECTID = 5,
    IDAS_POINTLOAD_POINTID = 6,
    IDAD_POINTLOAD_X_POS = 7,
    IDAD_POINTLOAD_Y_POS = 8,
    IDAD_POINTLOAD_Z_POS = 9,
    IDAS_DBID = 900,
    IDAS_CIBS_FUNC_CODE = 901,
    IDAS_CIBS_COMP_CODE = 902,
}
public enum AttrPoint
{
    /// <summary>
    /// Codes 1–5 without gaps, then the shared 900–902 block.
    /// </summary>
    IDAS_POINT_NAME = 1,
    IDAS_POINT_POINTREF = 2,
    IDAD_POINT_X_POS = 3,
    IDAD_POINT_Y_POS = 4,
    IDAD_POINT_Z_POS = 5,
    IDAS_DBID = 900,
    IDAS_CIBS_FUNC_CODE = 901,
    IDAS_CIBS_COMP_CODE = 902,
}
public enum AttrLoadCondition
{
    /// <summary>
    /// Codes 1–45 run without gaps, so the next load-condition attribute numbered on takes 46,
    /// still well below the 900 block.
    /// </summary>
    IDAS_LOADCOND_NAME = 1,
    IDAD_LOADCOND_DRAUGHT = 2,
    IDAL_LOADCOND_PRESSURE_TYPE = 3,
    IDAL_LOADCOND_SEAPRESSURE = 4,
    IDAD_LOADCOND_DECKPRESSURE = 5,
    IDAD_LOADCOND_HATCHPRESSURE = 6,
    IDAD_LOADCOND_GM = 7,
    IDAD_LOADCOND_TR = 8,
    IDAS_LOADCOND_LOADS_FILENAME = 9,
    IDAL_LOADCOND_TYPE = 10,
    IDAD_LOADCOND_ROLLRADIUSGYRATION = 11,
    IDAS_LOADCOND_DYNAMIC_CASE = 12,
    IDAD_LOADCOND_SWBM = 13,
    IDAS_LOADCOND_SWSF = 14,
    IDAD_LOADCOND_VERT_BENDMOM_ENDS = 15,
    IDAD_LOADCOND_CORRLOAD_AFT = 16,
    IDAD_LOADCOND_CORRLOAD_MIDDLE = 17,
    IDAD_LOADCOND_CORRLOAD_FWD = 18,
    IDAD_LOADCOND_HORZ_BENDMOM_ENDS = 19,
    IDAD_LOADCOND_CB_LC = 20,
    IDAB_LOADCOND_SAGGING = 21,
    IDAB_LOADCOND_HARBOUR = 22,
    IDAL_LOADCOND_ASSESSMENTPROCEDURE = 23,
    IDAL_LOADCOND_LOADINGPATTERN = 24,
    IDAD_LOADCOND_FECARGOMODEL_AFT = 25,
    IDAD_LOADCOND_FECARGOMODEL_FWD = 26,
    IDAD_LOADCOND_ASSESSMENTPOS = 27,
    IDAL_LOADCOND_FAT_NO = 28,
    IDAS_LOADCOND_FAT_DESCRIPTION = 29,
    IDAD_LOADCOND_FAT_PARTOFTIME = 30,
    IDAL_LOADCOND_FRAMEPOS_AFT = 31,
    IDAL_LOADCOND_FRAMEPOS_MIDDLE = 32,
    IDAL_LOADCOND_FRAMEPOS_FWD = 33,
    IDAS_LOADCOND_MODELID = 34,
    IDAD_LOADCOND_DRAUGHT_AP = 35,
    IDAD_LOADCOND_DRAUGHT_FP = 36,
    IDAL_LOADCOND_DATAVERSION = 37,
    IDAS_LOADCOND_AFT_PAR_MIDSHIP = 38,
    IDAS_LOADCOND_FORE_PAR_MIDSHIP = 39,
    IDAS_LOADCOND_STILL_WATER_BM_CURVE = 40,
    IDAL_LOADCOND_CONDITION = 41,
    IDAD_LOADCOND_HEEL_ANGLE = 42,
    IDAD_LOADCOND_FE = 43,
    IDAB_LOADCOND_PAST_OPERATION = 44,
    IDAB_LOADCOND_IGNORE_MEAN_STRESSES = 45,
    IDAS_DBID = 900,
    IDAS_CIBS_FUNC_CODE = 901,
    IDAS_CIBS_COMP_CODE = 902,
}

/// <summary>
/// Unlike the ship and load enums, AttrFrameTable and AttrFrameSection carry none of the 900–902
/// codes.
/// </summary>
public enum AttrFrameTable
{
    IDAD_FRAME_TAB_FRAME0_OFFSET = 1,
    IDAB_FRAME_TAB_FRAME0_FWD = 2,
    IDAB_FRAME_TAB_FRAME0_AP = 3,
    IDAB_FRAME_TAB_IS_LENGTHENED = 4,
    IDAS_EXFRAME_FROM_FRAME = 5,
    IDAS_EXFRAME_FIRST_NO = 6,
    IDAS_EXFRAME_LAST_NO = 7,
    IDAD_EXFRAME_SPACING = 8,
}

public enum AttrFrameSection
{
    /// <summary>
    /// Only two codes, 1 and 2, and no shared 900 block.
    /// </summary>
    IDAS_FRAME_SEC_FRAME_NO = 1,
    IDAD_FRAME_SEC_FRAME_SPACING = 2,
}
public enum AttrStiffener
{
    /// <summary>
    /// Codes 1–23 run without gaps, then the shared 900–902 block follows.
    /// </summary>
    IDAL_STIFFENER_TYPE = 1,
    IDAL_STIFFENER_CONNECT = 2,
    IDAL_STIFFENER_TRANV1 = 3,
    IDAL_STIFFENER_TRANV2 = 4,
    IDAS_STIFFENER_TANK1_ID = 5,
    IDAS_STIFFENER_TANK2_ID = 6,
    IDAD_STIFFENER_X = 7,
    IDAD_STIFFENER_Y = 8,
    IDAD_STIFFENER_Z = 9,
    IDAD_STIFFENER_S = 10,
    IDAD_STIFFENER_L = 11,
    IDAD_STIFFENER_TP = 12,
    IDAD_STIFFENER_HW = 13,
    IDAD_STIFFENER_TW = 14,
    IDAD_STIFFENER_BF = 15,
    IDAD_STIFFENER_TF = 16,
    IDAD_STIFFENER_BG = 17,
    IDAL_STIFFENER_LOCATION = 18,
    IDAS_STIFFENER_RUSSCODE = 19,
    IDAD_STIFFENER_H = 20,
    IDAL_STIFFENER_MAINTYPE = 21,
    IDAD_STIFFENER_TMBULB = 22,
    IDAD_STIFFENER_BMBULB = 23,
    IDAS_DBID = 900,
    IDAS_CIBS_FUNC_CODE = 901,
    IDAS_CIBS_COMP_CODE = 902,
}

public enum AttrCompLoad
{
    /// <summary>
    /// Codes skip 15, 18–20, 23–29 and 48–49, and only IDAS_DBID from the 900 block is present, so
    /// 901 and 902 don't carry the meaning they have in the sibling enums.
    /// </summary>
    IDAL_COMPLOAD_TYPE = 1,
    IDAD_COMPLOAD_DENSITY_STOW_RATE = 2,
    IDAD_COMPLOAD_FILLHEIGHT_TOPHATCH = 3,
    IDAD_COMPLOAD_ANGLE_OF_REPOSE = 4,
    IDAD_COMPLOAD_DBLBOTT_STRESS_BOTTOM = 5,
    IDAD_COMPLOAD_DBLBOTT_STRESS_INNER = 6,
    IDAD_COMPLOAD_STILLWATER_BENDING_MOM = 7,
    IDAD_COMPLOAD_BULK_CARGO_MASS = 8,
    IDAD_COMPLOAD_PERMEABILITY = 9,
    IDAS_COMPLOAD_COMPID = 10,
    IDAD_COMPLOAD_XCOG = 11,
    IDAD_COMPLOAD_YCOG = 12,
    IDAD_COMPLOAD_ZCOG = 13,
    IDAD_COMPLOAD_YFS = 14,
    IDAL_COMPLOAD_CALCTYPE = 16,
    IDAL_COMPLOAD_LOADCONDTYPE = 17,
    IDAL_COMPLOAD_COG_OPT = 21,
    IDAD_COMPLOAD_DENSITY_MAX = 22,
    IDAB_COMPLOAD_ISACTIVE = 30,
    IDAL_COMPLOAD_ANALYSISTYPE = 31,
    IDAL_COMPLOAD_DATAVERSION = 32,
    IDAD_COMPLOAD_DENSITY_FATIGUE = 33,
    IDAD_COMPLOAD_PRESSURE_VALVE_SETTING_S = 34,
    IDAD_COMPLOAD_STATIC_OVERPRESSURE_SD = 35,
    IDAL_COMPLOAD_RULECODE = 36,
    IDAD_COMPLOAD_ROLL_RADIUS_OF_GYRATION = 37,
    IDAD_COMPLOAD_ROLL_PERIOD = 38,
    IDAD_COMPLOAD_METACENTRIC_HEIGHT = 39,
    IDAD_COMPLOAD_COIL_LENGTH = 40,
    IDAD_COMPLOAD_NO_OF_TIERS = 41,
    IDAL_COMPLOAD_NO_OF_DUNNAGES = 42,
    IDAD_COMPLOAD_BREADTH_OF_DUNNAGE = 43,
    IDAB_COMPLOAD_KEY_COIL = 44,
    IDAL_COMPLOAD_DYNAMIC_ACC = 45,
    IDAS_COMPLOAD_CONTAINER_BAY = 46,
    IDAS_COMPLOAD_CONTAINER_ARR = 47,
    /// <summary>
    /// 50 comes straight after 47, leaving 48 and 49 unused.
    /// </summary>
    IDAS_COMPLOAD_LOADCOND_DBID = 50,
    IDAS_DBID = 900,

    // Names the hull model uses; no evidence for their codes: appended.
    MinimumValue = 901,
}
/// <summary>
/// No explicit values, so String = 0, Long = 1, Bool = 2, Double = 3 and Date = 4, and
/// default(DynAttrType) is String. Inserting a member before Date renumbers every member after it,
/// which changes any integer of this type already stored or compared.
/// </summary>
public enum DynAttrType
{
    String,
    Long,
    Bool,
    Double,
    Date,
}
/// <summary>
/// Shares the numbers for R0 (10), R1 (11) and R3 (13) with the other service enums but has no R2.
/// RE is 17 here, as in RUNAVRestrictedServiceTypes.
/// </summary>
public enum RUYACHTRestrictedServiceTypes
{
    none = 0,
    R0 = 10,
    R1 = 11,
    R3 = 13,
    RE = 17,
}
public enum RUNAVRestrictedServiceTypes
{
    /// <summary>
    /// R0–R6 take 10–16 in order, and RE follows at 17.
    /// </summary>
    none = 0,
    R0 = 10,
    R1 = 11,
    R2 = 12,
    R3 = 13,
    R4 = 14,
    R5 = 15,
    R6 = 16,
    RE = 17,
}
/// <summary>
/// RE is 15 here but 17 in the two enums above, and HSLCRestrictedServiceTypes uses 15 for R5. An
/// integer cast between these enums therefore changes the meaning: HSLC R5 = 15 becomes RE here,
/// and HSLC R6 = 16 becomes Offshore. Only a conversion by name keeps the meaning.
/// </summary>
public enum RestrictedServiceTypes
{
    none = 0,
    /// <summary>
    /// HS = 1 is the only member between none = 0 and R0 = 10.
    /// </summary>
    HS = 1,
    R0 = 10,
    R1 = 11,
    R2 = 12,
    R3 = 13,
    R4 = 14,
    RE = 15,
    // Names the GALRETO FE load-condition commands (172) use, numbered on from the last code.
    Offshore = 16
}
/// <summary>
/// There is no zero member, so default(HSLCRestrictedServiceTypes) and a field of this type that
/// was never set hold 0. That value matches no name, and ToString gives "0".
/// </summary>
public enum HSLCRestrictedServiceTypes
{
    R0 = 10,
    R1 = 11,
    R2 = 12,
    R3 = 13,
    R4 = 14,
    R5 = 15,
    R6 = 16,
}
/// <summary>
/// none = 0 is the default; codes 11–16 run without gaps, and 1–10 are unused.
/// </summary>
public enum EnumClassNotationsBulk
{
    none = 0,
    BULKCARRIER_BC_C = 11,
    BULKCARRIER_BC_B = 12,
    BULKCARRIER_BC_A = 13,
    BULKCARRIER_BC_BE = 14,
    // grab notations the ship data plugin (226) lists, numbered on
    BC_B_H_Grab = 15,
    IBS_Grab = 16
}

/// <summary>
/// Unknown = 0 is the default, F takes 1 and A takes 2 by position.
/// </summary>
public enum LongitudinalPositions
{
    Unknown = 0,
    F,
    A
}
/// <summary>
/// Unknown = 0, and the implicit numbering gives mmAftOfAftPerpendicular 1,
/// mmForwardOfAftPerpendicular 2, mmForwardOfFrame 3 and mmAftOfFrame 4; inserting a member shifts
/// those after it.
/// </summary>
public enum LongitudinalAbsoluteType
{
    Unknown = 0,
    mmAftOfAftPerpendicular,
    mmForwardOfAftPerpendicular,
    mmForwardOfFrame,
    mmAftOfFrame,
}
/// <summary>
/// Describes the load type of the loaded Compartment.
/// </summary>
public enum CompLoadTypeEnum
{
    /// <summary>
    /// Codes run 1–21, 31–33 and 41–43, then without a gap from Vapour = 50 to 253. Each is given
    /// explicitly and used once, so a new member numbered on takes 254. Undefined = 0 is what an
    /// unset field of this type holds.
    /// </summary>
    Undefined = 0,
    WB = 1,
    Oil = 2,
    Liquid = 3,
    HeavyLiquid = 4,
    Bulk = 5,
    Ore = 6,
    HeavyBulk = 7,
    HeavyBulkHoldsEmpty = 8,
    HeavyBulkAnyHoldsEmpty = 9,
    ContainerLoad = 10,
    HCAdjacent = 11,
    FilledBulkHold = 12,
    PointLoad = 13,
    FatigueLoad = 14,
    EmptyHold = 15,
    FuelOil = 16,
    HeavyFuelOil = 17,
    FreshWater = 18,
    LubeOil = 19,
    SteelCoil = 20,
    GenCargo = 21,
    /// <summary>
    /// Vehicle kinds start at 31, leaving 22–30 unused.
    /// </summary>
    Vehicle = 31,
    LoadHandlingVehicle = 32,
    Trailer = 33,
    /// <summary>
    /// Sea, MinLoad and Flooded take 41–43, and 44–49 are unused before Vapour = 50.
    /// </summary>
    Sea = 41,
    MinLoad = 42,
    Flooded = 43,
    Vapour = 50,
    /// <summary>
    /// Minimum ballast water tank load
    /// </summary>
    MinimumWB = 51,
    /// <summary>
    /// From here on every code is one more than the one before, across all the appended groups
    /// below.
    /// </summary>
    FuelGas = 52,
    LflFuel = 53,
    BCLIQ2 = 54,
    BCLIQ2_R = 55,
    BCLIQ1 = 56,

    // Names the hull model uses; no evidence for their codes: appended.
    BallastWithDryAirPockets = 57,
    BulkGrain = 58,
    BulkMixedAsymmetric = 59,
    BulkMixedDoubleSymmetric = 60,
    BulkMixedSingleSymmetric = 61,
    BulkOre = 62,
    CO2 = 63,
    FluidTank = 64,
    FluidTank_at_Density_1_025 = 65,
    LFL = 66,
    SteelCoilTank_IncludingFixation = 67,
    UniformLightship = 68,
    UniformWater = 69,
    // Bunker kinds the FE load-condition commands write as fuel oil, numbered on from the last code.
    BunkerC = 70,
    BunkerD = 71,
    BunkerF = 72,
    // Bulk cargo kinds the prescriptive load commands (229) tell apart, numbered on from the last code.
    SNOW = 73,
    COAL_DUST = 74,
    STEEL_COILS_BULK = 75,
    STEEL_COILS_SADDLE = 76,
    STEEL_COILS_SKIDS = 77,
    STEEL_PRODUCTS = 78,
    // Names the HSR prescriptive load commands (258) use, numbered on from the last code.
    ctHSRHeavyBulkDensity3to5t = 79,
    ctHSRLightBulk = 80,
    ctHSRSteelCoilDunnage = 81,
    ctHSRBulkAlternativeCargoDensity = 82,
    ctNoLoad = 83,
    Cargo = 84,
    WingTank = 85,
    DoubleSideTank = 86,
    DoubleBottom = 87,
    Void = 88,
    CargoAndBallast = 89,
    HeavyLoad = 90,
    CargoMh = 91,
    CargoMhd = 92,
    BULK_HOLD = 93,
    HOPPER_UPPER_STOOL = 94,
    HOPPER_LOWER_STOOL = 95,
    CARGO_TANK = 96,
    DOUBLE_HULL_VOID = 97,
    DOUBLE_BOTTOM_TANK = 98,
    WING_TANK = 99,
    UNLADEN_MOON_POOL = 100,
    APPLIED = 101,
    DISTRIBUTED = 102,
    DRY_SPACE = 103,
    MINERAL = 104,
    LIGHT_BULK_DENSITY = 105,
    // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
    LiquidCargoHoldCompletelyFilled = 106,
    UndefinedLType54 = 107,
    UndefinedLType55 = 108,
    UndefinedLType56 = 109,
    OreMudHoldFilled = 110,
    WaterBallastHoldPartiallyFilled = 111,
    FloodableDryBulkHoldFilled = 112,
    WaterBallastHoldEmptyHolds = 113,
    LiquidCargoHoldPartiallyFilled = 114,
    UndefinedLType19 = 115,
    UndefinedLType18 = 116,
    UndefinedLType17 = 117,
    UndefinedLType52 = 118,
    UndefinedLType53 = 119,
    WTDensityStowageRate = 120,
    MarineDensityStowageRate = 121,
    FreshWaterDensityStowageRate = 122,
    Default = 123,
    ContinuousOverflow = 124,
    InhibitedLNGCarrierTank = 125,
    UninhibitedLNGCarrierTank = 126,
    BigLNGCarrierTank = 127,
    GranularCargoLight = 128,
    GranularCargoBulkhead = 129,
    CommonLiquidDensity = 130,
    CargoHoldDensityWTorMAOrFWD = 131,
    CargoHoldDensityWTorFW = 132,
    CargoHoldDensityMAorFW = 133,
    DensityROCargoHold = 134,
    GranularCargoHeavy = 135,
    BCLIQDensity = 136,
    GranularCargoBulkheadInclLightCargo = 137,
    GranularCargoHeavyInclLightCargo = 138,
    HeavyBallast = 139,
    ClosedHeavyBallast = 140,
    HighDensityHeavyBallast = 141,
    AnyLiquidDensity = 142,
    SwitchableLiquidDensity = 143,
    MERCHANT_UNIFORM = 144,
    CSR_BULK_GRAIN_CARGO = 145,
    CSR_ORE_CARGO_PATCH_LOAD_35 = 146,
    GALRETO_HOLD_FLOODED_AUTO = 147,
    GALRETO_UNLOADED_HOLD = 148,
    CSR_BULK_COIL_STOWAGE_LOAD = 149,
    emBulkCargoLight = 150,
    emBulkCargoHeavy = 151,
    emBulkCargoAbove45deg = 152,
    emBulkCargoHold_1_5m3_per_t = 153,
    emBulkCargoHold_2m3_per_t = 154,
    emBulkCargoLiquid = 155,
    emSteelCoil = 156,
    CargoHold = 157,
    CargoTankCrudeOil = 158,
    CargoTank = 159,
    DeepTank = 160,
    Bilge = 161,
    Buoyancy = 162,
    WaveLoads = 163,
    OreOrBallastMailCat1 = 164,
    OreOrBallastMail = 165,
    Topside = 166,
    BinBallast = 167,
    PandSModerateDraft = 168,
    UniformOre = 169,
    NormalBallasted = 170,
    VoidSpace = 171,
    FullBallast = 172,
    UniformBallastWater = 173,
    HEAVY_BALLAST_FUEL_OIL_LDST3 = 174,
    HEAVY_BALLAST_FUEL_OIL_LDST2 = 175,
    HEAVY_BALLAST_FUEL_OIL_LDST1 = 176,
    HARBOUR_LDST1 = 177,
    DS_WASTE_OIL_LDST1 = 178,
    LOW_FLUIDITY_LDST1 = 179,
    LUBE_OIL_TK_LDST1 = 180,
    SEA_WATER_BALLAST = 181,
    CLEAN_BALLAST = 182,
    DRY = 183,
    DIRTY_BALLAST = 184,
    WBTANKUNPRESSURISED = 185,
    WBTANKOVERPRESSURISED = 186,
    PEAK_FORE = 187,
    PEAK_AFT = 188,
    BALLAST_WATER = 189,
    // Names the HSR FE load-condition commands (109) use, numbered on from the last code.
    NitrogenFilledTank = 190,
    IGTank_PSValve25 = 191,
    BoilerDrainChain = 192,
    IGHold_RefriLoadOilTightness_Max = 193,
    LiquidPressure = 194,
    Tank100per = 195,
    Tank98per = 196,
    Tank50per = 197,
    Tank10_20per = 198,
    LqdLdADNV = 199,
    LqdLdBDNV = 200,
    Other = 201,
    COMPLOAD_TYPE_TANK_COMP_CONDITION = 202,
    // Names the GALRETO FE load-condition commands (172) use, numbered on from the last code.
    BALLAST_WATER_IN_HOLDS = 203,
    CHEMICAL_CARGO = 204,
    DIESEL_OIL = 205,
    DOUBLE_BOTTOM_LIQUID = 206,
    DOUBLE_BOTTOM_LIQUID_MUD_RVB_SHIPS = 207,
    Equipment = 208,
    GasCargo = 209,
    GasCarrierFlooded = 210,
    Homogenous = 211,
    Homogenous2 = 212,
    Hydrostatic = 213,
    IGCCargo = 214,
    OreCargoTestLoad = 215,
    PERIODIC_GENERAL_CARGO = 216,
    SWASH_BULKHEAD_BETWEEN_HOLDS = 217,
    TRANSVERSE_WATERTIGHT_BULKHEAD_BETWEEN_HOLDS = 218,
    // Names the rule calculator (155) uses; no evidence for their codes: appended.
    DryUniformLoad = 219,
    FullLoad = 220,
    Hold_Tank = 221,
    OnlyDensityHeight = 222,
    pressure = 223,
    NORMAL_FORCE = 224,
    // Names the load-condition editor (218) uses; no evidence for their codes: appended.
    BCLiquidAny = 225,
    BCLiquidCatIILow = 226,
    BCLiquidCatIIHigh = 227,
    WallSideVoid = 228,
    // Load kinds of the FE load-condition editor (277) with no counterpart above, numbered on from the last code.
    MinGrooveWithContainer = 229,
    FullWithContainer = 230,
    MinGroove = 231,
    ElevatedBulkCargo = 232,
    HalfFullBulkCargo = 233,
    SpaceNotFavorable = 234,
    FduContainer = 235,
    CapesizeLike = 236,
    Reefer = 237,
    ForwardReefer = 238,
    AftReefer = 239,
    ForwardAftReefer = 240,
    WellTank = 241,
    BulkCarrierAlternateLoading1 = 242,
    BulkCarrierAlternateLoading2 = 243,
    LiquidMud = 244,
    Molasses = 245,
    Sludge = 246,
    BULKheavyInnerHoldInBallastCondition = 247,
    BULKheavyOrLightInnerHoldsInBallastCondition = 248,
    BULKlightInnerHoldInBallastCondition = 249,
    RORONoCargo = 250,
    // Names the RV5 ore/container FE load conditions (277) use, numbered on from the last code.
    CARGOLOADPOSSVS = 251,
    NewBuildBallast = 252,
    LiquidLoadLiquefiedPetroleumGasRPlus25 = 253,
}
/// <summary>
/// No explicit values, so PartOf = 0, Association = 1, and so on up to FindingCategoryToFinding =
/// 14. Adding a member anywhere but the end shifts every number after it.
/// </summary>
public enum RelationTypeEnum
{
    PartOf,
    Association,
    VesselToLoadObject,
    VesselToLC,
    LCToPointLoad,
    LCToCompLoad,
    PLToLoadObject,
    PLToPoint,
    VesselToMomentCurve,
    MomentCurveToCurveValue,
    InspectionCategoryToInspection,
    InspectionNameToInspection,
    ResponsibleToInspection,
    ResponsibleToFinding,
    FindingCategoryToFinding,
}
/// <summary>
/// Undefined = 0 is the default, so a value that was never set reads as neither NHUserInput nor
/// NHCalculated.
/// </summary>
public enum MemberInfoEnum
{
    Undefined = 0,
    NHUserInput = 1,
    NHCalculated = 2,
}
/// <summary>
/// Codes 0–12 follow the declaration order without gaps; None = 0 is the default.
/// </summary>
public enum MOTypeEnum
{
    None = 0,
    ModelObject = 1,
    StructureModelObject = 2,
    Vessel = 3,
    Compartment = 4,
    CompLoad = 5,
    Plate = 6,
    Stiffener = 7,
    Coating = 8,
    MeasurementPoint = 9,
    Location = 10,
    Symbol = 11,
    SymbolTypes = 12,
}
/// <summary>
/// Pairs a number with a name. As a struct it is copied on assignment, so changing a copy leaves
/// the original as it was, and default(AttrSet) has Num 0 and Name null.
/// </summary>
public struct AttrSet
{
    public int Num;
    public string Name;
}
