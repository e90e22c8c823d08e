/*
 * Code-behind for a compartment properties panel. It binds its XAML to a CompartmentPropertiesView
 * and handles the add-bulkheads button. If the current workspace uses shared ship data and the
 * girders-and-bulkheads item is not checked out to the user, a click first runs an unlock flow. It
 * then opens GirderPositionsWindow as a modal dialog. If the dialog reports a result, the view
 * model adds bulkheads while journaling is suspended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Grids;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using EnumMultiUserAction = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for CompartmentPropertiesControl.xaml
    /// </summary>
    public partial class CompartmentPropertiesControl : UserControl, IUserControl
    {
        /// <summary>
        /// Created once in the constructor and set as DataContext, so XAML bindings and the button
        /// handler work on the same view model instance.
        /// </summary>
        private CompartmentPropertiesView _compartmentPropertiesView;

        public CompartmentPropertiesControl()
        {
            InitializeComponent();
            _compartmentPropertiesView = new CompartmentPropertiesView();
            DataContext                = _compartmentPropertiesView;
        }

        private void BtnAddBulkheads_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The as cast gives null when no workspace is current or it is not a
                // PluginWorkspace; the null-conditional check then skips the locking steps and
                // goes straight to the dialog.
                var currentWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                if (currentWorkspace?.UseSharedShipDataAndLibraries == true)
                {
                    string      statusInfo;
                    // FirstOrDefault gives null when the workspace has no GirdersAndBulkheads
                    // child, and that value is still passed to the checkout and Contains checks
                    // below.
                    GirdersAndBulkheads bulkheads = currentWorkspace.Children.OfType<GirdersAndBulkheads>().FirstOrDefault();
                    if (!currentWorkspace.IsCheckedOutToCurrentUser(bulkheads, out statusInfo))
                    {
                        string unlockStatusInfo;
                        // When shared data cannot be unlocked, the reason from
                        // CanUnlockSharedShipData is shown after a fixed message and the handler
                        // stops.
                        if (!currentWorkspace.CanUnlockSharedShipData(out unlockStatusInfo) &&
                            Application.Current.MainWindow != null)
                        {
                            MessageBox.Show(Application.Current.MainWindow,
                                            "Can't edit main structural positions.\n" + unlockStatusInfo,
                                            "Shared ship data");
                            return;
                        }

                        // Any answer other than Yes ends the handler without unlocking anything.
                        if (Application.Current.MainWindow != null &&
                            MessageBox.Show(Application.Current.MainWindow,
                                            "Shared ship data is locked.\nWould you like to unlock?",
                                            "Shared ship data",
                                            MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // Unlock current ship data
                        List<IWorkspaceItem> changedItems = currentWorkspace.UnlockSharedShipData();

                        // The unlock must have changed the bulkheads item itself; otherwise the
                        // user is told and the dialog is not opened.
                        if (!changedItems.Contains(bulkheads) && Application.Current.MainWindow != null)
                        {
                            MessageBox.Show(Application.Current.MainWindow, "Could not unlock main structural positions.", "Shared ship data");
                            return;
                        }

                        // Other subscribers of the event aggregator learn which items were
                        // unlocked locally, through the list returned by UnlockSharedShipData.
                        ServiceContainer.Current.Resolve<IEventAggregator>()
                                        .Publish(new MultiUserMessage
                                        {
                                            Action    = EnumMultiUserAction.UnlockingLocal,
                                            ItemGroup = changedItems
                                        });
                    }
                }

                var journalService = ServiceContainer.Current.Resolve<IJournalService>();
                var girderPositionsWindow = new GirderPositionsWindow {Owner = Application.Current.MainWindow};
                bool? dialogResult = girderPositionsWindow.ShowDialog();
                // Bulkheads are added when the dialog returns true or when the window's
                // ListIsChanged is true, so edits to the list still count if the dialog returns
                // false or null.
                if (dialogResult == true ||
                    girderPositionsWindow.ListIsChanged == true)
                {
                    // Journaling is suspended so that adding bulkheads is not recorded step by
                    // step. EndSuspend runs even when AddBulkheadsDialog throws, so journaling
                    // is always resumed.
                    journalService.BeginSuspend();
                    try
                    {
                        _compartmentPropertiesView.AddBulkheadsDialog();
                    }
                    finally
                    {
                        journalService.EndSuspend();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lock checks, the dialog or adding bulkheads ends here,
                // and only its message is written to the console.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Explicit IUserControl implementation that returns the element's own
        /// FrameworkElement.Tag.
        /// </summary>
        object IUserControl.Tag => base.Tag;

    }
}
