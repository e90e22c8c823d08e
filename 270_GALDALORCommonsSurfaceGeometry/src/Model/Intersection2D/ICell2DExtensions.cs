/*
 * Builds a closed outline for a 2D cell by chaining its segments end to end. CreatePolygonPoints
 * takes each segment in turn as a start and walks forward from its first point; if that walk
 * cannot close, it walks again from the segment's last point. FindNextSegmentRecursive extends a
 * chain depth first and backtracks on dead ends. At each step it asks FindNextSegments for the
 * unused segments whose nearer end lies within a squared tolerance of the chain's last point. The
 * shared checkedSegments list records which segments a chain already holds. When no chain closes,
 * the longest partial track is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

public static class ICell2DExtensions
{
    /// <summary>
    /// Calculate full cell polygon
    /// </summary>
    public static IList<IPoint2D> CreatePolygonPoints(this ICell2D cell2D)
    {
        // This is also the value returned when the cell has fewer than three segments or any
        // segment has fewer than two curve points, and in those cases it is empty.
        var polygonPoints = new List<IPoint2D>();

        if (cell2D.Segments.Count < 3)
        {
            return polygonPoints;
        }

        if (cell2D.Segments.Any(segment => segment.CurvePoints.Count < 2))
        {
            return polygonPoints;
        }

        // Holds one partial track for each starting segment whose two walks both failed, and the
        // longest of these becomes the fallback result.
        var allPoints3D = new List<List<IPoint2D>>();

        // Iterate all segments
        for (int j = 0; j < cell2D.Segments.Count - 1; j++)
        {
            // Each segment except the last serves as the starting segment in turn, so this shared
            // list is refilled for every start.
            polygonPoints.Clear();

            // From start to end curve points for a selected segment
            foreach (var point2D in cell2D.Segments[j].CurvePoints)
            {
                polygonPoints.Add(new Point2D { X = point2D.X, Y = point2D.Y });
            }

            // Backup original segment
            var polygonPointsOrig = new List<IPoint2D>();
            // This copy is also passed as the failedPoints list of the forward walk, so on failure
            // it may gain the longest partial chain beyond the segment's last point.
            polygonPointsOrig.AddRange(polygonPoints);

            // The start point is the target that the chain must come back to in order to close.
            var prevPoint = new Point2D
            {
                X = cell2D.Segments[j].CurvePoints.First().X,
                Y = cell2D.Segments[j].CurvePoints.First().Y
            };

            var checkedSegments = new List<int>
            {
                j
            };

            // The closing tolerance is the segment's squared first-to-last distance, clamped to at
            // most 0.01 and then to at least Tolerance.SnapSquared. For example, a span from (0,0)
            // to (0.05,0) gives 0.0025, while a span of length 1 gives 0.01.
            var t = cell2D.Segments[j].CurvePoints.First().DistanceToSquared(cell2D.Segments[j].CurvePoints.Last());
            if (t > 0.01)
            {
                t = 0.01;
            }

            if (t < Tolerance.SnapSquared)
            {
                t = Tolerance.SnapSquared;
            }

            if (FindNextSegmentRecursive(prevPoint, checkedSegments, cell2D.Segments, polygonPoints,polygonPointsOrig,t))
            {
                // If that is possible, the last point is a duplicate
                polygonPoints.RemoveAt(polygonPoints.Count - 1);

                return polygonPoints;
            }

            // As the recursive competition failed, try again to complete the polygon from the other end of the segment
            // This can happen if there are curve points that are not part of the polygon (e.g. in a corner, like 1800078)
            polygonPoints.Clear();

            // From end to start curve points for a selected segment
            for (int i = cell2D.Segments[j].CurvePoints.Count - 1; i >= 0; i--)
            {
                polygonPoints.Add(new Point2D { X = cell2D.Segments[j].CurvePoints[i].X, Y = cell2D.Segments[j].CurvePoints[i].Y });
            }

            // Receives the longest partial chain of the reverse walk, which continues beyond the
            // segment's first point.
            var failedPoints = new List<IPoint2D>();

            // In the reverse walk, the segment's last point becomes the point that the chain must
            // close on.
            prevPoint = new Point2D
            {
                X = cell2D.Segments[j].CurvePoints.Last().X,
                Y = cell2D.Segments[j].CurvePoints.Last().Y
            };

            checkedSegments = new List<int>
            {
                j
            };

            // Recursive call again
            if (FindNextSegmentRecursive(prevPoint, checkedSegments, cell2D.Segments, polygonPoints, failedPoints, t))
            {
                // If that is possible, the last point is a duplicate
                polygonPoints.RemoveAt(polygonPoints.Count - 1);

                return polygonPoints;
            }

            // Inserting each failed point at index 0 reverses that chain and places it before the
            // segment's first point. The track then reads: backward tail, segment, forward tail.
            for (int i = 0; i < failedPoints.Count; i++)
            {
                polygonPointsOrig.Insert(0, failedPoints[i]);
            }

            // Save as track
            allPoints3D.Add(polygonPointsOrig);

            // A track whose length equals the sum of each segment's point count minus one, plus
            // one, has used every segment, and the search stops there. For example, segments of 3,
            // 2 and 2 points give (2 + 1 + 1) + 1 = 5.
            if (polygonPointsOrig.Count == cell2D.Segments.Sum(s => s.CurvePoints.Count - 1) + 1)
            {
                break;
            }
        }

        // Picks the longest track, and on a tie the earlier starting segment wins because the
        // comparison is strict.
        var maxSegments = -1;
        var max = -1;
        for (int i = 0; i < allPoints3D.Count; i++)
        {
            var k = allPoints3D[i].Count;
            if (k > max)
            {
                max = k;
                maxSegments = i;
            }
        }

        if (maxSegments > -1)
        {
            return allPoints3D[maxSegments];
        }

        return polygonPoints;
    }

    /// <summary>
    /// Find all segments next to the prev point and create pair lists
    /// </summary>
    private static List<Tuple<int, bool, bool>> FindNextSegments(List<int> checkedSegments, IPoint2D prevPoint, IList<ISegment2D> segments2D, double dynamicTolerance)
    {
        // Each candidate is a tuple of segment index, whether it joins at the segment's last
        // point, whether it lies within Tolerance.SnapSquared, and the squared distance.
        var candidates = new List<Tuple<int, bool, bool, double>>();

        for (int k = 0; k < segments2D.Count; k++)
        {
            // Was it checked already?
            if (checkedSegments.Contains(k))
            {
                continue;
            }

            // nextPointEnd holds the segment's first point and nextPointBeginning holds its last
            // point. Only the nearer end is tested, and a segment whose two ends are equally far
            // away is skipped.
            var nextPointEnd = new Point2D { X = segments2D[k].CurvePoints.First().X, Y = segments2D[k].CurvePoints.First().Y };
            var nextPointBeginning = new Point2D { X = segments2D[k].CurvePoints.Last().X, Y = segments2D[k].CurvePoints.Last().Y };

            var distanceEnd = prevPoint.DistanceToSquared(nextPointEnd);
            var distanceBeginning = prevPoint.DistanceToSquared(nextPointBeginning);

            if (distanceEnd < distanceBeginning && distanceEnd < dynamicTolerance)
            {
                if (distanceEnd < Tolerance.SnapSquared)
                {
                    candidates.Add(new Tuple<int, bool, bool, double>(k, false, true, distanceEnd));
                }
                else
                {
                    candidates.Add(new Tuple<int, bool, bool, double>(k, false, false, distanceEnd));
                }
            }

            if (distanceBeginning < distanceEnd && distanceBeginning < dynamicTolerance)
            {
                if (distanceBeginning < Tolerance.SnapSquared)
                {
                    candidates.Add(new Tuple<int, bool, bool, double>(k, true, true, distanceBeginning));
                }
                else
                {
                    candidates.Add(new Tuple<int, bool, bool, double>(k, true, false, distanceBeginning));
                }
            }
        }

        // Firm snaps win outright: if any end lies within Tolerance.SnapSquared, all looser
        // matches are dropped.
        if (candidates.Any(p => p.Item3))
        {
            candidates.RemoveAll(p => p.Item3 == false);
        }
        else
        {
            // Otherwise the tolerance is tightened to the smallest squared span of a candidate
            // segment that exceeds Tolerance.SnapSquared. For example, take tolerance 0.01 with
            // loose candidates at 0.004 and 0.006 whose spans are 0.005 and 0.2 (all above the
            // snap value). The tolerance then drops to 0.005, and only the 0.004 candidate passes
            // the filter below.
            var snapToRangeMinimum = double.MaxValue;
            foreach (var candidate in candidates)
            {
                var distance = segments2D[candidate.Item1].CurvePoints.First().DistanceToSquared(segments2D[candidate.Item1].CurvePoints.Last());
                if (distance < snapToRangeMinimum && distance > Tolerance.SnapSquared)
                {
                    snapToRangeMinimum = distance;
                }
            }

            if (snapToRangeMinimum < dynamicTolerance)
            {
                dynamicTolerance = snapToRangeMinimum;
            }

        }

        var result = new List<Tuple<int, bool, bool>>();

        // A lone candidate is returned as firm even if it was only a loose match, and the
        // tightened tolerance is not applied to it.
        if (candidates.Count == 1)
        {
            result.Add(new Tuple<int, bool, bool>(candidates[0].Item1, candidates[0].Item2, true));
        }
        else
        {
            // When there are several candidates, they are ordered nearest first, so the recursion
            // tries the closest continuation before the others.
            candidates.Sort((p1, p2) => p1.Item4 < p2.Item4 ? -1 : 1);
            foreach (var candidate in candidates)
            {
                if (candidate.Item4 < dynamicTolerance)
                {
                    result.Add(new Tuple<int, bool, bool>(candidate.Item1, candidate.Item2, candidate.Item3));
                }
            }
        }

        return result;
    }

    private static bool FindNextSegmentRecursive(IPoint2D firstPoint, List<int> checkedSegments, IList<ISegment2D> segments2D, List<IPoint2D> points, List<IPoint2D> failedPoints, double dynamicTolerance)
    {
        // Continues from the chain's current last point, while firstPoint stays fixed through the
        // whole recursion as the closing target.
        var prevPoint = new Point2D
        {
            X = points.Last().X,
            Y = points.Last().Y
        };

        var foundSegments = FindNextSegments(checkedSegments, prevPoint, segments2D, dynamicTolerance);

        // No segment found, checks if its end == first
        if (foundSegments.Count == 0)
        {
            // With nothing left to attach, the chain succeeds only if it has come back to within
            // the tolerance of its start.
            if (prevPoint.DistanceToSquared(firstPoint) < dynamicTolerance)
            {
                return true;
            }

            return false;
        }

        // Firm matches are marked as used up front, and this list is shared across branches, so a dead
        // end still consumes them.
        checkedSegments.AddRange(foundSegments.Where(s => s.Item3).Select(s => s.Item1));

        var allPoints3D = new List<List<IPoint2D>>();

        foreach (var found in foundSegments)
        {
            // Holds the points of this branch without the endpoint it shares with the chain, and a
            // successful deeper call appends its own points here too.
            var polygonPoints = new List<IPoint2D>();

            // On beginning of segment
            if (!found.Item2)
            {
                // Skip start point, AFAIK always 0
                for (int i = 1; i < segments2D[found.Item1].CurvePoints.Count; i++)
                {
                    polygonPoints.Add(new Point2D { X = segments2D[found.Item1].CurvePoints[i].X, Y = segments2D[found.Item1].CurvePoints[i].Y });
                }
            }
            else
            {
                // On end of segment

                // From end to start curve points for a selected segment
                for (int i = segments2D[found.Item1].CurvePoints.Count - 2; i >= 0; i--)
                {
                    polygonPoints.Add(new Point2D { X = segments2D[found.Item1].CurvePoints[i].X, Y = segments2D[found.Item1].CurvePoints[i].Y });
                }
            }

            // Each step uses a tolerance taken from the segment just added, clamped the same way
            // as the starting one, rather than the caller's tolerance.
            var d = segments2D[found.Item1].CurvePoints.First().DistanceToSquared(segments2D[found.Item1].CurvePoints.Last());
            if (d > 0.01)
            {
                d = 0.01;
            }

            if (d < Tolerance.SnapSquared)
            {
                d = Tolerance.SnapSquared;
            }

            // failPoints starts as this branch's points and, if the deeper call fails, may gain
            // that call's longest partial chain. allPoints3D keeps it for the fallback below.
            var failPoints = new List<IPoint2D>();
            failPoints.AddRange(polygonPoints);
            allPoints3D.Add(failPoints);
            // Loose matches are marked as used only while their branch is explored and are
            // released afterwards, so another branch may still take them.
            if (!found.Item3)
            {
                checkedSegments.Add(found.Item1);
            }

            if (FindNextSegmentRecursive(firstPoint, checkedSegments, segments2D, polygonPoints, failPoints, d))
            {
                // On success, the whole chain built below this branch is passed up to the caller.
                points.AddRange(polygonPoints);

                return true;
            }

            if (!found.Item3)
            {
                checkedSegments.Remove(found.Item1);
            }
        }

        // If every branch failed but the current point already lies near the start, the chain
        // counts as closed, without any of the branch points.
        if (prevPoint.DistanceToSquared(firstPoint) < dynamicTolerance)
        {
            return true;
        }

        // On failure, the longest branch chain (the first one on ties) is handed to the caller
        // through failedPoints.
        var max = -1;
        var maxSegments = -1;
        for (int i = 0; i < allPoints3D.Count; ++i)
        {
            var value = allPoints3D[i].Count;
            if (value > max)
            {
                max = value;
                maxSegments = i;
            }
        }

        if (maxSegments > -1)
        {
            failedPoints.AddRange(allPoints3D[maxSegments]);
        }

        return false;
    }
}
