using System;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{
    #region Enum types
    /// <summary>
    /// Zn and Yn are the life factors for contact and bending, so the Zn groups and the Yn groups
    /// are chosen independently of each other; Zn curves 1 and 2 share one group.
    /// </summary>
    public enum MaterialGroupEnum
    {
        GroupZnCurve1and2,
        GroupZnCurve3,
        GroupZnCurve4,
        GroupYnCurve1,
        GroupYnCurve2,
        GroupYnCurve3,
        GroupYnCurve4
    }

    public enum CurveNo
    {
         CurveNo1,
         CurveNo2,
         CurveNo3,
         CurveNo4,
         CurveNo5,
         CurveNo6
    }

    public enum AuxiliaryFactors
    {
        /// <summary>
        /// F1 Break out contact load
        /// </summary>
        F1,

        /// <summary>
        /// F2 Internal loads, e.g. fit tolerance
        /// </summary>
        F2
    }

    /// <summary>
    /// Selects which measured quantity drives the effective deviation used in the load distribution
    /// factors.
    /// </summary>
    public enum EffectiveDeviationType
    {
        PitchDeviation,
        ProfielDeviation,
        TransverseLoadFactor
    }

    public enum MaxOrMin
    {
        Max,
        Min
    }

    public enum StressType
    {
        Contact,
        Bending,
        Common
    }

    public enum ContactLineType
    {
        TipSurfaceDurability,
        TipToothRootStrength,
        MiddleSurfaceDurability,
        MiddleToothRootStrength,
        RootSurfaceDurability,
        RootToothRootStrength
    };

    /// <summary>
    /// The Description strings must match the checkbox control names on the data sheet form;
    /// renaming a member without its attribute breaks that match.
    /// </summary>
    public enum DataSheetCheckbox
    {
        [System.ComponentModel.Description("ChkUnidirLoad")]UnidirLoad,
        [System.ComponentModel.Description("ChkFullLoad")]FullLoad,
        [System.ComponentModel.Description("ChkOccasional")]Occasional,
        [System.ComponentModel.Description("ChkSingleHelix")]SingleHelix,
        [System.ComponentModel.Description("ChkDoubleHelix")]DoubleHelix,
        [System.ComponentModel.Description("ChkGleason")]Gleason,
        [System.ComponentModel.Description("ChkPalloid")]Palloid,
        [System.ComponentModel.Description("ChkCycloPalloid")]CycloPalloid,
        [System.ComponentModel.Description("ChkDrivingMemberP")]DrivingMemberP,
        [System.ComponentModel.Description("ChkDrivingMemberW")]DrivingMemberW,
        [System.ComponentModel.Description("ChkHighGradeP")]HighGradeP,
        [System.ComponentModel.Description("ChkHighGradeW")]HighGradeW,
        [System.ComponentModel.Description("ChkSpray")]Spray,
        [System.ComponentModel.Description("ChkDip")]Dip,
        [System.ComponentModel.Description("ChkFullySubmerged")]FullySubmerged,
        [System.ComponentModel.Description("ChkAddCoolingYes")]AddCoolingYes,
        [System.ComponentModel.Description("ChkAddCoolingNo")]AddCoolingNo,
        [System.ComponentModel.Description("ChkRunInYes")]RunInYes,
        [System.ComponentModel.Description("ChkRunInNo")]RunInNo,
        [System.ComponentModel.Description("ChkDNVCGMethod")]DNVCGmethod,
        [System.ComponentModel.Description("ChkISOwithDNVmethod")]ISOwithDNVmethod
    }

    /// <summary>
    /// Description texts are shown in the selection lists; member order fixes the index of each
    /// entry, so appending keeps stored selections valid while reordering shifts them.
    /// </summary>
    public enum GearType
    {
        [System.ComponentModel.Description("Cylindrical, single helix")]
        Cylindrical,
        [System.ComponentModel.Description("Cylindrical, single helix, internal gearing")]
        CylindricalInternal,
        [System.ComponentModel.Description("Cylindrical, double helix")]
        CylindricalDouble,
        [System.ComponentModel.Description("Klingelnberg, zyclo palloid")]
        KlingelnbergZycloPalloid,
        [System.ComponentModel.Description("Klingelnberg, palloid")]
        KlingelnbergPalloid,
        [System.ComponentModel.Description("Gleason")]
        Gleason,
        METAL_GEAR_CALC,
        PLASTIC_GEAR_CALC,
        WORM_GEAR_CALC
    };

    /// <summary>
    /// Simplified covers propulsion without specified load cases; the General variants need
    /// explicit load cases, and the ice class variant adds ice loads on top of them.
    /// </summary>
    public enum CalculationType
    {
        [System.ComponentModel.Description("Simplified propulsion")]
        Simplified,
        [System.ComponentModel.Description("General (specified load cases)")]
        General,
        [System.ComponentModel.Description("General with ice class")]
        GeneralWithIceClass
    }

    public enum LoadDescription
    {
        Unknown,
        Unidirectional,
        IdlerPlanetEqual,
        IdlerPlanetUnequal,
        FullLoad,
        OccasionalFullLoad,
        DirectInput
    }

    public enum LubricationType
    {
        Unknown,
        Spray,
        Dip,
        Submerged,
        AdditionalSpray
    }

    public enum FactorFzCaOptions
    {
        [System.ComponentModel.Description("Suitable profile and longitudinal modifications")]
        ModificationBasedOn3DProgram,
        [System.ComponentModel.Description("Suitable flank modifications acc. to manufactures experience")]
        ModificationAccordingToExperience,
        [System.ComponentModel.Description("Without flank modifications")]
        WithoutModification
    }

    public enum ManufacturingMethod
    {
        Unknown,
        SeparateForging,
        BlanksCutFromBarsQualified,
        Rolled,
        BlanksCutFromBarsNotQualified,
        Cast
    }

    /// <summary>
    /// Allowable stress number groups for the class rules; MaterialTypeIso and
    /// MaterialTypeIsoObbebex are the matching lists for the ISO paths, so a material needs a value
    /// in the list of the chosen standard.
    /// </summary>
    public enum MaterialType // Table 2.2 Allowable stress numbers
    {
        Unknown,
        CaseHardenedHighGrade,
        CaseHardenedApprovedProcess,
        CaseHardenedCrNiGenerally,
        CaseHardenedMnCrGenerally,
        GasNitridedApprovedGrade,
        BathOrGasNitrided,
        InductionHardenedRoot,
        InductionHardenedFlank,
        QuenchedAndTempered,
        CarbonSteel
    }

    public enum MaterialTypeIso
    {
        Unknown,
        NormalizedLowCarbonSteelOrCastSteel,
        CastIronMaterials,
        ThroughHardenedWroughtSteel,
        ThroughHardendedCastSteel,
        CaseHardenedWroughtSteel,
        FlameOrInductionHardenedWroughtAndCastSteels,
        NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride,
        WroughtSteelsNitrocarburized
    }

    public enum MaterialTypeIsoObbebex
    {
        Unknown,
        CasehardeningCaseHarden,
        NitridingSteelGasNitrided,
        AlloyedSteelNitrided,
        AlloyedSteelInductionHardened,
        AlloyedSteel,
        UnalloyedSteel,
        StructuralSteel,
        CastSteel,
        NodularCastIron
    }

    /// <summary>
    /// ML, MQ and ME are the ISO 6336 material quality grades, ordered from lowest to highest
    /// requirement.
    /// </summary>
    public enum MaterialQualityIso
    {
        Unknown,
        ML,
        MQ,
        ME
    }

    public enum TreatmentIso
    {
        Unknown,
        WroughtNormalizedLowCarbonSteels,
        CastSteels,
        BlackMalleaCastIron,
        NodularCastIronPerlitic,
        NodularCastIronBainitic,
        NodularCastIronFerritic,
        GreyCastIron,
        CarbonSteels,
        AlloySteels,
        /// <summary>
        /// Lower and Higher split the same core hardness limit into two strength curves, so both
        /// members stay distinct.
        /// </summary>
        CoreHardnessGreaterThan25HrcLower,
        CoreHardnessGreaterThan25HrcHigher,
        CoreHardnessGreaterThan30Hrc,
        NitridingSteels,
        ThroughHardeningSteels,
        CoreHardnessGreaterThan21Hrc
    }

    public enum ToolGeneratedMethod
    {
        [System.ComponentModel.Description("Generated with a hob")]
        GeneratedWithHob,
        [System.ComponentModel.Description("Generated with a shaper cutter")]
        GeneratedWithShapperCutter,
        M2
    }

    /// <summary>
    /// NA is the only value, so no tool standard can currently be chosen.
    /// </summary>
    public enum ToolStandard
    {
        NA
    }

    public enum HardnessUnit
    {
        [System.ComponentModel.Description("HV")]
        Hv,
        [System.ComponentModel.Description("HB")]
        Hbw,
        [System.ComponentModel.Description("HRC")]
        Hrc
    }

    public enum EstimationMethod
    {
        Unknown,
        Direct,
        Simple,
        General,
        Input
    }

    public enum MassInfo
    {
        Unknown,
        NoRigidlyConnectedMasses,
        RigidlyConnectedMasses,
        DirectInput
    }

    public enum MassInfoIso
    {
        Unknown,
        NormalGearPairWithExternalTeeth,
        PlanetRigidRingGear,
        PlanetRotatingRingGear,
        DirectInput
    }

    /// <summary>
    /// These strings are compared and displayed as they stand; changing the spelling breaks
    /// matching with saved data.
    /// </summary>
    public static class MountingConditions
    {
        public const string NeitherCantileverMounted = "Neither memeber cantilever mounted";
        public const string OneCantileverMounted = "One memeber cantilever mounted";
        public const string BothCantileverMounted = "Both memebers cantilever mounted";
    }

    public static class ProfileCrowningTypes
    {
        public const string High = "High (e.g. industrial gears)";
        public const string Low = "Low (e.g. automotive gears)";
    }

    public enum DrivingMember
    {
        Unknown,
        Pinion,
        Wheel
    }

    /// <summary>
    /// Unknown is last here, unlike the other enums, so the default value is NoWeb rather than
    /// Unknown.
    /// </summary>
    public enum GearWeb
    {
        NoWeb,
        Web,
        Unknown
    };

    public enum AlternatingTooth // stress reversals Figure 1 Typical load cycles
    {
        Unknown,
        StressRevEachRot,
        StressRevSomeRot,
        OneDirRotIsUsual
    };

    /// <summary>
    /// No comes first so that the default value is No.
    /// </summary>
    public enum YesNo
    {
        No,
        Yes
    };

    /// <summary>
    /// Obbebex selects the class rule calculation and Iso selects ISO 6336, with the edition chosen
    /// by ISO6336RuleVersion.
    /// </summary>
    public enum CalculationStandard
    {
        [System.ComponentModel.Description("MELVENIX Standard")]
        Obbebex,
        [System.ComponentModel.Description("ISO Standard")]
        Iso,
        UGKAT_ISO_63364
    };

    public enum ISO6336RuleVersion
    {
        [System.ComponentModel.Description("ISO 6336:2006 Edition")]
        Edition2006,
        [System.ComponentModel.Description("ISO 6336:2019 Edition")]
        Edition2019
    };
    #endregion Enum types

    #region Constants

    /// <summary>
    /// These result texts are shown as the verdict of each check; any comparison against them must
    /// use the same strings.
    /// </summary>
    public static class Criterion
    {
        public const string ok = "OK";
        public const string notOK = "NOT OK";
    }

    public static class ContactPatternVerifications
    {
        public const string EachSetUnderFullLoad = "Each gear set under full load";
        public const string EachSetUnderLightLoad = "Each gear set under light test load";
        public const string SampleEstimatedFullLoad = "Sample gear set and estimated for full load";
    }

    public static class BoundaryConditionTypeItems
    {
        public const string MnLessThan16 = "Module mn < 16";
        public const string MnGreaterThan16 = "Module mn > 16";
        /// <summary>
        /// The torque limit of 8 kNm is part of the displayed text, so changing the limit means
        /// changing this text as well.
        /// </summary>
        public const string TwoSystemsWithTorqueUpto8000 = "Two independent systems up to an input torque 8kNm";
    }

    public static class SafetyFactorTypeItems
    {
        public const string Custom = "Custom";
        public const string MainPropulsion = "Main propulsion / dynamic positioning";
        public const string MainPropulsionIce = "Main propulsion ice";
        public const string Auxiliary = "Auxiliary purpose";
        public const string Ship = "Ship propulsion / generator drive / DP";
        public const string AuxiliaryDynamic = "Auxiliary drive subjected to dynamic loads";
        public const string AuxiliaryDYNPOS = "Auxiliary drive for DYNPOS";
        public const string AuxiliaryStatic = "Auxiliary drive subjected to static loads";
        public const string ISO10300 = "ISO10300";
        public const string AzimuthSteeringGear = "Azimuth steering gear";
    }

    public static class LengthwiseCurvatureFactorCases
    {
        public const string WithLargeCutterRadii = "Straight and Zerol gears or spiral bevel gear with larger cutter radii (rc0 > Rm2)";
        public const string OtherSpiralBevel = "Other spiral bevel and hypoid gears";
    }
    #endregion
  
    #region Interfaces
    /// <summary>
    /// Contract for the scuffing evaluation by the flash temperature method; Reset must be called
    /// first, and the per-area arrays are indexed by working area.
    /// </summary>
    internal interface IScuffingFlashTemperatureCriteria
    {
        #region Properties
        /// <summary>
        /// Values are stored as arrays, one entry per evaluated contact point or working area, so
        /// callers must fill every index they later read.
        /// </summary>
        double[] Thetafl { get; set; } // Flash-Temperature
        double SafetyBa { get; set; } // Bulk-temperature
        double ThetaS  { get; set; }// Scuffing-Temperature, relatives to Bulk-Temperature, Area of Application B to C
        double ThetaB { get; set; }// Bulk-Temperature D Ko
        double ThetaMb { get; set; }// mean Bulk-Temperature, Area of Application B to C
        double[] Thetaflmax { get; set; }// maximax Flash-Temperature, using KBeta, KAlfa and nue like described in the following text
        double[] ThetaflAve { get; set; }//  only for Influence of KAlfa/KBeta on Bulk temperature Calculation C 5.6.1 (13)
        double XcorrFl { get; set; }// Flash Factor, thermal contact factor
        double RoRedFl  { get; set; } //  Flash Factor
        double Ro2Fl { get; set; } //  Flash Factor
        double Ro1Fl{ get; set; } //  Flash Factor
        double XgammaFl { get; set; }// Flash Factor
        double GammaFl{ get; set; } // Flash Factor
        double[] Wbt { get; set; }// Bulk-Temperature factor Surface times SumSpeed (C 3.4.2)
        /// <summary>
        /// Index 2 is reused as the area B to C value when evaluating area A to B, so the B to C
        /// entry has to be computed before the A to B entry is read.
        /// </summary>
        double[] CeffS { get; set; }// for fTheta_S at area B to C, area A to B the C[2]=fTheta_S of B, C
        /// <summary>
        /// One flag per working area; pinion and wheel are judged separately because each flank can
        /// carry its own profile modification.
        /// </summary>
        bool[] AdequateProfileModificationPinion { get; set; } // is the Profile Modification adequate? C 3.4.14
        bool[] AdequateProfileModificationWheel { get; set; }
        /// <summary>
        /// KhBeta, KhAlfa and KvS are kept per area because the load factors differ between the A
        /// to B and B to C ranges.
        /// </summary>
        double[] KhBeta { get; set; }// KhBeta for Area A to B and B to C
        double[] KhAlfa { get; set; }// KhAlfa for Area A to B and B to C
        double[] KvS { get; set; }// KvS for Area A to B and B to C
        double[] Xcorr { get; set; }// Thermal contact factor
        double[] Xgamma { get; set; } // Thermal contact factor
        double[] GammaY { get; set; } // mean friction-distribution
        /// <summary>
        /// Cae1 and Cae2 are the counterparts for the pinion and the wheel, matching the
        /// DrivingMember split used by C_aeq.
        /// </summary>
        double Cae1 { get; set; } // cM1 C 2.3.2.2
        double Cae2 { get; set; }
        double GammaA { get; set; } // C 5.6.1.7 using fGamma_A3
        double GammaAp { get; set; } // Pinion using fGamma_A3
        double GammaB { get; set; } // C 5.6.1.7
        double GammaBp { get; set; } // Pinion
        double GammaD  { get; set; } // C 5.6.1.7
        double GammaDp { get; set; }  // Pinion
        double GammaE { get; set; }  // C 5.6.1.7
        double GammaEp { get; set; }  // Pinion
        /// <summary>
        /// GammaF may differ when 20% backlash is assumed, so it can't be reused between load cases
        /// that differ in backlash.
        /// </summary>
        double GammaF { get; set; } // C 5.6.1.7  may be at 20% backlash different
        double GammaG { get; set; } // C 5.6.1.7
        double GammaM { get; set; }// C 5.6.1.7 at area B to C using fGamma_M
        double GammaH { get; set; }// C 5.6.1.7 at area B and area C using fGamma_H
        double GammaI { get; set; } // C 5.6.1.7 at area C and Gamma_M < frac{c at area A to B
        #endregion Properties

        #region Public member functions
        /// <summary>
        /// This method initializes all local variables. It must be called before calling the members methods.
        /// The Variable CalcCrit will be updated AFTER (at the end) of Scuffing calculation
        /// </summary>
        void Reset();

        /// <summary>
        /// Input Data:
        ///     load: LoadData including Temperatures
        /// Called internally, no output
        /// method is called by Scu_calcFlashTempCrit
        /// </summary>
        /// <param name="load">Class LoadData</param>
        /// <param name="isOldIceClass"></param>
        /// <param name="isIceExtension">    Is ice class proposed that is new "if (Iceclass.Icexx == Vars.ALoad[load].Iceclass) return false;IsIceClass = false;unit = "°K";C = (float)865.3;b = (float)-0.015550;n = (float)0.6671;"</param>
        /// <param name="wbt">WBT Factor for ISO Edition 2019</param>
        double Scu_My(LoadData load, double wbt, bool isOldIceClass, bool isIceExtension = false);

        /// <summary>
        ///Arithmetical Mean Deviation of the flank roughness 
        /// </summary>
        /// <param name="unit">driving pinion or driven wheel?</param>
        double Rz_fla(DrivingMember unit);

        /// <summary>
        /// The members below take no load argument, so they read state left by Reset and the load
        /// currently being processed; calling them out of order gives stale values.
        /// </summary>
        double Scu_Ra();
        double Scu_EtaOil(bool isIceClass);
        double ButtressingFactorAtEndPosition();
        /// <summary>
        /// Returns false when the GammaY distribution could not be filled; later gamma lookups
        /// depend on it.
        /// </summary>
        bool Scu_FillGamma_Y();
        double Scu_GammaH();
        double Scu_GammaI();

        /// <summary>
        /// Input Data:
        ///     load: LoadData including Temperatures
        /// Called internally, no output
        /// method is called by Scu_calcFlashTempCrit
        /// </summary>
        /// <param name="load">Class LoadData</param>
        /// <param name="isOldIceClass">ce class proposed that is new "if (Iceclass.Icexx == Vars.ALoad[load].Iceclass) return false;IsIceClass = false;unit = "°F";C = (float)1877;b = (float)-0.03499;n = (float)1.315;"    can only be queried vor ISO edition 2006</param>
        double Scu_KA_BulkTemp(LoadData load, bool isOldIceClass);

        /// <summary>
        /// Input Data:
        ///     load: LoadData including Temperatures
        /// Called internally, no output
        /// method is called by Scu_calcFlashTempCrit
        /// </summary>
        /// <param name="load">Class LoadData</param>
        /// <param name="isOldIceClass">ce class proposed that is new "if (Iceclass.Icexx == Vars.ALoad[load].Iceclass) return false;IsIceClass = false;unit = "°F";C = (float)1877;b = (float)-0.03499;n = (float)1.315;"    can only be queried vor ISO edition 2006</param>
        /// <returns>KA using flashTemp equetion with data from edition o ice class extension</returns>
        double Scu_KA_FlashTemp(LoadData load, bool isOldIceClass);

        /// <summary>
        /// Input Data:
        /// Setting default values
        /// Reset() must  been run before this method
        /// Called by  fCalcFlashTempCrit()
        /// </summary>
        /// <b>Values returned: CaeqP, CaeqW,</b>
        double C_aeq(DrivingMember unit);

        /// <summary>
        /// Calculate Equivalent Young Modulus
        /// </summary>
        double Scu_Caeq(DrivingMember unit);

        /// <summary>
        /// Input Data:
        ///     load: LoadData including Temperatures
        /// Called internally
        /// Generating some pre-calculations for the calculation in the corresponding switch/case
        /// </summary>
        /// <param name="load">For which load case considering the calculation</param>
        /// <param name="isOldIceClass">is ice class proposed that is new "if (Iceclass.Icexx == Vars.ALoad[load].Iceclass) return false;IsIceClass = false;unit = "°F";C = (float)1877;b = (float)-0.03499;n = (float)1.315;"    can only be queried vor ISO edition 2006</param>
        /// <returns>success</returns>
        bool Scu_CalcFlashTempCrit(LoadData load, bool isOldIceClass, bool isIceExtension = false, bool isBollardCondition = false);

        double Scu_NyOil(bool isIceClass);

        /// <summary>
        /// This method calculates the point specific factors (Ro-Reduction-Point-Factor, mean heat partition-factor).
        /// Different rules are given depending on the working area (A,B,C,D or E).
        /// </summary>
        /// <param name="load">Load to consider</param>
        /// <param name="dKa">Factor Ka is user defined</param>
        /// <param name="isIceExtension"></param>
        /// <param name="iceBlockNo"></param>
        double C_eff(LoadData load, double dKa, bool isIceExtension, int iceBlockNo, bool bulkTempratueCalWithBollardCondition = false);

        /// <summary>
        /// l book Page 9 (38) VsumC
        /// </summary>
        double Scu_VsumC(LoadData load, bool isIceExtension = false);

        double Scu_RoRedC();

        /// <summary>
        /// Writes diagnostic text only and has no effect on the results.
        /// </summary>
        void Dump2File(string msg);

        /// <summary>
        /// The category is derived from ceff together with the load case, so the same ceff can fall
        /// in different categories for different loads.
        /// </summary>
        int GetScuffingCategory(double ceff, LoadData load);
        double Scu_Xs();
        double Z(DrivingMember unit);
        double D_a(DrivingMember unit);

        #endregion Public member functions
    }
    #endregion
}
