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
        // The closing card: IEND with four zero fields, as the FEM readers expect the last line.
        return GALDALOR.Sesam.Commons.IO.Formatters.Card(CardName);
    }
}
