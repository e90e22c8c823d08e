using System.Windows;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Picks the rule compartment a compartment maps to (MapCompartmentViewModel).
    /// </summary>
    public partial class MapCompartmentDialog : Window
    {
        public MapCompartmentDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
