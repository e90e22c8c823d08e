/*
 * Code-behind for the view that Extension registers with LoadingConditionConceptViewModelExtender;
 * its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace GALDALOR.HydroD.UI.Extenders
{
	/// <summary>
	/// Interaction logic for LoadingConditionConceptViewModelExtender.xaml
	/// </summary>
	public partial class LoadingConditionConceptViewModelExtenderView : UserControl
	{
		public LoadingConditionConceptViewModelExtenderView()
		{
			this.InitializeComponent();
		}
	}
}
