using System.Windows;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Asks for the name, hold, bulkheads and type of a new compartment (NewCompartmentViewModel).
    /// </summary>
    public partial class NewCompartmentDialog : Window
    {
        public NewCompartmentDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
