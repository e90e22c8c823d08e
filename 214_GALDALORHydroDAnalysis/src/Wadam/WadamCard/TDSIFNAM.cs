using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis.Wadam.WadamCard;

/// <summary>
/// Builds a TDSIFNAM card block numbered from the caller's counter.
/// </summary>
public class TDSIFNAM
{
    public static readonly string CardName = nameof(TDSIFNAM);

    /// <summary>
    /// The number is passed by reference so the caller's counter can carry across successive cards.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static string GetCardBlock(ref int tdSifNamNo)
    {
        // The super-element file of this number (T<number>.FEM); the counter moves on to the next card.
        var card = GALDALOR.Sesam.Commons.IO.Formatters.NameCard(CardName, tdSifNamNo, "T" + tdSifNamNo + ".FEM");
        tdSifNamNo++;
        return card;
    }
}
