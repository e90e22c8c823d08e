/*
 * Cleans up and rebuilds the edge, vertex and curve topology of a Surface built from NURBS
 * patches. A set of private tests and searches picks the next vertex reference for a vertex group
 * and decides whether two curves are parallel or edge-loop neighbours, using the shared
 * `_copyCurveToEdgeMap`, `_vertexRefsMap` and `_vertexTolerance` state of the partial class.
 * Larger passes replace edges with existing, more accurate ones, remove surplus face links, and
 * chain edges after dropping needless vertex references. They also repair partially collapsed
 * faces before a final sweep deletes vertices that have no edges. The static helpers split closed
 * patches and create one boundary curve per trim curve or per non-degenerate parameter border,
 * sampling points by a length rule. They also build curve segments for trim curves in parallel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using System.Linq;
using Tuple = System.Tuple;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System.Text.Json;
using GALDALOR.Commons.SurfaceGeometryJson;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class NurbsSurfaceHelper
    {
        #region Vertex group private functions

        /// <summary>
        /// Find the correct opposite vertex reference in a valid vertex reference group.
        /// Also, updates overlapping curves or polishes out vertex with only to connections with a neighbour in the valid vertex group
        /// </summary>
        private VertexReference GetConnectionVertexRef(List<VertexReference> tolerantVertexReferences, Dictionary<VertexReference, VertexReference> validVertexRefGroup, Dictionary<VertexReference, Tuple<VertexReference, int>> separatedVertexRefs, VertexReference vRef)
        {
            // First choice: the vertex is shared by several references, so a reference on another
            // curve at the same vertex is taken if it is in the tolerant list and not yet a key of
            // the valid group.
            if (vRef.Vertex.VertexReferences.Count > 1)
            {
                // FirstOrDefault follows the order of the vertex's reference list, so when several
                // candidates qualify only the first is used.
                var connectedCurveVertexRef = vRef.Vertex.VertexReferences.FirstOrDefault(v => v != vRef && tolerantVertexReferences.Contains(v) && !validVertexRefGroup.ContainsKey(v));
                if (connectedCurveVertexRef != null)
                    return connectedCurveVertexRef;
            }

            // Second choice, only for a reference not in separatedVertexRefs: another reference on
            // the same curve, which must also not be separated, meaning a point where the curve
            // overlaps itself.
            if (!separatedVertexRefs.ContainsKey(vRef))
            {
                VertexReference overlappingVertexRef = vRef.CurveReference.VertexReferences.FirstOrDefault(v => v != vRef && tolerantVertexReferences.Contains(v) && !validVertexRefGroup.ContainsKey(v) && !separatedVertexRefs.ContainsKey(v));
                if (overlappingVertexRef != null)
                    return overlappingVertexRef;
            }

            //Tolerance vertex
            VertexReference matchingVertexRef = _vertexRefsMap[vRef];
            // Third choice goes through `_vertexRefsMap`: each other reference of the mapped
            // reference's tolerant vertex that is itself mapped is translated back through the
            // map, and accepted under the same list and group tests.
            if (matchingVertexRef.Vertex.TolerantVertex != null)
            {
                foreach (var vr in matchingVertexRef.Vertex.TolerantVertex.GetVertexReferences())
                {
                    if (vr != matchingVertexRef && _vertexRefsMap.ContainsKey(vr))
                    {
                        var matchingToleranceVertexRef = _vertexRefsMap[vr];
                        if (tolerantVertexReferences.Contains(matchingToleranceVertexRef) &&
                            !validVertexRefGroup.ContainsKey(matchingToleranceVertexRef))
                            return matchingToleranceVertexRef;
                    }
                }
            }

            // Last fallback returns vRef itself when it is not yet grouped and its curve has an
            // edge shared by two faces; null tells the caller no connection was found.
            if (!validVertexRefGroup.ContainsKey(vRef) && CurveCouplesTwoFaces(vRef.CurveReference))
                return vRef;

            return null;
        }

        /// <summary>
        /// Rejects pairs that bound the same single face, or that meet at one vertex and leave it
        /// in different directions, before running the costlier overlap test; on an early rejection
        /// curveDistance stays double.MaxValue.
        /// </summary>
        private bool CurvesAreValidParallelNeigbours(CurveReference baseCurve, CurveReference curveToCompare, out double curveDistance)
        {
            curveDistance = double.MaxValue;

            if (CurvesConnectedToSameFace(baseCurve, curveToCompare))
                return false;

            if (CurvesConnectedNotOverlapping(baseCurve, curveToCompare))
                return false;

            // Both overlap tolerances are 0.015; of the out values only the distance is kept, and
            // it is written by IsOverlapping whether or not overlap is found.
            if (baseCurve.Curve.IsOverlapping(curveToCompare.Curve, 0.015, 0.015, out _, out _, out _, out curveDistance))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Edge-loop neighbours are curves whose two-face edges share a face; the distance is
        /// measured from baseRef's vertex point to refToCompare's point, not along the curves.
        /// </summary>
        private bool CurvesAreValidEdgeloopNeigbours(VertexReference baseRef, VertexReference refToCompare, out double curveDistance)
        {
            curveDistance = double.MaxValue;
            if (CoupledCurvesConnectedToSameFace(baseRef.CurveReference, refToCompare.CurveReference))
            {
                curveDistance = baseRef.Vertex.Point.DistanceTo(refToCompare.Point);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both curves must be keys of `_copyCurveToEdgeMap`, otherwise the answer is false; it is
        /// true when any one-face edge of baseCurve and any one-face edge of curveToCompare have
        /// the same first face.
        /// </summary>
        private bool CurvesConnectedToSameFace(CurveReference baseCurve, CurveReference curveToCompare)
        {
            if (_copyCurveToEdgeMap.ContainsKey(baseCurve) && _copyCurveToEdgeMap.ContainsKey(curveToCompare))
            {
                foreach (var edgeTuple in _copyCurveToEdgeMap[baseCurve])
                {
                    if (edgeTuple.Item1.NumberOfFaces == 1)
                    {
                        foreach (var edgeTupleToCompare in _copyCurveToEdgeMap[curveToCompare])
                        {
                            if ((edgeTupleToCompare.Item1.NumberOfFaces == 1 &&
                                 edgeTupleToCompare.Item1.Faces.First() == edgeTuple.Item1.Faces.First()))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each tangent is taken at the shared end and negated at an end point, so both point away
        /// from the shared vertex along their own curve. An angle above 90 means the curves leave
        /// the vertex in different directions. For example, two collinear curves joined end to
        /// start give opposite tangents (180) and return true, while curves leaving in the same
        /// direction give about 0 and return false.
        /// </summary>
        private bool CurvesConnectedNotOverlapping(CurveReference baseCurve, CurveReference curveToCompare)
        {
            var vertexRefs = baseCurve.VertexReferences.Where(vr => vr.Vertex.VertexReferences.Exists(v => v.CurveReference == curveToCompare)).ToList();
            // Only exactly one shared vertex is handled; none, or two or more, give false.
            if (vertexRefs.Count == 1)
            {
                var vertexRef = vertexRefs[0];
                if (vertexRef.Vertex.VertexReferences.Exists(v => v.CurveReference == curveToCompare))
                {
                    Vector3DS baseTangent = new Vector3DS(0, 0, 0);
                    bool foundTangentBase = false;
                    // Squared distances are compared with Tolerance.SnapSquared; if the shared
                    // vertex lies at neither end of baseCurve, no tangent is found and the result
                    // is false.
                    if (vertexRef.Vertex.Point.DistanceToSquared(baseCurve.Curve.CurvePoints[0]) < Tolerance.SnapSquared)
                    {
                        baseTangent = baseCurve.Curve.GetDirectionVector(baseCurve.Curve.CurvePoints[0].Point3D);
                        foundTangentBase = true;
                    }
                    else if (vertexRef.Vertex.Point.DistanceToSquared(baseCurve.Curve.CurvePoints[baseCurve.Curve.CurvePoints.Count - 1]) < Tolerance.SnapSquared)
                    {
                        baseTangent = baseCurve.Curve.GetDirectionVector(baseCurve.Curve.CurvePoints[baseCurve.Curve.CurvePoints.Count - 1].Point3D) * -1;
                        foundTangentBase = true;
                    }

                    if (foundTangentBase)
                    {
                        if (vertexRef.Vertex.Point.DistanceToSquared(curveToCompare.Curve.CurvePoints[0]) < Tolerance.SnapSquared)
                        {
                            Vector3DS compareTangent = curveToCompare.Curve.GetDirectionVector(curveToCompare.Curve.CurvePoints[0].Point3D);

                            // The same above-90 test is applied whichever end of curveToCompare
                            // touches the vertex.
                            if (OBBEBEX.One.Geometry.Vector3D.AngleBetween(baseTangent, compareTangent) > 90)
                                return true;
                        }
                        else if (vertexRef.Vertex.Point.DistanceToSquared(curveToCompare.Curve.CurvePoints[curveToCompare.Curve.CurvePoints.Count - 1]) < Tolerance.SnapSquared)
                        {
                            Vector3DS compareTangent = curveToCompare.Curve.GetDirectionVector(curveToCompare.Curve.CurvePoints[curveToCompare.Curve.CurvePoints.Count - 1].Point3D) * -1;

                            if (OBBEBEX.One.Geometry.Vector3D.AngleBetween(baseTangent, compareTangent) > 90)
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Two-face counterpart of CurvesConnectedToSameFace: true when any face of a two-face edge
        /// on baseCurve is also a face of a two-face edge on curveToCompare.
        /// </summary>
        private bool CoupledCurvesConnectedToSameFace(CurveReference baseCurve, CurveReference curveToCompare)
        {
            if (_copyCurveToEdgeMap.ContainsKey(baseCurve) && _copyCurveToEdgeMap.ContainsKey(curveToCompare))
            {
                foreach (var edgeTuple in _copyCurveToEdgeMap[baseCurve])
                {
                    if (edgeTuple.Item1.NumberOfFaces == 2)
                    {
                        foreach (var edgeTupleToCompare in _copyCurveToEdgeMap[curveToCompare])
                        {
                            if (edgeTupleToCompare.Item1.NumberOfFaces == 2)
                            {
                                if (edgeTupleToCompare.Item1.Faces.Any(f => edgeTuple.Item1.Faces.Contains(f)))
                                    return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when at least one mapped edge of the curve is shared by exactly two faces; an
        /// unmapped curve gives false.
        /// </summary>
        private bool CurveCouplesTwoFaces(CurveReference baseCurve)
        {
            if (_copyCurveToEdgeMap.ContainsKey(baseCurve))
            {
                foreach (var edgeTuple in _copyCurveToEdgeMap[baseCurve])
                {
                    if (edgeTuple.Item1.NumberOfFaces == 2)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Internal check for finding existing edges on internal connections through surfaces
        /// </summary>
        private void ReplaceCurvesWithAnExistingAndMoreAccurateCurve(Surface surface, double tolerance)
        {
            //First loop: search for edges on face
            //Second loop: search in adjacent surface (since there is a risk that the wrong surface is the target at the first search)
            for (int loop = 0; loop < 2; loop++)
            {
                // Loop 0 passes null as the surface to NurbsSurfaceEdgeReplacer, so the search
                // stays on the face; loop 1 passes the surface so adjacent surfaces are searched
                // too.
                foreach (Face face in surface.Faces)
                {
                    if (face.Geometry is SurfaceTrimmedPatch)
                    {
                        // Iterating a copy lets face.Edges change during the update below without
                        // breaking the enumeration.
                        var edges = face.Edges.ToList();
                        foreach (Edge edge in edges)
                        {
                            // Only edges with one face or with more than two faces are handled;
                            // free edges (0) and normally shared edges (2) are left as they are.
                            if (edge.NumberOfFaces > 0 && edge.NumberOfFaces != 2)
                            {
                                //Support for only one edge, since loops are dobble the with, so only 1 edge will not trigger this
                                var singleEdgeList = new List<Edge>();
                                singleEdgeList.Add(edge);
                                NurbsSurfaceEdgeReplacer edgesOnSeries = new NurbsSurfaceEdgeReplacer(singleEdgeList,
                                    face, loop > 0 ? surface : null, tolerance);
                                var foundEdges = edgesOnSeries.FindEdges();

                                // A null or empty result leaves the edge unchanged.
                                if (foundEdges != null && foundEdges.Count > 0)
                                {
                                    //Check to see if a better fit exist alrerady on the faces
                                    if (foundEdges.Count > 1)
                                    {
                                        // With several candidates, the edge is skipped when the
                                        // face already holds a more accurate one; continue moves
                                        // on to the next edge.
                                        if (DoesMoreAccurateEdgeAlreadyExistOnFace(face, foundEdges.Select(e => e.Item1).ToList()))
                                            continue;
                                    }

                                    UpdateAndSplitOverlappingEdgesUpdateFaces(surface, singleEdgeList, foundEdges, tolerance);
                                }
                            }
                        }
                    }
                }
            }

            //Special operation here: remove unremoved edges that are already removed on the other side of the edge
            //A bug, but this is a possible fit without too much overhead.
            foreach (CurveReference cRef in surface.CurveReferences)
            {
                // Targets curves with more than two vertex references whose edges all have at
                // least two faces and at least one has more than two.
                if (cRef.VertexReferences.Count > 2)
                {
                    if (cRef.Edges.All(e => e.NumberOfFaces > 1))
                    {
                        if (cRef.Edges.Any(e => e.NumberOfFaces > 2))
                        {
                            //Potential bug-prone area
                            //There can be multiple nr2 edges, but will only delete 3 or higher
                            Edge nr2EEdge = cRef.Edges.FirstOrDefault(e => e.NumberOfFaces == 2);
                            // Without an edge that has exactly two faces there is no reference
                            // face pair, so the curve is skipped, including the empty-edge check
                            // below.
                            if (nr2EEdge == null)
                                continue;

                            foreach (Edge curveRefEdge in cRef.Edges.Where(e => e.NumberOfFaces > 2).ToList())
                            {
                                // An over-shared edge that holds both faces of the reference edge
                                // is detached from every other face. For example, with the
                                // reference edge on faces A and B and another edge on A, B and C,
                                // face C drops that edge and it keeps A and B.
                                if (nr2EEdge.Faces.All(f => curveRefEdge.Faces.Contains(f)))
                                {
                                    // Iterating a copy is needed because RemoveFace changes
                                    // curveRefEdge.Faces.
                                    var removeFace = curveRefEdge.Faces.ToList();
                                    foreach (var face in removeFace)
                                    {
                                        if (!nr2EEdge.Faces.Contains(face))
                                        {
                                            face.Edges.Remove(curveRefEdge);
                                            curveRefEdge.RemoveFace(face);
                                        }
                                    }
                                }
                            }
                            // Curves handled here skip the empty-edge check below.
                            continue;
                        }
                    }
                }

                // A curve left with no edges releases each of its vertex references; iterating a
                // copy because the removal changes the list.
                if (cRef.Edges.Count == 0)
                {
                    foreach (var vRef in cRef.VertexReferences.ToList())
                        TryRemoveVertexReferenceFromCurveAndKeepConnections(cRef, null, null, vRef);
                }
            }
        }

        /// <summary>
        /// The order matters: surplus vertex references are dropped and edges chained, curves that
        /// lost some edges are split, and the drop-and-chain step is repeated on the result.
        /// Collapsed faces are repaired after that, and only then are vertices without edges
        /// deleted.
        /// </summary>
        private void ChainAndCleanupEdgesAndVertices(Surface surface)
        {
            //Chain edges
            //This point will split
            List<CurveReference> chainedCurves = new List<CurveReference>();
            //Remove unnecessary vertex references
            foreach (CurveReference cRef in surface.CurveReferences)
            {
                // Only curves whose edges all have exactly two faces qualify; a curve with no
                // edges also passes, because Any is false on an empty list.
                if (!cRef.Edges.Any(e => e.NumberOfFaces != 2))
                {
                    if (cRef.VertexReferences.Count > 2)
                    {
                        // 10 is passed as angleInsertVertex; a true result marks the curve for
                        // chaining once all curves are checked.
                        if (cRef.RemoveUnnecessaryVertexReferences(angleInsertVertex: 10))
                        {
                            chainedCurves.Add(cRef);
                        }
                    }
                }
            }

            // Vertices left without references are removed before chaining, so the chaining does
            // not see them.
            surface.Vertices.RemoveUnreferencedVertices();
            foreach (var cRef in chainedCurves)
                ChainEdgesAlongCurve(cRef);


            //Some split needs to be cleaned up: count the number of edges and check if they are overlapping each other.
            //Subsequent splits here should not be chained
            SplitCurvesWithSomeRemovedEdges(surface);

            //Remove unnecessary vertex references
            //Some vertices need to be released due to missing edges on some streches (holes). Could have used islands to solve it, but one cannot know teh inner and outer edge.
            chainedCurves.Clear();
            // Same filter as the first pass, now over the curves produced by the split.
            foreach (CurveReference cRef in surface.CurveReferences)
            {
                if (!cRef.Edges.Any(e => e.NumberOfFaces != 2))
                {
                    if (cRef.VertexReferences.Count > 2)
                    {
                        if (cRef.RemoveUnnecessaryVertexReferences(angleInsertVertex: 10))
                        {
                            chainedCurves.Add(cRef);
                        }
                    }
                }
            }

            surface.Vertices.RemoveUnreferencedVertices();
            foreach (var cRef in chainedCurves)
                ChainEdgesAlongCurve(cRef);

            //Repair partially collapsed faces. This needs to be done after vertex merge and before vertex cleanup
            MergeEdgesOnPartiallyCollapsedFaces(surface);

            //Clean up vertices and surface. Remove unreferenced Vertices
            foreach (CurveReference cRef in surface.CurveReferences)
            {
                // Iterating a copy, because deleting references changes cRef.VertexReferences.
                foreach (VertexReference vRef in cRef.VertexReferences.ToList())
                {
                    // A vertex with no edges loses all its references, through its tolerant vertex
                    // when it has one so that the tolerant vertex lets go of them as well.
                    if (vRef.Vertex.Edges.Count == 0)
                    {
                        if (vRef.Vertex.TolerantVertex != null)
                        {
                            // Walking from the last index down keeps the remaining indexes valid
                            // if each deletion removes the reference from this list.
                            for (int i = vRef.Vertex.VertexReferences.Count - 1; i >= 0; i--)
                            {
                                vRef.Vertex.TolerantVertex.DeleteVertexReference(vRef.Vertex.VertexReferences[i]);
                            }
                        }
                        else
                            vRef.Vertex.DeleteVertexReferences();
                    }
                }
            }

            // Vertices whose references were all deleted above are removed here.
            surface.Vertices.RemoveUnreferencedVertices();
        }

        /// <summary>
        /// A partially collapsed face shows up as a vertex where one face uses four of the vertex's
        /// edges. Pairs of edges with matching end vertices are merged into one, and the pass
        /// restarts after each merge until a full pass merges nothing.
        /// </summary>
        private void MergeEdgesOnPartiallyCollapsedFaces(Surface surface)
        {
            foreach (Vertex vertex in surface.Vertices.ToList())
            {
                // Only vertices with more than two edges can be such a crossing.
                if (vertex.Edges.Count > 2)
                {
                    //Cross vertex - could be a partially collapsed face. This face has 3 edges on all sides, but will create a vortex in the middle. Find these
                    Dictionary<Face, int> faceConnectedCounter = new Dictionary<Face, int>();
                    // Counts, for each face, how many of this vertex's edges it uses.
                    foreach (Edge edge in vertex.Edges)
                    {
                        foreach (Face face in edge.Faces)
                        {
                            if (faceConnectedCounter.ContainsKey(face))
                            {
                                faceConnectedCounter[face]++;
                            }
                            else
                            {
                                faceConnectedCounter.Add(face, 1);
                            }
                        }
                    }

                    // A face using exactly four of the edges is taken as the vortex face; only the
                    // first such face found is handled.
                    if (faceConnectedCounter.ContainsValue(4))
                    {
                        var vortexFaceTuple = faceConnectedCounter.First(f => f.Value == 4);
                        var vortexFace = vortexFaceTuple.Key;

                        bool mergeCompleted = false;

                        // Each merge changes vertex.Edges, so the loop breaks out and rebuilds
                        // edgeList from scratch until a pass completes without a merge.
                        do
                        {
                            mergeCompleted = false;
                            var edgeList = vertex.Edges.ToList();
                            // Each unordered pair of edges is compared once (e < c).
                            for (int e = 0; e < edgeList.Count - 1; e++)
                            {
                                Edge baseEdgeInDoubleCurve = edgeList[e];
                                // An edge with an end vertex that has no references is removed
                                // from its curve and the surface instead of being compared.
                                if (baseEdgeInDoubleCurve.Start.GetVertexReferences().Count == 0 ||
                                    baseEdgeInDoubleCurve.End.GetVertexReferences().Count == 0)
                                {
                                    surface.RemoveEdgeFromCurveAndSurface(baseEdgeInDoubleCurve);
                                }
                                else
                                {
                                    for (int c = e + 1; c < edgeList.Count; c++)
                                    {
                                        Edge edgeInDoubleCurveToCompare = edgeList[c];

                                        if (edgeInDoubleCurveToCompare.Start.GetVertexReferences().Count == 0 ||
                                            edgeInDoubleCurveToCompare.End.GetVertexReferences().Count == 0)
                                        {
                                            surface.RemoveEdgeFromCurveAndSurface(edgeInDoubleCurveToCompare);
                                        }
                                        else if (baseEdgeInDoubleCurve.AreEdgeVerticesEqual(edgeInDoubleCurveToCompare, Tolerance.Snap, out var isSkewed, false))
                                        {
                                            //Same direction.
                                            //Repair by doing this
                                            //1. Pick up middle of edges to split. Split base curve here and create a new curve for the other edge.
                                            //2. Need to be sure which edge is connected to vortex face. This edge needs to be used as the longes edge, where the edge split curve must be the shortest edge. Reorient if needed.
                                            //3. Create new edges and Replace face edge references if necessary - same appricate here - be sure to reconne the topology
                                            //5. Repeat pairing edges on entire surface until no merges has been done. Then remove vortex structure

                                            VertexReference startVRef = edgeInDoubleCurveToCompare.GetStartVertexReference();
                                            // The pair share both end vertices within
                                            // Tolerance.Snap. The compare edge is dissolved into
                                            // the base edge, and its curve is rebuilt from the
                                            // parts that other edges still use.
                                            VertexReference endVRef = edgeInDoubleCurveToCompare.GetEndVertexReference();

                                            if (startVRef != null && endVRef != null)
                                            {
                                                // The end points are copied before the vertex
                                                // references are removed, because they are needed
                                                // later to split the curve.
                                                Point3D startPoint = startVRef.Point.Point3D;
                                                Point3D endPoint = endVRef.Point.Point3D;

                                                // This curve is replaced by the split pieces below
                                                // and removed from the surface at the end.
                                                CurveReference collapseRefToDelete = edgeInDoubleCurveToCompare.CurveReference;
                                                TryRemoveVertexReferenceFromCurveAndKeepConnections(collapseRefToDelete, edgeInDoubleCurveToCompare, edgeInDoubleCurveToCompare.Start, startVRef);
                                                TryRemoveVertexReferenceFromCurveAndKeepConnections(collapseRefToDelete, edgeInDoubleCurveToCompare, edgeInDoubleCurveToCompare.End, endVRef);
                                                surface.RemoveEdgeFromCurveAndSurface(edgeInDoubleCurveToCompare);

                                                // Every face of the removed edge drops it, and each
                                                // face except the vortex face takes the base edge in
                                                // its place; iterating a copy because RemoveFace
                                                // changes the face list.
                                                foreach (Face faceOnDoubleCurve in edgeInDoubleCurveToCompare.Faces.ToList())
                                                {
                                                    faceOnDoubleCurve.Edges.Remove(edgeInDoubleCurveToCompare);
                                                    edgeInDoubleCurveToCompare.RemoveFace(faceOnDoubleCurve);
                                                    //We kinda need to do this
                                                    if (faceOnDoubleCurve != vortexFace)
                                                    {
                                                        faceOnDoubleCurve.AddEdge(baseEdgeInDoubleCurve);
                                                    }
                                                }

                                                // The base edge also leaves the vortex face, so the
                                                // vortex face loses both edges of the pair.
                                                vortexFace.Edges.Remove(baseEdgeInDoubleCurve);
                                                baseEdgeInDoubleCurve.RemoveFace(vortexFace);

                                                // The curve is split at the saved end points, and
                                                // each resulting piece becomes a new curve reference
                                                // with the same OnBoundary flag.
                                                edgeInDoubleCurveToCompare.Curve.Split(startPoint, endPoint, out _, out var newLineCurveList);
                                                
                                                foreach (var newLineCurve in newLineCurveList)
                                                {
                                                    var newLineCurveRef = surface.AddCurve(newLineCurve);
                                                    newLineCurveRef.OnBoundary = collapseRefToDelete.OnBoundary;

                                                    // Each remaining edge of the old curve moves to the
                                                    // piece that holds its midpoint (t = 0.5) within
                                                    // Tolerance.Snap. Its old vertex references are
                                                    // released, and new ones are made at its start and
                                                    // end points.
                                                    foreach (var ed in collapseRefToDelete.Edges.ToList())
                                                    {
                                                        var middlePoint = ed.GetPointAtT(0.5);

                                                        if (newLineCurve.IsCurvePointOnCurve(new CurvePoint(middlePoint), Tolerance.Snap))
                                                        {
                                                            collapseRefToDelete.Edges.Remove(ed);

                                                            var eVRefStart = ed.GetStartVertexReference();
                                                            if (eVRefStart != null)
                                                            {
                                                                TryRemoveVertexReferenceFromCurveAndKeepConnections(collapseRefToDelete, ed, ed.Start, eVRefStart);
                                                            }
                                                            var eVRefEnd = ed.GetEndVertexReference();
                                                            if (eVRefEnd != null)
                                                            {
                                                                TryRemoveVertexReferenceFromCurveAndKeepConnections(collapseRefToDelete, ed, ed.End, eVRefEnd);
                                                            }
                                                            
                                                            newLineCurveRef.Edges.Add(ed);
                                                            //Dangerous, but it gets the ball rolling
                                                            newLineCurveRef.UpdateVertexReference(ed.GetStartPoint(), null);
                                                            newLineCurveRef.UpdateVertexReference(ed.GetEndPoint(), null);

                                                            // The tolerant vertices at the edge ends are
                                                            // refreshed so their edges follow the new
                                                            // references.
                                                            eVRefStart = ed.GetStartVertexReference();
                                                            if (eVRefStart != null && eVRefStart.Vertex.TolerantVertex != null)
                                                            {
                                                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(eVRefStart.Vertex.TolerantVertex);
                                                            }
                                                            if (eVRefEnd != null && eVRefEnd.Vertex.TolerantVertex != null)
                                                            {
                                                                NurbsSurfaceEdgeReplacer.UpdateEdgesOnNewTolerantVertex(eVRefEnd.Vertex.TolerantVertex);
                                                            }

                                                            // Only after this does the edge point to the new
                                                            // curve reference.
                                                            ed.CurveReference = newLineCurveRef;
                                                        }
                                                    }
                                                }

                                                // The old curve is removed once all its matching
                                                // edges have moved.
                                                surface.RemoveCurve(collapseRefToDelete);

                                                // Restart the scan, because vertex.Edges and the
                                                // faces have changed.
                                                mergeCompleted = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (mergeCompleted)
                                    break;
                            }
                        }
                        while (mergeCompleted);
                    }
                }
            }
        }

        #endregion

        #region Geometry helpers - Create edges and vertices in the surface

        /// <summary>
        /// Keeps the first point and each interior point farther than `_vertexTolerance` from the
        /// last kept point. It drops the interior point next to the end when that point is within
        /// tolerance of the end, and reports every dropped point in curvePointsToDelete. For
        /// example, with tolerance 0.1 and points at x = 0, 0.05, 1, 1.95 and 2, the kept points
        /// are 0, 1 and 2, and 0.05 and 1.95 are deleted.
        /// </summary>
        private List<CurvePoint> GetPointsForMakingVertices(CurveReference curveRef, out List<CurvePoint> curvePointsToDelete)
        {
            curvePointsToDelete = new List<CurvePoint>();
            List<CurvePoint> curvePointsForMakingVertices = new List<CurvePoint>();

            // With fewer than two points both lists are empty.
            if (curveRef.Curve.CurvePoints.Count < 2)
                return curvePointsForMakingVertices;

            CurvePoint cp = curveRef.Curve.CurvePoints[0];

            curvePointsForMakingVertices.Add(cp);

            CurvePoint lastAddedCp = cp;
            int numCurvePoints = curveRef.Curve.CurvePoints.Count;
            for (int i = 1; i < numCurvePoints - 1; i++)
            {
                CurvePoint currentCP = curveRef.Curve.CurvePoints[i];

                // Squared distances are compared with the squared tolerance.
                if (lastAddedCp.DistanceToSquared(currentCP) < _vertexTolerance * _vertexTolerance)
                { 
                    curvePointsToDelete.Add(currentCP);
                }
                else if (i == (numCurvePoints - 2) &&
                         curveRef.Curve.CurvePoints[numCurvePoints - 1].DistanceToSquared(currentCP) < _vertexTolerance * _vertexTolerance)
                { 
                    curvePointsToDelete.Add(currentCP);
                }
                else
                {
                    curvePointsForMakingVertices.Add(currentCP);                
                    lastAddedCp = currentCP;
                }
            }

            CurvePoint lastCP = curveRef.Curve.CurvePoints[numCurvePoints - 1];

            //Remove the last point if it's really close to either the first or the last curve point.
            if (lastAddedCp.DistanceToSquared(lastCP) < _vertexTolerance * _vertexTolerance)
            {
                // If nothing beyond the first point was kept and the end is within tolerance of
                // it, the whole curve is too short for vertices: no points are kept and every
                // curve point is marked for deletion.
                if (lastAddedCp == cp)
                {  //The complete curve is closed.
                    curvePointsForMakingVertices.Clear();
                    curvePointsToDelete.Clear();
                    curvePointsToDelete.AddRange(curveRef.Curve.CurvePoints);
                }
                else
                { //Only the end is closed.
                    // Otherwise the last kept interior point, which lies within tolerance of the
                    // end, is replaced by the end point.
                    curvePointsToDelete.Add(lastAddedCp);
                    curvePointsForMakingVertices.RemoveAt(curvePointsForMakingVertices.Count - 1);
                    curvePointsForMakingVertices.Add(lastCP);
                }
            }
            else
            {
                curvePointsForMakingVertices.Add(lastCP);
            }

            return curvePointsForMakingVertices;
        }

        /// <summary>
        /// Split a closed patch in to 4 - max one corner poitn can be on the outside
        /// </summary>
        public static List<SurfaceTrimmedPatch> SplitClosedPatch(SurfaceTrimmedPatch closedPatch, EnumUVCoordinate direction)
        {
            List<SurfaceTrimmedPatch> splittedPatches = new List<SurfaceTrimmedPatch>();

            // The patch is cut at its middle in the given direction, then each half is cut at its
            // own middle in the same direction, giving strips along one direction rather than a
            // 2-by-2 grid; the count depends on what Split returns.
            var firstSplitList = closedPatch.Split(direction, 
                direction == EnumUVCoordinate.U ? closedPatch.UMid : closedPatch.VMid);
            foreach (var splitPatch in firstSplitList)
            {
                var secondSplitList = splitPatch.Item1.Split(direction,
                    direction == EnumUVCoordinate.U ? splitPatch.Item1.UMid : splitPatch.Item1.VMid);
                splittedPatches.AddRange(secondSplitList.Select(p => p.Item1));
            }

            return splittedPatches;
        }

        /// <summary>
        /// Set up internal edges for a patch (non shared edges)
        /// </summary>
        public static void InitializeBoundaryCurves(SurfaceTrimmedPatch geometryPatch, Dictionary<Face, List<CurveReference>> facesAndCurves, Surface surface)
        {
            // Patches with trim curves get boundary curves from those curves, and others from
            // their four parameter borders. Only non-empty results are added, and Dictionary.Add
            // throws if the face is already a key, so each face can be initialized once.
            List<CurveReference> boundaryCurves = geometryPatch.TrimCurves.Count > 0
                    ? CreateBoundaryCurvesAndEdgesFromTrimCurves(surface, geometryPatch)
                    : CreateBoundaryCurvesAndEdgesNoTrim(surface, geometryPatch);

            //Add correct face and curves to dictionary. Reduce complexity to linear operaions in surface connection methods
            if (boundaryCurves.Count > 0)
                facesAndCurves.Add(geometryPatch.Face, boundaryCurves);
        }

        #endregion

        #region Curve NURBS trim curves - Main thing is to approximate the best match of new curves from trim curves

        private static List<CurveReference> CreateBoundaryCurvesAndEdgesNoTrim(Surface surface, SurfaceTrimmedPatch patch)
        {
            List<CurveReference> boundaryCurves = new List<CurveReference>();

            // One curve is built for each side whose NURBS border is not degenerated; the name
            // records the face, the side and the surface.
            if (!patch.NurbsSurface.IsDegeneratedUStart)
                boundaryCurves.AddRange(CreateBoundaryCurveOnUntrimmedPatch(surface, $"{patch.Face.Name}_CurveUMin_{surface.Name}", patch, true, patch.UMin));
            if (!patch.NurbsSurface.IsDegeneratedUEnd)
                boundaryCurves.AddRange(CreateBoundaryCurveOnUntrimmedPatch(surface, $"{patch.Face.Name}_CurveUMax_{surface.Name}", patch, true, patch.UMax));
            if (!patch.NurbsSurface.IsDegeneratedVStart)
                boundaryCurves.AddRange(CreateBoundaryCurveOnUntrimmedPatch(surface, $"{patch.Face.Name}_CurveVMin_{surface.Name}", patch, false, patch.VMin));
            if (!patch.NurbsSurface.IsDegeneratedVEnd)
                boundaryCurves.AddRange(CreateBoundaryCurveOnUntrimmedPatch(surface, $"{patch.Face.Name}_CurveVMax_{surface.Name}", patch, false, patch.VMax));

            return boundaryCurves;
        }

        private static List<CurveReference> CreateBoundaryCurvesAndEdgesFromTrimCurves(Surface surface, SurfaceTrimmedPatch patch)
        {
            List<CurveReference> boundaryCurves = new List<CurveReference>();

            for (int i = 0; i < patch.TrimCurves.Count; i++)
            {
                CurveUV trimCurve = patch.TrimCurves[i];
                // Trim curves of type Internal are skipped. The index in the name counts all trim
                // curves, so the numbers in curve names can have gaps.
                if (trimCurve.TrimType != EnumTrimType.Internal)
                {
                    // The curve starts with no points; only the UV NURBS trim curve is attached to
                    // it.
                    CurveReference bCurveRef = CreateBoundaryCurveNurbs(surface, patch.Face.Name + "_TrimCurve" + i.ToString() + "_" + surface.Name, true);

                    boundaryCurves.Add(bCurveRef);

                    //Transfer NURBS to this curve.
                    bCurveRef.Curve.NurbsCurveUV = trimCurve;
                }
            }

            return boundaryCurves;
        }

        private static IEnumerable<CurveReference> CreateBoundaryCurveOnUntrimmedPatch(Surface surface, string curveName, SurfacePatch patch, bool isUFixed, double uvVal)
        {
            // A patch without a mesh counts as fitted, and this flag decides whether the curve is
            // included in graphics.
            bool isFittedSurface = patch.Mesh == null;

            CurveReference bCurveRef = CreateBoundaryCurveNurbs(surface, curveName, isFittedSurface);

            // With isUFixed, u stays at uvVal and v runs from VMin to VMax; otherwise v stays
            // fixed and u runs.
            double uMin = isUFixed ? uvVal : patch.UMin;
            double vMin = isUFixed ? patch.VMin : uvVal;
            double uMax = isUFixed ? uvVal : patch.UMax;
            double vMax = isUFixed ? patch.VMax : uvVal;

            //Start CurvePoint
            Point3D p1 = patch.GetPoint3D(uMin, vMin);
            Vector3D n1 = patch.GetNormal(uMin, vMin, false);

            //End CurvePoint
            Point3D p2 = patch.GetPoint3D(uMax, vMax);
            Vector3D n2 = patch.GetNormal(uMax, vMax, false);

            CurvePoint cP1 = new CurvePoint(new Point3D(p1.X, p1.Y, p1.Z)) { SurfaceNormalIn = n1, SurfaceNormalOut = n1 };
            CurvePoint cP2 = new CurvePoint(new Point3D(p2.X, p2.Y, p2.Z)) { SurfaceNormalIn = n2, SurfaceNormalOut = n2 };

            // The number of internal samples comes from the straight distance between the two end
            // points, not from the length along the surface.
            int numberOfInternalPoints = GetNumberOfInternalPoints(cP1, cP2);

            bCurveRef.Curve.AddCurvePoint(cP1);
            // The step is the range divided by (internal points + 1), so the samples sit at equal
            // steps strictly between the ends. For example, a V range from 0 to 1 with 3 internal
            // points gives a step of 0.25 and samples at 0.25, 0.5 and 0.75.
            double deltaVal = (isUFixed ? patch.VMax - patch.VMin : patch.UMax - patch.UMin) / (numberOfInternalPoints + 2 - 1);
            double moveableVal = isUFixed ? patch.VMin + deltaVal : patch.UMin + deltaVal;
            for (int i = 0; i < numberOfInternalPoints; i++)
            {
                double uVal = isUFixed ? uvVal : moveableVal;
                double vVal = isUFixed ? moveableVal : uvVal;
                moveableVal += deltaVal;

                Point3D p = patch.GetPoint3D(uVal, vVal);

                // A sample within Tolerance.Snap of the previous point is skipped, so points do
                // not pile up where the border is short or degenerated.
                if (bCurveRef.Curve.CurvePoints[bCurveRef.Curve.CurvePoints.Count - 1].DistanceToSquared(p) < Tolerance.SnapSquared)
                {
                    continue;
                }

                var normal = patch.GetNormal(uVal, vVal, false);

                CurvePoint cP = new CurvePoint(new Point3D(p.X, p.Y, p.Z)) { SurfaceNormalIn = normal, SurfaceNormalOut = normal };

                bCurveRef.Curve.AddCurvePoint(cP);
            }

            // When the last sample is within Tolerance.Snap of the end point, it is replaced by
            // the end point; either way the curve ends exactly at cP2.
            if (bCurveRef.Curve.CurvePoints[bCurveRef.Curve.CurvePoints.Count - 1].DistanceToSquared(cP2) < Tolerance.SnapSquared)
            {
                bCurveRef.Curve.CurvePoints.RemoveAt(bCurveRef.Curve.CurvePoints.Count - 1);
                bCurveRef.Curve.AddCurvePoint(cP2);
            }
            else
            {
                bCurveRef.Curve.AddCurvePoint(cP2);
            }

            // Segments are built only after all points are added; a single curve is returned,
            // wrapped in an array.
            bCurveRef.Curve.CreateCurveSegments();
            return new[] { bCurveRef };
        }

        private static CurveReference CreateBoundaryCurveNurbs(Surface surface, string curveName, bool isVisible)
        {
            // The curve is cubic and lies in XYZ for both projection and curve plane; it is added
            // to the surface with no points.
            Curve curve = new Curve
            {
                Name = curveName,
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                SplineType = EnumSplineType.Cubic,
                IncludeInGraphics = isVisible
            };

            CurveReference cRef = surface.AddCurve(curve);

            return cRef;
        }

        #endregion

        #region Utility - Geometry 

        public static bool TrimCurveNeedsExtraPoints(Curve curve, SurfaceTrimmedPatch patch)
        {
            CurveUV nUvCurve = curve.NurbsCurveUV;

            // True only for a UV-type trim curve of degree 1 on a patch that is not a plane,
            // because a straight line in parameter space is generally not straight in 3D on a
            // curved patch; a null curve or patch gives false.
            return nUvCurve != null && patch != null && nUvCurve.CurveType == EnumUVCurveType.IsUV &&
                   nUvCurve.Degree == 1 && !patch.IsPlane;
        }

        public static int GetNumberOfInternalPoints(PointObject cp1, PointObject cp2)
        {
            double lengthBetweenPoints = cp1.DistanceTo(cp2);

            return GetNumberOfInternalPoints(lengthBetweenPoints);
        }

        private static int GetNumberOfInternalPoints(double lengthBetweenPoints)
        {
            // Lengths up to 1.5 give 3 internal points, and lengths from 1.5 to 50 give two per
            // unit, truncated; above 50 the count is capped at 100. For example, 1.6 gives 3, 10
            // gives 20 and 80 gives 100.
            int numberOfInternalPoints = 3;
            if (lengthBetweenPoints > 50)
            {
                numberOfInternalPoints = 100;
            }
            else if (lengthBetweenPoints > 1.5)
            {
                numberOfInternalPoints = (int)(lengthBetweenPoints * 2);
            }

            return numberOfInternalPoints;
        }
        #endregion

        #region General functions
        public static void CreateSurfaceNurbsTrimCurveSegments(Surface surface)
        {
            // Iterations may run concurrently, so each one should only touch its own curve; curves
            // without a UV NURBS are left as they are.
            Parallel.ForEach(surface.CurveReferences, new SurfaceGeometryParallelOptions(), cRef =>
            {
                //Create additional segments for trim curves
                if (cRef.Curve.NurbsCurveUV != null)
                {
                    cRef.Curve.CreateCurveSegments();
                }
            });
        }
        #endregion
    }
}
