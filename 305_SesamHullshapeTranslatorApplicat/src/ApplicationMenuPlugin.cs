using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Services;
using Sesam.Hullshape.Translator.ApplicationMenu.ViewModel;

namespace Sesam.Hullshape.Translator.ApplicationMenu
{
    /// <summary>
    /// The Sesam hull translator's application menu plugin, the common component of the translator's plugin list: it
    /// makes the menu's view model and opens the project that the Open command names (the translator's window raises
    /// it for a project given on the command line).
    /// </summary>
    public class ApplicationMenuPlugin : IPluginComponent
    {
        public string Name => "ApplicationMenuPlugin";

        public string FullTypeName => GetType().FullName;

        public string AssemblyName => GetType().Assembly.Location;

        public ApplicationMenuViewModel ViewModel { get; private set; }

        public void Initialize(IContainerFacade container)
        {
            ViewModel = new ApplicationMenuViewModel();
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Open, OpenCommandExecuted, OpenCommandCanExecute));
        }

        public void InitializeSession()
        {
        }

        /// <summary>
        /// Only an Open that names a file is the menu's; any other routes on.
        /// </summary>
        private static void OpenCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Parameter as string))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private static async void OpenCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is string file && !string.IsNullOrWhiteSpace(file) &&
                ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>() is WorkspaceService workspaceService)
            {
                e.Handled = true;
                await workspaceService.OpenAsync(file);
            }
        }
    }
}
