/*
 * Holds a UV outer contour, optional inner contours and a 3D triangle container. It walks the
 * outer contour as overlapping triples of neighbouring points, and a helper derives a turning
 * normal from three such points.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Model
{
    public class PaverMesher
    {
        public List<Point3DS> OuterContourUV { get; set; }
        public List<List<Point3DS>> InnerContoursUV { get; set; }

        class Limits
        {
            static public double AngleSameEdge = 15.0;
        }

        public void Mesh()
        {
            // An empty contour throws here at index 0.
            var p0 = OuterContourUV[0];
            // Starting at 1 and stopping one short of the end keeps i - 1 and i + 1 in range, so a
            // contour with fewer than three points runs no iterations.
            for (var i = 1; i < OuterContourUV.Count - 1; ++i)
            {
                var r0 = OuterContourUV[i - 1];
                var r1 = OuterContourUV[i];
                var r2 = OuterContourUV[i + 1];
            }
        }

        public MeshTriangles Mesh3D { get; set; } = new MeshTriangles();

        bool CreateNextPoints(Point3D p0, Point3D p1, Point3D p2, out Point3D npLeft, out Point3D npRight)
        {
            var u = p1 - p0;
            var v = p2 - p1;
            npLeft = new Point3D();
            npRight = new Point3D();

            var normal = Vector3D.CrossProduct(u, v);
            // Collinear or repeated points give a near-zero cross product, and the method returns
            // early with both outputs left at their default.
            if (normal.LengthSquared < Tolerance.SnapSquared)
            {
                return true;
            }

            var lup = Vector3D.CrossProduct(u, normal);
            var lvp = Vector3D.CrossProduct(v, normal);
            var openingAngle = Vector3D.AngleBetween(lup, lvp);

            return true;
        }
    }
}
