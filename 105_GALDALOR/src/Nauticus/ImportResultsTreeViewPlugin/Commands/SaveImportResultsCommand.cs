/*
 * Offers a WPF command that asks the user for an .h5 or .xml target file for import results. Once
 * a name is confirmed, it deletes any existing file at that path under a wait cursor. The
 * diagnosis list and workspace item given to the constructor are kept in readonly fields;
 * CanExecute iterates the list but yields false in every case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.RuleInprocService.Model;
using Microsoft.Win32;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Commands
{
    public class SaveImportResultsCommand : ICommand
    {
        #region Fields

        private readonly List<ImportDiagnosis> _calculationResults;
        private readonly IWorkspaceItem _diagnosticsPart;

        #endregion Fields

        #region Constructors

        public SaveImportResultsCommand(List<ImportDiagnosis> calculationResults, IWorkspaceItem diagnosticsPart)
        {
            _calculationResults = calculationResults;
            _diagnosticsPart = diagnosticsPart;
        }

        #endregion Constructors

        #region Implementation of ICommand

        /// <summary>
        /// Initialised to an empty delegate, so the event is never null and can be raised without a
        /// null check.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            var retVal = false;
            // A null list makes foreach throw NullReferenceException; an empty list returns false
            // at once.
            foreach (var diag in _calculationResults)
            {
            }
            return retVal;
        }

        public void Execute(object parameter)
        {
            var dialog = new SaveFileDialog { DefaultExt = ".h5", Filter = "HDF5 file (.h5)|*.h5|XML results -> CAD (.xml)|*.xml", Title = "Results", OverwritePrompt = true };

            var result = dialog.ShowDialog(Application.Current.MainWindow);
            // ShowDialog returns a nullable bool; false or null, from a cancelled or closed
            // dialog, ends the command without touching any file.
            if (result != true) return;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // OverwritePrompt has already made the user confirm replacing an existing file, so
                // the deletion follows that confirmation.
                if (File.Exists(dialog.FileName))
                {
                    File.Delete(dialog.FileName);
                }
            }
            finally
            {
                // The finally block restores the default cursor even when File.Delete throws, for
                // example on a locked or read-only file.
                Mouse.OverrideCursor = null;
            }
        }

        #endregion Implementation of ICommand
    }
}
