/*
 * Helpers on NurbsSurfaceHelper that repair trimmed-surface topology. SplitEdge first makes sure a
 * vertex is registered on an edge's curve, adding a curve point if needed, reconciling it with the
 * vertex's other curve and refreshing the parameters of every vertex reference. It then cuts the
 * edge at that vertex into two edges that share one curve reference, and gives the new edge to the
 * old edge's faces. HandleUVPointsOnClosedPatchEdges edits a uv polyline in place: points on or
 * just across the seam of a closed patch are moved to the seam side their neighbour lies on, using
 * TryGetNeighbourPoint and the seam tests below. Two small predicates compare edges by their end
 * vertices, and two nested classes only carry data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.SurfaceGeometryJson;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class NurbsSurfaceHelper
    {
        /// <summary>
        /// Returns the new edge created by the split, or null when nothing is split: when the
        /// vertex coincides with an end within tolerance, or when the edge is missing from one of
        /// its end vertices' edge lists. The passed edge is shortened in place. With opposite set,
        /// the new edge runs from the vertex to the old End; otherwise it runs from the old Start
        /// to the vertex.
        /// </summary>
        private Edge SplitEdge(Surface surface, Edge edge, Vertex vertex, bool opposite, double tolerance)
        {

            // Stays the passed vertex when it already references this curve; only the registration
            // branch below switches to its TolerantVertex.
            var vertexToUse = vertex;
            var verRef = vertex.GetVertexReferences();
            // Registration runs only when none of the vertex's references points at this edge's
            // curve reference.
            if (!verRef.Exists(v => v.CurveReference == edge.CurveReference))
            {
                // The vertex point is not within snap distance of any existing curve point, so it
                // must be projected onto the curve first.
                if (!edge.CurveReference.Curve.IsPointInCurvePoints(vertex.Point.Point3D, Tolerance.Snap))
                {
                    // The parameter t is not used; only the projected 3D point matters.
                    var pointOnCurve =
                        edge.CurveReference.Curve.NearestPointOnCurve(vertex.Point.Point3D, Tolerance.Intersect,
                            out var t);
                    // Only the vertex's first reference is used as the intersecting curve. With no
                    // references, both the curve and its point are null, and the null-conditional
                    // call below is skipped.
                    var vertexCurveRef = vertex.GetVertexReferences().FirstOrDefault()?.CurveReference;
                    Curve curveRefCurve = vertexCurveRef?.Curve;
                    var vertexPoint = vertex.GetVertexReferences().FirstOrDefault()?.Point;
                    CurvePoint curvePoint = null;
                    // The projection can still land on an existing curve point, in which case that
                    // point is reused instead of inserting a duplicate.
                    if (!edge.CurveReference.Curve.IsPointInCurvePoints(pointOnCurve, Tolerance.Snap))
                    {
                        curvePoint = new CurvePoint(pointOnCurve);
                        edge.CurveReference.Curve.InsertCurvePointCloseToCurve(curvePoint, false);
                        
                        // Coordinates are reconciled in both directions, so the shared point
                        // agrees on the edge's curve and on the vertex's curve.
                        edge.CurveReference.Curve.UpdatePointCoordinatesFromIntersectingCurve(
                            curveRefCurve, vertexPoint, curvePoint, curvePoint);
                        curveRefCurve?.UpdatePointCoordinatesFromIntersectingCurve(
                            edge.CurveReference.Curve, curvePoint, vertexPoint, curvePoint);


                    }
                    else
                    {

                        // Picks the first existing point within snap distance, compared by squared
                        // distance against SnapSquared to avoid a square root.
                        curvePoint
                            = edge.CurveReference.Curve.CurvePoints.FirstOrDefault(p =>
                                p.DistanceToSquared(pointOnCurve) < Tolerance.SnapSquared);
                        edge.CurveReference.Curve.UpdatePointCoordinatesFromIntersectingCurve(
                            curveRefCurve, vertexPoint, curvePoint, curvePoint);
                        curveRefCurve?.UpdatePointCoordinatesFromIntersectingCurve(
                            edge.CurveReference.Curve, curvePoint, vertexPoint, curvePoint);
                    }

                    // Segments are rebuilt after any insertion and before references are updated,
                    // because the segment and point indices written below refer to the new layout.
                    edge.CurveReference.Curve.CreateCurveSegments();
                    // Registers the curve point on the edge's curve reference and the vertex's own
                    // point on its original curve reference, so both curves know the junction.
                    edge.CurveReference.UpdateVertexReference(curvePoint, null, true);
                    if (vertexCurveRef != null)
                    {
                        vertexCurveRef.UpdateVertexReference(vertexPoint, null, true);
                    }

                    // Every vertex reference on this curve gets its parameter, point index and
                    // segment index recomputed, since an insertion shifts indices. References not
                    // found within tolerance keep their old values.
                    foreach (var vr in edge.CurveReference.VertexReferences)
                    {
                        if (edge.CurveReference.Curve.ICurvePointOnCurve(vr.Point, out var tUV, out var indexOnCurve,
                            out var indexSegment,
                            tolerance))
                        {
                            vr.T = tUV;
                            vr.IndexSegment = indexSegment;
                            vr.Index = indexOnCurve;
                        }
                    }

                    foreach (var e in edge.CurveReference.Edges)
                    {
                        e.CurveReference = e.CurveReference;
                    }
                }
                else
                {
                    // The vertex point already matches a curve point, so it is registered directly
                    // without projection or insertion.
                    edge.CurveReference.UpdateVertexReference(vertex.Point, null, true);
                }



                // From here on, the tolerant twin of the vertex, if one exists, is the one wired
                // into the topology.
                vertexToUse = vertex.TolerantVertex ?? vertex;

                // Second pass: references that cannot be sorted but lie on the curve get their
                // point inserted as a curve point, with segments rebuilt after each insertion.
                var doRun = false;
                foreach (var vr in edge.CurveReference.VertexReferences)
                {
                    if (!vr.CanBeSorted)
                    {
                        if (edge.CurveReference.Curve.ICurvePointOnCurve(vr.Point, out _, out _, out _, tolerance))
                        {
                            edge.CurveReference.Curve.InsertCurvePointCloseToCurve(vr.Point, false);
                            edge.CurveReference.Curve.CreateCurveSegments();

                            doRun = true;
                        }
                    }
                }

                // Parameters are refreshed again only when that pass inserted something, because
                // only then have indices moved.
                if (doRun)
                {
                    foreach (var vr in edge.CurveReference.VertexReferences)
                    {
                        if (edge.CurveReference.Curve.ICurvePointOnCurve(vr.Point, out var tUV, out var indexOnCurve,
                            out var indexSegment,
                            tolerance))
                        {
                            vr.T = tUV;
                            vr.IndexSegment = indexSegment;
                            vr.Index = indexOnCurve;
                        }
                    }
                }

            }

            // A split is done only when the edge is registered at both of its end vertices.
            if (edge.End.Edges.Contains(edge) && edge.Start.Edges.Contains(edge))
            {
                // A vertex equal, within tolerance, to either end would produce a zero-length
                // edge, so nothing is split and null is returned.
                if (!vertexToUse.IsEqualToTolerant(edge.End) && !vertexToUse.IsEqualToTolerant(edge.Start))
                {
                    
                    if (opposite)
                    {
                        // The edge is detached from its old End before that end is handed to the
                        // new edge.
                        edge.End?.RemoveEdge(edge);

                        var newEdge1 = surface.CreateEdge();
                        newEdge1.SetStart(vertexToUse, edge.CurveReference);
                        // edge.End must be read here, before SetEnd below moves it to the split
                        // vertex.
                        newEdge1.SetEnd(edge.End, edge.CurveReference);
                        newEdge1.CurveReference = edge.CurveReference;
                        // The curve reference lists both halves, so later sorting and lookups
                        // along the curve see the new edge.
                        newEdge1.CurveReference.Edges.Add(newEdge1);

                        edge.SetEnd(vertexToUse, edge.CurveReference);
                        edge.CurveReference = edge.CurveReference;

                        // Every face bounded by the old edge also gets the new half, so its loop
                        // still covers the whole original span.
                        foreach (var f in edge.Faces)
                        {
                            f.AddEdge(newEdge1);
                        }

                        // Re-sorts the curve reference's edges so their order along the curve
                        // reflects the split.
                        edge.CurveReference.SortEdges(true);

                        return newEdge1;

                    }

                    // Mirror of the opposite branch: the edge is detached from its old Start, the
                    // new edge takes Start to the vertex, and the old edge now begins at the
                    // vertex.
                    edge.Start?.RemoveEdge(edge);

                    var newEdge = surface.CreateEdge();
                    newEdge.SetStart(edge.Start, edge.CurveReference);
                    newEdge.SetEnd(vertexToUse, edge.CurveReference);
                    newEdge.CurveReference = edge.CurveReference;
                    newEdge.CurveReference.Edges.Add(newEdge);

                    edge.SetStart(vertexToUse, edge.CurveReference);
                    edge.CurveReference = edge.CurveReference;

                    foreach (var f in edge.Faces)
                    {
                        f.AddEdge(newEdge);
                    }

                    edge.CurveReference.SortEdges(true);

                    return newEdge;
                }
            }
            else
            {
                // The edge is missing from its End's list. Any edge at vertexToUse that still
                // starts or ends at that End is rewired to vertexToUse, merging the two vertices.
                if (!edge.End.Edges.Contains(edge))
                {
                    foreach (var edgeToUpdate in vertexToUse.Edges)
                    {
                        if (edgeToUpdate.Start == edge.End)
                        {
                            edgeToUpdate.SetStart(vertexToUse, edgeToUpdate.CurveReference);
                        }

                        if (edgeToUpdate.End == edge.End)
                        {
                            edgeToUpdate.SetEnd(vertexToUse, edgeToUpdate.CurveReference);
                        }
                    }
                }

                // The same rewiring for an unregistered Start vertex.
                if (!edge.Start.Edges.Contains(edge))
                {
                    foreach (var e in vertexToUse.Edges)
                    {
                        if (e.Start == edge.Start)
                        {
                            e.SetStart(vertexToUse, e.CurveReference);
                        }
                        if (e.End == edge.Start)
                        {
                            e.SetEnd(vertexToUse, e.CurveReference);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when any face edge joins the same two vertices as any of the given edges, in either
        /// direction. An empty list or a face without edges gives false.
        /// </summary>
        private static bool DoesMoreAccurateEdgeAlreadyExistOnFace(Face face, List<Edge> moreAccurateEdges)
        {
            foreach (var e in face.Edges)
            {
                foreach (var me in moreAccurateEdges)
                {
                    if (DoEdgesGoBetweenTheSameVertices(e, me))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Direction is ignored. For example, an edge A to B matches both A to B and B to A.
        /// Vertices are compared with ==.
        /// </summary>
        private static bool DoEdgesGoBetweenTheSameVertices(Edge e1, Edge e2)
        {
            if (e1.Start == e2.Start && e1.End == e2.End)
                return true;
            if (e1.End == e2.Start && e1.Start == e2.End)
                return true;
            return false;
        }
        /// <summary>
        /// Neighbour points on a splitted curve can be placed by RHINO onto both sides of the closed edge of patch. 
        /// This causes two problems - both outer and inner loops of a face-edge at his closed edge of a patch will BELONG to BOTH edges even if they are one side only as a face.
        /// Then Rhino will sometimes NOT and sometimes DO cut portion of a face at opposite edge having crossing border - the tests will show that.
        /// To solve this we need an algorithm that will replace neighbour uv-point with one on closed edge at patch.
        /// </summary>
        /// <param name="uvPoints">Points to work with as a list</param>
        /// <param name="patch">Patch the points belong to</param>
        private static void HandleUVPointsOnClosedPatchEdges(List<Point3D> uvPoints, SurfaceTrimmedPatch patch, out bool handled)
        {
            // handled becomes true whenever a point is rewritten from a found neighbour, even if
            // the new value happens to equal the old one. Fewer than three points can't form a
            // neighbour or crossing window, so they are left alone.
            handled = false;
            if (patch == null || uvPoints == null || uvPoints.Count < 3)
                return;
            var isUClosed = patch.IsClosed(EnumUVCoordinate.U);
            var isVClosed = patch.IsClosed(EnumUVCoordinate.V);

            // Only a closed direction has a seam, so with neither direction closed there is
            // nothing to move.
            if (!isUClosed && !isVClosed)
                return;

       
            // Candidates are pairs of a point index and that point's distance to the seam,
            // collected from the crossing test.
            var nearCandidatesU = new List<Tuple<int, double>>();
            var nearCandidatesV = new List<Tuple<int, double>>();

            // Indices of points already on the seam. They are handled in the first loop and must
            // not be processed again as candidates.
            var alreadyHandledU = new List<int>();
            var alreadyHandledV = new List<int>();

            for (var i = 0; i < uvPoints.Count; i++)
            {
                var point = uvPoints[i];
               
                // A point on the U seam is moved to whichever seam side its first off-seam
                // neighbour is nearer to. Example: UMin 0, UMax 1, neighbour X 0.9 gives distances
                // 0.9 and 0.1, so X becomes 1. Ties go to UMax.
                if (IsOnClosedPatchUStartEnd(point, patch))
                { 
                    if (TryGetNeighbourPoint(i, EnumUVCoordinate.U, uvPoints, patch, out var neighbourPoint) && neighbourPoint.HasValue)
                    {
                        handled = true;
                        var neighboursUDistanceUMin = Math.Abs(neighbourPoint.Value.X - patch.UMin);
                        var neighboursUDistanceUMax = Math.Abs(neighbourPoint.Value.X - patch.UMax);
                        if (neighboursUDistanceUMin < neighboursUDistanceUMax)
                        {
                            uvPoints[i] = new Point3D(patch.UMin, point.Y, point.Z);
                        }
                        else
                        {
                            uvPoints[i] = new Point3D(patch.UMax, point.Y, point.Z);
                        }
                    }

                    // Recorded even when no off-seam neighbour exists, so the point is never
                    // picked up again as a crossing candidate.
                    alreadyHandledU.Add(i);
                }
                else
                {
              
                    // Near-seam test with a fixed 0.01 tolerance, wider than the on-seam
                    // tolerance. The returned index can be a neighbour of i, so an index already
                    // in the list is not added again.
                    if (IsCrossingClosedPatchUStartEnd(
                        i, uvPoints, patch, 0.01, out var minDistance, out var closestIndex)
                            && nearCandidatesU.All(c => c.Item1 != closestIndex))
                    {
                        nearCandidatesU.Add(new Tuple<int, double>(closestIndex, minDistance));
                    }
                }

                if (IsOnClosedPatchVStartEnd(point, patch))
                {
                    if (TryGetNeighbourPoint(i, EnumUVCoordinate.V, uvPoints, patch, out var neighbourPoint) && neighbourPoint.HasValue)
                    {
                        handled = true;
                        var neighboursVDistanceVMin = Math.Abs(neighbourPoint.Value.Y - patch.VMin);
                        var neighboursVDistanceVMax = Math.Abs(neighbourPoint.Value.Y - patch.VMax);
                        if (neighboursVDistanceVMin < neighboursVDistanceVMax)
                        {
                            // Uses the X already stored in the list, so a U snap done earlier in
                            // this iteration is kept when V is snapped as well.
                            uvPoints[i] = new Point3D(uvPoints[i].X, patch.VMin, point.Z);
                        }
                        else
                        {
                            uvPoints[i] = new Point3D(uvPoints[i].X, patch.VMax, point.Z);
                        }
                    }
                    alreadyHandledV.Add(i);
                }
                else
                {
               
                    if (IsCrossingClosedPatchVStartEnd(
                        i, uvPoints, patch, 0.01, out var minDistance, out var closestIndex)
                            && nearCandidatesV.All(c => c.Item1 != closestIndex))
                    {
                        nearCandidatesV.Add(new Tuple<int, double>(closestIndex, minDistance));
                    }
                }
            }

            // Removes candidates whose index already sits on the seam and was handled in the first
            // loop.
            for (var i = nearCandidatesU.Count - 1; i >= 0; i--)
            {
                if (alreadyHandledU.Contains(nearCandidatesU[i].Item1))
                    nearCandidatesU.RemoveAt(i);
            }

            // Ascending by distance, so the candidate closest to the seam comes first. The
            // comparator never returns 0, so equal distances keep no defined order.
            nearCandidatesU.Sort((c1, c2) => c1.Item2 < c2.Item2 ? -1 : 1);

            // Thins clusters. Scanning from the farthest candidate down to index 1, a candidate is
            // dropped when another remaining candidate is less than 3 indices away. Example:
            // indices 5, 6 and 20 at distances 0.001, 0.002 and 0.003 leave 5 and 20. The first,
            // closest candidate is never removed.
            for (var i = nearCandidatesU.Count - 1; i > 0; i--)
            {
                if (nearCandidatesU.Any(c => c.Item1 != nearCandidatesU[i].Item1 && Math.Abs(c.Item1 - nearCandidatesU[i].Item1) < 3))
                {
                    nearCandidatesU.RemoveAt(i);
                }
            }

            for (var i = nearCandidatesV.Count - 1; i >= 0; i--)
            {
                if (alreadyHandledV.Contains(nearCandidatesV[i].Item1))
                    nearCandidatesV.RemoveAt(i);
            }

            nearCandidatesV.Sort((c1, c2) => c1.Item2 < c2.Item2 ? -1 : 1);

            for (var i = nearCandidatesV.Count - 1; i > 0; i--)
            {
                if (nearCandidatesV.Any(c => c.Item1 != nearCandidatesV[i].Item1 && Math.Abs(c.Item1 - nearCandidatesV[i].Item1) < 3))
                {
                    nearCandidatesV.RemoveAt(i);
                }
            }

            // Surviving candidates get the same snap rule as on-seam points. Neighbours are looked
            // up in the list as already modified, so earlier snaps affect later choices.
            foreach (var candidate in nearCandidatesU)
            {
                if (TryGetNeighbourPoint(candidate.Item1, EnumUVCoordinate.U, uvPoints, patch, out var neighbourPoint)
                    && neighbourPoint.HasValue)
                {
                    var currentPoint = uvPoints[candidate.Item1];
                    handled = true;
                    var neighboursUDistanceUMin = Math.Abs(neighbourPoint.Value.X - patch.UMin);
                    var neighboursUDistanceUMax = Math.Abs(neighbourPoint.Value.X - patch.UMax);
                    if (neighboursUDistanceUMin < neighboursUDistanceUMax)
                    {
                        uvPoints[candidate.Item1] = new Point3D(patch.UMin, currentPoint.Y, currentPoint.Z);
                    }
                    else
                    {
                        uvPoints[candidate.Item1] = new Point3D(patch.UMax, currentPoint.Y, currentPoint.Z);
                    }
                }
            }

            foreach (var candidate in nearCandidatesV)
            {
                if (TryGetNeighbourPoint(candidate.Item1, EnumUVCoordinate.V, uvPoints, patch, out var neighbourPoint)
                    && neighbourPoint.HasValue)
                {
                    var currentPoint = uvPoints[candidate.Item1];
                    handled = true;
                    var neighboursVDistanceVMin = Math.Abs(neighbourPoint.Value.Y - patch.VMin);
                    var neighboursVDistanceVMax = Math.Abs(neighbourPoint.Value.Y - patch.VMax);
                    if (neighboursVDistanceVMin < neighboursVDistanceVMax)
                    {
                        uvPoints[candidate.Item1] = new Point3D(currentPoint.X, patch.VMin, currentPoint.Z);
                    }
                    else
                    {
                        uvPoints[candidate.Item1] = new Point3D(currentPoint.X, patch.VMax, currentPoint.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the previous point if it is not on the seam in the given coordinate, otherwise
        /// the next point under the same test, otherwise false with a null result. The previous
        /// point always wins when both qualify.
        /// </summary>
        private static bool TryGetNeighbourPoint(int currentIndex, EnumUVCoordinate currentCoordinate, List<Point3D> uvPoints, SurfaceTrimmedPatch patch,
            out Point3D? neighbourPoint)
        {
            if (uvPoints == null || uvPoints.Count < 3)
            {
                neighbourPoint = null;
                return false;
            }
            // There is no wrap-around: the first point has only a next neighbour and the last
            // point only a previous one.
            Point3D? previousPoint = currentIndex > 0 ? uvPoints[currentIndex - 1] : null;
            Point3D? nextPoint = currentIndex < uvPoints.Count - 1 ? uvPoints[currentIndex + 1] : null;

            if (previousPoint.HasValue && !IsPointOnClosedPatchStartEnd(currentCoordinate, previousPoint.Value, patch))
            {
                neighbourPoint = previousPoint;
                return true;
            }

            if (nextPoint.HasValue && !IsPointOnClosedPatchStartEnd(currentCoordinate, nextPoint.Value, patch))
            {
                neighbourPoint = nextPoint;
                return true;
            }

            neighbourPoint = null;
            return false;
        }

        private static bool IsPointOnClosedPatchStartEnd(EnumUVCoordinate coordinate, Point3D point, SurfaceTrimmedPatch patch)
        {
            // Dispatches to the U test, which checks X, or the V test, which checks Y. Any
            // coordinate other than U is treated as V.
            return coordinate == EnumUVCoordinate.U ? IsOnClosedPatchUStartEnd(point, patch) : IsOnClosedPatchVStartEnd(point, patch);
        }

        private static bool IsOnClosedPatchUStartEnd(Point3D point, SurfaceTrimmedPatch patch)
        {
            // A point counts as on the seam only when the direction is closed and its X is within
            // Tolerance.Default of UMin or UMax.
            return patch.IsClosed(EnumUVCoordinate.U) 
                && (Math.Abs(point.X - patch.UMin) < Tolerance.Default 
                    || Math.Abs(point.X - patch.UMax) < Tolerance.Default);
        }
        private static bool IsOnClosedPatchVStartEnd(Point3D point, SurfaceTrimmedPatch patch)
        {
            // Same test for V, comparing Y against VMin and VMax.
            return patch.IsClosed(EnumUVCoordinate.V) 
                && (Math.Abs(point.Y - patch.VMin) < Tolerance.Default 
                     || Math.Abs(point.Y - patch.VMax) < Tolerance.Default);
        }
        /// <returns>Bool where true means the point is very close and crossing the outer boundary of the patch in the U-dimension. 
        /// MinDistance will show how close and closestIndex points to the closes point to the patch</returns>
        private static bool IsCrossingClosedPatchUStartEnd(int currentIndex, List<Point3D> uvPoints, SurfaceTrimmedPatch patch, double tolerance, out double minDistance, out int closestIndex)
        {
            // Defaults are returned with false when U is open or there are fewer than three
            // points. Callers must treat closestIndex -1 as no result.
            minDistance = Double.MaxValue;
            closestIndex = -1;
            if (!patch.IsClosed(EnumUVCoordinate.U) || uvPoints.Count < 3)
                return false;
            // Builds a window of three consecutive indices that stays inside the list: i-1, i, i+1
            // in the middle, 0, 1, 2 for the first point, and Count-3 to Count-1 for the last.
            // Example: Count 5 and index 4 give 2, 3, 4.
            var pointIndex1 = currentIndex > 0 ? currentIndex - 1 : currentIndex;
            if (currentIndex == uvPoints.Count - 1)
                pointIndex1--;
            var pointIndex2 = pointIndex1 + 1;
            var pointIndex3 = pointIndex2 + 1;
            var pt1 = uvPoints[pointIndex2];
            var pt0 = uvPoints[pointIndex1];
            var pt2 = uvPoints[pointIndex3];
            // The window counts as a crossing only when its middle X is strictly above or strictly
            // below both outer X values, that is, the U track turns back. For example, X values
            // 0.98, 0.995 and 0.97 turn at 0.995.
            if ((pt0.X < pt1.X && pt1.X > pt2.X) || (pt0.X > pt1.X && pt1.X < pt2.X))
            {
                var retVal = false;
                // Six checks pick the window point nearest to either U bound, provided it is under
                // the tolerance. Strict comparisons let earlier checks win ties, with the middle
                // point checked first. In the example above with UMax 1, the middle point at
                // distance 0.005 is chosen.
                var distance = Math.Abs(pt1.X - patch.UMin);
                if (distance < tolerance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex =  pointIndex2;
                }

                distance = Math.Abs(pt0.X - patch.UMin);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex1;
                }

                distance = Math.Abs(pt2.X - patch.UMin);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex3;
                }


                distance = Math.Abs(pt1.X - patch.UMax);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex2;
                }

                distance = Math.Abs(pt0.X - patch.UMax);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex1;
                }

                distance = Math.Abs(pt2.X - patch.UMax);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex3;
                }
                return retVal;
            }
            return false;
        }


        /// <returns>Bool where true means the point is very close and crossing the outer boundary of the patch in the V-dimension. 
        /// MinDistance will show how close and closestIndex points to the closes point to the patch</returns>
        private static bool IsCrossingClosedPatchVStartEnd(int currentIndex, List<Point3D> uvPoints, SurfaceTrimmedPatch patch, double tolerance, out double minDistance, out int closestIndex)
        {
            // V counterpart of the U crossing test, using Y with VMin and VMax. Defaults are
            // returned with false when V is open or there are fewer than three points.
            minDistance = Double.MaxValue;
            closestIndex = -1;
            if (!patch.IsClosed(EnumUVCoordinate.V) || uvPoints.Count < 3)
                return false;
            var pointIndex1 = currentIndex > 0 ? currentIndex - 1 : currentIndex;
            if (currentIndex == uvPoints.Count - 1)
                pointIndex1--;
            var pointIndex2 = pointIndex1 + 1;
            var pointIndex3 = pointIndex2 + 1;
            var pt1 = uvPoints[pointIndex2];
            var pt0 = uvPoints[pointIndex1];
            var pt2 = uvPoints[pointIndex3];
            // Crossing means the middle Y turns back relative to both outer Y values. Same window
            // and tie rules as the U version.
            if ((pt0.Y < pt1.Y && pt1.Y > pt2.Y) || (pt0.Y > pt1.Y && pt1.Y < pt2.Y))
            {
                var retVal = false;
                var distance = Math.Abs(pt1.Y - patch.VMin);
                if (distance < tolerance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex2;
                }

                distance = Math.Abs(pt0.Y - patch.VMin);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex1;
                }

                distance = Math.Abs(pt2.Y - patch.VMin);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex3;
                }


                distance = Math.Abs(pt1.Y - patch.VMax);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex2;
                }

                distance = Math.Abs(pt0.Y - patch.VMax);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex1;
                }

                distance = Math.Abs(pt2.Y - patch.VMax);
                if (distance < tolerance && distance < minDistance)
                {
                    retVal = true;
                    minDistance = distance;
                    closestIndex = pointIndex3;
                }
                return retVal;
            }
            return false;
        }

        /// <summary>
        /// Pairs a face with a bounding box and the patch it came from before splitting, so faces
        /// can be grouped by that patch.
        /// </summary>
        private class FaceInfo
        {
            private readonly SurfaceTrimmedPatch _unSplitPatch;

            internal Face Face { get; }
            internal BoundingBox BoundingBox { get; }

            internal FaceInfo(Face face, SurfaceTrimmedPatch patch, BoundingBox bb)
            {
                Face = face;
                _unSplitPatch = patch;
                BoundingBox = bb;
            }

            internal bool BelongsToSameUnSplitPatch(FaceInfo other)
            {
                // A null patch never matches, not even another null, so faces without a source
                // patch are never grouped together.
                return _unSplitPatch !=null && _unSplitPatch == other._unSplitPatch;
            }
        }

        /// <summary>
        /// Plain holder with no logic. Its lists are not initialised here, so they stay null until
        /// a caller assigns them.
        /// </summary>
        private class CurveSplitInterval
        {
            internal Vertex Start {get; set; }
            internal Vertex End { get; set; }

            internal  List<Edge> Edges { get; set; }
            internal  List<VertexReference> VertexReferences{ get; set; }
        }
    }
}
