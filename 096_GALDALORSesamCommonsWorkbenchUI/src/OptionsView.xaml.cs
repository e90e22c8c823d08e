using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for OptionsView.xaml
    /// </summary>
	public partial class OptionsView : UserControl
	{
		/// <summary>
		/// Code-behind only; the view's behaviour comes from the XAML bindings.
		/// </summary>
		public OptionsView()
		{
			this.InitializeComponent();
		}
	}
}
