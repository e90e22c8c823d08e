/*
 * Maps a position parameter uv, running from 0 to 1 along one or more edges, to a 3D point and
 * optionally a direction, and maps a point back to its uv. EdgeSpline keeps the ordered curve
 * segments under an edge, or under several edges of one curve reference, plus the distance into
 * the first segment where the edge starts (_tStart), the distance into the last segment where it
 * ends (_tEnd), and the resulting Length. MultiEdgeSpline chains one EdgeSpline per edge and
 * shares uv out by each child's length. Set must run before any query, because it fills the
 * segments, Length and IsValid. CopyFrom rebuilds a spline on other edges by taking the segments
 * at the same indices in the new curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Holds one child EdgeSpline per edge in walking order. Its inherited Length is the sum of the
    /// children's lengths, and the inherited segment fields stay empty.
    /// </summary>
    [Serializable]
    public class MultiEdgeSpline : EdgeSpline
    {
        private List<EdgeSpline> _edgeSplines = new List<EdgeSpline>();

        /// <summary>
        /// Edges must come in connected order, because each edge is walked from the vertex where
        /// the previous one ended. When more than one edge is given, sortedEdges is the caller's
        /// own list, so the Reverse below changes that list in place.
        /// </summary>
        public override void Set(List<Edge> edgeList, Vertex vStart, Vertex vEnd)
        {
            if (edgeList.Count == 1)
            {
                EdgeSpline edgeSpline = new EdgeSpline();
                edgeSpline.Set(edgeList[0], vStart, vEnd);
                _edgeSplines.Add(edgeSpline);
            }
            else
            {
                List<Edge> sortedEdges = edgeList;
                if (sortedEdges.Count > 1)
                {
                    // Example: with edges [A-B, B-C], vStart C and vEnd A, vStart touches the last
                    // edge and vEnd touches the first. The list becomes [B-C, A-B], and the walk
                    // then goes C, B, A.
                    if (vStart == sortedEdges[sortedEdges.Count - 1].End || vStart == sortedEdges[sortedEdges.Count - 1].Start)
                    {
                        if (vEnd == sortedEdges[0].Start || vEnd == sortedEdges[0].End)
                        {
                            _isReversed = true;
                            sortedEdges.Reverse();
                        }
                    }
                }
                _edgeSplines = new List<EdgeSpline>();
                Vertex prevVertex = vStart;
                foreach (Edge edge in sortedEdges)
                {
                    // The far vertex is taken relative to the walk, so each child is built from
                    // prevVertex to other and its own uv runs in the walk direction.
                    var other = edge.GetOtherVertex(prevVertex);
                    EdgeSpline edgeSpline = new EdgeSpline();
                    edgeSpline.Set(edge, prevVertex, other);
                    _edgeSplines.Add(edgeSpline);
                    prevVertex = other;
                }
            }
            // With no children there is nothing to measure, so the spline stays invalid and Length
            // is left as it was.
            if (_edgeSplines.Count == 0)
            {
                IsValid = false;
                return;
            }
            IsValid = _edgeSplines.TrueForAll(e => e.IsValid);

            if (!IsValid)
            {
                return;
            }
            // The total is the scale that GetPoint3D and IsPointOnSpline use to turn the overall
            // uv into a child's local uv.
            Length = _edgeSplines.Sum(e => e.Length);
            if (Length > 0)
            {
                IsValid = true;
            }
        }

        /// <summary>
        /// Child i of the original is rebuilt on edges[i], so edges must line up index for index
        /// with the original children. IsValid is set true without checking the rebuilt children.
        /// </summary>
        public void CopyFrom(MultiEdgeSpline originalEdgeSpline, List<Edge> edges, TransformationInfo transInfo)
        {
            Length = originalEdgeSpline.Length;
            _isReversed = originalEdgeSpline._isReversed;
            for (int i = 0; i < originalEdgeSpline._edgeSplines.Count; i++)
            {
                EdgeSpline edgeSpline = new EdgeSpline();
                edgeSpline.CopyFrom(originalEdgeSpline._edgeSplines[i], edges[i], transInfo);
                _edgeSplines.Add(edgeSpline);
            }
            IsValid = true;
        }

        /// <summary>
        /// Turns uv into a distance along the chain and finds the first child whose running total
        /// reaches it. Example: with children of length 4 and 6 and uv 0.5, lengthToCheck is 5. The
        /// first total of 4 is too short, and the second total of 10 gives ratio (5 - 10 + 6) / 6 =
        /// 1/6 on the second child. Direction is always computed here.
        /// </summary>
        public override OBBEBEX.One.Geometry.Point3D GetPoint3D(double uv, out OBBEBEX.One.Geometry.Vector3D? direction)
        {
            double lengthToCheck = uv * Length;
            double sumLength = 0;
            for (var i = 0; i < _edgeSplines.Count; i++)
            {
                var edgeSpline = _edgeSplines[i];
                sumLength += edgeSpline.Length;
                // add tolerance at last

                var checkSum = (i == _edgeSplines.Count - 1) ? (sumLength + Tolerance.Default) : sumLength;
                // Only the last child gets Tolerance.Default of slack, so a uv a little above 1
                // from rounding still lands on the end. The ratio is clamped to 1 for the same
                // reason.
                if (lengthToCheck <= checkSum)
                {
                    // sumLength minus edgeSpline.Length is where this child starts along the
                    // chain, so the ratio is the distance past that start divided by the child's
                    // length.
                    double ratio = (lengthToCheck - sumLength + edgeSpline.Length) / edgeSpline.Length;
                    if (ratio > 1)
                    {
                        ratio = 1;
                    }
                    return edgeSpline.GetPoint3D(ratio, true, out direction);
                }
            }
            // A uv beyond the total length plus tolerance, or an empty child list, gives the
            // origin and no direction.
            direction = null;
            return new OBBEBEX.One.Geometry.Point3D(0, 0, 0);
        }

        /// <summary>
        /// The first child that contains the point decides the result. Its local uv is scaled by
        /// that child's share of Length and offset by the share of the children before it. Example:
        /// with lengths 4 and 6 and a local uv of 0.5 on the second child, the result is 0.5 * 6 /
        /// 10 + 0.4 = 0.7.
        /// </summary>
        public override bool IsPointOnSpline(OBBEBEX.One.Geometry.Point3D p, out double uv, double tolerance)
        {
            uv = 0;
            double lengthSoFar = 0;

            foreach (EdgeSpline edgeSpline in _edgeSplines)
            {
                if (edgeSpline.IsPointOnSpline(p, out uv, tolerance))
                {
                    uv = uv * edgeSpline.Length / Length;
                    uv = uv + lengthSoFar;
                    return true;
                }
                // lengthSoFar adds up fractions of the total length, not absolute distances.
                lengthSoFar += edgeSpline.Length / Length;
            }
            return false;
        }
    }

    /// <summary>
    /// Describes one edge, or several edges on one curve, as a run over consecutive curve segments
    /// between the offsets _tStart and _tEnd. A degenerated edge is kept as a single point instead.
    /// </summary>
    [Serializable]
    public class EdgeSpline
    {
        /// <summary>
        /// Segments of the underlying curve, in curve order. The first segment holds the edge start
        /// and the last holds the edge end.
        /// </summary>
        private List<CurveSegment> _segments = new List<CurveSegment>();
        /// <summary>
        /// Distance along the first segment at which the edge begins.
        /// </summary>
        private double _tStart;
        /// <summary>
        /// Distance along the last segment at which the edge ends.
        /// </summary>
        private double _tEnd;
        /// <summary>
        /// Set only for a degenerated edge. Once set, every query returns or compares against this
        /// point.
        /// </summary>
        private Point3DS? _degeneratedPoint;
        public bool IsValid;
        public double Length { get; set; }
        /// <summary>
        /// When true, uv is flipped as 1 - uv, so that uv 0 lies at the caller's vStart.
        /// </summary>
        protected bool _isReversed;

        /// <summary> 
        /// Composition of the spline
        /// </summary> 
        public void Set(Edge edge)
        {
            Set(edge, edge.Start, edge.End);
        }

        /// <summary>
        /// A null argument makes the spline invalid. It is marked reversed only when vStart and
        /// vEnd are exactly the edge's End and Start. Any other pair keeps the edge's own
        /// direction.
        /// </summary>
        public void Set(Edge edge, Vertex vStart, Vertex vEnd)
        {
            if (edge == null || vStart == null || vEnd == null)
            {
                IsValid = false;
                return;
            }
            if (edge.IsDegenerated)
            {
                _degeneratedPoint = edge.Start.Point.Point3D;
                IsValid = true;
                return;
            }
            if (vStart == edge.End && vEnd == edge.Start)
            {
                _isReversed = true;
            }
            // The call returns the segments that the edge spans and writes the start and end
            // offsets into _tStart and _tEnd.
            _segments = edge.GetCurveSegmentsOnEdge(out _tStart, out _tEnd);
            if (_segments == null || !_segments.Any())
            {

                IsValid = false;
                return;
            }

            // With one segment, Length is the span between the offsets. Otherwise it adds the rest
            // of the first segment after _tStart, every middle segment in full, and _tEnd into the
            // last segment. Example: with segments of length 10, 8 and 5, _tStart 3 and _tEnd 2,
            // Length is 7 + 8 + 2 = 17.
            if (_segments.Count == 1)
            {
                Length = _tEnd - _tStart;
            }
            else
            {
                Length = _segments[0].Spline3D.Length - _tStart;
                for (int i = 1; i < _segments.Count - 1; i++)
                {
                    Length += _segments[i].Spline3D.Length;
                }
                Length += _tEnd;
            }

            // A Length of zero or less leaves IsValid unchanged, which is false on a new object.
            if (Length > 0)
            {
                IsValid = true;
            }
        }

        /// <summary> 
        /// Composition of the spline
        /// </summary> 
        public virtual void Set(List<Edge> edgeList, Vertex vStart, Vertex vEnd)
        {
            // Every edge must share the first edge's CurveReference. Otherwise the method stops
            // early with the spline invalid.
            CurveReference curve = edgeList[0].CurveReference;
            for (int i = 1; i < edgeList.Count; i++)
            {
                if (edgeList[i].CurveReference != curve)
                {
                    IsValid = false;
                    return;
                }
            }
            // The edges are put in the order that the curve reference lists them, so the caller's
            // order does not matter. It is marked reversed only when vStart is the End of the last
            // sorted edge and vEnd is the Start of the first.
            List<Edge> sortedEdges = SortEdges(edgeList);
            if (vStart == sortedEdges[sortedEdges.Count - 1].End && vEnd == sortedEdges[0].Start)
            {
                _isReversed = true;
            }

            _segments = new List<CurveSegment>();
            // The first edge supplies _tStart. Its _tEnd is replaced by the last edge's end when
            // there are several edges, and the middle edges' offsets are thrown away. AddSegments
            // skips segments that are already present, since neighbouring edges can share one.
            _segments.AddRange(sortedEdges[0].GetCurveSegmentsOnEdge(out _tStart, out _tEnd));
            for (int i = 1; i < sortedEdges.Count - 1; i++)
            {
                double tStart;
                double tEnd;
                List<CurveSegment> segments = sortedEdges[i].GetCurveSegmentsOnEdge(out tStart, out tEnd);
                AddSegments(segments);
            }
            if (sortedEdges.Count > 1)
            {
                double tStart;
                List<CurveSegment> segments = sortedEdges[sortedEdges.Count - 1].GetCurveSegmentsOnEdge(out tStart, out _tEnd);
                AddSegments(segments);
            }

            if (_segments.Count == 0)
            {
                IsValid = false;
                return;
            }

            if (_segments.Count == 1)
            {
                Length = _tEnd - _tStart;
            }
            else
            {
                Length = _segments[0].Spline3D.Length - _tStart;
                for (int i = 1; i < _segments.Count - 1; i++)
                {
                    Length += _segments[i].Spline3D.Length;
                }
                Length += _tEnd;
            }

            if (Length > 0)
            {
                IsValid = true;
            }
        }

        /// <summary>
        /// Copies the offsets, Length and direction from the original. Each original segment is
        /// replaced by the segment at the same index in the new edge's curve, and an index outside
        /// that curve is skipped. Only the degenerate point is passed through transInfo.
        /// </summary>
        public void CopyFrom(EdgeSpline originalEdgeSpline, Edge edge, TransformationInfo transInfo)
        {
            if (originalEdgeSpline == null || edge == null)
            {
                return;
            }
            Length = originalEdgeSpline.Length;
            _isReversed = originalEdgeSpline._isReversed;
            _tStart = originalEdgeSpline._tStart;
            _tEnd = originalEdgeSpline._tEnd;
            _degeneratedPoint = originalEdgeSpline._degeneratedPoint;
            if (_degeneratedPoint != null)
            {
                _degeneratedPoint = transInfo.TransformPoint(_degeneratedPoint.Value);
            }
            foreach (CurveSegment segment in originalEdgeSpline._segments)
            {
                int index = segment.Curve.Segments.IndexOf(segment);
                if (index < 0 || index >= edge.CurveReference.Curve.Segments.Count)
                {
                    continue;
                }
                _segments.Add(edge.CurveReference.Curve.Segments[index]);
            }

            IsValid = true;
        }

        /// <summary>
        /// All the given edges must lie on one curve. Otherwise, or when a segment's index cannot
        /// be found, the method returns with IsValid left as it was.
        /// </summary>
        public void CopyFrom(EdgeSpline originalEdgeSpline, List<Edge> edges, TransformationInfo transInfo)
        {
            if (originalEdgeSpline == null || edges.Count == 0)
            {
                return;
            }
            var cur0 = edges[0].CurveReference.Curve;
            if (edges.Any(t => t.CurveReference.Curve != cur0))
            {
                return;
            }

            Length = originalEdgeSpline.Length;
            _isReversed = originalEdgeSpline._isReversed;
            _tStart = originalEdgeSpline._tStart;
            _tEnd = originalEdgeSpline._tEnd;
            _degeneratedPoint = originalEdgeSpline._degeneratedPoint;

            if (_degeneratedPoint != null)
            {
                _degeneratedPoint = transInfo.TransformPoint(_degeneratedPoint.Value);
            }

            foreach (CurveSegment segment in originalEdgeSpline._segments)
            {
                int index = segment.Curve.Segments.IndexOf(segment);
                if (index < 0)
                {
                    return;
                }
                _segments.Add(cur0.Segments[index]);
            }

            IsValid = true;
        }

        /// <summary>
        /// Appends in the given order, adding only segments not already in _segments.
        /// </summary>
        private void AddSegments(List<CurveSegment> segments)
        {
            foreach (var segment in segments)
            {
                if (!_segments.Contains(segment))
                {
                    _segments.Add(segment);
                }
            }
        }
        /// <summary>
        /// The order follows edges[0].CurveReference.Edges, keeping only the edges that are in the
        /// input. An input edge missing from that list is dropped.
        /// </summary>
        private List<Edge> SortEdges(List<Edge> edges)
        {
            List<Edge> sortedEdges = new List<Edge>();
            if (edges.Count > 0)
            {
                sortedEdges.AddRange(edges[0].CurveReference.Edges.Where(e => edges.Contains(e)));
            }

            return sortedEdges;
        }
        public OBBEBEX.One.Geometry.Point3D GetPoint3D(double uv)
        {
            OBBEBEX.One.Geometry.Vector3D? direction;

            return GetPoint3D(uv, out direction);
        }

        /// <summary>
        /// This overload never computes a direction, so direction always comes back null.
        /// </summary>
        public virtual OBBEBEX.One.Geometry.Point3D GetPoint3D(double uv, out OBBEBEX.One.Geometry.Vector3D? direction)
        {
            return GetPoint3D(uv, false, out direction);
        }
        
        /// <summary>
        /// A degenerated edge returns its single point for any uv.
        /// </summary>
        internal OBBEBEX.One.Geometry.Point3D GetPoint3D(double uv, bool computeDirection, out OBBEBEX.One.Geometry.Vector3D? direction)
        {
            direction = null;
            if (_degeneratedPoint != null)
            {
                return _degeneratedPoint.Value;
            }
            if (_isReversed)
            {
                uv = 1 - uv;
            }
            // The distance is measured from the start of the first segment, which is why _tStart
            // is added. Example: with _tStart 3, Length 17 and uv 0.5, the distance is 11.5. That
            // exceeds a first segment of length 10, so 1.5 is looked up on the second segment.
            double distanceParameter = _tStart + uv * Length;

            if (_segments.Count == 1)
            {
                var result = _segments[0].GetPointProjected(distanceParameter);
                if (computeDirection)
                {
                    direction = _segments[0].GetDirectionVector(distanceParameter, result, false);
                }
                return result;
            }

            // Each segment that is too short has its length subtracted, so that distanceParameter
            // becomes local to the next segment. Only the last segment gets Tolerance.Default of
            // slack.
            for (var i = 0; i < _segments.Count; i++)
            {
                var segment = _segments[i];
                // add tolerance at last
                var checkSum = (i == _segments.Count - 1) ? (segment.Spline3D.Length + Tolerance.Default) : segment.Spline3D.Length;
                
                if (distanceParameter <= checkSum)
                {
                    var result = segment.GetPointProjected(distanceParameter);
                    if (computeDirection)
                    {
                        direction = segment.GetDirectionVector(distanceParameter, result, false);
                    }
                    return result;
                }
                distanceParameter -= segment.Spline3D.Length;
            }
            // A distance beyond every segment gives the origin.
            return new OBBEBEX.One.Geometry.Point3D(0, 0, 0);
        }

        /// <summary>
        /// For a degenerated edge the tolerance argument is ignored. The point is compared against
        /// Tolerance.SnapSquared and uv stays 0.
        /// </summary>
        public virtual bool IsPointOnSpline(OBBEBEX.One.Geometry.Point3D p, out double uv, double tolerance)
        {
            uv = 0;

            if (_degeneratedPoint != null)
            {
                return (_degeneratedPoint.Value - p).LengthSquared < Tolerance.SnapSquared;
            }
            // start with tstart, if point is beyond the start segment then the
            // point is not on the edge.
            var length = _tStart;

            for (var index = 0; index < _segments.Count; index++)
            {
                var segment = _segments[index];

                double param3D;
                // param3D is the point's distance along this segment. The first segment that
                // contains the point decides the result.
                bool isOnCurve = segment.ICurvePointOnCurve(new CurvePoint(p), out param3D, tolerance, true);

                if (isOnCurve)
                {
                    // A hit before _tStart on the first segment, or after _tEnd on the last, lies
                    // outside the edge, apart from a Tolerance.Intersect of slack.
                    if (index == 0 && param3D < _tStart - Tolerance.Intersect)
                    {
                        return false;
                    }
                    if (index == _segments.Count - 1 && param3D > _tEnd + Tolerance.Intersect)
                    {
                        return false;
                    }

                    // Example: with _tStart 3, a first segment of length 10, Length 17 and a hit
                    // at 1.5 on the second segment, length is 7 + 1.5 = 8.5 and uv is 0.5.
                    length = index == 0 ? param3D - _tStart : length + param3D;

                    uv = length / Length;
                    if (_isReversed)
                    {
                        uv = 1 - uv;
                    }
                    return true;
                }
                // On a miss, the part of this segment that the edge covers is added before the
                // next segment is tried.
                length = index == 0 ? segment.Spline3D.Length - _tStart : length + segment.Spline3D.Length;
            }

            return false;
        }
    }
}
