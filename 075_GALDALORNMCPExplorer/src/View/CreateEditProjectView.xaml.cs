/*
 * Code-behind for a modal project create/edit dialog. OK closes it with a true dialog result only
 * when the bound view model reports a valid project name, and otherwise warns and leaves the
 * dialog open. Cancel closes it with false.
 */
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Windows;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for CreateEditProjectView.xaml
    /// </summary>
    public partial class CreateEditProjectView : Window
    {
        public CreateEditProjectView()
        {
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as CreateEditProjectViewModel;
            // If DataContext is not a CreateEditProjectViewModel, the cast gives null and the
            // warning is shown, so the dialog can't be confirmed without that view model.
            if (viewModel != null && viewModel != null && viewModel.IsProjectNameValid)
            {
                DialogResult = true;
                Close();
            }
            else
            {
                MessageBox.Show("Project name already exists or is empty. Please choose a different name.", "Add/Edit project", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
