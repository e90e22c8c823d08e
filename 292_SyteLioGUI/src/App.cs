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
            new App().Run(new MainWindow());
        }
    }
}
