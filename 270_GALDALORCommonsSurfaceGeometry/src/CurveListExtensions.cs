using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry;

public static class CurveListExtensions
{
    /// <summary>
    /// Create CurveSegments on each Curve
    /// </summary>
    public static void CreateCurveSegments(this IEnumerable<Curve> curves)
    {
        foreach (var c in curves)
        {
            c.CreateCurveSegments();
        }
    }

    /// <summary>
    /// Returns a BoundingBox that fits around the curves.
    /// </summary>
    /// <param name="curves"></param>
    /// <returns></returns>
    public static BoundingBox GetBoundingBox(this IEnumerable<Curve> curves)
    {
        // Reset puts the box in its empty state before Update grows it, so an empty input gives a
        // reset box rather than one holding the origin.
        var boundingBox = new BoundingBox();
        boundingBox.Reset();

        foreach (var curve in curves)
        {
            boundingBox.Update(curve.BoundingBox);
        }

        return boundingBox;
    }

    /// <summary>
    /// Join curves into list.
    /// </summary>
    /// <param name="curves"> The Curves</param>
    /// <returns> Returns the combined/joined curves</returns>
    public static Curve Join(this IEnumerable<Curve> curves)
    {
        if (curves == null) return null;

        var curveList = curves.ToList();

        if (curveList.Count <= 0) return null;

        // A single curve is returned as is, not copied, so the caller gets back the same instance.
        if (curveList.Count == 1) return curveList[0];

        var joinedCurve = InitializeJoinedCurve();

        var lists = curveList.ToConnectedLists();

        // Join only succeeds when every curve falls into one connected chain; a gap or a branch
        // gives more chains or a shorter chain, and null is returned instead of a partial join.
        if (lists == null || lists.Count != 1 || lists[0].Count != curveList.Count)
        {
            return null;
        }

        var list = lists[0];

        for (var i = 0; i < list.Count; i++)
        {
            var curve = list[i];

            // The first curve has no predecessor, so its direction is taken from the second curve:
            // if only its start touches the next curve, it points backwards and is reversed.
            if (i == 0)
            {
                //First Check
                if (list[1].IsPointOnCurveStartOrEnd(curve.CurvePoints[0], Tolerance.Snap)
                    && !list[1].IsPointOnCurveStartOrEnd(curve.CurvePoints[curve.CurvePoints.Count - 1], Tolerance.Snap))
                {
                    // Reversal works on a copy so the caller's curve keeps its orientation.
                    var reverseCurve = curve.CreateCopy();
                    reverseCurve.Reverse(true);
                    AddToJoined(joinedCurve, reverseCurve);
                }
                else
                {
                    AddToJoined(joinedCurve, curve);
                }
            }
            else
            {
                // Later curves are oriented by whether their start touches the previous curve in
                // the chain; otherwise a reversed copy is used so the input curve is not changed.
                if (list[i - 1].IsPointOnCurveStartOrEnd(curve.CurvePoints[0], Tolerance.Snap))
                {
                    AddToJoined(joinedCurve, curve);
                }
                else
                {
                    var reverseCurve = curve.CreateCopy();
                    reverseCurve.Reverse(true);
                    AddToJoined(joinedCurve, reverseCurve);
                }
            }
        }

        // Segments are rebuilt once, after all points are in place, since AddToJoined only appends
        // points.
        joinedCurve.CreateCurveSegments();

        return joinedCurve;
    }

    /// <summary>
    /// The joined curve keeps its points in the order given: sorting is switched off so the chained
    /// order is not rearranged.
    /// </summary>
    private static Curve InitializeJoinedCurve()
    {
        return new Curve
        {
            SortCriterion = EnumSortCriterion.Undefined,
            DoSortCurvePoints = false,
            DoSortProjectionPoints = false,
            ProjectionPlane = EnumProjection.XYZ,
            CurvePlane = EnumProjection.XYZ,
            SplineType = EnumSplineType.Cubic,
            IncludeInGraphics = false
        };
    }

    /// <summary>
    /// Appends sub to joined. The first point of sub is assumed to coincide with the last point of
    /// joined, so it is not added again; only its outgoing angle, direction and normal are carried
    /// over to the shared point.
    /// </summary>
    private static void AddToJoined(Curve joined, Curve sub)
    {
        // An empty joined curve takes every point of sub, including the first.
        if (joined.CurvePoints.Count <= 0)
        {
            foreach (var subCurvePoint in sub.CurvePoints)
            {
                joined.AddCurvePoint(new CurvePoint(subCurvePoint));
            }
        }
        else
        {
            var lastPointInJoined = joined.CurvePoints[joined.CurvePoints.Count - 1];
            var firstPointInSub = sub.CurvePoints[0];

            lastPointInJoined.AngleOutCode = firstPointInSub.AngleOutCode;
            lastPointInJoined.AngleOut = firstPointInSub.AngleOut;
            lastPointInJoined.DirectionOut = firstPointInSub.DirectionOut;
            lastPointInJoined.SurfaceNormalOut = firstPointInSub.SurfaceNormalOut;

            // Starts at 1 to skip the shared junction point; e.g. joining curves of 4 and 3 points
            // gives 4 + 2 = 6 points.
            for (var i = 1; i < sub.CurvePoints.Count; i++)
            {
                joined.AddCurvePoint(new CurvePoint(sub.CurvePoints[i]));
            }
        }

        // Seam and limit names of every part are collected on the joined curve.
        joined.AddSeamNames(sub.SeamNames);
        joined.AddLimitNames(sub.LimitNames);
    }

