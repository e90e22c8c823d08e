/*
 * Keeps a single static instance that wires the global ShowGenericWordReportDialog command to a
 * floating report dialog for transverse bulkhead results. Registration builds that instance, and
 * its constructor installs a RelayCommand on GlobalCommands. The command is enabled only while the
 * workspace's current item has any such results. Each execution disposes the previous dialog and
 * shows a fresh one.
 */
using System.Linq;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.RuleInprocService.WordReport.View;
using GALDALOR.Sesam.Commons.ApplicationCore;
using IWorkspaceFacade = GALDALOR.Nauticus.RuleInprocService.Model.IWorkspaceFacade;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.View
{
    /// <summary>
    /// Handles the registration and execution of the command to show the <see cref="GenericWordReportDialog"/>. 
    /// </summary>
    public class ShowGenericWordReportDialogCommand
    {
        public static readonly string DialogTitle = "Transverse members analyses reports";

        private static ShowGenericWordReportDialogCommand _instance;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceFacade _workspaceFacade;
        private readonly IDockDialogService _dockDialogService;

        private GenericWordReportDialog _dialog;
        private readonly TransverseBulkheadResultsProvider _transverseBulkheadResultsProvider;

        private ShowGenericWordReportDialogCommand(IEventAggregator eventAggregator, IWorkspaceFacade workspaceFacade,
            IDockDialogService dockDialogService)
        {
            _eventAggregator = eventAggregator;
            _workspaceFacade = workspaceFacade;
            _dockDialogService = dockDialogService;
            // Because the global command is assigned here, it exists only after
            // RegisterGlobalCommandBinding has run.
            GlobalCommands.ShowGenericWordReportDialog = new RelayCommand(p => Execute(p as System.Windows.FrameworkElement), p => CanExecute());

            _transverseBulkheadResultsProvider = new TransverseBulkheadResultsProvider();
        }

        /// <summary>
        /// Registers the global command binding for the command that shows the <see cref="GenericWordReportDialog"/>.
        /// </summary>
        public static void RegisterGlobalCommandBinding(IEventAggregator eventAggregator, IWorkspaceFacade workspaceFacade,
            IDockDialogService dockDialogService)
        {
            // Later calls are ignored, so the services passed first stay in use and the global
            // command is not replaced.
            if (_instance != null) return;
            _instance = new ShowGenericWordReportDialogCommand(eventAggregator, workspaceFacade, dockDialogService);
        }

        private bool CanExecute()
        {
            // Results are fetched anew on each query, so enablement follows changes to the current
            // workspace item.
            return _transverseBulkheadResultsProvider.GetTransverseBulkheadResultsFor(_workspaceFacade.CurrentItem).Any();
        }

        private void Execute(System.Windows.FrameworkElement button)
        {
            // The earlier dialog is disposed before a new one is built, so only the newest dialog
            // is held in this field.
            if (_dialog != null)
            {
                _dialog.Dispose();
            }
            _dialog = new GenericWordReportDialog(_dockDialogService, DialogTitle, _eventAggregator, _workspaceFacade, _transverseBulkheadResultsProvider);

            _dockDialogService.ShowFloating(_dialog, DialogTitle, System.Windows.Size.Empty, false, true);
        }
    }
}
