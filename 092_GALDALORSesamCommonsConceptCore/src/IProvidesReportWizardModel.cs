using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Concept may be decorated with this interface to extend the Report Wizard functionality.
	/// </summary>
	public interface IProvidesReportWizardModel : IConcept
	{
		/// <summary>
		/// Returns true if the concept supports that a <see cref="ReportWizardModel"/> can be created based on the 
		/// available data in the concept.
		/// </summary>
		/// <returns>True if the <see cref="CreateReportWizardModel"/> method can be used, otherwise false.</returns>
		bool CanCreateReportWizardModel();

		/// <summary>
		/// Creates a <see cref="ReportWizardModel"/> based on the defined data in the concept.
		/// The intention is that the concept should be able to guess on how the settings 
		/// should be defined for the <see cref="ReportWizardModel"/> based on the data and properties
		/// defined within the concept itself. The concept cannot assume that the '<see cref="ReportWizardModel.AvailableResultSets"/>'
		/// will be set before this is called. If the concept will be able to offer good defaults
		/// then it should do so, otherwise it is OK to do a best effort concept generation.
		/// </summary>
		/// <returns>A <see cref="ReportWizardModel"/> to be used by the Report Wizard.</returns>
		ReportWizardModel CreateReportWizardModel();
	}
}
