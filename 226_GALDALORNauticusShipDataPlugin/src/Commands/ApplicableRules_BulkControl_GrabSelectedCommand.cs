using System;
using System.Windows.Input;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_BulkControl_GrabSelectedCommand : ICommand
    {
        private readonly IGrabWeightCalculator _grabWeightCalculator;
        private readonly IGrabViewModel _viewModel;

        public ApplicableRules_BulkControl_GrabSelectedCommand(IGrabViewModel viewModel, IGrabWeightCalculator grabWeightCalculator)
        {
            _viewModel = viewModel;
            _grabWeightCalculator = grabWeightCalculator;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            //by default parameter == null, so its enough only to check == "checked"
            //but special case is possible: when checkbox has no any shortcut keys
            //and when it is restored from xml, panel is sending parameter = false
            //so we need to send command values without this condition
            if ((!_viewModel.IsGrabSelected() && Equals(parameter, "checked"))
                || parameter == null)
            {
                // The grab is recalculated when an unchecked box is being checked or when the
                // parameter is null. Any other parameter, false included, leaves the grab as it
                // is, and unchecking never clears it.
                var grabWeight = _grabWeightCalculator.Calculate();
                _viewModel.SetGrab(grabWeight);
            }
        }
    }
}
