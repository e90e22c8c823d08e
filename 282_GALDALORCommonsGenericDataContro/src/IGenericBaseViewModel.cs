/*
 * Contract for a view model that handles a data table's routed selection, focus and new-row events
 * and decides whether rows may be added or deleted.
 */
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Commons.GenericDataControl {

    public interface IGenericBaseViewModel
    {
        bool ReportMode { get; set; }
        void TableSelectionChanged(object sender, RoutedEventArgs routedEventArgs);
        void TableLostFocus(object sender, RoutedEventArgs routedEventArgs);
        bool CanTableDeleteRow(GenericThemedDataGrid dataGrid);
        void NewTableRow(object sender, ExecutedRoutedEventArgs e);
        bool CanNewTableRow(object sender);
    }
}
