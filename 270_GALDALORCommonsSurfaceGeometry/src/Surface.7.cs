using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : ISurface
    {
        /// <summary>
        /// Tests whether a point is enclosed by a boundary described by a list of curves.
        /// The boundary is assumed to be closed, but this is not tested.
        /// </summary>
        /// <param name="pointOnBoundary">
        /// Returns the point on the boundary if the point lies on one of the boundary curves, otherwise null.
        /// </param>
        public bool IsPointWithinCurveLoop(Point3D point, List<Curve> boundaryLoop, bool acceptPointOnBoundaryLoop, out Point3D? pointOnBoundary, PointObject? onBoundaryEndPoint = null)
        {
            pointOnBoundary = null;
            // Quick rejection for flat patches. A point more than 1 unit outside the loop's
            // bounding box cannot lie inside.
            if (IsPlane() && !boundaryLoop.GetBoundingBox().Includes(point, 1d)) return false;

            CurvePoint pointToCheck = new CurvePoint(point);

            foreach (var loopCurve in boundaryLoop)
            {
                // A point on a boundary curve within the snap tolerance is decided by the caller's
                // flag, and the matching boundary point is returned.
                if (loopCurve.ICurvePointOnCurve(pointToCheck, out double parameter, out _, out int spanIndex, Tolerance.Snap))
                {
                    pointOnBoundary = loopCurve.GetPointAtT(spanIndex, spanIndex, parameter, parameter, parameter);
                    return acceptPointOnBoundaryLoop;
                }
            }

            var planesThroughPoint = GetPlanesForCurveThroughPoint(point, boundaryLoop);

            // Piecewise plane patches start without special intersection entries and only switch
            // them on through the retry at line 59.
            bool saveCurveThroughPointIntersectionEntries = !IsPiecewisePlane();
            var potentialPointOnBoundary = new List<CurvePoint>();
            bool? previousResult = null;

            bool increasedTolerance;
            do
            {
                // Starts each pass assuming it is the last. Any branch that sets this back to
                // false asks for one more pass, either with the special intersection entries
                // switched on or with the current plane taken out of planesThroughPoint.
                increasedTolerance = true;

                var intersectionCurve = GetIntersectionCurveThroughPointForInsideCheck(point, 8, planesThroughPoint, boundaryLoop, saveCurveThroughPointIntersectionEntries, out var curveThroughPointPlane, out bool onSpecialIntersectionCurve);
                // For a piecewise plane patch with the point inside the loop's box, a curve that
                // misses the point by more than the snap tolerance is not trusted. The pass is
                // then repeated with the special intersection entries switched on.
                if (!saveCurveThroughPointIntersectionEntries && boundaryLoop.GetBoundingBox().Includes(point, Tolerance.Snap))
                {
                    // The test-point is located near the curve-network, so try to find a better intersection-surface or fetch the nearest point on the curve network and use that instead.
                    if (intersectionCurve == null || point.DistanceToSquared(intersectionCurve.NearestPointOnCurve(point, double.MaxValue)) > Tolerance.SnapSquared)
                    {
                        saveCurveThroughPointIntersectionEntries = true;
                        increasedTolerance = false;
                        continue;
                    }
                }
                if (intersectionCurve == null)
                {
                    // No intersection curve means there is no ray to count along. The result is
                    // the previous pass, or outside when this is the first pass.
                    return previousResult != null && previousResult.Value;
                }

                // A point on a special intersection curve is always reported as outside.
                if (onSpecialIntersectionCurve)
                {
                    return false;
                }

                Point3D pointToUse;
                if (saveCurveThroughPointIntersectionEntries)
                {
                    // With special entries the curve may pass near the point rather than through
                    // it, so the ray starts at the nearest point on the curve, within the snap
                    // tolerance.
                    pointToUse = intersectionCurve.NearestPointOnCurve(point, Tolerance.Snap); // Snap the point to intersection curve if using special intersection curve
                }
                else
                {
                    pointToUse = point;
                }

                // Only the part of the intersection curve after the test point is kept, so the hit
                // count is that of a ray starting at the point. If the split yields nothing, there
                // is no ray to count along.
                intersectionCurve = intersectionCurve.Split(pointToUse)?.LastOrDefault();
                if (intersectionCurve == null)
                {
                    return previousResult != null && previousResult.Value;
                }

                // The direction in which the intersection-curve crosses the testpoint. This is used to check if we miss an intersection on a sharpe point.
                Vector3DS pointIntersectionDirection = intersectionCurve.GetDirectionVector(pointToUse);

                // Find intersections
                potentialPointOnBoundary = new List<CurvePoint>();
                double intersectTolerance = 0.04;
                var planesThroughCurve = new List<Curve>();

                foreach (var loopCurve in boundaryLoop)
                {
                    // Check if loopCurve is coplanar with curveThroughPointPlane, and ignore bond. planes if it is
                    if (curveThroughPointPlane != null && loopCurve.IsInPlane(out var plane1, out var plane2) && ((plane1 != null && (plane1.IsSamePlaneAs(curveThroughPointPlane) || plane1.IsParallelTo(curveThroughPointPlane))) || (plane2 != null && (plane2.IsSamePlaneAs(curveThroughPointPlane) || plane2.IsParallelTo(curveThroughPointPlane)))))
                    {
                        continue;
                    }

                    // Store the curves which are defined by planes currently used for computing the hit-list. These curves will need to be handled later
                    // in case we have introduced overlaps, which would break the computation. In this case the hit-list can be computed by using a
                    // intersection curve which is not defined by planes. If such a curve cannot be found, the overlapping-curves will be merged
                    // to form single ray-crossing.
                    if (curveThroughPointPlane != null && loopCurve.IsInPlane(curveThroughPointPlane))
                    {
                        planesThroughCurve.Add(loopCurve);
                        continue;
                    }

                    if (saveCurveThroughPointIntersectionEntries)
                    {
                        // Always use tolerant intersection for the boundary-curves, as this will make it possible to see curves colliding on sharp-edges and thereby detect overlapping curves. (randomness)
                        var foundPoints = intersectionCurve.FindNearestPointsCurveCurve(loopCurve, 100, 4, 0.000001, intersectTolerance, Tolerance.Snap, out var curveParam1Result, out var curveParam2Result, out var isOverlappingOrClosePointsExist);
                        foreach (var foundPoint in foundPoints)
                        {
                            potentialPointOnBoundary.AddIfValueNotExisting(foundPoint);

                            if (isOverlappingOrClosePointsExist)
                            {
                                Vector3DS loopCurveTangent = loopCurve.GetDirectionVector(foundPoint.Point3D);
                                Vector3DS intersectingCurveTangent = intersectionCurve.GetDirectionVector(foundPoint.Point3D);

                                // The tangents are nearly parallel when the cutting plane runs
                                // along the loop curve. Hits found there are unreliable for ray
                                // crossing, so the current plane is dropped and the check is
                                // repeated with another one.
                                double angle = Vector3D.AngleBetween((Vector3D)loopCurveTangent, (Vector3D)intersectingCurveTangent); // If curveThroughPointPlane is a loop-curve, angle would be 0 or 180
                                if (angle < 10 || angle > 170)
                                {
                                    // The last remaining plane is never removed, so
                                    // planesThroughPoint cannot become empty. With only one plane
                                    // left, the pass keeps its result even when the angle is poor.
                                    if (planesThroughPoint.Count > 1)
                                    {
                                        // Retry none intersection with other plane
                                        planesThroughPoint.Remove(curveThroughPointPlane!);
                                        increasedTolerance = false;
                                    }
                                }
                            }
                        }

                        if (isOverlappingOrClosePointsExist)
                        {
                            for (int i = 0; i < curveParam1Result.Count; i++)
                            {
                                var point1 = curveParam1Result[i];
                                var point2 = curveParam2Result[i];
                                // Since it seems that the crossing on sharp edges (in 3D) works, we only need to check if curveThroughPointPlane fail on sharp edges (3D vectors)
                                Vector3DS loopCurveTangent = loopCurve.GetDirectionVector(point2.Point3D);
                                Vector3DS intersectingCurveTangent = intersectionCurve.GetDirectionVector(point1.Point3D);

                                double angle = Vector3D.AngleBetween((Vector3D)loopCurveTangent, (Vector3D)intersectingCurveTangent); // If curveThroughPointPlane is a loop-curve, angle would be 0 or 180
                                if (angle < 10 || angle > 170)
                                {
                                    if (planesThroughPoint.Count > 1)
                                    {
                                        // Retry none intersection with other plane
                                        planesThroughPoint.Remove(curveThroughPointPlane!);
                                        increasedTolerance = false;
                                    }
                                }
                            }
                        }

                        // Add the close points as intersections. This is a trick that will make the number of intersections even which before was odd.
                        for (int i = 0; i < curveParam1Result.Count; i++)
                        {
                            var point1 = curveParam1Result[i];
                            var point2 = curveParam2Result[i];
                            var accepted = true;
                            // The extra checks only apply when the two close points are more than
                            // about sqrt(2) snap tolerances apart. Pairs that are nearer than that
                            // are accepted directly.
                            if (intersectionCurve.GetUnsplitOriginal() != null && intersectionCurve.GetUnsplitOriginal().IsDefined && point1.DistanceToSquared(point2) > Tolerance.SnapSquared * 2)
                            {
                                // A boundary point that lies on the unsplit intersection curve
                                // sits on the half that was cut away before the test point, so it
                                // must not count on this ray.
                                if (intersectionCurve.GetUnsplitOriginal().Curve.ICurvePointOnCurve(point2, out _, out _, out _, Tolerance.Snap))
                                {
                                    // Skip the point, as it lies on the original intersection curve
                                    accepted = false;
                                }
                                else if (point1.DistanceToSquared(pointToUse) < Tolerance.Intersect * Tolerance.Intersect && !acceptPointOnBoundaryLoop)
                                {
                                    // Close to the test-point, the point is only accepted if it is not pointing away from the intersection direction.
                                    Vector3D testVector = new Vector3D(point2.X - pointToUse.X, point2.Y - pointToUse.Y, point2.Z - pointToUse.Z);
                                    // Near the test point, a close point is rejected when it lies
                                    // more than 100 degrees away from the ray direction, because
                                    // it then lies behind the ray start.
                                    if (Vector3D.AngleBetween((Vector3D)pointIntersectionDirection, testVector) > 100)
                                    {
                                        accepted = false;
                                    }
                                }
                            }
                            if (accepted)
                            {
                                // At a start or end point of a loop curve the hit only counts when
                                // the curve leaves the cutting plane by crossing it, not just
                                // touching it. Touching corners would otherwise add a false hit
                                // and flip the parity.
                                if (loopCurve.IsPointOnCurveStart(point2, Tolerance.Intersect))
                                {
                                    Vector3DS tangent = loopCurve.GetDirectionVector(point2.Point3D);

                                    // Only insert the point if crossing the curveThroughPointPlane in an actual crossing, not just touching
                                    if (curveThroughPointPlane != null && curveThroughPointPlane.IsTouchingOrCrossingPlane(
                                            point2.Point3D,
                                            new Point3D(point2.X + tangent.X, point2.Y + tangent.Y, point2.Z + tangent.Z), false)
                                        && (onBoundaryEndPoint == null || point2.DistanceToSquared(onBoundaryEndPoint) > Tolerance.Intersect * Tolerance.Intersect))
                                    {
                                        potentialPointOnBoundary.AddIfValueNotExisting(point1);
                                    }
                                }
                                else if (loopCurve.IsPointOnCurveEnd(point2, Tolerance.Intersect))
                                {
                                    // At the end point the tangent is reversed so that it points
                                    // back into the curve, the same way as the start tangent does
                                    // at line 192.
                                    Vector3DS tangent = loopCurve.GetDirectionVector(point2.Point3D) * -1;

                                    // Only insert the point if crossing the curveThroughPointPlane in an actual crossing, not just touching
                                    if (curveThroughPointPlane != null && curveThroughPointPlane.IsTouchingOrCrossingPlane(
                                            point2.Point3D,
                                            new Point3D(point2.X + tangent.X, point2.Y + tangent.Y, point2.Z + tangent.Z), false)
                                                      && (onBoundaryEndPoint == null || point2.DistanceToSquared(onBoundaryEndPoint) > Tolerance.Intersect * Tolerance.Intersect))
                                    {
                                        potentialPointOnBoundary.AddIfValueNotExisting(point1);
                                    }
                                }
                                else if (onBoundaryEndPoint == null || point2.DistanceToSquared(onBoundaryEndPoint) > Tolerance.Intersect * Tolerance.Intersect)
                                {
                                    potentialPointOnBoundary.AddIfValueNotExisting(point1);
                                }
                            }
                        }
                    }
                    else
                    {
                        // We have no plane through the point, this will happen if we are using a piecewise-planar intersection-surface, so we just use that to compute the number of intersections.
                        foreach (var isectPoint in intersectionCurve.IntersectCurveCurve(loopCurve, 100, Tolerance.Intersect))
                        {
                            potentialPointOnBoundary.AddIfValueNotExisting(isectPoint);
                        }
                    }
                }

                // Loop curves lying in the cutting plane run along the ray instead of crossing it.
                // Each connected group of them is kept as one crossing, and only when its two free
                // ends leave the plane on opposite sides.
                if (planesThroughCurve.Count > 0)
                {
                    // Handle cases where multiples curves defined by planes may form problems for ray-crossing. So we need to group them and treat them is one crossing.
                    var curveLoopOverlaps = GroupCurveLoopOverlapsCrossingPlane(planesThroughCurve, curveThroughPointPlane!, boundaryLoop);
                    // When no group really crosses the plane, the ray only grazes the boundary, so
                    // another plane is tried if one is left.
                    if(curveLoopOverlaps.Count == 0)
                    {
                        // If the loop-chains end/start in points that are no more than 1 curve alone, this is no real crossing, so we need to try again using other planes, since othwise result might(most proberbly) will be wrong.
                        if (planesThroughPoint.Count > 1)
                        {
                            // Retry none intersection with other plane
                            planesThroughPoint.Remove(curveThroughPointPlane!);
                            increasedTolerance = false;
                        }
                    }
                    else
                    {
                        foreach (var loopCurves in curveLoopOverlaps)
                        {
                            // Only keep the start or end point at this loop, so that the ray-crossing becomes correct.
                            List<CurvePoint> loopPointsOnTheSameLine = new List<CurvePoint>();
                            foreach (var overlappingCurve in loopCurves)
                            {
                                double tolerance = saveCurveThroughPointIntersectionEntries ? Tolerance.Snap : Tolerance.Intersect;
                                loopPointsOnTheSameLine.AddRange(potentialPointOnBoundary.Where(p => overlappingCurve.ICurvePointOnCurve(p, out _, out _, out _, tolerance)));
                            }
                            if (loopPointsOnTheSameLine.Count > 1)
                            {
                                // Every hit on an overlapping group but the last is removed, so a
                                // run of collinear hits counts as one crossing. Example: 3 hits
                                // along the group leave 1.
                                for (int i = 0; i < loopPointsOnTheSameLine.Count - 1; i++)
                                {
                                    potentialPointOnBoundary.Remove(loopPointsOnTheSameLine[i]);
                                }
                            }
                        }
                    }
                    // A single hit that is left after merging groups, with the point not on the
                    // ray itself, means the ray only touched the boundary. This gives outside, but
                    // only on a final pass.
                    if (potentialPointOnBoundary.Count == 1 && !intersectionCurve.ICurvePointOnCurve(new CurvePoint(pointToUse), out  _, out _, out _, Tolerance.Snap))
                    {
                        // On a retry pass (increasedTolerance false) the point has already been
                        // judged with the higher tolerance, so outside is not returned from here.
                        if (increasedTolerance)
                        {
                            // We only allow false if increasedTolerance is true, if it is false,
                            // the inside/outside-status has already been asked for with high tolerance, which means that
                            // the algorithm has determined that the point is on the surface through a slightly lower tolerance or raised intersection-surface-distance.
                            return false;
                        }
                    }
                }

                if (!saveCurveThroughPointIntersectionEntries)
                {
                    // Handle suiting on a cornerpoint that is pointing towards in the wrong direction, which means only 1 hit (wrong) is found, yet we still need to return that the point is outside. (example was the GUIDANCE STIFFENER RACK
                    var boundingBox = boundaryLoop.GetBoundingBox();

                    // Two hits closer than sqrt(0.00001), about 0.003, on a boundary whose
                    // bounding box diagonal is over 100 are one corner hit twice. The corner
                    // points the wrong way, so the point is outside.
                    if (potentialPointOnBoundary.Count == 2 && boundingBox.MaxPoint.DistanceToSquared(boundingBox.MinPoint) > 100 * 100 && potentialPointOnBoundary[0].DistanceToSquared(potentialPointOnBoundary[1]) < 0.00001)
                    {
                        if (increasedTolerance)
                        {
                            // We only allow false if increasedTolerance is true, if it is false,
                            // the inside/outside-status has already been asked for with high tolerance, which means that
                            // the algorithm has determined that the point is on the surface through a slightly lower tolerance or raised intersection-surface-distance.
                            return false;
                        }
                    }
                }

                // Do not include point as on surface if it is on the intersection-curve through the test-point.
                if (!acceptPointOnBoundaryLoop)
                {
                    // A hit lying on the test point means the point is on the boundary. Without
                    // acceptPointOnBoundaryLoop this is reported as outside, but only on a final
                    // pass.
                    if (potentialPointOnBoundary.Any(p => p.DistanceToSquared(pointToUse) < Tolerance.SnapSquared))
                    {
                        if (increasedTolerance)
                        {
                            return false;
                        }
                    }
                }

                if (increasedTolerance)
                {
                    // Parity rule of ray crossing: an odd number of boundary hits on the split
                    // half of the intersection curve means inside, and zero or an even count means
                    // outside. Example: hits at 3 boundary points give 3 % 2 = 1, so the point is
                    // inside; 2 hits give outside.
                    return potentialPointOnBoundary.Count > 0 && potentialPointOnBoundary.Count % 2 != 0;
                }
                // Only reached on a retry pass, where the result is kept as a fallback. If the
                // next pass finds no intersection curve at all, this value is returned instead of
                // a fresh count.
                previousResult = potentialPointOnBoundary.Count > 0 && potentialPointOnBoundary.Count % 2 != 0;

            } while (!increasedTolerance);

            // Reached only when the loop ends without returning. The hit list from the last pass
            // decides, and an empty list means outside.
            if (potentialPointOnBoundary.Count > 0)
            {
                return potentialPointOnBoundary.Count % 2 != 0;
            }
            return false;
        }

        /// <summary>
        /// Puts in-plane loop curves into groups that share end points within the snap tolerance.
        /// It returns only the groups whose chain crosses the cutting plane. An empty result means
        /// that none of them crosses it.
        /// </summary>
        private List<List<Curve>> GroupCurveLoopOverlapsCrossingPlane(List<Curve> overlappingCurves, PlaneObject curveThroughPointPlane, List<Curve> boundaryLoop)
        {
            List<List<Curve>> finalGroupsForCrossingChecks = new List<List<Curve>>();

            // Keep track of all groups along with their endpoints for chain crossing checks
            var curveGroupsWithEndpoints = new List<Tuple<List<Curve>, CurvePoint?, CurvePoint?>>();
            HashSet<Curve> processedCurvesAllGroups = new HashSet<Curve>();

            foreach (var curve in overlappingCurves)
            {
                if (processedCurvesAllGroups.Contains(curve))
                    continue;

                List<Curve> currentGroup = new List<Curve> { curve };
                processedCurvesAllGroups.Add(curve);

                // Expand the group by adding overlapping curves
                bool addedNewCurve;
                do
                {
                    addedNewCurve = false;

                    for (int i = 0; i < overlappingCurves.Count; i++)
                    {
                        var otherCurve = overlappingCurves[i];

                        if (processedCurvesAllGroups.Contains(otherCurve))
                            continue;

                        bool overlap = false;

                        foreach (var groupCurve in currentGroup.ToList())
                        {
                            bool isOverlapped = false;
                            var curveAPoint1 = groupCurve.CurvePoints[0].Point3D;
                            var curveAPoint2 = groupCurve.CurvePoints[^1].Point3D;
                            var curveBPoint1 = otherCurve.CurvePoints[0].Point3D;
                            var curveBPoint2 = otherCurve.CurvePoints[^1].Point3D;

                            if (curveAPoint2.DistanceToSquared(curveBPoint1) < Tolerance.SnapSquared ||
                                curveAPoint2.DistanceToSquared(curveBPoint2) < Tolerance.SnapSquared ||
                                curveAPoint1.DistanceToSquared(curveBPoint1) < Tolerance.SnapSquared ||
                                curveAPoint1.DistanceToSquared(curveBPoint2) < Tolerance.SnapSquared)
                            {
                                isOverlapped = true;
                            }

                            if (isOverlapped)
                            {
                                overlap = true;
                                break;
                            }
                        }

                        if (overlap)
                        {
                            // Add to current group
                            currentGroup.Add(otherCurve);
                            processedCurvesAllGroups.Add(otherCurve);
                            addedNewCurve = true;
                            // The scan starts again after each added curve, because the grown
                            // group may now touch curves that were skipped earlier in the scan.
                            break; // Restart the loop to reevaluate the group
                        }
                    }
                } while (addedNewCurve);

                // Determine endpoints for this group
                CurvePoint? firstEndpoint = null;
                CurvePoint? secondEndpoint = null;

                // Collect all endpoints from the group
                var allGroupEndpoints = new List<CurvePoint>();
                foreach (var groupCurve in currentGroup)
                {
                    allGroupEndpoints.Add(groupCurve.CurvePoints[0]);
                    allGroupEndpoints.Add(groupCurve.CurvePoints[^1]);
                }

                // Find the two endpoints that are unique (unpaired)
                var uniqueEndpoints = new List<CurvePoint>();
                var pairedEndpoints = new HashSet<CurvePoint>();

                // End points that meet another end point within the snap tolerance are inner
                // joints of the group. The unpaired ones are the two free ends of the chain. A
                // closed chain has none, and both endpoints then stay null.
                foreach (var pair in allGroupEndpoints)
                {
                    if (pairedEndpoints.Contains(pair))
                        continue;

                    bool foundPair = false;
                    foreach (var otherPair in allGroupEndpoints)
                    {
                        if (ReferenceEquals(pair, otherPair)) continue;

                        if (pair.DistanceToSquared(otherPair) < Tolerance.SnapSquared)
                        {
                            pairedEndpoints.Add(pair);
                            pairedEndpoints.Add(otherPair);
                            foundPair = true;

                            break;
                        }
                    }

                    if (!foundPair)
                    {
                        // Check if this point already exists in uniqueEndpoints
                        bool alreadyExists = false;
                        foreach (var existing in uniqueEndpoints)
                        {
                            if (existing.DistanceToSquared(pair) < Tolerance.SnapSquared)
                            {
                                alreadyExists = true;
                                break;
                            }
                        }

                        if (!alreadyExists)
                        {
                            uniqueEndpoints.Add(pair);
                        }
                    }
                }

                if (uniqueEndpoints.Count >= 1)
                {
                    firstEndpoint = uniqueEndpoints[0];
                }

                if (uniqueEndpoints.Count >= 2)
                {
                    secondEndpoint = uniqueEndpoints[1];
                }

                curveGroupsWithEndpoints.Add(new Tuple<List<Curve>, CurvePoint?, CurvePoint?>(currentGroup, firstEndpoint, secondEndpoint));
            }

            // Now check each group's chain for crossing the plane
            foreach (var groupInfo in curveGroupsWithEndpoints)
            {
                var currentGroup = groupInfo.Item1;
                var firstEndpoint = groupInfo.Item2;
                var secondEndpoint = groupInfo.Item3;

                if (CurveLoopChainCrossingPlane(firstEndpoint, secondEndpoint, overlappingCurves, boundaryLoop, curveThroughPointPlane))
                {
                    finalGroupsForCrossingChecks.Add(currentGroup);
                }
            }

            return finalGroupsForCrossingChecks;
        }

        /// <summary>
        /// Looks up the loop curves outside the overlap set that start or end at the two chain
        /// ends, and compares which side of the plane each one leaves toward. Example: normal dot
        /// tangent of 0.4 at one end and -0.2 at the other means a crossing.
        /// </summary>
        private bool CurveLoopChainCrossingPlane(CurvePoint? point1, CurvePoint? point2, List<Curve> overlappingCurves, List<Curve> boundaryLoop, PlaneObject curveThroughPointPlane)
        {
            int status1 = -1;
            int status2 = -1;

            foreach (var loopCurve in boundaryLoop)
            {
                if (!overlappingCurves.Contains(loopCurve))
                {
                    if (status1 < 0)
                    {
                        if (loopCurve.CurvePoints[0].DistanceToSquared(point1) < Tolerance.SnapSquared)
                        {
                            var tangent = loopCurve.GetDirectionAtStartPoint();
                            if (tangent != Vector3D.Null && tangent.LengthSquared > Tolerance.SnapSquared)
                            {
                                // A status of 1 means the curve leaves into the side the normal
                                // points to, and 0 means the other side. Tangents no longer than
                                // the snap tolerance leave the status unset.
                                status1 = Vector3D.DotProduct(curveThroughPointPlane.GetNormal(), tangent) > 0 ? 1 : 0;
                            }
                        }
                        else if (loopCurve.CurvePoints[^1].DistanceToSquared(point1) < Tolerance.SnapSquared)
                        {
                            var tangent = loopCurve.GetDirectionAtEndPoint() * -1;
                            if (tangent != Vector3D.Null && tangent.LengthSquared > Tolerance.SnapSquared)
                            {
                                status1 = Vector3D.DotProduct(curveThroughPointPlane.GetNormal(), tangent) > 0 ? 1 : 0;
                            }
                        }
                    }

                    if (status2 < 0)
                    {
                        if (loopCurve.CurvePoints[0].DistanceToSquared(point2) < Tolerance.SnapSquared)
                        {
                            var tangent = loopCurve.GetDirectionAtStartPoint();
                            if (tangent != Vector3D.Null && tangent.LengthSquared > Tolerance.SnapSquared)
                            {
                                status2 = Vector3D.DotProduct(curveThroughPointPlane.GetNormal(), tangent) > 0 ? 1 : 0;
                            }
                        }
                        else if (loopCurve.CurvePoints[^1].DistanceToSquared(point2) < Tolerance.SnapSquared)
                        {
                            var tangent = loopCurve.GetDirectionAtEndPoint() * -1;
                            if (tangent != Vector3D.Null && tangent.LengthSquared > Tolerance.SnapSquared)
                            {
                                status2 = Vector3D.DotProduct(curveThroughPointPlane.GetNormal(), tangent) > 0 ? 1 : 0;
                            }
                        }
                    }
                }

                if (status1 >= 0 && status2 >= 0)
                {
                    return status1 != status2; // Only crossing if the statuses are different
                }
            }

            // If either end cannot be matched to a neighbouring curve, this is not treated as a
            // crossing.
            return false;
        }

        /// <summary>
        /// Counts how the given curve meets the boundary. It returns true only when at least two
        /// crossings remain after overlapping in-plane curves are merged. The curve is changed in
        /// place: it is extended or has the point added.
        /// </summary>
        private bool IntersectionCurveHasValidBoundaryCrossings(Point3D point, Curve curveThroughPoint, List<Curve> boundaryLoop, bool allowTolerantIntersection)
        {
            var potentialPointOnBoundary = new List<CurvePoint>();

            PlaneObject? curveThroughPointPlane = curveThroughPoint.IntersectionEntries?.FirstOrDefault()?.IntersectionPlane;

            if (allowTolerantIntersection)
            {
                // The ends are pushed 0.01 along their directions so that boundary curves meeting
                // exactly at a curve end are still found by the tolerant search.
                if (!curveThroughPoint.IsClosedCurve())
                {
                    // Move ends of curveThroughPoint away from the ends of the curve
                    var point1 = curveThroughPoint.CurvePoints[^1];
                    curveThroughPoint.CreateCurvePoint(new List<double> { point1.Point3D.X + 0.01 * point1.DirectionIn.X, point1.Point3D.Y + 0.01 * point1.DirectionIn.Y, point1.Point3D.Z + 0.01 * point1.DirectionIn.Z });
                    point1 = curveThroughPoint.CurvePoints[0];
                    curveThroughPoint.InsertCurvePoint(0, new List<double> { point1.Point3D.X - 0.01 * point1.DirectionOut.X, point1.Point3D.Y - 0.01 * point1.DirectionOut.Y, point1.Point3D.Z - 0.01 * point1.DirectionOut.Z });

                    curveThroughPoint.CreateCurveSegments();
                }
            }
            else
            {
                if (!curveThroughPoint.ICurvePointOnCurve(new CurvePoint(point), out _, out _, out _, Tolerance.Snap))
                {
                    var point1 = curveThroughPoint.CurvePoints[0];
                    var point2 = curveThroughPoint.CurvePoints[^1];

                    // The point is added to whichever end faces it. A positive dot product means
                    // it lies beyond the last point, so it is appended there; otherwise it is put
                    // first.
                    if (Vector3D.DotProduct(point2.Point3D - point1.Point3D, point - point2.Point3D) > 0)
                    {
                        curveThroughPoint.CreateCurvePoint(new List<double> { point.X, point.Y, point.Z });
                    }
                    else
                    {
                        curveThroughPoint.InsertCurvePoint(0, new List<double> { point.X, point.Y, point.Z });
                    }

                    curveThroughPoint.CreateCurveSegments();
                }
            }

            // Store the curves which are defined by planes currently used for computing the hit-list. These curves will need to be handled later
            // in case we have introduced overlaps, which would break the computation. In this case the hit-list can be computed by using a
            // intersection curve which is not defined by planes. If such a curve cannot be found, the overlapping-curves will be merged
            // to form single ray-crossing.
            List<Curve> planesThroughCurve = new List<Curve>();

            foreach (var loopCurve in boundaryLoop)
            {
                // Check if loopCurve is coplanar with curveThroughPointPlane, and ignore bond. planes if it is
                if (curveThroughPointPlane != null && loopCurve.IsInPlane(out var plane1, out var plane2) && ((plane1 != null && (plane1.IsSamePlaneAs(curveThroughPointPlane) || plane1.IsParallelTo(curveThroughPointPlane))) || (plane2 != null && (plane2.IsSamePlaneAs(curveThroughPointPlane) || plane2.IsParallelTo(curveThroughPointPlane)))))
                {
                    continue;
                }

                // Store the curves which are defined by planes currently used for computing the hit-list. These curves will need to be handled later
                // in case we have introduced overlaps, which would break the computation. In this case the hit-list can be computed by using a
                // intersection curve which is not defined by planes. If such a curve cannot be found, the overlapping-curves will be merged
                // to form single ray-crossing.
                if (curveThroughPointPlane != null && loopCurve.IsInPlane(curveThroughPointPlane))
                {
                    planesThroughCurve.Add(loopCurve);
                    continue;
                }

                if (allowTolerantIntersection)
                {
                    // Always use tolerant intersection for the boundary-curves, as this will make it possible to see curves colliding on sharp-edges and thereby detect overlapping curves. (randomness)
                    var foundPoints = curveThroughPoint.FindNearestPointsCurveCurve(loopCurve, 100, 4, 0.000001, 0.04, Tolerance.Snap, out var curveParam1Result, out var curveParam2Result, out var isOverlappingOrClosePointsExist);
                    foreach (var foundPoint in foundPoints)
                    {
                        potentialPointOnBoundary.AddIfValueNotExisting(foundPoint);
                    }

                    // Close but non-touching points are counted as hits too, just like the trick
                    // in IsPointWithinCurveLoop.
                    foreach (var closePoint in curveParam1Result)
                    {
                        potentialPointOnBoundary.AddIfValueNotExisting(closePoint);
                    }

                }
                else
                {
                    foreach (var isectPoint in curveThroughPoint.IntersectCurveCurve(loopCurve, 100, Tolerance.Intersect))
                    {
                        potentialPointOnBoundary.AddIfValueNotExisting(isectPoint);
                    }
                }
            }


            if (planesThroughCurve.Count > 0)
            {
                var curveLoopOverlaps = GroupCurveLoopOverlapsCrossingPlane(planesThroughCurve, curveThroughPointPlane!, boundaryLoop);
                if (curveLoopOverlaps.Count == 0)
                {
                    // In-plane loop curves whose groups do not cross the plane make the curve
                    // unusable.
                    return false;
                }
                else
                {
                    foreach (var overlappingCurves in curveLoopOverlaps)
                    {
                        // Only keep the start or end point at this loop, so that the ray-crossing becomes correct.
                        List<CurvePoint> loopPointsOnTheSameLine = new List<CurvePoint>();
                        foreach (var overlappingCurve in overlappingCurves)
                        {
                            double tolerance = allowTolerantIntersection ? Tolerance.Snap : Tolerance.Intersect;
                            loopPointsOnTheSameLine.AddRange(potentialPointOnBoundary.Where(p => overlappingCurve.ICurvePointOnCurve(p, out _, out _, out _, tolerance)));
                        }
                        if (loopPointsOnTheSameLine.Count > 1)
                        {
                            for (int i = 0; i < loopPointsOnTheSameLine.Count - 1; i++)
                            {
                                potentialPointOnBoundary.Remove(loopPointsOnTheSameLine[i]);
                            }
                        }
                    }

                    // A single hit left after merging means the curve only grazes the boundary.
                    if (potentialPointOnBoundary.Count == 1)
                    {
                        return false;
                    }
                }
            }

            if (!allowTolerantIntersection)
            {
                // Handle suiting on a cornerpoint that is pointing towards in the wrong direction, which means there is only 1 real hit, so we return false. (example was the GUIDANCE STIFFENER RACK)
                var boundingBox = boundaryLoop.GetBoundingBox();
                if (potentialPointOnBoundary.Count == 2 && boundingBox.MaxPoint.DistanceToSquared(boundingBox.MinPoint) > 100 * 100 && potentialPointOnBoundary[0].DistanceToSquared(potentialPointOnBoundary[1]) < 0.00001)
                {
                    return false;
                }
            }

            // Only when the loop-curves are in front of the test-point in the curveThroughPoint, then we have a real crossing
            return potentialPointOnBoundary.Count >= 2;
        }

        /// <summary>
        /// Returns true only if the given curve meets no boundary curve at all. Any in-plane loop
        /// curve, any found point or any close point counts as meeting it. The curve is changed in
        /// place, the same way as in IntersectionCurveHasValidBoundaryCrossings.
        /// </summary>
        private bool IntersectionCurveHasNoBoundaryCrossings(Point3D point, Curve curveThroughPoint, List<Curve> boundaryLoop, bool allowTolerantIntersection)
        {
            PlaneObject? curveThroughPointPlane = curveThroughPoint.IntersectionEntries?.FirstOrDefault()?.IntersectionPlane;

            if (allowTolerantIntersection)
            {
                if (!curveThroughPoint.IsClosedCurve())
                {
                    // Move ends of curveThroughPoint away from the ends of the curve
                    var point1 = curveThroughPoint.CurvePoints[^1];
                    curveThroughPoint.CreateCurvePoint(new List<double> { point1.Point3D.X + 0.01 * point1.DirectionIn.X, point1.Point3D.Y + 0.01 * point1.DirectionIn.Y, point1.Point3D.Z + 0.01 * point1.DirectionIn.Z });
                    point1 = curveThroughPoint.CurvePoints[0];
                    curveThroughPoint.InsertCurvePoint(0, new List<double> { point1.Point3D.X - 0.01 * point1.DirectionOut.X, point1.Point3D.Y - 0.01 * point1.DirectionOut.Y, point1.Point3D.Z - 0.01 * point1.DirectionOut.Z });

                    curveThroughPoint.CreateCurveSegments();
                }
            }
            else
            {
                if (!curveThroughPoint.ICurvePointOnCurve(new CurvePoint(point), out _, out _, out _, Tolerance.Snap))
                {
                    var pointInCurve1 = curveThroughPoint.CurvePoints[0];
                    var pointInCurve2 = curveThroughPoint.CurvePoints[^1];

                    if (Vector3D.DotProduct(pointInCurve2.Point3D - pointInCurve1.Point3D, point - pointInCurve2.Point3D) > 0)
                    {
                        curveThroughPoint.CreateCurvePoint(new List<double> { point.X, point.Y, point.Z });
                    }
                    else
                    {
                        curveThroughPoint.InsertCurvePoint(0, new List<double> { point.X, point.Y, point.Z });
                    }

                    curveThroughPoint.CreateCurveSegments();
                }
            }

            foreach (var loopCurve in boundaryLoop)
            {
                // Check if loopCurve is coplanar with curveThroughPointPlane, and ignore bond. planes if it is
                if (curveThroughPointPlane != null && loopCurve.IsInPlane(out var plane1, out var plane2) && ((plane1 != null && (plane1.IsSamePlaneAs(curveThroughPointPlane) || plane1.IsParallelTo(curveThroughPointPlane))) || (plane2 != null && (plane2.IsSamePlaneAs(curveThroughPointPlane) || plane2.IsParallelTo(curveThroughPointPlane)))))
                {
                    continue;
                }

                // A loop curve lying in the plane of the intersecting curve counts as a crossing
                if (curveThroughPointPlane != null && loopCurve.IsInPlane(curveThroughPointPlane))
                {
                    return false;
                }

                if (allowTolerantIntersection)
                {
                    // Always use tolerant intersection for the boundary-curves, as this will make it possible to see curves colliding on sharp-edges and thereby detect overlapping curves. (randomness)
                    var foundPoints = curveThroughPoint.FindNearestPointsCurveCurve(loopCurve, 100, 4, 0.000001, 0.04, Tolerance.Snap, out var curveParam1Result, out var curveParam2Result, out var isOverlappingOrClosePointsExist);
                    if (foundPoints.Any())
                    {
                        return false;
                    }

                    // A loop curve with neither found nor close points is passed over. Any close
                    // point counts as contact.
                    if (!curveParam1Result.Any())
                    {
                        continue;
                    }

                    return false;
                }
                else
                {
                    if (curveThroughPoint.IntersectCurveCurve(loopCurve, 100, Tolerance.Intersect).Any())
                    {
                        return false;
                    }

                }
            }

            return true;
        }

        public bool IsPointOnSurface(Point3D point, bool acceptPointOnBoundaryLoop)
        {
            // The second set of boundaries holds edges. They are turned into curves so that a
            // single list forms the loop.
            GetBoundary(out var boundaries, out var boundaries2);
            boundaries.AddRange(boundaries2.Select(e => e.CreateCurveFromEdge()));

            return IsPointWithinCurveLoop(point, boundaries, acceptPointOnBoundaryLoop, out _);
        }
    }
}
