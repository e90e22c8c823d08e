using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Firing state of one cylinder; the descriptions are the texts of Utility.FiringStatus that
    /// CylinderFiringStatus stores, in the same order.
    /// </summary>
    public enum FiringStatusEnum
    {
        [Description("Normal firing")]
        NormalFiring,
        [Description("Only compression")]
        CutOffInlet,
        [Description("Exhaust valve open")]
        CutOffExhaust,
        [Description("Piston removed")]
        CutOffInletExhaust,
        [Description("Partial firing")]
        Partial,
        [Description("Misfiring lookup")]
        MisfiringLookup,
        [Description("Misfiring given")]
        MisfiringGiven,
        [Description("Misfiring lookup and given")]
        MisfiringLookupAndGiven,
        [Description("Not fired")]
        NotFired
    }

    /// <summary>
    /// Firing state of a load case as a whole; the descriptions are the texts of
    /// Utility.FiringStatusDescription that LoadCase.FiringStatus stores.
    /// </summary>
    public enum FiringStatusDescriptionEnum
    {
        [Description("NormalFiring...")]
        Normal,
        [Description("MisFiring...")]
        Misfiring,
        [Description("PartialFiring...")]
        PartiallyFired,
        [Description("FindWorstMisfiring...")]
        Find_Worst_Misfiring,
        [Description("ForSterntubeLube...")]
        For_Sterntube_Lube
    }
}
