using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
	/// <summary>
	/// Interaction logic for DeletePartsView.xaml
	/// </summary>
	public partial class DeletePartsView : UserControl
    {
		/// <summary>
		/// Only loads the XAML layout. This view holds no code-behind state.
		/// </summary>
		public DeletePartsView()
		{
	  	InitializeComponent();
		}
	}
}
