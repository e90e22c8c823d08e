/*
 * Edits the list of girder positions held by the workspace's GirdersAndBulkheads object in a grid
 * sorted by FrameNo. A committed cell edit puts a "#" in front of the position text, gives a row
 * with no name a generated one, and groups the change in an undo transaction. A committed row edit
 * is cancelled if its position or name is empty or its position already exists, and committing the
 * next-to-last row moves editing to the last one. A mouse press adds a blank row when none exists,
 * and closing the window removes rows with a blank position. ListIsChanged, set by committed cell
 * edits and by Delete, decides the dialog result when OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for GirderPositionsWindow.xaml
    /// </summary>
    public partial class GirderPositionsWindow : Window
    {
        private readonly CollectionViewSource _clViewSourceCrossSections = new CollectionViewSource();
        private readonly GirdersAndBulkheads _girdersNBulkheads;
        private readonly CollectionViewSource _clViewSourceTransBulks = new CollectionViewSource();
        /// <summary>
        /// Resolved when the field is initialised, before the constructor body runs; the
        /// constructor checks it for null before reading the workspace.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private readonly ShipData _shipData;
        private GALDALOR.Commons.ModelCore.IUndoRedoService _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
        /// <summary>
        /// While this is false, a Delete key press marks the list as changed.
        /// </summary>
        private bool isEditingGrid;
        /// <summary>
        /// Starts as false in the constructor; OK turns true into DialogResult true and any other
        /// value into false.
        /// </summary>
        public bool? ListIsChanged;
        public GirderPositionsWindow()
        {
            this.InitializeComponent();

            // Makes the window its own binding source, so the XAML can reach TransBulksView.
            this.DataContext = this;

            if (_workspaceService != null)
            {
                // Each lookup takes the first child of that type, or null when the workspace has
                // none.
                _shipData = _workspaceService.CurrentWorkspace.Children.OfType<ShipData>().FirstOrDefault();
                _girdersNBulkheads =
                    _workspaceService.CurrentWorkspace.Children.OfType<GirdersAndBulkheads>().FirstOrDefault();

                // When there is no GirdersAndBulkheads child, the source stays null and the view
                // is empty.
                _clViewSourceTransBulks.Source = _girdersNBulkheads?.GirderPositions.LocationList;
                // Because of this sort, the indices into DgTrvBhd.Items used below follow the
                // displayed FrameNo order, not the order of LocationList.
                _clViewSourceTransBulks.SortDescriptions.Add(new SortDescription("FrameNo", ListSortDirection.Ascending));
            }

            ListIsChanged = false;
        }
        public ICollectionView TransBulksView => _clViewSourceTransBulks.View;
        /// <summary>
        /// Handles the end of a cell edit. Only a commit whose editor is a TextBox goes on, and the
        /// column header text picks the branch. Every path after the transaction opens reaches
        /// ListIsChanged = true, including the breaks where nothing changed.
        /// </summary>
        private void ParameterGrid_OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            bool undoOpen = false;

            try
            {
                if (e.EditAction != DataGridEditAction.Commit)
                    return;
                if (string.IsNullOrEmpty(e.EditingElement.ToString()))
                    return;
                // A non-text editor, such as a check box column, ends the handler before any
                // transaction is opened.
                if (!(e.EditingElement is TextBox tBox))
                    return;
                if (e.EditAction == DataGridEditAction.Commit)
                {
                    // The transaction is opened before the column switch, so both columns and the
                    // no-op breaks still end it below; an exception ends it in the catch.
                    _undoRedoService.BeginUndoTransaction("");
                    undoOpen = true;
                    switch (e.Column.Header)
                    {
                        case "Pos (#)":
                            string stringValue = tBox.Text;
                            GirderPosition curRow = (e.Row.DataContext) as GirderPosition;
                            if (curRow == null)
                                break;
                            if (string.IsNullOrEmpty(stringValue))
                                break;
                            // Any letter rejects the input, so "12a" is refused while "12", "#12"
                            // or "-3.5" pass, because digits, signs and '#' are not letters.
                            if (stringValue.Any(char.IsLetter))
                            {
                                MessageBox.Show("Invalid input", "Invalid Input", MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                                DgTrvBhd.CancelEdit();
                                break;
                            }

                            // Text equal to the row's current name is taken as no change.
                            if (curRow.DynamicName == stringValue)
                                break;
                            // Example: typing "12" stores "#12" in XPosition. A row that already
                            // has a name keeps it; otherwise it gets a name suggested against the
                            // current list.
                            if (!stringValue.StartsWith("#"))
                            {
                                stringValue = "#" + stringValue;
                                curRow.XPosition = stringValue;
                                if (!string.IsNullOrEmpty(curRow.DynamicName)) break;
                                string genName = DynamicObject.SuggestNewElementName("TrvBhd",
                                    _girdersNBulkheads.GirderPositions.LocationList);
                                curRow.DynamicName = genName;
                            }
                            else
                            {
                                // Text that already starts with "#" is stored as typed, and only
                                // when it differs from the current position.
                                if (curRow.XPosition != stringValue)
                                {
                                    curRow.XPosition = stringValue;
                                }
                                if (string.IsNullOrEmpty(curRow.DynamicName))
                                {
                                    string genName = DynamicObject.SuggestNewElementName("TrvBhd",
                                        _girdersNBulkheads.GirderPositions.LocationList);
                                    curRow.DynamicName = genName;
                                }
                            }
                            break;
                        // The Name column writes to the row at the grid's SelectedIndex rather
                        // than to e.Row. Empty text leaves the current name in place.
                        case "Name":
                            if (!string.IsNullOrEmpty(tBox.Text))
                            {
                                var index = DgTrvBhd.SelectedIndex;
                                GirderPosition selectedRow = DgTrvBhd.Items[index] as GirderPosition;
                                if (selectedRow != null)
                                    selectedRow.DynamicName = tBox.Text;
                            }

                            break;
                    }
                    ListIsChanged = true;
                    // The flag is cleared before EndUndoTransaction, so if that call throws, the
                    // catch block does not end the transaction a second time.
                    undoOpen = false;
                    _undoRedoService.EndUndoTransaction();
                }

            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and swallowed, so the grid still finishes
                // its own edit.
                Console.WriteLine(ex.Message);
                if (undoOpen)
                {
                    undoOpen = false;
                    _undoRedoService.EndUndoTransaction();
                }
            }
        }

        /// <summary>
        /// On Enter a row without a name receives a fresh generated one; a row that already has a
        /// name keeps it.
        /// </summary>
        private void ParameterGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                // Example: a current row whose position is "5" becomes "#5" when Enter is pressed.
                if (e.Key == Key.Enter)
                {
                    GirderPosition gItem = DgTrvBhd.CurrentItem as GirderPosition;
                    if (gItem != null && !string.IsNullOrEmpty(gItem.XPosition))
                    {
                        if (!gItem.XPosition.StartsWith("#"))
                        {
                            gItem.XPosition = "#" + gItem.XPosition;
                        }
                        if (string.IsNullOrEmpty(gItem.DynamicName))
                        {
                            string genName = DynamicObject.SuggestNewElementName("TrvBhd",
                                _girdersNBulkheads.GirderPositions.LocationList);
                            gItem.DynamicName = genName;
                        }
                    }

                }
                // Only the flag is set here; the row itself is removed by the grid's own Delete
                // handling.
                if (e.Key == Key.Delete)
                {
                    if (isEditingGrid == false)
                        if (e.Key == Key.Delete)
                            ListIsChanged = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Returns the cell container at a row and column index. It first gets the row through
        /// GetRow, and if the cell has not been generated it scrolls it into view and tries once
        /// more. Any exception gives null.
        /// </summary>
        public DataGridCell GetCell(int row, int column, DataGrid datGrid)
        {
            try
            {
                DataGridRow rowContainer = GetRow(row, datGrid);
                if (rowContainer != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                    if (presenter == null)
                        return null;
                    // try to get the cell but it may possibly be virtualized 
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell 
                        datGrid.ScrollIntoView(rowContainer, datGrid.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }

                    return cell;
                }

                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }

        }
        /// <summary>
        /// ContainerFromIndex returns null for a row that has no generated container, as with a
        /// virtualised row. The row is scrolled into view and looked up again, and whatever the
        /// second lookup gives is returned, null included.
        /// </summary>
        public DataGridRow GetRow(int index, DataGrid dGrid)
        {
            DataGridRow row = (DataGridRow)dGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again 
                dGrid.ScrollIntoView(dGrid.Items[index]);
                row = (DataGridRow)dGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }
        /// <summary>
        /// Depth-first search: all descendants of an earlier child are searched before the next
        /// sibling, and the first match is returned. Returns null when nothing matches.
        /// </summary>
        static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        private void ParameterGrid_OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
        }

        /// <summary>
        /// Keeps one blank entry in the list. For example, a list holding "#10" and "#20" gets a
        /// new GirderPosition, and the next press adds nothing while an entry with XPosition "" is
        /// still there.
        /// </summary>
        private void UIElement_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_girdersNBulkheads != null)
                {
                    if (_girdersNBulkheads.GirderPositions != null)
                    {
                        var gPositions = _girdersNBulkheads.GirderPositions;
                        if (gPositions.LocationList != null)
                        {
                            if (gPositions.LocationList.Count((GirderPosition item) =>
                                (item).XPosition == "") < 1)
                            {
                                gPositions.LocationList.Add(new GirderPosition());
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }
        /// <summary>
        /// A single click focuses the cell without entering edit mode. For check box cells it also
        /// selects the cell, or the whole row when the grid selects full rows, so the click acts on
        /// the selection at once.
        /// </summary>
        private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
        {
            if (cell == null || cell.IsEditing || cell.IsReadOnly || !cell.Focusable)
                return;

            var dg = FindVisualParent<DataGrid>(cell);
            if (dg == null) return;
            if (!cell.IsFocused)
                cell.Focus();
            if (cell.Content is CheckBox)
            {
                if (dg.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    if (!cell.IsSelected)
                        cell.IsSelected = true;
                }
                else
                {
                    var row = FindVisualParent<DataGridRow>(cell);
                    if (row != null && !row.IsSelected)
                    {
                        row.IsSelected = true;
                    }
                }
            }
        }
        /// <summary>
        /// Starts at the element itself, so an element that is already a T is returned. The walk
        /// stops with null at a parent that is not a UIElement.
        /// </summary>
        static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Any mouse press on the grid cancels the edit in progress.
        /// </summary>
        private void DgTrvBhd_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DgTrvBhd.CancelEdit();
        }
        /// <summary>
        /// In WPF, setting DialogResult closes a window opened with ShowDialog, whether the value
        /// is true or false. On a window shown without ShowDialog it throws, and that exception is
        /// caught below.
        /// </summary>
        private void BtnOk_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                if (ListIsChanged == true)
                    DialogResult = true;
                else
                {
                    DialogResult = false;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Handles the end of a row edit. A commit is cancelled when the row's position or name is
        /// an empty string.
        /// </summary>
        private void DgTrvBhd_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                if (e.EditAction == DataGridEditAction.Commit)
                {
                    GirderPosition curRow = e.Row.Item as GirderPosition;
                    if (curRow.XPosition == "" || curRow.DynamicName == "")
                    {
                        DgTrvBhd.CancelEdit();
                        return;
                    }

                    // The count includes the committed row itself, so more than one match means a
                    // duplicate. "#12" entered twice gives a count of 2 and is cancelled; "#12"
                    // and "#012" differ as strings and are both accepted.
                    if (_girdersNBulkheads.GirderPositions.LocationList.Count((GirderPosition dd) =>
                            dd.XPosition == curRow.XPosition) > 1)
                    {
                        var selin = DgTrvBhd.SelectedIndex;
                        Console.WriteLine($"{curRow.XPosition} already exists", "Position exists", MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        DgTrvBhd.CancelEdit();
                        return;
                    }
                    var sd = e.Row.Item;

                    // When the committed item is the next-to-last entry of Items, focus moves to
                    // the first cell of the last entry, so entry can carry on row by row.
                    if (sd == DgTrvBhd.Items[DgTrvBhd.Items.Count - 2])
                    {
                        var lastMemeber = DgTrvBhd.Items[DgTrvBhd.Items.Count - 1];
                        var rowIndex = DgTrvBhd.Items.IndexOf(lastMemeber);

                        // The work runs at Background priority, after the current row edit has
                        // finished, so BeginEdit acts on the newly focused cell.
                        this.Dispatcher.BeginInvoke(new DispatcherOperationCallback(delegate (object param)
                        {
                            DataGridCell c = GetCell2(DgTrvBhd, rowIndex, 0);
                            if (c != null)
                                c.Focus();
                            DgTrvBhd.BeginEdit();
                            return null;
                        }), DispatcherPriority.Background, new object[] { null });
                    }
                }
            }

            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }
        /// <summary>
        /// Static counterpart of GetCell, used from the dispatcher callback above. It realises the
        /// row through GetRow2 and scrolls to the cell and retries when the cell has no container.
        /// </summary>
        public static DataGridCell GetCell2(DataGrid dg, int row, int column)
        {
            try
            {
                DataGridRow rowContainer = GetRow2(dg, row);
                if (rowContainer != null)
                {
                    DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                    // try to get the cell but it may possibly be virtualized 
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell 
                        dg.ScrollIntoView(rowContainer, dg.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }

                    return cell;
                }

                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }

        }
        public static DataGridRow GetRow2(DataGrid dg, int index)
        {
            DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again 
                dg.ScrollIntoView(dg.Items[index]);
                row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Supplies the grid's new row with a freshly suggested name and an empty position, so a
        /// new row already has a name before any cell is edited.
        /// </summary>
        private void DgTrvBhd_OnAddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            string genName = DynamicObject.SuggestNewElementName("TrvBhd",
                _girdersNBulkheads.GirderPositions.LocationList);
            e.NewItem = new GirderPosition(genName, string.Empty, false, true, false, false, false);
        }

        private void GirderPositionsWindow_OnClosed(object sender, EventArgs e)
        {
            try
            {
                // ToList takes a copy before removing, so LocationList is not changed while it is
                // being enumerated. Null, empty and whitespace positions all count as blank, which
                // includes the blank entry added on a mouse press.
                var emptyEntries = _girdersNBulkheads.GirderPositions.LocationList.Where(p => string.IsNullOrWhiteSpace(p.XPosition)).ToList();
                if (emptyEntries.Count > 0)
                {
                    foreach (var ent in emptyEntries)
                    {
                        _girdersNBulkheads.GirderPositions.LocationList.Remove(ent);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Committing on every change of selected cells makes leaving a cell run the edit-ending
        /// handlers above.
        /// </summary>
        private void DgTrvBhd_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DgTrvBhd.CommitEdit();
        }
    }
}
