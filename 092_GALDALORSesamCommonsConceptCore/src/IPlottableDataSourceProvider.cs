using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for a plottable concept that can provide plottable data source(s).
	/// </summary>
	public interface IPlottableDataSourceProvider : IReferencableConcept
	{
		/// <summary>
		/// Gets all plottable data sources.
		/// </summary>
		/// <returns>Collection of <see cref="DataSource"/>.</returns>
		IEnumerable<DataSource> GetPlottableDataSources();
	}
}
