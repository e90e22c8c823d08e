/*
 * Writes the WADAMA3 card from its name alone, passing the formatter no data fields.
 */
using System.Runtime.CompilerServices;
namespace GALDALOR.HydroD.Analysis.Wadam;

public class WADAMA3
{
    public static readonly string CardName = "WADAMA3";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock()
    {
        return GALDALOR.Sesam.Commons.IO.Formatters.Card(CardName);
    }
}
