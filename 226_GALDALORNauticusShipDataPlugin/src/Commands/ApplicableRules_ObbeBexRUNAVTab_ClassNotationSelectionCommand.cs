/*
 * Selects the Service notation on the RUNAV tab. When the parameter text is "service" in any
 * letter case and IsService is false, NotationRUNAV is set to Service inside an undo transaction
 * from the service container. Other parameter values are accepted but change nothing, and nothing
 * happens while the tab view model is disabled.
 */
using System;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_ObbeBexRUNAVTab_ClassNotationSelectionCommand : ICommand
    {
        private readonly IApplicableRulesObbeBexRUNAVTabViewModel _applicableRulesViewModel;

        public ApplicableRules_ObbeBexRUNAVTab_ClassNotationSelectionCommand(IApplicableRulesObbeBexRUNAVTabViewModel applicableRulesViewModel)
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
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if (!_applicableRulesViewModel.IsEnabled)
            {
                return;
            }
            // Without a registered undo service the command returns before touching the model.
            var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            try
            {
                if (undoRedoService == null)
                {
                    return;
                }
                undoRedoService.BeginUndoTransaction(string.Empty);

                var strParam = Convert.ToString(parameter).ToLower();
                //service is on all tabs
                var rulesModel = _applicableRulesViewModel.ObbeBexRUNAVRules;
                // Unlike the HSLC and yacht commands, no category flags are assigned here: only
                // the notation enum is written, and an already-set IsService skips even that.
                if ((strParam == "service") && (!rulesModel.IsService))
                {
                    rulesModel.NotationRUNAV = NotationRUNAV.Service;
                }
                if (undoRedoService != null)
                {
                    undoRedoService.EndUndoTransaction();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
