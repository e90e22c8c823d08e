/*
 * Keeps surface normals at the vertices of a curve reference, in a list parallel to its edges.
 * Entry i is the start of edge i and entry i + 1 is its end, so n edges need n + 1 entries. A
 * normal at parameter t along an edge is interpolated from the start entry's outgoing normal to
 * the end entry's incoming normal. Near t 0 or 1, the In and Out queries instead return the stored
 * vertex normal on the requested side. CreateCopy rebuilds the list for a copied curve reference
 * through copy mappings and a transformation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public class SurfaceNormalsOnCurveReference : IEnumerable<SurfaceNormalOnCurvePoint>
    {
        private readonly Curve _curve;
        /// <summary>
        /// Only the CurveReference constructor sets this, and every edge lookup goes through it.
        /// </summary>
        private CurveReference _curveReference { get; }

        private readonly List<SurfaceNormalOnCurvePoint> _surfaceNormalVectors = new List<SurfaceNormalOnCurvePoint>();

        public SurfaceNormalsOnCurveReference(CurveReference curveReference)
        {
            _curveReference = curveReference;
            _curve = curveReference.Curve;
        }

        public SurfaceNormalsOnCurveReference(Curve curve)
        {
            _curve = curve;
        }

        public void Add(SurfaceNormalOnCurvePoint normal)
        {
            _surfaceNormalVectors.Add(normal);
        }


        public void AddRange(IEnumerable<SurfaceNormalOnCurvePoint> normals)
        {
            _surfaceNormalVectors.AddRange(normals);
        }

        public bool IsValid()
        {
            // Two entries are the minimum needed for one edge's start and end.
            return _surfaceNormalVectors.Count > 1;
        }

        public Vector3D GetSurfaceNormal(Edge edge, double t)
        {
            if (edge == null)
            {
                return new Vector3D();
            }

            GetStartAndEnd(edge, out var start, out var end);

            Vector3D x1 = start.SurfaceNormalOut;
            Vector3D x4 = end.SurfaceNormalIn;

            // The normal leaving the start vertex is blended by t toward the normal arriving at
            // the end vertex.
            var normalAlongSegment = Vector3DHelper.Interpolate(x1, x4, t);

            normalAlongSegment = normalAlongSegment.Normalized();

            // If normalizing leaves a NaN component, a zero vector is returned instead.
            if (Vector3DHelper.HasNaNComponent(normalAlongSegment))
            {
                normalAlongSegment = new Vector3D();
            }

            return normalAlongSegment;
        }

        public Vector3D GetSurfaceNormalIn(Edge edge, double t)
        {
            if (edge == null || _surfaceNormalVectors.Count <= 0)
            {
                return new Vector3D();
            }

            // Near the start of the edge, the incoming side of its start vertex is wanted; the
            // curve's first vertex has no incoming edge, so its outgoing normal is used.
            if (t < Tolerance.Intersect)
            {
                if (_curveReference.Edges[0] == edge)
                {
                    return _surfaceNormalVectors[0].SurfaceNormalOut;
                }

                var startOfEdgeIn = GetStartOfEdge(edge);
                if (startOfEdgeIn != null)
                {
                    return startOfEdgeIn.SurfaceNormalIn;
                }
            }
            else if (t > 1 - Tolerance.Intersect)
            {
                // Near the end, the end vertex's incoming normal belongs to this edge.
                var endOfEdge = GetEndOfEdge(edge);
                if (endOfEdge != null)
                {
                    return endOfEdge.SurfaceNormalIn;
                }
            }

            return GetSurfaceNormal(edge, t);
        }

        public Vector3D GetSurfaceNormalOut(Edge edge, double t)
        {
            if (edge == null || _surfaceNormalVectors.Count <= 0)
            {
                return new Vector3D();
            }

            if (t < Tolerance.Intersect)
            {
                var startOfEdgeOut = GetStartOfEdge(edge);
                if (startOfEdgeOut != null)
                {
                    return startOfEdgeOut.SurfaceNormalOut;
                }
            }
            else if (t > 1 - Tolerance.Intersect)
            {
                // The curve's last vertex has no outgoing edge, so its incoming normal is used
                // instead.
                if (_curveReference.Edges[_curveReference.Edges.Count - 1] == edge)
                {
                    return _surfaceNormalVectors[_surfaceNormalVectors.Count - 1].SurfaceNormalIn;
                }

                var endOfEdgeOut = GetEndOfEdge(edge);
                if (endOfEdgeOut != null)
                {
                    return endOfEdgeOut.SurfaceNormalOut;
                }
            }

            return GetSurfaceNormal(edge, t);
        }


        public List<Vector3D> GetSurfaceNormal(Edge edge, IReadOnlyCollection<double> tList)
        {
            try
            {
                // On any exception the error is logged and one zero vector per parameter is
                // returned, so the count still matches tList.
                return tList.Select(t0 => GetSurfaceNormal(edge, t0)).ToList();
            }
            catch (Exception ex)
            {
                LogService.Error(MethodBase.GetCurrentMethod()?.ToString() + " => " + ex.Message, true, false);
                return tList.Select(tt => new Vector3D()).ToList();
            }
        }

        public void GetDirectionVectors(CurvePoint cpPoint, out Vector3D directionIn, out Vector3D directionOut)
        {
            _curve.GetDirectionVectors(cpPoint, out directionIn, out directionOut);
        }

        private SurfaceNormalOnCurvePoint GetStartOfEdge(Edge edge)
        {
            // The start and end entries come from the edge's position in the edge list, using the
            // parallel layout.
            return _surfaceNormalVectors[_curveReference.Edges.IndexOf(edge)];
        }

        private SurfaceNormalOnCurvePoint GetEndOfEdge(Edge edge)
        {
            return _surfaceNormalVectors[_curveReference.Edges.IndexOf(edge) + 1];
        }

        private void GetStartAndEnd(Edge edge, out SurfaceNormalOnCurvePoint start, out SurfaceNormalOnCurvePoint end)
        {
            var edgeIndex = _curveReference.Edges.IndexOf(edge);
            start = _surfaceNormalVectors[edgeIndex];
            end = _surfaceNormalVectors[edgeIndex + 1];
        }

        public SurfaceNormalsOnCurveReference CreateCopy(CurveReference newCurve, TransformationInfo transInfo, ICopyMappings mapping)
        {
            // Entries are copied in order, each with its vertex mapped into the copy and both
            // normals passed through the relative-vector transform.
            var newSurfaceNormals = new SurfaceNormalsOnCurveReference(newCurve);
            foreach (var surfaceNormal in _surfaceNormalVectors)
            {
                var edgePoint = GetMappedEdgePointAtNormalVector(surfaceNormal, mapping);
                newSurfaceNormals.Add(new SurfaceNormalOnCurvePoint
                {
                    VertexReference = edgePoint,
                    SurfaceNormalIn = transInfo.TransformRelativeVector(surfaceNormal.SurfaceNormalIn),
                    SurfaceNormalOut = transInfo.TransformRelativeVector(surfaceNormal.SurfaceNormalOut)
                });
            }

            return newSurfaceNormals;
        }

        private VertexReference GetMappedEdgePointAtNormalVector(SurfaceNormalOnCurvePoint pointWithNormal, ICopyMappings map)
        {
            if (map == null || pointWithNormal == null || _curveReference.Edges.Count <= 0)
            {
                return null;
            }

            // The first edge's start point is tried first. Any other point is matched as the end
            // of the first edge ending there, and the copied edge's matching vertex reference is
            // returned.
            if (_curveReference.Edges[0].GetStartPoint() == pointWithNormal.Point)
            {
                return map.GetCopy(_curveReference.Edges[0])?.GetStartVertexReference();
            }

            var edgeInstancesWithPoint = _curveReference.Edges.FirstOrDefault(e => e.GetEndPoint() == pointWithNormal.Point);
            return map.GetCopy(edgeInstancesWithPoint)?.GetEndVertexReference();
        }

        public IEnumerator<SurfaceNormalOnCurvePoint> GetEnumerator()
        {
            // Entries are enumerated in the order they were added.
            return _surfaceNormalVectors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
