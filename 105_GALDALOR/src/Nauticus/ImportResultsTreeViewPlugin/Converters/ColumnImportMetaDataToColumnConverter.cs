/*
 * Converts a column's metadata object to the DataGrid column whose Header equals it, and converts
 * back by reading that column's Header. Convert gives null when the DataGrid property has not been
 * assigned or when no header matches. Matching uses the header's Equals.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Converters
{
    [ValueConversion(typeof(IColumnMetaData), typeof(DataGridColumn))]
    public class ColumnImportMetaDataToColumnConverter : IValueConverter
    {
        public DataGrid DataGrid { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dataGrid = DataGrid;
            return dataGrid == null
                ? null
                : dataGrid.Columns.FirstOrDefault(c => c.Header.Equals(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a DataGridColumn, including null, converts back to null.
            return (value as DataGridColumn)?.Header;
        }
    }
}
