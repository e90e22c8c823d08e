/*
 * Refreshes the Melvenix applicable-rules tab after a rule version change. The group labels are
 * updated through the injected label holder, and the bulk combo through an updater that the
 * constructor builds once around the same view model.
 */
using System;
using System.Windows.Input;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    internal class ApplicableRules_RuleVersionChangedCommand : ICommand
    {
        private readonly MelvenixRuleMiscGroupLabelHolder _melvenixRuleMiscGroupLabelHolder;
        private readonly MelvenixTabBulkComboUpdater _melvenixTabBulkComboUpdater;
        private readonly ApplicableRulesMelvenixTabViewModel _viewModel;

        public event EventHandler CanExecuteChanged = delegate { };

        public ApplicableRules_RuleVersionChangedCommand(ApplicableRulesMelvenixTabViewModel viewModel, MelvenixRuleMiscGroupLabelHolder melvenixRuleMiscGroupLabelHolder)
        {
            _viewModel = viewModel;
            _melvenixRuleMiscGroupLabelHolder = melvenixRuleMiscGroupLabelHolder;
            _melvenixTabBulkComboUpdater = new MelvenixTabBulkComboUpdater(_viewModel);
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            // Labels are refreshed only while the tab is enabled, yet the bulk combo is updated on
            // every call, whatever the enabled state or parameter.
            if (_viewModel.IsEnabled)
            {
                _melvenixRuleMiscGroupLabelHolder.UpdateLabels();
            }

            _melvenixTabBulkComboUpdater.UpdateBulkComboInMelvenixTab();
        }
    }
}
