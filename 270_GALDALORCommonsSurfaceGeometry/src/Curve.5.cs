/*
 * Finds intersection points and near-intersection points between curves, and places a point on a
 * curve, returning CurvePoint results. Projection intersection picks a strategy from the two
 * curves' projection planes: a cut at a constant coordinate, a two-step cut for projections onto a
 * coordinate plane, or a cut by a three-point plane. When those give nothing, it falls back to a
 * root search over segment pairs along the projection normal. The IntersectCurveCurve overloads
 * only fill in defaults and forward to the general or Newton-based routines.
 * FindNearestPointsCurveCurve runs rejection tests and then search stages, with solMax checks
 * between them, and keeps exact intersections apart from paired near points on the two curves.
 */
using System.Collections.Generic;
using System;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System.Reflection;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Cuts this curve with projectionCurve according to the plane projectionCurve is projected
        /// onto. Results from the axis, coordinate-plane and three-point cases are returned as they
        /// are. Only when these leave the list empty does the method fall back to a pairwise root
        /// search between this curve's Segments and projectionCurve's ProjectionSegments. The
        /// return value is a list in every path that reaches a return, empty when nothing is found
        /// or the normal is degenerate.
        /// </summary>
        public List<CurvePoint> IntersectProjectionFindSolutionCandidates(Curve projectionCurve)
        {
            // Shared by every branch; each branch assigns it before reading it, and it stays
            // unassigned when no branch matches.
            List<CurvePoint> solutionCandidates;
            // Collects the output of whichever strategy runs; its Count decides whether the
            // normal-based fallback below runs.
            List<CurvePoint> intersectionCandidates = new List<CurvePoint>();
            Vector3D normal;

            // The projection curve sits at a constant X, taken from its first projection point;
            // e.g. a first point with X = 5.0 makes this curve be cut at X = 5.0. The branch is
            // skipped when this curve is itself projected to X, since both would then lie at
            // constant X.
            if (projectionCurve.ProjectionPlane == EnumProjection.X && ProjectionPlane != EnumProjection.X)
            {
                // When this curve lies in a YZ plane, its ProjectionSegments are cut with
                // EnumProjectToPlane.CurvePlane; otherwise its own Segments are cut with
                // EnumProjectToPlane.ProjectionPlane.
                if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(ProjectionSegments, EnumIntersectPlane.X,
                            projectionCurve.ProjectionPoints[0].X, EnumProjectToPlane.CurvePlane);
                }
                else
                {
                    solutionCandidates = IntersectFindSolutionCandidates(Segments, EnumIntersectPlane.X,
                            projectionCurve.ProjectionPoints[0].X, EnumProjectToPlane.ProjectionPlane);
                }
                intersectionCandidates.AddRange(solutionCandidates);
            }
            else if (projectionCurve.ProjectionPlane == EnumProjection.Y && ProjectionPlane != EnumProjection.Y)
            {
                if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(ProjectionSegments, EnumIntersectPlane.Y,
                            projectionCurve.ProjectionPoints[0].Y, EnumProjectToPlane.CurvePlane);
                }
                else
                {
                    solutionCandidates = IntersectFindSolutionCandidates(Segments, EnumIntersectPlane.Y,
                            projectionCurve.ProjectionPoints[0].Y, EnumProjectToPlane.ProjectionPlane);
                }
                intersectionCandidates.AddRange(solutionCandidates);
            }
            else if (projectionCurve.ProjectionPlane == EnumProjection.Z && ProjectionPlane != EnumProjection.Z)
            {
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(ProjectionSegments, EnumIntersectPlane.Z,
                            projectionCurve.ProjectionPoints[0].Z, EnumProjectToPlane.CurvePlane);
                }
                else
                {
                    solutionCandidates = IntersectFindSolutionCandidates(Segments, EnumIntersectPlane.Z,
                            projectionCurve.ProjectionPoints[0].Z, EnumProjectToPlane.ProjectionPlane);
                }
                intersectionCandidates.AddRange(solutionCandidates);
            }
            else if (projectionCurve.ProjectionPlane == EnumProjection.XY ||
                projectionCurve.ProjectionPlane == EnumProjection.YX)
            {
                // Two-step cut. Example: this curve lies at X = 2, so the projection curve's
                // segments are cut at X = 2, giving candidates such as (2, 7). This curve is then
                // cut at Y = 7, and each hit takes X = 2 and Y = 7 from the candidate while
                // keeping its own Z.
                if (ProjectionPlane == EnumProjection.X)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(projectionCurve.ProjectionSegments,
                            EnumIntersectPlane.X, ProjectionPoints[0].X, EnumProjectToPlane.None);
                    // No candidates, null or empty, means nothing is added for this case.
                    if (solutionCandidates != null)
                    {
                        foreach (var s in solutionCandidates)
                        {
                            var intersectionPoints = IntersectAxisAllSolutions(EnumIntersectPlane.Y, s.Y,
                                EnumProjectToPlane.None);
                            foreach (var point in intersectionPoints)
                            {
                                // Overwrites the two coordinates shared with the projection curve
                                // so the point matches the candidate exactly; the third coordinate
                                // comes from this curve.
                                point.X = s.X;
                                point.Y = s.Y;
                                intersectionCandidates.Add(point);
                            }
                        }
                    }
                }
                else if (ProjectionPlane == EnumProjection.Y)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(projectionCurve.ProjectionSegments,
                           EnumIntersectPlane.Y, ProjectionPoints[0].Y, EnumProjectToPlane.None);
                    if (solutionCandidates != null)
                    {
                        foreach (var s in solutionCandidates)
                        {
                            var intersectionPoints = IntersectAxisAllSolutions(EnumIntersectPlane.X, s.X,
                                EnumProjectToPlane.None);
                            foreach (var point in intersectionPoints)
                            {
                                point.X = s.X;
                                point.Y = s.Y;
                                intersectionCandidates.Add(point);
                            }
                        }
                    }
                }
            }
            else if (projectionCurve.ProjectionPlane == EnumProjection.XZ ||
                projectionCurve.ProjectionPlane == EnumProjection.ZX)
            {
                if (ProjectionPlane == EnumProjection.X)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(projectionCurve.ProjectionSegments,
                            EnumIntersectPlane.X, ProjectionPoints[0].X, EnumProjectToPlane.None);
                    if (solutionCandidates != null)
                    {
                        foreach (var s in solutionCandidates)
                        {
                            var intersectionPoints = IntersectAxisAllSolutions(EnumIntersectPlane.Z, s.Z,
                                EnumProjectToPlane.None);
                            foreach (var point in intersectionPoints)
                            {
                                point.X = s.X;
                                point.Z = s.Z;
                                intersectionCandidates.Add(point);
                            }
                        }
                    }
                }
                else if (ProjectionPlane == EnumProjection.Z)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(projectionCurve.ProjectionSegments,
                           EnumIntersectPlane.Z, ProjectionPoints[0].Z, EnumProjectToPlane.None);
                    if (solutionCandidates != null)
                    {
                        foreach (var s in solutionCandidates)
                        {
                            var intersectionPoints = IntersectAxisAllSolutions(EnumIntersectPlane.X, s.X,
                                EnumProjectToPlane.None);
                            foreach (var point in intersectionPoints)
                            {
                                point.X = s.X;
                                point.Z = s.Z;
                                intersectionCandidates.Add(point);
                            }
                        }
                    }
                }
            }
            else if (projectionCurve.ProjectionPlane == EnumProjection.YZ ||
                projectionCurve.ProjectionPlane == EnumProjection.ZY)
            {
                if (ProjectionPlane == EnumProjection.Y)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(projectionCurve.ProjectionSegments,
                            EnumIntersectPlane.Y, ProjectionPoints[0].Y, EnumProjectToPlane.None);
                    if (solutionCandidates != null)
                    {
                        foreach (var s in solutionCandidates)
                        {
                            var intersectionPoints = IntersectAxisAllSolutions(EnumIntersectPlane.Z, s.Z,
                                EnumProjectToPlane.None);
                            foreach (var point in intersectionPoints)
                            {
                                point.Y = s.Y;
                                point.Z = s.Z;
                                intersectionCandidates.Add(point);
                            }
                        }
                    }
                }
                else if (ProjectionPlane == EnumProjection.Z)
                {
                    solutionCandidates = IntersectFindSolutionCandidates(projectionCurve.ProjectionSegments,
                           EnumIntersectPlane.Z, ProjectionPoints[0].Z, EnumProjectToPlane.None);
                    if (solutionCandidates != null)
                    {
                        foreach (var s in solutionCandidates)
                        {
                            var intersectionPoints = IntersectAxisAllSolutions(EnumIntersectPlane.Y, s.Y,
                                EnumProjectToPlane.None);
                            foreach (var point in intersectionPoints)
                            {
                                point.Y = s.Y;
                                point.Z = s.Z;
                                intersectionCandidates.Add(point);
                            }
                        }
                    }
                }
            }
            else if (projectionCurve.ProjectionPlane == EnumProjection.Plane)
            {
                solutionCandidates = IntersectFindSolutionCandidates(Segments, projectionCurve.ProjectionPlane3Point,
                        false, null);
                intersectionCandidates.AddRange(solutionCandidates);
            }

            // Any hit from the coordinate or plane strategies is final. The root search below runs
            // only when they found nothing, including cases where this curve's projection plane
            // matched no inner branch.
            if (intersectionCandidates.Count > 0)
                return intersectionCandidates;

            // Normal of the projection curve's plane, used as the direction for the segment-pair
            // root search.
            normal = SProjectionHelper.GetNormal(projectionCurve.ProjectionPlane);

            // A normal shorter than Tolerance.Default gives no usable direction, so the empty list
            // is returned without searching.
            if (normal.Length < Tolerance.Default)
            {
                return intersectionCandidates;
            }

            // Every segment of this curve is tried against every projected segment of
            // projectionCurve, so the work grows with the product of the counts; e.g. 4 and 5
            // segments mean 20 root searches.
            foreach (CurveSegment segment in Segments)
            {
                foreach (CurveSegment segment2 in projectionCurve.ProjectionSegments)
                {
                    var solutions = segment.IntersectProjectionCurveFindAllRoots(segment2, normal);

                    if (solutions != null)
                    {
                        foreach (var curvePoint in solutions)
                        {
                            // Copies this curve's side data onto each root, the same fields
                            // IntersectCurvePoint sets on the points it creates.
                            curvePoint.SideCode = SideCode;
                            curvePoint.SideNormal = (Vector3DS)GetSideNormal();
                            curvePoint.SideTangentAxis = SideTangentAxis;
                            curvePoint.SideTangentValue = SideTangentValue;
                            curvePoint.TangentFunction = TangentFunction;

                            // ProjectPoint takes its argument by ref, so a copy is projected and
                            // only its coordinates are copied back. curvePoint therefore keeps the
                            // side data assigned above, whatever ProjectPoint does to the copy.
                            CurvePoint solutionForProjectionEval = new CurvePoint(curvePoint);
                            ProjectPoint(ref solutionForProjectionEval, false);
                            curvePoint.X = solutionForProjectionEval.X;
                            curvePoint.Y = solutionForProjectionEval.Y;
                            curvePoint.Z = solutionForProjectionEval.Z;

                            intersectionCandidates.Add(curvePoint);
                        }
                        
                    }
                }
            }
            return intersectionCandidates;
        }

        /// <summary>
        /// Turns point into a CurvePoint on this curve that carries this curve's side data. When
        /// curve is given, the method also checks by projection that the point lies on that curve.
        /// Returns null when this curve has no segments, when point is null, or when projection
        /// moves the point by Tolerance.Snap or more; that last case is also logged.
        /// </summary>
        public CurvePoint IntersectCurvePoint(PointObject point, Curve curve)
        {
            if (Segments.Any() && point != null)
            {
                CurvePoint newPoint = new CurvePoint
                {
                    Curve = this,
                    SideCode = SideCode,
                    SideNormal = (Vector3DS)GetSideNormal(),
                    SideTangentValue = SideTangentValue,
                    SideTangentAxis = SideTangentAxis,
                    TangentFunction = TangentFunction,
                    X = point.X,
                    Y = point.Y,
                    Z = point.Z
                };
                // Without a curve to check against, the point is returned at its given
                // coordinates.
                if (curve == null)
                {
                    return newPoint;
                }
                else
                {
                    // Keeps the unprojected coordinates, because ProjectPoint may change newPoint
                    // through the ref parameter; the distance between the two is the test below.
                    var tmpPoint = new CurvePoint(newPoint);
                    curve.ProjectPoint(ref newPoint, false);
                    // Example: if projection moves the point by half of Tolerance.Snap, the
                    // projected point is returned. A move of Tolerance.Snap or more logs the error
                    // and falls through to return null.
                    if ((tmpPoint.Point3D - newPoint.Point3D).Length < Tolerance.Snap)
                    {
                        return newPoint;
                    }
                    else
                    {                     
                        // The logged name joins this curve's name and the point's name with a
                        // slash.
                        LogIntersectionPointNotInLocationPlaneError(tmpPoint, this, Name + "/" + point.Name,
                            MethodBase.GetCurrentMethod());
                    }
                }
            }
            // Reached on empty Segments, a null point, or a failed location check.
            return null;
        }

        /// <summary>
        /// Intersect this curve with the given intCurve.
        /// Find at most solMax number of intersection points.
        /// Uses default Tolerance.Snap for solutions found.
        /// </summary>
        /// <param name="tolerance">Tolerance used when finding zero determinant solutions, if not specified Tolerance.Snap is used</param>
        public List<CurvePoint> IntersectCurveCurve(Curve intCurve, int solMax, double? tolerance = null)
        {
            // This overload fixes two solutions per segment, Tolerance.Snap for rounding, no
            // removal near curve points and no per-segment limit. Only the tolerance can be set,
            // and it defaults to Tolerance.Snap.
            return IntersectCurveCurve(curve: intCurve, useProjectionCurve: false, solMax: solMax, solMaxPerSegment: 2,
                tolerance: (tolerance ?? Tolerance.Snap), toleranceRound: Tolerance.Snap,
                removeSolutionsNearCurvePoints: false, limitPerCurveSegment: false);
        }

        /// <summary>
        /// Intersect this curve with the given intCurve.
        /// Find at most solMax number of intersection points.
        /// </summary>
        public List<CurvePoint> IntersectCurveCurve(Curve intCurve, int solMax, int solMaxPerSegment, double tolerance,
            bool removeSolutionsNearCurvePoints = false)
        {
            // Like the overload above, but the caller sets solutions per segment, the tolerance
            // and removal near curve points; rounding still uses Tolerance.Snap.
            return IntersectCurveCurve(curve: intCurve, useProjectionCurve: false, solMax: solMax, solMaxPerSegment: solMaxPerSegment,
                tolerance: tolerance, toleranceRound: Tolerance.Snap, removeSolutionsNearCurvePoints: removeSolutionsNearCurvePoints,
                limitPerCurveSegment: false);
        }

        /// <summary>
        /// Returns the first intersection found, or null when there is none.
        /// </summary>
        public CurvePoint IntersectCurveCurve(Curve intCurve)
        {
            // solMax = 1 limits the general search to one solution, so result[0] is the only
            // candidate.
            List<CurvePoint> result = IntersectCurveCurve(intCurve, 1);
            if (result.Count > 0)
                return result[0];
            else
                return null;
        }

        /// <summary>
        /// Newton-based intersection seeded by start and end guesses on both curves; it defaults to
        /// a single solution and Tolerance.Snap.
        /// </summary>
        public List<CurvePoint> IntersectCurveCurve(Curve intCurve, CurvePoint cStart, CurvePoint cEnd, CurvePoint intCurveStart,
            CurvePoint intCurveEnd, int solMax = 1, int solMaxPerSegment = 1, double? tolerance = null)
        {
            return IntersectCurveCurveNewton(curve: intCurve, useProjectionCurve: false, newtonGuessStart: cStart, newtonGuessEnd: cEnd,
                    newtonGuessStartIntCurve: intCurveStart, newtonGuessEndIntCurve: intCurveEnd, solMax: solMax,
                    solMaxPerSegment: solMaxPerSegment, tolerance: (tolerance ?? Tolerance.Snap));
        }

        /// <summary>
        /// Find all nearest points on this intCurve, within toleranceNearestPointDistance of eachother.
        /// Returns a list of common points consisting of at most solMax number of intersection points.
        /// Returns a list of nearest points on this curve in pointsOnThisCurve, each having corresponding pairing in pointsOnIntCurve at index additionally being an intersection point.
        /// toleranceInNewtonIntersection to use in Newton zero determinant Jacobian iterations.
        /// toleranceNearestPointDistance to adjust common points on the curves, will ensure these are common intersection points on both curves, that are on either curves
        /// solMaxPerSegment to calculate limit number of points per segment
        /// </summary>
        /// <param name="toleranceNearestPointDistance">Tolerance ensuring that common points are on both curves</param>
        /// <param name="toleranceEndToEndPointDistance">Tolerance for end points of the curves, 
        /// if set, then consider end points within this tolerance of each other as nearest points</param>
        /// <param name="loopCurvePointsListsToFindCommonPoints">Set to false if curve points lists yields no points, yielding faster iterations, defaults to true</param>
        /// <param name="thisCurveCheckOnlyEndSegments">Set to true to check only the end segments, to speed up iterations</param>
        public List<CurvePoint> FindNearestPointsCurveCurve(Curve intCurve, int solMax, int solMaxPerSegment, double toleranceInNewtonIntersection,
            double toleranceNearestPointDistance, double toleranceEndToEndPointDistance, out List<CurvePoint> pointsOnThisCurve,
            out List<CurvePoint> pointsOnIntCurve, out bool nearPointsModifiedOrRemoved,
            bool removeSolutionsCloseToCurvePoints = false, bool loopCurvePointsListsToFindCommonPoints = true,
            bool thisCurveCheckOnlyEndSegments = false)
        {
            // All three out values are set before any early return, so callers always receive
            // non-null lists and a false flag unless a later stage changes it.
            List<CurvePoint> result = new List<CurvePoint>();
            pointsOnThisCurve = new List<CurvePoint>();
            pointsOnIntCurve = new List<CurvePoint>();
            nearPointsModifiedOrRemoved = false;

            // A curve without segments, or a null intCurve, gives nothing to compare.
            if (Segments.Count <= 0 || intCurve == null || intCurve.Segments.Count <= 0)
                return result;

            // Curves in parallel location planes along any of the three axes are rejected before
            // any geometry work.
            if (IsInParallelLocationPlane(intCurve, EnumCoordinate.X) ||
                IsInParallelLocationPlane(intCurve, EnumCoordinate.Y) ||
                IsInParallelLocationPlane(intCurve, EnumCoordinate.Z))
                return result;

            double distanceSquared;
            // Squared distance 0.000001, i.e. 0.001 as a plain distance, used to decide whether a
            // point from the pair history is new.
            const double defaultToleranceSq = 0.000001;

            // The bounding-box margin is twice the nearest-point distance; e.g. 0.01 lets boxes up
            // to 0.02 apart still count as touching.
            double tolerance = toleranceNearestPointDistance * 2;

            // Quick rejection in end-segment mode: the method returns if neither the first nor the
            // last segment box touches intCurve's box. With one segment, only that segment is
            // tested.
            if (thisCurveCheckOnlyEndSegments)
            {
                if (!Segments[0].GetBoundingBox().IsOverlappingOrTouching(intCurve.BoundingBox, tolerance))
                {
                    if (Segments.Count > 1)
                    {
                        if (!Segments[Segments.Count - 1].GetBoundingBox().IsOverlappingOrTouching(intCurve.BoundingBox, tolerance))
                        {
                            return result;
                        }
                    }
                    else
                    {
                        return result;
                    }
                }
            }
            // Whole-curve box test, also run after the end-segment test passes.
            if (!this.BoundingBox.IsOverlappingOrTouching(intCurve.BoundingBox, tolerance))
                return result;

            // If either curve coincides with the other from its first to its last curve point, the
            // curves give no separate intersection points, so an empty list is returned.
            if (IsEqualToOnInterval(intCurve, CurvePoints[0], CurvePoints[CurvePoints.Count - 1]) ||
                intCurve.IsEqualToOnInterval(this, intCurve.CurvePoints[0], intCurve.CurvePoints[intCurve.CurvePoints.Count - 1]))
                return result;

            // Curve points shared by both curves are added first. The caller may skip this step
            // when it knows no such points exist.
            if (loopCurvePointsListsToFindCommonPoints)
            {
                AddCommonCurvePointsAsIntersectionPoints(intCurve, solMax, result);
                if (result.Count >= solMax)
                    return result;
            }

            // Check curve ends as solutions
            CurveSegment thisSegment = Segments[0];
            // End points of this curve that lie on intCurve within Tolerance.Snap are exact
            // intersections. A solMax check follows each possible add, so the count cannot pass
            // solMax here.
            CurveSegment thisEndSegment = Segments[Segments.Count - 1];
            if (intCurve.ICurvePointOnCurve(thisSegment.StartPoint, out var _, out _, out _, Tolerance.Snap))
            {
                result.AddIfValueNotExisting(NewIntersectionCurvePoint(null, (Point3D)thisSegment.StartPoint));
            }
            if (result.Count == solMax)
                return result;

            if (intCurve.ICurvePointOnCurve(thisEndSegment.EndPoint, out var _, out _, out _, Tolerance.Snap))
            {
                result.AddIfValueNotExisting(NewIntersectionCurvePoint(null, (Point3D)thisEndSegment.EndPoint));
            }
            if (result.Count == solMax)
                return result;

            // The same variables are reused for intCurve's end segments, whose end points are
            // tested against this curve.
            thisSegment = intCurve.Segments[0];
            thisEndSegment = intCurve.Segments[intCurve.Segments.Count - 1];
            if (ICurvePointOnCurve(thisSegment.StartPoint, out var _, out _, out _, Tolerance.Snap))
            {
                result.AddIfValueNotExisting(NewIntersectionCurvePoint(null, (Point3D)thisSegment.StartPoint));
            }
            if (result.Count == solMax)
                return result;

            if (ICurvePointOnCurve(thisEndSegment.EndPoint, out var _, out _, out _, Tolerance.Snap))
            {
                result.AddIfValueNotExisting(NewIntersectionCurvePoint(null, (Point3D)thisEndSegment.EndPoint));
            }
            if (result.Count == solMax)
                return result;

            Curve outerCurve;
            Curve curveCompare;
            // The curve whose segments are iterated (outerCurve) is this curve when intCurve has
            // more segments or in end-segment mode. Otherwise it is intCurve, including when both
            // counts are equal. The other curve, curveCompare, sizes the lists below.
            if (intCurve.Segments.Count > Segments.Count || thisCurveCheckOnlyEndSegments)
            {
                outerCurve = this;
                curveCompare = intCurve;
            }
            else
            {
                curveCompare = this;
                outerCurve = intCurve;
            }

            // One list per segment of curveCompare, filled by FindNearestPointsSegmentCurve:
            // single points, point pairs, and a history of pairs. The code below treats each
            // pair's Item1 as lying on outerCurve and Item2 as lying on curveCompare.
            var assignedPoints = curveCompare.Segments.Select(segment => new List<CurvePoint>()).ToList();
            var assignedPairs = curveCompare.Segments.Select(segment => new List<Tuple<CurvePoint, CurvePoint>>()).ToList();
            var assignedPairsIndexHistory = curveCompare.Segments.Select(segment => new List<Tuple<CurvePoint, CurvePoint>>()).ToList();

            //##################################################################
            //########################## Pairing By Segment ####################
            //##################################################################
            //Iterate over all segments on the outer curve
            if (!thisCurveCheckOnlyEndSegments)
            {
                foreach (CurveSegment segment in outerCurve.Segments)
                {
                    FindNearestPointsSegmentCurve(segment, outerCurve, curveCompare, assignedPoints, assignedPairs, assignedPairsIndexHistory,
                        solMax, solMaxPerSegment, toleranceInNewtonIntersection, toleranceNearestPointDistance, tolerance);
                }
            }
            else
            {
                //Iterate over first segment
                CurveSegment thisSegmentIndex = outerCurve.Segments[0];
                FindNearestPointsSegmentCurve(thisSegmentIndex, outerCurve, curveCompare, assignedPoints, assignedPairs,
                    assignedPairsIndexHistory, solMax, solMaxPerSegment, toleranceInNewtonIntersection, toleranceNearestPointDistance, tolerance);

                //Iterate over last segment
                if (outerCurve.Segments.Count > 1)
                {
                    // Only reached with two or more segments, so a single segment is not processed
                    // twice.
                    thisSegmentIndex = outerCurve.Segments[outerCurve.Segments.Count - 1];
                    FindNearestPointsSegmentCurve(thisSegmentIndex, outerCurve, curveCompare, assignedPoints, assignedPairs,
                        assignedPairsIndexHistory, solMax, solMaxPerSegment, toleranceInNewtonIntersection, toleranceNearestPointDistance, tolerance);
                }
            }
            //##################################################################

            foreach (Tuple<CurvePoint, CurvePoint> connectionPoints in assignedPairsIndexHistory.SelectMany(p => p))
            {
                // A history pair is promoted only if both of its points are farther than 0.001
                // (squared 0.000001) from every assigned single point.
                if (assignedPoints.All(li => li.All(p => p.DistanceToSquared(connectionPoints.Item1) > defaultToleranceSq && p.DistanceToSquared(connectionPoints.Item2) > defaultToleranceSq)))
                {
                    // It must also differ from every pair already in assignedPairs by more than
                    // that distance, comparing Item1 with Item1 and Item2 with Item2.
                    if (assignedPairs.All(li => li.All(p => p.Item1.DistanceToSquared(connectionPoints.Item1) > defaultToleranceSq && p.Item2.DistanceToSquared(connectionPoints.Item2) > defaultToleranceSq)))
                    {
                        // Each promoted pair is appended as a new single-entry list, so
                        // assignedPairs can hold more lists than curveCompare has segments; the
                        // loop further down walks all of them.
                        assignedPairs.Add(new List<Tuple<CurvePoint, CurvePoint>>(){ new Tuple<CurvePoint, CurvePoint>(connectionPoints.Item1, connectionPoints.Item2)});
                    }
                }
            }

            // Fixed squared distance 0.001, about 0.0316 as a plain distance, that separates near
            // points from distinct points in the stages below. It does not depend on
            // toleranceNearestPointDistance.
            double toleranceNearestPointDistanceSquared = 0.001;

            foreach (List<CurvePoint> toAdd in assignedPoints)
            {
                foreach (CurvePoint point in toAdd)
                {
                    // Checked before each point, so at most solMax exact points are returned.
                    if (result.Count == solMax)
                        return result;

                    // Set when the point repeats a result within Tolerance.Snap, or lies within
                    // the near distance of one. In the second case the point is dropped and
                    // nearPointsModifiedOrRemoved tells the caller.
                    bool outSide = false;
                    foreach (CurvePoint r in result)
                    {
                        distanceSquared = point.DistanceToSquared(r);
                        if (distanceSquared < Tolerance.SnapSquared)
                        {
                            outSide = true;
                            break;
                        }
                        else if (distanceSquared < toleranceNearestPointDistanceSquared)
                        {
                            outSide = true;
                            nearPointsModifiedOrRemoved = true;
                            break;
                        }
                    }

                    if (!outSide)
                    {
                        // Where intCurve is tangent to this curve at the point, a nearby curve
                        // point of either curve that lies on the other curve is preferred over the
                        // point itself.
                        if (removeSolutionsCloseToCurvePoints)
                        {
                            if (AnyTangentToCurveInPoint(intCurve, point.Point3D, Tolerance.Snap))
                            {
                                bool possiblyKnuckleFound = false;

                                // Walks Segments.Count + 1 points: each segment's start and, at i
                                // == Segments.Count, the last segment's end. E.g. 3 segments give
                                // starts 0 to 2, then the end of segment 2.
                                for (int i = 0; i <= Segments.Count; i++)
                                {
                                    CurvePoint thisSegmentOrEndPoint = i == Segments.Count ?
                                        Segments[i - 1].EndPoint : Segments[i].StartPoint;

                                    distanceSquared = thisSegmentOrEndPoint.DistanceToSquared(point);
                                    if (distanceSquared < toleranceNearestPointDistanceSquared)
                                    {
                                        // A nearby curve point of this curve is used only if it
                                        // lies on intCurve. The flag is raised when that point is
                                        // farther than Tolerance.Snap from the found point,
                                        // because the reported position has then moved.
                                        if (intCurve.ICurvePointOnCurve(thisSegmentOrEndPoint, out _, out _, out _, Tolerance.Snap))
                                        {
                                            result.AddIfValueNotExisting(NewIntersectionCurvePoint(null, (Point3D)thisSegmentOrEndPoint), Tolerance.Snap);

                                            if (distanceSquared > Tolerance.SnapSquared)
                                            {
                                                nearPointsModifiedOrRemoved = true;
                                            }
                                            possiblyKnuckleFound = true;
                                        }
                                        // The solMax check runs even when the nearby curve point
                                        // was not on intCurve.
                                        if (result.Count == solMax)
                                            return result;
                                        if (possiblyKnuckleFound)
                                            break;
                                    }
                                }

                                // Second pass over intCurve's curve points, with a tighter squared
                                // distance of 0.0001 (0.01 plain); a point is accepted when it
                                // lies on this curve. This pass does not set
                                // nearPointsModifiedOrRemoved.
                                if (!possiblyKnuckleFound)
                                {
                                    //Check other curve for knuckle
                                    for (int i = 0; i <= intCurve.Segments.Count; i++)
                                    {
                                        CurvePoint thisSegmentOrEndPoint = i == intCurve.Segments.Count ?
                                            intCurve.Segments[i - 1].EndPoint : intCurve.Segments[i].StartPoint;

                                        if (thisSegmentOrEndPoint.DistanceToSquared(point) < 0.0001)
                                        {
                                            if (ICurvePointOnCurve(thisSegmentOrEndPoint, out _, out _, out _, Tolerance.Snap))
                                            {
                                                result.AddIfValueNotExisting(NewIntersectionCurvePoint(null, (Point3D)thisSegmentOrEndPoint), Tolerance.Snap);
                                                possiblyKnuckleFound = true;
                                            }
                                            if (result.Count == solMax)
                                                return result;
                                            if (possiblyKnuckleFound)
                                                break;
                                        }
                                    }
                                }

                                // A substituted curve point replaces the found point, which is
                                // then not added.
                                if (possiblyKnuckleFound)
                                    continue;

                                result.AddIfValueNotExisting(point);
                            }
                            else
                            {
                                result.AddIfValueNotExisting(point);
                            }
                        }
                        else
                        {
                            result.AddIfValueNotExisting(point);
                        }
                    }
                }
            }

            // Pairs become near points. Each side is snapped to an existing result or to a nearby
            // curve point, then the pair goes into the two out lists unless it already matches a
            // result.
            foreach (List<Tuple<CurvePoint, CurvePoint>> toAdd in assignedPairs)
            {
                foreach (Tuple<CurvePoint, CurvePoint> tuple in toAdd)
                {
                    bool v1SnappedToThisCurvePointFartherAway = false;
                    bool v2SnappedToIntCurvePointFartherAway = false;
                    bool solutionFoundClosePoints = false;
                    //find nearest and snap
                    foreach (CurvePoint p in result)
                    {
                        // If either side is within Tolerance.Snap of a result, the pair is an
                        // existing intersection and is skipped. A side within the near distance is
                        // moved onto that result point; the loop goes on, so a later result point
                        // can move it again.
                        distanceSquared = tuple.Item1.DistanceToSquared(p);
                        if (distanceSquared < Tolerance.SnapSquared)
                        {
                            solutionFoundClosePoints = true;
                            break;
                        }
                        else if (distanceSquared < toleranceNearestPointDistanceSquared)
                        {
                            v1SnappedToThisCurvePointFartherAway = true;
                            nearPointsModifiedOrRemoved = true;
                            tuple.Item1.Point3D = new Point3D(p.X, p.Y, p.Z);
                        }

                        distanceSquared = tuple.Item2.DistanceToSquared(p);
                        if (distanceSquared < Tolerance.SnapSquared)
                        {
                            solutionFoundClosePoints = true;
                            break;
                        }
                        else if (distanceSquared < toleranceNearestPointDistanceSquared)
                        {
                            v2SnappedToIntCurvePointFartherAway = true;
                            nearPointsModifiedOrRemoved = true;
                            tuple.Item2.Point3D = new Point3D(p.X, p.Y, p.Z);
                        }
                    }

                    // Squared gap between the two sides after snapping; it bounds the curve-point
                    // snapping below.
                    distanceSquared = tuple.Item1.DistanceToSquared(tuple.Item2);
                    if (!solutionFoundClosePoints)
                    {
                        if (!v1SnappedToThisCurvePointFartherAway)
                        {
                            // Room is counted over exact results and near points together.
                            if (result.Count + pointsOnThisCurve.Count == solMax)
                                return result;

                            CurvePoint closestThisCurvePoint = null;
                            double shortestDistanceSq = Double.MaxValue;
                            // Finds the nearest curve point of outerCurve within squared 0.001 of
                            // Item1 that is also within about 1.41 times the pair gap of Item2.
                            // E.g. a gap of 0.02 (squared 0.0004) allows a squared distance to
                            // Item2 below 0.0008, about 0.028.
                            for (int i = 0; i <= outerCurve.Segments.Count; i++)
                            {
                                CurvePoint thisPoint = i == outerCurve.Segments.Count ?
                                    outerCurve.Segments[i - 1].EndPoint : outerCurve.Segments[i].StartPoint;

                                double distance = thisPoint.DistanceToSquared(tuple.Item1);
                                //Tolerance must be off for V1, meaning that its nearest to one of its bounding curvepoints on this curve
                                if (distance < 0.001 && distance < shortestDistanceSq &&
                                    thisPoint.DistanceToSquared(tuple.Item2) < distanceSquared * 2)
                                {
                                    shortestDistanceSq = distance;
                                    closestThisCurvePoint = thisPoint;
                                }
                            }
                            if (closestThisCurvePoint != null)
                            {
                                tuple.Item1.Point3D = new Point3D(closestThisCurvePoint.X, closestThisCurvePoint.Y, closestThisCurvePoint.Z);
                                if (shortestDistanceSq > Tolerance.SnapSquared)
                                {
                                    nearPointsModifiedOrRemoved = true;
                                }
                            }
                        }
                        if (!v2SnappedToIntCurvePointFartherAway)
                        {
                            // Same search for Item2 among curveCompare's curve points, with the
                            // tighter squared limit 0.0001 (0.01 plain).
                            CurvePoint closestIntCurvePoint = null;
                            double shortestDistanceSq = Double.MaxValue;
                            for (int i = 0; i <= curveCompare.Segments.Count; i++)
                            {
                                CurvePoint thisPoint = i == curveCompare.Segments.Count ?
                                    curveCompare.Segments[i - 1].EndPoint : curveCompare.Segments[i].StartPoint;

                                double distance = thisPoint.DistanceToSquared(tuple.Item2);
                                //Tolerance must be extremely off for V2, meaning that its nearest to one of its bounding curvepoints on int curve
                                if (distance < 0.0001 && distance < shortestDistanceSq &&
                                    thisPoint.DistanceToSquared(tuple.Item1) < distanceSquared * 2)
                                {
                                    shortestDistanceSq = distance;
                                    closestIntCurvePoint = thisPoint;
                                }
                            }
                            if (closestIntCurvePoint != null)
                            {
                                tuple.Item2.Point3D = new Point3D(closestIntCurvePoint.X, closestIntCurvePoint.Y, closestIntCurvePoint.Z);
                                if (shortestDistanceSq > Tolerance.SnapSquared)
                                {
                                    nearPointsModifiedOrRemoved = true;
                                }
                            }
                        }

                        // Item1 lies on outerCurve. When that is this curve, Item1 goes to
                        // pointsOnThisCurve and Item2 to pointsOnIntCurve; otherwise the roles
                        // swap.
                        if (outerCurve == this)
                        {
                            //Sjekk om den allerede eksisterer
                            if (result.Count + pointsOnThisCurve.Count == solMax)
                                return result;

                            // The partner is added only when the add to pointsOnThisCurve reports
                            // success. This keeps the two lists index-aligned, so index i in each
                            // holds the two sides of one pair.
                            if (pointsOnThisCurve.AddIfValueNotExisting(NewIntersectionCurvePoint(null, tuple.Item1.Point3D), Tolerance.Snap))
                            {
                                pointsOnIntCurve.Add(intCurve.NewIntersectionCurvePoint(null, tuple.Item2.Point3D));
                            }
                        }
                        else
                        {
                            //Sjekk om den allerede eksisterer
                            if (result.Count + pointsOnThisCurve.Count == solMax)
                                return result;

                            // Swapped case: Item2 belongs to this curve and Item1 to intCurve,
                            // with the same index-aligned adding.
                            if (pointsOnThisCurve.AddIfValueNotExisting(NewIntersectionCurvePoint(null, tuple.Item2.Point3D), Tolerance.Snap))
                            {
                                pointsOnIntCurve.Add(intCurve.NewIntersectionCurvePoint(null, tuple.Item1.Point3D));
                            }
                        }
                    }
                }
            }

            // End-to-end pairing runs only when the tolerance is above Tolerance.Snap and solMax
            // is not yet reached. The four end combinations are tried in the order start-start,
            // end-start, start-end, end-end, and only the first one within the threshold is
            // considered.
            if (toleranceEndToEndPointDistance > Tolerance.Snap && result.Count + pointsOnThisCurve.Count < solMax)
            {
                // Squared threshold; e.g. toleranceEndToEndPointDistance 0.05 gives 0.0025, so
                // ends 0.03 apart (squared 0.0009) qualify.
                double thresholdEndPointDistance = toleranceEndToEndPointDistance * toleranceEndToEndPointDistance;
                double distance = CurvePoints[0].DistanceToSquared(intCurve.CurvePoints[0]);
                if (distance < thresholdEndPointDistance)
                {
                    // Ends closer than Tolerance.Snap are not paired here, and the later
                    // combinations are then not tried either.
                    if (distance >= Tolerance.SnapSquared &&
                    pointsOnThisCurve.AddIfValueNotExisting(NewIntersectionCurvePoint(null, CurvePoints[0].Point3D), Tolerance.Snap))
                    {
                        pointsOnIntCurve.Add(intCurve.NewIntersectionCurvePoint(null, intCurve.CurvePoints[0].Point3D));
                        nearPointsModifiedOrRemoved = true;
                    }
                }
                else
                {
                    distance = CurvePoints[CurvePoints.Count - 1].DistanceToSquared(intCurve.CurvePoints[0]);
                    if (distance < thresholdEndPointDistance)
                    {
                        if (distance >= Tolerance.SnapSquared &&
                        pointsOnThisCurve.AddIfValueNotExisting(NewIntersectionCurvePoint(null, CurvePoints[CurvePoints.Count - 1].Point3D), Tolerance.Snap))
                        {
                            pointsOnIntCurve.Add(intCurve.NewIntersectionCurvePoint(null, intCurve.CurvePoints[0].Point3D));
                            nearPointsModifiedOrRemoved = true;
                        }
                    }
                    else
                    {
                        distance = CurvePoints[0].DistanceToSquared(intCurve.CurvePoints[intCurve.CurvePoints.Count - 1]);
                        if (distance < thresholdEndPointDistance)
                        {
                            if (distance >= Tolerance.SnapSquared &&
                            pointsOnThisCurve.AddIfValueNotExisting(NewIntersectionCurvePoint(null, CurvePoints[0].Point3D), Tolerance.Snap))
                            {
                                pointsOnIntCurve.Add(intCurve.NewIntersectionCurvePoint(null, intCurve.CurvePoints[intCurve.CurvePoints.Count - 1].Point3D));
                                nearPointsModifiedOrRemoved = true;
                            }
                        }
                        else
                        {
                            distance = CurvePoints[CurvePoints.Count - 1].DistanceToSquared(
                                intCurve.CurvePoints[intCurve.CurvePoints.Count - 1]);
                            if (distance < thresholdEndPointDistance && distance >= Tolerance.SnapSquared &&
                            pointsOnThisCurve.AddIfValueNotExisting(NewIntersectionCurvePoint(null, CurvePoints[CurvePoints.Count - 1].Point3D), Tolerance.Snap))
                            {
                                pointsOnIntCurve.Add(intCurve.NewIntersectionCurvePoint(null, intCurve.CurvePoints[intCurve.CurvePoints.Count - 1].Point3D));
                                nearPointsModifiedOrRemoved = true;
                            }
                        }
                    }
                }
            }

            // result holds exact intersections only; near points are returned through the out
            // lists.
            return result;
        }
    }
}
