/*
 * Code-behind for the legend-settings grid dgSteps, whose rows are LegendStep items sorted by
 * Value. Colour buttons inside a popup assign the current step's colour, close the popup and
 * commit the edit. Clicking the cell's grid while its popup is open instead cancels the edit.
 * After a commit on the second-to-last row, the selection moves to the last row once the edit has
 * finished. Reset defers to the view model's defaults.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;
using DataGrid = System.Windows.Controls.DataGrid;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.View
{
    /// <summary>
    /// Interaction logic for ResultsLegendsSettingsView.xaml
    /// </summary>
    public partial class ResultsLegendsSettingsView
    {
        public ResultsLegendsSettingsView()
        {
            InitializeComponent();
        }

        private void dgSteps_Loaded(object sender, RoutedEventArgs e)
        {
            // The sort is added when the grid loads, so rows show in ascending Value order
            // whatever order the bound collection uses.
            dgSteps.Items.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ResultsLegendsSettingsViewModel)?.ResetToDefault();
        }

        private void dgSteps_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            int rowIndex;

            try
            {
                // Only a committed edit of the second-to-last row moves the selection. With fewer
                // than two items the index is -1 and the indexer throws, which the catch below
                // writes to the console.
                if (e.EditAction == DataGridEditAction.Commit
                    && e.Row.Item == dgSteps.Items[dgSteps.Items.Count - 2])
                {
                    object lastrow = dgSteps.Items[dgSteps.Items.Count - 1];

                    rowIndex = dgSteps.Items.IndexOf(lastrow);
                    // Queued at Background priority so the selection changes after the grid has
                    // finished ending the current row edit and not during it.
                    Dispatcher.BeginInvoke((DispatcherOperationCallback) delegate
                    {
                        dgSteps.SelectedIndex = rowIndex;
                        dgSteps.CurrentItem = dgSteps.SelectedItem;
                        return null;
                    }, DispatcherPriority.Background, new object[] { null });
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            LegendStep step = dgSteps.CurrentItem as LegendStep;

            if (step != null)
            {
                // The step takes the clicked button's background. A brush that is not a
                // SolidColorBrush becomes null here.
                step.BrushAbove = ((Button) sender).Background as SolidColorBrush;
                // The button must sit inside a Popup; if none is found, the null return makes this
                // line throw.
                GetParentPopup(sender as FrameworkElement).IsOpen = false;
                dgSteps.CommitEdit();
            }
        }

        /// <summary>
        /// Walks up the logical Parent chain until it finds a Popup. It returns null when the chain
        /// ends or reaches a parent that is not a FrameworkElement, because the recursive call then
        /// gets null.
        /// </summary>
        private Popup GetParentPopup(FrameworkElement elm)
        {
            DependencyObject parent = elm?.Parent;
            while (parent != null)
            {
                if (parent is Popup)
                {
                    return parent as Popup;
                }

                return GetParentPopup(parent as FrameworkElement);
            }
            return null;
        }

        private void cellEditMode_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a Grid that holds a Popup; otherwise popup is null and the next
            // line throws.
            Popup popup = (sender as Grid).Children.OfType<Popup>().FirstOrDefault();
            if (popup.IsOpen)
            {
                popup.IsOpen = false;
                dgSteps.CancelEdit();
                // Marking the event handled stops this click from reaching other handlers after
                // the edit has been cancelled.
                e.Handled = true;
            }
        }

        private void Button_PopupOK(object sender, RoutedEventArgs e)
        {
            Popup popup = GetParentPopup(sender as FrameworkElement);
            popup.IsOpen = false;
        }

        private void commentPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Popup) sender).IsOpen = false;
            // Leaving the comment popup keeps what was typed, because the edit is committed rather
            // than cancelled.
            dgSteps.CommitEdit();
        }
    }
}
