namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Compartment type enum
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("CSRCompartmentTypeEnum", "object", false, "Compartment types for HSR")]
    public enum CSRCompartmentTypeEnum
    {
        /// <summary>
        /// Every value is explicit. This type is exposed through the rule interface, so existing
        /// numbers must keep their meaning.
        /// </summary>
        Undefined = 0,
        BallastWaterTank = 1,
        DryBulkCargoHold = 2,
        OilCargoTank = 3,
        FuelOilTank = 4,
        FreshWaterTank = 5,
        VoidSpace = 6,
        DrySpace = 7,
        PipeTunnel = 8, /* Pipe duct keel, Scantlings 4.1.1-k */
        LubricationOilTank = 9,
        MachinerySpace = 10,
        External = 11,
        CellularContainerHold = 12,
        ChainLocker = 13,
        Accommodation = 14,  /*accommocation bead*/
        LiquidChemicalsTank = 15,
        LiquefiedGasTank = 16,
        BrineTank = 17, 
        UreaTank = 18,
        RSWTank = 19, /* Salt water tank in Cargo refrigeration/salt water machinery spaces */
        CargoHold = 20,
        SpaceContainingIdependentCargoTanks = 21,
        BilgeTank = 22,
        DrainStorageTank = 23,
        IndependentLiquefiedGasTank = 24,       
        //Not always relevant, can be used by the apps if needed
        MudTank = 25,
        Moonpool = 26,
        SeaChest = 27,
        // Hatch space the cross-section commands name; appended.
        Hatch = 28,

        // Names the hull model uses; no evidence for their codes: appended. Aliases join names callers use for existing members.
        AftPeak = 29,
        Ballast = BallastWaterTank,
        BallastWaterCargoHeavyOilTank = 30,
        BallastWaterCargoHoldBulkCarrier = 31,
        BallastWaterCargoHoldOreCarrier = 32,
        BallastWaterCargoOilTank = 33,
        BallastWaterLiquidCargoTank = 34,
        BallastWaterLiquidMudCargoTank = 35,
        Bunker = 36,
        BunkerHold = 37,
        Cargo = CargoHold,
        CargoHeavyOilTank = 38,
        CargoHoldBulkCarrier = 39,
        CargoHoldOreCarrier = 40,
        CargoOilTank = 41,
        Cofferdam = 42,
        ConventionalCargoHold = 43,
        DoubleBecket = 44,
        DoubleBottom = 45,
        DoubleBottomPassage = 46,
        DoubleSide = 47,
        DoubleSidePassage = 48,
        DryCargoHold = 49,
        EngineRoom = MachinerySpace,
        Exterior = External,
        Floodable = 50,
        ForePeak = 51,
        ForepeakTank = 52,
        FuelOilBarrel = 53,
        General_Compartment = 54,
        HFOBarrel = 55,
        Hold_Space = 56,
        LiquefiedGasBallastWaterTank = 57,
        LiquefiedGasFuelOilTank = 58,
        LiquefiedGasTankForRefrigeration = 59,
        LiquefiedGasTankForStorage = 60,
        LiquefiedGasTankForTreating = 61,
        LiquidCargoTank = 62,
        LiquidMudCargoTank = 63,
        LoadedHold = 64,
        MoonPool = Moonpool,
        ParallelBody = 65,
        PeakTank = 66,
        Seachest = SeaChest,
        SecondaryBarrier = 67,
        TopSiteTank = 68,
        TrimmingTank = 69,
        WaterInHold = 70,
        WingBallast = 71
    };
}
