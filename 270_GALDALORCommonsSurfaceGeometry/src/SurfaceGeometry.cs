/*
 * Declares the shared vocabulary of the surface-geometry model. Enumerations name projection
 * planes, structural position and function codes, and spline, sort, snap, trim and transformation
 * choices, along with intersection and limit rules. Interfaces let concept objects expose curves,
 * points, limits, plate seams, geometry parts and graphics meshes. Two pairs of enums share number
 * ranges: PositionCodes and EnumSurfaceFunctionType use 101 to 199, and GirderCodes and
 * EnumSurfaceFunctionTypeLevel2 use 201 to 212, so an integer cast lands on the matching kind.
 * Many enums append members without explicit values, so those members' numbers depend on their
 * position in the list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Members 1 to 15 carry fixed numbers. From X_To_Normal on, each member is numbered one above
    /// the one before it. So X_To_Normal is 16, Front is 19, YZ_sym is 28 and ProjRZ at the end is
    /// 56. Inserting or reordering a name in that unnumbered tail shifts the integer of every later
    /// member and changes any value stored or compared as an int, so new names go at the end.
    /// </summary>
    public enum EnumProjection
    {
        /// <summary>
        /// Undefined is 0, so a field of this enum that is never assigned, and
        /// default(EnumProjection), read as Undefined.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The Description texts are the display strings for the fixed members: single-axis members
        /// describe a plane at one coordinate value, and two-axis members describe a coordinate
        /// plane.
        /// </summary>
        [Description("Plane at X-value")]
        X =1,
        [Description("Plane at Y-valye")]
        Y = 2,
        [Description("Plane at Z-value")]
        Z = 3,
        [Description("XY-plane")]
        XY = 4,
        [Description("XZ-plane")]
        XZ = 5,
        [Description("YX-plane")]
        YX = 6,
        [Description("YZ-plane")]
        YZ = 7,
        [Description("ZX-plane")]
        ZX = 8,
        [Description("ZY-plane")]
        ZY = 9,
        [Description("3D coordinates")]
        P3D = 10,
        [Description("Plane")]
        Plane = 11,
        [Description("XT")]
        XT = 12,
        [Description("YT")]
        YT = 13,
        [Description("ZT")]
        ZT = 14,
        [Description("XYZ")]
        XYZ = 15,
        /// <summary>
        /// This is the first implicitly numbered member and takes 16, one above XYZ = 15.
        /// </summary>
        X_To_Normal,
        Y_To_Normal,
        Z_To_Normal,
        // names the cross-section plugin (269) uses
        Front,
        Horizontal,
        LocationPlane_XY,
        MZ,
        U,
        UV,
        Vertical,
        WorldXMinus,
        XR,
        // the compartments-and-loads model (291): mirrored (symmetric) section planes
        YZ_sym,
        XZ_sym,
        XY_sym,
        // names the hull geometry figures (176) use
        NXY,
        NXZ,
        NYZ,
        /// <summary>
        /// FRONT is 34 and TOP 35, which are distinct from Front (19) and from the TOP member in
        /// PositionCodes, since each enum has its own numbering.
        /// </summary>
        FRONT,
        TOP,
        PORTSIDE,
        ANY,
        // names the hull geometry figures (176) use
        ProjBNormal,
        ProjBNormal3,
        ProjFNormal,
        ProjFNormal3,
        ProjHorizontal,
        ProjPNormal,
        ProjXY,
        ProjXZ,
        /// <summary>
        /// The Proj members run from ProjBNormal at 38 to ProjYZ at 46.
        /// </summary>
        ProjYZ,
        // names the FE analysis plugin's exporters (162) use
        Radial,
        // names the scantlings 2D grid (189) uses: the section views with a mirrored axis and the radial one
        ProjX1Y,
        ProjXY1,
        ProjZX,
        ProjZX1,
        ProjY1ZX1,
        ProjZY,
        ProjZ1Y,
        ProjZY1,
        ProjRZ
    }
}

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Values 0 to 5 are set explicitly. The numbers in the trailing comments are not the members'
    /// values, so casting an int such as 109 to this enum gives an unnamed value, not Plane.
    /// </summary>
    public enum EnumSideCode
    {
        Undefined = 0, // 100
        MainFrame = 1,
        Plane = 2, // 109
        KnuckleLine = 3,
        KnuckleLineFreeIn = 4, // 111
        Tangent = 5 //112
    }

    /// <summary>
    /// Values match EnumSurfaceFunctionTypeLevel2: LongGirder 201 and LGIRDER, WebFrame 204 and
    /// WEBFRAME, GirderFlange 212 and GIRDERFLG. The numbers 205 and 209 to 211 have no member
    /// here, so casting LWEBFRAME (205) to GirderCodes gives a value whose ToString is "205".
    /// </summary>
    [GALDALOR.Commons.Plugin.Scripting.ScriptingVisibleClass]
    public enum GirderCodes
    {
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("None")]
        None = 0,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Long. girder")]
        LongGirder = 201, // typKeel
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Transv. girder")]
        TransvGirder = 202,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Vertical girder")]
        VerticalGirder = 203,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Web frame")]
        WebFrame = 204,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Stringer")]
        Stringer = 206, // typPrimary
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Floor")]
        Floor = 207,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Cross tie")]
        CrossTie = 208, // typCrossTie

        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Girder flange")]
        GirderFlange = 212
    }


    /// <summary>
    /// Each member from Bottom (101) to DummyPanel (199) has the same number as the
    /// EnumSurfaceFunctionType member with the same Description, for example HopperTankTop 111 and
    /// HOPPERTANKTOP 111. The range skips numbers such as 102, 103, 109 and 116, so stepping
    /// through it by integer meets unnamed values.
    /// </summary>
    [GALDALOR.Commons.Plugin.Scripting.ScriptingVisibleClass]
    public enum PositionCodes
    {
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Undefined")]
        Undefined = 0,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Bottom")]
        Bottom = 101,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Bilge")]
        Bilge = 104,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Side")]
        Side = 105,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Sheer strake")]
        SheerStrake = 106,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Strength deck")]
        StrengthDeck = 107,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Longitudinal bulkhead")]
        LongBulkhead = 108,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Inner bottom")]
        InnerBottom = 110,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Hopper tank top")]
        HopperTankTop = 111, // typLongBhdInnerHopper
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Inner side")]
        InnerSide = 112,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Inner deck")]
        InnerDeck = 113,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Topside")]
        Topside = 114,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Transverse bulkhead")]
        TransBulkhead = 115,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Tween deck")]
        TweenDeck = 117,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Weather deck")]
        WeatherDeck = 119,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Forecastle deck")]
        ForecastleDeck = 121,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Hatch side coaming")]
        HatchSideCoaming = 123,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Hatch end coaming")]
        HatchEndCoaming = 124,
        /// <summary>
        /// LowerStoolLongBhd (125) to BottomOfUpperStoolTrvBhd (132) come in long-bulkhead and
        /// transverse-bulkhead pairs, mirroring LSTOOL_LBHD to USTOOLBOT_TBHD in
        /// EnumSurfaceFunctionType.
        /// </summary>
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Lower stool")]
        LowerStoolLongBhd = 125, // (typLongBhdLwrStoolNB or typLongBhdLwrStool(Wt)).
        [Group("Transverse, Longitudinal")]
        [Description("Upper stool")]
        UpperStoolLongBhd = 126, // (typLongBhdUprStoolNB or typLongBhdUprStool(Wt)).
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Lower stool, trv bhd")]
        LowerStoolTrvBhd = 127, // typTrvBhdLwrStoolNB or typTrvBhdLwrStool(Wt).
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Upper stool, trv bhd")]
        UpperStoolTrvBhd = 128, // typTrvBhdUprStoolNB or typTrvBhdUprStool(Wt).
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Top of lower stool")]
        TopOfLowerStoolLongBhd = 129,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Top of lower stool, trv bhd")]
        TopOfLowerStoolTrvBhd = 130,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Bottom of upper stool")]
        BottomOfUpperStoolLongBhd = 131,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Bottom of upper stool, trv bhd")]
        BottomOfUpperStoolTrvBhd = 132,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Deck house, front bulkhead")]
        DeckHouseFrontBulkhead = 133, // typTrvBhd
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Deck house, side")]
        DeckHouseSide = 134, // typSide
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Deck house, aft bulkhead")]
        DeckHouseAftBulkhead = 135, // typTrvBhd
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Deck in a deckhouse")]
        DeckhouseDeck = 136, // typDeck
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Top of deckhouse")]
        DeckhouseTop = 137, // typDeck
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Superstructure, front bulkhead")]
        SuperstructureFront = 138, // typTrvBhd
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Superstructure, side")]
        SuperstructureSide = 139, // typSide
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Superstructure, aft bulkhead")]
        SuperstructureAft = 140, // typTrvBhd
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Deck in a superstructure")]
        SuperstructureDeck = 141, // typDeck
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Top of a superstructure")]
        SuperstructureTop = 142, // typDeck
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Accomodation deck")]
        AccomodationDeck = 143,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Machinery casing")]
        MachineryCasing = 145,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Platform deck in engine room")]
        PlatformDeck = 153,
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Wet deck, between multihulls")]
        WetDeck = 160,
        /// <summary>
        /// The members after DummyPanel have no explicit value: L is 200, LM 201, MP 202, R 203, RM
        /// 204, BA 205 and TOP 206. These overlap the GirderCodes range, so the int 204 means RM
        /// here but WebFrame there, and an int taken from one enum cannot be read as the other.
        /// </summary>
        [GALDALOR.Commons.Plugin.Scripting.ScriptingVisible]
        [Description("Dummy panel")]
        DummyPanel = 199,
        // the positions of a transverse bulkhead part that the surface property grid (242) offers
        L, LM, MP, R, RM, BA,
        // names the cross-section plugin (269) uses
        TOP,
    }

    /// <summary>
    /// This is the first-level function of a surface. Each numbered member, from UNDEFINED through
    /// TOPWING, carries a Description used for display and a Group string of "Transverse",
    /// "Longitudinal", both, or "Exclude". The numbers from 101 to 199 equal the PositionCodes
    /// members with the same Description.
    /// </summary>
    public enum EnumSurfaceFunctionType
    {
        [Description("Undefined")]
        [Group("Transverse, Longitudinal")]
        UNDEFINED = 0,
        [Description("Outer shell")]
        [Group("Exclude")]
        OUTERSHELL = 1,
        [Description("Bottom")]
        [Group("Longitudinal")]
        GBOTTOM = 101,
        [Description("Bilge")]
        [Group("Transverse, Longitudinal")]
        BILGE = 104,
        [Description("Side")]
        [Group("Transverse, Longitudinal")]
        SIDE = 105,
        [Description("Sheer strake")]
        [Group("Transverse, Longitudinal")]
        SHEER = 106,
        [Description("Strength deck")]
        [Group("Longitudinal")]
        STRDECK = 107,

        [Description("Longitudinal bulkhead")]
        [Group("Longitudinal")]
        LONGBHD = 108,
        [Description("Inner bottom")]
        [Group("Transverse, Longitudinal")]
        INNERBOTT = 110,

        [Description("Hopper tank top")]
        [Group("Transverse, Longitudinal")]
        HOPPERTANKTOP = 111,
        [Description("Inner side")]
        [Group("Transverse, Longitudinal")]
        INNERSIDE = 112,
        [Description("Inner deck")]
        [Group("Transverse, Longitudinal")]
        INNERDECK = 113,
        [Description("Topside")]
        [Group("Transverse, Longitudinal")]
        TOPSIDE = 114,
        [Description("Transverse bulkhead")]
        [Group("Transverse")]
        TRANSVBHD = 115,

        [Description("Tween deck")]
        [Group("Transverse, Longitudinal")]
        TWEENDECK = 117,
        [Description("Weather deck")]
        [Group("Transverse, Longitudinal")]
        WEATHERDECK = 119,
        [Description("Forecastle deck")]
        [Group("Transverse, Longitudinal")]
        FCLE_DECK = 121,

        [Description("Hatch side coaming")]
        [Group("Transverse, Longitudinal")]
        HSIDECOAMING = 123,
        [Description("Hatch end coaming")]
        [Group("Transverse")]
        HENDCOAMING = 124,

        [Description("Lower stool")]
        [Group("Transverse, Longitudinal")]
        LSTOOL_LBHD = 125,     // Stool, on long. bhd.
        [Description("Upper stool")]
        [Group("Transverse, Longitudinal")]
        USTOOL_LBHD = 126,     // Stool, on long. bhd.
        [Description("Lower stool, trv bhd")]
        [Group("Transverse")]
        LSTOOL_TBHD = 127,     // Stool on trv. bhd.
        [Description("Upper stool, trv bhd")]
        [Group("Transverse")]
        USTOOL_TBHD = 128,     // Stool on trv. bhd.
        [Description("Top of lower stool")]
        [Group("Transverse, Longitudinal")]
        LSTOOLTOP_LBHD = 129,  // On long. bhd.
        [Description("Top of lower stool, trv bhd")]
        [Group("Transverse")]
        LSTOOLTOP_TBHD = 130,  // On trv. bhd.
        [Description("Bottom of upper stool")]
        [Group("Transverse, Longitudinal")]
        USTOOLBOT_LBHD = 131,  // Bottom of upper stool on long. bhd.
        [Description("Bottom of upper stool, trv bhd")]
        [Group("Transverse")]
        USTOOLBOT_TBHD = 132,  // Bottom of upper stool on trv. bhd.

        [Description("Deck house, front bulkhead")]
        [Group("Transverse")]
        HOUSE_FRONT = 133,       //,    /* Front bulkhead in deckhouse */
        [Description("Deck house, side")]
        [Group("Transverse, Longitudinal")]
        HOUSE_SIDE = 134,        //,    /* Side bulkhead in deckhouse */
        [Description("Deck house, aft bulkhead")]
        [Group("Transverse")]
        HOUSE_AFT = 135,         //,    /* Aft bulkhead in deckhouse */
        [Description("Deck in a deckhouse")]
        [Group("Transverse, Longitudinal")]
        HOUSE_DECK = 136,        //,    /* Deck in deckhouse */
        [Description("Top of deckhouse")]
        [Group("Transverse, Longitudinal")]
        HOUSE_TOP = 137,         //,    /* Top of deckhouse */

        [Description("Superstructure, front bulkhead")]
        [Group("Transverse")]
        SUPER_FRONT = 138,       //,    /* Front bulkhead in superstructure */
        [Description("Superstructure, side")]
        [Group("Transverse, Longitudinal")]
        SUPER_SIDE = 139,        //,    /* Side bulkhead in superstructure */
        [Description("Superstructure, aft bulkhead")]
        [Group("Transverse")]
        SUPER_AFT = 140,         //,    /* Aft bulkhead in superstructure */
        [Description("Deck in a superstructure")]
        [Group("Transverse, Longitudinal")]
        SUPER_DECK = 141,        //,    /* Deck in superstructure */
        [Description("Top of a superstructure")]
        [Group("Transverse, Longitudinal")]
        SUPER_TOP = 142,         //,    /* Top of superstructure */

        [Description("Accomodation deck")]
        [Group("Transverse, Longitudinal")]
        ACCOM_DECK = 143,            //,    /* Main deck of accomodation */

        [Description("Machinery casing")]
        [Group("Transverse, Longitudinal")]
        CASING = 145,         //   ,    /* Machinery casing */

        [Description("Platform deck in engine room")]
        [Group("Transverse, Longitudinal")]
        PLATFORM = 153,         //,    /* Platform deck in engine room */
        /// <summary>
        /// WETDECK is the only member here with a Ruleset attribute in addition to its Description
        /// and Group.
        /// </summary>
        [Description("Wet deck, between multihulls")]
        [Group("Longitudinal")]
        [Ruleset(rulesetName: "OBBEBEX_HSLC")]
        WETDECK = 160,         //,    /* Wet deck, between multihulls */
        [Description("Dummy panel")]
        [Group("Exclude")]
        DUMMY_PANEL = 199,         //,    /* Temporary panel for hull decomposition */
        /// <summary>
        /// TOPWING sits far above the codes at 10004, and every later unnumbered member counts on
        /// from it: StringCourse is 10005, Stringer 10006 and Girder 10007. So the named functions
        /// that follow can never equal a code below 10004, but inserting a name anywhere in the
        /// tail renumbers everything after it.
        /// </summary>
        [Description("Top Wing")]
        [Group("Exclude")]
        TOPWING = 10004,     /* Temporary panel for hull decomposition */
        /// <summary>
        /// This is the first implicit member and takes 10005.
        /// </summary>
        StringCourse,
        Stringer,
        Girder,
        Pillar,
        Bulkhead,
        Bulwark,
        Ramp,
        Expansion,
        DeckGeneral,
        Tank,
        LoadingPlatformContainer,
        FrameNesting,
        LongitudinalNesting,
        TransomFrame,
        StiffenedPanel,
        MovableBallastTank,
        WebFrame,
        Frame,
        HalfFrame,
        CentreGirder,
        SternFrame,
        Floor,
        Bracket,
        GreatestDepthFunction,
        LFrame,
        // names the cross-section plugin (269) uses
        AccommodationSpaces,
        Aframe,
        AllCtrlpnts,
        ApWDB,
        BallastTanks,
        BottomPanel,
        BoundaryCurveXY,
        Capesize,
        CargoTanks,
        CenterLine,
        Chainlocker,
        CofferdamAfter,
        CofferdamBetween,
        CofferdamForward,
        Corrugation,
        Curve,
        DBHP,
        DEPS,
        DeckStart,
        DoubleBottom,
        EdgeControl,
        ExcludeSurfaceFromCrossSection,
        ExcludedFromCrossSection,
        ExhaustTrunk,
        ExoticGasTanks,
        ExoticLiquids___CO2,
        ExoticTanks,
        ExoticTanksFloating,
        FBHP,
        FanRooms,
        FreshWaterTanks,
        FuelOilTanks,
        GeneralDryTankHD,
        GeneralDryTankOther,
        HTHP,
        HatchCoamingEnds,
        HeavyDutyContainerSpaces,
        HeavyOils,
        HopperPanel,
        HypoCides,
        IBHP,
        InnerBottomCurvedPlateFunction,
        InnerBottomHopperTank_InBetweenLowest,
        InnerBottomHopperTank_InBetweenTransition,
        InnerBottomSide,
        InnerBottomSideTank_InBetweenLower,
        InnerBottomSideTank_InBetweenTransition,
        InnerBottomSideTank_InBetweenUpper,
        InnerDeckLongitudinal,
        InnerDeckTransverse,
        InnerSideCurvedPlateFunction,
        IonAccoustic,
        LBP,
        LBT,
        LTK,
        LTP,
        Left,
        LightOils,
        LubricatingOilTanks,
        MiddleOfBuildUpMember,
        MpsOtherStructuralPlating,
        MpsOuterSkinPlatingOrBrackets,
        MpsSheerStrakeMainDeck,
        MpsShellDoor,
        MpsSuperStructureBackPlating,
        MpsSuperStructureFrontPlating,
        MpsSuperStructureSidePlatingOrBrackets,
        NonAccommodationSpaces,
        NonOilyDrainTanks,
        OuterBottom,
        OuterDeck,
        OuterShellDeck,
        OuterShellTopWing,
        Part1,
        PlaneLongitudinalBulkheadInner,
        Plate,
        ROW,
        RefHull,
        ReferWetProvisions,
        Seachests,
        SecondBottom,
        ShellBottomCurved,
        ShellBottomStraight,
        ShellSideCurved,
        SidePanel,
        SlopTriangle,
        SolidAndPanel,
        StoresContainers,
        Straight,
        SystemCoordSingleCurvedPanelArb,
        SystemCoordSingleCurvedPanelParallelPlane,
        TBP,
        TBT,
        TB_NOBS,
        TB_OBS,
        TLK,
        TLP,
        TTK,
        TTK_EPX,
        TTK_PU,
        TTK_ZI,
        TTP,
        TanksForDirtyLubricatingOil,
        TopPanel,
        TopWingTankTopPlating,
        TopWingTank_InnerSide,
        TrianglePanel,
        TwBhd,
        UndefinedTestPlate,
        UpperLimitShellPanel,
        VerticalBracket,
        VerticalBracketNearCrossTieLocation,
        VerticallyCorrugatedLongitudinalBulkhead_Corrugation1,
        VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit,
        VerticallyCorrugatedLongitudinalBulkhead_LowerStoolHorizontal,
        VerticallyCorrugatedLongitudinalBulkhead_LowerStoolVertical1,
        VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead,
        VerticallyCorrugatedLongitudinalBulkhead_UpperStoolHorizontal,
        VerticallyCorrugatedLongitudinalBulkhead_UpperStoolVertical1,
        VoidContinuous,
        VoidSpaces,
        WIP,
        WasteOilTanks,
        XBHP,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Align_Bracket,
        Berting_Pad,
        Buttom_Transverse_Stiffend,
        CallTtube,
        CargoTankLongitudinalBulkheadandDeck,
        CargoTankSideShellandPlainBulkhead,
        CatwalkCover,
        Centipede,
        Coamings,
        CompartmentBottomTransverseRake,
        CornerSeam,
        Cylinder,
        Deck_Transverse_HoriStiffend,
        Deck_Transverse_Vertical_Side_Stiffend,
        DockStrip,
        DoubleBottom_MainBHD,
        DoubleDeck_MainBHD,
        FabricatedProfile,
        FlatBottomInner,
        FlatBottomInnerBhdStools,
        FlatBottomInnerLongBhd,
        FlatBottomInnerWashBhd,
        FlatBottomOuter,
        Horizontal_TopSide_Max,
        InnerShell,
        MainHullAftObw,
        MainHullBottomInner,
        MainHullBottomOuter,
        MainHullDeckInnerObw,
        MainHullDeckOuter,
        MainHullFrameOuterObw,
        MainHullInnerLongBhd,
        MainHullInnerWashBhd,
        MainHullOuterBottom,
        MainHullSideShell,
        MooringBraket,
        MooringCrossingPlate,
        Other,
        PlanarPlateHoriz,
        PlateStrake,
        ShellIB,
        StandRolledProfile,
        Stool1,
        StructureInjection,
        Workdeck,
        // a transition surface between two structures, which the rule service's concept mapping skips (245)
        Transition,
        // names the transverse bulkhead plugin (206) uses
        Strength,
        Inner,
        Hopper,
        Deck,
        UpperDeck,
        SecondDeckUpperDeck,
        WeatherDeckBoundary,
        TopSideTankBottom,
        HatchCoaming,
        TBTopSideCurvature,
        Wrong,
        Bulkhead_BHD_AS,
        Bulkhead_BhdInnB_AS,
        Bulkhead_BhdInnB_BB,
        Bulkhead_BhdInnB_PS,
        Bulkhead_BhdInnB_SB,
        Bulkhead_HatchInnB_AS,
        Bulkhead_HatchInnB_SB,
        Bulkhead_Hatch_AS,
        Bulkhead_Hatch_SB,
        // names the hull geometry figures (176) use
        BottomShellTransition,
        SheerStrakeTransition,
        TopSideTransitionLevel2Stiffeners,
        // names the FE analysis plugin's exporters (162) use
        AccessCutOut, BottomFlange, DB3D, DiaphragmPlate, ExtraFineMesh, Face, HopperTankWeb, InnerBottom2, InnerBottom3, InnerBottom3D, InnerBottomMid, InnerBottomOuter, InnerBottomShoulder, LongBhd3D, LongitudinalBhd3D, LongitudinalBulkhead1, LongitudinalBulkhead2, LongitudinalBulkhead3, LongitudinalBulkhead5, LongitudinalFrameOtherAreas, NonStructuralBulkhead, SecondaryStiffenerCargoHoldRegion, SecondaryStiffenerHullAndWeatherDeck, SecondaryStiffenerOtherAreas, TopSideIB, TopTank3D, TransverseBhd3D, TransverseHopperTank3D, TransverseHopperTank3D2, TransverseStool3D, TransverseVertical, VCorrugatedLBHVerticalWT, VerticalBhd3D, VerticalFrameDoubleBottomIncSpaceAndCentreStiff, VerticalFrameOtherAreas, VerticalFramePumproomOuterBoundaries, VerticalFrameSideTankAndTopsideFwd, WebFrameOuterBoundaries
        // the functions the scantlings editor's surface dialogs (189) offer
        , BilgeLimit, DeckOpeningLining, DryCargoHoldBoundary, FreeingScuttle, HopperLongitudinalBulkhead, HopperTransverseBulkhead, InnerSideHopperLongitudinalBulkhead, InnerSideStringer, PerforatedLongitudinalBulkhead, PerforatedVerticalBulkhead, SingleBottomHopperTransverseBulkhead, SingleSideHopperTransverseBulkhead, SpanBracket, WatertightSingleBottomBulkhead, WatertightSingleSideBulkhead
        // the rule-base regression tests (304): the zone between two decks
        , InBetweenDecksZone
    }

    /// <summary>
    /// This is the second-level function of a surface. The numbered members 201 to 212 match
    /// GirderCodes by value, and each numbered member carries a Description and Group like the
    /// first-level enum. The unnumbered members after GIRDERFLG count on from 213.
    /// </summary>
    public enum EnumSurfaceFunctionTypeLevel2
    {
        [Description("None")]
        [Group("Transverse, Longitudinal")]
        UNDEFINED = 0,
        [Description("Long. girder")]
        [Group("Transverse, Longitudinal")]
        LGIRDER = 201,        //,    /* Longitudinal girder */
        [Description("Transv. girder")]
        [Group("Transverse")]
        TGIRDER = 202,        //,    /* Transverse girder */
        [Description("Vertical girder")]
        [Group("Transverse")]
        VGIRDER = 203,        //,    /* Vertical girder */
        [Description("Transverse web frame")]
        [Group("Transverse")]
        WEBFRAME = 204,       //,    /* Web frame, vertical */
        /// <summary>
        /// TWEBFRAME shares 204 with WEBFRAME, so the two compare equal and a switch cannot list
        /// both as case labels. Enum.ToString for 204 returns one of the two names without a
        /// guaranteed choice, and both Descriptions read "Transverse web frame".
        /// </summary>
        [Description("Transverse web frame")]
        [Group("Transverse")]
        TWEBFRAME = 204,      //,    /* Transverse web frame */
        /// <summary>
        /// LWEBFRAME at 205 has no GirderCodes counterpart.
        /// </summary>
        [Description("Longitudinal web frame")]
        [Group("Transverse")]
        LWEBFRAME = 205,      //,    /* Longitudinal web frame */
        [Description("Stringer")]
        [Group("Transverse, Longitudinal")]
        STRINGER = 206,       //,    /* Stringer, horizontal */
        [Description("Floor")]
        [Group("Transverse")]
        FLOOR = 207,          //,    /* Floor, horizontal */
        [Description("Cross tie")]
        [Group("Transverse")]
        CROSSTIE = 208,       //,    /* Cross tie */

        /// <summary>
        /// The bracket kinds, 209 to 211, have no GirderCodes counterpart either.
        /// </summary>
        [Description("Bracket in general")]
        [Group("Transverse")]
        BRACKET = 209,        //     /* Just bracket */
        [Description("Upper bracket")]
        [Group("Transverse")]
        UBRACKET = 210,       //,    /* Upper bracket */
        [Description("Lower bracket")]
        [Group("Transverse")]
        LBRACKET = 211,       //,    /* Lower bracket */
        [Description("Girder flange")]
        [Group("Transverse, Longitudinal")]
        GIRDERFLG = 212,      //      /* Girder flange */
        /// <summary>
        /// TypeI is 213, one above GIRDERFLG = 212, and TypeXII is 224.
        /// </summary>
        TypeI,
        TypeII,
        TypeIII,
        TypeIV,
        TypeV,
        TypeVI,
        TypeVII,
        TypeVIII,
        TypeIX,
        TypeX,
        TypeXI,
        TypeXII,
        EquivalentSubmergedPlanarSurface,
        Internal_71_1_Tint,
        // names the cross-section plugin (269) uses
        ArbitraryPlaneOfSingleCurvedPanel,
        GirderAndStringer,
        Ignore,
        NeteralizedAndLocal,
        NeteralizedElement,
        Normal,
        NurbsSurface_Disk,
        ParallelPlaneOfSinglecurvedPanel,
        PlaneSurface_3P,
        Portable_CenterLowerWingTank,
        Portable_CenterUpperWingTank,
        Portable_GlobalStrength,
        Portable_PeakTank,
        Portable_WingTank,
        Rise,
        Stiffeners_Spanning_Plating,
        StressCarryingHorizontalBottom,
        TransverseBulkheadPanel2D,
        TransverseBulkheadPanel3D,
        WALL,
        Wing_Ballast,
        Wing_Cargo_Bulker,
        Wing_Cargo_OBO,
        Wing_Cargo_OBO_Bulker,
        LONG_GIRDER_HEAVE_STABILISER,
        LONG_GIRDER_BRACE,
        LONG_GIRDER_TBHD_STIFF,
        TANKTOP_PLATING,
        LONG_GIRDER_TBHD_STIFFENER,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        BottomRibbedPanel,
        CircularFlatInclinedPanel,
        FeedGussetPlate,
        FlangedTransitionElements,
        FlatBotInnerLongBhd,
        FlatBotInnerWashBhd,
        FloorInclined,
        FloorInclinedWidget,
        OpeningOuterObw,
        SofterBot,
        SofterKnuckle,
        ToppingLift,
        // the hull geometry curve loader (176) uses these
        CarlingStandardGirder,
        CarlingStandardStringer,
        // names the transverse bulkhead plugin (206) uses
        WayNot,
        QualityOfferedSteel,
        WTDBkt,
        // names the FE analysis plugin's exporters (162) use
        CargoHoldRegionRoundedGunwaleOrLowerStool, Transverse, WingBulkhead
        // the second-level functions the scantlings editor's surface dialogs (189) offer
        , Collar, CutOut, DifferentMaterial, FaceBracket, FaceBracketOnEdge, FaceBracketWithClip, Holder, InsertPlate, Pillar, ReinforcedInsertPlate, WeldedInAssembly
    }

    /// <summary>
    /// Undefined is 0 and the other values, 1 to 6, are set explicitly, so reordering these names
    /// does not change their numbers.
    /// </summary>
    public enum EnumUVPlane
    {
        Undefined = 0,
        XY = 1,
        XZ = 2,
        YZ = 3,
        XGirth = 4,
        YGirth = 5,
        ZGirth = 6
    }

    /// <summary>
    /// The values 0 and 1 make a cast to int usable directly as an index into a two-slot array.
    /// </summary>
    public enum EnumUVCoordinate
    {
        U = 0,
        V = 1
    }
    /// <summary>
    /// Radius has no explicit value and takes 4, after CArc = 3.
    /// </summary>
    public enum EnumRoundCode
    {
        Undefined = 0,
        Round = 1,
        RN = 2,
        CArc = 3,
        // names the cross-section plugin (269) uses
        Radius,
    }

    /// <summary>
    /// IsUV is 0, so an unset curve type reads as IsUV.
    /// </summary>
    public enum EnumUVCurveType
    {
        IsUV = 0,
        Is3D = 1,
        IsUVConverted = 2
    }

    /// <summary>
    /// Undefined is 0. The axis members here are 1 to 3, the same as EnumProjection but not
    /// EnumIntersectPlane.
    /// </summary>
    public enum EnumSnapPlane
    {
        Undefined = 0,
        X = 1,
        Y = 2,
        Z = 3,
        Plane = 4,
        Surface = 5
    }

    /// <summary>
    /// No values are set, so KnucklePoint is 0 and is the default.
    /// </summary>
    public enum EnumSnapInfo
    {
        KnucklePoint,
        CurvePoint,
        Normal
    }

    /// <summary>
    /// The axis members X, Y and Z are 2, 3 and 4 here, while in EnumProjection and EnumSnapPlane X
    /// is 1. Converting between these enums through int therefore lands on a different axis;
    /// matching by name keeps the meaning. After CurveCurve = 5, the unnumbered members run from
    /// CoordinatePlain at 6 to RadialNormalPlane at 24.
    /// </summary>
    public enum EnumIntersectPlane
    {
        Undefined = 0,
        Projection = 1,
        X = 2,
        Y = 3,
        Z = 4,
        CurveCurve = 5,
        // names the cross-section plugin (269) uses
        CoordinatePlain,
        Freeedge,
        Horizontal,
        Longitudinal,
        Normal,
        U,
        V,
        VerticalPlaneX,
        VerticalPlaneZ,
        XY,
        XZ,
        X_ARB,
        XaxisSymmetryPlane,
        YPointXZ,
        YZ,
        ZX,
        Z_ARB,
        // names the transverse bulkhead plugin (206) uses
        AxialNormalPlane,
        RadialNormalPlane,
    }

    /// <summary>
    /// No values are set, so ThreePoint is 0 and the default, and the later appended names take 6
    /// upward.
    /// </summary>
    public enum EnumPlaneType
    {
        ThreePoint,
        PointNormal,
        ParallelAxisPointAngle,
        ParallelAxisTwoPoints,
        IntersectAxis,
        ClosedPlaneCurve,
        // names the cross-section plugin (269) uses
        CoordinatePlane,
        SinglePlane,
        TransversePlane,
        // names the transverse bulkhead plugin (206) uses
        IntersectionPoint,
    }

    /// <summary>
    /// NoTrim is 0, so an unset trim type means no trim.
    /// </summary>
    public enum EnumTrimType
    {
        NoTrim,
        Boundary,
        Internal
    }

    /// <summary>
    /// Undefined is 0 and is the default.
    /// </summary>
    public enum EnumSplineType
    {
        Undefined,
        Hermite,
        Cubic,
        Parabolic
    }

    /// <summary>
    /// ChordLength is 0, so an unset parametrization reads as ChordLength rather than Custom.
    /// </summary>
    public enum EnumSplineParametrization
    {
        ChordLength,
        Uniform,
        Custom
    }

    public enum EnumProjectToPlane
    {
        None,
        ProjectionPlane,
        CurvePlane
    }

    /// <summary>
    /// Undefined is 0 and the rest count on with no gaps: IncreasingX is 1, PositionY 13, ID 14,
    /// Lower 23 and SortBy3D 24. Every value therefore shifts if a name is inserted in the middle.
    /// </summary>
    public enum EnumSortCriterion
    {
        Undefined,
        IncreasingX,
        IncreasingY,
        IncreasingZ,
        DecreasingX,
        DecreasingY,
        DecreasingZ,
        BestFit,
        BestFitKeepEnds,
        BestFitDecreasingY,
        PlaneNormalX,
        PlaneNormalY,
        PlaneNormalZ,
        PositionY,
        // names the cross-section plugin (269) uses
        ID,
        JD,
        JS,
        MinToMax,
        SmallestParameterValue,
        U,
        XForLines,
        XandY,
        YAxisPoint,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Lower,
        // names the FE analysis plugin's exporters (162) use
        SortBy3D
    }

    /// <summary>
    /// The values 0 to 4 are explicit, so reordering these names keeps their numbers.
    /// </summary>
    public enum EnumTransformationType
    {
        Undefined = 0,
        Translation = 1,
        Reflection = 2,
        Rotation = 3,
        MoveTo = 4

    }

    #region Planar curve object enums

    /// <summary>
    /// DefinitionPoint is 0 and None is 3, so default(EnumPointIndexReferenceType) and an unset
    /// field read as DefinitionPoint, not None. A "no reference" state exists only where None is
    /// assigned.
    /// </summary>
    public enum EnumPointIndexReferenceType
    {
        DefinitionPoint = 0,
        RoundPoint = 1,
        KnucklePoint = 2,
        None = 3
    }

    #endregion

    #region Intersection enums

    /// <summary>
    /// IntersectionFound is 0, so a result variable that is never assigned reads as a found
    /// intersection.
    /// </summary>
    public enum IntersectionResults
    {
        IntersectionFound,
        IntersectionNotFound,
        IntersectionNotPossible
    }

    /// <summary>
    /// DoNotFind is 0 and is the default.
    /// </summary>
    public enum ImplicitIntersectionOptions
    {
        DoNotFind, // find explicit intersection only in this overload. Other overloads of SetIntersectionPoint find always implicit points.
        FindExact,
        FindTolerant // strictest points of FindExact and FindTolerant 
    }

    /// <summary>
    /// Never is 0, so an unset rule reads as Never.
    /// </summary>
    public enum IntersectLimitOwnerRules
    {
        Never,
        WhenClosedLimitLoopIsNotRequired,
        Always
    }

    #endregion

    /// <summary>
    /// Undefined to Vertical are 0 to 3, and F and A take 4 and 5 implicitly.
    /// </summary>
    public enum EnumScantlingsDirection
    {
        Undefined = 0,
        Longitudinal = 1,
        Transverse = 2,
        Vertical = 3,
        F,
        A
    }

    /// <summary>
    /// Name can be set but Point is read-only through the interface, and SamePos decides
    /// coincidence against a caller-supplied tolerance rather than exact equality.
    /// </summary>
    public interface IVertex
    {
        string Name { get; set; }
        CurvePoint Point { get; }
        bool SamePos(CurvePoint cp, double tolerance);
    }
}

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    /// <summary>
    /// Undefined is 7, not 0, so an unset field or default(EnumFeaCurveType) reads as ModelCurve.
    /// </summary>
    public enum EnumFeaCurveType
    {
        ModelCurve = 0,
        ShapePreservingCubicSpline = 1,
        GuidePointSet = 2,
        TwoPointsLine = 3,
        Polyline = 4,
        HermiteCubicSpline = 5,
        VariableDegreeSpline = 6,
        Undefined = 7
    }
}

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry
{
    /// <summary>
    /// Internal, so it is visible only inside its own assembly; each item exposes two read-only
    /// strings.
    /// </summary>
    internal interface IFeaItem
    {
        string JsCode { get; }
        string JsName { get; }
    }

    /// <summary>
    /// InterpolateCurveNet is 0 and the default. Faulty is 6, and the appended Default, Extended
    /// and Void are set to 7, 8 and 9 explicitly.
    /// </summary>
    public enum EnumFeaFaceType
    {
        InterpolateCurveNet = 0,
        InterpolateRectangularNetShapePreserving = 1,
        MidshipHullForm = 2,
        SweepCurves = 3,
        CoverCurves = 4,
        PlanePlate = 5,
        Faulty = 6,
        // names the FE analysis plugin's exporters (162) use
        Default = 7, Extended = 8, Void = 9
    }
}

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    /// <summary>
    /// DoNotModify is 0, so an unset option leaves the curve unchanged by name.
    /// </summary>
    public enum ModifyCurveOptions
    {
        DoNotModify,
        ModifyIfPossible,
        ModifyIfPossibleAndSegmentIsCurved
    }
}

