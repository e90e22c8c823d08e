/*
 * Compact property panel that creates its own CompactPropertiesViewModel as DataContext before
 * loading the XAML, and forwards help-button clicks to it.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.UserControls
{
    public partial class CompactPropertiesControl : UserControl
    {
        public CompactPropertiesControl()
        {
            this.ViewModel = new CompactPropertiesViewModel();
            DataContext = this.ViewModel;

            InitializeComponent();
        }

        public CompactPropertiesViewModel ViewModel { get; private set; }

        /// <summary>
        /// Passes the click on to the view model, which handles the help request.
        /// </summary>
        private void propHelpButton_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.OnPropertyHelpButtonPressed();
        }
    }
}
