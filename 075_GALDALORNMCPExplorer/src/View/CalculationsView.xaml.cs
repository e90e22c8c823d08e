/*
 * Lists calculations and forwards the list's multi-selection to CalculationsViewModel. It enables
 * or disables the toolbar whenever the view model's saving event fires, and it starts a drag of
 * the selected calculation's underlying object. In offline mode the constructor returns at once,
 * so the control has no content and no handlers.
 */
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for CalculationsView.xaml
    /// </summary>
    public partial class CalculationsView : UserControl
    {
        public CalculationsView()
        {
            // Returning before InitializeComponent means CalculationList and CalculationToolBar
            // are never created and the Loaded handler is never attached.
            if (OfflineService.IsOffline)
            {
                return;
            }

            InitializeComponent();
            Loaded += CalculationsView_Loaded;
        }

        private void CalculationsView_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is CalculationsViewModel viewModel)
            {
                // The DataContext is only read once loading has finished, because it is not yet
                // available in the constructor.
                viewModel.UpdateUIWhenCalculationIsSavingWorker += (enabled) =>
                {
                    // Dispatcher.Invoke moves the toolbar change onto the UI thread, whatever
                    // thread raises the event.
                    this.Dispatcher.Invoke(() =>
                    {
                        CalculationToolBar.IsEnabled = enabled;
                    });
                };
            }
        }

        private void CalculationsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is CalculationsViewModel viewModel)
            {
                if (viewModel != null && CalculationList != null && CalculationList.SelectedItems != null)
                {
                    // Each change replaces SelectedCalculations with a new array of every selected
                    // item; the cast throws if any item is not an ILightCalculation.
                    viewModel.SelectedCalculations = CalculationList.SelectedItems.Cast<ILightCalculation>().ToArray();
                }
            }
        }

        private void ChooseCalculationForDragAndDrop(object sender, RoutedEventArgs e)
        {
            // Only SelectedItem, the first selected entry, is dragged. What travels is its
            // Calculation, not the list item itself.
            var calculation = (CalculationList.SelectedItem as ILightCalculation)?.Calculation;
            if (calculation != null)
            {
                // DoDragDrop blocks until the drop ends; the resulting effect is discarded.
                _ = DragDrop.DoDragDrop(CalculationList, calculation, System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move);
            }
        }
    }
}
