/*
 * Modal dialog for a grid of checkboxes that pairs each view name with each data set, backed by a
 * DataTable owned by the view model. On load, the table is rebuilt whenever its shape no longer
 * matches the view model's lists. Otherwise the existing ticks are kept. OK and Cancel set
 * DialogResult, and Enter and Escape reach the same handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for WindowReportConfigWindow.xaml
    /// </summary>
    public partial class WindowReportConfigWindow : Window
    {
        public WindowReportConfigWindow()
        {
            InitializeComponent();
        }

        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = false;
        }
        private void btnOK_Click(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Google "get key pressed in dialog box wpf" for info
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (BtnOk.IsEnabled)
                {
                    btnOK_Click(sender, null);
                }
            }
            else if (e.Key == Key.Escape)
            {
                BtnCancel_OnClick(sender, null);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as WindowReportConfigViewModel;
            //A dataset or dataview has changed
            if (viewModel.ViewNames.Count != viewModel.ConfigDataTable.Rows.Count || viewModel.DataSets.Count != viewModel.ConfigDataTable.Columns.Count - 1)
            {
                // A rebuild happens when the row count differs from the view-name count or the
                // columns other than the label column differ from the data set count. An empty
                // table has 0 columns, so 0 - 1 = -1 never matches, and the first load always
                // builds. Rebuilding clears every existing tick.
                viewModel.ConfigDataTable.Clear();
                viewModel.ConfigDataTable.Columns.Clear();
                viewModel.ConfigDataTable.Rows.Clear();

                //Add the left labels
                viewModel.ConfigDataTable.Columns.Add("Data set:", typeof(string));
                // The label column holds view names, and making it read-only stops users from
                // renaming rows in the grid.
                viewModel.ConfigDataTable.Columns[0].ReadOnly = true;

                //Add the top labels for the datasets
                for (int i = 0; i < viewModel.DataSets.Count; i++)
                    viewModel.ConfigDataTable.Columns.Add(viewModel.DataSets[i], typeof(bool));

                //Populate the rest
                for (int i = 0; i < viewModel.ViewNames.Count; i++)
                {
                    // Each row has one slot for the view name plus one per data set. For example,
                    // 2 data sets give a 3-element row: name, false, false.
                    object[] rowItems = new object[viewModel.DataSets.Count + 1];
                    rowItems[0] = viewModel.ViewNames[i];
                    for (int j = 1; j <= viewModel.DataSets.Count; j++)
                        rowItems[j] = false;
                    viewModel.ConfigDataTable.Rows.Add(rowItems);
                }
                
            }
            // The grid binds to the table's default view, and its columns are generated
            // automatically from the table's columns.
            this.ConfigGrid.ItemsSource = viewModel.ConfigDataTable.DefaultView;            
        }

        private void ConfigGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            DataGridCheckBoxColumn checkBoxColumn = e.Column as DataGridCheckBoxColumn;
            if (checkBoxColumn != null)
            {
                // Boolean columns generate checkbox columns. Updating on PropertyChanged writes
                // each tick into the DataTable at once, instead of waiting for the cell edit to be
                // committed.
                Binding columnBinding = (checkBoxColumn.Binding as Binding);
                if (columnBinding != null) 
                    columnBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            }
               
        }
    }
}
