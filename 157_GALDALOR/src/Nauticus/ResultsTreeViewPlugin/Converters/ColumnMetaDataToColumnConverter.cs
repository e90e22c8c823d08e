/*
 * Maps a column metadata object to the DataGrid column whose Header equals it, and maps a column
 * back to its Header. The DataGrid property has to be set before a binding converts. Without it,
 * or when no header matches, Convert yields null.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Converters;

using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

[ValueConversion(typeof(IColumnMetaData), typeof(DataGridColumn))]
public class ColumnMetaDataToColumnConverter : IValueConverter
{
    public DataGrid DataGrid { get; set; }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var dataGrid = DataGrid;
        if (dataGrid == null)
        {
            return null;
        }

        var returnValue = dataGrid.Columns.FirstOrDefault(c => c.Header.Equals(value));

        return returnValue;
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        System.Globalization.CultureInfo culture)
    {
        if (value is DataGridColumn dataGridColumn)
        {
            return dataGridColumn.Header;
        }

        // Anything other than a DataGridColumn converts back to null.
        return null;
    }
}
