/*
 * Code-behind for a dialog that edits surface points in a grid whose rows hold X, Y and Z
 * expression cells. On load it subscribes to the view model's next-row request and calls the
 * shared surface helper, and on unload it undoes both. It also handles Escape to cancel, turns
 * preview off during larger pastes and then restores it, clears the expressions in selected cells
 * on Delete, and passes focus changes to the helper.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for CreateSurfaceByPointsView.xaml
    /// </summary>
    public partial class CreateSurfaceByPointsView
    {
        /// <summary>
        /// Preview state saved when a larger paste starts; null means the paste left preview
        /// untouched, so PasteEnding has nothing to restore.
        /// </summary>
        private bool? _preCheckPreview;

        public CreateSurfaceByPointsView()
        {
            InitializeComponent();

            KeyDown += Dialogue_KeyDown;

            Loaded += View_Loaded;
            Unloaded += View_Unloaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceByPointsViewModel vm = DataContext as CreateSurfaceByPointsViewModel;
            if (vm != null)
            {
                // Subscribed on every load and removed again on unload, so a view that is loaded
                // more than once does not end up with duplicate handlers.
                vm.MoveNextRowRequest += Vm_MoveNextRowRequest;
            }
            CreateSurfaceViewHelper.View_Loaded(DataContext);
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Unloaded(DataContext);
            CreateSurfaceByPointsViewModel vm = DataContext as CreateSurfaceByPointsViewModel;
            if (vm != null)
            {
                vm.MoveNextRowRequest -= Vm_MoveNextRowRequest;
            }
        }

        private void Vm_MoveNextRowRequest(object sender, System.EventArgs e)
        {
            //Move to the first cell in next row.
            try
            {
                // The sender is the row item itself; if it is not in the grid, IndexOf gives -1
                // and the +1 lands on the first row.
                int index = dataTable.Items.IndexOf(sender);
                index += 1;
                // Wraps past the last row: with 5 rows and the sender at index 4, index becomes 5
                // and resets to 0.
                if (index >= dataTable.Items.Count)
                    index = 0;

                // Clears the old selection so that only the first cell of the target row stays
                // selected and current.
                dataTable.SelectedCells.Clear();
   
                DataGridCellInfo dataGridCellInfo = new DataGridCellInfo(dataTable.Items[index], dataTable.Columns[0]);
                dataTable.SelectedCells.Add(dataGridCellInfo);

                dataTable.CurrentCell = dataGridCellInfo;
            }
            catch { }
        }

        private void Dialogue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                (DataContext as CreateSurfaceByPointsViewModel)?.Cancel();
                
                // Marking the key handled stops Escape from going on to other handlers once the
                // view model has cancelled.
                e.Handled = true;
            }

        }
        
        #region Paste feature

        public void dataTable_PasteStarting(object sender, DataGridRowClipboardEventArgs e)
        {
            //Disable preview when paste more than 2 items
            var pastedItems = e.Item as List<string[]>;
            // Counts pasted values: one row of 3 gives 1*3=3 and turns preview off, while two rows
            // of 1 give 2 and leave it on.
            if (pastedItems != null &&
                (pastedItems.Count > 2 || pastedItems.Count * pastedItems[0].Length > 2))
            {
                // Process can be delay because of evaluate the expressions
                Cursor = Cursors.Wait;

                // Saves the state before unchecking, even if preview was already off, so
                // PasteEnding re-enables only what this paste turned off.
                _preCheckPreview = chkPreview.IsChecked;
                if (chkPreview.IsChecked == true)
                {
                    chkPreview.IsChecked = false;
                }
            }
            else
            {
                _preCheckPreview = null;
            }
        }

        private void dataTable_PasteEnding(object sender, DataGridRowClipboardEventArgs e)
        {
            //Restore to preview state before paste
            if (_preCheckPreview != null && _preCheckPreview == true)
            {
                chkPreview.IsChecked = true;
            }

            // Resets the wait cursor after every paste, whether or not preview was switched off.
            Cursor = null;
        }
        #endregion Paste feature

        #region CellHandler


        private void DeleteCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            // Allows Delete only when cells are selected without a whole row item being selected.
            // Otherwise CanExecute keeps its default.
            if (dataGrid != null && dataGrid.SelectedItem == null && dataGrid.SelectedCells.Count > 0)
            {
                e.CanExecute = true;
            }
        }

        private void DeleteCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;

            if (dataGrid == null)
                return;

            foreach (DataGridCellInfo cellInfo in dataGrid.SelectedCells)
            {
                Point3DWithExpression rawItem = cellInfo.Item as Point3DWithExpression;
                if (rawItem != null)
                {
                    // The column is picked by DisplayIndex, so positions 0, 1 and 2 map to X, Y
                    // and Z. If the columns are reordered, the coordinate that gets cleared
                    // changes, and other columns are ignored.
                    if (cellInfo.Column.DisplayIndex == 0)
                        rawItem.X.ExpressionUI = string.Empty;
                    else if (cellInfo.Column.DisplayIndex == 1)
                        rawItem.Y.ExpressionUI = string.Empty;
                    else if (cellInfo.Column.DisplayIndex == 2)
                        rawItem.Z.ExpressionUI = string.Empty;
                }
            }

        }
        #endregion CellHandler

        /// <summary>
        /// Passes the element that actually received focus, not the sender, so the helper sees the
        /// inner control.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            //For Painting Mode
            CreateSurfaceViewHelper.OnGotFocus(DataContext, e.OriginalSource);
        }

    }
}
