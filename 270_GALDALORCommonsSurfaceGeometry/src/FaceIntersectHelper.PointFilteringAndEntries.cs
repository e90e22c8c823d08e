/*
 * Filters and groups face-intersection points, then turns them into face intersection entries.
 * Candidate points mix edge points, where an edge of the face meets the cutting plane, with
 * internal points that lie inside the face. RemoveEdgePointsOutsidePlaneBoundary drops edge points
 * outside a bounded plane and may add replacement points from the plane's own face or from a
 * restricted-plane intersection. CreateFaceIntersectionEntries then walks the sorted points,
 * pairing consecutive accepted edge points into entries that carry the internal points found
 * between them. The static helpers trim internal points by parity or by distance to edge points,
 * or split points into groups, one per edge-point pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class FaceIntersectHelper
    {
        #region Subfunctions

        /// <summary>
        /// Walks the list from the end, and each point with an EdgePoint flips the inside flag.
        /// Internal points are kept only between the 1st and 2nd, 3rd and 4th (and so on) edge
        /// points counted from the end. Example: [I, E, I, I, E, I, E, I, E] becomes [E, I, I, E,
        /// E, I, E].
        /// </summary>
        private static void RemoveInternalPointsOutOfBoundsOnTrimmedNurbsPatch(List<FaceIntersectionPoint> sortedPoints)
        {
            // Starts outside, so internal points after the last edge point are always removed.
            bool insideBounds = false;

            // Iterating backwards keeps the indices still to be visited valid after RemoveAt.
            for (int i = sortedPoints.Count - 1; i >= 0; i--)
            {
                if (sortedPoints[i].EdgePoint != null)
                {
                    insideBounds = !insideBounds;
                    continue;
                }

                // Any point without an EdgePoint counts as internal here.
                if (!insideBounds)
                {
                    sortedPoints.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns false unless there are at least four internal points and exactly two edge
        /// points. At each end of the internal list, the outermost point must not be strictly
        /// nearer to either edge point than its inner neighbour is.
        /// </summary>
        private static bool InternalPointsOrderedAwayFromEdgePointsFromBothEndsOfList(
            List<FaceIntersectionPoint> internalPoints, List<FaceIntersectionPoint> edgePoints)
        {
            // Verify that the two internal points at the ends of the list are the two points that lie the furthest away from the two edge points, 
            // as they should since edge points are sorted closest to the internal points. The outer internal ponts are necessary to find the direction that
            // is not intersecting the face, but which is intersecting the internal points

            if (internalPoints.Count < 4) return false;

            if (edgePoints.Count != 2) return false;

            // Check start of list
            double refVal = internalPoints[0].Point.DistanceToSquared(edgePoints[0].Point);
            // The first internal point must be no closer to either edge point than the second
            // one; a strictly farther second point means the list is not ordered away from that
            // end.
            if (internalPoints[1].Point.DistanceToSquared(edgePoints[0].Point) > refVal) return false;
            // Same test against the second edge point; squared distances are compared, so no
            // square root is needed.
            refVal = internalPoints[0].Point.DistanceToSquared(edgePoints[1].Point);
            if (internalPoints[1].Point.DistanceToSquared(edgePoints[1].Point) > refVal) return false;

            // Check end of list
            refVal = internalPoints[internalPoints.Count - 1].Point.DistanceToSquared(edgePoints[0].Point);
            // End-of-list check: the second-to-last point is compared with the last one, the
            // mirror of the start check.
            if (internalPoints[internalPoints.Count - 2].Point.DistanceToSquared(edgePoints[0].Point) > refVal) return false;
            refVal = internalPoints[internalPoints.Count - 1].Point.DistanceToSquared(edgePoints[1].Point);
            if (internalPoints[internalPoints.Count - 2].Point.DistanceToSquared(edgePoints[1].Point) > refVal) return false;

            // All four comparisons passed, or were equal.
            return true;
        }

        /// <summary>
        /// Removes every internal point whose squared distance to any edge point is below 100 *
        /// SnapSquared, that is, closer than 10 * Snap.
        /// </summary>
        private static void RemoveInternalPointsCloseToEdgePoints(List<FaceIntersectionPoint> internalPoints,
            List<FaceIntersectionPoint> edgePoints)
        {
            // Backward iteration keeps RemoveAt from skipping the element that shifts into slot i.
            for (int i = internalPoints.Count - 1; i >= 0; i--)
            {
                // Any() stops at the first edge point close enough, so each internal point is
                // removed at most once.
                if (edgePoints.Any(edgePoint =>
                    internalPoints[i].Point.DistanceToSquared(edgePoint.Point) < 100 * Tolerance.SnapSquared))
                {
                    internalPoints.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Checks only the two ends of the list, with a wider radius than
        /// RemoveInternalPointsCloseToEdgePoints: 700 * SnapSquared, about 26.5 * Snap. An empty
        /// list, or an empty edge list, leaves it unchanged.
        /// </summary>
        private static void RemoveFirstAndLastInternalPointIfCloseToEdgePoints(List<FaceIntersectionPoint> internalPoints,
            List<FaceIntersectionPoint> edgePoints)
        {
            if (internalPoints.Count <= 0)
            {
                return;
            }

            // The count before any removal decides whether a separate last point exists.
            int count = internalPoints.Count;

            // First point removed when near any edge point.
            if (edgePoints.Any(edgePoint =>
                internalPoints[0].Point.DistanceToSquared(edgePoint.Point) < 700 *
                Tolerance.SnapSquared))
            {
                internalPoints.RemoveAt(0);
                if (internalPoints.Count <= 0)
                {
                    return;
                }
            }

            // A single-element list has no distinct last point, so the point already checked is
            // not tested twice.
            if (count <= 1)
            {
                return;
            }

            // Re-read after the possible removal. With two points where the first was removed,
            // index 0 now holds the original last point, which is then checked.
            int numberOfPointsAfterRemovalOfFirstPoint = internalPoints.Count;
            // The last point uses the same 700 * SnapSquared threshold as the first.
            if (edgePoints.Any(edgePoint =>
                internalPoints[numberOfPointsAfterRemovalOfFirstPoint - 1].Point.DistanceToSquared(edgePoint.Point) < 700 *
                Tolerance.SnapSquared))
            {
                internalPoints.RemoveAt(numberOfPointsAfterRemovalOfFirstPoint - 1);
            }
        }

        /// <summary>
        /// Group points together so that internal points are added to closest edge point pair.
        /// </summary>
        private static List<List<FaceIntersectionPoint>> GroupPoints(List<FaceIntersectionPoint> points)
        {
            List<List<FaceIntersectionPoint>> groupedPoints = new List<List<FaceIntersectionPoint>>();

            // Fewer than two points, or exactly one edge-point pair, needs no splitting:
            // everything goes into one group.
            if (points.Count < 2 || points.Count(p => p.EdgePoint != null) == 2)
            {
                groupedPoints.Add(new List<FaceIntersectionPoint>());
                groupedPoints[0].AddRange(points);
                return groupedPoints;
            }

            List<FaceIntersectionPoint> edgePointsTotal = points.Where(p => p.EdgePoint != null).ToList();
            // Pairing needs every edge point matched with exactly one other, so an odd count, or
            // none, falls back to a single group holding all points.
            if (edgePointsTotal.Count % 2 != 0 || edgePointsTotal.Count == 0) // Odd number of edge points which means we can not group points
            {
                groupedPoints.Add(new List<FaceIntersectionPoint>());
                groupedPoints[0].AddRange(points);
                return groupedPoints;
            }

            #region Create reffered distances between edge points

            // Builds every unordered pair of edge points with its squared distance: n edge points
            // give n(n-1)/2 tuples.
            List<Tuple<FaceIntersectionPoint, FaceIntersectionPoint, double>> distances =
                new List<Tuple<FaceIntersectionPoint, FaceIntersectionPoint, double>>();
            for (int i = 0; i < edgePointsTotal.Count; i++)
            {
                FaceIntersectionPoint edgePoint1 = edgePointsTotal[i];
                for (int j = i + 1; j < edgePointsTotal.Count; j++)
                {
                    FaceIntersectionPoint edgePoint2 = edgePointsTotal[j];
                    double distSq = edgePoint1.Point.DistanceToSquared(edgePoint2.Point);
                    distances.Add(new Tuple<FaceIntersectionPoint, FaceIntersectionPoint, double>(edgePoint1, edgePoint2, distSq));
                }
            }
            #endregion
            // Shortest pairs first; only the first n/2 entries are used as groups.
            var distancesSorted = distances.OrderBy(p => p.Item3).ToList();

            // Example: edge points A, B, C, D with sorted pairs AB=1, CD=4, AC=9 give groups {A,
            // B} and {C, D}. If the order were AB=1, AC=2, the second pair reuses A and the
            // fallback below applies.
            int numberOfGroups = edgePointsTotal.Count / 2;
            HashSet<FaceIntersectionPoint> usedEdgePoints = new HashSet<FaceIntersectionPoint>();
            for (int i = 0; i < numberOfGroups; i++)
            {
                // Greedy: taking the i-th shortest pair only works if the n/2 shortest pairs are
                // all disjoint.
                var distGroup = distancesSorted[i];
                if (usedEdgePoints.Contains(distGroup.Item1) || usedEdgePoints.Contains(distGroup.Item2))
                {
                    // We cannot create unqiue matches, so we cannot group correctly
                    groupedPoints.Clear();
                    groupedPoints.Add(new List<FaceIntersectionPoint>());
                    groupedPoints[0].AddRange(points);
                    return groupedPoints;
                }

                usedEdgePoints.Add(distGroup.Item1);
                usedEdgePoints.Add(distGroup.Item2);
                var newGroup = new List<FaceIntersectionPoint>(){distGroup.Item1, distGroup.Item2};
                groupedPoints.Add(newGroup);
            }

            // Only points flagged IsInternalPoint are distributed. Each one joins the group whose
            // nearest edge point is closest to it; groups start with exactly their two edge
            // points.
            foreach (var internalPoint in points.Where(p => p.IsInternalPoint))
            {
                groupedPoints
                    .GetObjectWithMinValue(group => DistanceFromPointToPointGroup(internalPoint, group))
                    .Add(internalPoint);
            }

            return groupedPoints;
        }

        /// <summary>
        /// Returns the smallest squared distance from the point to any group member that has an
        /// EdgePoint. Internal points already added to the group are ignored when that flag is
        /// null.
        /// </summary>
        private static double DistanceFromPointToPointGroup(FaceIntersectionPoint point, List<FaceIntersectionPoint> group)
        {
            // Stays at double.MaxValue when the group has no edge points, so such a group is never
            // the closest one.
            double distToGroup = double.MaxValue;
            foreach (var groupPoint in group.Where(p => p.EdgePoint != null))
            {
                double distancePointToGroupPoint = groupPoint.Point.DistanceToSquared(point.Point);
                if (distancePointToGroupPoint < distToGroup)
                {
                    distToGroup = distancePointToGroupPoint;
                }
            }

            return distToGroup;
        }

        #endregion

        /// <summary>
        /// Remove edge intersection points if they cannot lie inside the specified plane boundary.
        /// </summary>
        /// <param name="computeSurfaceNormals"> Boolean that determines if surface normals should be calculated or not </param>
        /// <returns>List of edge points that were removed because not inside of of plane boundary</returns>
        private List<FaceIntersectionPoint> RemoveEdgePointsOutsidePlaneBoundary(List<FaceIntersectionPoint> intersectionPointsPossible,
            PlaneObject planeObj, bool computeSurfaceNormals, List<FaceIntersectEntry> entriesFromOverlaps)
        {
            // For a planar face, one normal serves every edge point; otherwise it stays null and a
            // per-point edge normal is used below.
            Vector3DS? surfaceNormal = null;
            if (computeSurfaceNormals && this.Face.IsPlane)
            {
                surfaceNormal = this.Face.GetPlaneNormal();
            }

            List<FaceIntersectionPoint> edgeIntersectionPointsOutsideOfBoundary = new List<FaceIntersectionPoint>();
            // Backward loop, so the outside list is filled in reverse order of the input list.
            for (int i = intersectionPointsPossible.Count - 1; i >= 0; i--)
            {
                EdgeCurvePointEntry intPoint = intersectionPointsPossible[i].EdgePoint;
                if (intPoint == null) continue;
                // Points with no intersecting edge are left alone: they are neither checked
                // against the boundary nor removed.
                if (!intPoint.HasIntersectingEdges) continue;

                // Remove edge points that are not lying inside of plane boundary
                if (planeObj.IsPointWithinBoundary(intPoint.Point3D, Tolerance.Snap))
                {
                    // Add side normal and if we want surface normas to inside intersection point
                    intPoint.Point.SideCode = intPoint.GetIntersectingEdges[0].CurveReference.Curve.SideCode;
                    // Side code and side normal come only from the first intersecting edge's
                    // curve.
                    intPoint.Point.SideNormal = intPoint.GetIntersectingEdges[0].CurveReference.Curve.GetSideNormal();
                    var sideNormal = intPoint.Point.SideNormal;
                    // A side normal shorter than Tolerance.Default carries no usable direction, so
                    // the side code is reset to Undefined while the normal is kept.
                    if (sideNormal.LengthSquared < Tolerance.Default * Tolerance.Default)
                    {
                        intPoint.Point.SideCode = EnumSideCode.Undefined;
                    }
                    
                    if (computeSurfaceNormals)
                    {
                        // Uses the shared plane normal when the face is planar, otherwise the face
                        // normal at this point on the first intersecting edge.
                        intPoint.Point.SurfaceNormalIn = surfaceNormal ??
                                                         this.Face.GetNormalOnEdge(intPoint.Point3D, intPoint.GetIntersectingEdges.FirstOrDefault(), false);
                        // The same vector is used for both sides.
                        intPoint.Point.SurfaceNormalOut = intPoint.Point.SurfaceNormalIn;
                    }
                }
                else
                {
                    // Points outside the boundary stay in the input list until the end, so later
                    // duplicate checks still see them.
                    edgeIntersectionPointsOutsideOfBoundary.Add(intersectionPointsPossible[i]);
                }
            }

            // Planar-on-planar case: the roles are swapped, and the plane object's first face is
            // cut by this face's plane instead.
            if (this.Face.IsPlane && planeObj.Faces.Count > 0) // if intersected face is plane and the plane object is based on a plane face
            {
                // Runs when points were rejected or the plane object has a boundary curve;
                // otherwise nothing can be recovered from the other face.
                if (edgeIntersectionPointsOutsideOfBoundary.Count > 0 || planeObj.BoundaryCurve != null)
                {
                    // boundPlane carries this face's boundary, while the borderless copy is used
                    // for the raw edge intersection so that no edge hit is lost before the
                    // boundary test.
                    PlaneObject boundPlane = this.Face.CreatePlane(true);
                    PlaneObject borderlessPlane =
                        new PlaneObject(boundPlane)
                        {
                            BoundaryCurve = null
                        };
                    // Intersects the edges of the plane object's first face with this face's
                    // unbounded plane.
                    EdgeIntersectionHelper edgeIntersectionHelper = new EdgeIntersectionHelper(planeObj.Faces[0].Edges, borderlessPlane, true, false, true);
                    EdgePlaneIntersectionInfo planeEdgeIntersectionInfo = edgeIntersectionHelper.IntersectEdgesWithPlane();

                    SurfaceIntersectionOptions intersectOptions = new SurfaceIntersectionOptions()
                    {
                        NumberOfInternalFacePoints = IntersectHelper.DefaultNumberOfInternalIntersectionPoints,
                        ComputeSurfaceNormals = computeSurfaceNormals,
                        IntersectEntriesIfExisting = false,
                        ReturnExistingCurvesIfPossible = true
                    };
                    var planeFaceIntersectHelper = new FaceIntersectHelper(planeObj.Faces[0], intersectOptions);
                    // Returns the points where those edges cross this face's plane.
                    var pointsOfPossibleIntersect = planeFaceIntersectHelper.IntersectEdgesWithPlane(borderlessPlane, planeEdgeIntersectionInfo, null, null, Tolerance.Snap);

                    // The count before adding tells whether any new points came from the other
                    // face.
                    int intersectionPointCountBeforeSameFaceEdgePoints = intersectionPointsPossible.Count;
                    foreach (var point in pointsOfPossibleIntersect)
                    {
                        // Only hits inside this face's own boundary become candidates.
                        if (boundPlane.IsPointWithinBoundary(point.EdgePoint.Point3D, Tolerance.Snap))
                        {
                            AddIfValueNotExisting(intersectionPointsPossible, point);
                        }
                    }

                    // When new points were added, edges of the other face lying in this plane are
                    // turned into overlap entries. These go into the caller's entriesFromOverlaps
                    // list, not into the return value.
                    if (intersectionPointsPossible.Count > intersectionPointCountBeforeSameFaceEdgePoints)
                    {
                        var list = planeFaceIntersectHelper.FindEdgesInPlane(planeEdgeIntersectionInfo);
                        if (list.Count > 0)
                        {
                            var entriesFromOverlap = planeFaceIntersectHelper.CreateFaceIntersectionEntriesAlongEdgesOnIntersection(list, boundPlane);
                            entriesFromOverlaps.AddRange(entriesFromOverlap);
                        }
                    }
                }
            }
            else if (edgeIntersectionPointsOutsideOfBoundary.Count > 0)
            {
                // Non-planar face, or a plane without faces: points are recovered by intersecting
                // the restricted plane with a fixed tolerance of 0.005.
                double restrictedPlaneTolerance = 0.005;
                var results = IntersectRestrictedPlane( planeObj, computeSurfaceNormals,
                    intersectionPointsPossible, edgeIntersectionPointsOutsideOfBoundary, restrictedPlaneTolerance);

                // Add internal points
                foreach (var intPoint in results)
                {
                    // Each result is wrapped as an edge-curve entry with a null second argument,
                    // paired with its second tuple item, and added only if not already present.
                    EdgeCurvePointEntry edgeCurvePoint = new EdgeCurvePointEntry(intPoint.Item1, null);
                    AddIfValueNotExisting(intersectionPointsPossible, new FaceIntersectionPoint(edgeCurvePoint, intPoint.Item2));
                }
            }

            // Remove edge intersection points not lying within plane boundary
            foreach (var edgeIntPoint in edgeIntersectionPointsOutsideOfBoundary)
            {
                // Removal comes last, after the replacement points are in place. The removed
                // points are returned so callers can tell which edge hits were rejected.
                intersectionPointsPossible.Remove(edgeIntPoint);
            }

            // Also mutates intersectionPointsPossible and entriesFromOverlaps.
            return edgeIntersectionPointsOutsideOfBoundary;
        }

        /// <summary>
        /// Pairs accepted edge points in sorted order into entries; internal points between the two
        /// edge points of a pair go with that entry. Example: [I1, E1, I2, I3, E2, I4, E3, E4]
        /// gives (E1, E2, [I2, I3]) and (E3, E4, []). I1 and I4 are cleared when E1 and E3 start a
        /// new pair.
        /// </summary>
        private List<FaceIntersectEntry> CreateFaceIntersectionEntries(PlaneObject planeObj, PlaneObject otherPlaneObj, List<FaceIntersectionPoint> sortedPoints,
            List<Vector3D> sortedDirections, List<FaceIntersectionPoint> removedPoints = null, List<FaceIntersectionPoint> insertedPoints = null)
        {
            List<FaceIntersectEntry> intersectEntries = new List<FaceIntersectEntry>();
            Vector3D normal = planeObj.GetNormal();
            // With no other plane, a zero normal is passed, but that branch is then never taken
            // because otherPlaneObj == null selects the first branch.
            Vector3D normalOtherPlane = otherPlaneObj?.GetNormal() ?? new Vector3D();

            List<CurvePoint> internalPointsFromSortedPoints = new List<CurvePoint>();
            List<EdgeCurvePointEntry> edgePoints = new List<EdgeCurvePointEntry>();

            // IncludeEdgeEntry is consulted only when there is more than one non-internal point.
            int numEdgePoints = sortedPoints.Count(p => !p.IsInternalPoint);
            double lastDistance = double.NaN;
            double lastDistance2 = double.NaN;
            // Shared by both IncludeEdgeEntry branches. lastDistance and lastDistance2 keep a
            // separate running distance for each plane, so values for different faces are not
            // mixed.
            int numberOfContinousEdgePoints = 0;
            // Holds realEntry of the previously processed edge point, and is updated on every path
            // that reaches or skips an edge point.
            bool currentIteration = false;
            for (int i = 0; i < sortedPoints.Count; i++)
            {
                FaceIntersectionPoint point = sortedPoints[i];
                if (point.IsInternalPoint)
                {
                    internalPointsFromSortedPoints.Add(point.Point);
                }
                else if (point.EdgePoint != null)
                {
                    // A real entry is a point hit by more than one edge, or one whose first
                    // in-plane edge info is flagged.
                    bool realEntry = point.EdgePoint.GetIntersectingEdges?.Count > 1 ||
                                     (point.EdgePoint.HasInPlaneEdgesInfo && point.EdgePoint.GetInPlaneEdgesInfo[0].Item2);

                    if (numEdgePoints > 1 && point.EdgePoint.HasIntersectingEdges)
                    {
                        Vector3D direction = new Vector3D();
                        // Directions are matched by index to sortedPoints; a missing direction
                        // falls back to a zero vector.
                        if (sortedDirections.Count > i)
                        {
                            direction = sortedDirections[i];
                        }

                        // Points on this face's own edges, or all points when there is no other
                        // plane, are judged against this plane's normal. Points on the other
                        // face's edges use the other plane's normal.
                        if (otherPlaneObj == null || this.Face.Edges.Contains(point.EdgePoint.GetIntersectingEdges?[0]))
                        {
                            // Check if we want to include the edge point or not
                            if(!IncludeEdgeEntry(point.EdgePoint, direction, sortedPoints, normal,
                                ref numberOfContinousEdgePoints, ref lastDistance))
                            {
                                currentIteration = realEntry;
                                if (point.EdgePoint.HasInPlaneEdgesInfo && point.EdgePoint.GetInPlaneEdgesInfo[0].Item2 &&
                                    i >= sortedPoints.Count - 1) // Last point in in-plane edge situation
                                {
                                    // Need to add even if we don't want to include, to ensure connectivity
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // Same rule as above, but with the other plane's normal and its own
                            // running distance.
                            if (!IncludeEdgeEntry(point.EdgePoint, direction, sortedPoints, normalOtherPlane,
                                ref numberOfContinousEdgePoints, ref lastDistance2))
                            {
                                currentIteration = realEntry;
                                if (point.EdgePoint.HasInPlaneEdgesInfo && point.EdgePoint.GetInPlaneEdgesInfo[0].Item2 &&
                                    i >= sortedPoints.Count - 1) // Last point in in-plane edge situation
                                {
                                    // Need to add even if we don't want to include, to ensure connectivity
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    // Skips an inserted point that is not last when the previous edge point was
                    // real, the run of consecutive edge points is not exactly one, and the next
                    // point was not removed.
                    if (insertedPoints != null && insertedPoints.Contains(point) &&
                        sortedPoints.Count != i + 1 && currentIteration &&
                        numberOfContinousEdgePoints != 1 && removedPoints != null &&
                        !removedPoints.Contains(sortedPoints[i + 1]))
                    {
                        currentIteration = realEntry;
                        continue;
                    }

                    currentIteration = realEntry;

                    // Removed points still update currentIteration before being skipped, so the
                    // next point sees the correct predecessor.
                    if (removedPoints != null && removedPoints.Contains(point))
                    {
                        continue;
                    }

                    edgePoints.Add(point.EdgePoint);

                    // Internal points collected before the first edge point of a pair do not
                    // belong to any entry and are dropped.
                    if (edgePoints.Count == 1)
                    {
                        // We cannot create creat entry before we have have both edge points
                        internalPointsFromSortedPoints.Clear();
                    }

                    if (edgePoints.Count == 2) // Completed
                    {
                        // An entry is created only when the interval passes the check. The buffers
                        // are cleared either way, so the next pair starts fresh.
                        if(IsEdgePointIntervalInsidePlane(edgePoints, internalPointsFromSortedPoints, planeObj))
                        {
                            FaceIntersectEntry entry = new FaceIntersectEntry
                            {
                                Face = this.Face,
                                IntersectionPlane = planeObj
                            };
                            entry.EdgePoints.AddRange(edgePoints);
                            entry.InternalPoints.AddRange(internalPointsFromSortedPoints);
                            intersectEntries.Add(entry);
                        }

                        edgePoints.Clear();
                        internalPointsFromSortedPoints.Clear();
                    }
                }
            }

            return intersectEntries;
        }

        /// <summary>
        /// Only a pair of edge points with no internal points needs checking; any other case, or an
        /// unbounded plane, is accepted.
        /// </summary>
        private static bool IsEdgePointIntervalInsidePlane(IReadOnlyList<EdgeCurvePointEntry> edgePoints,
            IReadOnlyCollection<CurvePoint> internalPoints, PlaneObject planeObj)
        {
            if (edgePoints.Count != 2 || internalPoints.Count != 0 || planeObj.IsUnboundedPlane())
            {
                return true;
            }

            // Only two edge points and no internal Points, need to check if mid-point is inside of plane
            var p = Point3D.Interpolate(edgePoints[0].Point3D, edgePoints[1].Point3D, 0.5);
            // Example: edge points at (0,0,0) and (10,0,0) test (5,0,0) against the boundary with
            // Snap tolerance.
            return planeObj.IsPointWithinBoundary(p, Tolerance.Snap);
        }
    }
}
