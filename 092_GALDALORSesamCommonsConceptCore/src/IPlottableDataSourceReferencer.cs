using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Reference class to plottable data sources
	/// </summary>
	public interface IPlottableDataSourceReferencer : IReferencer
	{
		/// <summary>
		/// Reference to another concept providing plottable data sources.
		/// </summary>
		Reference<IPlottableDataSourceProvider> Source { get; set; }
	}
}
