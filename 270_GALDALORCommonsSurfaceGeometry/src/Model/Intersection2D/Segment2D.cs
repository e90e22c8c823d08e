/*
 * Models one curve segment in a 2D u,v plane, whose shape is either a chain of Bezier pieces or a
 * list of curve points plus a radius, and which links to start and end nodes and left and right
 * cells. The shape checks IsStraight, IsCircular and IsBezier pick the branch used by every
 * geometric method, and the segment parameter t runs from 0 to 1, split evenly across the Bezier
 * pieces. JSON writes points, normals and node links as flat number arrays and ids. After every
 * segment and node has been read, ResolveNodeReferences and ResolveNormalReferences must be called
 * with lookups keyed by NodeId and SegmentId to turn those ids back into objects. Trim and
 * CreateParallelSegment build their result on a CopyFrom copy, so the receiver's own points and
 * nodes are not moved.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    /// <summary>
    /// [Serializable] and [NonSerialized] affect only binary-style serialization, while the Json
    /// attributes control System.Text.Json, so each member may behave differently under the two.
    /// </summary>
    [Serializable]
    public class Segment2D : ISegment2D, IParameterizedSegment2D
    {
        /// <summary>
        /// Bezier pieces are kept in curve order. Their positions define the global parameter: with
        /// n pieces, piece i covers t from i/n to (i+1)/n. The pieces are not written to JSON, so a
        /// segment read from JSON has only curve points.
        /// </summary>
        [NonSerialized] private readonly List<IBezierSegment> _bezierSegments = new();
        private readonly List<IPoint2D> _curvePoints = new();

        /// <summary>
        /// A value below Tolerance.Snap1D, including zero or any negative value, makes a segment
        /// without Bezier pieces count as straight in IsStraight.
        /// </summary>
        public double RadiusInMeter { get; set; }

        /// <summary>
        /// Starts at -1 and is not binary-serialized. NormalsJson writes it as the key for
        /// cross-segment normals, so ids must be set before writing for ResolveNormalReferences to
        /// find the segments again.
        /// </summary>
        [NonSerialized] private int _segmentId = -1;
        public int SegmentId { get => _segmentId; set => _segmentId = value; }

        /// <summary>
        /// Pending references for deferred resolution during deserialization
        /// </summary>
        [JsonIgnore] internal List<double>? _pendingNormals;
        
        /// <summary>
        /// Backs the Type1, Type2 and WT JSON properties. It may stay null until one of those
        /// setters or the SegmentInfo setter runs.
        /// </summary>
        private CurveSegmentSurfaceInfo _segmentInfo;

        /// <summary>
        /// Both nodes start unset. They are filled by CopyFrom, ResolveNodeReferences or the
        /// caller.
        /// </summary>
        public Segment2D()
        {
            EndNode = null;
        }

        /// <summary>
        /// Appends to the existing piece and point lists, so it is meant for a freshly built
        /// segment. Calling it twice would duplicate content.
        /// </summary>
        public void CopyFrom(ISegment2D segment2D)
        {
            // A null source leaves this segment unchanged.
            if (segment2D == null)
            {
                return;
            }

            // Each Bezier piece is rebuilt from its four control points, so later edits to the
            // copy's pieces do not reach the source.
            foreach (var bezierSegment in segment2D.BezierSegments)
            {
                _bezierSegments.Add(new BezierSegment(bezierSegment.P0, bezierSegment.P1, bezierSegment.P2,
                    bezierSegment.P3, false));
            }

            // Only X, Y, Nx and Ny are carried over. Per-segment normal entries held on Point2D
            // are not copied.
            foreach (var point2D in segment2D.CurvePoints)
            {
                _curvePoints.Add(new Point2D
                {
                    X = point2D.X,
                    Y = point2D.Y,
                    Nx = point2D.Nx,
                    Ny = point2D.Ny
                });
            }

            // The copy gets its own node objects rather than sharing the source's nodes, and
            // registers itself with them. Moving a copied node therefore does not move the
            // source's node.
            if (segment2D.StartNode != null)
            {
                StartNode = new Node2D(new Point2D
                {
                    X = segment2D.StartNode.Point.X,
                    Y = segment2D.StartNode.Point.Y,
                    Nx = segment2D.StartNode.Point.Nx,
                    Ny = segment2D.StartNode.Point.Ny
                });
                StartNode.AddSegment(this);
            }

            if (segment2D.EndNode != null)
            {
                EndNode = new Node2D(new Point2D
                {
                    X = segment2D.EndNode.Point.X,
                    Y = segment2D.EndNode.Point.Y,
                    Nx = segment2D.EndNode.Point.Nx,
                    Ny = segment2D.EndNode.Point.Ny
                });
                EndNode.AddSegment(this);
            }

            // Cells are shared by reference, not duplicated. SegmentId and SegmentInfo are not
            // copied and keep the target's values.
            LeftCell = segment2D.LeftCell;
            RightCell = segment2D.RightCell;
            IsReversed = segment2D.IsReversed;
            // RadiusInMeter is not part of ISegment2D, so it is copied only when the source is a
            // Segment2D; otherwise the target keeps its own radius.
            if (segment2D is Segment2D innerSeg)
            {
                this.RadiusInMeter = innerSeg.RadiusInMeter;
            }
        }

        /// <summary>
        /// Produces a summary with the first and last coordinates at three decimals when there are
        /// two or more points. Otherwise, or if formatting throws, it produces only the point
        /// count.
        /// </summary>
        public override string ToString()
        {
            try
            {
                if (_curvePoints.Count > 1)
                {
                    var lastPoint = _curvePoints[^1];
                    return
                        $"Segment2D {_curvePoints[0].X.ToString("F3")}/{_curvePoints[0].Y.ToString("F3")} to {lastPoint.X.ToString("F3")}/{lastPoint.Y.ToString("F3")}. {_curvePoints.Count} points. ";
                }
            }
            catch
            {
                return $"Segment with {_curvePoints.Count} points";
            }

            return $"Segment with {_curvePoints.Count} points";
        }

        /// <summary>
        /// Bezier curve segment representing the segments shape in y,z-plane (or u,v space)
        /// </summary>
        [JsonIgnore]
        public IList<IBezierSegment> BezierSegments => _bezierSegments;

        /// <summary>
        /// Curve point defining segment shape in u,v (y,z)
        /// </summary>
        [JsonIgnore]
        public IList<IPoint2D> CurvePoints => _curvePoints;

        /// <summary>
        /// Curve points serialized as flat array: [x,y,nx,ny, x,y,nx,ny, ...]
        /// </summary>
        [JsonPropertyName("Pts")]
        public List<double> CurvePointsJson
        {
            // Writes four doubles per point, X, Y, Nx, Ny, so three points give a list of 12
            // values.
            get
            {
                var data = new List<double>(_curvePoints.Count * 4);
                foreach (var p in _curvePoints)
                {
                    data.Add(p.X);
                    data.Add(p.Y);
                    data.Add(p.Nx);
                    data.Add(p.Ny);
                }
                return data;
            }
            // Rebuilds the points from groups of four. A trailing partial group is dropped: with 9
            // values the loop runs for i = 0 and 4 only, giving two points. A null value leaves
            // the list empty.
            set
            {
                _curvePoints.Clear();
                if (value != null)
                {
                    for (int i = 0; i < value.Count - 3; i += 4)
                    {
                        _curvePoints.Add(new Point2D(value[i], value[i + 1]) { Nx = value[i + 2], Ny = value[i + 3] });
                    }
                }
            }
        }

        /// <summary>
        /// Normal entries for cross-segment references: [pointIndex, segmentId, nx, ny, ...]
        /// </summary>
        [JsonPropertyName("Nrm")]
        public List<double>? NormalsJson
        {
            // Emits one four-value entry per normal whose key is a Segment2D: point index, that
            // segment's SegmentId, nx, ny. Normals keyed by any other type are not written. It
            // returns null instead of an empty list when there is nothing to write.
            get
            {
                var data = new List<double>();
                for (int i = 0; i < _curvePoints.Count; i++)
                {
                    if (_curvePoints[i] is Point2D p2d && p2d.Normals.Count > 0)
                    {
                        foreach (var kvp in p2d.Normals)
                        {
                            if (kvp.Key is Segment2D seg)
                            {
                                data.Add(i);
                                data.Add(seg.SegmentId);
                                data.Add(kvp.Value.X);
                                data.Add(kvp.Value.Y);
                            }
                        }
                    }
                }
                return data.Count > 0 ? data : null;
            }
            // Only stores the raw numbers, because the referenced segments may not exist yet while
            // reading. ResolveNormalReferences applies them later.
            set
            {
                _pendingNormals = value;
            }
        }

        /// <summary>
        /// Must run after all segments are read and their ids are known. Example: the entry [2, 5,
        /// 0.0, 1.0] adds normal (0, 1) to curve point 2, keyed by the segment with id 5. Entries
        /// whose index is out of range, or whose id is not in the lookup, are skipped. Indices and
        /// ids are truncated from double to int.
        /// </summary>
        internal void ResolveNormalReferences(Dictionary<int, Segment2D> segmentLookup)
        {
            if (_pendingNormals == null)
                return;
            for (int i = 0; i < _pendingNormals.Count - 3; i += 4)
            {
                int ptIdx = (int)_pendingNormals[i];
                int segId = (int)_pendingNormals[i + 1];
                double nx = _pendingNormals[i + 2];
                double ny = _pendingNormals[i + 3];
                if (ptIdx >= 0 && ptIdx < _curvePoints.Count && segmentLookup.TryGetValue(segId, out var refSeg))
                {
                    if (_curvePoints[ptIdx] is Point2D p2d)
                        p2d.AddNormal(refSeg, nx, ny);
                }
            }
            // Clearing the pending list makes a second call do nothing, even for entries that were
            // skipped.
            _pendingNormals = null;
        }

        [JsonIgnore]
        public EnumSegmentGeometry SegmentGeometry => throw new NotSupportedException();

        [JsonIgnore]
        public INode2D EndNode { get; set; }

        [JsonIgnore]
        public INode2D StartNode { get; set; }

        /// <summary>
        /// Writes the NodeId of a Node2D start node, or -1 when there is no node or it is another
        /// INode2D type. On read, the id is only parked until ResolveNodeReferences runs.
        /// </summary>
        [JsonPropertyName("SN")]
        public int StartNodeIdJson
        {
            get => (StartNode as Node2D)?.NodeId ?? -1;
            set => _pendingStartNodeId = value;
        }

        [JsonPropertyName("EN")]
        public int EndNodeIdJson
        {
            get => (EndNode as Node2D)?.NodeId ?? -1;
            set => _pendingEndNodeId = value;
        }

        /// <summary>
        /// -1 means no node reference is pending. This is also the value written for a missing
        /// node.
        /// </summary>
        [JsonIgnore]
        internal int _pendingStartNodeId = -1;
        [JsonIgnore]
        internal int _pendingEndNodeId = -1;

        /// <summary>
        /// Links each end to the node with the pending id and registers this segment with that
        /// node. A pending id is cleared only when it resolves, so an unresolved id survives and a
        /// later call with a fuller lookup can still link it.
        /// </summary>
        internal void ResolveNodeReferences(Dictionary<int, Node2D> nodeLookup)
        {
            if (_pendingStartNodeId >= 0 && nodeLookup.TryGetValue(_pendingStartNodeId, out var startNode))
            {
                StartNode = startNode;
                startNode.AddSegment(this);
                _pendingStartNodeId = -1;
            }
            if (_pendingEndNodeId >= 0 && nodeLookup.TryGetValue(_pendingEndNodeId, out var endNode))
            {
                EndNode = endNode;
                endNode.AddSegment(this);
                _pendingEndNodeId = -1;
            }
        }

        [JsonIgnore]
        public ICell2D LeftCell { get; set; }

        [JsonIgnore]
        public ICell2D RightCell { get; set; }

        [JsonIgnore]
        public bool IsReversed { get; set; }

        /// <summary>
        /// Builds a new box on every access. When Bezier pieces exist, their boxes define the
        /// extent and the curve points are ignored. Otherwise the curve points are used with z = 0.
        /// An empty segment yields the box state left by Reset.
        /// </summary>
        [JsonIgnore]
        public IBoundingBox BoundingBox
        {
            get
            {
                BoundingBox box = new BoundingBox();
                box.Reset();

                //Starta med bounding box för bezier-segment om aktuellt
                if (BezierSegments.Count > 0)
                {
                    foreach (var bz in BezierSegments)
                    {
                        box.Update(bz.BoundingBox);
                    }
                }
                else //annars använd curvepoints som bygger upp aktuellt segment
                {
                    foreach (var cp in CurvePoints)
                    {
                        box.Update(cp.X, cp.Y, 0);
                    }
                }

                return box;
            }
        }

        [JsonIgnore]
        public CurveSegmentSurfaceInfo SegmentInfo
        {
            get => _segmentInfo;
            set => _segmentInfo = value;
        }

        [JsonPropertyName("Type1")]
        public int FunctionTypeJson
        {
            get => (int)(_segmentInfo?.FunctionType ?? 0);
            set
            {
                _segmentInfo ??= new CurveSegmentSurfaceInfo();
                _segmentInfo.FunctionType = (EnumSurfaceFunctionType)value;
            }
        }

        [JsonPropertyName("Type2")]
        public int FunctionTypeLevel2Json
        {
            get => (int)(_segmentInfo?.FunctionTypeLevel2 ?? 0);
            set
            {
                _segmentInfo ??= new CurveSegmentSurfaceInfo();
                _segmentInfo.FunctionTypeLevel2 = (EnumSurfaceFunctionTypeLevel2)value;
            }
        }

        [JsonPropertyName("WT")]
        public bool IsWaterTightJson
        {
            get => _segmentInfo?.IsWaterTight ?? false;
            set
            {
                _segmentInfo ??= new CurveSegmentSurfaceInfo();
                _segmentInfo.IsWaterTight = value;
            }
        }

        /// <summary>
        /// The node point wins over the first curve point, so a trimmed or offset node defines the
        /// start even if the point list disagrees. It returns null when there is neither a node nor
        /// a point.
        /// </summary>
        public IPoint2D GetStartPoint()
        {
            if (StartNode != null)
            {
                return StartNode.Point;
            }

            if (CurvePoints.Count > 0)
            {
                return CurvePoints[0];
            }

            return null;
        }

        /// <summary>
        /// Mirrors GetStartPoint: the end node first, then the last curve point, otherwise null.
        /// </summary>
        public IPoint2D GetEndPoint()
        {
            if (EndNode != null)
            {
                return EndNode.Point;
            }

            if (CurvePoints.Count > 0)
            {
                return CurvePoints[CurvePoints.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// Checks only the curve points, not the Bezier pieces. Points within Tolerance.Snap left
        /// of X = 0 still count as positive, and an empty segment returns true.
        /// </summary>
        public bool IsOnPosistiveSide()
        {
            foreach (var point in _curvePoints)
            {      
            	//Not really sure about this... but it is to get rid of som situations where points is evaluated slightly out of the centerline.
                if (point.X < -Tolerance.Snap)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Any Bezier piece rules out straight, whatever the radius. Example: radius 0 with no
        /// pieces gives true, while radius 2 with no pieces gives false.
        /// </summary>
        public bool IsStraight()
        {
            if (BezierSegments != null && BezierSegments.Count > 0)
            {
                return false;
            }

            if (RadiusInMeter < Tolerance.Snap1D)
            {
                return true;
            }

            return false;
        }

        private bool IsBezier()
        {
            if (BezierSegments != null && BezierSegments.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires exactly two curve points and a radius above Snap1D. A non-Bezier segment with a
        /// radius and more points is neither straight nor circular.
        /// </summary>
        private bool IsCircular()
        {
            if (RadiusInMeter > Tolerance.Snap1D && CurvePoints != null && CurvePoints.Count == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The parameter range is fixed at 0 to 1 for the whole segment, independent of the number
        /// of Bezier pieces.
        /// </summary>
        [JsonIgnore]
        public double TMin => 0;

        [JsonIgnore]
        public double TMax => 1;

        public bool IsPointOnSegment(IPoint2D point, out double t)
        {
            return IsPointOnSegment(point, out t, out _, out _);
        }

        /// <summary>
        /// Checks run in this order: a bounding-box reject, snapping to either end, and then the
        /// shape-specific test. The first check that decides returns, so a point at an end gets t
        /// exactly 0 or 1 and, for Bezier shapes, the first or last piece with local t 0 or 1.
        /// </summary>
        private bool IsPointOnSegment(IPoint2D point, out double t, out IBezierSegment? bezierSegment, out double tLocal)
        {
            t = -1;
            bezierSegment = null;
            tLocal = -1;

            if (!BoundingBox.Includes(new Point3D(point.X, point.Y, 0), Tolerance.Snap1D))
            {
                return false;
            }

            if (GetStartPoint().DistanceToSquared(point) < Tolerance.SnapSquared)
            {
                t = 0;
                if (IsBezier())
                {
                    bezierSegment = BezierSegments[0];
                    tLocal = 0;
                }
                return true;
            }

            if (GetEndPoint().DistanceToSquared(point) < Tolerance.SnapSquared)
            {
                t = 1;
                if (IsBezier())
                {
                    bezierSegment = BezierSegments[^1];
                    tLocal = 1;
                }
                return true;
            }

            // The straight test uses the start and end points only, so interior curve points play
            // no part.
            if (IsStraight())
            {
                Point3D startPoint = new Point3D(GetStartPoint().X, GetStartPoint().Y, 0);
                Point3D endPoint = new Point3D(GetEndPoint().X, GetEndPoint().Y, 0);
                return Poly3D.IsPointOnLineSegment(new Point3D(point.X, point.Y, 0), startPoint, endPoint, Tolerance.Snap,
                    out t);
            }

            if (IsCircular())
            {
                return false;
            }

            // Pieces are tried in order and the first one containing the point decides. Example:
            // with 4 pieces dt is 0.25, and a point on piece index 2 at local 0.4 gives t = 0.25 +
            // 0.25 + 0.4 × 0.25 = 0.6.
            if (IsBezier())
            {
                t = 0;
                var dt = 1.0 / _bezierSegments.Count;

                foreach (var b in BezierSegments)
                {
                    if (b.IsPointOnSegment(point, out tLocal))
                    {
                        bezierSegment = b;

                        t = t + tLocal * dt;

                        return true;
                    }

                    // A piece that misses still advances t by dt, so t reaches the start of the
                    // next piece before it is tried.
                    t = t + dt;
                }
            }

            return false;
        }

        /// <summary>
        /// Evaluates the segment at global parameter t: linearly between the start and end points
        /// when straight, or through the Bezier piece that covers t. Circular and other shapes
        /// return a default Point2D.
        /// </summary>
        public IPoint2D GetPoint(double t)
        {
            if (IsStraight())
            {
                var line3d = new StraightLine
                {
                    Start = new Point3DS(GetStartPoint().X, GetStartPoint().Y, 0),
                    End = new Point3DS(GetEndPoint().X, GetEndPoint().Y, 0)
                };
                return line3d.GetPoint2D(t);
            }

            if (IsCircular())
            {
                return new Point2D();
            }

            if (IsBezier())
            {
                var b = GetBezierSegmentAtT(t, out var tLocal);
                return b.GetPoint(tLocal);
            }

            return new Point2D();
        }

        /// <summary>
        /// A straight segment has the same direction, end minus start, for every t. Shapes other
        /// than straight or Bezier return a default vector.
        /// </summary>
        public IVector2D GetDerivative(double t, bool normalize = true)
        {
            if (IsStraight())
            {
                var dx = GetEndPoint().X - GetStartPoint().X;
                var dy = GetEndPoint().Y - GetStartPoint().Y;

                Vector2D tangentVectorSeg = new Vector2D(dx, dy);
                if (normalize)
                {
                    tangentVectorSeg.Normalize();
                }

                return tangentVectorSeg;
            }

            if (IsBezier())
            {
                var b = GetBezierSegmentAtT(t, out var tLocal);
                return b.GetDerivative(tLocal, normalize);
            }

            return new Vector2D();
        }

        /// <summary>
        /// Inverts the piece mapping used by IsPointOnSegment. Example: with 4 pieces, t = 0.6
        /// gives 2.4, so piece 2 at local 0.4. For t = 1, the value 4 is capped to index 3 with
        /// local 1.0, so the end lands on the last piece rather than past it.
        /// </summary>
        private IBezierSegment GetBezierSegmentAtT(double t, out double localTOnBezier)
        {
            double dt = 1.0 / _bezierSegments.Count;

            double tLocalToTotal = (t / dt);
            double a = Math.Floor(tLocalToTotal);

            a = Math.Min(a, _bezierSegments.Count - 1);

            localTOnBezier = (tLocalToTotal) - a;

            return _bezierSegments[(int)a];
        }

        /// <summary>
        /// When the point lies on a Bezier piece, that piece's local parameter is used directly
        /// rather than converting back through global t. Straight segments fall through to the
        /// t-based overload. A point that is not on the segment gives a default vector.
        /// </summary>
        public IVector2D GetDerivative(IPoint2D p, bool normalize = true)
        {
            if (IsPointOnSegment(p, out var t, out var bezier, out var tLocal))
            {
                if (bezier != null && tLocal >= 0)
                {
                    return bezier.GetDerivative(tLocal, normalize);
                }

                return GetDerivative(t, normalize);
            }

            return new Vector2D();
        }

        /// <summary>
        /// Tests every pairing of this segment's pieces with the other's and returns the first hit
        /// in piece order, not necessarily the one nearest the start.
        /// </summary>
        public bool Intersect(ISegment2D otherSegment, out IPoint2D intersectionPoint)
        {
            var thisSegs = GetSegmentsToIntersect(this);
            var otherSegs = GetSegmentsToIntersect(otherSegment);

            foreach (var thisSeg in thisSegs)
            {
                foreach (var otherSeg in otherSegs)
                {
                    if (thisSeg.Intersect(otherSeg, out intersectionPoint))
                    {
                        return true;
                    }
                }
            }

            intersectionPoint = null;
            return false;
        }

        /// <summary>
        /// Bezier pieces are intersected one by one when present; otherwise the whole segment is
        /// used as a single parameterized piece.
        /// </summary>
        private static List<IParameterizedSegment2D> GetSegmentsToIntersect(ISegment2D segment2D)
        {
            List<IParameterizedSegment2D> segments = new();
            if (segment2D.BezierSegments.Count > 0)
            {
                segments.AddRange(segment2D.BezierSegments);
            }
            else
            {
                segments.Add(segment2D);
            }

            return segments;
        }

        /// <summary>
        /// Trims the segment to contain points between p_start and p_end. Returns true if points on the segment. Some parts of code assumes that the trimmed curve has a node at p_start and p_end.
        /// </summary>
        public bool Trim(IPoint2D pointStart, IPoint2D pointEnd, out ISegment2D trimmedSegment)
        {
            // Circular and other curved shapes are not trimmed and return false with a null
            // result.
            trimmedSegment = null;
            if (IsStraight())
            {
                return TrimStraightSegment(pointStart, pointEnd, out trimmedSegment);
            }

            if (IsBezier())
            {
                return TrimBezierSegments(pointStart, pointEnd, out trimmedSegment);
            }

            return false;
        }

        /// <summary>
        /// Both points must lie on the segment, or the result stays null and false is returned.
        /// </summary>
        private bool TrimBezierSegments(IPoint2D pointStart, IPoint2D pointEnd, out ISegment2D trimmedSegment)
        {
            trimmedSegment = null;
            if (!IsPointOnSegment(pointStart, out var tStart, out var bezierStart, out var tLocalStart) ||
                !IsPointOnSegment(pointEnd, out var tEnd, out var bezierEnd, out var tLocalEnd))
            {
                return false;
            }

            // The indices come from this segment's own pieces, but they are applied to the copy's
            // list. That works because CopyFrom keeps the piece order.
            int startIndex = BezierSegments.IndexOf(bezierStart);
            int endIndex = BezierSegments.IndexOf(bezierEnd);
            IPoint2D actualStart = pointStart;
            IPoint2D actualEnd = pointEnd;

            // When the points are given in reverse parameter order, the indices, local parameters
            // and points are swapped so the loop always walks forward. tStart and tEnd are not
            // swapped, and they are not used after this point.
            if (tEnd < tStart)
            {
                (startIndex, endIndex) = (endIndex, startIndex);
                (tLocalStart, tLocalEnd) = (tLocalEnd, tLocalStart);

                actualStart = pointEnd;
                actualEnd = pointStart;
            }

            trimmedSegment = new Segment2D();
            trimmedSegment.CopyFrom(this);
            var tempBezierSegments = trimmedSegment.BezierSegments.ToList();
            trimmedSegment.BezierSegments.Clear();

            // The first piece keeps its part from the local start and the last piece its part up
            // to the local end; pieces in between are kept whole. Example: start on piece 1 at 0.3
            // and end on piece 2 at 0.5 keep piece 1 over 0.3 to 1 and piece 2 over 0 to 0.5.
            for (int i = startIndex; i <= endIndex; i++)
            {
                IBezierSegment bezier = tempBezierSegments[i];
                double localStart = (i == startIndex) ? tLocalStart : 0.0;
                double localEnd = (i == endIndex) ? tLocalEnd : 1.0;

                if (bezier.Trim(localStart, localEnd, out IBezierSegment trimmedBezier))
                {
                    trimmedSegment.BezierSegments.Add(trimmedBezier);
                }
                else if (trimmedBezier != null && ReferenceEquals(trimmedBezier, bezier))
                {
                    trimmedSegment.BezierSegments.Add(bezier);
                }
            }

            // Only copied curve points that still lie on a kept piece survive, so points outside
            // the trimmed range are removed.
            var originalPoints = trimmedSegment.CurvePoints.ToList();
            trimmedSegment.CurvePoints.Clear();

            foreach (var point in originalPoints)
            {
                if (trimmedSegment.BezierSegments.Any(s => s.IsPointOnSegment(point, out _)))
                {
                    trimmedSegment.CurvePoints.Add(point);
                }
            }

            // These inserts use the points in segment order, after any swap, so the first and
            // last curve points match the nodes.
            if (trimmedSegment.CurvePoints.Count > 0 &&
                trimmedSegment.CurvePoints[0].DistanceToSquared(actualStart) > Tolerance.SnapSquared)
            {
                trimmedSegment.CurvePoints.Insert(0, actualStart);
            }

            if (trimmedSegment.CurvePoints.Count > 0 &&
                trimmedSegment.CurvePoints.Last().DistanceToSquared(actualEnd) > Tolerance.SnapSquared)
            {
                trimmedSegment.CurvePoints.Add(actualEnd);
            }

            // The node points are replaced by new nodes placed at the trim points; Nx and Ny of
            // these new nodes are not set. The return value reflects only node replacement, so a
            // segment without nodes reports false even when its pieces were cut.
            bool changed = false;
            if (trimmedSegment.StartNode != null && actualStart.DistanceToSquared(trimmedSegment.StartNode.Point) > Tolerance.SnapSquared)
            {
                trimmedSegment.StartNode = new Node2D();
                trimmedSegment.StartNode.Point.X = actualStart.X;
                trimmedSegment.StartNode.Point.Y = actualStart.Y;
                changed = true;
            }

            if (trimmedSegment.EndNode != null && actualEnd.DistanceToSquared(trimmedSegment.EndNode.Point) > Tolerance.SnapSquared)
            {
                // The new node is not registered with this segment through AddSegment, unlike in
                // CopyFrom.
                trimmedSegment.EndNode = new Node2D();
                trimmedSegment.EndNode.Point.X = actualEnd.X;
                trimmedSegment.EndNode.Point.Y = actualEnd.Y;
                changed = true;
            }

            return changed;
        }

        private bool TrimStraightSegment(IPoint2D pointStart, IPoint2D pointEnd, out ISegment2D trimmedSegment)
        {
            // The copy is made before the checks, so unlike the Bezier path, the out value is
            // non-null even when false is returned.
            trimmedSegment = new Segment2D();
            trimmedSegment.CopyFrom(this);

            if (!IsPointOnSegment(pointStart, out var _))
            {
                return false;
            }

            if (!IsPointOnSegment(pointEnd, out _))
            {
                return false;
            }

            var changed = false;

            // No reordering is done here, so pointStart always replaces the first curve point.
            // Example: for (0,0) to (10,0) trimmed to (2,0) and (10,0), only the first point
            // changes and true is returned.
            if (pointStart.DistanceToSquared(GetStartPoint()) > Tolerance.SnapSquared)
            {
                trimmedSegment.CurvePoints.RemoveAt(0);
                trimmedSegment.CurvePoints.Insert(0, pointStart);

                // A node is recreated only if the copy already had one, so a node-less segment
                // stays node-less.
                if (trimmedSegment.StartNode != null)
                {
                    trimmedSegment.StartNode = new Node2D();
                    trimmedSegment.StartNode.Point.X = pointStart.X;
                    trimmedSegment.StartNode.Point.Y = pointStart.Y;
                }

                changed = true;
            }

            if (pointEnd.DistanceToSquared(GetEndPoint()) > Tolerance.SnapSquared)
            {
                trimmedSegment.CurvePoints.RemoveAt(trimmedSegment.CurvePoints.Count - 1);
                trimmedSegment.CurvePoints.Add(pointEnd);

                if (trimmedSegment.EndNode != null)
                {
                    trimmedSegment.EndNode = new Node2D();
                    trimmedSegment.EndNode.Point.X = pointEnd.X;
                    trimmedSegment.EndNode.Point.Y = pointEnd.Y;
                }

                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Returns an offset copy for straight and Bezier shapes. Circular and other curved shapes
        /// come back as an unmoved copy.
        /// </summary>
        public ISegment2D CreateParallelSegment(bool offsetToTheRight, double offsetLength)
        {
            Segment2D parallelSegment = new Segment2D();
            parallelSegment.CopyFrom(this);
            if (IsStraight())
            {
                var dx = parallelSegment.GetEndPoint().X - parallelSegment.GetStartPoint().X;
                var dy = parallelSegment.GetEndPoint().Y - parallelSegment.GetStartPoint().Y;

                // For a straight segment the tangent is the same everywhere, so one offset vector
                // moves every point and node by the same amount.
                Vector2D tangentVectorSeg = new Vector2D(dx, dy);
                var offsetVector = GetOffsetVector(tangentVectorSeg, offsetToTheRight, offsetLength);

                // Components below Tolerance.Snap are zeroed, so a tiny stray component of a
                // vertical or horizontal line's offset becomes exactly 0 and the offset line stays
                // axis-aligned.
                if (Math.Abs(offsetVector.X) < Tolerance.Snap)
                {
                    offsetVector.X = 0;
                }

                if (Math.Abs(offsetVector.Y) < Tolerance.Snap)
                {
                    offsetVector.Y = 0;
                }

                var allPoints = parallelSegment.CurvePoints.ToList();
                // These are the copy's own point objects, made by CopyFrom, so moving them leaves
                // the receiver's points in place.
                foreach (var p in allPoints)
                {
                    p.X = p.X + offsetVector.X;
                    p.Y = p.Y + offsetVector.Y;
                }

                if (parallelSegment.StartNode != null)
                {
                    parallelSegment.StartNode.Point.X += offsetVector.X;
                    parallelSegment.StartNode.Point.Y += offsetVector.Y;
                }

                if (parallelSegment.EndNode != null)
                {
                    parallelSegment.EndNode.Point.X += offsetVector.X;
                    parallelSegment.EndNode.Point.Y += offsetVector.Y;
                }
            }
            else if (!IsCircular() && IsBezier())
            {
                // CreateOffset can return several pieces for one input piece, so the copy can end
                // up with more pieces than the receiver.
                var allBezierSegments = parallelSegment._bezierSegments.ToList();
                parallelSegment.BezierSegments.Clear();
                foreach (var bezierSegment in allBezierSegments)
                {
                    foreach (var offsetBezier in bezierSegment.CreateOffset(offsetToTheRight, offsetLength))
                    {
                        parallelSegment.BezierSegments.Add(offsetBezier);
                    }
                }

                var allPoints = parallelSegment.CurvePoints.ToList();
                for (int i = 0; i < allPoints.Count; i++)
                {
                    IPoint2D? p = allPoints[i];
                    // The direction is taken from the receiver, not the copy, because the copy's
                    // pieces have already been offset. It is evaluated before the point is moved,
                    // while its coordinates still match the receiver's curve.
                    var offeset = GetOffsetVector(this.GetDerivative(p), offsetToTheRight, offsetLength);

                    p.X = p.X + offeset.X;
                    p.Y = p.Y + offeset.Y;
                }

                if (parallelSegment.StartNode != null)
                {
                    var offeset = GetOffsetVector(this.GetDerivative(parallelSegment.StartNode.Point), offsetToTheRight,
                        offsetLength);

                    parallelSegment.StartNode.Point.X += offeset.X;
                    parallelSegment.StartNode.Point.Y += offeset.Y;
                }

                if (parallelSegment.EndNode != null)
                {
                    var offeset = GetOffsetVector(this.GetDerivative(parallelSegment.EndNode.Point), offsetToTheRight,
                        offsetLength);

                    parallelSegment.EndNode.Point.X += offeset.X;
                    parallelSegment.EndNode.Point.Y += offeset.Y;
                }

                // The radius is adjusted only for curved segments with a radius, a nonzero offset
                // and more than two points. If no arc center is found, the copied radius stays as
                // it was.
                if (Math.Abs(RadiusInMeter) > 0 && Math.Abs(offsetLength) > 0 && allPoints.Count > 2)
                {
                    var startPoint = allPoints[0];
                    var endPoint = allPoints[^1];
                    var arcCenter = IntersectHelper.FindCenterInArcSegment(parallelSegment, startPoint, endPoint);
                    if (arcCenter != null)
                    {
                        var ortVec = GetOffsetVector(parallelSegment.GetDerivative(startPoint), offsetToTheRight,
                            offsetLength);
                        // An angle above 90 degrees between the direction to the center and the
                        // offset direction means the offset moves away from the center, so the
                        // radius grows. Otherwise it shrinks. Example: radius 10 with offset 2
                        // gives 12 away from the center or 8 toward it.
                        if (Vector2D.AngleBetween(new Vector2D(arcCenter.X - startPoint.X, arcCenter.Y - startPoint.Y),
                                ortVec) > 90)
                        {
                            parallelSegment.RadiusInMeter = RadiusInMeter + offsetLength;
                        }
                        else
                        {
                            parallelSegment.RadiusInMeter = RadiusInMeter - offsetLength;
                        }
                    }
                }
            }

            return parallelSegment;
        }

        /// <summary>
        /// Returns a vector of the given length at right angles to the base vector, on the side
        /// picked by the right flag.
        /// </summary>
        private static Vector2D GetOffsetVector(IVector2D baseVector, bool right, double length)
        {
            if (!right)
            {
                return Vector2D.CreateOrthogonalVectorLeft(baseVector, length);
            }

            return Vector2D.CreateOrthogonalVectorRight(baseVector, length);
        }
    }
}
