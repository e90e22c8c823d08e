/*
 * Runs depot actions on the current plugin workspace: check out, compare, history, submit, revert
 * and explore. The actions are exposed as DelegateCommands, and most of their enable checks
 * require a workspace with a non-empty relative path. On each call, an action resolves the current
 * workspace and the plugin storage service from ServiceContainer, builds a StorageItem from a
 * relative path and file name, and asks storage for that item's history. The last history entry
 * decides whether the item counts as checked out. Results go out as MultiUserMessage and
 * WorkspaceChanged events, or into one of three static user controls that ShowWindow displays in a
 * modal window.
 */
using System;
using System.IO;
using System.Windows;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using System.Diagnostics;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using System.Collections.Generic;
using System.Linq;

using Path = System.IO.Path;
using System.Collections.ObjectModel;
using GALDALOR.Commons.Plugin.Container.Helpers;
using File = System.IO.File;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Storage;

namespace GALDALOR.Commons.Plugin.Container.Commands
{
    public class DepotCommands
    {
        /// <summary>
        /// Replaced with a new collection on every LaunchSubmitItem call and bound to the submit
        /// control's list, so entries from an earlier call are dropped rather than appended to.
        /// </summary>
        private ObservableCollection<FileSubmitEntry> _fsCollection;
        /// <summary>
        /// Resolved once in the constructor and used for every MultiUserMessage and
        /// WorkspaceChanged publish below.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// These controls are static, so all instances of this class share them and they are reused
        /// across calls. ShowWindow detaches each control from its window after the dialog closes,
        /// so it can be hosted again.
        /// </summary>
        private static HistoryControl _histCtrl = new();
        private static StreamCompareControl _streamCtrl = new();
        private static SubmitControl _subCtrl = new();

        /// <summary>
        /// Re-resolved on every access, so it always reflects the workspace that is current at that
        /// moment. The 'as' cast yields null when the current workspace is not a PluginWorkspace.
        /// </summary>
        private PluginWorkspace Workspace
        {
            get
            {
                return ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            }
        }

        public DelegateCommand CheckOutItemCommand { get; private set; }
        public DelegateCommand CompareItemCommand { get; private set; }
        public DelegateCommand ExploreItemCommand { get; private set; }
        public DelegateCommand HistoryItemCommand { get; private set; }
        public DelegateCommand LaunchSubmitCommand { get; private set; }
        public DelegateCommand SubmitChangesCommand { get; private set; }
        public DelegateCommand RevertItemCommand { get; private set; }
        public DelegateCommand SyncFolderCommand { get; private set; }
        public DelegateCommand SyncItemCommand { get; private set; }

        /// <summary>
        /// The constructor resolves the aggregator immediately, so ServiceContainer must already
        /// hold an IEventAggregator when this class is constructed. Each command below is paired
        /// with its action method and its Can check.
        /// </summary>
        public DepotCommands()
        {
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            SyncFolderCommand = new DelegateCommand(SyncFolder, CanSyncFolder);
            SyncItemCommand = new DelegateCommand(SyncItem, CanSyncItem);
            CheckOutItemCommand = new DelegateCommand(CheckOutItem, CanCheckOutItem);
            RevertItemCommand = new DelegateCommand(RevertItem, CanRevertItem);
            HistoryItemCommand = new DelegateCommand(HistoryItem, CanHistoryItem);
            CompareItemCommand = new DelegateCommand(CompareItem, CanCompareItem);
            ExploreItemCommand = new DelegateCommand(ExploreItem, CanExploreItem);
            LaunchSubmitCommand = new DelegateCommand(LaunchSubmitItem, CanLaunchSubmitItem);
        }

        /// <summary>
        /// Like the other Can checks that call HasValidRelativePath, this enables the command only
        /// while a workspace with a non-empty relative path is current.
        /// </summary>
        public bool CanRevertItem()
        {
            return HasValidRelativePath();
        }

        public bool CanCheckOutItem()
        {
            return HasValidRelativePath();
        }

        public bool CanCompareItem()
        {
            return HasValidRelativePath();
        }

        public bool CanExploreItem()
        {
            return HasValidRelativePath();
        }

