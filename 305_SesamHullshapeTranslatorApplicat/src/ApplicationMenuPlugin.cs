using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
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
                await Open(workspaceService, file);
            }
        }

        /// <summary>
        /// Opens the project from the storage roots its own path gives, as the Nauticus Hull window sets them before it
        /// opens (root\vessels folder\vessel\project\file; in single-user mode the server store is the vessels folder's
        /// _NHServer): the plugin list's fixed roots would hold only projects under them.
        /// </summary>
        public static Task<bool> Open(WorkspaceService workspaceService, string file)
        {
            var vesselsFolder = new FileInfo(file).Directory.Parent.Parent;
            var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            WorkspaceService.VesselsDirectoryName = vesselsFolder.Name;
            storageService.ClientRoot = vesselsFolder.Parent.FullName;
            if (!PluginStorageService.IsMultiUserEnabled)
            {
                storageService.ServerRoot = Path.Combine(vesselsFolder.FullName, "_NHServer");
            }
            return workspaceService.OpenAsync(file);
        }
    }
}
