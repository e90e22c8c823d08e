using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Returns <see cref="ResultSet">result sets</see>.
	/// </summary>
	public interface IResultsProvider
	{
		/// <summary>
		/// Gets results.
		/// </summary>
		/// <returns>The queried collection o <see cref="ResultSet"></see></returns>
		IEnumerable<ResultSet> GetResults();
	}
}
