/*
 * Submits the checked file entries to storage in two passes over the list. The constructor
 * resolves the workspace and the event aggregator from ServiceContainer. In the first pass,
 * btnSubmit_Click looks up each entry's history. It offers to add an entry with no history, and to
 * check out an entry whose last record is not CheckOut. A CheckInControl dialog asks the question,
 * and its isChecked and isNo flags let later entries reuse an earlier answer. The second pass
 * reads the history again, checks in each entry whose last record is CheckOut, publishes
 * invalidation and revert messages, and then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Path = System.IO.Path;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    ///     Interaction logic for SubmitControl.xaml
    /// </summary>
    public partial class SubmitControl : UserControl
    {
        public string ItemName;
        /// <summary>
        /// Used to publish WorkspaceChanged invalidations after adds, check-outs and check-ins, and
        /// MultiUserMessage reverts.
        /// </summary>
        readonly IEventAggregator eventAggregator;

        public SubmitControl()
        {
            InitializeComponent();
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>();
            _workspace = pluginService.Workspace as PluginWorkspace;
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        }

        public DepotCommands DepotCommands = new DepotCommands();

        private PluginWorkspace _workspace { get; set; }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            txtDescription.Text = "";
            var window = Window.GetWindow(this);
            window.Close();
        }

        /// <summary>
        /// One StorageItem is reused for every entry, so its FileName and RelativePath are
        /// overwritten on each pass before any storage call.
        /// </summary>
        private async void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>();
            var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
            var workspace = pluginService.Workspace;
            var item = new StorageItem();
            var window = Window.GetWindow(this);
            var checkInControl = new CheckInControl();

            foreach (FileSubmitEntry entry in lbFilesToSubmit.Items)
            {
                if (entry.IsChecked)
                {
                    item.FileName = entry.FileName;
                    // Files ending in .nhx sit at the workspace root. Other files sit under their
                    // folder: RelativePath "proj" with Folder "\sub" gives "proj\sub" once the
                    // leading backslashes are trimmed.
                    if (item.FileName.ToString().EndsWith(".nhx")) 
                    {
                        item.RelativePath = workspace.RelativePath;
                    }
                    else if (!item.FileName.ToString().EndsWith(".nhx"))
                    {
                        item.RelativePath = Path.Combine(workspace.RelativePath, entry.Folder.TrimStart("\\".ToCharArray()));
                    }
                      

                    if (!string.IsNullOrEmpty(item.FileName))
                    {
                        // A null history means the server has no record of the item; otherwise
                        // only the last record decides what happens.
                        var hist = storageService.GetHistory(item);

                        if (hist == null)
                        {
                            // While isChecked is false, a new dialog asks about each file one at a
                            // time.
                            if (!checkInControl.isChecked)
                            {
                                checkInControl = new CheckInControl();

                                var childWindow = System.Windows.Application.Current.MainWindow;
                                checkInControl.Owner = childWindow;
                                checkInControl.txtInput.Text = item.FileName + " does not exist on server, do you want to add this?";
                                checkInControl.CheckControl.ShowDialog();

                                var result = checkInControl.DialogResult;

                                if (result == true)
                                {
                                    // The add is awaited, so the check-in pass below queries
                                    // history only after the add has finished.
                                    try
                                    {
                                        await storageService.AddItemAsync(item, txtDescription.Text);
                                        Console.WriteLine(item.FileName + " successfully added to server");

                                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.INVALIDATE, workspace));
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine(ex);
                                    }
                                }
                            }
                            
                            else if (checkInControl.isChecked && !checkInControl.isNo)
                            {
                                try
                                {
                                    await storageService.AddItemAsync(item, txtDescription.Text);
                                    Console.WriteLine(item.FileName + " successfully added to server");
                                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.INVALIDATE, workspace));
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(ex);
                                }
                            }
                        }

                        else if (hist[hist.Count - 1].HistoryType != EnumHistoryType.CheckOut)
                        {
                            if (!checkInControl.isChecked)
                            {
                                checkInControl = new CheckInControl();

                                var childWindow = System.Windows.Application.Current.MainWindow;
                                checkInControl.Owner = childWindow;
                                checkInControl.txtInput.Text = item.FileName + " is not checked out, do you want to submit this?";
                                checkInControl.CheckControl.ShowDialog();

                                var result = checkInControl.DialogResult;

                                if (result == true)
                                {
                                    CheckOutFromSubmit(item);
                                }
                            }

                            else if (checkInControl.isChecked && !checkInControl.isNo)
                            {
                                CheckOutFromSubmit(item);
                            }
                        }
                    }
                }
                checkInControl.chkAll.IsChecked = false;
            }
        
            // Second pass: the path is rebuilt with the same rule as above. Here the folder path
            // is set first and then replaced for .nhx files.
            foreach (FileSubmitEntry entry in lbFilesToSubmit.Items)
                if (entry.IsChecked)
                {
                    item.RelativePath = Path.Combine(workspace.RelativePath, entry.Folder.TrimStart("\\".ToCharArray()));
                    item.FileName = entry.FileName;

                    if (item.FileName.ToString().EndsWith(".nhx"))
                    {
                        item.RelativePath = workspace.RelativePath;
                    }

                    if (!string.IsNullOrEmpty(item.FileName))
                    {
                        var hist = storageService.GetHistory(item);

                        if (hist != null)
                        {
                            // The group sent with the revert message holds the workspace's current
                            // item, not the submitted file.
                            List<IWorkspaceItem> itemGroup = new List<IWorkspaceItem>();
                            itemGroup.Add(workspace.CurrentItem);
                            if (hist[hist.Count - 1].HistoryType == EnumHistoryType.CheckOut)
                            {
                                // CheckIn runs synchronously with the typed description, and is
                                // followed by an invalidate and then a revert message.
                                storageService.CheckIn(item, txtDescription.Text);
                                eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.INVALIDATE, workspace));

                                eventAggregator.Publish(new MultiUserMessage() { Action = EnumMultiUserAction.REVERTCHANGES, ItemGroup = itemGroup });

                                lbFilesToSubmit.SelectedItems.Clear();
                                Console.WriteLine(item.FileName + " successfully submitted");
                            }
                        }
                    }
                }
            checkInControl.chkAll.IsChecked = false;
            txtDescription.Text = "";
            // The window closes after both passes, whether or not any entry was submitted.
            window.Close();
        }

        /// <summary>
        /// Ticks or unticks every entry, which decides which entries both passes process.
        /// </summary>
        private void chkSubmit_Checked(object sender, RoutedEventArgs e)
        {
            foreach (FileSubmitEntry entry in lbFilesToSubmit.Items)
                entry.IsChecked = true;
        }

        private void chkSubmit_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (FileSubmitEntry entry in lbFilesToSubmit.Items)
                entry.IsChecked = false;
        }

        /// <summary>
        /// Errors are written to the console and not rethrown, so one failed check-out does not
        /// stop the submit loop.
        /// </summary>
        private void CheckOutFromSubmit(StorageItem item)
        {
            try
            {
                var storeService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                var workspace = (ServiceContainer.Current.Resolve<IPluginService>() as PluginService).Workspace;

                if (!string.IsNullOrEmpty(item.FileName))
                {
                    storeService.CheckOut(item);

                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.INVALIDATE, workspace));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Any edit to the description, even clearing it, enables the submit button.
        /// </summary>
        private void txtDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSubmit.IsEnabled = true;
        }
    }
}
