using System.Xml.Serialization;
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Groups profile types for selection; SpecifiedPropCategory matches the typed-in properties
    /// profile.
    /// </summary>
    public enum ProfileCategory { AllProfilesCategory, FlatBarsCategory, BulbsCategory, LprofilesCategory,
                                  TprofilesCategory, HollowBoxCategory, CorrugatedBentCategory, CorrugatedWeldedCategory,
                                  CprofilesCategory, IprofilesCategory, CircularTubeCategory, SpecifiedPropCategory, UProfileCategory,
                                  GeneralProfileCategory,
                                  // Categories the buckling window (103) compares against; GetCategoryFromType gives none of them.
                                  BuildIn, UserDefined, NonStandard, RigidGirder, SymmetricFlatBar,
                                  // Categories the profile windows (152) compare against; GetCategoryFromType gives none of them.
                                  AngleLeg, BuiltUpT, BulbAngle, BulbFlat, Channel, Corrugated, GenericAngle, GenericChannel, GenericZ8,
                                  GenericZ9, ManualEntry, OmegaStiffenerFlatWeb, OpenProfileL, OpenProfileT, RoundBulb, Zgeneral,
                                  // The category the rule calculator's slenderness check (155) compares against; GetCategoryFromType gives none.
                                  Built,
                                  };

    /// <summary>
    /// Numeric values are kept explicit because they identify the profile kind. Members without a
    /// value continue from the previous one, so Ibeam = 1002 makes IbeamBetwPlates 1003.
    /// </summary>
    public enum ProfileType { AllProfiles = 0,
        FlatBar = 10,
        HpBulb = 20, Dp2SidedBulb = 21, ColvilleBulb = 23, PeinerBulb = 24, PolishBulb = 25, JapaneseBulb = 26, RussianSingleBulb = 27, RussianDoubleBulb = 28, BsraBulb = 29,
        BuiltUpLbar = 30, RolledAngles = 31, LheadOnSlab = 33, WeldedAngle = 34, AngleFlangeOnTop = 35, AngleFlangeOnWeb = 36, WeldedAngleBar = 37, JapaneseAngle = 38, LonDblPlate = 39,
        BuiltUpTbar = 40, RolledTbar = 41, TheadOnSlab = 42, WeldedTbar = 43,
        DoubleSkin = 60,
        DoubleEffSkin = 62,

        InexaJumboBulb = 121,
        ExtrudedHollowBulb = 122,
        InexaNjaAngle = 134,
        InexaLargeAngle = 137,
        InexaTbar = 143,

        FundiaRolledAngle = 231,
        FundiaAtb125X40 = 241, FundiaAtb125X45 =242,
        FundiaTb160X40  = 243, FundiaTb160X45  = 244, FundiaTb200X45  = 245, FundiaTb200X50  = 246,
        FundiaAtb = 247, FundiaTb = 248,
        Tbeam = 1001, Ibeam = 1002, IbeamBetwPlates, IbeamSlopedFlange, IbeamSlopedBetwPlates, IbeamRolledWithoutPlt, IbeamRolledBetwPlates,
        CircularTube = 1010, CircTubeBetwPlates, HollowBoxConstT, HollowBoxWelded, HollowBoxConstTBetwPlates, HollowBoxDiffTandRBetwPlates, DoubleIBeam = 1025,
        WeldedBoxFlangeOutstand = 1040, WeldedBoxWebAndFlOutstand = 1041,
        /// <summary>
        /// The numbering jumps back here: CorrugBentConstT = 1016, so CorrugBentDiffRandT takes
        /// 1017. Neither value collides with the members that follow.
        /// </summary>
        CorrugBentConstT = 1016, CorrugBentDiffRandT, CorrugWelded = 1018,
        SquareChannel = 1019, SquareChannelUnderPlate,  SquareChannelBetwPlates,
        Channel = 1022, ChannelUnderPlate, ChannelBetwPlates,
        UProfileUnderPlate = 1080,
        /// <summary>
        /// Specified properties uses 70, a value outside the 1000 range of generic sections.
        /// </summary>
        SpecifiedProperties = 70,
        GeneralProfile = 1090,
        BulbWithAdditionalPlate = 1100, FbWithAdditionalPlate, AngleWithAdditionalPlate, TprofileWithAdditionalPlate,
        BulbRX24 = 1110, BulbAngleRX30, Dp2side, DPAngle, DpAngleBulb, T,
        // The buckling window's L2 and L3 stiffeners and its non-standard girder.
        L2 = 1120, L3 = 1121, GirderNonStandard = 1122,
        // Names the profile windows (152) use for library tables, figures and 3D beam items; none is
        // given by GetCategoryFromType, so each falls to the all-profiles category.
        Bar = 2001, Angle, AngleBar, AngleBulb, AngleBulb2, AngleBulb3, AngleBulb4, AngleFaceFlat, AngleFaceWide, AngleSharpEdge, AngleSmallFillet,
        AsymmetricGutterBulb, AsymmetricGutterBulb2, BarFaceFlat, BuiltUpPanel, Bulb2, BulbedFlat, DBulb, DBulb2, DoubleBottom,
        DoubleBottomPrimarySupportElement, Extruded, FA_4, FA_5, FA_6, FA_7, FA_TB_New, FA_TB_Old, FB, Flatbar, GeneralPurpose,
        HalfRound, HalfRound2, HP, HullGirder, L_bulb, L_EQA, NotApplicable, NSA_235, PlateFlat, PlateType, RolledAngle,
        RoundGutterBulb, RoundGutterBulb2, Russ_New, Russ_Old, SBulb, SBulb2, SpecialSection, Square, StifferType, T_Built_Up,
        Tee, TeeSharpEdge, TG_4, TG_Old, TR, TR_4_hw_new, TR_AL, TR_EQV, TR_New, TRD_New, TRD_Old, Trunk_8, Trunk_12, Trunk_16,
        Trunk_24, TwoSidedUnstiffened, UnevenAngle, UnevenBulbedFlat, UnevenBulbedFlat2, UnevenSharpEdgeAngle,
        UnevenSmallFilletAngle, VerticalStiffenerOnTank,
        // The profile editor (123) keys saved selections of these by the dimension's Russian code too.
        Prolife = 2101, Longlife,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        L_Profile_With_LeftCollar = 2200,
        L_Profile_With_RightCollar = 2201,
        U_Open_Profile = 2202,
        U_Profile_With_LeftCollar = 2203,
        U_Profile_With_RightCollar = 2204,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        AngleBar2 = 2205,
        AngleBarSP1 = 2206,
        AngleBarSP2 = 2207,
        AngleBarSP3 = 2208,
        AngleBarSP4 = 2209,
        AngleBarUP1 = 2210,
        AngleBarUP2 = 2211,
        AngleBarUP3 = 2212,
        AngleBarUP4 = 2213,
        AngleBarUP5 = 2214,
        BuiltInTProfileSP1 = 2215,
        BuiltInTProfileSP2 = 2216,
        BuiltInTProfileSP3 = 2217,
        BuiltInTProfileSP4 = 2218,
        BuiltInTProfileUP1 = 2219,
        BuiltInTProfileUP2 = 2220,
        BuiltInTProfileUP3 = 2221,
        BuiltInTProfileUP4 = 2222,
        BulbFlatUP1 = 2223,
        BulbFlatUP2 = 2224,
        BulbFlatUP3 = 2225,
        CircBarSP1 = 2226,
        CircBarSP2 = 2227,
        CircBarSP3 = 2228,
        CircBarSP4 = 2229,
        CircBarUP1 = 2230,
        CircBarUP2 = 2231,
        CircBarUP3 = 2232,
        CircBarUP4 = 2233,
        CircBarUP5 = 2234,
        FlatBarSP1 = 2235,
        FlatBarUP1 = 2236,
        FlatBarUP2 = 2237,
        LBarSP1 = 2238,
        LBarSP2 = 2239,
        PSM_AsymFlangeStd = 2240,
        PSM_Std = 2241,
        TBarSP1 = 2242,
        TBarSP2 = 2243,
        TBarSP3 = 2244,
        TBarSP4 = 2245,
        TBarUP1 = 2246,
        TBarUP2 = 2247,
        TBarUP3 = 2248,
        TBarUP4 = 2249,
        TBarUP5 = 2250,
    };

    /// <summary>
    /// Starts at 11 after the zero member, so RoundBulb is 11 and SquareBulb is 12.
    /// </summary>
    public enum ProfileFlangeToWebConnectionType { NoFlangeToWebOverlap = 0, RoundBulb = 11, SquareBulb, FlangeOnTopOfWeb, 
        FlangeOnSideOfWeb, FundiaAsymmetric, FundiaSymmetric, DoubleSidedRoundBulb, DoubleSidedSquareBulb };

    /// <summary>
    /// Starts at 1, so a default zero value matches no member.
    /// </summary>
    public enum ProfileManufacture { Welded = 1, Rolled, Composite }

    /// <summary>
    /// Calculation options for ship rules.
    /// </summary>
    public enum CalculationOptions
    {
        /// <summary>
        /// The calculation for specified properties treats all three options the same; any other
        /// value is rejected.
        /// </summary>
        UseOldSectScantCode = 0,
        UseNewVbCode = 1,
        UseCircureferentialCode = 2,
        // Other versions' names of the two options above, as the I, C, hollow-box, tube, corrugated and U calculations name them.
        Default = UseNewVbCode, UseDefaultCalculations = UseNewVbCode, UseNativeCode = UseNewVbCode, UsePrelimCode = UseNewVbCode,
        UseAlternateCode = UseNewVbCode, UseOriginalCode = UseNewVbCode,
        UsePraacinCode = UseOldSectScantCode, UseRapidCalculations = UseOldSectScantCode, ShouldNotHappen = UseOldSectScantCode,
        UseStandardCode = UseOldSectScantCode,
        OnlyUsedOnNewVbMethodForAngleAndLFlipFlat = 3,
        // Options the profile test form (152) sets to compare the calculation codes.
        SectionScantling, VbAndCsharp, Fortran,
        // Option the FE cargo block loading (265) sets for the hatch-cover beam profiles.
        Analytical,
        // Option the profile editor's properties panel (123) sets before reading the results: another name of the
        // default new VB code its UpdateProfile has just computed with.
        Simple = UseNewVbCode
    }

    /// <summary>
    /// Places a sub-profile at an outline point of the parent profile, turned by the given angle.
    /// </summary>
    public struct SubProfileInsert
    {
        public int CurvePointToConnectTo;
        public double RotationAngle;
        public StiffenerProfile SubProfile;
    }

    /// <summary>
    /// IDimensionInterface is an interface to share common access to all dimension classes along with the profile class.
    /// </summary>
    public interface IDimensionInterface
    {
        /// <summary>
        /// Each millimetre property pairs with a unit-typed property below; the unit-typed ones are
        /// skipped in XML.
        /// </summary>
        double FlangeWidthInMillimeter { get; set; }  // Width of flange (horizontal dimensions)
        double ProfileHeightInMillimeter { get; set; } 
        /// <summary>
        /// Thickness of the flange.
        /// </summary>
        double FlangeThicknessInMillimeter { get; set; }  // Thickness of flange in millimeter
        /// <summary>
        /// The thickness of the web of the profile.
        /// </summary>
        double WebThicknessInMillimeter { get; set; }
        /// <summary>
        /// Gets or sets the table zmodule with standard plate in cubic meters.
        /// </summary>
        /// <value>
        /// The table zmodule with standard plate in cubic meters.
        /// </value>
        double TableZmoduleWithStandardPlateInCubicMeter { get; set; }
        /// <summary>
        /// Gets or sets the flange width.
        /// </summary>
        /// <value>
        /// The flange width.
        /// </value>
        [XmlIgnore]
        Length FlangeWidth { get; set; }
        /// <summary>
        /// Gets or sets the height of the profile.
        /// </summary>
        /// <value>
        /// The height of the profile.
        /// </value>
        [XmlIgnore]
        Length ProfileHeight { get; set; }
        /// <summary>
        /// Gets or sets the thickness of the flange.
        /// </summary>
        /// <value>
        /// The thickness of the flange.
        /// </value>
        [XmlIgnore]
        Length FlangeThickness { get; set; }
        /// <summary>
        /// Gets or sets the thickness of the web of the profile.
        /// </summary>
        /// <value>
        /// The thickness of the web of the profile.
        /// </value>
        [XmlIgnore]
        Length WebThickness { get; set; }
        /// <summary>
        /// Gets or sets the user entered 'Russien' classification code.
        /// </summary>
        /// <value>
        /// The russian code.
        /// </value>
        string RussianCode { get; set; }
        
        /// <summary>
        /// This attribute sits before the doc comment but still applies to the property below.
        /// </summary>
        [XmlIgnore]
        /// <summary>
        /// Gets or sets the table zmodule with standard plate.
        /// </summary>
        /// <value>
        /// The table zmodule with standard plate.
        /// </value>
        SectionModulus TableZmoduleWithStandardPlate { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the ducut parameters are updated from 'default'-values.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [dimension is updated]; otherwise, <c>false</c>.
        /// </value>
        bool DimensionIsUpdated { get; set; }
        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="otherDim">The other dim.</param>
        void CopyFrom(IDimensionInterface otherDim);
        /// <summary>
        /// Copies this.
        /// </summary>
        /// <returns>Returning a copy of this object.</returns>
        IDimensionInterface CopyThis();
        /// <summary>
        /// Gets the average between this and other dimension/profile.
        /// </summary>
        /// <param name="otherProf">The other profile.</param>
        /// <param name="taperingFactor">The tapering factor. 0.5 gives the middle point, while e.g. 0.3 gives a result closer to this profile than the other.</param>
        /// <returns>An average value of the dimensions of this and another profile.</returns>
        IDimensionInterface GetAverageBetweenThisAnd(IDimensionInterface otherProf, double taperingFactor = 0.5);
    }
}
