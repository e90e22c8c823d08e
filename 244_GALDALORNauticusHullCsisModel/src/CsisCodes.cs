using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    // Integer codes that the stored data sets hold and that the migration and classification code
    // compares against. Where a value is taken from another enum of this part, the member says so;
    // members marked "no evidence" have no source in the tree and are numbered in declaration
    // order from 0 (skipping values the set's other members hold), or, where the codes share a
    // field with an existing enum, take the next free code after that enum's last one.

    /// <summary>Rule categories as stored in mRuleCategory (see RuleCategories, h_rmanif.RuleCategory).</summary>
    internal static class RuleCategory
    {
        internal const int RendaFen = (int)h_rmanif.RuleCategory.RENDAFEN;
        internal const int CSRTankers = (int)RuleCategories.CSR_Tank;
        internal const int CSRBulkCarriers = (int)RuleCategories.CSR_Bulk;
    }

    internal enum CSRRuleGroupsCategories
    {
        oilTankers = RuleCategories.CSR_Tank,
        bulk = RuleCategories.CSR_Bulk,
        hightDensity = RuleCategories.CSR_H,
    }

    internal enum OBBEBEXRuleGroupsCategories
    {
        offshore = RuleCategories.OBBEBEX_Offshore,
        HSLC = RuleCategories.OBBEBEX_HSLC,
        RUNAV = RuleCategories.OBBEBEX_RUNAV,
        RUYACHT = RuleCategories.OBBEBEX_RUYACHT,
    }

    /// <summary>Tanker codes as stored in mTanker (see Tankers.Types).</summary>
    internal enum CSRTankerType
    {
        OilTanker = Tankers.Types.Oil,
    }

    /// <summary>Load condition types as stored in mType (see LoadConditionTypeEnum).</summary>
    internal static class LoadConditionAttrType
    {
        internal const int TYPE_LOADCONDITION_MELVENIX = (int)LoadConditionTypeEnum.General;
        internal const int TYPE_LOADCONDITION_TANK = (int)LoadConditionTypeEnum.CSRTank;
        internal const int TYPE_LOADCONDITION_TANK_FE = (int)LoadConditionTypeEnum.CSRTankFEA;
        internal const int TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING = (int)LoadConditionTypeEnum.CSRBulkFEA;
        internal const int TYPE_LOADCONDITION_FE_CSR_BULK_SEAGOING_FATIGUE = (int)LoadConditionTypeEnum.CSRBulkFatigue;
        internal const int TYPE_LOADCONDITION_MELVENIX_FE = (int)LoadConditionTypeEnum.MELVENIX1A1FEA;
        internal const int TYPE_LOADCONDITION_MELVENIX_DYNAMICS = (int)LoadConditionTypeEnum.MELVENIX1A1Prescriptive;
    }

    /// <summary>Data version written to new load conditions (mDataVersion 2 elsewhere in the tree).</summary>
    internal static class LoadConditionAttr
    {
        internal const int VERSION_200 = 2;
    }

    /// <summary>Stability analysis types compared with mType. No evidence: numbered from 0.</summary>
    internal static class MStableAnalysisType
    {
        internal const int STABILITY = 0;
        internal const int INTACT = 1;
    }

    /// <summary>Old CSR bulk compartment load rule codes (mRuleCode).</summary>
    internal static class BulkLoadType
    {
        // No evidence for FULL, WELLDEC, BALLAST, MH: numbered from 0. HB1 is 5 after the
        // comment "get compload rule 5 i.e highest hb1" in MigrateCompAndLoadsDSF.
        internal const int FULL = 0;
        internal const int WELLDEC = 1;
        internal const int BALLAST = 2;
        internal const int MH = 3;
        internal const int HB1 = 5;
    }

    /// <summary>Bulk carrier notation as read by GetClassNotationBulkCarraier. No evidence: numbered from 0.</summary>
    internal static class ClassNotationBulkCarrier
    {
        internal const int NOT_CLASSIFIED_BC_10_0 = 0;
        internal const int CLASSIFIED_BC_COMPLIMENTARY_10_0 = 1;
    }

    /// <summary>New compartment load types (mCompLoadType, see CompLoadTypeEnum).</summary>
    internal static class CompartmentLoadType
    {
        internal const int CARGO = (int)CompLoadTypeEnum.Bulk;
        internal const int WB = (int)CompLoadTypeEnum.WB;
        // No evidence: next free code after CompLoadTypeEnum.BCLIQ1 (56) and Heavy_Ballast (57).
        internal const int CARGO_BALLAST = 58;
    }

    /// <summary>MELVENIX compartment load types (mCompLoadType, see CompLoadTypeEnum).</summary>
    internal static class CompartmentLoadTypeMELVENIX
    {
        internal const int Empty = (int)CompLoadTypeEnum.EmptyHold;
        internal const int HFO = (int)CompLoadTypeEnum.HeavyFuelOil;
        // No evidence: next free code after CompLoadTypeEnum.BCLIQ1 (56).
        internal const int Heavy_Ballast = 57;
    }

    /// <summary>CSR compartment types written for MELVENIX ships (mCSRCompartmentType, see CSRCompartmentTypeEnum).</summary>
    internal static class CompartmentTypeMELVENIX
    {
        internal const int FuleOilTank = (int)CSRCompartmentTypeEnum.FuelOilTank;
        internal const int Engine = (int)CSRCompartmentTypeEnum.MachinerySpace;
        internal const int CargoHold = (int)CSRCompartmentTypeEnum.CargoHold;
        // No evidence: next free codes after CSRCompartmentTypeEnum.SeaChest (27).
        internal const int WeatherDeckArea = 28;
        internal const int CargoContainment = 29;
        internal const int FuelOilHFOTank = 30;
    }

    /// <summary>Compartment vessel area (mVesselArea, see VesselAreaEnum).</summary>
    internal static class CompartmentLocationMELVENIX
    {
        internal const int VesselAreaEngineSpace = (int)VesselAreaEnum.MachinerySpace;
    }

    /// <summary>Panel sides in CPanel.mSide; bottom 3 and top 4 as in GetCompartmentByPanels.</summary>
    internal enum CompartmentSide
    {
        Bottom = 3,
        Top = 4,
    }

    /// <summary>Compartment load type of a container stowage load (see CompLoadTypeEnum.ContainerLoad).</summary>
    internal enum eCompLoadBasedOn
    {
        STOW = CompLoadTypeEnum.ContainerLoad,
    }
}

