/*
 * Manages the material library editor, which shows one list of materials in two grids: materials
 * with type below 5 in dataGridMat and type 5 or above in dataGridMatAlu. On load, the control
 * builds a separate filtered view for each grid and links the frame table. It then sets whether
 * materialGrid can be edited, based on the multi-user and shared-library settings. Multi-user
 * check-out and check-in messages from the event aggregator keep that setting current afterwards.
 * Deleting rows and starting edits are limited to materials that are not read-only, and each
 * delete runs as one undo transaction.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridRowClipboardEventArgs = System.Windows.Controls.DataGridRowClipboardEventArgs;
using DataGridRowEditEndingEventArgs = System.Windows.Controls.DataGridRowEditEndingEventArgs;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for MaterialControl.xaml
    /// </summary>
    public partial class MaterialControl : UserControl, IUserControl
    {
        public MaterialControl()
        {
            InitializeComponent();
            // The view model is created here, before any handler runs, because the load, delete
            // and message handlers all cast DataContext to MaterialsViewModel.
            DataContext = new MaterialsViewModel();
            
            // Listen for MultiUserMessages
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The handler changes materialGrid directly, so the subscription relies on
            // InitializeComponent having run first.
            eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
        }

        private IWorkspaceItem GetShipDataWsItem()
        {
            var service = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (service.CurrentWorkspace == null) return null;
            // First() throws if the workspace has no ShipData child, but returns null when no
            // workspace is open.
            return ((PluginWorkspace)service.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().First();
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            RelationalList<Material> lisMaterials;
            lisMaterials = (DataContext as MaterialsViewModel).Materials.MaterialList;

            // Each CollectionViewSource creates its own view of the shared list, so the two grids
            // can use different filters on the same materials.
            var dataView = new CollectionViewSource { Source = lisMaterials }.View;
            // If the ShipData instance or its Csis data is missing, the ?? false makes the code
            // use the non-CSR-H filter.
            if ( ShipData.Plugin.Model.ShipData.CurrentInstance()?.CsisShipData?.IsCSR_H() ?? false )
            {
                // For CSR-H
                dataView.Filter = item => item is Material m && m.MaterialTypeId < 5 && m.mId != 5  && m.mId != 6;
            }
            else
            {
                // For example, a material with MaterialTypeId 4 appears in this grid, and one with
                // 5 appears only in the aluminium grid.
                dataView.Filter = item => item is Material m && m.MaterialTypeId < 5;
            }
            dataGridMat.ItemsSource = dataView;

            var dataViewAludata = new CollectionViewSource { Source = lisMaterials }.View;
            dataViewAludata.Filter = item => ((Material)item).MaterialTypeId >= 5;
            dataGridMatAlu.ItemsSource = dataViewAludata;

            try
            {
                var wss = ServiceContainer.Current.Resolve<IWorkspaceService>();
                (this.DataContext as MaterialsViewModel).Materials.FrameTable = ((PluginWorkspace)wss?.CurrentWorkspace).Children.OfType<IFrameTable>().FirstOrDefault();
                
                // In multi-user mode the grid starts locked, and it is unlocked only when a
                // CheckedOut message for ship data arrives.
                if (PluginStorageService.IsMultiUserEnabled)
                {
                    this.materialGrid.IsEnabled = false;
                    return;
                }
                
                var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                
                //Check if we have opened the model in Nauticus Hull with 'Modify any library' flag off in which case we should not allow edit.
                if (workspace.UseSharedShipDataAndLibraries)
                {
                    // When shared libraries are used, edits are allowed only if the ship data item
                    // is checked out to the current user; otherwise the grid's enabled state is
                    // left unchanged.
                    var shipDataItem = GetShipDataWsItem();

                    string userName;
                    if (workspace.IsCheckedOutToCurrentUser(shipDataItem, out userName))
                    {
                        this.materialGrid.IsEnabled = true;
                    }
                    else
                    {
                        this.materialGrid.IsEnabled = false;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception in this block, including one caused by a missing workspace, is
                // logged instead of being rethrown.
                LogService.Error(exception, true);
            }
          }

        private void MultiUserMessage(MultiUserMessage message)
        {
            // Messages that do not involve a ShipData item have no effect on the material grid.
            if (!message.ItemGroup.Any(item => item is ShipData.Plugin.Model.ShipData))
            {
                return;
            }

            // Actions other than CheckedOut and CheckedIn leave the grid as it is.
            switch (message.Action)
            {
               case EnumMultiUserAction.CheckedOut:
                    materialGrid.IsEnabled = true;
                   break;
               case EnumMultiUserAction.CheckedIn:
                   materialGrid.IsEnabled = false;
                   break;
           }
        }
        
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        // Delete row
        private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var ctx = this.DataContext as MaterialsViewModel;
            if (ctx == null) return;

            var dataGrid = sender as DataGrid;

            if (dataGrid != null)
            {
                // Pending cell edits are cancelled and committed before the modal confirmation
                // dialog appears.
                dataGrid.CancelEdit();
                dataGrid.CommitEdit();

                MessageBoxResult result = MessageBox.Show("If any structure use this material, calculations will default to VL-NS unless replaced by another material.\n\nDelete material?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.No)
                {
                    e.Handled = true;
                    return;
                }
                
                // All selected deletions go into one undo transaction, so a single undo restores
                // them together.
                var undoRedo = ServiceContainer.Current.Resolve<IUndoRedoService>();
                try
                {
                    undoRedo?.BeginUndoTransaction(string.Empty);
                    
                    IEditableCollectionView items = dataGrid.Items;
                    // An open row edit or new row is committed before deleting, so the grid is not
                    // left mid-edit.
                    if (items.IsAddingNew || items.IsEditingItem)
                        dataGrid.CommitEdit(DataGridEditingUnit.Row, true);


                    // The selection is copied first because deleting materials can change
                    // SelectedItems while it is being enumerated.
                    var items1 = new object[dataGrid.SelectedItems.Count];
                    dataGrid.SelectedItems.CopyTo(items1, 0);

                    foreach (var item in items1)
                    {
                        // Read-only materials are skipped silently, even when they are selected
                        // together with editable ones.
                        if (item is Material material && !material.IsReadOnly) 
                            ctx.Materials.DeleteMaterial(material);
                    }

                    undoRedo?.EndUndoTransaction();
                }
                catch (Exception error)
                {
                    LogService.Error("Error deleting material row.", error, true);
                    // If any deletion fails, the whole transaction is cancelled after the error is
                    // logged.
                    undoRedo?.CancelUndoTransaction();   
                }
            }
            // The command is marked handled even when the sender is not a DataGrid.
            e.Handled = true;
        }

        private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;

            var dataGrid = sender as DataGrid;

            if (dataGrid != null)
            {
                foreach (var item in dataGrid.SelectedItems)
                {
                    // Delete is enabled as soon as one selected editable Material is found, so a
                    // mixed selection can still be deleted.
                    if (item is Material material && !material.IsReadOnly)
                    {
                        e.CanExecute = true;
                        return;
                    }
                }
            }

            e.CanExecute = false;
        }
        private void dataGridMat_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Moving to another cell commits the current edit.
            dataGridMat.CommitEdit();
        }

        private void dataGridMat_BeginningEdit(object? sender, DataGridBeginningEditEventArgs e)
        {
            // Read-only materials cannot enter edit mode at all.
            if(((Material)e.Row.Item).IsReadOnly)
                e.Cancel = true;
        }

        private void DataGridMatAlu_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            Material material = new Material();
            material.Name = material.Name.Replace("Material", "Aluminium");
            // Type 5 makes a new row pass the aluminium filter (>= 5) and fail the steel filter (<
            // 5), so it stays in this grid.
            material.MaterialTypeId = 5;
            material.TensileStrength = 300;
            material.MaterialFactor_f1_welded = 0.0;
            material.MaterialFactor_f1_unwelded = 0.0;
            e.NewItem = material;
        }

        private void dataGridMatAlu_PasteEnding(object sender, DataGridRowClipboardEventArgs e)
        {
            (this.dataGridMat.ItemsSource as ICollectionView)?.Refresh();
        }
    }
}
