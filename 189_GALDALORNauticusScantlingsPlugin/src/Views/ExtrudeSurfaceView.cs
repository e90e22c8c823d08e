/*
 * Code-behind for the extrude-surface editor. It passes load, unload and focus events to
 * CreateSurfaceViewHelper with the current DataContext, and Escape cancels the view model. Large
 * grid pastes turn the preview checkbox off while they run and turn it back on when the paste
 * ends. A Delete command clears the point expressions in the selected cells instead of removing
 * rows.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {

    /// <summary>
    /// Interaction logic for ExtrudeSurfaceView.xaml
    /// </summary>
    public partial class ExtrudeSurfaceView
    {
        public ExtrudeSurfaceView()
        {
            InitializeComponent();
            Loaded += View_Loaded;
            Unloaded += View_Unloaded;
            KeyDown += new KeyEventHandler(ExtrudeSurfaceView_KeyDown);
        }
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Loaded(DataContext);
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Unloaded(DataContext);
        }

        void ExtrudeSurfaceView_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                (DataContext as ViewModel.ExtrudeSurfaceViewModel)?.Cancel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Holds the preview state saved by a large paste so PasteEnding can restore it; null marks
        /// a small paste.
        /// </summary>
        private bool? _preCheckPreview;
        private void dataTable_PasteStarting(object sender, System.Windows.Controls.DataGridRowClipboardEventArgs e)
        {
            // A paste counts as large when it has more than two rows or more than two cells in
            // all. For example, one row of three values gives 1 × 3 = 3, so preview is suspended.
            if (e.Item is List<string[]> lists && (lists?.Count > 2 || lists.Count * lists[0].Length > 2))
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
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
        private void dataTable_PasteEnding(object sender, System.Windows.Controls.DataGridRowClipboardEventArgs e)
        {
            // The preview is turned back on only if it was on before the paste; a small paste
            // leaves it null, so nothing changes.
            if (_preCheckPreview != null && _preCheckPreview == true)
            {
                chkPreview.IsChecked = true;
            }
            this.Cursor = null;
        }

        private void DeleteCanExecuteHandler(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            var grid = sender as System.Windows.Controls.DataGrid;

            // When a whole row is selected, the handler returns without setting CanExecute, so
            // Delete stays disabled; it is enabled only when individual cells are selected.
            if (grid.SelectedItem != null)
            {
                return;
            }

            if (grid.SelectedCells.Count > 0)
            {
                e.CanExecute = true;
            }
        }

        private void DeleteCommandHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var grid = sender as System.Windows.Controls.DataGrid;
            foreach (var cell in grid.SelectedCells)
            {
                if (cell.Item is PointWithExpression point)
                {
                    // Display column 0 maps to point A and column 1 to point B; cells in any other
                    // column, and items that are not PointWithExpression, are left as they are.
                    if (cell.Column.DisplayIndex == 0)
                    {
                        point.A.ExpressionUI = string.Empty;
                    }
                    else if (cell.Column.DisplayIndex == 1)
                    {
                        point.B.ExpressionUI = string.Empty;
                    }
                }
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.OnGotFocus(DataContext, e.OriginalSource);
        }
    }
}
