
namespace GALDALOR.Nauticus.Hull.Basis
{
    public enum CompartmentEnvironmentTypeEnum
    {
        /// <summary>
        /// The shortText attribute gives the text shown for each member.
        /// </summary>
        [shortText("Corrosive")]
        Corrosive = 0,
        [shortText("Non-corrosive")]
        NonCorrosive = 1,
        [shortText("Mixed")]
        Mixed = 2,

        // Names the hull model uses; no evidence for their codes: appended.
        Ballast = 3,
        Cargo = 4,
        Void = 5
    }

    public enum CompartmentProtectionPeriodTypeEnum
    {
        /// <summary>
        /// Numbers are assigned, not in sequence. User is 4 and FiveYears is 7, so converting by
        /// list position gives the wrong member.
        /// </summary>
        Uncoated = 0,
        TenYears = 2,
        TventyYears = 5,
        ThirtyYears = 6,
        FiveYears = 7,
        User = 4,

        // Names the hull model uses; no evidence for their codes: appended.
        DesignPrimarilyConsidered = 8,
        Long = 9,
        Medium = 10,
        None = 11,
        Short = 12,
        UserSpecified = 13
    }

    public enum CompartmentPosCodeEnum 
    {
        /// <summary>
        /// These codes reuse the numbers of the matching CompartmentTypeEnum members, for example
        /// WingTank 2 and PipeTunnel 104.
        /// </summary>
        Undefined = 0,
        CentreTank = 1,
        WingTank = 2,
        DBTank = 4,
        DSTank = 13,
        DBDSTank = 12,
        HopperTank = 5,
        TopWingTank = 6,
        PeakTank = 7,
        LStoolTankLbhd = 14,
        UStoolTankLbhd = 15,
        LStoolTankTbhd = 16,
        UStoolTankTbhd = 17,        
        VoidSpace = 100,
        OtherTank = 11,
        PipeTunnel = 104

    };

    public enum CompartmentTypeEnum
    {
        /// <summary>
        /// Tank types stay below 100. Non-tank spaces start at 100.
        /// </summary>
        Undefined = 0,
        CentreTank = 1,
        WingTank = 2,
        CargoTank = 3,
        DBTank = 4,
        HopperTank = 5,
        TopWingTank = 6,
        PeakTank = 7,
        CargoHold = 8,
        BulkCargoHold = 9,
        BulkCargoLiquidHold = 10,
        OtherTank = 11,
        DBDSTank = 12,
        DSTank = 13,
        LStoolTankLbhd = 14,
        UStoolTankLbhd = 15,
        LStoolTankTbhd = 16,
        UStoolTankTbhd = 17,
        BulcCargoWBHold = 18,
        FuelOilTank = 19,
        HeavyFuelOilTank = 20,
        FreshWaterTank = 21,
        LubeOilTank = 22,
        DeepTank = 23,

        VoidSpace = 100,
        DrySpace = 101,
        Cofferdam = 102,
        PeakDry = 103,
        PipeTunnel = 104,
        MachinerySpace = 105,
        // No evidence for these codes: appended after MachinerySpace.
        WeatherDeckArea = 106,
        HoldArea = 107,
        // Kinds the cross-section compartments are sorted into (tank, hold, oil tank, liquid cargo hold); no copy holds them, numbered from 200.
        TANK = 200,
        HOLD = 201,
        OIL_TANK = 202,
        LIQUID_CARGO_HOLD = 203,

    }
}
