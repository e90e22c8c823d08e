/*
 * Code-behind for the frame table grid. It stops the stern row from being edited or deleted,
 * deletes the selected rows as one undo transaction, and enables or disables the grid based on
 * multi-user state and workspace checkout. Bulk deletes and pastes are wrapped in
 * LargeUiUpdateBegin and LargeUiUpdateEnd on the view model's frame table, and each begin is
 * paired with an end. The grid's enabled state is set on load and again when a multi-user message
 * names a frame table.
 */
namespace GALDALOR.Nauticus.FrameTable.Plugin.UserControls;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.ViewModels;
using GALDALOR.Nauticus.Hull.CsisModel;
using EnumMultiUserAction = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction;

/// <summary>
/// Interaction logic for FrameTableControl.xaml.
/// </summary>
public partial class FrameTableControl : System.Windows.Controls.UserControl, IUserControl
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public FrameTableControl()
    {
        InitializeComponent();
        // An empty template replaces the grid's default row validation error marker.
        DGFrameTable.RowValidationErrorTemplate = new ControlTemplate();
        var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
        // From here on, multi-user messages drive the grid's enabled state through
        // MultiUserMessage.
        eventAggregator.Subscribe<MultiUserMessage>(this.MultiUserMessage);
    }

    private void DGFrameTable_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
        // Disallow the first row to be edit
        var cell = e.Column.GetCellContent(e.Row) as TextBlock;
        // A cell showing "Stern" marks the stern row, so its edit is cancelled. This check only
        // applies when the cell content is a TextBlock.
        if (cell != null && cell.Text == "Stern")
        {
            e.Cancel = true;
        }
    }

    private void DeleteCommandHandler(object sender, ExecutedRoutedEventArgs e)
    {
        bool needUiUpdate = false;
        if (sender.Equals(DGFrameTable))
        {
            IUndoRedoService? undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            try
            {
                // All removals below form one undo transaction, which is cancelled instead of
                // ended if an exception is thrown.
                undoRedoService?.BeginUndoTransaction(string.Empty, null);
                IEditableCollectionView editableCollection = DGFrameTable.Items;
                // A pending new or edited row is committed first, because a ListCollectionView
                // cannot remove items while it is adding or editing.
                if (editableCollection.IsAddingNew || editableCollection.IsEditingItem)
                {
                    DGFrameTable.CommitEdit(DataGridEditingUnit.Row, true);
                }

                // Remove in CollectionView, not on underline item list.
                var items = DGFrameTable.ItemsSource as ListCollectionView;

                // Use batch mode if deleting a lot of rows
                if (DGFrameTable.SelectedItems.Count > 5)
                {
                    // With more than five rows selected (for example six), a busy cursor and a
                    // batched UI update are used. needUiUpdate tells the finally block to end the
                    // batch.
                    MouseCursor.SetBusyState();
                    if (DataContext is FrameTableViewModel vm)
                    {
                        vm.FrameTable.LargeUiUpdateBegin();
                        needUiUpdate = true;
                    }
                }

                // Cannot use remove batch here since there is no way to remove
                // without set an IsDeleted flag
                var deleteItems = new object[DGFrameTable.SelectedItems.Count];
                // The selection is copied to an array, because each removal changes SelectedItems
                // during the loop.
                DGFrameTable.SelectedItems.CopyTo(deleteItems, 0);
                foreach (var entry in deleteItems)
                {
                    // Stern entries and items not in the view are skipped, so the stern row stays
                    // even when it is selected.
                    if (items != null && items.Contains(entry) && entry is FrameSectionEntry { IsStern: false })
                    {
                        items.Remove(entry);
                    }
                }

                e.Handled = true;
                undoRedoService?.EndUndoTransaction();
            }
            catch (Exception ex)
            {
                LogService.Error("Fail to delete frame section row. " + ex.Message, ex, true, false);
                undoRedoService?.CancelUndoTransaction();
            }
            finally
            {
                // Ending the batch in finally keeps it paired with its begin even when the delete
                // fails.
                if (needUiUpdate)
                {
                    if (DataContext is FrameTableViewModel vm)
                    {
                        vm.FrameTable.LargeUiUpdateEnd();
                    }
                }
            }
        }
    }

    private void DeleteCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
    {
        if (sender.Equals(DGFrameTable))
        {
            // Delete is disabled only when the first row alone is selected. Index 0 plus another
            // row stays enabled because the loop skips the stern. No selection (index -1) also
            // counts as enabled.
            e.CanExecute = DGFrameTable.SelectedIndex != 0 || DGFrameTable.SelectedItems.Count > 1;
            e.Handled = true;
        }
    }

    private void FrameTableControl_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Under multi-user mode the grid starts disabled, and an UnSubscribe message later enables
        // it.
        if (PluginStorageService.IsMultiUserEnabled)
        {
            this.frameTableGrid.IsEnabled = false;
            return;
        }
        var checkOutItem = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
        // With shared ship data, the grid is editable only if the workspace is checked out to the
        // current user. Otherwise its enabled state is left unchanged.
        if (checkOutItem != null && checkOutItem.UseSharedShipDataAndLibraries)
        {
            string userName;
            if (checkOutItem.IsCheckedOutToCurrentUser(out userName))
            {
                frameTableGrid.IsEnabled = true;
            }
            else
            {
                frameTableGrid.IsEnabled = false;
            }
        }
    }

    private void MultiUserMessage(MultiUserMessage message)
    {
        //only interested in subsribe / unsubscribe message on frametable
        if (message.ItemGroup.Any(item => item is Model.FrameTable) == false)
        {
            return;
        }

        // Subscribe disables the grid and UnSubscribe enables it. Other actions leave it as it is.
        switch (message.Action)
        {
            case EnumMultiUserAction.Subscribe:
                this.frameTableGrid.IsEnabled = false;
                break;
            case EnumMultiUserAction.UnSubscribe:
                this.frameTableGrid.IsEnabled = true;

                break;
        }
    }

    private void DGFrameTable_PasteStarting(object? sender, System.Windows.Controls.DataGridRowClipboardEventArgs e)
    {
        if(DataContext is FrameTableViewModel vm)
        {
            // A paste is bracketed by begin and end calls, so all pasted rows update the UI as one
            // batch.
            vm.FrameTable.LargeUiUpdateBegin();
        }
    }

    private void DGFrameTable_PasteEnding(object? sender, System.Windows.Controls.DataGridRowClipboardEventArgs e)
    {
        if (DataContext is FrameTableViewModel vm)
        {
            vm.FrameTable.LargeUiUpdateEnd();
        }
    }
}
