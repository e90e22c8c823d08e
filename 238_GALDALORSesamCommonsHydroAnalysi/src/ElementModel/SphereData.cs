/*
 * Holds a sphere as a mutable center point and radius, with no checks.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel
{
    public class SphereData
    {
        public Point3D Center { get; set; }

        public double Radius { get; set; }
    }
}
