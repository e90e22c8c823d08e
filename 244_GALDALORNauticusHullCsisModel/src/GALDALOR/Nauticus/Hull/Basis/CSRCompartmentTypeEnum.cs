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
        Hatch = 28
    };
}
