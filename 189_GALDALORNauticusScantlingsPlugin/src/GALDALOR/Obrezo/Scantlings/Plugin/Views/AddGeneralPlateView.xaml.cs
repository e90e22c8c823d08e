/*
 * Code-behind for the general plate view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddGeneralPlateView.xaml
    /// </summary>
    public partial class AddGeneralPlateView : UserControl
    {
        public AddGeneralPlateView()
        {
            InitializeComponent();
        }
    }
}
