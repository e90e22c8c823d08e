using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics
{
	/// <summary> Represents a single segment of a curve </summary>
	[Serializable]
	public class CurveSegmentProjection
	{
		/// <summary>Creates an CurveSegmentProjection out of a  CurveSegemnt</summary>
		public CurveSegmentProjection(CurveSegment segment)
		{
			// A null segment throws NullReferenceException when Copy reads its fields.
			CurveSegment = Copy(segment);
		}

		/// <summary>
		/// Reassigning a field on the returned segment leaves the source untouched, but each field
		/// value is assigned directly rather than cloned.
		/// </summary>
		public CurveSegment Copy(CurveSegment segment)
		{
			var c = new CurveSegment();
			c.Curve = segment.Curve;
			c.EllipseType = segment.EllipseType;
			c.EndPoint = segment.EndPoint;
			c.Spline3D = segment.Spline3D;
			c.SplineType = segment.SplineType;
			c.StartPoint = segment.StartPoint;
			return c;
		}

		public CurveSegment CurveSegment { get; private set; }
	}
}
