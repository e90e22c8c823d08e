/*
 * Moves repaired topology from the tolerant copy surface back into the main surface.
 * CollectVertexCandidates copies into _tolerantSurfaceCopy the curves that have loose or
 * over-coupled edges or sit at broken face chains, and fills the maps between copies and originals
 * (_originalCurveReferenceMap, _copyFacesMap, _originalFacesMap, _facesAndCurves). It also marks
 * border curves and records in _connectedNotEvaluatedVRefs which original vertex references meet
 * copied ones. TransferTopologyFromCopiedSurface reads those maps, so it must run after the
 * collection step. It replaces the original curves with the copied ones, hands copied edges to the
 * original faces, moves the connected references and re-evaluates the affected curves through
 * UpdateAdjustedCurvesAndEdges.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class NurbsSurfaceHelper
    {
        /// <summary> Re-evaluates the vertex references on the adjusted curves and sets the ends of their edges again.
        /// An edge end on a TVertex listed in separatedVertices is replaced by the Vertex paired with it.</summary>
        private void UpdateAdjustedCurvesAndEdges(HashSet<CurveReference> adjustedCurves, List<Tuple<TVertex, Vertex>> separatedVertices)
        {
            // Create curve segments before the vertex reference points are evaluated on the curves.
            Parallel.ForEach(adjustedCurves, new SurfaceGeometryParallelOptions(Environment.ProcessorCount), c => { c.Curve.CreateCurveSegments(); });
            // Each adjusted curve is handled in turn: its vertex references are projected back
            // onto it, then every edge end is set again against that curve.
            foreach (var adjustedCurve in adjustedCurves)
            {
                foreach (var vertexReference in adjustedCurve.VertexReferences)
                {
                    // A reference whose point does not lie on the curve within Tolerance.Snap
                    // keeps its previous T, IndexSegment and Index values.
                    if (adjustedCurve.Curve.ICurvePointOnCurve(vertexReference.Point, out double t, out int curveIndex,
                            out int iSegment, Tolerance.Snap))
                    {
                        // All three values come from the same projection, so the segment index,
                        // the parameter and the curve index always describe the same location.
                        vertexReference.IndexSegment = iSegment;
                        vertexReference.T = t;
                        vertexReference.Index = curveIndex;
                    }
                }
                foreach (var edge in adjustedCurve.Edges)
                {
                    var vertex = edge.Start;
                    // FirstOrDefault only tests whether the TVertex is listed, and First then
                    // searches again for the paired Vertex. With the empty list passed from
                    // TransferTopologyFromCopiedSurface, every end takes the else branch.
                    if (vertex is TVertex eTV && separatedVertices.FirstOrDefault(tuple => tuple.Item1 == eTV) != null)
                    {
                        edge.SetStart(separatedVertices.First(tuple => tuple.Item1 == eTV).Item2, adjustedCurve);
                    }
                    else
                    {
                        // The unchanged start vertex is passed back together with adjustedCurve,
                        // so the end is set again against the curve whose vertex references were
                        // just re-evaluated.
                        edge.SetStart(edge.Start, adjustedCurve);
                    }
                    // The end vertex gets the same test and replacement as the start.
                    vertex = edge.End;
                    if (vertex is TVertex evTV && separatedVertices.FirstOrDefault(tuple => tuple.Item1 == evTV) != null)
                    {
                        edge.SetEnd(separatedVertices.First(tuple => tuple.Item1 == evTV).Item2, adjustedCurve);
                    }
                    else
                    {
                        edge.SetEnd(edge.End, adjustedCurve);
                    }
                    // Runs only after both ends of the edge have been set again.
                    edge.SetCurveSegmentsOnEdgeOpenedFromFile();
                }
            }
        }
        /// <summary>
        /// Removes edges of a TVertex whose other vertex is connected to the TVertex through its tolerant vertex, and sets the remaining edges on those vertices again.
        /// </summary>
        private void CleanUpTVertices()
        {
            // Every vertex of the surface is visited, and null slots are skipped.
            foreach (var surfaceVertex in _surface.Vertices)
            {
                if (surfaceVertex == null)
                    continue;
                // Only TVertex instances are examined; all other vertices are left untouched.
                if (surfaceVertex is TVertex tv)
                {
                    //check if any edgeReference that are connected to tv in fact are connected to another TVertex
                    foreach (var edgeRef in tv.Edges.ToList())
                    {
                        // && binds tighter than ||, so this reads: the start is not tv and has tv
                        // as its tolerant vertex, or the end is not tv and has tv as its tolerant
                        // vertex. Example: an edge in tv.Edges running from vertex A to vertex B,
                        // where A.TolerantVertex == tv, qualifies through its start. tv.Edges is
                        // iterated from a ToList copy because the removal below changes it.
                        if (edgeRef.Start != tv && edgeRef.Start.TolerantVertex == tv ||
                            edgeRef.End != tv && edgeRef.End.TolerantVertex == tv)
                        {
                            //remove edges
                            foreach (var edgeFace in edgeRef.Faces.ToList())
                            {
                                // Both sides of the face link are cleared, the face's edge list
                                // and the edge's face list. The faces come from a ToList copy
                                // because RemoveFace changes edgeRef.Faces.
                                edgeFace.Edges.Remove(edgeRef);
                                edgeRef.RemoveFace(edgeFace);
                            }
                            // After the faces are unlinked, the edge is taken off its curve and
                            // the surface.
                            _surface.RemoveEdgeFromCurveAndSurface(edgeRef);

                            // The remaining edges at the start vertex, which is not tv, are set
                            // again with their own vertex and curve reference now that edgeRef is
                            // gone. edgeRef is skipped in case it is still listed there.
                            if (edgeRef.Start != tv)
                            {
                                foreach (var edge in edgeRef.Start.Edges.ToList())
                                {
                                    if (edge == edgeRef)
                                        continue;
                                    // The two checks are independent, so an edge whose start and
                                    // end are both this vertex gets both SetStart and SetEnd.
                                    if (edge.Start == edgeRef.Start)
                                    {
                                        edge.SetStart(edge.Start, edge.CurveReference);
                                    }

                                    if (edge.End == edgeRef.Start)
                                    {
                                        edge.SetEnd(edge.End, edge.CurveReference);
                                    }
                                }
                            }
                            // Does the same for the end vertex when the end is not tv.
                            if (edgeRef.End != tv)
                            {
                                foreach (var edge in edgeRef.End.Edges.ToList())
                                {
                                    if (edge == edgeRef)
                                        continue;
                                    if (edge.Start == edgeRef.End)
                                    {
                                        edge.SetStart(edge.Start, edge.CurveReference);
                                    }

                                    if (edge.End == edgeRef.End)
                                    {
                                        edge.SetEnd(edge.End, edge.CurveReference);
                                    }
                                }
                            }
                            // tv loses all its vertex references as soon as one of its edges
                            // qualifies. The call sits inside the edge loop, so it can run several
                            // times for the same tv.
                            tv.VertexReferences.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the topology of _surface from _tolerantSurfaceCopy in three phases. First, each
        /// copied curve with an original has that original removed and its edges detached from
        /// faces and shared vertex references. Second, copied curves with a two-faced edge move to
        /// _surface, their edges are handed to the original faces and their ends are rebuilt from
        /// captured points. Last, the copy is emptied, adjusted curves are re-evaluated, and loose
        /// or collapsed edges and edgeless faces are removed.
        /// </summary>
        private void TransferTopologyFromCopiedSurface()
        {
            //Transfer new topology to surface
            foreach (var tolerantSurfaceCurveReference in _tolerantSurfaceCopy.CurveReferences)
            {
                // _originalCurveReferenceMap is keyed by the copy and is filled in
                // CopyCurveToUseInSurfaceRepair. Copies without an original take the else branch.
                if (_originalCurveReferenceMap.ContainsKey(tolerantSurfaceCurveReference))
                {
                    var global = _originalCurveReferenceMap[tolerantSurfaceCurveReference];
                    // The original curve leaves the surface first. Its edges then lose their faces
                    // and the vertex references they share with the curve, but the faces
                    // themselves stay.
                    _surface.RemoveCurve(global);
                    //Remove all edges from curve an vertices , but not the faces
                    foreach (var edgeToReplace in global.Edges)
                    {
                        //Remove from faces
                        foreach (var face in edgeToReplace.Faces.ToList())
                        {
                            face.Edges.Remove(edgeToReplace);
                            edgeToReplace.RemoveFace(face);
                        }

                        //remove from start VertexReference
                        var vRef = global.VertexReferences.FirstOrDefault(vr => edgeToReplace.Start.VertexReferences.Contains(vr));

                        if (vRef != null)
                        {
                            //Check if edge is connected to another face<3 (loose edge) that is not to be deleted
                            var faceConnectedToEdgeToReplace = global.Edges.FirstOrDefault(e => e.Faces.Count() == 1 && edgeToReplace.Start.Edges.Contains(e));
                            // If another edge of the same curve has exactly one face and also
                            // meets this start vertex, vRef is set to null. The found reference is
                            // then not passed to the two removal calls below, so they do not
                            // remove it.
                            if (faceConnectedToEdgeToReplace != null && faceConnectedToEdgeToReplace.NumberOfFaces > 0)
                                vRef = null;

                            global.VertexReferences.Remove(vRef);
                            edgeToReplace.Start.DeleteVertexReference(vRef);
                        }

                        //remove from end VertexReference
                        vRef = global.VertexReferences.FirstOrDefault(vr => edgeToReplace.End.VertexReferences.Contains(vr));
                        // Applies the same lookup and one-face check to the edge's end vertex.
                        if (vRef != null)
                        {
                            //Check if edge is connected to another face<3 (loose edge) that is not to be deleted
                            var faceConnectedToEdgeToReplace = global.Edges.FirstOrDefault(e => e.Faces.Count() == 1 && edgeToReplace.End.Edges.Contains(e));
                            if (faceConnectedToEdgeToReplace != null && faceConnectedToEdgeToReplace.NumberOfFaces > 0)
                                vRef = null;

                            global.VertexReferences.Remove(vRef);
                            edgeToReplace.End.DeleteVertexReference(vRef);
                        }
                        //Remove edge entirely if its removed from all faces 
                        if (edgeToReplace.NumberOfFaces == 0)
                        {
                            // The edge is detached from its start and end vertices; its entry in
                            // the curve's edge list is not touched here.
                            edgeToReplace.Start.RemoveEdge(edgeToReplace);
                            edgeToReplace.End.RemoveEdge(edgeToReplace);
                        }
                    }
                }
                else
                {
                    //The curve is not present on the original surface
                    tolerantSurfaceCurveReference.DeleteVertexReferences(true);
                    // A copy with no original loses its references and surface link here. The
                    // second loop still visits it and adds it to _surface if one of its edges has
                    // two faces.
                    tolerantSurfaceCurveReference.Surface = null;
                }
            }
            // Runs between the two loops, after the original edges lost their faces and before
            // copied edges are added, so only edges already on _surface are checked.
            RemoveLooseEdges();
            // Collects the curves whose vertex reference points are moved below, so they can be
            // re-evaluated in one pass at the end.
            var adjustedCurves = new HashSet<CurveReference>();
            foreach (var tolerantSurfaceCurveReference in _tolerantSurfaceCopy.CurveReferences)
            {
                // A copied curve is transferred only when at least one of its edges has exactly
                // two faces. A curve with edges but none with two faces fits neither branch and is
                // only detached at the bottom of the loop.
                if (tolerantSurfaceCurveReference.Edges.Any(e => e.Faces.Count() == 2))
                {
                    //if a curve was not found in the original surface it has to be added
                    _surface.AddCurve(tolerantSurfaceCurveReference);
                    tolerantSurfaceCurveReference.Surface = _surface;

                    var edgeToPointTuples = new Dictionary<Edge, Tuple<CurvePoint, CurvePoint>>();
                    foreach (var edge in tolerantSurfaceCurveReference.Edges)
                    {
                        // Uses the point of the start vertex's reference on this curve if there is
                        // one, otherwise the vertex's own point.
                        var startCurvePoint = edge.Start.TryFindVertexReferenceFromCurveReference(tolerantSurfaceCurveReference)?.Point ?? edge.Start.Point;
                        var endCurvePoint = edge.End.TryFindVertexReferenceFromCurveReference(tolerantSurfaceCurveReference)?.Point ?? edge.End.Point;
                        edgeToPointTuples[edge] = new Tuple<CurvePoint, CurvePoint>(startCurvePoint, endCurvePoint);

                        // For every reference at the start's tolerant vertex that is a key in
                        // _connectedNotEvaluatedVRefs, the connected references from original
                        // curves are moved onto this start point. X, Y and Z are copied into their
                        // existing point objects, and their curves are queued for re-evaluation.
                        if (edgeToPointTuples[edge].Item1 != null)
                        {
                            foreach (var vRef in edge.Start.GetTolerantVertexReferences())
                            {
                                if (_connectedNotEvaluatedVRefs.ContainsKey(vRef))
                                {
                                    foreach (var vertexReferenceInConnection in _connectedNotEvaluatedVRefs[vRef])
                                    {
                                        vertexReferenceInConnection.Point.X = edgeToPointTuples[edge].Item1.X;
                                        vertexReferenceInConnection.Point.Y = edgeToPointTuples[edge].Item1.Y;
                                        vertexReferenceInConnection.Point.Z = edgeToPointTuples[edge].Item1.Z;

                                        adjustedCurves.Add(vertexReferenceInConnection.CurveReference);

                                        // The first edge at the moved reference's vertex that
                                        // still has a face is recorded with its current start and
                                        // end reference points. Its ends are then rebuilt below,
                                        // even though it belongs to another curve.
                                        var newEdge = vertexReferenceInConnection.Vertex.Edges.FirstOrDefault(e => e.Faces.Count() > 0);
                                        if (newEdge != null)
                                        {
                                            edgeToPointTuples[newEdge] = new Tuple<CurvePoint, CurvePoint>(newEdge.GetStartVertexReference()?.Point, newEdge.GetEndVertexReference()?.Point);
                                        }
                                    }
                                }
                            }
                        }
                        // The end point is used in the same way for references at the end's
                        // tolerant vertex.
                        if (edgeToPointTuples[edge].Item2 != null)
                        {
                            foreach (var vRef in edge.End.GetTolerantVertexReferences())
                            {
                                if (_connectedNotEvaluatedVRefs.ContainsKey(vRef))
                                {
                                    foreach (var vertexReferenceInConnection in _connectedNotEvaluatedVRefs[vRef])
                                    {
                                        vertexReferenceInConnection.Point.X = edgeToPointTuples[edge].Item2.X;
                                        vertexReferenceInConnection.Point.Y = edgeToPointTuples[edge].Item2.Y;
                                        vertexReferenceInConnection.Point.Z = edgeToPointTuples[edge].Item2.Z;

                                        adjustedCurves.Add(vertexReferenceInConnection.CurveReference);

                                        var newEdge = vertexReferenceInConnection.Vertex.Edges.FirstOrDefault(e => e.Faces.Count() > 0);
                                        if (newEdge != null)
                                        {
                                            edgeToPointTuples[newEdge] = new Tuple<CurvePoint, CurvePoint>(newEdge.GetStartVertexReference()?.Point, newEdge.GetEndVertexReference()?.Point);
                                        }
                                    }
                                }
                            }
                        }

                        // Each face of the copied edge is unlinked from it. If the face is a copy
                        // listed in _originalFacesMap, the edge is added to the matching original
                        // face; an unmapped face only loses the edge.
                        foreach (var face in edge.Faces.ToList())
                        {
                            face.Edges.Remove(edge);
                            edge.RemoveFace(face);
                            if (_originalFacesMap.ContainsKey(face))
                            {
                                _originalFacesMap[face].AddEdge(edge);
                            }
                        }

                        // An edge that got no original face is added as well.
                        // RemoveLooseOrCollapsedEdges at the end drops edges that still have no
                        // faces.
                        _surface.Edges.Add(edge); //Edge.Surface is not automatically set when edge is added to faces
                    }

                    // Deleted only after every edge's points are captured; the ends are recreated
                    // from those points below.
                    tolerantSurfaceCurveReference.DeleteVertexReferences(true);

                    foreach (var edgeToValue in edgeToPointTuples)
                    {
                        // Each captured point is passed to UpdateVertexReference on the edge's own
                        // curve reference. A null point or a null curve reference gives null.
                        // Example: if the end point was null at capture, end is null and the edge
                        // takes the else branch and is removed.
                        var start = edgeToValue.Value.Item1 != null ? edgeToValue.Key.CurveReference?.UpdateVertexReference(edgeToValue.Value.Item1, null, false) : null;
                        var end = edgeToValue.Value.Item2 != null ? edgeToValue.Key.CurveReference?.UpdateVertexReference(edgeToValue.Value.Item2, null, false) : null;
                        if (start != null && end != null)
                        {
                            // The start is set with a null curve argument, from the vertex of the
                            // reference just recreated.
                            edgeToValue.Key.SetStart(start.Vertex, null);

                            //Update the edges on the tolerant vertex of Start and End, because reading from file does not create a TVertex correctly!
                            if (start.Vertex.TolerantVertex != null)
                            {
                                // Runs right after the start is set and before the end is set, so
                                // the tolerant vertex sees the new start.
                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(start.Vertex.TolerantVertex);
                            }

                            edgeToValue.Key.SetEnd(end.Vertex, null);

                            if (end.Vertex.TolerantVertex != null)
                            {
                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(end.Vertex.TolerantVertex);
                            }
                        }
                        else
                        {
                            // An edge whose ends could not both be recreated is unlinked from its
                            // faces and removed from its curve and the surface.
                            foreach (var face in edgeToValue.Key.Faces.ToList())
                            {
                                face.Edges.Remove(edgeToValue.Key);
                                edgeToValue.Key.RemoveFace(face);
                            }
                            _surface.RemoveEdgeFromCurveAndSurface(edgeToValue.Key);
                        }
                    }
                    // Skips the detach at the bottom of the loop, so a transferred curve keeps its
                    // new references and its link to _surface.
                    continue;
                }
                else if (tolerantSurfaceCurveReference.Edges.Count == 0)
                {
                    // For a copied curve with no edges, connected references are moved onto the
                    // points of their keys, but only for keys whose curve has no edges. The filter
                    // ignores the current curve, so this block reprocesses the same keys for every
                    // edgeless copied curve.
                    var edgeToPointTuples = new Dictionary<Edge, Tuple<CurvePoint, CurvePoint>>();
                    // The comparison is false when any part of the chain is null, because a null
                    // int? never equals 0.
                    foreach (var keyValuePair in _connectedNotEvaluatedVRefs.Where(p => p.Key?.CurveReference?.Edges?.Count == 0))
                    {
                        foreach (var vertexReferenceInConnection in keyValuePair.Value)
                        {
                            vertexReferenceInConnection.Point.X = keyValuePair.Key.Point.X;
                            vertexReferenceInConnection.Point.Y = keyValuePair.Key.Point.Y;
                            vertexReferenceInConnection.Point.Z = keyValuePair.Key.Point.Z;

                            adjustedCurves.Add(vertexReferenceInConnection.CurveReference);

                            var newEdge = vertexReferenceInConnection.Vertex.Edges.FirstOrDefault(e => e.Faces.Count() > 0);
                            if (newEdge != null)
                            {
                                edgeToPointTuples[newEdge] = new Tuple<CurvePoint, CurvePoint>(newEdge.GetStartVertexReference()?.Point, newEdge.GetEndVertexReference()?.Point);
                            }
                        }
                    }
                    // Rebuilds the ends of the recorded edges with the same steps as in the
                    // two-faced branch; edges that cannot be rebuilt are removed.
                    foreach (var keyValuePair in edgeToPointTuples)
                    {
                        var start = keyValuePair.Value.Item1 != null ? keyValuePair.Key.CurveReference?.UpdateVertexReference(keyValuePair.Value.Item1, null, false) : null;
                        var end = keyValuePair.Value.Item2 != null ? keyValuePair.Key.CurveReference?.UpdateVertexReference(keyValuePair.Value.Item2, null, false) : null;
                        if (start != null && end != null)
                        {
                            keyValuePair.Key.SetStart(start.Vertex, null);

                            //Update the edges on the tolerant vertex of Start and End, because reading from file does not create a TVertex correctly!
                            if (start.Vertex.TolerantVertex != null)
                            {
                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(start.Vertex.TolerantVertex);
                            }

                            keyValuePair.Key.SetEnd(end.Vertex, null);

                            if (end.Vertex.TolerantVertex != null)
                            {
                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(end.Vertex.TolerantVertex);
                            }
                        }
                        else
                        {
                            foreach (var face in keyValuePair.Key.Faces.ToList())
                            {
                                face.Edges.Remove(keyValuePair.Key);
                                keyValuePair.Key.RemoveFace(face);
                            }
                            _surface.RemoveEdgeFromCurveAndSurface(keyValuePair.Key);
                        }
                    }
                }

                // Reached for copied curves that were not transferred; they lose their references
                // and their surface link.
                tolerantSurfaceCurveReference.DeleteVertexReferences(true);
                tolerantSurfaceCurveReference.Surface = null;
            }
            // With no separated vertices, every edge end of the adjusted curves is set again with
            // its current vertex after the references are projected back onto the curves.
            UpdateAdjustedCurvesAndEdges(adjustedCurves, new List<Tuple<TVertex, Vertex>>()); //List is empty
            // The copy is emptied only after all of its curves and edges have been moved or
            // detached.
            _tolerantSurfaceCopy.CurveReferences.Clear();
            _tolerantSurfaceCopy.Faces.Clear();
            _tolerantSurfaceCopy.Edges.Clear();
            _tolerantSurfaceCopy.Vertices.Clear();

            // The final cleanup removes edges that have no faces or whose start and end are the
            // same vertex.
            RemoveLooseOrCollapsedEdges();
            // Iterates a ToList copy because DeleteFace changes _surface.Faces; faces left with no
            // edges are deleted.
            foreach (var surfaceFace in _surface.Faces.ToList())
            {
                if (surfaceFace.Edges.Count == 0)
                {
                    _surface.DeleteFace(surfaceFace); //delete faces
                }
            }
        }

        /// <summary>
        /// Walks the edges backwards so that RemoveAt at index i does not shift edges not yet
        /// visited. A faceless edge is removed at once. An edge whose start or end vertex lists no
        /// edges is first unlinked from its faces. Here the int overload below is used, not
        /// _surface.RemoveEdgeFromCurveAndSurface.
        /// </summary>
        private void RemoveLooseEdges()
        {
            for (var i = _surface.Edges.Count - 1; i >= 0; i--)
            {
                var edge = _surface.Edges[i];
                if (edge.NumberOfFaces == 0)
                {
                    RemoveEdgeFromCurveAndSurface(i);
                }
                else if (edge.Start.Edges.Count == 0 || edge.End.Edges.Count == 0)
                {
                    foreach (var face in edge.Faces.ToList())
                    {
                        face.Edges.Remove(edge);
                        edge.RemoveFace(face);
                    }
                    RemoveEdgeFromCurveAndSurface(i);
                }
            }
        }
        /// <summary>
        /// Walks backwards like RemoveLooseEdges, but also removes collapsed edges.
        /// </summary>
        private void RemoveLooseOrCollapsedEdges()
        {
            for (var i = _surface.Edges.Count - 1; i >= 0; i--)
            {
                var edge = _surface.Edges[i];
                // Example: an edge whose start and end were both set to the same vertex during the
                // rebuild is removed even though it still has faces.
                if (edge.NumberOfFaces == 0 || edge.Start == edge.End)
                {
                    foreach (var face in edge.Faces.ToList())
                    {
                        face.Edges.Remove(edge);
                        edge.RemoveFace(face);
                    }
                    RemoveEdgeFromCurveAndSurface(i);
                }
            }
        }

        /// <summary>
        /// Removes the edge at the index from its curve's edge list and from _surface.Edges, then
        /// detaches it from its vertices.
        /// </summary>
        private void RemoveEdgeFromCurveAndSurface(int edgeIndex)
        {
            var edge = _surface.Edges[edgeIndex];
            // A null slot makes the method return at once, so the null entry stays in
            // _surface.Edges.
            if (edge == null) return;
            
                // The curve entry is removed before RemoveAt, while edgeIndex still points at this
                // edge.
                edge.CurveReference?.Edges.Remove(edge);
                _surface.Edges.RemoveAt(edgeIndex);

            edge.Start?.RemoveEdge(edge);
            edge.End?.RemoveEdge(edge);
        }

        /// <summary>
        /// Decides which original curves are copied into _tolerantSurfaceCopy, syncs the copied
        /// curves' references with the originals, marks and prunes border curves, and builds
        /// _connectedNotEvaluatedVRefs for the curves left as candidates.
        /// </summary>
        private void CollectVertexCandidates()
        {
            var looseCurvesToCheck = new List<CurveReference>();
            foreach (var surfaceCurve in _surface.CurveReferences)
            {
                // A curve with an edge that has one face or more than two faces is copied; it is
                // only listed as a candidate when the copy comes back null.
                if (surfaceCurve.Edges.Any(e => e.NumberOfFaces == 1 || e.NumberOfFaces > 2))
                {
                    if (CopyCurveToUseInSurfaceRepair(surfaceCurve) == null)
                    {
                        looseCurvesToCheck.Add(surfaceCurve);//Skip loose and over coupled curves without marked holes.
                    }
                }
                else
                {
                    // Curves whose edges all have zero or two faces start as candidates.
                    looseCurvesToCheck.Add(surfaceCurve);
                }
            }

            foreach (var surfaceFace in _surface.Faces)
            {
                // When GetEdgesSorted returns a different count than the face's edge list, the
                // edges are split into connected runs. The curves of the first and last edge of
                // each run are copied and taken off the candidate list. Example: the run [e1, e2,
                // e3] handles the curves of e1 and e3.
                if (surfaceFace.GetEdgesSorted().Count != surfaceFace.Edges.Count)
                {
                    foreach (var faceEdges in surfaceFace.Edges.ToConnectedLists())
                    {
                        if (looseCurvesToCheck.Contains(faceEdges[0].CurveReference) && CopyCurveToUseInSurfaceRepair(faceEdges[0].CurveReference) != null)
                        {
                            looseCurvesToCheck.Remove(faceEdges[0].CurveReference);
                        }
                        if (faceEdges.Count > 1 && looseCurvesToCheck.Contains(faceEdges[faceEdges.Count - 1].CurveReference) && CopyCurveToUseInSurfaceRepair(faceEdges[faceEdges.Count - 1].CurveReference) != null)
                        {
                            looseCurvesToCheck.Remove(faceEdges[faceEdges.Count - 1].CurveReference);
                        }
                    }
                }
            }

            // Iterates a copy because candidates are removed inside the loop.
            foreach (var surfaceCurve in looseCurvesToCheck.ToList())
            {
                foreach (var edge in surfaceCurve.Edges)
                {
                    // A two-faced edge shorter in parameter length than a tenth of
                    // _repairNurbsTolerance gets its curve copied. Example: a tolerance of 0.01
                    // gives a threshold of 0.001. Remove returns true only once, so a curve with
                    // several short edges is copied once.
                    if (edge.Faces.Count() == 2 && edge.GetTParameterLength() < _repairNurbsTolerance / 10)
                    {
                        //This case can occur when only models with snapping surfaces exist, no holes marked. In this case if loose edges are eventually removed, the solver could fail
                        if (looseCurvesToCheck.Remove(surfaceCurve))
                        {
                            CopyCurveToUseInSurfaceRepair(surfaceCurve);
                        }
                    }
                }
            }

            //Collect and update copied faces from _copyFacesMap
            foreach (var keyValuePair in _copyFacesMap)
            {
                // Every copied face is entered with a list snapshot of its copied curves. Each
                // copy call in this method uses the default false, so none of them adds to
                // _facesAndCurves.
                _facesAndCurves.Add(keyValuePair.Value.Item1, keyValuePair.Value.Item2.ToList());
            }
            // For each face, the loose-edge update runs on all of its curves before the
            // coupled-edge update. A curve on several faces is processed once per face.
            foreach (var keyValuePair in _facesAndCurves)
            {
                foreach (var curveReference in keyValuePair.Value)
                {
                    UpdateVertexReferencesOnLooseEdges(curveReference, _originalCurveReferenceMap[curveReference]);
                } //iterate twice to make sure first iteration is not set on already repositioned vertexreferences, that do not have a value of 0.
                foreach (var curveReference in keyValuePair.Value)
                {
                    UpdateVertexReferencesOnCoupledEdges(curveReference, _originalCurveReferenceMap[curveReference]);
                }
            }

            // Copies that HasCloseNeighbourCurve does not match become border curves; the next
            // loop may clear their OnBoundary flag.
            foreach (var curve in _tolerantSurfaceCopy.CurveReferences)
            {
                if (!HasCloseNeighbourCurve(_tolerantSurfaceCopy, curve))
                {
                    _borderCurves.Add(curve);
                    curve.OnBoundary = true;
                }
            }

            //Determine which loose curves to keep (if they are connected to an Edge object in that is connected to same face as another Edge object)
            foreach (var borderCurve in _borderCurves)
            {
                // The curve needs at least one curve point; its first and last points locate the
                // references at the two ends.
                var startCurvePoint = borderCurve.Curve.CurvePoints[0];
                var endCurvePoint = borderCurve.Curve.CurvePoints[borderCurve.Curve.CurvePoints.Count - 1];
                var startRef = borderCurve.GetVertexReference(startCurvePoint);
                var endRef = borderCurve.GetVertexReference(endCurvePoint);

                //Check if all edges are connected at both ends (any hole in copied surface will have undefined loose edge Curve/CurveReference)
                if (borderCurve.VertexReferences.Count > 0 && startRef != null && endRef != null
                     && borderCurve.VertexReferences.All(v => v.Vertex.TolerantVertex != null && v.Vertex.TolerantVertex == startRef.Vertex.TolerantVertex))
                {
                    //Check if curve is a boundary curve based on connections to Vertex/TolerantVertex
                    //gather all VertexReferences that are connected to same TolerantVertex as this startVertex
                    if (startRef.Vertex.GetTolerantVertexReferences().Count(v => v != startRef && v != endRef && v.CurveReference.OnBoundary) != 2)
                    {
                        borderCurve.OnBoundary = false;
                    }
                    else
                    {
                        //check if is connected to same face
                        var isBoundaryCurve = false;
                        // The start side passes when another curve with a reference on the start
                        // vertex, not on its tolerant vertex, shares a face with this curve or is
                        // itself flagged OnBoundary.
                        foreach (var vertexReference in startRef.Vertex.VertexReferences)
                        {
                            if (vertexReference.CurveReference != borderCurve)
                            {
                                if (CurvesConnectedToSameFace(borderCurve, vertexReference.CurveReference))
                                {
                                    isBoundaryCurve = true;
                                    break;
                                }

                                //Check if added startVertex connection is also added to other end, Boundary endPoints have connections to curveReferences with OnBoundary = false
                                if (vertexReference.CurveReference.OnBoundary)
                                {
                                    isBoundaryCurve = true;
                                    break;
                                }
                            }
                        }
                        if (!isBoundaryCurve)
                        {
                            borderCurve.OnBoundary = false;
                        }
                        else
                        {
                            //Check if curve has curve references remaining on other end
                            isBoundaryCurve = false;
                            // The end side is checked only after the start side passed, with the
                            // same two tests.
                            foreach (var vertexReference in endRef.Vertex.VertexReferences)
                            {
                                if (vertexReference.CurveReference != borderCurve)
                                {
                                    if (CurvesConnectedToSameFace(borderCurve, vertexReference.CurveReference))
                                    {
                                        isBoundaryCurve = true;
                                        break;
                                    }

                                    //Check if added endVertex connection is also added to other end, Boundary startPoints have connections to curveReferences with OnBoundary = false
                                    if (vertexReference.CurveReference.OnBoundary)
                                    {
                                        isBoundaryCurve = true;
                                        break;
                                    }

                                }

                            }
                            if (!isBoundaryCurve)
                            {
                                borderCurve.OnBoundary = false;
                            }
                        }
                    }
                }
                else if (startRef != null && endRef != null && startRef.Vertex.GetTolerantVertexReferences().Count(v => v != startRef && v.CurveReference.OnBoundary) < 1
                    && endRef.Vertex.GetTolerantVertexReferences().Count(v => v != endRef && v.CurveReference.OnBoundary) < 1)
                {
                    //Else check if startVertex or endVertex is already connected to more than once but not to the same face, we prefer to remove them as they are complex intersections
                    borderCurve.OnBoundary = false;
                }
            }
            //Remove border curves they are not connected to a face, they are discarded, so the plugin can handle smaller tolerances.
            foreach (var borderCurve in _borderCurves)
            {
                if (borderCurve.OnBoundary)
                {
                    // A curve that is still flagged, has no reference on a tolerant vertex and was
                    // made by CopyCurveToUseInSurfaceRepair is dropped from the copy.
                    if (borderCurve.VertexReferences.All(v => v.Vertex.TolerantVertex == null)
                        && _copyCurveToEdgeMap.ContainsKey(borderCurve))
                    {
                        foreach (var vertexReference in borderCurve.VertexReferences)
                        {
                            if (_vertexRefsMap.ContainsKey(vertexReference))
                            {
                                // Removes the entry keyed by the mapped reference, then the entry
                                // keyed by this reference, clearing both directions of the pair.
                                _vertexRefsMap.Remove(_vertexRefsMap[vertexReference]);
                                _vertexRefsMap.Remove(vertexReference);
                            }
                        }
                        borderCurve.DeleteVertexReferences(true);
                        // The curve leaves _tolerantSurfaceCopy and _copyCurveToEdgeMap, while
                        // _borderCurves, the collection being iterated, is left unchanged.
                        _tolerantSurfaceCopy.CurveReferences.Remove(borderCurve);
                        _copyCurveToEdgeMap.Remove(borderCurve);
                        //restore the possible loose curve to check
                        if (_originalCurveReferenceMap.ContainsKey(borderCurve))
                        {
                            // The original goes back to the candidates, so its references can be
                            // linked in _connectedNotEvaluatedVRefs below.
                            looseCurvesToCheck.Add(_originalCurveReferenceMap[borderCurve]);
                            _originalCurveReferenceMap.Remove(borderCurve);
                        }
                    }
                }
            }

            //When copy curves are removed from _connectedNotEvaluatedVRefs we can also remove face.
            var facesToDelete = new List<Face>();

            foreach (var keyValuePair in _copyFacesMap)
            {
                // A copied face is dropped when each of its copied curves is still flagged and has
                // no reference on a tolerant vertex. An empty curve set passes All, so such a face
                // is dropped too.
                if (keyValuePair.Value.Item2.All(c => c.OnBoundary && c.VertexReferences.All(v => v.Vertex.TolerantVertex == null)))
                {
                    // Faces are collected first, so _copyFacesMap is not changed while it is being
                    // enumerated.
                    _originalFacesMap.Remove(keyValuePair.Value.Item1);
                    facesToDelete.Add(keyValuePair.Value.Item1);
                }
            }

            foreach (var faceToDelete in facesToDelete)
            {
                _tolerantSurfaceCopy.Faces.Remove(faceToDelete);
                _copyFacesMap.Remove(faceToDelete);
            }

            //Collect points that intersect connection points at tolerantCopyPatch curveReferences. These will be repositioned after nurbs evaluation of main surface in TransferTopologyFromCopiedSurface()
            _connectedNotEvaluatedVRefs = new Dictionary<VertexReference, HashSet<VertexReference>>();
            foreach (var curveRef in looseCurvesToCheck)
            {
                foreach (var curveVertexReference in curveRef.VertexReferences)
                {
                    // For each reference on a candidate curve, every reference at its tolerant
                    // vertex that has a _vertexRefsMap partner files the candidate's reference
                    // under that partner. Example: candidate reference r shares a tolerant vertex
                    // with o, and _vertexRefsMap[o] is c, so r joins the set keyed by c.
                    // TransferTopologyFromCopiedSurface later moves r to c's position. The HashSet
                    // keeps duplicates out.
                    foreach (var vRef in curveVertexReference.Vertex.GetTolerantVertexReferences())
                    {
                        if (_vertexRefsMap.ContainsKey(vRef))
                        {
                            if (!_connectedNotEvaluatedVRefs.ContainsKey(_vertexRefsMap[vRef]))
                            {
                                _connectedNotEvaluatedVRefs[_vertexRefsMap[vRef]] = new HashSet<VertexReference>()
                                {
                                    curveVertexReference
                                };
                            }
                            else
                            {
                                _connectedNotEvaluatedVRefs[_vertexRefsMap[vRef]].Add(curveVertexReference);
                            }
                        }


                    }
             
                }
            }
        }

        /// <summary>
        /// The copy is created at the first edge, so a curve without edges gets no copy and null is
        /// returned. Every call on a curve with edges creates a new copy and new map entries. Each
        /// edge's faces are copied, or their existing copies reused, through
        /// UpdateCopyFacesMapFromEdge.
        /// </summary>
        private CurveReference CopyCurveToUseInSurfaceRepair(CurveReference curve, bool updateFacesAndCurvesMap = false)
        {
            CurveReference curveCopy = null;
            foreach (var edge in curve.Edges)
            {
                if (curveCopy == null)
                {
                    curveCopy = curve.CreateCopy(_tolerantSurfaceCopy, new TransformationInfo());
                    _copyCurveToEdgeMap.Add(curveCopy, new List<Tuple<Edge, List<VertexReference>>>());
                    // Maps the copy back to its original curve; the indexer overwrites any
                    // existing entry for the key.
                    _originalCurveReferenceMap[curveCopy] = curve;
                }
                UpdateCopyFacesMapFromEdge(edge, curveCopy, updateFacesAndCurvesMap);
            }
            return curveCopy;
        }

        /// <summary>
        /// Only edges with more than one face are synced, using _toleranceSurfaceGaps and
        /// _repairNurbsTolerance as the tolerances.
        /// </summary>
        private void UpdateVertexReferencesOnCoupledEdges(CurveReference curveCopy, CurveReference originalCurve)
        {
            foreach (var edge in originalCurve.Edges)
            {
                if (edge.NumberOfFaces > 1)
                {
                    UpdateVertexReferencesOnCopiedCurveFromOriginalEdge(curveCopy, originalCurve, edge, _toleranceSurfaceGaps, _repairNurbsTolerance);
                }
            }
        }

        /// <summary>
        /// Only edges with exactly one face are synced, using _repairNurbsTolerance and null as the
        /// tolerances; edges with no faces go to neither method.
        /// </summary>
        private void UpdateVertexReferencesOnLooseEdges(CurveReference curveCopy, CurveReference originalCurve)
        {
            foreach (var edge in originalCurve.Edges)
            {
                if (edge.NumberOfFaces == 1)
                {
                    UpdateVertexReferencesOnCopiedCurveFromOriginalEdge(curveCopy, originalCurve, edge, _repairNurbsTolerance, null);
                }
            }
        }

        /// <summary>
        /// Each original face is copied into the tolerant copy once; later calls reuse that copy
        /// and add the curve to its shared curve set. _copyFacesMap maps original to (copy,
        /// curves), and _originalFacesMap maps copy back to original.
        /// </summary>
        private void UpdateCopyFacesMapFromEdge(Edge edge, CurveReference curve, bool updateFacesAndCurvesMap)
        {
            foreach (var face in edge.Faces)
            {
                HashSet<CurveReference> curves;
                Face faceCopy;
                if (!_copyFacesMap.ContainsKey(face))
                {
                    faceCopy = _tolerantSurfaceCopy.CreateFace();
                    // The face geometry is copied into the new face with a fresh
                    // TransformationInfo and CopyMapping.
                    face.Geometry.CreateCopy(faceCopy, new TransformationInfo(), new CopyMapping());
                    curves = new HashSet<CurveReference>();
                    _copyFacesMap.Add(face, new Tuple<Face, HashSet<CurveReference>>(faceCopy, curves));
                    _originalFacesMap.Add(faceCopy, face);
                }
                else
                {
                    var newFaceTuple = _copyFacesMap[face];
                    curves = newFaceTuple.Item2;
                    faceCopy = newFaceTuple.Item1;
                }

                // The set is the same object stored in _copyFacesMap, so the addition is visible
                // there, and a curve already listed is not added again.
                curves.Add(curve);
                if (updateFacesAndCurvesMap)
                {
                    // _facesAndCurves receives a list snapshot, so curves added later with the
                    // flag false do not appear in it. Example: curve A added with true gives [A];
                    // curve B added with false makes the set {A, B}, but the list stays [A].
                    if (!_facesAndCurves.ContainsKey(faceCopy))
                    {
                        _facesAndCurves.Add(faceCopy, curves.ToList());
                    }
                    else
                    {
                        _facesAndCurves[faceCopy] = curves.ToList();
                    }
                }
            }
        }
    }
}
