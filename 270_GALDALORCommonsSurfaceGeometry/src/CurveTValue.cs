/*
 * A position on a curve, given as a segment index and a parameter T within that segment,
 * optionally carrying the CurvePoint it came from. Ordering is lexicographic: the segment index
 * decides, and T only breaks ties within a segment. The < and > operators and CompareTo are exact,
 * while <= and >= allow Tolerance.Default of slack on T. The named methods take the slack as an
 * argument.
 */
using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{

    internal class CurveTValue : IComparable<CurveTValue>
    {
        internal int SegmentIndex { get; }
        internal double T { get; }

        internal CurvePoint CurvePoint { get; }


        internal CurveTValue(int iSeg, double t)
        {
            SegmentIndex = iSeg;
            T = t;
        }

        internal CurveTValue(int iSeg, double t, CurvePoint curvePoint)
        {
            SegmentIndex = iSeg;
            T = t;
            CurvePoint = curvePoint;
        }

        /// <summary>
        /// With a null curve, or a point not found on the curve within Tolerance.Snap, the
        /// properties keep their defaults of segment 0, T 0 and no CurvePoint, the same values as
        /// the curve start.
        /// </summary>
        internal CurveTValue(CurvePoint curvePoint, Curve curve)
        {
            if (curve != null && curve.ICurvePointOnCurve(curvePoint, out var tPar, out var iPoint, out var iSegment, Tolerance.Snap))
            {
                SegmentIndex = iSegment;
                T = tPar;
                CurvePoint = curvePoint;
            }
        }

        public static CurveTValue CreateCurveStart()
        {
            return new CurveTValue(0, 0);
        }

        /// <summary>
        /// Uses the last segment's TLength as T, so the curve needs at least one segment.
        /// </summary>
        public static CurveTValue CreateCurveEnd(Curve curve)
        {
            var iSeg = curve.Segments.Count-1;
            var t = curve.Segments[curve.Segments.Count - 1].TLength;
            return new CurveTValue(iSeg, t);
        }


        /// <summary>
        /// The tolerance only applies within one segment. (1, 0.999) is LessThan (2, 0) however
        /// close the two positions lie.
        /// </summary>
        public bool LessThan(CurveTValue other, double tolerance)
        {
            return this.SegmentIndex < other.SegmentIndex || this.SegmentIndex == other.SegmentIndex && this.T < other.T - tolerance;
        }

        public bool GreaterThan(CurveTValue other, double tolerance)
        {
            return this.SegmentIndex > other.SegmentIndex || this.SegmentIndex == other.SegmentIndex && this.T >= other.T + tolerance;
        }

        public bool GreaterThanOrEqual(CurveTValue other, double tolerance)
        {
            return this.SegmentIndex > other.SegmentIndex || this.SegmentIndex == other.SegmentIndex && this.T >= other.T - tolerance;
        }

        public bool LessThanOrEqual(CurveTValue other, double tolerance)
        {
            return this.SegmentIndex < other.SegmentIndex || this.SegmentIndex == other.SegmentIndex && this.T < other.T + tolerance;
        }

        public static bool operator <(CurveTValue c1, CurveTValue c2)
        {
            return c1.SegmentIndex < c2.SegmentIndex || c1.SegmentIndex == c2.SegmentIndex && c1.T < c2.T;
        }

        public static bool operator >(CurveTValue c1, CurveTValue c2)
        {
            return c1.SegmentIndex > c2.SegmentIndex || c1.SegmentIndex == c2.SegmentIndex && c1.T > c2.T;
        }

        public static bool operator <=(CurveTValue c1, CurveTValue c2)
        {
            // Within one segment, T may exceed the other T by less than Tolerance.Default, so (1,
            // 0.5) <= (1, 0.5) is true.
            return c1.SegmentIndex < c2.SegmentIndex || c1.SegmentIndex == c2.SegmentIndex && c1.T < c2.T + Tolerance.Default;
        }

        public static bool operator >=(CurveTValue c1, CurveTValue c2)
        {
            return c1.SegmentIndex > c2.SegmentIndex || c1.SegmentIndex == c2.SegmentIndex && c1.T > c2.T - Tolerance.Default;
        }

        /// <summary>
        /// Returns 0 only when the segment and T match exactly, so the default comparer used by
        /// OrderBy and Min sees no tolerance.
        /// </summary>
        public int CompareTo(CurveTValue other)
        {
            if (this < other) return -1;
            if (this > other) return 1;
            return 0;
        }

        public override string ToString()
        {
            return "Seg: " + this.SegmentIndex + ", T: " + this.T.ToString("0.#####");
        }
    }
}
