using System.Windows;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for CopyCalculationsView.xaml
    /// </summary>
    public partial class CopyCalculationsView : Window
    {
        public CopyCalculationsView()
        {
            InitializeComponent();
        }

        #region controlActions

        /// <summary>
        /// Both Copy and "Copy and redirect" share this handler, so DialogResult alone cannot tell
        /// the caller which button was pressed.
        /// </summary>
        private void CopyClick(object sender, RoutedEventArgs e)
        {
            // Mark as succeeded and close
            this.DialogResult = true;
            Close();
        }

        /// <summary>
        /// Also reached through Escape, since the Cancel button is marked IsCancel.
        /// </summary>
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // Close without marking as succeeded
            this.DialogResult = false;
            Close();
        }

        #endregion
    }
}
