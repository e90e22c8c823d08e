/*
 * Polyline subclass that takes the Drawing and dependency points of an existing polyline.
 */
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrPolyLine : Polyline
    {
        /// <summary>
        /// Public constructor
        /// </summary>
        public GrPolyLine(Polyline polyline) : base()
        {
            Drawing = polyline.Drawing;
            Dependencies = polyline.Dependencies;
        }
    }
}
