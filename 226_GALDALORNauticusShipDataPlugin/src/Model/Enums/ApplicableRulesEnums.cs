using System.ComponentModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Enums
{
    // The choices of the applicable rules as stored in the vessel's class notations (CVesselClassNotationsAttr).
    // Where the CSIS model keeps the same code under another enum, the values here are its values.

    /// <summary>Rule category (mRuleCategory), numbered as RuleCategories.</summary>
    public enum RuleCategory
    {
        DNVmax = 20,
        CSR_Tank = 30,
        CSR_Bulk = 40,
        CSR_H = 50,
        GALRETO = 60,
        OBBEBEX_Offshore = 70,
        OBBEBEX_HSLC = 80,
        OBBEBEX_RUNAV = 90,
        OBBEBEX_RUYACHT = 100,
        // the categories the libraries plugin (207) tests for fatigue hot spots, numbered on
        CSR = 110,
        FINISHED = 120,
        Rules2018 = 130,
        Rules2020 = 140,
        // ship rules and MTP rules, as the cross-section part panel (269) filters its categories
        ShipRule,
        MTPRule,
        // the main and pre-processing tanker rules and the main container ship rules, for which the application menu (180)
        // turns the transverse bulkhead frame spacing on
        TankerMain,
        TankerPreP,
        ContainershipMain,
        // the yacht rules category the rules calculations plugin (106) accepts beside RUNAV and RUYACHT
        RUYACHTZS,
        // names the FE analysis plugin's exporters (162) use
        JA,
        HighSpeed
    }

    /// <summary>Bulk carrier class notation (mBulkCarrier), coded as EnumClassNotationsBulk; NAN marks no selection.</summary>
    public enum BulkClassNotation
    {
        NAN = -1,
        [Description("None")]
        None = 0,
        [Description("BC-C")]
        BulkcarrierBcC = 11,
        [Description("BC-A")]
        BulkcarrierBcA = 13,
        [Description("BC-B*")]
        BulkcarrierBcBe = 14
    }

    /// <summary>Ice class (mIceCode): code 2 is ICE-E in the ice thickness tables.</summary>
    public enum IceType
    {
        [Description("None")]
        None = 0,
        [Description("Ice(E)")]
        IceE = 2,
        // names the hull geometry figures (176) use
        Ip = 3,
    }

    /// <summary>Corrosion additions after which rules (mCorrosionAdditionType).</summary>
    public enum CorrosionAdditionType
    {
        None,
        MelveNix,
        IACS,
        CSR,
        MELVENIX
    }

    /// <summary>Yacht notation (RUYACHT rules).</summary>
    public enum NotationRUYACHT
    {
        [Description("Motor yacht")]
        MotorYacht,
        [Description("Sailing yacht")]
        SailingYacht,
        [Description("Service")]
        Service
    }

    /// <summary>Craft notation (RUNAV rules).</summary>
    public enum NotationRUNAV
    {
        [Description("Service")]
        Service
    }

    /// <summary>Ship operation (mShipOperationType).</summary>
    public enum ShipOperationType
    {
    }

    /// <summary>Grab loading notation (mGrabLoadingIBx), coded as GrabLoadingIBxTypes.</summary>
    public enum GrabLoadingIBxType
    {
        [Description("")]
        Undefined = 0,
        [Description("IB1")]
        Ib1 = 1,
        [Description("IB2")]
        Ib2 = 2,
        [Description("IB3")]
        Ib3 = 3
    }

    /// <summary>Tank type of gas fuel tanks (mGasFuelTankType).</summary>
    public enum GasFuelTankType
    {
        [Description("Not defined")]
        NotDefined = 0
    }

    /// <summary>BCLIQ category (mBCLIQCategory): 1 is category 1.</summary>
    public enum BcliqCategory
    {
        [Description("Cat. 2")]
        Cat2 = 2
    }

    /// <summary>Hull type of high speed craft (mHSLCHullType), coded as HSLCHullTypeEnums.</summary>
    public enum HSLCHullTypeEnum
    {
        [Description("Mono-hull")]
        Monohull = 0,
        [Description("Catamaran")]
        Catamaran = 1,
        [Description("Wave piercer")]
        WavePiercer = 2,
        [Description("ACV")]
        ACV = 4,
        [Description("Foil assisted hull")]
        FoilAssistedHull = 5,
        [Description("SWATH")]
        SWATH = 6
    }

    /// <summary>Restricted service area of yachts (mRUYACHTServiceCode), coded as HSLCRestrictedServiceTypes.</summary>
    public enum RUYACHTRestrictedServiceType
    {
    }

    /// <summary>Restricted service area of naval craft (mRUNAVServiceCode), coded as HSLCRestrictedServiceTypes.</summary>
    public enum RUNAVRestrictedServiceType
    {
    }

    /// <summary>High speed craft notation (mHSLC).</summary>
    public enum HslcType
    {
    }

    /// <summary>Enhanced strength notation (mES).</summary>
    public enum EnhancedStrengthType
    {
    }

    /// <summary>How the maximum static torsional moment is given (mMaxStaticTorsionalMomentInput).</summary>
    public enum MaxStaticTorsionalMomentInputType
    {
        MSTM_USER_INPUT_MANUAL = 0,
        GiveValue = 1
    }
}
