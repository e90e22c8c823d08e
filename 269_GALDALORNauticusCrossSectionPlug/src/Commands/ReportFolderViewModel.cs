/*
 * Opens the current workspace's Report folder in the system shell through a bindable command. The
 * constructor creates the command, builds the folder path from the plugin storage client root and
 * the workspace's relative path, and subscribes to workspace events so the path is rebuilt when a
 * workspace is opened or removed. The command is enabled only while a workspace exists and the
 * folder is already on disk.
 */
using System;
using System.Diagnostics;
using System.IO;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public class ReportFolderViewModel
    {
        public DelegateCommand OpenReportFolderCommand
        {
            get;
            set;
        }
        public ReportFolderViewModel()
        {
            OpenReportFolderCommand = new DelegateCommand(OpenReportFolder, CanOpenReportFolder);
            SetReportPath();
            ServiceContainer.Current.Resolve<IEventAggregator>()?.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }

        /// <summary>
        /// Stays null until storage, its client root and a workspace are all available;
        /// SetReportPath otherwise leaves the previous value in place.
        /// </summary>
        private string _reportPath;

        private void SetReportPath()
        {
            var _storage = ServiceContainer.Current.TryResolve<IPluginStorageService>();
            if (_storage == null)
                return;

            var currentWorkspace = PluginWorkspace.CurrentInstance();
            if (_storage is not null && _storage.ClientRoot is not null && currentWorkspace is not null)
            {
                // For example, client root C:\Data and relative path ws1 give C:\Data\ws1\Report.
                _reportPath = Path.Combine(_storage.ClientRoot, currentWorkspace.RelativePath, "Report");
            }
        }

        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            switch (workspaceChanged.Action)
            {
                // Other actions leave the current path unchanged.
                case WorkspaceChangeAction.Removed:
                case WorkspaceChangeAction.Opened:
                    {
                        SetReportPath();
                        break;
                    }
            }
        }

        private void OpenReportFolder()
        {
            try
            {
                var directoryInfo = new DirectoryInfo(_reportPath);
                // Climbs to the nearest existing ancestor; if none is found, Parent becomes null
                // and the next check throws into the catch block, which logs it.
                while (!directoryInfo.Exists)
                {
                    directoryInfo = directoryInfo.Parent;
                }
                
                System.Diagnostics.Process.Start(new ProcessStartInfo
                {
                    FileName = directoryInfo.FullName,
                    UseShellExecute = true,
                    Verb = "open"
                });
            }
            catch (Exception e)
            {
                LogService.ErrorMessage("Cross section", "Could not open Report folder. " + e.Message, true);
            }
        }

        private bool CanOpenReportFolder()
        {
            if (PluginWorkspace.CurrentInstance() == null || _reportPath == null)
                return false;
            // Keeps the command disabled until the folder exists, so the parent fallback above
            // only matters if the folder disappears after this check.
            if (!new DirectoryInfo(_reportPath).Exists)
                return false;

            return true;
        }
    }
}
