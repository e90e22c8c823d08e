namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Common interface for referencing concepts.
	/// </summary>
	public interface IReferencer
	{
		/// <summary>
		/// String, source for items in main collection.
		/// </summary>
		string ItemsSource { get; set; }

		/// <summary>
		/// String, source for items in secondary sub-collection, if any.
		/// </summary>
		string SubItemsSource { get; set; }

		/// <summary>
		/// True if there is a sub collection and false otherwise.
		/// </summary>
		bool HasSubItems { get; }

		/// <summary>
		/// True if all items are set and false otherwise.
		/// </summary>
		bool AreAllItemsSet { get; }

		/// <summary>
		/// Indicates whether or not fields from concepts this has a reference to should also update
		/// when the reference changes.
		/// </summary>
		bool AutoUpdateFieldsOnSourceChanged { get; set; }
	}
}
