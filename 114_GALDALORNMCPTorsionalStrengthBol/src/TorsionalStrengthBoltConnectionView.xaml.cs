/*
 * Code-behind for the torsional strength bolt connection screen, a WPF user control whose
 * constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    /// <summary>
    /// Interaction logic for TorsionalStrengthBoltConnectionView.xaml
    /// </summary>
    public partial class TorsionalStrengthBoltConnectionView : UserControl
    {
        public TorsionalStrengthBoltConnectionView()
        {
            InitializeComponent();
        }
    }
}
