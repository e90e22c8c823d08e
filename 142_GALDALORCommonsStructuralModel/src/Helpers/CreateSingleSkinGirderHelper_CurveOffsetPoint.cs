/*
 * Pairs curve points with copies moved along a direction by a given length, and gathers these
 * pairs in a list whose moved points form a new curve in list order.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
	/// <summary>
	/// Holds data about offset point from origin of point and the offset vector applied
	/// </summary>
	class CreateSingleSkinGirderHelper_CurveOffsetPoint
	{
		internal CurvePoint OriginalPoint { get; }
		internal Point3D OffsetPoint { get; }
		internal Vector3D OffsetVectorNormalized { get; }

		internal CreateSingleSkinGirderHelper_CurveOffsetPoint(CurvePoint cpOriginal, Vector3D offsetNormalized, double offsetLength)
		{
			OriginalPoint = cpOriginal;
			// Adds offsetLength times the vector to each coordinate, e.g. (1,2,0) with vector
			// (0,0,1) and length 5 gives (1,2,5); the distance equals offsetLength only for a unit
			// vector.
			OffsetPoint = new Point3D(cpOriginal.X + offsetLength * offsetNormalized.X,
				cpOriginal.Y + offsetLength * offsetNormalized.Y,
				cpOriginal.Z + offsetLength * offsetNormalized.Z);
			OffsetVectorNormalized = offsetNormalized;
		}
	}

	class CreateSingleSkinGirderHelper_CurveOffsetPoints : List<CreateSingleSkinGirderHelper_CurveOffsetPoint>
	{
		internal Curve GetCurve()
		{
			var curve = Curve.CreateIntersectionCurve();
			curve.CurvePoints.AddRange(this.Select(p => new CurvePoint(p.OffsetPoint)));
			// Segments are built only after all points are added, so they follow list order.
			curve.CreateCurveSegments();

			return curve;
		}
	}
}
