/*
 * Handles the standard Save command for every WPF window by saving the current plugin workspace
 * through its own Save method. The constructor registers the binding once; the execute handler
 * calls ProjectSave, which resolves the plugin service and hands its workspace to SaveWorkSpace.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using System;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container.Commands
{
    public class WorkspaceCommands
    {
        public WorkspaceCommands()
        {
            // A class binding applies to all Window instances, so Save raised anywhere in a
            // window's tree reaches these handlers.
            CommandManager.RegisterClassCommandBinding(typeof(Window),
            new CommandBinding(ApplicationCommands.Save, SaveCommandExecuted, SaveCommandCanExecute));
        }

        private void SaveCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save stays enabled at all times; whether anything is written is decided later, in
            // ProjectSave.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void SaveCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // A non-blank string parameter leaves the command unhandled, so only null, non-string
            // or blank parameters trigger a save.
            if (!String.IsNullOrWhiteSpace(e.Parameter as String))
                return;

            ProjectSave();
            e.Handled = true;
        }

        public void ProjectSave()
        {
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as Service.PluginService;
            if (pluginService != null)
            {
                var workSpace = pluginService.Workspace as PluginWorkspace;
                // A workspace with no file name is skipped; a null one passes here but
                // SaveWorkSpace then ignores it.
                if (workSpace == null || !String.IsNullOrEmpty(workSpace.FileName))
                {
                    SaveWorkSpace(workSpace);
                }
            }
        }

        private void SaveWorkSpace(PluginWorkspace workSpace)
        {
            var storageService = ServiceContainer.Current.Resolve<Storage.Interfaces.IPluginStorageService>() as Storage.PluginStorageService;
            if (storageService != null && workSpace != null)
            {
                var rootPath = storageService.ClientRoot;
                var relativeFilePath = System.IO.Path.Combine(workSpace.RelativePath, workSpace.FileName);
                var absoluteFilePath = System.IO.Path.Combine(rootPath, relativeFilePath);

                // Shows the busy cursor before the save runs.
                MouseCursor.SetBusyState();
                workSpace.Save(false);
            }
        }
    }
}
