/*
 * Holds one segment's points; Set stores a copy of the given list, and Points is null until Set is
 * called.
 */
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceConcepts.Curves
{
    public class ContourCurveSegment
    {
        public List<Point3D> Points { get; private set; }

        public void Set(List<Point3D> points)
        {
            Points = points.ToList();
        }
    }
}
