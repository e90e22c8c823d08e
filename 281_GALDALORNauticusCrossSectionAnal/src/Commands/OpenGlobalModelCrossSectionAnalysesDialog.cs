/*
 * Opens the cross-section analyses dialog for a global structural model, using one shared instance
 * that RegisterGlobalCommandBinding creates and stores statically. The constructor binds
 * GlobalCommands.ShowGlobalModelAnalysesDialog to a RelayCommand that passes to OpenDialog, and it
 * subscribes to selection changes. The view model is the shared
 * CrossSectionAnalysesOnGlobalModelViewModel.Current. It is read when the instance is built,
 * created on the first open if still missing, and refreshed with the selected calculation part on
 * later opens. Selection changes close the dialog once the user leaves the global model and picks
 * an item other than the view model's selected cross-section.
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
    public class OpenGlobalModelCrossSectionAnalysesDialog : OpenDialogCommand
    {
        private static OpenGlobalModelCrossSectionAnalysesDialog _instance;

        private readonly IEventAggregator _eventAggregator;
        private readonly IRunAnalysesCommandProvider _runAnalysesCommandProvider;
        /// <summary>
        /// This value is captured when the command is constructed and stays null until GetDialog
        /// creates the shared view model.
        /// </summary>
        private CrossSectionAnalysesOnGlobalModelViewModel _viewModel = CrossSectionAnalysesOnGlobalModelViewModel.Current;

        private OpenGlobalModelCrossSectionAnalysesDialog(
            IEventAggregator eventAggregator,
            IRunAnalysesCommandProvider runAnalysesCommandProvider) :
            base("Cross Section Analyses",
                "CrossSectionAnalyses")
        {
            _eventAggregator = eventAggregator;
            _runAnalysesCommandProvider = runAnalysesCommandProvider;
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            GlobalCommands.ShowGlobalModelAnalysesDialog = new RelayCommand(Execute, _ => CanExecute());
        }

        public static void RegisterGlobalCommandBinding(IEventAggregator eventAggregator, IRunAnalysesCommandProvider runAnalysesCommandProvider)
        {
            if (_instance != null)
            {
                return;
            }

            _instance = new OpenGlobalModelCrossSectionAnalysesDialog(eventAggregator, runAnalysesCommandProvider);
        }

        private static bool CanExecute()
        {
            var currentItem = PluginWorkspace.CurrentInstance();
            // With no workspace there is nothing to analyse, so the command is disabled.
            if (currentItem == null)
            {
                return false;
            }

            //It can be triggered if selected item is global model
            if (currentItem.CurrentItemIsGlobalModel())
            {
                // The command needs a structural part model with at least one structural object
                // and at least one panel.
                if (currentItem.Current3DModel is GALDALOR.Commons.StructuralModel.StructuralPartModel model)
                {
                    if (model.StructuralObjects.Any() && model.GetPanels().Any())
                    {
                        // Any exception while reading the ship data or its rules disables the
                        // command instead of escaping from the can-execute query.
                        try
                        {
                            var shipData = PluginWorkspace.CurrentInstance()?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                            if (shipData?.ApplicableRules != null)
                            {
                                // A rules set flagged with any of these four flags disables the
                                // command; missing ship data or rules leave it enabled.
                                if (shipData.ApplicableRules.IsObbeBexOffshore || shipData.ApplicableRules.IsObbeBexHSLC || shipData.ApplicableRules.IsObbeBexRUYACHT || shipData.ApplicableRules.IsObbeBexRUNAV)
                                {
                                    return false;
                                }
                            }
                        }
                        catch
                        {
                            return false;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        private static void Execute(object parameter)
        {
            _instance.OpenDialog(parameter as FrameworkElement);
        }

        protected override UserControl GetDialog()
        {
            var currentPart = GetCurrentPart();
            if (_viewModel is null)
            {
                // Create returns nothing here, so the new view model is read back from Current on
                // the next line.
                CrossSectionAnalysesOnGlobalModelViewModel.Create(
                    _eventAggregator,
                    _runAnalysesCommandProvider,
                    new ApplicableRulesProvider(ServiceContainer.Current.Resolve<IWorkspaceService>()));
                _viewModel = CrossSectionAnalysesOnGlobalModelViewModel.Current;
            }
            else
            {
                // currentPart is null unless the current item is a cross-section calculation, for
                // example when the global model itself is selected.
                _viewModel.Refresh(currentPart);
            }

            return new CrossSectionAnalysesOnGlobalModel { DataContext = _viewModel };
        }

        private void SelectionChanged(SelectionChanged message)
        {
            if (_viewModel is null)
            {
                return;
            }

            // Messages the view model sends about its own selection must not close the dialog that
            // hosts it.
            if (message.Sender == _viewModel)
            {
                return;
            }

            //It can be triggered if selected item is global model
            if (PluginWorkspace.CurrentInstance()?.CurrentItemIsGlobalModel() ?? false)
            {
                return;
            }

            // Otherwise the dialog closes unless the newly selected item is the view model's
            // selected cross-section.
            if (message.Item != _viewModel.SelectedCrossSection)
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
