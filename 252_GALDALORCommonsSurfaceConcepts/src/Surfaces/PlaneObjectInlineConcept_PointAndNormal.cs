/*
 * Defines a plane by a point and a normal vector, and copies it with or without a transformation.
 */
using OBBEBEX.One.Geometry;

using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Surfaces
{
	public class PlaneObjectInlineConcept_PointAndNormal : PlaneObjectInlineConcept
	{
		public Point3D Point { get; set; }

		public Vector3D Normal { get; set; }

		public override PlaneObject GetPlane()
		{
			return new PlaneObject(new PointObject(Point), Normal);
		}

		public override PlaneObjectInlineConcept CreateCopy(TransformationInfo transformationInfo)
		{
			// A null transformation produces a plain copy with the same point and normal.
			if (transformationInfo == null)
			{
				return new PlaneObjectInlineConcept_PointAndNormal
				{
					Point = Point,
					Normal = Normal
				};
			}
			
			// The point is transformed as a point, while the normal goes through the
			// relative-vector transform.
			return new PlaneObjectInlineConcept_PointAndNormal
			{
				Point = transformationInfo.TransformPoint(Point),
				Normal = transformationInfo.TransformRelativeVector(Normal)
			};
		}
	}
}
