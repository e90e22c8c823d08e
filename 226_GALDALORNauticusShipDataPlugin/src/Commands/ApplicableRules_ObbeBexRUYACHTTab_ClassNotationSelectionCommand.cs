/*
 * Makes the yacht class-notation choices exclusive. The parameter text picks motor yacht, sailing
 * yacht or service, and when that category is not already set the three flags are rewritten so
 * only it is on, with NotationRUYACHT set to match. Changes run inside an undo transaction from
 * the service container, and nothing happens while the tab view model is disabled.
 */
using System;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_ObbeBexRUYACHTTab_ClassNotationSelectionCommand : ICommand
    {
        private readonly IApplicableRulesObbeBexRUYACHTTabViewModel _applicableRulesViewModel;

        public ApplicableRules_ObbeBexRUYACHTTab_ClassNotationSelectionCommand(IApplicableRulesObbeBexRUYACHTTabViewModel applicableRulesViewModel)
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
            var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            try
            {
                if (undoRedoService == null)
                {
                    return;
                }
                undoRedoService.BeginUndoTransaction(string.Empty);

                // The parameter's lower-cased string form is compared, so the keywords are
                // "motoryacht", "sailingyacht" or "service" in any letter case.
                var strParam = Convert.ToString(parameter).ToLower();
                var rulesModel = _applicableRulesViewModel.ObbeBexRUYACHTRules;

                // At most one of these can be true. For example, "sailingyacht" while
                // IsSailingYacht is already true gives three false values, so the flags and
                // notation stay as they are.
                var bMotorYacht = (strParam == "motoryacht") && (!rulesModel.IsMotorYacht);
                var bSailingYacht = (strParam == "sailingyacht") && (!rulesModel.IsSailingYacht);
                var bService = (strParam == "service") && (!rulesModel.IsService);

                if (bMotorYacht || bSailingYacht || bService)
                {
                    // Writing all three flags clears the previously chosen category whenever a new
                    // one is picked.
                    rulesModel.IsMotorYacht = bMotorYacht;
                    rulesModel.IsSailingYacht = bSailingYacht;
                    rulesModel.IsService = bService;

                    if (bMotorYacht)
                    {
                        rulesModel.NotationRUYACHT = NotationRUYACHT.MotorYacht;
                    }
                    else if (bSailingYacht)
                    {
                        rulesModel.NotationRUYACHT = NotationRUYACHT.SailingYacht;
                    }
                    else if (bService)
                    {
                        rulesModel.NotationRUYACHT = NotationRUYACHT.Service;
                    }
                }
                if (undoRedoService != null)
                {
                    undoRedoService.EndUndoTransaction();
                }
            }
            catch (Exception ex)
            {
                // Errors inside the try block are only written to the console.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
