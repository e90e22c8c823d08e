/*
 * Code-behind for the surface-by-limits view. It shares the loading, unloading and focus handling
 * of CreateSurfaceViewHelper and adds Escape-to-cancel plus paste handling for its data grid. A
 * large paste turns the preview check box off while it runs and puts it back afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for CreateSurfaceByLimitsView.xaml
    /// </summary>
    public partial class CreateSurfaceByLimitsView
    {
        private static int _nextinstance = 0;
        private int _instance;

        public CreateSurfaceByLimitsView()
        {
            // Each instance takes the next number from a static counter that starts at 0.
            _instance = _nextinstance++;
            InitializeComponent();
            this.KeyDown += Dialogue_KeyDown;

            Loaded += View_Loaded;
            Unloaded += View_Unloaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Loaded(this.DataContext);
            // Clears any grid row selection after the view model has been activated.
            this.dataTable.SelectedIndex = -1;
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Unloaded(this.DataContext);
        }

        private void Dialogue_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                (this.DataContext as ViewModel.CreateSurfaceByLimitsViewModel)?.Cancel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Preview state saved by PasteStarting: true or false for a large paste, and null for a
        /// small one.
        /// </summary>
        private bool? _preCheckPreview;

        private void dataTable_PasteStarting(object sender, DataGridRowClipboardEventArgs e)
        {
            // A paste counts as large with more than two rows or more than two cells. For example,
            // 1 row of 3 columns gives 3 cells and qualifies, while 2 rows of 1 column gives 2 and
            // does not.
            if (e.Item is List<string[]> data && (data?.Count > 2 || (data.Count * data[0].Length) > 2))
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;
                this._preCheckPreview = this.chkPreview.IsChecked;
                if (this.chkPreview.IsChecked == true)
                    this.chkPreview.IsChecked = false;
            }
            else
            {
                this._preCheckPreview = null;
            }
        }

        private void dataTable_PasteEnding(object sender, DataGridRowClipboardEventArgs e)
        {
            // Re-checks preview only if it was checked before a large paste; the wait cursor is
            // cleared in every case.
            if (this._preCheckPreview == true)
                this.chkPreview.IsChecked = true;

            this.Cursor = null;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.OnGotFocus(this.DataContext, e.OriginalSource);
        }

        private void dataTable_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
        }
    }
}
