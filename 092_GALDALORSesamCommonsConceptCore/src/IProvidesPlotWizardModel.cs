using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Concept may be decorated with this interface to extend the Plot Wizard functionality.
	/// </summary>
	public interface IProvidesPlotWizardModel : IConcept
	{
		/// <summary>
		/// Returns true if the concept supports that a <see cref="PlotWizardModel"/> can be created based on the 
		/// available data in the concept.
		/// </summary>
		/// <returns>True if the <see cref="CreatePlotWizardModel"/> method can be used, otherwise false.</returns>
		bool CanCreatePlotWizardModel();

		/// <summary>
		/// Creates a <see cref="PlotWizardModel"/> based on the defined data in the concept.
		/// The intention is that the concept should be able to guess on how the settings 
		/// should be defined for the <see cref="PlotWizardModel"/> based on the data and properties
		/// defined within the concept itself. The concept cannot assume that the '<see cref="PlotWizardModel.AvailableResultSets"/>'
		/// will be set before this is called. If the concept will be able to offer good defaults
		/// then it should do so, otherwise it is OK to do a best effort concept generation.
		/// </summary>
		/// <returns>A <see cref="PlotWizardModel"/> to be used by the Plot Wizard.</returns>
		PlotWizardModel CreatePlotWizardModel();
	}
}
