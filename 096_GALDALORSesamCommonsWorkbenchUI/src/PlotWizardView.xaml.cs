using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for PlotWizardView.xaml
    /// </summary>
	public partial class PlotWizardView : UserControl
	{
		/// <summary>
		/// Code-behind only; the view's behaviour comes from the XAML bindings.
		/// </summary>
		public PlotWizardView()
		{
			this.InitializeComponent();
		}
	}
}
