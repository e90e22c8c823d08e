/*
 * Opens the cross-section analyses dialog through one shared command instance, which
 * RegisterGlobalCommandBinding creates once and keeps in a static field. The constructor puts a
 * RelayCommand on GlobalCommands. CanExecute decides when that command is enabled, and its action
 * passes to OpenDialog on the shared instance. GetDialog builds the property-tab view model on the
 * first open and, on later opens, updates it with the selected part, so the view model outlives
 * each dialog view. Selection-change messages close the open dialog when the user selects
 * something other than the part the view model shows.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ServiceContainer = GALDALOR.Commons.ComponentModel.ServiceContainer;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands
{
    /// <summary>
    /// A global command triggering Cross Section Analyses
    /// </summary>
    public class OpenCrossSectionAnalysesDialog : OpenDialogCommand
    {
        private static OpenCrossSectionAnalysesDialog _instance;

        private readonly IEventAggregator _eventAggregator;
        private readonly IRunAnalysesCommandProvider _runAnalysesCommandProvider;
        private CrossSectionAnalysesPropertyTabViewModel _viewModel;

        private OpenCrossSectionAnalysesDialog(
            IEventAggregator eventAggregator,
            IRunAnalysesCommandProvider runAnalysesCommandProvider) :
            base("Cross Section Analyses",
                "CrossSectionAnalyses")
        {
            _eventAggregator = eventAggregator;
            _runAnalysesCommandProvider = runAnalysesCommandProvider;
            // The subscription lasts as long as the instance, but the handler does nothing until
            // GetDialog has created the view model.
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            // Overwrites whatever command GlobalCommands.ShowCrossSectionAnalysesDialog held, so a
            // second instance would rebind it; the guard in RegisterGlobalCommandBinding keeps it
            // to one instance.
            GlobalCommands.ShowCrossSectionAnalysesDialog = new RelayCommand(p => Execute(p), _ => CanExecute());
        }

        public static void RegisterGlobalCommandBinding(IEventAggregator eventAggregator, IRunAnalysesCommandProvider runAnalysesCommandProvider)
        {
            // Repeat calls are ignored, so the first aggregator and provider are the ones kept.
            if (_instance != null)
            {
                return;
            }

            _instance = new OpenCrossSectionAnalysesDialog(eventAggregator, runAnalysesCommandProvider);
        }

        private static bool CanExecute()
        {
            ICrossSectionPart part = null;
            // The command is disabled unless a workspace exists and its current item is a
            // cross-section calculation; the out parameter supplies the part that the last check
            // uses.
            if (!(PluginWorkspace.CurrentInstance()?.CurrentItemIsCrossSectionCalculation(out part) ?? false))
            {
                return false;
            }
            var shipData = PluginWorkspace.CurrentInstance()?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            // Missing ship data or missing applicable rules do not block the command; only this
            // one rules flag does.
            if (shipData != null && shipData.ApplicableRules != null && shipData.ApplicableRules.IsObbeBexRUYACHT)
            {
                return false;
            }

            // This is the final gate: the command is enabled only when the part reports its rooms
            // as up to date.
            return part.AreRoomsUpToDate();
        }

        private static void Execute(object para)
        {
            _instance.OpenDialog(para as FrameworkElement);
        }

        protected override UserControl GetDialog()
        {
            ICrossSectionPart currentPart = GetCurrentPart();
            // The view model is kept across openings; each later opening points it at the
            // currently selected part.
            if (_viewModel is null)
            {
                _viewModel = new CrossSectionAnalysesPropertyTabViewModel(
                    currentPart,
                    _eventAggregator,
                    _runAnalysesCommandProvider,
                    new ApplicableRulesProvider(ServiceContainer.Current.Resolve<IWorkspaceService>()));
            }
            else
            {
                _viewModel.Update(currentPart);
            }

            return new CrossSectionAnalysesPropertyTabView { DataContext = _viewModel };
        }

        private void SelectionChanged(SelectionChanged message)
        {
            if (_viewModel is null)
            {
                return;
            }

            // Selecting inside the calculation itself, either its container or one of its
            // calculation parts, keeps the dialog open.
            if (message.Item is ICrossSectionCalculationPartContainer || message.Selected is ICrossSectionCalculationPart)
            {
                return;
            }

            // Any other selection closes the dialog unless it is the same item the view model
            // already shows.
            if (message.Item != _viewModel.CrossSectionPart)
            {
                _instance.CloseDialog();
            }
        }

        private static ICrossSectionPart GetCurrentPart()
        {
            return PluginWorkspace.CurrentInstance().CurrentItemIsCrossSectionCalculation(out var part) ? part : null;
        }
    }
}
