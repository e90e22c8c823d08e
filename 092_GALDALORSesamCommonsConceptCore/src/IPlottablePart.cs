namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Plottable parts are used to enable/disable the visualization of a concept as part of a visualization.
	/// </summary>
	public interface IPlottablePart
	{
		/// <summary>
		/// True if part is visible and false otherwise.
		/// </summary>
		bool IsVisible { get; set; }
	}
}
