using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    ///     VertexReference: IndexCurves, IndexSurfaces and T
    ///     Every edge is made up of curves on surfaces.Each edge can be connected to multiple vertices. This is therefore true
    ///     for curves as well.
    ///     The VertexReference class contains information about which index of a curve above a index in a surface the vertex is
    ///     located.The VertexReference class also contains a Vertex and its parameterized UV point T.
    /// </summary>
    [Serializable]
    public class VertexReference
    {
        public CurveReference CurveReference;
        public Vertex Vertex;
        public CurvePoint Point;
        public double T;

        public int Index = -1;
        public int IndexSegment = -1;

        /// <summary>
        /// Both indexes must be non-negative, since the default of -1 marks an unset position.
        /// </summary>
        public bool CanBeSorted => Index >= 0 && !(IndexSegment < 0);

        public void SetPoint(CurvePoint point)
        {
            // A vertex that has a reference no longer needs its temp point, so the temp point is
            // cleared.
            Vertex.SetTempPointValue(null);
            if (CurveReference?.Curve != null && point.Curve == CurveReference.Curve)
            {
                Point = point;
            }
            else
            {
                // A point from another curve is copied into a new CurvePoint, which does not take
                // the curve reference of that curve.
                Point = new CurvePoint(point.Point3D, point.PointUV);
            }
        }

        /// <summary>
        /// Orders by segment index and then by the parameter T within the segment. For example,
        /// segment 1 with T 0.9 sorts before segment 2 with T 0.1.
        /// </summary>
        public static int CompareVertexReference(VertexReference r1, VertexReference r2)
        {
            if (r2.IndexSegment > r1.IndexSegment) return -1;
            if (r2.IndexSegment < r1.IndexSegment) return 1;
            if (r2.T > r1.T) return -1;
            if (r2.T < r1.T) return 1;
            return 0;
        }

        public override string ToString()
        {
            if (Vertex == null || CurveReference == null) return base.ToString();
            return CurveReference.CurveName + ", " + Vertex;
        }
    }
}
