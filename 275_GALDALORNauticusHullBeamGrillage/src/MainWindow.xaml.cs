/*
 * Code-behind for the main window: it loads the XAML and closes on a button click. App supplies
 * the DataContext.
 */
using System.Windows;

namespace GALDALOR.Nauticus.Hull.BeamGrillageLoads
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
