using System.Runtime.CompilerServices;
namespace GALDALOR.HydroD.Analysis.Wadam;

public class IWADAM
{
    /// <summary>
    /// Card name for the opening block of the input.
    /// </summary>
    public static readonly string CardName = "IWADAM";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock()
    {
        // The opening card carries no data: one line of zeros.
        return GALDALOR.Sesam.Commons.IO.Formatters.Card(CardName);
    }
}
