/*
 * Exposes a process-wide command that opens the floating cross-section report dialog.
 * RegisterGlobalCommandBinding builds a single instance, and its constructor assigns
 * GlobalCommands.ShowWordReportDialog to a relay that calls back into the private CanExecute and
 * Execute. The enable check and each dialog that is opened share the instance's workspace facade
 * and its one results provider. The instance also keeps the last dialog, so that opening a new one
 * disposes the old one first.
 */
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.RuleInprocService.WordReport.View;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Commands
{
    public class OpenWordReportDialogCommand
    {
        public const string DialogTitle = "Cross section analyses reports";

        /// <summary>
        /// Keeps the single instance reachable; a non-null value makes later registrations return
        /// without replacing the global command.
        /// </summary>
        private static OpenWordReportDialogCommand _instance;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceFacade _workspaceFacade;
        private readonly IDockDialogService _dockDialogService;
        private readonly CrossSectionResultsProvider _crossSectionResultsProvider;
        private WordReportDialog _dialog;

        private OpenWordReportDialogCommand(IEventAggregator eventAggregator, IWorkspaceFacade workspaceFacade,
            IDockDialogService dockDialogService)
        {
            _eventAggregator = eventAggregator;
            _workspaceFacade = workspaceFacade;
            _dockDialogService = dockDialogService;
            GlobalCommands.ShowWordReportDialog =
                new RelayCommand((p) => { Execute(); }, (p) => CanExecute());

            _crossSectionResultsProvider = new CrossSectionResultsProvider();
        }

        public static void RegisterGlobalCommandBinding(IEventAggregator eventAggregator,
            IWorkspaceFacade workspaceFacade, IDockDialogService dockDialogService)
        {
            if (_instance != null)
                return;
            _instance = new OpenWordReportDialogCommand(eventAggregator, workspaceFacade, dockDialogService);
        }

        /// <summary>
        /// Runs whenever the global command's enable state is queried; the conditions
        /// short-circuit, so results are fetched only when the rule flag is not true.
        /// </summary>
        private bool CanExecute()
        {
            // Disabled when the IsObbeBexRUNAV rule flag is true. A missing facade, ship data or
            // rules counts as not true. Results must also exist for the current item and be up to
            // date.
            return _workspaceFacade?.ShipData?.ApplicableRules?.IsObbeBexRUNAV != true &&
                   _crossSectionResultsProvider.GetCrossSectionResultsFor(_workspaceFacade.CurrentItem)
                       .Any() &&
                   CrossSectionCommands.Current.ResultsAreUpToDate;
        }

        private void Execute()
        {
            // Only one dialog is kept: the previous one is disposed before a new view is built
            // over the shared results provider.
            if (_dialog != null)
                _dialog.Dispose();

            _dialog = new WordReportDialog(_eventAggregator, _workspaceFacade, _crossSectionResultsProvider);
            _dockDialogService.ShowFloating(_dialog, DialogTitle, Size.Empty, false, true);
        }
    }
}
