/*
 * Applies a Matrix3D to a quantity-typed Position3D by converting it to a plain point and back.
 */
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>Extension methods adding functionality onto the <see cref="Matrix3D" /> class.</summary>
	public static class Matrix3DExtensions
	{
		public static Position3D Transform(this Matrix3D transform, Position3D p)
		{
			// Both conversions use metres, so the matrix's translation is taken as metres.
			return new Position3D(transform.Transform(p.ToPoint3D(Length.Metre)), Length.Metre);
		}
	}
}
