/*
 * Code-behind for a WPF user control with no logic of its own; the constructor only loads the
 * layout defined in its XAML.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls.ApplicableRulesTabControls
{
    /// <summary>
    /// Interaction logic for ApplicableRulesObbeBexOffshoreControl.xaml
    /// </summary>
    public partial class ApplicableRulesObbeBexOffshoreControl : UserControl
    {
        public ApplicableRulesObbeBexOffshoreControl()
        {
            InitializeComponent();
        }
    }
}
