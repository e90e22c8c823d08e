/*
 * Pairs a preference model with the icon IconProvider gives for the model's runtime type; both are
 * fixed once, at construction.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	public class PreferenceViewModel
	{
		public PreferenceViewModel(PreferenceModel preferenceModel)
		{
			this.Model = preferenceModel; 
			this.Icon = IconProvider.GetConceptIcon(preferenceModel.GetType());
		}

		public PreferenceModel Model { get; private set; }
		public ImageSource Icon { get; private set; }


	}
}
