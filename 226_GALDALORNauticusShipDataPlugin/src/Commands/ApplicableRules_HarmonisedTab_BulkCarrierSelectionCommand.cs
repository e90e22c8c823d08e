/*
 * Handles a bulk-carrier notation choice on the harmonised tab. It sets the empty-holds flag, then
 * either clears the grab value or recomputes it with the grab weight calculator and hands it to
 * the bulk control view model.
 */
using System;
using System.Windows.Input;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_HarmonisedTab_BulkCarrierSelectionCommand : ICommand
    {
        private readonly IGrabWeightCalculator _grabWeightCalculator;
        private readonly IGrabViewModel _viewModel;

        /// <summary>
        /// Only the tab view model's BulkControlViewModel is kept, and it is the grab target in
        /// Execute.
        /// </summary>
        public ApplicableRules_HarmonisedTab_BulkCarrierSelectionCommand(IApplicableRulesHarmonisedTabViewModel viewModel, GrabWeightCalculator grabWeightCalculator)
        {
            _grabWeightCalculator = grabWeightCalculator;
            _viewModel = viewModel.BulkControlViewModel;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A parameter that is not an IApplicableRules is ignored without error.
            var applicableRulesModel = parameter as IApplicableRules;
            if (applicableRulesModel == null)
            {
                return;
            }
            // HasEmptyHolds becomes true only for BcA and false for every other notation, BcC
            // included.
            var enabled = applicableRulesModel.BulkCarrier == BulkClassNotation.BulkcarrierBcA;
            applicableRulesModel.HasEmptyHolds = enabled;
            // BcC writes Grab = 0 on the model itself and returns before the calculator runs.
            if (applicableRulesModel.BulkCarrier == BulkClassNotation.BulkcarrierBcC)
            {
                applicableRulesModel.Grab = 0;
                return;
            }
            var grabWeight = _grabWeightCalculator.Calculate();
            _viewModel.SetGrab(grabWeight);
        }
    }
}
