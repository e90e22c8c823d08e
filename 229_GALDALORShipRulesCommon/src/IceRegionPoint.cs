using System.Collections.ObjectModel;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// A corner of an ice region border, in the ship's profile plane: longitudinal position X and
    /// height Z, both in meters.
    /// </summary>
    public class IceRegionPoint
    {
        public IceRegionPoint(double xposInMeter, double zposInMeter)
        {
            XposInMeter = xposInMeter;
            ZposInMeter = zposInMeter;
        }

        public double XposInMeter { get; set; }

        public double ZposInMeter { get; set; }
    }

    /// <summary>
    /// The corners of one ice region border, in order around the region.
    /// </summary>
    public class IceRegionPointCollection : Collection<IceRegionPoint>
    {
    }
}
