/*
 * Code-behind for a modal dialog that picks calculation files to import. Rows selected in a data
 * grid are copied into the view model's SelectedCalculationFiles. Import and Cancel close the
 * window with a true or false dialog result for the caller to act on. In the folder text box,
 * Enter moves focus to the file grid when the box holds text, and Ctrl+A selects all of its text.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Win;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for ImportCalculationsView.xaml
    /// </summary>
    public partial class ImportCalculationsView : Window
    {
        public ImportCalculationsView()
        {
            InitializeComponent();
        }

        private void ImportClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        
        private void CancelClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ImportSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // OriginalSource must be a DataGrid, because SelectionChanged is a routed event that
            // can arrive from other selectors. An empty selection is skipped, so deselecting every
            // row leaves the previous list in the view model.
            if (e.OriginalSource is DataGrid datagrid && datagrid.SelectedItems.Count > 0)
            {
                if (DataContext is ImportCalculationsViewModel viewModel)
                {
                    // Cast throws if any selected item is not an NMCPCalculation. ToList stores a
                    // separate list, so later grid selection changes don't alter it.
                    viewModel.SelectedCalculationFiles = datagrid.SelectedItems.Cast<NMCPCalculation>().ToList();
                }
            }
        }

        private void CurrentPathSelected(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!string.IsNullOrEmpty(CalculationsFolder.Text))
                {
                    CalculationFiles.Focus();
                }
            }
        }

        private void CurrentPathPreview(object sender, KeyEventArgs e)
        {
            // The modifiers are masked, so Ctrl+Shift+A also matches. Marking the event handled
            // stops further handling of the keystroke.
            if (e.Key == Key.A && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                CalculationsFolder.SelectAll();
                e.Handled = true;
            }
        }
    }
}
