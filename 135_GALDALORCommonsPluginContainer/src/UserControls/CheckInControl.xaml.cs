/*
 * A yes/no dialog that records the choice and the state of its "all" checkbox for the caller.
 * Setting DialogResult closes the window when it was opened with ShowDialog. The No button also
 * sets isNo, which tells a No click apart from closing the window another way.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Interaction logic for CheckInControl.xaml
    /// </summary>
    public partial class CheckInControl : Window
    {
        public bool isChecked = false;
        public bool isNo = false;

        public CheckInControl()
        {
            InitializeComponent();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // A null (indeterminate) checkbox state matches neither branch, so isChecked keeps its
            // previous value.
            if (chkAll.IsChecked == true)
                isChecked = true;
            else if (chkAll.IsChecked == false)
                isChecked = false;
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            isNo = true;
            if (chkAll.IsChecked == true)
                isChecked = true;
            else if (chkAll.IsChecked == false)
                isChecked = false;
        }
    }
}
