/*
 * Hosts the applicable-rules view, binds it to a new ApplicableRulesViewModel and decides whether
 * its grid can be edited, first when the control loads and later when multi-user checkout messages
 * arrive through the event aggregator.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    ///     Interaction logic for ApplicableRulesControl.xaml
    /// </summary>
    public partial class ApplicableRulesControl : UserControl, IUserControl
    {
        public ApplicableRulesControl()
        {
            InitializeComponent();

            var viewModel = new ApplicableRulesViewModel();
            DataContext = viewModel;

            // Each control instance subscribes on its own, so every instance created reacts to
            // checkout and check-in messages for ship data.
            var eventAggregator =
                ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
        }

        object IUserControl.Tag
        {
            get { return Tag; }
        }

        private void cmbRuleVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as ApplicableRulesViewModel;
            // The null-conditional check returns early both when the DataContext is not an
            // ApplicableRulesViewModel and when the command refuses to run.
            if (vm?.RuleVersionChangedCommand.CanExecute(null) != true)
                return;
            vm.RuleVersionChangedCommand.Execute(null);
        }

        private void ApplicableRulesControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // With multi-user enabled, the grid is disabled on load, and only a later Checkout
            // message enables it again.
            if (PluginStorageService.IsMultiUserEnabled)
            {
                gridApplicableRules.IsEnabled = false;
                return;
            }
            var pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            // When the workspace does not use shared ship data, the grid keeps the enabled state
            // it already had.
            if (pluginWorkspace.UseSharedShipDataAndLibraries)
            {
                if (pluginWorkspace.IsCheckedOutToCurrentUser(out _))
                {
                    gridApplicableRules.IsEnabled = true;
                }
                else
                {
                    gridApplicableRules.IsEnabled = false;
                }
            }
        }

        private void MultiUserMessage(MultiUserMessage message)
        {
            // Messages whose item group holds no ShipData are ignored, so checkouts of other items
            // never change the grid.
            if (!message.ItemGroup.Any(item => item is Model.ShipData))
                return;

            switch (message.Action)
            {
                case EnumMultiUserAction.Checkout:
                    gridApplicableRules.IsEnabled = true;
                    break;
                case EnumMultiUserAction.CheckIn:
                    gridApplicableRules.IsEnabled = false;
                    break;
                // ForceCheckIn and any other action leave the grid unchanged.
                case EnumMultiUserAction.ForceCheckIn:
                default:
                    break;
            }
        }
    }
}
