/*
 * Dialog window for modifying a function, whose OK button refuses to close while the long name
 * field is empty and reports that in an error message box.
 */
using System.Windows;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for EditFunctionView.xaml
    /// </summary>
    public partial class EditFunctionView : Window
    {
        public EditFunctionView()
        {
            InitializeComponent();
        }

        #region controlActions
        private void OkClick(object sender, RoutedEventArgs e)
        {
            // IsNullOrEmpty does not catch a name of only spaces, which is accepted.
            if (string.IsNullOrEmpty(LongName.Text))
            {
                MessageBox.Show("Long name must be filled out", "Modify function", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            this.DialogResult = true;

            Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
        #endregion
    }
}
