/*
 * Holds fixed string names and numeric attribute ids as public compile-time constants, for
 * identifier sets, named table objects and the attributes of the ship, compartment, loading, point
 * load, load condition, load object, point, stiffener, bracket and frame table blocks. The class
 * has no state and no methods, and every member is a const, so its value is copied into any code
 * compiled against it. The Obsolete attribute has its error flag set to true, so any reference to
 * the class or one of its constants from other code stops compilation instead of only warning.
 * Numeric ids restart at 1 in most blocks, so a number only has meaning together with its block.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
    /// Replaced by enums first, thrn without enum equivalents by mocconst2
    /// </summary>
    [Obsolete("This class should no longer be used! Use enums instead, e.g GALDALOR.Nauticus.Hull.CsisModel.AttrShip . (J.Doe 2006)", true)]
    public class mocconst
    {
        ////v_v_v_v_v_v__ These are all possibly obsolete!
        ////The structure has to be checked manually to exclude concurring attributes

        #region Constants

        /// <summary>
        /// attribute block id for INSHIPGEN ship attributes
        /// block does NOT exist anymore. Use <see cref="DATA_SHIP_INSHIPGEN"/>
        /// </summary>
        public const string DATA_SHIP_INSHIPGEN = "InShipGen Struct";// replaced by new block structure

        /// <summary>
        /// String keys for identifier sets. Because they are const, callers get the literal text at
        /// compile time, and a changed value reaches only code that is recompiled against it.
        /// </summary>
        public const string IDSET_FATIGUE_STIFFENERS = "Fatigue Stiffeners";
        public const string IDSET_BRACKETS = "Brackets";
        /// <summary>
        /// The bending moment table set and the values set are separate keys whose text differs
        /// only in the last word.
        /// </summary>
        public const string IDSET_BENDING_MOMENTS = "Bending Moment Tables";
        public const string IDSET_BENDING_MOMENT_VALUES = "Bending Moment Values";
        /// <summary>
        /// LOADCOND_FOLDER holds the same text as IDOBJ_LOAD_COND below, so the two compare equal
        /// as strings even though one is declared as a folder name and the other as an object name.
        /// </summary>
        public const string LOADCOND_FOLDER = "LoadConditions";
        /// <summary>
        /// The two bracket object names differ only in their trailing digit.
        /// </summary>
        public const string IDOBJ_FATIGUE_BRACKET1 = "Bracket 1";
        public const string IDOBJ_FATIGUE_BRACKET2 = "Bracket 2";
        /// <summary>
        /// The table object names come in hogging and sagging pairs for still water and wave, plus
        /// reduced wave, horizontal and torsional variants. Each ends in Table or TableReduced, and
        /// no two share the same text.
        /// </summary>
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

        // ship data structure
        public const long IDAS_DBID = 900;
        /// <summary>
        /// These two follow IDAS_DBID in a 900 range of their own, so they cannot collide with the
        /// other ship ids, which stay between 1 and 152.
        /// </summary>
        public const long IDAS_CIBS_FUNC_CODE = 901;
        public const long IDAS_CIBS_COMP_CODE = 902;

        /// <summary>
        /// Ship ids 1 to 5 reuse the numbers that open the compartment, loading, point load, load
        /// condition and other blocks, so only the block tells them apart.
        /// </summary>
        public const long IDAS_SHIP_ID_NO = 1;
        public const long IDAS_SHIP_ID_TEXT = 2;
        public const long IDAS_SHIP_COMMENT = 3;
        public const long IDAS_SHIP_SIGNATURE = 4;
        public const long IDAS_SHIP_DATE = 5;

        /// <summary>
        /// Ship ids run from 10 to 24 without gaps and then skip 25 to 27, so the numbers are not a
        /// dense index and an array indexed by id would hold unused slots.
        /// </summary>
        public const long IDAD_SHIP_LBP = 10;
        public const long IDAD_SHIP_L = 11;
        public const long IDAD_SHIP_B = 12;
        public const long IDAD_SHIP_D = 13;
        public const long IDAD_SHIP_T = 14;
        public const long IDAD_SHIP_CB = 15;
        public const long IDAD_SHIP_V = 16;
        public const long IDAD_SHIP_TMA = 17;
        public const long IDAD_SHIP_TMF = 18;
        /// <summary>
        /// The letter after IDA is S, D, L or B, yet every constant is typed long, so the prefix
        /// does not change the C# type of the id.
        /// </summary>
        public const long IDAL_SHIP_RULE_CLASS_CODE = 19;
        public const long IDAS_SHIP_RULE_CLASS_TEXT = 20;
        public const long IDAS_SHIP_RULE_EDITION = 21;
        public const long IDAD_SHIP_CWP = 22;
        public const long IDAD_SHIP_LLL = 23;
        public const long IDAL_SHIP_RULE_CATEGORY = 24;
        /// <summary>
        /// 28 and 29 follow 24 directly, which leaves 25, 26 and 27 unassigned in the ship block.
        /// </summary>
        public const long IDAD_SHIP_THBA = 28;
        public const long IDAD_SHIP_THBF = 29;
        public const long IDAB_SHIP_BILGE = 30;
        public const long IDAB_SHIP_ROLLD = 31;
        public const long IDAD_SHIP_TR = 32;
        public const long IDAD_SHIP_GM = 33;
        public const long IDAD_SHIP_RODC = 34;
        public const long IDAD_SHIP_KR = 35;
        public const long IDAD_SHIP_DECKS = 36;
        /// <summary>
        /// Ids 37 to 78 run without gaps. 79 is unused, and 80 to 82 hold three more entries before
        /// the jump to 90.
        /// </summary>
        public const long IDAB_SHIP_DWFREEBOARD = 37;
        public const long IDAL_SHIP_FREEBOARD = 38;
        public const long IDAB_SHIP_OFFSHORESHIP = 39;
        public const long IDAL_SHIP_TANKER = 40;
        public const long IDAB_SHIP_ORE = 41;
        public const long IDAL_SHIP_BULKCARRIER = 42;
        public const long IDAB_SHIP_BARGE = 43;
        public const long IDAL_SHIP_ICECODE = 44;
        public const long IDAB_SHIP_CONTAINER = 45;
        public const long IDAL_SHIP_SERVICE_CODE = 46;
        public const long IDAB_SHIP_SUPPLY = 47;
        public const long IDAB_SHIP_TUG = 48;
        public const long IDAL_SHIP_ICMBT = 49;
        public const long IDAL_SHIP_ICMCT = 50;
        public const long IDAL_SHIP_ICMCH = 51;
        public const long IDAB_SHIP_LARGE_DECK_OPENINGS = 52;
        public const long IDAB_SHIP_CB_LESS_THAN_07 = 53;
        public const long IDAL_SHIP_ES = 54;
        public const long IDAL_SHIP_HSLC = 55;
        public const long IDAL_SHIP_HSLC_TYPE = 56;
        public const long IDAL_SHIP_HSLC_SERVICE_CODE = 57;
        public const long IDAB_SHIP_OFFSHORE_DRILLING = 58;
        public const long IDAB_SHIP_OFFSHORE_PRODUCTION = 59;
        public const long IDAB_SHIP_OFFSHORE_STORAGE = 60;
        public const long IDAB_SHIP_OFFSHORE_OFFLOADING = 61;
        public const long IDAB_SHIP_OFFSHORE_WELL = 62;
        public const long IDAB_SHIP_OFFSHORE_ACCOMODATION = 63;
        public const long IDAB_SHIP_OFFSHORE_FIRE = 64;
        public const long IDAB_SHIP_OFFSHORE_SUPPORT = 65;
        public const long IDAB_SHIP_OFFSHORE_CRANE = 66;
        public const long IDAB_SHIP_NOMP = 67;
        public const long IDAB_SHIP_ROMAX_OPT = 68;
        public const long IDAD_SHIP_ROMAX = 69;
        public const long IDAB_SHIP_HL = 70;
        public const long IDAD_SHIP_RO = 71;
        public const long IDAB_SHIP_GND = 72;
        public const long IDAB_SHIP_IBPLUS = 73;
        public const long IDAB_SHIP_PWDK = 74;
        public const long IDAB_SHIP_EMPTYHOLDS_OPT = 75;
        public const long IDAS_SHIP_EMPTYHOLDS = 76;
        public const long IDAB_SHIP_ESP = 77;
        public const long IDAL_SHIP_RULE_APPLIED = 78;
        public const long IDAS_SHIP_AFTPEAKBHD = 80;
        public const long IDAS_SHIP_FOREPEAKBHD = 81;
        public const long IDAS_SHIP_ENGINEFWDEND = 82;
        /// <summary>
        /// 90 to 98 form a consecutive group, and 99 is unassigned.
        /// </summary>
        public const long IDAD_SHIP_E = 90;
        public const long IDAD_SHIP_SIGMAF_DECK = 91;
        public const long IDAD_SHIP_SIGMAF_BOTT = 92;
        public const long IDAD_SHIP_SIGMAF_MID = 93;
        public const long IDAS_SHIP_FR_START_HS = 94;
        public const long IDAS_SHIP_FR_END_HS = 95;
        public const long IDAB_SHIP_ENTIRE_SHIP = 96;
        public const long IDAD_SHIP_HS_STEEL_BOTTOM = 97;
        public const long IDAD_SHIP_HS_STEEL_DECK = 98;
        /// <summary>
        /// 100 to 109 are consecutive, 110 to 114 are declared further down, and 115 to 119
        /// continue here, so declaration order differs from numeric order.
        /// </summary>
        public const long IDAD_SHIP_UTFACT_SWSAG = 100;
        public const long IDAD_SHIP_UTFACT_SWHOG = 101;
        public const long IDAD_SHIP_SWSAG = 102;
        public const long IDAD_SHIP_SWHOG = 103;
        public const long IDAD_SHIP_WMSAG = 104;
        public const long IDAD_SHIP_WMHOG = 105;
        public const long IDAD_SHIP_STDRULES_SWSAG = 106;
        public const long IDAD_SHIP_STDRULES_SWHOG = 107;
        public const long IDAD_SHIP_STDRULES_WMSAG = 108;
        public const long IDAD_SHIP_STDRULES_WMHOG = 109;
        public const long IDAD_SHIP_BENDING_MOMENT_XAP = 115;
        public const long IDAD_SHIP_BENDING_MOMENT_K = 116;
        /// <summary>
        /// IDAB_SAGGING_MIN_HOGGING leaves SHIP out of its name, unlike its neighbours, but it
        /// still takes ship block id 117.
        /// </summary>
        public const long IDAB_SAGGING_MIN_HOGGING = 117;
        public const long IDAD_SHIP_SWSAG_HARBOUR = 118;
        public const long IDAD_SHIP_SWHOG_HARBOUR = 119;
        /// <summary>
        /// 130 to 136 are spread over this line and the following declarations, with 135 and 136
        /// placed after the documented 132 to 134.
        /// </summary>
        public const long IDAD_SHIP_REDUCED_STRESS_WAVE_SAG = 130;
        public const long IDAD_SHIP_REDUCED_STRESS_WAVE_HOG = 131;

        /// <summary>
        /// Weighted wave torsional bending moment fraction of the permissible values
        /// </summary>
        public const long IDAD_SHIP_TORSIONAL_BIMOMENT_WAVE = 132;

        /// <summary>
        /// Weighted still water torsional bending moment fraction of the permissible values
        /// </summary>
        public const long IDAD_SHIP_TORSIONAL_BIMOMENT_STILL_WATER = 133;

        /// <summary>
        /// Weighted Horizontal wave bending moment fraction of the permissible values 
        /// </summary>
        public const long IDAD_SHIP_HORIZONTAL_WAVE = 134;

        /// <summary>
        /// These two close the 130 range at 135 and 136. They are declared after 134 but before the
        /// 110 group below.
        /// </summary>
        public const long IDAB_SHIP_OFFSHORE_OSC102REQ = 135;
        public const long IDAB_SHIP_OFFSHORE_USEOSC102 = 136;

        /// <summary>
        /// Declared after 136 yet numbered 110 to 114, these fill the gap between 109 and 115
        /// above, so reading down the file does not give ascending ids.
        /// </summary>
        public const long IDAD_SHIP_FLAREAREA = 110;
        public const long IDAD_SHIP_ZDECKFP = 111;
        public const long IDAD_SHIP_CAF = 112;
        public const long IDAD_SHIP_DECK_AREA = 113;
        public const long IDAD_SHIP_WL_AREA = 114;
        /// <summary>
        /// 120 to 122 sit between the harbour values at 118 and 119 and the 130 range, and 123 to
        /// 129 are unassigned.
        /// </summary>
        public const long IDAD_SHIP_ZV = 120;
        public const long IDAD_SHIP_N0 = 121;
        public const long IDAD_SHIP_ZH = 122;
        /// <summary>
        /// 140 to 143 and 150 to 152 close the ship block, and 152 is the highest id below the
        /// separate 900 range.
        /// </summary>
        public const long IDAD_SHIP_BWL = 140;
        public const long IDAD_SHIP_DISPLACEMENT = 141;
        public const long IDAD_SHIP_ACG = 142;
        public const long IDAD_SHIP_BCG = 143;
        public const long IDAD_SHIP_SECTSCA_LOADCONDID = 150;
        public const long IDAD_SHIP_FAT_DESIGNLIFE = 151;
        public const long IDAD_SHIP_FAT_FE = 152;

        // comp struct

        // id string
        public const long IDAS_COMP_GROUP = 1;
        /// <summary>
        /// Compartment ids start again at 1 and run without gaps to 52, so each number from 1 to 52
        /// in this block names exactly one attribute.
        /// </summary>
        public const long IDAS_COMP_GROUP_NO = 2;
        // general 
        public const long IDAL_COMP_CATEGORY = 3;
        public const long IDAS_COMP_FRAMENO_AFTEND = 4;
        public const long IDAS_COMP_FRAMENO_FWDEND = 5;
        public const long IDAB_COMP_WATER_BALLAST = 6;
        public const long IDAB_COMP_OIL_CARGO = 7;
        public const long IDAB_COMP_LIQUID_CARGO = 8;
        public const long IDAB_COMP_HEAVY_LIQUID_CARGO = 9;
        public const long IDAB_COMP_BULK_CARGO = 10;
        public const long IDAB_COMP_RESTRICTED_FILLING = 11;
        // coating
        public const long IDAL_COMP_TANK_COATING = 12;
        public const long IDAD_COMP_TANK_COATING_HEIGHT = 13;
        // geometry
        public const long IDAD_COMP_TANK_LENGTH = 14;
        public const long IDAD_COMP_TANK_HEIGHT = 15;
        public const long IDAD_COMP_SLOASHING_LENGTH = 16;
        public const long IDAD_COMP_SLOASHING_BREADTH = 17;
        public const long IDAD_COMP_TOP_OF_AIR_PIPE = 18;
        public const long IDAD_COMP_OVERPRESSURE_PO = 19;
        public const long IDAD_COMP_TANK_TOP_X = 20;
        public const long IDAD_COMP_TANK_TOP_Y = 21;
        public const long IDAD_COMP_TANK_TOP_Z = 22;
        public const long IDAD_COMP_TANK_BREADTH = 23;
        public const long IDAD_COMP_TANK_Z = 24;
        public const long IDAD_COMP_DAMAGE_HEIGHT = 25;
        /// <summary>
        /// The box ids come in two triples, X1, Y1, Z1 at 26 to 28 and X2, Y2, Z2 at 29 to 31, so
        /// matching coordinates of the two corners differ by three, for example 26 and 29.
        /// </summary>
        public const long IDAD_COMP_BOX_X1 = 26;
        public const long IDAD_COMP_BOX_Y1 = 27;
        public const long IDAD_COMP_BOX_Z1 = 28;
        public const long IDAD_COMP_BOX_X2 = 29;
        public const long IDAD_COMP_BOX_Y2 = 30;
        public const long IDAD_COMP_BOX_Z2 = 31;
        public const long IDAD_COMP_TOP_OF_HATCH = 32;
        public const long IDAD_COMP_VOLUME = 33;
        public const long IDAD_COMP_REDUCED_VOLUME = 34;
        public const long IDAD_COMP_DPDYN = 35;
        /// <summary>
        /// Compartment centre coordinates use 36 to 38. The loading block below reuses the same
        /// names at 11 to 13 and adds USER variants at 18 to 20.
        /// </summary>
        public const long IDAD_COMP_XCOG = 36;
        public const long IDAD_COMP_YCOG = 37;
        public const long IDAD_COMP_ZCOG = 38;
        public const long IDAD_COMP_YFS = 39;
        public const long IDAD_COMP_LENGTH_OF_HATCH = 40;
        public const long IDAD_COMP_BREADTH_OF_HATCH = 41;
        // Rules Novembre 2003 data
        public const long IDAS_COMP_NPSID = 42;
        public const long IDAS_COMP_NPSNAME = 43;
        public const long IDAD_COMP_MH = 44;
        public const long IDAD_COMP_MHD = 45;
        public const long IDAB_COMP_BWE = 46;
        /// <summary>
        /// The COMPCOAT ids alternate between a TYPE id and a USER id, 47 with 48 and 49 with 50,
        /// and they still belong to the compartment numbering.
        /// </summary>
        public const long IDAL_COMPCOAT_ENV_TYPE = 47;
        public const long IDAD_COMPCOAT_ENV_USER = 48;
        public const long IDAL_COMPCOAT_PROT_TYPE = 49;
        public const long IDAD_COMPCOAT_PROT_USER = 50;
        public const long IDAS_COMP_MODELID = 51;
        // CHB-ID
        public const long IDAB_COMP_HCP = 52;


        // Attribute-Id's in Loading block



        public const long IDAL_COMPLOAD_TYPE = 1;
        /// <summary>
        /// Loading ids restart at 1 on the line above and run without gaps to 22, reusing numbers
        /// already taken in the compartment and ship blocks.
        /// </summary>
        public const long IDAD_COMPLOAD_DENSITY_STOW_RATE = 2;
        public const long IDAD_COMPLOAD_FILLHEIGHT_TOPHATCH = 3;
        public const long IDAD_COMPLOAD_ANGLE_OF_REPOSE = 4;
        public const long IDAD_COMPLOAD_DBLBOTT_STRESS_BOTTOM = 5;
        public const long IDAD_COMPLOAD_DBLBOTT_STRESS_INNER = 6;
        public const long IDAD_COMPLOAD_STILLWATER_BENDING_MOM = 7;
        public const long IDAD_COMPLOAD_BULK_CARGO_MASS = 8;
        public const long IDAD_COMPLOAD_PERMEABILITY = 9;
        public const long IDAS_COMPLOAD_COMPID = 10;
        /// <summary>
        /// 11 to 14 repeat the XCOG, YCOG, ZCOG and YFS names from the compartment block, where
        /// they are 36 to 39, so the same name has a different number in each block.
        /// </summary>
        public const long IDAD_COMPLOAD_XCOG = 11;
        public const long IDAD_COMPLOAD_YCOG = 12;
        public const long IDAD_COMPLOAD_ZCOG = 13;
        public const long IDAD_COMPLOAD_YFS = 14;

        /// <summary>
        /// Additional attribute id to store the comp side (P/S/W) for CHB27 check for comp cargo tanks
        /// </summary>
        public const long IDAS_COMPLOAD_COMPSIDE = 15;




        /// <summary>
        /// 16 to 22 continue the loading numbering after 15, so the next free loading id is 23.
        /// </summary>
        public const long IDAL_COMPLOAD_CALCTYPE = 16; //new
        public const long IDAL_COMPLOAD_LOADCONDTYPE = 17; //new

        /// <summary>
        /// The USER centre ids 18 to 20 mirror 11 to 13 offset by seven (18 minus 11 is 7), and the
        /// COG_OPT id follows at 21.
        /// </summary>
        public const long IDAD_COMPLOAD_XCOG_USER = 18; //new
        public const long IDAD_COMPLOAD_YCOG_USER = 19; //new
        public const long IDAD_COMPLOAD_ZCOG_USER = 20; //new
        public const long IDAL_COMPLOAD_COG_OPT = 21; //new
        public const long IDAD_COMPLOAD_DENSITY_MAX = 22; //new



        // Attribute-Id's in Loading block

        public const long IDAS_POINTLOAD_NAME = 1;


        /// <summary>
        /// Point load ids restart at 1. The forces take 2 to 4 and the positions 7 to 9, with two
        /// string ids at 5 and 6 between them.
        /// </summary>
        public const long IDAD_POINTLOAD_XFORCE = 2;
        public const long IDAD_POINTLOAD_YFORCE = 3;
        public const long IDAD_POINTLOAD_ZFORCE = 4;

        public const long IDAS_POINTLOAD_LOADOBJECTID = 5;
        public const long IDAS_POINTLOAD_POINTID = 6;

        /// <summary>
        /// The X, Y and Z positions are consecutive, so the Y and Z ids are the X id plus 1 and
        /// plus 2.
        /// </summary>
        public const long IDAD_POINTLOAD_X_POS = 7;
        public const long IDAD_POINTLOAD_Y_POS = 8;
        public const long IDAD_POINTLOAD_Z_POS = 9;


        // Attribute-Id's in Loadcondition block

        public const long IDAS_LOADCOND_NAME = 1;
        /// <summary>
        /// Load condition ids restart at 1 on the line above and run without gaps up to 34.
        /// </summary>
        public const long IDAD_LOADCOND_DRAUGHT = 2;
        public const long IDAL_LOADCOND_PRESSURE_TYPE = 3;
        public const long IDAL_LOADCOND_SEAPRESSURE = 4;
        public const long IDAD_LOADCOND_DECKPRESSURE = 5;
        public const long IDAD_LOADCOND_HATCHPRESSURE = 6;
        public const long IDAD_LOADCOND_GM = 7;
        public const long IDAD_LOADCOND_TR = 8;
        public const long IDAS_LOADCOND_LOADS_FILENAME = 9;
        public const long IDAL_LOADCOND_TYPE = 10;
        public const long IDAD_LOADCOND_ROLLRADIUSGYRATION = 11;
        public const long IDAS_LOADCOND_DYNAMIC_CASE = 12;

        /// <summary>
        /// if CB >= 0.7 : Midpoint bending moment for still water loadcase
        /// if CB &lt; 0.7: max bending stress
        /// </summary>
        public const long IDAD_LOADCOND_SWBM = 13;

        /// <summary>
        /// if CB >= 0.7 : Midpoint shear force for still water loadcase
        /// if CB &lt; 0.7: max shear stress
        /// </summary>
        public const long IDAD_LOADCOND_SWSF = 14;

        /// <summary>
        /// 15 to 18 sit between the still water ids 13 and 14 and the horizontal id 19. The three
        /// CORRLOAD ids split aft, middle and forward at 16, 17 and 18.
        /// </summary>
        public const long IDAD_LOADCOND_VERT_BENDMOM_ENDS = 15;
        public const long IDAD_LOADCOND_CORRLOAD_AFT = 16;
        public const long IDAD_LOADCOND_CORRLOAD_MIDDLE = 17;
        public const long IDAD_LOADCOND_CORRLOAD_FWD = 18;

        /// <summary>
        /// Horizontal Bending Moment at ends between no weights of full and empty ship in flooded condition
        /// </summary>
        public const long IDAD_LOADCOND_HORZ_BENDMOM_ENDS = 19;
        public const long IDAD_LOADCOND_CB_LC = 20;
        public const long IDAB_LOADCOND_SAGGING = 21;
        public const long IDAB_LOADCOND_HARBOUR = 22;

        /// <summary>
        /// Fatigue Assessment Procedure : A:accurate / B:simplified
        /// </summary>
        public const long IDAL_LOADCOND_ASSESSMENTPROCEDURE = 23;
        /// <summary>
        /// Fatigue Loading Pattern
        /// </summary>
        public const long IDAL_LOADCOND_LOADINGPATTERN = 24;

        /// <summary>
        /// Fatigue Empty Cargo Model AFT
        /// </summary>
        public const long IDAD_LOADCOND_FECARGOMODEL_AFT = 25;
        /// <summary>
        /// Fatigue Empty Cargo Model FWD 
        /// </summary>
        public const long IDAD_LOADCOND_FECARGOMODEL_FWD = 26;
        /// <summary>
        /// Fatigue Ship Position
        /// </summary>
        public const long IDAD_LOADCOND_ASSESSMENTPOS = 27;

        /// <summary>
        /// Fatigue number
        /// </summary>
        public const long IDAL_LOADCOND_FAT_NO = 28;

        /// <summary>
        /// Fatigue description
        /// </summary>
        public const long IDAS_LOADCOND_FAT_DESCRIPTION = 29;

        /// <summary>
        /// Fatigue part of time
        /// </summary>
        public const long IDAD_LOADCOND_FAT_PARTOFTIME = 30;

        /// <summary>
        /// Frame position AFT
        /// </summary>
        public const long IDAL_LOADCOND_FRAMEPOS_AFT = 31;

        /// <summary>
        /// Frame position MIDDLE
        /// </summary>
        public const long IDAL_LOADCOND_FRAMEPOS_MIDDLE = 32;

        /// <summary>
        /// Frame position FWD
        /// </summary>
        public const long IDAL_LOADCOND_FRAMEPOS_FWD = 33;

        /// <summary>
        /// 34 is the highest load condition id. Like the compartment MODELID at 51 and the load
        /// object MODELID at 6, the same name has a different number in each block.
        /// </summary>
        public const long IDAS_LOADCOND_MODELID = 34;


        // Attribute-Id's in LoadObject block

        public const long IDAS_LOADOBJECT_NAME = 1;
        /// <summary>
        /// Load object ids restart at 1 on the line above and end at 6 with no gaps.
        /// </summary>
        public const long IDAD_LOADOBJECT_MASS = 2;
        public const long IDAD_LOADOBJECT_X_COG = 3;
        public const long IDAD_LOADOBJECT_Y_COG = 4;
        public const long IDAD_LOADOBJECT_Z_COG = 5;
        /// <summary>
        /// This model id uses the IDAD prefix, while the compartment and load condition model ids
        /// use IDAS. All three are long values, 6, 51 and 34.
        /// </summary>
        public const long IDAD_LOADOBJECT_MODELID = 6;

        // Attribute-Id's in Point/xyz block

        public const long IDAS_POINT_NAME = 1;
        /// <summary>
        /// Point ids restart at 1. The two string ids come first, and the X, Y and Z positions
        /// follow at 3 to 5.
        /// </summary>
        public const long IDAS_POINT_POINTREF = 2;

        public const long IDAD_POINT_X_POS = 3;
        public const long IDAD_POINT_Y_POS = 4; //2003-5-29 added
        public const long IDAD_POINT_Z_POS = 5;


        // Attribute-Id's in Fatiguestiffeners block

        public const long IDAL_STIFFENER_TYPE = 1;
        /// <summary>
        /// Stiffener ids restart at 1 on the line above and run without gaps to 23. 7 to 9 hold X,
        /// Y and Z, and 10 to 17 hold the remaining IDAD entries before the documented ones.
        /// </summary>
        public const long IDAL_STIFFENER_CONNECT = 2;
        public const long IDAL_STIFFENER_TRANV1 = 3;
        public const long IDAL_STIFFENER_TRANV2 = 4;
        public const long IDAS_STIFFENER_TANK1_ID = 5;
        public const long IDAS_STIFFENER_TANK2_ID = 6;
        /// <summary>
        /// These coordinates use 7 to 9 here, against 3 to 5 in the point block and 7 to 9 in the
        /// point load block, so a coordinate id must be read with its block.
        /// </summary>
        public const long IDAD_STIFFENER_X = 7;
        public const long IDAD_STIFFENER_Y = 8;
        public const long IDAD_STIFFENER_Z = 9;
        public const long IDAD_STIFFENER_S = 10;
        public const long IDAD_STIFFENER_L = 11;
        public const long IDAD_STIFFENER_TP = 12;
        public const long IDAD_STIFFENER_HW = 13;
        public const long IDAD_STIFFENER_TW = 14;
        public const long IDAD_STIFFENER_BF = 15;
        public const long IDAD_STIFFENER_TF = 16;
        public const long IDAD_STIFFENER_BG = 17;

        /// <summary>
        /// Fatigue Stiffener Location:  0:long / 1:trans 1 / 2:trans 2
        /// </summary>
        public const long IDAL_STIFFENER_LOCATION = 18;

        /// <summary>
        /// Fatigue Stiffener Russian reference code
        /// </summary>
        public const long IDAS_STIFFENER_RUSSCODE = 19;

        /// <summary>
        /// HL calc for external geometry yielding huge areas
        /// </summary>
        public const long IDAD_STIFFENER_H = 20;

        /// <summary>
        /// Default for main type (long/ trans)
        /// </summary>
        public const long IDAL_STIFFENER_MAINTYPE = 21;

        /// <summary>
        /// Upper bulb profile size
        /// </summary>
        public const long IDAD_STIFFENER_TMBULB = 22;

        /// <summary>
        /// Lower bulb profile size
        /// </summary>
        public const long IDAD_STIFFENER_BMBULB = 23;


        // Attribute-Id's in FatigueBrackets block

        public const long IDAL_BRACKET_TYPE = 1;
        /// <summary>
        /// Bracket ids restart at 1 and run to 7. The B and R ids alternate, B1 at 2, R1 at 3, B2
        /// at 4 and R2 at 5, so each R id is its B id plus 1.
        /// </summary>
        public const long IDAD_BRACKET_B1 = 2;
        public const long IDAD_BRACKET_R1 = 3;
        public const long IDAD_BRACKET_B2 = 4;
        public const long IDAD_BRACKET_R2 = 5;
        public const long IDAD_BRACKET_H = 6;
        public const long IDAD_BRACKET_D = 7;

        //Attribute-Id's in FrameTable block

        public const long IDAD_FRAME_TAB_FRAME0_OFFSET = 1;	// replaces IDAD_FRAME_TAB_LIMIT_FP
        /// <summary>
        /// Frame table ids 1 to 4 are followed by the EXFRAME ids 5 to 8, which continue the count
        /// instead of restarting at 1 like the other blocks.
        /// </summary>
        public const long IDAB_FRAME_TAB_FRAME0_FWD = 2;	// replaces IDAS_FRAME_TAB_DIRECTION
        public const long IDAB_FRAME_TAB_FRAME0_AP = 3;	// new
        public const long IDAB_FRAME_TAB_IS_LENGTHENED = 4;	// new

        public const long IDAS_EXFRAME_FROM_FRAME = 5;	// renamed from  IDAD_EXFRAME_FROM_FRAME
        // modified seq-no
        public const long IDAS_EXFRAME_FIRST_NO = 6;
        /// <summary>
        /// The first and last numbers at 6 and 7 and the spacing at 8 complete the run that starts
        /// at 5.
        /// </summary>
        public const long IDAS_EXFRAME_LAST_NO = 7;
        public const long IDAD_EXFRAME_SPACING = 8;


        // renamed: use all capitals
        public const long IDAS_FRAME_SEC_FRAME_NO = 1;	// rename from  "Section Frame No", 
        /// <summary>
        /// Frame section ids restart at 1, so IDAS_FRAME_SEC_FRAME_NO and IDAS_COMP_GROUP both
        /// equal 1, as do the first ids of most blocks above.
        /// </summary>
        public const long IDAD_FRAME_SEC_FRAME_SPACING = 2;	// rename from  "Frame Spacing",

        #endregion
    }
}