    /// <summary>
    /// Return List of Connected Lists of Curves
    /// </summary>
    public static List<List<Curve>> ToConnectedLists(this IList<Curve> curves)
    {
        // Any curve with fewer than two points makes the whole result empty, not just that curve
        // skipped, because the chain walk reads first and last points.
        if (curves == null || curves.Count <= 0 || curves.Any(c => c.CurvePoints.Count < 2))
        {
            return new List<List<Curve>>();
        }

        if (curves.Count == 1 && curves[0].IsClosedCurve())
        {
            return new List<List<Curve>> { new List<Curve> { curves[0] } };
        }

        var remainingCurves = curves.ToList();
        var lists = new List<List<Curve>>();

        if (curves.Count <= 0)
            return lists;

        var beSafe = 0;
        // Each pass removes at least the seed curve from remainingCurves, so Count+1 passes are
        // enough to use up every curve; beSafe guards against a pass that removes nothing.
        while (beSafe <= curves.Count && remainingCurves.Count > 0)
        {
            beSafe++;

            var list = remainingCurves.ToConnectedList();
            foreach (var curve in list)
            {
                remainingCurves.Remove(curve);
            }

            lists.Add(list);
        }

        return lists;
    }

    /// <summary>
    /// Builds one chain starting from curves[0]: first walks forward from its last point, then
    /// backwards from its first point. Curves that do not touch the chain within Tolerance.Snap are
    /// left out; an empty list comes back for null, empty input or any curve with fewer than two
    /// points.
    /// </summary>
    private static List<Curve> ToConnectedList(this IList<Curve> curves)
    {

        if (curves == null || curves.Count <= 0 || curves.Any(c => c.CurvePoints.Count < 2))
        {
            return new List<Curve>();
        }

        if (curves.Count == 1 && curves[0].IsClosedCurve())
        {
            return new List<Curve> { curves[0] };
        }

        var list = new List<Curve>();

        var curveUp = curves[0];
        var firstPointInCurve = curveUp.CurvePoints.First();
        list.Add(curveUp);
        var nextPoint = curveUp.CurvePoints.Last();


        var beSafe = 0;
        // beSafe caps the walk at Count+1 passes, so a pass that finds no neighbour cannot loop
        // forever; the loop also ends once every curve has been skipped.
        while (beSafe <= curves.Count && nextPoint != null)
        {
            beSafe++;
            foreach (var curve in curves)
            {
                if (curve == curveUp || list.Contains(curve)) continue; //Skip the one already added, and the ones already in the list
                // Only the curve's start is compared against the chain end; a matching start means
                // the curve runs forward, so the next end to match is its last point.
                if (curve.CurvePoints[0].DistanceToSquared(nextPoint) < Tolerance.SnapSquared)
                {
                    curveUp = curve;
                    list.Add(curveUp);
                    nextPoint = curve.CurvePoints.Last();
                    // Reference equality on the chain's first point: the closed-list shortcut
                    // fires only when the very same CurvePoint instance comes back, not a point
                    // within tolerance.
                    if (nextPoint == firstPointInCurve && list.Count == curves.Count)
                        return list; //Found a closed list.
                    break;
                }
                // A matching last point means the curve runs backwards relative to the chain, so
                // the next end to match is its first point.
                if (curve.CurvePoints.Last().DistanceToSquared(nextPoint) < Tolerance.SnapSquared)
                {
                    curveUp = curve;
                    list.Add(curveUp);
                    nextPoint = curve.CurvePoints[0];
                    if (nextPoint == firstPointInCurve && list.Count == curves.Count)
                        return list; //Found a closed list.
                    break;
                }
            }
        }

        // Second pass grows the chain backwards from the first curve's start, inserting at the
        // front so the list stays in walk order.
        beSafe = 0;
        nextPoint = firstPointInCurve;
        curveUp = list[0];
        while (beSafe <= curves.Count && nextPoint != null)
        {
            beSafe++;
            foreach (var curve in curves)
            {
                if (curve == curveUp || list.Contains(curve)) continue; //Skip the one already added
                if (curve.CurvePoints[0].DistanceToSquared(nextPoint) < Tolerance.SnapSquared)
                {
                    curveUp = curve;
                    list.Insert(0, curveUp);
                    nextPoint = curve.CurvePoints.Last();
                    if (nextPoint == firstPointInCurve && list.Count == curves.Count)
                        return list; //Found a closed list.
                    break;
                }
                if (curve.CurvePoints.Last().DistanceToSquared(nextPoint) < Tolerance.SnapSquared)
                {
                    curveUp = curve;
                    list.Insert(0, curveUp);
                    nextPoint = curve.CurvePoints[0];
                    if (nextPoint == firstPointInCurve && list.Count == curves.Count)
                        return list; //Found a closed list.
                    break;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Create a copy of a list of curves, the points in the copied curves will be referenced to the same
    /// newly created points.
    /// </summary>
    /// <returns></returns>
    public static List<Curve> CreateCopy(this IList<Curve> curves)
    {
        var curvesCopied = new List<Curve>();
        foreach (var curve in curves)
        {
            curvesCopied.Add(curve.CreateCopy());
        }
        return curvesCopied;
    }

    /// <summary>
    /// Returns a BoundingBox that fits around the curves.
    /// </summary>
    /// <param name="curves"></param>
    /// <returns></returns>
    public static BoundingBox GetBoundingBox(this IList<Curve> curves)
    {
        var boundingBox = new BoundingBox();
        boundingBox.Reset();

        foreach (var curve in curves)
        {
            boundingBox.Update(curve.BoundingBox);
        }

        return boundingBox;
    }

    /// <summary>
    /// check if list of curves (in unordered form) may form a closed curve
    /// </summary>
    public static bool IsClosedCurve(this IList<Curve> curves)
    {
        // Fewer than two curves never counts as closed here, even if a single curve closes on
        // itself.
        if (curves.Count < 2) return false;
        if (curves.Count == 2 && (
            (curves[0].CurvePoints[0].DistanceToSquared(curves[1].CurvePoints[curves[1].CurvePoints.Count - 1])
             < Tolerance.SnapSquared || curves[0].CurvePoints[0].DistanceToSquared(curves[1].CurvePoints[0])
             < Tolerance.SnapSquared) &&
            (curves[0].CurvePoints[curves[0].CurvePoints.Count - 1]
                 .DistanceToSquared(curves[1].CurvePoints[curves[1].CurvePoints.Count - 1])
             < Tolerance.SnapSquared || curves[0].CurvePoints[curves[0].CurvePoints.Count - 1]
                 .DistanceToSquared(curves[1].CurvePoints[0])
             < Tolerance.SnapSquared)))
        {
            return true;
        }

        // DistanceToSquared is already non-negative, so Math.Abs does not change the result.
        if (curves.Count != 2 && (
            Math.Abs(curves[0].CurvePoints[0]
                         .DistanceToSquared(curves[curves.Count - 1]
                             .CurvePoints[curves[curves.Count - 1].CurvePoints.Count - 1])) < Tolerance.SnapSquared ||
            Math.Abs(curves[0].CurvePoints[0].DistanceToSquared(curves[curves.Count - 1].CurvePoints[0])) < Tolerance.SnapSquared ||
            Math.Abs(curves[0].CurvePoints[curves[0].CurvePoints.Count - 1]
                         .DistanceToSquared(curves[curves.Count - 1]
                             .CurvePoints[curves[curves.Count - 1].CurvePoints.Count - 1])) < Tolerance.SnapSquared ||
            Math.Abs(curves[0].CurvePoints[curves[0].CurvePoints.Count - 1]
                         .DistanceToSquared(curves[curves.Count - 1].CurvePoints[0])) < Tolerance.SnapSquared))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Trim the curves by attempting to remove sections with a list of curves enforcing a closed shape.
    /// Will attempt to work backwards from the user selected points
    /// </summary>
    /// <param name="curves">List of curves to trim</param>
    /// <param name="cp1">First point of closest curve, will be used as the last point in the final curve</param>
    /// <param name="cp2">Second point of closest curve, will be used as the first point in the final curve</param>
    /// <param name="removedCurves">Curves removed during trim</param>
    /// <param name="trimIntersectionEntries">Applied if Intersection, but wants to keep main interval only</param>
    /// <returns>True if the trim was a success</returns>
    public static bool TrimClosedCurve(this IList<Curve> curves, CurvePoint cp1, CurvePoint cp2,
        out IList<Curve> removedCurves, bool trimIntersectionEntries = false)
    {
        removedCurves = new List<Curve>();
        // removedCurves is assigned first so the out value is never null, even on an early false.
        if (curves.Count < 2) return false;

        //Nodes are where user has selected to start and stop the trims.
        //I do not know which select node is in closest contact with the object, so I check for both. 
        //If the user has selected a node closest to the curve, it will find a ending node closer to the curve, but if it is
        //the node furthest away it will be the first node.

        var intervals = new List<Tuple<Curve, CurveInterval>>();
        var foundFirstCurve = false;
        var foundSecondCurve = false;
        var passedSeam = false;
        var splitCurveAtSeam = false;
        var firstCurveAdded = cp2;
        var indexOfStart = 0;
        var indexOfEnd = 0;
        for (var i = 0; i < curves.Count; i++)
        {
            var iCurve = curves[i];

            //Check if the curve traverses a loop back to start, either if the next to last Contains the First or Last
            var seamMatchComplete = false;
            // seamMatchComplete is true when this curve's start touches the next curve, or for the
            // last curve, when its end touches the previous one; it decides which side of a picked
            // point is kept.
            if (i < curves.Count - 1) //check match up against the next one.
            {
                var tmpNextCurve = curves[i + 1];

                if (tmpNextCurve.CurvePoints[0].DistanceToSquared(iCurve.CurvePoints[0])
                    < Tolerance.SnapSquared
                 || tmpNextCurve.CurvePoints[tmpNextCurve.CurvePoints.Count - 1]
                    .DistanceToSquared(iCurve.CurvePoints[0]) < Tolerance.SnapSquared)
                    seamMatchComplete = true;
            }
            else //Check match up against the previous one
            {
                // Safe only because curves has at least two items: the last index is always at
                // least 1.
                var tmpPreviousCurve = curves[i - 1];

                if (tmpPreviousCurve.CurvePoints[0]
                        .DistanceToSquared(iCurve.CurvePoints[iCurve.CurvePoints.Count - 1])
                    < Tolerance.SnapSquared
                 || tmpPreviousCurve.CurvePoints[tmpPreviousCurve.CurvePoints.Count - 1]
                    .DistanceToSquared(iCurve.CurvePoints[iCurve.CurvePoints.Count - 1]) < Tolerance.SnapSquared)
                    seamMatchComplete = true;
            }

            if (!foundFirstCurve)
            {
                //check for both on same curve
                var foundP1 = iCurve.ICurvePointOnCurve(cp1,
                    out var distToP1Intercept,
                    out _,
                    out var segIndexP1,
                    Tolerance.Snap);

                var foundP2 = iCurve.ICurvePointOnCurve(cp2,
                    out var distToP2Intercept,
                    out _,
                    out var thisSegIndexP2,
                    Tolerance.Snap);

                //Select Nodes on same curve, so going to assign the nodes, and if the end if found first assume that is the beginning but allow for the end to be selected.
                if (foundP1 && foundP2)
                {
                    // Both points on one curve: the interval always runs from the lower segment
                    // index and distance to the higher, whichever picked point that is.
                    if (seamMatchComplete)
                    {
                        if (segIndexP1 > thisSegIndexP2 ||
                            (thisSegIndexP2 == segIndexP1 && distToP1Intercept > distToP2Intercept))
                        {
                            intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                                new CurveInterval(thisSegIndexP2, segIndexP1, distToP2Intercept, distToP1Intercept,
                                    cp2, cp1, iCurve)));
                        }
                        else
                        {
                            intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                                new CurveInterval(segIndexP1, thisSegIndexP2, distToP1Intercept, distToP2Intercept,
                                    cp1, cp2, iCurve)));
                            // Keeping the span across the seam means the curve has to be cut at
                            // both points instead of trimmed.
                            passedSeam = true;
                            splitCurveAtSeam = true;
                        }
                    }
                    else if (segIndexP1 > thisSegIndexP2 ||
                             (thisSegIndexP2 == segIndexP1 && distToP1Intercept > distToP2Intercept))
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(thisSegIndexP2, segIndexP1, distToP2Intercept, distToP1Intercept, cp2,
                                cp1, iCurve)));
                        passedSeam = true;
                        splitCurveAtSeam = true;
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(segIndexP1, thisSegIndexP2, distToP1Intercept, distToP2Intercept, cp1,
                                cp2, iCurve)));
                    }

