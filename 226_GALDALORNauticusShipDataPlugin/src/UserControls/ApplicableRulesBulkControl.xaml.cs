/*
 * Code-behind for a WPF user control with no logic of its own; the constructor only builds the
 * content declared in its XAML.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for ApplicableRulesBulkControl.xaml
    /// </summary>
    public partial class ApplicableRulesBulkControl : UserControl
    {
        public ApplicableRulesBulkControl()
        {
            InitializeComponent();
        }
    }
}
