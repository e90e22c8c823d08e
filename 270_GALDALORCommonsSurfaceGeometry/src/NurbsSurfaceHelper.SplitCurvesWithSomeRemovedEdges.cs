/*
 * Rebuilds a surface's curve references after edges have lost faces or been swapped for new edges,
 * and keeps edges, faces, vertex references and `_originalCurveReferenceMap` consistent along the
 * way. SplitCurvesWithSomeRemovedEdges walks a snapshot of the surface's curves. For each curve
 * that still has an edge with faces, SplitCurveWithSomeRemovedEdges groups consecutive edges into
 * runs by face count, cuts the underlying curve at each run's end points, and puts the resulting
 * pieces where the old curve stood. UpdateAndSplitOverlappingEdgesUpdateFaces walks a chain of old
 * edges, hands a face over to new edges split at given vertices, and then strips the old edges'
 * end vertex references through TryRemoveVertexReferenceFromCurveAndKeepConnections.
 * ChainEdgesAlongCurve merges multiple edges between consecutive vertices into one, and
 * AddVertexReferenceCopy moves a vertex reference onto a new curve; wherever a source curve has an
 * original-curve mapping, the new pieces inherit it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using OBBEBEX.One.Geometry;
namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// A helper object that can generate nurbs surfaces.
    /// </summary>
    public partial class NurbsSurfaceHelper
    {
        /// <summary>
        /// Chains all the edges along a curve together into a single edge.
        /// </summary>
        /// <param name="curveRef">The curve.</param>
        private static void ChainEdgesAlongCurve(CurveReference curveRef)
        {
            // Collects the edges that remain on the curve, in vertex order: one kept edge for each
            // pair that had several, otherwise whatever edges were found between the pair.
            List<Edge> newEdges = new List<Edge>();
            // Assumes at least one vertex reference; with exactly one, the loop never runs and the
            // curve ends up with an empty edge list.
            VertexReference vStart = curveRef.VertexReferences[0];
            for (int vIndex = 1; vIndex < curveRef.VertexReferences.Count; vIndex++)
            {
                VertexReference vEnd = curveRef.VertexReferences[vIndex];
                List<Edge> edgesBetweenVerts = curveRef.GetEdgesBetweenVertices(vStart.Vertex, vEnd.Vertex, false);
                // Two or more edges between the same pair of vertex references are collapsed: the
                // first is stretched over the whole span and the rest are detached.
                if (edgesBetweenVerts.Count > 1)
                {
                    Edge firstEdge = edgesBetweenVerts[0];
                    List<Edge> edgesToRemove = edgesBetweenVerts.ToList();
                    edgesToRemove.RemoveAt(0);
                    Vertex currEdgeEnd = firstEdge.End;
                    // Compares through TolerantVertex so a vertex merged into a tolerant vertex
                    // still matches the edge end. For example, with A (P to M) and B (M to Q)
                    // found between P and Q, A's end M is not Q, so A is re-ended at Q and B is
                    // dropped from Q's edge list; had A already ended at Q, its start would be
                    // moved to P instead.
                    if ((vEnd.Vertex.TolerantVertex ?? vEnd.Vertex) == currEdgeEnd)
                    {
                        firstEdge.SetStart(vStart.Vertex, curveRef);
                        vStart.Vertex.RemoveEdge(edgesBetweenVerts.Last());
                    }
                    else
                    {
                        firstEdge.SetEnd(vEnd.Vertex, curveRef);
                        vEnd.Vertex.RemoveEdge(edgesBetweenVerts.Last());
                    }
                    // Every discarded edge is unhooked from both sides of each face link; Faces is
                    // copied first because RemoveFace changes it during the loop.
                    foreach (Edge removeEdge in edgesToRemove)
                    {
                        foreach (Face removeFrom in removeEdge.Faces.ToList())
                        {
                            removeFrom.Edges.Remove(removeEdge);
                            removeEdge.RemoveFace(removeFrom);
                        }
                    }
                    newEdges.Add(firstEdge);
                }
                else
                {
                    newEdges.AddRange(edgesBetweenVerts);
                }
                // The current end becomes the next start, so each consecutive pair of vertex
                // references is visited once.
                vStart = vEnd;
            }
            // The curve's edge list is replaced wholesale, so an edge that was not found between
            // any consecutive pair is no longer listed on the curve.
            curveRef.Edges.Clear();
            curveRef.Edges.AddRange(newEdges);
            // Kept edges may have come from another curve reference in the lookup, so each one is
            // pointed back at this curve.
            foreach (Edge edge in newEdges)
            {
                edge.CurveReference = curveRef;
            }
        }

        /// <summary>
        /// When a curve has some edges removed we need to split it at the edges that aren't removed.
        /// Note: There is some left over side effects with the curves which is cleaned up when the predicate and original is fixed.
        /// </summary>
        private void SplitCurvesWithSomeRemovedEdges(Surface surface)
        {
            // Iterates over a copy because each split removes the curve from
            // surface.CurveReferences and inserts its pieces.
            foreach (CurveReference cRef in surface.CurveReferences.ToList())
            {
                if (cRef.Edges.Count > 0)
                {
                    // Curves whose edges all have zero faces are left untouched, since a run with
                    // faceCountToCheck 0 needs at least one edge with a face.
                    if (cRef.Edges.Any(e => e.NumberOfFaces > 0))
                    {
                        // With faceCountToCheck 0, edges with any face form runs that are cut out,
                        // and the leftover parts of the curve are discarded.
                        SplitCurveWithSomeRemovedEdges(surface, cRef, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the curve into edges with faces and edges without faces.
        /// The ones with faces will have their faces counts checked if it is the faceCountToCheck value.
        /// The ones that meet the faceCountToCheck will be included in the interval for the split.
        /// </summary>
        /// <param name="surface">The surface.</param>
        /// <param name="cRef">The curve reference.</param>
        /// <param name="faceCountToCheck">The face count to check for.</param>
        private void SplitCurveWithSomeRemovedEdges(Surface surface, CurveReference cRef, int faceCountToCheck)
        {
            // Pieces that will replace cRef on the surface, in the order they are created.
            List<CurveReference> newRefCurves = new List<CurveReference>();
            // Runs of consecutive edges whose face count exceeds faceCountToCheck; these become
            // the connected pieces cut from the curve.
            List<CurveSplitInterval> intervals = new List<CurveSplitInterval>();
            // Runs of consecutive edges with 1 to faceCountToCheck faces; these are matched to the
            // leftover pieces of each cut.
            List<CurveSplitInterval> outSideIntervals = new List<CurveSplitInterval>();
            // Single read-only pass that only fills the two run lists; the model is not changed
            // until all runs are known to be complete.
            for (int i = 0; i < cRef.Edges.Count; i++)
            {
                Edge edge = cRef.Edges[i];
                Edge? previousEdge = i == 0 ? null : cRef.Edges[i - 1];
                Edge? nextEdge = i == cRef.Edges.Count - 1 ? null : cRef.Edges[i + 1];

                // With faceCountToCheck 0, only edges with faces get in, and the else-if branch
                // below (which needs 0 < faces <= 0) can never run, so no outside runs are built.
                if (faceCountToCheck >= 1 || edge.NumberOfFaces > 0)
                {
                    CurveSplitInterval? curveSplitInterval = intervals.LastOrDefault();
                    CurveSplitInterval? previousOutsideInterval = outSideIntervals.LastOrDefault();
                    // Example with faceCountToCheck 1 and face counts [2,2,1,0,2]: edges 0 and 1
                    // form the first run, edge 2 forms an outside run, edge 3 joins nothing, and
                    // edge 4 starts a second run because the edge before it has 0 faces.
                    if (edge.NumberOfFaces > faceCountToCheck)
                    {
                        // A new run starts at the first qualifying edge or when the previous edge
                        // did not qualify; at index 0 the null previous edge makes the lifted
                        // comparison false, but intervals is empty there, so the null test starts
                        // the run.
                        if (curveSplitInterval == null || previousEdge?.NumberOfFaces <= faceCountToCheck)
                        {
                            // Both ends are matched by tolerance against this curve's vertex
                            // references; if either is missing, no run is started at this edge.
                            VertexReference? startVRef = cRef.VertexReferences.FirstOrDefault(v => v.Vertex.IsEqualToTolerant(edge.Start));
                            VertexReference? endVRef = cRef.VertexReferences.FirstOrDefault(v => v.Vertex.IsEqualToTolerant(edge.End));
                            if (startVRef != null && endVRef != null)
                            {
                                curveSplitInterval = new CurveSplitInterval() { Start = edge.Start, Edges = new List<Edge>() { edge }, VertexReferences = new List<VertexReference>() { startVRef, endVRef } };
                                intervals.Add(curveSplitInterval);
                            }
                        }
                        else
                        {
                            // When a run is extended, only the end vertex reference is added,
                            // because the edge's start is the previous edge's end and is already
                            // in the list.
                            VertexReference? endVRef = cRef.VertexReferences.FirstOrDefault(v => v.Vertex.IsEqualToTolerant(edge.End));
                            if (endVRef != null)
                            {
                                curveSplitInterval.Edges.Add(edge);
                                curveSplitInterval.VertexReferences.Add(endVRef);
                            }
                        }
                        if (curveSplitInterval != null)
                        {
                            // End is set only on the last edge of a run. A run whose last edge
                            // never sets End keeps a null End, and the null check after the loop
                            // then abandons the whole curve.
                            if (nextEdge == null || nextEdge.NumberOfFaces <= faceCountToCheck)
                            {
                                curveSplitInterval.End = edge.End;
                            }
                        }
                    }
                    else if (edge.NumberOfFaces > 0)
                    {
                        // An outside run is broken by an edge with no faces or by an edge that
                        // belongs to a main run, mirroring the rule for main runs.
                        if (previousOutsideInterval == null || (previousEdge?.NumberOfFaces <= 0 || previousEdge?.NumberOfFaces > faceCountToCheck))
                        {
                            VertexReference? startVRef = cRef.VertexReferences.FirstOrDefault(v => v.Vertex.IsEqualToTolerant(edge.Start));
                            VertexReference? endVRef = cRef.VertexReferences.FirstOrDefault(v => v.Vertex.IsEqualToTolerant(edge.End));
                            if (startVRef != null && endVRef != null)
                            {
                                previousOutsideInterval = new CurveSplitInterval() { Start = edge.Start, Edges = new List<Edge>() { edge }, VertexReferences = new List<VertexReference>() { startVRef, endVRef } };
                                outSideIntervals.Add(previousOutsideInterval);
                            }
                        }
                        else
                        {
                            VertexReference? endVRef = cRef.VertexReferences.FirstOrDefault(v => v.Vertex.IsEqualToTolerant(edge.End));
                            if (endVRef != null)
                            {
                                previousOutsideInterval.Edges.Add(edge);
                                previousOutsideInterval.VertexReferences.Add(endVRef);
                            }
                        }
                        if (previousOutsideInterval != null)
                        {
                            // Closes the outside run when the next edge is missing, faceless, or
                            // above faceCountToCheck.
                            if (nextEdge == null || nextEdge.NumberOfFaces <= 0 || nextEdge.NumberOfFaces > faceCountToCheck)
                            {
                                previousOutsideInterval.End = edge.End;
                            }
                        }
                    }
                }
            }
            // Returning here leaves the curve and surface unchanged, because the pass above only
            // read the model.
            if (intervals.Count == 0)
            {
                return;
            }
            // Any run without both end points makes the cut positions unknown, so the whole curve
            // is left as it is rather than split partially.
            if (intervals.Any(i => i?.Start?.Point == null || i.End?.Point == null))
            {
                return;
            }
            if (outSideIntervals.Any(i => i?.Start?.Point == null || i.End?.Point == null))
            {
                return;
            }
            // Curves that later runs may be cut from. It starts as cRef alone and grows by the
            // outside pieces when faceCountToCheck > 0.
            List<CurveReference> curvesToSplit = new List<CurveReference>();
            curvesToSplit.Add(cRef);
            // One counter is shared by connected and outside pieces, so names run _Split1,
            // _Split2, _Split3 across both kinds.
            int spltCount = 0;
            foreach (CurveSplitInterval interval in intervals)
            {
                spltCount++;
                // While only one candidate exists it is used directly; otherwise the run is cut
                // from the candidate whose edges contain all of the run's edges.
                CurveReference? refCurrCurve = curvesToSplit.Count == 1 ? curvesToSplit[0] : curvesToSplit.FirstOrDefault(c => interval.Edges.All(e => c.Edges.Contains(e)));
                if (refCurrCurve != null)
                {
                    // Prefers the run end's vertex on the current curve as the cut location and
                    // falls back to the run's own end point.
                    VertexReference? vRefOnInterval = interval.Start.TryFindVertexReferenceFromCurveReference(refCurrCurve);
                    Point3D vLocStart = vRefOnInterval != null ? vRefOnInterval.Vertex.Point.Point3D : interval.Start.Point.Point3D;
                    vRefOnInterval = interval.End.TryFindVertexReferenceFromCurveReference(refCurrCurve);
                    Point3D vLocEnd = vRefOnInterval != null ? vRefOnInterval.Vertex.Point.Point3D : interval.End.Point.Point3D;
                    // Split returns the piece between the two locations as connectedCurve and the
                    // remaining parts as notConnectedCurves.
                    refCurrCurve.Curve.Split(vLocStart, vLocEnd, out Curve? connectedCurve, out List<Curve> notConnectedCurves, true);
                    if (connectedCurve != null)
                    {
                        // With faceCountToCheck 0, cRef is never retired, so every run is cut from
                        // the original curve; otherwise the cut curve gives way to its pieces.
                        if (faceCountToCheck > 0)
                        {
                            curvesToSplit.Remove(refCurrCurve);
                        }
                        // If the curve being cut is an outside piece added earlier, it leaves the
                        // results because its parts replace it; for cRef this removes nothing.
                        newRefCurves.Remove(refCurrCurve);
                        connectedCurve.Name = cRef.CurveName + "_Split" + spltCount.ToString();
                        CurveReference cRefNew = new CurveReference()
                        {
                            Curve = connectedCurve,
                            OnBoundary = refCurrCurve.OnBoundary,
                            Surface = surface
                        };

                        CurveReference? originalCurrCurve = null;
                        // The new curve inherits the original curve entry, and the replaced key is
                        // dropped once its piece is no longer cut from (cRef's key is dropped
                        // after the loop). The outside pieces below share the same original.
                        if (_originalCurveReferenceMap.ContainsKey(refCurrCurve))
                        {
                            originalCurrCurve = _originalCurveReferenceMap[refCurrCurve];
                            if (faceCountToCheck > 0)
                            {
                                _originalCurveReferenceMap.Remove(refCurrCurve);
                            }
                            _originalCurveReferenceMap.Add(cRefNew, originalCurrCurve);
                        }

                        // The new curve takes over exactly the run's edges, and its vertex
                        // references are copied from the run's list below.
                        cRefNew.Edges.AddRange(interval.Edges);
                        newRefCurves.Add(cRefNew);
                        // Each copy moves the reference onto cRefNew and unregisters the old
                        // reference from its vertex.
                        foreach (VertexReference vRef in interval.VertexReferences)
                        {
                            AddVertexReferenceCopy(cRefNew, vRef);
                        }
                        // Edges must point at the curve that now lists them, or later lookups
                        // through Edge.CurveReference would reach the removed cRef.
                        foreach (Edge edge in cRefNew.Edges)
                        {
                            edge.CurveReference = cRefNew;
                        }
                        // Re-anchors every vertex reference to a point on the new curve: the first
                        // and last to the curve's end points, and the interior ones to the nearest
                        // curve point.
                        for (int i = 0; i < cRefNew.VertexReferences.Count; i++)
                        {
                            if (i == 0)
                            {
                                VertexReference vRef = cRefNew.UpdateVertexReference(connectedCurve.CurvePoints[0], null);
                                if (vRef.Vertex.TolerantVertex != null)
                                {
                                    NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(vRef.Vertex.TolerantVertex);
                                }
                            }
                            else if (i == interval.VertexReferences.Count - 1)
                            {
                                // The last index is taken from interval.VertexReferences, the list
                                // that was just copied into cRefNew.
                                VertexReference vRef = cRefNew.UpdateVertexReference(connectedCurve.CurvePoints[connectedCurve.CurvePoints.Count - 1], null);
                                if (vRef.Vertex.TolerantVertex != null)
                                {
                                    NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(vRef.Vertex.TolerantVertex);
                                }
                            }
                            else
                            {
                                // Nearest-point search by squared distance, which avoids square
                                // roots and keeps the same ordering; the index stays -1 only when
                                // the curve has no points.
                                double sqrDist = double.MaxValue;
                                int closestCrvPtIndex = -1;
                                for (int j = 0; j < cRefNew.Curve.CurvePoints.Count; j++)
                                {
                                    double currDist = cRefNew.Curve.CurvePoints[j].DistanceToSquared(cRefNew.VertexReferences[i].Point.Point3D);
                                    if (currDist < sqrDist)
                                    {
                                        sqrDist = currDist;
                                        closestCrvPtIndex = j;
                                    }
                                }
                                if (closestCrvPtIndex != -1)
                                {
                                    CurvePoint crvPtToUseForVRef = cRefNew.Curve.CurvePoints[closestCrvPtIndex];
                                    VertexReference vRef = cRefNew.UpdateVertexReference(crvPtToUseForVRef, null);
                                    // When the re-anchored vertex belongs to a tolerant vertex,
                                    // edges attached to that tolerant vertex are updated to follow
                                    // it.
                                    if (vRef.Vertex.TolerantVertex != null)
                                    {
                                        NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(vRef.Vertex.TolerantVertex);
                                    }
                                }
                            }
                        }
                        // Sorts the references after re-anchoring, since the interior ones were
                        // matched by distance and may be out of order along the curve.
                        cRefNew.SortVertexes();
                        // Leftover pieces are kept only when faceCountToCheck > 0; with 0 they are
                        // dropped and only the connected runs survive.
                        if (faceCountToCheck > 0)
                        {
                            foreach (Curve notConnectedCurve in notConnectedCurves)
                            {
                                // Increments before naming, so each leftover piece gets a name
                                // different from the connected piece made just before it.
                                spltCount++;
                                notConnectedCurve.Name = cRef.CurveName + "_Split" + spltCount.ToString();
                                CurveReference cRefOut = new CurveReference()
                                {
                                    Curve = notConnectedCurve,
                                    OnBoundary = refCurrCurve.OnBoundary,
                                    Surface = surface
                                };

                                // Leftover pieces share the original curve entry of the curve they
                                // were cut from.
                                if (originalCurrCurve != null)
                                {
                                    _originalCurveReferenceMap.Add(cRefOut, originalCurrCurve);
                                }

                                CurveSplitInterval? outsideInterval = null;
                                // With a single outside run, it is used without checking the
                                // piece's end points.
                                if (outSideIntervals.Count == 1)
                                {
                                    outsideInterval = outSideIntervals[0];
                                }
                                else
                                {
                                    foreach (CurveSplitInterval currOutsideInterval in outSideIntervals)
                                    {
                                        // Finds the run's end vertex references as the ones shared
                                        // with the Start and End vertices.
                                        VertexReference? outsideVRefOne = currOutsideInterval.VertexReferences.FirstOrDefault(v => currOutsideInterval.Start.VertexReferences.Contains(v));
                                        VertexReference? outsideVRefSecond = currOutsideInterval.VertexReferences.FirstOrDefault(v => currOutsideInterval.End.VertexReferences.Contains(v));
                                        if (outsideVRefOne?.Vertex.Point != null && outsideVRefSecond?.Vertex.Point != null)
                                        {
                                            // A piece matches a run when its two end points lie
                                            // within snap tolerance of the run's end vertices in
                                            // either direction; if several runs match, the last
                                            // one wins.
                                            if ((notConnectedCurve.CurvePoints[0].DistanceToSquared(outsideVRefOne.Vertex.Point) < Tolerance.SnapSquared &&
                                                notConnectedCurve.CurvePoints.Last().DistanceToSquared(outsideVRefSecond.Vertex.Point) < Tolerance.SnapSquared)
                                                ||
                                                (notConnectedCurve.CurvePoints[0].DistanceToSquared(outsideVRefSecond.Vertex.Point) < Tolerance.SnapSquared &&
                                                notConnectedCurve.CurvePoints.Last().DistanceToSquared(outsideVRefOne.Vertex.Point) < Tolerance.SnapSquared))
                                            {
                                                outsideInterval = currOutsideInterval;
                                            }
                                        }
                                    }
                                }

                                // A piece that matches no outside run gets no edges and is not
                                // added to the results.
                                if (outsideInterval != null)
                                {
                                    cRefOut.Edges.AddRange(outsideInterval.Edges);
                                    newRefCurves.Add(cRefOut);
                                    // Added as a candidate so a later run lying inside this piece
                                    // can be cut from it.
                                    curvesToSplit.Add(cRefOut);
                                    foreach (VertexReference vRef in outsideInterval.VertexReferences)
                                    {
                                        AddVertexReferenceCopy(cRefOut, vRef);
                                    }
                                    foreach (Edge edge in cRefOut.Edges)
                                    {
                                        edge.CurveReference = cRefOut;
                                    }
                                    // Re-anchors the piece's vertex references the same way as for
                                    // the connected piece: the ends to the curve ends and the
                                    // interior ones to the nearest curve point.
                                    for (int i = 0; i < cRefOut.VertexReferences.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            VertexReference vRef = cRefOut.UpdateVertexReference(notConnectedCurve.CurvePoints[0], null);
                                            if (vRef.Vertex.TolerantVertex != null)
                                            {
                                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(vRef.Vertex.TolerantVertex);
                                            }
                                        }
                                        else if (i == cRefOut.VertexReferences.Count - 1)
                                        {
                                            VertexReference vRef = cRefOut.UpdateVertexReference(notConnectedCurve.CurvePoints[notConnectedCurve.CurvePoints.Count - 1], null);
                                            if (vRef.Vertex.TolerantVertex != null)
                                            {
                                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(vRef.Vertex.TolerantVertex);
                                            }
                                        }
                                        else
                                        {
                                            double sqrDist = double.MaxValue;
                                            int closestCrvPtIndex = -1;
                                            for (int j = 0; j < cRefOut.Curve.CurvePoints.Count; j++)
                                            {
                                                double currDist = cRefOut.Curve.CurvePoints[j].DistanceToSquared(cRefOut.VertexReferences[i].Point.Point3D);
                                                if (currDist < sqrDist)
                                                {
                                                    sqrDist = currDist;
                                                    closestCrvPtIndex = j;
                                                }
                                            }
                                            if (closestCrvPtIndex != -1)
                                            {
                                                CurvePoint crvPtToUseForVRef = cRefOut.Curve.CurvePoints[closestCrvPtIndex];
                                                VertexReference vRef = cRefOut.UpdateVertexReference(crvPtToUseForVRef, null);
                                                if (vRef.Vertex.TolerantVertex != null)
                                                {
                                                    NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(vRef.Vertex.TolerantVertex);
                                                }
                                            }
                                        }
                                    }
                                    cRefOut.SortVertexes();
                                }
                            }
                        }
                    }
                }
            }
            // The index is read before removal so the pieces take the old curve's place in order;
            // the map key of cRef is dropped here because every piece now has its own entry.
            int curveIndex = surface.CurveReferences.IndexOf(cRef);
            _originalCurveReferenceMap.Remove(cRef);
            surface.RemoveCurve(cRef);
            // If no run produced a connected piece, newRefCurves is empty and cRef is simply
            // removed.
            surface.CurveReferences.InsertRange(curveIndex, newRefCurves);
        }

        /// <summary>
        /// Adds a copy of the vertex reference to the new curve reference and removes the old vertex.
        /// </summary>
        /// <param name="newCurveRef">The new curve reference.</param>
        /// <param name="vRefOnInterval">The v reference on interval.</param>
        private static void AddVertexReferenceCopy(CurveReference newCurveRef, VertexReference vRefOnInterval)
        {
            // The copy shares the same Vertex and Point objects; only the owning curve reference
            // differs.
            VertexReference vRefNew = new VertexReference()
            {
                Vertex = vRefOnInterval.Vertex,
                CurveReference = newCurveRef,
                Point = vRefOnInterval.Point
            };
            // Registers the copy on both its vertex and its new curve so lookups from either side
            // find it.
            vRefNew.Vertex.VertexReferences.Add(vRefNew);
            newCurveRef.VertexReferences.Add(vRefNew);
            // The old reference is unregistered from the vertex only; the list of the curve it
            // came from is not changed here.
            vRefOnInterval.Vertex.VertexReferences.Remove(vRefOnInterval);
        }

        /// <summary>
        /// Replaces edges and only requires passing a list of new edges to replace the old edges.
        /// The process records the old faces and new faces and update boundaries after re-assigning the new edges.
        /// After that the update needs to be made so that sessions dont fail, by having out of order vertex references.
        /// </summary>
        /// <param name="surface">The surface.</param>
        /// <param name="edgesToReplace">The edges to replace.</param>
        /// <param name="newEdges">The new edges with the vertices to split them at.</param>
        /// <param name="tolerance">The tolerance.</param>
        private void UpdateAndSplitOverlappingEdgesUpdateFaces(Surface surface, List<Edge> edgesToReplace, List<Tuple<Edge, List<Vertex>>> newEdges, double tolerance)
        {
            // Tracks how far the walk along the chain has reached. It decides which end of a new
            // edge to split from and how each new edge is oriented.
            Vertex? prevVertex = null;
            for (int i = 0; i < edgesToReplace.Count; i++)
            {
                Edge edgeToReplace = edgesToReplace[i];
                CurveReference edgeCurve = edgeToReplace.CurveReference;
                // For the first edge, the walk starts at the end not shared with the next old
                // edge, or at the end that the first new edge touches.
                if (i == 0)
                {
                    if (edgesToReplace.Count > 1)
                    {
                        // For example, with old edges A (P to Q) and B (Q to R), A's end Q meets
                        // B, so the walk starts at P.
                        if (edgeToReplace.End.IsEqualToTolerant(edgesToReplace[1].Start) || edgeToReplace.End.IsEqualToTolerant(edgesToReplace[1].End))
                        {
                            prevVertex = edgeToReplace.Start;
                        }
                        else
                        {
                            prevVertex = edgeToReplace.End;
                        }
                    }
                    else if (newEdges.Count > 1)
                    {
                        if (newEdges[0].Item1.Start.IsEqualToTolerant(edgeToReplace.Start) || newEdges[0].Item1.End.IsEqualToTolerant(edgeToReplace.Start))
                        {
                            prevVertex = edgeToReplace.Start;
                        }
                        else
                        {
                            prevVertex = edgeToReplace.End;
                        }
                    }
                    else
                    {
                        // A single old edge with one new edge starts from the old edge's Start.
                        prevVertex = edgeToReplace.Start;
                    }
                }
                // Curve references of the new edges placed on the face; after the face is
                // processed they inherit the old edge's original curve entry.
                HashSet<CurveReference> usedCurves = new HashSet<CurveReference>();
                // Only the first face is handled: the unconditional break at the end of the body
                // ends the loop after one pass, so the Faces collection changed by RemoveFace is
                // not enumerated further.
                foreach (Face face in edgeToReplace.Faces)
                {
                    face.Edges.Remove(edgeToReplace);
                    edgeToReplace.RemoveFace(face);
                    bool break1 = false;
                    List<Vertex> tolVerts = new List<Vertex>();
                    // Iterates over a copy because fully placed entries are removed from newEdges
                    // inside the loop.
                    foreach (Tuple<Edge, List<Vertex>> newEdgeData in newEdges.ToList())
                    {
                        List<Vertex> removeSplitData = new List<Vertex>();
                        bool keepEdgeToReplace = false;
                        foreach (Vertex tPoint in newEdgeData.Item2)
                        {
                            // True when the new edge's End is where the walk currently stands;
                            // this flag is passed to SplitEdge.
                            bool splitOnEnd = newEdgeData.Item1.End.IsEqualToTolerant(prevVertex);
                            Edge? splitEdge = SplitEdge(surface, newEdgeData.Item1, tPoint, splitOnEnd, tolerance);
                            if (splitEdge != null)
                            {
                                face.AddEdge(splitEdge);
                            }

                            // Vertices that are or have a tolerant vertex are collected so their
                            // edges can be re-anchored to the main vertex after splitting.
                            if (tPoint is TVertex || tPoint.TolerantVertex != null)
                            {
                                tolVerts.Add(tPoint);
                            }
                            // Marks that this new edge had split vertices to process, and advances
                            // the walk to the split point.
                            break1 = true;
                            prevVertex = tPoint;
                            removeSplitData.Add(tPoint);
                            // A split point at either end of the old edge means the walk has
                            // reached the end of the edge being replaced, so splitting of this new
                            // edge stops here.
                            if (edgeToReplace.End.IsEqualToTolerant(tPoint) || edgeToReplace.Start.IsEqualToTolerant(tPoint))
                            {
                                // If a split piece was produced at the old edge's end, the
                                // remainder of the new edge is kept for the next old edge.
                                if (splitEdge != null)
                                {
                                    keepEdgeToReplace = true;
                                    break;
                                }
                                else if (edgeToReplace.End.IsEqualToTolerant(tPoint))
                                {
                                    if (newEdgeData.Item1.End.IsEqualToTolerant(tPoint))
                                    {
                                        // Both edges' directions at the shared vertex are
                                        // normalized, each negated when taken at an edge's end; a
                                        // negative dot product (angle over 90 degrees) keeps the
                                        // new edge for later instead of placing it whole on this
                                        // face.
                                        if (Vector3D.DotProduct(edgeToReplace.GetEndDirection(false).Normalized() * -1, newEdgeData.Item1.GetEndDirection(false).Normalized() * -1) < 0)
                                        {
                                            keepEdgeToReplace = true;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        if (Vector3D.DotProduct(edgeToReplace.GetEndDirection(false).Normalized() * -1, newEdgeData.Item1.GetStartDirection(false).Normalized()) < 0)
                                        {
                                            keepEdgeToReplace = true;
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    // Same test as above, for the case where the split point is
                                    // the old edge's Start.
                                    if (newEdgeData.Item1.End.IsEqualToTolerant(tPoint))
                                    {
                                        if (Vector3D.DotProduct(edgeToReplace.GetStartDirection(false).Normalized(), newEdgeData.Item1.GetEndDirection(false).Normalized() * -1) < 0)
                                        {
                                            keepEdgeToReplace = true;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        if (Vector3D.DotProduct(edgeToReplace.GetStartDirection(false).Normalized(), newEdgeData.Item1.GetStartDirection(false).Normalized()) < 0)
                                        {
                                            keepEdgeToReplace = true;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        // Consumed split vertices are removed so the next old edge continues from
                        // the remaining ones.
                        newEdgeData.Item2.RemoveAll(v => removeSplitData.Contains(v));
                        if (break1)
                        {
                            foreach (Vertex vert in tolVerts)
                            {
                                // Every edge on the tolerant main vertex gets its matching ends
                                // set to that main vertex, so split pieces and neighbours share
                                // one vertex object.
                                Vertex mainVert = vert.TolerantVertex ?? vert;
                                foreach (Edge vertEdge in mainVert.Edges.ToList())
                                {
                                    Vertex vertEdgeStart = vertEdge.Start.TolerantVertex ?? vertEdge.Start;
                                    Vertex vertEdgeEnd = vertEdge.End.TolerantVertex ?? vertEdge.End;
                                    if (vertEdgeStart == mainVert)
                                    {
                                        vertEdge.SetStart(vertEdgeStart, vertEdge.CurveReference);
                                    }
                                    if (vertEdgeEnd == mainVert)
                                    {
                                        vertEdge.SetEnd(vertEdgeEnd, vertEdge.CurveReference);
                                    }
                                    // An edge whose two ends resolve to the same vertex has
                                    // collapsed to zero length and is removed from its faces,
                                    // curve and surface.
                                    if (vertEdgeStart == vertEdgeEnd)
                                    {
                                        foreach (Face removeFrom in vertEdge.Faces.ToList())
                                        {
                                            removeFrom.Edges.Remove(vertEdge);
                                            vertEdge.RemoveFace(removeFrom);
                                        }
                                        _surface.RemoveEdgeFromCurveAndSurface(vertEdge);
                                    }
                                }
                            }
                            // The new edge goes onto the face as a whole only when all its split
                            // vertices are used and the direction tests did not keep it back.
                            if (newEdgeData.Item2.Count == 0 && !keepEdgeToReplace)
                            {
                                if (!face.Edges.Contains(newEdgeData.Item1))
                                {
                                    face.AddEdge(newEdgeData.Item1);
                                }
                                newEdges.Remove(newEdgeData);
                                usedCurves.Add(newEdgeData.Item1.CurveReference);
                            }
                            // Processing stops at the first new edge that had split vertices; the
                            // remaining new edges wait for the next old edge.
                            break;
                        }
                        else
                        {
                            // A new edge without split vertices is placed whole on the face, and
                            // the walk moves to its far end.
                            if (!face.Edges.Contains(newEdgeData.Item1))
                            {
                                face.AddEdge(newEdgeData.Item1);
                            }
                            // For example, a new edge Q to R reached at Q moves prevVertex to R,
                            // and one reached at R moves it to Q.
                            prevVertex = newEdgeData.Item1.Start.IsEqualToTolerant(prevVertex) ? newEdgeData.Item1.End : newEdgeData.Item1.Start;
                            newEdges.Remove(newEdgeData);
                            usedCurves.Add(newEdgeData.Item1.CurveReference);
                        }
                    }
                    break;
                }

                // Drops the old edge's end vertex references from its curve, unless the helper
                // finds that another edge with faces still uses them.
                VertexReference? vRef = edgeCurve.VertexReferences.FirstOrDefault(v => edgeToReplace.Start.GetVertexReferences().Contains(v));
                if (vRef != null)
                {
                    TryRemoveVertexReferenceFromCurveAndKeepConnections(edgeCurve, edgeToReplace, edgeToReplace.Start, vRef);
                }
                vRef = edgeCurve.VertexReferences.FirstOrDefault(v => edgeToReplace.End.GetVertexReferences().Contains(v));
                if (vRef != null)
                {
                    TryRemoveVertexReferenceFromCurveAndKeepConnections(edgeCurve, edgeToReplace, edgeToReplace.End, vRef);
                }
                // An old edge left with no faces is also detached from both of its vertices.
                if (edgeToReplace.NumberOfFaces == 0)
                {
                    edgeToReplace.Start.RemoveEdge(edgeToReplace);
                    edgeToReplace.End.RemoveEdge(edgeToReplace);
                }

                // New edges' curves inherit the old curve's original entry; curves that already
                // have an entry keep it.
                if (_originalCurveReferenceMap.ContainsKey(edgeCurve))
                {
                    CurveReference origCurveRef = _originalCurveReferenceMap[edgeCurve];
                    foreach (CurveReference newCurveRef in usedCurves)
                    {
                        if (!_originalCurveReferenceMap.ContainsKey(newCurveRef))
                        {
                            _originalCurveReferenceMap.Add(newCurveRef, origCurveRef);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to remove a vertex reference from a curve and keeps connections correct for tolerant and else.
        /// </summary>
        /// <param name="edgeCurve">The edge curve.</param>
        /// <param name="edgeToReplace">The edge to replace.</param>
        /// <param name="vertex">The vertex.</param>
        /// <param name="vRef">The reference.</param>
        private void TryRemoveVertexReferenceFromCurveAndKeepConnections(CurveReference edgeCurve, Edge? edgeToReplace, Vertex vertex, VertexReference vRef)
        {
            //There could be edges connected to this edge that are from other curve references.
            //we want to check if this vRef is being used for any other edges on another curve.
            Edge? otherEdge = edgeToReplace == null ? null : edgeCurve.Edges.FirstOrDefault(e => e != edgeToReplace && (e.Start.IsEqualToTolerant(vRef.Vertex) || e.End.IsEqualToTolerant(vRef.Vertex)));
            // Setting vRef to null keeps the reference on the curve when another edge of the same
            // curve that still has faces meets at that vertex; the calls below then receive null.
            // With no edgeToReplace, this check is skipped.
            if (otherEdge != null && otherEdge.NumberOfFaces > 0)
            {
                vRef = null;
            }

            edgeCurve.VertexReferences.Remove(vRef);
            // Pending connections recorded for the removed reference are handed to another
            // reference on the same tolerant vertex so they are not lost.
            if (vRef != null && _connectedNotEvaluatedVRefs != null && _connectedNotEvaluatedVRefs.ContainsKey(vRef))
            {
                foreach (VertexReference notEvalVRef in vRef.Vertex.GetTolerantVertexReferences())
                {
                    if (notEvalVRef != vRef)
                    {
                        if (!_connectedNotEvaluatedVRefs.ContainsKey(notEvalVRef))
                        {
                            // Creates an empty set for the receiving reference before merging into
                            // it.
                            _connectedNotEvaluatedVRefs[notEvalVRef] = new HashSet<VertexReference>();
                        }
                        foreach (VertexReference newNotEvalVRef in _connectedNotEvaluatedVRefs[vRef])
                        {
                            _connectedNotEvaluatedVRefs[notEvalVRef].Add(newNotEvalVRef);
                        }

                        // Only the first other tolerant reference receives the connections.
                        break;
                    }
                }
            }
            // The vertex passed is the old edge's Start or End, so its own reference list is
            // updated as well.
            if (vertex != null)
            {
                vertex.DeleteVertexReference(vRef);
            }
        }
    }
}
