/*
 * Holds one point along a stiffener together with its curve point. When IsReversedDirection is
 * set, the in and out angle codes and surface normals are read swapped, so callers get them in the
 * direction of travel.
 */
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel
{
	public class TrvStiffenerPoint
	{
		public Point2D Position { get; set; }

		public Vector2D WebDirection { get; set; }
		public int FlangeDirection { get; set; }
		public CurvePoint CurvePoint { get; set; }
		public bool IsReversedDirection { get; set; }
		public EnumAngleCode AngleInCode => IsReversedDirection ? CurvePoint.AngleOutCode : CurvePoint.AngleInCode;
		public EnumAngleCode AngleOutCode => IsReversedDirection ? CurvePoint.AngleInCode : CurvePoint.AngleOutCode;

		public OBBEBEX.One.Geometry.Vector3D SurfaceNormalIn
			=> IsReversedDirection ? CurvePoint.SurfaceNormalOut : CurvePoint.SurfaceNormalIn;

		public OBBEBEX.One.Geometry.Vector3D SurfaceNormalOut
			=> IsReversedDirection ? CurvePoint.SurfaceNormalIn : CurvePoint.SurfaceNormalOut;
	}
}
