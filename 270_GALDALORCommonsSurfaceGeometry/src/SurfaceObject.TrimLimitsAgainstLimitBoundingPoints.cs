/*
 * Cuts the intersection curves of each limit surface down to the stretch between that limit's two
 * bounding points, then adds shared intersection references where a cut curve end meets another
 * limit curve. The main method works in two phases. The first phase trims single curves or
 * connected groups of curves in place. Closed loops try both directions on copies, and
 * bounding-box tests decide which arc is kept. Every successful cut is queued as a curve and
 * bounding-point pair, and the second phase reads the queue only after all limit surfaces are
 * done. A helper collects the intersection references that sit on a bounding box boundary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Collections.Concurrent;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        /// <summary>
        /// Trims the intersection curves of the limit surfaces against the limit bounding points.
        /// </summary>
        private void TrimLimitsAgainstLimitBoundingPoints()
        {
            //Store curve trims and correct them after all limits are processed 
            List<Tuple<Curve, CurvePoint>> curveTrims = new List<Tuple<Curve, CurvePoint>>();

            // Each limit surface is handled on its own. A limit with null BoundingPoints is
            // skipped entirely, so its curves are neither trimmed nor queued.
            foreach (var limitSurface in this.LimitSurfaces)
            {
                //Boundary conditions

                if (limitSurface.BoundingPoints != null)
                {
                    // Runs before anything reads the intersection curves or bounding points. Every
                    // CurvePoint built below and the curve count checked next therefore use the
                    // state this call leaves.
                    AdjustLimitBoundingPointsToIntersectionPoints(limitSurface);
                    // Exactly one curve takes this simple path. Any other count, zero or several,
                    // goes to the connected-group branch below.
                    if (limitSurface.IntersectionCurves.Count == 1)
                    {
                        //Simple case: only one intersection curve
                        var curve = limitSurface.IntersectionCurves[0];

                        // An open curve is always trimmed. A closed curve is trimmed only when
                        // start and end are at least the snap distance apart, compared squared so
                        // no root is taken. A closed curve whose two points coincide within snap
                        // is left whole and queues nothing.
                        if (!curve.IsClosedCurve()
                            || limitSurface.BoundingPoints.StartPoint.DistanceToSquared(limitSurface.BoundingPoints.EndPoint) 
                            >= Tolerance.SnapSquared)
                        {
                            //In case that the trimmed curve(s) intersect the intersection curves several times, we need to
                            //trim the curves between both intersection points.
                            if (curve.IsClosedCurve())
                            {
                                // Trial copies keep the real curve unchanged until a direction is
                                // chosen. surface1Only keeps the arc from start to end and
                                // surface2Only the arc from end to start; only their bounding
                                // boxes are used afterwards.
                                Curve surface1Only = curve.CreateCopy();
                                Curve surface2Only = curve.CreateCopy();
                                // Both trial cuts must succeed before the two arcs can be
                                // compared. If either fails, the else branch below cuts start to
                                // end without any choice.
                                if (surface1Only.TrimClosedCurve(new CurvePoint(limitSurface.BoundingPoints.StartPoint), new CurvePoint(limitSurface.BoundingPoints.EndPoint))
                                    && surface2Only.TrimClosedCurve(new CurvePoint(limitSurface.BoundingPoints.EndPoint), new CurvePoint(limitSurface.BoundingPoints.StartPoint)))
                                {
                                    // The choice defaults to the start-to-end arc. Each test below
                                    // can only switch it to end-to-start, and nothing switches it
                                    // back, so a failed limit-box test stays decisive.
                                    bool cutSurface1 = true;
                                    // When the limit surface has its own box, the start-to-end arc
                                    // must fit inside it within Snap tolerance.
                                    if (limitSurface.BoundingBox != null
                                        && !limitSurface.BoundingBox.IncludesGentle(surface1Only.BoundingBox, Tolerance.Snap))
                                    {
                                        cutSurface1 = false;
                                    }
                                    // With an expected box, its containment of the start-to-end
                                    // arc is the last test. The size comparison in the else-if
                                    // below runs only when no expected box exists.
                                    if (ExpectedBoundingBox != null)
                                    {
                                        if (!ExpectedBoundingBox.IncludesGentle(surface1Only.BoundingBox, Tolerance.Snap))
                                        {
                                            cutSurface1 = false;
                                        }
                                    }
                                    else if (((surface2Only.BoundingBox.MaxPoint.X - surface2Only.BoundingBox.MinPoint.X)
                                        + (surface2Only.BoundingBox.MaxPoint.Y - surface2Only.BoundingBox.MinPoint.Y)
                                        + (surface2Only.BoundingBox.MaxPoint.Z - surface2Only.BoundingBox.MinPoint.Z))
                                        < ((surface1Only.BoundingBox.MaxPoint.X - surface1Only.BoundingBox.MinPoint.X)
                                        + (surface1Only.BoundingBox.MaxPoint.Y - surface1Only.BoundingBox.MinPoint.Y)
                                        + (surface1Only.BoundingBox.MaxPoint.Z - surface1Only.BoundingBox.MinPoint.Z)))
                                    {
                                        // The arc whose box has the smaller sum of x, y and z
                                        // extents wins. For example, if surface1Only spans 10, 4
                                        // and 0 (sum 14) and surface2Only spans 2, 3 and 0 (sum
                                        // 5), then 5 < 14 and end-to-start is cut. On equal sums
                                        // start-to-end is kept.
                                        cutSurface1 = false;
                                    }
                                    if (cutSurface1)
                                    {
                                        //Surface 1 in the direction of the intersection
                                        CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                        CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);

                                        // Now the real curve is cut in place. A failure clears
                                        // every intersection curve of this limit surface, not only
                                        // this one, and queues nothing.
                                        if (!curve.TrimClosedCurve(point1, point2))
                                        {
                                            limitSurface.IntersectionCurves.Clear();
                                        }
                                        else
                                        {
                                            // The same curve is queued once with each bounding
                                            // point. The second phase checks which end each point
                                            // matches.
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                        }
                                    }
                                    else
                                    {
                                        //Surface 2 in direction of the intersection
                                        CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);
                                        // Passing end before start keeps the other arc of the
                                        // loop, the same arc the surface2Only copy measured.
                                        CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);

                                        if (!curve.TrimClosedCurve(point1, point2))
                                        {
                                            limitSurface.IntersectionCurves.Clear();
                                        }
                                        else
                                        {
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                        }
                                    }
                                }
                                else
                                {
                                    //In case that no surface shows good brinding boxes
                                    CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                    // Fallback when a trial cut failed: the loop is cut start to
                                    // end with no bounding-box choice, and the same failure and
                                    // queue handling applies.
                                    CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);

                                    if (!curve.TrimClosedCurve(point1, point2))
                                    {
                                        limitSurface.IntersectionCurves.Clear();
                                    }
                                    else
                                    {
                                        curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                        curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                    }
                                }
                            }
                            else
                            {
                                //In case of a non closed curve 
                                var point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                // The queued points and the points passed to Trim are separate
                                // objects built from the same bounding points.
                                var point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);
                                if (!curve.Trim(new CurvePoint(limitSurface.BoundingPoints.StartPoint), new CurvePoint(limitSurface.BoundingPoints.EndPoint),
                                    false, true))
                                {
                                    // As in the closed cases, a failed cut of the single open
                                    // curve drops all intersection curves of this limit.
                                    limitSurface.IntersectionCurves.Clear();
                                }
                                else
                                {
                                    curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                    curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                }
                            }
                        }
                    }
                    else
                    {
                        //Connected elements exist - probably tricky
                        foreach (var connectedIntersectionCurve in CurveListExtensions.ToConnectedLists(limitSurface.IntersectionCurves))
                        {
                            // ToConnectedLists groups the curves into connected lists. A group of
                            // one is handled like the simple path, but without the distance guard,
                            // so a closed curve here is cut even when start and end coincide.
                            if (connectedIntersectionCurve.Count == 1)
                            {
                                //Curve knot front is free
                                var curve = connectedIntersectionCurve[0];
                                if (curve.IsClosedCurve())
                                {
                                    // Same trial copies and same start-to-end versus end-to-start
                                    // meaning as in the single-curve path.
                                    Curve surface1Only = curve.CreateCopy();
                                    Curve surface2Only = curve.CreateCopy();
                                    if (surface1Only.TrimClosedCurve(new CurvePoint(limitSurface.BoundingPoints.StartPoint), new CurvePoint(limitSurface.BoundingPoints.EndPoint))
                                        && surface2Only.TrimClosedCurve(new CurvePoint(limitSurface.BoundingPoints.EndPoint), new CurvePoint(limitSurface.BoundingPoints.StartPoint)))
                                    {
                                        // Same choice rules as above: limit box, then expected
                                        // box, or the extent-sum size comparison when no expected
                                        // box is set.
                                        bool cutSurface1 = true;
                                        if (limitSurface.BoundingBox != null
                                            && !limitSurface.BoundingBox.IncludesGentle(surface1Only.BoundingBox, Tolerance.Snap))
                                        {
                                            cutSurface1 = false;
                                        }
                                        if (ExpectedBoundingBox != null)
                                        {
                                            if (!ExpectedBoundingBox.IncludesGentle(surface1Only.BoundingBox, Tolerance.Snap))
                                            {
                                                cutSurface1 = false;
                                            }
                                        }
                                        else if (((surface2Only.BoundingBox.MaxPoint.X - surface2Only.BoundingBox.MinPoint.X)
                                            + (surface2Only.BoundingBox.MaxPoint.Y - surface2Only.BoundingBox.MinPoint.Y)
                                            + (surface2Only.BoundingBox.MaxPoint.Z - surface2Only.BoundingBox.MinPoint.Z))
                                            < ((surface1Only.BoundingBox.MaxPoint.X - surface1Only.BoundingBox.MinPoint.X)
                                            + (surface1Only.BoundingBox.MaxPoint.Y - surface1Only.BoundingBox.MinPoint.Y)
                                            + (surface1Only.BoundingBox.MaxPoint.Z - surface1Only.BoundingBox.MinPoint.Z)))
                                        {
                                            cutSurface1 = false;
                                        }
                                        if (cutSurface1)
                                        {
                                            //Surface 1 in the direction of the intersection
                                            CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                            CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);

                                            if (!curve.TrimClosedCurve(point1, point2))
                                            {
                                                // A failure here clears the whole intersection curve
                                                // list of the limit, including curves from other
                                                // groups.
                                                limitSurface.IntersectionCurves.Clear();
                                            }
                                            else
                                            {
                                                curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                                curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                            }
                                        }
                                        else
                                        {
                                            //Surface 2 in direction of the intersection
                                            CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);
                                            CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);

                                            // End before start keeps the opposite arc, matching
                                            // the reversed trial copy.
                                            if (!curve.TrimClosedCurve(point1, point2))
                                            {
                                                limitSurface.IntersectionCurves.Clear();
                                            }
                                            else
                                            {
                                                curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                                curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //In case that no surface shows good brinding boxes
                                        CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                        CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);

                                        // Fallback cut with no bounding-box choice, used when
                                        // either trial copy could not be cut.
                                        if (!curve.TrimClosedCurve(point1, point2))
                                        {
                                            limitSurface.IntersectionCurves.Clear();
                                        }
                                        else
                                        {
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                        }
                                    }
                                }
                                else
                                {
                                    //In case of a non closed curve 
                                    var point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                    var point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);
                                    if (!curve.Trim(point1, point2,
                                        false, true))
                                    {
                                        // Unlike the closed cases, a failed cut of an open single
                                        // curve removes only that curve, so other groups of this
                                        // limit stay in place.
                                        limitSurface.IntersectionCurves.Remove(curve);
                                    }
                                    else
                                    {
                                        curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point1));
                                        curveTrims.Add(new Tuple<Curve, CurvePoint>(curve, point2));
                                    }
                                }
                            }
                            else if (connectedIntersectionCurve.IsClosedCurve())
                            {
                                // The group forms one closed loop of several curves. Whole-list
                                // copies are cut as trials, and their removed lists are discarded
                                // with out _ because the copies never touch the limit surface.
                                var surface1OnlyList = connectedIntersectionCurve.CreateCopy();
                                var surface2OnlyList = connectedIntersectionCurve.CreateCopy();
                                if (surface1OnlyList.TrimClosedCurve(new CurvePoint(limitSurface.BoundingPoints.StartPoint), new CurvePoint(limitSurface.BoundingPoints.EndPoint), out _, false)
                                    && surface2OnlyList.TrimClosedCurve(new CurvePoint(limitSurface.BoundingPoints.EndPoint), new CurvePoint(limitSurface.BoundingPoints.StartPoint), out _, false))
                                {
                                    bool cutSurface1 = true;
                                    // One box per trial list feeds the same containment and
                                    // extent-sum tests used for a single closed curve.
                                    var bbox1 = surface1OnlyList.GetBoundingBox();
                                    var bbox2 = surface2OnlyList.GetBoundingBox();
                                    if (limitSurface.BoundingBox != null
                                        && !limitSurface.BoundingBox.IncludesGentle(bbox1, Tolerance.Snap))
                                    {
                                        cutSurface1 = false;
                                    }
                                    if (ExpectedBoundingBox != null)
                                    {
                                        if (!ExpectedBoundingBox.IncludesGentle(bbox1, Tolerance.Snap))
                                        {
                                            cutSurface1 = false;
                                        }
                                    }
                                    else if (((bbox2.MaxPoint.X - bbox2.MinPoint.X)
                                        + (bbox2.MaxPoint.Y - bbox2.MinPoint.Y)
                                        + (bbox2.MaxPoint.Z - bbox2.MinPoint.Z))
                                        < ((bbox1.MaxPoint.X - bbox1.MinPoint.X)
                                        + (bbox1.MaxPoint.Y - bbox1.MinPoint.Y)
                                        + (bbox1.MaxPoint.Z - bbox1.MinPoint.Z)))
                                    {
                                        cutSurface1 = false;
                                    }
                                    if (cutSurface1)
                                    {
                                        //Surface 1 in the direction of the intersection
                                        CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                        CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);

                                        // On success, removed lists the group curves that fell
                                        // outside the kept part. They leave the limit surface, and
                                        // each remaining group member is queued with both points.
                                        if (connectedIntersectionCurve.TrimClosedCurve(point1, point2, out var removed, false))
                                        {
                                            foreach (var r in removed)
                                            {
                                                limitSurface.IntersectionCurves.Remove(r);
                                            }
                                            foreach (var s in connectedIntersectionCurve)
                                            {
                                                // Only curves still in the group's result are
                                                // queued. Curves removed from the limit are never
                                                // corrected in the second phase.
                                                if (!removed.Contains(s))
                                                {
                                                    curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point1));
                                                    curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point2));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A failed cut of the chosen direction clears the
                                            // limit's whole list.
                                            limitSurface.IntersectionCurves.Clear();
                                        }
                                    }
                                    else
                                    {
                                        //Surface 2 in direction of the intersection
                                        CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);
                                        CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);

                                        // Reversed point order selects the other part of the loop.
                                        // The removal and queue steps are the same as in the
                                        // start-to-end case.
                                        if (connectedIntersectionCurve.TrimClosedCurve(point1, point2, out var removed, false))
                                        {
                                            foreach (var r in removed)
                                            {
                                                limitSurface.IntersectionCurves.Remove(r);
                                            }
                                            foreach (var s in connectedIntersectionCurve)
                                            {
                                                if (!removed.Contains(s))
                                                {
                                                    curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point1));
                                                    curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point2));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            limitSurface.IntersectionCurves.Clear();
                                        }
                                    }
                                }
                                else
                                {
                                    //In case that no surface shows good bounding boxes
                                    CurvePoint point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                    CurvePoint point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);

                                    // Fallback after a failed trial cut: the group is cut start to
                                    // end with the same removed-list handling.
                                    if (connectedIntersectionCurve.TrimClosedCurve(point1, point2, out var removed, false))
                                    {
                                        foreach (var r in removed)
                                        {
                                            limitSurface.IntersectionCurves.Remove(r);
                                        }
                                        foreach (var s in connectedIntersectionCurve)
                                        {
                                            if (!removed.Contains(s))
                                            {
                                                curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point1));
                                                curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point2));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When even the fallback fails, only this group's curves
                                        // leave the limit. Other groups are kept.
                                        foreach (var removedCurve in connectedIntersectionCurve)
                                        {
                                            limitSurface.IntersectionCurves.Remove(removedCurve);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //In case of a non closed curve 
                                var point1 = new CurvePoint(limitSurface.BoundingPoints.StartPoint);
                                var point2 = new CurvePoint(limitSurface.BoundingPoints.EndPoint);

                                // An open chain of several curves is cut with Trim. removed again
                                // names the curves to drop from the limit surface.
                                if (connectedIntersectionCurve.Trim(point1, point2, out var removed, false))
                                {
                                    foreach (var r in removed)
                                    {
                                        limitSurface.IntersectionCurves.Remove(r);
                                    }
                                    foreach (var s in connectedIntersectionCurve)
                                    {
                                        if (!removed.Contains(s))
                                        {
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point1));
                                            curveTrims.Add(new Tuple<Curve, CurvePoint>(s, point2));
                                        }
                                    }
                                }
                                else
                                {
                                    // On failure the whole chain is removed from the limit
                                    // surface, and nothing is queued for it.
                                    foreach (var removedCurve in connectedIntersectionCurve)
                                    {
                                        limitSurface.IntersectionCurves.Remove(removedCurve);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Limit curves are read only after every limit surface is trimmed, so the end points
            // compared below are already the cut ones. Item1 of each tuple is the curve.
            var curvesWLS = GetLimitCurves();
            //Correct intersections for trimmed curve ends -> often happen because the surface limit contains the neighbour surface limit    
            foreach (var curveTrim in curveTrims)
            {
                // Curves with a single point are skipped, because front and rear would be the same
                // point.
                if (curveTrim.Item1.CurvePoints.Count > 1)
                {
                    // The front counts as cut only when no intersection reference lies within snap
                    // of the first point and that point matches this queue entry's bounding point.
                    // Each curve is queued once per bounding point, so usually one entry passes
                    // per end.
                    if (!curveTrim.Item1.IntersectionReferences.Any(r => r.DistanceToSquared(curveTrim.Item1.CurvePoints[0]) < Tolerance.SnapSquared))
                    {
                        //Front end of curve is trimmed
                        if (curveTrim.Item1.CurvePoints[0].DistanceToSquared(curveTrim.Item2) < Tolerance.SnapSquared)
                        {
                            // Searches all other limit curves for one whose start or end touches
                            // this cut front.
                            foreach (var curveWLS in curvesWLS)
                            {
                                // Skips the queued curve itself, which would otherwise always
                                // match its own end.
                                if (curveWLS.Item1 != curveTrim.Item1)
                                {
                                    // Another curve starts where this front was cut. The trim
                                    // point is handed over as a one-element list to add a common
                                    // intersection reference for the two curves.
                                    if (curveWLS.Item1.CurvePoints[0].DistanceToSquared(curveTrim.Item1.CurvePoints[0]) < Tolerance.SnapSquared)
                                    {
                                        //Clos curve front away from coincedental stuff
                                        var sortedPoints = new List<CurvePoint>() { curveTrim.Item2 };
                                        AddReferenceToCommonIntersectionPoints(
                                                sortedPoints, curveTrim.Item1, curveWLS.Item1);
                                    }
                                    // Start and end of the other curve are checked separately, so
                                    // a curve touching with both ends causes two calls.
                                    if (curveWLS.Item1.CurvePoints[curveWLS.Item1.CurvePoints.Count - 1].DistanceToSquared(curveTrim.Item1.CurvePoints[0]) < Tolerance.SnapSquared)
                                    {
                                        //Clos curve front away from coincedental stuff
                                        var sortedPoints = new List<CurvePoint>() { curveTrim.Item2 };
                                        AddReferenceToCommonIntersectionPoints(
                                                sortedPoints, curveTrim.Item1, curveWLS.Item1);
                                    }
                                }
                            }
                        }
                    }

                    // The same test for the rear end: no reference near the last point, and the
                    // last point matches the queued bounding point.
                    if (!curveTrim.Item1.IntersectionReferences.Any(r => r.DistanceToSquared(curveTrim.Item1.CurvePoints[curveTrim.Item1.CurvePoints.Count - 1]) < Tolerance.SnapSquared))
                    {
                        //Rear end of curve is trimmed
                        if (curveTrim.Item1.CurvePoints[curveTrim.Item1.CurvePoints.Count - 1].DistanceToSquared(curveTrim.Item2) < Tolerance.SnapSquared)
                        {
                            // Other limit curves are scanned as for the front, now against this
                            // curve's last point.
                            foreach (var curveWLS in curvesWLS)
                            {
                                if (curveWLS.Item1 != curveTrim.Item1)
                                {
                                    // Another curve starts where this rear end was cut.
                                    if (curveWLS.Item1.CurvePoints[0].DistanceToSquared(curveTrim.Item1.CurvePoints[curveTrim.Item1.CurvePoints.Count - 1]) < Tolerance.SnapSquared)
                                    {
                                        var sortedPoints = new List<CurvePoint>() { curveTrim.Item2 };
                                        AddReferenceToCommonIntersectionPoints(
                                                sortedPoints, curveTrim.Item1, curveWLS.Item1);
                                    }
                                    // Another curve ends where this rear end was cut.
                                    if (curveWLS.Item1.CurvePoints[curveWLS.Item1.CurvePoints.Count - 1].DistanceToSquared(curveTrim.Item1.CurvePoints[curveTrim.Item1.CurvePoints.Count - 1]) < Tolerance.SnapSquared)
                                    {
                                        var sortedPoints = new List<CurvePoint>() { curveTrim.Item2 };
                                        AddReferenceToCommonIntersectionPoints(
                                                sortedPoints, curveTrim.Item1, curveWLS.Item1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the intersection references of limitCurve that lie on the boundary of
        /// boundingBox within the fixed tolerance 0.002, reduced to the outermost two when there
        /// are more.
        /// </summary>
        private ICollection<CurvePoint> GetCurvePointsOnBoundingBoxBoundary(Curve limitCurve, BoundingBox boundingBox)
        {
            var intersectionReferences = limitCurve.IntersectionReferences.Where(ir => boundingBox.IsPointOnBoundary(ir.Point3D, 0.002)).ToList();

            // Two or fewer matches are returned as found, in reference order.
            if (intersectionReferences.Count>2)
            {
                // With more than two matches, PointsToSortedList orders them along the curve.
                var sortedIntersectionPoints = limitCurve.PointsToSortedList(intersectionReferences.ToList()).ToArray();
                // The list shrinks to the first and last sorted points only when sorting kept
                // every match. For example, four matches that sort to four entries become two
                // points, the extremes along the curve. Any count mismatch returns all matches
                // unsorted.
                if (sortedIntersectionPoints.Length == intersectionReferences.Count)
                {
                    intersectionReferences = new List<CurvePoint>()
                    {
                        sortedIntersectionPoints.First().Point,
                        sortedIntersectionPoints.Last().Point,
                    };
                }
            }
            // The result is a List and may be empty when no reference lies on the boundary.
            return intersectionReferences;
        }
    }
}
