/*
 * Dialog window for editing a drawing name, whose OK button rejects names containing characters
 * the file system forbids in file names and keeps the window open.
 */
using System.Windows;
using System.IO;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for EditDrawingView.xaml
    /// </summary>
    public partial class EditDrawingView : Window
    {
        public EditDrawingView()
        {
            InitializeComponent();
        }

        #region controlActions
        private void OkClick(object sender, RoutedEventArgs e)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // IndexOfAny gives -1 when no forbidden character occurs, so an empty name still
            // passes.
            if (DrawingName.Text.IndexOfAny(invalidChars) != -1)
            {
                MessageBox.Show("Incorrect drawing name, please specify a new name.");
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
