/*
 * Adds missing UV-domain corner points to a trim contour when the surface has a collapsed
 * (degenerate) edge, so the contour reaches the full domain along that edge.
 * AdjustForDegenerateUvEdges picks one degenerate side from the surface flags and finds contour
 * corners by turning angle. It stops early if the trimmed region is inset from the domain, or if
 * its corners already match the domain corners. Otherwise, for each end of the other axis, it
 * builds the domain corner on the degenerate side and finds the contour point on that end line
 * that lies closest to the degenerate side. It inserts the corner next to that point if the corner
 * falls inside the contour. The list is changed in place, and a point inserted in the first pass
 * is seen by the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle;

public class DegeneratePatchHandler
{
    /// <summary>
    /// Turning angle in radians, about 8.6 degrees, above which a contour vertex counts as a
    /// corner; straight or gently curving runs stay below it.
    /// </summary>
    private const double CornerAngleThresholdRadians = 0.15;

    /// <summary>
    /// Modifies curvePts in place; the X and Y of each point are read as U and V.
    /// </summary>
    public static void AdjustForDegenerateUvEdges(List<Point3DS> curvePts, PatchProperties patchProperties)
    {
        // To reproduce a less ugly picture when using degenerated surface. Missing extremum point of UV domain is added if needed.
        // See /images/DegeneratePatchIssue.PNG

        var type = GetDegenerateType(patchProperties);
        if (type == DegenerateType.None)
        {
            return;
        }

        var corners = GetContourCorners(curvePts);

        // If the patch is smaller than the surface, we don't need to add the extreme values in the contour
        if (IsTrimmedPatchSmallerThanSurface(corners, patchProperties))
        {
            return;
        }

        // If corners are already at the extremum, no modification needed
        if (AreCornersOnUvExtrema(corners, patchProperties))
        {
            return;
        }

        foreach (var secondType in Enum.GetValues(typeof(SecondExtremumType)).Cast<SecondExtremumType>())
        {
            // Worked case for UStart with U and V both in [0,1]: the Max pass targets (0,1) and
            // the Min pass targets (0,0).
            var missingPoint = GetMissingPoint(type, patchProperties, secondType);
            if (curvePts.Any(p => p.DistanceTo(missingPoint) < 1e-3))
            { // Point already exist! Nothing needs to be changed...
                continue;
            }

            var extremumClosestIndex = -1;
            // Starts at the opposite sentinel so the first point on the target line always counts
            // as approaching: End types look for the largest coordinate, Start types for the
            // smallest.
            var extremumClosestValue = type is DegenerateType.UEnd or DegenerateType.VEnd ? double.MinValue : double.MaxValue;
            var numberGroups = 0;
            // Example for UStart with target (0,1): points (0.5,1) at index 3 and (0.2,1) at index
            // 4 both lie on V=1. Index 3 sets the best value to 0.5 and index 4 improves it to
            // 0.2, so the index ends at 4, the count at 2, and the corner goes in at index 5. With
            // only the point at index 3, the count stays 1 and the corner goes in at index 3,
            // ahead of that point.
            for (var i = 0; i < curvePts.Count; i++)
            {
                var point = curvePts[i];

                var isTargetedSide = IsAtSecondExtremum(point, type, patchProperties, secondType);
                if (!isTargetedSide || !IsApproachingExtremum(type, point, extremumClosestValue))
                {
                    continue;
                }

                // If point is approaching extremum system, we keep in memory the index.
                // If we find multiple candidates, we keep index of last multiple candidate ==> Point will be added after this index.
                extremumClosestValue = GetExtremumValue(type, point);
                extremumClosestIndex = curvePts.IndexOf(point);
                // Counts improvements of the best value, not points on the line; a point tying the
                // current best does not count because the comparison is strict.
                numberGroups++;
            }

            // Nothing is inserted when no contour point lies on the target line, or when the
            // corner falls outside the contour by the even-odd test.
            if (extremumClosestIndex != -1 && IsPointInsideContour(curvePts, missingPoint))
            {
                curvePts.Insert(extremumClosestIndex + (numberGroups > 1 ? 1 : 0), missingPoint);
            }
        }
    }

    /// <summary>
    /// Even-odd ray cast along +X using only X and Y. The j-to-i edge wraps from the last point to
    /// the first, so the contour need not repeat its first point. Fewer than three points give
    /// false.
    /// </summary>
    private static bool IsPointInsideContour(List<Point3DS> curvePts, Point3DS point)
    {
        // Basic ray-casting. We are looking if point is inside current contour
        
        // For this specific use case, we know contour is closed. (And since we only use X and Y, only the contour is important to check for inclusion)
        if (curvePts == null || curvePts.Count < 3)
        {
            return false;
        }

        var inside = false;
        var numPoints = curvePts.Count;
        for (int i = 0, j = numPoints - 1; i < numPoints; j = i++)
        {
            var pi = curvePts[i];
            var pj = curvePts[j];

            // The straddle test skips horizontal edges, so the division below never sees pj.Y
            // equal to pi.Y.
            if ((pi.Y > point.Y) != (pj.Y > point.Y))
            {
                // X where the edge crosses the horizontal line through the point; only crossings
                // to the right of the point flip the parity.
                var intersectionX = (pj.X - pi.X) * (point.Y - pi.Y) / (pj.Y - pi.Y) + pi.X;
                if (point.X < intersectionX)
                {
                    inside = !inside;
                }
            }
        }
        return inside;
    }

    /// <summary>
    /// Walks the points cyclically, so the first and last points serve as each other's neighbours.
    /// Fewer than three points give an empty list.
    /// </summary>
    private static List<Point3DS> GetContourCorners(List<Point3DS> curvePts)
    {
        // This method considers contour corner as a point who saw the angle between its 2 neighbors sharply change.

        if (curvePts == null || curvePts.Count < 3)
        {
            return new List<Point3DS>();
        }

        var corners = new List<Point3DS>();
        for (var i = 0; i < curvePts.Count; i++)
        {
            var prev = curvePts[(i - 1 + curvePts.Count) % curvePts.Count];
            var curr = curvePts[i];
            var next = curvePts[(i + 1) % curvePts.Count];

            var v1x = curr.X - prev.X;
            var v1y = curr.Y - prev.Y;
            
            var v2x = next.X - curr.X;
            var v2y = next.Y - curr.Y;
            
            var len1 = Math.Sqrt(v1x * v1x + v1y * v1y);
            var len2 = Math.Sqrt(v2x * v2x + v2y * v2y);
            
            // Zero-length steps from repeated points have no direction and would divide by zero,
            // so such vertices are never reported as corners.
            if (len1 < 1e-12 || len2 < 1e-12)
            {
                continue;
            }

            var cosAngle = (v1x * v2x + v1y * v2y) / (len1 * len2);
            // Rounding can push the cosine slightly outside [-1, 1], where Math.Acos returns NaN.
            cosAngle = Math.Max(-1.0, Math.Min(1.0, cosAngle));
            // Example: at (1,0) between (0,0) and (1,1) the directions are (1,0) and (0,1), the
            // cosine is 0 and the angle is π/2, so it is a corner; a point on a straight line
            // gives angle 0.
            var angle = Math.Acos(cosAngle);

            if (angle > CornerAngleThresholdRadians)
            {
                corners.Add(curr);
            }
        }

        return corners;
    }

    /// <summary>
    /// True when the UV bounding box of the corners stops more than 1e-3 short of the domain on any
    /// side, so the trimmed region does not span the whole surface.
    /// </summary>
    private static bool IsTrimmedPatchSmallerThanSurface(List<Point3DS> corners, PatchProperties patchProperties)
    {
        var bbUv = new BoundingBox(corners.Select(c => new OBBEBEX.One.Geometry.Point3D(c.X, c.Y)));
        
        return bbUv.MinPoint.X - patchProperties.UMinMax.Item1 > 1e-3 ||
               bbUv.MaxPoint.X - patchProperties.UMinMax.Item2 < -1e-3 ||
               bbUv.MinPoint.Y - patchProperties.VMinMax.Item1 > 1e-3 ||
               bbUv.MaxPoint.Y - patchProperties.VMinMax.Item2 < -1e-3;
    }

    /// <summary>
    /// Matches with a 1e-3 distance tolerance. An empty corner list passes the every-corner test
    /// vacuously, so it returns true.
    /// </summary>
    private static bool AreCornersOnUvExtrema(List<Point3DS> corners, PatchProperties patchProperties)
    {
        var uv0 = new Point3DS(patchProperties.UMinMax.Item1, patchProperties.VMinMax.Item1, 0);
        var uv1 = new Point3DS(patchProperties.UMinMax.Item2, patchProperties.VMinMax.Item1, 0);
        var uv2 = new Point3DS(patchProperties.UMinMax.Item1, patchProperties.VMinMax.Item2, 0);
        var uv3 = new Point3DS(patchProperties.UMinMax.Item2, patchProperties.VMinMax.Item2, 0);
        var extrema = new List<Point3DS> { uv0, uv1, uv2, uv3 };

        // Fast path: if every corner lies on a UV extremum, nothing needs patching
        var allOnExtrema = corners.TrueForAll(corner => extrema.Any(e => e.DistanceTo(corner) < 1e-3));
        
        // If all extrema are reached by some corners, it is also good
        var reachAllExtremum = extrema.TrueForAll(extremum => corners.Any(corner => corner.DistanceTo(extremum) < 1e-3));

        return allOnExtrema || reachAllExtremum;
    }

    /// <summary>
    /// Only the first set flag is used, in the order UStart, UEnd, VStart, VEnd; a surface
    /// degenerate on several sides is handled for just one of them.
    /// </summary>
    private static DegenerateType GetDegenerateType(PatchProperties patchProperties)
    {
        if (patchProperties.Surface.IsDegeneratedUStart)
        {
            return DegenerateType.UStart;
        }

        if (patchProperties.Surface.IsDegeneratedUEnd)
        {
            return DegenerateType.UEnd;
        }
        
        if (patchProperties.Surface.IsDegeneratedVStart)
        {
            return DegenerateType.VStart;
        }

        if (patchProperties.Surface.IsDegeneratedVEnd)
        {
            return DegenerateType.VEnd;
        }

        return DegenerateType.None;
    }

    /// <summary>
    /// The degenerate side fixes one coordinate at its domain bound; the other coordinate takes the
    /// Min or Max bound of its own range.
    /// </summary>
    private static Point3DS GetMissingPoint(DegenerateType type, PatchProperties patchProperties, SecondExtremumType secondType)
    {
        switch (type)
        {
            case DegenerateType.UStart:
            {
                var secondCoord = secondType == SecondExtremumType.Max ? patchProperties.VMinMax.Item2 : patchProperties.VMinMax.Item1;
                return new Point3DS(patchProperties.UMinMax.Item1, secondCoord, 0.0);
            }
            case DegenerateType.UEnd:
            {
                var secondCoord = secondType == SecondExtremumType.Max ? patchProperties.VMinMax.Item2 : patchProperties.VMinMax.Item1;
                return new Point3DS(patchProperties.UMinMax.Item2, secondCoord, 0.0);
            }
            case DegenerateType.VStart:
            {
                var secondCoord = secondType == SecondExtremumType.Max ? patchProperties.UMinMax.Item2 : patchProperties.UMinMax.Item1;
                return new Point3DS(secondCoord, patchProperties.VMinMax.Item1, 0.0);
            }
            case DegenerateType.VEnd:
            {
                var secondCoord = secondType == SecondExtremumType.Max ? patchProperties.UMinMax.Item2 : patchProperties.UMinMax.Item1;
                return new Point3DS(secondCoord, patchProperties.VMinMax.Item2, 0.0);
            }
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    /// <summary>
    /// Strict comparison: a point equal to the current best is not approaching, so the earliest of
    /// several equal points keeps the index.
    /// </summary>
    private static bool IsApproachingExtremum(DegenerateType type, Point3DS point, double extremum)
    {
        switch (type)
        {
            case DegenerateType.UStart:
                return point.X < extremum;
            case DegenerateType.UEnd:
                return point.X > extremum;
            case DegenerateType.VStart:
                return point.Y < extremum;
            case DegenerateType.VEnd:
                return point.Y > extremum;
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    /// <summary>
    /// Returns the coordinate along the degenerate axis, the value that IsApproachingExtremum
    /// compares against.
    /// </summary>
    private static double GetExtremumValue(DegenerateType type, Point3DS point)
    {
        switch (type)
        {
            case DegenerateType.UStart:
            case DegenerateType.UEnd:
                return point.X;
            case DegenerateType.VStart:
            case DegenerateType.VEnd:
                return point.Y;
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    /// <summary>
    /// True when the point lies within 1e-3 of the chosen bound of the non-degenerate axis, that
    /// is, on the line that ends at the missing corner.
    /// </summary>
    private static bool IsAtSecondExtremum(Point3DS point, DegenerateType type, PatchProperties patchProperties, SecondExtremumType secondType)
    {
        switch (type)
        {
            case DegenerateType.UStart:
            case DegenerateType.UEnd:
            {
                var secondValue = secondType == SecondExtremumType.Max ? patchProperties.VMinMax.Item2 : patchProperties.VMinMax.Item1;
                return Math.Abs(point.Y - secondValue) < 1e-3;
            }
            case DegenerateType.VStart:
            case DegenerateType.VEnd:
            {
                var secondValue = secondType == SecondExtremumType.Max ? patchProperties.UMinMax.Item2 : patchProperties.UMinMax.Item1;
                return Math.Abs(point.X - secondValue) < 1e-3;
            }
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }
}
