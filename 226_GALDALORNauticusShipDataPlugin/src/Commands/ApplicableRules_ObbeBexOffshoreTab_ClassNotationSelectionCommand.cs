/*
 * Handles class-notation selection for the offshore tab. It rejects a null parameter and returns
 * early when the tab view model is disabled. Otherwise it opens an undo scope on the offshore rule
 * and completes it, assigning no rule properties in between.
 */
using System;
using System.Windows.Input;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_ObbeBexOffshoreTab_ClassNotationSelectionCommand : ICommand
    {
        private readonly IApplicableRulesObbeBexOffshoreTabViewModel _applicableRulesViewModel;

        public ApplicableRules_ObbeBexOffshoreTab_ClassNotationSelectionCommand(IApplicableRulesObbeBexOffshoreTabViewModel applicableRulesViewModel)
        {
            _applicableRulesViewModel = applicableRulesViewModel;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A null parameter throws ArgumentNullException instead of being ignored, as in the
            // HSLC, RUNAV and yacht commands.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if (!_applicableRulesViewModel.IsEnabled)
            {
                return;
            }
            using (var undoScope = _applicableRulesViewModel.ObbeBexOffshoreRule.BeginUndoScope())
            {
                var strParam = Convert.ToString(parameter).ToLower();
                //no such items in obbebexOffshoreRule
                undoScope.Complete();
            }
        }
    }
}
