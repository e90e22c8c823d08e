/*
 * Helpers that turn patch geometry into input for the TriangleTessellator and turn its output
 * back. Cutout curves become projected 2D contours, UV cutouts become scaled contours, and
 * tessellator triangles become index triples. The class also samples the UV domain boundary of a
 * NURBS surface, runs an even-odd point-in-polygon test on trim curves, and measures polygon area
 * in 3D. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.NurbsLib;
using TriangleTessellator.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle;

using Vertex = TriangleTessellator.Geometry.Vertex;

public class PatchHelper
{
    /// <summary>
    /// Straight segments contribute only their endpoints; other segments are sampled through
    /// GetPointList3DCollection(15). Each cutout's points are then deduplicated, projected with the
    /// detector's matrix and reduced to X and Y. Cutouts left with fewer than three points are
    /// skipped.
    /// </summary>
    public static void AddCutouts(Polygon polygon, List<CurveReference> cutouts, ContourPlaneDetector detector)
    {
        if (!(cutouts?.Count > 0))
        {
            return;
        }

        foreach (var cutout in cutouts.ToList())
        {
            var points = new List<Point3D>();
            foreach (var segment in cutout.Curve.Segments)
            {
                List<Point3D>? segmentPoints;

                if (segment.IsSegmentStraight())
                {
                    segmentPoints = [segment.StartPoint.Point3D, segment.EndPoint.Point3D];
                }
                else
                {
                    segmentPoints = segment.GetPointList3DCollection(15);
                }

                if (segmentPoints?.Count > 0)
                {
                    points.AddRange(segmentPoints.Select(p => p));
                }
            }

            var cutoutPoints = RemoveEqualPoints(points, 1e-6);
            if (cutoutPoints?.Count > 2)
            {
                var contour = new Contour(cutoutPoints.Select(p => new Point3DS(p.X, p.Y, p.Z))
                                                      .Select(p => detector.ApplyProjectionMatrix(p))
                                                      .Select(p => new Vertex(p.X, p.Y)).ToList());
                polygon.Add(contour);
            }
        }
    }

    /// <summary>
    /// Compares each point with its predecessor in the input, not with the last point kept, and
    /// tests the squared distance against tolerance, so a tolerance of 1e-6 drops points closer
    /// than 1e-3. The first point is always kept, and the first and last may coincide.
    /// </summary>
    public static List<Point3D> RemoveEqualPoints(List<Point3D> points, double tolerance)
    {
        var merged = new List<Point3D>();
        if (!(points?.Count > 0))
        {
            return merged;
        }

        merged.Add(points[0]);
        for (var i = 1; i < points.Count; i++)
        {
            if (SurfaceGeometry.Model.Point3DExtensions.DistanceToSquared(points[i], points[i - 1]) < tolerance)
            {
                continue;
            }
            merged.Add(points[i]);
        }

        return merged;
    }

    /// <summary>
    /// Scales X by ScalingU and Y by ScalingV; null contours and contours with fewer than three
    /// points are skipped.
    /// </summary>
    public static void AddCutouts(Polygon polygon, List<List<Point3DS>> cutouts, PatchProperties patchProperties)
    {
        if (cutouts == null)
        {
            return;
        }

        cutouts.ToList().ForEach(innerContour =>
        {
            if (innerContour?.Count > 2)
            {
                var cutout = new Contour(innerContour.Select(p => new Vertex(p.X * patchProperties.ScalingU, p.Y * patchProperties.ScalingV)).ToList());
                polygon.Add(cutout);
            }
        });
    }

    /// <summary>
    /// Walks the domain rectangle bottom, right, top, left, giving 4·samplesPerEdge points with no
    /// repeated corner. For samplesPerEdge 2 on [0,1]² the points are (0,0), (0.5,0), (1,0),
    /// (1,0.5), (1,1), (0.5,1), (0,1), (0,0.5).
    /// </summary>
    public static List<Point3DS> GetBoundaryPoints(NurbsSurface surface, int samplesPerEdge)
    {
        var points = new List<Point3DS>();
        if (surface == null)
        {
            return points;
        }

        // Get the parameter ranges
        surface.GetParameterRangeU(out var uMin, out var uMax);
        surface.GetParameterRangeV(out var vMin, out var vMax);

        // Sample points along the four edges in UV space
        // Bottom edge (v = vMin)
        for (var i = 0; i <= samplesPerEdge; i++)
        {
            var u = uMin + (uMax - uMin) * i / samplesPerEdge;
            points.Add(new Point3DS(u, vMin, 0.0));
        }

        // Right edge (u = uMax)
        for (var i = 1; i <= samplesPerEdge; i++)
        {
            var v = vMin + (vMax - vMin) * i / samplesPerEdge;
            points.Add(new Point3DS(uMax, v, 0.0));
        }

        // Top edge (v = vMax), reversed to keep counter-clockwise winding
        for (var i = 1; i <= samplesPerEdge; i++)
        {
            var u = uMax - (uMax - uMin) * i / samplesPerEdge;
            points.Add(new Point3DS(u, vMax, 0.0));
        }

        // Left edge (u = uMin), reversed to keep counter-clockwise winding
        for (var i = 1; i < samplesPerEdge; i++)
        {
            // The left-edge loop stops before i reaches samplesPerEdge, because that point would
            // be (uMin, vMin), which was already emitted first.
            var v = vMax - (vMax - vMin) * i / samplesPerEdge;
            points.Add(new Point3DS(uMin, v, 0.0));
        }

        return points;
    }

    /// <summary>
    /// Each triangle becomes its three tessellator vertex IDs in the order 0, 1, 2, so the winding
    /// is kept.
    /// </summary>
    public static List<SurfaceTriangle> GetSurfaceTriangles(ICollection<TriangleTessellator.Topology.Triangle> trianglesUv)
    {
        return trianglesUv.Select(t =>
                          {
                              var indeces = GetVertexIndeces(t);
                              return new SurfaceTriangle(indeces[0], indeces[1], indeces[2]);
                          }).ToList();
    }

    /// <summary>
    /// Points are read with U in X and V in Y.
    /// </summary>
    public static bool IsPointInsideTrimCurves(SurfaceTrimmedPatch patch, double u, double v, List<Point3DS> trimCurvePoints, BoundingBox bbUv)
    {
        if (trimCurvePoints == null || trimCurvePoints.Count < 3)
        {
            return false;
        }

        // Returns false early only when (u, v) lies outside the box in U and also outside it in V.
        if ((u < bbUv.MinPoint.X || u > bbUv.MaxPoint.X) && (v < bbUv.MinPoint.Y || v > bbUv.MaxPoint.Y))
        {
            return false;
        }

        // Use ray-casting algorithm for point-in-polygon test
        var intersectionCount = 0;
        var numPoints = trimCurvePoints.Count;

        for (int i = 0; i < numPoints; i++)
        {
            var p1 = trimCurvePoints[i];
            var p2 = trimCurvePoints[(i + 1) % numPoints];

            // Check if ray intersects the edge
            if ((p1.Y > v) != (p2.Y > v))
            {
                var intersectionX = (p2.X - p1.X) * (v - p1.Y) / (p2.Y - p1.Y) + p1.X;
                if (u < intersectionX)
                {
                    intersectionCount++;
                }
            }
        }

        // An odd count of crossings to the right of (u, v) means inside.
        return (intersectionCount % 2) == 1;
    }

    /// <summary>
    /// Newell's method: sums the components of the polygon's vector area and returns half its
    /// length, so it works for a planar polygon in any orientation and either winding. Example: the
    /// unit square (0,0), (1,0), (1,1), (0,1) in the XY plane gives areaZ 2 and an area of 1.
    /// </summary>
    public static double GetPolygonArea(IList<Point3D> points)
    {
        if (points == null || points.Count < 3)
        {
            return 0.0;
        }

        double areaX = 0.0;
        double areaY = 0.0;
        double areaZ = 0.0;

        for (var i = 0; i < points.Count; i++)
        {
            var p0 = points[i];
            var p1 = points[(i + 1) % points.Count];

            areaX += (p0.Y - p1.Y) * (p0.Z + p1.Z);
            areaY += (p0.Z - p1.Z) * (p0.X + p1.X);
            areaZ += (p0.X - p1.X) * (p0.Y + p1.Y);
        }

        return 0.5 * Math.Sqrt((areaX * areaX) + (areaY * areaY) + (areaZ * areaZ));
    }

    private static List<int> GetVertexIndeces(TriangleTessellator.Topology.Triangle triangle)
    {
        return Enumerable.Range(0, 3).Select(triangle.GetVertexID).ToList();
    }
}
