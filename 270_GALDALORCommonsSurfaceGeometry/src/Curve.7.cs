/*
 * These helpers classify and clean up the overlap points found between two curves.
 * IsShortCurveOutsideOverlap decides whether one curve is shorter than twice the end-point
 * tolerance and touches the other only at one flagged end; it can prune the overlap list and ask
 * for the follow-up check in IsOverlappingShortCurveInsideOverlap, which compares end directions.
 * FilterValidOverlapPoints works out whether curve2 runs against curve1 and then drops points
 * whose direction vectors disagree. PrioritizeOverlapEndInfo merges duplicate positions, clears
 * the list at sharp edges, and moves the two deciding end points to the front.
 * GetFirstPointOnOtherCurve returns the first segment start of this curve that lies on another
 * curve.
 */
using Weldetec.Mathlib;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using System.Collections.Generic;
using System;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Returns true when the shorter curve is below 2 * toleranceEndPoints, has exactly one end
        /// present in overlapPoints with a true flag, and the other curve is not short. Item2 is
        /// consulted for this curve's ends and Item3 for the other curve's ends. With equal lengths
        /// neither branch runs, so the result is false and shortestCurve stays null.
        /// </summary>
        private bool IsShortCurveOutsideOverlap(Curve otherCurve, out Curve shortestCurve,
            out double length1, out double length2, CurvePoint thisFirstPointOnCurve, CurvePoint thisLastPointOnCurve,
            CurvePoint curveFirstPointOnThis, CurvePoint curveLastPointOnThis,
            List<Tuple<CurvePoint, bool?, bool?>> overlapPoints, out bool checkShortCurveInsideOverlap, double toleranceEndPoints)
        {
            // Both lengths are handed back through the out parameters on every path, so the caller
            // can reuse them after a false result.
            length1 = GetTParameterLength();
            length2 = otherCurve.GetTParameterLength();
            shortestCurve = null;
            checkShortCurveInsideOverlap = false;

            // Example: toleranceEndPoints 0.5, length1 0.8 and length2 3.0 gives 0.8 < 3.0 and 0.8
            // < 1.0, so this curve is the short one. The two length branches are mutually
            // exclusive.
            if (length1 < length2 && length1 < toleranceEndPoints * 2)
            {
                shortestCurve = this;
                if (thisFirstPointOnCurve != null)
                {
                    // The end point must be in overlapPoints, because First throws when nothing
                    // matches. A null flag counts as false through GetValueOrDefault.
                    if (overlapPoints.First(p => p.Item1 == thisFirstPointOnCurve).Item2.GetValueOrDefault())
                    {
                        //Other curve is only an outside overlap if they point in the same direction
                        if (thisLastPointOnCurve != null || length2 < toleranceEndPoints * 2)
                        {
                            //Another overlap point on shortCurve
                            overlapPoints.RemoveAll(o => o.Item1 != thisFirstPointOnCurve && o.Item1 != thisLastPointOnCurve);
                            // Only the short curve's two end entries are left in the list. The
                            // flag tells the caller to run IsOverlappingShortCurveInsideOverlap,
                            // and it also stops the last-point block below from running again.
                            checkShortCurveInsideOverlap = true;
                        }
                        else
                        {
                            // Only one end touches, and the other curve is long, so the short
                            // curve is reported as an outside overlap.
                            return true;
                        }
                    }
                }
                // The last end is examined only when the first end did not already trigger the
                // inside check, so the list is pruned at most once per branch.
                if (thisLastPointOnCurve != null && !checkShortCurveInsideOverlap)
                {
                    // As with the first point, a missing entry would make First throw, and a null
                    // Item2 is read as false.
                    if (overlapPoints.First(p => p.Item1 == thisLastPointOnCurve).Item2.GetValueOrDefault())
                    {
                        if (thisFirstPointOnCurve != null || length2 < toleranceEndPoints * 2)
                        {
                            //Another overlap point on shortCurve
                            overlapPoints.RemoveAll(o => o.Item1 != thisFirstPointOnCurve && o.Item1 != thisLastPointOnCurve);
                            checkShortCurveInsideOverlap = true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            // Mirror of the branch above for the case where otherCurve is the short one. It uses
            // the other curve's end points found on this curve and their Item3 flags.
            if (length2 < length1 && length2 < toleranceEndPoints * 2)
            {
                shortestCurve = otherCurve;
                if (curveFirstPointOnThis != null)
                {
                    // A null Item3 is treated as false, so an unflagged end never counts as an
                    // outside overlap.
                    if (overlapPoints.First(p => p.Item1 == curveFirstPointOnThis).Item3.GetValueOrDefault())
                    {
                        if (curveLastPointOnThis != null || length1 < toleranceEndPoints * 2)
                        {
                            //Another overlap point on shortCurve
                            overlapPoints.RemoveAll(o => o.Item1 != curveFirstPointOnThis && o.Item1 != curveLastPointOnThis);
                            checkShortCurveInsideOverlap = true;
                        }
                        else
                        {
                            // Only one of the other curve's ends lies on this curve, and this
                            // curve is long, so the overlap is outside.
                            return true;
                        }
                    }
                }
                // Skipped once the first-point test has already reduced the list and set the
                // inside-check flag.
                if (curveLastPointOnThis != null && !checkShortCurveInsideOverlap)
                {
                    if (overlapPoints.First(p => p.Item1 == curveLastPointOnThis).Item3.GetValueOrDefault())
                    {
                        if (curveFirstPointOnThis != null || length1 < toleranceEndPoints * 2)
                        {
                            //Another overlap point on shortCurve
                            overlapPoints.RemoveAll(o => o.Item1 != curveFirstPointOnThis && o.Item1 != curveLastPointOnThis);
                            checkShortCurveInsideOverlap = true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }


            // Reached when neither curve is short or no qualifying end was found. The caller must
            // still read checkShortCurveInsideOverlap, which may be true here.
            return false;
        }

        /// <summary>
        /// Returns false to reject the short curve's overlap as lying outside the other curve, and
        /// true otherwise. The case is chosen by which of otherCurve's ends were found on this
        /// curve. When neither end was found, or both were found while otherCurve is long, no test
        /// runs and true is returned.
        /// </summary>
        private static bool IsOverlappingShortCurveInsideOverlap(Curve shortCurve, Curve otherCurve,
            double lengthOtherCurve, CurvePoint curveFirstPointOnThis, CurvePoint curveLastPointOnThis,
            double toleranceEndPoints)
        {
            if (curveFirstPointOnThis != null && curveLastPointOnThis == null)
            {
                // Only otherCurve's start lies on this curve, so its forward direction at index 0
                // is compared with the short curve's direction from whichever of its ends is
                // nearer that start. Both CurvePoints lists must be non-empty.
                var point = otherCurve.CurvePoints[0];
                Vector3D temp, otherCurveStartTonext, otherCurveStartToPreviousTemp;
                // At a start point the second out vector is the one kept as the forward direction.
                // The first out vector is discarded into a temporary.
                otherCurve.GetDirectionVectors(point, out otherCurveStartToPreviousTemp, out otherCurveStartTonext);

                Vector3D shortDir1;
                // Squared distances are enough to pick the nearer end without a square root. A tie
                // falls to the last-point branch.
                if (point.DistanceToSquared(shortCurve.CurvePoints[0]) <
                    point.DistanceToSquared(shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1]))
                {
                    shortCurve.GetDirectionVectors(shortCurve.CurvePoints[0], out temp, out shortDir1);
                }
                else
                {
                    // At a last point the first out vector is taken and negated. This measures the
                    // short curve as if it were walked from that nearer end, matching the sense of
                    // the start-point case.
                    shortCurve.GetDirectionVectors(shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1], out shortDir1, out temp);
                    shortDir1 *= -1;
                }
                // An angle over 90 means the two directions have a negative dot product. The short
                // curve then leaves the shared start heading away from otherCurve, so the overlap
                // is outside.
                if (Vector3D.AngleBetween(otherCurveStartTonext, shortDir1) > 90)
                {
                    return false;
                }
            }
            else if (curveFirstPointOnThis == null && curveLastPointOnThis != null)
            {
                // Mirror case where only otherCurve's last point lies on this curve. Its first out
                // vector is negated to point back along otherCurve, and shortDirect1 is only a
                // placeholder that the next call overwrites.
                var point = otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1];
                Vector3D otherCurveNextTostart, shortDirect1;
                otherCurve.GetDirectionVectors(point, out otherCurveNextTostart, out shortDirect1);
                otherCurveNextTostart *= -1;
                Vector3D shortparam2;
                if (point.DistanceToSquared(shortCurve.CurvePoints[0]) <
                    point.DistanceToSquared(shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1]))
                {
                    shortCurve.GetDirectionVectors(shortCurve.CurvePoints[0], out shortDirect1, out shortparam2);
                }
                else
                {
                    shortCurve.GetDirectionVectors(shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1], out shortparam2, out shortDirect1);
                    shortparam2 *= -1;
                }

                // The short curve's direction from its nearer end opposes otherCurve's backward
                // direction, so this overlap is rejected.
                if (Vector3D.AngleBetween(otherCurveNextTostart, shortparam2) > 90)
                {
                    return false;
                }
            }
            //Special case testing two starting points
            else if (curveFirstPointOnThis != null && lengthOtherCurve < toleranceEndPoints * 2)
            {
                //Is point2, of point1 on same curve an inner overlap or outer overlap, determined by dot product; outside overlap must be casted out
                //If other curve is  short it is determined by "average" out vectors
                bool beginningAtSameDir = false;
                // Reached only when both of otherCurve's ends lie on this curve and otherCurve is
                // itself short. Start-side vectors are taken from the second out value and
                // end-side vectors from the first, without negation.
                Vector3D temp; Vector3D out1Other, out1Short, out2Other, out2Short;
                otherCurve.GetDirectionVectors(otherCurve.CurvePoints[0], out temp, out out1Other);
                shortCurve.GetDirectionVectors(shortCurve.CurvePoints[0], out temp, out out1Short);
                otherCurve.GetDirectionVectors(otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1], out out2Other, out temp);
                shortCurve.GetDirectionVectors(shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1], out out2Short, out temp);
                // Both curves count as running the same way only when their start directions and
                // their end directions each agree within 90.
                if (Vector3D.AngleBetween(out1Other, out1Short) < 90 &&
                    Vector3D.AngleBetween(out2Other, out2Short) < 90)
                {
                    beginningAtSameDir = true;
                }
                if (beginningAtSameDir)
                {
                    // This is the vector from otherCurve's last point to the short curve's first
                    // point. If it points ahead of both otherCurve's end direction and the short
                    // curve's start direction, the short curve begins beyond otherCurve's end.
                    Vector3D shortInOtherIn = new Vector3D(shortCurve.CurvePoints[0].X - otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1].X,
                        shortCurve.CurvePoints[0].Y - otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1].Y,
                        shortCurve.CurvePoints[0].Z - otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1].Z);
                    if (Vector3D.AngleBetween(shortInOtherIn, out2Other) < 90 &&
                        Vector3D.AngleBetween(shortInOtherIn, out1Short) < 90)
                    {
                        return false;
                    }
                    // This is the symmetric test: the vector from the short curve's last point to
                    // otherCurve's first point, checked against the short curve's end direction
                    // and otherCurve's start direction.
                    shortInOtherIn = new Vector3D(otherCurve.CurvePoints[0].X - shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1].X,
                      otherCurve.CurvePoints[0].Y - shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1].Y,
                      otherCurve.CurvePoints[0].Z - shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1].Z);
                    if (Vector3D.AngleBetween(shortInOtherIn, out2Short) < 90 &&
                      Vector3D.AngleBetween(shortInOtherIn, out1Other) < 90)
                    {
                        return false;
                    }
                }
                else
                {
                    // The curves run opposite ways. The vector from otherCurve's start to the
                    // short curve's start is rejected when it points backward for otherCurve but
                    // forward for the short curve.
                    Vector3D shortInOther = new Vector3D(shortCurve.CurvePoints[0].X - otherCurve.CurvePoints[0].X,
                        shortCurve.CurvePoints[0].Y - otherCurve.CurvePoints[0].Y,
                        shortCurve.CurvePoints[0].Z - otherCurve.CurvePoints[0].Z);
                    if (Vector3D.AngleBetween(shortInOther, out1Other) > 90 &&
                        Vector3D.AngleBetween(shortInOther, out1Short) < 90)
                    {
                        return false;
                    }
                    // This is the vector from the short curve's end to otherCurve's end. It is
                    // rejected when it points forward for the short curve and backward for
                    // otherCurve.
                    shortInOther = new Vector3D(otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1].X - shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1].X,
                       otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1].Y - shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1].Y,
                       otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1].Z - shortCurve.CurvePoints[shortCurve.CurvePoints.Count - 1].Z);
                    if (Vector3D.AngleBetween(shortInOther, out2Short) < 90 &&
                     Vector3D.AngleBetween(shortInOther, out2Other) > 90)
                    {
                        return false;
                    }

                }
            }
            // No rejecting test matched, so the short curve is kept as an inside overlap.
            return true;
        }

        /// <summary>
        /// Runs in two passes. The first decides whether curve2 is traversed against curve1's order
        /// (directionFlipped). The second removes, in place, every point whose curve1 and curve2
        /// direction vectors do not line up within Tolerance.AngleIncludeEdgeInEdgeList.
        /// </summary>
        private static void FilterValidOverlapPoints(Curve curve1, Curve curve2,
            List<OverlapPointInfo> overlapPoints, double tolerance)
        {
            // With zero or one point there is no direction to compare, and the list is left
            // unchanged.
            if (overlapPoints.Count < 2)
            {
                return;
            }
            // Exactly two points at the same curve2 position (same segIndex2, t2 within
            // Tolerance.Default) give no order on curve2, so only the first point's vectors are
            // used.
            bool directionFlipped = false;
            //Special case are two sided same overlap points (bend)
            if (overlapPoints.Count == 2 && overlapPoints[0].segIndex2 == overlapPoints[1].segIndex2 &&
                Math.Abs(overlapPoints[0].t2 - overlapPoints[1].t2) < Tolerance.Default)
            {
                // Comparing like with like (forward with forward, backward with backward), more
                // than 90 means flipped. Comparing forward with backward, less than 90 means
                // flipped.
                if (overlapPoints[0].Curve1DirectionForward != null)
                {
                    if (overlapPoints[0].Curve2DirectionForward != null)
                    {
                        directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionForward.Value,
                            overlapPoints[0].Curve2DirectionForward.Value) > 90;
                    }
                    else if (overlapPoints[0].Curve2DirectionBackward != null)
                    {
                        directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionForward.Value,
                                overlapPoints[0].Curve2DirectionBackward.Value) < 90;
                    }
                }
                else if (overlapPoints[0].Curve1DirectionBackward != null)
                {
                    if (overlapPoints[0].Curve2DirectionForward != null)
                    {
                        directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionBackward.Value,
                            overlapPoints[0].Curve2DirectionForward.Value) < 90;
                    }
                    else if (overlapPoints[0].Curve2DirectionBackward != null)
                    {
                        directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionBackward.Value,
                                overlapPoints[0].Curve2DirectionBackward.Value) > 90;
                    }
                }
            }
            else
            {
                //right order of curve1 != curve2
                bool rightCurveOrder = false;
                // Each later point is compared with the first point, not with its neighbour. The
                // first point at a different curve2 position decides: a smaller segIndex2, or on
                // the same segment a smaller t2, means flipped. Example: segIndex2 3, t2 0.7
                // followed by segIndex2 3, t2 0.2 gives flipped; segIndex2 3 followed by 5 does
                // not.
                OverlapPointInfo prevOverlapInfo = overlapPoints[0];
                for (int i = 1; i < overlapPoints.Count; i++)
                {
                    if (!(prevOverlapInfo.segIndex2 == overlapPoints[i].segIndex2 && Math.Abs(prevOverlapInfo.t2 - overlapPoints[i].t2) < Tolerance.Default))
                    {
                        directionFlipped = prevOverlapInfo.segIndex2 == overlapPoints[i].segIndex2 ? prevOverlapInfo.t2 > overlapPoints[i].t2 :
                            prevOverlapInfo.segIndex2 > overlapPoints[i].segIndex2;
                        rightCurveOrder = true;
                        break;
                    }
                }
                // Every point shares one curve2 position, so the vector test used for the
                // two-point bend case is applied to the first point instead.
                if (!rightCurveOrder)
                {
                    if (overlapPoints[0].Curve1DirectionForward != null)
                    {
                        if (overlapPoints[0].Curve2DirectionForward != null)
                        {
                            directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionForward.Value,
                                overlapPoints[0].Curve2DirectionForward.Value) > 90;
                        }
                        else if (overlapPoints[0].Curve2DirectionBackward != null)
                        {
                            directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionForward.Value,
                                overlapPoints[0].Curve2DirectionBackward.Value) < 90;
                        }
                    }
                    else if (overlapPoints[0].Curve1DirectionBackward != null)
                    {
                        if (overlapPoints[0].Curve2DirectionForward != null)
                        {
                            directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionBackward.Value,
                                overlapPoints[0].Curve2DirectionForward.Value) < 90;
                        }
                        else if (overlapPoints[0].Curve2DirectionBackward != null)
                        {
                            //Same direction vs on both. We must have bend cases here since other normal tests have skipped here (same segment both curves)
                            directionFlipped = Vector3D.AngleBetween(overlapPoints[0].Curve1DirectionBackward.Value,
                                overlapPoints[0].Curve2DirectionBackward.Value) > 90;
                        }
                    }
                }
            }
            // Index is 1-based. The last point fails edge1Same and the first fails edge2Same, so
            // the first point can only pass the forward test and the last only the backward test.
            int numberOfOverlapPoints = overlapPoints.Count;
            int index = 0;
            // The loop walks a copy because points are removed from the original list inside it.
            foreach (var o in overlapPoints.ToList())
            {
                index++;
                bool edge1Same = index != numberOfOverlapPoints;
                bool edge2Same = index != 1;

                bool acceptSearch = false;
                //Simple case
                if (edge1Same && o.Curve1DirectionForward != null)
                {
                    // When the curves are not flipped, curve1's forward vector is paired with
                    // curve2's forward vector; when they are flipped, it is paired with curve2's
                    // backward vector.
                    if (!directionFlipped)
                    {
                        acceptSearch = o.Curve2DirectionForward != null &&
                                               (Vector3D.AngleBetween(o.Curve1DirectionForward.Value,
                                                 o.Curve2DirectionForward.Value) < Tolerance.AngleIncludeEdgeInEdgeList);
                    }
                    else
                    {
                        acceptSearch = o.Curve2DirectionBackward != null &&
                                                (Vector3D.AngleBetween(o.Curve1DirectionForward.Value,
                                                  o.Curve2DirectionBackward.Value) < Tolerance.AngleIncludeEdgeInEdgeList);
                    }
                    if (acceptSearch)
                    {
                        continue;
                    }
                }
                // The backward test runs only if the forward test did not accept. When flipped,
                // curve1's backward vector is paired with curve2's forward vector.
                if (!acceptSearch && edge2Same)
                {
                    if (o.Curve1DirectionBackward != null)
                    {
                        if (directionFlipped)
                        {
                            acceptSearch = o.Curve2DirectionForward != null &&
                                                  Vector3D.AngleBetween(o.Curve1DirectionBackward.Value,
                                                    o.Curve2DirectionForward.Value) < Tolerance.AngleIncludeEdgeInEdgeList;
                        }
                        else
                        {
                            acceptSearch = o.Curve2DirectionBackward != null &&
                                                 (Vector3D.AngleBetween(o.Curve1DirectionBackward.Value,
                                                      o.Curve2DirectionBackward.Value) < Tolerance.AngleIncludeEdgeInEdgeList);
                        }
                        if (acceptSearch)
                        {
                            continue;
                        }
                    }
                }
                // A point that passes neither test is dropped. Remove deletes the first matching
                // element from the original list.
                overlapPoints.Remove(o);
            }
        }



        /// <summary>
        /// Reorders overlapPoints so the two entries that decide the overlap come first, or clears
        /// the list when a sharp edge is found. Item2 and Item3 are flags tied to this curve and
        /// otherCurve; a null flag means the flag does not apply.
        /// </summary>
        private void PrioritizeOverlapEndInfo(List<Tuple<CurvePoint, bool?, bool?>> overlapPoints, Curve otherCurve, double toleranceEndPoints)
        {
            Tuple<CurvePoint, bool?, bool?> tmp1, tmp2;
            var checkedOverlapEnds = new List<Tuple<CurvePoint, bool?, bool?>>();
            var endPoints = new List<Tuple<CurvePoint, bool?, bool?>>();
            // Each doublet pairs two entries at the same position whose true flags belong to
            // different curves.
            var endPointDoublets = new List<Tuple<Tuple<CurvePoint, bool?, bool?>, Tuple<CurvePoint, bool?, bool?>>>();

            //First- find doublets and single end-points
            foreach (var p in overlapPoints)
            {
                //First-- find doublets
                if (!checkedOverlapEnds.Any(tup => tup.Item1.SamePos(p.Item1, Tolerance.Snap)))
                {
                    // The first entry at each position, within Tolerance.Snap, is kept. Later
                    // entries at that position only feed the doublet search.
                    checkedOverlapEnds.Add(p);
                }
                else
                {
                    // A duplicate becomes a doublet only if an earlier entry at that spot has a
                    // true Item2 while this one has a true Item3, or the reverse. Otherwise the
                    // duplicate is simply dropped.
                    var oth = checkedOverlapEnds.FirstOrDefault(
                    tup => tup.Item1.SamePos(p.Item1, Tolerance.Snap) && (tup.Item2.HasValue || tup.Item3.HasValue));
                    //Same point but meant for two different curves or start /end point
                    if (oth == null || !((oth.Item2.HasValue && oth.Item2.Value && p.Item3.HasValue && p.Item3.Value) ||
                  (oth.Item3.HasValue && oth.Item3.Value && p.Item2.HasValue && p.Item2.Value)))
                    {
                        continue;
                    }
                    endPointDoublets.Add(new Tuple<Tuple<CurvePoint, bool?, bool?>, Tuple<CurvePoint, bool?, bool?>>(oth, p));
                }
            }

            //Second add all end points
            overlapPoints.Clear();
            // From here the list holds only first occurrences, so the second entry of each doublet
            // is no longer in it.
            overlapPoints.AddRange(checkedOverlapEnds);

            foreach (var doublet in endPointDoublets)
            {
                foreach (var overlapCheck in overlapPoints)
                {
                    // Only entries carrying an explicit false flag are tested against the
                    // doublets.
                    if (!(overlapCheck.Item2.HasValue && !overlapCheck.Item2.Value ||
                    overlapCheck.Item3.HasValue && !overlapCheck.Item3.Value))
                    {
                        continue;
                    }

                    // The search radius is five times the end-point tolerance. Example: a
                    // tolerance of 0.1 matches within 0.5 of either doublet position.
                    if (overlapCheck.Item1.SamePos(doublet.Item1.Item1, toleranceEndPoints * 5) ||
                    overlapCheck.Item1.SamePos(doublet.Item2.Item1, toleranceEndPoints * 5))
                    {
                        //Doublet is overlapping with start and/or end point on one of the curves end point- sharp edge must be detected
                        //Check if direction overlapping
                        Vector3D aDir, bDir, temp;
                        // Each curve's direction is taken from whichever end the doublet point
                        // sits on. An end-point vector is negated so both vectors point into their
                        // curves from the shared spot.
                        if (doublet.Item1.Item2 != null && doublet.Item2.Item3 != null)
                        {
                            if (IsPointOnCurveStart(doublet.Item1.Item1, Tolerance.Snap))
                            {
                                GetDirectionVectors(CurvePoints[0], out temp, out aDir);
                            }
                            else
                            {
                                GetDirectionVectors(CurvePoints[CurvePoints.Count - 1], out aDir, out temp);
                                aDir *= -1;
                            }
                            if (otherCurve.IsPointOnCurveStart(doublet.Item2.Item1, Tolerance.Snap))
                            {
                                otherCurve.GetDirectionVectors(otherCurve.CurvePoints[0], out temp, out bDir);
                            }
                            else
                            {
                                otherCurve.GetDirectionVectors(otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1], out bDir, out temp);
                                bDir *= -1;
                            }
                            // An angle above Tolerance.AngleCurveDiscontinuity marks a sharp edge.
                            // The whole list is emptied and the method returns, so the caller
                            // receives no overlap points.
                            if (Vector3D.AngleBetween(aDir, bDir) > Tolerance.AngleCurveDiscontinuity)
                            {
                                overlapPoints.Clear();
                                return;
                            }
                        }

                        // This is the same sharp-edge test with the roles swapped: the doublet's
                        // second point is taken on this curve and its first point on otherCurve.
                        if (doublet.Item1.Item3 != null && doublet.Item2.Item2 != null)
                        {
                            if (IsPointOnCurveStart(doublet.Item2.Item1, Tolerance.Snap))
                            {
                                GetDirectionVectors(CurvePoints[0], out temp, out bDir);
                            }
                            else
                            {
                                GetDirectionVectors(CurvePoints[CurvePoints.Count - 1], out bDir, out temp);
                                bDir *= -1;
                            }
                            if (otherCurve.IsPointOnCurveStart(doublet.Item1.Item1, Tolerance.Snap))
                            {
                                otherCurve.GetDirectionVectors(otherCurve.CurvePoints[0], out temp, out aDir);
                            }
                            else
                            {
                                otherCurve.GetDirectionVectors(otherCurve.CurvePoints[otherCurve.CurvePoints.Count - 1], out aDir, out temp);
                                aDir *= -1;
                            }
                            if (Vector3D.AngleBetween(bDir, aDir) > Tolerance.AngleCurveDiscontinuity)
                            {
                                overlapPoints.Clear();
                                return;
                            }
                        }
                    }
                }
            }

            //Second-- determine if intersecting/touching or connected (share end point, and direction)
            //If yes- shortest/shortest curve determines the true intersection point (find closest to point on other curve) Set other point as overlap 
            foreach (var p in overlapPoints)
            {
                // Entries with no true flag are skipped. Among the flagged ones, only the first at
                // each position within toleranceEndPoints is collected.
                if (!(p.Item2.HasValue && p.Item2.Value || p.Item3.HasValue && p.Item3.Value))
                {
                    continue;
                }

                if (!endPoints.Any(tup => tup.Item1.SamePos(p.Item1, toleranceEndPoints)))
                {
                    endPoints.Add(p);
                }
            }

            // With fewer than two flagged end points, the remaining entries at new positions are
            // added so that a pair can still be formed.
            if (endPoints.Count < 2)
            {
                foreach (var p in overlapPoints)
                {
                    if (!endPoints.Contains(p) && !endPoints.Any(tup => tup.Item1.SamePos(p.Item1, toleranceEndPoints)))
                    {
                        endPoints.Add(p);
                    }
                }
            }

            // When more than two candidates exist, entries with an explicit false flag are
            // removed. If two or more remain, the first two are moved to the front in their
            // original order.
            var false1 = new List<Tuple<CurvePoint, bool?, bool?>>(endPoints);
            if (false1.Count > 2)
            {
                false1.RemoveAll(t => t.Item2.HasValue && !t.Item2.Value || t.Item3.HasValue && !t.Item3.Value);
            }

            if (false1.Count >= 2)
            {
                overlapPoints.Remove(false1[0]);
                overlapPoints.Remove(false1[1]);
                overlapPoints.Insert(0, false1[1]);
                // Inserting the second entry at 0 and then the first entry at 0 leaves them at
                // indices 0 and 1.
                overlapPoints.Insert(0, false1[0]);
            }
            else if (endPoints.Count > 2)
            {
                // Reached when more than two end points remain but filtering left fewer than two.
                // The first end point is paired with whichever of the next two is farther along
                // the curve its true flag refers to.
                tmp1 = endPoints[0];
                if (tmp1.Item2.HasValue && tmp1.Item2.Value)
                {
                    double outLength1;
                    int index1, index1Second;
                    double remaining1;
                    double remainingPercentage1;
                    // Only the returned lengths are used; the index and remainder out values are
                    // ignored. Example: lengths of 2.0 to endPoints[1] and 5.0 to endPoints[2]
                    // give 2.0 > 5.0 as false, so endPoints[2] is chosen.
                    var outLength2 = GetTParameterLength(tmp1.Item1, endPoints[1].Item1, out index1, out index1Second, out remaining1, out remainingPercentage1, toleranceEndPoints);
                    outLength1 = GetTParameterLength(tmp1.Item1, endPoints[2].Item1, out index1Second, out index1, out remainingPercentage1, out remaining1, toleranceEndPoints);
                    tmp2 = tmp1;
                    tmp1 = outLength2 > outLength1 ? endPoints[1] : endPoints[2];
                }
                else if (tmp1.Item3.HasValue && tmp1.Item3.Value)
                {
                    double outLength1;
                    int index1, index1Second;
                    double remaining1;
                    double remainingPercentage1;
                    var outLength2 = otherCurve.GetTParameterLength(tmp1.Item1, endPoints[1].Item1, out index1, out index1Second, out remaining1, out remainingPercentage1, toleranceEndPoints);
                    outLength1 = otherCurve.GetTParameterLength(tmp1.Item1, endPoints[2].Item1, out index1Second, out index1, out remainingPercentage1, out remaining1, toleranceEndPoints);
                    tmp2 = tmp1;
                    tmp1 = outLength2 > outLength1 ? endPoints[1] : endPoints[2];
                }
                else
                {
                    // Neither flag of the first end point is true, so it is simply paired with the
                    // next end point.
                    tmp2 = tmp1;
                    tmp1 = endPoints[1];
                }
                // The chosen pair is moved to the front in the order tmp2, tmp1, with the first
                // end point at index 0.
                overlapPoints.Remove(tmp2);
                overlapPoints.Remove(tmp1);
                overlapPoints.Insert(0, tmp1);
                overlapPoints.Insert(0, tmp2);
            }

        }

        /// <summary>
        /// Walks this curve's segments in order and returns the start point of the first one that
        /// lies on otherCurve within tolerance. Only segment start points are tested, so this
        /// curve's final end point is never returned. isCurveStartPoint is true only when the match
        /// is segment 0.
        /// </summary>
        private CurvePoint GetFirstPointOnOtherCurve(Curve otherCurve, double tolerance, out bool isCurveStartPoint)
        {
            isCurveStartPoint = false;
            for (int t = 0; t < Segments.Count; t++)
            {
                var curveSeg = Segments[t];
                double index1;
                int curveIndex, curveIndex2;
                double remainingPercentage;
                if (otherCurve.ICurvePointOnCurve(curveSeg.StartPoint, out index1, out curveIndex, out curveIndex2,
                    out remainingPercentage, tolerance))
                {
                    // A match on a later segment means the shared point is interior to this curve.
                    isCurveStartPoint = t == 0;
                    return curveSeg.StartPoint;
                }
            }
            // Null is returned when there are no segments or no segment start lies on otherCurve;
            // isCurveStartPoint is then false.
            return null;
        }
    }
}
