/*
 * Finds replacement edges for the run of edges in edgesToReplace on one face. It first looks for a
 * single coincident edge owned by one other face; failing that, it walks the vertex–edge graph
 * from the run's start vertex to its end vertex, and if that fails, from end to start. The walk
 * keeps only edges with exactly one face that stay within tolerance of the original run. When a
 * surface is given, it can split pieces off the original curve and add them as new curves to close
 * gaps. foundEdgesSet is shared by all steps so that no edge is returned twice. The walk may
 * append edges to the caller's edgesToReplace when it moves its target vertex further along.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    internal class NurbsSurfaceEdgeReplacer
    {
        /// <summary>
        /// Holds the caller's list itself, not a copy, so edges appended during the walk are
        /// visible to the caller; index 0 must exist, because FindEdges and the walk read it
        /// unconditionally.
        /// </summary>
        private readonly List<Edge> edgesToReplace;
        /// <summary>
        /// Edges already claimed for a result; CanUseEdge rejects them, which keeps the same edge
        /// from being added twice and stops the walk from turning back along edges it has already
        /// taken.
        /// </summary>
        private readonly HashSet<Edge> foundEdgesSet;
        private readonly Face _currentFace;
        private readonly Surface _surface;
        /// <summary>
        /// Non-null only while the walk tries to extend its target past a dead end; during that
        /// window CanUseEdge also accepts edges on _currentFace as long as they are not on this
        /// face.
        /// </summary>
        private Face NeighbourFace { get; set; } 

        private readonly double _defaultTolerance;
        /// <summary>
        /// True when edgeTolerance is at least Tolerance.SnapTolerant; it then skips the
        /// endpoint-distance filter in GetASurfaceVertexAlongEdge and makes
        /// IsEdgeCloseEnoughToEdges also require a curve overlap.
        /// </summary>
        private readonly bool _isLargeTolerance;

        internal NurbsSurfaceEdgeReplacer(List<Edge> edgesToReplace, Face face, Surface surface, double edgeTolerance)
        {
            this.edgesToReplace = edgesToReplace;
            foundEdgesSet = new HashSet<Edge>();
            _currentFace = face;
            _surface = surface;
            NeighbourFace = null;
            _defaultTolerance = edgeTolerance;

            if (_defaultTolerance >= Tolerance.SnapTolerant)
            {
                _isLargeTolerance = true;
            }
        }

        /// <summary>
        /// Returns null when neither direction yields a path; an equal-edge result carries an empty
        /// vertex list.
        /// </summary>
        internal List<Tuple<Edge, List<Vertex>>> FindEdges()
        {
            var startVertexFirstEdge = edgesToReplace[0].Start;
            var endVertexFirstEdge = edgesToReplace[0].End;
            
            var equalEdge = FindEqualEdge();
            if (equalEdge != null)
            {
                return new List<Tuple<Edge, List<Vertex>>>() {new Tuple<Edge, List<Vertex>>(equalEdge, new List<Vertex>())};
            }

            // Snapshot of claimed edges, so edges claimed by a failed forward walk are released
            // before the reverse walk runs.
            var usedBeforeWalk = new HashSet<Edge>(foundEdgesSet);
            var edgeList = FindMoreAccuratePathAlongEdge(startVertexFirstEdge, endVertexFirstEdge);
            if (edgeList == null)
            {
                foundEdgesSet.Clear();
                foundEdgesSet.UnionWith(usedBeforeWalk);
            }
            return edgeList ?? FindMoreAccuratePathAlongEdge(endVertexFirstEdge, startVertexFirstEdge);
        }

        /// <summary>
        /// Applies only to a single-edge run: among edges at its start vertex, it picks another
        /// edge ending at the same far vertex that equals the original within _defaultTolerance,
        /// and accepts it only if that edge has exactly one face and the face is not _currentFace.
        /// </summary>
        private Edge FindEqualEdge()
        {
            if (edgesToReplace.Count != 1) return null;

            var originalEdge = edgesToReplace[0];
            var vertex1 = originalEdge.Start;
            var vertex2 = originalEdge.End;

            if (vertex1 == null || vertex2 == null) return null;

            var otherEdge = vertex1.Edges.Where(e => e != originalEdge && e.GetOtherVertex(vertex1) == vertex2)
                .FirstOrDefault(e => e.Equals(originalEdge, _defaultTolerance));

            if (otherEdge is {NumberOfFaces: 1} && otherEdge.Faces.First() != _currentFace)
            {
                return otherEdge;
            }

            return null;
        }

        /// <summary>
        /// Empty means failure (null); several edges are returned as they are. A single edge is
        /// kept only if its curve spans at least as many vertex references between v1 and v2 as the
        /// original curve. Example: the original has v1 at index 2 and v2 at index 6 (span 4), and
        /// the new curve has them at 0 and 1 (span 1); 1 &lt; 4 gives null.
        /// </summary>
        private List<Tuple<Edge, List<Vertex>>> FindMoreAccuratePathAlongEdge(Vertex v1, Vertex v2)
        {
            var newEdgeList = FindOtherPathAlongEdge(v1, v2);

            if (newEdgeList.Count <= 0) return null;

            if (newEdgeList.Count > 1) return newEdgeList;

            var numberOfVertexesInTheOriginalEdge = VertexReferencesBetween(v1, v2, edgesToReplace[0].CurveReference);
            var numberOfVertexInUsingNewEdge = VertexReferencesBetween(v1, v2, newEdgeList[0].Item1.CurveReference);

            return numberOfVertexInUsingNewEdge < numberOfVertexesInTheOriginalEdge ? null : newEdgeList;
        }

        /// <summary>
        /// Scans once and returns the index distance as soon as both vertices have been seen, or 0
        /// if either is absent. Example: references [a, v2, b, v1] set index2 = 1 and then index1 =
        /// 3, which returns 2.
        /// </summary>
        private static int VertexReferencesBetween(Vertex v1, Vertex v2, CurveReference curveRef)
        {
            int? index1 = null;
            int? index2 = null;

            for (var i = 0; i < curveRef.VertexReferences.Count; i++)
            {
                if (curveRef.VertexReferences[i].Vertex == v1) index1 = i;
                else if (curveRef.VertexReferences[i].Vertex == v2) index2 = i;

                if (!index1.HasValue || !index2.HasValue) continue;

                return index2.Value > index1.Value ? index2.Value - index1.Value : index1.Value - index2.Value;
            }

            return 0;
        }

        private List<Tuple<Edge, List<Vertex>>> FindOtherPathAlongEdge(Vertex v1, Vertex v2)
        {
            // Direction leaving v1 along whichever run edge touches v1; it is null when no run
            // edge touches v1, and later angle filters are then skipped.
            var vector = edgesToReplace.FirstOrDefault(e => e.Start == v1 || e.End == v1)?.GetEdgeDirectionFromVertex(v1);
            var commonCurves = v1.FindCommonCurves(v2);

            var alongEdge = edgesToReplace[0];

            // If we have a common curve, then we only need to follow the common curve
            var usableCommonCurve = commonCurves.FirstOrDefault(c => alongEdge.CurveReference != c &&
                c.Edges.All(e => !e.Faces.Intersect(alongEdge.Faces).Any()));

            if (usableCommonCurve != null)
            {
                return FindOtherPathAlongEdge_UsingCommonCurve(v1, v2, usableCommonCurve, alongEdge, vector);
            }

            // If we do not have a common curve, then we need to find edges along the way. It is only allowed to use a curve if it is not already in the curves list
            var edgeList = new List<Tuple<Edge, List<Vertex>>>();
            // Without a surface, the first step is an ordinary graph step from v1. With a surface,
            // it is a surface edge whose endpoint lies on alongEdge.
            var v11 = _surface == null ?
                GetNextVertexAlongEdge(v1, null, vector, edgesToReplace, out _) :
                GetASurfaceVertexAlongEdge(v1, alongEdge, out _);

            Tuple<Vertex, Edge> vertexAndEdgeAlongTheEdge = v11;

            // To avoid infinity loop in while. Normally this should not happen, but until it is fixed we need to make sure that GetNextVertex does not hang the program.
            var count = 0;
            var currentPointVertexList = new List<Vertex>();
            while (vertexAndEdgeAlongTheEdge != null)
            {
                // Caps the walk at 200 passes; breaking out reaches the final empty return, which
                // callers treat as no path.
                if (count++ >= 200) break;

                if (CanUseEdge(vertexAndEdgeAlongTheEdge.Item2))
                {
                    // On the first accepted step in surface mode, the curve piece of alongEdge
                    // from v1 to the found vertex is split off and added as a new curve. Its edges
                    // are used instead of the surface edge. If the split gives null or the same
                    // curve, nothing is added on this pass.
                    if (_surface != null && count == 1)
                    {
                        alongEdge.Curve.Split(v1.Point.Point3D, vertexAndEdgeAlongTheEdge.Item1.Point.Point3D, out var before, out _);
                        if (before != null && before != alongEdge.Curve)
                        {
                            var newEdgeRef = alongEdge.CurveReference.Surface.AddCurve(before);

                            var v12 = newEdgeRef.UpdateVertexReference(before.CurvePoints[0]);
                            var v2Temp = newEdgeRef.UpdateVertexReference(before.CurvePoints[^1]);

                            // The endpoints of the new curve may have been merged into tolerant
                            // vertices; existing edges at those vertices get their ends reset.
                            if (v12.Vertex.TolerantVertex != null)
                            {
                                UpdateEdgesOnNewTolerantVertex(v12.Vertex.TolerantVertex);
                            }
                            if (v2Temp.Vertex.TolerantVertex != null)
                            {
                                UpdateEdgesOnNewTolerantVertex(v2Temp.Vertex.TolerantVertex);
                            }

                            newEdgeRef.SortVertexes();
                            newEdgeRef.CreateEdges();
                            edgeList.AddRange(newEdgeRef.Edges.Select(e => new Tuple<Edge, List<Vertex>>(e, new List<Vertex>())));
                            foreach (var edge in newEdgeRef.Edges)
                            {
                                foundEdgesSet.Add(edge);
                            }

                            var newEdge = newEdgeRef.Edges.FirstOrDefault(e => e.Start == v1 || e.End == v1);
                            if (newEdge == null) return new List<Tuple<Edge, List<Vertex>>>();

                            // Keeps the reached vertex but swaps in the new edge touching v1, so
                            // the next direction and the same-vertices check are taken from the
                            // new edge.
                            vertexAndEdgeAlongTheEdge = new Tuple<Vertex, Edge>(vertexAndEdgeAlongTheEdge.Item1, newEdge);
                        }
                    }
                    else
                    {
                        // Pairs the edge with the target vertices passed since the last accepted
                        // edge (filled by the extension step below); the list is replaced on the
                        // next line, so each edge keeps its own list.
                        edgeList.Add(new Tuple<Edge, List<Vertex>>(vertexAndEdgeAlongTheEdge.Item2, currentPointVertexList));
                        foundEdgesSet.Add(vertexAndEdgeAlongTheEdge.Item2);
                    }

                    currentPointVertexList = new List<Vertex>();
                }
                // Checked even when the current edge was rejected, so reaching v2 ends the walk
                // successfully either way.
                if (vertexAndEdgeAlongTheEdge.Item1 == v2) return edgeList;

                var directionToV = vertexAndEdgeAlongTheEdge.Item2.GetEdgeDirectionIntoVertex(vertexAndEdgeAlongTheEdge.Item1);
                // Continues in the direction the current edge enters its vertex. edgehhh receives
                // the best-angle edge when no edge is close enough in position.
                var newVertexAndEdge = GetNextVertexAlongEdge(vertexAndEdgeAlongTheEdge.Item1, vertexAndEdgeAlongTheEdge.Item2, directionToV, edgesToReplace, out var edgehhh);
                // Dead end after at least one edge. Using edgehhh's face as NeighbourFace, it
                // steps from v2 along the last run edge, limited to edges near edgehhh. A hit is
                // appended to edgesToReplace and becomes the new target, and the old v2 is
                // recorded. The next pass then retries from the same vertex against the enlarged
                // run, whose combined bounding box admits more edges.
                if (newVertexAndEdge == null && edgeList.Count > 0 && edgehhh != null)
                {
                    NeighbourFace = edgehhh.Faces.First();
                    var blahblah = new List<Edge>() { edgehhh };
                    directionToV = edgesToReplace.Last().GetEdgeDirectionIntoVertex(v2);
                    var v22 = GetNextVertexAlongEdge(v2, edgesToReplace.Last(), directionToV, blahblah, out var edgehhh2);
                    
                    if (v22 != null)
                    {
                        edgesToReplace.Add(v22.Item2);
                        currentPointVertexList.Add(v2);
                        v2 = v22.Item1;
                        alongEdge = v22.Item2;
                    }
                    else if (edgehhh2 != null)
                    {
                        edgesToReplace.Add(edgehhh2);
                        currentPointVertexList.Add(v2);
                        v2 = edgehhh2.GetOtherVertex(v2);
                        alongEdge = edgehhh2;
                    }
                    else
                    {
                        // Clearing it lets the split fallback below run in this same pass.
                        edgehhh = null;
                    }
                    NeighbourFace = null;
                }

                // Final fallback: if the current vertex lies on alongEdge within 0.0001, the rest
                // of alongEdge's curve from here to v2 is added as a new curve and the walk ends.
                // When neither branch changes anything, the next pass repeats the same step until
                // the cap ends it.
                if (newVertexAndEdge == null && edgeList.Count > 0 && edgehhh == null && alongEdge.IsPointOnEdge(vertexAndEdgeAlongTheEdge.Item1.Point.Point3D, 0.0001))
                {
                    alongEdge.Curve.Split(vertexAndEdgeAlongTheEdge.Item1.Point.Point3D, v2.Point.Point3D, out var after, out _);
                    if (after != null && after != alongEdge.Curve)
                    {
                        var newEdgeRef = alongEdge.CurveReference.Surface.AddCurve(after);
                        var v22 = newEdgeRef.UpdateVertexReference(after.CurvePoints[0]);
                        var v3 = newEdgeRef.UpdateVertexReference(after.CurvePoints[^1]);

                        if (v22.Vertex.TolerantVertex != null)
                        {
                            UpdateEdgesOnNewTolerantVertex(v22.Vertex.TolerantVertex);
                        }
                        if (v3.Vertex.TolerantVertex != null)
                        {
                            UpdateEdgesOnNewTolerantVertex(v3.Vertex.TolerantVertex);
                        }

                        newEdgeRef.SortVertexes();
                        newEdgeRef.CreateEdges();
                        edgeList.AddRange(newEdgeRef.Edges.Select(e => new Tuple<Edge, List<Vertex>>(e, new List<Vertex>())));
                        return edgeList; // we have found the correct path
                    }
                }
                else if (newVertexAndEdge != null)
                {
                    vertexAndEdgeAlongTheEdge = newVertexAndEdge;
                }
            }

            return new List<Tuple<Edge, List<Vertex>>>(); // we did not find any correct path
        }
        /// <summary>
        /// For each edge at the tolerant vertex, it resets each end that is not that vertex. A
        /// TVertex end holding at least one vertex is reset with the edge's curve reference, and a
        /// plain vertex end with null. A TVertex end with no vertices is left as it is.
        /// </summary>
        internal static void UpdateEdgesOnNewTolerantVertex(Vertex tolerantVertex)
        {
            foreach (var edge in tolerantVertex.Edges)
            {
                if (edge.Start != tolerantVertex && edge.Start is TVertex v1 && v1.Vertices.Count > 0)
                {
                    edge.SetStart(edge.Start, edge.CurveReference);
                }
                else if (edge.Start != tolerantVertex && edge.Start is not TVertex)
                {
                    edge.SetStart(edge.Start, null);
                }

                if (edge.End != tolerantVertex && edge.End is TVertex v2 && v2.Vertices.Count > 0)
                {
                    edge.SetEnd(edge.End, edge.CurveReference);
                }
                else if (edge.End != tolerantVertex && edge.End is not TVertex)
                {
                    edge.SetEnd(edge.End, null);
                }
            }
        }

        /// <summary>
        /// Checks if an edge is only connected to one face, that is not _currentFace
        /// </summary>
        private bool CanUseEdge(Edge edge)
        {
            // Also rejects edges already claimed. While NeighbourFace is set, an edge on
            // _currentFace is allowed if it is not on NeighbourFace.
            return edge.NumberOfFaces == 1 &&
                   !foundEdgesSet.Contains(edge) &&
                   (edge.Faces.All(f => f != _currentFace) || NeighbourFace != null && edge.Faces.All(f => f != NeighbourFace));
        }
        
        /// <summary>
        /// Accepts the common curve's edges between v1 and v2 only if every edge is usable, the
        /// edge leaving v1 turns no more than 45 from the original direction (when one is known),
        /// and every edge is within tolerance of alongEdge; otherwise it returns an empty list.
        /// </summary>
        private List<Tuple<Edge, List<Vertex>>> FindOtherPathAlongEdge_UsingCommonCurve(Vertex v1, Vertex v2, CurveReference commonCurve, Edge alongEdge, Vector3D? alongEdgeDirectionFromV1)
        {
            // Get the edges between, and check that the edges do go the right way between the vertices
            var edgesBetweenVertices = commonCurve.GetEdgesBetweenVertices(v1, v2);

            if (edgesBetweenVertices == null || edgesBetweenVertices.Count <= 0)
                return new List<Tuple<Edge, List<Vertex>>>();

            // Check that all edges are usable
            if (edgesBetweenVertices.Any(e => !CanUseEdge(e)))
                return new List<Tuple<Edge, List<Vertex>>>();

            // Check angle between alongEdgeDirectionFromV1 and the edge connected to v1
            if (alongEdgeDirectionFromV1.HasValue)
            {
                var edgeConnectedToStart = edgesBetweenVertices.FirstOrDefault(e => e.IsVertexAtStartOrEnd(v1));
                var angle = GetAngleBetweenEdgesFromSameVertex(alongEdgeDirectionFromV1.Value, edgeConnectedToStart, v1);
                if (angle > 45) 
                    return new List<Tuple<Edge, List<Vertex>>>();
            }

            //Check that the edges that we found between the vertices are within the distances of _defaultTolerance from the original edge
            if (AreEdgesCloseEnoughToEdge(edgesBetweenVertices, alongEdge))
            {
                return edgesBetweenVertices.Select(edge => new Tuple<Edge, List<Vertex>>(edge, new List<Vertex>())).ToList();
            }

            return new List<Tuple<Edge, List<Vertex>>>();
        }

        /// <summary>
        /// Finds the vertex at the other side of a course or circle edge from currentVertex. Edges already in alongEdges are not used
        /// </summary>
        private Tuple<Vertex, Edge> GetNextVertexAlongEdge(Vertex currentVertex, Edge previousEdge, Vector3D? previousDirection, List<Edge> alongEdges, out Edge candidate)
        {
            var closeEdgeFound = false;
            var possibleEdgeList = new List<Edge>();

            // Sorting edges so that the edge with the angle close to the previous direction will be first.
            if (previousDirection.HasValue && previousDirection.Value.LengthSquared > Tolerance.SnapSquared)
            {
                var maxangle = double.MaxValue;
                var edgesOverMaxAngle = new List<Edge>();
                foreach (var edge in currentVertex.Edges)
                {
                    if (alongEdges.Contains(edge) || !CanUseEdge(edge) ||
                        AreEdgesGoingBetweenTheSameVertices(edge, previousEdge)) continue;

                    var angle = GetAngleBetweenEdgesFromSameVertex(previousDirection.Value, edge, currentVertex);
                    if (angle < 10)
                    {
                        if (angle < maxangle)
                        {
                            maxangle = angle;
                            possibleEdgeList.Insert(0, edge);
                        }
                        else
                        {
                            possibleEdgeList.Add(edge);
                        }
                        closeEdgeFound = true;
                    }
                    else
                    {
                        edgesOverMaxAngle.Add(edge);
                    }
                }

                if (!closeEdgeFound)
                {
                    possibleEdgeList.AddRange(edgesOverMaxAngle);
                }
            }
            else
            {
                // Without a direction, every non-null edge off the run is a candidate, and
                // CanUseEdge is not applied.
                foreach (var edge in currentVertex.Edges)
                {
                    if (alongEdges.Contains(edge) || edge == null) continue;
                    possibleEdgeList.Add(edge);
                }
            }

            candidate = null;

            // The first candidate whose bounding box fits the run wins. Otherwise candidate
            // reports the closest-angle edge, and only when a close edge existed.
            foreach (var possibleEdge in possibleEdgeList)
            {
                if (IsEdgeCloseEnoughToEdges(possibleEdge, alongEdges))
                {
                    return new Tuple<Vertex, Edge>(possibleEdge.GetOtherVertex(currentVertex), possibleEdge);
                }
            }

            if (closeEdgeFound)
            {
                candidate = possibleEdgeList[0];
            }

            return null; // No edge is similar enough to stay along edgesToReplace
        }

        private Tuple<Vertex, Edge> GetASurfaceVertexAlongEdge(Vertex currentVertex, Edge alongEdge, out Edge candidate)
        {
            candidate = null;

            // Endpoint distances are compared squared, which avoids a square root per test.
            var squareTolerance = Tolerance.RepairNurbsTolerance * Tolerance.RepairNurbsTolerance;

            foreach (var surfaceEdge in _surface.Edges)
            {
                if (alongEdge != surfaceEdge)
                {
                    // Together, these two conditions mean exactly one face.
                    if (surfaceEdge.NumberOfFaces <= 1 && surfaceEdge.NumberOfFaces >= 1)
                    {
                        // Unless the tolerance is large, surface edges with any endpoint near an
                        // endpoint of alongEdge are skipped, so the match comes from an end lying
                        // inside alongEdge.
                        if (_isLargeTolerance || (!(alongEdge.Start.Point.DistanceToSquared(surfaceEdge.Start.Point.Point3D) < squareTolerance) &&
                                                  !(alongEdge.Start.Point.DistanceToSquared(surfaceEdge.End.Point.Point3D) < squareTolerance) &&
                                                  !(alongEdge.End.Point.DistanceToSquared(surfaceEdge.Start.Point.Point3D) < squareTolerance) &&
                                                  !(alongEdge.End.Point.DistanceToSquared(surfaceEdge.End.Point.Point3D) < squareTolerance)))
                        {
                            var list = new List<Tuple<Tuple<Vertex, Edge>, double>>();
                            // Start vertex of current edge
                            if (surfaceEdge.Start.Edges.Count(e => e.NumberOfFaces == 1) == 1 && alongEdge.IsPointOnEdge(surfaceEdge.Start.Point.Point3D, out var parameter, Tolerance.Snap))
                            {
                                if (IsEdgeCloseEnoughToEdges(surfaceEdge, new List<Edge>() { alongEdge }))
                                {
                                    candidate = surfaceEdge;
                                    list.Add(new Tuple<Tuple<Vertex, Edge>, double>(new Tuple<Vertex, Edge>(surfaceEdge.Start, surfaceEdge), parameter));
                                }
                            }
                            
                            if (surfaceEdge.End.Edges.Count(e => e.NumberOfFaces == 1) == 1 && alongEdge.IsPointOnEdge(surfaceEdge.End.Point.Point3D, out parameter, Tolerance.Snap))
                            {
                                if (IsEdgeCloseEnoughToEdges(surfaceEdge, new List<Edge>() {alongEdge}))
                                {
                                    candidate = surfaceEdge;
                                    list.Add(new Tuple<Tuple<Vertex, Edge>, double>(new Tuple<Vertex, Edge>(surfaceEdge.End, surfaceEdge), parameter));
                                }
                            }

                            // With one hit, the surface edge must leave the hit vertex in the
                            // walking direction. From alongEdge's start, the dot product with the
                            // curve direction must be non-negative; from its end, non-positive.
                            // Otherwise the scan moves on.
                            if (list.Count == 1)
                            {
                                // Check if the edge is going the right way
                                var edgeDirection = list[0].Item1.Item2.GetEdgeDirectionFromVertex(list[0].Item1.Item1);
                                var alongEdgeDirection = alongEdge.Curve.GetDirectionVector(list[0].Item1.Item1.Point.Point3D);
                                if (currentVertex == (alongEdge.Start.TolerantVertex ?? alongEdge.Start))
                                {
                                    if (Vector3D.DotProduct(alongEdgeDirection, edgeDirection) < 0)
                                        continue;
                                    else
                                        return list[0].Item1;
                                }
                                else if (currentVertex == (alongEdge.End.TolerantVertex ?? alongEdge.End))
                                {
                                    if (Vector3D.DotProduct(alongEdgeDirection, edgeDirection) > 0)
                                        continue;
                                    else
                                        return list[0].Item1;
                                }
                            }

                            // With both ends on alongEdge, the end with the smaller parameter is
                            // chosen when walking from the start, and the larger otherwise.
                            // Example: parameters 0.2 and 0.7 give 0.2 from the start and 0.7 from
                            // the end.
                            if (list.Count == 2)
                            {
                                //Check if this is the correct change on vertex going in the correct direction
                                if (currentVertex == (alongEdge.Start.TolerantVertex ?? alongEdge.Start))
                                {
                                    return list[0].Item2 < list[1].Item2 ? list[0].Item1 : list[1].Item1;
                                }

                                return list[1].Item2 < list[0].Item2 ? list[0].Item1 : list[1].Item1;
                            }
                        }
                    }
                }
            }

            return null;

        }

        private static bool AreEdgesGoingBetweenTheSameVertices(Edge edge1, Edge edge2)
        {
            // A null previousEdge (the first step) excludes nothing; otherwise it matches edges
            // joining the same two vertices in either orientation.
            if (edge1 == null || edge2 == null) return false;

            return (edge1.Start == edge2.Start || edge1.Start == edge2.End) &&
                   (edge1.End == edge2.Start || edge1.End == edge2.End);
        }

        private static double GetAngleBetweenEdgesFromSameVertex(Vector3D directionFromVertexOnFirstEdge, Edge otherEdge, Vertex commonVertex)
        {
            // The 10 and 45 thresholds used by callers are compared against this value.
            return Vector3D.AngleBetween(otherEdge.GetEdgeDirectionFromVertex(commonVertex), directionFromVertexOnFirstEdge);
        }

        private bool IsEdgeCloseEnoughToEdge(Edge newEdge, Edge oldEdge)
        {
            return IsEdgeCloseEnoughToEdges(newEdge, new List<Edge>() { oldEdge });
        }

        private bool IsEdgeCloseEnoughToEdges(Edge newEdge, IReadOnlyList<Edge> oldEdges) //all old edges has to be along the same curve
        {
            // Builds one box around all old edges, so the list must be non-empty. The new edge
            // must fit inside it within _defaultTolerance.
            var combinedBox = oldEdges[0].GetBoundingBox();
            for (var i = 1; i < oldEdges.Count; i++)
            {
                combinedBox.Update(oldEdges[i].GetBoundingBox());
            }

            if (combinedBox.IncludesGentle(newEdge.GetBoundingBox(), _defaultTolerance))
            {
                if (!_isLargeTolerance)
                    return true;

                // Under a large tolerance, the box test alone is not enough: the new curve must
                // also overlap the last old edge's curve.
                if (newEdge.CurveReference.Curve.IsOverlapping(oldEdges.Last().CurveReference.Curve, _defaultTolerance, _defaultTolerance,
                    out _, out _, out _, out _))
                {
                    return true;
                }
            }
            
            return false;
        }

        private bool AreEdgesCloseEnoughToEdge(IEnumerable<Edge> newEdges, Edge oldEdge)
        {
            // Every edge must pass; an empty sequence returns true.
            foreach (var edge in newEdges)
            {
                if (!IsEdgeCloseEnoughToEdge(edge, oldEdge))
                    return false;
            }

            return true;
        }
    }
}
