/*
 * Wraps a ship for rule access; each read of TrvBhds constructs a new TrvBhds from the stored
 * ship, caching nothing.
 */
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("Bulkheads", "object", false, "Bulkheads")]
    public class Bulkheads
    {
        Ship _ship;

        public Bulkheads(Ship ship)
        {
            _ship = ship;
        }

        [RuleInterfaceVisible("TrvBhds", "object", false, "TrvBhds")]
        public TrvBhds TrvBhds { get { return new TrvBhds(_ship); } }
    }
}
