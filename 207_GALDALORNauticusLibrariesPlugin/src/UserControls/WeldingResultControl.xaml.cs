/*
 * Shows welding parameter rows in a grid bound to a WeldingViewModel created for each control, and
 * guards their deletion. Row number 1 is protected in two ways: the Delete key is stopped with a
 * message, and the delete command reports that it cannot execute while that row is selected. Any
 * other row needs a Yes to a confirmation before the key passes on; the command handler then
 * removes the selected row through the view model's collection. Renumbering is offered from a
 * menu, after a warning.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for WeldingResultControl.xaml
    /// </summary>
    public partial class WeldingResultControl : IUserControl
    {
        #region Construction

        public WeldingResultControl()
        {
            InitializeComponent();
            DataContext = new WeldingViewModel();
        }

        #endregion
        
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                var currentDataGrid = (DataGrid) sender;
                var row = currentDataGrid.SelectedItem as ShipData.Plugin.Model.Welding;
                if (row != null)
                {
                    // Marking the key handled stops the grid from acting on it, so row 1 stays.
                    // Answering No below is blocked the same way, while Yes lets the key pass on.
                    if (row.mId == 1)
                    {
                        MessageBox.Show("Default welding parameters (number 1) can not be deleted.", "Delete",
                            MessageBoxButton.OK);
                        e.Handled = true;
                    } else {
                        if (MessageBox.Show("Delete welding parameters " + row.mId.ToString() + "?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Any pending edit is cancelled and edit mode closed before the row is removed from
            // the collection.
            dataGridWeld.CancelEdit();
            dataGridWeld.CommitEdit();
            var row = dataGridWeld.SelectedItem as ShipData.Plugin.Model.Welding;
            var vm = DataContext as WeldingViewModel;
            if (row != null && vm != null)
            {
                vm.Weldings.DeleteWelding(row);
            }
            e.Handled = true;
        }

        private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // True unless the selection is a Welding with mId 1. A null or non-Welding selection
            // still allows the command.
            e.CanExecute = !(dataGridWeld.SelectedItem is ShipData.Plugin.Model.Welding) || !((dataGridWeld.SelectedItem as ShipData.Plugin.Model.Welding).mId == 1);
            e.Handled = true;
        }

        private void MenuItem_RenumberClick(object sender, RoutedEventArgs e)
        {
            var vm = (DataContext as WeldingViewModel);
            if (vm != null)
            {
                // Only a Yes answer renumbers; any other answer leaves the IDs unchanged.
                var r = MessageBox.Show("Warning: Renumber welding IDs may affect existing structure.\n\nDo you like to proceed?", "Welding", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (r == MessageBoxResult.Yes) {
                    vm.Weldings.RenumberWeldingIds();
                }
            }
        }

        private void dataGridWeld_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Commits the current edit whenever the selected cells change, so moving to another
            // cell keeps the value just entered.
            dataGridWeld.CommitEdit();
        }

        private void dataGridWeld_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }
    }
}
