using System;
using System.Windows;

namespace SyteLio.GUI
{
    /// <summary>
    /// Starts SyteLio with its main window.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            var app = new App();
            var window = new MainWindow();
            // A refused licence closes the window while its view model is made (it leaves the
            // application's windows), and a closed window can't be shown.
            if (app.Windows.Count > 0)
            {
                app.Run(window);
            }
        }
    }
}
