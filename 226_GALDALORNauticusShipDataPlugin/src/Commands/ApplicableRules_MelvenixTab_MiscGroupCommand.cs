/*
 * Sets two flags for container carriers. Execute reads the applicable-rules model from the
 * injected view model and, when it is a container carrier, sets both large deck openings and
 * slender ship to true inside one undo scope.
 */
using System;
using System.Windows.Input;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_MelvenixTab_MiscGroupCommand : ICommand
    {
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;

        public ApplicableRules_MelvenixTab_MiscGroupCommand(IApplicableRulesViewModel applicableRulesViewModel)
        {
            // The view model is checked here because Execute dereferences it without a further
            // check.
            if (applicableRulesViewModel == null)
            {
                throw new ArgumentNullException("applicableRulesViewModel");
            }

            _applicableRulesViewModel = applicableRulesViewModel;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var applicableRulesModel = _applicableRulesViewModel.ApplicableRules;
            if (applicableRulesModel == null)
            {
                throw new ArgumentNullException("applicableRulesModel");
            }
            // The scope is completed even when the model is not a container carrier, in which case
            // nothing is assigned.
            using (var undoScope = applicableRulesModel.BeginUndoScope())
            {
                if (applicableRulesModel.IsContainerCarrier)
                {
                    applicableRulesModel.HasLargeDeckOpenings = true;
                    applicableRulesModel.IsSlenderShip = true;
                }
                undoScope.Complete();
            }
        }
    }
}
