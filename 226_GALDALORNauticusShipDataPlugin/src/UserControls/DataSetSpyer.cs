using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// A window showing the tables of a data set, one tab each, for looking into the stored ship data.
    /// </summary>
    public class DataSetSpyer : Window
    {
        public DataSetSpyer(DataSet dataSet)
        {
            Title = dataSet.DataSetName;
            Width = 900;
            Height = 600;
            var tabs = new TabControl();
            foreach (DataTable table in dataSet.Tables)
            {
                tabs.Items.Add(new TabItem { Header = $"{table.TableName} ({table.Rows.Count})", Content = new DataGrid { ItemsSource = table.DefaultView, IsReadOnly = true } });
            }
            Content = tabs;
        }
    }
}
