using System.Windows;
using SyteLio.GUI.ViewModels;

namespace SyteLio.GUI
{
    /// <summary>
    /// The application window (MainWindow.xaml); its view model drives the model, the tabs and the message list.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel(this);
        }
    }
}
