/*
 * Holds the x and y extent of a profile plot as four public bounds that callers update directly.
 */
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Hull.ProfileLibrary;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    internal class ProfileMaxMin
    {
        //xy surface of profile plot XYLine from (XMin, YMin) to (XMax, YMax)
        public double XMin;
        public double XMax;
        public double YMin;
        public double YMax;

        public ProfileMaxMin()
        {
            // Each minimum starts at double.MaxValue and each maximum at double.MinValue, so the
            // first finite coordinate compared replaces it; until then XMin exceeds XMax.
            XMin = double.MaxValue;
            XMax = double.MinValue;
            YMin = double.MaxValue;
            YMax = double.MinValue;
        }
    }
}
