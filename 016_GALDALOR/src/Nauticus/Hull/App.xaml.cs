using System;
using System.Windows;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull
{
    /// <summary>
    /// The Nauticus Hull program: keeps the command-line arguments for the main window, names the
    /// program for the plugin container, runs the bootstrapper and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            for (int i = 0; i < e.Args.Length; i++)
            {
                if (e.Args[i].StartsWith("-t", StringComparison.CurrentCultureIgnoreCase) && i + 1 < e.Args.Length)
                {
                    Properties["ArgStartCategory"] = e.Args[++i];
                }
                else if (e.Args[i].EndsWith(".nhx", StringComparison.CurrentCultureIgnoreCase))
                {
                    Properties["ArgProjectFile"] = e.Args[i];
                }
                else
                {
                    Properties["ArgWarning"] = $"Warning: Unknown startup argument: '{e.Args[i]}'.\nOptional command line arguments:\nGALDALOR.NauticusHull <nhx project file> <-t [Category name]>";
                    break;
                }
            }

            // The docking view starts the plugins only when the program is named so.
            PluginWorkspace.ActiveProgramName = "Nauticus Hull";
            new BootstrapperApp().Run();

            MainWindow = new MainWindow
            {
                DataContext = new MainWindowViewModel(ServiceContainer.Current.Resolve<IApplicationService>(),
                    ServiceContainer.Current.Resolve<IEventAggregator>(), ServiceContainer.Current.Resolve<IPreferencesService>())
            };
            MainWindow.Show();
        }
    }
}
