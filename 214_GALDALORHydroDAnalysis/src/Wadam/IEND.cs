using System.Runtime.CompilerServices;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class IEND
{
    /// <summary>
    /// Card name for the block that ends the input.
    /// </summary>
    public static readonly string CardName = "IEND";
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis)
    {
        // Returns null; callers get no end block text.
        return null;
    }
}
