namespace GALDALOR.NMCP.Explorer.View
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for ExportEngineExcitationDataView.
    /// </summary>
    public partial class ExportEngineExcitationDataView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportEngineExcitationDataView"/> class.
        /// </summary>
        public ExportEngineExcitationDataView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Triggered when export button is clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void ExportClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult lets the caller of ShowDialog see true; Close is still called
            // so the window shuts the same way on both buttons.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Triggered when cancel button is clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
