/*
 * Builds a triangle mesh for a surface patch from an outline in UV space. DistributePoints
 * scatters random UV samples over a rectangle. Triangulate keeps the samples inside OuterContour,
 * adds the contour points, runs a Bowyer-Watson Delaunay triangulation, and maps each UV vertex to
 * a 3D point and normal through Mesh.SurfacePatch. DistributedPoints, OuterContour and
 * Mesh.SurfacePatch must be set before Triangulate, which also stores the outer contour as a
 * closed line loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.Plugin.Doors;
using GALDALOR.Commons.Plugin.Geometry;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceGeometry.Services
{
    public class TriangleMesher
    {
        public MeshTriangles Mesh { get; set; } = new MeshTriangles();

        public List<Point3DS> OuterContour { get; set; }
        public List<List<Point3DS>> InnerContours { get; set; }
        public List<Point3DS> DistributedPoints { get; set; }

        public TriangleMesher()
        {
        }

        /// <summary>
        /// This fills DistributedPoints with 7996 uniform random points (numPoints minus 4) in
        /// [minU,maxU]×[minV,maxV], with Z set to zero. The length limits, tc, tr and the triangle
        /// sizes do not affect the result. Each call replaces the list with a new set.
        /// </summary>
        public void DistributePoints(double minU, double maxU, double minV, double maxV, double maxUVLengthBoundary, double maxUVLengthInterior)
        {
            double uu = maxU - minU;
            double vv = maxV - minV;

            int tc = 100;
            int tr = 100;

            double uTriSize = uu / tc;
            double vTriSize = vv / tr;

            int numPoints = 8000;
            List<Point3DS> pts = new List<Point3DS>();

            var r = new Random();
            for (int i = 0; i < numPoints - 4; i++)
            {
                double x = minU + r.NextDouble() * uu;
                double y = minV + r.NextDouble() * vv;
                pts.Add(new Point3DS(x, y, 0));
            }
            DistributedPoints = pts;
        }

        public void Triangulate()
        {
            List<Delaunay.Point> triangulationPoints = new List<Delaunay.Point>();

            foreach (var p3D in DistributedPoints)
            {
                // A sample is kept only when it lies inside the outer contour and is not within
                // snap distance of a point already kept. The duplicate search is linear, so this
                // loop grows quadratically with the number of samples.
                if (IsPointInPolygon(OuterContour, (OBBEBEX.One.Geometry.Point3D)p3D) &&
                    !triangulationPoints.Exists(p => (((p.X - p3D.X) * (p.X - p3D.X) + (p.Y - p3D.Y) * (p.Y - p3D.Y)) < Tolerance.SnapSquared)))
                {
                    // The index equals the list position, and it becomes the vertex index used in
                    // Mesh.VertexList and in the triangles.
                    triangulationPoints.Add(new Delaunay.Point(triangulationPoints.Count, p3D.X, p3D.Y));
                }
            }

            //point cloud bounding box
            Random rng = new Random();
            // OuterContour must not be empty, because indexing [0] throws otherwise.
            double minX = OuterContour[0].X; double maxX = minX;
            double minY = OuterContour[0].Y; ;
            double maxY = minY;

            List<Point3DS> OuterContourXYZ = new List<Point3DS>();
            foreach (var cp in OuterContour)
            {
                if (cp.X < minX) minX = cp.X;
                if (cp.X > maxX) maxX = cp.X;
                if (cp.Y < minY) minY = cp.Y;
                if (cp.Y > maxY) maxY = cp.Y;

                // Contour points are appended after the interior samples without a duplicate check
                // against them.
                triangulationPoints.Add(new Delaunay.Point(triangulationPoints.Count, cp.X, cp.Y));
                var p3d = this.Mesh.SurfacePatch.GetPoint3D(cp.X, cp.Y);
                OuterContourXYZ.Add((Point3DS)p3d);
            }

            //delaunay triagulation
            Delaunay.DelaunayTriangulator dt = new Delaunay.DelaunayTriangulator();
            Delaunay.Voronoi voronoi = new Delaunay.Voronoi();
            // The border is taken from the UV bounding box of the contour computed above.
            dt.CreateBorder(minX, minY, maxX, maxY);
            var triangles = dt.BowyerWatson(triangulationPoints);

            // Vertices and normals are added in triangulation-point order, so each Delaunay index
            // maps directly to its 3D vertex.
            foreach (var pt in triangulationPoints)
            {

                var p3d = this.Mesh.SurfacePatch.GetPoint3D(pt.X, pt.Y);
                Mesh.VertexList.Add((Point3DS)p3d);

                // The cast throws when SurfacePatch is not a SurfaceTrimmedPatch.
                var nrmls = (((SurfaceTrimmedPatch)this.Mesh.SurfacePatch).GetNormalAtUVThisDomain(pt.X, pt.Y, false));
                Mesh.Normals.Add((Vector3DS)nrmls);
            }

            foreach (var t in triangles)
            {
                // Every point added here has a non-negative index, so a triangle that uses a
                // negative index comes from the triangulator and is skipped.
                if (t.Vertices[0].Index >= 0 && t.Vertices[1].Index >= 0 && t.Vertices[2].Index >= 0)
                    Mesh.Triangles.Add(new SurfaceTriangle(t.Vertices[0].Index, t.Vertices[1].Index, t.Vertices[2].Index));
            }


            MeshContour meshContour = Mesh.AddContour();
            meshContour.LineVertexList = OuterContourXYZ;
            // The indices form pairs of line segments. For four contour points the list is
            // 0,1,1,2,2,3,3,0, which closes the loop.
            meshContour.LineVertexIndexes.Add(0);
            for (int i = 1; i < OuterContourXYZ.Count; i++)
            {
                meshContour.LineVertexIndexes.Add(i);
                meshContour.LineVertexIndexes.Add(i);
            }

            meshContour.LineVertexIndexes.Add(0);
        }

        /// <summary>
        /// This is an even-odd ray test. It collects where the horizontal line through the point
        /// crosses each edge, and the point is inside when an odd number of crossings lie to its
        /// left. A point on a vertex, or on a horizontal or vertical edge, counts as inside.
        /// </summary>
        static bool IsPointInPolygon(List<Point3DS> polygon, OBBEBEX.One.Geometry.Point3D point)
        {
            List<double> nodeX = new List<double>();
            Point3DS p2 = polygon.Last();

            foreach (var p1 in polygon)
            {
                if (p1.X == point.X && p1.Y == point.Y) return true;

                if (p1.X == p2.X && point.X == p2.X && point.Y >= Math.Min(p2.Y, p1.Y) && point.Y <= Math.Max(p2.Y, p1.Y)) return true;
                if (p1.Y == p2.Y && point.Y == p2.Y && point.X >= Math.Min(p2.X, p1.X) && point.X <= Math.Max(p2.X, p1.X)) return true;

                // The half-open comparison counts a vertex that lies on the ray only once.
                if (p1.Y < point.Y && p2.Y >= point.Y || p2.Y < point.Y && p1.Y >= point.Y)
                {
                    double x2 = p1.X + 1.0 * (point.Y - p1.Y) / (p2.Y - p1.Y) * (p2.X - p1.X);
                    nodeX.Add(x2);
                }

                p2 = p1;
            }

            nodeX.Sort();
            // IndexOf returns -1 when the point's X is not a crossing, and -1 % 2 is -1 in C#.
            // Example: with crossings [2,5], X=3 has one crossing to its left and is inside, while
            // X=6 has two and is outside.
            if (nodeX.IndexOf(point.X) % 2 == 0 || (nodeX.Count(x => x < point.X) % 2 == 1))
                return true;

            return false;
        }

        private bool IsPointInPolygonOpt(List<Point3DS> poly, OBBEBEX.One.Geometry.Point3D point)
        {
            var crossProduct = poly.Skip(1).Select((p, i) =>
                (point.Y - poly[i].Y) * (p.X - poly[i].X) - (point.X - poly[i].X) * (p.Y - poly[i].Y));

            var crossProductEnumerator = crossProduct.GetEnumerator();
            // A zero cross product means the point lies on the line of an edge, and that case
            // returns true.
            if (crossProduct.Any(p => p == 0)) return true;

            double currentCrossProducts = crossProductEnumerator.Current;
            var count = crossProduct.Count();

            crossProductEnumerator.MoveNext();
            do
            {
                if (crossProductEnumerator.Current - currentCrossProducts < 0) return false;
                currentCrossProducts = (crossProductEnumerator.Current);
            } while (crossProductEnumerator.MoveNext());

            return true;
        }
    }
}