                    foundFirstCurve = true;
                    foundSecondCurve = true;
                    indexOfStart = i;
                    indexOfEnd = i;
                }
                else if (foundP1)
                {
                    if (seamMatchComplete)
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(0, segIndexP1, 0,
                                distToP1Intercept, iCurve.CurvePoints[0], cp1, iCurve)));
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(segIndexP1, iCurve.Segments.Count - 1, distToP1Intercept,
                                iCurve.Segments[iCurve.Segments.Count - 1].TLength, cp1,
                                iCurve.CurvePoints[iCurve.CurvePoints.Count - 1], iCurve)));
                    }

                    foundFirstCurve = true;
                    indexOfStart = i;
                }
                else if (foundP2)
                {
                    if (seamMatchComplete)
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(thisSegIndexP2, iCurve.Segments.Count - 1, distToP2Intercept,
                                iCurve.Segments[iCurve.Segments.Count - 1].TLength, cp2,
                                iCurve.CurvePoints[iCurve.CurvePoints.Count - 1], iCurve)));
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(0, thisSegIndexP2, 0, distToP2Intercept, iCurve.CurvePoints[0], cp2,
                                iCurve)));
                    }


                    // When cp2 is met first, the search for the end curve switches to cp1.
                    firstCurveAdded = cp1;
                    foundFirstCurve = true;
                    // Finding cp2 first means the walk crossed the loop seam, so the curves
                    // between the two found ones are dropped rather than the outer ones.
                    passedSeam = true;
                    indexOfStart = i;
                }
            }
            else if (!foundSecondCurve)
            {
                var foundP2 = iCurve.ICurvePointOnCurve(firstCurveAdded, out var distToP2Intercept, out _, out var segIndexP2, Tolerance.Snap);

                if (foundP2)
                {
                    if (passedSeam)
                    {
                        if (seamMatchComplete)
                        {
                            intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                                new CurveInterval(0, segIndexP2, 0, distToP2Intercept, iCurve.CurvePoints[0],
                                    firstCurveAdded, iCurve)));
                        }
                        else
                        {
                            intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                                new CurveInterval(segIndexP2, iCurve.Segments.Count - 1, distToP2Intercept,
                                    iCurve.Segments[iCurve.Segments.Count - 1].TLength, firstCurveAdded,
                                    iCurve.CurvePoints[iCurve.CurvePoints.Count - 1], iCurve)));
                        }
                    }
                    else if (seamMatchComplete)
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(segIndexP2, iCurve.Segments.Count - 1, distToP2Intercept,
                                iCurve.Segments[iCurve.Segments.Count - 1].TLength, firstCurveAdded,
                                iCurve.CurvePoints[iCurve.CurvePoints.Count - 1], iCurve)));
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(0, segIndexP2, 0, distToP2Intercept, iCurve.CurvePoints[0],
                                firstCurveAdded, iCurve)));
                    }

                    foundSecondCurve = true;
                    indexOfEnd = i;
                }
            }
        }

        if (passedSeam)
        {
            // Across the seam the removed curves are those strictly between start and end;
            // otherwise those before the start and after the end.
            for (var i = indexOfStart + 1; i < indexOfEnd; i++)
            {
                removedCurves.Add(curves[i]);
            }
        }
        else
        {
            for (var i = 0; i < indexOfStart; i++)
            {
                removedCurves.Add(curves[i]);
            }

            for (var i = indexOfEnd + 1; i < curves.Count; i++)
            {
                removedCurves.Add(curves[i]);
            }
        }

        if (intervals.Count == 0)
            return false;

        // A single curve holding both points and spanning the seam is split at both points instead
        // of trimmed.
        if (splitCurveAtSeam)
        {
            List<OBBEBEX.One.Geometry.Point3D> pointlist = new List<OBBEBEX.One.Geometry.Point3D> {
                intervals[0].Item2.Start.CurvePoint.Point3D,
                intervals[0].Item2.End.CurvePoint.Point3D
            };
            var newCurveList = intervals[0].Item1.Split(pointlist, true, false);
            // An empty split result returns true without changing curves.
            if (newCurveList.Count == 0) return true;

            if (newCurveList.Count == 1)
            {
                removedCurves.Add(intervals[0].Item1);
                curves.Remove(intervals[0].Item1);
                return true;
            }

            // With two pieces the piece kept is the one away from whichever picked point lies on
            // the curve's start or end; if neither does, the trim fails.
            if (newCurveList.Count == 2)
            {
                if (intervals[0].Item2.Start.CurvePoint.DistanceToSquared(intervals[0].Item1.CurvePoints[0]) <
                    Tolerance.SnapSquared)
                {
                    removedCurves.Add(intervals[0].Item1);
                    curves.Remove(intervals[0].Item1);
                    curves.Add(newCurveList[1]);
                    return true;
                }

                if (intervals[0].Item2.End.CurvePoint.DistanceToSquared(
                        intervals[0].Item1.CurvePoints[intervals[0].Item1.CurvePoints.Count - 1]) <
                    Tolerance.SnapSquared)
                {
                    removedCurves.Add(intervals[0].Item1);
                    curves.Remove(intervals[0].Item1);
                    curves.Add(newCurveList[0]);
                    return true;
                }

                return false;
            }

            {
                // Three or more pieces: the outer first and third pieces are kept and the middle
                // one is dropped.
                removedCurves.Add(intervals[0].Item1);
                curves.Remove(intervals[0].Item1);
                curves.Add(newCurveList[0]);
                curves.Add(newCurveList[2]);
                return true;
            }
        }

        // Iterates a copy because intervals is changed inside the loop.
        foreach (var i in intervals.ToList())
        {
            // A curve whose trim fails is dropped whole and counted as removed.
            if (!i.Item1.Trim(i.Item2, false, true))
            {
                intervals.Remove(i);

                removedCurves.Add(i.Item1);
            }
        }

        // Removals happen after the loop so the indices used above stay valid.
        foreach (var remCurves in removedCurves)
        {
            curves.Remove(remCurves);
        }

        if (intervals.Count == 0) return false;

        return true;
    }

    /// <summary>
    /// Trim the curves by attempting to remove sections with a list of curves enforcing a closed shape.
    /// Will attempt to work backwards from the user selected points
    /// </summary>
    /// <param name="curves">List of curves to trim</param>
    /// <param name="cp1">First point of closest curve, will be used as the last point in the final curve</param>
    /// <param name="cp2">Second point of closest curve, will be used as the first point in the final curve</param>
    /// <param name="removedCurves">Curves removed during trim</param>
    /// <param name="trimIntersectionEntries">Applied if Intersection, but wants to keep main interval only</param>
    /// <returns>True if the trim was a success</returns>
    public static bool Trim(this IList<Curve> curves, CurvePoint cp1, CurvePoint cp2, out IList<Curve> removedCurves, bool trimIntersectionEntries = false)
    {
        removedCurves = new List<Curve>();
        if (curves.Count < 2) return false;

        //Nodes are where user has selected to start and stop the trims.
        //I do not know which select node is in closest contact with the object, so I check for both. 
        //If the user has selected a node closest to the curve, it will find a ending node closer to the curve, but if it is
        //the node furthest away it will be the first node.

        var intervals = new List<Tuple<Curve, CurveInterval>>();
        var foundFirstCurve = false;
        var foundSecondCurve = false;
        var firstCurveAdded = cp2;
        for (var i = 0; i < curves.Count; i++)
        {
            var iCurve = curves[i];

            //Check if the curve traverses a loop back to start, either if the next to last Contains the First or Last
            var seamMatchComplete = false;
            if (i < curves.Count - 1) //check match up against the next one.
            {
                var tmpNextCurve = curves[i + 1];

                if (tmpNextCurve.CurvePoints[0].DistanceToSquared(iCurve.CurvePoints[0]) < Tolerance.SnapSquared
                 || tmpNextCurve.CurvePoints[tmpNextCurve.CurvePoints.Count - 1]
                    .DistanceToSquared(iCurve.CurvePoints[0]) < Tolerance.SnapSquared)
                    seamMatchComplete = true;
            }
            else //Check match up against the previous one
            {
                var tmpPreviousCurve = curves[i - 1];

                if (tmpPreviousCurve.CurvePoints[0].DistanceToSquared(iCurve.CurvePoints[iCurve.CurvePoints.Count - 1])
                    < Tolerance.SnapSquared
                 || tmpPreviousCurve.CurvePoints[tmpPreviousCurve.CurvePoints.Count - 1]
                    .DistanceToSquared(iCurve.CurvePoints[iCurve.CurvePoints.Count - 1]) < Tolerance.SnapSquared)
                    seamMatchComplete = true;
            }

            // Once both ends are found, every later curve is outside the kept range.
            if (foundFirstCurve && foundSecondCurve)
            {
                removedCurves.Add(iCurve);
                continue;
            }

            if (!foundFirstCurve)
            {
                //check for both on same curve
                var foundP1 = iCurve.ICurvePointOnCurve(cp1,
                    out var distToP1Intercept,
                    out _,
                    out var segIndexP1,
                    Tolerance.Snap);

                var foundP2 = iCurve.ICurvePointOnCurve(cp2,
                    out var distToP2Intercept,
                    out _,
                    out var thisSegIndexP2,
                    Tolerance.Snap);

                if (foundP1 && foundP2)
                {
                    if (segIndexP1 > thisSegIndexP2 || (thisSegIndexP2 == segIndexP1 && distToP1Intercept > distToP2Intercept))
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(thisSegIndexP2, segIndexP1, distToP2Intercept, distToP1Intercept, cp2, cp1, iCurve)));
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(segIndexP1, thisSegIndexP2, distToP1Intercept, distToP2Intercept, cp1, cp2, iCurve)));
                    }

                    foundFirstCurve = true;
                    foundSecondCurve = true;
                }
                //Check if one is on the curve
                else if (foundP1)
                {
                    if (seamMatchComplete)
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(0, segIndexP1, 0,
                                distToP1Intercept, iCurve.CurvePoints[0], cp1, iCurve)));
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(segIndexP1, iCurve.Segments.Count - 1, distToP1Intercept,
                                iCurve.Segments[iCurve.Segments.Count - 1].TLength, cp1,
                                iCurve.CurvePoints[iCurve.CurvePoints.Count - 1], iCurve)));
                    }

                    foundFirstCurve = true;
                }
                else if (foundP2)
                {
                    if (seamMatchComplete)
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(0, thisSegIndexP2, 0, distToP2Intercept, iCurve.CurvePoints[0], cp2,
                                iCurve)));
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(thisSegIndexP2, iCurve.Segments.Count - 1, distToP2Intercept,
                                iCurve.Segments[iCurve.Segments.Count - 1].TLength, cp2,
                                iCurve.CurvePoints[iCurve.CurvePoints.Count - 1], iCurve)));
                    }

                    firstCurveAdded = cp1;
                    foundFirstCurve = true;
                }
            }
            else if (!foundSecondCurve)
            {
                var foundP2 = iCurve.ICurvePointOnCurve(firstCurveAdded,
                    out var distToP2Intercept,
                    out _,
                    out var segIndexP2,
                    Tolerance.Snap);

                if (foundP2)
                {
                    if (seamMatchComplete)
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(segIndexP2, iCurve.Segments.Count - 1, distToP2Intercept,
                                iCurve.Segments[iCurve.Segments.Count - 1].TLength, firstCurveAdded,
                                iCurve.CurvePoints[iCurve.CurvePoints.Count - 1], iCurve)));
                    }
                    else
                    {
                        intervals.Add(new Tuple<Curve, CurveInterval>(iCurve,
                            new CurveInterval(0, segIndexP2, 0, distToP2Intercept, iCurve.CurvePoints[0], firstCurveAdded,
                                iCurve)));
                    }

                    foundSecondCurve = true;
                }
            }

            // Curves seen before the first picked point are outside the range and removed.
            if (!foundFirstCurve) 
            {
                removedCurves.Add(iCurve);
            }
        }

        if (intervals.Count == 0)
            return false;

        foreach (var i in intervals.ToList())
        {
            if (!i.Item1.Trim(i.Item2, false, true))
            {
                intervals.Remove(i);

                removedCurves.Add(i.Item1);
            }
        }

        foreach (var remCurves in removedCurves)
        {
            curves.Remove(remCurves);
        }


        if (intervals.Count == 0) return false;

        return true;
    }

    /// <summary>
    /// Locating a curve on the geometric interval (if any).
    /// </summary>
    public static Curve FindCurveOnInterval(this List<Curve> curveList, Point3D startPoint, Point3D endPoint, bool preferIntervalInCorrectOrder = false)
    {
        Curve fallbackCurve = null;

        foreach (var curve in curveList)
        {
            if (curve.ArePointsOnCurveStartAndEnd(startPoint, endPoint, Tolerance.Snap, out var isReversed))
            {
                if (!isReversed || !preferIntervalInCorrectOrder)
                {
                    return curve;
                }
                else
                {
                    fallbackCurve = curve;
                }
            }
        }

        return fallbackCurve;
    }

    /// <summary>
    /// Collects curves from the specified list that are not on the geometric interval defined by the 
    /// start and end points.
    /// </summary>
    /// <param name="curveList">The list of curves to filter.</param>
    /// <param name="startPoint">The starting point of the geometric interval.</param>
    /// <param name="endPoint">The ending point of the geometric interval.</param>
    public static List<Curve> FindCurvesNotOnInterval(this List<Curve> curveList, Point3D startPoint, Point3D endPoint)
    {
        var curveOnInterval = FindCurveOnInterval(curveList, startPoint, endPoint, false);
        // When no curve lies on the interval, curveOnInterval is null, so every non-null curve is
        // returned.
        return curveList.Where(c => c != curveOnInterval).ToList();
    }

    /// <summary>
    /// Determines whether all curves in the given collection lie in the same plane.
    /// </summary>
    /// <param name="curves">A collection of <see cref="Curve"/> objects to be checked for planar coincidence.</param>
    /// <param name="plane">When this method returns, contains the <see cref="PlaneObject"/> that all curves lie in, if such a plane
    /// exists; otherwise, <see langword="null"/>.</param>
    /// <returns><see langword="true"/> if all curves are in the same plane; otherwise, <see langword="false"/>. Returns <see langword="true"/>
    /// also if the collection is empty or contains only one curve.</returns>
    private static bool AreInSamePlane(this IEnumerable<Curve> curves, out PlaneObject plane)
    {
        plane = null;
        var planes = new List<PlaneObject>();

        foreach (var curve in curves)
        {
            if (!curve.IsInPlane(out var p1, out var p2)) return false;

            // Candidates are taken once, from the first curve.
            if (planes.Count == 0)
            {
                if (p1 != null) planes.Add(p1);
                if (p2 != null) planes.Add(p2);
            }

            if (p1 != null)
            {
                plane = planes.FirstOrDefault(p => p.IsSamePlaneAs(p1));
            }

            if (p2 != null && plane == null)
            {
                plane = planes.FirstOrDefault(p => p.IsSamePlaneAs(p2));
            }


            // Plane is reset each round, so a curve with no plane matching the candidates ends the
            // check with false.
            if (plane == null) return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the plane in which all curves lie if they all lie in a common plane.
    /// </summary>
    /// <remarks>This method requires that all curves in the Curves collection lie in the same
    /// plane. If this condition is not met, the method returns <see langword="null"/>.</remarks>
    /// <returns>A PlaneObject representing the common plane of all curves if they are coplanar; otherwise, null.</returns>
    public static PlaneObject GetPlane(this IEnumerable<Curve> curves)
    {
        // Empty input also gives null, since the plane out value is never set then.
        if (AreInSamePlane(curves, out var planeObject))
        {
            return planeObject;
        }
        return null;
    }

    /// <summary>
    /// Finds implicit intersections between pre-calculated curves and updates ExtraIntersection in each of them, and
    /// update which interval each curve snap too.
    /// </summary>
    /// <param name="curves">The list of pre-calculted curves.</param>
    public static void FindImplicitCurveIntersectionsAndAdjustCurves(this List<Curve> curves)
    {
        SurfaceHelper.FindImplicitCurveIntersectionsAndAdjustCurves(curves);
    }

    /// <summary>
    /// Combines two lists of surface curves, eliminating any curves that overlap each other.
    /// </summary>
    /// <remarks>This method ensures that no two curves in the resulting list overlap in space. If multiple
    /// curves overlap, only the minimal set of non-overlapping curves is returned.</remarks>
    /// <param name="curves">An enumerable collection of existing interesection surface curves.</param>
    /// <param name="otherCurves">An enumerable collection of other surface curves to be merged with the first collection.</param>
    /// <returns>A new list containing the union of both collections, with overlapping curves removed.</returns>
    public static List<Curve> GetNonOverlappingUnionWith(this IEnumerable<IntersectionCurve> curves, IEnumerable<Curve> otherCurves)
    {
        // Null input curves pass on as null and are treated as empty below.
        return GetNonOverlappingUnionWith(curves?.SelectMany(ic => ic.Curves), otherCurves);
    }

    /// <summary>
    /// Combines two lists of surface curves, eliminating any curves that overlap each other.
    /// </summary>
    /// <remarks>This method ensures that no two curves in the resulting list overlap in space. If multiple
    /// curves overlap, only the minimal set of non-overlapping curves is returned.</remarks>
    /// <param name="curves">An enumerable collection of existing surface curves.</param>
    /// <param name="otherCurves">An enumerable collection of other surface curves to be merged with the first collection.</param>
    /// <returns>A new list containing the union of both collections, with overlapping curves removed.</returns>
    public static List<Curve> GetNonOverlappingUnionWith(this IEnumerable<Curve> curves, IEnumerable<Curve> otherCurves)
    {
        var curveList = curves != null ? curves.ToList() : [];
        var otherCurveList = otherCurves != null ? otherCurves.ToList() : [];

        // With one side empty the other list is returned as is, not deduplicated.
        if (curveList.Count <= 0) return otherCurveList;
        if (otherCurveList.Count <= 0) return curveList;

        // HashSet drops duplicate references; the order of the returned list is not defined.
        var newCurves = new HashSet<Curve>(curveList);

        foreach (var curve in otherCurveList)
        {
            if (curve != null)
            {
                var queue = new Queue<Curve>();
                queue.Enqueue(curve);

                while (queue.Any())
                {
                    var q = queue.Dequeue();
                    foreach (var existingCurve in curveList)
                    {
                        if (AreCurvesOverlapping(existingCurve, q, out var keep, out var keepNew, out var splitCurveInInterval))
                        {
                            if (!keep)
                            {
                                newCurves.Remove(existingCurve);
                            }

                            if (keepNew)
                            {
                                newCurves.Add(q);
                            }
                            else
                            {
                                newCurves.Remove(q);
                            }
                            if (splitCurveInInterval?.Count > 0)
                            {
                                newCurves.UnionWith(splitCurveInInterval);
                                foreach (var curveToAdd in splitCurveInInterval)
                                {
                                    queue.Enqueue(curveToAdd);
                                }
                            }

                            // Only the first overlapping existing curve is handled per curve taken
                            // from the queue.
                            break;
                        }
                        else
                        {
                            // A curve that does not overlap this existing curve is added at once,
                            // before later existing curves are checked; a later overlap may remove
                            // it again.
                            newCurves.Add(q);
                        }
                    }
                }
            }
        }

        return newCurves.ToList();
    }

    /// <summary>
    /// Combines two lists of surface curves, eliminating any curves that overlap each other.
    /// </summary>
    /// <remarks>This method ensures that no two curves in the resulting list overlap in space. If multiple
    /// curves overlap, only the minimal set of non-overlapping curves is returned.</remarks>
    /// <param name="curves">An enumerable collection of surface curves to filter for overlaps.</param>
    /// <returns>A new list containing only non-overlapping curves from the combined input.</returns>
    public static List<Curve> GetNonOverlappingCurves(this IEnumerable<IntersectionCurve> curves)
    {
        var allCurves = curves != null ? curves.SelectMany(ic => ic.Curves).ToList() : [];
        
        if (allCurves.Count <= 0) return allCurves;

        var newCurves = new HashSet<Curve>(allCurves);

        for (var i = 0; i < allCurves.Count; i++)
        {
            var curve = allCurves[i];
            if (curve != null)
            {
                var queue = new Queue<Curve>();
                queue.Enqueue(curve);

                while (queue.Any())
                {
                    var q = queue.Dequeue();
                    // Split pieces are compared only with curves after the one they came from.
                    for (var j = i+1; j < allCurves.Count; j++)
                    {
                        var existingCurve = allCurves[j];
                        if (existingCurve == null)
                            continue;

                        if (AreCurvesOverlapping(existingCurve, q, out var keep, out var keepNew, out var splitCurveInInterval))
                        {
                            if (!keep)
                            {
                                newCurves.Remove(existingCurve);
                            }

                            if (!keepNew)
                            {
                                newCurves.Remove(q);
                            }
                            if (splitCurveInInterval?.Count > 0)
                            {
                                newCurves.UnionWith(splitCurveInInterval);
                                foreach (var curveToAdd in splitCurveInInterval)
                                {
                                    queue.Enqueue(curveToAdd);
                                }
                            }

                            break;
                        }
                    }
                }
            }
        }

        return newCurves.ToList();
    }

    /// <summary>
    /// Replaces all current Curves with the <paramref name="otherCurves"/> if there is only one curve in <paramref name="otherCurves"/>
    /// that overlaps each curve in <paramref name="curves"/>.
    /// </summary>
    /// <remarks>This method ensures that no two curves in the resulting list overlap in space.</remarks>
    /// <param name="curves">An enumerable collection of surface curves to filter for overlaps.</param>
    /// <param name="otherCurves">An enumerable collection of surface curves to replace overlaps with.</param>
    /// <returns>A new list containing all of the <paramref name="otherCurves"/> curves + the current <paramref name="curves"/> that 
    /// doesn't overlap with any of the <paramref name="otherCurves"/> curves.</returns>
    public static List<Curve> ReplaceCurvesOnlyWithOverlappingOtherCurves(this IEnumerable<Curve> curves, IEnumerable<Curve> otherCurves)
    {
        // A null curves gives an empty list, not otherCurves.
        if (curves == null)
            return new List<Curve>();

        var curveList = curves.ToList();
        var otherCurveList = otherCurves.ToList();

        if (curveList.Count <= 0) return otherCurveList;

        var newCurves = new HashSet<Curve>(otherCurveList);

        var overlappingPairs = new Dictionary<Curve, List<Curve>>();

        foreach (var curve in otherCurveList)
        {
            if (curve != null)
            {
                var q = curve; 
                foreach (var existingCurve in curveList)
                {
                    // AreCurvesOverlapping may split curve2 as a side effect; the split pieces are
                    // ignored here.
                    if (AreCurvesOverlapping(existingCurve, q, out _, out var keepNew, out _))
                    {
                        if (!keepNew)
                        {
                            if (!overlappingPairs.ContainsKey(existingCurve))
                            {
                                overlappingPairs.Add(existingCurve, new List<Curve> { q });
                            }
                            else
                            {
                                overlappingPairs[existingCurve].Add(q);
                            }
                        }
                    }
                }
            }
        }

        foreach (var existingCurve in curveList)
        {
            if (existingCurve != null && !overlappingPairs.ContainsKey(existingCurve))
            {
                newCurves.Add(existingCurve);
            }
        }

        foreach (var overlappingPair in overlappingPairs)
        {
            if (overlappingPair.Value.Count == 1)
            {
                newCurves.Remove(overlappingPair.Value[0]);
                newCurves.Add(overlappingPair.Key);
            }
        }

        return newCurves.ToList();
    }

    /// <summary>
    /// Evaluates whether two curves overlap and determines how they should be handled in the context
    /// of an intersection operation.
    /// </summary>
    /// <param name="curve1">The first curve to compare for overlap. Cannot be null.</param>
    /// <param name="curve2">The second curve to compare for overlap. Cannot be null.</param>
    /// <param name="keepCurve1">When this method returns, indicates whether <paramref name="curve1"/> should be kept. True if the overlapping
    /// portion is not on the edge of <paramref name="curve1"/>; otherwise, false.</param>
    /// <param name="keepCurve2">When this method returns, indicates whether <paramref name="curve2"/> should be kept. True if the overlapping part
    /// is not on the edge of <paramref name="curve2"/>; otherwise, false.</param>
    /// <param name="splitCurvesToAdd">When this method returns, contains a list of split curves that should be added to the collection if any
    /// were created; otherwise, null.</param>
    /// <returns>true if <paramref name="curve1"/> and <paramref name="curve2"/> overlap; otherwise, false.</returns>
    private static bool AreCurvesOverlapping(Curve curve1, Curve curve2, out bool keepCurve1, out bool keepCurve2, out List<Curve> splitCurvesToAdd)
    {
        // Keep both curves by default. We should not delete both curves when they overlap.
        keepCurve1 = true;
        keepCurve2 = true;

        splitCurvesToAdd = null;

        if (curve1 == null) { keepCurve1 = false; }
        if (curve2 == null) { keepCurve2 = false; }
        if (curve1 == null || curve2 == null) { return false; }
        var tolerance = Tolerance.Snap;
        var toleranceDepth = Tolerance.Snap * 10;
        if (curve1.IsOverlapping(curve2, tolerance, toleranceDepth, out var overlapStartPoint, out var overlapEndPoint, out var splitRequired, out _))
        {
            // An overlap always drops curve2; curve1 is kept.
            keepCurve2 = false;

            // curve2 is split only when the overlap does not run from one end of curve2 to the
            // other, or a split is reported as required; the pieces come back in splitCurvesToAdd.
            if (splitRequired
                    || !curve2.IsPointOnCurveStartOrEnd(overlapStartPoint, tolerance)
                    || !curve2.IsPointOnCurveStartOrEnd(overlapEndPoint, tolerance))
            {
                curve2.Split(overlapStartPoint, overlapEndPoint, out _, out splitCurvesToAdd, false);
            }

            return true;
        }

        return false;
    }


}
