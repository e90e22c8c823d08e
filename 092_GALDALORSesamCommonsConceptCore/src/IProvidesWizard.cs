namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for concepts that can provide wizard models.
	/// </summary>
	public interface IProvidesWizard
	{
		/// <summary>
		/// Gets a wizard model that can be used for updating the concept.
		/// </summary>
		WizardModel WizardModel { get; }
	}
}
