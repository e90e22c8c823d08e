using System.Windows.Controls;

namespace GALDALOR.NMCP.Explorer.View
{
	/// <summary>
	/// Interaction logic for WebPagePanel.xaml
	/// </summary>
	public partial class WebPagePanel : UserControl
	{
		/// <summary>
		/// Hosts a WebBrowser control with no code-behind logic of its own.
		/// </summary>
		public WebPagePanel()
		{
			InitializeComponent();
		}
	}
}
