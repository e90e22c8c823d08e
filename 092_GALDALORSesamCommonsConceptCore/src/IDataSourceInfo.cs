using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface with settings reg. the data source for the data-source part such as grid.
	/// </summary>
	public interface IDataSourceInfo
	{
		/// <summary>
		/// The type of the property that is used to find the list of items
		/// </summary>
		string SourcePropertyType { get; set; }

		/// <summary>
		/// The type of the list that serves as the items-source.
		/// </summary>
		string ItemsSourceType { get; set; }

		/// <summary>
		/// The type of the items within the items-source.
		/// </summary>
		string SubItemsSourceType { get; set; }
	}
}
