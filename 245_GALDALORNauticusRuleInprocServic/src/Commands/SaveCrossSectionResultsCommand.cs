/*
 * A WPF command that, once at least one calculation holds results, asks the user for an HDF5 path
 * and writes each dataset of each result group into storage opened on that file. The list is held
 * by reference, so CanExecute sees later changes to its contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.RuleInprocService.Model;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.RuleInprocService.Commands
{
    public class SaveCrossSectionResultsCommand : ICommand
    {
        /// <summary>
        /// Starting with an empty delegate lets the event be raised without a null check.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };

        private readonly List<CalculationResult> _calculationResults;
        
        public SaveCrossSectionResultsCommand(List<CalculationResult> calculationResults)
        {
            _calculationResults = calculationResults;
        }
        
        public bool CanExecute(object parameter)
        {
            bool canExecute = false;
            // This returns true at the first calculation with non-null Results, so an empty list
            // gives false.
            foreach (var result in _calculationResults)
            {
                if (result.Results != null)
                    return true;
            }
            return canExecute;
        }

        public void Execute(object parameter)
        {
            SaveFileDialog saveDlg = new SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = ".h5",
                Filter = "HDF5 file (.h5)|*.h5",
                Title = "Results"
            };

            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and
            // null as not confirmed.
            if (saveDlg.ShowDialog(Application.Current.MainWindow) == true )
            {
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    // Any existing file is removed before storage is opened on that path, after
                    // OverwritePrompt has already asked the user.
                    if( File.Exists( saveDlg.FileName ) )
                        File.Delete( saveDlg.FileName );
                    
                    ResultDBStorage resultStorage = new ResultDBStorage(saveDlg.FileName);
                    foreach (var result in _calculationResults)
                    {
                        // Calculations whose Results is null are skipped, since
                        // CanExecute only requires one to be non-null.
                        if (result.Results == null)
                            continue;
                        foreach (var group in result.Results)
                        {
                            foreach (var ds in group)
                            {
                                // Each dataset is written under its group's path with its own
                                // name.
                                resultStorage.WriteRows(group.Path, ds.Name, ds, -1, null);
                            }
                        }
                    }
                }
                finally
                {
                     // The finally block restores the cursor even when writing throws, and the
                     // exception still propagates.
                     Mouse.OverrideCursor = null;
                }
            }
        }
    }
}
