/*
 * The dialog's state lives in its view model. The code-behind only fills OriginalPath from a file
 * dialog and refuses OK while the view model reports an Error. Setting DialogResult to true closes
 * the dialog and tells its caller the view model holds valid values.
 */
using System.Windows;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using Microsoft.Win32;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// The add/edit calculation tool dialog; without a tool it adds a new one.
    /// </summary>
    public partial class AddEditCalculationToolView : Window
    {
        public AddEditCalculationToolView()
        {
            InitializeComponent();
            DataContext = new AddEditCalculationToolViewModel();
        }

        public AddEditCalculationToolView(ICalculationTool tool)
        {
            InitializeComponent();
            DataContext = new AddEditCalculationToolViewModel(tool);
        }

        private void BrowseClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { RestoreDirectory = true };
            // ShowDialog returns a nullable bool, so comparing with true treats cancel and null
            // alike.
            if (dialog.ShowDialog(this) == true)
                ((AddEditCalculationToolViewModel)DataContext).OriginalPath = dialog.FileName;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            var error = ((AddEditCalculationToolViewModel)DataContext).Error;
            if (error != null)
            {
                // The dialog stays open and shows the error under its own title.
                MessageBox.Show(error, Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Setting DialogResult closes a window opened with ShowDialog.
            DialogResult = true;
        }
    }
}
