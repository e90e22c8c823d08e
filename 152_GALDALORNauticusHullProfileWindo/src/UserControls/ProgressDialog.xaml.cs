using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.UserControls
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : Window
    {
        /// <summary>
        /// Have we Pressed Cancel
        /// </summary>
        public bool IsCancelPressed;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProgressDialog()
        {
            InitializeComponent();
            IsCancelPressed = false;
        }

        /// <summary>
        /// Return the progress bar object
        /// </summary>
        public System.Windows.Controls.ProgressBar ProgressBar
        {
            // Exposed so the caller can set Minimum, Maximum and Value directly.
            get { return this.ProgressBarCtl; }
        }

        /// <summary>
        /// Set the message in the message box
        /// </summary>
        /// <param name="message"></param>
        public void SetMessage(String message)
        {
            MessageText.Text = message;
        }

        /// <summary>
        /// Cancel Button has been pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
             // This only records the request; whatever runs the work has to read IsCancelPressed
             // and stop.
             IsCancelPressed = true;
             // The button is disabled so cancel is requested once, and the message shows it is
             // pending until the dialog is closed.
             this.CancelButton.IsEnabled = false;
             this.MessageText.Text = "Cancelling...";         
        }
    }
}
