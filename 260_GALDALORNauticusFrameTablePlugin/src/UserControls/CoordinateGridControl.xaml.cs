/*
 * Code-behind for a control with two editable grids, one for y and one for z coordinates, which
 * hands grid events to a YZGridViewModel it creates as its DataContext. Both grids follow the same
 * path. On load the view model sorts, and new rows come from the view model. After a cell edit the
 * row is committed, then sorting runs if the coordinate column was edited and the collection
 * update runs otherwise. One flag per grid keeps the commit from re-entering the edit handler.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.ViewModels;

namespace GALDALOR.Nauticus.FrameTable.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CoordinateGridControl.xaml
    /// </summary>
    public partial class CoordinateGridControl : UserControl, IUserControl
    {
        public CoordinateGridControl()
        {
            InitializeComponent();
            // Set after InitializeComponent, so every handler below finds this view model as its
            // DataContext.
            DataContext = new YZGridViewModel();
        }

        /// <summary>
        /// Because the DataGrid is asleep during binding updates, need this check to ensure only one instance of event
        /// handler being called (otherwise, can lead to index out-of-bounds)
        /// </summary>
        private bool _isYCellCommitted;
        /// <summary>
        /// This is the z-grid counterpart of the y flag, so edits in one grid never suppress the
        /// other grid's handler.
        /// </summary>
        private bool _isZCellCommitted;

        private void yCoordinateGrid_CellEditEnding_1(object sender, DataGridCellEditEndingEventArgs e)
        {
            
            if (!_isYCellCommitted)
            {
                var viewModel = DataContext as YZGridViewModel;
                // The flag is raised before CommitEdit, so a nested CellEditEnding raised by that
                // commit sees true and returns at once.
                _isYCellCommitted = true;

                var grid = (DataGrid)sender;
                // The whole row is committed first, so the view model works on the edited value.
                grid.CommitEdit(DataGridEditingUnit.Row, true);
                // The header text is y, a line break, then [mm].
                if (e.Column.Header.ToString() == "y\n[mm]")
                {
                    viewModel.UpdateYSorting();
                }
                else
                {
                    viewModel.UpdateYCollection();
                }
                _isYCellCommitted = false;
            }
        }

        private void zCoordinateGrid_CellEditEnding_1(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (!_isZCellCommitted)
            {
                var viewModel = DataContext as YZGridViewModel;
                _isZCellCommitted = true;
                var grid = (DataGrid) sender;
                grid.CommitEdit(DataGridEditingUnit.Row, true);
                if (e.Column.Header.ToString() == "z\n[mm]")
                {
                    viewModel.UpdateZSorting();
                }
                else
                {
                    viewModel.UpdateZCollection();
                }
                _isZCellCommitted = false;
            }
        }

        private void yCoordinateGrid_AddingNewItem_1(object sender, AddingNewItemEventArgs e)
        {
            var viewModel = DataContext as YZGridViewModel;
            // The grid's new row object comes from the view model rather than being constructed by
            // the grid.
            e.NewItem = viewModel.AddNewYSectionEntry();
        }

        private void zCoordinateGrid_AddingNewItem_1(object sender, AddingNewItemEventArgs e)
        {
            var viewModel = DataContext as YZGridViewModel;
            e.NewItem = viewModel.AddNewZSectionEntry();
        }

        private void yCoordinateGrid_Loaded_1(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = DataContext as YZGridViewModel;
            viewModel.UpdateYSorting();
        }

        private void zCoordinateGrid_Loaded_1(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = DataContext as YZGridViewModel;
            viewModel.UpdateZSorting();
        }
    }
}
