namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Stiffener type codes of the HSR buckling input, as the window's stiffener selection numbers
    /// them (0 unstiffened, 2 bulb, 5 girder modelled as a plate, 7 L3, 8 U-profile).
    /// </summary>
    public enum HsrStiffenerType
    {
        SI_Undef = 0,
        SI_BulbProfileIdealized = 2,
        SI_BuckledFlat = 5,
        SI_Girder = 7,
        SI_UType = 8
    }

    /// <summary>
    /// Structure type codes as the window sets them (3 is general or other).
    /// </summary>
    public enum HsrStructureType
    {
        SingleSideStiffeners = 1,
        TransversallyStiffenedPanel = 2
    }

    /// <summary>
    /// Plate edge codes, the same as IPlanePlateBuckling's free, hinged and clamped edges.
    /// </summary>
    public enum HsrBoundaryConditions
    {
        Free = 1,
        Supported = 2,
        Fixed = 3
    }

    /// <summary>
    /// Stiffener end codes, the same as IStiffenerBuckling's Simply, SimplyFixed and FixedFixed.
    /// </summary>
    public enum HsrEndConstraint
    {
        BothLowerBracketsRemoved = 1,
        SimplySupported = 2,
        Clamped = 3
    }

    /// <summary>
    /// PSM opening option codes as the window sets them (3 and 4: opening not modelled, without and
    /// with edge reinforcement).
    /// </summary>
    public enum HsrHoleOpening
    {
        WithinSpaceToPrev = 3,
        WithinSpaceToNext = 4,
        WithinSpaceOnSimplySupported = 4
    }
}
