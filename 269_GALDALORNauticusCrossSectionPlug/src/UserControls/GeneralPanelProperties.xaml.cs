/*
 * Handles the events of a property-grid panel that edits a general panel's nodes and segments.
 * Deleting a node is validated, confirmed by the user, and wrapped in an undo transaction that
 * opens in the deleting handler and closes in the deleted handler. Adding nodes is blocked while
 * the mirrored view model has node editing off. Picking a node or segment row replaces the
 * workspace selection and publishes `SelectionChanged`. Small popup editors commit or discard node
 * and segment positions on OK/Cancel or Enter/Escape.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;

using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DynamicGeometry;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    public partial class GeneralPanelProperties : UserControl, IUserControl
    {
        /// <summary>
        /// Publishes `SelectionChanged` when a node or segment row is picked in the grid.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Holds the undo transaction that is begun in `PropGrid_OnDeletingNode` and ended in
        /// `PropGrid_OnNodeDeleted`.
        /// </summary>
        private readonly IUndoRedoService undoRedoService;
        private readonly IWorkspaceService workspaceService;
        #region Members

        private UVSegmentPositionViewModel uvSegmentPositionViewModel;

        #endregion Members

        #region Constructors

        public GeneralPanelProperties()
        {
            InitializeComponent();
            // All three services are resolved once here and then reused by every handler.
            undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        #endregion Constructors

        #region Event handlers

        private void PropGrid_OnDeletingNode(object sender, PropertyModelChildChangeEventArgs e)
        {
            // The grid's DataContext must expose a general panel through
            // `IGeneralPanelPropertyGrid`; any other DataContext, or a null panel, cancels the
            // delete.
            var generalPanel = (((FrameworkElement)propGrid).DataContext as IGeneralPanelPropertyGrid)?.GeneralPanel;
 
            if (generalPanel == null)
            {
                e.Cancel = true;
                return;
            }

            // Only `UVNode` children can be deleted from the grid; any other child value cancels
            // the delete silently.
            if (!(e.ChildPropertyModel.Value is UVNode uvNode))
            {
                e.Cancel = true;
                return;
            }

            // The node supplies its own refusal reason, which is shown to the user before the
            // delete is cancelled.
            if (uvNode.CanBeDeleted(out var message) == false)
            {
                MessageBox.Show(message, "Delete node");
                e.Cancel = true;
                return;
            }

            var res = MessageBox.Show("Delete node from panel?", "Delete node", MessageBoxButton.OKCancel, MessageBoxImage.Information);
            // With `OKCancel`, closing the dialog without pressing a button also yields `Cancel`,
            // so those two cases cover every result.
            switch (res)
            {
                case MessageBoxResult.OK:
                    // The transaction is opened only when the user confirms, so the node removal
                    // that follows is grouped into one undo step that is closed by
                    // `PropGrid_OnNodeDeleted`.
                    undoRedoService.BeginUndoTransaction(string.Empty);
                    e.Cancel = false;
                    break;
                case MessageBoxResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        private void PropGrid_OnAddingNode(object sender, PropertyModelChildChangeEventArgs e)
        {
            // Only the mirrored-properties view model can veto adding; under any other DataContext
            // the add always proceeds.
            if (((FrameworkElement)propGrid).DataContext is GeneralPanelMirroredPropertiesViewModel viewModel)
            {
                if (viewModel.EnableNodeEdit == false)
                {
                    MessageBox.Show("To add nodes node edit has to be enabled.", "Add node");
                    e.Cancel = true;
                    return;
                }
            }

            e.Cancel = false;
        }

        private void PropGrid_OnNodeDeleted(object sender, PropertyModelChildChangeEventArgs e)
        {
            // Ends the transaction begun on confirmation in `PropGrid_OnDeletingNode`.
            undoRedoService.EndUndoTransaction();
        }


        private void PropGrid_OnSelectedItemChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is PropertyGrid propertyGrid))
            {
                return;
            }

            // Only the first newly selected item counts, and it must be a property-descriptor row
            // while the grid's DataContext is a `CrossSectionPluginViewModelBase`; anything else
            // leaves the selection untouched.
            if (e.AddedItems.Count <= 0 || !(e.AddedItems[0] is PropertyDescriptorPropertyModel propertyDescriptorPropertyModel) || !(((FrameworkElement) propGrid).DataContext is CrossSectionPluginViewModelBase viewModel))
            {
                return;
            }

            // Read-only view models keep the grid selection local and do not touch the workspace.
            if (viewModel.IsReadOnly)
            {
                return;
            }

            // The flag stays true while the workspace selection is reset and the event is
            // published, and is cleared again after both branches.
            viewModel.DontReactOnSelectionChanged = true;
            if (propertyDescriptorPropertyModel.Value is UVNode uvNode)
            {
                // The workspace selection is replaced by just this node; `Item` is the node's
                // ancestor part, or null when that part is not an `IWorkspaceItem`.
                var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
                workspace?.SelectionContext.Reset();
                workspace?.SelectionContext.AddSelected(uvNode);
                eventAggregator.Publish(new SelectionChanged
                {
                    Sender = this,
                    Selected = uvNode,
                    Item = uvNode.AncestorPart as IWorkspaceItem
                });
            }
            else if (propertyDescriptorPropertyModel.Value is UVSegment uvSegment)
            {
                // Same replacement as for nodes, with the segment and its ancestor part.
                var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
                workspace?.SelectionContext.Reset();
                workspace?.SelectionContext.AddSelected(uvSegment);
                eventAggregator.Publish(new SelectionChanged
                {
                    Sender = this,
                    Selected = uvSegment,
                    Item = uvSegment.AncestorPart as IWorkspaceItem
                });
            }

            viewModel.DontReactOnSelectionChanged = false;
        }

        private void ButtonUVNodeEdit_OK_Click(object sender, RoutedEventArgs e)
        {
            // Commits only when the button's DataContext is a node-position view model; the popup
            // closes either way.
            if(((FrameworkElement)sender).DataContext is UVNodePositionViewModel uvNodePositionViewModel)
                uvNodePositionViewModel.CommitChangesToUVNode();
            CloseParentPopup(sender);
        }

        private void ButtonUVNodeEdit_Cancel_Click(object sender, RoutedEventArgs e)
        {
            CloseParentPopup(sender);
        }

        private static void CloseParentPopup(object sender)
        {
            // Walks up the logical `Parent` chain from the sender and closes the first `Popup` it
            // meets; if no popup is found, the loop ends at a null parent and does nothing.
            var parent = sender as FrameworkElement;
            while (parent != null)
            {
                parent = parent.Parent as FrameworkElement;
                if (parent is Popup popup)
                {
                    popup.IsOpen = false;
                    break;
                }
            }
        }

        private void UIElementUVNode_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts as OK (commit and close), and Escape acts as Cancel (close without
            // committing).
            if (e.Key == Key.Return)
            {
                ButtonUVNodeEdit_OK_Click(sender, e);
            }
            else if (e.Key == Key.Escape)
            {
                ButtonUVNodeEdit_Cancel_Click(sender, e);
            }
        }

        private void ButtonUVSegmentEdit_OK_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is UVSegmentPositionViewModel uvSegmentPositionViewModel)
                uvSegmentPositionViewModel.CommitChangesToUVSegment();
            CloseParentPopup(sender);
        }

        private void ButtonUVSegmentEdit_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling discards the held segment view model before closing; nothing is written
            // to the segment.
            uvSegmentPositionViewModel = null;
            CloseParentPopup(sender);
        }

        private void UIElementUVSegment_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ButtonUVSegmentEdit_OK_Click(sender, e);
            }
            else if (e.Key == Key.Escape)
            {
                ButtonUVSegmentEdit_Cancel_Click(sender, e);
            }
        }

        private void Popup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling past the popup to elements behind
            // it.
            e.Handled = true;
        }

        /// <summary>
        /// Turning the filter off and then on again makes the grid set its filter state anew once
        /// the control has loaded.
        /// </summary>
        private void propGridAdditionalInfo_Loaded(object sender, RoutedEventArgs e)
        {
            ((TreeListBox) propGridAdditionalInfo).IsFilterActive = false;
            ((TreeListBox)propGridAdditionalInfo).IsFilterActive = true;
        }

        #endregion Event handlers
    }
}
