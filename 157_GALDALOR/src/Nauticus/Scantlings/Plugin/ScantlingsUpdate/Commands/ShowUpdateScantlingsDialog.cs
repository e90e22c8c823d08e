/*
 * Binds a global command that opens the Update Scantlings panel as a floating dock dialog.
 * RegisterGlobalCommandBinding creates a single instance whose constructor assigns the
 * RelayCommand to GlobalCommands. CanExecute uses the same rule and cross-section-results test as
 * the stiffener command. Execute closes any dialog with this title, then shows a new one, under
 * the invoking button when one is given.
 */
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.View;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Commands
{
    public class ShowUpdateScantlingsDialog
    {
        /// <summary>
        /// The same string is passed to both Close and ShowFloating, so it must stay identical in
        /// both calls.
        /// </summary>
        private const string DialogTitle = "Update Scantlings";
        private static ShowUpdateScantlingsDialog _instance;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceFacade _workspaceFacade;
        private readonly IDockDialogService _dockDialogService;

        private ShowUpdateScantlingsDialog(IEventAggregator eventAggregator, IDockDialogService dockDialogService)
        {
            _eventAggregator = eventAggregator;
            _workspaceFacade = new WorkspaceFacade();
            _dockDialogService = dockDialogService;
            // The parameter is cast with as, so anything that is not a FrameworkElement becomes
            // null and takes the unpositioned branch.
            GlobalCommands.ShowUpdateScantlingsDialog = new RelayCommand(p => Execute(p as FrameworkElement), p => CanExecute());
        }

        public static void RegisterGlobalCommandBinding(IEventAggregator eventAggregator, IDockDialogService dockDialogService)
        {
            if (_instance != null)
                return;
            _instance = new ShowUpdateScantlingsDialog(eventAggregator, dockDialogService);
        }

        private bool CanExecute()
        {
            if (_workspaceFacade?.ShipData?.ApplicableRules != null)
            {
                if (_workspaceFacade.ShipData.ApplicableRules.IsCsrH ||
                    _workspaceFacade.ShipData.ApplicableRules.IsGalreTo)
                {
                    return (new CrossSectionResultsProvider().GetCrossSectionResultsFor(_workspaceFacade.CurrentItem))
                        .Any();
                }
            }

            return false;
        }

        private void Execute(FrameworkElement button)
        {
            // Closing by title first means reopening replaces the earlier dialog instead of adding
            // a second one.
            _dockDialogService.Close(DialogTitle);
            var updateScantlingsDialog = new UpdateScantlingsDialog(_workspaceFacade);
            if (button != null && Application.Current?.MainWindow != null)
            {
                // Point (0, ActualHeight) is the button's bottom-left corner mapped into
                // main-window coordinates: a 24-pixel-tall button at (100, 40) gives (100, 64),
                // just below it.
                var relativeLocation =
                    button.TransformToAncestor(Application.Current.MainWindow).Transform(new Point(0, button.ActualHeight));
                _dockDialogService.ShowFloating(updateScantlingsDialog, DialogTitle, Size.Empty, relativeLocation, false, false);
            }
            else
                _dockDialogService.ShowFloating(updateScantlingsDialog, DialogTitle, Size.Empty, false, false);
            
        }
    }
}
