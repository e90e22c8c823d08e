/*
 * Lets the user pick a .sin results file in a WPF open-file dialog and passes the chosen file to
 * the callback given at construction. The dialog's starting location depends on the callback's
 * target. If that target is an ImportRelativeDisplacementsViewModel with an existing file, the
 * dialog opens on that file. Otherwise it opens in the workspace folder, unless Ctrl is held. Any
 * exception from the callback is logged and shown to the user.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.RuleInprocService.Model;
using Microsoft.Win32;
using Application = System.Windows.Application;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands
{
    public class OpenSinFileCommand : ICommand
    {
        private readonly Action<FileInfo> _fileOpenAction;

        public OpenSinFileCommand(Action<FileInfo> fileOpenAction)
        {
            _fileOpenAction = fileOpenAction;
        } // constructor

        public event EventHandler CanExecuteChanged = delegate { };
        /// <summary>
        /// Always returns true, so the command is enabled at all times.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        } // method

        public void Execute(object parameter)
        {
            // The workspace directory is read before the dialog opens, even when it ends up
            // unused.
            var workspaceDirectory = new WorkspaceFacade().WorkspaceDirectory;
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".sin",
                Filter = "SIN (.sin)|*.sin",
                Title = "FEA results"
            };

            // Pre-selects the previous file only when the callback belongs to that view model and
            // its stored path exists on disk.
            if (_fileOpenAction.Target is ViewModel.Properties.ImportRelativeDisplacementsViewModel dataset && !string.IsNullOrEmpty(dataset.FileFullName)
                                                                                                         && File.Exists(dataset.FileFullName))
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(dataset.FileFullName);
                openFileDialog.FileName = Path.GetFileName(dataset.FileFullName);
            } // if
            else if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                // Holding Ctrl skips this, so the dialog keeps its own default folder.
                openFileDialog.InitialDirectory = workspaceDirectory.FullName;
            }



            // ShowDialog returns a nullable bool, so only an explicit true (OK) goes on; cancel
            // does nothing.
            if (openFileDialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                // Errors thrown by the callback while it handles the file are caught here and are
                // not propagated.
                try
                {
                    _fileOpenAction(new FileInfo(openFileDialog.FileName));
                }
                catch (Exception exception)
                {
                    LogService.Error("Can't read SIN file.", exception, suppressMessages: true);
                    MessageBox.Show("Can't read SIN file.", "Open SIN file");
                }
            }
        } // method
    } // class
}
