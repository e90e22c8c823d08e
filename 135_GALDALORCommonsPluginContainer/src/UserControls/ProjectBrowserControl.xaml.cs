/*
 * Code-behind for a WPF tree of BrowserNode items. It forwards the standard Delete, Copy, Paste
 * and Open commands to the ProjectBrowserView set as DataContext, builds context menus on demand,
 * and turns tree selection into workspace state. Selecting a node does the following in order: it
 * publishes SelectionChanging, writes back pending user notes, updates the plugin workspace's
 * current item, mode, help context and selection context, switches category when it differs, and
 * publishes SelectionChanged. Right-clicking an unselected item first selects it through
 * ProcessTreeViewItemSelection, which finds the category by walking up the visual tree. Menu icons
 * come from pack URIs and sit in a static cache shared by every instance. UserNotesVM and
 * UserNotesWindow are not assigned here, yet selection handling reads them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using ActiproSoftware.Windows.Controls.Docking;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    public partial class ProjectBrowserControl
    {
        public DepotCommands DepotCommands = new DepotCommands();
        /// <summary>
        /// Static map from icon name to a frozen 16x16 image, shared by all instances for the life
        /// of the process. A name whose load failed maps to null.
        /// </summary>
        private static readonly Dictionary<object, ImageSource> IconCache = new Dictionary<object, ImageSource>();

        public ProjectBrowserControl()
        {
            InitializeComponent();
            // Bindings and the view model are set only when a service container exists. Otherwise
            // DataContext stays unset, every handler below falls through its ProjectBrowserView
            // check, and CanExecute keeps its default false.
            if (ServiceContainer.Current != null)
            {
                var pbView = new ProjectBrowserView();
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Command_Delete, Command_CanDelete));
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, Command_Copy, Command_CanCopy));
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, Command_Paste, Command_CanPaste));
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, Command_Open, Command_CanOpen));
                GlobalCommands.Import2DLXInputElement = this;
                DataContext = pbView;
            }
        }

        #region Handle Commands for View

        private void Command_Delete(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Delete)
            {
                (DataContext as ProjectBrowserView)?.ProjectDelete(sender, e);
                // After a delete, focus goes back to the tree so that keyboard commands keep
                // reaching the command bindings registered on this control.
                Keyboard.ClearFocus();
                Keyboard.Focus(projectBrowserTree);
            }
        }

        private void Command_CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DataContext is ProjectBrowserView vm)
            {
                e.CanExecute = vm.CanProjectDelete(sender, e);
            }
        }

        private void Command_Copy(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy)
            {
                (DataContext as ProjectBrowserView)?.Copy();
            }
        }

        private void Command_CanCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            // Comparing with true turns a null result, when there is no view model, into false.
            e.CanExecute = (DataContext as ProjectBrowserView)?.CanCopy() == true;
        }

        private void Command_Paste()
        {
            (DataContext as ProjectBrowserView)?.Paste();
        }

        /// <summary>
        /// While left Ctrl and V are both held down, the view model's hotkey check decides; any
        /// other invocation, such as a menu click, uses the general CanPaste check. Only the left
        /// Ctrl key is tested here.
        /// </summary>
        private bool Command_CanPaste()
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.V))
            {
                return (DataContext as ProjectBrowserView)?.CanPasteUsingHotkey() == true;
            }

            return (DataContext as ProjectBrowserView)?.CanPaste() == true;
        }

        private void Command_Paste(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                Command_Paste();
            }
        }

        /// <summary>
        /// Delegates to the parameterless overload so the hotkey distinction lives in one place.
        /// </summary>
        private void Command_CanPaste(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DataContext is ProjectBrowserView)
            {
                e.CanExecute = Command_CanPaste();
            }
        }

        private void Command_Open(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Open)
            {
                (DataContext as ProjectBrowserView)?.Open();
            }
        }

        private void Command_CanOpen(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DataContext is ProjectBrowserView vm)
            {
                e.CanExecute = vm.CanOpen();
            }

            // Unlike the other CanExecute handlers, this one marks the query handled even without
            // a view model, which stops the query routing further up the element tree.
            e.Handled = true;
        }
        #endregion

        #region Handling for Project Browser Tree
        /// <summary>
        /// Replaces the tree's own context menu with one built from the node's provider, or
        /// suppresses it. No menu appears when there is no current workspace or no node, or when
        /// the node's HelpContext is null or one of the listed values.
        /// </summary>
        private void projectBrowserTree_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace is null)
            {
                e.Handled = true;
                return;
            }

            // Starts from the selected node. A right-click on a different row swaps in that row's
            // node and selects the row, so the menu targets the clicked row rather than the old
            // selection.
            var contextMenuNode = projectBrowserTree.SelectedValue as BrowserNode;
            var treeViewItem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (treeViewItem is { IsSelected: false })
            {
                contextMenuNode = treeViewItem.DataContext as BrowserNode;
                if (contextMenuNode != null)
                {
                    // Category handling runs before the item is selected below; when the category
                    // differs, that call also selects and focuses the item itself.
                    ProcessTreeViewItemSelection(treeViewItem, contextMenuNode);
                }

                treeViewItem.IsSelected = true;
            }

            if (contextMenuNode is null ||
                contextMenuNode.HelpContext == "6" || contextMenuNode.HelpContext == "7" || contextMenuNode.HelpContext == "7_1" || contextMenuNode.HelpContext == "8" ||
                contextMenuNode.HelpContext == "8_2" || contextMenuNode.HelpContext == null)
            {
                //no context menu for these nodes
                e.Handled = true;
                return;
            }

            // The node's Object is asked first, with the WorkspaceItem as argument; failing that,
            // the WorkspaceItem is asked with the Object, so the two roles swap. When neither is a
            // provider, the event stays unhandled and the tree's default menu behaviour applies.
            if (contextMenuNode.Object is IContextMenuProvider menuProvider)
            {
                var mItems = menuProvider.GetContextMenuItems(contextMenuNode.WorkspaceItem);
                if (mItems is not null)
                {
                    // A new ContextMenu is built each time and opened directly instead of being
                    // assigned to the tree's ContextMenu property.
                    MakeContextMenu(mItems).IsOpen = true;
                }

                e.Handled = true;
            }
            else if (contextMenuNode.WorkspaceItem is IContextMenuProvider wiMenuProvider)
            {
                var mItems = wiMenuProvider.GetContextMenuItems(contextMenuNode.Object);
                if (mItems is not null)
                {
                    MakeContextMenu(mItems).IsOpen = true;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Entries named "Separator" become a Separator. All others become a MenuItem with a
        /// 16-pixel-wide icon from the shared cache, whose image is null if that icon failed to
        /// load.
        /// </summary>
        private static FrameworkElement MakeMenuItem(IMenuItem itm)
        {
            if (itm.Name == "Separator")
            {
                return new Separator();
            }

            var imsrc = GetIcon16(itm.Icon);

            var icon = new Image
            {
                Width = 16,
                Source = imsrc
            };

            var mitem = new MenuItem
            {
                Name = itm.Name,
                Header = itm.Header,
                Command = itm.Command,
                InputGestureText = itm.InputGestureText,
                Icon = icon
            };

            return mitem;
        }

        private static ContextMenu MakeContextMenu(IEnumerable<IMenuItem> items)
        {
            var cm = new ContextMenu();
            foreach (var itm in items)
            {
                var mitem = MakeMenuItem(itm);
                cm.Items.Add(mitem);
            }

            return cm;
        }

        /// <summary>
        /// Returns the cached image when present; otherwise it loads Icons/16x16/&lt;icon&gt;.png
        /// from the PresentationCore assembly's resources. For example, icon "Delete" resolves to
        /// ...component/Icons/16x16/Delete.png. OnLoad caching reads the image during EndInit, and
        /// freezing lets the one shared instance be used across threads.
        /// </summary>
        private static ImageSource GetIcon16(string icon)
        {
            if (IconCache.ContainsKey(icon))
            {
                return IconCache[icon];
            }

            var uriStr = $"pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/{icon}.png";
            var bmp = new BitmapImage();
            try
            {
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri(uriStr);
                bmp.EndInit();
            }
            catch (Exception e)
            {
                Console.WriteLine(uriStr);
                Console.WriteLine(e.Message);
                // A failed load is written to the console and cached as null, so later calls for
                // the same name return null without retrying or logging again.
                bmp = null;
            }

            bmp?.Freeze();
            IconCache.Add(icon, bmp);

            return bmp;
        }

        /// <summary>
        /// Returns the Category of the nearest BrowserNode, at or above source, whose Category is
        /// not blank. Each step looks for the next TreeViewItem above the current element's visual
        /// parent. The walk returns null as soon as that search yields no item or an item whose
        /// data is not a BrowserNode.
        /// </summary>
        private static string GetParentCategory(DependencyObject source)
        {
            if (source is TreeViewItem tvi && tvi.DataContext is BrowserNode { Category: var category } && !string.IsNullOrWhiteSpace(category))
            {
                return category;
            }
            
            var parent = source;
            while (true)
            {
                if (parent is not Visual && parent is not Visual3D)
                {
                    continue;
                }

                var node = VisualUpwardSearch<TreeViewItem>(VisualTreeHelper.GetParent(parent));
                if (node?.DataContext is not BrowserNode parentNode)
                {
                    return null;
                }

                if (!string.IsNullOrWhiteSpace(parentNode.Category))
                {
                    return parentNode.Category;
                }

                parent = node;
            }
        }

        /// <summary>
        /// Handles when inner tree item is selected.
        /// 
        /// Occurs when one selected item on the tree is changed.
        /// </summary>
        private void projectBrowserTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (DataContext is not ProjectBrowserView vm)
                {
                    return;
                }

                var oldNode = e.OldValue as BrowserNode;
                var newNode = e.NewValue as BrowserNode;
                // Reselecting the same node does nothing.
                if (oldNode != null && newNode != null && oldNode == newNode)
                {
                    return;
                }

                // The workspace may be null. The steps that need it are guarded, and without a
                // workspace the undo history is always cleared further down.
                var pws = PluginWorkspace.CurrentInstance();
                if (newNode is null)
                {
                    return;
                }

                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

                // Published before any state changes and carries the outgoing node. With no
                // previous node it is still published, with null Selected and Item.
                eventAggregator.Publish(new SelectionChanging
                {
                    Sender = this,
                    Selected = oldNode?.Object,
                    Item = oldNode?.WorkspaceItem
                });

                // Notes are written back to the outgoing part only when the notes view is still
                // showing that same part.
                if (oldNode?.Object is IHasUserNotes n &&
                    n == UserNotesVM.Part)
                {
                    var notes = UserNotesVM.Text;
                    if (n.UserNotes != notes && string.IsNullOrWhiteSpace(notes) != string.IsNullOrWhiteSpace(n.UserNotes))
                    {
                        n.UserNotes = notes;
                    }
                }
                // The notes window is open only while the new node's Object supports user notes.
                UserNotesVM.Part = newNode.Object as IHasUserNotes;
                UserNotesWindow.IsOpen = UserNotesVM.Part != null;

                var category = newNode.Category;
                switch (category)
                {
                    case "CrossSections"
                    or "CompartmentsAndLoads":
                        MouseCursor.SetBusyState();
                        break;

                    // A Scantlings node without a workspace item is bound to the workspace's
                    // current 3D model, which becomes both its item and its object. With no
                    // workspace both stay null.
                    case "Scantlings"
                    when newNode.WorkspaceItem == null:
                        newNode.WorkspaceItem = pws?.Current3DModel;
                        newNode.Object = pws?.Current3DModel;
                        break;
                }

                // Captured before any category switch, so the comparisons below see the category
                // that was in force before this selection.
                var previousCategory = vm.currentCategory;

                if (pws is not null)
                {
                    var helpContext = newNode.HelpContext;
                    HelpProvider.DefaultHelpString = helpContext;
                    pws.SelectionContext.CurrentHelpContext = helpContext;

                    if (newNode.WorkspaceItem != null)
                    {
                        pws.UpdateMode(newNode.WorkspaceItem);
                    }

                    // A node without its own category inherits the nearest ancestor's through the
                    // view model. If none is found, the failure is logged and a null category
                    // skips the switch.
                    if (string.IsNullOrWhiteSpace(category))
                    {
                        category = vm.FindParentWithCategory(newNode)?.Category;
                    }

                    if (string.IsNullOrWhiteSpace(category))
                    {
                        LogService.Error("ERROR: Can't find category for BrowserNode " + newNode.Name);
                    }

                    // On a category change, three steps run in order: the workspace selection is
                    // updated, then the plugin service's current category, and then
                    // CategoryChanged is published.
                    if (category != null && previousCategory != category)
                    {
                        UpdateWorkspaceSelected(newNode);
                        vm.PluginService.SetCurrentCategory(category);
                        eventAggregator.Publish(new CategoryChanged { CategoryName = category });
                    }
                }
                vm.SelectedBrowserNode = newNode;

                // The undo history is cleared when there is no workspace, when the node's item
                // differs from the workspace's current item, or when the category changed.
                if (pws is null || newNode.WorkspaceItem != pws.CurrentItem || category != previousCategory)
                {
                    ServiceContainer.Current.Resolve<IUndoRedoService>().Clear();
                }

                // Category nodes and nodes with no object clear the selection and the current
                // item, then publish a SelectionChanged with nothing selected and a forced 2D
                // redraw. Handling ends here.
                if (newNode.Object is null || newNode.Object is PluginCategory)
                {
                    pws?.SelectionContext.Reset();
                    if (pws is not null)
                    {
                        pws.CurrentItem = null;
                    }

                    eventAggregator.Publish(new SelectionChanged
                    {
                        Sender = this,
                        ForceRedraw2D = true
                    });

                    Keyboard.ClearFocus();
                    Keyboard.Focus(projectBrowserTree);
                    return;
                }

                // Here Object is non-null, so this applies to nodes without a workspace item. Such
                // a node is replaced by its first child that has one; for example, children [no
                // item, item A, item B] resolve to the child holding A. If no child has an item,
                // the node itself goes on. A child that is not a BrowserNode leaves newNode null,
                // which skips the rest.
                if (newNode.WorkspaceItem == null || newNode.Object == null)
                {
                    if (newNode.Children.Count > 0)
                    {
                        foreach (var child in newNode.Children)
                        {
                            if (child.WorkspaceItem == null)
                            {
                                continue;
                            }

                            newNode = child as BrowserNode;
                            vm.SelectedBrowserNode = newNode;
                            break;
                        }
                    }
                }

                if (newNode is { } bn)
                {
                    UpdateWorkspaceSelected(bn);

                    // When the item's parent is a PluginWorkspace, that workspace's mode follows
                    // the item and the item is stamped with the current time as last activated.
                    if ((bn.WorkspaceItem as IRelationalObject)?.GetParent() is PluginWorkspace ws)
                    {
                        ws.UpdateMode(bn.WorkspaceItem);
                        bn.WorkspaceItem.LastTimeActivated = DateTime.Now;
                    }

                    object selected = bn.Object;

                    // A selection left in the item's current model view takes over. If that
                    // selection is non-empty and its first entry is not the node's object, the
                    // whole list becomes the published selection and replaces the workspace
                    // selection. The view's list is then set to null so it is used only once.
                    var curView = (bn.WorkspaceItem as IViewStateProvider)?.ViewContext?.GetCurrentModelView();
                    if (curView?.SelectedObjects != null)
                    {
                        if (curView.SelectedObjects.Count > 0 && bn.Object != curView.SelectedObjects.FirstOrDefault())
                        {
                            selected = curView.SelectedObjects;
                            pws?.SelectionContext.SelectedObjects.Clear();
                            pws?.SelectionContext.SelectedObjects.AddRange(curView.SelectedObjects);
                        }
                        curView.SelectedObjects = null;
                    }

                    // Bulkhead and cross-section parts are reset to defaults on each activation;
                    // only the first matching interface applies.
                    if (bn.WorkspaceItem is ITransverseBulkheadPart tbhPart)
                    {
                        tbhPart.SetDefault();
                    }
                    else if (bn.WorkspaceItem is ICrossSectionPart csPart)
                    {
                        csPart.SetDefault();
                    }

                    if (bn.WorkspaceItem is IGeometryPart)
                    {
                        MouseCursor.SetBusyState();
                    }

                    CheckParameterDependencies(bn.WorkspaceItem);

                    eventAggregator.Publish(new SelectionChanged
                    {
                        Sender = this,
                        Selected = selected,
                        Item = bn.WorkspaceItem,
                        ForceRedraw2D = true
                    });

                    Keyboard.ClearFocus();
                    Keyboard.Focus(projectBrowserTree);
                }
            }
            catch (Exception ex)
            {
                // Any failure during selection is wrapped and logged instead of escaping the WPF
                // event handler.
                LogService.Error(new Exception("Error on selecting tree node. See log file for more information.", ex));
            }
        }

        /// <summary>
        /// Runs the dependency check for items that don't support the local cache, or whose cache
        /// state is Released.
        /// </summary>
        private static void CheckParameterDependencies(IWorkspaceItem workspaceItem)
        {
            if (workspaceItem is not ISupportLocalCache cachable ||
                cachable.EnumCacheState == EnumCacheState.Released)
            {
                IWorkspaceItemParameterDependencyCheck.CheckParameterDependencies(workspaceItem);
            }
        }

        /// <summary>
        /// Makes the node's item the workspace's current item and copies its object into the
        /// selection context. An enumerable object, strings included, replaces the selection with
        /// its IGraphicModelTrackable elements; any other object becomes the single selection.
        /// Nothing happens when the node has no item or the plugin service's workspace is not a
        /// PluginWorkspace.
        /// </summary>
        private static void UpdateWorkspaceSelected(IBrowserNode vm)
        {
            if (vm.WorkspaceItem == null)
            {
                return;
            }

            var pws = ServiceContainer.Current.Resolve<IPluginService>().Workspace as PluginWorkspace;
            if (pws != null)
            {
                pws.CurrentItem = vm.WorkspaceItem;
                if (vm.Object is System.Collections.IEnumerable list)
                {
                    pws.SelectionContext.Reset();
                    foreach (var iGraphicModelTrackable in list.OfType<IGraphicModelTrackable>())
                    {
                        pws.SelectionContext.AddSelected(iGraphicModelTrackable);
                    }
                }
                else
                {
                    pws.SelectionContext.SetSelected(vm.Object);
                }
            }
        }

        /// <summary>
        /// Called on the context-menu path for a row that was not selected. It resolves the row's
        /// category by walking the visual tree and updates the workspace mode. Only when that
        /// category differs from the view model's current one does it switch category, then select
        /// and focus the row. Nothing happens without a workspace, an event aggregator or a
        /// resolvable category.
        /// </summary>
        private void ProcessTreeViewItemSelection(TreeViewItem tvi, BrowserNode browserNode)
        {
            if (DataContext is not ProjectBrowserView vm || tvi == null)
            {
                return;
            }

            var previousCategory = vm.currentCategory;

            var pws = ServiceContainer.Current.Resolve<IPluginService>().Workspace as PluginWorkspace;
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null && pws != null)
            {
                var undoChangePath = GetParentCategory(tvi);
                if (undoChangePath == null)
                {
                    return;
                }

                if (browserNode?.WorkspaceItem is not null)
                {
                    pws.UpdateMode(browserNode.WorkspaceItem);
                }

                if (previousCategory != undoChangePath)
                {
                    vm.PluginService.SetCurrentCategory(undoChangePath);

                    eventAggregator.Publish(new CategoryChanged { CategoryName = undoChangePath });

                    tvi.IsSelected = true;
                    tvi.Focus();
                }
            }
        }

    }
    #endregion
    #region User Notes Properties
    partial class ProjectBrowserControl
    {
        /// <summary>
        /// Notes editor state and its tool window; selection handling reads both and updates them.
        /// </summary>
        internal UserNotesVM UserNotesVM { get; set; }
        internal ToolWindow UserNotesWindow { get; set; }
    }
    #endregion
}
