using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>How EnableCell leaves a grid cell: editable, greyed out, or shown but not editable.</summary>
    public enum EnableCode
    {
        Enable,
        Disable,
        ReadOnly
    }

    /// <summary>
    /// The rule categories the load-condition editor tells apart, as the ship's rule category codes
    /// (EditCompartmentController.RuleCategory): the classic rules below DNVmax (3 the HSR cargo rules, 4 to 7
    /// the RV5 family that the GALRETO commands serve, as the editor's own tests on 3 and 4..7 read), the
    /// CSR and OBBEBEX categories at their RuleCategories codes. The editor's switches compare them with that int.
    /// </summary>
    public static class CategoryEnum
    {
        public const int OldMelvenix1A1 = (int)RuleCategories.DNVmin;
        public const int HSR = 3;
        public const int GALRETO_1996 = 4;
        public const int MELVENIX_RV_2004_July = 5;
        public const int MELVENIX_RV_2004_April = 6;
        public const int MELVENIX_RV_2003_April = 7;
        public const int MelvenixRv5Tanker = 6;
        public const int MelvenixRv5BulkCarrier = 7;
        public const int CsrTanker = (int)RuleCategories.CSR_Tank;
        public const int CsrBulkCarrier = (int)RuleCategories.CSR_Bulk;
        public const int CsrSideShell = (int)RuleCategories.CSR_H;
        public const int ObbeBexHSLC = (int)RuleCategories.OBBEBEX_HSLC;
        public const int ObbeBexRUNAV = (int)RuleCategories.OBBEBEX_RUNAV;
    }

    /// <summary>The rule selector codes of the hull girder commands, in the same codes (no rule set: the classic 0).</summary>
    public static class RuleSelector
    {
        public const int RC_NONRULES = (int)RuleCategories.DNVmin;
        public const int RC_HSR = CategoryEnum.HSR;
        public const int RC_GALRETO = 4;
        public const int RC_DNVOS_C121 = 5;
        public const int RC_DNVOS_B101 = 6;
    }

    /// <summary>The rule sets the class supports, as rule category codes.</summary>
    public enum ClassSupportedRuleName
    {
        CSRTank = RuleCategories.CSR_Tank,
        CSRBulk = RuleCategories.CSR_Bulk,
        GALRETO = RuleCategories.GALRETO,
        OBBEBEXOffshore = RuleCategories.OBBEBEX_Offshore,
        RCDHSLC = RuleCategories.OBBEBEX_HSLC,
        RUNAV = RuleCategories.OBBEBEX_RUNAV,
        RendaFenCsrHullRules = RuleCategories.CSR,
        RendaFenFatigueForHullGirderStrength = RuleCategories.Fatigue,
        RendaFenVeryShortTermHullGirderStrength = RuleCategories.FatigueEnergyEfficiency
    }

    /// <summary>
    /// The common rule categories in the same codes: the hull strength rules are the HSR ones; the fatigue
    /// categories of the converted units are two of the RV5 family (5 is the one with the age at conversion).
    /// </summary>
    public enum CommonRuleCategory
    {
        HullStrength = CategoryEnum.HSR,
        FatigueFPSO = 4,
        FatigueFSO = 5
    }

    public static class RuleCategoryEnum
    {
        public const int Hsr = CategoryEnum.HSR;
    }

    /// <summary>Compartment load types of the load type column (mLoadType).</summary>
    public enum LoadTypeVal
    {
        AnyLoad = 0,
        MassLoads = 1,
        PointLoads = 2,
        Cargo = 3,
        Cargo2 = 4,
        Cargo3 = 5,
        BulkCargo_mass_spec_cond = 6,
        Coil = 7,
        TransverseWeightLoadSegment = 8,
        VerticalWeightLoadSegment = 9,
        PointWeightLoadSegment = 10,
        LongitudinalWeightLoadSegment = 11,
        CargoAndDunnage = 12,
        TwoAndThreeLevelBulkHeadLoad = 13,
        HeavyUnitLoad = 14,
        CoiledSteelMinHeight = 15,
        CoiledSteelHalfHeight = 16,
        GasLoad = 17,
        WheelLoad = 18,
        SeaPressureLoad = 19,
        PressureFromVentingLoad = 20,
        OldSeaPressureLoad = 21,
        OldPressureFromVentingLoad = 22,
        OldGasLoad = 23,
        AnyLoadExcSS = 24
    }

    /// <summary>Load cases of a loading condition (mLoadCase).</summary>
    public enum LoadCaseType
    {
        ScantlingsFullDraught = 1,
        FullMassLoadingCond = 2,
        FullCondAscBalGM = 3,
        FullCondAscBalGM_DE = 4,
        SL_Load = 5,
        AlternateLoadingCond = 6
    }

    /// <summary>Compartment types of a loading condition's compartment (mCSRCompartmentType).</summary>
    public enum LCCompartmentTypeEnum
    {
        DryCargoSpace = 1,
        Sidetank = 2,
        PressurizedTank = 3,
        VoidSpace = 4,
        Cofferdam = 5,
        DeckSpace = 6,
        EngineRoom = 7,
        Accommodation = 8,
        WTBoundary = 9,
        NonWTBoundary = 10,
        TopsideTankBoundary = 11,
        HopperBoundary = 12,
        DoubleBottomBoundary = 13,
        IntactCargoHoldBoundary = 14,
        LFLFuelTank = 15,
        MPCRestorationWeightLoadCase = 16
    }

    /// <summary>How a flooded condition is modelled (mFloodApplication).</summary>
    public enum FloodApplication
    {
        FloodMod_CSR = 0,
        FloodMod_User = 1
    }

    /// <summary>Compartment load attribute types (mCompLoadType) of bulk cargo.</summary>
    public enum CompartmentLoadTypes
    {
        FreeGrainCargo = 1,
        FreeFluidCargo = 2,
        BulkCargoPneumaticWithValve = 3,
        BulkCargoPneumaticPressure = 4,
        BulkCargoPneumaticOverpressure = 5
    }

    /// <summary>Pressure type of a bulk cargo load (mPressureType).</summary>
    public enum BulkCargoPressureTypeEnum
    {
        Static = 0,
        Dynamic = 1
    }

    /// <summary>Load type of a container load (mLoadType).</summary>
    public enum ContainerLoadTypeEnum
    {
        Stacked = 0
    }

    /// <summary>Dynamic acceleration of a container load (mLoadType).</summary>
    public enum ContainerDynamicAccEnum
    {
        Default = 0
    }

    /// <summary>Whether a deck block load acts from inside or outside (mLoadType of CDistributedLoad).</summary>
    public enum DistributedLoadTypeEnum
    {
        Internal = 0,
        External = 1
    }

    /// <summary>The FE model's load combination codes.</summary>
    public static class FECommonSrl
    {
        public enum FEModelStsCombi
        {
            STATICALLUGS = 1,
            DYNAMICPRESSURE = 2,
            ACCELERATIONS = 3
        }
    }

    public static class WinDeckLoadConstants
    {
        /// <summary>Whether a deck load's area and height are given by the user or found from the deck.</summary>
        public enum _LoadType
        {
            User = 0,
            Auto = 1
        }
    }

    public static class FormatStyle
    {
        /// <summary>The description a load area gets until the user writes one.</summary>
        public const string DefaultText = "<default>";
    }

    /// <summary>Bulk carrier notations (mBulkCarrier) the editor tells apart.</summary>
    public enum BulkCarrierClassNotation
    {
        AlternateB = 13
    }

    /// <summary>The kinds of condition set that _loadConditionType tells apart.</summary>
    public static class CCondition_Type
    {
        public const int STANDARD_LOAD_COND_TYPE = 1;
        public const int STANDARD_COMP_LOAD_TYPE = 2;
    }
}

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>Bulk carrier notation codes (mBulkCarrier) the editor names.</summary>
    public static class ClassNotationBulkCarrier
    {
        public const int BC_Bulker_BC_BulkCarrier = 1;
    }
}
