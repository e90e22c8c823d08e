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
        OSTP = 8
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
        OST2S = 17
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
        Baseline = 0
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
        Unknown
    }

    public enum CSRHPosNegSWSFEnum
    {
        Positive = 1,
        Negative = 2
    }

    public enum CSRHSagHogEnum
    {
        Sagging = 1,
        Hogging = 2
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
        Baseline = 0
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
        Static = 23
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
        P2AndVerticalAccAndVBM = 9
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
