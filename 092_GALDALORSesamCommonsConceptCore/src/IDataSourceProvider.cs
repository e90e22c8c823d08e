using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Returns <see cref="DataSource">data sources</see>.
	/// </summary>
	public interface IDataSourceProvider : IReferencableConcept
	{
		/// <summary>
		/// Gets all data sources.
		/// </summary>
		/// <returns>The queried collection of <see cref="DataSource"></see></returns>
		IEnumerable<DataSource> GetDataSources();
	}
}
