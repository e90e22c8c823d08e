/*
 * WPF user control code-behind that holds no logic; its constructor only calls InitializeComponent
 * to build the XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for ApplicableRulesTankControl.xaml
    /// </summary>
    public partial class ApplicableRulesTankControl : UserControl
    {
        public ApplicableRulesTankControl()
        {
            InitializeComponent();
        }
    }
}
