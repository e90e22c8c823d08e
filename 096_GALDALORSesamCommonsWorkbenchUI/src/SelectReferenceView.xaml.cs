using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	/// <summary>
	/// Interaction logic for SelectReferenceView.xaml
	/// </summary>
	public partial class SelectReferenceView : UserControl
	{
		public SelectReferenceView()
		{
			// Builds the visual tree declared in the XAML.
			InitializeComponent();
		}
	}
}
