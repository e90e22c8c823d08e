/*
 * Names the three analysis kinds: basic, open shaft and jacking.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal enum AlignmentAnalysisType
    {
        Basic,
        OpenShaft,
        Jacking
    }
}
