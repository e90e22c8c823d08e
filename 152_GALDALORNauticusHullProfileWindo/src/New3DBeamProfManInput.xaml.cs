using System.ComponentModel;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// The 3D beam profile list window: the list control, loaded from the start-up input file;
    /// OK and Cancel write the outcome next to that file.
    /// </summary>
    public partial class New3DBeamProfManInput : Window
    {
        private bool _isClosedWithOkOrCancel;

        public New3DBeamProfManInput()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ProfListControl.ViewModel.InputOutputFileName = App.ArgumentStartUpInputFile;
            ProfListControl.ViewModel.TryLoadStartupFile();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            _isClosedWithOkOrCancel = true;
            ProfListControl.ViewModel.OnOkButtonPressed();
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _isClosedWithOkOrCancel = true;
            ProfListControl.ViewModel.OnCancelButtonPressed();
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_isClosedWithOkOrCancel)
            {
                ProfListControl.ViewModel.OnCancelButtonPressed();
            }
        }
    }
}
