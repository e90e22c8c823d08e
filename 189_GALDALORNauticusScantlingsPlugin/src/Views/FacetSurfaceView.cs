/*
 * Code-behind for the facet-surface editor, whose grid builds its columns from a DataTable of
 * HullExpression cells. As each column is generated, its header is reworded and its binding is
 * redirected to the expression text, with a right-aligned style that shows a millimetre tooltip
 * and turns red with an error tooltip when the cell has an error. Load, unload and focus go
 * through CreateSurfaceViewHelper. Escape cancels the view model. Large pastes suspend the
 * preview, and Delete clears the selected expressions.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {

    /// <summary>
    /// Interaction logic for FacetSurfaceView.xaml
    /// </summary>
    public partial class FacetSurfaceView
    {
        public FacetSurfaceView()
        {
            InitializeComponent();
            KeyDown += new System.Windows.Input.KeyEventHandler(FacetSurfaceView_KeyDown);
            Loaded += View_Loaded;
            Unloaded += View_Unloaded;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Loaded(DataContext);
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Unloaded(DataContext);
        }

        void FacetSurfaceView_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                (DataContext as ViewModel.FacetSurfaceViewModel)?.Cancel();
                e.Handled = true;
            }
        }

        private void dataTable_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Names ending in X start a curve's column group. For example, "Set1_X" becomes "Curve
            // 1", a line break and an indented "X"; any other name shows only its last character
            // under an empty first line, so "Set1_Y" gives an indented "Y".
            if (e.PropertyName.EndsWith("X"))
            {
                e.Column.Header = e.PropertyName.Replace("_", "\n        ").Replace("Set", "Curve ");
            }
            else
            {
                e.Column.Header = $"\n        {e.PropertyName.Last()}";
            }
            if (e.Column is DataGridTextColumn textColumn)
            {
                var binding = textColumn.Binding as Binding;
                string path = binding.Path.Path;
                // The column was generated against the HullExpression object itself, so the path
                // is extended to bind its editable text instead.
                binding.Path.Path = path + ".ExpressionUI";
                // Edits are written back when the cell loses focus rather than on every keystroke.
                binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                var textStyle = new Style { TargetType = typeof(TextBlock) };
                textStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));
                // This tooltip shows normally; while HasError is true, the trigger below replaces
                // it with the Error text and turns the text red.
                textStyle.Setters.Add(new Setter(ToolTipProperty, new Binding(path + ".ToolTipMillimeter")));
                var trigger = new DataTrigger { Binding = new Binding(path + ".HasError"), Value = true };

                trigger.Setters.Add(new Setter
                {
                    Property = System.Windows.Controls.Control.ToolTipProperty,
                    Value = new Binding(path + ".Error")
                });


                trigger.Setters.Add(new Setter
                {
                    Property = System.Windows.Controls.Control.ForegroundProperty,
                    Value = System.Windows.Media.Brushes.Red
                });
                textStyle.Triggers.Add(trigger);
                textColumn.ElementStyle = textStyle;
                textColumn.Width = 80;
            }
        }

        private bool? _preCheckPreview;
        private void dataTable_PasteStarting(object sender, System.Windows.Controls.DataGridRowClipboardEventArgs e)
        {
            // A paste is large when it has more than two rows or more than two cells in all, for
            // example 1 × 3 = 3; then the cursor waits and the preview is turned off.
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
            // Preview is restored only when it was on before a large paste; after a small paste
            // the saved state is null.
            if (_preCheckPreview != null && _preCheckPreview == true)
            {
                chkPreview.IsChecked = true;
            }
            this.Cursor = null;
        }

        private void DeleteCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            var grid = sender as System.Windows.Controls.DataGrid;
            // A selected whole row keeps Delete disabled; only a selection of individual cells
            // enables it.
            if (grid.SelectedItem != null)
            {
                return;
            }

            if (grid.SelectedCells.Count > 0)
            {
               e.CanExecute = true;
            }
        }

        private void DeleteCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var grid = sender as System.Windows.Controls.DataGrid;
            foreach (var cell in grid.SelectedCells)
            {
                // The column's display index is used as the DataRow column index, so this relies
                // on the grid's display order matching the table's column order; cells that are
                // not HullExpression are skipped.
                if (cell.Item is DataRowView dataRowView && dataRowView.Row[cell.Column.DisplayIndex] is HullExpression hullExpression)
                {

                    ((HullExpression)dataRowView.Row[cell.Column.DisplayIndex]).ExpressionUI = string.Empty;
                }
            }
        }
        
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.OnGotFocus(DataContext, e.OriginalSource);
        }
    }
}
