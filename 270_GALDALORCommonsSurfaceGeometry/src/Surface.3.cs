using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
#pragma warning disable 618

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : ISurface
    {
        /// <summary>
        ///     Create edges on the surface and the intersection curve.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="intersectionFaces"></param>
        /// <param name="splitEdgesDict"></param>
        /// <param name="curvesToUpdate"></param>
        private void CreateEdgesOnNewIntersectionCurve(Curve curve, HashSet<Face> intersectionFaces,
            Dictionary<Edge, List<Edge>> splitEdgesDict, HashSet<CurveReference> curvesToUpdate,
            HashSet<Edge> edgesOnIntersection)
        {
            // Entries come back as tuples of face entry, first edge point and second edge point.
            // The code reads them in the order returned, so that order decides which vertices get
            // joined by new edges.
            var sortedEntries = curve.IntersectionEntries?.GetUniqueEdgePointEntries();
            // An empty or null entry list means the curve never meets a face boundary, so there is
            // nothing to split.
            if (sortedEntries == null || sortedEntries.Count <= 0) return;

            //Get the auto curve
            var curveRef = CurveReferences.FirstOrDefault(cr => cr.Curve == curve);
            // Only curves already registered on this surface can receive edges. Any other curve is
            // skipped without being added to curvesToUpdate.
            if (curveRef == null) return;
            curvesToUpdate.Add(curveRef); // Track which curves have been updated.

            //Identify vertices that already are in place on curve begin and end
            var verticesOnCurveEnds = new HashSet<Vertex>(); 
            // Only edge start vertices are collected. A vertex already found here means the
            // curve's edges are in place, and the splitting below is skipped for it.
            foreach (var curEdge in curveRef.Edges)
            {
                verticesOnCurveEnds.Add(curEdge.Start);
            }


            //Get the vertex on the intersection of the Auto curve. This Vertex will represent the start (Grey edge) for the new edges. 
            VertexReference vertexRefPrev;
            int iEntry;
            // IsFirstCurvePointOnEntryEdge may return false with iEntry >= 0. That happens when
            // the curve only touches the entry's second point, and it falls into the middle branch
            // below.
            if (IsFirstCurvePointOnEntryEdge(curve, sortedEntries, out iEntry) && iEntry >= 0)
            {
                var edgeCurvePointEntry = sortedEntries[iEntry].Item2;
                var curvePoint = new CurvePoint(edgeCurvePointEntry.Point) { Curve = curve };
                // UpdateVertexReference is used here so that a vertex already at this point can be
                // reused rather than duplicated.
                vertexRefPrev = curveRef.UpdateVertexReference(curvePoint);

                // The boundary edge is split and the neighbouring faces are registered only when
                // the vertex is new. Splitting again at an existing vertex would create duplicate
                // edges.
                if (!verticesOnCurveEnds.Contains(vertexRefPrev.Vertex)) //Si Vertex in place, the Edges should already exist
                {
                    SplitIntersectingEdge(splitEdgesDict, curvesToUpdate, edgeCurvePointEntry, vertexRefPrev);
                    if (edgeCurvePointEntry.HasIntersectingEdges) // Check Intersections
                    {

                        foreach (var face in edgeCurvePointEntry.GetIntersectingEdges.SelectMany(e => e.Faces))
                        {
                            intersectionFaces.Add(face);
                        }

                    }
                }
            }
            else if (iEntry >= 0)
            {
                // The entry was matched through its second point, so the walk starts from the
                // curve's own first point and not from a boundary point.
                vertexRefPrev = curveRef.UpdateVertexReference(curve.CurvePoints[0]); //Create vertex on Fixed point
            }
            else // No intersection with the selected face, so start from zero
            {
                vertexRefPrev = curveRef.UpdateVertexReference(curve.CurvePoints[0]); //Create vertex on Fixed point
                // With no matching entry, the walk starts at the first entry, anchored at the
                // curve's first point.
                iEntry = 0;
            }
            // Iterate through IntersectionEntries and check whether there are other intersections the Auto curve. Create edges and missing vertices. 
            for (var iList = iEntry; iList < sortedEntries.Count; iList++)
            {
                var item = sortedEntries[iList];
                // Entries may belong to faces of other surfaces, because the intersection data can
                // be shared between surfaces. Only this surface's faces get edges here.
                if (item.Item1.Face.Surface != this) continue;
                var edgeCurvePointEntry = item.Item3;

                // A crossing is used only if it lies on the curve and is not the curve start. An
                // edge from the start vertex to itself would be degenerate.
                if (curve.IsPointInCurvePoints(edgeCurvePointEntry.Point3D) &&
                    edgeCurvePointEntry.Point.DistanceToSquared(curve.CurvePoints.First()) > Tolerance.SnapSquared)
                {
                    var curvePoint = new CurvePoint(edgeCurvePointEntry.Point) { Curve = curve };
                    var vertexRef = curveRef.UpdateVertexReference(curvePoint);

                    // This check looks at the previous vertex, not the new one. A segment that
                    // starts at a vertex already present at the curve's ends gets no new edge and
                    // no split.
                    if (!verticesOnCurveEnds.Contains(vertexRefPrev.Vertex)) //Si Vertex in place, the Edges should already exist
                    {
                        SplitIntersectingEdge(splitEdgesDict, curvesToUpdate, edgeCurvePointEntry, vertexRef);

                        //Register intersection faces
                        if (edgeCurvePointEntry.HasIntersectingEdges) // Check Intersections
                        {
                            foreach (var face in edgeCurvePointEntry.GetIntersectingEdges.SelectMany(e => e.Faces))
                            {
                                intersectionFaces.Add(face);
                            }
                        }

                        // CreateEdge may return null, for example when both ends are the same
                        // vertex. A null result is skipped but the walk continues.
                        var newEdge = curveRef.CreateEdge(vertexRefPrev.Vertex, vertexRef.Vertex);
                        if (newEdge != null)
                        {
                            edgesOnIntersection.Add(newEdge);
                        }
                        // The face the segment crosses is always marked for rebuilding when an
                        // edge was attempted.
                        intersectionFaces.Add(item.Item1.Face);
                    }

                    // This compares against the current crossing point, so the loop stops once the
                    // curve's end coincides with the crossing it just reached.
                    if (curve.CurvePoints.Last().DistanceToSquared(edgeCurvePointEntry.Point) < Tolerance.SnapSquared)
                        break; //last edge when curve end == intersection
                    // The current crossing becomes the start vertex of the next segment.
                    vertexRefPrev = vertexRef;
                }
                else
                {
                    // A crossing that is not on the curve closes the walk: one last edge runs from
                    // the previous vertex to the curve's end point.
                    var vertexRef = curveRef.UpdateVertexReference(curve.CurvePoints.Last());
                    var newEdge = curveRef.CreateEdge(vertexRefPrev.Vertex, vertexRef.Vertex);
                    // If the closing edge can't be created, the method leaves the loop early and
                    // ends.
                    if (newEdge == null) break;
                    edgesOnIntersection.Add(newEdge);
                    return; //last edge when edge begin == intersection
                }
            }
        }

        /// <summary>
        /// Splits the single boundary edge hit at this point. Points where zero or several edges
        /// meet are left alone, because which edge to split would be ambiguous.
        /// </summary>
        private void SplitIntersectingEdge(Dictionary<Edge, List<Edge>> splitEdgesDict, ICollection<CurveReference> curvesToUpdate, EdgeCurvePointEntry edgePoint, VertexReference vRefPrev)
        {
            Edge edge;
            if (edgePoint.HasIntersectingEdges && edgePoint.GetIntersectingEdges.Count == 1)
            {
                edge = edgePoint.GetIntersectingEdges.First();
            }
            else
            {
                return;
            }

            var intersectingRef = edge.CurveReference;
            if (intersectingRef == null) return;

            // The new vertex on the crossed curve is tied to vRefPrev.Vertex, so both curves share
            // one vertex at the crossing.
            var vRef = intersectingRef.UpdateVertexReference(edgePoint.Point, vRefPrev.Vertex, true);
            if (!curvesToUpdate.Contains(intersectingRef))
            {
                curvesToUpdate.Add(intersectingRef);
            }

            //Check if there are split edges already registered, and create nes Edges
            if (splitEdgesDict.ContainsKey(edge))
            {
                var oldEdges = new List<Edge>();
                var newEdges = new List<Edge>();

                // Each piece is tried in turn. Only the piece that actually contains the point
                // returns a result, and the others return null.
                foreach (var existEdge in splitEdgesDict[edge])
                {
                    var edgeResults = SplitIntersectingEdge(vRef, intersectingRef, existEdge);
                    if (edgeResults == null) continue;
                    oldEdges.Add(existEdge);
                    newEdges.Add(edgeResults.Item1);
                    newEdges.Add(edgeResults.Item2);
                }

                // Removals and inserts are collected first and applied after the loop, because the
                // list being iterated must not be changed while it is read.
                foreach (var edgeToRemove in oldEdges)
                {
                    splitEdgesDict[edge].Remove(edgeToRemove);
                }

                foreach (var edgeToInsert in newEdges)
                {
                    splitEdgesDict[edge].Add(edgeToInsert);
                }
            }
            else // Split first Edge
            {
                var edgeResults = SplitIntersectingEdge(vRef, intersectingRef, edge);
                if (edgeResults != null)
                {
                    // The map is keyed by the original edge, and its value always holds the
                    // current pieces that replace it.
                    splitEdgesDict.Add(edge, new List<Edge> { edgeResults.Item1, edgeResults.Item2 });
                }
            }
        }

        /// <summary>
        /// Replaces oldEdge with two edges meeting at newVRef. It returns null when no split is
        /// needed, and oldEdge is left untouched in that case.
        /// </summary>
        private Tuple<Edge, Edge> SplitIntersectingEdge(VertexReference newVRef, CurveReference intersectingCRef,
            Edge oldEdge)
        {
            if (!oldEdge.ShouldVertexReferenceSplitEdge(newVRef)) return null; // there is no need for splitting
            // A vertex that already sits on an end of the edge would produce a zero-length piece.
            if (newVRef.Vertex == oldEdge.Start || newVRef.Vertex == oldEdge.End) return null; // no need to split since one of them is already the new vref

            var newEdge1 = CreateEdge();
            newEdge1.SetStart(oldEdge.Start, oldEdge.CurveReference);
            newEdge1.SetEnd(newVRef.Vertex);

            var newEdge2 = CreateEdge();
            // Only the second piece inherits the last-in-loop flag, because it ends where the old
            // edge ended.
            newEdge2.IsLastEdgeInLoop = oldEdge.IsLastEdgeInLoop;

            newEdge2.SetStart(newVRef.Vertex);
            newEdge2.SetEnd(oldEdge.End, oldEdge.CurveReference);

            // Both new edges go in at the old edge's position, so the curve's edge order stays
            // continuous.
            var oldEdgeIndex = intersectingCRef.Edges.IndexOf(oldEdge); // get index of old edge and replace with both new edges
            if (oldEdgeIndex >= 0)
            {
                // insert the new edges in the intersectingCurveRef
                intersectingCRef.Edges.Insert(oldEdgeIndex, newEdge2);
                // Inserting the second piece first and then the first piece at the same index
                // gives the order newEdge1, newEdge2.
                intersectingCRef.Edges.Insert(oldEdgeIndex, newEdge1);
            }
            else
            {
                LogService.Error("Split of intersecting Edge failed:  oldEdge index not found for edge: " + oldEdge.Name +
                        " in GALDALOR.Commons.SurfaceGeometry.Surface.SplitIntersectingEdge", false, true);
                // In this fallback the pieces are appended as newEdge2 then newEdge1, which is the
                // reverse of the normal order.
                intersectingCRef.Edges.Add(newEdge2);
                intersectingCRef.Edges.Add(newEdge1);
            }

            newEdge1.CurveReference = intersectingCRef;
            newEdge2.CurveReference = intersectingCRef;

            // This runs after the new edges are in place. It detaches the old edge from its curve,
            // from the surface and from both vertices.
            RemoveEdgeFromCurveAndSurface(oldEdge);

            return new Tuple<Edge, Edge>(newEdge1, newEdge2);
        }

        /// <summary>
        /// Null-tolerant. Start, End and CurveReference may each be missing.
        /// </summary>
        internal void RemoveEdgeFromCurveAndSurface(Edge oldEdge)
        {
            if (oldEdge == null) return;
            oldEdge.CurveReference?.Edges.Remove(oldEdge);
            Edges.Remove(oldEdge);
            oldEdge.Start?.RemoveEdge(oldEdge);
            oldEdge.End?.RemoveEdge(oldEdge);
        }

        /// <summary>
        /// Finds the entry where the walk should begin. It returns true when the curve's first
        /// point lies on that entry's boundary, and false when the entry is only touched through
        /// its second point.
        /// </summary>
        private bool IsFirstCurvePointOnEntryEdge(Curve curve,
            List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>> entries, out int iEntry)
        {
            iEntry = -1;

            // A curve needs at least two points, otherwise it has no first-to-last direction.
            if (curve.CurvePoints.Count < 2) return false;
            for (var i = 0; i < entries.Count; i++)
            {
                var entry = entries[i];
                if (entry.Item1.Face.Surface != this) continue;
                if (entry.Item2.Point.DistanceToSquared(curve.CurvePoints.First()) < Tolerance.SnapSquared)
                {
                    iEntry = i;
                    return true;
                }

                // check if the psition of the curvepoint is at the edge of the panel
                if (entry.Item3.Point.DistanceToSquared(curve.CurvePoints.First()) < Tolerance.SnapSquared && i != entries.Count - 1)
                {
                    // A start at the second point of entry i belongs to the following entry, which
                    // is why the index is i + 1.
                    iEntry = i + 1; //Jump to Item 1
                    return true;
                }

                if (curve.IsPointInCurvePoints(entry.Item2.Point3D))  //Find the right entry to calculate the panel intersection (Red edge)
                {
                    iEntry = i;
                    return true;
                }

                if (curve.IsPointInCurvePoints(entry.Item3.Point3D))  //Find the right entry to calculate the panel intersection (Red edge)
                {
                    iEntry = i;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds each old face in place, with every edge replaced by its split pieces. Faces
        /// that still hold edges of removed curves are moved onto the matching new edge.
        /// </summary>
        private void UpdateFacesAfterEvaluatingSplit(IEnumerable<Face> oldFaces, IReadOnlyDictionary<Edge, List<Edge>> newEdges, Dictionary<Edge, List<Edge>> edgesOnRemovedCurves)
        {
            foreach (var oldFace in oldFaces)
            {
                //Update faces with new edges
                var newFace = new Face();
                foreach (var edge in oldFace.Edges)
                {
                    if (newEdges.ContainsKey(edge))
                    {
                        foreach (var newEdge in newEdges[edge])
                        {
                            // Split pieces can repeat across old edges, so duplicates are filtered
                            // out to keep each edge once.
                            if (!newFace.Edges.Contains(newEdge)) newFace.Edges.Add(newEdge);
                        }
                    }
                    else
                    {
                        if (!newFace.Edges.Contains(edge)) newFace.Edges.Add(edge);
                    }
                }

                // The face is detached from all old edges before the rebuilt edge list is added
                // back.
                foreach (var edge in oldFace.Edges)
                {
                    edge.RemoveFace(oldFace);
                }
                oldFace.Edges.Clear();

                //Assign edges to faces based on the edges of the curve and of the old face
                foreach (var newEdge in newFace.Edges)
                {

                    if (edgesOnRemovedCurves.ContainsKey(newEdge))
                    {
                        foreach (var removedCurveEdges in edgesOnRemovedCurves[newEdge])
                        {
                            // ToList is needed because RemoveFace changes the Faces collection
                            // during the loop.
                            foreach (var removedEdgeFace in removedCurveEdges.Faces.ToList())
                            {
                                // this edge is on the removed curve and the face is not the old face
                                if (removedEdgeFace != oldFace)
                                {
                                    removedCurveEdges.RemoveFace(removedEdgeFace);
                                    removedEdgeFace.Edges.Remove(removedCurveEdges);
                                    // The neighbouring face takes the surviving edge in place of
                                    // the removed curve's edge, and the removed edge is dropped
                                    // from the surface and from its vertices.
                                    removedEdgeFace.AddEdge(newEdge);
                                    Edges.Remove(removedCurveEdges);
                                    removedCurveEdges.Start.RemoveEdge(removedCurveEdges);
                                    removedCurveEdges.End.RemoveEdge(removedCurveEdges);
                                }
                            }
                        }
                    }
                    oldFace.AddEdge(newEdge);
                }
            }
        }


        /// <summary>
        /// Walks the sorted boundary of each split face and cuts it into sub-faces along the
        /// intersection edges. Internal boundaries that no sub-face contains are returned.
        /// </summary>
        private IEnumerable<Face> SplitFacesAfterEvaluatingSplit(IEnumerable<Face> oldFaces, IReadOnlyDictionary<Edge, List<Edge>> newEdges, ICollection<Edge> edgesOnIntersection, out List<CurveReference> unhandledInternalBoundaries)
        {
            unhandledInternalBoundaries = new List<CurveReference>();
            var newFaces = new List<Face>();
            foreach (var oldFace in oldFaces)
            {
                var currentFaces = new List<Face>();

                //Update faces with new edges
                var newFace = new Face();
                foreach (var edge in oldFace.Edges)
                {
                    if (newEdges.TryGetValue(edge, out var allEdges))
                    {
                        foreach (var newEdge in allEdges)
                        {
                            if (!newFace.Edges.Contains(newEdge)) newFace.Edges.Add(newEdge);
                        }
                    }
                    else
                    {
                        if (!newFace.Edges.Contains(edge)) newFace.Edges.Add(edge);
                    }
                }

                // The old face is detached and removed from the surface before the sub-faces are
                // built from its edges.
                CleanupEdgesOnOldFace(oldFace);

                //Assign edges to faces based on the edges of the curve and of the old face
                var sortedEdges = newFace.GetEdgesSorted();
                var iEdge = 0;
                var usedEdges = new List<Edge>();

                // Assumes the rebuilt face has at least one edge. An empty sorted list would throw
                // here.
                var nextIntersectionEdge = sortedEdges[iEdge];
                var currentFace = CreateFace(oldFace.Name);
                currentFace.SetFaceAsSubPartOfLargerFace(oldFace);
                currentFaces.Add(currentFace);

                // The loop ends only when every sorted boundary edge has been assigned to some
                // sub-face.
                while (usedEdges.Count != sortedEdges.Count)
                {
                    // IncrementIndex is used to move around the loop past the last edge, back to
                    // the start.
                    iEdge = ListExtensionsNEO.IncrementIndex(sortedEdges, iEdge);
                    var nextEdge = sortedEdges[iEdge]; // get the edge after current edge
                    if (usedEdges.Contains(nextIntersectionEdge)) // this edge is already added, and we should add all up until we see another new edge
                    {
                        // Coming back to the first edge of the current face means that loop is
                        // closed, so a new sub-face is started.
                        if (currentFace.Edges.Count > 0 && nextIntersectionEdge == currentFace.Edges[0])
                        {
                            //remove edge from face and start with a new one (Bypass the intersection edge)
                            currentFace = CreateFace();
                            currentFace.SetFaceAsSubPartOfLargerFace(oldFace);
                            currentFaces.Add(currentFace);
                        }

                        nextIntersectionEdge = nextEdge; //Find the next intersection edge
                    }
                    else
                    {
                        currentFace.AddEdge(nextIntersectionEdge); //add edge to valid path in currently evaluated face
                        usedEdges.Add(nextIntersectionEdge); //add as processed
                        // The vertex where this edge meets the next one is where an intersection
                        // edge can branch off into the face interior.
                        var commonVertex = nextIntersectionEdge.GetCommonVertex(nextEdge);
                        var intersectionEdges =
                            commonVertex?.Edges.Where(edgesOnIntersection.Contains).ToList();


                        if (intersectionEdges != null && intersectionEdges.Any())
                        {
                            foreach (var intersectionEdge in intersectionEdges)
                            {
                                var visitedEdges = new List<Edge> { intersectionEdge };
                                var nextMultiEdge = intersectionEdge.GetOtherVertex(commonVertex);
                                var nextIntersectionEdgeI = intersectionEdge;
                                // A vertex with exactly two edges is a simple pass-through, so the
                                // chain of intersection edges is followed until it reaches a
                                // branch or the boundary.
                                while (nextMultiEdge.Edges.Count == 2)
                                {
                                    nextIntersectionEdgeI =
                                        nextMultiEdge.Edges.First(e =>
                                            e != nextIntersectionEdgeI);
                                    if (edgesOnIntersection.Contains(nextIntersectionEdgeI))
                                    {
                                        visitedEdges.Add(nextIntersectionEdgeI);
                                    }

                                    nextMultiEdge = nextIntersectionEdgeI.GetOtherVertex(nextMultiEdge);

                                }

                                // The boundary is rejoined where the chain ends, and the walk
                                // continues from that position.
                                var iMaxIntersectionEdge = GetMaxIndexInEdgeListAtVertex(nextMultiEdge, sortedEdges);

                                // A result of -1 means the chain ends off the boundary. The next
                                // intersection edge at the vertex is tried instead.
                                if (iMaxIntersectionEdge >= 0)
                                {
                                    iEdge = iMaxIntersectionEdge;
                                    nextIntersectionEdge = sortedEdges[iEdge];
                                    foreach (var visitedEdge in visitedEdges)
                                    {
                                        currentFace.AddEdge(visitedEdge);
                                    }

                                    break;
                                }
                                nextIntersectionEdge = nextEdge;
                            }
                        }
                        else
                        {
                            nextIntersectionEdge = nextEdge;
                        }
                    }
                }

                newFaces.AddRange(currentFaces);
                //Treat all internal boundaries on oldFace that is unhandled.
                var unhandledIBsOldFace = TreatInternalBoundariesOnOldFaceAfterSplit(oldFace, currentFaces);
                unhandledInternalBoundaries.AddRange(unhandledIBsOldFace);
            }

            return newFaces;
        }

        /// <summary>
        /// Add every internal boundary on oldFace to the new face with the biggest bounding box incuding it.
        /// </summary>
        /// <param name="oldFace"></param>
        /// <param name="newFaces"></param>
        /// <returns></returns>
        private static IEnumerable<CurveReference> TreatInternalBoundariesOnOldFaceAfterSplit(Face oldFace, List<Face> newFaces)
        {
            // Null inputs yield an empty list, which the caller can append to without a check.
            if (oldFace == null || newFaces == null) return new List<CurveReference>();
            var unhandledCurves = oldFace.InternalBoundaries.ToList();

            foreach (var iBoundary in oldFace.InternalBoundaries)
            {
                foreach (var newFace in newFaces)
                {
                    // The iBoundary only can belong to one new face
                    if (newFace.BoundingBox.IncludesGentle(iBoundary.Curve.BoundingBox, 0.1))
                    {
                        newFace.InternalBoundaries.Add(iBoundary);
                        unhandledCurves.Remove(iBoundary);
                        break;
                    }
                }
            }

            return unhandledCurves;
        }

        /// <summary>
        /// Deletes an individual face with edges if they are not connected to any other faces
        /// </summary>
        public void DeleteFace(Face face)
        {
            CleanupEdgesOnOldFace(face);
        }

        internal void CleanupEdgesOnOldFace(Face oldFace)
        {
            // Edges keep existing on the surface. Only their link to this face is removed.
            foreach (var edge in oldFace.Edges)
            {
                edge.RemoveFace(oldFace);
            }

            Faces.Remove(oldFace);
        }

        /// <summary>
        ///     Find the index of edge that is last for the given vertex
        /// </summary>
        /// <param name="v"></param>
        /// <param name="sortedEdges"></param>
        /// <returns></returns>
        private static int GetMaxIndexInEdgeListAtVertex(Vertex v, List<Edge> sortedEdges)
        {
            // Returns -1 when no edge at the vertex lies on the boundary.
            var iMax = -1;
            foreach (var edge in v.Edges)
            {
                for (var i = 0; i < sortedEdges.Count; i++)
                {
                    if (sortedEdges[i] != edge) continue;
                    // When two boundary edges at the vertex are adjacent, the later one in loop
                    // order is returned, and the wrap-around is handled by IncrementIndex. Example
                    // with 5 edges: indices 4 and 0 at the vertex return 0.
                    if (iMax >= 0 && i == ListExtensionsNEO.IncrementIndex(sortedEdges, iMax)) return i;   //Vertex is attachen on two edges, where the second ([i]) is before the first ([iMax])
                    if (iMax >= 0 && i == ListExtensionsNEO.DecrementIndex(sortedEdges, iMax)) return iMax;
                    iMax = i;
                }
            }
            return iMax;
        }

        /// <summary>
        /// Prepares the surface for new edges
        /// </summary>
        protected virtual void PrepareAfterEvaluatingSplitsCombined(List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesListList, bool splitOldFaces = true)
        {
            // The combined surface is built again from scratch out of its parts' produced
            // surfaces.
            Vertices.Clear();
            Faces.Clear();
            Edges.Clear();

            foreach (var transSurface in SurfacesToCombine)
            {
                // Each part is prepared before any part is merged in, so that all the parts are
                // split first.
                transSurface.ProducedSurface?.PrepareAfterEvaluatingSplits(curvesListList, true);
            }

            foreach (var transSurface in SurfacesToCombine)
            {
                if (transSurface.ProducedSurface != null)
                {
                    AddCurvesFacesAndEdgesToCombinedSurface(transSurface.ProducedSurface);
                }
            }
        }

        //Surface Split:
        //- Evaluate the intersection point between the boundary and the intersection curve. Open new curves
        //- In turn, every intersection point between the opened curves
        //      are resolved to create a closed loop that can produce a face
        //- In case of multiple intersections at a point, register the edges at the point
        //      to later define the path into each individual face
        //- Types of split curves: Open, Touching Boundary(can be resolved to an open), Closed, Closed w. opening, Closed internal, Touching internal boundary (Not evaluated)

        //Edge splitting
        //- Update the geometry with new nodes, edges and faces. 
        //- Create new edges from opened curve
        //- Split faces that are cut twice or more
        //- Create new faces for all other cuts
        public List<Curve> EvaluateSplit(ListListFaceIntersectEntry splitCurves, out List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, EvaluateSurfaceSplitOptions options = null)
        {
            return EvaluateSplit(splitCurves.Select(entries => new Tuple<Curve, bool>(entries.Curve, false)).ToList(),
                out curvesAddedAndRemoved, options);
        }

        public List<Curve> EvaluateSplit(Curve splitCurve, out List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, EvaluateSurfaceSplitOptions options = null)
        {
            return EvaluateSplit(new List<Tuple<Curve, bool>>{new Tuple<Curve, bool>(splitCurve, false)}, out curvesAddedAndRemoved, options);
        }

        public List<Curve> EvaluateSplit(List<Curve> splitCurves, out List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, EvaluateSurfaceSplitOptions options = null)
        {
            return EvaluateSplit(splitCurves.Select(c => new Tuple < Curve, bool > (c, false)).ToList(), out curvesAddedAndRemoved, options);
        }

        public virtual List<Curve> EvaluateSplit(List<Tuple<Curve, bool>> splitCurves, out List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, EvaluateSurfaceSplitOptions options = null)
        {
            // Each call gets its own options when none are passed, so defaults are never shared
            // between callers.
            options ??= new EvaluateSurfaceSplitOptions();
            curvesAddedAndRemoved = new List<SurfaceEvaluateSplit_CurvesAddedAndRemoved>();

            if (splitCurves == null || splitCurves.Count == 0)
            {
                // An empty input returns null, not an empty list. Callers must check for it.
                return null;
            }

            //Step 0: Find all closed curves and split them in two so that we have to find no more than one intersection per curve
            if (options.SplitClosedCurves)
            {
                // This runs before any curve is evaluated, so that every curve meets a boundary at
                // most once.
                SplitClosedCurves();
            }

            //List of curved created from each curve. Saved as a dictionary to only do this once for each curve. Multiple surfaces can have the same Split curve.
            var newCurvesFromSplitCurveDict = new Dictionary<Curve, List<Curve>>();
            
            //Create list of curves for edges that are on the intersection
            var edgesOnIntersection = new HashSet<Curve>(splitCurves.Select(c => c.Item1));
            List<Curve> allCurvesCreated = new List<Curve>();

            //Iterate through SplitCurves
            foreach(var splitCurveTuple in splitCurves)
            {
                //Check that split Curve is valid
                if (splitCurveTuple.Item1.CurvePoints.Count < 2 ||
                    !IsIntersectionCurveValid(options.StartPoint, options.EndPoint, splitCurveTuple.Item1))
                {
                    continue;
                }

                if (splitCurveTuple.Item1.Segments.Count <= 0)
                {
                    splitCurveTuple.Item1.CreateCurveSegments(); // Must always create curve segments for split curves.
                }

                //If the surface is a sub-part of a combined surface, evaluate special splits
                if (options.ClickStartPoint != null && options.ClickEndPoint != null)
                {
                    // The curve is cut at the click points. The selected part is evaluated first,
                    // and the other parts are evaluated only when the whole curve is in use.
                    Curve curveWithSelectedPoints = SplitCurveAtClickPoints(splitCurveTuple.Item1, options.ClickStartPoint, options.ClickEndPoint, out var notSelectedCurveList);
                    if (curveWithSelectedPoints != null)
                    {
                        //Evaluate valid splitCurve
                        var newCurvesAndRef = EvaluateSplitCurve(new Tuple<Curve, bool>(curveWithSelectedPoints, false), newCurvesFromSplitCurveDict,
                            edgesOnIntersection, out var faceIDAciton, out var containsCurvesNotOnIntersection,
                            out var oldCurves, options);
                        allCurvesCreated.AddRange(newCurvesAndRef);
                        //Save data for later check
                        var newCurveSplitCurvePairsFinalCurve =
                            new List<Tuple<Curve, Curve>>();
                        newCurveSplitCurvePairsFinalCurve.AddRange(newCurvesAndRef.Select(c => new Tuple<Curve, Curve>(c, splitCurveTuple.Item1)));
                        List<Tuple<Curve, Curve>> newCurveSplitCurvePairsFaceIA = null;
                        if (faceIDAciton != null)
                        {
                            newCurveSplitCurvePairsFaceIA = new List<Tuple<Curve, Curve>>();
                            newCurveSplitCurvePairsFaceIA.AddRange(faceIDAciton.Select(c => new Tuple<Curve, Curve>(c, null)));
                        }
                        InsertOldAndNewCurvesInList(curvesAddedAndRemoved, oldCurves,
                            newCurveSplitCurvePairsFinalCurve, newCurveSplitCurvePairsFaceIA, curveWithSelectedPoints);


                        // The other parts are skipped when the selected part leaves some of its
                        // edges off the intersection, or when nothing else remained.
                        if (containsCurvesNotOnIntersection || notSelectedCurveList == null)
                        {
                            continue; //There is a part of the curve that wont be included, need to not select outside of desired direction
                        }

                        // Add the original curve, since the remaining parts of the curve still are part of the intersection
                        edgesOnIntersection.Add(curveWithSelectedPoints);
                        foreach (var notSelectedCurve in notSelectedCurveList)
                        {
                            //Evaluate change of direction to allow for a region to be chosen
                            newCurvesAndRef = EvaluateSplitCurve(new Tuple<Curve, bool>(notSelectedCurve, false), newCurvesFromSplitCurveDict,
                                edgesOnIntersection, out var faceIAction, out _, out oldCurves, options);
                            newCurveSplitCurvePairsFinalCurve =
                                new List<Tuple<Curve, Curve>>();
                            newCurveSplitCurvePairsFinalCurve.AddRange(newCurvesAndRef.Select(c => new Tuple<Curve, Curve>(c, splitCurveTuple.Item1)));
                            newCurveSplitCurvePairsFaceIA = null;
                            if (faceIAction != null)
                            {
                                newCurveSplitCurvePairsFaceIA = new List<Tuple<Curve, Curve>>();
                                newCurveSplitCurvePairsFaceIA.AddRange(faceIAction.Select(c => new Tuple<Curve, Curve>(c, null)));
                            }
                            InsertOldAndNewCurvesInList(curvesAddedAndRemoved, oldCurves,
                                newCurveSplitCurvePairsFinalCurve, newCurveSplitCurvePairsFaceIA, notSelectedCurve);
                        }
                    }
                    else
                    {
                        //If this is no combined surface, evaluate normal
                        var newCurvesAndRef = EvaluateSplitCurve(splitCurveTuple, newCurvesFromSplitCurveDict, edgesOnIntersection,
                            out var faceIDAction, out _, out var oldCurves2,
                            options);//Evaluate valid splitCurve
                        allCurvesCreated.AddRange(newCurvesAndRef);
                        //Save data for later check
                        var newCurveSplitCurvePairsFinalCurve =
                            new List<Tuple<Curve, Curve>>();
                        newCurveSplitCurvePairsFinalCurve.AddRange(newCurvesAndRef.Select(c => new Tuple<Curve, Curve>(c, splitCurveTuple.Item1)));
                        List<Tuple<Curve, Curve>> newCurveSplitCurvePairsFaceIA = null;
                        if (faceIDAction != null)
                        {
                            newCurveSplitCurvePairsFaceIA = new List<Tuple<Curve, Curve>>();
                            newCurveSplitCurvePairsFaceIA.AddRange(faceIDAction.Select(c => new Tuple<Curve, Curve>(c, null)));
                        }
                        InsertOldAndNewCurvesInList(curvesAddedAndRemoved, oldCurves2,
                            newCurveSplitCurvePairsFinalCurve, newCurveSplitCurvePairsFaceIA, splitCurveTuple.Item1);
                    }
                }
                else
                {
                    //If this is no combined surface, evaluate normal
                    var newCurvesAndRef = EvaluateSplitCurve(splitCurveTuple, newCurvesFromSplitCurveDict, edgesOnIntersection,
                        out var faceIDAction, out _, out var oldCurves, options);//Evaluate valid splitCurve
                    allCurvesCreated.AddRange(newCurvesAndRef);
                    //Save data for later check
                    var newCurveSplitCurvePairsFinalCurve =
                        new List<Tuple<Curve, Curve>>();
                    newCurveSplitCurvePairsFinalCurve.AddRange(newCurvesAndRef.Select(c => new Tuple<Curve, Curve>(c, splitCurveTuple.Item1)));
                    List<Tuple<Curve, Curve>> newCurveSplitCurvePairsFaceIA = null;
                    if (faceIDAction != null)
                    {
                        newCurveSplitCurvePairsFaceIA = new List<Tuple<Curve, Curve>>();
                        newCurveSplitCurvePairsFaceIA.AddRange(faceIDAction.Select(c => new Tuple<Curve, Curve>(c, null)));
                    }
                    InsertOldAndNewCurvesInList(curvesAddedAndRemoved, oldCurves,
                        newCurveSplitCurvePairsFinalCurve, newCurveSplitCurvePairsFaceIA, splitCurveTuple.Item1);
                }
            }

            // Created curves share the flag. One true value sets it on all of them, so their
            // vertex placement stays consistent.
            if (allCurvesCreated.Any(c => c.DoInsertVertexAtEachSegmentChange))
            {
                //If one in the group of all created curves has this bool, then they should all have it!
                foreach (var resultCurve in allCurvesCreated)
                {
                    resultCurve.DoInsertVertexAtEachSegmentChange = true;
                }
            }

            return allCurvesCreated;
        }

        private static void InsertOldAndNewCurvesInList(
            List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, List<CurveReference> oldCurves,
            List<Tuple<Curve, Curve>> curvesOnIntersection,
            List<Tuple<Curve, Curve>> otherSplitCurves, Curve splitCurve = null)
        {
            // A split that removed no curve is still recorded once, with a null old curve.
            if (oldCurves.Count == 0)
            {
                InsertOldAndNewCurvesInList(curvesAddedAndRemoved, (CurveReference)null, curvesOnIntersection, otherSplitCurves, splitCurve);
            }

            foreach (var curve in oldCurves)
                InsertOldAndNewCurvesInList(curvesAddedAndRemoved, curve, curvesOnIntersection, otherSplitCurves, splitCurve);
        }
    }
}
