/*
 * Intersects one face with a plane and turns the result into FaceIntersectEntry objects.
 * IntersectPlane intersects the face's edges with an unbounded copy of the plane, unless the
 * caller supplies that result. It then makes entries for edges lying in the plane and collects
 * cross points. Those points go to IntersectPlaneWithAllEdgePoints or
 * IntersectPlaneWithSimplifiedEdgePoints, which add sampled surface points, order everything along
 * an intersection curve or by sorting, and build the entries. EvaluateBeforeIntersectPlane runs
 * the same steps up to the cross points with caller-supplied edge results and only reports, per
 * edge, which partially equal points to drop. Both plane paths write NumberOfInternalFacePoints
 * and iterateCurveAccuracy into this helper's own options instance, so those values carry over to
 * later calls on the same helper.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class FaceIntersectHelper
    {
        /// <summary>
        /// The face being intersected. It is get-only, so it is set once in a constructor and
        /// passed unchanged to helpers built by the private constructors.
        /// </summary>
        private Face Face { get; }
        /// <summary>
        /// Carried into derived helpers. The first private constructor keeps the source helper's
        /// value and the second replaces it with the given direction.
        /// </summary>
        private EnumIntersectDirection _intersectDirection;

        Plane _intersectPlane;
        Plane _limitPlane;

        double _uvLocked = 0; // The surface is locked in the opposite direction of the intersection

        /// <summary>
        /// Options instance owned by this helper. It stays null when the public constructor
        /// receives no options, and the plane-intersection methods read it directly.
        /// </summary>
        private readonly SurfaceIntersectionOptions _intersectionOptions = null;

        bool _multipleRootsPerGridLineFound = false;
        List<UVIntersectionRange> _listOfUvIntersectionRanges = null;

        List<UVEntry> found = new List<UVEntry>();

        /// <summary>
        /// Builds a new SurfaceIntersectionOptions from the given one. The writes this helper makes
        /// to iterateCurveAccuracy and NumberOfInternalFacePoints therefore go to its own instance,
        /// not to the caller's object.
        /// </summary>
        public FaceIntersectHelper(Face face, SurfaceIntersectionOptions options = null)
        {
            Face = face;
            if (options != null)
            {
                this._intersectionOptions = new SurfaceIntersectionOptions(options);
            }
        }

        /// <summary>
        /// Derived helper on the same face with the source's direction and planes but a different
        /// locked parameter value. Options are rebuilt through a new SurfaceIntersectionOptions, so
        /// the two helpers do not share the options object.
        /// </summary>
        private FaceIntersectHelper(FaceIntersectHelper helper, double uvLocked)
        {
            Face = helper.Face;
            _intersectDirection = helper._intersectDirection;
            _intersectPlane = helper._intersectPlane;
            _limitPlane = helper._limitPlane;
            _uvLocked = uvLocked;
            _intersectionOptions = new SurfaceIntersectionOptions(helper._intersectionOptions);
        }

        /// <summary>
        /// Same as the constructor above, except that the intersection direction is taken from the
        /// argument instead of the source helper.
        /// </summary>
        private FaceIntersectHelper(FaceIntersectHelper helper, double uvLocked, EnumIntersectDirection direction)
        {
            Face = helper.Face;
            _intersectDirection = direction;
            _intersectPlane = helper._intersectPlane;
            _limitPlane = helper._limitPlane;
            _uvLocked = uvLocked;
            _intersectionOptions = new SurfaceIntersectionOptions(helper._intersectionOptions);
        }

        /// <summary>
        /// True only when the face geometry is a SurfaceTrimmedPatch with at least one trim curve.
        /// For any other geometry the null-conditional gives null, and a lifted comparison of null
        /// &gt; 0 is false.
        /// </summary>
        private bool IsTrimmedNurbsPatch()
        {
            return (Face.Geometry as SurfaceTrimmedPatch)?.TrimCurves.Count > 0;
        }

        /// <summary>
        /// Returns entries for face edges lying in the plane plus entries along the line where the
        /// plane cuts the face. A supplied edgeIntersectionInfo is reused instead of being
        /// recomputed. Any exception is logged and yields an empty list, which discards entries
        /// already built.
        /// </summary>
        internal List<FaceIntersectEntry> IntersectPlane(PlaneObject planeObj, EdgePlaneIntersectionInfo edgeIntersectionInfo = null)
        {
            try
            {
                // Temporarily remove boundaryplane so that the edgepoints gets intersected with an infinitied plane
                PlaneObject planeObjectNoBoundary = new PlaneObject(planeObj);
                // Only the copy loses its boundary. planeObj keeps its boundary and is what the
                // entry-building and boundary-trimming steps below receive.
                planeObjectNoBoundary.BoundaryCurve = null;

                // Evaluate intersection of the edges of the face with the plane
                if (edgeIntersectionInfo == null)
                {
                    // Computed only when the caller passed nothing. The same result feeds both
                    // FindEdgesInPlane and IntersectEdgesWithPlane, so both work from the same
                    // edge hits.
                    var edgeHelper = new EdgeIntersectionHelper(Face.Edges, planeObjectNoBoundary, _intersectionOptions.IntersectEntriesIfExisting, false, true);
                    edgeIntersectionInfo = edgeHelper.IntersectEdgesWithPlane();
                }

                List<FaceIntersectEntry> resultingFaceIntersectionEntries = new List<FaceIntersectEntry>();

                // Evaluate if FaceEdges are within the Plane and create surface entry
                List<Edge> edgesInPlane = FindEdgesInPlane(edgeIntersectionInfo);
                // In-plane edge entries are added first, so they are already in the list that
                // IntersectEdgesWithPlane and the later count checks see.
                if (edgesInPlane.Count > 0)
                {
                    List<FaceIntersectEntry> resultingFaceIntersectionEntriesForEdgesInPlane = CreateFaceIntersectionEntriesAlongEdgesOnIntersection(edgesInPlane, planeObj);

                    resultingFaceIntersectionEntries.AddRange(resultingFaceIntersectionEntriesForEdgesInPlane);
                }

                List<FaceIntersectionPoint> partiallyEqualEdgePoints = new List<FaceIntersectionPoint>();
                // Returns the cross points and fills partiallyEqualEdgePoints as a second output.
                // It works against the unbounded copy, so edge hits outside the plane's boundary
                // are still found here.
                List<FaceIntersectionPoint> crossPoints = IntersectEdgesWithPlane(planeObjectNoBoundary, edgeIntersectionInfo, resultingFaceIntersectionEntries, partiallyEqualEdgePoints);

                // Copy InPlaneEdgesInfo from IntersectionPoints to EdgePoints
                foreach (var partialIntPoint in partiallyEqualEdgePoints)
                {
                    // For each partially equal point, the first cross point with an EdgePoint that
                    // lies within snap tolerance (squared distance against SnapSquared) receives
                    // that point's first in-plane edge info. This makes the HasInPlaneEdgesInfo
                    // test below see it. A point with no such neighbour contributes nothing.
                    crossPoints.FirstOrDefault(p => p.EdgePoint != null && (p.Point.DistanceToSquared(partialIntPoint.Point) < Tolerance.SnapSquared))?.EdgePoint?.AddInPlaneEdgeInfo(partialIntPoint.EdgePoint.GetInPlaneEdgesInfo[0].Item1, true);
                }

                // If no edge points we are done.
                if (crossPoints.Count == 0 || crossPoints.Count < 2)
                    return resultingFaceIntersectionEntries;

                // If we find a edge in plane, we do not want to try and calculate further...
                // We need to calculate further on a intersection line if it either does not exist, 
                // or if it has a single edge point
                if (resultingFaceIntersectionEntries.Exists(ent => ent.EdgesOnIntersection != null && ent.EdgesOnIntersection.Count > 0)
                    && crossPoints.Count == 2)
                    return resultingFaceIntersectionEntries;

                // If one or more of the cross points has InPlane Edges do more detail calculation
                if (crossPoints.Exists(pt => pt.EdgePoint.HasInPlaneEdgesInfo))
                {
                    // At least one cross point is tied to an in-plane edge. This path trims a copy
                    // against the plane boundary and keeps the removed points so they still reach
                    // the entries.
                    IntersectPlaneWithAllEdgePoints(planeObj, resultingFaceIntersectionEntries, crossPoints);
                }
                else
                {
                    // No cross point has in-plane edge info. The cross points are trimmed to the
                    // plane boundary in place and ordered without that extra bookkeeping.
                    IntersectPlaneWithSimplifiedEdgePoints(planeObj, resultingFaceIntersectionEntries, crossPoints);
                }

                return resultingFaceIntersectionEntries;
            }
            catch (Exception e)
            {
                // The current method and the exception are logged. Callers cannot tell this empty
                // list from a plane that misses the face.
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                return new List<FaceIntersectEntry>();
            }
        }

        /// <summary>
        /// Runs the same edge and cross-point steps as IntersectPlane with caller-supplied edge
        /// results. It returns, keyed by intersecting edge, the 3D points on partially equal edges
        /// that should be removed. The entries built along the way are not returned. It returns an
        /// empty dictionary when nothing qualifies or when an exception occurs.
        /// </summary>
        internal Dictionary<Edge, List<Point3D>> EvaluateBeforeIntersectPlane(PlaneObject planeObj, EdgePlaneIntersectionInfo edgeIntersectionInfo)
        {
            try
            {
                Dictionary<Edge, List<Point3D>> pointsOnPartiallyEqualEdgesToRemove = new Dictionary<Edge, List<Point3D>>();

                // Temporarily remove boundaryplane so that the edgepoints gets intersected with an infinitied plane
                PlaneObject planeObjectNoBoundary = new PlaneObject(planeObj);
                planeObjectNoBoundary.BoundaryCurve = null;

                List<FaceIntersectEntry> resultingFaceIntersectionEntries = new List<FaceIntersectEntry>();

                // Evaluate if FaceEdges are within the Plane and create surface entry
                List<Edge> edgesInPlane = FindEdgesInPlane(edgeIntersectionInfo);
                if (edgesInPlane.Count > 0)
                {
                    // These entries are only passed on to IntersectEdgesWithPlane; this method
                    // discards them afterwards.
                    List<FaceIntersectEntry> resultingFaceIntersectionEntriesForEdgesInPlane = CreateFaceIntersectionEntriesAlongEdgesOnIntersection(edgesInPlane, planeObj);

                    resultingFaceIntersectionEntries.AddRange(resultingFaceIntersectionEntriesForEdgesInPlane);
                }

                List<FaceIntersectionPoint> partiallyEqualEdgePoints = new List<FaceIntersectionPoint>();
                List<FaceIntersectionPoint> crossPoints = IntersectEdgesWithPlane(planeObjectNoBoundary, edgeIntersectionInfo, resultingFaceIntersectionEntries, partiallyEqualEdgePoints);

                // Only partially equal points can produce removals, so with none found the
                // dictionary stays empty.
                if (partiallyEqualEdgePoints.Count > 0)
                {
                    EvaluatePartiallyEqualEdgesForIntersectPlane(planeObj, pointsOnPartiallyEqualEdgesToRemove, crossPoints, partiallyEqualEdgePoints);
                }

                return pointsOnPartiallyEqualEdgesToRemove;
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                return new Dictionary<Edge, List<Point3D>>();
            }
        }

        /// <summary>
        /// Decides which partially equal points join the curve points and which are reported for
        /// removal. First it drops those close to an existing cross point. It then keeps or rejects
        /// the rest depending on how many cross points sit on edges, and prunes interior ones after
        /// sorting. Finally it records each rejected point under its first intersecting edge.
        /// Survivors are appended to curvePointsPossible.
        /// </summary>
        private void EvaluatePartiallyEqualEdgesForIntersectPlane(PlaneObject planeObj, Dictionary<Edge, List<Point3D>> pointsOnPartiallyEqualEdgesToRemove, List<FaceIntersectionPoint> curvePointsPossible, List<FaceIntersectionPoint> partiallyEqualPoints)
        {
            if (partiallyEqualPoints.Count > 0)
            {
                List<FaceIntersectionPoint> curvePointsToIgnore = new List<FaceIntersectionPoint>();

                // Snapshot of the cross points as passed. The proximity test and the edge count
                // use it, while curvePointsPossible itself is only appended to at the end.
                List<FaceIntersectionPoint> originalCurvePointsPossible = new List<FaceIntersectionPoint>(curvePointsPossible);

                // Ignore partially equal points that are close to existing curve points
                foreach (var partialEqualPoint in partiallyEqualPoints)
                {
                    // A squared distance under 10 × SnapSquared means a distance under about 3.16
                    // snap tolerances (√10). Such a point is treated as a duplicate of that cross
                    // point.
                    if (originalCurvePointsPossible.Exists(p => p.Point.DistanceToSquared(partialEqualPoint.Point) < 10 * Tolerance.SnapSquared))
                    {
                        curvePointsToIgnore.Add(partialEqualPoint);
                    }
                }

                // Remove points from the partially equal points
                foreach (var item in curvePointsToIgnore)
                {
                    partiallyEqualPoints.Remove(item);
                }

                // Cleared so the near-duplicates just dropped are not registered for removal. Only
                // points rejected in the steps below are reported.
                curvePointsToIgnore.Clear();

                // Is intersection close to edge and we need to add even number of the partially equal points
                int curvePointsPossibleOnEdges = originalCurvePointsPossible.Count(p => p.EdgePoint != null);
                // With 0 or an odd number of edge-based cross points (for example 1 or 3), the
                // remaining partially equal points are merged in. With an even nonzero count (for
                // example 2), the else branch rejects all of them.
                if (partiallyEqualPoints.Count > 0)
                {
                    // Check if we need all partially equal points in us, and add points
                    if (curvePointsPossibleOnEdges == 0 || curvePointsPossibleOnEdges % 2 != 0)
                    {
                        originalCurvePointsPossible.AddRange(partiallyEqualPoints);

                        // Pruning runs only when there are more than two candidates in total and
                        // at least two of them are partially equal.
                        if (originalCurvePointsPossible.Count > 2 && partiallyEqualPoints.Count > 1)
                        {
                            // Sort edge points by lowest angle from other edges, therefore from 0 -> max startpoint should be the lower point (if limits are not specified).
                            var setIntPoint = SortEdgeIntersectionPoints(originalCurvePointsPossible, planeObj, out _);

                            // Evaluate if we need internal edge points
                            List<FaceIntersectionPoint> tmpPoints = new List<FaceIntersectionPoint>();
                            // Walks sorted positions 1 to Count-2. It collects partially equal
                            // points without in-plane info and flushes them to the ignore list
                            // when the next point is not partially equal, with a final flush after
                            // the loop. Net effect: all such interior points are ignored, and the
                            // first and last sorted points are never examined. Example:
                            // A(partial), B, C(partial), D(partial), E. At i=2 C is added, and at
                            // i=3 D is added and both are flushed because E is not partial. A
                            // survives.
                            for (int i = 1; i < setIntPoint.Count - 1; i++)
                            {
                                FaceIntersectionPoint point1 = setIntPoint[i];
                                if (partiallyEqualPoints.Contains(point1) && !point1.EdgePoint.HasInPlaneEdgesInfo)
                                    tmpPoints.Add(point1);

                                FaceIntersectionPoint point2 = setIntPoint[i + 1];
                                if (!partiallyEqualPoints.Contains(point2))
                                {
                                    curvePointsToIgnore.AddRange(tmpPoints);
                                    tmpPoints.Clear();
                                }
                            }

                            curvePointsToIgnore.AddRange(tmpPoints);

                            foreach (var item in curvePointsToIgnore)
                            {
                                partiallyEqualPoints.Remove(item);
                            }
                        }

                        // Only survivors of the pruning reach the caller's list.
                        curvePointsPossible.AddRange(partiallyEqualPoints);
                    }
                    else curvePointsToIgnore.AddRange(partiallyEqualPoints);
                }

                // Register the ignored points on their intersecting edges for removal
                foreach (var item in curvePointsToIgnore)
                {
                    // Only ignored points with an edge point and at least one intersecting edge
                    // are recorded, keyed by the first such edge. Each key's list is created on
                    // first use, so several points on one edge accumulate under it.
                    if (item.EdgePoint != null && item.EdgePoint.HasIntersectingEdges)
                    {
                        Edge edge1 = item.EdgePoint.GetIntersectingEdges[0];
                        if (!pointsOnPartiallyEqualEdgesToRemove.ContainsKey(edge1))
                            pointsOnPartiallyEqualEdgesToRemove.Add(edge1, new List<Point3D>());

                        pointsOnPartiallyEqualEdgesToRemove[edge1].Add(item.EdgePoint.Point3D);
                    }
                }
            }
        }

        /// <summary>
        /// Path for cross points carrying in-plane edge info. Boundary trimming runs on a copy.
        /// Points that end up outside the kept list are re-added as new points built from their
        /// positions, so they take part in ordering. After sorting they are swapped back for the
        /// originals and also passed separately to the entry builder.
        /// </summary>
        private void IntersectPlaneWithAllEdgePoints(PlaneObject planeObj, List<FaceIntersectEntry> entriesAlreadyCreated, List<FaceIntersectionPoint> curvePointsPossible)
        {
            // Copy so RemoveEdgePointsOutsidePlaneBoundary can delete points without touching the
            // caller's list.
            List<FaceIntersectionPoint> curvePointsPossibleCopy = new List<FaceIntersectionPoint>(curvePointsPossible);

            // Will return curvePointsPossible with points removed outside plane boundary 
            // Dirty Fix in order to return a base face when the top and bottom of the topside passes through the snap tolerance 
            List<FaceIntersectEntry> EmptyFaceIntersectionEntries = new List<FaceIntersectEntry>();
            // The returned boundary edge points go to CreateFaceIntersectionEntries. Entries this
            // call writes into EmptyFaceIntersectionEntries are merged into the result at the end.
            var boundaryEdgePoints = RemoveEdgePointsOutsidePlaneBoundary(curvePointsPossibleCopy, planeObj, _intersectionOptions.ComputeSurfaceNormals, EmptyFaceIntersectionEntries);

            // This is the same list object as curvePointsPossible, not a copy. The additions, the
            // Clear and the refill below all change the caller's crossPoints list.
            List<FaceIntersectionPoint> curvePointsNotRemoved = curvePointsPossible;

            foreach (var p in curvePointsPossibleCopy)
            {
                // Points of the trimmed copy flagged as lying on the intersection face boundary
                // are appended to that list.
                if (p.OnIntersectionFaceBoundary)
                {
                    curvePointsNotRemoved.Add(p);
                }
            }

            // If there are no points or only one, there is no need to create an entry
            if (curvePointsPossibleCopy.Count < 2)
                return;

            // If there are no edge points or only one, there is no need to create an entry
            var edgePoints = curvePointsPossibleCopy.Where(p => p.EdgePoint != null).ToList();
            if (edgePoints.Count < 2)
                return;

            // Taken before internal and re-added points are appended. The "exactly two points"
            // tests below use this count, not the final list size.
            int curvePointsPossibleCount = curvePointsNotRemoved.Count;

            // Copy removed hull points to new dictionary
            Dictionary<FaceIntersectionPoint, FaceIntersectionPoint> _removedInternalPoints = curvePointsPossibleCopy.
                                                                                            Where(e => !curvePointsNotRemoved.Contains(e)).
                                                                                            ToDictionary(res => new FaceIntersectionPoint(res.Point), res => res);
            curvePointsNotRemoved.AddRange(_removedInternalPoints.Keys);

            // Counts edge points in the list plus those among the removed originals. This total,
            // not edgePoints.Count, selects the two-edge-point branches below.
            int numberOfEdgePoints = curvePointsNotRemoved.Count(p => p.EdgePoint != null)
                                   + _removedInternalPoints.Values.Count(p => p.EdgePoint != null);

            List<FaceIntersectionPoint> internalCurves = new List<FaceIntersectionPoint>();
            // Surface points are sampled only when requested, the face is not planar and its
            // geometry is valid. Otherwise internalCurves stays empty and only the existing points
            // are ordered.
            if (_intersectionOptions.NumberOfInternalFacePoints > 0 && !Face.IsPlane && Face.IsGeometryValid())
            {
                // Check if we could use intersection curve to calculate internal points
                _intersectionOptions.iterateCurveAccuracy = _intersectionOptions.NumberOfInternalFacePoints >= IntersectHelper.DefaultNumberOfInternalIntersectionPoints;

                // At or above the default count, iterateCurveAccuracy is set directly. Below it,
                // the count is scaled by AdjustNumberOfInternalPoints and the flag is recomputed.
                // The scaled count is stored only while it is still below the default. These are
                // fields of _intersectionOptions, so the new values persist for later calls on
                // this helper.
                if (!_intersectionOptions.iterateCurveAccuracy)
                {
                    int adjustedNumberOfInternalPoints = AdjustNumberOfInternalPoints(_intersectionOptions.NumberOfInternalFacePoints, edgePoints);

                    _intersectionOptions.iterateCurveAccuracy = adjustedNumberOfInternalPoints >= IntersectHelper.DefaultNumberOfInternalIntersectionPoints;

                    if (!_intersectionOptions.iterateCurveAccuracy)
                    {
                        _intersectionOptions.NumberOfInternalFacePoints = adjustedNumberOfInternalPoints;
                    }
                }

                // Evaluate internal points along a curve on the parent surface
                internalCurves.AddRange(ComputeInternalIntersectionPoints(planeObj, skipEdges: true, skipAlongEdges: true));

                // Need to remove points on the edge-intersection since there will already be one at start and end...
                if (curvePointsPossibleCount == 2 && edgePoints.Count == 2 && !IsTrimmedNurbsPatch())
                {
                    // With exactly two points, both on edges, on a face that is not a trimmed
                    // patch, only the first and last sampled points are checked against the edge
                    // points. In every other case all sampled points close to an edge point are
                    // removed.
                    RemoveFirstAndLastInternalPointIfCloseToEdgePoints(internalCurves, edgePoints);
                }
                else
                {
                    RemoveInternalPointsCloseToEdgePoints(internalCurves, edgePoints);
                }
            }

            // Create a new curve
            // There are minor deviations in x, y, z coordinates of edgepoints that would result in incorrectly calculated angles from point -> point.
            // Therefore it would be better to create a curve and snap the edgepoints onto the curvepoints:
            bool IsInternalCurvePointsSorted = true;
            // With two or more internal points, the order comes from an intersection curve. The
            // internal points form the curve, the existing points are inserted close to it, and
            // the list is rebuilt in the curve's point order. IsInternalCurvePointsSorted is
            // cleared because no angle sort is needed afterwards.
            if (internalCurves.Count > 1)
            {
                Curve intersectionCurve = Curve.CreateIntersectionCurve();

                Dictionary<CurvePoint, FaceIntersectionPoint> cpToIpDict = new Dictionary<CurvePoint, FaceIntersectionPoint>();
                foreach (var intersectionPoint in internalCurves)
                {
                    intersectionCurve.AddCurvePoint(intersectionPoint.Point);
                    // Keyed by the CurvePoint so the curve's own point list can be mapped back to
                    // intersection points. Dictionary.Add throws ArgumentException on a repeated
                    // key.
                    cpToIpDict.Add(intersectionPoint.Point, intersectionPoint);
                }

                foreach (var intersectionPoint in curvePointsNotRemoved)
                {
                    cpToIpDict.Add(intersectionPoint.Point, intersectionPoint);
                }

                intersectionCurve.SetProjectionAndCurvePlaneFromPlaneObject(planeObj);
                intersectionCurve.CreateCurveSegments();

                foreach (var intersectionPoint in curvePointsNotRemoved)
                {
                    intersectionCurve.InsertCurvePointCloseToCurve(intersectionPoint.Point, true);
                }

                // The list is refilled only with curve points found in cpToIpDict; any other curve
                // point is skipped.
                curvePointsNotRemoved.Clear();
                foreach (var point in intersectionCurve.CurvePoints)
                {
                    if (cpToIpDict.TryGetValue(point, out FaceIntersectionPoint res))
                    {
                        curvePointsNotRemoved.Add(res);
                    }
                }

                IsInternalCurvePointsSorted = false;
            }
            else
            {
                curvePointsNotRemoved.InsertRange(1, internalCurves);
            }

            List<Vector3D> knownIntDirections = new List<Vector3D>();
            List<FaceIntersectionPoint> sortedIntersectionPoints;
            // Trimmed patch with exactly two points, both edge points. If more than three internal
            // points run away from both edge points, the list is sorted from both ends. If that
            // sort returns nothing, the list is kept and every point gets the direction from the
            // first to the second edge point. Otherwise the list is sorted when no curve ordered
            // it, or it keeps the curve order with internal points outside the trim bounds
            // removed.
            if (curvePointsPossibleCount == 2 && numberOfEdgePoints == 2  && IsTrimmedNurbsPatch())
            {                
                bool orderInternalPointsFromBothEndsOfList = internalCurves.Count > 3 && InternalPointsOrderedAwayFromEdgePointsFromBothEndsOfList(internalCurves, edgePoints);
                if (orderInternalPointsFromBothEndsOfList)
                {
                    sortedIntersectionPoints = SortEdgeIntersectionPoints(curvePointsNotRemoved, planeObj, out knownIntDirections, orderInternalPointsFromBothEndsOfList);

                    if (sortedIntersectionPoints.Count == 0)
                    {
                        sortedIntersectionPoints = curvePointsNotRemoved;

                        // Example: edge points (0,0,0) and (3,4,0) give (3,4,0), normalised to
                        // (0.6,0.8,0). Adding one copy per point keeps knownIntDirections the same
                        // length as the point list.
                        Vector3DS dir = (Vector3DS)new Vector3D(edgePoints[1].Point.X - edgePoints[0].Point.X, edgePoints[1].Point.Y - edgePoints[0].Point.Y, edgePoints[1].Point.Z - edgePoints[0].Point.Z);
                        dir.Normalize();
                        for (int i = 0; i < sortedIntersectionPoints.Count; i++)
                        {
                            knownIntDirections.Add((Vector3D)dir);
                        }
                    }
                }
                else if (IsInternalCurvePointsSorted)
                {
                    sortedIntersectionPoints = SortEdgeIntersectionPoints(curvePointsNotRemoved, planeObj, out knownIntDirections);
                }
                else
                {
                    sortedIntersectionPoints = new List<FaceIntersectionPoint>();
                    sortedIntersectionPoints.AddRange(curvePointsNotRemoved);

                    if (IsTrimmedNurbsPatch())
                    {
                        RemoveInternalPointsOutOfBoundsOnTrimmedNurbsPatch(sortedIntersectionPoints);
                    }
                }
            }

            else if (curvePointsPossibleCount == 2 && numberOfEdgePoints == 2)
            {
                // Two points, both on edges, on a face that is not a trimmed patch. The order is
                // kept as is and every point gets the same direction from edge point 0 to edge
                // point 1, so no angle sort runs.
                sortedIntersectionPoints = curvePointsNotRemoved;
                Vector3DS dir = (Vector3DS)new Vector3D(edgePoints[1].Point.X - edgePoints[0].Point.X, edgePoints[1].Point.Y - edgePoints[0].Point.Y, edgePoints[1].Point.Z - edgePoints[0].Point.Z);
                dir.Normalize();
                for (int i = 0; i < sortedIntersectionPoints.Count; i++)
                {
                    knownIntDirections.Add((Vector3D)dir);
                }


            }
            else if (IsInternalCurvePointsSorted)
            {
                // No curve ordered the list, so SortEdgeIntersectionPoints orders it and also
                // returns the per-point directions.
                sortedIntersectionPoints = SortEdgeIntersectionPoints(curvePointsNotRemoved, planeObj, out knownIntDirections);
            }
            else
            {
                // Curve order is kept as is; knownIntDirections stays empty on this path.
                sortedIntersectionPoints = new List<FaceIntersectionPoint>();
                sortedIntersectionPoints.AddRange(curvePointsNotRemoved);


                if (IsTrimmedNurbsPatch())
                {
                    RemoveInternalPointsOutOfBoundsOnTrimmedNurbsPatch(sortedIntersectionPoints);
                }
            }


            // Points were removed from total list, must order them again if removed points have been added as hull points
            foreach (var point in sortedIntersectionPoints.ToList())
            {
                // Iterates over a snapshot because the list is written by index. IndexOf finds the
                // first occurrence of each key, which is replaced by its original removed point,
                // so the entries are built from the original points.
                if (_removedInternalPoints.TryGetValue(point, out FaceIntersectionPoint res))
                {
                    sortedIntersectionPoints[sortedIntersectionPoints.IndexOf(point)] = res;
                }
            }



            PlaneObject planeMidPoint = null;
            if (Face.IsPlane)
            {
                // Planar faces pass their own plane, not restricted by edges, to
                // CreateFaceIntersectionEntries; for other faces the argument is null.
                planeMidPoint = Face.CreatePlane(restrictPlaneByEdges: false);
            }

            List<FaceIntersectEntry> result = CreateFaceIntersectionEntries(planeObj, planeMidPoint, sortedIntersectionPoints, knownIntDirections, boundaryEdgePoints, _removedInternalPoints.Values.ToList());
            // Results reach the caller only through entriesAlreadyCreated, merged with
            // AddValuesThatAreNotExisting; this method returns nothing.
            entriesAlreadyCreated.AddValuesThatAreNotExisting(result);
            entriesAlreadyCreated.AddValuesThatAreNotExisting(EmptyFaceIntersectionEntries);
        }

        /// <summary>
        /// Path used when no cross point has in-plane edge info. It follows the same steps as
        /// IntersectPlaneWithAllEdgePoints, with four differences. It trims the caller's list in
        /// place and keeps no removed-point mapping. Its two-point tests use the edge-point count
        /// after trimming. It builds entries without boundary edge points or removed points.
        /// </summary>
        private void IntersectPlaneWithSimplifiedEdgePoints(PlaneObject planeObj, List<FaceIntersectEntry> entriesAlreadyCreated, List<FaceIntersectionPoint> curvePointsPossible)
        {
            List<FaceIntersectEntry> EmptyFaceIntersectionEntries = new List<FaceIntersectEntry>();

            // Will return curvePointsPossible with points removed outside plane boundary 
            // Dirty Fix in order to return a base face when the top and bottom of the topside passes through the snap tolerance 
            RemoveEdgePointsOutsidePlaneBoundary(curvePointsPossible, planeObj, _intersectionOptions.ComputeSurfaceNormals, EmptyFaceIntersectionEntries);

            // If there are no points or only one, there is no need to create an entry
            if (curvePointsPossible.Count < 2)
                return;

            // If there are no edge points or only one, there is no need to create an entry
            var edgePoints = curvePointsPossible.Where(p => p.EdgePoint != null).ToList();
            if (edgePoints.Count < 2)
                return;

            // Count after boundary trimming and before internal points are added; the "exactly two
            // points" checks below use it.
            int curvePointsPossibleCount = curvePointsPossible.Count;

            List<FaceIntersectionPoint> hullPoints = new List<FaceIntersectionPoint>();
            // Same sampling and option updates as the other path; the writes to
            // _intersectionOptions persist on this helper.
            if (_intersectionOptions.NumberOfInternalFacePoints > 0 && !Face.IsPlane && Face.IsGeometryValid())
            {
                // Check if we could use intersection curve to calculate internal points
                _intersectionOptions.iterateCurveAccuracy = _intersectionOptions.NumberOfInternalFacePoints >= IntersectHelper.DefaultNumberOfInternalIntersectionPoints;

                if (!_intersectionOptions.iterateCurveAccuracy)
                {
                    int adjustedNumberOfInternalPoints = AdjustNumberOfInternalPoints(_intersectionOptions.NumberOfInternalFacePoints, edgePoints);

                    _intersectionOptions.iterateCurveAccuracy = adjustedNumberOfInternalPoints >= IntersectHelper.DefaultNumberOfInternalIntersectionPoints;

                    if (!_intersectionOptions.iterateCurveAccuracy)
                    {
                        _intersectionOptions.NumberOfInternalFacePoints = adjustedNumberOfInternalPoints;
                    }
                }

                // Evaluate internal points along a curve on the parent surface
                hullPoints.AddRange(ComputeInternalIntersectionPoints(planeObj, skipEdges: true, skipAlongEdges: true));

                // Need to remove points on the edge-intersection since there will already be one at start and end...
                if (curvePointsPossibleCount == 2 && edgePoints.Count == 2 && !IsTrimmedNurbsPatch())
                {
                    // Only the first and last sampled points are checked here, because both curve
                    // ends already have an edge point.
                    RemoveFirstAndLastInternalPointIfCloseToEdgePoints(hullPoints, edgePoints);
                }
                else
                {
                    RemoveInternalPointsCloseToEdgePoints(hullPoints, edgePoints);
                }
            }

            // Create a new curve
            // There are minor deviations in x, y, z coordinates of edgepoints that would result in incorrectly calculated angles from point -> point.
            // Therefore it would be better to create a curve and snap the edgepoints onto the curvepoints:
            bool IsHullPointsSorted = true;
            // Same curve ordering as the other path, but the refill writes straight into the
            // caller's list.
            if (hullPoints.Count > 1)
            {
                Curve intersectionCurve = Curve.CreateIntersectionCurve();

                Dictionary<CurvePoint, FaceIntersectionPoint> cpToIpDict = new Dictionary<CurvePoint, FaceIntersectionPoint>();
                foreach (var intersectionPoint in hullPoints)
                {
                    intersectionCurve.AddCurvePoint(intersectionPoint.Point);
                    cpToIpDict.Add(intersectionPoint.Point, intersectionPoint);
                }

                foreach (var intersectionPoint in curvePointsPossible)
                {
                    cpToIpDict.Add(intersectionPoint.Point, intersectionPoint);
                }

                intersectionCurve.SetProjectionAndCurvePlaneFromPlaneObject(planeObj);
                intersectionCurve.CreateCurveSegments();

                foreach (var intersectionPoint in curvePointsPossible)
                {
                    intersectionCurve.InsertCurvePointCloseToCurve(intersectionPoint.Point, true);
                }

                curvePointsPossible.Clear();
                foreach (var point in intersectionCurve.CurvePoints)
                {
                    if (cpToIpDict.TryGetValue(point, out FaceIntersectionPoint res))
                    {
                        curvePointsPossible.Add(res);
                    }
                }

                IsHullPointsSorted = false;
            }
            else
            {
                // Zero or one internal point is placed at index 1 and ordered by the sort below.
                curvePointsPossible.InsertRange(1, hullPoints);
            }

            List<Vector3D> knownIntDirections = new List<Vector3D>();
            List<FaceIntersectionPoint> sortedIntersectionPoints;
            // Same branch rules as the other path, except that edgePoints.Count serves as the
            // edge-point total.
            if (curvePointsPossibleCount == 2 && edgePoints.Count == 2 && IsTrimmedNurbsPatch())
            {
                bool orderInternalPointsFromBothEndsOfList = hullPoints.Count > 3 && InternalPointsOrderedAwayFromEdgePointsFromBothEndsOfList(hullPoints, edgePoints);
                if (orderInternalPointsFromBothEndsOfList)
                {
                    sortedIntersectionPoints = SortEdgeIntersectionPoints(curvePointsPossible, planeObj, out knownIntDirections, orderInternalPointsFromBothEndsOfList);

                    if (sortedIntersectionPoints.Count == 0)
                    {
                        sortedIntersectionPoints = curvePointsPossible;

                        Vector3DS dir = (Vector3DS)new Vector3D(edgePoints[1].Point.X - edgePoints[0].Point.X, edgePoints[1].Point.Y - edgePoints[0].Point.Y, edgePoints[1].Point.Z - edgePoints[0].Point.Z);
                        dir.Normalize();
                        for (int i = 0; i < sortedIntersectionPoints.Count; i++)
                        {
                            knownIntDirections.Add((Vector3D)dir);
                        }
                    }
                }
                else if (IsHullPointsSorted)
                {
                    sortedIntersectionPoints = SortEdgeIntersectionPoints(curvePointsPossible, planeObj, out knownIntDirections);
                }
                else
                {
                    sortedIntersectionPoints = new List<FaceIntersectionPoint>();
                    sortedIntersectionPoints.AddRange(curvePointsPossible);

                    if (IsTrimmedNurbsPatch())
                    {
                        RemoveInternalPointsOutOfBoundsOnTrimmedNurbsPatch(sortedIntersectionPoints);
                    }
                }
            }
            else if (curvePointsPossibleCount == 2 && edgePoints.Count == 2)
            {
                // The two edge points are kept in their current order and share one normalised
                // direction from the first to the second.
                sortedIntersectionPoints = curvePointsPossible;

                Vector3DS dir = (Vector3DS)new Vector3D(edgePoints[1].Point.X - edgePoints[0].Point.X, edgePoints[1].Point.Y - edgePoints[0].Point.Y, edgePoints[1].Point.Z - edgePoints[0].Point.Z);
                dir.Normalize();
                for (int i = 0; i < sortedIntersectionPoints.Count; i++)
                {
                    knownIntDirections.Add((Vector3D)dir);
                }


            }
            else if (IsHullPointsSorted)
            {
                sortedIntersectionPoints = SortEdgeIntersectionPoints(curvePointsPossible, planeObj, out knownIntDirections);
            }
            else
            {
                // Curve order is kept, and knownIntDirections stays empty.
                sortedIntersectionPoints = new List<FaceIntersectionPoint>();
                sortedIntersectionPoints.AddRange(curvePointsPossible);

                if (IsTrimmedNurbsPatch())
                {
                    RemoveInternalPointsOutOfBoundsOnTrimmedNurbsPatch(sortedIntersectionPoints);
                }
            }

            PlaneObject planeMidPoint = null;
            if (Face.IsPlane)
            {
                // Only planar faces supply this plane; for other faces null is passed to
                // CreateFaceIntersectionEntries.
                planeMidPoint = Face.CreatePlane(restrictPlaneByEdges: false);
            }

            // Unlike the other path, no boundary edge points or removed points are passed here.
            List<FaceIntersectEntry> result = CreateFaceIntersectionEntries(planeObj, planeMidPoint, sortedIntersectionPoints, knownIntDirections);
            entriesAlreadyCreated.AddValuesThatAreNotExisting(result);
            entriesAlreadyCreated.AddValuesThatAreNotExisting(EmptyFaceIntersectionEntries);
        }

        /// <summary>
        /// Scales the requested internal point count by the extent of the edge points and by their
        /// number. Counts above 3 are multiplied by 4 when the squared bounding-box diagonal
        /// exceeds 1000, and by 2 when it exceeds 100. The result is then multiplied by the
        /// edge-point count and halved with integer division. Example: 5 requested with edge points
        /// (0,0,0) and (20,0,0) gives squared diagonal 400, so 10, then 10*2/2 = 10. Example: 3
        /// requested with 3 edge points gives 3*3/2 = 4.
        /// </summary>
        private static int AdjustNumberOfInternalPoints(int initialNumberOfInternalPoints, List<FaceIntersectionPoint> edgePoints)
        {
            if (initialNumberOfInternalPoints > 3) // No need to change anything if the number of points is low already
            {
                BoundingBox boundingBox = new BoundingBox(edgePoints.Select(e => e.Point.Point3D));
                // Squared distance, so the thresholds 1000 and 100 match diagonals of about 31.6
                // and 10 units.
                double distance = boundingBox.MinPoint.DistanceToSquared(boundingBox.MaxPoint);

                if (distance > 1000)
                {
                    initialNumberOfInternalPoints *= 4;
                }
                else if (distance > 100)
                {
                    initialNumberOfInternalPoints *= 2;
                }
            }

            // Recalculate NumberOfHullPoints:
            return initialNumberOfInternalPoints * edgePoints.Count / 2;
        }
    }
}