namespace GALDALOR.Commons.SurfaceGeometry.Interfaces
{
    /// <summary>
    /// A curve concept is at once a data-flow source, a relational object and referencable by a
    /// Guid. Name and Curve are read-only here, while TagForGraphicsModel is a settable untyped
    /// slot that readers must cast.
    /// </summary>
    public interface ICurveConcept : DataFlow.IDataFlowSource, ModelCore.IRelationalObject, ModelCore.IReferencable<Guid>
    {
        string Name { get; }
        Curve Curve { get; }

        /// <summary>
        /// Typed as object, so whatever is stored here must be cast back by its reader.
        /// </summary>
        object TagForGraphicsModel { get; set; }
    }

    /// <summary>
    /// Both create methods return a count rather than the meshes themselves. The asynchronous one
    /// accepts any sequence, while the synchronous one needs a List.
    /// </summary>
    public interface IGraphicsMeshGenerator
    {
        /// <summary>
        /// Create graphics mesh for meshenabled surface patches
        /// </summary>
        /// <param name="surfacePatch"></param>
        /// <returns>Count of meshenebled surface patches</returns>
        System.Threading.Tasks.Task<int> CreateGraphicsMeshAsync(IEnumerable<SurfacePatch> surfacePatch);
        /// <summary>
        /// This is the synchronous counterpart of CreateGraphicsMeshAsync; it takes a List and also
        /// returns the count.
        /// </summary>
        int CreateGraphicsMesh(List<SurfacePatch> surfacePatch);
        /// <summary>
        /// Takes a data-flow source, the same base type that ICurveConcept, IPointConcept and
        /// IPlateSeam extend.
        /// </summary>
        void AddUpdate(DataFlow.IDataFlowSource source);
    }

