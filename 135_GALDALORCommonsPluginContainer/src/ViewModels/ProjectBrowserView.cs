/*
 * Builds and maintains the project browser tree for the current workspace and handles the commands
 * issued on its nodes. The constructor resolves the workspace, storage, plugin and event services
 * from the service container and subscribes to workspace, category, cross-section, multi-user and
 * UI-update events. Those handlers rebuild RootModel in one of two ways, chosen by
 * PluginServiceConfig.UseComplexTreeNeo: a flat list for one category (RegenerateTree), or one
 * subtree per plugin category cloned from its model tree (RegenerateTreeNEO). Delete, open, copy,
 * paste and cross-section part import all act on the settable SelectedBrowserNode. Paste and
 * import share the isPasting flag and the wait cursor, which PasteCompleted resets when the paste
 * callback runs. A category change also enforces a startup licence grace period and shuts the
 * application down once that period has passed without a licence.
 */
using ActiproSoftware.Windows.Extensions;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.ModelCore.Observable;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    /// <summary>
    /// View model behind the browser tree view; its RootModel children are the top-level nodes the
    /// view shows.
    /// </summary>
    public class ProjectBrowserView : Observable
    {
        /// <summary>
        /// A category change after this much running time, with no licence marker present, starts
        /// the shutdown; a process running 2 minutes passes the check, one running 4 minutes does
        /// not.
        /// </summary>
        private static readonly TimeSpan LicenceGracePeriod = TimeSpan.FromMinutes(3);
        /// <summary>
        /// Delay after which the watchdog force-terminates the process if the orderly shutdown has
        /// not ended; it is armed when the shutdown starts and re-armed just before
        /// Application.Shutdown.
        /// </summary>
        private static readonly TimeSpan ShutdownWatchdogTimeout = TimeSpan.FromSeconds(30);
        private readonly IWorkspaceService workspaceService;
        private readonly PluginStorageService pluginStorageService;
        private readonly PluginService pluginService;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Name of the category last received through CategoryChanged, null until the first one.
        /// RegenerateTree filters items by it, ImportCsPartFile checks part types against it, and
        /// the empty-tree placeholder text includes it.
        /// </summary>
        public string currentCategory;
        /// <summary>
        /// Replaced on each LoadCheckinControl call and bound as the submit list's items source.
        /// </summary>
        private ObservableCollection<FileSubmitEntry> fsCollection;
        /// <summary>
        /// Static, so only the first shutdown request across all instances acts; later calls return
        /// at once.
        /// </summary>
        private static bool isShuttingDownDueToMissingLicence;
        /// <summary>
        /// Held in a static field so the pending timer object stays reachable and the dispatcher
        /// callback can re-arm it.
        /// </summary>
        private static Timer? shutdownWatchdog;

        public PluginService PluginService => pluginService;

        /// <summary>
        /// Resolves the services from the global ServiceContainer. The storage and plugin services
        /// are cast with as, so they are null if another implementation is registered. Event
        /// subscriptions are skipped when no aggregator is registered. The ImportCsPart command
        /// binding is registered at class level for Window.
        /// </summary>
        public ProjectBrowserView()
        {
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
            pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
                eventAggregator.Subscribe<CategoryChanged>(CategoryChanged);
                eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
                eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
                eventAggregator.Subscribe<WorkspaceChangedUIUpdate>(ProjectChangedUIUpdate);
            }

            // Starts empty; the regenerate methods fill its children.
            RootModel = new BrowserNode();

            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ImportCsPart, ImportCsPart, CanImportCsPart));

        }

        public BrowserNode RootModel { get; set; }

        /// <summary>
        /// Reads RootModel.Children on every access, so a replaced RootModel is seen on the next
        /// read.
        /// </summary>
        public IEnumerable Children
        {
            get => RootModel.Children;
        }

        /// <summary>
        /// Collects every history entry of the storage item at directory and filename into a
        /// HistoryControl list and shows it through DepotCommands. When the storage service is not
        /// a PluginStorageService, or it returns null history, the window still opens with an empty
        /// list. An exception is written to the console, and no window appears if it happens before
        /// ShowWindow.
        /// </summary>
        public static void GetWorkSpaceHistory(string directory, string filename)
        {
            try
            {
                HistoryControl hc = new HistoryControl();
                GALDALOR.Commons.Plugin.Storage.Model.StorageItem storageItem = new GALDALOR.Commons.Plugin.Storage.Model.StorageItem() { RelativePath = directory, FileName = filename };
                if (ServiceContainer.Current.Resolve<IPluginStorageService>() is PluginStorageService pluginStorageService)
                {
                    var history = pluginStorageService.GetHistory(storageItem);
                    if (history != null)
                    {
                        foreach (var historyEntry in history)
                        {
                            hc.lbHistory.Items.Add(historyEntry);
                        }

                    }
                }

                // The window opens whether or not any entries were found.
                DepotCommands GWS = new DepotCommands();
                GWS.ShowWindow("Workspace History", hc, 400, 430, 200, 200);
            }
            catch (Exception ex)
            {
                Console.Write(ex);
            }
        }

        /// <summary>
        /// Returns true while the process has run for less than LicenceGracePeriod. If the start
        /// time cannot be read, it returns true, so that failure alone does not trigger a shutdown.
        /// </summary>
        private static bool IsWithinStartupGracePeriod()
        {
            try
            {
                using var currentProcess = Process.GetCurrentProcess();
                return DateTime.Now - currentProcess.StartTime < LicenceGracePeriod;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Logs the error, then takes one of two paths. With no WPF Application, the process exits
        /// at once. Otherwise a one-shot watchdog is armed and a message box plus
        /// Application.Shutdown are queued on the UI dispatcher. If the process is still alive when
        /// the watchdog fires, Environment.FailFast ends it.
        /// </summary>
        private static void ShutdownDueToMissingLicence()
        {
            if (isShuttingDownDueToMissingLicence)
            {
                return;
            }

            // Set before any other step, so a reentrant call, for example another category change
            // while the box is open, returns at once.
            isShuttingDownDueToMissingLicence = true;
            LogService.ErrorMessage("Lic", $"Shutdown: no licence was verified within {LicenceGracePeriod.TotalMinutes:0} minutes!", false);

            var app = Application.Current;
            // Without an Application there is no dispatcher or window to show a message, so the
            // process exits directly.
            if (app == null)
            {
                Environment.Exit(504);
                return;
            }

            // Due after ShutdownWatchdogTimeout with an infinite period, so the callback runs at
            // most once unless re-armed.
            shutdownWatchdog = new Timer(_ =>
            {
                Environment.FailFast("Nauticus Hull failed to shut down after a missing licence.");
            }, null, ShutdownWatchdogTimeout, Timeout.InfiniteTimeSpan);

            // BeginInvoke queues the dialog and the shutdown on the UI thread and returns, so the
            // calling event handler finishes before the dialog opens.
            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Owned by the main window. A failure to show it is logged, and the shutdown
                    // still proceeds.
                    MessageBox.Show(
                        app.MainWindow,
                        $"No valid licence was found within {LicenceGracePeriod.TotalMinutes:0} minutes. " +
                        "Nauticus Hull will now close.",
                        "Nauticus Hull",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                catch (Exception ex)
                {
                    LogService.Error("Failed to notify the user about the missing licence.", ex, true, false);
                }

                // Restarts the watchdog with a full timeout right before Shutdown, so the shutdown
                // itself gets the whole timeout from this point.
                shutdownWatchdog?.Change(ShutdownWatchdogTimeout, Timeout.InfiniteTimeSpan);
                app.Shutdown(504);
            }));
        }

        /// <summary>
        /// Runs the licence gate first, then stores the new category; only flat mode rebuilds the
        /// tree here. The gate applies only when the main window title contains the fixed product
        /// name. When the gate trips after the grace period, the shutdown starts and the new
        /// category is not stored. Errors during the rebuild are written to the console.
        /// </summary>
        public void CategoryChanged(CategoryChanged categoryChanged)
        {
            if (Application.Current?.MainWindow?.Title.Contains("Nauticus Hull") == true)
            {
                // Only when the application properties have no "days" entry does the elapsed
                // running time matter.
                if (Application.Current?.Properties.Contains("days") != true)
                {
                    if (!IsWithinStartupGracePeriod())
                    {
                        ShutdownDueToMissingLicence();
                        return;
                    }
                }
            }

            try
            {
                currentCategory = categoryChanged.CategoryName;
                // RegenerateTreeNEO builds nodes for every plugin category at once, so a category
                // change needs no rebuild in that mode.
                if (!PluginServiceConfig.UseComplexTreeNeo)
                    RegenerateTree();
            }
            catch (Exception ex)
            {
                Console.WriteLine("ProjectBrowserView error " + ex.Message);
            }
        }

        /// <summary>
        /// Searches from the root for the node whose Object is selectedObject; null input or no
        /// match returns null.
        /// </summary>
        public IBrowserNode FindNode(object selectedObject)
        {
            return FindNode(RootModel, selectedObject);
        }

        /// <summary>
        /// Expands the node and every ancestor between it and the root; the root itself is left as
        /// it is.
        /// </summary>
        internal void ExpandParents(BrowserNode node)
        {
            if (node != null)
                ExpandParents(RootModel, node);
        }

        /// <summary>
        /// Returns true when selectedObject is parentNode or lies below it, expanding each child on
        /// the path while unwinding. Trace for root &gt; A &gt; B &gt; target: target, then B, then
        /// A are expanded; root is not, because only children are set.
        /// </summary>
        private bool ExpandParents(BrowserNode parentNode, BrowserNode selectedObject)
        {
            if (parentNode == selectedObject)
            {
                return true;
            }

            foreach (BrowserNode child in parentNode.Children)
            {
                if (ExpandParents(child as BrowserNode, selectedObject))
                {
                    if (!child.IsExpanded)
                        child.IsExpanded = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one fixed "Applicable Rules" leaf tied to workspaceItem with help context 1_2. Each
        /// call adds a new node, so repeated calls on the same parent add more than one.
        /// </summary>
        public void GetBrowserView(IBrowserNode parentNode, IWorkspaceItem workspaceItem)
        {
            BrowserNode applicableRulesNode = new BrowserNode()
            {
                Name = "Applicable Rules",
                HelpContext = "1_2",
                ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_ShipIconInBrowserWhite16.png",
                WorkspaceItem = workspaceItem
            };

            parentNode.Children.Add(applicableRulesNode);
        }

        /// <summary>
        /// Lists every workspace item in a SubmitControl, with its check box preset from storage
        /// history, and shows the control. The single StorageItem is overwritten for each item
        /// before its history lookup. With no current workspace, the window opens with an empty
        /// list. Exceptions are written to the console.
        /// </summary>
        public void LoadCheckinControl()
        {
            try
            {
                IWorkspace workspace = workspaceService.CurrentWorkspace;
                GALDALOR.Commons.Plugin.Storage.Model.StorageItem storageItem = new GALDALOR.Commons.Plugin.Storage.Model.StorageItem();
                SubmitControl sc = new SubmitControl();

                if (workspace != null)
                {
                    fsCollection = new ObservableCollection<FileSubmitEntry>();

                    foreach (var item in workspace.Items)
                    {
                        // Leading backslashes are trimmed because Path.Combine returns the second
                        // part alone when it is rooted. For example, "Proj" with "\Parts" would
                        // give "\Parts", while "Parts" gives "Proj\Parts".
                        storageItem.RelativePath = Path.Combine(workspace.RelativePath, item.RelativePath.TrimStart("\\".ToCharArray()));
                        storageItem.FileName = item.FileName;

                        //This logic sets the Submit check boxes automatically checked if the file is checkedOut
                        var history = pluginStorageService.GetHistory(storageItem);
                        // The last history entry is taken as the file's current state; a CheckOut
                        // there means the item is preselected for submit.
                        bool val = (history[history.Count - 1].HistoryType == EnumHistoryType.CheckOut);

                        FileSubmitEntry entry = new FileSubmitEntry()
                        {
                            Name = item.Name,
                            FileName = item.FileName,
                            Folder = item.RelativePath,
                            IsChecked = val
                        };

                        fsCollection.Add(entry);
                    }
                    sc.lbFilesToSubmit.ItemsSource = fsCollection;
                }
                DepotCommands depotCommand = new DepotCommands();
                depotCommand.ShowWindow("Workspace History", sc, 500, 530, 200, 200);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Deletes what the selected node stands for. The node's Object is asked first, then its
        /// WorkspaceItem, through IDeletable; their return value marks the command as handled. If
        /// neither handles it, two things can happen: the two part-list nodes with children open
        /// the multi-part delete dialog, or the workspace's current item is deleted after a Yes/No
        /// confirmation. Nothing happens without a PluginWorkspace.
        /// </summary>
        public void ProjectDelete(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(workspaceService.CurrentWorkspace is PluginWorkspace workspace))
            {
                return;
            }

            if (SelectedBrowserNode != null)
            {
                if (SelectedBrowserNode.Object is IDeletable selectedObjectIDeletable)
                {
                    // The Object gets the WorkspaceItem as context, and in the branch below the
                    // roles are swapped.
                    e.Handled = selectedObjectIDeletable.Delete(sender, SelectedBrowserNode.WorkspaceItem);
                }
                else if (SelectedBrowserNode.WorkspaceItem is IDeletable originalWorkspaceItem)
                {
                    e.Handled = originalWorkspaceItem.Delete(sender, SelectedBrowserNode.Object);
                }
            }

            if (e.Handled == false)
            {
                // These two container nodes, matched by name, delete their children through the
                // selection dialog rather than deleting the current item.
                if (SelectedBrowserNode.Name == "Section scantlings" || SelectedBrowserNode.Name == "Transverse Bulkheads")
                    if (SelectedBrowserNode.Children.Count > 0)
                    {
                        DeletePartDialogue();
                        e.Handled = true;
                        return;
                    }

                if (workspace.CurrentItem != null)
                {
                    if (MessageBox.Show(String.Format("Do you really want to delete {0}? \nThis operation cannot be undone.", workspace.CurrentItem.Name), "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // Data-flow updates stay suspended while the item is removed and the
                        // change events are published.
                        using (new SuspendDataFlowServiceScope(false))
                        {
                            workspace.DeleteCurrentItem();
                            e.Handled = true;
                            Console.WriteLine("Project Delete");

                            // The dirty-workspace change is published first, so subscribers, this
                            // view's own handler included, refresh before the selection is reset
                            // and an empty selection is announced.
                            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspace) { ChangeInfo = ChangeIncidents.WorkspaceIsDirty });
                            workspace.SelectionContext.Reset();
                            eventAggregator.Publish(new SelectionChanged { Item = workspace.CurrentItem, Sender = this, Selected = null });
                        }
                        // The undo/redo history is cleared after every confirmed delete, matching
                        // the message that it cannot be undone.
                        ServiceContainer.Current.Resolve<IUndoRedoService>().Clear();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Decides whether delete is offered, in the same order ProjectDelete acts. A node whose
        /// Object and WorkspaceItem are the same reference is refused when that reference is null
        /// or the category is ShipData. Otherwise IDeletable on Object, then on WorkspaceItem,
        /// answers. Only when neither implements it do the two part-list nodes with children return
        /// true. No selection returns false.
        /// </summary>
        public bool CanProjectDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            if (SelectedBrowserNode != null)
            {
                if (SelectedBrowserNode.WorkspaceItem == SelectedBrowserNode.Object)
                {
                    if (SelectedBrowserNode.WorkspaceItem == null)
                    {
                        return false;
                    }

                    //otherwise Checkin and TolerancePalette gives buggy behaviour
                    if (SelectedBrowserNode.Category == "ShipData")
                    {
                        return false;
                    }
                }
                if (SelectedBrowserNode.Object is IDeletable selectedObjectIDeletable)
                {
                    return selectedObjectIDeletable.CanDelete(sender, SelectedBrowserNode.WorkspaceItem);
                }
                else if (SelectedBrowserNode.WorkspaceItem is IDeletable originalWorkspaceItem)
                {
                    return originalWorkspaceItem.CanDelete(sender, SelectedBrowserNode.Object);
                }

                if (SelectedBrowserNode.Name == "Section scantlings" || SelectedBrowserNode.Name == "Transverse Bulkheads")
                    if (SelectedBrowserNode.Children.Count > 0)
                        return true;
            }
            return false;
        }
        /// <summary>
        /// Every command handler here reads it, and RegenerateTreeNEO uses its value from before
        /// the rebuild to reselect the same object afterwards.
        /// </summary>
        public BrowserNode SelectedBrowserNode { get; set; }


        /// <summary>
        /// False when nothing is selected or the selected node's Object is not IOpenable.
        /// </summary>
        public bool CanOpen()
        {
            return ((SelectedBrowserNode?.Object as IOpenable)?.CanOpen() ?? false);
        }

        /// <summary>
        /// Does nothing for no selection or a non-IOpenable object.
        /// </summary>
        public void Open()
        {
            (SelectedBrowserNode?.Object as IOpenable)?.Open();
        }

        /// <summary>
        /// False when nothing is selected or the Object is not ICopyPasteable.
        /// </summary>
        public bool CanCopy()
        {
            return ((SelectedBrowserNode?.Object as ICopyPasteable)?.CanCopy() ?? false);
        }

        /// <summary>
        /// Does nothing for no selection or a non-ICopyPasteable object.
        /// </summary>
        public void Copy()
        {
            (SelectedBrowserNode?.Object as ICopyPasteable)?.Copy();
        }

        /// <summary>
        /// Requires the common gate, then one of two routes. A selected ICopyPasteable decides for
        /// itself. For other nodes, the node must name a paste type and the clipboard must hold
        /// text. The first ICanPaste component of the node's PluginCategory then validates that
        /// text; when there is none, the answer is true. Any exception gives false.
        /// </summary>
        public bool CanPaste()
        {
            try
            {
                if (!CanPasteCommonCheck())
                {
                    return false;
                }
            
                if (SelectedBrowserNode != null)
                {
                    if (SelectedBrowserNode.Object is ICopyPasteable valuecp)
                    {
                        return valuecp.CanPaste();
                    }
                    else
                    {
                        string clipboardText = System.Windows.Clipboard.GetText();
                        if (!String.IsNullOrEmpty(SelectedBrowserNode.PasteFullTypeName) && !String.IsNullOrEmpty(clipboardText))
                        {
                            // Null when the Object is not a PluginCategory or none of its
                            // components implements ICanPaste.
                            ICanPaste valueCPaste = (SelectedBrowserNode.Object as PluginCategory)?.ComponentTypes.Select(c => c.Component).Where(p => p is ICanPaste).FirstOrDefault() as ICanPaste;
                            return valueCPaste?.CanPaste(clipboardText) ?? true;
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same decision as CanPaste, except that a copy-pasteable object answers through
        /// CanPasteUsingHotkey.
        /// </summary>
        public bool CanPasteUsingHotkey()
        {
            if (!CanPasteCommonCheck())
            {
                return false;
            }

            if (SelectedBrowserNode != null)
            {
                if (SelectedBrowserNode.Object is ICopyPasteable valuecp)
                {
                    return valuecp.CanPasteUsingHotkey();
                }
                else
                {
                    string clipboardText = System.Windows.Clipboard.GetText();
                    if (!String.IsNullOrEmpty(SelectedBrowserNode.PasteFullTypeName) && !String.IsNullOrEmpty(clipboardText))
                    {
                        ICanPaste valueCPaste = (SelectedBrowserNode.Object as PluginCategory)?.ComponentTypes.Select(c => c.Component).Where(p => p is ICanPaste).FirstOrDefault() as ICanPaste;
                        return (valueCPaste == null || valueCPaste.CanPaste(clipboardText));
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True from the start of a paste or import until PasteCompleted's finally block, or until
        /// Paste finds no type to paste. CanPasteCommonCheck reads it so that a second paste cannot
        /// start while the callback of the first is still pending.
        /// </summary>
        private bool isPasting = false;

        /// <summary>
        /// Shared gate for paste and import: no paste running, a current PluginWorkspace instance
        /// exists, and it is not loading a model.
        /// </summary>
        private bool CanPasteCommonCheck()
        {
            PluginWorkspace val = PluginWorkspace.CurrentInstance();
            return !isPasting && val != null && !val.IsLoadingModel;
        }

        /// <summary>
        /// Starts a paste into the selected node, setting the flag and the wait cursor before
        /// dispatch. An ICopyPasteable object pastes itself through DoPaste. Otherwise the node's
        /// paste assembly and type name are resolved to a Type, and a new concept of it is pasted
        /// through DoPasteType. Clearing the flag and cursor is otherwise left to PasteCompleted.
        /// </summary>
        public void Paste() 
        {
            if (!CanPasteCommonCheck())
            {
                return;
            }

            //Prevent pasting a new component until the previous one is done
            isPasting = true;
 
            //Show wait cursor
            Mouse.OverrideCursor = Cursors.Wait;

            if (SelectedBrowserNode != null)
            {
                if (SelectedBrowserNode.Object is ICopyPasteable valuecp)
                {
                    DoPaste(valuecp);
                }
                else
                {
                    // Null when the assembly or type cannot be resolved, in which case only the
                    // flag is cleared here.
                    Type tobepasted = AssemblyHelper.GetComponentTypeFromAssembly(SelectedBrowserNode.PasteAssemblyName, SelectedBrowserNode.PasteFullTypeName);
                    if (tobepasted != null)
                    {
                        DoPasteType(tobepasted);
                    }
                    else
                    {
                        isPasting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Callback handed to the paste calls, given the object being pasted; the cursor is
        /// restored first. A Completed paste whose OnPasteCompleted returns true is selected, reset
        /// to NotPasting and announced with WorkspaceChanged. A Completed paste rejected by
        /// OnPasteCompleted, or a paste with any other status, is deleted from the workspace.
        /// Without a PluginWorkspace or with a null argument, only the cursor and flag change.
        /// </summary>
        private void PasteCompleted(ICopyPasteable toPaste)
        {
            //Reset cursor to normal
            Mouse.OverrideCursor = null;

            PluginWorkspace workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            try
            {
                if (workspace != null && toPaste != null && toPaste.PasteStatus == EnumPasteStatus.Completed)
                {
                    if (toPaste.OnPasteCompleted())
                    {
                        (toPaste as CompositeConcept)?.SetObjectAsSelected();
                        toPaste.PasteStatus = EnumPasteStatus.NotPasting;
                        eventAggregator.Publish<WorkspaceChanged>(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspaceService.CurrentWorkspace));
                    }
                    else
                    {
                        // The rejected or cancelled item is removed inside the same kind of
                        // InitializationScope that wraps the paste in DoPaste.
                        using (new InitializationScope(false, false))
                        {
                            workspace.DeleteItem(toPaste as IWorkspaceItem);
                        }
                    }
                }
                else if (workspace != null && toPaste != null) //Paste was cancelled
                {
                    using (new InitializationScope(false, false))
                    {
                        workspace.DeleteItem(toPaste as IWorkspaceItem);
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error(e);
            }
            finally
            {
                // Cleared in finally, so an exception from the selection, event or delete still
                // unblocks the next paste.
                isPasting = false;
            }
        }

        /// <summary>
        /// Pastes an existing ICopyPasteable after resetting its status to NotPasting. A concept
        /// category is not pasted itself; a new instance of its runtime type is created and pasted
        /// through DoPasteType. Other objects paste themselves into the current workspace with no
        /// target concept. In finally, whatever the outcome, the undo/redo history is cleared and a
        /// DataFlowService update named Geometry is begun.
        /// </summary>
        private void DoPaste(ICopyPasteable icp)
        {
            PasteCompleted pasteCompleted = PasteCompleted;
            icp.PasteStatus = EnumPasteStatus.NotPasting;
            try
            {
                using (new InitializationScope(false,false))
                {
                    if (icp is IConceptCategory conceptCategory)
                    {
                        Type tobepasted = conceptCategory.GetType();
                        DoPasteType(tobepasted);
                    }
                    else
                    {
                        // PasteCompleted is passed as the callback that ends the paste.
                        icp.Paste(workspaceService.CurrentWorkspace, null, pasteCompleted);
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error(e);
            }
            finally
            {
                ServiceContainer.Current.Resolve<IUndoRedoService>().Clear();
                Commons.DataFlow.DataFlowService.Service.BeginUpdate("Geometry");
            }
        }

        /// <summary>
        /// Creates a new concept of the given type under the current workspace, cast to
        /// CompositeConcept. When the concept supports a local cache, it is marked
        /// UnloadedRemoveCache. If the concept is ICopyPasteable, it is marked WorkItemCreated and
        /// pasted. The import paths pass their XML text, which routes it through PasteFromSource
        /// instead.
        /// </summary>
        private void DoPasteType(Type type, string sourceXmlTxt = null)
        {
            PasteCompleted pasteCompleted = PasteCompleted;

            // The final false argument is passed unchanged to CreateConcept.
            Concept val = workspaceService.CreateConcept(type, (CompositeConcept)workspaceService.CurrentWorkspace, null, false);

            if (val is ISupportLocalCache supportLocalCache)
                supportLocalCache.EnumCacheState = EnumCacheState.UnloadedRemoveCache;

            if (!(val is ICopyPasteable copyPasteable))
            {
                return;
            }
            // Marks the new concept as mid-paste; RegenerateTreeNEO hides concept categories in
            // any status other than NotPasting.
            copyPasteable.PasteStatus = EnumPasteStatus.WorkItemCreated;

            if (sourceXmlTxt != null)
            {
                copyPasteable.PasteFromSource(workspaceService.CurrentWorkspace, val, pasteCompleted, sourceXmlTxt);
                return;
            }

            copyPasteable.Paste(workspaceService.CurrentWorkspace, val, pasteCompleted);
        }

      


        /// <summary>
        /// Import is enabled only with an open workspace and a selected node in the CrossSections
        /// or TransverseBulkheads category.
        /// </summary>
        public void CanImportCsPart(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (workspaceService?.CurrentWorkspace != null &&
                SelectedBrowserNode != null &&
                (SelectedBrowserNode.Category == "CrossSections" ||
                SelectedBrowserNode.Category == "TransverseBulkheads"));

        }


        /// <summary>
        /// If parameter is string with CSV-XML content then the cross-section is created from that, otherwise
        /// shows file chooser dialog.
        /// </summary>
        public void ImportCsPart(object sender, ExecutedRoutedEventArgs e)
        {
            // String parameters are split by length. Text of 260 characters or more is treated as
            // part XML, shorter text is tried as a file path. So a 300-character XML text goes to
            // ImportCsPartXml, and "parts\a.cspart" goes to ImportCsPartFile if that file exists.
            if (e.Parameter is string cspartTxt && cspartTxt.Length >= 260)
            {
                ImportCsPartXml(cspartTxt);
                return;
            }

            if (e.Parameter is string file && File.Exists(file))
            {
                ImportCsPartFile(file);
                return;
            }

            // Without a usable parameter, a file dialog opens in the category's part folder under
            // the client root and workspace path.
            var initialDirectory = Path.Combine(pluginStorageService.ClientRoot, workspaceService.CurrentWorkspace.RelativePath);
            if (SelectedBrowserNode.Category == "CrossSections")
            {
                initialDirectory = Path.Combine(initialDirectory, "CrossSectionParts");
            }
            else if (SelectedBrowserNode.Category == "TransverseBulkheads")
            {
                initialDirectory = Path.Combine(initialDirectory, "TransverseBulkheadParts");
            }

            // A missing part folder leaves the dialog without an initial folder.
            if (!Directory.Exists(initialDirectory))
                initialDirectory = string.Empty;

            OpenFileDialog dlg = new OpenFileDialog
            {
                InitialDirectory = initialDirectory,
                Multiselect = true,
                DefaultExt = "*.cspart",
                Filter = "Model Files (*.cspart)|*.cspart",
                ValidateNames = true,
                AddExtension = true,
                FilterIndex = 0
            };

            if (dlg.ShowDialog(Application.Current.MainWindow) == true)
            {
                // Several files may be chosen; each is passed to ImportCsPartFile in the order the
                // dialog returns them.
                foreach (string fileName in dlg.FileNames)
                {
                    ImportCsPartFile(fileName);
                }
            }
        }

        /// <summary>
        /// Resolves the component type named in the XML and pastes a new instance from that text.
        /// Unlike ImportCsPartFile, it does not compare the type with currentCategory. Failures are
        /// logged as an import error, and the cursor is restored after the try block in both
        /// outcomes.
        /// </summary>
        private void ImportCsPartXml(string cspartTxt)
        {
            if (!CanPasteCommonCheck())
            {
                return;
            }

            //Show wait cursor
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                var tobepasted = AssemblyHelper.GetComponentTypeFromXml(cspartTxt);
                if (tobepasted != null)
                {
                    // Set only once a type is found, so XML without a known type does not block
                    // later pastes.
                    isPasting = true;
                    DoPasteType(tobepasted, cspartTxt);
                }
            }
            catch (Exception e)
            {
                LogService.ErrorMessage("Import", "Fail to import model part.", e);
            }

            //Reset cursor to normal
            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Reads the file, resolves the component type from its XML and pastes a new instance from
        /// the text. A TransverseBulkheadPart needs the TransverseBulkheads category active, and a
        /// CrossSectionPart needs the CrossSections category. Otherwise the user is told which view
        /// to activate and nothing is pasted. The cursor is restored in finally, also on those
        /// early returns.
        /// </summary>
        private void ImportCsPartFile(string file)
        {
            if (!CanPasteCommonCheck())
            {
                return;
            }

            //Show wait cursor
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                var cspartTxt = FileHelper.OpenTextFile(file);
                var tobepasted = AssemblyHelper.GetComponentTypeFromXml(cspartTxt);
                if (tobepasted != null)
                {
                    // Compared by the type's simple name, so types with other names pass without a
                    // category check.
                    if (tobepasted.Name == "TransverseBulkheadPart" && currentCategory != "TransverseBulkheads")
                    {
                        LogService.ErrorMessage("Import", "Please activate 'Transverse bulkheads' in 'Browse' view to import bulkhead file '" + file + "'.", true);
                        return;
                    }
                    if (tobepasted.Name == "CrossSectionPart" && currentCategory != "CrossSections")
                    {
                        LogService.ErrorMessage("Import", "Please activate 'Section scantling' in 'Browse' view to import scantling file '" + file + "'.", true);
                        return;
                    }
                    // Set only after the type is accepted, so an unreadable file or a rejected
                    // part does not block later pastes.
                    isPasting = true;
                    DoPasteType(tobepasted, cspartTxt);
                }
            }
            catch (Exception e)
            {
                LogService.ErrorMessage("Import", "Fail to import " + file, e);
            }
            finally
            {
                //Reset cursor to normal
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Update the tree structures
        /// </summary>              
        public void RegenerateTree()
        {

            // Flat mode. The root is cleared, then filled with a node for the workspace file, one
            // node per workspace item of currentCategory, and one per concept category child of
            // currentCategory. Without a PluginWorkspace the tree is simply emptied, with no
            // placeholder.
            if (!(workspaceService.CurrentWorkspace is PluginWorkspace workspace))
            {
                ResetChildren();
                return;
            }

            RootModel.Children.Clear();

            //load the project rules at top of browser
            if (workspace.FileName != null)
            {
                // Only a workspace that has a file name gets this top node.
                GALDALOR.Commons.Plugin.Storage.Model.StorageItem storageItem = new GALDALOR.Commons.Plugin.Storage.Model.StorageItem() { RelativePath = workspace.RelativePath, FileName = workspace.FileName };

                var history = pluginStorageService.GetHistory(storageItem);

                var imageUri = @"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/nhx32.png";
                // The workspace is the node's Object but not its WorkspaceItem, so
                // CanProjectDelete enables delete only if the workspace itself implements
                // IDeletable.
                BrowserNode i = CreateBrowserNode(workspace.FileName, workspace, imageUri, null, history);
                i.IsExpanded = false;
                RootModel.Children.Add(i);
            }

            foreach (IWorkspaceItem item in workspace.Items)
            {
                // Concept categories are skipped here and added by the loop over
                // workspace.Children; items of other categories are left out.
                if (item is IConceptCategory || item.Category != currentCategory)
                    continue;

                GALDALOR.Commons.Plugin.Storage.Model.StorageItem storageItem = new GALDALOR.Commons.Plugin.Storage.Model.StorageItem() { RelativePath = Path.Combine(workspace.RelativePath, item.RelativePath.TrimStart("\\".ToCharArray())), FileName = item.FileName };

                var history = pluginStorageService.GetHistory(storageItem);

                BrowserNode i = CreateBrowserNode(item.FileName, item, item.ImageUri, item, history);
                i.IsExpanded = false;
                // An item without a ModelFacade gets no node, although its history was already
                // read.
                if (item.ModelFacade != null)
                {
                    item.ModelFacade.GetBrowserView(i, item);
                    RootModel.Children.Add(i);
                }
            }

            foreach (var cpItem in workspace.Children.OfType<IConceptCategory>())
            {
                // Concept categories of other categories are skipped, as in the loop above.
                if (cpItem.Category != currentCategory)
                    continue;
                GALDALOR.Commons.Plugin.Storage.Model.StorageItem storageItem = new GALDALOR.Commons.Plugin.Storage.Model.StorageItem() { RelativePath = Path.Combine(workspace.RelativePath, cpItem.RelativePath.TrimStart("\\".ToCharArray())), FileName = cpItem.FileName };

                var history = pluginStorageService.GetHistory(storageItem);

                BrowserNode i = CreateBrowserNode(cpItem.FileName, cpItem, cpItem.ImageUri, cpItem, history);
                i.IsExpanded = false;
                // The concept category fills its own node's children.
                cpItem.GetBrowserView(i);
                RootModel.Children.Add(i);
            }

            //Display empty categories as well.
            if (RootModel.Children.Count <= 0)
            {
                // The placeholder text includes the category, for example "No Geometry items"
                // followed by a line break and "to display!".
                BrowserNode emptyCategoryNode = new BrowserNode() { Name = "No " + currentCategory + " items\nto display!", Object = null, WorkspaceItem = null };
                RootModel.Children.Add(emptyCategoryNode);
            }
        }


        /// <summary>
        /// NEO mode. RootModel is rebuilt with one subtree per plugin category, cloned from that
        /// category's ModelTree. Each subtree's items container is filled with the workspace items
        /// and concept categories of that category. A category whose cloned root shares its name
        /// with a node already added is merged into that node. Cross-section and bulkhead parts are
        /// ordered by frame, and analyses by help context. Afterwards the previous selection and
        /// the TransverseBulkheads enabled state are restored. An exception ends the rebuild
        /// part-way and is written to the console.
        /// </summary>
        public void RegenerateTreeNEO()
        {
            try
            {
                // Captured before the clear, because the old nodes are discarded and the selection
                // is later found again by its Object.
                BrowserNode activeNode = SelectedBrowserNode;

                if (!(workspaceService.CurrentWorkspace is PluginWorkspace workspace))
                {
                    ResetChildren();
                    return;
                }

                // The enabled state is remembered because the rebuilt node is a fresh clone and
                // would lose a state set through ProjectChangedUIUpdate.
                var transvBulkhbrowserNode = RootModel?.Children.OfType<BrowserNode>().FirstOrDefault(c => c.Category == "TransverseBulkheads");
                var wasTransvBulkhEnabled = transvBulkhbrowserNode?.IsEnabled;

                RootModel.Children.Clear();

                // MultiCategory entries get no subtree of their own; they are looked up later to
                // give merged containers their real category.
                var multicatagories = pluginService.Categories.Where(p => p.Name == "MultiCategory");

                foreach (PluginCategory currPlugCat in pluginService.Categories)
                {
                    if (currPlugCat.Name == "MultiCategory")
                        continue;

                    //Make sure we have one browsernode corresponding to one plugincategory.
                    var currCat = currPlugCat.Category;

                    //Find items matching the current category.
                    IEnumerable<IWorkspaceItem> items = workspace.Items.Where(wItem => wItem.Category == currCat);
                    
                    // Cloned, so the plugin's template tree keeps its shape while the copy gets
                    // items and properties.
                    BrowserNode categoryNode = CloneModelTree(currPlugCat.ModelTree);
                    categoryNode.Category = currPlugCat.Category;

                    //If category was created from multicat(s) and we have any components
                    bool isFladdedAway = false;
                    // A root child with the same name means this category shares a subtree with
                    // one processed earlier.
                    IBrowserNode existingNode = RootModel.Children.FirstOrDefault(P => P.Name == categoryNode.Name);
                    if (existingNode != null)
                    {
                        // Merging happens only when the template has children and the category has
                        // items. Each template child whose name is found nowhere in the tree is
                        // cloned under the existing node, which also keeps the template root from
                        // being added again. categoryNode ends as the last child handled.
                        // Otherwise the existing node is reused as it is.
                        if (categoryNode.Children.Count > 0 && items.Any())
                        {
                            foreach (var child in categoryNode.Children)
                            {
                                //    support for merging multicat nodes with same DoctorGeneratedName
                                IBrowserNode mcChild = FindNode(RootModel, child.Name);
                                if (mcChild == null)
                                {
                                    var newChild = CloneModelTree(child as BrowserNode);
                                    existingNode.Children.Add(newChild);
                                    mcChild = newChild;
                                    isFladdedAway = true;
                                }
                                // Merged children without an icon get a default bullet image.
                                if (string.IsNullOrWhiteSpace((mcChild as BrowserNode).ImageUri))
                                {
                                    (mcChild as BrowserNode).ImageUri = "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet.png";
                                }
                                categoryNode = mcChild as BrowserNode;
                            }
                        }
                        else
                            categoryNode = existingNode as BrowserNode;
                    }


                    //If we have cache available then we want to setup the top node as such!
                    // - Find containernode
                    // - Insert multicat node to istobe, etc..
                    var itemsContainer = GetItemsContainer(categoryNode);

                    // Two cases. For a merged category, the container keeps its children; Category
                    // and Object come from the first MultiCategory whose Category text contains
                    // this node's Category as a substring, and the category is skipped when none
                    // does. A new category's container is emptied and set up as an expanded,
                    // checked-in, latest storage node of this category.
                    if (existingNode != null)
                    {
                        if (!ReferenceEquals(categoryNode, itemsContainer))
                        {
                            LogService.Error("Common ModelTree in HullPluginComponents.xml are only implemented where IsItemsContainer=true");
                        }
                        //Yeah, we got to set this because we might expect the real category option which defines what the category is actually about.
                        var realCategory = multicatagories.Where(p => p.Category.Contains(categoryNode.Category)).FirstOrDefault();
                        if (realCategory == null)
                            continue;

                        itemsContainer.Category = realCategory.Category;
                        itemsContainer.Object = realCategory;
                    }
                    else
                    {
                        // A previous rebuild's items are removed before this category's items are
                        // added.
                        itemsContainer.Children.Clear();
                        itemsContainer.Category = currPlugCat.Category;
                        itemsContainer.Object = currPlugCat;
                        itemsContainer.WorkspaceItem = null;
                        if (string.IsNullOrWhiteSpace(itemsContainer.ImageUri))
                        {
                            itemsContainer.ImageUri = currPlugCat.ImageUri;
                        }
                        itemsContainer.IsStorageItem = true;
                        itemsContainer.IsCheckOut = false;
                        itemsContainer.IsLatest = true;
                        itemsContainer.IsExpanded = true;
                    }

                    BrowserNode categorizedNode = categoryNode;


                    /*
                     * Special handling of particular categories
                     */

                    //Ugly special at start-up
                    if (itemsContainer.Name == "Resources")
                    {
                        // The Resources container gets a placeholder item in the Geometry category
                        // as both WorkspaceItem and Object.
                        var dw = new DummyWorkspaceItem { Name = "Resources", Category = "Geometry" };
                        itemsContainer.WorkspaceItem = dw;
                        itemsContainer.Object = dw;
                    }

                    //When using shared shipdata the CompAndLoads concept is not in workspace, is shared.
                    if (workspace.UseSharedShipDataAndLibraries && itemsContainer.Category == "CompartmentsAndLoads")
                    {
                        // With shared ship data, the compartments concept is taken from
                        // workspace.Children by its ScriptableName and builds its own nodes under
                        // the container.
                        itemsContainer.WorkspaceItem = (object)workspace.Children.FirstOrDefault(p => p.ScriptableName == "CompAndLoads") as IWorkspaceItem;
                        (itemsContainer.WorkspaceItem as IConceptCategory)?.GetBrowserView(itemsContainer);
                    }

                    // The Depot subtree's content is hidden unless the display option is on.
                    if (itemsContainer.Name == "Depot" && itemsContainer.Category == "ShipData" && !DisplayOptions.ShowDepotInTree)
                    {
                        categoryNode.Children.Clear();
                    }

                    // Added once; merged categories are already in the tree through the existing
                    // node.
                    if (!RootModel.Children.Contains(categoryNode) && !isFladdedAway)
                    {
                        RootModel.Children.Add(categoryNode);

                    }

                    // Concept categories among the items are skipped here and come from
                    // workspace.Children in the next loop.
                    foreach (IWorkspaceItem item in items)
                    {
                        if (item is IConceptCategory)
                            continue;

                        GALDALOR.Commons.Plugin.Storage.Model.StorageItem storageItem = new GALDALOR.Commons.Plugin.Storage.Model.StorageItem() { RelativePath = Path.Combine(workspace.RelativePath, item.RelativePath.TrimStart("\\".ToCharArray())), FileName = item.FileName };

                        var history = pluginStorageService.GetHistory(storageItem);

                        BrowserNode i = CreateBrowserNode(item.Name, item, item.ImageUri, item, history);
                        // Each item node carries the plugin category, which CanImportCsPart and
                        // FindParentWithCategory read.
                        i.Category = currPlugCat.Category;
                        i.IsExpanded = true;

                        // Outside a browser-root category, the facade fills the item's own node;
                        // under a browser root, it fills the category node. categorizedNode keeps
                        // the last choice across iterations.
                        if (!categoryNode.IsBrowserRoot)
                        {
                            categorizedNode = i;
                        }

                        // As in the flat tree, an item without a ModelFacade gets no node.
                        if (item.ModelFacade != null)
                        {
                            item.ModelFacade.GetBrowserView(categorizedNode, item);
                            itemsContainer.Children.Add(i);
                        }
                    }

                    // Cross-section and bulkhead nodes grouped by frame position in whole
                    // millimetres, for re-adding in frame order.
                    Dictionary<int, List<BrowserNode>> nodesByFrame = new Dictionary<int, List<BrowserNode>>();

                    IEnumerable<IConceptCategory> enumerable = workspace.Children.OfType<IConceptCategory>().Where(wItem => wItem.Category == currCat);

                    BrowserNode fladdNode = null;
                    foreach (IConceptCategory cpItem in enumerable)
                    {
                        ICopyPasteable copyPasteableitem = cpItem as ICopyPasteable;
                        //Don't show type info or empty types paste scenario...
                        if (copyPasteableitem != null && copyPasteableitem.PasteStatus != EnumPasteStatus.NotPasting)
                        {
                            continue;
                        }

                        var basePath = Path.Combine(workspace.RelativePath, cpItem.RelativePath.TrimStart("\\".ToCharArray()));
                        // Vessel-level items are stored under the vessel path rather than the
                        // workspace path.
                        if (cpItem.StorageLevel == StorageLevel.Vessel)
                        {
                            basePath = Path.Combine(workspace.RelativeVesselPath, cpItem.RelativePath.TrimStart("\\".ToCharArray()));
                        }
                        GALDALOR.Commons.Plugin.Storage.Model.StorageItem storageItem = new GALDALOR.Commons.Plugin.Storage.Model.StorageItem() { RelativePath = basePath, FileName = cpItem.FileName };

                        var history = pluginStorageService.GetHistory(storageItem);

                        //Always need an icon for view to work, no NPE plz ;)
                        cpItem.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Report32.png";

                        BrowserNode i = CreateBrowserNode(cpItem.FileName, cpItem, cpItem.ImageUri, cpItem, history);
                        i.Category = currPlugCat.Category;
                        // Only the node of the workspace's current item starts expanded.
                        i.IsExpanded = i.WorkspaceItem == workspace.CurrentItem;
                        // Several categories are filtered before a node is placed. ShipData nodes
                        // appear only with the depot option on. LongitudinalStrength, Libraries
                        // and Scantlings nodes are not placed in the container here, although
                        // their GetBrowserView still runs below. Geometry parts under
                        // GeometryParts are grouped under one "3D geometry" node, created on first
                        // use.
                        if (cpItem.Category != "ShipData" || DisplayOptions.ShowDepotInTree)
                        {
                            if (cpItem.Category != "LongitudinalStrength" && cpItem.Category != "Libraries")
                            {
                                if (cpItem.Category == "Geometry" && cpItem.RelativePath == "GeometryParts")
                                {
                                    if (fladdNode == null)
                                    {
                                        // The group node points at the first geometry part as
                                        // Object and WorkspaceItem and has no history.
                                        fladdNode = CreateBrowserNode("3D geometry", cpItem,
                                            "pack://application:,,,/GALDALOR.Nauticus.ShipDataPlugin;component/ResourceFolder/Category/bullet32.png", cpItem, null);
                                        fladdNode.IsExpanded = true;
                                        fladdNode.HelpContext = "8_2";
                                        itemsContainer.Children.Add(fladdNode);
                                    }
                                    i.HelpContext = "8_2_1";
                                    fladdNode.Children.Add(i);
                                }
                                else if (cpItem.Category != "Scantlings")
                                {
                                    itemsContainer.Children.Add(i);
                                }
                            }
                        }

                        if (!categoryNode.IsBrowserRoot)
                        {
                            categorizedNode = i;
                        }

                        // Runs for every concept category, including those not placed in the tree
                        // above.
                        cpItem.GetBrowserView(categorizedNode);

                        //Support sorting bulkheads and sections differently than the natural way. BulkheadName is originally a property only needed by this frame handling. So when we import files from older versions we need to populate it in order to make sorting work before regenerating the tree.
                        if (cpItem.Category == "CrossSections" || cpItem.Category == "TransverseBulkheads")
                        {
                            // The frame text comes from the node's tooltip. Parts whose frame
                            // cannot be read stay where they were added, ahead of the sorted ones.
                            if (cpItem is ICrossSectionPart csp && csp.FrameFromTooltip(i.ToolTip, out var s))
                            {
                                LengthParameter fp = new LengthParameter();
                                fp.Expression = s;

                                // Truncated to whole millimetres for the key: 12345.6 mm becomes
                                // key 12345, and parts with the same key share one list.
                                int myFrame = (int)fp.ValueInMillimeter;

                                if (!nodesByFrame.ContainsKey(myFrame))
                                {
                                    List<BrowserNode> list = new List<BrowserNode>();
                                    list.Add(i);
                                    nodesByFrame.Add(myFrame, list);
                                }
                                else
                                {
                                    nodesByFrame[myFrame].Add(i);
                                }
                                //Remove it then we're gonna re-add it
                                itemsContainer.Children.Remove(i);
                            }
                        }
                    }

                    //Added when items found and doing some handing
                    if (itemsContainer.Category == "CrossSections" || itemsContainer.Category == "TransverseBulkheads")
                    {
                        // Parts are re-added in ascending frame order and by name within a frame.
                        // With frames 2000 and 1500, the 1500 parts come first. Two neighbouring
                        // parts with the same name in one frame are logged as an error.
                        if (nodesByFrame.Count > 0)
                        {
                            List<int> intList = nodesByFrame.Keys.ToList();
                            intList.Sort();
                            foreach (var frame in intList)
                            {
                                var btch = nodesByFrame[frame].OrderBy(o => o.Name);
                                foreach (var batch in btch)
                                {
                                    itemsContainer.Children.Add(batch);
                                }

                                for (int j = 1; j < btch.ToArray().Length; j++)
                                {
                                    var node0 = btch.ToArray()[j - 1];
                                    var node1 = btch.ToArray()[j];
                                    if (node0.Name == node1.Name)
                                    {
                                        LogService.Error("2 nodes with same Name detected! " + node0.Name);
                                    }
                                }
                            }
                        }
                    }
                    else if (itemsContainer.Category == "Analyses" && itemsContainer.Children.Count > 1)
                    {
                        // Analyses are ordered by their HelpContext strings, so "8_10" sorts
                        // before "8_2".
                        IBrowserNode[] sortedBNs = itemsContainer.Children.OrderBy(p => p.HelpContext).ToArray();
                        itemsContainer.Children.Clear();
                        itemsContainer.Children.AddRange(sortedBNs);

                    }
                }

                // The placeholder still uses currentCategory, which category changes also update
                // in this mode.
                if (RootModel.Children.Count <= 0)
                {
                    BrowserNode emptyCategoryNode = new BrowserNode() { Name = "No " + currentCategory + " items\nto display!", Object = null, WorkspaceItem = null };
                    RootModel.Children.Add(emptyCategoryNode);
                }

                //Check if any selected object was assigned previously.
                bool expanded = false;
                // The workspace's selection takes priority; the node selected before the rebuild
                // is reselected only when that selection is not found.
                if (workspace.SelectionContext.Selected != null)
                {
                    IBrowserNode foundNode = FindNode(workspace.SelectionContext.Selected);
                    if (foundNode is BrowserNode node)
                    {
                        node.IsSelected = true;
                        expanded = true;
                    }
                }

                //If nothing has been selected/expanded and if there is something selected previously.
                if (!expanded && activeNode != null && activeNode.Object != null)
                {
                    IBrowserNode foundNode = FindNode(activeNode.Object);
                    if (foundNode is BrowserNode node)
                    {
                        node.IsSelected = true;
                    }
                }

                // The captured enabled flag is applied to the new TransverseBulkheads root child,
                // when both exist.
                if (wasTransvBulkhEnabled != null)
                {
                    transvBulkhbrowserNode = RootModel?.Children.OfType<BrowserNode>().FirstOrDefault(c => c.Category == "TransverseBulkheads");
                    if (transvBulkhbrowserNode != null && transvBulkhbrowserNode.IsEnabled != wasTransvBulkhEnabled)
                        transvBulkhbrowserNode.IsEnabled = (bool)wasTransvBulkhEnabled;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Regenerate tree: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies lock and release icon changes to the whole tree, only when a PluginWorkspace is
        /// open. Other actions are ignored, and errors are logged.
        /// </summary>
        public void UpdateTreeIcons(MultiUserMessage message)
        {
            try
            {
                if (!(workspaceService.CurrentWorkspace is PluginWorkspace))
                {
                    return;
                }

                if (message.Action == EnumMultiUserAction.Locked ||
                    message.Action == EnumMultiUserAction.Releases)
                {
                    UpdateTreeIcons(RootModel, message);
                }

            }
            catch (Exception e)
            {
                LogService.Error("UpdateTreeIcons: " + e.Message, e);
            }
        }

        /// <summary>
        /// Recursive. A node whose WorkspaceItem is an IMultiUserItem with its StorageMaster in the
        /// message's ItemGroup gets the locked or unlocked icon, then its children are visited. A
        /// node named Profiles ends the walk for itself and its whole subtree. Children that are
        /// not BrowserNode arrive as null and are skipped.
        /// </summary>
        private void UpdateTreeIcons(BrowserNode node, MultiUserMessage message)
        {
            if (node == null)
                return;
            if (node.Name == "Profiles")
                return;

            if (node.WorkspaceItem is IMultiUserItem multiUserItem &&
                message.ItemGroup.Contains(multiUserItem.StorageMaster))
            {
                //update this with locked or unlocked icon
                if (message.Action == EnumMultiUserAction.Locked)
                    node.ImageUri = multiUserItem.LockedIcon;
                else if (message.Action == EnumMultiUserAction.Releases)
                    node.ImageUri = multiUserItem.UnlockedIcon;
            }            

            foreach (IBrowserNode i in node.Children)
            {
                UpdateTreeIcons(i as BrowserNode, message);
            }
        }

        /// <summary>
        /// Returns modelTree if it is flagged as the items container; otherwise searches
        /// depth-first, checking each child before descending into it. Returns null when no node in
        /// the subtree is flagged.
        /// </summary>
        private BrowserNode GetItemsContainer(BrowserNode modelTree)
        {
            if (modelTree.IsItemsContainer)
            {
                return modelTree;
            }
            else
            {
                foreach (IBrowserNode l in modelTree.Children)
                {
                    var browserNode = l as BrowserNode;
                    if (browserNode != null && browserNode.IsItemsContainer)
                    {
                        return browserNode;
                    }
                    else
                    {
                        browserNode = GetItemsContainer(browserNode);
                        if (browserNode != null)
                        {
                            return browserNode;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the template's DeepCopy; RegenerateTreeNEO then changes the result's properties
        /// and children.
        /// </summary>
        private BrowserNode CloneModelTree(BrowserNode modelTree)
        {
            var NewNode = modelTree.DeepCopy();

            return NewNode;

        }

        /// <summary>
        /// Builds an enabled, collapsed storage node. The last history entry decides IsCheckOut,
        /// which is true only for a CheckOut. IsLatest is true in every case, and null history
        /// leaves the node not checked out.
        /// </summary>
        private static BrowserNode CreateBrowserNode(string name, object obj, string imageUri, IWorkspaceItem workSpaceItem, IList<IHistoryEntry> history)
        {
            bool isCheckOut = false;
            bool isLatest = true;
            if (history != null)
            {
                bool isMe = (history[history.Count - 1].Signature.ToLower() == Environment.UserName.ToLower());
                isCheckOut = (history[history.Count - 1].HistoryType == EnumHistoryType.CheckOut);
                bool isCheckIn = (history[history.Count - 1].HistoryType == EnumHistoryType.CheckIn);
                bool isCreated = (history[history.Count - 1].HistoryType == EnumHistoryType.Original);
                isLatest = true;
            }

            BrowserNode i = new BrowserNode() { Name = name, Object = obj, WorkspaceItem = workSpaceItem, ImageUri = imageUri, IsStorageItem = true, IsCheckOut = isCheckOut, IsLatest = isLatest, IsExpanded = false, IsEnabled = true };

            return i;
        }

        /// <summary>
        /// Empties the tree without a placeholder; used when no PluginWorkspace is open, and by
        /// flat mode when a workspace is created.
        /// </summary>
        private void ResetChildren()
        {
            RootModel.Children.Clear();
        }


        /// <summary>
        /// Filters events before rebuilding. Each non-null list of added or removed items must hold
        /// at least one IBrowserNodeProvider, or the event is ignored. The view-reset and Other
        /// change kinds are also ignored. After that, the action and the tree mode choose between
        /// emptying the tree, rebuilding it, or doing nothing.
        /// </summary>
        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if (workspaceChanged.ItemsAdded is not null &&
                !workspaceChanged.ItemsAdded.Any(i => i is IBrowserNodeProvider))
            {
                return;
            }
            
            if (workspaceChanged.ItemsRemoved is not null &&
                !workspaceChanged.ItemsRemoved.Any(i => i is IBrowserNodeProvider))
            {
                return;
            }
            
            if (workspaceChanged.ChangeInfo == ChangeIncidents.WorkspaceViewResetAndExpandSelected ||
                workspaceChanged.ChangeInfo == ChangeIncidents.Other)
            {
                return;
            }

            switch (workspaceChanged.Action)
            {
                // The when guard limits this case to flat mode; in NEO mode, Created falls through
                // to the later case and rebuilds.
                case WorkspaceChangeAction.Created when !PluginServiceConfig.UseComplexTreeNeo:
                    ResetChildren();
                    return;

                case WorkspaceChangeAction.Changed:
                case WorkspaceChangeAction.Removed:
                    if (!PluginServiceConfig.UseComplexTreeNeo)
                        RegenerateTree();
                    else
                    {
                        // With the NEO tree, the OpenWorkspace change kinds do not rebuild here.
                        // Opened triggers the rebuild instead.
                        if (workspaceChanged.ChangeInfo == ChangeIncidents.OpenWorkspaceX
                            || workspaceChanged.ChangeInfo == ChangeIncidents.OpenWorkspaceY
                            || workspaceChanged.ChangeInfo == ChangeIncidents.OpenWorkspaceZ
                            )
                        { }
                        else
                            RegenerateTreeNEO();
                    }
                    return;

                // 104's workspace service publishes Created for a new workspace and Opened after an
                // open (nothing publishes ProjectCreated or ProjectOpened); the plugin service, which
                // subscribed first, has started the sessions by then.
                case WorkspaceChangeAction.Created:
                case WorkspaceChangeAction.Opened:
                    if (PluginServiceConfig.UseComplexTreeNeo)
                        RegenerateTreeNEO();
                    return;
            }
        }

        //Multiuser shenanigan
        private void MultiUserMessage(MultiUserMessage message)
        {
            // Lock and release messages both refresh the icons; other actions do nothing.
            switch (message.Action)
            {
                case EnumMultiUserAction.Locked:
                    UpdateTreeIcons(message);
                    break;
                case EnumMultiUserAction.Releases:
                    UpdateTreeIcons(message);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the NEO tree on every Changed action, whatever
        /// PluginServiceConfig.UseComplexTreeNeo says.
        /// </summary>
        private void CrossSectionChanged(CrossSectionChanged csChanged)
        {
            if (csChanged.Action == CrossSectionChangeAction.Changed)
                RegenerateTreeNEO();
        }


        /// <summary>
        /// Depth-first, parent before children, comparing Object by reference. The first match in
        /// that order wins, so an object shown under two nodes resolves to the upper or earlier
        /// one.
        /// </summary>
        private IBrowserNode FindNode(IBrowserNode parentNode, object selectedObject)
        {
            if (selectedObject == null)
            {
                return null;
            }

            if (parentNode.Object == selectedObject)
            {
                return parentNode;
            }

            foreach (IBrowserNode child in parentNode.Children)
            {
                IBrowserNode found = FindNode(child, selectedObject);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Same walk as the object search, but by exact, case-sensitive Name. The multi-category
        /// merge uses it, so a name anywhere in the tree counts as present.
        /// </summary>
        private IBrowserNode FindNode(IBrowserNode parentNode, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (parentNode.Name == name)
            {
                return parentNode;
            }

            foreach (IBrowserNode child in parentNode.Children)
            {
                IBrowserNode found = FindNode(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Climbs from node toward the root, one FindParent search per step, until it reaches an
        /// ancestor with a non-empty Category. Trace for item &gt; group &gt; category node: two
        /// searches, returning the category node. Returns null when the climb passes the root
        /// without finding one.
        /// </summary>
        public BrowserNode FindParentWithCategory(IBrowserNode node)
        {
            BrowserNode parent;

            var currentNode = node;
            do
            {
                parent = FindParent(RootModel, currentNode) as BrowserNode;
                if (parent == null)
                    break;
                currentNode = parent;
            } while (string.IsNullOrEmpty(parent.Category));
            return parent;
        }

        private IBrowserNode FindParent(IBrowserNode nodeToSearch, IBrowserNode child)
        {
            // A direct child match returns this node; otherwise the subtrees are searched in
            // order, and the first parent found is returned, or null.
            if (nodeToSearch.Children.Contains(child))
            {
                return nodeToSearch;
            }

            //iterate over all children
            return nodeToSearch.Children.Select(browserNode => FindParent(browserNode, child)).FirstOrDefault(parent => parent is not null);
        }


        /// <summary>
        /// Handles tree-view messages whose Action starts with "TrvBhd=". An action ending in
        /// "False" disables the TransverseBulkheads root child, and any other ending enables it, so
        /// "TrvBhd=True" enables. Only direct root children are looked at.
        /// </summary>
        private void ProjectChangedUIUpdate(WorkspaceChangedUIUpdate message)
        {
            if(message.Target==EventTargets.TreeView && message.Action.StartsWith("TrvBhd="))
            {
                var transvBulkhbrowserNode = RootModel?.Children.OfType<BrowserNode>().FirstOrDefault(c => c.Category == "TransverseBulkheads");
                if (transvBulkhbrowserNode != null)
                {
                    if (message.Action.EndsWith("False"))
                    {
                        if (transvBulkhbrowserNode.IsEnabled)
                            transvBulkhbrowserNode.IsEnabled = false; 
                    }
                    else
                    {
                        if (!transvBulkhbrowserNode.IsEnabled)
                            transvBulkhbrowserNode.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user choose which parts to delete. The container is the selected part-list node
        /// itself, or the parent of a selected ICrossSectionPart; the dialog is seeded with it and,
        /// for a part, pre-checks that part by name. On acceptance, every checked grandchild whose
        /// Object is an IWorkspaceItem is deleted with data flow suspended. The current item and
        /// selection are then reset, the same events as a single delete are published, and the undo
        /// history is cleared. Failures are logged.
        /// </summary>
        private void DeletePartDialogue()
        {
            var currentNode = SelectedBrowserNode;
            if (currentNode == null )
                return;
            try {
                if (!(workspaceService.CurrentWorkspace is PluginWorkspace workspace))
                {
                    return;
                }

                BrowserNode parentNode = null;

                if (currentNode.Name == "Section scantlings" || currentNode.Name == "Transverse Bulkheads")
                    parentNode = currentNode;
                else if (currentNode.Object is ICrossSectionPart)
                    parentNode = FindParent(RootModel, currentNode) as BrowserNode;

                if (parentNode == null)
                    return;

                DeletePartsViewModel vModel =
                    ServiceContainer.Current.Resolve<IDialogService>().ShowDialog<DeletePartsViewModel>(
                        delegate (DeletePartsViewModel vm)
                        {
                            ImportDataTreeNodeViewModel importDataNode = new ImportDataTreeNodeViewModel(parentNode as BrowserNode, null, true);
                            vm.SetRoot(importDataNode);

                            if (currentNode.Object is ICrossSectionPart)
                                vm.CheckNode(importDataNode, currentNode.Name);
                        });

                if (vModel.Accepted())
                {
                    using (new SuspendDataFlowServiceScope(false))
                    {

                        // Top-level dialog nodes are groups and their children are the parts; only
                        // that second level is examined for check marks.
                        foreach (var child in vModel.Children)
                        {
                            Console.WriteLine("Deleting " + child.Name);
                            foreach (var grandchild in child.Children)
                            {


                                if (grandchild.IsChecked == true)
                                {
                                    var item = grandchild.Object as IWorkspaceItem;
                                    if (item != null)
                                    {
                                        Console.WriteLine(" - " + item.Name);
                                        workspace.DeleteItem(item);
                                    }
                                }
                            }
                        }

                        // The current item is cleared before the events, so SelectionChanged
                        // announces no item.
                        workspace.CurrentItem = null;
                        workspace.SelectionContext.Reset();

                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, workspace) { ChangeInfo = ChangeIncidents.WorkspaceIsDirty });
                        eventAggregator.Publish(new SelectionChanged { Item = workspace.CurrentItem, Sender = this, Selected = null });
                    }
                    ServiceContainer.Current.Resolve<IUndoRedoService>().Clear();
                }

            }
            catch (Exception e)
            {
                LogService.Error("Delete parts dialogue failed.", e);
            }

        }
    }
}
