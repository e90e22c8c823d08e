/*
 * Lists the bilge keel choices held by WadamAnalysis.BilgeKeelMethod, which defaults to None.
 */
namespace GALDALOR.HydroD.Analysis.Wadam;

public enum BilgeKeelMethod
{
    None,
    Exclude,
    Ref,
    RNG
}
