/*
 * Pairs an ice belt region with its border points, and gathers such pairings in a list-like
 * collection with no added rules.
 */
using System.Collections.ObjectModel;

namespace GALDALOR.ShipRules.Common
{
    public class IceRegionBorder
    {
        public IceBeltRegion Region { get; set; }
        public IceRegionPointCollection BorderPoints { get; set; }

        public IceRegionBorder(IceBeltRegion region, IceRegionPointCollection border)
        {
            Region = region;
            BorderPoints = border;
        }
    }

    /// <summary>
    /// Inherits Collection&lt;T&gt; unchanged, so null entries and duplicate borders are accepted.
    /// </summary>
    public class IceRegionBorders : Collection<IceRegionBorder>
    {
    }
}
