/*
 * Keeps the vertex, curve, edge and face records of a NURBS surface consistent after vertex
 * positions move within the vertex tolerance, and removes faces that have become duplicated or
 * empty. UpdateVertexReferences drives the main path. It builds vertex references on curves that
 * have at most one, and can optionally call AdjustVerticesAndCurves to pull apart vertices that
 * share a tolerant vertex on the same face and to snap curve points onto their tolerant vertex. It
 * then rebuilds curve segments in parallel and re-binds edges for every curve gathered in one
 * shared curvesToRebuild set. Duplicate-patch detection compares control-point bounding boxes pair
 * by pair and removes matched faces through RemoveFaces, which, like OnFaceRemoved, detaches edges
 * and curve references from the surface. These steps read and change the shared fields _surface,
 * _facesAndCurves and _vertexTolerance, and the discontinuity-splitting map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
namespace GALDALOR.Commons.SurfaceGeometry
{public partial class NurbsSurfaceHelper
    {
#region Public Methods

/// <summary>
        /// Updates vertex reference objects (by adding and removing vertexes). This is useful when vertex positions are adjusted, since there is a tolerance when combining them.
        /// Also adjusts the length of the curves referencing vertices when vertex positions are changed and removes the duplicate patches.
        /// </summary>
        public void UpdateVertexReferences(bool adjustGeometry = false)
        {
            // 1. adds missing vertices and updates the curves with the actual vertices

            HashSet<CurveReference> curvesToRebuild = new HashSet<CurveReference>();
            // Only faces that have an entry in _facesAndCurves are processed, so curves of faces
            // missing from that map keep their vertex references unchanged.
            foreach (Face face in _surface.Faces)
            {
                if (_facesAndCurves.ContainsKey(face))
                {
                    foreach (CurveReference cRef in _facesAndCurves[face])
                    {
                        // Only curves with zero or one vertex reference and at least one curve
                        // point get new vertices; curves that already hold two or more references
                        // are skipped.
                        if (cRef.VertexReferences.Count <= 1 && cRef.Curve.CurvePoints.Count >= 1)
                        {
                            // Returns the curve points that should receive vertices, and fills the
                            // out list with points on this curve that may be deleted.
                            var pointsForMakingVertices = GetPointsForMakingVertices(cRef, out List<CurvePoint> possiblePointsToRemove);
                            foreach (CurvePoint curvePoint in pointsForMakingVertices)
                            {
                                // Each point is attached to a vertex using _vertexTolerance, so
                                // points closer than the tolerance to an existing vertex can end
                                // up sharing it.
                                cRef.UpdateVertexReference(curvePoint, _vertexTolerance);
                            }
                            // Deleting points changes the curve's shape, so the curve is queued
                            // for a segment rebuild; curves that only gained vertex references are
                            // not queued here.
                            if (possiblePointsToRemove.Count > 0)
                            {
                                foreach (CurvePoint p in possiblePointsToRemove)
                                {
                                    cRef.Curve.DeleteCurvePoint(p);
                                }
                                curvesToRebuild.Add(cRef);
                            }

                        }
                    }
                }
            }

            // 2. Adjust the vertices and curves positions, to avoid the case when 2 vertexes with the same TVertex/tolerantVertex (TVertex also contain vertexes that are far away, out of bounds)
            if (adjustGeometry)
            {
                // AdjustVerticesAndCurves can add more curves to curvesToRebuild, so it must run
                // before the segment rebuild below to have those curves rebuilt too.
                AdjustVerticesAndCurves(_surface, curvesToRebuild, out List<Tuple<TVertex, Vertex>> separatedVertices, _vertexTolerance);
            }

            // 3. update curves
            System.Threading.Tasks.Parallel.ForEach(curvesToRebuild, new SurfaceGeometryParallelOptions(Environment.ProcessorCount), (c) =>
            {
                // Parallel.ForEach returns only after every curve is done, so the edge step below
                // always sees the new segments; the options pass the processor count as the degree
                // of parallelism.
                c.Curve.CreateCurveSegments();
            });

            // 4. update edges
            foreach (CurveReference curveReference in curvesToRebuild)
            {
                foreach (Edge edge in curveReference.Edges)
                {
                    // The edge's own start and end are passed back together with the curve
                    // reference, which binds both ends to the rebuilt curve without choosing
                    // different vertices.
                    edge.SetStart(edge.Start, curveReference);
                    edge.SetEnd(edge.End, curveReference);
                    // Runs after both ends are set, so the edge takes its segments from the
                    // freshly rebuilt curve.
                    edge.SetCurveSegmentsOnEdgeOpenedFromFile();
                }
            }
        }

/// <summary>
/// For each tolerant vertex with more than one connection group, the group at index 0 stays
/// attached and the vertices of groups 1 onward are detached. The first detached vertex of a group
/// gets a null tolerant vertex before being added back to the surface's vertex collection. Each
/// later vertex of the same group is given the tolerant vertex that the previous one received. A
/// null map does nothing.
/// </summary>
private void SeparateTVertices(Surface surface, Dictionary<TVertex, List<Dictionary<VertexReference, VertexReference>>> TVertexConnectionsMap)
        {
            if (TVertexConnectionsMap != null)
            {
                foreach (KeyValuePair<TVertex, List<Dictionary<VertexReference, VertexReference>>> keyValuePair in TVertexConnectionsMap)
                {
                    // A single group has nothing to separate from.
                    if (keyValuePair.Value.Count > 1)
                    {
                        for (int i = 1; i < keyValuePair.Value.Count; i++)
                        {
                            // Reset for every group, so a group never chains onto the tolerant
                            // vertex created for an earlier group.
                            TVertex lastTVertex = null;
                            foreach (VertexReference vRef in keyValuePair.Value[i].Keys)
                            {
                                // The Contains check moves each vertex only once, even if several
                                // references in the group point at it.
                                if (keyValuePair.Key.Vertices.Contains(vRef.Vertex))
                                {
                                    keyValuePair.Key.Vertices.Remove(vRef.Vertex);
                                    // Refreshing the point after each removal keeps the tolerant
                                    // vertex placed over the vertices that still belong to it.
                                    keyValuePair.Key.UpdateInternalPoint();
                                    vRef.Vertex.TolerantVertex = lastTVertex;
                                    surface.Vertices.VertexFromCollection(null, new List<Vertex>() { vRef.Vertex });
                                    lastTVertex = vRef.Vertex.TolerantVertex;
                                    lastTVertex?.UpdateInternalPoint();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns how many connected references are still waiting to be evaluated for vRef, or 0
        /// when _connectedNotEvaluatedVRefs has no entry for it. Callers add this to
        /// VertexReferenceCount, so a vertex whose links have not been processed yet is not
        /// mistaken for a loosely connected one.
        /// </summary>
        private int GetConnectedNotEvaluatedVRefsFromVertex(VertexReference vRef)
        {
            if (_connectedNotEvaluatedVRefs.TryGetValue(vRef, out HashSet<VertexReference> vrs))
            {
                return vrs.Count;
            }
            return 0;
        }
        /// <summary>
        /// Works in numbered stages on a snapshot of tolerant vertices: re-centre points away from
        /// weak references, find pairs of vertices on one tolerant vertex that touch the same face,
        /// detach the weaker ones, collapse repeated tolerant vertices along curves, then snap
        /// every reference point onto its tolerant vertex. Every curve whose points or links change
        /// is added to curvesToRebuild for the caller to rebuild.
        /// </summary>
        private void AdjustVerticesAndCurves(Surface surface, HashSet<CurveReference> curvesToRebuild, out List<Tuple<TVertex, Vertex>> separatedVertices, double tolerance)
        {
            // Taken once, so tolerant vertices created later when detached vertices are added back
            // to the collection are not visited by the loops over tVertices.
            TVertex[] tVertices = surface.Vertices.OfType<TVertex>().ToArray();
            separatedVertices = new List<Tuple<TVertex, Vertex>>();

            // 0. remove vertexReferences that are far way from others and the tPoint needs to be updated.
            foreach (TVertex tolerantVertex in tVertices) //we need to compute properly the average value between all not far away vertices
            {
                List<Point3D> goodPoints = new List<Point3D>();
                bool shouldRemovePointFromSide = false;
                foreach (VertexReference vRef in tolerantVertex.GetVertexReferences())
                {
                    // A reference counts as weak when its vertex has at most two references
                    // including pending ones. For example, 1 reference plus 1 pending gives 2 and
                    // is left out of the average, while 2 references plus 1 pending gives 3 and
                    // its point is used.
                    if (vRef.Vertex.VertexReferenceCount + GetConnectedNotEvaluatedVRefsFromVertex(vRef) <= 2)
                    {
                        shouldRemovePointFromSide = true;
                    }
                    else
                    {
                        goodPoints.Add(vRef.Point.Point3D);
                    }
                }
                // The point moves only when there is at least one weak reference and at least one
                // strong point; if every reference is weak, the point is left as it is.
                if (shouldRemovePointFromSide && goodPoints.Count > 0)
                {
                    // Plain mean of the strong points, with k ending equal to goodPoints.Count:
                    // for example, (0,0,0), (2,0,0) and (4,3,0) give k = 3 and the point (2,1,0).
                    double x = goodPoints[0].X;
                    double y = goodPoints[0].Y;
                    double z = goodPoints[0].Z;
                    int k = 1;
                    for (int i = 1; i < goodPoints.Count; i++)
                    {
                        k++;
                        x += goodPoints[i].X;
                        y += goodPoints[i].Y;
                        z += goodPoints[i].Z;
                    }
                    tolerantVertex.Point.Point3D = new Point3D(x / k, y / k, z / k);
                    // When the tolerant vertex's point lies on a curve, that curve has just moved,
                    // so the first reference found on that curve is queued for a rebuild.
                    if (tolerantVertex.Point.Curve != null)
                    {
                        VertexReference refthatcontainPoint = tolerantVertex.GetVertexReferences().FirstOrDefault(v => v.CurveReference.Curve == tolerantVertex.Point.Curve);
                        if (refthatcontainPoint != null)
                        {
                            curvesToRebuild.Add(refthatcontainPoint.CurveReference);
                        }
                    }
                }
            }

            // 1. adjust mappings between faces and curves, build the 'curveToFaceMap' which will be used to  separate vertexes and points belonging to the same face
            List<Vertex> vertexToRemove = new List<Vertex>();

            // Maps each curve reference to the face it bounds, so that GetCommonFace can tell when
            // two vertices touch the same face.
            Dictionary<CurveReference, Face> curveToFaceMap = new Dictionary<CurveReference, Face>();
            foreach (Face face in surface.Faces)
            {
                // Add throws if a curve reference is listed under two faces in _facesAndCurves,
                // while the fallback branch uses the indexer, so a later face simply replaces an
                // earlier one.
                if (_facesAndCurves != null)
                {
                    if (_facesAndCurves.TryGetValue(face, out List<CurveReference> cRefs))
                    {
                        foreach (CurveReference cRef in cRefs)
                        {
                            curveToFaceMap.Add(cRef, face);
                        }
                    }
                }
                else
                {
                    // The fallback goes from the face to its original face and then to copy data,
                    // whose Item2 holds the curve references for that copy.
                    if (_originalFacesMap.TryGetValue(face, out Face originalFace) && _copyFacesMap.TryGetValue(originalFace, out var copyMapData))
                    {
                        foreach (CurveReference cRef in copyMapData.Item2)
                        {
                            curveToFaceMap[cRef] = face;
                        }
                    }
                }
            }

            // Compares every unordered pair of vertices sharing this tolerant vertex: n vertices
            // give n(n-1)/2 pairs, so 4 vertices give 6 GetCommonFace calls.
            foreach (TVertex tVertex in tVertices)
            {
                for (int i = 0; i < tVertex.Vertices.Count - 1; i++)
                {
                    Vertex v1 = tVertex.Vertices[i];
                    for (int j = i + 1; j < tVertex.Vertices.Count; j++)
                    {
                        Vertex v2 = tVertex.Vertices[j];
                        Face commonFace = GetCommonFace(v1, v2, curveToFaceMap, out CurveReference cRef1, out CurveReference cRef2);
                        if (commonFace != null) //these are vertices referencing the same face which should be separated in order to avoid corrupting the patch
                        {
                            // Only pairs where neither vertex lies within tolerance of either end
                            // of its curve are considered, so vertices at curve ends stay merged.
                            // Squared distances are compared with tolerance squared: a tolerance
                            // of 0.01 gives a threshold of 0.0001.
                            if (v1.Point != null && v2.Point != null &&
                                cRef1.Curve.CurvePoints[0].DistanceToSquared(v1.Point) > tolerance * tolerance
                                && cRef1.Curve.CurvePoints.Last().DistanceToSquared(v1.Point) > tolerance * tolerance

                                && cRef2.Curve.CurvePoints[0].DistanceToSquared(v2.Point) > tolerance * tolerance
                                && cRef2.Curve.CurvePoints.Last().DistanceToSquared(v2.Point) > tolerance * tolerance
                                )
                            {
                                VertexReference vRef1InCommonFace = cRef1.VertexReferences.FirstOrDefault(v => v.Vertex == v1);

                                // Pending connections are counted only through the vertex's
                                // reference on the shared-face curve; without such a reference,
                                // only VertexReferenceCount is used.
                                int count1 = v1.VertexReferenceCount + (vRef1InCommonFace == null ? 0 : GetConnectedNotEvaluatedVRefsFromVertex(vRef1InCommonFace));

                                VertexReference vRef2InCommonFace = cRef2.VertexReferences.FirstOrDefault(v => v.Vertex == v2);
                                int count2 = v2.VertexReferenceCount + (vRef2InCommonFace == null ? 0 : GetConnectedNotEvaluatedVRefsFromVertex(vRef2InCommonFace));

                                // A vertex can occur in several pairs, so the Contains check
                                // queues it only once for detaching.
                                if (count1 <= 2 && !vertexToRemove.Contains(v1))
                                {
                                    vertexToRemove.Add(v1);
                                }
                                if (count2 <= 2 && !vertexToRemove.Contains(v2))
                                {
                                    vertexToRemove.Add(v2);
                                }
                                // When either side is weak, the vertex with the higher count is
                                // recorded, and v1 on a tie: with count1 = 2 and count2 = 4, v2 is
                                // recorded.
                                if (count1 <= 2 || count2 <= 2)
                                {
                                    if (count1 < count2)
                                    {
                                        separatedVertices.Add(new Tuple<TVertex, Vertex>(v2.TolerantVertex, v2));
                                    }
                                    else
                                    {
                                        separatedVertices.Add(new Tuple<TVertex, Vertex>(v1.TolerantVertex, v1));
                                    }
                                }
                            }
                        }

                    }
                }
            }

            // 2. remove vertexes which are the only vertex connected to the TVertex in the surface (TVertex contain vertexes that are very far away)
            foreach (Vertex v in vertexToRemove)
            {
                // A vertex whose tolerant vertex is already null is skipped.
                TVertex tVertex = v.TolerantVertex;
                if (tVertex != null)
                {
                    // Every curve through this vertex gets new vertex links, so each one is queued
                    // for a rebuild.
                    foreach (VertexReference vRef in v.VertexReferences)
                    {
                        curvesToRebuild.Add(vRef.CurveReference);
                    }
                    // The vertex is removed and the point refreshed before the link is cleared, so
                    // the old tolerant vertex's position is averaged only over the vertices it
                    // keeps.
                    tVertex.Vertices.Remove(v);
                    tVertex.UpdateInternalPoint();
                    v.TolerantVertex = null;
                    surface.Vertices.VertexFromCollection(null, new List<Vertex>() { v }); //this will separate the vertices onto a new TVertex
                }
            }

            // Runs after detaching, so runs of consecutive references that still share one
            // tolerant vertex are collapsed using the updated links.
            RemoveCurvePointsReferencingTheSameTVertex(surface, curvesToRebuild);

            // 3. adjust the positions of curvePoints belonging to vRefs of these vertexes objects
            foreach (TVertex tolerantVertex in tVertices)
            {
                // Tolerant vertices with no references or no point are left alone.
                if (tolerantVertex.VertexReferenceCount > 0 && tolerantVertex.Point != null)
                {
                    List<VertexReference> vRefs = tolerantVertex.GetVertexReferences().Where(v => v.Point != null).ToList();
                    // Y is snapped to exactly 0 only when the tolerant vertex lies within
                    // tolerance of the y = 0 plane and at least one reference point is within
                    // Tolerance.Intersect of it. For example, with a tolerance of 0.01, a vertex
                    // at y = 0.004 snaps if one of its reference points already lies on that plane
                    // within Tolerance.Intersect.
                    bool updateTVertexPoint = Math.Abs(tolerantVertex.Point.Point3D.Y) < tolerance && vRefs.Any(vRef => Math.Abs(vRef.Point.Point3D.Y) < Tolerance.Intersect);

                    foreach (VertexReference vRef in vRefs)
                    {
                        // Each reference point takes the tolerant vertex's X and Z, and its Y
                        // unless snapped, so all curves meeting here share one exact position;
                        // each such curve is queued.
                        vRef.Point.Point3D = new Point3D(tolerantVertex.Point.Point3D.X, updateTVertexPoint ? 0 : tolerantVertex.Point.Point3D.Y, tolerantVertex.Point.Point3D.Z);
                        curvesToRebuild.Add(vRef.CurveReference);
                    }

                    if (updateTVertexPoint)
                    {
                        // Refreshed only after snapping, so the tolerant vertex picks up the new
                        // zero Y from its references.
                        tolerantVertex.UpdateInternalPoint();
                    }
                }
            }
        }


        /// <summary>
        /// This removes the curvepoints lying between 2 vertexReferences belonging to the same TVertex. The created patches result in a black box when the filler is applied.
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="curvesToRebuild"></param>
        private void RemoveCurvePointsReferencingTheSameTVertex(Surface surface, HashSet<CurveReference> curvesToRebuild)
        {
            // A null surface leaves curvesToRebuild unchanged.
            if (surface == null)
            {
                return;
            }
            foreach (CurveReference curveReference in surface.CurveReferences)
            {
                // Walks backwards from the second-to-last reference to index 1, so removing the
                // reference at i never shifts the lower indices still to be visited; the first and
                // last references are never removed here, and a curve with two or fewer references
                // skips the loop.
                for (int i = curveReference.VertexReferences.Count - 2; i > 0; i--)
                {
                    VertexReference currentVertexReference = curveReference.VertexReferences[i];
                    TVertex currentVertexTVertex = currentVertexReference.Vertex.TolerantVertex;
                    if (currentVertexTVertex != null)
                    {
                        VertexReference nextVertexReference = curveReference.VertexReferences[i + 1];
                        // The current reference and the next one share a tolerant vertex, so the
                        // current one is redundant.
                        if (nextVertexReference.Vertex.TolerantVertex == currentVertexTVertex)
                        {
                            TryRemoveVertexReferenceFromCurveAndKeepConnections(curveReference, null, null, currentVertexReference);
                            // After the removal, the next reference sits at index i; if it is not
                            // the last one, its point takes over the deleted point's incoming
                            // angle and direction, and if it is the last one, the point is simply
                            // deleted.
                            if (i < curveReference.VertexReferences.Count - 1)
                            {
                                RemoveCurvePoint1(curveReference.Curve, currentVertexReference.Point, nextVertexReference.Point);
                            }
                            else
                            {
                                curveReference.Curve.DeleteCurvePoint(currentVertexReference.Point);
                            }
                            curvesToRebuild.Add(curveReference);
                        }
                        else if (i == 1 && curveReference.VertexReferences[0].Vertex.TolerantVertex == currentVertexTVertex)
                        {
                            TryRemoveVertexReferenceFromCurveAndKeepConnections(curveReference, null, null, currentVertexReference);
                            curveReference.Curve.DeleteCurvePoint(currentVertexReference.Point);
                            curvesToRebuild.Add(curveReference);
                        }
                    }
                }

                //some vertexReferences might be the same as the last one
                if (curveReference.Curve.CurvePoints.Count == 2 && curveReference.VertexReferences.Count > 1 && curveReference.VertexReferences[0].Vertex.TolerantVertex != null && curveReference.VertexReferences[0].Vertex.TolerantVertex == curveReference.VertexReferences[curveReference.VertexReferences.Count - 1].Vertex.TolerantVertex)
                {
                    if (curveReference.VertexReferences.Count > 0)
                    {
                        TryRemoveVertexReferenceFromCurveAndKeepConnections(curveReference, null, null, curveReference.VertexReferences[0]);
                    }
                    // The last reference is read again at the new end index after the first one
                    // was removed.
                    if (curveReference.VertexReferences.Count > 1)
                    {
                        TryRemoveVertexReferenceFromCurveAndKeepConnections(curveReference, null, null, curveReference.VertexReferences[curveReference.VertexReferences.Count - 1]);
                    }
                    curveReference.Curve.CurvePoints.Clear();
                }
            }
        }

        /// <summary>
        /// Merges curvePoint1 into curvePoint2: the incoming angle code and direction are copied
        /// before the delete, so the curve entering the merged point keeps the tangent that led
        /// into the removed one.
        /// </summary>
        private static void RemoveCurvePoint1(Curve curve, CurvePoint curvePoint1, CurvePoint curvePoint2)
        {
            curvePoint2.AngleInCode = curvePoint1.AngleInCode;
            curvePoint2.DirectionIn = curvePoint1.DirectionIn;
            curve.DeleteCurvePoint(curvePoint1);
        }

        /// <summary>
        /// Returns the first face reached both by a curve through v1 and by a curve through v2,
        /// searching in v1's reference order, and gives those two curve references through the out
        /// parameters. It returns null with both outs null when no shared face exists or the curves
        /// are not mapped. The cost is the product of the two vertices' reference counts.
        /// </summary>
        private static Face GetCommonFace(Vertex v1, Vertex v2, Dictionary<CurveReference, Face> curveToFaceMap, out CurveReference curveOnV1, out CurveReference curveOnV2)
        {
            curveOnV1 = null;
            curveOnV2 = null;
            CurveReference[] curveReferenceOnV1 = v1.VertexReferences.Select(vr => vr.CurveReference).ToArray();
            CurveReference[] curveReferenceOnV2 = v2.VertexReferences.Select(vr => vr.CurveReference).ToArray();
            foreach (CurveReference cRef1 in curveReferenceOnV1)
            {
                if (curveToFaceMap.TryGetValue(cRef1, out Face face))
                {
                    foreach (CurveReference cRef2 in curveReferenceOnV2)
                    {
                        if (curveToFaceMap.TryGetValue(cRef2, out Face face2))
                        {
                            if (face == face2)
                            {
                                curveOnV1 = cRef1;
                                curveOnV2 = cRef2;
                                return face;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only faces whose geometry is a SurfaceTrimmedPatch and that have an entry in
        /// _facesAndCurves get edges; each curve builds its edges, which are then added to
        /// patch.Face.
        /// </summary>
        private void CreateEdges()
        {
            foreach (Face face in _surface.Faces)
            {
                if (face.Geometry is SurfaceTrimmedPatch patch && _facesAndCurves.ContainsKey(face))
                {
                    foreach (CurveReference curveReference in _facesAndCurves[face])
                    {
                        curveReference.CreateEdges();
                        foreach (Edge edge in curveReference.Edges)
                        {
                            patch.Face.AddEdge(edge);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Remove duplicate curves within the face. This happens if
        /// 1. A planar face has a planar copy face
        /// 2. A planar face has with curves that lie in the same plane, but does not overlap
        /// </summary>
        private List<SurfaceTrimmedPatch> RemoveDuplicatePatches()
        {
            // Finds faces whose trimmed patches match an earlier patch closely enough, removes
            // them through RemoveFaces, and returns their patches.
            List<SurfaceTrimmedPatch> removedduplicatedPatches = new List<SurfaceTrimmedPatch>();
            List<SurfaceTrimmedPatch> patches = _surface.Faces.Select(f => f.Geometry).OfType<SurfaceTrimmedPatch>().ToList();
            // With fewer than two patches there is nothing to compare, and the empty list is
            // returned.
            if (patches.Count < 2)
            {
                return removedduplicatedPatches;
            }

            // Calculate all bounding boxes ONCE, store with patch references
            FaceInfo[] faceInfos = new FaceInfo[patches.Count];
            for (int i = 0; i < patches.Count; i++)
            {
                SurfaceTrimmedPatch patch = patches[i];
                BoundingBox bbox = patch.GetControlPointsBoundingBox();
                // Holds the patch this one was split from by discontinuity splitting, or null when
                // it was not split or the map is null.
                SurfaceTrimmedPatch unSplitPatch = _patchesFromDiscontinuitySplitting?.TryGetValue(patch, out SurfaceTrimmedPatch orig) == true ? orig : null;
                faceInfos[i] = new FaceInfo(patch.Face, unSplitPatch, bbox);
            }

            // Simple iteration using count (faster than List enumeration)
            int count = faceInfos.Length;
            HashSet<Face> facesToCollapse = new HashSet<Face>();

            // Visits each unordered pair once and always collapses the later face j, so in a group
            // of matching faces A, B, C the pairs mark B and C while A survives.
            for (int i = 0; i < count - 1; i++)
            {
                FaceInfo infoI = faceInfos[i];
                if (!(infoI.Face.Geometry is SurfaceTrimmedPatch patch1))
                {
                    continue;
                }

                BoundingBox bbox1 = infoI.BoundingBox;

                for (int j = i + 1; j < count; j++)
                {
                    FaceInfo infoJ = faceInfos[j];
                    Face face2 = infoJ.Face;
                    if (!(face2.Geometry is SurfaceTrimmedPatch patch2))
                    {
                        continue;
                    }
                    // Pieces split from the same patch are never collapsed against each other.
                    if (infoI.BelongsToSameUnSplitPatch(infoJ))
                    {
                        continue;
                    }

                    BoundingBox bbox2 = infoJ.BoundingBox;

                    // Early termination: skip if bounding boxes don't match within threshold
                    if (!bbox1.IsEqualTo(bbox2,0.001))
                    {
                        continue;
                    }
                    // Primary check: faces without trim curves
                    if (patch1.TrimCurves.Count == 0 && patch2.TrimCurves.Count == 0)
                    {
                        if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(bbox2.MinPoint, bbox2.MaxPoint, patch2, 0.001))
                        {
                            if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                            {
                                facesToCollapse.Add(face2);
                            }
                        } else if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(new Point3D(bbox2.MinPoint.X, bbox2.MinPoint.Y, bbox2.MaxPoint.Z), new Point3D(bbox2.MaxPoint.X, bbox2.MaxPoint.Y, bbox2.MinPoint.Z), patch2, 0.001))
                        {
                            if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                            {
                                facesToCollapse.Add(face2);
                            }
                        } else if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(new Point3D(bbox2.MinPoint.X, bbox2.MaxPoint.Y, bbox2.MinPoint.Z), new Point3D(bbox2.MaxPoint.X, bbox2.MinPoint.Y, bbox2.MaxPoint.Z), patch2, 0.001))
                        {
                            if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                            {
                                facesToCollapse.Add(face2);
                            }
                        } else if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(new Point3D(bbox2.MinPoint.X, bbox2.MaxPoint.Y, bbox2.MaxPoint.Z), new Point3D(bbox2.MaxPoint.X, bbox2.MinPoint.Y, bbox2.MinPoint.Z), patch2, 0.001))
                        {
                            if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                            {
                                facesToCollapse.Add(face2);
                            }
                        }
                        else
                        {
                            facesToCollapse.Add(face2);
                        }

                    }
                    // Secondary check: compare trim curves bounding boxes
                    else if (patch1.TrimCurves.Count == patch2.TrimCurves.Count)
                    {
                        // When both faces have curve-reference lists of the same nonzero length,
                        // the combined boxes of those curves are compared; otherwise the combined
                        // boxes of the patches' trim curves are used.
                        if (_facesAndCurves.TryGetValue(patch1.Face, out List<CurveReference> faceCurvesI) &&
                            _facesAndCurves.TryGetValue(patch2.Face, out List<CurveReference> faceCurvesJ) &&
                            faceCurvesI.Count > 0 && faceCurvesI.Count == faceCurvesJ.Count)
                        {
                            BoundingBox curveBBox1 = faceCurvesI[0].GetBoundingBox();
                            BoundingBox curveBBox2 = faceCurvesJ[0].GetBoundingBox();

                            // Update grows each box to enclose the next curve's box, giving one
                            // union box per face.
                            for (int k = 1; k < faceCurvesI.Count; k++)
                            {
                                curveBBox1.Update(faceCurvesI[k].GetBoundingBox());
                                curveBBox2.Update(faceCurvesJ[k].GetBoundingBox());
                            }

                            // Uses IsEqualTo's default tolerance rather than the 0.001 used for
                            // control-point boxes.
                            if (curveBBox1.IsEqualTo(curveBBox2))
                            {
                                facesToCollapse.Add(face2);
                            }
                        }
                        else
                        {
                            BoundingBox trimBBox1 = patch1.TrimCurves[0].GetBoundingBox();
                            BoundingBox trimBBox2 = patch2.TrimCurves[0].GetBoundingBox();

                            for (int k = 1; k < patch1.TrimCurves.Count; k++)
                            {
                                trimBBox1.Update(patch1.TrimCurves[k].GetBoundingBox());
                                trimBBox2.Update(patch2.TrimCurves[k].GetBoundingBox());
                            }

                            if (trimBBox1.IsEqualTo(trimBBox2))
                            {
                                facesToCollapse.Add(face2);
                            }
                        }
                    }
                }
            }

            // Convert faces back to patches for return value
            foreach (Face face in facesToCollapse)
            {
                if (face.Geometry is SurfaceTrimmedPatch patch)
                {
                    removedduplicatedPatches.Add(patch);
                }
            }

            RemoveFaces(facesToCollapse);
            return removedduplicatedPatches;
        }

        /// <summary>
        /// Uses the same pairing and diagonal rules as RemoveDuplicatePatches, but looks up boxes
        /// in a dictionary and compares only trim-curve boxes for trimmed patches, never
        /// curve-reference boxes.
        /// </summary>
        public List<SurfaceTrimmedPatch> RemoveDuplicatePatches_Orig()
        {
            List<SurfaceTrimmedPatch> removedduplicatedPatches = new List<SurfaceTrimmedPatch>();
            List<Face> faces = _surface.Faces.Where(f => f.Geometry is SurfaceTrimmedPatch).ToList();
            if (faces.Count < 2)
            {
                return removedduplicatedPatches;
            }

            // Add throws if the same patch object is the geometry of two faces.
            Dictionary<SurfaceTrimmedPatch, BoundingBox> bBoxPatchesControlPoints = new Dictionary<SurfaceTrimmedPatch, BoundingBox>();
            foreach (Face face in faces)
            {
                if (face != null)
                {
                    SurfaceTrimmedPatch patch = face.Geometry as SurfaceTrimmedPatch;
                    if (patch != null)
                    {
                        // Calculate BBox based on control points only
                        bBoxPatchesControlPoints.Add(patch, patch.GetControlPointsBoundingBox());
                    }
                }
            }

            HashSet<Face> facesToCollapse = new HashSet<Face>();
            for (int i = 0; i < faces.Count - 1; i++)
            {
                SurfaceTrimmedPatch patch1 = faces[i].Geometry as SurfaceTrimmedPatch;
                if (patch1 != null)
                {
                    // The original patch is null when the patch was not split or the splitting map
                    // is null; the skip below happens only when both patches share the same
                    // non-null original.
                    SurfaceTrimmedPatch originalPatch1 = patch1 != null && _patchesFromDiscontinuitySplitting != null && _patchesFromDiscontinuitySplitting.ContainsKey(patch1) ? _patchesFromDiscontinuitySplitting[patch1] : null;
                    BoundingBox bbox1 = bBoxPatchesControlPoints[patch1];
                    for (int j = i + 1; j < faces.Count; j++)
                    {
                        Face face2 = faces[j];
                        SurfaceTrimmedPatch patch2 = face2.Geometry as SurfaceTrimmedPatch;
                        if (patch2 != null)
                        {
                            SurfaceTrimmedPatch originalPatch2 = patch2 != null && _patchesFromDiscontinuitySplitting != null && _patchesFromDiscontinuitySplitting.ContainsKey(patch2) ? _patchesFromDiscontinuitySplitting[patch2] : null;
                            if (originalPatch1 != null && originalPatch2 == originalPatch1)
                            {
                                continue; // do not remove faces that belong to the same original patch because they don't get split properly when faces are aligned by identical edges
                            }
                            BoundingBox bbox2 = bBoxPatchesControlPoints[patch2];
                            if (!bbox1.IsEqualTo(bbox2, 0.001))
                            {
                                continue; // discard immediately if the bounding boxes of 2 patches is different
                            }
                            else if (patch1.TrimCurves.Count == 0 && patch2.TrimCurves.Count == 0) //case when both patches have no trimCurves
                            {
                                if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(bbox2.MinPoint, bbox2.MaxPoint, patch2, 0.001))
                                {
                                    if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                                    {
                                        facesToCollapse.Add(face2);
                                    }
                                }
                                else if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(new Point3D(bbox2.MinPoint.X, bbox2.MinPoint.Y, bbox2.MaxPoint.Z), new Point3D(bbox2.MaxPoint.X, bbox2.MaxPoint.Y, bbox2.MinPoint.Z), patch2, 0.001))
                                {
                                    if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                                    {
                                        facesToCollapse.Add(face2);
                                    }
                                }
                                else if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(new Point3D(bbox2.MinPoint.X, bbox2.MaxPoint.Y, bbox2.MinPoint.Z), new Point3D(bbox2.MaxPoint.X, bbox2.MinPoint.Y, bbox2.MaxPoint.Z), patch2, 0.001))
                                {
                                    if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                                    {
                                        facesToCollapse.Add(face2);
                                    }
                                }
                                else if (SurfaceHelper.IsAnyPatchCornerControlPointsAtDiagonalEnds(new Point3D(bbox2.MinPoint.X, bbox2.MaxPoint.Y, bbox2.MaxPoint.Z), new Point3D(bbox2.MaxPoint.X, bbox2.MinPoint.Y, bbox2.MinPoint.Z), patch2, 0.001))
                                {
                                    if (patch1.HasIdenticalControlPoints(patch2, 0.001))
                                    {
                                        facesToCollapse.Add(face2);
                                    }
                                }
                                else
                                {
                                    facesToCollapse.Add(face2);
                                }
                            }
                            else if (patch1.TrimCurves.Count == patch2.TrimCurves.Count)
                            {
                                BoundingBox bboxes1 = patch1.TrimCurves[0].GetBoundingBox();
                                BoundingBox bboxes2 = patch2.TrimCurves[0].GetBoundingBox();
                                for (int ind = 1; ind < patch1.TrimCurves.Count; ind++)
                                {
                                    bboxes1.Update(patch1.TrimCurves[ind].GetBoundingBox());
                                    bboxes2.Update(patch2.TrimCurves[ind].GetBoundingBox());
                                }
                                if (bboxes1.IsEqualTo(bboxes2))
                                {
                                    facesToCollapse.Add(face2);
                                }
                            }
                        }
                    }
                }
            }
            foreach (Face face in facesToCollapse)
            {
                var patch = face.Geometry as SurfaceTrimmedPatch;
                if (patch != null)
                {
                    removedduplicatedPatches.Add(patch);
                }
            }
            RemoveFaces(facesToCollapse);
            return removedduplicatedPatches;
        }

        /// <summary>
        /// Drops curve references with fewer than two points from both the given map and the
        /// surface, and deletes faces left with no curves. removedPatches is null when _surface is
        /// null; otherwise it is a lazy LINQ query whose face geometries are read only when the
        /// caller enumerates it.
        /// </summary>
        private void CleanupInvalidCurvesAndFaces(Dictionary<Face, List<CurveReference>> facesAndCurves, out IEnumerable<SurfaceTrimmedPatch> removedPatches)
        {
            removedPatches = null;
            if (_surface == null)
            {
                return;
            }
            HashSet<Face> facesToRemove = new HashSet<Face>();
            for (int i = _surface.Faces.Count - 1; i >= 0; i--)
            {
                Face face = _surface.Faces[i];
                if (facesAndCurves.TryGetValue(face, out List<CurveReference> cRefs))
                {
                    // Iterating backwards lets RemoveAt(j) run inside the loop without skipping
                    // the next curve reference.
                    for (int j = cRefs.Count - 1; j >= 0; j--)
                    {
                        CurveReference cRef = cRefs[j];
                        if (cRef.Curve.CurvePoints.Count < 2)
                        {
                            cRefs.RemoveAt(j);
                            _surface.RemoveCurve(cRef);
                        }
                    }

                    // A face whose curves were all removed has no boundary left, so it is deleted
                    // from the surface and queued for RemoveFaces.
                    if (cRefs.Count == 0)
                    {
                        _surface.DeleteFace(face);
                        facesToRemove.Add(face);
                    }
                }
            }
            // RemoveFaces looks up curves in _facesAndCurves, not in the facesAndCurves parameter,
            // when detaching vertex references.
            RemoveFaces(facesToRemove);
            removedPatches = facesToRemove.Select(f => f.Geometry).OfType<SurfaceTrimmedPatch>();
        }

        /// <summary>
        /// Removes the face from the list first, then lets OnFaceRemoved detach its edges and
        /// curves; deleteVertexesFromSurface is passed through to the curve references.
        /// </summary>
        private void RemoveFace(int faceIndex, bool deleteVertexesFromSurface)
        {
            Face faceToRemove = _surface.Faces[faceIndex];
            _surface.Faces.RemoveAt(faceIndex);
            OnFaceRemoved(faceToRemove, deleteVertexesFromSurface);
        }

        /// <summary>
        /// Removes every face in the set in one backwards pass while collecting edges left with no
        /// faces and the curve references of removed faces; those are then removed in separate
        /// backwards passes over the surface's edge and curve lists, so indices stay valid during
        /// removal.
        /// </summary>
        private void RemoveFaces(HashSet<Face> faces)
        {
            HashSet<Edge> edgesToRemove = new HashSet<Edge>();
            HashSet<CurveReference> curvesToRemove = new HashSet<CurveReference>();
            for (int k = _surface.Faces.Count - 1; k >= 0; k--)
            {
                Face face = _surface.Faces[k];
                if (faces.Contains(face))
                {
                    _surface.Faces.RemoveAt(k);
                    foreach (Edge edge in face.Edges)
                    {
                        edge.RemoveFace(face);
                        // An edge still shared with a surviving face is kept; only edges left with
                        // no face are queued for removal.
                        if (edge.NumberOfFaces == 0)
                        {
                            edgesToRemove.Add(edge);
                        }
                    }
                    face.Edges.Clear();
                    if (_facesAndCurves.TryGetValue(face, out List<CurveReference> curveReferences))
                    {
                        foreach (CurveReference cRef in curveReferences)
                        {
                            // Passes false, the value OnFaceRemoved would pass as
                            // deleteVertexFromSurface, and only takes the curve reference out of
                            // the surface's list afterwards instead of calling RemoveCurve.
                            cRef.DeleteVertexReferences(false);
                            curvesToRemove.Add(cRef);
                        }
                        _facesAndCurves.Remove(face);
                    }
                }
            }
            for (int i = _surface.Edges.Count - 1; i >= 0; i--)
            {
                if (edgesToRemove.Contains(_surface.Edges[i]))
                {
                    RemoveEdgeFromCurveAndSurface(i);
                }
            }
            for (int i = _surface.CurveReferences.Count - 1; i >= 0; i--)
            {
                if (curvesToRemove.Contains(_surface.CurveReferences[i]))
                {
                    _surface.CurveReferences.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Counterpart of RemoveFaces for one face: edges that are left with no face are removed
        /// right away through the surface, and each curve of the face is removed with RemoveCurve
        /// after its vertex references are deleted according to deleteVertexFromSurface.
        /// </summary>
        private void OnFaceRemoved(Face face, bool deleteVertexFromSurface = true)
        {
            foreach (Edge edge in face.Edges)
            {
                edge.RemoveFace(face);
                if (edge.NumberOfFaces == 0)
                {
                    _surface.RemoveEdgeFromCurveAndSurface(edge);
                }
            }
            face.Edges.Clear();
            if (_facesAndCurves.TryGetValue(face, out List<CurveReference> curveReferences))
            {
                foreach (CurveReference cRef in curveReferences)
                {
                    cRef.DeleteVertexReferences(deleteVertexFromSurface);
                    _surface.RemoveCurve(cRef);
                }
                _facesAndCurves.Remove(face);
            }
        }
        #endregion
    }
}
