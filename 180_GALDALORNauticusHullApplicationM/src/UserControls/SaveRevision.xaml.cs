/*
 * Lists the current workspace's files that need a new server revision and checks the workspace in
 * with a user-entered description. The list is rebuilt on Loaded and on GotFocus, but only when
 * multi-user storage is enabled. Each file's local date is compared with the server history
 * fetched through the concrete PluginStorageService. Files whose server-modified time is at least
 * as new as the local date are left out, and the rest get a status letter and colour. Saving
 * merges the latest check-in between two saves, checks the workspace file out and back in, then
 * sends each listed item to storage according to its HistoryType.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for SaveRevision.xaml
    /// </summary>
    public partial class SaveRevision : UserControl
    {
        private readonly IWorkspaceService WorkspaceService;
        private readonly IPluginStorageService PluginStorageService;
        /// <summary>
        /// Set in UpdateListViewFile, which also writes the workspace's vessel ID and file name
        /// into it.
        /// </summary>
        private ApplicationMenuViewModel appView;
        private readonly char[] SpecialChars = System.IO.Path.GetInvalidFileNameChars();
        private readonly ApplicationMenuCommands appCommands = new ApplicationMenuCommands();

        public SaveRevision()
        {
            InitializeComponent();
            WorkspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            PluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            
        }

        private void SaveRevisionControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateListViewFile();
        }

        private void UpdateListViewFile()
        {
            // When multi-user storage is off, the list is left untouched and keeps whatever it
            // held before.
            if (!GALDALOR.Commons.Plugin.Storage.PluginStorageService.IsMultiUserEnabled)
            {
                return;
            }


            var workspace = WorkspaceService?.CurrentWorkspace as PluginWorkspace;

            if (workspace != null)
            {
                
                var vesselId = workspace.VesselId;
                appView = DataContext as ApplicationMenuViewModel;
                appView.VesselID = vesselId;
                appView.WorkspaceName = workspace.FileName;

                // The list is cleared before refilling, so repeated Loaded and GotFocus calls
                // don't add the same files twice.
                var items = PluginStorageService.ClientAdapter.GetFolderItems(workspace.RelativePath);

                lstViewFiles.Items.Clear();
                foreach (var item in items)
                {
                    // The local date comes from the first client history entry, so each item needs
                    // at least one entry.
                    var localModifiedDate = item.History[0].DateTime; 

                    // GetHistory is reached through the concrete service type; the server history
                    // may be null.
                    var serverItem = ((GALDALOR.Commons.Plugin.Storage.PluginStorageService)PluginStorageService).GetHistory(item);
                    IHistoryEntry lastModifiedItem = null; 
                    if (serverItem != null)
                    { lastModifiedItem = LastModifiedServer(serverItem); }
               
                    // These defaults, the current Windows user and "+" in dark grey, stay in place
                    // when the server history is null or empty, or when no branch below matches.
                    var modifiedBy = System.Environment.UserName;
                    var statusText = "+";
                    System.Windows.Media.SolidColorBrush statusColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                    bool skip = false; 
                    if (serverItem != null && serverItem.Count >0)
                    {
                        // The owner comes from the first server entry. The status depends on the
                        // last entry and on the last Modified/Added entry's time, converted to
                        // local time.
                        modifiedBy = serverItem[0].Signature;
                        var lastRevision = serverItem[serverItem.Count - 1];
                        // Local modified && Last revision on server was checkin && user is same user
                        if (lastModifiedItem != null && lastRevision.HistoryType == EnumHistoryType.CheckIn && lastRevision.Signature == System.Environment.UserName
                            && localModifiedDate > lastModifiedItem.DateTime.ToLocalTime())
                        {
                            // Example: local 10:05, last Modified at 10:00, last entry a CheckIn
                            // by this user gives "C" in green. By another user it gives "E" in
                            // red. A local time of 09:55 skips the file. A newer local file whose
                            // last entry isn't a CheckIn stays "+".
                            statusText = "C";
                            statusColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LimeGreen);
                        }
                        else if (lastModifiedItem != null && lastRevision.HistoryType == EnumHistoryType.CheckIn && lastRevision.Signature != System.Environment.UserName
                            && localModifiedDate > lastModifiedItem.DateTime.ToLocalTime())
                        {
                            statusText = "E";
                            statusColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        }
                        else if (lastModifiedItem != null && localModifiedDate <= lastModifiedItem.DateTime.ToLocalTime())
                        {
                            // The server already holds this version or a newer one, so the file is
                            // not listed.
                            skip = true;
                        }
                    }

                    if (!skip)
                    {
                        StorageItemInfo si = new StorageItemInfo
                        {
                            FileName = item.FileName,RelativePath = item.RelativePath,LastModifiedClient = localModifiedDate, 
                            Owner = modifiedBy,StatusText = statusText, StatusColor = statusColor
                        };

                        if (lastModifiedItem != null)
                        {
                            // LastModifiedServer is set only when a Modified or Added entry
                            // exists; otherwise it keeps its default.
                            si.LastModifiedServer = lastModifiedItem.DateTime.ToLocalTime();
                        }

                        lstViewFiles.Items.Add(si);

                    }
                }
            }
        }

        /// <summary>
        /// Returns the last Update or Add entry in the given order, or null when there is none. The
        /// branches above check for null before reading DateTime from it.
        /// </summary>
        IHistoryEntry LastModifiedServer(IList<IHistoryEntry> historyCollection)

        {
            // Each match overwrites the result, so this returns the matching entry that comes last
            // in list order, not the one with the greatest DateTime. An empty list or one with no
            // matches gives null.
            IHistoryEntry max = null;


            foreach (IHistoryEntry item in historyCollection)
            {
                
                if (item.HistoryType == EnumHistoryType.Modified || item.HistoryType == EnumHistoryType.Added)
                {
                    max = item;       
                }
                
            }
            return max;
        }

        private void BtnNewFromVessel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
        }

        private void CmbVesselID_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
         
            
        }


        private void LstViewVessels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = (ListBox)sender;
            lb.SelectedItem = true;
         

        }

        private void VesselAndWorkspaces(string vessel)
        {
           
        }


        private void BtnSaveRevision_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
                PluginWorkspace workspace = WorkspaceService?.CurrentWorkspace as PluginWorkspace;
                if (workspace == null)
                    return;
           
                // Save, merge, then save again, so the merged state is written before the
                // check-out and check-in below.
                workspace.Save(false);
                workspace.MergeLatestCheckIn();
                workspace.Save(false);

                // Identifies the workspace file by name and relative path; it is checked out and
                // then checked in straight away with the typed description.
                var nowIthink = new StorageItem()
                {
                    FileName =  workspace.FileName,
                    RelativePath = workspace.RelativePath
                };

                ((GALDALOR.Commons.Plugin.Storage.PluginStorageService)PluginStorageService).CheckOut(nowIthink);
                ((GALDALOR.Commons.Plugin.Storage.PluginStorageService)PluginStorageService).CheckIn(nowIthink, txtDescription.Text);


            // Listed items are dispatched by HistoryType: Added goes to AddItemAsync, CheckIn goes
            // to CheckIn, and any other value sends nothing.
            foreach (object item in lstViewFiles.Items)
            {
                StorageItemInfo si = item as StorageItemInfo;
            var storageItem = new StorageItem()
            {
                FileName = si.FileName,
                RelativePath = si.RelativePath
                };


                if (si.HistoryType == EnumHistoryType.Added)
                {
                    ((GALDALOR.Commons.Plugin.Storage.PluginStorageService)PluginStorageService).AddItemAsync(storageItem, txtDescription.Text);
                }
                else if (si.HistoryType == EnumHistoryType.CheckIn)
                {
                    ((GALDALOR.Commons.Plugin.Storage.PluginStorageService)PluginStorageService).CheckIn(storageItem, txtDescription.Text);
                }
            }
        }

        private void SaveAs(string newVessel, string newWorkspaceName)
        {

            var currentWorkspace = WorkspaceService.CurrentWorkspace as PluginWorkspace;
            if (currentWorkspace == null || PluginStorageService == null)
                return;

            if (!string.IsNullOrEmpty(newWorkspaceName) && !string.IsNullOrEmpty(newVessel))
            {
                int workspaceIndex = newWorkspaceName.IndexOfAny(SpecialChars);
                int vesselIndex = newVessel.IndexOfAny(SpecialChars);
                if (workspaceIndex == -1 && vesselIndex == -1)
                {
                    if (appView.WorkspaceExist(newVessel, newWorkspaceName))
                    {
                        if (MessageBox.Show(
                                "Workspace " + newWorkspaceName + " already exist for " + newVessel +
                                ".\nDo you want to replace?", "Confirm save as", MessageBoxButton.YesNo,
                                MessageBoxImage.Question) ==
                            MessageBoxResult.No)
                        {
                            return;
                        }

                        // Unlike SaveAsControl, this deletes only when both the vessel and the
                        // name differ, and it compares against the full FileName.
                        if (string.Compare(newVessel, currentWorkspace.VesselId, true) != 0 &&
                            string.Compare(newWorkspaceName, currentWorkspace.FileName, true) != 0)
                        {
                            appView.WorkspaceDelete(appCommands, newVessel, newWorkspaceName);
                        }

                    }
                    // Shared ship data is always off here, and the form is not reset afterwards.
                    appCommands.ProjectSaveAs(newVessel, newWorkspaceName, 
                        false);
                }
                else
                {
                    StringBuilder invalidChars = new StringBuilder();
                    foreach (char c in SpecialChars)
                    {
                        if (!Char.IsControl(c))
                            invalidChars.Append(c);
                    }

                    MessageBox.Show(
                        "Following character can't be used for vessel or workspace name:\n" +
                        invalidChars.ToString() + "\n\nWorkspace is not saved.", "Wrong input",
                        MessageBoxButton.OK, MessageBoxImage.Information);

                }
            }
            else
            {
                MessageBox.Show("Workspace or vessel can not be empty", "Wrong Input",
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
       

        /// <summary>
        /// A handled Enter key press goes no further in routing.
        /// </summary>
        private void Text_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                e.Handled = true;
            }
        }


        private void txtWorkspace_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects typed text that holds any invalid file name character.
            e.Handled = !AreAllValidChars(e.Text);
        }

        private void cmbVesselTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidChars(e.Text);
        }

        private bool _gotVesselTxtBox;

        private void cmbVesselID_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
        }

        /// <summary>
        /// Returns false at the first invalid character; an empty string returns true.
        /// </summary>
        private bool AreAllValidChars(string text)
        {
            foreach (char c in text)
            {
                if (SpecialChars.Contains(c))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// GotFocus bubbles up from child elements, so the file list may be rebuilt each time focus
        /// moves inside this control.
        /// </summary>
        private void SaveRevision_OnGotFocus(object sender, RoutedEventArgs e)
        {
            UpdateListViewFile();
        }
    }
}
