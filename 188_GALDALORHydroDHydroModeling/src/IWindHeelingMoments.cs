using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.HydroD.Core;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
	/// <summary>
	/// Generic interface class for Wind Heeling Moments which can be implemented by any WHM provider like User Defined Wind Heeling Moments, ASCE... 
	/// </summary>
	public interface IWindHeelingMoments : IReferencableConcept
	{	
		/// <summary>
		/// The airDensity argument is a typed quantity, so callers pass a density rather than a raw
		/// number; throwExceptions decides whether failures raise exceptions.
		/// </summary>
		WindHeelingMomentsContext CreateContext(QuantityTypes.Density airDensity, bool throwExceptions);
	}
}
