using System;
using System.ComponentModel;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Type of additional design load.
    /// </summary>
    public enum AdditionalDesignLoadTypeEnum
    {
        /// <summary>
        /// Zero is the default value of any field of this type, so an unset field reads as
        /// Undefined rather than as a real load type.
        /// </summary>
        Undefined = 0,
        Collision = 1,
        HeeledDamage = 2,

        // Names the hull model uses; no evidence for their codes: appended.
        Flooding = 3,
    }

    /// <summary>
    /// Aft bulkhead for adjustment of the still water bending moment due to sea operation loading conditions relevant  for transversely framed tankers.
    /// </summary>
    public enum AftBulkheadForAdjustmentOfSFEnum
    {
        /// <summary>
        /// N/A.
        /// </summary>
        NA = 0,
        /// <summary>
        /// Aft bulkhave of the forward-most pair of slop tanks 
        /// if the vessel has more than one row of slop tanks 
        /// or if the vessel has a single row of slop tanks above the machinery space, 
        /// adjust wrt 0 cargo tank filling level at aft bulkhead of the machinery space.
        /// </summary>
        FwdBhdOfSlopTanks = 1,

        /// <summary>
        /// Forward bulkhead of the machinery space.
        /// </summary>
        FwdBhdOfMachinerySpace = 2,
        // Names the HSR FE load-condition commands (109) use, numbered on from the last code.
        MidHold = 3
    }

    /// <summary>
    /// Boundary Condition.
    /// </summary>
    public enum BoundaryConditionEnum
    {
        /// <summary>
        /// Zero makes Free the default for a field that has not been assigned.
        /// </summary>
        Free = 0,
        Fix = 1,
        RL = 2,
        Spring = 3
    }

    /// <summary>
    /// BC transverse constraints.
    /// </summary>
    public enum BCTransverseConstraintsEnum
    {
        /// <summary>
        /// Zero is the default, so an unassigned constraint field means no transverse constraint.
        /// </summary>
        None = 0,
        CentreLinePlane = 1,
        BottomLines = 2,
        BottomAndDeckPoints = 3,
    }

    /// <summary>
    /// CSR Tank: Dynamic load case enum.
    /// </summary>
    public enum CSRTankDynamicLoadCaseEnum {
        /// <summary>
        /// There is no member for zero, so a default-initialised field of this type holds a value
        /// that matches no named load case.
        /// </summary>
        LC1 = 1,
        LC2 = 2,
        LC3 = 3,
        LC4 = 4,
        /// <summary>
        /// The a and b variants take consecutive numbers, so from LC5a on a member's value no
        /// longer equals the number in its name (LC6b is 8).
        /// </summary>
        LC5a = 5,
        LC5b = 6,
        LC6a = 7,
        LC6b = 8,
        /// <summary>
        /// Harbour takes 9, straight after the last seagoing case, so the seagoing cases occupy the
        /// unbroken range 1 to 8.
        /// </summary>
        Harbour = 9
    }

    /// <summary>
    /// CSR Tank: Fatigue internal pressure enum.
    /// </summary>
    public enum CSRTankFatigueInternalPressureEnum {
        NoPressure = 0,
        DueToLongitudinalAcc = 1,
        DueToPosTransverseAcc = 2,
        DueToNegTransverseAcc = 3,
        DueToVerticalAcc = 4
    }

    /// <summary>
    /// CSRBulkLoadCaseEnum
    /// </summary>
    public enum CSRBulkLoadCaseEnum
    {
        /// <summary>
        /// Zero is the default value, so a case that has not been set reads as Undefined.
        /// </summary>
        Undefined = 0,
        H1 = 1,
        H2 = 2,
        F1 = 3,
        F2 = 4,
        R1 = 5,
        R2 = 6,
        P1 = 7,
        P2 = 8,
        /// <summary>
        /// Harbour and Static follow the eight seagoing cases, so the values 1 to 8 cover only H1
        /// through P2.
        /// </summary>
        Harbour = 9,
        Static = 10
    };

    /// <summary>
    /// CSR Tank: Fatigue sea pressure enum.
    /// </summary>
    public enum CSRTankFatigueSeaPressureEnum {
        NoPressure = 0,
        DynamicStarboard = 1,
        DynamicPort = 2        
    }

    /// <summary>
    /// VesselArea
    /// </summary>
    public enum VesselAreaEnum
    {
        Undefined = 0,
        CargoArea = 1,
        MachinerySpace = 2,
        ForePart = 3,
        AftPart = 4,

        // Names the hull model uses; no evidence for their codes: appended.
        Aft = 5,
        AfterBody = 6,
        AfterPeak = 7,
        Bow = 8,
        Empty = 9,
        ForeBody = 10,
        ForwardPeak = 11,
        Midship = 12,
        Parallel = 13,
        // the scantlings compartment mapping (189): a compartment between the longitudinal bulkheads
        InsideLongitudinalBulkheads = 14,
    }
    /// <summary>
    /// Target.TM.Position
    /// </summary>
    public enum TargetTMPositionEnum
    {
        /// <summary>
        /// NA is 4, not 0, so a default-initialised field reads as Undefined rather than NA.
        /// </summary>
        Undefined = 0,
        AftBhd = 1,
        FwdBhd = 2,
        Calculate = 3,
        NA = 4,
        MiddleOfHold = 5
};

/// <summary>
/// Setup.Additional.TargetValues.SeaPerssure.BendingMoment.Position
/// </summary>
public enum TargetCalculationPositionEnum
{
      /// <summary>
      /// The member names are kept apart from their numbers, and the VBM and HBM enums below reuse
      /// some of these numbers.
      /// </summary>
      Undefined=0,
      MaxWithinMidHold=1,
      MaxWithin04LAmidships=2,
      AtAllWFandBHDPositions=3,
      At05LFromAE=4,
      AtBothTransverseBHDs=5,
      MaxBetween03Land065L=6,
      AtMiddleOfHold=7,
}

/// <summary>
/// Setup.Additional.TargetValues.VBM.Position
/// </summary>
public enum TargetCalculationPositionEnumVBM
{
    /// <summary>
    /// The numbers match the members of the same name in TargetCalculationPositionEnum, so casting
    /// between the two keeps the meaning; there is no member for zero.
    /// </summary>
    MaxWithinMidHold=1,
    AtAllWFandBHDPositions=3
}

