namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Starts at 1, so default(ApplicablePressureEnum) is not a named member.
    /// </summary>
    public enum ApplicablePressureEnum
    {
        None = 1,
        P_SI,
        P_ex,
        P_D,
        P_dl,
        P_in,
        P_in_P_dl,
        P_A
    }

    public enum StiffenerTypeEnum
    {
        Undefined = 0,
        FlatBar = 1,
        Bulb = 2,
        RolledAngles = 3,
        TBar = 4,
        Girder = 5,
        L2Profile = 6,
        L3Profile = 7,
        UProfile = 8,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        LBulb = 9,
        LFlatBulb = 10,
        Tslot = 11,
        UserDefined = 12,
        // The other stiffener kind the rule calculator's slenderness check (155) turns away; no evidence for its code: appended.
        Other = 13,
        // names the transverse bulkhead plugin (206) uses
        L,
        Longitudinal,
        S,
        Z,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        RollHeadedStiffener_BuilUpAngleBulb_NoSnipes = 18,
        Continuous = 19,
        Sniped = 20,
    }
    
    public enum EnumCSRHFatLoadCases
    {
        HSM = 1,
        FSM = 2,
        BSRS = 3,
        BSRP = 4,
        BSPS = 5,
        BSPP = 6,
        OSTS = 7,
        OSTP = 8,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        SIM11 = 9,
        SIM2 = 10,
        SIM3S = 11,
        SIM5 = 12,
        SIM5_6 = 13,
        SIM6 = 14,
        SIM7_8 = 15,
        SIM9_10 = 16,
        VBM_ALLOWABLE_HOG = 17,
        VBM_ALLOWABLE_SAG = 18,
        VBM_HOG = 19,
        VBM_MAX_HOG = 20,
        VBM_MAX_SAG = 21,
        VBM_MIN_HOG = 22,
        VBM_MIN_SAG = 23,
        VBM_SAG = 24,
    }

    /// <summary>
    /// Values are not contiguous: 2 and 3 are unused, and Static is -1.
    /// </summary>
    public enum EnumCSRHFatLoadCases2
    {
        Static = -1,

        HSM1 = 0,
        HSM2 = 1,

        FSM1 = 4,
        FSM2 = 5,

        BSR1P = 6,
        BSR2P = 7,

        BSR1S = 8,
        BSR2S = 9,
        
        BSP1P = 10,
        BSP2P = 11,

        BSP1S = 12,
        BSP2S = 13,

        OST1P = 14,
        OST2P = 15,

        OST1S = 16,
        OST2S = 17,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        A_VBM_ALLOWABLE_HOG = 18,
        A_VBM_ALLOWABLE_SAG = 19,
        A_VBM_HOG = 20,
        A_VBM_MAX_HOG = 21,
        A_VBM_MAX_SAG = 22,
        A_VBM_MIN_HOG = 23,
        A_VBM_MIN_SAG = 24,
        A_VBM_SAG = 25,
        P_LSW_LLS = 26,
        P_LSW_OWS = 27,
        P_RULE_BENDING = 28,
        P_RULE_EXTERNAL_PRESSURE = 29,
        P_VBM_MAX_HOG = 30,
        P_VBM_MAX_SAG = 31,
        P_VBM_MIN_HOG = 32,
        P_VBM_MIN_SAG = 33,
    }

    /// <summary>
    /// Members are not declared in value order; the numbers, not the order, are what gets stored
    /// and cast from short ids.
    /// </summary>
    public enum CSRHLoadScenarioEnum
    {
        Harbour_S = 1,
        Harbour_SD = 5,
        Testing_S = 7,
        ExtremeSea_SD = 2,
        BWExchange_SD = 3,
        Flooding_S = 4,
        Flooding_SD = 6,
        Sloshing_SL = 8,
        BowImpact_I = 10,
        BottomSlamming_I = 9,
        SternSlamming_I = 11,
        Operating_SD = 12,
        Survival_SD = 13,
        SpecialOperation_S = 14,
        SpecialOperation_SD = 15,
        Survival_SD_BWExchange = 16,
        Survival_Harbour_S = 17,
        Survival_Flooding_S = 18,
        Survival_Testing_S = 19,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        Baseline = 0,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        ALS_I = 20,
        ALS_II = 21,
        External2ndGenProp = 22,
        FFA_Draught_Increase = 23,
        FLS = 24,
        FloodedHullGirderCheck = 25,
        HullGirderCheck = 26,
        PSF_PMS = 27,
        PSM_LOCAL_HOG = 28,
        PSM_MID_HOG = 29,
        PSM_MID_SAG = 30,
        PSM_NET_SAG = 31,
        PSM_OVERALL_GLOBAL = 32,
        PSW = 33,
        PV_LNN = 34,
        PV_PHL = 35,
        PV_PMS = 36,
        PV_SPPSD = 37,
        PV_SPPSS = 38,
        PV_SS3 = 39,
        PV_SW3 = 40,
        PV_SW4 = 41,
        RendaFen_Seagoing_Ankerhandling = 42,
        RendaFen_Seagoing_ICE = 43,
        RendaFen_Seagoing_ICE_NOTUG = 44,
        RendaFen_Seagoing_RopelessTransit = 45,
        RendaFen_Seagoing_Supply = 46,
        RendaFen_Seagoing_TUG_TOWING = 47,
        RendaFen_Seagoing_Towing = 48,
        ResidualStrength = 49,
        SRZ_Local_Strc = 50,
        StaticPlusDynamic = 51,
        AllLoadScenarios = 52,
        Dry = 53,
        FP_Transit = 54,
        Fatigue = 55,
        FloodedCompartment = 56,
        HFillHarbour = 57,
        HFillSea = 58,
        HOGX = 59,
        HOPE = 60,
        Header = 61,
        IntactCompartmentSeaPressureBallast = 62,
        IntactCompartmentSeaPressureStillWater = 63,
        Mixed = 64,
        NoHeader = 65,
        SEA = 66,
        SeaPressure = 67,
        Tank = 68,
        TanksIntact = 69,
        all_cases = 70,
        ballast_condition = 71,
        homogenous_full_load_condition = 72,
        non_homogenous_full_load_condition = 73,
    }

    /// <summary>
    /// Distinct numbering from EnumCSRHFatLoadCases2; do not cast between the two.
    /// </summary>
    public enum CSRHLoadCaseEnum
    {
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
        IGC_load = 24,
        // the rule calculator (155) marks a load case that could not be read
        Unknown,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        A = 26,
        A_VBM_ALLOWABLE_HOG_BOW = 27,
        A_VBM_ALLOWABLE_HOG_STERN = 28,
        A_VBM_ALLOWABLE_SAG_BOW = 29,
        A_VBM_ALLOWABLE_SAG_STERN = 30,
        A_VBM_HOG_BOW = 31,
        A_VBM_HOG_STERN = 32,
        A_VBM_MAX_HOG_BOW = 33,
        A_VBM_MAX_HOG_STERN = 34,
        A_VBM_MAX_SAG_BOW = 35,
        A_VBM_MAX_SAG_STERN = 36,
        A_VBM_MIN_HOG_BOW = 37,
        A_VBM_MIN_HOG_STERN = 38,
        A_VBM_MIN_SAG_BOW = 39,
        A_VBM_MIN_SAG_STERN = 40,
        A_VBM_SAG_BOW = 41,
        A_VBM_SAG_STERN = 42,
        AccecerationForConcentratedLoad = 43,
        DLC23_EmergencyCondition = 44,
        DesignAccidentCondition = 45,
        Harbour = 46,
        HeadHydrostatic = 47,
        Ice_MaxBeam = 48,
        Ice_MaxHead = 49,
        LC1 = 50,
        LC10 = 51,
        LC11 = 52,
        LC12 = 53,
        LC13 = 54,
        LC18 = 55,
        LC19 = 56,
        LC2 = 57,
        LC20 = 58,
        LC21 = 59,
        LC22 = 60,
        LC3 = 61,
        LC4 = 62,
        LC5 = 63,
        LC6 = 64,
        LC7 = 65,
        LC8 = 66,
        LC9 = 67,
        NotApplicable = 68,
        OP_Global_Longitudinal_FBPRESS = 69,
        OP_Global_Torsion_HOG = 70,
        OP_Global_Torsion_SAG = 71,
        OP_Global_Transverse_HRBPRESS_AFT = 72,
        OP_Global_Transverse_HRBPRESS_FWD = 73,
        OP_MidHoldingAsymmetric_HOG = 74,
        OP_MidHoldingSymmetric_HOG = 75,
        OP_MidRoll_FBPRESS_PS = 76,
        OP_MidRoll_FBPRESS_SP = 77,
        OP_MidRoughwater_HOG = 78,
        OP_Sagging = 79,
        OP_Yaw_HRBPRESS_PS = 80,
        OP_Yaw_HRBPRESS_SP = 81,
        PN_VBM_LLS = 82,
        PN_VBM_OWS = 83,
        PV_RULE_EXTERNAL_PRESSURE = 84,
        PV_VBM_MAX_HOG = 85,
        PV_VBM_MAX_SAG = 86,
        PV_VBM_MIN_HOG = 87,
        PV_VBM_MIN_SAG = 88,
        SLC14 = 89,
        SLC15 = 90,
        STILLWATER_COND = 91,
        Sb = 92,
        SeaGoing_ExtHOG_AHTSensor_TW = 93,
        SeaGoing_ExtHOG_ANC_TW = 94,
        SeaGoing_ExtSAG_AHTSensor_TW = 95,
        SeaGoing_ExtSAG_ANC_TW = 96,
        SeaGoing_MaxBeam_Globalent = 97,
        SeaGoing_MaxHead_ANC = 98,
        SeaGoing_MaxHead_Globalent = 99,
        VSLC16 = 100,
        VSLC17 = 101,
        ALL = 102,
        HEADSEA = 103,
    }

    public enum CSRHPosNegSWSFEnum
    {
        Positive = 1,
        Negative = 2
    }

    public enum CSRHSagHogEnum
    {
        Sagging = 1,
        Hogging = 2,
        // the rules calculations plugin (106) defaults its IACS wave bending case to neither: no evidence for its code, appended
        upright = 3
    }

    /// <summary>
    /// Shares values with CSRHLoadScenarioEnum for the common scenarios, but 11 and 12 mean
    /// different scenarios here.
    /// </summary>
    public enum HSLCLoadScenarioEnum
    {
        Harbour_SD = 5,
        ExtremeSea_SD = 2,
        Sloshing_SL = 8,
        Flooding_SD = 6,
        BowImpact_I = 10,
        BottomSlamming_I = 9,
        WetDeckSlamming_I = 11,
        PitchSlamming_I = 12,
        // Names the prescriptive model (128) uses; no evidence for their codes: appended.
        Baseline = 0,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        II = 13,
        V = 14,
        Acceleration = 15,
        All = 16,
        Analysed_125_degAngle = 17,
        MCFO = 18,
        POT = 19,
    }

    public enum RUNAVLoadScenarioEnum
    {
        Harbour_SD = 5,
        ExtremeSea_SD = 2,
        Sloshing_SL = 8,
        Flooding_SD = 6,
        BowImpact_I = 10,
        BottomSlamming_I = 9,
        WetDeckSlamming_I = 11,
        PitchSlamming_I = 12
    }

    public enum HSLCLoadCaseEnum
    {
        SEA = 1,
        Static = 23,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        I = 24,
        III_IV = 25,
    }

    public enum RUNAVLoadCaseEnum
    {
        SEA = 1,
        Static = 23
    }

    public enum HSLCPosNegSWSFEnum
    {
        Positive = 1,
        Negative = 2
    }

    public enum HSLCSagHogCreHolEnum
    {
        Sagging = 1,
        Hogging = 2,
        Crest = 3,
        Hollow = 4
    }

    public enum RUNAVSagHogCreHolEnum
    {
        Sagging = 1,
        Hogging = 2,
        Crest = 3,
        Hollow = 4
    }

    public enum MaxLoadComponentEnum
    {
        None = 1,
        Pressure = 2,
        VerticalBM = 3,
        VerticalAcc = 4,
        PressureAndVBM = 5,
        VerticalAccAndVBM = 6,
        P2 = 7,
        P2AndVerticalAcc = 8,
        P2AndVerticalAccAndVBM = 9,
        // Names the rule calculator's PSM grillage check (155) uses; no evidence for their codes: appended.
        MaxLateralLoad = 10,
        MaxVertLoad = 11,
        MaxLateralAndVertLoad = 12,
        MaxVBMsag = 13,
        MaxVBMsagAndShearFu = 14,
        MaxLateralLoadShipSideOptimized = 15,
        MaxLatLoadQuayOptimized = 16,
        MaxLateralLoadMidShipOptimized = 17
    }

    public enum DeltaPCalculationEnum
    {
        P1minusP2 = 1,
        MaxP1P2 = 2
    }

    public enum PressureSideEnum
    {
        Current = 1,
        Adjacent = 2,
        Combined = 3,
        CombinedCurRed = 4,
        CombinedAdjRed = 5,
    }

    public enum WeldingType
    {
        DoubleContinuous = 0,
        IntermOrChain = 1,
        Partial = 2
    }

    /// <summary>
    /// Values 2 and 3 are unused; keep the existing numbers when adding members.
    /// </summary>
    public enum WhichAcceptanceCriteriaEnum
    {
        AllOtherShips = 0,
        ContainerWithS11AndRuleEq201907 = 1,
        ContainerWithS11AndRuleGt202006 = 4,
        BulkShipWithHeavyCargoRuleGt202006 = 5,
        BulkShipWithOreCargoRuleGt202006 = 6
    }
    /// <summary>
    /// Application of a static flooding condition (CLoadCondition.mApplication): null or 0 is
    /// general flooding, 1 transverse bulkhead flooding, as the RUNAV flooding lists read it.
    /// </summary>
    public enum StaticFloodingConditionApplication
    {
        Standard = 0,
        TransverseBhd = 1
    }

    /// <summary>
    /// RUNAV load case groups, compared with CLoadCondition.mType.
    /// </summary>
    public enum RUNAVLoadCaseGroupEnum
    {
        RULoadCase_FloodingGroup = GALDALOR.Nauticus.Hull.CsisModel.Enums.LoadConditionTypeEnum.RUNAVFlooding
    }

    /// <summary>
    /// RUNAV loading types, compared with CLoadCondition.mLoadingType; no evidence for the codes.
    /// </summary>
    public enum RUNAVLoadingTypeEnum
    {
        DryFullHold = 1,
        DryLightHold = 2
    }

    /// <summary>
    /// Analysis type of a loading condition (CLoadCondition.mAnalysisType); no evidence for the codes.
    /// </summary>
    public enum LoadingAnalysisTypeEnum
    {
        Undefined = 0,
        AccidentalOrFlooding = 1
    }
}
