using GALDALOR.Sesam.Commons.ApplicationCore;
using OxyPlot;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for a concept that can be shown in a plot view.
	/// </summary>
	public interface IPlottable : IConcept
	{
		/// <summary>
		/// Returns the plot model.
		/// </summary>
		/// <returns>Plot model for this concept.</returns>
		PlotModel GetPlotModel();
	}
}
