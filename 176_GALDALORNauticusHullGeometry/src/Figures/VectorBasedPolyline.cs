/*
 * Polyline whose only change is reporting 11 as its default z-order.
 */
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class VectorBasedPolyline : Polyline
    {
        protected override int DefaultZOrder()
        {
            return 11;
        }
    }
}