namespace GALDALOR.Nauticus.Hull.CsisModel.ShipDataDSF
{
    /// <summary>HSLC restricted service codes in mHSLCServiceCode (see HSLCRestrictedServiceTypes).</summary>
    public enum OBBEBEX_HSLC_R
    {
        R0 = 10, R1 = 11, R2 = 12, R3 = 13, R4 = 14, R5 = 15, R6 = 16,
    }

    /// <summary>RUNAV restricted service codes in mRUNAVServiceCode (see RUNAVRestrictedServiceTypes).</summary>
    public enum OBBEBEX_RUNAV_R
    {
        R0 = 10, R1 = 11, R2 = 12, R3 = 13, R4 = 14, RE = 17,
    }

    /// <summary>RUYACHT restricted service codes in mRUYACHTServiceCode (see RUYACHTRestrictedServiceTypes).</summary>
    public enum OBBEBEX_RUYACHT_R
    {
        R0 = 10, R1 = 11, R2 = 12, R3 = 13, RE = 17,
    }

    /// <summary>HSLC craft notations in mNotationsHSLC (see Enums.NotationsHSLC).</summary>
    public enum OBBEBEX_NotationsHSLC
    {
        PatrolS = Enums.NotationsHSLC.PatrolS,
        PatrolM = Enums.NotationsHSLC.PatrolM,
    }

    /// <summary>Rule editions in mRuleEdition, stored as yyyymm.</summary>
    public enum RuleEdition
    {
        ED202407 = 202407,
    }
}

namespace GALDALOR.Nauticus.Hull.CsisModel.Vessel
{
    /// <summary>
    /// Ice class codes in mIceCode: 1 to 7 are the ice classes, 8 and up the polar classes
    /// (LsmReqCalc.IsPolarIceClass reads mIceCode >= 8).
    /// </summary>
    internal enum IceClassPAX1
    {
        Ice01PC01 = 1, Ice02PC02, Ice03PC03, Ice04PC04, Ice05PC05, Ice06PC06, Ice07PC07,
        PC01, PC02, PC03, PC04, PC05, PC06, PC07,
    }

    /// <summary>
    /// Bulk carrier codes above GreenNotations are the 2003 notations (h_rmanif.BulkTypes, from 11).
    /// </summary>
    internal enum ClassNotationsBulkEdition
    {
        GreenNotations = 10,
    }

    /// <summary>Codes above Unspecified are the notations before 2003 (h_rmanif.BulkTypes_Before2003, 1 to 4).</summary>
    internal enum ClassNotatationsBulkBeforeWeb
    {
        Unspecified = 0,
    }
}
