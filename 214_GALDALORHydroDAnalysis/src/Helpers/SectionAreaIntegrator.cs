using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace GALDALOR.HydroD.Analysis.Helpers
{
    /// <summary>
    /// The area of a closed hull's section by a vertical plane below a waterline (the Bon-Jean area).
    /// </summary>
    public static class SectionAreaIntegrator
    {
        /// <summary>
        /// The triangles the plane cuts give the section's outline, each piece run anticlockwise seen along the plane's
        /// normal (the hull's outward side on its right); below the waterline the area is -sum(min(z, zw) du) along
        /// the outline, u the horizontal axis of the plane (z x normal).
        /// </summary>
        public static double GetAreaBelowWaterline(TriangularMesh3D hull, Point3D planePoint, Vector3D planeNormal, double waterlineZ)
        {
            var n = planeNormal.Normalized();
            var u = Vector3D.CrossProduct(Vector3D.UnitZ, n);
            double area = 0;
            for (int i = 0; i < hull.TriangleCount(); i++)
            {
                hull.GetTriangle(i, out var p0, out var p1, out var p2);
                var p = new[] { p0, p1, p2 };
                var d = new[] { Vector3D.DotProduct(p0 - planePoint, n), Vector3D.DotProduct(p1 - planePoint, n), Vector3D.DotProduct(p2 - planePoint, n) };
                var cut = new System.Collections.Generic.List<Point3D>();
                for (int k = 0; k < 3; k++)
                {
                    int m = (k + 1) % 3;
                    if ((d[k] < 0) != (d[m] < 0))
                        cut.Add(Point3D.Interpolate(p[k], p[m], d[k] / (d[k] - d[m])));
                }
                if (cut.Count != 2)
                    continue;
                var a = cut[0];
                var b = cut[1];
                if (Vector3D.DotProduct(b - a, Vector3D.CrossProduct(n, Vector3D.CrossProduct(p1 - p0, p2 - p0))) < 0)
                    (a, b) = (b, a);
                // Split where the piece crosses the waterline, so that min(z, zw) is linear on each part.
                if ((a.z < waterlineZ) != (b.z < waterlineZ))
                {
                    var w = Point3D.Interpolate(a, b, (waterlineZ - a.z) / (b.z - a.z));
                    area += Piece(a, w, u, waterlineZ) + Piece(w, b, u, waterlineZ);
                }
                else
                {
                    area += Piece(a, b, u, waterlineZ);
                }
            }
            return area;
        }

        private static double Piece(Point3D a, Point3D b, Vector3D u, double waterlineZ)
        {
            return -(System.Math.Min(a.z, waterlineZ) + System.Math.Min(b.z, waterlineZ)) / 2 * Vector3D.DotProduct(b - a, u);
        }
    }
}
