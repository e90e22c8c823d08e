using System.Windows.Controls;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for ApplicableRulesMelvenixControl.xaml
    /// </summary>
    public partial class RendaFenUserControl : UserControl
    {
        public RendaFenUserControl()
        {
            // The XAML file is named ApplicableRulesMelvenixControl but declares this class.
            InitializeComponent();
        }
    }
}
