/*
 * Turns edges that lie on an intersection plane into face-intersection entries, and orders
 * intersection points found on a face. CreateFaceIntersectionEntriesAlongEdgesOnIntersection works
 * through each edge in turn. It collects the edge's start point, its crossings with the plane's
 * boundary and its end point. It splits them into consecutive pieces and keeps each piece whose
 * midpoint lies inside the boundary. It then chains those pieces through
 * ListListFaceIntersectEntry into curves and returns one entry per curve.
 * SortEdgeIntersectionPoints picks a sort for the face type: a dominant-axis sort for planar
 * faces, or a grouped best-fit sort for curved ones. IncludeEdgeEntry is a stateful filter whose
 * counter and prevDotProduct are passed by ref, so they carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class FaceIntersectHelper
    {
        /// <summary>
        /// Builds entries in two stages: first one entry per in-boundary piece of each edge, then
        /// merged entries that each cover a whole connected curve. The cap below is written into
        /// _intersectionOptions, so it persists for later calls on this helper. For example, 7
        /// edges at 20 internal points gives 140, which is over 100, so the limit becomes 100 / 7 =
        /// 14 by integer division. An empty collection gives 0, so the division is never reached.
        /// </summary>
        private List<FaceIntersectEntry> CreateFaceIntersectionEntriesAlongEdgesOnIntersection(
            IReadOnlyCollection<Edge> edgesOnIntersection, PlaneObject intersectionPlane)
        {
            if ((edgesOnIntersection.Count * _intersectionOptions.NumberOfInternalFacePoints) > 100)
            {
                _intersectionOptions.NumberOfInternalFacePoints = 100 / edgesOnIntersection.Count;
            }
            // Collects the per-piece entries; these are only grouped and merged after every edge
            // has been handled.
            var faceIntersectionEntries = new ListFaceIntersectEntry();
            foreach (var edge in edgesOnIntersection)
            {
                // Points are appended in order along the edge: start point, sorted boundary
                // crossings, then end point. The pieces made later depend on this order.
                var edgePoints = new List<Point3D>();

                // These flags let the looser-tolerance fallback below skip an endpoint that was
                // already accepted at Snap tolerance.
                var startPointIsInIntersection = false;
                if (intersectionPlane.IsPointWithinBoundary(edge.GetStartPoint().Point3D, Tolerance.Snap))
                {
                    edgePoints.Add(edge.GetStartPoint().Point3D);
                    startPointIsInIntersection = true;
                }

                // Look for intersections with the boundary of the intersection plane
                if (!intersectionPlane.IsUnboundedPlane())
                {
                    // For a planar Face, these are the intersection-plane boundary edges that lie
                    // in the Face's own plane. Each such edge comes from an edge set filtered to
                    // NumberOfFaces > 0 and is kept only when its InPlane result is Equal.
                    // Crossings that fall inside these edges are discarded below.
                    var edgesOfIntersectionFace = new List<Edge>();
                    if (Face.IsPlane)
                    {
                        foreach (var edgeOnIntersectionplane in intersectionPlane.Faces)
                        {
                            // The Face's plane is intersected with the edges of each face of the
                            // plane object, so the edges that coincide with it can be picked out.
                            var edgesIntersectionHelper = new EdgeIntersectionHelper(edgeOnIntersectionplane.Edges.Where(e => e.NumberOfFaces > 0), Face.CreatePlane(true), false, false, true);
                            var edgeIntersectionInfo = edgesIntersectionHelper.IntersectEdgesWithPlane();
                            edgesOfIntersectionFace.AddRange(edgeOnIntersectionplane.Edges
                                .Where(e => edgeIntersectionInfo.TryGetValue(e, out var info) && info.InPlane == EnumGeometryObjectComparisonResults.Equal)
                                .ToList());
                        }
                    }


                    // Crossings of the edge with the boundary curve. Points near either end of the
                    // edge are dropped, because the endpoints are added separately before and
                    // after this block.
                    var intersectionPointsOnIntersectionPlane = edge
                        .Intersect(intersectionPlane.BoundaryCurve, _intersectionOptions.IntersectEntriesIfExisting, 20)
                        .Where(p => edge.GetStartPoint().DistanceToSquared(p) > Tolerance.Snap && edge.GetEndPoint().DistanceToSquared(p) > Tolerance.Snap)
                        .ToList();

                    // Iterates backwards so that RemoveAt does not shift the indexes of points not
                    // yet visited.
                    for (var i = intersectionPointsOnIntersectionPlane.Count - 1; i >= 0; i--)
                    {
                        var point = intersectionPointsOnIntersectionPlane[i];
                        // A crossing is removed only when it lies strictly inside one of the
                        // coinciding boundary edges. A crossing at a start or end vertex of such
                        // an edge is kept, because the continue statements pass over that edge.
                        foreach (var e in edgesOfIntersectionFace)
                        {
                            if (!e.IsPointOnEdge(point, Tolerance.Snap))
                            {
                                continue;
                            }
                            if (e.GetStartPoint().DistanceToSquared(point) <= Tolerance.SnapSquared)
                            {
                                continue;
                            }
                            if (e.GetEndPoint().DistanceToSquared(point) <= Tolerance.SnapSquared)
                            {
                                continue;
                            }
                            intersectionPointsOnIntersectionPlane.RemoveAt(i);
                            break;
                        }
                    }

                    // Two or more crossings are reordered along the edge so that consecutive
                    // points form the pieces between them; a single crossing needs no sort.
                    if (intersectionPointsOnIntersectionPlane.Count > 1)
                    {
                        edgePoints.AddRange(edge.PointsToSortedList(intersectionPointsOnIntersectionPlane));
                    }
                    else if (intersectionPointsOnIntersectionPlane.Count > 0)
                    {
                        edgePoints.AddRange(intersectionPointsOnIntersectionPlane);
                    }
                }

                var endPointIsInIntersection = false;
                // Added last, so the end point closes the ordered sequence.
                if (intersectionPlane.IsPointWithinBoundary(edge.GetEndPoint().Point3D, Tolerance.Snap))
                {
                    edgePoints.Add(edge.GetEndPoint().Point3D);
                    endPointIsInIntersection = true;
                }

                // This case is that edge is so tiny that the start and end points are within the snap from the intersection plane
                if (edgePoints.Count <= 1)
                {
                    // Fallback for a piece that yielded fewer than two points: each endpoint not
                    // yet accepted is retried at the looser SnapPlateSeam tolerance.
                    if (!startPointIsInIntersection && intersectionPlane.IsPointWithinBoundary(edge.GetStartPoint().Point3D, Tolerance.SnapPlateSeam))
                    {
                        // With one point already present, the start is added only if it is farther
                        // than Snap from that point, so the same location is not added twice.
                        if (edgePoints.Count == 1)
                        {
                            if (edge.GetStartPoint().DistanceToSquared(edgePoints[0]) > Tolerance.Snap)
                            {
                                edgePoints.Add(edge.GetStartPoint().Point3D);
                            }
                        }
                        else
                        {
                            edgePoints.Add(edge.GetStartPoint().Point3D);
                        }
                    }

                    // At this point the list holds at most two points, so the three branches cover
                    // one, two and zero existing points.
                    if (!endPointIsInIntersection && intersectionPlane.IsPointWithinBoundary(edge.GetEndPoint().Point3D, Tolerance.SnapPlateSeam))
                    {
                        if (edgePoints.Count == 1)
                        {
                            if (edge.GetEndPoint().DistanceToSquared(edgePoints[0]) > Tolerance.Snap)
                            {
                                edgePoints.Add(edge.GetEndPoint().Point3D);
                            }
                        }
                        else if (edgePoints.Count == 2)
                        {
                            // The end point is added only when it is clear of both existing
                            // points.
                            if (edge.GetEndPoint().DistanceToSquared(edgePoints[0]) > Tolerance.Snap && edge.GetEndPoint().DistanceToSquared(edgePoints[1]) > Tolerance.Snap)
                            {
                                edgePoints.Add(edge.GetEndPoint().Point3D);
                            }
                        }
                        else
                        {
                            edgePoints.Add(edge.GetEndPoint().Point3D);
                        }
                    }

                    // Even the looser tolerance did not give two distinct points, so this edge
                    // contributes no entry.
                    if (edgePoints.Count <= 1)
                    {
                        continue;
                    }
                }

                // Create the FaceIntersectEntry for the point pair
                for (var i = 1; i < edgePoints.Count; i++)
                {
                    // Each consecutive pair is one candidate piece. For points start, c1, c2, end,
                    // the pieces are (start,c1), (c1,c2) and (c2,end).
                    var startPoint = edgePoints[i - 1];
                    var endPoint = edgePoints[i];
                    // The point at parameter 0.5 between the two curve points shows whether the
                    // piece runs inside the bounded plane or through a gap between crossings.
                    var midPoint = edge.Curve.GetPointAtT(new CurvePoint(startPoint), new CurvePoint(endPoint), 0.5);

                    // A piece whose midpoint is outside the boundary is skipped, so in the example
                    // above only (start,c1) and (c2,end) might remain.
                    if (!intersectionPlane.IsPointWithinBoundary(midPoint, Tolerance.Snap))
                    {
                        continue;
                    }

                    // The Face set here is a new empty one; the merged entries built after sorting
                    // are given the real Face and intersection plane.
                    var interEntry = new FaceIntersectEntry
                    {
                        Face = new Face(),
                        EdgesOnIntersection = new List<Edge>() {edge}
                    };
                    var startCurvePoint = new CurvePoint(startPoint);
                    CurvePoint endCurvePoint;
                    // When the piece begins at the edge's own start vertex, that vertex's point is
                    // copied together with the edges meeting there, which keeps topology for later
                    // processing. A boundary crossing gets a new curve point with no connected
                    // edges.
                    if (edge.GetStartPoint().DistanceToSquared(startPoint) < Tolerance.SnapSquared)
                    {
                        interEntry.EdgePoints.Add(new EdgeCurvePointEntry(edge.GetStartPoint().CreateNewWithoutRound(), edge.GetIntersectingEdges(edge.Start)));
                    }
                    else
                    {
                        interEntry.EdgePoints.Add(new EdgeCurvePointEntry(startCurvePoint, null));
                    }
                    // The same vertex-or-crossing choice is made for the piece's end.
                    endCurvePoint = new CurvePoint(endPoint);

                    if (edge.GetEndPoint().DistanceToSquared(endPoint) < Tolerance.SnapSquared)
                    {
                        interEntry.EdgePoints.Add(new EdgeCurvePointEntry(edge.GetEndPoint().CreateNewWithoutRound(), edge.GetIntersectingEdges(edge.End)));
                    }
                    else
                    {
                        interEntry.EdgePoints.Add(new EdgeCurvePointEntry(endCurvePoint, null));
                    }

                    // Add internalFacePoints internal to the edge between the start and end.
                    if (!Face.IsPlane && _intersectionOptions.NumberOfInternalFacePoints > 0)
                    {
                        // Internal points are sampled between the two piece ends only on
                        // non-planar faces; on planar faces an entry holds just its two end
                        // points.
                        edge.GetGeometry(interEntry.InternalPoints, startCurvePoint, endCurvePoint, _intersectionOptions.NumberOfInternalFacePoints, true, true, true);
                    }

                    // The entry is stored before its normals are filled in, which is fine because
                    // the list holds the same object.
                    faceIntersectionEntries.Add(interEntry);

                    // Normals are computed only when requested; otherwise the entry keeps whatever
                    // normal values its points already carry.
                    if (!_intersectionOptions.ComputeSurfaceNormals)
                    {
                        continue;
                    }

                    // The inward and outward normals are set to the same value, taken from the
                    // Face at that point on this edge.
                    foreach (var entry in interEntry.EdgePoints)
                    {
                        entry.Point.SurfaceNormalIn = (Vector3DS)Face.GetNormalOnEdge(entry.Point.Point3D, edge);
                        entry.Point.SurfaceNormalOut = entry.Point.SurfaceNormalIn;
                    }

                    foreach (var point in interEntry.InternalPoints)
                    {
                        point.SurfaceNormalIn = (Vector3DS)Face.GetNormalOnEdge(point.Point3D, edge);
                        point.SurfaceNormalOut = point.SurfaceNormalIn;
                    }
                }
            }

            // No piece survived, so an empty list is returned and no curves are built.
            if (faceIntersectionEntries.Count <= 0)
            {
                return new List<FaceIntersectEntry>();
            }

            var intersectionEntries = new List<FaceIntersectEntry>();

            // Groups the piece entries into connected lists and builds one curve per list. A null
            // second plane and an Undefined sort criterion are passed, along with the options for
            // reusing existing entries or curves.
            var sortedListFaceIntersectionEntry = new ListListFaceIntersectEntry(faceIntersectionEntries, "");
            sortedListFaceIntersectionEntry.BuildEntryLists();

            sortedListFaceIntersectionEntry.BuildIntersectionCurves(
                intersectionPlane, (PlaneObject)null, null, EnumSortCriterion.Undefined,
                false, _intersectionOptions.IntersectEntriesIfExisting,
                _intersectionOptions.ReturnExistingCurvesIfPossible);

            // Each connected list becomes a single entry spanning its whole curve.
            foreach (var listFaceIntersectEntry in sortedListFaceIntersectionEntry)
            {
                // A curve with fewer than two points cannot give start and end edge points, so it
                // is dropped.
                if (listFaceIntersectEntry.Curve.CurvePoints.Count <= 1)
                {
                    continue;
                }

                var curve = listFaceIntersectEntry.Curve;
                // The merged entry carries the real Face and plane, plus the union of the edges
                // from every piece in the list.
                var entry = new FaceIntersectEntry
                {
                    Face = Face,
                    IntersectionPlane = intersectionPlane,
                    EdgesOnIntersection = listFaceIntersectEntry.SelectMany(e => e.EdgesOnIntersection).ToList()
                };
                // The curve's first and last points become the edge points. Their connected edges
                // come from the first piece's start and the last piece's end respectively.
                entry.EdgePoints.Add(new EdgeCurvePointEntry(curve.CurvePoints[0], listFaceIntersectEntry[0].StartPoint.GetIntersectingEdges));
                entry.EdgePoints.Add(new EdgeCurvePointEntry(curve.CurvePoints.Last(), listFaceIntersectEntry.Last().EndPoint.GetIntersectingEdges));
                // Every curve point between the two ends is kept as an internal point, in curve
                // order.
                for (var i = 1; i < curve.CurvePoints.Count - 1; i++)
                {
                    entry.InternalPoints.Add(curve.CurvePoints[i]);
                }

                intersectionEntries.Add(entry);
            }

            return intersectionEntries;
        }

        /// <summary>
        /// Chooses a sort by face type. Exactly two points are returned as a new list in input
        /// order with no direction vectors. Otherwise a planar Face uses the dominant-axis sort and
        /// a curved Face uses the grouped best-fit sort.
        /// </summary>
        private List<FaceIntersectionPoint> SortEdgeIntersectionPoints(List<FaceIntersectionPoint> curvePointsPossible, PlaneObject planeObj, out List<Vector3D> directionVectors, bool additionalCheckFor2PointsSingleGroup = false)
        {
            directionVectors = new List<Vector3D>();
            if (curvePointsPossible.Count == 2)
            {
                return curvePointsPossible.ToList();
            }
            if (Face.IsPlane)
            {
                return SortEdgeIntersectionPointsOnPlaneFace(curvePointsPossible, out directionVectors);
            }
            return SortEdgeIntersectionPointsOnCurvedFace(curvePointsPossible, planeObj, additionalCheckFor2PointsSingleGroup, out directionVectors);
        }

        /// <summary>
        /// Needs at least two points, since it indexes [0] and [1]. It sorts every point along one
        /// coordinate axis and gives each point the same direction vector.
        /// </summary>
        private static List<FaceIntersectionPoint> SortEdgeIntersectionPointsOnPlaneFace(List<FaceIntersectionPoint> curvePointsPossible, out List<Vector3D> directionVectors)
        {
            directionVectors = new List<Vector3D>();
            var sortedPointsList = new List<FaceIntersectionPoint>();
            // A temporary curve holds the same CurvePoint objects as the input, so its sort order
            // can be mapped back by reference.
            var curve = new Curve();
            foreach (var point in curvePointsPossible)
            {
                curve.AddCurvePoint(point.Point);
            }

            // The axis is chosen from the vector between the first two input points, not from all
            // of the points.
            var vLine = new Vector3D(
                (curvePointsPossible[1].Point.X - curvePointsPossible[0].Point.X),
                (curvePointsPossible[1].Point.Y - curvePointsPossible[0].Point.Y),
                (curvePointsPossible[1].Point.Z - curvePointsPossible[0].Point.Z));

            var absX = Math.Abs(vLine.X);
            var absY = Math.Abs(vLine.Y);
            var absZ = Math.Abs(vLine.Z);
            // The largest absolute component picks the projection axis, and ties favour X, then Y.
            // For example, a vector of (3, -5, 1) gives absY = 5, so the points are sorted by Y.
            if (absX >= absY && absX >= absZ)
            {
                curve.SortCurvePointsXYZ(EnumProjection.X, ref curve.CurvePoints);
            }
            else if (absY >= absX && absY >= absZ)
            {
                curve.SortCurvePointsXYZ(EnumProjection.Y, ref curve.CurvePoints);
            }
            else if (absZ >= absX && absZ >= absY)
            {
                curve.SortCurvePointsXYZ(EnumProjection.Z, ref curve.CurvePoints);
            }

            // Maps each sorted CurvePoint back to the first input entry that holds that same
            // object.
            foreach (var crvPt in curve.CurvePoints)
            {
                sortedPointsList.Add(curvePointsPossible.First(p => ReferenceEquals(p.Point, crvPt)));
            }


            // One direction is taken from the first two sorted points, normalised, and then
            // repeated once per point. This keeps directionVectors the same length as the result.
            var sortedDirection = (Vector3DS)new Vector3D(
                sortedPointsList[1].Point.X- sortedPointsList[0].Point.X,
                sortedPointsList[1].Point.Y- sortedPointsList[0].Point.Y,
                sortedPointsList[1].Point.Z- sortedPointsList[0].Point.Z);
            sortedDirection.Normalize();
            for (var i = 0; i < sortedPointsList.Count; i++)
            {
                directionVectors.Add((Vector3D)sortedDirection);
            }

            return sortedPointsList;
        }

        /// <summary>
        /// Groups the points and sorts each group using best fit sorting.
        /// </summary>
        private List<FaceIntersectionPoint> SortEdgeIntersectionPointsOnCurvedFace(List<FaceIntersectionPoint> curvePointsPossible, PlaneObject planeObj, bool additionalCheckFor2PointsSingleGroup, out List<Vector3D> directionVectors)
        {
            // Groups the points first; each group is then ordered separately by best fit.
            var groups = GroupPoints(curvePointsPossible);

            // The single-group check applies only when the caller requests it.
            if (additionalCheckFor2PointsSingleGroup && groups.Count == 1)
            {
                var sortedPointsList = SortPointsByBestFitSorting(groups, planeObj, out directionVectors);
                // Returning an empty list rejects the pair, but directionVectors still holds the
                // vectors computed by the sort.
                if (sortedPointsList.Count == 2)
                {
                    // In this case the two points is heavily skewed and does not lie on the plane from the edge to edge.
                    // The code above doesn't sort properly in this case to it needs to be corrected.
                    return new List<FaceIntersectionPoint>();
                }
                return sortedPointsList;
            }

            return SortPointsByBestFitSorting(groups, planeObj, out directionVectors);
        }


        /// <summary>
        /// Groups are sorted one after another and appended to one shared result list, so the
        /// output is group 1's order followed by group 2's order, and so on.
        /// </summary>
        private List<FaceIntersectionPoint> SortPointsByBestFitSorting(List<List<FaceIntersectionPoint>> curvePointsPossible, PlaneObject planeObj, out List<Vector3D> directionVectors)
        {
            directionVectors = new List<Vector3D>();
            var sortedPointsList = new List<FaceIntersectionPoint>();
            foreach (var group in curvePointsPossible)
            {
                // A new intersection curve is made per group, so each group's projection and sort
                // do not affect the others.
                var curve = Curve.CreateIntersectionCurve();
                // Maps the curve's points back to their source entries. Dictionary.Add throws if a
                // group contains the same CurvePoint object twice.
                var curveToPoint = new Dictionary<CurvePoint, FaceIntersectionPoint>();

                foreach (var point in group)
                {
                    curve.AddCurvePoint(point.Point);
                    curveToPoint.Add(point.Point, point);
                }

                // The projection and curve plane come from planeObj. With BestFit set and sorting
                // enabled, CreateCurveSegments leaves CurvePoints in sorted order.
                curve.SetProjectionAndCurvePlaneFromPlaneObject(planeObj);
                curve.SortCriterion = EnumSortCriterion.BestFit;
                curve.DoSortCurvePoints = true;
                curve.CreateCurveSegments();

                // Appends this group's points in the order produced by the sort.
                foreach (var crvPt in curve.CurvePoints)
                {
                    sortedPointsList.Add(curveToPoint[crvPt]);
                }
                // On a trimmed NURBS patch, internal points outside the bounds are removed. The
                // removal runs on the whole accumulated list, not only on this group.
                if (IsTrimmedNurbsPatch())
                {
                    RemoveInternalPointsOutOfBoundsOnTrimmedNurbsPatch(sortedPointsList);
                }

                // The sort is expected to begin and end on edge points; an internal point at
                // either end is logged as an error but not corrected.
                if (sortedPointsList.Count > 0 && sortedPointsList[0].IsInternalPoint)
                {
                    LogService.Error("Error FaceIntersectHelper: Sorting of edge points and internal points failed. The first sorted point is not an edge point.- On " + Face.Surface.Name + "." + Face.Name);
                }

                if (sortedPointsList.Count > 1 && sortedPointsList.Last().IsInternalPoint)
                {
                    LogService.Error("Error FaceIntersectHelper: Sorting of edge points and internal points failed. The first sorted point is not an edge point.- On " + Face.Surface.Name + "." + Face.Name);
                }

                // Skipping the points that already have vectors gives directions only to points
                // added by this group, so both lists grow in step. For example, if group 1 adds 3
                // points and group 2 adds 4, the Skip(3) call covers exactly those 4.
                foreach (var point in sortedPointsList.Skip(directionVectors.Count).ToList())
                {
                    var direction = (Vector3D)curve.GetDirectionVector(point.Point.Point3D);
                    directionVectors.Add(direction);
                }
            }

            return sortedPointsList;
        }

        /// <summary>
        /// Decides whether an edge point entry is kept, using counter and prevDotProduct carried
        /// between calls; a NaN prevDotProduct means no value is stored. The result depends on
        /// whether the edges meeting at the point leave it on the same side of the plane, which is
        /// judged by the sign of each outgoing direction dotted with planeNormal.
        /// </summary>
        private bool IncludeEdgeEntry(EdgeCurvePointEntry entry, Vector3D sortedDirection, List<FaceIntersectionPoint> sortedPoints, Vector3D planeNormal, ref int counter, ref double prevDotProduct)
        {
            // Counts entries in pairs; the counter returns to 0 after the second entry of a pair,
            // or whenever an entry is rejected.
            counter++;
            // First case: the point joins more than one edge. Index 1 is used for the
            // sorted-direction test and index 0 for the plane-side test.
            if (entry.GetIntersectingEdges.Count > 1)
            {
                // The direction chosen here points away from the entry along the edge: the start
                // direction if the point is nearer the start, otherwise the reversed end
                // direction. The same pattern is used throughout this method.
                var edge = entry.GetIntersectingEdges[1];

                //Not in plane edge, check if inside or outside the edge
                Vector3D dirVec;
                var firstIsInPlane = false;
                if (edge.GetStartPoint().DistanceToSquared(entry.Point3D) < edge.GetEndPoint().DistanceToSquared(entry.Point3D))
                {
                    dirVec = edge.GetStartDirection();
                }
                else
                {
                    dirVec = edge.GetEndDirection() * -1;
                }
                // firstIsInPlane is true when this edge leaves the point along the sorted
                // direction.
                if (Vector3D.DotProduct(sortedDirection, dirVec) > 0)
                {
                    firstIsInPlane = true;
                }

                Vector3D dirVec2;
                // The plane-side test uses the other edge at the point.
                var secondEdge = entry.GetIntersectingEdges[0];
                if (secondEdge.GetStartPoint().DistanceToSquared(entry.Point3D) < secondEdge.GetEndPoint().DistanceToSquared(entry.Point3D))
                {
                    dirVec2 = secondEdge.GetStartDirection();
                }
                else
                {
                    dirVec2 = secondEdge.GetEndDirection() * -1;
                }
                // The component of the outgoing direction along the plane normal; its sign tells
                // which side of the plane the edge goes to.
                var inPlane = Vector3D.DotProduct(planeNormal, dirVec2);

                // Below 0.1 the edge runs almost within the plane, so its tangent sign is
                // unreliable.
                if (Math.Abs(inPlane) < 0.1)
                {
                    // In that case, a vector from the entry to a point on the edge, chosen with
                    // the non-internal edge points already sorted, replaces the tangent.
                    var sideToUse = GetPointOnEdgeAwayFromVertexInsideNearestSortedPoint(secondEdge, entry.Point3D, sortedPoints.Where(p => !p.IsInternalPoint && p.EdgePoint != null).Select(p => p.Point.Point3D).ToList(), firstIsInPlane);
                    dirVec2 = new Vector3D(sideToUse.X - entry.Point3D.X, sideToUse.Y - entry.Point3D.Y, sideToUse.Z - entry.Point3D.Z);
                    inPlane = Vector3D.DotProduct(planeNormal, dirVec2);
                }

                //If the previous point entry was in plane, the signal of the dot product must be the same
                var inPlaneDirectionSwitched = !double.IsNaN(prevDotProduct) && ((prevDotProduct > 0 && inPlane > 0) || (prevDotProduct < 0 && inPlane < 0));

                //First case is that the first point if outside the plane. Every edge pair moving forward must be as the planeNormal.
                if (counter == 1 && double.IsNaN(prevDotProduct) && firstIsInPlane)
                {
                    // First entry with nothing stored and an edge that goes along the sorted
                    // direction: it is rejected, and its side is remembered for the next entry.
                    counter = 0;
                    prevDotProduct = inPlane;
                    return false;
                }

                // First entry with a stored side of the same sign as this one: it is rejected and
                // the stored side is cleared. Same sign means the previous edge and this one leave
                // on the same side.
                if (counter == 1 && !double.IsNaN(prevDotProduct) && inPlaneDirectionSwitched)
                {
                    counter = 0;
                    prevDotProduct = double.NaN;
                    return false;
                }

                //Second case is that the first was inside the plan. Every edge pair moving forward must be opposite the case for the first in-plane edge.
                if (counter == 2 && firstIsInPlane)
                {
                    // On the second entry of a pair, the sign is flipped before being stored, so
                    // it is only compared against entries later in the sequence.
                    inPlane *= -1;
                }

                // A side is stored only when this edge goes along the sorted direction; otherwise
                // the next entry starts with no comparison.
                if (!firstIsInPlane)
                {
                    prevDotProduct = double.NaN;
                }
                else
                {
                    prevDotProduct = inPlane;
                }
            }
            else if (entry.HasInPlaneEdgesInfo && entry.GetInPlaneEdgesInfo[0].Item2)
            {
                //In plane edge, has different logic than other edges.
                var inPlaneEdge = entry.GetInPlaneEdgesInfo[0].Item1;

                // Second case: the point has an in-plane edge flagged in its in-plane edge info.
                // The edge at index 0 is treated as the edge that does not lie in the plane.
                var nonInPlaneEdge = entry.GetIntersectingEdges[0];

                //Does not work if both edges involved in the point are in plane-edges.
                if (!ReferenceEquals(nonInPlaneEdge, inPlaneEdge))
                {
                    // Outgoing directions of both edges at the point are found with the nearer-end
                    // rule.
                    Vector3D inPlaneDirection;
                    if (inPlaneEdge.GetStartPoint().DistanceToSquared(entry.Point3D) < inPlaneEdge.GetEndPoint().DistanceToSquared(entry.Point3D))
                    {
                        inPlaneDirection = inPlaneEdge.GetStartDirection();
                    }
                    else
                    {
                        inPlaneDirection = inPlaneEdge.GetEndDirection() * -1;
                    }

                    Vector3D whileDirection;
                    if (nonInPlaneEdge.GetStartPoint().DistanceToSquared(entry.Point3D) < nonInPlaneEdge.GetEndPoint().DistanceToSquared(entry.Point3D))
                    {
                        whileDirection = nonInPlaneEdge.GetStartDirection();
                    }
                    else
                    {
                        whileDirection = nonInPlaneEdge.GetEndDirection() * -1;
                    }

                    // The nearly-in-plane fallback is applied to each edge on its own, with the
                    // side chosen from its sorted-direction dot product.
                    var whileTest = Vector3D.DotProduct(planeNormal, whileDirection);
                    if (Math.Abs(whileTest) < 0.1)
                    {
                        //Determine if out in plane edge "inside" or "outside" the curve.
                        var inPlaneOutsideCurve = Vector3D.DotProduct(sortedDirection, whileDirection) < 0;
                        var sideToUse = GetPointOnEdgeAwayFromVertexInsideNearestSortedPoint(nonInPlaneEdge, entry.Point3D, sortedPoints.Where(p => !p.IsInternalPoint && p.EdgePoint != null).Select(p => p.Point.Point3D).ToList(), inPlaneOutsideCurve);
                        whileDirection = new Vector3D(sideToUse.X - entry.Point3D.X, sideToUse.Y - entry.Point3D.Y, sideToUse.Z - entry.Point3D.Z);
                        whileTest = Vector3D.DotProduct(planeNormal, whileDirection);
                    }

                    // The in-plane edge gets the same fallback, so that a nonzero sign can still
                    // be found for it.
                    var inPlaneTest = Vector3D.DotProduct(planeNormal, inPlaneDirection);
                    if (Math.Abs(inPlaneTest) < 0.1)
                    {
                        //Determine if out in plane edge "inside" or "outside" the curve.
                        var inPlaneOutsideCurve = Vector3D.DotProduct(sortedDirection, inPlaneDirection) < 0;
                        var sideToUse = GetPointOnEdgeAwayFromVertexInsideNearestSortedPoint(inPlaneEdge, entry.Point3D, sortedPoints.Where(p => !p.IsInternalPoint && p.EdgePoint != null).Select(p => p.Point.Point3D).ToList(), inPlaneOutsideCurve);
                        inPlaneDirection = new Vector3D(sideToUse.X - entry.Point3D.X, sideToUse.Y - entry.Point3D.Y, sideToUse.Z - entry.Point3D.Z);
                        inPlaneTest = Vector3D.DotProduct(planeNormal, inPlaneDirection);
                    }


                    // Both signs are clear of Tolerance.Default and equal, so both edges leave on
                    // the same side of the plane. The entry is rejected and the pair count resets.
                    if (Math.Abs(whileTest) > Tolerance.Default && Math.Abs(inPlaneTest) > Tolerance.Default && ((whileTest > 0 && inPlaneTest > 0) || (whileTest < 0 && inPlaneTest < 0)))
                    {
                        counter = 0;
                        return false;
                    }
                }
                else if (counter == 2)
                {
                    // When both edges are the same object, the second entry of a pair is rejected
                    // and counter is set to 1, so the next call completes the pair instead.
                    counter = 1;
                    return false;
                }
            }
            else
            {
                // Third case: only one intersecting edge is used, and it is checked only when it
                // belongs to this Face.
                var edge = entry.GetIntersectingEdges[0];
                //Owrking either on inneredge of the hole, or its a segment which is within the plateboundary.
                if (Face.Edges.Contains(edge))
                {
                    // If the entry lies within snap distance of neither vertex, no connected edge
                    // is found and the entry is kept without further tests.
                    Vector3D dirVec;
                    dirVec = default(Vector3D);
                    Edge connectedEdgeAtStartOrEnd = null;
                    // The start vertex is used only if it is both nearer than the end and within
                    // SnapSquared; otherwise the end vertex is used if it is within tolerance.
                    var distanceFromStart = edge.GetStartPoint().DistanceToSquared(entry.Point3D);
                    var distanceFromEnd = edge.GetEndPoint().DistanceToSquared(entry.Point3D);
                    if (distanceFromStart < distanceFromEnd
                        && distanceFromStart < Tolerance.SnapSquared)
                    {
                        dirVec = edge.GetStartDirection();
                        connectedEdgeAtStartOrEnd = FindConnectedEdgeOnFaceAtVertex(Face, edge, edge.Start);
                    }
                    else if (distanceFromEnd < Tolerance.SnapSquared)
                    {
                        dirVec = edge.GetEndDirection() * -1;
                        connectedEdgeAtStartOrEnd = FindConnectedEdgeOnFaceAtVertex(Face, edge, edge.End);
                    }

                    // The edge at the same vertex on the Face is the second direction to compare.
                    if (connectedEdgeAtStartOrEnd != null)
                    {
                        Vector3D dirVec2;
                        if (connectedEdgeAtStartOrEnd.GetStartPoint().DistanceToSquared(entry.Point3D) <
                            connectedEdgeAtStartOrEnd.GetEndPoint().DistanceToSquared(entry.Point3D))
                        {
                            dirVec2 = connectedEdgeAtStartOrEnd.GetStartDirection();
                        }
                        else
                        {
                            dirVec2 = connectedEdgeAtStartOrEnd.GetEndDirection()*-1;
                        }
                        // Each of the two edges gets the nearly-in-plane fallback below; here the
                        // side flag is true when the direction opposes the sorted direction.
                        var inPlane = Vector3D.DotProduct(planeNormal, dirVec);

                        if (Math.Abs(inPlane) < 0.1)
                        {
                            var firstIsInPlane = Vector3D.DotProduct(sortedDirection, dirVec) < 0;
                            var sideToUse = GetPointOnEdgeAwayFromVertexInsideNearestSortedPoint(edge, entry.Point3D, sortedPoints.Where(p => !p.IsInternalPoint && p.EdgePoint != null).Select(p=>p.Point.Point3D).ToList(), firstIsInPlane);
                            dirVec = new Vector3D(sideToUse.X - entry.Point3D.X, sideToUse.Y - entry.Point3D.Y, sideToUse.Z - entry.Point3D.Z);
                            inPlane = Vector3D.DotProduct(planeNormal, dirVec);
                        }

                        // The connected edge is handled the same way as the first edge.
                        var inPlane2 = Vector3D.DotProduct(planeNormal, dirVec2);

                        if (Math.Abs(inPlane2) < 0.1)
                        {
                            var secondIsInPlane = Vector3D.DotProduct(sortedDirection, dirVec2) < 0;
                            var sideToUse = GetPointOnEdgeAwayFromVertexInsideNearestSortedPoint(connectedEdgeAtStartOrEnd, entry.Point3D, sortedPoints.Where(p => !p.IsInternalPoint && p.EdgePoint != null).Select(p => p.Point.Point3D).ToList(), secondIsInPlane);
                            dirVec2 = new Vector3D(sideToUse.X - entry.Point3D.X, sideToUse.Y - entry.Point3D.Y, sideToUse.Z - entry.Point3D.Z);
                            inPlane2 = Vector3D.DotProduct(planeNormal, dirVec2);
                        }
                        // Both edges must have a clear sign; if either is within Tolerance.Default
                        // of the plane, no side can be determined and the entry is kept.
                        if (Math.Abs(inPlane) > Tolerance.Default && Math.Abs(inPlane2) > Tolerance.Default)
                        {
                            if ((inPlane > 0 && inPlane2 > 0) || (inPlane < 0 && inPlane2 < 0))
                            {
                                counter = 0;
                                return false;
                            }
                        }
                    }
                }
            }

            // Reaching 2 completes a pair and resets the count, so the next call starts a new
            // pair. For example, two kept entries in a row move the counter 1, 2, then 0.
            if (counter == 2)
            {
                counter = 0;
            }
            // Any entry not rejected by one of the branches above is kept.
            return true;
        }
    }
}
