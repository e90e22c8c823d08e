using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons
{
    public static class TriangularMesh3DExtensions
    {
        /// <summary>
        /// Volume and centre of volume of the closed mesh about the origin, optionally corrected for the thickness of
        /// its surface and computed in parallel.
        /// </summary>
        public static VolumeResult GetVolumeResult(this TriangularMesh3D mesh, Point3D origin, bool correctForSurfaceThickness, bool parallel)
        {
            return TriangularMesh3DHelper.GetVolumeResult(mesh, origin, parallel, correctForSurfaceThickness);
        }

        /// <summary>
        /// Cuts the mesh by the plane: the triangles above it (along the normal), those below it, and the
        /// segments (two points each) where the plane cuts the triangles.
        /// </summary>
        public static void Split(this TriangularMesh3D mesh, Plane plane, out TriangularMesh3D above, out TriangularMesh3D below, out Point3D[] surface)
        {
            var abovePoints = new List<Point3D>();
            var belowPoints = new List<Point3D>();
            var segments = new List<Point3D>();
            for (var i = 0; i < mesh.TriangleCount(); i++)
            {
                mesh.GetTriangle(i, out var p0, out var p1, out var p2);
                TriangleHelper.PlaneSplit(p0, p1, p2, plane.Normal, plane.Position, out var triangles, out var isAbove, out var splitSegments);
                for (var t = 0; t < isAbove.Length; t++)
                {
                    (isAbove[t] ? abovePoints : belowPoints).AddRange(triangles.Skip(3 * t).Take(3));
                }

                if (splitSegments != null && splitSegments.Length == 2)
                {
                    segments.AddRange(splitSegments);
                }
            }

            above = new TriangularMesh3D(abovePoints, Enumerable.Range(0, abovePoints.Count));
            below = new TriangularMesh3D(belowPoints, Enumerable.Range(0, belowPoints.Count));
            surface = segments.ToArray();
        }
    }
}
