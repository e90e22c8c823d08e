/*
 * Backs a WPF control that lists stored revision history. Its OK button closes whichever window
 * hosts the control, and its context-menu action fetches the revision picked in lbHistory. That
 * action resolves the plugin and storage services from the shared ServiceContainer. It then builds
 * a StorageItem for either the workspace's current item or the workspace itself, loads that item's
 * history, and passes it with the selected HistoryEntry to the storage service.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Interaction logic for HistoryControl.xaml
    /// </summary>
    public partial class HistoryControl : UserControl
    {
        private FileCompareControl _fcc = new FileCompareControl();

        public HistoryControl()
        {
            InitializeComponent();
        }

        private void btnDiffOk_Click(object sender, RoutedEventArgs e)
        {
            // The control cannot close itself, so the window whose visual tree holds it is looked
            // up and closed.
            var window = Window.GetWindow(this);
            window.Close();
        }

        private void cmItemDiffRevision_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void cmItemGetRevision_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;

            if (pluginService.Workspace != null)
            {
                // With a current item, its path is joined under the workspace path, so workspace
                // "proj" and item "src" give "proj\src" on Windows; otherwise the workspace's own
                // path and file name are used.
                if (pluginService.Workspace.CurrentItem != null)
                {
                    var storageItem = new StorageItem();
                    storageItem.RelativePath = Path.Combine(pluginService.Workspace.RelativePath, pluginService.Workspace.CurrentItem.RelativePath);
                    storageItem.FileName = pluginService.Workspace.CurrentItem.FileName;
                    storageItem.History = storageService.GetHistory(storageItem);

                    if (lbHistory.SelectedItems.Count > 0)
                    {
                        // Only the first selected entry is used, and only if it is a HistoryEntry;
                        // otherwise nothing is fetched.
                        if (lbHistory.SelectedItems[0] is HistoryEntry selectedHistoryEntry)
                        {
                            // The retrieval is started without awaiting it, and the next line then
                            // logs the entry's DateTimeString.
                            storageService.GetRevisionAsync(storageItem, selectedHistoryEntry);
                            System.Console.WriteLine("Revision: " + selectedHistoryEntry.DateTimeString + " was successfully retrieved");
                        }
                    }

                }
                else
                {
                    var storageItem = new StorageItem();
                    storageItem.RelativePath = pluginService.Workspace.RelativePath;
                    storageItem.FileName = pluginService.Workspace.FileName;
                    storageItem.History = storageService.GetHistory(storageItem);

                    if (lbHistory.SelectedItems.Count > 0)
                    {
                        if (lbHistory.SelectedItems[0] is HistoryEntry selectedHistoryEntry)
                        {
                            storageService.GetRevisionAsync(storageItem, selectedHistoryEntry);
                            System.Console.WriteLine("Revision: " + selectedHistoryEntry.DateTimeString + " was successfully retrieved");
                        }
                    }

                }
            }
        }
    }
}
