using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Decorator for referencers referring to data sources.
	/// </summary>
	public interface IDataSourceReferencer : IReferencer
	{
		/// <summary>
		/// Reference to another concept providing data sources.
		/// </summary>
		Reference<IDataSourceProvider> Source { get; set; }
	}
}
