/*
 * Code-behind for the view that Extension registers with
 * StabilityRuleCheckConceptViewModelExtender; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace GALDALOR.HydroD.UI.Extenders
{
	/// <summary>
	/// Interaction logic for StabilityRuleCheckConceptViewModelExtender.xaml
	/// </summary>
	public partial class StabilityRuleCheckConceptViewModelExtenderView : UserControl
	{
		public StabilityRuleCheckConceptViewModelExtenderView()
		{
			this.InitializeComponent();
		}
	}
}
