using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for getting the tab data sources by tab id.
	/// </summary>
	public interface ITabDataSourcesMap : IConcept
	{
		/// <summary>
		/// Gets the data source
		/// </summary>
		/// <param name="tabId">Tab id.</param>
		/// <param name="resultSet">The result set of choice.</param>
		/// <param name="subResultSetTitle">Title of the sub result set.</param>
		/// <returns>The data source for the tab.</returns>
		DataSource GetDataSourcesByTab( string tabId, string resultSet, string subResultSetTitle );
	}
}
