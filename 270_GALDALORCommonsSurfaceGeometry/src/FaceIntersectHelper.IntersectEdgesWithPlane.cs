/*
 * Finds where a face's edges and interior meet a cutting plane and returns the results as
 * FaceIntersectionPoint lists. IntersectEdgesWithPlane collects edge crossings from three sources:
 * the per-edge intersection info, entries created earlier, and partially equal points. It drops
 * vertices where the plane only touches the face, using IntersectionOnOneSideOfPlane, which calls
 * GetPointOnEdgeAwayFromVertex when an edge is tangent to the plane. Interior points come from a
 * second FaceIntersectHelper built on the same Face and _intersectionOptions. The caller's
 * partiallyEqualPoints list is filled in place and is then read again in the final merge.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using System;
using System.Collections.Generic;
using System.Linq;
namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class FaceIntersectHelper
    {
        /// <summary>
        /// Builds the edge/plane crossing points of Face in three passes and merges them into one
        /// list. Points appended to partiallyEqualPoints stay in the caller's list. The return
        /// value is the potentialIntersections list itself, filled without duplicates through
        /// AddIfValueNotExisting.
        /// </summary>
        private List<FaceIntersectionPoint> IntersectEdgesWithPlane(PlaneObject planeObjUnrestricted,
            GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D.EdgePlaneIntersectionInfo edgeIntersectionInfo,
            List<FaceIntersectEntry> entriesAlreadyCreated, List<FaceIntersectionPoint> partiallyEqualPoints, double? tolerance = null)
        {
            // A null tolerance becomes Tolerance.Default, so tolerance.Value below is always set.
            if (tolerance == null) tolerance = Tolerance.Default;
            

            // Holds the merged result that is returned at the end; it stays empty until the final
            // block.
            var potentialIntersections = new List<FaceIntersectionPoint>();



            // Candidates from the first two passes, collected before the partially equal filter is
            // applied.
            var rawIntersections = new List<FaceIntersectionPoint>();

            // Edges with no entry in edgeIntersectionInfo are skipped.
            foreach (var edge in Face.Edges)
            {
                if (!edgeIntersectionInfo.TryGetValue(edge, out var intersectionInfo)) continue;
                foreach (var point in intersectionInfo.IntersectionPoints)
                {
                    // Each point is projected onto the unrestricted plane, so stored points lie
                    // exactly on it.
                    var projectedPoint = planeObjUnrestricted.ProjectPoint(point);
                    // A point at an edge vertex is skipped when the face's neighbouring edges
                    // leave that vertex on the same side of the plane; the plane only touches the
                    // face there. The out parameter gives a neighbouring out-of-plane edge when
                    // one was found.
                    if (IntersectionOnOneSideOfPlane(projectedPoint, edge, entriesAlreadyCreated, edgeIntersectionInfo,
                            planeObjUnrestricted, out var edgeOnIntersection, tolerance.Value)) continue;

                    var curvePoint = new CurvePoint(projectedPoint) { SideCode = edge.CurveReference.Curve.SideCode, SideNormal = (Vector3DS)edge.CurveReference.Curve.GetSideNormal() };
                    // The side normal is compared squared against tolerance squared; with
                    // tolerance 1e-6 a normal shorter than 1e-6 (squared length below 1e-12) marks
                    // the side as Undefined.
                    if (curvePoint.SideNormal.LengthSquared < tolerance * tolerance)
                        curvePoint.SideCode = EnumSideCode.Undefined;
                    var edgeCurvePointEntry = new EdgeCurvePointEntry(curvePoint, new List<Edge> { edge});
                    // When a neighbouring edge was reported, the point records it both as an
                    // intersecting edge and as in-plane edge info, so later passes can match
                    // points by shared edges.
                    if (edgeOnIntersection != null)
                    {
                        edgeCurvePointEntry.AddIntersectingEdge(edgeOnIntersection);
                        edgeCurvePointEntry.AddInPlaneEdgeInfo(edgeOnIntersection);
                    }
                    rawIntersections.Add(new FaceIntersectionPoint(edgeCurvePointEntry));
                }
            }



            // Second pass: reuses points of earlier entries whose intersecting edges belong to
            // this Face and are not reported NotEqual to the plane.
            if (entriesAlreadyCreated != null)
            {
                foreach (var faceIntersectEntry in entriesAlreadyCreated)
                {
                    foreach (var edgeCurvePointEntry in faceIntersectEntry.EdgePoints)
                    {
                        if(!edgeCurvePointEntry.HasIntersectingEdges) continue;
                        foreach (var edge in edgeCurvePointEntry.GetIntersectingEdges.Where(edge => edge.Faces.Contains(Face)))
                        {
                            if (edgeIntersectionInfo.TryGetValue(edge, out var intersectionInfo) && intersectionInfo.InPlane != EnumGeometryObjectComparisonResults.NotEqual)
                            {
                                // Picks the vertex of the edge nearest the stored point, End by
                                // default and Start when the start point is strictly closer.
                                var vertexOnEdge = edge.End;
                                if (edge.GetStartPoint().DistanceToSquared(edgeCurvePointEntry.Point3D) < edge.GetEndPoint().DistanceToSquared(edgeCurvePointEntry.Point3D))
                                {
                                    vertexOnEdge = edge.Start;
                                }

                                var projectedPoint = planeObjUnrestricted.ProjectPoint(edgeCurvePointEntry.Point3D);

                                {
                                    //Fill not create point, if there is an existing point very close
                                    if (vertexOnEdge is TVertex vertex)
                                    {
                                        bool tooClose = false;
                                        foreach (var pointEntry in potentialIntersections)
                                        {
                                            var nearestRealVertex = vertex.GetNearestRealVertex(pointEntry.Point.Point3D);
                                            if (nearestRealVertex != null)
                                            {
                                                var projectedVertexOrigin = planeObjUnrestricted.ProjectPoint(nearestRealVertex.Point.Point3D);
                                                if (projectedVertexOrigin.DistanceToSquared(pointEntry.Point.Point3D) < (Tolerance.SnapSquared * 10))
                                                {
                                                    tooClose = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (tooClose) continue;
                                    }

                                }


                                // The new point copies the whole intersecting-edge list of the
                                // earlier entry, not just the current edge.
                                var curvePoint = new CurvePoint(projectedPoint) { SideCode = edge.CurveReference.Curve.SideCode, SideNormal = (Vector3DS)edge.CurveReference.Curve.GetSideNormal() };
                                if (curvePoint.SideNormal.LengthSquared < tolerance * tolerance)
                                    curvePoint.SideCode = EnumSideCode.Undefined;
                                var newEdgeCurvePointEntry = new EdgeCurvePointEntry(curvePoint, new List<Edge>(edgeCurvePointEntry.GetIntersectingEdges));
                                rawIntersections.Add(new FaceIntersectionPoint(newEdgeCurvePointEntry));
                            }
                        }
                    }
                }
            }


            // Third pass: only runs when the caller passes a list. The points are not projected,
            // and each is added to that list only if an equal value is not already there.
            if (partiallyEqualPoints != null)
            {
                foreach (var edge in Face.Edges)
                {
                    if (!edgeIntersectionInfo.TryGetValue(edge, out var intersectionInfo)) continue;
                    foreach (var point in intersectionInfo.PartiallyEqualPoints)
                    {

                        // Same touch-only vertex test as the first pass, applied to the partially
                        // equal point.
                        if (IntersectionOnOneSideOfPlane(point, edge, entriesAlreadyCreated, edgeIntersectionInfo,
                                planeObjUnrestricted, out var edgeOnIntersection, tolerance.Value)) continue;

                        var curvePoint = new CurvePoint(point) { SideCode = edge.CurveReference.Curve.SideCode, SideNormal = (Vector3DS)edge.CurveReference.Curve.GetSideNormal() };
                        if (curvePoint.SideNormal.LengthSquared < tolerance * tolerance)
                            curvePoint.SideCode = EnumSideCode.Undefined;
                        var edgeCurvePointEntry = new EdgeCurvePointEntry(curvePoint, new List<Edge> { edge });
                        if (edgeOnIntersection != null)
                        {
                            edgeCurvePointEntry.AddIntersectingEdge(edgeOnIntersection);
                            edgeCurvePointEntry.AddInPlaneEdgeInfo(edgeOnIntersection);
                        }
                        else
                            edgeCurvePointEntry.AddInPlaneEdgeInfo(edge, true);

                        AddIfValueNotExisting(partiallyEqualPoints, new FaceIntersectionPoint(edgeCurvePointEntry));
                    }
                }
            }

            {
                // Filtering only applies when partially equal points exist, including any just
                // added by the third pass.
                var filterOut = partiallyEqualPoints != null && partiallyEqualPoints.Count > 0;
                var intersectionPoints = potentialIntersections;
                
                if (filterOut)
                {
                    var toRemove = new List<FaceIntersectionPoint>();

                    // A raw point matches when it lies within snap distance of a partially equal
                    // point and the two share at least one intersecting edge. Matching points are
                    // held back and the others are added first.
                    foreach (var pointEntry in rawIntersections)
                    {
                        bool removeIt = false;
                        foreach (var partiallyEqualPoint in partiallyEqualPoints)
                        {
                            if (partiallyEqualPoint.Point.DistanceToSquared(pointEntry.Point) < Tolerance.SnapSquared)
                            {
                                if (partiallyEqualPoint.EdgePoint.GetIntersectingEdges.Any(e =>
                                        pointEntry.EdgePoint.GetIntersectingEdges.Contains(e)))
                                {
                                    toRemove.Add(pointEntry);
                                    removeIt = true;
                                    break;
                                }
                            }
                        }

                        if (removeIt) continue;
                        AddIfValueNotExisting(intersectionPoints, pointEntry);
                    }
                    // The held-back points are then appended after all the others, so they end up
                    // at the end of the result.
                    foreach (var p in toRemove)
                    {
                        AddIfValueNotExisting(intersectionPoints, p);
                    }       
                }     
                else
                {
                    foreach (var pointEntry in rawIntersections)
                    {
                        AddIfValueNotExisting(intersectionPoints, pointEntry);
                    }
                }

                return intersectionPoints;
            }

        }

        /// <summary>
        /// Returns the Face edges whose info reports them exactly in the plane (Equal); edges
        /// without info are excluded.
        /// </summary>
        private List<Edge> FindEdgesInPlane(Model.Intersection3D.EdgePlaneIntersectionInfo edgeIntersectionInfo)
        {
            return Face.Edges.Where(e =>
                edgeIntersectionInfo.TryGetValue(e, out var i) &&
                i.InPlane == EnumGeometryObjectComparisonResults.Equal).ToList();
        }

        /// <summary>
        /// Tells whether the plane only touches the face at a vertex. The vertex is the end of
        /// edgeOnPoint that p matches within tolerance. The test compares which side of the plane
        /// the neighbouring Face edges run to as they leave it. Returns false when p is not at an
        /// edge end.
        /// </summary>
        private bool IntersectionOnOneSideOfPlane(OBBEBEX.One.Geometry.Point3D p, Edge edgeOnPoint,
            List<FaceIntersectEntry> entriesAlreadyCreated,
            Model.Intersection3D.EdgePlaneIntersectionInfo edgeIntersectionInfo, PlaneObject planeObj, out Edge edgeOnIntersection, double tolerance)
        {
            edgeOnIntersection = null;

            // A null edge returns false with no out edge.
            if (edgeOnPoint == null) return false;
            

            Vertex startOfEdgeOnPoint = null;
            if (edgeOnPoint.GetStartPoint().SamePos(p, tolerance))
            {
                startOfEdgeOnPoint = edgeOnPoint.Start;
            }
            else if (edgeOnPoint.GetEndPoint().SamePos(p, tolerance))
            {
                startOfEdgeOnPoint = edgeOnPoint.End;
            }

            // A point in the middle of an edge is a true crossing, so the result is false.
            if (startOfEdgeOnPoint == null) return false;

            // Counts the qualifying neighbour edges; the first sets lastVal and each later one is
            // compared against it.
            int angleIterations = 0;

            Vector3D refDir;

            var faceNormal = planeObj.GetNormal();
            
            double lastVal=0;
            // Only edges meeting at the vertex that also belong to Face are considered.
            foreach (var edge in startOfEdgeOnPoint.Edges.Where(e => Face.Edges.Contains(e)))
            {
                if (edgeIntersectionInfo.TryGetValue(edge, out var intersectionInfo))
                {
                    // An edge qualifies only when entriesAlreadyCreated is non-null, no entry
                    // already runs along the edge, and the edge is NotEqual to the plane. With a
                    // null list no edge qualifies, so the method never returns true.
                    if (entriesAlreadyCreated != null &&
                        !entriesAlreadyCreated.Any(ent => ent.IsAlongEdge(edge)) &&
                        intersectionInfo.InPlane == EnumGeometryObjectComparisonResults.NotEqual)
                    {
                        // Gives the direction leaving the vertex. At the start it is the start
                        // tangent; at the end it is the reversed end tangent, so both point into
                        // the edge.
                        if (edge.GetStartPoint().DistanceToSquared(p) < edge.GetEndPoint().DistanceToSquared(p))
                        {
                            refDir = edge.GetStartDirection(false);
                        }
                        else
                        {
                            refDir = edge.GetEndDirection(false)*-1;
                        }

                        if (angleIterations == 0)
                        {
                            if (intersectionInfo.IntersectionPoints?.Count > 0)
                            {
                                // The sign of the dot product with the plane normal gives the side
                                // the edge leaves toward. For normal (0,0,1) and direction
                                // (1,0,0.5), lastVal is 0.5.
                                lastVal = Vector3D.DotProduct(faceNormal, refDir);
                                // A near-zero dot product means the edge leaves tangent to the
                                // plane. The direction is then replaced by the chord from the
                                // vertex to a point farther along the edge.
                                if (Math.Abs(lastVal) < tolerance)
                                {
                                    refDir = GetPointOnEdgeAwayFromVertex(edge, startOfEdgeOnPoint,
                                                 intersectionInfo.IntersectionPoints) -
                                             edge.PointFromVertex(startOfEdgeOnPoint).Point3D;
                                    lastVal = Vector3D.DotProduct(faceNormal, refDir);
                                }
                            }
                        }
                        else
                        {
                            if (intersectionInfo.IntersectionPoints?.Count > 0)
                            {
                                var currentVal = Vector3D.DotProduct(faceNormal, refDir);
                                if (Math.Abs(currentVal) < tolerance)
                                {
                                    refDir = GetPointOnEdgeAwayFromVertex(edge, startOfEdgeOnPoint,
                                                 intersectionInfo.IntersectionPoints) -
                                             edge.PointFromVertex(startOfEdgeOnPoint).Point3D;
                                    currentVal = Vector3D.DotProduct(faceNormal, refDir);
                                }
                                // The same sign on both sides means both edges leave to one side,
                                // so the vertex only touches the plane. For example, 0.5 and 0.3
                                // return true, while 0.5 and -0.3 continue. A zero lastVal, left
                                // when the first edge had no intersection points, never matches.
                                if (currentVal > 0 && lastVal > 0 || currentVal < 0 && lastVal < 0) return true;
                            }
                        }

                        // The counter also advances for an edge with no intersection points, so
                        // lastVal may stay 0.
                        angleIterations++;
                    }
                    else if (intersectionInfo.InPlane == EnumGeometryObjectComparisonResults.NotEqual)
                    {
                        // An out-of-plane neighbour that failed the filter above is reported
                        // through the out parameter. If several exist, the last one visited wins.
                        edgeOnIntersection = edge;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Returns a point on the edge between the vertex and the first other intersection point.
        /// It is found halfway along the curve parameter, so a direction taken toward it points
        /// into the edge. With no points, or only one point lying at the vertex, it returns the
        /// edge midpoint.
        /// </summary>
        private Point3D GetPointOnEdgeAwayFromVertex(Edge edge, Vertex vertex, List<Point3D> points)
        {
            if (points.Count == 0 || points.Count == 1 && vertex.Point.DistanceToSquared(points[0]) < Tolerance.SnapSquared) return edge.GetMidPoint();

            // Decides which edge end the vertex is at by squared distance; a tie counts as the
            // end.
            bool startInside = edge.GetStartPoint().DistanceToSquared(vertex.Point) < edge.GetEndPoint().DistanceToSquared(vertex.Point);


            double nearestVal = double.MaxValue;
            double farthestVal = Double.MinValue;
            // The defaults are the edge ends, which are used when every point is skipped as lying
            // at the vertex.
            Point3D nearestPoint = startInside ? edge.GetStartPoint().Point3D : edge.GetEndPoint().Point3D;
            Point3D farthestPoint = startInside ? edge.GetEndPoint().Point3D : edge.GetStartPoint().Point3D;
            foreach (var point in points)
            {
                if (edge.PointFromVertex(vertex).DistanceToSquared(point) < Tolerance.SnapSquared) continue;

                // Points are ranked by the curve's parameter length from the edge start, so the
                // smallest is nearest the start and the largest nearest the end.
                double val = edge.Curve.GetTParameterLength(edge.GetStartPoint(), new CurvePoint(point), out _, out _, out _,
                    out _);
                if (val < nearestVal)
                {
                    nearestVal = val;
                    nearestPoint = point;
                }

                if (val > farthestVal)
                {
                    farthestVal = val;
                    farthestPoint = point;
                }
            }

            // For a vertex at the end, the result is halfway between the intersection farthest
            // from the start and the end. For a vertex at the start, it is halfway between the
            // start and the nearest intersection.
            if (!startInside)
            {
                return edge.Curve.GetPointAtT(new CurvePoint(farthestPoint), edge.GetEndPoint(), 0.5);
            }

            else
            {
                return edge.Curve.GetPointAtT(edge.GetStartPoint(), new CurvePoint(nearestPoint), 0.5);
            }
        }


        /// <summary>
        /// Like GetPointOnEdgeAwayFromVertex, but works on a pre-sorted point list and returns the
        /// end opposite the vertex when no usable neighbour exists. forwardDirection picks the
        /// previous index (true) or the next index (false) of the point nearest the vertex.
        /// </summary>
        private Point3D GetPointOnEdgeAwayFromVertexInsideNearestSortedPoint(Edge edge, Point3D vertexPoint, List<Point3D> sortedPoints, bool forwardDirection)
        {
            bool startInside = edge.GetStartPoint().DistanceToSquared(vertexPoint) < edge.GetEndPoint().DistanceToSquared(vertexPoint);

            // An empty list, or a single point at the vertex, gives the edge end opposite the
            // vertex.
            if (sortedPoints.Count == 0 || sortedPoints.Count == 1 && vertexPoint.DistanceToSquared(sortedPoints[0]) < Tolerance.SnapSquared) return startInside ? edge.GetEndPoint().Point3D : edge.GetStartPoint().Point3D;

            double nearestVal = double.MaxValue;
            int sortedIndex = 0;

            // Finds the index of the point nearest the vertex by squared distance; the first of
            // equal distances wins.
            for (int i = 0; i < sortedPoints.Count; i++)
            {
                double val = sortedPoints[i].DistanceToSquared(vertexPoint);
                if (val < nearestVal)
                {
                    nearestVal = val;
                    sortedIndex = i;
                }
            }


            // No neighbour exists in the chosen direction. For example, with three points and the
            // nearest at index 2 going backward (index 3 is out of range), or at index 0 going
            // forward.
            if (!forwardDirection && sortedIndex >= sortedPoints.Count-1 
            || forwardDirection && sortedIndex <= 0)
            {
                return startInside ? edge.GetEndPoint().Point3D : edge.GetStartPoint().Point3D;
            }

            // For sorted points [A,B,C] with B nearest and forwardDirection false, the neighbour
            // is C.
            var sortedPoint = !forwardDirection ? sortedPoints[sortedIndex+1] : sortedPoints[sortedIndex-1];

            //It may happen that the nearest point is close to the edge (less than Tolerance.Snap), but the nearest point is on another edge.
            if (!edge.IsPointOnEdge(sortedPoint, Tolerance.Snap)) return startInside ? edge.GetEndPoint().Point3D : edge.GetStartPoint().Point3D;


            // Returns the curve point halfway between the neighbour and the edge end at the
            // vertex.
            if (!startInside)
            {
                return edge.Curve.GetPointAtT(new CurvePoint(sortedPoint), edge.GetEndPoint(), 0.5);
            }

            else
            {
                return edge.Curve.GetPointAtT(edge.GetStartPoint(), new CurvePoint(sortedPoint), 0.5);
            }



        }



        /// <summary>
        /// Compute intersection point between face and plane inside face boundary
        /// </summary>
        /// <param name="planeObj">Plane to compute intersection with</param>
        /// <returns>List of intersection points</returns>
        private List<FaceIntersectionPoint> ComputeInternalIntersectionPoints(PlaneObject planeObj, bool skipEdges, bool skipAlongEdges)
        {
            var intersectPoints = new List<FaceIntersectionPoint>();

            // The search runs on a fresh helper bound to the same Face and options, so its found
            // list does not touch this instance.
            var helper = new FaceIntersectHelper(Face, _intersectionOptions);
            helper.IntersectWithPlaneIterateAccuracy(planeObj, skipEdges, skipAlongEdges, Tolerance.Snap);

            // Unless edges are skipped, fewer than two interior hits return an empty list.
            if (!skipEdges && helper.found.Count < 2) return intersectPoints;//Not enough info to create line.


            foreach (var uvEntry in helper.found)
            {

                    // The hit's 3D point is used as found, without projecting it onto the plane.
                    var pt = new CurvePoint(uvEntry.Point3D);

                    // Hits outside the plane's boundary, beyond snap tolerance, are dropped.
                    if (!planeObj.IsPointWithinBoundary(pt.Point3D, Tolerance.Snap)) continue;
                    
                    // Interior points are marked Slave for both their in and out angles.
                    pt.AngleInCode = EnumAngleCode.Slave;
                    pt.AngleOutCode = EnumAngleCode.Slave;

                    if (_intersectionOptions.ComputeSurfaceNormals)
                    {
                        // The surface normal is evaluated at the hit's UV and used for both sides.
                        pt.SurfaceNormalIn = (Vector3DS)Face.Geometry.GetNormal(uvEntry.U, uvEntry.V);
                        pt.SurfaceNormalOut = pt.SurfaceNormalIn;
                    }


                    {
                        intersectPoints.Add(new FaceIntersectionPoint(pt));
                    }
                
            }


            return intersectPoints;
        }
        
        
        /// <summary>
        /// Compute intersection point between face and plane inside face boundary
        /// </summary>
        /// <param name="planeObj">Plane to compute intersection with</param>
        /// <returns>List of intersection points</returns>
        private List<FaceIntersectionPoint> ComputeInternalIntersectionPointsOld(PlaneObject planeObj, bool skipEdges, bool skipAlongEdges, bool findMultipleRootsPerGridLine = false)
        {
            var intersectPoints = new List<FaceIntersectionPoint>();

            var helper = new FaceIntersectHelper(Face, _intersectionOptions);
            // This older variant samples the face on a UV mesh sized by
            // NumberOfInternalFacePoints. findMultipleRootsPerGridLine is passed through to the
            // mesh search.
            helper.IntersectUVMeshWithPlaneOld(planeObj, _intersectionOptions.NumberOfInternalFacePoints, skipEdges, skipAlongEdges, findMultipleRootsPerGridLine);

            if (!skipEdges && helper.found.Count < 2) return intersectPoints;//Not enough info to create line.


            foreach (var uvEntry in helper.found)
            {

                    // The point is rebuilt from the face geometry at the hit's UV.
                    var pt = new CurvePoint(Face.Geometry.GetPoint3D(uvEntry.U, uvEntry.V));
                    // The boundary check uses ten times the snap tolerance. The point is then
                    // projected onto the plane so the stored point lies on it.
                    if (planeObj.IsPointWithinBoundary(pt.Point3D, Tolerance.Snap * 10))//The central mesh grid points will no be precisely on the plane
                    {
                        pt.Point3D = planeObj.ProjectPoint(pt.Point3D);//The central mesh grid points will no be precisely on the plane
                        pt.AngleInCode = EnumAngleCode.Slave;
                        pt.AngleOutCode = EnumAngleCode.Slave;

                        if (_intersectionOptions.ComputeSurfaceNormals)
                        {
                            pt.SurfaceNormalIn = (Vector3DS)Face.Geometry.GetNormal(uvEntry.U, uvEntry.V);
                            pt.SurfaceNormalOut = pt.SurfaceNormalIn;
                        }

                        intersectPoints.Add(new FaceIntersectionPoint(pt));
                    }
                
            }


            return intersectPoints;
        }
        
    }
}
