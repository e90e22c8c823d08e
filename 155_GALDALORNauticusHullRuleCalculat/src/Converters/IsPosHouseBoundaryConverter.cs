using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Converters
{
    /// <summary>
    /// Flags the deckhouse boundary walls (front, side and aft bulkheads), whose rule pressures need the deckhouse
    /// breadth b1 and the ship breadth B1 at the position.
    /// </summary>
    public class IsPosHouseBoundaryConverter
    {
        public static bool Convert(int val) => val == (int)MEnumLevel1.HOUSE_FRONT || val == (int)MEnumLevel1.HOUSE_SIDE || val == (int)MEnumLevel1.HOUSE_AFT;
    }
}
