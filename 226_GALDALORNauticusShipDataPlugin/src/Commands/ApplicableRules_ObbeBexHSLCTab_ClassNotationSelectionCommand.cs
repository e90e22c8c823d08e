/*
 * Makes the HSLC class-notation choices exclusive. The parameter text names one craft category,
 * and when that category is not already set, every other category flag is cleared and the matching
 * NotationHSLC is written. The work runs inside an undo transaction from the service container,
 * and only while the tab view model is enabled.
 */
using System;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    public class ApplicableRules_ObbeBexHSLCTab_ClassNotationSelectionCommand : ICommand
    {
        private readonly IApplicableRulesObbeBexHSLCTabViewModel _applicableRulesViewModel;

        public ApplicableRules_ObbeBexHSLCTab_ClassNotationSelectionCommand(IApplicableRulesObbeBexHSLCTabViewModel applicableRulesViewModel)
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
            // The undo service is resolved on each execution, and if none is registered the
            // command returns without touching the model.
            var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

            try
            {
                if (undoRedoService == null)
                {
                    return;
                }
                undoRedoService.BeginUndoTransaction(string.Empty);

                // ToLower makes matching case-insensitive, so "PassFerry" selects the
                // passenger/ferry category, while any unknown text leaves all flags unchanged.
                var strParam = Convert.ToString(parameter).ToLower();
                var rulesModel = _applicableRulesViewModel.ObbeBexHSLCRules;

                // Each flag is true only if its keyword matches and that category is currently
                // off, so at most one of the five can be true. Picking the active category again
                // gives all false, and nothing is written.
                var bPassFerry = (strParam == "passferry") && (!rulesModel.IsPassengerOrFerryCraft);
                var bCargoCraft = (strParam == "cargocraft") && (!rulesModel.IsCargoCraft);
                var bPatrol = (strParam == "patrol") && (!rulesModel.IsPatrolCraft);
                var bService = (strParam == "service") && (!rulesModel.IsService);
                var bCrew = (strParam == "crew") && (!rulesModel.IsCrew);

                if (bPassFerry || bCargoCraft || bPatrol || bService || bCrew)
                {

                    // Writing all five turns the chosen one on and the other four off. For
                    // example, choosing "crew" while IsCargoCraft is set gives IsCrew = true and
                    // IsCargoCraft = false.
                    rulesModel.IsPassengerOrFerryCraft = bPassFerry;
                    rulesModel.IsCargoCraft = bCargoCraft;
                    rulesModel.IsPatrolCraft = bPatrol;
                    rulesModel.IsService = bService;
                    rulesModel.IsCrew = bCrew;

                    if (bPassFerry)
                    {
                        rulesModel.NotationHSLC = NotationHSLC.PassengerCraft;
                    }
                    else if (bCargoCraft)
                    {
                        rulesModel.NotationHSLC = NotationHSLC.CargoCraft;
                    }
                    else if (bPatrol)
                    {
                        rulesModel.NotationHSLC = NotationHSLC.PatrolM;
                    }
                    else if (bService)
                    {
                        rulesModel.NotationHSLC = NotationHSLC.Service;
                    }
                    else if (bCrew)
                    {
                        rulesModel.NotationHSLC = NotationHSLC.Crew;
                    }
                }

                if (undoRedoService != null)
                {
                    undoRedoService.EndUndoTransaction();
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised inside the try block are written to the console and not
                // rethrown.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
