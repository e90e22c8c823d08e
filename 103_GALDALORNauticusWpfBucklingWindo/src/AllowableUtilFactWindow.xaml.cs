/*
 * Lets the user pick an allowable utilisation factor through a set of radio buttons. Each handler
 * stores its factor in SelectedAllowable and closes the window straight away, so one click
 * finishes the choice. The caller can read SelectedAllowable after the window has closed.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logic for AllowableUtilFactWindow.xaml
    /// </summary>
    public partial class AllowableUtilFactWindow : Window
    {
        /// <summary>
        /// Keeps its starting value of 1.0 when the window is closed without any button being
        /// checked, so a caller then gets the full allowable.
        /// </summary>
        public double SelectedAllowable = 1.0;

        public AllowableUtilFactWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler stores its factor before calling Close, so the value is already set once
        /// the window has closed.
        /// </summary>
        private void RadioButton100_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 1.0;
            Close();
        }

        private void RadioButton080_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.8;
            Close();
        }

        private void RadioButton075_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.75;
            Close();
        }

        private void RadioButton065_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.65;
            Close();
        }

        private void RadioButton090_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.9;
            Close();
        }

        private void RadioButton072_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.72;
            Close();
        }

        private void RadioButton081_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.81;
            Close();
        }

        /// <summary>
        /// Gives 0.65, the same value as RadioButton065, so the stored factor alone does not tell
        /// which of the two buttons was picked.
        /// </summary>
        private void RadioButton065B_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.65;
            Close();
        }

        /// <summary>
        /// The Rv5 handlers repeat the first group value for value, from 1.0 down to 0.65.
        /// SelectedAllowable therefore does not record which group was used.
        /// </summary>
        private void Rv5RadioButton100_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 1.0;
            Close();
        }

        private void Rv5RadioButton080_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.8;
            Close();
        }

        private void Rv5RadioButton075_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.75;
            Close();
        }

        private void Rv5RadioButton065_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.65;
            Close();
        }

        private void Rv5RadioButton090_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.9;
            Close();
        }

        private void Rv5RadioButton072_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.72;
            Close();
        }

        private void Rv5RadioButton081_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.81;
            Close();
        }

        private void Rv5RadioButton065B_Checked(object sender, RoutedEventArgs e)
        {
            SelectedAllowable = 0.65;
            Close();
        }
    }
}
