namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Values are given explicitly so the numbers stay fixed if they are stored or compared as
    /// integers; append new kinds without renumbering.
    /// </summary>
    public enum ShaftObjectType
    {
        Undefined                       = 0,
        Shaft                           = 1,
        Flange                          = 2,
        Bearing                         = 3,
        Propeller                       = 4,
        Nozzle                          = 5,
        ShrinkFit                       = 6,
        Jack                            = 7,
        VerticalPointLoad               = 8,
        VerticalBendingMoment           = 9,
        HorizontalPointLoad             = 10,
        HorizontalBendingMoment         = 11,
        DistributedLoad                 = 12,
        Support                         = 13,
        Joint                           = 14,
        Spacerring                      = 15,
        BearingGroup                    = 16,
        /// <summary>
        /// Marks drawn items that take no part in selection.
        /// </summary>
        UnselectableObject              = 17,
        MeasureLine                     = 18
    }

    /// <summary>
    /// No explicit values, so the order sets the numbers: High is 0 and Low is 2.
    /// </summary>
    public enum PropellerSkew
    {
        High,
        Medium,
        Low
    }

    /// <summary>
    /// Limits what clicking can select; Everything, with value 0, is the default for a new view.
    /// </summary>
    public enum SelectFilterMode
    {
        Everything      = 0,
        OnlyBearings    = 1,
        OnlyShafts      = 2
    }
}
