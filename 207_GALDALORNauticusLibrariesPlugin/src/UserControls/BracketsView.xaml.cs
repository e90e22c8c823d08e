/*
 * Shows bracket templates from a BracketsViewModel in four WPF data grids (dgWebBrackets,
 * dgTriBrDetails, dgTripBrackets, dgBackBrackets). The filter handlers split the items by
 * attachment type and bracket type. The grids are read-only or editable depending on multi-user
 * messages and on whether the shared ship data is checked out to the current user. Copy writes
 * tab-separated rows to the clipboard, and paste turns rows of that shape back into new rows in
 * the CBracketTemplates table. Paste and delete each run inside one undo transaction. Selection
 * changes feed Selected and PropertyView.CurrentSelected.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.ShipData.Plugin;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for BracketsView.xaml
    /// </summary>
    public partial class BracketsView : UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl
    {
        /// <summary>
        /// Set only when DataContext changes, and null if the new DataContext is not a
        /// BracketsViewModel; handlers that dereference it without a null check assume it is set.
        /// </summary>
        private BracketsViewModel _viewModel;

        private readonly IWorkspaceService _workspaceService =
            ServiceContainer.Current.Resolve<IWorkspaceService>();

        /// <summary>
        /// Used by the delete handler; PasteFullRow resolves its own undo service instead.
        /// </summary>
        private IUndoRedoService _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

        /// <summary>
        /// Subscribing to MultiUserMessage lets ship data edits reported through the event
        /// aggregator switch the grids between read-only and editable. Any exception from
        /// InitializeComponent or the subscription is only written to the console.
        /// </summary>
        public BracketsView()
        {
            try
            {
                InitializeComponent();
                ServiceContainer.Current.Resolve<IEventAggregator>()
                      .Subscribe<MultiUserMessage>(MultiUserMessage);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Receives the bracket under the current cell in dg_SelectedCellsChanged, and is cleared
        /// when an expander becomes hidden.
        /// </summary>
        public BracketPropertyView PropertyView { get; internal set; }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _viewModel = DataContext as BracketsViewModel;
        }

        /// <summary>
        /// Returns the first ShipData child of the current workspace, or null when there is no
        /// workspace. First() throws if the workspace has no ShipData child.
        /// </summary>
        private IWorkspaceItem GetShipDataWsItem()
        {
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>();

            if (workspaceService.CurrentWorkspace == null)
            {
                return null;
            }

            return (workspaceService.CurrentWorkspace as PluginWorkspace).Children.OfType<Nauticus.ShipData.Plugin.Model.ShipData>().First();
        }

        /// <summary>
        /// The order of steps matters here: read-only state is decided first, because default
        /// brackets are only created for an editable view with an empty list. After that come
        /// sorting, clearing the selection, and debug views chosen by the held modifier keys.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (PluginStorageService.IsMultiUserEnabled)
            {
                SetReadOnly(true);
            }
            else
            {
                PluginWorkspace wks = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                if (wks != null && wks.UseSharedShipDataAndLibraries)
                {
                    IWorkspaceItem item = GetShipDataWsItem();

                    // Editing is allowed only while the ship data item is checked out to this
                    // user; otherwise all grids are locked.
                    if (wks.IsCheckedOutToCurrentUser(item, out string user))
                        SetReadOnly(false);
                    else
                        SetReadOnly(true);
                }
            }

            // SetReadOnly sets all grids to the same value, so dgWebBrackets stands for all of
            // them. When _viewModel is null the count comparison is null == 0, which is false, so
            // nothing is added.
            if (dgWebBrackets.IsReadOnly == false)
            {
                if (_viewModel?.Brackets.BracketList.Count == 0)
                {
                    _viewModel?.Brackets.AddDefaultBrackets();
                }
            }

            (dgWebBrackets.ItemsSource as ListCollectionView).CustomSort = new BracketSorter();
            (dgTriBrDetails.ItemsSource as ListCollectionView).CustomSort = new BracketSorter();
            (dgTripBrackets.ItemsSource as ListCollectionView).CustomSort = new BracketSorter();

            // Sort descriptions are only added when none exist, so a later Loaded event does not
            // append duplicates. The CustomSort assignments above simply replace the sorter each
            // time.
            if ((dgBackBrackets.ItemsSource as ListCollectionView)?.SortDescriptions.Count == 0)
            {
                ((dgBackBrackets.ItemsSource as ListCollectionView)).SortDescriptions.Add(new SortDescription("GroupBackingBracket", ListSortDirection.Ascending));
                ((dgBackBrackets.ItemsSource as ListCollectionView)).SortDescriptions.Add(new SortDescription("mId", ListSortDirection.Ascending));
            }

            // Clear selection
            if (dgWebBrackets.SelectedIndex > -1)
                dgWebBrackets.SelectedIndex = -1;
            // Clearing every grid's selection avoids a row being preselected when the view is
            // shown.
            if (dgTriBrDetails.SelectedIndex > -1)
                dgTriBrDetails.SelectedIndex = -1;
            if (dgTripBrackets.SelectedIndex > -1)
                dgTripBrackets.SelectedIndex = -1;
            if (dgBackBrackets.SelectedIndex > -1)
                dgBackBrackets.SelectedIndex = -1;

            // The modifiers must match exactly. Ctrl+Alt held while the view loads opens the
            // temporary CSIS connections debug view, and Ctrl+Shift shows the CSIS data set.
            if (Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control))
            {
                ShipData.Plugin.Model.ShipData shipData = ShipData.Plugin.Model.ShipData.CurrentInstance();
                if (shipData?.TemporaryCsisConnections != null)
                {
                    shipData.TemporaryCsisConnections.ViewDebug();
                }
            }
            else if (Keyboard.Modifiers == (ModifierKeys.Shift | ModifierKeys.Control))
            {
                ShipData.Plugin.Model.ShipData shipData = ShipData.Plugin.Model.ShipData.CurrentInstance();
                if (shipData?.CsisShipData != null)
                {
                    ShipDataPlugin.Debug_ViewDataset(shipData.CsisShipData.DataSet);
                }
            }
        }

        /// <summary>
        /// Messages whose ItemGroup holds no ShipData are ignored. Modified locks the grids,
        /// Unmodified unlocks them, and any other action changes nothing.
        /// </summary>
        private void MultiUserMessage(MultiUserMessage message)
        {
            if (message.ItemGroup.Any(item => item is GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData) == false)
                return;

            switch (message.Action)
            {
                case EnumMultiUserAction.Modified:
                    SetReadOnly(true);
                    break;
                case EnumMultiUserAction.Unmodified:
                    SetReadOnly(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Besides setting each grid, this disables the whole control when val is true, so buttons
        /// and expanders are locked as well.
        /// </summary>
        public void SetReadOnly(bool val)
        {
            dgBackBrackets.IsReadOnly = val;
            dgTriBrDetails.IsReadOnly = val;
            dgWebBrackets.IsReadOnly = val;
            dgTripBrackets.IsReadOnly = val;
            this.IsEnabled = (val == false);
        }

        /// <summary>
        /// If the first clipboard row has exactly as many fields as CBracketTemplates has columns
        /// (the shape CopyST writes for whole rows), the rows are added as new records. Otherwise
        /// the grid's own cell paste goes ahead, and the static defaults are set first for any
        /// bracket it creates. If _viewModel is null, expected is null and the length test is
        /// false.
        /// </summary>
        private void dg_PasteStarting(object sender, DataGridRowClipboardEventArgs e)
        {
            var expected = _viewModel?.Brackets.CsisShipData.DataSet.CBracketTemplates.Columns.Count;

            var clipData = e.Item as List<string[]>;
            if (clipData != null && clipData.Count > 0 && clipData[0].Length == expected)
            {
                PasteFullRow(sender, clipData);
                // Emptying the clipboard list stops the grid from pasting the same rows again into
                // the cells. A whole-row paste that fails is not passed on to cell paste either;
                // the error has already been logged by PasteFullRow.
                clipData.Clear();
                return;
            }

            // The tripping grid only holds TripBracket rows with bracket type None, so new rows
            // pasted there must get those defaults. Other grids copy the types of the bracket
            // under the current cell.
            if (sender == dgTripBrackets)
            {
                BracketTemplate.CurrentDefaultAttachmentType = StiffenerAttachmentTypes.TripBracket;
                BracketTemplate.CurrentDefaultBracketType = BracketTypes.None; // Force reset default bracket type.
            }
            else
            {
                DataGrid dg = sender as DataGrid;
                if (dg != null)
                {
                    BracketTemplate selectedBracket = dg.CurrentCell.Item as BracketTemplate;
                    if (selectedBracket != null)
                    {
                        BracketTemplate.CurrentDefaultAttachmentType = selectedBracket.mAttachmentType;
                        BracketTemplate.CurrentDefaultBracketType = selectedBracket.mBracketType;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true after all rows are added; returns false when the table, grid or row width
        /// does not match, or when any row fails. Each clipboard row whose width matches and whose
        /// first field does not start with "m" becomes a new table row and a BracketTemplate in the
        /// list, so a header line beginning that way is skipped.
        /// </summary>
        private bool PasteFullRow(object sender, List<string[]> clipData)
        {
            var table = _viewModel?.Brackets.CsisShipData.DataSet.CBracketTemplates;
            if (clipData != null
                && clipData.Count > 0
                && table != null
                && clipData[0].Length == table.Columns.Count)
            {
                DataGrid dg = sender as DataGrid;
                if (dg != null)
                {
                    // One undo transaction wraps all the rows, so the whole paste undoes as a
                    // single step.
                    IUndoRedoService undoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

                    if (undoService is not null)
                        undoService.BeginUndoTransaction(string.Empty);

                    var added = new List<BracketTemplate>();

                    try
                    {
                        foreach (var row in clipData)
                        {
                            if (row.Length == table.Columns.Count && !row[0].StartsWith("m"))
                            {
                                CBracketTemplatesRow newRow = table.NewCBracketTemplatesRow();
                                for (int ix = 0; ix < table.Columns.Count; ix++)
                                {
                                    // Empty fields are skipped, so those columns keep the new
                                    // row's defaults; a DBNull value copied by CopyST becomes an
                                    // empty field here.
                                    if (string.IsNullOrEmpty(row[ix])) continue;

                                    // Values are parsed according to the column type. A value that
                                    // cannot be parsed throws, which ends in the catch block and
                                    // cancels the transaction. Columns of any other type are left
                                    // unset.
                                    if (table.Columns[ix].DataType == typeof(double))
                                    {
                                        newRow[ix] = double.Parse(row[ix]);
                                    }
                                    else if (table.Columns[ix].DataType == typeof(string))
                                    {
                                        newRow[ix] = row[ix];
                                    }
                                    else if (table.Columns[ix].DataType == typeof(int))
                                    {
                                        // Auto-increment columns are not copied, so the table
                                        // assigns the new row its own id instead of repeating the
                                        // source row's id.
                                        if (!table.Columns[ix].AutoIncrement)
                                            newRow[ix] = int.Parse(row[ix]);
                                    }
                                    else if (table.Columns[ix].DataType == typeof(bool))
                                    {
                                        newRow[ix] = bool.Parse(row[ix]);
                                    }
                                }

                                // The row is added to the table before it is wrapped, so the
                                // BracketTemplate refers to a row that is already in the data set.
                                table.AddCBracketTemplatesRow(newRow);

                                var bracket = new BracketTemplate(newRow);
                                _viewModel.Brackets.BracketList.Add(bracket);
                                added.Add(bracket);
                            }
                        }

                        if (undoService is not null)
                            undoService.EndUndoTransaction();

                        // Setting SelectedIndex to -1 drops the old selection. The pasted brackets
                        // then become the selection, and the view scrolls to the last one.
                        if (added.Count > 0)
                        {
                            dg.SelectedIndex = -1;
                            dg.SelectedItem = added.First();
                            foreach (var addedBracket in added)
                            {
                                dg.SelectedItems.Add(addedBracket);
                            }

                            dg.ScrollIntoView(added.Last());
                        }

                        return true;
                    }
                    catch (Exception e)
                    {
                        if (undoService is not null)
                            undoService.CancelUndoTransaction();

                        // The exception is logged and the method returns false; dg_PasteStarting
                        // still clears the clipboard list afterwards.
                        LogService.ErrorMessage("Paste", e, true);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copy is offered only when the grid's copy mode allows it and at least one cell is
        /// selected.
        /// </summary>
        private void CanCopyST(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            e.CanExecute = dataGrid != null && dataGrid.ClipboardCopyMode != DataGridClipboardCopyMode.None && dataGrid.SelectedCells.Count > 0;
            e.Handled = true;
        }

        /// <summary>
        /// With whole rows selected, each bracket's data row values are joined by tabs, one line
        /// per row, with a header line of column names in front. For example, values 7, "Web" and
        /// 0.5 give "7\tWeb\t0.5". Each line then has exactly one field per table column, which is
        /// what dg_PasteStarting tests for. With only cells selected, the text the columns show is
        /// copied instead.
        /// </summary>
        private void CopyST(object sender, ExecutedRoutedEventArgs e)
        {
            DataGrid dg = sender as DataGrid;

            if (dg != null)
            {
                if (dg.SelectedItems.Count > 0)
                {
                    var copiedRows = new List<string>();

                    foreach (var selectedBracket in dg.SelectedItems.OfType<BracketTemplate>())
                    {
                        string rowData = string.Join("\t",
                            selectedBracket.dataRow.ItemArray
                                .Select(p => p.ToString()));
                        copiedRows.Add(rowData);
                    }

                    // The header line is added only when SelectedItem is a BracketTemplate. It is
                    // inserted at index 0 so it comes before the data lines.
                    if (copiedRows.Count > 0)
                    {
                        BracketTemplate selectedBracket = dg.SelectedItem as BracketTemplate;
                        if (selectedBracket != null)
                        {
                            var columns = new List<string>();

                            foreach (var item in selectedBracket.dataRow.Table.Columns)
                            {
                                columns.Add(item.ToString());
                            }

                            copiedRows.Insert(0, string.Join("\t",columns));
                        }
                    }

                    // If none of the selected items is a BracketTemplate, copiedRows stays empty
                    // and an empty string is placed on the clipboard.
                    Clipboard.SetData(DataFormats.Text, string.Join("\r\n", copiedRows));
                }
                else if (dg.SelectedCells.Count > 0)
                {
                    // Cells are grouped by their row item, giving one tab-separated line per row
                    // in the order SelectedCells lists them.
                    var groups = new List<string>();

                    foreach (var row in dg.SelectedCells
                        .GroupBy(r => r.Item))
                    {
                        var values = new List<string>();

                        foreach (var col in row)
                        {
                            var content = col.Column.OnCopyingCellClipboardContent(col.Item);
                            values.Add(content?.ToString());
                        }

                        groups.Add(string.Join("\t", values));
                    }

                    Clipboard.SetData(DataFormats.Text, string.Join("\r\n", groups));
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Delete needs an editable grid, a view model and some selection; setting e.Handled stops
        /// the grid's own delete check from running.
        /// </summary>
        private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid is not null && dataGrid.IsReadOnly == false && _viewModel is not null
            && (dataGrid.SelectedItems.Count > 0 || dataGrid.SelectedCells.Count > 0))
                e.CanExecute = true;
            else
                e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// When whole rows are selected, their brackets are removed from the list. When only cells
        /// are selected, the property each cell's clipboard binding names is set to null. All
        /// changes share one undo transaction, which is cancelled if anything throws.
        /// </summary>
        private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (_viewModel is not null)
            {
                DataGrid dataGrid = sender as DataGrid;
                if (dataGrid is not null)
                {
                    try
                    {
                        _undoRedoService?.BeginUndoTransaction(string.Empty);

                        // A row still being added or edited is committed first, so removing items
                        // does not happen while an edit transaction is open.
                        var collectionView = dataGrid.Items as IEditableCollectionView;
                        if (collectionView.IsAddingNew || collectionView.IsEditingItem)
                        {
                            dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                        }

                        if (dataGrid.SelectedItems.Count > 0)
                        {
                            // The brackets are collected first because removing them from
                            // BracketList changes SelectedItems while it is being enumerated.
                            var bracketList = new List<BracketTemplate>();
                            foreach (var selectedItem in dataGrid.SelectedItems)
                            {
                                var bracket = selectedItem as BracketTemplate;
                                if (bracket is not null)
                                {
                                    bracketList.Add(bracket);
                                }
                            }

                            foreach (var bracket in bracketList)
                            {
                                _viewModel.Brackets.BracketList.Remove(bracket);
                            }

                            // After removal, Selected becomes whatever is still selected. If
                            // nothing is selected, LastOrDefault returns a default cell info whose
                            // Item is null, so Selected becomes null.
                            BracketTemplate selectedStiffener = dataGrid.SelectedItem as BracketTemplate;
                            if (selectedStiffener != null)
                            {
                                this.Selected = selectedStiffener;
                            }
                            else
                            {
                                var last = dataGrid.SelectedCells.LastOrDefault();
                                Selected = last.Item as BracketTemplate;
                            }
                        }
                        else if (dataGrid.SelectedCells.Count > 0)
                        {
                            foreach (DataGridCellInfo dataGridCell in dataGrid.SelectedCells)
                            {
                                if (dataGridCell.Item is BracketTemplate)
                                {
                                    // The property name comes from the binding path, so only paths
                                    // that name a property directly on BracketTemplate are
                                    // cleared; other cells are left unchanged.
                                    string fieldName = (dataGridCell.Column.ClipboardContentBinding as Binding).Path.Path;
                                    PropertyInfo propertyInfo = dataGridCell.Item.GetType().GetProperty(fieldName);
                                    if (propertyInfo != null)
                                    {
                                        propertyInfo.SetValue(dataGridCell.Item, null, null);
                                    }
                                }
                            }
                        }

                        _undoRedoService?.EndUndoTransaction();
                    }
                    catch (Exception ex)
                    {
                        LogService.Error($"Could not delete bracket. ", ex);
                        _undoRedoService?.CancelUndoTransaction();
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Like the Loaded handler, this uses dgWebBrackets' read-only state to stand for all
        /// grids.
        /// </summary>
        private void CanAddNew(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = dgWebBrackets.IsReadOnly == false && _viewModel != null;
            e.Handled = true;
        }

        /// <summary>
        /// If the current row has an attachment type other than None, a bracket with the same
        /// attachment and bracket types is added at once. Otherwise the dialog asks for both. If
        /// the dialog is cancelled, nothing is added and the command stays unhandled.
        /// </summary>
        private void AddNew(object sender, ExecutedRoutedEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null)
            {
                BracketTemplate selectedBracket = dg.CurrentItem as BracketTemplate;

                if (selectedBracket != null && selectedBracket.mAttachmentType != StiffenerAttachmentTypes.None)
                {
                    _viewModel.Brackets.BracketList.Add(new BracketTemplate()
                    {
                        mAttachmentType = selectedBracket.mAttachmentType,
                        mBracketType = selectedBracket.mBracketType
                    });

                    e.Handled = true;
                    return;
                }
            }

            NewBracketDialogue dialog = new NewBracketDialogue();
            if (dialog.ShowDialog() == true)
            {
                _viewModel.Brackets.BracketList.Add(new BracketTemplate()
                {
                    mAttachmentType = dialog.mAttachmentType,
                    mBracketType = dialog.mBracketType
                });
                e.Handled = true;
            }
        }

        /// <summary>
        /// The wheel is forwarded to the outer scroll viewer so the page scrolls rather than the
        /// grid. A forward notch has a positive Delta, for example 120, which moves the offset up
        /// by 120.
        /// </summary>
        private void ThemedDataGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            masterScroll.ScrollToVerticalOffset(masterScroll.VerticalOffset - e.Delta);
        }

        /// <summary>
        /// Uses the grid's CurrentItem, the row of the focused cell, rather than the selected
        /// items. A cell outside a bracket row leaves Selected as it was.
        /// </summary>
        private void dg_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            var dg = sender as DataGrid;
            if (dg != null)
            {
                var stiffener = dg.CurrentItem as BracketTemplate;
                if (stiffener != null)
                {
                    if (PropertyView != null)
                        PropertyView.CurrentSelected = stiffener;
                    this.Selected = stiffener;
                }

            }
        }

        /// <summary>
        /// Updated by cell selection changes and after a row delete; it can become null after a
        /// delete.
        /// </summary>
        public BracketTemplate Selected { get; private set; }

        /// <summary>
        /// Only the tripping grid supplies its own new item. That item uses TripBracket with
        /// bracket type None, so Filter_TrippingBrackets accepts it, and material id 1. Other grids
        /// create their items by default construction.
        /// </summary>
        private void dg_AddingNewItem(object sender, System.Windows.Controls.AddingNewItemEventArgs e)
        {
            if (sender == dgTripBrackets)
            {
                e.NewItem = new BracketTemplate()
                {
                    mAttachmentType = StiffenerAttachmentTypes.TripBracket,
                    mBracketType = BracketTypes.None,
                    mMaterialId = 1
                };
            }
        }

        /// <summary>
        /// A cell whose text is drawn in transparent, and so cannot be seen, cannot be edited.
        /// </summary>
        private void dgCell_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            TextBlock textBlock = e.Column.GetCellContent(e.Row) as TextBlock;
            if (textBlock is not null)
            {
                e.Cancel = textBlock.Foreground == Brushes.Transparent;
            }
        }

        private void Filter_WebStiffBrackets(object sender, FilterEventArgs e)
        {
            BracketTemplate bracketTemplate = e.Item as BracketTemplate;
            e.Accepted = bracketTemplate != null && (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.WebStiff);
        }

        /// <summary>
        /// Together with Filter_TrippingBrackets, this splits TripBracket items by whether their
        /// bracket type is None: the items with a bracket type show here.
        /// </summary>
        private void Filter_TrippingBracketDetails(object sender, FilterEventArgs e)
        {
            BracketTemplate bracketTemplate = e.Item as BracketTemplate;
            e.Accepted = bracketTemplate != null && (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.TripBracket) && (bracketTemplate.mBracketType != BracketTypes.None);
        }

        private void Filter_BackingBrackets(object sender, FilterEventArgs e)
        {
            BracketTemplate bracketTemplate = e.Item as BracketTemplate;
            e.Accepted = bracketTemplate != null && (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.BackingBracket);
        }

        /// <summary>
        /// Accepts every bracket that is not a TripBracket, whatever its attachment type.
        /// </summary>
        private void Filter_ToeAndBrackets(object sender, FilterEventArgs e)
        {
            BracketTemplate bracketTemplate = e.Item as BracketTemplate;
            e.Accepted = bracketTemplate != null && (bracketTemplate.mAttachmentType != StiffenerAttachmentTypes.TripBracket);
        }

        private void Filter_TrippingBrackets(object sender, FilterEventArgs e)
        {
            BracketTemplate bracketTemplate = e.Item as BracketTemplate;
            e.Accepted = bracketTemplate != null && (bracketTemplate.mAttachmentType == StiffenerAttachmentTypes.TripBracket) && (bracketTemplate.mBracketType == BracketTypes.None);
        }

        /// <summary>
        /// The button sits in a group header, so its DataContext is the group. The new bracket
        /// copies the attachment and bracket types of the group's first item, and an empty group
        /// adds nothing.
        /// </summary>
        private void NewWebStiffBracket_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b != null)
            {
                CollectionViewGroup row = (b).DataContext as CollectionViewGroup;
                if (row != null)
                {
                    BracketTemplate bt = row.Items.FirstOrDefault() as BracketTemplate;
                    if (bt != null)
                    {
                        _viewModel.Brackets.BracketList.Add(new BracketTemplate()
                        {
                            mAttachmentType = bt.mAttachmentType,
                            mBracketType = bt.mBracketType,
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the Loaded handler, this adds default brackets even when the list already has
        /// items.
        /// </summary>
        private void MakeDefaultBrackets_Click(object sender, RoutedEventArgs e)
        {
            _viewModel?.Brackets.AddDefaultBrackets();
        }

        private void dg_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// When an expander is hidden, the property view is cleared, so it no longer shows a
        /// bracket from a grid that is out of sight.
        /// </summary>
        private void Expander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            object o = e.NewValue;
            if (o is bool && (bool)o == false)
            {
                if (PropertyView != null) PropertyView.CurrentSelected = null;
            }
        }
    }
}
