using System.Runtime.CompilerServices;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class HYDWAVE
{
    /// <summary>
    /// Card name for the wave input block.
    /// </summary>
    public static readonly string CardName = "HYDWAVE";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits)
    {
        // Returns null, so no wave block text is produced.
        return null;
    }
}
