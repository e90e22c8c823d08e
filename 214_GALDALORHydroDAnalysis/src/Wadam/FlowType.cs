/*
 * Lists flow choices for WadamAnalysis.FlowType; values run from zero in declaration order.
 */
namespace GALDALOR.HydroD.Analysis.Wadam;

public enum FlowType
{
    Barotropic,
    BarotropicLead,
    Xcoef,
    XcoefLead,
    XcoefMod,
    Potential,
    PotentialLead,
    PotentialMod
}
