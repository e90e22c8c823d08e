/*
 * Registers one global command that fetches proposed stiffener sizes for the current cross-section
 * calculation. The private constructor builds a workspace facade and assigns a RelayCommand to
 * GlobalCommands, so RegisterGlobalCommandBinding must run before that global command exists;
 * later calls leave it as is. CanExecute checks the applicable rules and whether the current item
 * has results. Execute awaits the size routine under a wait cursor, then flags the results grid to
 * refresh its columns.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Commands
{
    public class GetProposedStiffenerSizeCommand
    {
        /// <summary>
        /// Set on first registration; its presence makes later registrations return early.
        /// </summary>
        private static GetProposedStiffenerSizeCommand _instance;
        private readonly IWorkspaceFacade _workspaceFacade;

        private GetProposedStiffenerSizeCommand()
        {
            _workspaceFacade = new WorkspaceFacade();
            // The binding happens as a side effect of construction, and both delegates capture
            // this instance's facade.
            GlobalCommands.GetProposedStiffenerSizeCommand = new RelayCommand(p => Execute(), p => CanExecute());
        }

        public static void RegisterGlobalCommandBinding()
        {
            if (_instance != null)
                return;
            _instance = new GetProposedStiffenerSizeCommand();
        }

        /// <summary>
        /// Enabled only for MELVENIX RV5 or CSR-H rules and when the current item has at least one
        /// cross-section result.
        /// </summary>
        private bool CanExecute()
        {
            // A missing facade, ship data or rules object gives false instead of throwing.
            if (_workspaceFacade?.ShipData?.ApplicableRules != null)
            {
                if (_workspaceFacade.ShipData.ApplicableRules.IsGalreTo ||
                    _workspaceFacade.ShipData.ApplicableRules.IsCsrH)
                {
                    return (new CrossSectionResultsProvider().GetCrossSectionResultsFor(_workspaceFacade.CurrentItem))
                        .Any();
                }
            }

            return false;
        }

        private static async void Execute()
        {
            // The current item must be a cross-section calculation, which also supplies
            // crossSectionPart; otherwise nothing happens.
            if (!PluginWorkspace.CurrentInstance().CurrentItemIsCrossSectionCalculation(out var crossSectionPart))
                return;
            
            var resultsProvider = new CrossSectionResultsProvider();
            Mouse.OverrideCursor = Cursors.Wait;
            await UpdateScantlingsCommand.GetProposedStiffenerSize(crossSectionPart, resultsProvider, true, true, true, true, true);
            Mouse.OverrideCursor = null;
            // The grid view model may not exist yet, so it is only flagged when present.
            if (ResultsTreeViewPlugin.ResultsTreeViewPlugin.GridViewModel != null)
                ResultsTreeViewPlugin.ResultsTreeViewPlugin.GridViewModel.RefreshColumns = true;
        }
    }
}
