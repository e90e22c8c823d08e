using System.Windows;
using SyteLio.GUI.ViewModels;

namespace SyteLio.GUI
{
    /// <summary>
    /// The application window; its view model drives the model, the tabs and the message list.
    /// </summary>
    public class MainWindow : Window
    {
        public MainWindow()
        {
            Title = "SyteLio";
            DataContext = new MainWindowViewModel(this);
        }
    }
}
