/*
 * Turns editing of the welding grid on and off according to multi-user state. On load, multi-user
 * mode disables the grid. Otherwise, if the open plugin workspace shares ship data and libraries,
 * the grid is enabled only while that workspace's ship data item is checked out to the current
 * user. Later lock and unlock messages about ship data switch the grid off and on again,
 * overriding the state set at load.
 */
using System;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for WeldingControl.xaml
    /// </summary>
    public partial class WeldingControl : IUserControl
    {
        #region Construction

        public WeldingControl()
        {
			InitializeComponent();
			// The subscription is made before Loaded runs, so a message that arrives earlier can
			// be overridden by the load-time check.
			ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<MultiUserMessage>(MultiUserMessage);
        }

        #endregion

        private IWorkspaceItem GetShipDataWsItem()
        {
            var service = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (service.CurrentWorkspace == null)
                return null;
            // Returns null only when no workspace is open. The direct cast throws for a workspace
            // that is not a PluginWorkspace, and First throws if that workspace has no ShipData
            // child.
            return ((PluginWorkspace)service.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().First();
        }

        private void WeldingControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (PluginStorageService.IsMultiUserEnabled)
            {
                weldingGrid.IsEnabled = false;
            } else {
                // The cast yields null for a workspace that is not a PluginWorkspace, or when no
                // workspace is open.
                var ws = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                // When shared data is off, the grid keeps whatever enabled state it already had.
                if (ws != null && ws.UseSharedShipDataAndLibraries)
                {
                    string _;
                    var item = GetShipDataWsItem();
                    if (ws.IsCheckedOutToCurrentUser(item, out _))
                    {
                        weldingGrid.IsEnabled = true;
                    } else {
                        weldingGrid.IsEnabled = false;
                    }
                }
            }
        }

        private void MultiUserMessage(MultiUserMessage message)
        {
            // Messages whose item group holds no ShipData leave the grid unchanged.
            if (!message.ItemGroup.Any(item => item is ShipData.Plugin.Model.ShipData))
            {
				return;
            }
            switch (message.Action)
            {
                case EnumMultiUserAction.WorkspaceLocked:
                    weldingGrid.IsEnabled = false;
                    break;
                case EnumMultiUserAction.WorkspaceUnlocked:
                    weldingGrid.IsEnabled = true;
                    break;
                case EnumMultiUserAction.WorkspaceForceUnlocked:
                    break;
                default:
                    break;
            }
        }
    }
}