    /// <summary>
    /// A plate seam yields its curve through a method, not a property. TagForGraphicModel holds a
    /// sequence of objects, unlike the single object in ICurveConcept.
    /// </summary>
    public interface IPlateSeam : DataFlow.IDataFlowSource, Plugin.Interfaces.ISupportsBoundingBox, ModelCore.IRelationalObject
    {
        string Name { get; }
        string ScriptableName { get; }
        Curve GetCurve();
        IEnumerable<object> TagForGraphicModel { get; set; }
    }

    /// <summary>
    /// SetRestriction may omit the plane, which then defaults to EnumCoordinate.Undefined.
    /// AddAdditionalRestriction has no default and always takes a plane.
    /// </summary>
    public interface ILimit
    {
        void SetRestriction(GeometryRestrictions restriction, EnumCoordinate plane = EnumCoordinate.Undefined);
        void AddAdditionalRestriction(GeometryRestrictions restriction, EnumCoordinate plane);
        bool HasUndefinedRestriction();
    }

    /// <summary>
    /// All three coordinates are settable doubles, so any implementer can be moved in place.
    /// </summary>
    public interface IPointObject
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }

    /// <summary>
    /// Point is read-only, so the geometry is exposed to callers only after the implementer has
    /// produced it. BuildGeometry is the member provided for producing it.
    /// </summary>
    public interface IPointConcept : DataFlow.IDataFlowSource, ModelCore.IRelationalObject
    {
        string Name { get; }
        CurvePoint Point { get; }
        void BuildGeometry();
        object TagForGraphicsModel { get; set; }
    }

    /// <summary>
    /// Each Has method follows the try pattern: it returns whether the limit has that kind of
    /// geometry and hands it back through the out argument. A limit may report a surface, a curve,
    /// or an axis with the coordinate given in the out parameter named valueInMeter.
    /// </summary>
    public interface ISurfaceLimitBase
    {
        bool HasSurface(out Surface surface);
        bool HasCurve(out Curve curve);
        /// <summary>
        /// Returns the axis as an EnumCoordinate together with the coordinate value.
        /// </summary>
        bool HasPlane(out EnumCoordinate axis, out double valueInMeter);
        BoundingBox BoundingBox { get; }
    }

    public interface IScriptableLimit
    {
        string GetScriptCommand();
    }

    /// <summary>
    /// Combines ILimit with ISurfaceLimitBase and adds a second HasSurface overload with two out
    /// surfaces, so an implementer must provide both overloads.
    /// </summary>
    public interface ISurfaceLimit : ILimit, ISurfaceLimitBase
    {
        bool HasSurface(out Surface limitSurface, out Surface intersectionSurface);
    }

    /// <summary>
    /// Both positions are read-only LengthParameter values.
    /// </summary>
    public interface IUVNode
    {
        Plugin.Service.Model.LengthParameter UPos { get; }
        Plugin.Service.Model.LengthParameter VPos { get; }
    }

    /// <summary>
    /// ILimit and IComparableLimit both declare HasUndefinedRestriction with the same signature, so
    /// a class implementing both satisfies them with one public method. The tests come in pairs
    /// with and without "OrOn" in the name.
    /// </summary>
    public interface IComparableLimit
    {        
        bool IsPointWithinLimit(CurvePoint p);
        bool IsPointWithinOrOnLimit(CurvePoint point);
        bool IsPointWithinLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit);
        /// <summary>
        /// This overload takes the LimitRestriction explicitly; the overload on the next line has
        /// the same three arguments without it.
        /// </summary>
        bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit, LimitRestriction restriction);
        bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit);
        /// <summary>
        /// This overload takes only the test point and a curve, with no separate limit point.
        /// </summary>
        bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve intersectionCurve);
        bool HasUndefinedRestriction();
    }

    public interface ICompartmentConcept
    {
        Compartment Compartment { get; }
    }

    /// <summary>
    /// Surfaces are found either by scriptable name or by a pair of first- and second-level
    /// function types. FindSurfaceConcept returns one match, FindAllSurfacesOfType returns a list,
    /// and FindTransformedSurface also looks up by name.
    /// </summary>
    public interface IGeometryPartConcept : Plugin.Interfaces.IGeometryPart, ModelCore.IRelationalObject
    {
        Plugin.Interfaces.ISurfaceConcept FindSurfaceConcept(string scriptableName);
        Plugin.Interfaces.ISurfaceConcept FindTransformedSurface(string scriptableName);
        Plugin.Interfaces.ISurfaceConcept FindSurfaceConcept(EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 type2);
        List<Plugin.Interfaces.ISurfaceConcept> FindAllSurfacesOfType(EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 type2);
        string ScriptableName { get; }
        /// <summary>
        /// GetGeometryPart, GetCompartmentGeometryPart and RebuildGeometryPart all return a
        /// GeometryPart; only the last is named as producing it anew.
        /// </summary>
        GeometryPart GetGeometryPart();
        GeometryPart GetCompartmentGeometryPart();
        bool HasImported3DCompartments();
        GeometryPart RebuildGeometryPart();
        bool IsMirrored { get; }
    }

    public interface IProjection2DProvider
    {
        /// <summary>
        /// Read-only; exposes a Projection2D from the Intersection2D model namespace.
        /// </summary>
        Model.Intersection2D.Projection2D Projection2D { get; }
    }
    public interface IConceptTooltipProvider
    {
        string GetTooltipContent();
    }
}

namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public interface IRuleParameters
    {
        /// <summary>
        /// A single read-only flag is the only rule parameter this interface requires.
        /// </summary>
        bool IsExposedPartOfMachineryCasing { get; }
    }
}

namespace GALDALOR.Commons.SurfaceGeometry.Model.FaceFinder
{
    /// <summary>
    /// UnDefined is 0, Out is 1 and In is 2, so an unset sense reads as UnDefined.
    /// </summary>
    public enum VertexSenseEnum
    {
        UnDefined,
        Out, In
    }
}

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Undefined is 0, so an error record without a type reads as Undefined.
    /// </summary>
    public enum ErrorInfoType
    {
        Undefined,
        ImportDiagnostics,
        EdgeLoop,
        SurfaceNormal,
        SurfaceNormalWithDetails,
        GraphicMesh
    }

    /// <summary>
    /// Undefined is 0, the default that HasUndefinedRestriction-style checks can compare against.
    /// The rest count on without gaps: Equal is 1, ReverseCurveDirection 12, Coordinate 13, Surface
    /// 23, OnlyRealParts 24 and OnlyVirtualParts 25.
    /// </summary>
    public enum GeometryRestrictions
    {
        Undefined,
        Equal,
        LessThan,
        GreaterThan,
        Inside,
        Outside,
        RightSide,
        LeftSide,
        BottomWellOnly,
        TopWellOnly,
        DoNothing,
        ReverseSurfaceDirection,
        ReverseCurveDirection,
        // names the cross-section plugin (269) uses
        Coordinate,
        Down,
        EndPoint,
        ForeAft,
        Max,
        Min,
        PortStb,
        RestrictedLeft,
        RestrictedRight,
        StartPoint,
        Surface,
        // names the FE analysis plugin's exporters (162) use
        OnlyRealParts, OnlyVirtualParts
    }

    /// <summary>
    /// Undefined is 0; Right is 1 and Left is 2.
    /// </summary>
    public enum OutsideDirections2D
    {
        Undefined,
        Right,
        Left
    }

    /// <summary>
    /// Defining which curvesegment owned intersection points are allowed to move.
    /// </summary>
    public enum KeepExistingCurveOptions
    {
        /// <summary>
        /// Tolerant default: Curve segments are tried to keep when implicit solution is found. 
        /// </summary>
        TryKeepExistingCurveAlways,

        /// <summary>
        /// Old behavior. Default in c#, when explicit/hard solution is found. Intersection points of the given intersecting curve are kept, when the existing curve is longer than the given intersecting curve.
        /// </summary>
        KeepExistingCurveWhenEqualToOrCoveringNewCurve,

        /// <summary>
        /// Intersection points of the given intersecting curve are now allowed to move.
        /// </summary>
        TakeNewCurveAlways
    }
}

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    /// <summary>
    /// The integrand is a function of one double argument, a, that returns a double. Extra inputs
    /// travel in the IntegralData argument, so one method can serve many integrals without
    /// capturing state.
    /// </summary>
    public delegate double IntegralFunction(double a, IntegralData data);
}
