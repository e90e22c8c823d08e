/*
 * Code-behind for a grid of stiffener connection defaults, whose view model is cached from
 * DataContext whenever that changes. Editability follows the multi-user state: on load, and on
 * check-out or check-in messages that concern ship data, the grid is switched between read-only
 * and editable. Pasting full rows creates new table rows and matching StiffConnDefault entries
 * inside one undo transaction. Delete also runs in an undo transaction and either removes the
 * selected rows or clears the selected cells. Copy writes tab-separated lines joined by CR-LF to
 * the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls;

/// <summary>
/// Interaction logic for StiffConnDefaultsView.xaml
/// </summary>
public partial class StiffConnDefaultsView : UserControl, IUserControl
{
    private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
    private StiffConnDefaultsViewModel? _viewModel;
    /// <summary>
    /// Resolved once when the control is created. The delete handler uses it for its undo
    /// transaction.
    /// </summary>
    private IUndoRedoService? _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
    
    public StiffConnDefaultsView()
    {
        try
        {
            InitializeComponent();
            // The subscription makes MultiUserMessage run for every multi-user message. Any
            // exception from initialization or subscribing is only written to the console, and
            // construction still completes.
            ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<MultiUserMessage>(MultiUserMessage);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Receives the item selected in the grid in dg_SelectedCellsChanged.
    /// </summary>
    public BracketPropertyView PropertyView { get; internal set; }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Becomes null when the new DataContext is not a StiffConnDefaultsViewModel. The
        // null-checking handlers then do nothing.
        _viewModel = DataContext as StiffConnDefaultsViewModel;
    }

    private IWorkspaceItem GetShipDataWsItem()
    {
        var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        if (workspaceService.CurrentWorkspace == null)
        {
            return null;
        }

        // Returns the first ShipData child of the workspace. First throws if the workspace has
        // none.
        return ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().First();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // With multi-user storage enabled, the grid always starts read-only. It becomes editable
        // only through a later check-out message.
        if (PluginStorageService.IsMultiUserEnabled)
        {
            SetReadOnly(true);
        }
        else
        {
            if (ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace is PluginWorkspace pluginWorkspace)
            {
                if (pluginWorkspace.UseSharedShipDataAndLibraries)
                {
                    // Shared ship data is editable only while it is checked out to the current
                    // user. Without shared data, the grid keeps its current read-only state.
                    var shipData = GetShipDataWsItem();
                    if (pluginWorkspace.IsCheckedOutToCurrentUser(shipData, out _))
                    {
                        SetReadOnly(false);
                    }
                    else
                    {
                        SetReadOnly(true);
                    }
                }
            }
        }
    }

    private void MultiUserMessage(MultiUserMessage message)
    {
        // Messages about groups that hold no ShipData item leave the grid unchanged.
        if (!message.ItemGroup.Any(item => item is ShipData.Plugin.Model.ShipData))
        {
            return;
        }

        switch (message.Action)
        {
            // A check-out reported by this message makes the grid editable, and a check-in makes
            // it read-only again.
            case GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction.Checkout:
                SetReadOnly(false);
                break;
            case GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction.CheckIn:
                SetReadOnly(true);
                break;
        }
    }

    public void SetReadOnly(bool val)
    {
        dg.IsReadOnly = val;
    }

    private void dg_PasteStarting(object sender, DataGridRowClipboardEventArgs e)
    {
        // This is null when no view model is cached. The length comparison below then fails and no
        // custom paste happens.
        int? columnSTCount = _viewModel?.StiffConnDefaults.CsisShipData.DataSet.CStiffConnDefaults.Columns.Count;

        if (e.Item is List<String[]> clipData && clipData.Count > 0)
        {
            // Only the first clipboard line's field count is checked here. For example, with a
            // table of 5 columns, 5 fields start a full-row paste, while 4 fields leave the paste
            // untouched.
            if (clipData[0].Length == columnSTCount)
            {
                if (PasteFullRow(sender, clipData))
                {
                    // After a successful full-row paste, the event's list is emptied, so later
                    // paste handling for this event finds no rows left.
                    clipData.Clear();
                }
            }
        }
    }

    private bool PasteFullRow(object sender, List<string[]> clipData)
    {
        ShipDataDS.CStiffConnDefaultsDataTable? csisStdTemplateTable =
            _viewModel?.StiffConnDefaults.CsisShipData.DataSet.CStiffConnDefaults;
        if (clipData != null
            && clipData.Count > 0
            && csisStdTemplateTable is not null
            && clipData[0].Length == csisStdTemplateTable.Columns.Count)
        {
            DataGrid? dg = sender as DataGrid;
            if (dg != null)
            {
                IUndoRedoService? undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                if (undoRedoService is not null)
                {
                    // All rows pasted in one call form a single undo transaction. It is ended
                    // after the loop, or cancelled if any row fails.
                    undoRedoService.BeginUndoTransaction(string.Empty, null);
                }
                var pastedSTs = new List<StiffConnDefault>();
                try
                {
                    foreach (var objects in clipData)
                    {
                        // Each line is checked again. A line whose field count differs from the
                        // column count is skipped without error.
                        if (objects.Length == csisStdTemplateTable.Columns.Count)
                        {
                            // Lines whose first field begins with "m" are skipped.
                            if (!objects[0].StartsWith("m"))
                            {
                                ShipDataDS.CStiffConnDefaultsRow newRow = csisStdTemplateTable.NewCStiffConnDefaultsRow();

                                for (int i = 0; i < csisStdTemplateTable.Columns.Count; i++)
                                {
                                    // Empty fields leave the column at the new row's default
                                    // value.
                                    if (!string.IsNullOrEmpty(objects[i]))
                                    {
                                        if (csisStdTemplateTable.Columns[i].DataType == typeof(double))
                                        {
                                            // The parse uses the current culture and throws on bad
                                            // text. The catch below then cancels the undo
                                            // transaction, logs the error and returns false.
                                            newRow[i] = double.Parse(objects[i]);
                                        }
                                        else if (csisStdTemplateTable.Columns[i].DataType == typeof(string))
                                        {
                                            newRow[i] = objects[i];
                                        }
                                        else if (csisStdTemplateTable.Columns[i].DataType == typeof(int))
                                        {
                                            // Auto-increment integer columns are not copied, so
                                            // the table assigns their value. Columns of any type
                                            // other than double, string, int or bool are not
                                            // filled from the clipboard.
                                            if (!csisStdTemplateTable.Columns[i].AutoIncrement)
                                            {
                                                newRow[i] = int.Parse(objects[i]);
                                            }
                                        }
                                        else if (csisStdTemplateTable.Columns[i].DataType == typeof(bool))
                                        {
                                            newRow[i] = bool.Parse(objects[i]);
                                        }
                                    }
                                }

                                csisStdTemplateTable.AddCStiffConnDefaultsRow(newRow);
                                // Each new table row is wrapped in a StiffConnDefault and added to
                                // the view model's list, so the grid shows it.
                                var newST = new StiffConnDefault(newRow);
                                _viewModel.StiffConnDefaults.DefaultList.Add(newST);
                                pastedSTs.Add(newST);
                            }
                        }
                    }
                    if (undoRedoService is not null) undoRedoService.EndUndoTransaction();

                    if (pastedSTs.Count > 0)
                    {
                        // The selection is cleared first, then set to all pasted items, and the
                        // grid scrolls to the last one. For example, pasting 3 rows selects those
                        // 3 and shows the third.
                        dg.SelectedIndex = -1;
                        dg.SelectedItem = pastedSTs.First();
                        foreach (var st in pastedSTs)
                        {
                            dg.SelectedItems.Add(st);
                        }
                        dg.ScrollIntoView(pastedSTs.Last());
                    }
                    return true;
                }
                catch (Exception exc)
                {
                    if (undoRedoService is not null) undoRedoService.CancelUndoTransaction();
                    LogService.ErrorMessage("Paste", exc, true);
                }
            }
        }

        return false;
    }

    private void CanCopyST(object sender, CanExecuteRoutedEventArgs e)
    {
        // Copy is allowed only when the grid permits clipboard copy and at least one cell is
        // selected.
        e.CanExecute =  (sender is DataGrid dg && (dg.ClipboardCopyMode != DataGridClipboardCopyMode.None) && dg.SelectedCells.Count>0);
        e.Handled = true;
    }

    private void CopyST(object sender, ExecutedRoutedEventArgs e)
    {
        if (sender is DataGrid dg)
        {
            if (dg.SelectedItems.Count > 0)
            {
                List<string> stItems = new List<string>();
                // Each selected item of this type becomes one tab-separated line built from all of
                // its row's values.
                foreach (BracketTemplate st in dg.SelectedItems.OfType<BracketTemplate>())
                {
                    stItems.Add(string.Join("\t", st.dataRow.ItemArray.Select(p => p.ToString())));
                }
                if (stItems.Count > 0)
                {
                    if (dg.SelectedItem is BracketTemplate st)
                    {
                        List<string> columns = new List<string>();
                        foreach (var column in st.dataRow.Table.Columns)
                        {
                            columns.Add(column.ToString());
                        }
                        // When the current item is also of this type, a header line of
                        // tab-separated column names is put before the data lines.
                        stItems.Insert(0, string.Join("\t", columns));
                    }
                }
                Clipboard.SetData(DataFormats.Text, string.Join("\r\n", stItems));
            }
            else
            {
                if (dg.SelectedCells.Count > 0)
                {
                    List<string> selectedRowsData = new List<string>();

                    // Cells are grouped by their row item, so each selected row becomes one
                    // tab-separated line of the copied cell contents. The lines are then joined
                    // with CR-LF.
                    foreach (var rowCells in dg.SelectedCells.GroupBy(r => r.Item))
                    {
                        List<string> rowCellsData = new List<string>();
                        foreach (var cell in rowCells)
                        {
                            object val = cell.Column.OnCopyingCellClipboardContent(cell.Item);
                            rowCellsData.Add(val?.ToString());
                        }

                        selectedRowsData.Add(string.Join("\t", rowCellsData));
                    }

                    Clipboard.SetData(DataFormats.Text, string.Join("\r\n", selectedRowsData));
                }
            }
        }
        e.Handled = true;
    }


    private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Delete needs an editable grid, a view model, and at least one selected row or cell.
        e.CanExecute = sender is DataGrid  dg && !dg.IsReadOnly && _viewModel != null && (dg.SelectedItems.Count > 0 || dg.SelectedCells.Count > 0);
        e.Handled = true;
    }

    private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        if (_viewModel != null)
        {
            if (sender is DataGrid dg)
            {
                try
                {
                    
                    _undoRedoService?.BeginUndoTransaction(string.Empty, null);
                    System.ComponentModel.IEditableCollectionView itemsView = dg.Items;
                    // A row that is still being added or edited is committed before anything is
                    // removed.
                    if (itemsView.IsAddingNew || itemsView.IsEditingItem)
                        dg.CommitEdit(DataGridEditingUnit.Row, true);

                    if (dg.SelectedItems.Count > 0)
                    {
                        // The selected items are copied into a separate list first, so the loop
                        // does not enumerate SelectedItems while removals change the selection.
                        List<StiffConnDefault> toBeRemoved = new List<StiffConnDefault>();
                        foreach (var item in dg.SelectedItems)
                        {
                            if (item is StiffConnDefault st)
                            {
                                toBeRemoved.Add(st);
                            }
                        }

                        foreach (var st in toBeRemoved)
                        {
                            _viewModel.StiffConnDefaults.DefaultList.Remove(st);
                        }
                    }
                    else
                    {
                        // When no whole rows are selected, each selected cell is cleared instead.
                        // Its column binding path names the property that is set to null through
                        // reflection.
                        if (dg.SelectedCells.Count > 0)
                        {
                            foreach (DataGridCellInfo dataGridCellInfo in dg.SelectedCells)
                            {
                                if (dataGridCellInfo.Item is StiffConnDefault)
                                {
                                    // This cast throws if a column's clipboard binding is not a
                                    // Binding. The catch then logs the error and cancels the undo
                                    // transaction.
                                    string bindingPath = ((System.Windows.Data.Binding)dataGridCellInfo.Column.ClipboardContentBinding).Path.Path;
                                    System.Reflection.PropertyInfo? pInfo = dataGridCellInfo.Item.GetType().GetProperty(bindingPath);
                                    if (pInfo != null)
                                        pInfo.SetValue(dataGridCellInfo.Item, null, null);
                                }
                            }
                        }
                    }
                    _undoRedoService?.EndUndoTransaction();
                }
                catch (Exception exception)
                {
                    LogService.Error("Could not delete. ", exception, true, false);
                    _undoRedoService?.CancelUndoTransaction();
                }
            }
        }
        e.Handled = true;
    }

    private void CanAddNew(object sender, CanExecuteRoutedEventArgs e)
    {
        // Uses the grid field rather than the sender, so adding depends on that grid's read-only
        // state.
        e.CanExecute = !dg.IsReadOnly && _viewModel != null;
        e.Handled = true;
    }

    private void AddNew(object sender, ExecutedRoutedEventArgs e)
    {
        // Adds one empty StiffConnDefault to the view model's list.
        _viewModel.StiffConnDefaults.DefaultList.Add(new StiffConnDefault());
        e.Handled = true;
    }

    private void ThemedDataGrid_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        var val = masterScroll.VerticalOffset;
        // The wheel scrolls the outer scroll viewer instead of the grid. For example, at offset
        // 300 a delta of 120 moves the view to 180.
        masterScroll.ScrollToVerticalOffset(val - e.Delta);
    }

    private void dg_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
    {
        if (sender is DataGrid dataGrid)
        {
            // Only a current item of this type is passed to the property view. Other selections
            // leave it unchanged.
            if (dataGrid.CurrentItem is BracketTemplate rule)
            {
                PropertyView.CurrentSelected = rule;
            }
        }
    }

}
