/*
 * Builds lists of 3D curves (sections) in three ways: by cutting a triangle mesh with planes, by
 * turning a curve about an axis in even steps, and by laying radial and cross lines over a half
 * disc. Each Execute clears and refills its lists and returns an error text, or null on success.
 * In the slicer, Slice turns each triangle into a segment and chains the segments into curves.
 * Split then breaks curves into runs of points that pass a filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Cuts a triangle mesh with planes: the cut of each plane, chained into curves, is a section (ordered from its
    /// lowest end). Execute returns an error text, or null.
    /// </summary>
    public class PlaneMeshSlicer
    {
        public List<List<Point3D>> Sections { get; private set; }

        public string Execute(TriangularMesh3D mesh, IList<Plane> planes, bool addBowSternCurve, bool enforceSymmetryAboutXZ, bool enforceSymmetryAboutYZ)
        {
            Sections = new List<List<Point3D>>();
            if (mesh == null || mesh.TriangleCount() == 0)
            {
                return "The mesh has no triangles.";
            }

            if (planes == null || planes.Count == 0)
            {
                return "No cut planes given.";
            }

            var bounds = mesh.GetBounds();
            // One tolerance serves every point and distance test, scaled to the mesh's largest
            // extent with a floor of 1e-9. For example, a mesh 200 long gives 2e-7.
            var tolerance = 1e-9 * Math.Max(1, Math.Max(bounds.SizeX, Math.Max(bounds.SizeY, bounds.SizeZ)));
            foreach (var plane in planes)
            {
                Sections.AddRange(Slice(mesh, plane, tolerance));
            }

            if (addBowSternCurve)
            {
                // The centre-plane profile beyond the outermost cut planes closes the hull at bow and stern.
                var minX = planes.Min(p => p.Position.X);
                // Only the X of each cut plane's position point sets the limits. The profile is
                // the cut by the plane through the origin with normal along Y. Only its runs lying
                // more than the tolerance beyond these limits are added.
                var maxX = planes.Max(p => p.Position.X);
                foreach (var profile in Slice(mesh, new Plane(new Point3D(0, 0, 0), new Vector3D(0, 1, 0)), tolerance))
                {
                    Sections.AddRange(Split(profile, p => p.X < minX - tolerance));
                    Sections.AddRange(Split(profile, p => p.X > maxX + tolerance));
                }
            }

            if (enforceSymmetryAboutXZ || enforceSymmetryAboutYZ)
            {
                // Each section is replaced by its runs on the kept side (Y and/or X not below
                // minus the tolerance). A curve that crosses over is broken into several sections,
                // and one-point runs are dropped.
                Sections = Sections.SelectMany(s => Split(s, p => (!enforceSymmetryAboutXZ || p.Y >= -tolerance) && (!enforceSymmetryAboutYZ || p.X >= -tolerance))).ToList();
            }

            return null;
        }

        /// <summary>
        /// Yields the longest runs of consecutive points that pass the filter. A failing point ends
        /// the current run, and runs of fewer than two points are discarded.
        /// </summary>
        private static IEnumerable<List<Point3D>> Split(List<Point3D> curve, Func<Point3D, bool> keep)
        {
            var part = new List<Point3D>();
            foreach (var p in curve)
            {
                if (keep(p))
                {
                    part.Add(p);
                    continue;
                }

                if (part.Count > 1)
                {
                    yield return part;
                }

                part = new List<Point3D>();
            }

            if (part.Count > 1)
            {
                yield return part;
            }
        }

        private static List<List<Point3D>> Slice(TriangularMesh3D mesh, Plane plane, double tolerance)
        {
            var n = plane.Normal;
            // Signed distance from the plane, scaled by the length of the normal; the sign tells
            // the side.
            double Distance(Point3D p) => (p.X - plane.Position.X) * n.X + (p.Y - plane.Position.Y) * n.Y + (p.Z - plane.Position.Z) * n.Z;
            var segments = new List<Point3D[]>();
            for (var i = 0; i < mesh.TriangleCount(); i++)
            {
                mesh.GetTriangle(i, out var a, out var b, out var c);
                var corners = new[] { a, b, c };
                var d = corners.Select(Distance).ToArray();
                var cut = new List<Point3D>();
                for (var j = 0; j < 3; j++)
                {
                    var k = (j + 1) % 3;
                    // A corner on the plane is taken as it is. An edge from corner j to the next
                    // corner k gives its crossing point only when both ends lie strictly on
                    // opposite sides. An edge ending on the plane is left to that corner, so the
                    // point is not counted twice.
                    if (Math.Abs(d[j]) <= tolerance)
                    {
                        cut.Add(corners[j]);
                    }
                    else if (d[j] * d[k] < 0 && Math.Abs(d[k]) > tolerance)
                    {
                        // Linear interpolation: d[j] = -1 and d[k] = 3 give t = -1 / -4 = 0.25, a
                        // quarter of the way from corner j to k.
                        var t = d[j] / (d[j] - d[k]);
                        cut.Add(new Point3D(corners[j].X + t * (corners[k].X - corners[j].X), corners[j].Y + t * (corners[k].Y - corners[j].Y), corners[j].Z + t * (corners[k].Z - corners[j].Z)));
                    }
                }

                // Only a triangle cut in exactly two distinct points makes a segment. A triangle
                // touching the plane at one corner, lying in it, or giving two equal points is
                // skipped.
                if (cut.Count == 2 && !Same(cut[0], cut[1], tolerance))
                {
                    segments.Add(cut.ToArray());
                }
            }

            // Chains the segments end to end.
            var curves = new List<List<Point3D>>();
            // Each curve starts from the first remaining segment and grows at either end by any
            // segment sharing that end point within the tolerance. The scan restarts after each
            // match and stops when no segment fits, which is quadratic in the segment count.
            while (segments.Count > 0)
            {
                var curve = new List<Point3D>(segments[0]);
                segments.RemoveAt(0);
                var extended = true;
                while (extended)
                {
                    extended = false;
                    for (var i = 0; i < segments.Count; i++)
                    {
                        var s = segments[i];
                        if (Same(s[0], curve[curve.Count - 1], tolerance) || Same(s[1], curve[curve.Count - 1], tolerance))
                        {
                            curve.Add(Same(s[0], curve[curve.Count - 1], tolerance) ? s[1] : s[0]);
                        }
                        else if (Same(s[0], curve[0], tolerance) || Same(s[1], curve[0], tolerance))
                        {
                            curve.Insert(0, Same(s[0], curve[0], tolerance) ? s[1] : s[0]);
                        }
                        else
                        {
                            continue;
                        }

                        segments.RemoveAt(i);
                        extended = true;
                        break;
                    }
                }

                // Curves run from lower to higher Z, so each section starts at its lowest end.
                if (curve[0].Z > curve[curve.Count - 1].Z)
                {
                    curve.Reverse();
                }

                curves.Add(curve);
            }

            return curves;
        }

        private static bool Same(Point3D a, Point3D b, double tolerance)
        {
            // Compared axis by axis, so points may differ by up to the tolerance in each
            // coordinate.
            return Math.Abs(a.X - b.X) <= tolerance && Math.Abs(a.Y - b.Y) <= tolerance && Math.Abs(a.Z - b.Z) <= tolerance;
        }
    }

    /// <summary>
    /// Sections made by turning a curve about an axis: the curve at even steps from no turn to the full angle (radians).
    /// </summary>
    public class RevolveCurveGenerator
    {
        public List<List<Point3D>> Sections { get; private set; }

        public string Execute(IList<Point3D> curve, Point3D axisStart, Point3D axisEnd, double angle, int numberOfCurves)
        {
            Sections = new List<List<Point3D>>();
            if (curve == null || curve.Count < 2)
            {
                return "The curve needs at least two points.";
            }

            if (numberOfCurves < 2)
            {
                return "At least two curves are needed.";
            }

            var axis = axisEnd - axisStart;
            // Also guards the division that makes the unit axis u below.
            if (axis.Length == 0 || angle == 0)
            {
                return "The rotation axis and angle must be non-zero.";
            }

            var u = axis / axis.Length;
            for (var i = 0; i < numberOfCurves; i++)
            {
                // Even steps from 0 to the full angle, both ends included: angle π and 3 curves
                // give 0, π/2 and π.
                var a = angle * i / (numberOfCurves - 1);
                var cos = Math.Cos(a);
                var sin = Math.Sin(a);
                Sections.Add(curve.Select(p =>
                {
                    // Rodrigues' rotation of the point about the axis through axisStart.
                    var v = p - axisStart;
                    var r = v * cos + Vector3D.CrossProduct(u, v) * sin + u * (Vector3D.DotProduct(u, v) * (1 - cos));
                    return axisStart + r;
                }).ToList());
            }

            return null;
        }
    }

    /// <summary>
    /// Sections of a half disc (local y not negative) in the plane of the local directions: an outer ring from the inner
    /// radius (the fraction of the radius) to the edge, along radial lines, and the inner half disc, along lines across it.
    /// </summary>
    public class HalfCircleGenerator
    {
        public List<List<Point3D>> OuterSections { get; private set; }

        public List<List<Point3D>> InnerSections { get; private set; }

        public string Execute(Point3D center, Vector3D localX, Vector3D localY, double radius, int numberOfCurves, double innerFraction, bool makeNormalPointUpwards)
        {
            OuterSections = new List<List<Point3D>>();
            InnerSections = new List<List<Point3D>>();
            if (radius <= 0 || numberOfCurves < 8 || numberOfCurves % 4 != 0 || localX.Length == 0 || localY.Length == 0)
            {
                return "The radius must be positive, the number of curves at least 8 and divisible by 4, the directions non-zero.";
            }

            var ex = localX / localX.Length;
            var ey = localY / localY.Length;
            // Reverse is set when the requested normal direction disagrees with the sign of Z in
            // ex × ey. Oriented then flips each point list in place.
            var reverse = makeNormalPointUpwards != (Vector3D.CrossProduct(ex, ey).Z >= 0);
            Point3D At(double x, double y) => center + ex * x + ey * y;
            List<Point3D> Oriented(List<Point3D> points)
            {
                if (reverse)
                {
                    points.Reverse();
                }

                return points;
            }

            var inner = radius * innerFraction;
            // Makes numberOfCurves + 1 radial lines at even angles from 0 to π, each running from
            // the inner radius to the rim. For example, 8 gives steps of π/8.
            for (var i = 0; i <= numberOfCurves; i++)
            {
                var t = Math.PI * i / numberOfCurves;
                OuterSections.Add(Oriented(new List<Point3D> { At(inner * Math.Cos(t), inner * Math.Sin(t)), At(radius * Math.Cos(t), radius * Math.Sin(t)) }));
            }

            var across = numberOfCurves / 2;
            var along = numberOfCurves / 4;
            // Makes numberOfCurves / 2 + 1 lines at even x across the inner diameter, each running
            // from y = 0 up to the inner circle with numberOfCurves / 4 + 1 points. For example, 8
            // gives x at -r, -r/2, 0, r/2 and r with 3 points each. The two end lines have height
            // 0, so their points coincide.
            for (var j = 0; j <= across; j++)
            {
                var x = -inner + 2 * inner * j / across;
                var height = Math.Sqrt(Math.Max(0, inner * inner - x * x));
                InnerSections.Add(Oriented(Enumerable.Range(0, along + 1).Select(k => At(x, height * k / along)).ToList()));
            }

            return null;
        }
    }
}