/// <summary>
/// Setup.Additional.TargetValues.HBM.Position
/// </summary>
public enum TargetCalculationPositionEnumHBM
{
    /// <summary>
    /// Casting 7 to TargetCalculationPositionEnum gives AtMiddleOfHold, not a member with this
    /// name, and 3 maps to AtAllWFandBHDPositions; there is no member for zero.
    /// </summary>
    AtMiddleOfMidHold=7,
    AtAllWFandBHDPositions=3
}


    /// <summary>
    /// Target.SF.Bulkhead
    /// </summary>
    public enum TargetSFBulkheadEnum
    {
    /// <summary>
    /// Zero is the default, so an unset bulkhead reads as Undefined.
    /// </summary>
    Undefined = 0,
    Aft = 1,
    Forward = 2,
    Calculate = 3,
    // Target bulkheads of the HSR tank design dialog (277), numbered on from the last code.
    Omt16 = 4,
    Umt17 = 5,
    Cmt18 = 6,
    // The middle of the mid tank, where the RV5 tank dialogs (277) target a shear force that is no maximum.
    Middle = 7,
    // Both bulkheads of the hold, where the HSR bulk design dialogs (277) target the shear force; appended.
    Cargo_Region_Both = 8,
};

    /// <summary>
    /// CSR Tank: Correction of slope tank for calculation of weighted average of target shear forces due to sea pressure.
    /// </summary>
    public enum CSRTankShearForceCorrectionEnum {
        /// <summary>
        /// Yes and No sit at 1 and 0, but a third value, OnlyIfTargetExceeded, means this cannot be
        /// treated as a bool.
        /// </summary>
        No = 0,
        Yes = 1,
        OnlyIfTargetExceeded = 2
    }

    /// <summary>
    /// CSR Tank: Assessment procedure enum.
    /// </summary>
    public enum CSRTankAssessmentProcedureEnum {
        Undefined = 0,
        StrengthAssessmentMid = 1,
        StrengthAssessmentHGSLAft = 2,
        StrengthAssessmentHGSLMid = 3,
        StrengthAssessmentHGSLFwd = 4,
        HopperFatigue = 5,
    }

    /// <summary>
    /// CSRBulkAnalysisTypeEnum
    /// </summary>
    public enum CSRBulkAnalysisTypeEnum
    {
        Undefined = 0,
        BendingMomentAnalysis = 1,
        ShearForceAnalysis = 2,
        FatigueAnalysis = 3
    };

    /// <summary>
    /// Correction of slope tank for calculation of weighted average of target bending moment due to sea pressure.
    /// </summary>
    public enum CSRTankBendingMomentCorrectionEnum {
        /// <summary>
        /// Only 0 and 1 are defined, in line with false and true.
        /// </summary>
        No = 0,
        Yes = 1,
    }


    /// <summary>
    /// CSR Tank: Correction of floodwlater pressure for calculation of weighted average of target shear forces with filling height equal to top of corrected filling height.
    /// </summary>
    public enum HSRShearForceCorrectionEnum {
        /// <summary>
        /// The values repeat those of CSRTankShearForceCorrectionEnum, but the two are separate
        /// types and need an explicit cast between them.
        /// </summary>
        No = 0,
        Yes = 1,
        OnlyIfTargetExceeded = 2
    }

    /// <summary>
    /// HSR: Sea pressure condition enum.
    /// </summary>
    public enum HSRHogSagEnum {
        /// <summary>
        /// Hog is 0, so an unset field reads as Hog; there is no neutral value.
        /// </summary>
        Hog = 0,
        Sag = 1,
        // Neither: a load case of the RV5 membrane tank dialog (277) taken without a bending moment shape.
        NA = 2,
    }

    /// <summary>
    /// HSR: Overfilling: Density type enum.
    /// </summary>
    public enum HSRDensityTypeEnum {
        /// <summary>
        /// Zero is the default, so an unset density type reads as Undefined.
        /// </summary>
        Undefined = 0,
        Lowest = 1,
        Highest = 2,
        Density1p78 = 3,
        Liquified = 4,

        // Names the hull model uses; no evidence for their codes: appended.
        Homogeneous = 5,
        MELVENIXStandardCondition = 6,
        Nominal = 7,
        // Names the HSR prescriptive load commands (258) use, numbered on from the last code.
        ctDensityNotSpecified = 8,
        ctDensityLess3 = 9,
        ctDensityGreater3to5 = 10,
        ctDensityAlternative = 11,
        Heterogenous = 12,
        User = 13,
        Full = 14,
        Maximum = 15,
        PointEightToPoinSeventEight = 16,
        // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
        HD = 17,
        LD = 18,
        LD178 = 19,
        CATEG = 20,
        FullSeaWater = 21,
        Air = 22,
        Cat1 = 23,
        Cargo1p025 = 24,
        Cargo1p78 = 25,
        CargoLiquifiedCargo = 26,
        Cargo1p030 = 27,
        ConstantDensityGreaterThanPointFiveTDividedByB = 28,
        ConstantDensityLessThanPointConstA1 = 29,
        ConstantDensityFromPointConstA1ToPointFiveTDividedByB = 30,
        Mailing = 31,
        Ore = 32,
        Fuel = 33,
        H = 34,
        UR = 35,
        MN = 36,
        STD = 37
    }

    /// <summary>
    /// HSR: Applied load enum.
    /// </summary>
    public enum HSRLoadApplicationEnum {
        General = 0,
        TrvBhd = 1,
        // Names the HSR prescriptive load commands (258) use, numbered on from the last code.
        ctServiceApp = 2,
        ctLoadingApp = 3,
        BulkCargoGeneralCase = 4,
        // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
        Complete = 5,
        Half = 6,
        Manuals = 7,
        // Name the load-condition editor (218) uses, numbered on from the last code.
        Tank = 8
    }

    /// <summary>
    /// Height condition for the force resultant (CSR Tankers: Overfillling) enum.
    /// </summary>
    public enum HsrFillingHeightCalcEnum {
        /// <summary>
        /// NotSelect is -1, so it lies outside the zero default; a default-initialised field reads
        /// as GenieCalc, not as unselected.
        /// </summary>
        NotSelect = -1,
        GenieCalc = 0,
        NhDefault = 1,
        Specified = 2,
    }

    /// <summary>
    /// HSR: Reference point enum.
    /// </summary>
    public enum HsrReferencePointCalcEnum {
        /// <summary>
        /// The values repeat those of HsrFillingHeightCalcEnum, and a default-initialised field
        /// reads as GenieCalc rather than NotSelect.
        /// </summary>
        NotSelect = -1,
        GenieCalc = 0,
        NhDefault = 1,
        Specified = 2,
        // Names the HSR FE load-condition commands (109) use, numbered on from the last code.
        AccInOrigo = 3,
        AverageInTank = 4,
        CalculateEarthQuakeLoadReferencePoint = 5,
        CalculateFlameArrestorReferencePoint = 6
    }

    /// <summary>
    /// HSR: Correction of slope tank for calculation of weighted average of target bending moment due to sea pressure.
    /// </summary>
    public enum HSRMomentCorrectionEnum {
        No = 0,
        Yes = 1,
    }

    /// <summary>
    /// Direction of application extra wheel loads or for containers.
    /// </summary>
    public enum WheelLoadMovingDirectionEnum {
        /// <summary>
        /// Numbering starts at 1, so a zero default matches no named direction.
        /// </summary>
        Free = 1,
        AlongShip = 2,
        AcrossShip = 3,

        // Names the hull model uses; no evidence for their codes: appended.
        LeftAndRight = 4,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        Brake = 5,
        BrakeAndDrive = 6,
        Drive = 7,
    }

    /// <summary>
    /// Number of wheels in a group.
    /// </summary>
    public enum WheelsInGroupEnum
    {
        /// <summary>
        /// Each value equals the wheel count it names, so casting to int gives the number of wheels
        /// directly.
        /// </summary>
        One = 1,
        Two = 2,
        Three = 3
    }

    /// <summary>
    /// How the torsional moment is obtained.
    /// </summary>
    public enum TorsionalMomentCalcEnum
    {
        /// <summary>
        /// There is no member for zero, so a default-initialised field holds a value that matches
        /// no named method.
        /// </summary>
        GiveValue = 1,
        GiveConatinerData = 2
    }

    /// <summary>
    /// MELVENIX Rule sea pressure case enum.
    /// </summary>
    public enum MELVENIXSeaPressureEnum {
        /// <summary>
        /// The trailing notes give field names; the numbers are not in order of kind, and
        /// NoPressure sits at 3 between the heeled and dynamic cases.
        /// </summary>
        Static = 0,             //_dSeaPressureStatic
        StaticDynamic = 1,      //_dSeaPressureSD
        Heeled = 2,
        NoPressure = 3,
        DynamicRoll = 4,        //_dSeaPressureDynamicRoll
        DynamicPitch = 5,       //_dSeaPressureDynamicPitch
        DynamicMaxPitchRoll = 6,//_dSeaPressureDynamicMaxPitchRoll       
        StaticHeeled = 7,       //_dSeaPressureStaticHeeled 
        HeeledContainer = 8,    //_dSeaPressureHeeledContainer     
        DynamicHeeledContainer = 9, //_dSeaPressureDynamicHeeledContainer        
    }

    /// <summary>
    /// MELVENIX Rule dynamic acceleration enum.
    /// </summary>
    public enum MELVENIXDynamicAccelerationEnum {
        /// <summary>
        /// Zero is the default, so an unset field means no acceleration.
        /// </summary>
        None = 0,           // _iAccelNone
        Longitudinal = 1,   // _iAccelLon
        Transverse = 2,     // _iAccelTran
        Vertical = 3        // _iAccelVert
    }

    /// <summary>
    /// Load Type enum for block loading.
    /// </summary>
    public enum LoadTypeForDeckLoadsEnum {
        UdlLoad = 0,    // BlockLoadUdl
        BlockLoading = 1// BlockLoadingUdl
    }

    /// <summary>
    /// Load Type enum for Udl load on on Deck areas and internal deck.
    /// </summary>
    public enum LoadTypeForLoadAreaEnum {
        WeatherDeckLoad = 0,
        InternalDeckLoad = 1
    }

    /// <summary>
    /// Load Type enum for Container or block loading on Hatch Cover.
    /// </summary>
    public enum LoadTypeOnHatchCoversEnum {
        /// <summary>
        /// Deck-area load is -1, below the zero default, so a default-initialised field reads as
        /// ContainerLoad.
        /// </summary>
        LoadOnDeckArea = -1,    // BlockLoadUdl
        ContainerLoad = 0,      // ContainerLoadUdl
        BlockLoading = 1,       // BlockLoadingUdl
        // Names the FE hatch-cover load commands use, numbered on from the last code.
        UDL = 2,
        UDLOnLoadArea = 3,
        ONLY_WEIGHT_EXCEPT_CERTAIN_HATCH_COVERS = 4
    }

    /// <summary>
    /// Trading area of vessel
    /// </summary>
    public enum TradingEnum
    {
        /// <summary>
        /// Zero is the default, so an unset field reads as WorldWide.
        /// </summary>
        WorldWide = 0,
        NorthAtlatic = 1,

        // Names the hull model uses; no evidence for their codes: appended.
        NOT_SET = 2
    }
    /// <summary>
    /// Cargo Area 
    /// </summary>
    public enum CargoRegionEnum
    {
        /// <summary>
        /// Zero is the default, so an unset region reads as Undefined.
        /// </summary>
        Undefined = 0,
        MidshipCargoArea = 1,
        AftRegion = 2,
        ForwardRegion = 3,
        AftmostCargoHold = 4,
        ForemostCargoHold = 5,
        // Names the HSR FE load-condition commands (109) use, numbered on from the last code.
        MidHolds = 6,
        FP_and_AP = 7,
        AFTER = 8,
        Uniform70 = 9,
        Uniform90 = 10,
        // The tank region the RV5 container FE load conditions (277) tell apart; appended.
        Tank = 11,
    }

    /// <summary>
    /// Load cases for the HSR rules; 0 is Undefined and Static is the last, at 23.
    /// </summary>
    public enum HSRLoadCaseEnum
    {
    Undefined = 0,
        /// <summary>
        /// Numbering is dense from 1 to 22, so a member's value does not follow from its name; for
        /// example, BSR_1P is 7.
        /// </summary>
        HSM_1 = 1,
        HSM_2 = 2,
        HSA_1 = 3,
        HSA_2 = 4,
        FSM_1 = 5,
        FSM_2 = 6,
        BSR_1P = 7,
        BSR_2P = 8,
        BSR_1S = 9,
        BSR_2S = 10,
        BSP_1P = 11,
        BSP_2P = 12,
        BSP_1S = 13,
        BSP_2S = 14,
        OST_1P = 15,
        OST_2P = 16,
        OST_1S = 17,
        OST_2S = 18,
        OSA_1P = 19,
        OSA_2P = 20,
        OSA_1S = 21,
        OSA_2S = 22,
        Static = 23,

        // Names the hull model uses; no evidence for their codes: appended.
        COMB10H = 24,
        DRAMG12H = 25,
        DRAMG14H = 26,
        DRAMG16H = 27,
        DRAMG18H = 28,
        DRAMG1H = 29,
        DRAMG20H = 30,
        DRAMG22H = 31,
        DRAMG3H = 32,
        DRAMG5H = 33,
        DRAMG8H = 34,
        // Names the HSR FE load-condition commands (109) use, numbered on from the last code.
        ExDeckLoad0 = 35,
        ExDeckLoad15 = 36,
        ExDeckLoad30 = 37,
        ExDeckLoad45 = 38,
        ExDeckLoad60 = 39,
        ExDeckLoad75 = 40,
        // Load cases the HSR load case dialog (277) leaves out of its rows, numbered on from the last code.
        ZeroBMIV = 41,
        Optimal = 42,
        // Load cases of the HSR tank and FPSO design dialogs (277), by their case numbers in the rules, numbered on from the last code.
        SP1 = 43,
        SP2 = 44,
        SP6 = 45,
        SP7 = 46,
        SP9 = 47,
        Harbour11 = 48,
        Harbour13 = 49,
        Harbour16 = 50,
        Harbour18 = 51,
        Harbour19 = 52,
        Harbour20 = 53,
        Harbour21 = 54,
        Harbour22 = 55,
        Harbour23 = 56,
        BMLP7Sag = 57,
        BMLP9Sag = 58,
        BMLP11Sag = 59,
        BMLP13Sag = 60,
        BMLP16Sag = 61,
        BMLP18Sag = 62,
        BMLP19Sag = 63,
        BMLP20Sag = 64,
        BMLP21Sag = 65,
        BMLP22Sag = 66,
        BMLP23Sag = 67,
        HoggingBM = 68,
        SaggingBM = 69,
        SWBMHog = 70,
        AP = 71,
        FP = 72,
        fF = 73,
        // Load cases of the FE load-condition editor (277), numbered on from the last code.
        FIRST_OPERATIONAL_LOAD_CASE = 74,
        FullLoadAndBallastPostSect = 75,
        HOR_BM = 76,
        // Load cases of the RV5 tank load combination dialogs (277), numbered on from the last code.
        HDT = 77,
        HDA = 78,
        SBT = 79,
        SBA = 80,
        Sign1 = 81,
        Sign2 = 82,
        Positive45 = 83,
        Negative45 = 84,
        PortFull = 85,
        PortEmpty = 86,
        StarboardFull = 87,
        StarboardEmpty = 88,
        FULL_CARGO_HOLD = 89,
        HALF_HOLD_FULL_HEEL = 90,
        LIGHT_HOLD = 91,
        MIN_HOGSAG = 92,
        SW_MPS_PORT_HOGGING = 93,
        SW_MPS_PORT_SAGGING = 94,
        SW_MPS_STBD_HOGGING = 95,
        SW_MPS_STBD_SAGGING = 96,
        // RV5 ore hold and MPV load cases (277), numbered on from the last code.
        Head = 97,
        Root = 98,
        EmptyHold = 99,
        HarbourFull = 100,
        HarbourEmpty = 101,
        ALLENGINES_FULL_SPEED_AHEAD = 102,
        ALLENGINES_HALF_SPEED_AHEAD = 103,
        ONE_ENGINE_FULL_SPEED_START_ASTERN = 104,
        ONE_ENGINE_HALF_SPEED_START_ASTERN = 105,
        FULL_SCANTLING_DRAUGHTS = 106,
        BALLAST_WATER_DRAUGHTS = 107,
        // Load cases of the HSR bulk carrier design dialogs (277: BC-A mid hold empty, BC-A mid hold loaded, BC-B/BC-C),
        // numbered on from the last code; the in-port case of each dialog is LCInport.
        DryMidHoldEmpty = 108,
        DryMidHoldEmptyBallastSea = 109,
        DryMidHoldEmptyBallastRep = 110,
        DryMidHoldEmptyBallastSeaBW = 111,
        DryMidHoldEmptyBallastRepBW = 112,
        DryMidHoldEmptyLoadedSea = 113,
        DryMidHoldEmptyLoadedRep = 114,
        DryMidHoldEmptyLoadedSeaBW = 115,
        DryMidHoldEmptyLoadedRepBW = 116,
        DryMidHoldEmptyMidHold = 117,
        DryMidHoldEmptyGZero = 118,
        LCInport = 119,
        FL2_Mid = 120,
        FL2_Aft = 121,
        FL2_For = 122,
        RL3 = 123,
        MPD_Mid_0_5L = 124,
        MPD_Mid_0_25L = 125,
        MPB_Mid_0_5L = 126,
        MPB_Mid_0_25L = 127,
        FSD_3_MODERATE = 128,
        FSH_3_MODERATE = 129,
        LOADCASE_5 = 130,
        MPS = 131,
        Loaded_HeavyCargo = 132,
        Loaded_LightCargo = 133,
        Ballasted_HeavyCargo = 134,
        Ballasted_LightCargo = 135,
        WaterBallast_ConditionA = 136,
        WaterBallast_ConditionB = 137,
        WaterBallast_ConditionC = 138,
        WaterBallast_ConditionE = 139,
        WaterBallast_ConditionG = 140,
        Hold2Loaded = 141,
        Hold6Loaded = 142,
        Hold7Loaded = 143,
        Hold9Loaded = 144,
        Hold16Loaded = 145,
        Hold18Loaded = 146
    }
    
    /// <summary>
    /// Load scenarios for the HSR rules; the values skip from 7 to 12, so the range 8 to 11 is
    /// unused.
    /// </summary>
    public enum HSRLoadScenarioEnum
    {
      Undefined = 0,
      Harbour_S = 1,
        Seagoing_Ex = 2,
        Seagoing_Wb = 3,
        Flooding_S = 4,
        Harbour_SD = 5,
        Testing = 6,
        Fatigue = 7,
        /// <summary>
        /// The values jump from 7 to 12 here; code that loops over the range or indexes an array by
        /// value must allow for the gap.
        /// </summary>
        Operating_SD = 12,
        Survival_SD = 13,
        SpecialOperation_S = 14,
        SpecialOperation_SD = 15,
        Overfilling = 16,
        // Analysis type of the GALRETO prescriptive load commands (259), numbered on from the last code.
        emSpecialCase = 17,
        // Names the HSR FE load-condition commands (109) use, numbered on from the last code.
        Tank_Test_Pressure_Overflow = 18,
        LocalLoad = 19,
        Special = 20,
        MinimumBending = 21,
        Steel_Loading = 22,
        Steel_Unloading = 23,
        Slack_Tanks = 24,
        Loading_Condition_P0_Or_Port_Loading_Condition = 25,
        Ballast_Voyage = 26,
        Port_Loading_For_Non_Bulkcarriers = 27,
        full = 28,
        half = 29,
        partiallyLoaded = 30,
        sumArrivalDepHC = 31,
        // Names the GALRETO FE load-condition commands (172) use, numbered on from the last code.
        PS3 = 32,
        Offshore = 33,
        // Scenarios of the FPSO design dialog (277), numbered on from the last code.
        IACS_StillWater = 34,
        IACS_StillWaterUserDefined = 35,
        IACS_HullGirderFatigue = 36,
        // Sloshing scenarios of the RV5 membrane tank dialog (277), numbered on from the last code.
        ScenarioDot68h = 37,
        ScenarioLiquidizationH = 38,
        ScenarioDot86h = 39
    }
    
    /// <summary>
    /// There is no zero member, so a default-initialised field holds a value that matches no named
    /// condition.
    /// </summary>
    public enum ConditionTypeEnum
    {
      Intact = 1,
      Fatigue = 2,
      Flooding = 3,
      Operating = 4,
      Survival = 5,
      SpecialOperation = 6,
      // Names the HSR prescriptive load commands (258) use, numbered on from the last code.
      ctLoading = 7,
      ctServiceError = 8,
      ctSeaError = 9,
      Homogeneous = 10,
      Heavy_Ballast = 11,
      Light_Ballast = 12,
      HOMOGENOUS_FULL_LOAD = 13,
      SEAGOING = 14,
      MIXED = 15,
      Strength = 16,
      // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
      Loaded = 17,
      Design = 18,
      FLS = 19,
      MinGMForBC_ABLX = 20,
      MinGMForBC_ABLXLCC = 21,
      HighStabilityGrain = 22,
      PSpaceBCI = 23,
      Frequent = 24,
      Extreme = 25,
      Temporary_Repair = 26,
      GetHome_After_Collision = 27,
      emFatigueCondition = 28,
      emHomogeneousLoadingCondition = 29,
      emGroundingDockingASLoadingCondition = 30,
      emPortLoaded = 31,
      emStarboardLoaded = 32,
      emNonHomogeneousLoadingCondition = 33,
      WaveInducedFatigueLoad = 34,
      VibrationAnalysis = 35,
      GlobalStrengthUlsSagging = 36,
      GlobalStrengthUlsHogging = 37,
      LocalStrengthSea = 38,
      CSR_Seagoing_Homogeneous = 39,
      CSR_Seagoing_Reduced_NonHomogeneous = 40,
      CSR_Restricted_Seagoing_Service = 41,
      CSR_Fatigue = 42,
      OperationalHeavyBallast = 43,
      OperationalTransit = 44,
      Reserved = 45,
      HARBOUR = 46,
      STILLWATER = 47,
      HSLC = 48,
      BULKER = 49,
      FLD = 50,
      RBC = 51,
      BLST = 52,
      Global = 53,
      LocalStrength = 54,
      Special = 55,
      // Names the load-condition editor (218) uses, numbered on from the last code.
      Admin = 56,
      Alternating = 57,
      Ballast = 58,
      FAT = 59,
      GlobalHullLoad = 60,
      Intact_Fatigue = 61,
      MaxBallast6hDeterioration = 62,
      PassengerShip = 63,
      PointLoad = 64,
      AllLoadsInTheCondition = 65,
      // The operation the HSR load case dialog (277) edits its load cases under, numbered on from the last code.
      FixedTrimAndDraft = 66
    }

    /// <summary>
    /// Display texts for dry cargo notations, read through the Description attribute; none, at 0,
    /// is the default.
    /// </summary>
    public enum DryCargoNotationsEnum
    {
        [Description("No additional notation")]
        none = 0,
        [Description("General cargo ship/MPV")]
        DC_GeneralCargoShip_MPV = 1,
        [Description("Bulk carrier (without CSR)")]
        DC_BulkCarrier_noCSR = 2,
        [Description("Ore carrier")]
        DC_OreCarrier = 3,
        [Description("X-carrier")]
        DC_XCarrier = 4,
        [Description("Great lakes bulk carrier")]
        DC_GreatLakesBulkCarrier = 5,
        // No evidence for its code: appended after the last one.
        [Description("General cargo ship/FP")]
        DC_GeneralCargoShip_FP = 6,

        // Names the hull model uses; no evidence for their codes: appended.
        DryCargo = 7,
        OpenHatch = 8,
        WaterOnDeck = 9,
        WaterOnDeckShelter = 10,
        // Names the FE load-condition commands use, numbered on from the last code.
        TANKER = 11,
        // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
        NoDryCargoNotation = 12,
        LongitudinalBulkhead = 13,
        OreFeature = 14,
        Bulk = 15,
        BulkOnly = 16,
        BCC = 17,
        BCDRY = 18,
        PrismaticCargoShip = 19,
        DRY_HOLD_1005 = 20,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        SINGLE = 21,
        SINGLEDECK = 22,
        // names the transverse bulkhead plugin (206) uses
        Notation_BC_A,
        Notation_BC_ESP_ESPT,
        // the dry cargo notation the classic import (191) migrates to its own ship type
        BulkHandlingAndCementCarrier,
        // the dry cargo notation the FE analysis plugin (162) names
        ESP,
    }

    /// <summary>
    /// Numbered from 0, so the default is X; XY sits at 2, between Y and Z, so the values are not
    /// bit flags.
    /// </summary>
    public enum MELVENIXPinSupportEnum
    {
        X = 0,
        Y = 1,
        XY = 2,
        Z = 3
    }

    /// <summary>
    /// Display texts for craft notations, given by Description; PassengerCraft, at 0, is also the
    /// default.
    /// </summary>
    public enum NotationsHSLC
    {
        [Description("Passenger craft")]
        PassengerCraft = 0,

        [Description("Ferry")]
        FerryCraft = 1,

        [Description("Cargo craft")]
        CargoCraft = 2,

        [Description("Patrol (S)")]
        PatrolS = 3,

        [Description("Patrol (M)")]
        PatrolM = 4,

        [Description("Crew")]
        Crew = 5,

        [Description("Service")]
        Service = 6
    }

    /// <summary>
    /// These members, values and texts are the same as HSLCHullTypeEnums, but the two are separate
    /// types and need a cast between them.
    /// </summary>
    public enum RUNAVHullTypeEnums
    {
        [Description("Mono-hull")]
        Mono = 0,

        [Description("Catamaran")]
        Catamaran = 1,

        [Description("Wave piercer")]
        WavePiercer = 2,

        [Description("SES")]
        SES = 3,

        [Description("ACV")]
        ACV = 4,

        [Description("Foil assisted hull")]
        FoilAssistedHull = 5,

        [Description("SWATH")]
        SWATH = 6
    }

    /// <summary>
    /// Keep these members and texts in step with RUNAVHullTypeEnums, which has the same values.
    /// </summary>
    public enum HSLCHullTypeEnums
    {
        [Description("Mono-hull")]
        Mono = 0,

        [Description("Catamaran")]
        Catamaran = 1,

        [Description("Wave piercer")]
        WavePiercer = 2,

        [Description("SES")]
        SES = 3,

        [Description("ACV")]
        ACV = 4,

        [Description("Foil assisted hull")]
        FoilAssistedHull = 5,

        [Description("SWATH")]
        SWATH = 6
    }

    /// <summary>
    /// None is -1, so a default-initialised field reads as OffshoreShipShapedUnit, not None.
    /// </summary>
    public enum ShipTypeObbeBexOffshoreEnum 
    {
        /// <summary>
        /// None.
        /// </summary>
        [Description("None")]
        None = -1,

        /// <summary>
        /// Offshore ship-shaped unit.
        /// </summary>
        [Description("Offshore ship-shaped unit")]
        OffshoreShipShapedUnit = 0,
    }

    /// <summary>
    /// Offshore Unit Type.
    /// </summary>
    public enum ObbeBexOffshoreUnitTypeEnum
    {
        /// <summary>
        /// None.
        /// </summary>
        [Description("None")]
        None = -1,

        /// <summary>
        /// Drilling unit.
        /// </summary>
        [Description("Drilling unit")]
        DrillingUnit = 0,

        /// <summary>
        /// Well intervention unit.
        /// </summary>
        [Description("Well intervention unit")]
        WellInterventionUnit = 1,

        /// <summary>
        /// Production and storage unit.
        /// </summary>
        [Description("Production and storage unit")]
        ProductionAndStorageUnit = 2,

    }

    /// <summary>
    /// Area of operation.
    /// </summary>
    public enum ObbeBexOffshoreAreaOfOperationEnum
    {
        /// <summary>
        /// Worldwide operation.
        /// </summary>
        [Description("Worldwide operation")]
        [Category("DrillingUnit")]
        WorldwideOperation = 0,

        /// <summary>
        /// MELVENIX-RU-SHIP and MODU.
        /// </summary>
        [Description("MELVENIX-RU-SHIP and MODU")]
        [Category("WellInterventionUnit")]
        OBBEBEX_RU_SHIPandMODU = 1,

        /// <summary>
        /// MELVENIX-RU-SHIP.
        /// </summary>
        [Description("MELVENIX-RU-SHIP")]
        [Category("WellInterventionUnit")]
        OBBEBEX_RU_SHIP = 2,

        /// <summary>
        /// Harsh environment.
        /// </summary>
        [Description("Harsh environment")]
        [Category("ProductionAndStorageUnit")]
        HarshEnvironment = 3,

        /// <summary>
        /// Benign w/ unrestricted transit.
        /// </summary>
        [Description("Benign w/ unrestricted transit")]
        [Category("ProductionAndStorageUnit")]
        BenignUnrestrictedTransit = 4,

        /// <summary>
        /// Benign w/ restricted transit.
        /// </summary>
        [Description("Benign w/ restricted transit")]
        [Category("ProductionAndStorageUnit")]
        BenignRestrictedTransit = 5,

        // The areas the ship data plugin (226) lists, numbered on.
        Maelstroem = 6,
        OBBEBEX_RU = 7,
        World_Wide_Excluding_Arctic_and_Antarctic = 8,
        Self_Propelled = 9,
        World_Wide_yellow = 10
    }

    /// <summary>
    /// Zero is the default, so an unset field reads as DeckPanel; the numbered covers match their
    /// values.
    /// </summary>
    public enum MELVENIXHatchCoverNoEnum
    {
    DeckPanel = 0,
    No1 = 1,
    No2 = 2,
    No3 = 3,
    No4 = 4
    }

    /// <summary>
    /// Type of load condition.
    /// </summary>
    public enum LoadConditionTypeEnum
    {
        /// <summary>
        /// The values are not contiguous: 3 and 7 to 9 are unused, so code must not assume every
        /// number up to 36 is a member.
        /// </summary>
        Undefined = 0,
        General = 1,
        FPSO = 2,
        CSRTank = 4,
        CSRTankFatigueFEA = 5,
        MELVENIX1A1FatigueFEA = 6,
        /// <summary>
        /// The CSR Bulk kinds start at 10, leaving a gap after MELVENIX1A1FatigueFEA at 6.
        /// </summary>
        CSRBulkFEA = 10,
        CSRBulkFEAUser = 11,
        CSRBulkPrescriptive = 12,
        CSRBulkFatigue = 13,
        CSRTankFEA = 14,
        CSRTankPrescriptive = 15,
        CSRTankFatigue = 16,
        MELVENIX1A1FEA = 17,
        MELVENIX1A1Prescriptive = 18,
        MELVENIX1A1Fatigue = 19,
        HSRFEA = 20,
        HSRFEAFatigue = 21,
        HSRPrescriptive = 22,
        HSRFatigue = 23,
        HSRFlooding = 24,
        DNVRV5FEA = 25,
        DNVRV5FEAFatigue = 26,
        DNVRV5Prescriptive = 27,
        DNVRV5Fatigue = 28,
        DNVRV5Flooding = 29,
        DNVRV5Operating = 30,
        DNVRV5Survival = 31,
        DNVRV5SpecialOperations = 32,
        HSLCPrescriptive = 33,
        HSLCFlooding = 34,
        RUNAVPrescriptive = 35,
        RUNAVFlooding = 36,
        // Load condition kinds the cross-section commands use that no copy holds, numbered from 101.
        CSR_B = 101,
        CSR_H = 102,
        CSR_T = 103,
        Fatigue_Design = 104,
        GALRETO = 105,
        H = 106,
        MELVENIX_1A1 = 107,
        R = 108,

        // Names the hull model uses; no evidence for their codes: appended.
        CombinedTorsionalAndHoldingDownAccelerationLoading = 109,
        FloodingLoading = 110,
        RUNAV = 111,
        // Fatigue load conditions the prescriptive load commands (229) skip, numbered on from the last code.
        FATIGUE_STILLWATER = 112,
        FATIGUE_SEA_LOADCASES = 113,
        // Names the HSR prescriptive load commands (258) use, numbered on from the last code.
        StrengthFatigueMooringLoad = 114,
        // Loading condition kinds of the HSR prescriptive load commands (258), numbered on from the last code.
        SEA_GOING_CONDITION = 115,
        HOMOGENOUS_FULL_CONDITION = 116,
        MIXED_CONDITION = 117,
        // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
        AlternateLoading = 118,
        Prescriptive = 119,
        SpecialOperation = 120,
        Fatigue = 121,
        Flooding = 122,
        CargoHoldLoads = 123,
        FatigueAndFirstYield = 124,
        SHIP_FATIGUE = 125,
        BULK_CARGO_HOLD = 126,
        RULE_HS_EXC_NAV_GALRETO_EXTREME = 127,
        RULE_HS_EXC_NAV_GALRETO_FATIGUE = 128,
        RULE_HS_EXC_NAV_GALRETO_SPECIAL_OPERATION = 129,
        RULE_HS_EXC_NAV_GALRETO_FLOODING = 130,
        RULE_HS_EXC_NAV_GALRETO_TEMPORARY_REPAIR = 131,
        RULE_HS_EXC_NAV_GALRETO_NOT_SPECIFIED = 132,
        RULE_NAVAIDS_GALRETO = 133,
        RULE_HSLC_EXT_GALRETO = 134,
        RULE_NAVAIDS_FLOODING_GALRETO = 135,
        RULE_HSLC_FLO_GALRETO = 136,
        // Loading condition kinds of the GALRETO prescriptive load commands (259), numbered on from the last code.
        IntactsumjyType = 137,
        IntactltjyType = 138,
        IntactsumdnvJyType = 139,
        IntactsumruJyType = 140,
        SpshiptypejyType = 141,
        StjdnvJyType = 142,
        StjruJyType = 143,
        StillWaterCondition = 144,
        StillWaterExtremeCondition = 145,
        StillWaterPortCondition = 146
    }

    /// <summary>
    /// Loading types shared by several rule sets; the comments on members name the rule set where
    /// one applies.
    /// </summary>
    public enum LoadingTypeEnum
    {
        /// <summary>
        /// a Loadtype is not specified
        /// OR 
        /// Loadtype of rule CSR Bulk
        /// <c_code>GALDALOR.Nauticus.Hull.CsisModel.Enums.LoadingTypeEnum.Undefined</c_code>
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// a full loading on cargo hold bottom in sea and harbour cond
        /// <c_code>GALDALOR.Nauticus.Hull.CsisModel.Enums.LoadingTypeEnum.Full</c_code>
        /// </summary>
        Full = 1,


        /// <summary>
        /// a empty compartment, loading of hull structure in ballast cond
        /// <c_code>GALDALOR.Nauticus.Hull.CsisModel.Enums.LoadingTypeEnum.Ballast</c_code>
        /// </summary>
        Ballast = 2,


        /// <summary>
        /// a medium load on the cargo hold bottom,   intermediate condition
        /// <c_code>GALDALOR.Nauticus.Hull.CsisModel.Enums.LoadingTypeEnum.Inter</c_code>
        /// </summary>
        Inter = 3,

        /// <summary>
        /// Numbered without a gap after Inter; new members must take fresh values, since the
        /// numbers are used as identities.
        /// </summary>
        Homogenous = 4,

        Alternate = 5,

        HeavyBallast = 6,

        BallastHarbour = 7,

        /// <summary>
        /// m_load. modified full loading on cargo hold bottom in sea and harbour cond.
        /// <c_code>GALDALOR.Nauticus.Hull.CsisModel.Enums.LoadingTypeEnum.MFull</c_code>
        /// </summary> 
        MFull = 8,

        UserDefined = 9,

        Partial = 10,

        /// <summary>
        /// used, when a steel coil is loaded in a tween
        /// deck in either sea or harbour conditions
        /// <c_code>GALDALOR.Nauticus.Hull.CsisModel.Enums.LoadingTypeEnum.SteelCoil</c_code>
        /// </summary>
        SteelCoil = 11,

        /// <summary>
        /// CSR Tank: 
        /// Maximum filled.
        /// </summary>
        MaximumFilled = 12,

        /// <summary>
        /// CSR Tank: 
        /// Maximum empty.
        /// </summary>
        MaximumEmpty = 13,

        /// <summary>
        /// CSR Tank: 
        /// Minimum filled
        /// </summary>
        MinimumFilled = 14,

        /// <summary>
        /// CSR Tank: 
        /// Minimum empty.
        /// </summary>
        MinimumEmpty = 15,

        /// <summary>
        /// The members that follow are marked for the RV5-H rules and continue the sequence from
        /// 17.
        /// </summary>
        IGC = 16,

        /// <summary>
        /// MELVENIX-RV5-H
        /// </summary>
        Transit = 17,

        /// <summary>
        /// MELVENIX-RV5-H
        /// </summary>
        Operating = 18,

        /// <summary>
        /// MELVENIX-RV5-H
        /// </summary>
        SpecialOperationSandSD = 19,
        
        /// <summary>
        /// MELVENIX-RV5-H
        /// </summary>
        SpecialOperationS = 20,

        // Full-load types of the direct-calculation load files (DCLC); fresh values.
        HOMOS_ALFA_FULL_LOAD = 21,
        HOMOS_BETA_FULL_LOAD = 22,
        SPECIAL1_HOMOS_ALFA_FULL_LOAD = 23,
        SPECIAL1_HOMOS_BETA_FULL_LOAD = 24,

        // Names the RUNAV, RV5 and HSLC loading conditions use; no evidence for their codes: appended.
        NoHolds_LightSh_X_1035 = 25,
        NoHolds_LightSh_Z_1085 = 26,
        NoHolds_SagRule_X_1060 = 27,
        NoHolds_GmaxDivN_X_1068 = 28,
        NoHolds_HogRule_X_1040 = 29,
        NoHolds_SagMid_SBM_1065 = 30,
        UpShear_CargoEn_X_1030 = 31,
        NoHolds_FepL_Z_1090 = 32,
        Stim_NoHold_FpMid_1086 = 33,
        Stim_NoHold_Hog_1082 = 34,
        Stim_NoHold_GmaxdivN_1100 = 35,
        Ballast_Hog_1080 = 36,
        Ballast_Sag_1085 = 37,
        Ballast_FepL_Z_1090 = 38,
        Ballast_FpMid_1086 = 39,
        Ballast_GmaxDivN_1100 = 40,
        Ballast_Hog_FepL_1099 = 41,
        Ballast_Sag_FpMid_1096 = 42,
        Ice = 43,
        BW_Exchange = 44,
        BW_Exchange_2 = 45,
        Exchange_2 = 46,
        Homogenious = 47,
        Fully_Loaded = 48,
        Deadship_Transit = 49,
        SpecialOperations = 50,
        IGC_Filling_Condition = 51,
        Harbour = 52,
        Harbour580 = 53,
        Harbour595 = 54,
        Harbour585 = 55,
        IntactStability = 56,
        MaxReliant = 57,
        Lightship = 58,
        Flooding580 = 59,
        Flooding595 = 60,
        Flooding585 = 61,
        LoadingStability = 62,
        MaximumBendingMoment = 63,
        MaximumShearForce = 64,
        MaximumTorsionalMoment = 65,
        MaximumTotalMoment = 66,
        MinimumBendingMoment = 67,
        MinimumShearForce = 68,
        MinimumTorsionalMoment = 69,
        MinimumTotalMoment = 70,
        TryAndError = 71,
        Sloshing_SL = 72,
        /// <summary>
        /// MELVENIX RV5 hull girder loads: the wave bending moment of a ballast condition is taken
        /// on the actual loading, every other condition on the design loading.
        /// </summary>
        Actual = 73,
        Design = 74,

        // Names the FE load-condition commands use, numbered on from the last code.
        SBD = 75,
        // Names the HSR prescriptive load commands (258) use, numbered on from the last code.
        LTBallastPostCons = 76,
        LTBallastPreCons = 77,
        LTDeepTankFilling = 78,
        LTDeepTankFillPostCons = 79,
        LTPortOpendorf = 80,
        LTArrival = 81,
        LTBallastSlowSteaming = 82,
        Cargo = 83,
        Alt_Cargo = 84,
        Alt_Partial = 85,
        Loaded = 86,
        Alt_Loaded = 87,
        HeavyLoad = 88,
        BallastVoyage = 89,
        MaximumCargoDensity = 90,
        MaximumMassCargo = 91,
        TankTest = 92,
        // Names the GALRETO prescriptive load commands (259) use, numbered on from the last code.
        FULL1 = 93,
        BALL1 = 94,
        FULL2 = 95,
        BALL2 = 96,
        Special = 97,
        emDP1Homo_ConditionFatigue_SeaGoing = 98,
        emCOLL_Homo_DP1_ConditionFatigue_SeaGoing = 99,
        emDeep_DP1Homo_ConditionFatigue_SeaGoing = 100,
        emTurnAround_ConditionFatigue_MinOperating = 101,
        emAbnormalTurnAround_ConditionFatigue_MinOperating = 102,
        emDP1Homo_Condition_SeaGoing = 103,
        emCOLL_Homo_DP1_Condition_SeaGoing = 104,
        emASGroundingDock_DP1Condition_SeaGoing_P = 105,
        emNB_OH_ConditionFatigue_SeaGoing = 106,
        emNBA_OH_ConditionFatigue_SeaGoing = 107,
        emHB_OH_ConditionFatigue_SeaGoing = 108,
        emNB_OH_Condition_SeaGoing = 109,
        emNBA_OH_Condition_SeaGoing = 110,
        emHB_OH_Condition_SeaGoing = 111,
        emHB_OH_2m3_per_t_Condition_SeaGoing = 112,
        emNB_OH_SteelCoil_Condition_SeaGoing = 113,
        emNB_ASGroundingDock_Condition_SeaGoing = 114,
        emHB_ASGroundingDock_Condition_SeaGoing = 115,
        emNBA_ASGroundingDock_Condition_SeaGoing = 116,
        C = 117,
        C7 = 118,
        B = 119,
        B1 = 120,
        E6 = 121,
        E7 = 122,
        E8 = 123,
        E9 = 124,
        D2 = 125,
        D3 = 126,
        A = 127,
        SSD_Partially_Filled_2 = 128,
        SSD_Heavy_Ballast = 129,
        SSD_CBA_or_NoPreference_FullLoad = 130,
        SSD_CBA_or_NoPreference_Ballast = 131,
        SSD_All = 132,
        SSD_Light_Ship = 133,
        Transit_Heavy_Ballast = 134,
        SSD_Partially_Filled_1 = 135,
        Fully_Loaded_Homogeneous = 136,
        Fully_Loaded_All = 137,
        In_Ballast_Holds_empty = 138,
        In_Ballast_All = 139,
        Block_Cargo = 140,
        SSD_Normal_Ballast = 141,
        HSeag = 142,
        Tsea = 143,
        LLim = 144,
        MOnly = 145,
        FULLPART = 146,
        FULLSYM = 147,
        FULLPART_BALLAST_SR24 = 148,
        FULLALT_BALLAST_SR24 = 149,
        FULLALT = 150,
        FULLASYMALT = 151,
        FullLoadAlternate = 152,
        IntermediateRCond = 153,
        // Names the HSR FE load-condition commands (109) use, numbered on from the last code.
        BulkCargoHold = 154,
        BulkCargoDoubleDensityHold = 155,
        // Names the GALRETO FE load-condition commands (172) use, numbered on from the last code.
        NoCargo = 156,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        BALLAST_ARRIVAL = 157,
        BALLAST_ARRIVAL_ALT = 158,
        BALLAST_DEPARTURE = 159,
        Central_Loading_Condition = 160,
        Corroded = 161,
        CorrodedXBWL = 162,
        DockingCondition = 163,
        FullLoad = 164,
        FullLoadXBWL = 165,
        Intact_Loading_Condition_Afloat = 166,
        Intact_Loading_Condition_In_Dock = 167,
        PartLoad = 168,
        Sea = 169,
        SeagoingCondition = 170,
        TankTestAndLaunching = 171,
        // Names the load-condition editor (218) uses, numbered on from the last code.
        NoSea = 172,
        BreakBulk = 173,
        BulkInterLiner = 174,
        CardoTankIGCEnhancedLoading = 175,
        BallastEmpty = 176,
        PressurePipeTest = 177,
        // Names the rule calculator's PSM grillage check (155) uses, numbered on from the last code.
        PMRoSOpportunity = 178,
        ARoSOpportunity = 179,
        FullLoadArrival = 180,
        SystematicScantlings = 181,
        LongitudinalStrength = 182,
    };

    /// <summary>
    /// The values are indices from 0, not lengths; ft40 is 1, not 40.
    /// </summary>
    public enum MELVENIXContainerLengthEnum {
        ft20 = 0,
        ft40 = 1
    }

    /// <summary>
    /// The values are indices from 0, not heights; for example, ft9 is 2.
    /// </summary>
    public enum MELVENIXContainerHeightEnum {
        ft8 = 0,
        ft8inc6 = 1,
        ft9 = 2,
        ft9inc6 = 3
    }

    public enum StanchionsPosEnum
    {
      /// <summary>
      /// There is no member for zero, so a default-initialised field matches no named position.
      /// </summary>
      DeckCorner    = 1,
      UserSpecified = 2
    }

    public enum HullGeometryCurveTypeEnum
    {
      /// <summary>
      /// Zero is the default, so an unset curve type reads as Undefined.
      /// </summary>
      Undefined   = 0,
      DeckCorner  = 1,
      Waterline   = 2
    };

    public enum EndConTypes
    {
    /// <summary>
    /// to be determined later
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// full fixed flanged connection
    /// </summary>
    ID1 = 1,
    /// <summary>
    /// part fixed, part pinned flanged connection
    /// </summary>
    ID2 = 2,
    /// <summary>
    /// ID1 to ID32 take values 1 to 32; from ID1F on, each F member is its plain member plus 32
    /// (ID1F is 33, ID32F is 64).
    /// </summary>
    ID3 = 3,
    ID4 = 4,
    ID5 = 5,
    ID6 = 6,
    ID7 =7,
    ID8 =8,
    ID9 =9,
    ID10 =10,
    ID11 =11,
    ID12 =12,
    ID13 =13,
    ID14 =14,
    ID15 =15,
    ID16 =16,
    ID17 =17,
    ID18 =18,
    ID19 =19,
    ID20 =20,
    ID21 =21,
    ID22=22,
    ID23 =23,
    ID24 =24,
    ID25 =25,
    ID26 =26,
    ID27 =27,
    ID28 =28,
    ID29 =29,
    ID30 =30,
    ID31 =31,
    ID32 =32,
    /// <summary>
    /// Every F variant is offset by 32 from the plain member, so an F variant can be turned into
    /// its plain form by subtracting 32.
    /// </summary>
    ID1F = 33,
    ID2F =34,
    ID3F =35,
    ID4F =36,
    ID5F =37,
    ID6F =38,
    ID7F =39,
    ID8F =40,
    ID9F =41,
    ID10F =42,
    ID11F =43,
    ID12F =44,
    ID13F =45,
    ID14F =46,
    ID15F =47,
    ID16F =48,
    ID17F =49,
    ID18F =50,
    ID19F =51,
    ID20F =52,
    ID21F =53,
    ID22F =54,
    ID23F =55,
    ID24F =56,
    ID25F =57,
    ID26F =58,
    ID27F =59,
    ID28F =60,
    ID29F =61,
    ID30F =62,
    ID31F =63,
    ID32F=64
    };
}
