/*
 * Pairs a curve vertex with the surface normals on its incoming and outgoing side; Point is null
 * when no vertex is set.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public class SurfaceNormalOnCurvePoint
    {
        public Vector3D SurfaceNormalIn { get; set; }

        public Vector3D SurfaceNormalOut { get; set; }

        public VertexReference VertexReference { get; set; }

        public override string ToString()
        {
            return Point?.ToString() + " - " + SurfaceNormalIn.ToString() + " - " + SurfaceNormalOut.ToString();
        }

        public CurvePoint Point
        {
            get { return VertexReference?.Point; }
        }
    }
}
