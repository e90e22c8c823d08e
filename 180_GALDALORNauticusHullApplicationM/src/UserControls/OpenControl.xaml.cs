/*
 * Code-behind for the application menu's Open page, which lists vessels and their workspaces from
 * local storage and, when multi-user storage is enabled, from the server too, with a revision
 * history for each server workspace. Selecting a vessel or workspace in one list selects the entry
 * with the same name in the matching list, and each selection refreshes the dependent list. Open
 * and Delete use the selected local workspace to build a file name and path on the shared
 * ApplicationMenuCommands, run the silent command, then blank both values again. Get Latest asks
 * the storage service for the revision selected in the history list. The view model is read from
 * DataContext on Loaded, and the list refreshes depend on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    public partial class OpenControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shared by Open and Delete, which set its file name and address properties just before
        /// each silent command and reset them right after.
        /// </summary>
        private readonly ApplicationMenuCommands appCommands = new ApplicationMenuCommands();
        private ApplicationMenuViewModel appView;
        public ApplicationMenuRibbon AppMenuRibbon { get; set; }

        public OpenControl()
        {
            InitializeComponent();
            // In single-user mode every server list, heading and the Get Latest button are hidden,
            // and the buttons and grid rows are rearranged.
            if (!PluginStorageService.IsMultiUserEnabled)
            {
                stackLocal.Visibility = Visibility.Collapsed;
                lstViewServerVessels.Visibility = Visibility.Collapsed;
                lstViewServerWorkspaces.Visibility = Visibility.Collapsed;
                lstViewWorkspaceHistory.Visibility = Visibility.Collapsed;
                serverStackServer.Visibility = Visibility.Collapsed;
                txtVesselServer.Visibility = Visibility.Collapsed;
                serverStackHeading.Visibility = Visibility.Collapsed;
                BtnGetLatest.Visibility = Visibility.Collapsed;
                // Open and Delete move up into row 4, which becomes Auto height, while row 3,
                // holding the local workspace list, takes the freed space.
                Grid.SetRow(BtnOpen, 4);
                Grid.SetRow(BtnDelete, 4);
                openControlGrid.RowDefinitions[3].Height = new GridLength(800, GridUnitType.Star);
                openControlGrid.RowDefinitions[4].Height = GridLength.Auto;
                // Both row objects are fetched before either is removed, so removing row 5 cannot
                // shift which row is removed second.
                var fifthRow = openControlGrid.RowDefinitions[5];
                var sixthRow = openControlGrid.RowDefinitions[6];
                openControlGrid.RowDefinitions.Remove(fifthRow);
                openControlGrid.RowDefinitions.Remove(sixthRow);
            }
        }

        private void OpenControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Stays null if the DataContext is not an ApplicationMenuViewModel; the workspace
            // refreshes use it inside their try blocks, so a failure there is logged.
            appView = DataContext as ApplicationMenuViewModel;
        }

        /// <summary>
        /// Keeps the server vessel list in step with the local one and rebuilds the local workspace
        /// list, or empties it when nothing is selected.
        /// </summary>
        private void LstViewVessels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var itemsList = (ListBox) sender;
            if (lstViewVessels.SelectedItem != null)
            {
                var selectedVesselName = itemsList.SelectedItem.ToString();
                foreach (string item in lstViewServerVessels.Items)
                {
                    if (item == selectedVesselName)
                    {
                        // Assigning only when the value differs stops the two vessel handlers from
                        // setting each other's selection in an endless loop.
                        if (lstViewServerVessels.SelectedItem?.ToString() != item)
                        {
                            lstViewServerVessels.SelectedItem = item;
                        }
                    }
                }
                UpdateWorkspaceList(itemsList.SelectedItem.ToString());
            }
            else
            {
                UpdateWorkspaceList(string.Empty);
            }
        }

        /// <summary>
        /// Mirror of the local vessel handler that also loads the server workspaces and preselects
        /// one. Setting the local vessel here fires the local handler, which rebuilds the local
        /// workspace list first.
        /// </summary>
        private void LstViewVesselsServer_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var itemsList = (ListBox) sender;
            if (lstViewServerVessels.SelectedItem != null)
            {
                var selectedVesselName = itemsList.SelectedItem.ToString();
                foreach (string item in lstViewVessels.Items)
                {
                    if (item == selectedVesselName)
                    {
                        if (lstViewVessels.SelectedItem?.ToString() != item)
                        {
                            lstViewVessels.SelectedItem = item;
                        }
                    }
                }
                UpdateWorkspaceListServer(selectedVesselName);
                // Old revisions belong to the previous vessel, so they are cleared before a server
                // workspace is selected.
                lstViewWorkspaceHistory.Items.Clear();
                // The local list is sorted newest first, so its first item is the most recently
                // modified local workspace, and the server workspace with the same name is
                // selected. That selection then runs the server workspace handler, which fills the
                // history.
                if (lstViewWorkspaces.Items.Count > 0)
                {
                    var workspace = lstViewWorkspaces.Items[0] as WorkspaceInfo;
                    foreach (WorkspaceInfo item in lstViewServerWorkspaces.Items)
                    {
                        if (item.Name == workspace.Name)
                        {
                            lstViewServerWorkspaces.SelectedItem = item;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refills the local workspace list for a vessel, newest first by LastModified; a blank
        /// vessel name only clears the list.
        /// </summary>
        private void UpdateWorkspaceList(string vessel)
        {
            try
            {
                if (lstViewWorkspaces.Items.Count != 0)
                {
                    lstViewWorkspaces.Items.Clear();
                }
                if (!string.IsNullOrWhiteSpace(vessel))
                {
                    foreach (var wsItem in appView.GetWorkspaceInfo(vessel).OrderByDescending(p => p.LastModified))
                    {
                        // A workspace is kept if the filter is blank or appears, ignoring case, in
                        // either the vessel name or the workspace name. For example, filter "aft"
                        // with vessel "Draft" keeps all of that vessel's workspaces, while vessel
                        // "Ship" keeps only workspaces whose names contain "aft".
                        if (string.IsNullOrWhiteSpace(appView.Filter) ||
                            vessel.IndexOf(appView.Filter, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                            wsItem.Name.IndexOf(appView.Filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            lstViewWorkspaces.Items.Add(wsItem);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogService.Error(exc, true);
            }
        }

        /// <summary>
        /// Fetches the server workspaces before clearing the old ones, so if the fetch throws, the
        /// previous entries stay visible and the error is logged.
        /// </summary>
        private void UpdateWorkspaceListServer(string vessel)
        {
            try
            {
                var items = appView.GetWorkspaceInfoServer(vessel).OrderByDescending(p => p.LastModified);
                if (lstViewServerWorkspaces.Items.Count != 0)
                {
                    lstViewServerWorkspaces.Items.Clear();
                }
                foreach (var wsItem in items)
                {
                    lstViewServerWorkspaces.Items.Add(wsItem);
                }
            }
            catch (Exception exc)
            {
                LogService.Error(exc, true);
            }
        }

        private void lstViewWorkspaceHistory_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Get Latest needs a revision to fetch, so it is enabled only while a history entry is
            // selected.
            if (lstViewWorkspaceHistory.SelectedItem is HistoryEntry)
            {
                BtnGetLatest.IsEnabled = true;
                return;
            }
            BtnGetLatest.IsEnabled = false;
        }

        private void LstViewWorkspaces_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstViewWorkspaces.SelectedItem is WorkspaceInfo)
            {
                BtnOpen.IsEnabled = true;
                // The highlight is not cleared in the else branch, so it stays on after the
                // selection is lost.
                BtnOpen.IsHighlighted = true; //MSR_MNU_08
                BtnDelete.IsEnabled = true;
                return;
            }
            BtnOpen.IsEnabled = false;
            BtnDelete.IsEnabled = false;
        }

        /// <summary>
        /// Selecting a server workspace enables Get Latest, selects the local workspace with the
        /// same name and fills the history with its revisions.
        /// </summary>
        private void LstViewWorkspacesServer_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstViewServerWorkspaces.SelectedItem is WorkspaceInfo)
            {
                BtnGetLatest.IsEnabled = true;
                var storageService =
                    ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService>() as PluginStorageService;
                var wsinfo = lstViewServerWorkspaces.SelectedItem as WorkspaceInfo;

                foreach (WorkspaceInfo item in lstViewWorkspaces.Items)
                {
                    if (item.Name == wsinfo.Name)
                    {
                        lstViewWorkspaces.SelectedItem = item;
                        break;
                    }
                }

                // The storage key is the directory part of RelPath plus the name with ".nhx". For
                // example, RelPath @"Vessels\Ship\Hull1" gives RelativePath @"Vessels\Ship" and
                // FileName "Hull1.nhx".
                var storageItem = new StorageItem {RelativePath = Path.GetDirectoryName(wsinfo.RelPath), FileName = wsinfo.Name + ".nhx"};
                var history = storageService.GetHistory(storageItem);

                lstViewWorkspaceHistory.Items.Clear();
                foreach (var entry in history)
                {
                    // History entries of any other type are left out of the list here.
                    if (entry.HistoryType == EnumHistoryType.Modified || entry.HistoryType == EnumHistoryType.Added)
                    {
                        lstViewWorkspaceHistory.Items.Add(entry);
                    }
                }

                // The last history entry is always shown, even when it is neither Created nor
                // Modified, so Get Latest can reach it. An empty history adds nothing.
                if (history.Count > 0 && (lstViewWorkspaceHistory.Items.Count == 0 ||
                    history[history.Count - 1] !=
                    lstViewWorkspaceHistory.Items[lstViewWorkspaceHistory.Items.Count - 1]))
                {
                    lstViewWorkspaceHistory.Items.Add(history[history.Count - 1]);
                }

                // The last entry added is preselected, which keeps Get Latest enabled through the
                // history selection handler.
                if (lstViewWorkspaceHistory.Items.Count > 0)
                    lstViewWorkspaceHistory.SelectedItem =
                        lstViewWorkspaceHistory.Items[lstViewWorkspaceHistory.Items.Count - 1];
                return;
            }
            BtnGetLatest.IsEnabled = false;
        }

        private void BtnOpen_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            OpenSelectedWorkspace();
        }

        private void BtnGetLatest_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                var ws = lstViewServerWorkspaces.SelectedItem as WorkspaceInfo;
                var storageItem = new StorageItem { RelativePath = Path.GetDirectoryName(ws.RelPath), FileName = ws.Name + ".nhx" };
                var historyEntry = lstViewWorkspaceHistory.SelectedItem as HistoryEntry;
                if (historyEntry != null)
                {
                    var storageService =
                        ServiceContainer.Current.Resolve<
                            GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService>() as PluginStorageService;
                    
                    // The returned task is not awaited, so the console line below runs as soon as
                    // the call returns.
                    storageService.GetRevisionAsync(storageItem, historyEntry);

                    Console.WriteLine("Revision: " + historyEntry.DateTimeString + " was successfully retrieved");
                }
            }
            catch (Exception exc)
            {
                LogService.Error("Error getting revision: " + exc.Message, true);
            }
        }

        private void LstViewWorkspaces_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenSelectedWorkspace();
        }

        /// <summary>
        /// Shared by the Open button and a double-click. Opens the selected local workspace of the
        /// selected vessel and leaves the workspace list with nothing selected.
        /// </summary>
        private void OpenSelectedWorkspace()
        {
            try
            {
                var storageService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService>() as PluginStorageService;
                if (storageService == null)
                {
                    return;
                }
                // Workspaces are addressed as ClientRoot, then the vessels directory, then the
                // vessel name, then the workspace name.
                string vesselsPath = Path.Combine(storageService.ClientRoot,
                    WorkspaceService.VesselsDirectoryName);
             
                if (lstViewWorkspaces.SelectedItem is WorkspaceInfo && lstViewVessels.SelectedItem != null)
                {
                    var ws = lstViewWorkspaces.SelectedItem as WorkspaceInfo;
                    if (ws.Name.Length != 0 && lstViewVessels.SelectedItem.ToString().Length != 0)
                    {
                        string wsname = ws.Name;
                        // A trailing ".nhx" is removed before it is added back, so "Hull1.nhx" and
                        // "Hull1" both give "Hull1". Because the test is index > 0, a name that is
                        // only ".nhx" is kept whole.
                        int index = wsname.LastIndexOf(".nhx", StringComparison.Ordinal);
                        if (index > 0)
                        {
                            wsname = wsname.Substring(0, index);
                        }
                        appCommands.MyFileNameFromRecent = wsname + ".nhx";
                        var vesselname = lstViewVessels.SelectedItem.ToString();
                        appCommands.MyFileAddressFromRecent = Path.Combine(vesselsPath, Path.Combine(vesselname, wsname));
                        // The control stays disabled while the open runs; the catch block
                        // re-enables it if starting the open throws.
                        openControl.IsEnabled = false;
                        ApplicationMenuCommands.WorkspaceOpenCompletedCallback callback
                           = OpenCompleted;
                        // OpenCompleted is passed as the callback, so the ribbon learns whether a
                        // workspace was actually opened.
                        appCommands.ProjectOpenSilent(callback);
                        appCommands.MyFileNameFromRecent = "";
                        appCommands.MyFileAddressFromRecent = "";
                    }
                }
                // Clearing the selection runs the workspace selection handler, which disables Open
                // and Delete until a workspace is picked again.
                lstViewWorkspaces.SelectedItem = null;
            }
            catch (Exception ex)
            {
                openControl.IsEnabled = true;
                LogService.Error(ex, true);
            }
        }

        /// <summary>
        /// Passes the open result on to the ribbon; AppMenuRibbon must be set before an open
        /// completes.
        /// </summary>
        public void OpenCompleted(bool workspaceWasOpened)
        {
            AppMenuRibbon.OpenCompleted(workspaceWasOpened);
        }

        /// <summary>
        /// Builds the same file name and address as an open, asks for confirmation, then deletes
        /// silently and refreshes the lists.
        /// </summary>
        private void BtnDelete_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                var storageService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService>() as PluginStorageService;
                if (storageService == null)
                {
                    return;
                }
                string vesselsPath = Path.Combine(storageService.ClientRoot,
                    WorkspaceService.VesselsDirectoryName);
                if (lstViewWorkspaces.SelectedItem is WorkspaceInfo && lstViewVessels.SelectedItem != null)
                {
                    var ws = lstViewWorkspaces.SelectedItem as WorkspaceInfo;
                    if (ws.Name.Length != 0 && lstViewVessels.SelectedItem.ToString().Length != 0)
                    {
                        string wsname = ws.Name;
                        int index = wsname.LastIndexOf(".nhx", StringComparison.Ordinal);
                        if (index > 0)
                        {
                            wsname = wsname.Substring(0, index);
                        }
                        appCommands.MyFileNameFromRecent = wsname + ".nhx";
                        var vesselname = lstViewVessels.SelectedItem.ToString();
                        appCommands.MyFileAddressFromRecent = Path.Combine(vesselsPath, Path.Combine(vesselname, wsname));
                        // No is the default button, and any answer other than Yes leaves the
                        // workspace untouched.
                        switch (MessageBox.Show("Do you want to permanently delete\nworkspace '" + wsname + "' for vessel '" + vesselname + "'?",
                            "Delete Workspace", MessageBoxButton.YesNo, MessageBoxImage.Question,
                            MessageBoxResult.No))
                        {
                            case MessageBoxResult.Yes:
                                appCommands.ProjectDeleteSilent();
                                appCommands.MyFileNameFromRecent = "";
                                appCommands.MyFileAddressFromRecent = "";
                                // The vessel and workspace data in the view model are reloaded
                                // first, so the list rebuilt next no longer shows the deleted
                                // workspace.
                                appView.UpdateVesselsAndWorkspaceInfo();
                                UpdateWorkspaceList(vesselname); //MSR_MNU_19
                                Console.WriteLine("Workspace " + wsname + " for vessel " + vesselname + " was deleted");
                                break;
                        }
                    }
                }
                lstViewWorkspaces.SelectedItem = null;
            }
            catch (Exception exc)
            {
                LogService.Error(exc, true);
            }
        }
        
        /// <summary>
        /// Handles the event when the clear button is pressed. Will clear the filter from the workspace list
        /// </summary>
        private void ClearButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            filterTxt.Text = string.Empty;
            // The vessel handler is reused with null event arguments, which it never reads, to
            // rebuild the local list with the now empty filter.
            LstViewVessels_OnSelectionChanged(lstViewVessels, null);
            // Marking the event handled stops the mouse-down from being handled any further after
            // the filter is cleared.
            e.Handled = true;
        }
    }
}
