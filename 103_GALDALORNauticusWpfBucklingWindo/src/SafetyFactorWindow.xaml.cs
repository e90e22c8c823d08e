using System.Windows;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logic for SafetyFactorWindow.xaml
    /// </summary>
    public partial class SafetyFactorWindow : System.Windows.Window
    {
        public double SelectedSafetyFactor = 1.0;  // default value

        public SafetyFactorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The CSR-H and MELVENIX GL tabs share these handlers. Checking any button stores its
        /// value and closes the window. Closing without a choice leaves 1.0.
        /// </summary>
        private void RadioButton110_Checked(object sender, RoutedEventArgs e)
        {
            // by now I use the similar values to represents safety factors in both cases
            SelectedSafetyFactor = 1.10;
            this.Close();
        }
        private void RadioButton115_Checked(object sender, RoutedEventArgs e)
        {
            SelectedSafetyFactor = 1.15;
            this.Close();
        }

        private void RadioButton100_Checked(object sender, RoutedEventArgs e)
        {
            SelectedSafetyFactor = 1.00;
            this.Close();
        }
    }
}
