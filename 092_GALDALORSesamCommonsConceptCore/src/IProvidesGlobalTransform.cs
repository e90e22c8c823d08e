using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Decorator for concepts that can give a transformation.
	/// </summary>
	public interface IProvidesGlobalTransform : IReferencableConcept
	{
		/// <summary>
		/// Attempt to get the global transformation from ths concept.
		/// </summary>
		/// <param name="lengthUnit">Length unit</param>
		/// <param name="transform">The transformation (if any)</param>
		/// <returns>True if the concept has global transformation</returns>
		bool TryGetVisualInputToGlobalTransform( Length lengthUnit, out Matrix3D transform );
	}
}
