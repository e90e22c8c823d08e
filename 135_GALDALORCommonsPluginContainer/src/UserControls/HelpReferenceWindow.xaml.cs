/*
 * Window that renders help as HTML: ShowHtmlString passes the given markup straight to its
 * embedded WebBrowser for display.
 */
using System.Windows;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
	/// <summary>
	/// Interaction logic for HelpReferenceWindow.xaml
	/// </summary>
	public partial class HelpReferenceWindow : Window
	{
		public HelpReferenceWindow()
		{
			this.InitializeComponent();
		}

		public void ShowHtmlString(string htmlString)
		{
			this.helpWebBrowser.NavigateToString(htmlString);
		}
	}
}
