/*
 * Transfers vertex references from original edges onto their copied curves, then decides, for
 * every tolerant vertex of the surface copy, which vertex references should be split off before
 * the tolerant vertices are separated. UpdateVertexReferencesOnCopiedCurveFromOriginalEdge fills
 * _copyCurveToEdgeMap with, per copied curve, each original edge and the copied references at its
 * ends, and records paired references in _vertexRefsMap. CollectConnectedEdgesCandidates then
 * marks references to separate through FindVertexReferencesToSeparate and groups the remaining
 * ones by connections and closest neighbour curves. It hands those groups to SeparateTVertices,
 * rebuilds the edges of every copied curve and adds each new edge to the face copies from
 * _copyFacesMap. _connectedNotEvaluatedVRefs and _repairNurbsTolerance are read throughout, and
 * some steps also change _connectedNotEvaluatedVRefs and add curves to the surface copy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class NurbsSurfaceHelper
    {
        /// <summary>
        /// Copies the start and then the end vertex reference of originalEdge from originalCurve
        /// onto curveCopy and records the pair (originalEdge, copied references) under curveCopy.
        /// The lookup expects curveCopy to already have an entry in _copyCurveToEdgeMap.
        /// toleranceLooseEnd replaces tolerance and drops the face restriction only for an end
        /// judged loose. When the start cannot be copied, the end is not tried, so the recorded
        /// list can hold zero, one or two references.
        /// </summary>
        private void UpdateVertexReferencesOnCopiedCurveFromOriginalEdge(CurveReference curveCopy, CurveReference originalCurve, Edge originalEdge, double tolerance, double? toleranceLooseEnd = null)
        {
            var vertexRefsOnCurve = new List<VertexReference>();
            // An edge already recorded for this copy has been handled, so calling again with the
            // same edge neither adds a second tuple nor repeats the update.
            if (_copyCurveToEdgeMap[curveCopy].Any(c => c.Item1 == originalEdge))
            {
                return;
            }
            // The tuple is stored before it is filled, so the references added below appear in the
            // map through the same list instance, even after an early return.
            _copyCurveToEdgeMap[curveCopy].Add(new Tuple<Edge, List<VertexReference>>(originalEdge, vertexRefsOnCurve));

            // Only faces of the edge that already have a copy are passed on, which limits the
            // copied vertex update to those copied faces.
            var faceCopies = new List<Face>();
            foreach (var face in originalEdge.Faces)
            {
                if (_copyFacesMap.ContainsKey(face))
                {
                    faceCopies.Add(_copyFacesMap[face].Item1);
                }
            }

            var originalV = originalEdge.Start;
            var loweredTolerance = tolerance;
            var connectedFacesToConsider = new List<Face>(faceCopies);
            // The loose-end tolerance is only considered for an edge shared by more than one face
            // and only when toleranceLooseEnd is given; otherwise the start keeps tolerance and
            // the face copies.
            if (originalEdge.Faces.Count() > 1 && toleranceLooseEnd.HasValue)
            {
                var edgeTLength = originalEdge.GetTParameterLength();
                // A very short edge counts as loose at both ends: with toleranceLooseEnd 0.2, an
                // edge of parameter length 0.08 (below 0.1) uses 0.2 and an empty face list.
                if (edgeTLength < toleranceLooseEnd / 2)
                {
                    loweredTolerance = toleranceLooseEnd.Value;
                    connectedFacesToConsider.Clear();
                }
                else if (originalEdge.Faces.Any(originalEdgeFace => 
                             originalEdgeFace.Edges.Count > 1 && originalV.Edges.All(e => e == originalEdge || !originalEdgeFace.Edges.Contains(e))))
                {
                    // Reached when a face of the edge with more than one edge holds none of the
                    // start vertex's other edges, so the start meets that face only through this
                    // edge and gets the loose tolerance with no faces.
                    loweredTolerance = toleranceLooseEnd.Value;
                    connectedFacesToConsider.Clear();
                }
            }

            // A null result means the start vertex has no reference on originalCurve; the end is
            // then not processed.
            var vRef = UpdateVertexReferenceOnCopiedCurveFromOriginalVertex(curveCopy, originalCurve, originalV, connectedFacesToConsider, loweredTolerance);
            if (vRef != null)
            {
                vertexRefsOnCurve.Add(vRef);
            }
            else
            {
                return;
            }

            // The end vertex repeats the same tolerance and face decision from a fresh copy of
            // faceCopies, because the start may have cleared the list.
            originalV = originalEdge.End;
            loweredTolerance = tolerance;
            connectedFacesToConsider = new List<Face>(faceCopies);
            if (originalEdge.Faces.Count() > 1 && toleranceLooseEnd.HasValue)
            {
                var edgeTLength = originalEdge.GetTParameterLength();
                if (edgeTLength < toleranceLooseEnd / 2)
                {
                    loweredTolerance = toleranceLooseEnd.Value;
                    connectedFacesToConsider.Clear();
                }
                else if (originalEdge.Faces.Any(originalEdgeFace =>
                             originalEdgeFace.Edges.Count > 1 && originalV.Edges.All(e => e == originalEdge || !originalEdgeFace.Edges.Contains(e))))
                {
                    loweredTolerance = toleranceLooseEnd.Value;
                    connectedFacesToConsider.Clear();
                }
            }

            vRef = UpdateVertexReferenceOnCopiedCurveFromOriginalVertex(curveCopy, originalCurve, originalV, connectedFacesToConsider, loweredTolerance);
            if (vRef != null)
            {
                vertexRefsOnCurve.Add(vRef);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Finds the vertex's reference on the original curve and applies it to the curve point
        /// with the same index on the copied curve. Returns null when the vertex has no reference
        /// on originalCurve. Otherwise it returns the updated copy reference after linking it both
        /// ways with the original in _vertexRefsMap.
        /// </summary>
        private VertexReference UpdateVertexReferenceOnCopiedCurveFromOriginalVertex(CurveReference curveCopy, CurveReference originalCurve, Vertex vertex, List<Face> currentFaces, double tolerance)
        {
            var originalVertexRef = vertex.TryFindVertexReferenceFromCurveReference(originalCurve);
            if (originalVertexRef != null)
            {
                // The vertex point is normally one of the curve's own points; when it is not, the
                // nearest curve point by squared distance is used instead.
                var idx = originalCurve.Curve.CurvePoints.IndexOf(originalVertexRef.Point);
                if (idx == -1)
                {
                    // Starts with point 0 and keeps a later point only if it is strictly closer,
                    // so on ties the lowest index wins; this needs at least one curve point.
                    var dist = originalCurve.Curve.CurvePoints[0].DistanceToSquared(originalVertexRef.Point);
                    idx = 0;
                    for (var i = 1; i < originalCurve.Curve.CurvePoints.Count; i++)
                    {
                        var d = originalCurve.Curve.CurvePoints[i].DistanceToSquared(originalVertexRef.Point);
                        if (d < dist)
                        {
                            dist = d;
                            idx = i;
                        }
                    }
                }

                // The index found on the original curve is used directly on the copy, which relies
                // on the copy having its curve points in the same order and at least as many of
                // them.
                var cpToUseForCopiedCurve = curveCopy.Curve.CurvePoints[idx];
                var copiedVertexCurvePointPointsExact = new HashSet<CurvePoint>();
                // For a vertex inside a tolerant vertex, every non-null curve point referenced by
                // any vertex of that tolerant vertex is passed as an exact point; otherwise only
                // the chosen copied point is passed.
                if (originalVertexRef.Vertex.TolerantVertex != null)
                {
                    foreach (var v in originalVertexRef.Vertex.TolerantVertex.Vertices)
                    {
                        foreach (var vertexRef in v.VertexReferences)
                        {
                            if (vertexRef.Point != null)
                            {
                                copiedVertexCurvePointPointsExact.Add(vertexRef.Point);
                            }
                        }
                    }
                }
                else
                {
                    copiedVertexCurvePointPointsExact.Add(cpToUseForCopiedCurve);
                }

                // The face list and _facesAndCurves are passed on, so an empty face list (loose
                // end) gives the update no faces to work with.
                var vRef = curveCopy.UpdateVertexReference(cpToUseForCopiedCurve, tolerance, null, false, true, copiedVertexCurvePointPointsExact.ToList() , currentFaces, _facesAndCurves);
                // Marks the copied point so that it keeps its vertex.
                cpToUseForCopiedCurve.AlwaysKeepVertex = true;
                // Both directions are stored, so either the original or the copy reference can be
                // looked up to find its counterpart.
                _vertexRefsMap[vRef] = originalVertexRef;
                _vertexRefsMap[originalVertexRef] = vRef;
                return vRef;
            }

            return null;
        }

        /// <summary>
        /// For each tolerant vertex of the surface copy, marks the references to separate and
        /// splits the rest into groups. Each group maps a reference to its paired neighbour
        /// reference, or to null. After SeparateTVertices uses these groups, it rebuilds the edges
        /// of every curve of the copy and adds each new edge to the copied faces of the original
        /// edge it spans. Throws when such an original edge has no faces.
        /// </summary>
        private void CollectConnectedEdgesCandidates()
        {
            var tolerantVertexes = _tolerantSurfaceCopy.Vertices.OfType<TVertex>().ToArray();
            // Every tolerant vertex gets an entry, even when it yields one group or the groups
            // list stays empty.
            var separatedVertexRefsForTVertex = new Dictionary<TVertex, List<Dictionary<VertexReference, VertexReference>>>();
            foreach (var tv in tolerantVertexes)
            {
                var vertexRefGroupsTv = new List<Dictionary<VertexReference, VertexReference>>();
                separatedVertexRefsForTVertex.Add(tv, vertexRefGroupsTv);
                // This list is changed in place: FindVertexReferencesToSeparate may append to it,
                // and the loop below removes grouped references until it is empty.
                var tolerantVertexReferences = tv.GetVertexReferences();
                //Find vertexReferences that are candidates to be separated.
                var separatedVertexRefs = new Dictionary<VertexReference, Tuple<VertexReference, int>>();
                // Keys of separatedVertexRefs are later added to groups but not expanded, which
                // stops a group from growing across a separated reference.
                FindVertexReferencesToSeparate(tolerantVertexReferences, separatedVertexRefs);
                
                // Every pass removes at least vRef, because it is added as a key of the new group
                // before RemoveAll, so the loop ends.
                while (tolerantVertexReferences.Count > 0)
                {
                    var vRef = tolerantVertexReferences[0];
                    var validVertexRefGroup = new Dictionary<VertexReference, VertexReference>();
                    vertexRefGroupsTv.Add(validVertexRefGroup);
                    // The seed starts unpaired (null); CollectVertexReferencePairsRecursive may
                    // set its neighbour.
                    validVertexRefGroup.Add(vRef, null);

                    CollectVertexReferencePairsRecursive(tolerantVertexReferences, validVertexRefGroup, separatedVertexRefs, vRef);

                    tolerantVertexReferences.RemoveAll(v => validVertexRefGroup.ContainsKey(v));
                }
            }

            // Runs only after the groups of every tolerant vertex are complete, because the edges
            // rebuilt below depend on the separated vertices.
            SeparateTVertices(_tolerantSurfaceCopy, separatedVertexRefsForTVertex);

            foreach (var curveReference in _tolerantSurfaceCopy.CurveReferences)
            {
                // Vertices are sorted before CreateEdges, presumably so edges join consecutive
                // vertices along the curve.
                curveReference.SortVertexes(true);
                curveReference.CreateEdges();
                foreach (var vcEdge in curveReference.Edges)
                {
                    // Each curve reference of the copy is looked up in _copyCurveToEdgeMap here,
                    // so every one of them is expected to have an entry.
                    foreach (var tuple in _copyCurveToEdgeMap[curveReference])
                    {
                        var vertexRefsStart = vcEdge.Start.FindAllVertexReferenceFromCurveReference(curveReference);
                        var vertexRefsEnd = vcEdge.End.FindAllVertexReferenceFromCurveReference(curveReference);
                        // A new edge matches an original edge only when both its start and its end
                        // vertex carry a reference on this curve that was recorded for that
                        // original edge.
                        if (vertexRefsStart.Count > 0 && vertexRefsEnd.Count > 0 && tuple.Item2.Any(v => vertexRefsStart.Contains(v))
                                                                                 && tuple.Item2.Any(v => vertexRefsEnd.Contains(v)))
                        {
                            // A matched original edge without faces would leave the new edge
                            // attached to no face, so the collection stops with an exception.
                            if (tuple.Item1.NumberOfFaces == 0)
                            {
                                throw new Exception("TolerantPreparationAndRepairOfPatches - Collecting vertex candidates failed");
                            }

                            // Every face of the original edge is looked up in _copyFacesMap, so
                            // each must have a copy at this point.
                            foreach (var face in tuple.Item1.Faces)
                            {
                                _copyFacesMap[face].Item1.AddEdge(vcEdge);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills separatedVertexRefs with references of one tolerant vertex whose curves lie wholly
        /// inside it. Each value holds a partner reference or null, plus an int code: 1 on the
        /// reference checked and 0 on its partner, 2 for boundary curves and 3 for short two-face
        /// edges. References added through coupled edges are appended to tolerantVertexReferences
        /// at the end. Entries on CurveCloseGap curves are then dropped again when the crossing
        /// test succeeds.
        /// </summary>
        private void FindVertexReferencesToSeparate(List<VertexReference> tolerantVertexReferences, Dictionary<VertexReference, Tuple<VertexReference, int>> separatedVertexRefs)
        {
            // Collects references returned for coupled edges; they are appended only after the
            // foreach, because adding to a List while enumerating it throws.
            var tollreantVertexesProccessed = new List<VertexReference>();
            // Holds the vertices already passed to
            // TolerantVertexHasInternalCoupledEdgeFromOriginalSurface, so each vertex is checked
            // only once.
            var vertexRefsFromOriginalSurface = new List<Vertex>();
            foreach (var tolerantVertexReference in tolerantVertexReferences)
            {
                if (tolerantVertexReference.CurveReference != null && tolerantVertexReference.Vertex.TolerantVertex != null)  
                {
                    // Only a curve whose every vertex reference belongs to this same tolerant
                    // vertex, meaning the whole curve sits inside it, is considered for
                    // separation.
                    if (tolerantVertexReference.CurveReference.VertexReferences.All(v => v.Vertex.TolerantVertex == tolerantVertexReference.Vertex.TolerantVertex))
                    {
                        var separate = false;
                        foreach (var tolerantVertexNeigbour in tolerantVertexReferences)
                        {
                            // A neighbour must be another reference on a different curve that also
                            // lies wholly in the same tolerant vertex and that forms a valid
                            // parallel pair with this curve.
                            if (tolerantVertexNeigbour != tolerantVertexReference && tolerantVertexNeigbour.CurveReference != null && tolerantVertexNeigbour.CurveReference != tolerantVertexReference.CurveReference
                                                                                  && tolerantVertexNeigbour.CurveReference.VertexReferences.All(v => v.Vertex.TolerantVertex == tolerantVertexReference.Vertex.TolerantVertex)
                                                                                  && CurvesAreValidParallelNeigbours(tolerantVertexReference.CurveReference, tolerantVertexNeigbour.CurveReference, out _))
                            {
                                if (_copyCurveToEdgeMap.ContainsKey(tolerantVertexReference.CurveReference))
                                {
                                    // Only a curve copied from exactly one original edge is tested
                                    // by that edge's faces and length; with several recorded edges
                                    // the neighbour is ignored.
                                    if (_copyCurveToEdgeMap[tolerantVertexReference.CurveReference].Count == 1)
                                    {
                                        var edgeToF = _copyCurveToEdgeMap[tolerantVertexReference.CurveReference][0];
                                        if (edgeToF.Item1.NumberOfFaces == 2)
                                        {
                                            // A CurveCloseGap edge shorter than a tenth of
                                            // _repairNurbsTolerance that meets an _IsoCurve_ edge
                                            // at either end is skipped for this neighbour and,
                                            // through the same test below, is not marked with code
                                            // 3 either.
                                            if (edgeToF.Item1.GetTParameterLength() < (_repairNurbsTolerance / 10) && edgeToF.Item1.CurveReference.CurveName.Contains("CurveCloseGap"))
                                            {
                                                if (edgeToF.Item1.Start.Edges.Any(e => e.CurveReference.CurveName.Contains("_IsoCurve_")))
                                                {
                                                    continue;
                                                }
                                                if (edgeToF.Item1.End.Edges.Any(e => e.CurveReference.CurveName.Contains("_IsoCurve_")))
                                                {
                                                    continue;
                                                }
                                            }

                                            // Example: with _repairNurbsTolerance 0.01, a two-face
                                            // edge of parameter length 0.015 is marked with code 3
                                            // and no partner, while one of 0.03 is not marked.
                                            if (edgeToF.Item1.GetTParameterLength() < (_repairNurbsTolerance * 2))
                                            {
                                                separatedVertexRefs[tolerantVertexReference] = new Tuple<VertexReference, int>(null, 3);
                                                separate = true;
                                            }
                                        }
                                        else
                                        {
                                            // An edge with other than two faces marks both
                                            // references as a pair, each pointing to the other.
                                            separate = true;
                                            separatedVertexRefs[tolerantVertexReference] = new Tuple<VertexReference, int>(tolerantVertexNeigbour, 1);
                                            separatedVertexRefs[tolerantVertexNeigbour] = new Tuple<VertexReference, int>(tolerantVertexReference, 0);
                                        }
                                    }
                                }
                                else
                                {
                                    // A curve with no recorded original edge is paired with its
                                    // neighbour in the same way.
                                    separate = true;
                                    separatedVertexRefs[tolerantVertexReference] = new Tuple<VertexReference, int>(tolerantVertexNeigbour, 1);
                                    separatedVertexRefs[tolerantVertexNeigbour] = new Tuple<VertexReference, int>(tolerantVertexReference, 0);
                                }
                            }
                        }

                        // With no qualifying neighbour, a boundary curve still gets code 2, and an
                        // interior two-face short edge still gets code 3.
                        if (!separate)
                        {
                            if (tolerantVertexReference.CurveReference.OnBoundary)
                            {
                                separatedVertexRefs[tolerantVertexReference] = new Tuple<VertexReference, int>(null, 2);
                            }
                            else if (_copyCurveToEdgeMap.ContainsKey(tolerantVertexReference.CurveReference)
                                     && _copyCurveToEdgeMap[tolerantVertexReference.CurveReference].Count == 1)
                            {
                                var edgeToF = _copyCurveToEdgeMap[tolerantVertexReference.CurveReference][0];
                                if (edgeToF.Item1.NumberOfFaces == 2)
                                {
                                    // By operator precedence this reads A || B || (C && D), the
                                    // exact negation of the skip test above: an edge is excluded
                                    // only if it is short, named CurveCloseGap and touches an
                                    // _IsoCurve_ edge at its start or end.
                                    if (!(edgeToF.Item1.GetTParameterLength() < (_repairNurbsTolerance / 10)) || !edgeToF.Item1.CurveReference.CurveName.Contains("CurveCloseGap")
                                                                                                       || !edgeToF.Item1.Start.Edges.Any(e => e.CurveReference.CurveName.Contains("_IsoCurve_"))
                                                                                                       && !edgeToF.Item1.End.Edges.Any(e => e.CurveReference.CurveName.Contains("_IsoCurve_")))
                                    {

                                        if (edgeToF.Item1.GetTParameterLength() < (_repairNurbsTolerance * 2))
                                        {
                                            separatedVertexRefs[tolerantVertexReference] = new Tuple<VertexReference, int>(null, 3);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Runs for every reference with a curve in a tolerant vertex, whether or not
                    // its curve lies wholly inside the tolerant vertex.
                    if (!vertexRefsFromOriginalSurface.Contains(tolerantVertexReference.Vertex))
                    {
                        vertexRefsFromOriginalSurface.Add(tolerantVertexReference.Vertex);
                        var addVertexRefs = TolerantVertexHasInternalCoupledEdgeFromOriginalSurface(tolerantVertexReference, tolerantVertexReferences);
                        if (addVertexRefs.Count > 0)
                        {
                            foreach (var vertexRefToAdd in addVertexRefs)
                            {
                                tollreantVertexesProccessed.Add(vertexRefToAdd);
                                if (!vertexRefsFromOriginalSurface.Contains(vertexRefToAdd.Vertex))
                                {
                                    vertexRefsFromOriginalSurface.Add(vertexRefToAdd.Vertex);
                                }
                                // References on a curve copied for a coupled edge are always
                                // marked with code 3 and no partner.
                                separatedVertexRefs[vertexRefToAdd] = new Tuple<VertexReference, int>(null, 3);
                            }
                        }
                    }
                }
            }

            // Keeps the entries already examined, because entries are removed from the dictionary
            // inside the loop, which rules out a foreach over it.
            var checkedRefs = new List<VertexReference>();
            // The query runs again after each step and ends when it returns the default pair,
            // whose Key is null.
            var separatedVertexRefsCheck = separatedVertexRefs.FirstOrDefault(s =>  !checkedRefs.Contains(s.Key) && s.Key.CurveReference.CurveName.Contains("CurveCloseGap"));
            while (separatedVertexRefsCheck.Key != null)
            {
                // Only CurveCloseGap curves with exactly two vertex references are tested; the
                // others are just marked checked and keep their entry.
                if (separatedVertexRefsCheck.Key.CurveReference.VertexReferences.Count == 2)
                {
                    var ref1 = separatedVertexRefsCheck.Key.CurveReference.VertexReferences[0];
                    var ref2 = separatedVertexRefsCheck.Key.CurveReference.VertexReferences[1];
                    var startRefNeigbours = new HashSet<VertexReference>();
                    var endRefNeigbours = new HashSet<VertexReference>();
                    foreach (var tolerantNeigbourCheck in tolerantVertexReferences) 
                    {
                        // Only unseparated references on other curves inside a tolerant vertex can
                        // be neighbours of the gap curve's ends.
                        if (!separatedVertexRefs.ContainsKey(tolerantNeigbourCheck) && tolerantNeigbourCheck.CurveReference != null && tolerantNeigbourCheck.CurveReference != separatedVertexRefsCheck.Key.CurveReference &&  tolerantNeigbourCheck.Vertex.TolerantVertex != null)
                        {
                            // A reference counts as a start neighbour when it shares ref1's vertex
                            // or lies closer to ref1 than to ref2.
                            if (tolerantNeigbourCheck.Vertex == ref1.Vertex || tolerantNeigbourCheck.Vertex.Point.DistanceToSquared(ref1.Point) < tolerantNeigbourCheck.Vertex.Point.DistanceToSquared(ref2.Point))
                            {
                                startRefNeigbours.Add(tolerantNeigbourCheck);
                            }

                            // Connected, not evaluated references of the neighbour also count as
                            // start neighbours when closer to ref1.
                            if (_connectedNotEvaluatedVRefs.ContainsKey(tolerantNeigbourCheck))
                            {
                                foreach (var vRefConnectionStart in _connectedNotEvaluatedVRefs[tolerantNeigbourCheck])
                                {
                                    if (vRefConnectionStart.Vertex.Point.DistanceToSquared(ref1.Point) < vRefConnectionStart.Vertex.Point.DistanceToSquared(ref2.Point))
                                    {
                                        startRefNeigbours.Add(vRefConnectionStart);
                                    }
                                }
                            }

                            // The end neighbours are collected within the loop over start
                            // candidates, so they are only gathered if some reference passes the
                            // outer filter; the HashSet drops repeats.
                            foreach (var tolerantNeigbourCheckOther in tolerantVertexReferences)
                            {
                                if (tolerantNeigbourCheckOther != tolerantNeigbourCheck && tolerantNeigbourCheckOther.CurveReference != tolerantNeigbourCheck.CurveReference 
                                                                                        && !separatedVertexRefs.ContainsKey(tolerantNeigbourCheckOther)
                                                                                        && tolerantNeigbourCheckOther.CurveReference != null 
                                                                                        && tolerantNeigbourCheckOther.CurveReference != separatedVertexRefsCheck.Key.CurveReference 
                                                                                        && tolerantNeigbourCheckOther.Vertex.TolerantVertex != null)
                                {
                                    // The mirror rule for ref2: same vertex as ref2, or closer to
                                    // ref2 than to ref1.
                                    if (tolerantNeigbourCheckOther.Vertex == ref2.Vertex || tolerantNeigbourCheckOther.Vertex.Point.DistanceToSquared(ref2.Point) <  tolerantNeigbourCheckOther.Vertex.Point.DistanceToSquared(ref1.Point))
                                    {
                                        endRefNeigbours.Add(tolerantNeigbourCheckOther);
                                    }
                                    if (_connectedNotEvaluatedVRefs.TryGetValue(tolerantNeigbourCheckOther, out var outConnectionRefs))
                                    {
                                        foreach (var vRefConnectionEnd in outConnectionRefs)
                                        {
                                            if (vRefConnectionEnd.Vertex.Point.DistanceToSquared(ref2.Point) < vRefConnectionEnd.Vertex.Point.DistanceToSquared(ref1.Point))
                                            {
                                                endRefNeigbours.Add(vRefConnectionEnd);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }

                    foreach (var startRef in startRefNeigbours)
                    {
                        foreach (var endRef in endRefNeigbours)
                        {
                            // Any start and end pair whose curves meet the gap curve as tested by
                            // CurvesFromSeparatedVRefIsCrossing removes the mark; further removals
                            // of the same key do nothing.
                            if (CurvesFromSeparatedVRefIsCrossing(ref1.Vertex, ref2.Vertex, separatedVertexRefsCheck.Key.CurveReference.Curve, startRef.Vertex, endRef.Vertex, startRef.CurveReference.Curve, endRef.CurveReference.Curve))
                            {
                                separatedVertexRefs.Remove(separatedVertexRefsCheck.Key);
                            }
                        }
                    }
                    // A removed key is still added to checkedRefs, though the query only looks at
                    // keys still in the dictionary.
                    checkedRefs.Add(separatedVertexRefsCheck.Key);
                }
                else
                {
                    checkedRefs.Add(separatedVertexRefsCheck.Key);
                }
                separatedVertexRefsCheck = separatedVertexRefs.FirstOrDefault(s => !checkedRefs.Contains(s.Key) && s.Key.CurveReference.CurveName.Contains("CurveCloseGap"));
            }

            // Appended last, so the coupled-edge references are grouped by
            // CollectConnectedEdgesCandidates like the original ones.
            tolerantVertexReferences.AddRange(tollreantVertexesProccessed);
        }

        /// <summary>
        /// Tests whether curve1 at v1 and curve2 at v2 run off the connection curve on the same
        /// side, as the sketch shows. Returns false when any of the four points does not project
        /// within Tolerance.Snap onto its curve. Returns true only when the two cross products
        /// point the same way and the two angles add up to less than 170.
        /// </summary>
        private bool CurvesFromSeparatedVRefIsCrossing(Vertex separatedV1, Vertex separatedV2, Curve connection, Vertex v1, Vertex v2, Curve curve1, Curve curve2)
        {
            //Curve should be like this: 
            //       |  |
            //       |  |
            // |  |<-____-->|  |
            // |  |         |  |
            if (!connection.ICurvePointOnCurve(separatedV1.Point, out var cpDist, out _, out var segmentIndex, Tolerance.Snap))
            {
                return false;
            }

            if (!connection.ICurvePointOnCurve(separatedV2.Point, out var cpDist2, out _, out var segmentIndex2, Tolerance.Snap))
            {
                return false;
            }

            if (!curve1.ICurvePointOnCurve(v1.Point, out var cpDistCurve1, out _, out var segmentIndexCurve1, Tolerance.Snap))
            {
                return false;
            }

            if (!curve2.ICurvePointOnCurve(v2.Point, out var cpDistCurve2, out _, out var segmentIndexCurve2, Tolerance.Snap))
            {
                return false;
            }

            // flip is set when separatedV2 projects before separatedV1 on the connection: an
            // earlier segment, or the same segment at a smaller parameter.
            var flip = segmentIndex2 < segmentIndex || segmentIndex == segmentIndex2 && cpDist2 < cpDist;
            // Decides which end of curve1 v1 is nearer. With one segment of TLength 10 and
            // cpDistCurve1 7, |10 - 7| = 3 < 7, so it is near the end. With 5 segments and index
            // 3, 5 - 3 = 2 < 3, so it is also near the end.
            var curve1EndDim = curve1.Segments.Count == 1
                ? Math.Abs((curve1.Segments[0].TLength - cpDistCurve1)) < cpDistCurve1
                : (curve1.Segments.Count - segmentIndexCurve1) < segmentIndexCurve1;
            var curve2EndDim = curve2.Segments.Count == 1
                ? Math.Abs((curve2.Segments[0].TLength - cpDistCurve2)) < cpDistCurve2
                : (curve2.Segments.Count - segmentIndexCurve2) < segmentIndexCurve2;

            // The connection direction at separatedV1 is reversed when flip is set, and the one at
            // separatedV2 when it is not, so the two always have opposite orientations relative to
            // the connection's parameter order.
            var cDirV1 = flip
                ? connection.Segments[segmentIndex].GetDirectionVector(cpDist, separatedV1.Point.Point3D, true) * -1
                : connection.Segments[segmentIndex].GetDirectionVector(cpDist, separatedV1.Point.Point3D, true);
            var cDirV2 = flip
                ? connection.Segments[segmentIndex2].GetDirectionVector(cpDist2, separatedV2.Point.Point3D, true)
                : connection.Segments[segmentIndex2].GetDirectionVector(cpDist2, separatedV2.Point.Point3D, true) * -1;
            // A curve direction is reversed when its vertex is nearer the curve's end, so both
            // curve directions are taken with the same sense relative to the curve end they are
            // nearest.
            var c1DirV1 = curve1EndDim
                ? curve1.Segments[segmentIndexCurve1].GetDirectionVector(cpDistCurve1, v1.Point.Point3D, true) * -1
                : curve1.Segments[segmentIndexCurve1].GetDirectionVector(cpDistCurve1, v1.Point.Point3D, true);
            var c2DirV2 = curve2EndDim
                ? curve2.Segments[segmentIndexCurve2].GetDirectionVector(cpDistCurve2, v2.Point.Point3D, true) * -1
                : curve2.Segments[segmentIndexCurve2].GetDirectionVector(cpDistCurve2, v2.Point.Point3D, true);
            
            // The second cross product takes its operands in the opposite order, so a positive dot
            // product means the turns at the two ends mirror each other; the angle sum then
            // rejects nearly straight-back configurations.
            if (Vector3D.DotProduct(Vector3D.CrossProduct(cDirV1,  c1DirV1), 
                    Vector3D.CrossProduct(c2DirV2, cDirV2)) > 0 
                && (Vector3D.AngleBetween(cDirV1, c1DirV1) + Vector3D.AngleBetween(cDirV2, c2DirV2)) < 170)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks for an original-surface edge with two faces and parameter length below twice
        /// _repairNurbsTolerance that is reached from this reference and from another reference of
        /// the same list. When one is found, its curve is copied for the repair and the copied
        /// curve's vertex references are returned. Otherwise, or when the copy returns null, the
        /// result is an empty list.
        /// </summary>
        private List<VertexReference> TolerantVertexHasInternalCoupledEdgeFromOriginalSurface(VertexReference tolerantVertexReference, List<VertexReference> tolerantVertexReferences)
        {
            // When several connected references qualify, the last one found wins.
            VertexReference vRefToRemove = null;
            if (_connectedNotEvaluatedVRefs.ContainsKey(tolerantVertexReference))
            {
                foreach (var vertexReferenceInConnection in _connectedNotEvaluatedVRefs[tolerantVertexReference])
                {
                    // The edge checked is the first edge of the connected vertex lying on that
                    // reference's curve; a vertex with no such edge is skipped.
                    var edgeToCheck = vertexReferenceInConnection.Vertex.Edges.FirstOrDefault(e => e.CurveReference == vertexReferenceInConnection.CurveReference);
                    if (edgeToCheck != null && edgeToCheck.NumberOfFaces == 2)
                    {
                        foreach (var otherTolerantVertexReference in tolerantVertexReferences)
                        {
                            if (otherTolerantVertexReference != tolerantVertexReference && _connectedNotEvaluatedVRefs.ContainsKey(otherTolerantVertexReference))
                            {
                                foreach (var otherVertexReferenceInConnection in _connectedNotEvaluatedVRefs[otherTolerantVertexReference])
                                {
                                    // A match requires a different connected reference, owned by
                                    // another tolerant reference, whose vertex resolves to the
                                    // very same edge.
                                    if (otherVertexReferenceInConnection != vertexReferenceInConnection && otherVertexReferenceInConnection.Vertex.Edges
                                            .FirstOrDefault(e => e.CurveReference == otherVertexReferenceInConnection.CurveReference) == edgeToCheck
                                        && edgeToCheck.GetTParameterLength() < (_repairNurbsTolerance * 2))
                                    {
                                        vRefToRemove = vertexReferenceInConnection;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (vRefToRemove != null)
            {
                var returnList = new List<VertexReference>();
                // The true argument is passed to CopyCurveToUseInSurfaceRepair; a null result
                // leaves returnList empty even though an edge was found.
                var curveAdded = CopyCurveToUseInSurfaceRepair(vRefToRemove.CurveReference, true);
                if (curveAdded != null)
                {
                    // Vertex references of the coupled edges are set on the new copy before its
                    // references are collected.
                    UpdateVertexReferencesOnCoupledEdges(curveAdded, vRefToRemove.CurveReference);
                    foreach (var vertexRef in curveAdded.VertexReferences)
                    {
                        returnList.Add(vertexRef);

                        // When the copy's curve maps back to an original curve, that curve's
                        // original references are removed from every connected-not-evaluated list
                        // of this tolerant vertex, so later neighbour checks no longer use them.
                        if (_originalCurveReferenceMap.ContainsKey(vertexRef.CurveReference))
                        {
                            foreach (var origVertex in _originalCurveReferenceMap[vertexRef.CurveReference].VertexReferences)
                            {
                                foreach (var tolerantVertexReferenceCheck in tolerantVertexReferences)
                                {
                                    if (_connectedNotEvaluatedVRefs.ContainsKey(tolerantVertexReferenceCheck))
                                    {
                                        _connectedNotEvaluatedVRefs[tolerantVertexReferenceCheck].Remove(origVertex);
                                    }
                                }
                            }
                        }
                    }
                }

                return returnList;
            }

            return new List<VertexReference>();
        }

        /// <summary>
        /// Grows validVertexRefGroup from vRef: first every reference connected to vRef, then its
        /// closest neighbour on another curve, which is paired both ways, then that neighbour's
        /// connections. Each newly added reference is expanded recursively unless it is a key of
        /// separatedVertexRefs; a separated reference joins the group but ends that branch.
        /// </summary>
        private void CollectVertexReferencePairsRecursive(List<VertexReference> tolerantVertexReferences, Dictionary<VertexReference, VertexReference> validVertexRefGroup, Dictionary<VertexReference, Tuple<VertexReference, int>> separatedVertexRefs, VertexReference vRef)
        {

            VertexReference conRef;
            do
            {
                // Dictionary.Add below throws on a key already present, so this relies on
                // GetConnectionVertexRef returning a reference outside the group, or null to end
                // the loop.
                conRef = GetConnectionVertexRef(tolerantVertexReferences, validVertexRefGroup, separatedVertexRefs, vRef);
                if (conRef != null)
                {
                    validVertexRefGroup.Add(conRef, null);
                    if (!separatedVertexRefs.ContainsKey(conRef))
                    {
                        CollectVertexReferencePairsRecursive(tolerantVertexReferences, validVertexRefGroup, separatedVertexRefs, conRef);
                    }
                }
            } while (conRef != null);

            // Looked up after all connections of vRef are in the group, so the neighbour check
            // sees the full group.
            var neighbourRef = GetClosestNeighbourCurveVertexRef(tolerantVertexReferences, validVertexRefGroup, separatedVertexRefs, vRef);
            if (neighbourRef != null)
            {
                // The indexer adds neighbourRef when it is not yet a key, and it replaces any null
                // pairing when it is, so the two references end up paired with each other.
                validVertexRefGroup[vRef] = neighbourRef;
                validVertexRefGroup[neighbourRef] = vRef;
                do
                {
                    conRef = GetConnectionVertexRef(tolerantVertexReferences, validVertexRefGroup, separatedVertexRefs, neighbourRef);
                    if (conRef != null)
                    {
                        validVertexRefGroup.Add(conRef, null);
                        if (!separatedVertexRefs.ContainsKey(conRef))
                        {
                            CollectVertexReferencePairsRecursive(tolerantVertexReferences, validVertexRefGroup, separatedVertexRefs, conRef);
                        }
                    }
                } while (conRef != null);
            }
        }

        /// <summary>
        /// Returns the reference on the nearest other interior curve that forms a valid parallel or
        /// edge-loop pair with vRef's curve and has no separated curve lying between them. Returns
        /// null when vRef's curve is null or on the boundary, or when the nearest candidate is
        /// already paired in the group.
        /// </summary>
        private VertexReference GetClosestNeighbourCurveVertexRef(List<VertexReference> tolerantVertexReferences, Dictionary<VertexReference, VertexReference> validVertexRefGroup, Dictionary<VertexReference, Tuple<VertexReference, int>> separatedVertexRefs, VertexReference vRef)
        {
            var curveOfvRef = vRef.CurveReference;
            if (curveOfvRef == null || curveOfvRef.OnBoundary)
            {
                return null;
            }

            // Parallel pairs and edge-loop pairs share one running minimum, so the nearer of
            // either kind wins; the edge-loop test is only tried when the parallel test fails.
            VertexReference candidate = null;
            var curveDistTol = double.MaxValue;
            foreach (var candidateVertexReference in tolerantVertexReferences)
            {
                if (candidateVertexReference != vRef && candidateVertexReference.CurveReference != null && candidateVertexReference.CurveReference != curveOfvRef && !candidateVertexReference.CurveReference.OnBoundary
                                                     && !SeparatedVRefBetweenCurves(vRef, candidateVertexReference, separatedVertexRefs))
                {
                    if (CurvesAreValidParallelNeigbours(curveOfvRef, candidateVertexReference.CurveReference, out var curveDist))
                    {
                        if (curveDist < curveDistTol)
                        {
                            curveDistTol = curveDist;
                            candidate = candidateVertexReference;
                        }
                    }
                    else if (CurvesAreValidEdgeloopNeigbours(vRef, candidateVertexReference, out curveDist) && curveDist < curveDistTol)
                    {
                        curveDistTol = curveDist;
                        candidate = candidateVertexReference;
                    }
                }
            }

            if (candidate != null)
            {
                // Only the single nearest candidate is considered; if it is already paired, no
                // next-nearest one is tried and null is returned.
                if (!validVertexRefGroup.ContainsKey(candidate) || validVertexRefGroup[candidate] == null)
                {
                    return candidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether some separated curve sits between the two references. For each separated
        /// entry, it picks the vertex reference on that curve nearest each of the two vertices.
        /// When the picks differ, for example base nearest ref A and compare nearest ref B of a
        /// two-reference curve, the separated curve lies between them and true is returned.
        /// </summary>
        private bool SeparatedVRefBetweenCurves(VertexReference vRefBaseCurve, VertexReference vRefToCompare, Dictionary<VertexReference, Tuple<VertexReference, int>> separatedVertexRefs)
        {
            // With nothing separated yet, no curve can lie between the two.
            if (separatedVertexRefs.Count == 0)
            {
                return false;
            }

            foreach (var separatedVertexRef in separatedVertexRefs)
            {
                var closestDist = double.MaxValue;
                VertexReference separatedVref1 = null;
                // Strict comparison keeps the first reference on ties, and a curve with a single
                // reference yields the same pick for both, which never counts as between.
                foreach (var separatedCurveVertexRef in separatedVertexRef.Key.CurveReference.VertexReferences)
                {
                    var dist = vRefBaseCurve.Vertex.Point.DistanceToSquared(separatedCurveVertexRef.Vertex.Point);
                    if (dist < closestDist)
                    {
                        closestDist = dist;
                        separatedVref1 = separatedCurveVertexRef;
                    }
                }
                closestDist = double.MaxValue;
                VertexReference separatedVref2 = null;
                foreach (var separatedCurveVertexRef in separatedVertexRef.Key.CurveReference.VertexReferences)
                {
                    var dist = vRefToCompare.Vertex.Point.DistanceToSquared(separatedCurveVertexRef.Vertex.Point);
                    if (dist < closestDist)
                    {
                        closestDist = dist;
                        separatedVref2 = separatedCurveVertexRef;
                    }
                }

                if (separatedVref1 != separatedVref2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the surface has any interior curve that forms a valid parallel pair
        /// with baseCurve. Returns false for a boundary baseCurve or when no such curve exists.
        /// </summary>
        private bool HasCloseNeighbourCurve(Surface surface, CurveReference baseCurve)
        {
            if (baseCurve.OnBoundary)
            {
                return false;
            }

            foreach (var curveReference in surface.CurveReferences)
            {
                // Boundary curves are never counted as neighbours, and the first match ends the
                // search.
                if (!curveReference.OnBoundary && CurvesAreValidParallelNeigbours(baseCurve, curveReference, out _))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
