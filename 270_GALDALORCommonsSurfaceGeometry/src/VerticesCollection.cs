/*
 * A generic vertex store that keeps every vertex in a list, and those added with a point also in
 * buckets keyed by the X coordinate rounded to multiples of Tolerance.Snap. It finds the vertex
 * matching a curve point. FindVertex first resolves the point's tolerant points, then scans either
 * the whole list (while no bucket exists) or only the buckets near the point's X. It returns at
 * once on a hit within Tolerance.Intersect and otherwise gathers candidates within the given
 * tolerance. Virtual hooks decide distance, validity and how candidates merge; here they take the
 * plain distance, accept everything and return the first candidate, and a subclass overrides them.
 */
using OBBEBEX.One.Geometry;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using Vertex = GALDALOR.Commons.SurfaceGeometry.Vertex;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public static class RhinoGeometrySync
    {
        /// <summary>
        /// A lock object for callers to share; nothing in this file takes it.
        /// </summary>
        public static readonly object Lock = new object();
    }

    [Serializable]
    public class IVertexCollection<T> : IEnumerable<T> where T : class, IVertex
    {
        /// <summary>
        /// Every vertex, including those added without a point; Count, Contains and enumeration
        /// read only this list.
        /// </summary>
        protected readonly List<T> _vertices = new List<T>();
        private readonly double vertexDictionaryTolerance = Tolerance.Snap;
        /// <summary>
        /// Buckets keyed by GetDictionaryKeyFromPoint; a vertex can be in the list without being in
        /// any bucket.
        /// </summary>
        protected readonly Dictionary<int, List<T>> _vertexDict = new Dictionary<int, List<T>>();

        public void AddVertex(T vertex, CurvePoint cp)
        {
            // A null vertex is ignored; a null point files the vertex under key -1.
            if (vertex == null) return;

            _vertices.Add(vertex);
            int dictKey = GetDictionaryKeyFromPoint(cp);

            if (_vertexDict.ContainsKey(dictKey))
            {
                _vertexDict[dictKey].Add(vertex);
            }
            else
            {
                _vertexDict.Add(dictKey, new List<T> { vertex });
            }
        }

        public void AddVertex(T vertex)
        {
            // List only; once any bucket exists, FindVertex no longer finds this vertex.
            _vertices.Add(vertex);
        }

        public T FindVertex(CurvePoint curvePoint)
        {
            return FindVertex(curvePoint, Tolerance.Snap);
        }

        public T FindVertex(CurvePoint curvePoint, double tolerance, List<CurvePoint> acceptedCurvePoints = null, List<Face> currentFaces = null, Dictionary<Face, List<CurveReference>> facesWithCurves = null)
        {
            if (curvePoint == null)
            {
                return null;
            }

            // try to find any tolerant vertices, first
            List<T> candidates = new List<T>();
            bool candidatesAreTolerant = false;
            // Each tolerant point is resolved to a vertex first; if any resolves, later hits are
            // merged with these through VertexFromCollection instead of being returned alone.
            foreach (CurvePoint tolerantPoint in curvePoint.TolerantPoints)
            {
                T tolerantVertex = CreateIfNotExistingTolerantPointVertex(tolerantPoint);
                if (tolerantVertex != null)
                {
                    candidates.Add(tolerantVertex);
                    candidatesAreTolerant = true;
                }
            }

            if (_vertexDict.Count <= 0)
            {
                // if there are no vertices in the database, search through all regardless

                foreach (T vertex in _vertices)
                {
                    if (vertex.Point == null)
                    {
                        continue;
                    }

                    // Distance is measured to the internal vertex, which a subclass may pick from
                    // inside a group.
                    double dVertex = DistanceSquaredToInternalVertexFromPoint(vertex, curvePoint, out T internaVertex, out T tolerantVertex);
                    if (internaVertex != null)
                    {
                        // A hit within Tolerance.Intersect ends the search; if there are tolerant
                        // candidates, it is put first and merged without a new point.
                        if (dVertex < Tolerance.Intersect * Tolerance.Intersect)
                        {
                            if (candidatesAreTolerant)
                            {
                                candidates.Insert(0, internaVertex);
                                return VertexFromCollection(null, candidates);
                            }
                            return internaVertex;
                        }

                        // Within the looser tolerance the vertex must pass IsVertexValidCandidate.
                        // If it already covers this curve and tolerant candidates exist, they
                        // merge at once with the curve point; otherwise the vertex is only
                        // collected.
                        if (dVertex < tolerance * tolerance)
                        {
                            if (IsVertexValidCandidate(vertex, curvePoint, acceptedCurvePoints, currentFaces, facesWithCurves, candidates))
                            {
                                if (AlreadyFoundVertex(vertex, curvePoint))
                                {
                                    if (candidatesAreTolerant)
                                    {
                                        candidates.Insert(0, internaVertex);
                                        return VertexFromCollection(curvePoint, candidates);
                                    }
                                }

                                candidates.Add(vertex);
                            }
                        }
                        else if (tolerantVertex != null && tolerantVertex.Point.DistanceToSquared(curvePoint) < tolerance * tolerance)
                        {
                            if (IsVertexValidCandidate(vertex, curvePoint, acceptedCurvePoints, currentFaces, facesWithCurves, candidates))
                            {
                                if (AlreadyFoundVertex(tolerantVertex, curvePoint))
                                {
                                    if (candidatesAreTolerant)
                                    {
                                        candidates.Insert(0, internaVertex);
                                        return VertexFromCollection(curvePoint, candidates);
                                    }
                                }

                                candidates.Add(vertex);
                            }
                        }
                    }
                }

                if (candidates.Count <= 0)
                {
                    return null;
                }

                // Merges all collected candidates; the base version returns the first.
                return VertexFromCollection(curvePoint, candidates);
            }

            // the vertices dictionary has entries, there is no need to search through all
            IEnumerable<int> searchKeys = GetSearchKeys(curvePoint, tolerance);
            // Buckets are visited in GetSearchKeys order, the point's own key first, so a hit
            // there returns before the neighbouring buckets are scanned.
            foreach (int dKey in searchKeys)
            {
                if (!_vertexDict.TryGetValue(dKey, out List<T> verticesToSearch))
                {
                    continue;
                }

                foreach (T vertex in verticesToSearch)
                {
                    if (vertex.Point == null)
                        continue;
                    double dVertex = DistanceSquaredToInternalVertexFromPoint(vertex, curvePoint, out T internaVertex, out T tolerantVertex);
                    // Skips any entry that the distance hook reports as its own tolerant vertex.
                    if (tolerantVertex == null || tolerantVertex != vertex)
                    {
                        // Same checks as the linear scan, limited to the vertices in this bucket.
                        if (internaVertex != null)
                        {
                            if (dVertex < Tolerance.Intersect * Tolerance.Intersect)
                            {
                                if (candidatesAreTolerant)
                                {
                                    candidates.Insert(0, internaVertex);
                                    return VertexFromCollection(null, candidates);
                                }
                                return internaVertex;
                            }

                            if (dVertex < tolerance * tolerance)
                            {
                                if (IsVertexValidCandidate(vertex, curvePoint, acceptedCurvePoints, currentFaces, facesWithCurves, candidates))
                                {
                                    if (AlreadyFoundVertex(vertex, curvePoint))
                                    {
                                        if (candidatesAreTolerant)
                                        {
                                            candidates.Insert(0, internaVertex);
                                            return VertexFromCollection(curvePoint, candidates);
                                        }
                                    }

                                    candidates.Add(vertex);
                                }
                            }
                            else if (tolerantVertex != null && tolerantVertex.Point.DistanceToSquared(curvePoint) < tolerance * tolerance)
                            {
                                if (IsVertexValidCandidate(vertex, curvePoint, acceptedCurvePoints, currentFaces, facesWithCurves, candidates))
                                {
                                    if (AlreadyFoundVertex(tolerantVertex, curvePoint))
                                    {
                                        if (candidatesAreTolerant)
                                        {
                                            candidates.Insert(0, internaVertex);
                                            return VertexFromCollection(curvePoint, candidates);
                                        }
                                    }

                                    candidates.Add(vertex);
                                }
                            }
                        }
                    }
                }
            }

            if (candidates.Count <= 0)
            {
                return null;
            }

            return VertexFromCollection(curvePoint, candidates);
        }

        public virtual T VertexFromCollection(CurvePoint curvePoint, List<T> candidates)
        {
            // Default merge: the first candidate wins.
            return candidates[0];
        }

        public virtual double DistanceSquaredToInternalVertexFromPoint(T vertex, CurvePoint point, out T internalVertex, out T tolerantVertex)
        {
            // Default: there are no groups, so the vertex is its own internal vertex.
            internalVertex = vertex;
            tolerantVertex = null;
            return vertex.Point.DistanceToSquared(point);
        }

        public virtual bool AlreadyFoundVertex(T vertex, CurvePoint curvePoint)
        {
            // Default: never forces an early merge.
            return false;
        }

        public virtual T CreateIfNotExistingTolerantPointVertex(CurvePoint curvePoint)
        {
            // Default: tolerant points resolve to nothing, so FindVertex starts with no
            // candidates.
            return null;
        }


        public virtual bool IsVertexValidCandidate(T vertex, CurvePoint curvePoint, List<CurvePoint> acceptedCurvePoints, List<Face> currentFaces, Dictionary<Face, List<CurveReference>> facesWithCurves, List<T> candidates)
        {
            return true;
        }

        private List<int> GetSearchKeys(CurvePoint cp, double tolerance)
        {
            // Tolerances below Snap search the point's key and both neighbours; larger ones widen
            // to loop keys on each side. Example: tolerance 2.5 × Snap gives loop (int)2.5 + 1 =
            // 3, so the keys are k, then k-3 through k+3, seven in all.
            int dictKey = GetDictionaryKeyFromPoint(cp);
            if (tolerance < Tolerance.Snap)
            {
                return new List<int> { dictKey, dictKey - 1, dictKey + 1 };
            }

            int loop = (int)(tolerance / vertexDictionaryTolerance) + 1;
            List<int> searchKeys = new List<int> { dictKey };
            for (int i = dictKey - loop; i <= dictKey + loop; i++)
            {
                if (i != dictKey)
                {
                    searchKeys.Add(i);
                }
            }

            return searchKeys;
        }

        private int GetDictionaryKeyFromPoint(IPointObject cp)
        {
            // A null point maps to -1, sharing that bucket with points whose X rounds to -1.
            if (cp == null)
            {
                return -1;
            }

            // Only X is used, so points that differ in Y or Z share a bucket; Math.Round rounds
            // exact halves to the even integer. Example: X = 2.4 × Snap gives key 2.
            return (int)Math.Round(cp.X / vertexDictionaryTolerance);
        }

        public void Remove(T vertex)
        {
            _vertices.Remove(vertex);
            RemoveFromDictionary(vertex);
        }

        /// <summary>
        /// Looks in the key of the vertex's current point and both neighbours, so an entry filed
        /// from a slightly different point is still found; one filed further away is not removed.
        /// </summary>
        private void RemoveFromDictionary(T vertex)
        {
            int dictKey = GetDictionaryKeyFromPoint(vertex.Point);
            if (_vertexDict.ContainsKey(dictKey))
            {
                _vertexDict[dictKey].Remove(vertex);
            }

            if (_vertexDict.ContainsKey(dictKey - 1))
            {
                _vertexDict[dictKey - 1].Remove(vertex);
            }

            if (_vertexDict.ContainsKey(dictKey + 1))
            {
                _vertexDict[dictKey + 1].Remove(vertex);
            }
        }

        public void RemoveUnreferencedVertices()
        {
            for (int i = _vertices.Count - 1; i >= 0; i--)
            {
                T vertex = _vertices[i];
                // Only Vertex instances with no references are removed; walking backwards keeps
                // the indices valid after RemoveAt.
                if (vertex is Vertex iVertex && iVertex.VertexReferenceCount <= 0)
                {
                    RemoveFromDictionary(vertex);
                    _vertices.RemoveAt(i);
                }
            }
        }

        public bool Contains(T vertex)
        {
            return _vertices.Contains(vertex);
        }

        public void Clear()
        {
            // Empties both the list and the buckets, so FindVertex falls back to the linear scan
            // again.
            _vertices.Clear();
            _vertexDict.Clear();
        }

        public int Count => _vertices.Count;


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _vertices.GetEnumerator();
        }

        public override string ToString()
        {
            return "Count = " + Count;
        }        
    }
}
