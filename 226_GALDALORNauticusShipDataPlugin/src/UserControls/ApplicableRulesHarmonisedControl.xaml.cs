/*
 * Code-behind for a WPF user control that reacts when the user picks an item in the cmbCSRHBulk
 * combo box by running a command on the view model's HarmonisedRule.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for ApplicableRulesHarmonisedControl.xaml
    /// </summary>
    public partial class ApplicableRulesHarmonisedControl : UserControl
    {
        public ApplicableRulesHarmonisedControl()
        {
            InitializeComponent();
        }

        private void CmbCSRHBulk_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections made while the drop-down is closed, such as changes pushed by data
            // binding, are ignored so the command runs only on user picks.
            if (!cmbCSRHBulk.IsDropDownOpen)
                return;

            var vm = (DataContext as ApplicableRulesViewModel);
            // Does nothing if DataContext is not an ApplicableRulesViewModel or has no
            // ApplicableRules.
            if (vm == null || vm.ApplicableRules == null)
                return;

            var cmd = new ApplicableRules_HarmonisedTab_BulkCarrierSelectionCommand();
            cmd.Execute(vm.ApplicableRules.HarmonisedRule);
        }
    }
}
