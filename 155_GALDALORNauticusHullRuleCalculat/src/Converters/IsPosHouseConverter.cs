using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Converters
{
    /// <summary>
    /// Flags the deckhouse positions (front, side and aft bulkheads, decks and top of a deckhouse), where the rule
    /// pressures need the tier.
    /// </summary>
    public class IsPosHouseConverter
    {
        public static bool Convert(int val) => val >= (int)MEnumLevel1.HOUSE_FRONT && val <= (int)MEnumLevel1.HOUSE_TOP;
    }
}
