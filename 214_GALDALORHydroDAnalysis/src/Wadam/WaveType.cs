/*
 * Lists the wave kinds for WadamAnalysis.WaveType, which defaults to Wave.
 */
namespace GALDALOR.HydroD.Analysis.Wadam
{
    public enum WaveType
    {
        Wave,
        MorisonWaves
    }
}
