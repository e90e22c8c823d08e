/*
 * A command that responds to a rule version change: if the view model's applicable rules are
 * Melvenix, it refreshes the group labels, and then it updates the Melvenix tab's bulk combo. Both
 * CanExecute and Execute depend on ApplicableRules being non-null.
 */
using System;
using System.Windows.Input;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;

#pragma warning disable 67

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    internal class RuleVersionChangedCommand : ICommand
    {
        private readonly ApplicableRulesViewModel _applicableRulesViewModel;
        private readonly MelvenixRuleMiscGroupLabelHolder _melvenixRuleMiscGroupLabelHolder;
        private readonly MelvenixTabBulkComboUpdater _melvenixTabBulkComboUpdater;

        public RuleVersionChangedCommand(ApplicableRulesViewModel applicableRulesViewModel, 
            MelvenixRuleMiscGroupLabelHolder melvenixRuleMiscGroupLabelHolder)
        {
            _applicableRulesViewModel = applicableRulesViewModel;
            _melvenixRuleMiscGroupLabelHolder = melvenixRuleMiscGroupLabelHolder;
            // The updater is built from the same view model, so it reads the same ApplicableRules
            // that this command checks.
            _melvenixTabBulkComboUpdater = new MelvenixTabBulkComboUpdater(applicableRulesViewModel);
        }

        public bool CanExecute(object parameter)
        {
            return _applicableRulesViewModel.ApplicableRules != null;
        }

        public void Execute(object parameter)
        {
            // Execute can be called without CanExecute being checked first, so the null guard is
            // repeated here.
            if (_applicableRulesViewModel.ApplicableRules == null)
                return;

            if (_applicableRulesViewModel.ApplicableRules.IsMelvenix)
                _melvenixRuleMiscGroupLabelHolder.UpdateLabels();
            
            // This runs even when the rules aren't Melvenix; only the label refresh is
            // conditional.
            _melvenixTabBulkComboUpdater.UpdateBulkComboInMelvenixTab();
        }

        /// <summary>
        /// ICommand requires this event, but nothing raises it, so warning 67 is suppressed around
        /// the class.
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
#pragma warning restore 67
}
