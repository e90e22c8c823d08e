using System.Windows;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Asks whether the cross section's outer shell is updated from the hull form; OK gives a true dialog result.
    /// </summary>
    public partial class UpdateFromHullform : Window
    {
        public UpdateFromHullform()
        {
            InitializeComponent();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
