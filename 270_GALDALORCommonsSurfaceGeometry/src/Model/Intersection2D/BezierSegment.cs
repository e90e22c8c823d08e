/*
 * Represents a planar cubic Bézier curve over t in [0,1]. It is built either through four points
 * the curve passes through or from four control points, and it keeps a bounding box of its control
 * points. Point lookup, derivatives, arc length, trimming and offsetting all rest on GetX/GetY and
 * on IsPointOnSegment, which maps a point back to a parameter. Trim splits the curve twice with
 * Split, which uses de Casteljau's construction. CreateOffset moves the control polygon sideways
 * with OffsetPoints and builds a new segment from the moved control points.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    [Serializable]
    public class BezierSegment : IBezierSegment, IParameterizedSegment2D
    {
        /// <summary>
        /// _p0 and _p3 hold the caller's end point objects as given, while _p1 and _p2 are this
        /// segment's own Point2D instances, filled in by the constructor.
        /// </summary>
        private readonly IPoint2D _p0;
        private readonly Point2D _p1 = new Point2D();
        private readonly Point2D _p2 = new Point2D();
        private readonly IPoint2D _p3;
        /// <summary>
        /// This field is not serialized, so RebuildBoundingBox restores it once deserialization
        /// finishes.
        /// </summary>
        [NonSerialized] private BoundingBox _boundingBox;

        /// <summary>
        /// With interpolate true, y0..y3 are points on the curve at t = 0, 1/3, 2/3 and 1, and the
        /// inner control points are solved from them; with false they are the control points
        /// themselves, and their normals Nx/Ny are copied too.
        /// </summary>
        public BezierSegment(IPoint2D y0, IPoint2D y1, IPoint2D y2, IPoint2D y3, bool interpolate=true)
        {
            double p1X, p2X, p1Y, p2Y;
            if (interpolate)
            {
                _p0 = y0;
                _p3 = y3;
                // Solves B(1/3)=y1 and B(2/3)=y2 for P1 and P2; e.g. evenly spaced x values
                // 0,1,2,3 give P1.X = (0+18-18+6)/6 = 1 and P2.X = (0-9+36-15)/6 = 2, a uniform
                // straight line.
                p1X = (-5d * y0.X + 18d * y1.X - 9d * y2.X + 2d * y3.X) / 6d;
                p2X = (2d * y0.X - 9d * y1.X + 18d * y2.X - 5d * y3.X) / 6d;
                p1Y = (-5d * y0.Y + 18d * y1.Y - 9d * y2.Y + 2d * y3.Y) / 6d;
                p2Y = (2d * y0.Y - 9d * y1.Y + 18d * y2.Y - 5d * y3.Y) / 6d;
            }
            else
            {
                _p0 = y0;
                p1X = y1.X;
                p1Y = y1.Y;
                p2X = y2.X;
                p2Y = y2.Y;
                _p3 = y3;

                // Only this branch carries normals; after interpolation, _p1 and _p2 keep whatever
                // normals a new Point2D starts with.
                _p1.Nx = y1.Nx;
                _p1.Ny = y1.Ny;
                _p2.Nx = y2.Nx;
                _p2.Ny = y2.Ny;
            }
 
            _p1.X = p1X;
            _p2.X = p2X;
            _p1.Y = p1Y;
            _p2.Y = p2Y;

            // The box spans all four control points, which contain the curve, so it may be larger
            // than the curve itself. Deserialization builds it the same way.
            RebuildBoundingBox(default);
        }

        /// <summary>
        /// This runs as the OnDeserialized callback as well as from the constructor, and the box is
        /// flat, with every Z set to 0.
        /// </summary>
        [OnDeserialized]
        private void RebuildBoundingBox(StreamingContext context)
        {
            _boundingBox = new BoundingBox();
            _boundingBox.Reset();
            _boundingBox.Update(_p0.X, _p0.Y, 0d);
            _boundingBox.Update(_p1.X, _p1.Y, 0d);
            _boundingBox.Update(_p2.X, _p2.Y, 0d);
            _boundingBox.Update(_p3.X, _p3.Y, 0d);
        }

        public IPoint2D P0 => _p0;
        public IPoint2D P1 => _p1;
        public IPoint2D P2 => _p2;
        public IPoint2D P3 => _p3;

        public IBoundingBox BoundingBox => _boundingBox;
        /// <summary>
        /// The parameter always runs from 0 at P0 to 1 at P3.
        /// </summary>
        public double TMin { get { return 0; }}
        public double TMax { get { return 1; } }

        /// <summary>
        /// Cubic Bernstein form, (1-t)^3 P0 + 3t(1-t)^2 P1 + 3t^2(1-t) P2 + t^3 P3, evaluated per
        /// coordinate; t outside [0,1] is not rejected and extrapolates.
        /// </summary>
        private double GetX(double t)
        {
            return _p0.X * (1 - t) * (1 - t) * (1 - t) + 3 * _p1.X * t * (1 - t) * (1 - t) +
                   3 * _p2.X * t * t * (1 - t) + _p3.X * t * t * t;
        }

        private double GetY(double t)
        {
            return _p0.Y * (1 - t) * (1 - t) * (1 - t) + 3 * _p1.Y * t * (1 - t) * (1 - t) +
                   3 * _p2.Y * t * t * (1 - t) + _p3.Y * t * t * t;
        }

        public IPoint2D GetPoint(double t)
        {
            double x = GetX(t);
            double y = GetY(t);
            return new Point2D(x,y);
        }

        /// <summary>
        /// Computes the tangent 3(1-t)^2(P1-P0) + 6t(1-t)(P2-P1) + 3t^2(P3-P2); left unnormalized,
        /// its length is the curve's speed, which GetArcLength relies on.
        /// </summary>
        public IVector2D GetDerivative(double t, bool normalize = true)
        {
            double dx = 3 * (1 - t) * (1 - t) * (_p1.X - P0.X) + 6 * t * (1 - t) * (_p2.X - _p1.X) + 3 * t * t * (_p3.X - _p2.X);
            double dy = 3 * (1 - t) * (1 - t) * (_p1.Y - P0.Y) + 6 * t * (1 - t) * (_p2.Y - _p1.Y) + 3 * t * t * (_p3.Y - _p2.Y);
            var normVector = new Vector2D(dx, dy);
            if (normalize)
            {
                normVector.Normalize();
            }
            return normVector;
        }

        /// <summary>
        /// Maps the point to its parameter first; a point off the curve yields a
        /// default-constructed Vector2D instead of an exception.
        /// </summary>
        public IVector2D GetDerivative(IPoint2D point, bool normalize = true)
        {
            if (IsPointOnSegment(point, out double t))
            {
                return GetDerivative(t, normalize);
            }
            return new Vector2D();
        }

        /// <summary>
        /// Solves x(s) = point.X over [0,1] and keeps the first root whose curve point lies within
        /// Tolerance.Snap of the point; if none does, it repeats the search with y(s) = point.Y,
        /// and t stays -1 when both fail.
        /// </summary>
        public bool IsPointOnSegment(IPoint2D point, out double t)
        {
            t = -1;
            List<double> roots;
            bool rootsFound = IntersectHelper.FindRoots(s => GetX(s) - point.X, 0d, 1d, Tolerance.Snap, out roots);
            if (rootsFound)
            {
                if (this.IsPointOnSegmentValidated(point, out t, roots))
                {
                    return true;
                }
            }

            roots.Clear();
            rootsFound = IntersectHelper.FindRoots(s => GetY(s) - point.Y, 0d, 1d, Tolerance.Snap, out roots);
            if (rootsFound)
            {
                if (this.IsPointOnSegmentValidated(point, out t, roots))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first root, in list order, whose curve point is within snap distance;
        /// comparing squared distances avoids a square root.
        /// </summary>
        private bool IsPointOnSegmentValidated(IPoint2D point, out double t, List<double> roots)
        {
            t = -1;
            foreach (var root in roots)
            {
                if (this.GetPoint(root).DistanceToSquared(point) < Tolerance.SnapSquared)
                {
                    t = root;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Integrates the speed |B'(s)| from 0 to t; the derivative must stay unnormalized, since a
        /// unit tangent would make the integral equal t rather than the length.
        /// </summary>
        public double GetArcLength(double t)
        {
            return ArcLengthHelper.GetArcLength(0, t, (s) =>
            {
                IVector2D derivative = GetDerivative(s, false);
                return derivative.Length;
            });
        }

        /// <summary>
        /// Offsets the control polygon, not the exact curve, so the result approximates a parallel
        /// curve; the list always holds one segment, built with interpolate false because the moved
        /// points are control points.
        /// </summary>
        public List<IBezierSegment> CreateOffset(bool toTheRight, double offsetLength)
        {
            var result = new List<IBezierSegment>();
            var points = new List<IPoint2D>() {P0, P1, P2, P3 };

            List<IPoint2D> offsetPoints = OffsetPoints(points, toTheRight, offsetLength);

            // OffsetPoints returns one point per input point when there are three or more inputs,
            // so four control points yield four points.
            if (offsetPoints.Count != 4)
            {
                throw new Exception("Unable to offset BEzier");
            }

            var offsetBez = new BezierSegment(offsetPoints[0], offsetPoints[1], offsetPoints[2], offsetPoints[3], false);
            result.Add(offsetBez);
            return result;
        }

        /// <summary>
        /// Miter-style offset of an open polyline: each edge is shifted sideways by offsetLength,
        /// the end points move with their own edge, and each inner point becomes the crossing of
        /// the two shifted edges that meet there. Two or fewer points give an empty list, because
        /// the loop never runs.
        /// </summary>
        public List<IPoint2D> OffsetPoints(List<IPoint2D> points, bool toTheRight, double offsetLength)
        {
            if (points.Count < 2)
            {
                return new List<IPoint2D>();
            }

            var parentPoints = new List<IPoint2D>();
            for (int i = 1; i < points.Count-1; i++)
            {
                var parentCurrent = points[i - 1];
                var originalPoint = points[i];
                var parentNext = points[i + 1];

                var vPrev = new Vector2D(originalPoint.X - parentCurrent.X, originalPoint.Y - parentCurrent.Y);
                var vPrevOffset = toTheRight ? Vector2D.CreateOrthogonalVectorRight(vPrev, offsetLength) : Vector2D.CreateOrthogonalVectorLeft(vPrev, offsetLength);

                // Start of the shifted incoming edge; it anchors the line used in the intersection
                // and, on the first pass only, becomes the first output point.
                var offsetPrev = new Point2D(parentCurrent.X + vPrevOffset.X, parentCurrent.Y + vPrevOffset.Y);

                if (i == 1)
                {
                    // first point
                    CopyNormalVector(parentCurrent, offsetPrev);
                    parentPoints.Add(offsetPrev);
                }

                var vNext = new Vector2D(parentNext.X - originalPoint.X, parentNext.Y - originalPoint.Y);
                var vNextOffset = toTheRight ? Vector2D.CreateOrthogonalVectorRight(vNext, offsetLength) : Vector2D.CreateOrthogonalVectorLeft(vNext, offsetLength);

                // p1_1 ends the shifted incoming edge, while p1_2 and p2_1 span the shifted
                // outgoing edge; these two lines are intersected to find the new inner point.
                Point2D p1_1 = new Point2D(originalPoint.X + vPrevOffset.X, originalPoint.Y + vPrevOffset.Y);
                Point2D p1_2 = new Point2D(originalPoint.X + vNextOffset.X, originalPoint.Y + vNextOffset.Y);
                Point2D p2_1 = new Point2D(parentNext.X + vNextOffset.X, parentNext.Y + vNextOffset.Y);

                if (Point2D.IntersectTwoLines(offsetPrev, p1_1, p1_2, p2_1, out IPoint2D intPoint))
                {
                    // Each output point takes the normal of the input point it replaces.
                    CopyNormalVector(originalPoint, intPoint);
                    parentPoints.Add(intPoint);
                }
                else
                {
                    // Any inner point whose shifted edges report no crossing aborts the whole
                    // offset.
                    throw new Exception("Failed to offset points");
                }

                // On the last pass, the end of the shifted final edge becomes the last output
                // point.
                if (i == points.Count - 2)
                {
                    CopyNormalVector(parentNext, p2_1);
                    parentPoints.Add(p2_1);
                }
            }
 
            return parentPoints; 
        }

        private void CopyNormalVector(IPoint2D pointFrom, IPoint2D pointTo)
        {
            if (pointFrom == null || pointTo == null)
            {
                return;
            }
            pointTo.Nx = pointFrom.Nx;
            pointTo.Ny = pointFrom.Ny;
        }

        /// <summary>
        /// Maps both points to parameters, fails if either is off the curve, and orders them, so
        /// the points may be given in either direction.
        /// </summary>
        public bool Trim(IPoint2D pointStart, IPoint2D pointEnd, out IBezierSegment trimmedSegment)
        {
            trimmedSegment = null;
            if (!IsPointOnSegment(pointStart, out double tStart))
            {
                return false;
            }

            if (!IsPointOnSegment(pointEnd, out double tEnd))
            {
                return false;
            }

            if (tEnd < tStart)
            {
                // Swap it
                double dum = tEnd;
                tEnd = tStart;
                tStart = dum;
            }

            return Trim(tStart, tEnd, out trimmedSegment);
        }

        /// <summary>
        /// Splits at tStart and keeps the right part, then splits that part at tEnd rescaled into
        /// its own 0..1 range and keeps the left part; e.g. tStart 0.2 and tEnd 0.6 give
        /// (0.6-0.2)/(1-0.2) = 0.5.
        /// </summary>
        public bool Trim(double tStart, double tEnd, out IBezierSegment trimmedSegment)
        {
            trimmedSegment = null;
            bool split1 = Split(tStart, out _, out trimmedSegment);
            if (!split1)
            {
                // No split return this
                trimmedSegment = this;
            }

            // When the first split was refused because tStart lies within tolerance of an end,
            // tEnd still refers to this segment and is used unchanged.
            double tEndLocal = split1 ? (tEnd - tStart) / (1 - tStart) : tEnd;
            bool split2 = trimmedSegment.Split(tEndLocal, out var split1b, out _);
            if (split2)
            {
                trimmedSegment = split1b;
                return true;
            }

            // If the second split is refused, the first split's right part is kept; if neither
            // split happened, the result is this segment and the return is false.
            return split1;
        }

 
        /// <summary>
        /// de Casteljau subdivision: split1 covers [0,t] and split2 covers [t,1] of this curve,
        /// both built from control points, and any t within Tolerance.Default of either end is
        /// refused.
        /// </summary>
        public bool Split(double t, out IBezierSegment split1, out IBezierSegment split2)
        {
            split1 = null;
            split2 = null;
            if (t < Tolerance.Default || t > (1-Tolerance.Default))
                return false;
            double x0 = P0.X;
            double y0 = P0.Y;
            double x1 = P1.X;
            double y1 = P1.Y;
            double x2 = P2.X;
            double y2 = P2.Y;
            double x3 = P3.X;
            double y3 = P3.Y;

            double x01 = (x1 - x0) * t + x0;     // xy 0 -> 1
            double y01 = (y1 - y0) * t + y0;
            double x12 = (x2 - x1) * t + x1;     // xy 1 -> 2
            double y12 = (y2 - y1) * t + y1;
            double x23 = (x3 - x2) * t + x2;
            double y23 = (y3 - y2) * t + y2;

            double x012 = (x12 - x01) * t + x01;   // xy 1' -> 2'
            double y012 = (y12 - y01) * t + y01;
            double x123 = (x23 - x12) * t + x12;
            double y123 = (y23 - y12) * t + y12;

            // This is the point on the curve at t, shared as the end of split1 and the start of
            // split2; e.g. x values 0,1,2,3 at t=0.5 give 0.5,1.5,2.5, then 1,2, then 1.5.
            double x0123 = (x123 - x012) * t + x012;   // xy 3'
            double y0123 = (y123 - y012) * t + y012;

            // The halves are built from new points, so the normals on P1 and P2 are not carried
            // over.
            split1 = new BezierSegment(new Point2D(x0,y0), new Point2D(x01,y01), new Point2D(x012, y012), new Point2D(x0123, y0123), false);
            split2 = new BezierSegment(new Point2D(x0123, y0123), new Point2D(x123, y123), new Point2D(x23, y23), new Point2D(x3, y3), false);

            return true;
        }
    }
}