        public bool CanHistoryItem()
        {
            return HasValidRelativePath();
        }

        public bool CanLaunchSubmitItem()
        {
            return HasValidRelativePath();
        }

        public bool CanSubmitChanges()
        {
            return HasValidRelativePath();
        }
        /// <summary>
        /// Returns false in every case, unlike the other checks, so the folder sync command never
        /// depends on the workspace state.
        /// </summary>
        public bool CanSyncFolder()
        {
            return false;
        }

        public bool CanSyncItem()
        {
            return HasValidRelativePath();
        }

        /// <summary>
        /// Checks out the selected item, or the workspace project file itself when no item is
        /// selected. A checkout happens only when storage already holds history for the target and
        /// its last history entry is not a CheckOut. A target with no history gets an information
        /// box instead.
        /// </summary>
        public void CheckOutItem()
        {
            try
            {
                // The result is cast to the concrete PluginStorageService for the storage calls
                // below; the cast yields null if the registered service is of another type.
                var pluginStorage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
               
                if (Workspace.CurrentItem != null)
                {
                    if (!string.IsNullOrEmpty(Workspace.CurrentItem.FileName))
                    {
                        string relativePath;

                        // Workspace-level items live under the workspace's relative path and all
                        // others under the vessel path. The leading backslash is trimmed because
                        // Path.Combine returns its second argument alone when that argument is
                        // rooted. For example, 'Proj' and '\Data\a' would give '\Data\a' without
                        // the trim, and 'Proj\Data\a' with it.
                        if (Workspace.CurrentItem.StorageLevel == StorageLevel.Workspace)
                        {
                            relativePath = Path.Combine(Workspace.RelativePath,
                                Workspace.CurrentItem.RelativePath.TrimStart("\\".ToCharArray()));
                        }
                        else
                        {
                            relativePath = Path.Combine(Workspace.RelativeVesselPath,
                                Workspace.CurrentItem.RelativePath.TrimStart("\\".ToCharArray()));
                        }

                        var storageItem = new StorageItem
                        {
                            RelativePath = relativePath,
                            FileName = Workspace.CurrentItem.FileName,
                        };
                       
                        // The code treats the last entry of the returned history as the item's
                        // current state; null means storage has no record of the item.
                        var latestWorkingCopy = pluginStorage.GetHistory(storageItem);
                        
                        if (latestWorkingCopy != null)
                        {
                            // The message carries the current item as a one-element group.
                            var WorkspaceItems = new List<IWorkspaceItem>();
                            WorkspaceItems.Add(Workspace.CurrentItem);

                            // If the item is already checked out, no storage call is made, but the
                            // CheckedOut message is still published so listeners see it as checked
                            // out. WorkspaceChanged is raised only when a new checkout actually
                            // happened.
                            if (latestWorkingCopy[latestWorkingCopy.Count - 1].HistoryType != EnumHistoryType.CheckOut)
                            {
                                pluginStorage.CheckOut(storageItem);
                                eventAggregator.Publish(new MultiUserMessage
                                {
                                    Action = EnumMultiUserAction.CheckedOut,
                                    ItemGroup = WorkspaceItems
                                });
                                eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Checkout, Workspace));
                            }
                            else
                            {
                                eventAggregator.Publish(new MultiUserMessage
                                {
                                    Action = EnumMultiUserAction.CheckedOut,
                                    ItemGroup = WorkspaceItems
                                });
                            }

                        }
                        else
                        {
                            MessageBox.Show("The file: " + storageItem.FileName +
                                            " has not been submitted to server, \nplease submit this before trying to check out",
                                string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
                else if (Workspace.CurrentItem == null)// project checkout
                {
                    // With no item selected, the workspace's own file is the target. No
                    // MultiUserMessage is sent in this branch, and an already checked-out file is
                    // left untouched without any notice.
                    var storageItem = new StorageItem
                    {
                        RelativePath = Workspace.RelativePath,
                        FileName = Workspace.FileName,
                    };
                    
                    var latestWorkingCopy = pluginStorage.GetHistory(storageItem);
                  
                    if (latestWorkingCopy != null)
                    {
                        
                        if (latestWorkingCopy[latestWorkingCopy.Count - 1].HistoryType != EnumHistoryType.CheckOut)
                        {
                            pluginStorage.CheckOut(storageItem);

                            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Checkout, Workspace));
                        }
                    }
                    else
                    {
                        MessageBox.Show("The file: " + storageItem.FileName +
                                        " has not been submitted to server, \nplease submit this before trying to check out",
                            string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                }

            }
            catch (Exception ex)
            {
                // Failures are only written to the console; the user is shown nothing.
                Console.WriteLine(ex);
            }
           
        }

        /// <summary>
        /// Shows a text diff between the local copy of the selected item and a server version. If
        /// the item is checked out, the local copy is compared with the history entry before the
        /// checkout. Otherwise it is compared with the latest entry. Nothing happens when no item
        /// is selected or storage has no history for it.
        /// </summary>
        public async void CompareItem()
        {
            try
            {
                var pluginStorage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;

                if (Workspace.CurrentItem != null)
                {
                    //handle vessel folder as the ShipData folder
                    if (Workspace.CurrentItem.Category == "Longitudinal Strength")
                    {
                        // Besides redirecting the comparison, this changes Workspace.CurrentItem
                        // for everything else that reads it. If several ShipData-category items
                        // are named ShipData, the last one wins; if none is, the selection stays
                        // as it was.
                        foreach (var item in Workspace.GetItemsByCategory("ShipData"))
                        {
                            if (item.Name == "ShipData")
                            {
                                Workspace.CurrentItem = item;
                            }
                        }
                    }
                    // Unlike CheckOutItem, the path here always starts from
                    // Workspace.RelativePath, whatever the item's StorageLevel.
                    var storageItem = new StorageItem
                    {
                        RelativePath = Path.Combine(Workspace.RelativePath,
                            Workspace.CurrentItem.RelativePath.TrimStart(@"\".ToCharArray())),
                        FileName = Workspace.CurrentItem.FileName,
                    };
                  
                    var history = pluginStorage.GetHistory(storageItem);
                   
                    if (history != null)
                    {
                        if (history[history.Count - 1].HistoryType == EnumHistoryType.CheckOut)//comparing to version
                        {
                            // For example, history [CheckIn, CheckOut] has Count 2, so index 0,
                            // the CheckIn, is the server version compared. A history holding only
                            // a CheckOut entry has no earlier version, so the files are reported
                            // as identical without reading any stream.
                            if (history.Count >= 2)
                            {
                                var stream = pluginStorage.GetServerStream(storageItem, history[history.Count - 2]);
                                // The using declarations dispose both readers, and with them their
                                // streams, when this block ends, after TextDiff returns.
                                using var clientStreamReader = new StreamReader(pluginStorage.GetClientInputStream(storageItem));
                                using var serverStreamReader = new StreamReader(stream);
                                _streamCtrl.TextDiff(clientStreamReader, serverStreamReader);
                            }
                            else if (history.Count <= 1)
                            {
                                MessageBox.Show("Files are identical");
                            }
                        }
                        else
                        {
                            // Not checked out: the local copy is compared with the latest stored
                            // version at index Count - 1.
                            var stream = pluginStorage.GetServerStream(storageItem, history[history.Count - 1]);
                            using var clientStreamReader = new StreamReader(pluginStorage.GetClientInputStream(storageItem));
                            using var serverStreamReader = new StreamReader(stream);
                            _streamCtrl.TextDiff(clientStreamReader, serverStreamReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex);
            }

        }

        /// <summary>
        /// Opens the local folder of the project, or of the selected item, in the shell. The base
        /// path is the storage ClientRoot joined with the workspace's relative path.
        /// </summary>
        public void ExploreItem()
        {
            //This is the project node
            string path = Path.Combine(
                (ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService).ClientRoot,
                Workspace.RelativePath);

            //If this is a vessel use full path to the vessel
            if (Workspace.Items != null && Workspace.CurrentItem != null)
            {
                // Both of these names open the ShipData folder under the project; any other
                // selected item opens its own relative path below the project folder.
                if (Workspace.CurrentItem.Name == "Longitudinal Strength" || Workspace.CurrentItem.Name == "Libraries" )
                {
                    path = Path.Combine(path, "ShipData");
                }
                else
                {
                    path = Path.Combine(path, Workspace.CurrentItem.RelativePath);
                }
            }

            try
            {
                // If no ancestor exists, Parent eventually returns null and the next access
                // throws; the catch below then logs the error.
                var directory = new DirectoryInfo(path);
                while (!directory.Exists) directory = directory.Parent;  // Try the parent folder if this folder does't exist
                // UseShellExecute lets the shell open a folder path in the file explorer. On .NET
                // Core it defaults to false, so it has to be set here.
                Process.Start(new ProcessStartInfo()
                {
                    FileName = directory.FullName,
                    UseShellExecute = true,
                    Verb = "open"
                });
            }
            catch (Exception)
            {
                LogService.Error("Can't open folder.", true, false);
            }
        }

        /// <summary>
        /// Lists the workspace file's stored versions in the shared history control and shows it
        /// modally. The list is cleared only when a workspace exists. Without one, the window still
        /// opens and shows whatever an earlier call left in the list.
        /// </summary>
        public void HistoryWorkspace()
        {
            try
            {
                var pluginStorage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                if (Workspace != null)
                {
                    _histCtrl.lbHistory.Items.Clear();
                   
                    var storageItem = new StorageItem
                    {
                        RelativePath = Workspace.RelativePath,
                        FileName = Workspace.FileName,
                    };
                  
                    var history = pluginStorage.GetHistory(storageItem);
                    if (history != null)
                    {
                        foreach (var item in history)
                        {
                            // Only CheckIn and Original entries are listed, and CheckOut entries
                            // are left out, so the list shows versions that exist on the server.
                            if (item.HistoryType == EnumHistoryType.CheckIn || item.HistoryType == EnumHistoryType.Original)
                            {
                                _histCtrl.lbHistory.Items.Add(item);
                            }

                        }

                    }                   
                }
                ShowWindow("Workspace History", _histCtrl, 400, 530, 200, 200);
            }
            catch (Exception ex)
            {
                Console.Write(ex);
            }
        }
        /// <summary>
        /// Gives the same listing as HistoryWorkspace, but for the selected item. With nothing
        /// selected, it lists the workspace file only when that file ends in .nhx. In any other
        /// case the list is not cleared, and the window shows the previous contents.
        /// </summary>
        public void HistoryItem()
        {
            try
            {
                var pluginStorage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                if (Workspace != null)
                {
                    if (Workspace.CurrentItem != null)
                    {
                        _histCtrl.lbHistory.Items.Clear();
                        var storageItem = new StorageItem
                        {
                            RelativePath = Path.Combine(Workspace.RelativePath,
                                Workspace.CurrentItem.RelativePath.TrimStart("\\".ToCharArray())),
                            FileName = Workspace.CurrentItem.FileName,

                        };
                       
                        var history = pluginStorage.GetHistory(storageItem);
                        if (history != null)
                        {
                            foreach (var item in history)
                            {
                                if (item.HistoryType == EnumHistoryType.CheckIn || item.HistoryType == EnumHistoryType.Original)
                                {
                                    _histCtrl.lbHistory.Items.Add(item);
                                }

                            }

                        }
                       
                    }
                    else if (Workspace.FileName.EndsWith(".nhx"))
                    {
                        _histCtrl.lbHistory.Items.Clear();
                       
                        var storageItem = new StorageItem
                        {
                            RelativePath = Workspace.RelativePath,
                            FileName = Workspace.FileName,
                        };
                        
                        var history = pluginStorage.GetHistory(storageItem);
                        if (history != null)
                        {
                            foreach (var item in history)
                            {
                                if (item.HistoryType == EnumHistoryType.CheckIn || item.HistoryType == EnumHistoryType.Original)
                                {
                                    _histCtrl.lbHistory.Items.Add(item);
                                }
                            }

                        }
                    }

                }
                ShowWindow("Workspace History", _histCtrl, 400, 530, 200, 200);
            }
            catch (Exception ex)
            {
                Console.Write(ex);
            }
        }

        /// <summary>
        /// Builds the submit list, starting with the workspace file and then adding one entry per
        /// workspace item. An entry is pre-checked only if its latest history entry is a CheckOut,
        /// and items with no history are listed unchecked. The list then opens in the submit
        /// window.
        /// </summary>
        public void LaunchSubmitItem()
        {
            try
            {
                var pluginStorage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                // A single StorageItem is reused for every lookup below, with its path and file
                // name overwritten for each item before GetHistory is called.
                var storageItem = new StorageItem();
                _fsCollection = new ObservableCollection<FileSubmitEntry>();
                if (Workspace != null)
                {
                    // The key for the workspace file uses the relative path with leading
                    // backslashes trimmed, while the entry's Folder keeps the untrimmed path.
                    storageItem.RelativePath = Workspace.RelativePath.TrimStart("\\".ToCharArray());
                    storageItem.FileName = Workspace.FileName;
                    var history = pluginStorage.GetHistory(storageItem);

                    if (history != null)
                    {
                        // For example, history [Original, CheckIn, CheckOut] adds the file
                        // checked, while a history ending in CheckIn adds it unchecked.
                        if (history[history.Count - 1].HistoryType == EnumHistoryType.CheckOut)
                        {
                            _fsCollection.Add(new FileSubmitEntry()
                            {
                                FileName = Workspace.FileName,
                                Name = Workspace.FileName,
                                Folder = Workspace.RelativePath,
                                IsChecked = true

                            });
                        }
                        else if (history[history.Count - 1].HistoryType != EnumHistoryType.CheckOut)
                        {
                            _fsCollection.Add(new FileSubmitEntry()
                            {
                                FileName = Workspace.FileName,
                                Name = Workspace.FileName,
                                Folder = Workspace.RelativePath,
                                IsChecked = false

                            });

                        }
                        _subCtrl.lbFilesToSubmit.ItemsSource = _fsCollection;
                    }
                    else
                    {
                        _fsCollection.Add(new FileSubmitEntry()
                        {
                            FileName = Workspace.FileName,
                            Name = Workspace.FileName,
                            Folder = Workspace.RelativePath,
                            IsChecked = false

                        });
                    }

                    _subCtrl.lbFilesToSubmit.ItemsSource = _fsCollection;
                }
                // Whether or not an item is selected, every item in Workspace.Items is added in
                // the same way, so the selection does not narrow the list.
                if (Workspace.CurrentItem != null)
                {
                    foreach (var item in Workspace.Items)
                    {
                        // As in CheckOutItem, the item path is trimmed of leading backslashes so
                        // Path.Combine keeps the workspace prefix; the entry's Folder keeps the
                        // item's own untrimmed path.
                        storageItem.RelativePath = Path.Combine(Workspace.RelativePath,
                            item.RelativePath.TrimStart("\\".ToCharArray()));
                        storageItem.FileName = item.FileName;
                        var history = pluginStorage.GetHistory(storageItem);

                        if (history != null)
                        {
                            if (history[history.Count - 1].HistoryType == EnumHistoryType.CheckOut)
                            {
                                _fsCollection.Add(new FileSubmitEntry()
                                {
                                    Name = item.Name,
                                    FileName = item.FileName,
                                    Folder = item.RelativePath,
                                    IsChecked = true
                                });
                            }
                            else if (history[history.Count - 1].HistoryType != EnumHistoryType.CheckOut)
                            {
                                _fsCollection.Add(new FileSubmitEntry()
                                {
                                    Name = item.Name,
                                    FileName = item.FileName,
                                    Folder = item.RelativePath,
                                    IsChecked = false
                                });
                            }
                        }
                        else
                        {
                            _fsCollection.Add(new FileSubmitEntry()
                            {
                                Name = item.Name,
                                FileName = item.FileName,
                                Folder = item.RelativePath,
                                IsChecked = false
                            });
                        }

                    }
                    _subCtrl.lbFilesToSubmit.ItemsSource = _fsCollection;
                }
                else if (Workspace.CurrentItem == null)
                {
                    foreach (var item in Workspace.Items)
                    {
                        storageItem.RelativePath = Path.Combine(Workspace.RelativePath,
                            item.RelativePath.TrimStart("\\".ToCharArray()));
                        storageItem.FileName = item.FileName;
                        var history = pluginStorage.GetHistory(storageItem);

                        if (history != null)
                        {
                            if (history[history.Count - 1].HistoryType == EnumHistoryType.CheckOut)
                            {
                                _fsCollection.Add(new FileSubmitEntry()
                                {
                                    Name = item.Name,
                                    FileName = item.FileName,
                                    Folder = item.RelativePath,
                                    IsChecked = true
                                });
                            }
                            else if (history[history.Count - 1].HistoryType != EnumHistoryType.CheckOut)
                            {
                                _fsCollection.Add(new FileSubmitEntry()
                                {
                                    Name = item.Name,
                                    FileName = item.FileName,
                                    Folder = item.RelativePath,
                                    IsChecked = false
                                });
                            }
                        }
                        else
                        {
                            _fsCollection.Add(new FileSubmitEntry()
                            {
                                Name = item.Name,
                                FileName = item.FileName,
                                Folder = item.RelativePath,
                                IsChecked = false
                            });
                        }

                    }
                    _subCtrl.lbFilesToSubmit.ItemsSource = _fsCollection;
                }

                // Shown modally with a height of 500 and a width of 530; the collection stays in
                // _fsCollection after the window closes.
                ShowWindow("Submit Changes", _subCtrl, 500, 530, 400, 400);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        public void SyncFolder()
        {

        }

        public void SyncItem()
        {

        }

        /// <summary>
        /// Undoes the checkout of the selected item, or of the workspace file when nothing is
        /// selected, and restores its content through RevertItemAsync. It acts only when the last
        /// history entry is a CheckOut and at least one earlier entry exists. For example,
        /// [CheckIn, CheckOut] is reverted, while a lone [CheckOut] is left as it is.
        /// </summary>
        public async void RevertItem()
        {
            try
            {
                var pluginStorage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                var storageItem = new StorageItem();
                if (Workspace.CurrentItem != null)
                {
                    storageItem.RelativePath = Path.Combine(Workspace.RelativePath,
                        Workspace.CurrentItem.RelativePath.TrimStart("\\".ToCharArray()));
                    storageItem.FileName = Workspace.CurrentItem.FileName;

                }
                else if (Workspace != null)
                {
                    storageItem.RelativePath = Workspace.RelativePath.TrimStart("\\".ToCharArray());
                    storageItem.FileName = Workspace.FileName;

                }
                var history = pluginStorage.GetHistory(storageItem);
                if (history != null)
                {
                    if (history[history.Count - 1].HistoryType == EnumHistoryType.CheckOut)
                    {
                        if (history.Count >= 2)
                        {
                            // UndoCheckOut runs first, then the revert is awaited, and
                            // WorkspaceChanged is published only after the revert completes, so
                            // listeners refresh against the restored file. Because the await sits
                            // inside the try, a failing revert is caught and written to the
                            // console instead of escaping this async void method.
                            pluginStorage.UndoCheckOut(storageItem);
                            await pluginStorage.RevertItemAsync(storageItem);
                            var item = Workspace.CurrentItem;
                            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Checkout, Workspace));
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Console.Write(ex);
            }

        }

        /// <summary>
        /// Hosts a user control in a new window centred on the main window. The numeric parameters
        /// are height, width, minimum height and minimum width, in that order. The history calls
        /// pass 400 and 530, giving a window 400 high and 530 wide.
        /// </summary>
        public void ShowWindow(string wintitle, object userctrl, int h = 400, int w = 400, int minh = 200, int minw = 200)
        {
            var w1 = new Window
            {
                Title = wintitle,
                Content = userctrl,
                Height = h,
                Width = w,
                MinHeight = minh,
                MinWidth = minw,
                ShowInTaskbar = true,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow                
            };
            // ShowDialog blocks until the window closes. Content is then cleared, so the shared
            // control no longer has this window as its parent and can become the content of the
            // next window.
            w1.ShowDialog();
            w1.Content = null;
        }

        /// <summary>
        /// Returns true only when a current PluginWorkspace exists and its RelativePath is neither
        /// null nor empty. A path made only of whitespace still counts as valid.
        /// </summary>
        private bool HasValidRelativePath()
        {
            if (Workspace == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(Workspace.RelativePath))
            {
                return false;
            }

            return true;
        }
    }
}
