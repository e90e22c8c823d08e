/*
 * Specializes the generic vertex collection for Vertex by grouping vertices that lie within
 * tolerance of each other under a shared TVertex. It numbers new vertices, and FindVertex calls
 * back into its hook overrides. Tolerant points of a curve point are resolved or created first,
 * distance is measured to a TVertex's internal vertex, and candidates are filtered by face
 * membership before VertexFromCollection merges them into one group. UpdateVertexes wraps
 * FindVertex and creates a vertex when nothing matches.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class VertexCollection : IVertexCollection<Vertex>
    {
        /// <summary>
        /// Suffix for generated vertex names; it only ever increments, so names stay distinct
        /// within this collection.
        /// </summary>
        private int _vertexCounter;


        public Vertex CreateVertex(CurvePoint cp)
        {
            Vertex vertex = new Vertex
            {
                Name = "Vertex" + _vertexCounter
            };
            _vertexCounter++;
            // Registers the vertex in the list and in the bucket keyed by cp's X coordinate.
            AddVertex(vertex, cp);
            return vertex;
        }

        public Vertex CreateVertex()
        {
            Vertex vertex = new Vertex()
            {
                Name = "Vertex" + _vertexCounter
            };
            _vertexCounter++;
            // Added to the list only, without a dictionary bucket, so the bucketed search in
            // FindVertex does not see it.
            AddVertex(vertex);
            return vertex;
        }

        public Vertex UpdateVertexes(CurvePoint curvePoint, double tolerance, List<CurvePoint> acceptedCurvePoints = null, List<Face> currentFaces = null, Dictionary<Face, List<CurveReference>> facesWithCurves = null)
        {
            Vertex foundVertex = FindVertex(curvePoint, tolerance, acceptedCurvePoints, currentFaces, facesWithCurves);
            if (foundVertex == null)
            {
                foundVertex = CreateVertex(curvePoint);
            }

            return foundVertex;
        }

        public Vertex UpdateVertexes(CurvePoint curvePoint)
        {
            return UpdateVertexes(curvePoint, Tolerance.Snap);
        }

        public void DeleteVertexAndAllItsReferences(Vertex vertex)
        {
            // Removing each reference also removes the vertex from its surface once the last one
            // is gone.
            vertex.DeleteVertexReferences();
        }


        public override Vertex VertexFromCollection(CurvePoint curvePoint, List<Vertex> candidates)
        {
            // Reuses the group of the last candidate that has one; only when no candidate is
            // grouped is a new TVertex made, named from the current vertex count.
            TVertex tVertex = null;
            TVertex tolerantVertex = null; 
            foreach (Vertex candidate in candidates)
            {
                if (candidate.TolerantVertex != null)
                {
                    tolerantVertex = candidate.TolerantVertex;
                }
            }

            if (tolerantVertex == null)
            {
                tVertex = new TVertex { Name = "TVertex" + _vertices.Count };
                tolerantVertex = tVertex;
            }

            Vertex candidateVertex = null;
            // With a curve point, a fresh vertex is created for it and joins the group; a null
            // curve point, passed after a Tolerance.Intersect hit, adds nothing.
            if (curvePoint != null)
            {
                candidateVertex = CreateVertex(curvePoint);
                candidates.Add(candidateVertex);
                candidateVertex.SetTempPointValue(curvePoint);
            }

            // Members moved into the group are taken out of the flat list, though their dictionary
            // entries remain; the group itself and vertices already in it stay.
            foreach (Vertex candidate in candidates)
            {
                if (candidate != tolerantVertex)
                {
                    if (candidate.TolerantVertex == null || candidate.TolerantVertex != tolerantVertex)
                    {
                        _vertices.Remove(candidate);
                    }
                }
            }

            tolerantVertex.AddVertices(candidates);

            // A new group is registered under the bucket of its internal point after its members
            // are added.
            if (tVertex != null)
            {
                AddVertex(tVertex, tVertex.InternalPoint);
            }

            // Returns the newly created vertex, or else the first candidate, which FindVertex
            // inserts at index 0.
            return candidateVertex ?? candidates[0];
        }

        public override double DistanceSquaredToInternalVertexFromPoint(Vertex vertex, CurvePoint point, out Vertex internalVertex, out Vertex tolerantVertex)
        {
            tolerantVertex = null;
            // A TVertex reports itself as the tolerant vertex and delegates to find its closest
            // internal vertex; a plain vertex is its own internal vertex.
            if (vertex is TVertex tVertex)
            {
                tolerantVertex = vertex;
                return tVertex.DistanceSquaredToInternalVertexFromPoint(point, out internalVertex);
            }
            else
            {
                double d = vertex.Point.DistanceToSquared(point);
                internalVertex = vertex;
                return d;
            }
        }

        public override bool AlreadyFoundVertex(Vertex vertex, CurvePoint curvePoint)
        {
            // A curve point with no curve counts as found; otherwise the vertex must already
            // reference that curve.
            if (curvePoint.Curve == null)
                return true;
            foreach (VertexReference vr in vertex.GetVertexReferences())
            {
                if (curvePoint.Curve == vr.CurveReference.Curve)
                    return true;
            }


            return false;
        }


        public override Vertex CreateIfNotExistingTolerantPointVertex(CurvePoint curvePoint)
        {
            // Searches with the tighter Tolerance.Intersect; a new vertex gets the point as its
            // temporary position, so Point works before any reference is attached.
            Vertex foundVertex = FindVertex(curvePoint, Tolerance.Intersect);
            if (foundVertex == null)
            {
                Vertex newVertex = CreateVertex(curvePoint);
                newVertex.SetTempPointValue(curvePoint);
                return newVertex;
            }


            return foundVertex;
        }

        public override bool IsVertexValidCandidate(Vertex vertex, CurvePoint curvePoint, List<CurvePoint> acceptedCurvePoints, List<Face> currentFaces, Dictionary<Face, List<CurveReference>> facesWithCurves, List<Vertex> candidates)
        {
            // Without face context, every candidate is accepted.
            if (acceptedCurvePoints == null || currentFaces == null || facesWithCurves == null || curvePoint.Curve == null || vertex.Point == null)
            {
                return true;
            }

            bool curveFromVertexIsInCurrentFaces = false;

            // Every face in currentFaces must be a key of facesWithCurves, or the indexer throws
            // KeyNotFoundException.
            foreach (Face currentFace in currentFaces)
            {
                if (facesWithCurves[currentFace].Any(c => c.Curve == vertex.Point.Curve))
                {
                    curveFromVertexIsInCurrentFaces = true;
                    break;
                }
            }

            // Include acceptably overlapping candidate vertices
            if (vertex.Point == curvePoint && curveFromVertexIsInCurrentFaces)
                return true;
            // A vertex on a current face is kept only if it is this very point or lies within
            // Tolerance.Intersect of an accepted point; any other vertex on a current face is
            // rejected.
            foreach (CurvePoint acceptedCurvePoint in acceptedCurvePoints)
            {
                if (acceptedCurvePoint.DistanceToSquared(vertex.Point) < Tolerance.Intersect * Tolerance.Intersect && curveFromVertexIsInCurrentFaces)
                    return true;
            }

            if (curveFromVertexIsInCurrentFaces)
            {
                return false;
            }

            // For a vertex off the current faces, each other face holding its curve is checked
            // against existing candidates on that face: a candidate strictly farther from
            // curvePoint is dropped, otherwise this vertex is rejected. Example: a candidate at
            // squared distance 4 and this vertex at 1 drops the candidate; a tie at 4 rejects the
            // vertex.
            foreach (KeyValuePair<Face, List<CurveReference>> faceWithCurves in facesWithCurves)
            {
                if (currentFaces.Contains(faceWithCurves.Key))
                {
                    continue;
                }

                if (!faceWithCurves.Value.Any(c => c.Curve == vertex.Point.Curve))
                {
                    continue;
                }

                // Iterates over a copy because candidates is edited inside the loop.
                List<Vertex> cloned = candidates.ToList();
                foreach (Vertex candidate in cloned)
                {
                    if (candidate.Point == null)
                    {
                        continue;
                    }

                    if (!faceWithCurves.Value.Any(c => c.Curve == candidate.Point.Curve))
                    {
                        // the vertex does not belong on the face of interest
                        continue;
                    }                    
                    
                    if (vertex.Point.DistanceToSquared(curvePoint) < candidate.Point.DistanceToSquared(curvePoint))
                    {
                        candidates.Remove(candidate);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
