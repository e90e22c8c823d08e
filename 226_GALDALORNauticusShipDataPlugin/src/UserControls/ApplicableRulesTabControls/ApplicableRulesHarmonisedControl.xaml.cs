/*
 * Code-behind for a WPF user control whose only logic reacts to the bulk-carrier combo box. When
 * the user changes its selection from the open list, it runs the view model's bulk-carrier
 * selection command on the harmonised rule inside an undo scope.
 */
using System.Windows.Controls;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls.ApplicableRulesTabControls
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
            // Selection changes made while the list is closed, for instance through binding, are
            // ignored.
            if (!cmbCSRHBulk.IsDropDownOpen)
            {
                return;
            }

            if (DataContext is not ApplicableRulesHarmonisedTabViewModel vmodel || vmodel.HarmonisedRule == null)
            {
                return;
            }

            // Complete is reached only if Execute returns without throwing.
            using (UndoTransactionScope scope =vmodel.HarmonisedRule.BeginUndoScope(null, null))
            {
                vmodel.BulkCarrierSelectionCommand.Execute(vmodel.HarmonisedRule);
                scope.Complete();
            }
        }
    }
}
