using System.Runtime.CompilerServices;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class MultibodyStiffness
{
    /// <summary>
    /// Card name for the multibody stiffness block.
    /// </summary>
    public static readonly string CardName = "MultibodyStiffness";
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis)
    {
        // Returns null, so no stiffness text is produced.
        return null;
    }
}
