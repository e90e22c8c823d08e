/*
 * Extends the themed data grid with spreadsheet-style paste, undoable delete, header-aware copy
 * and Tab-to-commit on the last row. A class-level command binding sends Paste to OnExecutedPaste.
 * OnExecutedPaste parses the clipboard through ClipboardHelper, picks a starting cell from the
 * current cell or the selection, and may tile the data to fill a larger rectangular selection. It
 * then appends new items when rows are needed and writes each visible cell, either through the
 * column or through a type-converting path. Paste and delete run inside an undo transaction from
 * the service container when IsUndoEnabled is set. Copy rewrites the HTML clipboard format
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.DataGrid;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.ModelCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// Derived data grid control.
    /// The Tab key on the last cell of the last row commits the row edit.
    /// CTRL-V is intercepted to paste clipboard content into grid.  When pasting into a selection with more cells
    /// than clipboard data, data is repeated to fill the selection.  When the selection is smaller, then the minimum
    /// rectangle (of data) is pasted into the grid.
    /// </summary>
    public class DataGridWithPaste : ThemedDataGrid
    {
        /// <summary>
        /// Backing field for DisableUserPasteToNewRows. When true, paste never appends items, even
        /// if CanUserAddRows is set.
        /// </summary>
        private bool disableUserPasteToNewRows;
        /// <summary>
        /// PasteStarting fires with the raw parsed data before any checks, so that data can be
        /// null. PasteEnding fires with the last pasted item and the pasted column range. When the
        /// paste is rejected, it fires with the clipboard rows as the item and zero indexes.
        /// </summary>
        public event EventHandler<DataGridRowClipboardEventArgs> PasteEnding;
        public event EventHandler<DataGridRowClipboardEventArgs> PasteStarting;
        public event EventHandler<ExecutedRoutedEventArgs> DeleteEnding;
        public event EventHandler<ExecutedRoutedEventArgs> DeleteStarting;
        /// <summary>
        /// When false, neither paste nor delete opens an undo transaction.
        /// </summary>
        public bool IsUndoEnabled { get; set; } = true;
        /// <summary>
        /// Registering on the class, rather than on each instance, makes every grid of this type
        /// handle ApplicationCommands.Paste (Ctrl+V) through the static handlers below.
        /// </summary>
        static DataGridWithPaste()
        {
            CommandManager.RegisterClassCommandBinding(typeof(DataGridWithPaste), new CommandBinding(ApplicationCommands.Paste, OnExecutedPaste, OnCanExecutePaste));
        }
        public DataGridWithPaste()
        {
             this.PreviewKeyDown += DataGridWithPaste_PreviewKeyDown;
        }

        /// <summary>
        /// The second-last item is checked because, with CanUserAddRows, the last item is the
        /// new-row placeholder. Items.Count &gt; 1 guarantees that Count - 2 is a valid index. The
        /// source must not be a DataGridCell, so the key comes from an editing element inside the
        /// cell.
        /// </summary>
        private void DataGridWithPaste_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Tab key pressed
            if (this.IsReadOnly == false && e.Key == Key.Tab && (e.OriginalSource as DataGridCell) == null && this.Items.Count > 1)
            {
                // the item at the second last row 
                // the column is the last column
                if (this.CurrentCell.Item == this.Items[this.Items.Count - 2] && this.CurrentColumn.DisplayIndex == this.Columns.Count - 1)
                {
                    this.CommitEdit(DataGridEditingUnit.Row, true);
                }
            }
        }
        private static void OnCanExecutePaste(object target, CanExecuteRoutedEventArgs args)
        {
            ((DataGridWithPaste)target).OnCanExecutePaste(args);
        }
        /// <summary>
        /// Paste is disabled for a read-only grid. The event is marked handled so routing stops at
        /// this grid.
        /// </summary>
        protected virtual void OnCanExecutePaste(CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = IsReadOnly == true ? false : this.CurrentCell != null;
            args.Handled = true;
        }
        /// <summary>
        /// Forwards to the virtual instance method so subclasses can override it. An exception
        /// thrown while pasting is caught here and does not leave the command.
        /// </summary>
        private static void OnExecutedPaste(object target, ExecutedRoutedEventArgs args)
        {
            try
            {
                ((DataGridWithPaste)target).OnExecutedPaste(args);
            }
            catch
            {
            }
        }
        protected virtual void OnExecutedPaste(ExecutedRoutedEventArgs args)
        {
            var devLanguage = FrameworkElement.LanguageProperty.GetMetadata(typeof(DataGridWithPaste)).DefaultValue;
            var clipboardData = ClipboardHelper.ParseClipboardData();
            var currentCultureLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);
            if (PasteStarting != null)
            {
                // Subscribers are notified before the empty check, so they also see a paste that
                // does nothing.
                PasteStarting(this, new DataGridRowClipboardEventArgs(clipboardData, 0, 0, false));
            }
            if (clipboardData == null || clipboardData.Count == 0)
            {
                return;
            }

            MouseCursor.SetBusyState();
            // Null when undo is disabled or no service is registered. A using block over null is
            // legal and does nothing on exit.
            var undoScope = this.GetUndoScope();

            using (undoScope)
            {
                // where to start pasting data
                int pastingRowIndex = this.Items.IndexOf(this.CurrentItem);
                // By default pasting starts at the current item and current column, with -1 when
                // there is no current column.
                int pastingColumnIndex = this.CurrentColumn?.DisplayIndex ?? -1;
                int remainingNewRows = 0;
                int visibleColumns = this.Columns.Count(c => c.Visibility == Visibility.Visible);
                // A selected row, a grid that allows adding rows, and a first clipboard row at
                // least as wide as the visible columns mean whole rows are appended. Pasting then
                // starts at the last item (the placeholder position) in the first visible column.
                // Example: 4 visible columns and 3 clipboard rows of 4 cells give remainingNewRows
                // = 3.
                if (this.SelectedItem != null && this.CanUserAddRows && clipboardData[0].Length >= visibleColumns)
                {
                    pastingRowIndex = this.Items.Count - 1;
                    pastingColumnIndex = this.Columns.Where(c => c.Visibility == Visibility.Visible).Min(c => c.DisplayIndex);
                    remainingNewRows = clipboardData.Count;
                    this.UnselectAll(); // clear any current selection so we only get the new row.
                    this.CurrentCell = new DataGridCellInfo(this.Items[pastingRowIndex], this.ColumnFromDisplayIndex(0));
                }
                else if (this.SelectionMode == DataGridSelectionMode.Extended && this.SelectedCells.Count > clipboardData.Count * clipboardData[0].Length && this.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    int selectedrows = clipboardData.Count;
                    int selectedcols = clipboardData[0].Length;
                    Dictionary<int, int> rowsSelectedCellCount = new Dictionary<int, int>();
                    Dictionary<int, int> colsSelectedCellCount = new Dictionary<int, int>();
                    int allSelectedCellInGrid = 0;
                    foreach (var cellitem in this.SelectedCells)
                    {
                        if (cellitem.Column.Visibility == Visibility.Visible)
                        {
                            allSelectedCellInGrid++;
                            var rowIndex = this.Items.IndexOf(cellitem.Item);
                            if (rowsSelectedCellCount.ContainsKey(rowIndex))
                            {
                                rowsSelectedCellCount[rowIndex] += 1;
                            }
                            else
                            {
                                rowsSelectedCellCount.Add(rowIndex, 1);
                            }
                            if (rowIndex < pastingRowIndex)
                            {
                                pastingRowIndex = rowIndex;
                            }
                            if (colsSelectedCellCount.ContainsKey(cellitem.Column.DisplayIndex))
                            {
                                colsSelectedCellCount[cellitem.Column.DisplayIndex] += 1;
                            }
                            else
                            {
                                colsSelectedCellCount.Add(cellitem.Column.DisplayIndex, 1);
                            }
                            if (cellitem.Column.DisplayIndex < pastingColumnIndex)
                            {
                                pastingColumnIndex = cellitem.Column.DisplayIndex;
                            }
                        }
                    }
                    // Distinct rows times distinct columns equals the cell count only for a full
                    // rectangle. Example: 3 rows × 2 columns = 6 cells. Only then is the data
                    // tiled; otherwise it is pasted once from the top-left cell.
                    if (rowsSelectedCellCount.Count * colsSelectedCellCount.Count == allSelectedCellInGrid)
                    {
                        // if the clipboardData has only 1 column , then keep the row number
                        // otherwise , update the clipboardData column numbers to match the selected column number
                        if (selectedcols < colsSelectedCellCount.Count)
                        {
                            // Each clipboard row is widened by cycling its own cells: "a","b" into
                            // 5 selected columns becomes a, b, a, b, a.
                            List<string[]> newClipboardData = new List<string[]>();
                            foreach (var rowdata in clipboardData)
                            {
                                string[] newRowData = new string[colsSelectedCellCount.Count];
                                int dataindex = 0;
                                for (int i = 0; i < colsSelectedCellCount.Count; i++)
                                {
                                    newRowData[i] = rowdata[dataindex];
                                    if (++dataindex >= rowdata.Length)
                                    {
                                        dataindex = 0;
                                    }
                                }
                                newClipboardData.Add(newRowData);
                            }
                            clipboardData = newClipboardData;
                        }
                        // keep update according to row numbers
                        if (selectedrows < rowsSelectedCellCount.Count)
                        {
                            // Rows are appended by cycling from the first clipboard row: 2 rows
                            // into 5 selected rows gives r0, r1, r0, r1, r0. A dimension where the
                            // clipboard is already larger is left unchanged.
                            List<string[]> newClipboardData = new List<string[]>(clipboardData);
                            int dataindex = 0;
                            int expandeddatacount = rowsSelectedCellCount.Count - clipboardData.Count;
                            while (--expandeddatacount >= 0)
                            {
                                newClipboardData.Add(clipboardData[dataindex]);
                                if (++dataindex >= clipboardData.Count)
                                {
                                    dataindex = 0;
                                }
                            }
                            clipboardData = newClipboardData;
                        }
                    }
                }
                else if (this.SelectionMode == DataGridSelectionMode.Extended && this.SelectedCells.Count > 1 && this.SelectedCells.Count <= clipboardData.Count * clipboardData[0].Length && this.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    var targetCellCount = clipboardData.Count * clipboardData[0].Length;
                    if (this.SelectedCells.Count == targetCellCount)
                    {
                        // start pasting at the top left cell of the selection
                        foreach (var cellitem in this.SelectedCells)
                        {
                            var rowIndex = this.Items.IndexOf(cellitem.Item);
                            if (rowIndex >= 0 && rowIndex < pastingRowIndex)
                            {
                                pastingRowIndex = rowIndex;
                            }
                            if (cellitem.Column.DisplayIndex < pastingColumnIndex)
                            {
                                pastingColumnIndex = cellitem.Column.DisplayIndex;
                            }
                        }
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Sorry. Can't paste multi-selection into smaller selection.", "Paste", MessageBoxButton.OK, MessageBoxImage.Information);
                        if (null != PasteEnding)
                        {
                            PasteEnding(this, new DataGridRowClipboardEventArgs(clipboardData, 0, 0, false));
                        }
                        // Returning inside the using block disposes the undo scope without calling
                        // Complete.
                        return;
                    }
                }
                // only count visible column for indexes
                int maxVisibleColumn = this.Columns.Count - 1;
                var lastvisiblecolumn = this.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).LastOrDefault();
                if (lastvisiblecolumn != null)
                {
                    maxVisibleColumn = lastvisiblecolumn.DisplayIndex;
                }
                // update the new row if required
                List<Object> dataGridItems = new List<object>();
                foreach (Object item in this.Items)
                {
                    if (item != CollectionView.NewItemPlaceholder)
                        dataGridItems.Add(item);
                }
                // New items are added while the pasted block would reach past the end of Items.
                // The counter limits this to one new item per clipboard row.
                if (!DisableUserPasteToNewRows && this.CanUserAddRows)
                {
                    var dataGridRemainingRow = clipboardData.Count;
                    while (pastingRowIndex + clipboardData.Count >= this.Items.Count)
                    {
                        var itemsSource = CollectionViewSource.GetDefaultView(this.Items) as IEditableCollectionView;
                        if (null != itemsSource)
                        {
                            var newItem = itemsSource.AddNew();
                            dataGridItems.Add(newItem);
                            if (--dataGridRemainingRow <= 0)
                            {
                                break;
                            }
                        }

                    }
                }


                // paste the Data as per selection
                int itemsCount = dataGridItems.Count;
                List<DataGridCellInfo> pastedCellInfo = new List<DataGridCellInfo>();

                // Rows are written until either the items or the clipboard rows run out, so extra
                // clipboard rows are dropped. The selection is cleared and CurrentItem moves to
                // each row before it is written.
                for (int itemIndex = pastingRowIndex, dataIndex = 0; itemIndex < itemsCount && dataIndex < clipboardData.Count; itemIndex++, dataIndex++)
                {
                    this.UnselectAll();
                    this.UnselectAllCells();
                    this.CurrentItem = dataGridItems[itemIndex];
                    // colIndex walks the clipboard cells while i walks display indexes. Hidden
                    // columns are skipped without using a cell, but disabled cells use one without
                    // being written. Example: with column 1 hidden, "a","b","c" fill columns 0, 2
                    // and 3.
                    for (int colIndex = 0, i = pastingColumnIndex; i <= maxVisibleColumn && colIndex < clipboardData[dataIndex].Length; i++)
                    {
                        var column = this.ColumnFromDisplayIndex(i);
                        if (column.Visibility == Visibility.Visible)
                        {
                            FrameworkElement cellcontent = column.GetCellContent(dataGridItems[itemIndex]);

                            // The 'cellcontent' can be null in the case that a new row was created and does not have data populated with it
                            // (e.g. this is thrown if the paste is done without a header row being highlighted)
                            if (cellcontent != null && !cellcontent.IsEnabled)
                            {
                                colIndex++;
                                continue;
                            }

                            if (column.Visibility == Visibility.Visible)
                            {
                                // Without SafePaste the column's own paste handling writes the
                                // value. With SafePaste the value is converted to the bound
                                // property's type by DoSafePaste.
                                if (this.SafePaste == false)
                                {
                                    column.OnPastingCellClipboardContent(dataGridItems[itemIndex], clipboardData[dataIndex][colIndex]);
                                }
                                else
                                {
                                    var cellInfoItem = this.Items[itemIndex];
                                    var value = clipboardData[dataIndex][colIndex];
                                    DoSafePaste(column, cellInfoItem, value);
                                }
                                // The list drives both the cell selection restored afterwards and
                                // the column range reported through PasteEnding.
                                pastedCellInfo.Add(new DataGridCellInfo(dataGridItems[itemIndex], column));
                                ++colIndex;
                            }
                        }
                    }
                }

                // Update the current item and cell for grid
                this.UnselectAll();
                this.UnselectAllCells();
                this.CurrentItem = dataGridItems[0];
                this.CurrentCell = new DataGridCellInfo(dataGridItems[0], this.ColumnFromDisplayIndex(pastingColumnIndex));
                this.CurrentItem = dataGridItems[pastingRowIndex];
                // The grid ends with the current cell on the top-left pasted cell.
                this.CurrentCell = new DataGridCellInfo(dataGridItems[pastingRowIndex], this.ColumnFromDisplayIndex(pastingColumnIndex));


                // In full-row mode the start row is selected. When rows were appended in extended
                // mode, every row from the start to the end is also selected.
                if (this.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    this.SelectedItem = dataGridItems[pastingRowIndex];
                    if (remainingNewRows > 0 && this.SelectionMode == DataGridSelectionMode.Extended)
                    {
                        for (int i = pastingRowIndex; i < itemsCount; i++)
                        {
                            this.SelectedItems.Add(dataGridItems[i]);
                        }
                    }
                }
                else if (remainingNewRows > 0 && this.SelectionMode == DataGridSelectionMode.Extended)
                {
                    for (int i = 0; i < remainingNewRows; i++)
                    {
                        // Only rows with a generated container can be selected. The loop stops at
                        // the first row without one.
                        DataGridRow row = this.ItemContainerGenerator.ContainerFromItem(dataGridItems[pastingRowIndex + i]) as DataGridRow;
                        if (row == null)
                            break; //beyond the end of the items
                        row.IsSelected = true;
                        row.BringIntoView();
                    }
                }
                else if (this.SelectionUnit == DataGridSelectionUnit.CellOrRowHeader || this.SelectionUnit == DataGridSelectionUnit.Cell)
                {
                    foreach (var cellitem in pastedCellInfo)
                    {
                        if (!this.SelectedCells.Contains(cellitem))
                        {
                            this.SelectedCells.Add(cellitem);
                        }
                    }
                }
                if (PasteEnding != null)
                {
                    // The range starts inverted, so when nothing was pasted PasteEnding receives
                    // int.MaxValue, int.MinValue and a null item.
                    int leftcolIndex = int.MaxValue;
                    int rightcolIndex = int.MinValue;
                    Object pastedobj = null;
                    foreach (var pastedcell in pastedCellInfo)
                    {
                        leftcolIndex = Math.Min(leftcolIndex, pastedcell.Column.DisplayIndex);
                        rightcolIndex = Math.Max(rightcolIndex, pastedcell.Column.DisplayIndex);
                        pastedobj = pastedcell.Item;
                    }
                    PasteEnding(this, new DataGridRowClipboardEventArgs(pastedobj, leftcolIndex, rightcolIndex, false));
                }

                // nothing will be pasted if there is error, so need to abort undo group
                undoScope?.Complete();
            }
        }

        /// <summary>
        /// Returns an open transaction that the caller must Complete to keep the changes. It
        /// returns null when undo is disabled or when no IUndoRedoService is registered.
        /// </summary>
        private UndoTransactionScope GetUndoScope()
        {
            if (!this.IsUndoEnabled)
                return null;

            var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            if (undoRedoService == null)
                return null;
            var undoScope = new UndoTransactionScope(undoRedoService, "", null);
            return undoScope;
        }

        /// <summary>
        /// The target name is taken from a bound column's Binding or from a template column's
        /// ClipboardContentBinding. Any other column is left untouched.
        /// </summary>
        private static void DoSafePaste(DataGridColumn column, Object cellItem, Object pasteValue)
        {
            string bindingTargetName = null;
            if (column is DataGridBoundColumn)
            {
                bindingTargetName = ((column as DataGridBoundColumn).Binding as Binding).Path.Path;
            }
            else if (column is DataGridTemplateColumn && (column as DataGridTemplateColumn).ClipboardContentBinding is Binding)
            {
                bindingTargetName = ((column as DataGridTemplateColumn).ClipboardContentBinding as Binding).Path.Path;
            }
            else
            {
                return;
            }

            if (cellItem is DataRowView)
            {
                // For DataRowView items the target type comes from the table column named by the
                // binding path.
                Type columnType = (cellItem as DataRowView).DataView.Table.Columns[bindingTargetName].DataType;
                try
                {
                    object pasteTargetValue = null;
                    // Blank text pasted into a non-string column becomes DBNull. Other values go
                    // through Convert.ChangeType under the current culture, so "12" into an Int32
                    // column gives 12. Conversion errors here are caught, and that cell keeps its
                    // old value.
                    if (columnType != typeof(string) && pasteValue is string && string.IsNullOrWhiteSpace((string)pasteValue))
                    {
                        pasteTargetValue = System.DBNull.Value;
                    }
                    else
                    {
                        pasteTargetValue = Convert.ChangeType(pasteValue, columnType);
                    }

                    (cellItem as DataRowView)[bindingTargetName] = pasteTargetValue;
                }
                catch
                {
                }
            }
            else
            {
                // For other items the path is looked up as a single public property name, so a
                // dotted path finds no property and nothing is written. Here a failed conversion
                // is not caught and propagates to the static paste handler.
                PropertyInfo propertyInfo = cellItem.GetType().GetProperty(bindingTargetName);
                if (propertyInfo != null)
                {
                    var pasteTargetValue = Convert.ChangeType(pasteValue, propertyInfo.PropertyType);
                    cellItem.GetType().GetProperty(bindingTargetName).SetValue(cellItem, pasteTargetValue, null);
                }
            }
        }
        
        /// <summary>
        /// DeleteEnding is raised in the finally block, so it fires even when the base delete
        /// throws.
        /// </summary>
        protected override void OnExecutedDelete(ExecutedRoutedEventArgs e)
        {
            if (DeleteStarting != null)
            {
                DeleteStarting(this, e);
            }
            try
            {
                var undoScope = this.GetUndoScope();

                using (undoScope)
                {
                    base.OnExecutedDelete(e);

                    // nothing will be deleted if there is error, so need to abort undo group
                    undoScope?.Complete();

                }
            }
            finally
            {
                if (DeleteEnding != null)
                {
                    DeleteEnding(this, e);
                }
            }
        }

        /// <summary>
        /// Example: with 5 columns and a copy spanning display indexes 1 to 3, 3 - 1 = 2 &lt; 4, so
        /// the header row is skipped. The placeholder row is recognised by its ToString text.
        /// </summary>
        protected override void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
        {
            // when selec the row header, it will also copy the headers
            // onlyh included header when all columns are selected
            if (args.IsColumnHeadersRow && this.IncludeHeadersOnlyIfAllColumns && (args.EndColumnDisplayIndex - args.StartColumnDisplayIndex) < this.Columns.Count - 1)
            {
                return;
            }
            // if selecting the last new item placeholder, do not copy to clipboard
            if (args.Item != null && args.Item.ToString() == "{NewItemPlaceholder}")
            {
                return;
            }
            base.OnCopyingRowClipboardContent(args);
        }

        public bool IncludeHeadersOnlyIfAllColumns { get; set; }
        public bool DisableUserPasteToNewRows
        {
            get
            {
                return disableUserPasteToNewRows;
            }
            set
            {
                disableUserPasteToNewRows = value;
            }
        }
        public bool SafePaste { get; set; }
        /// <summary>
        /// After the base copy, doubled CRLFs in the HTML format are collapsed and every format is
        /// copied into a new DataObject. Passing true to SetDataObject keeps the data on the
        /// clipboard after the application exits.
        /// </summary>
        protected override void OnExecutedCopy(ExecutedRoutedEventArgs args)
        {
            base.OnExecutedCopy(args);
            // remove the extra new line in html content when pasting data into excel
            var dataObj = Clipboard.GetDataObject();
            if (dataObj == null)
            {
                return;
            }
            var clipboardHtmlData = dataObj.GetData(DataFormats.Html) as string;
            if (clipboardHtmlData == null)
            {
                return;
            }

            clipboardHtmlData = clipboardHtmlData.Replace("\r\n\r\n", "\r\n");
            var newClipboardData = new DataObject();
            var formats = dataObj.GetFormats();
            foreach (var format in formats)
            {
                if (format == DataFormats.Html)
                {
                    newClipboardData.SetData(DataFormats.Html, clipboardHtmlData);
                }
                else
                {
                    var data = dataObj.GetData(format);
                    if (data != null)
                    {
                        newClipboardData.SetData(format, data);
                    }
                }
            }
            Clipboard.SetDataObject(newClipboardData, true);

        }
    }
}
