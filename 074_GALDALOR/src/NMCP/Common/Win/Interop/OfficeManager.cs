/*
 * Opens calculation files in Excel or Word through per-file processors and maps each open path to
 * its calculation. It also keeps per-calculation file tracking keyed by OID, and raises opened,
 * saving, saved and closed events. Save As is caught in two steps: the before-save handler records
 * the workbook or document with its old path. Then Excel's after-save handler or Word's
 * document-open handler moves the map entry and watcher to the new path, and deletes an earlier
 * temp copy. The shared Watcher polls registered paths and reports ones no longer in use; its
 * FileClosed callback raises CalculationClosed and unregisters the calculation. Opening goes
 * OpenCalculation, then RegisterOpenedFile; closing goes CloseCalculation, processor Close, the
 * closed event, then UnregisterClosedFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using Microsoft.Office.Interop.Excel;

namespace GALDALOR.NMCP.Common.Win.Interop
{
    public partial class OfficeManager
    {
        // ############################## Start ##############################
        // Microsoft Office interop properties
        private Microsoft.Office.Interop.Excel.Application _excelApp;
        private Microsoft.Office.Interop.Word.Application _wordApp;

        // Track opened files with their calculations
        private IDictionary<string, ICalculation> _openedFiles = new Dictionary<string, ICalculation>();
        
        // Track calculation file state (original vs current)
        private IDictionary<Guid, CalculationFileTracking> _calculationFileTracking = new Dictionary<Guid, CalculationFileTracking>();

        // Embedded file watcher
        internal Watcher _watcher;
        // ############################## End ##############################

        // Singleton instance
        private static OfficeManager _singleton;

        // Events
        public event CalculationOpenedEventHandler CalculationOpened;
        public event CalculationSavedEventHandler CalculationSaved;
        public event CalculationSavingEventHandler CalculationSaving;
        public event CalculationClosedEventHandler CalculationClosed;

        // Internal properties to set Office application instances
        internal Microsoft.Office.Interop.Excel.Application ExcelApp
        {
            // Lazily created through InteropHelper; after CleanupOfficeApplications sets the field
            // to null, the next read creates a fresh instance.
            get => _excelApp ?? (_excelApp = InteropHelper.GetExcelApplication());
            set => _excelApp = value;
        }

        internal Microsoft.Office.Interop.Word.Application WordApp
        {
            // Same lazy pattern as ExcelApp; WordCalculationProcesser assigns null through the
            // setter to force the next read to create a new Word instance.
            get => _wordApp ?? (_wordApp = InteropHelper.GetWordApplication());
            set => _wordApp = value;
        }

        /// <summary>
        /// Track documents that are in the middle of Save As operations
        /// </summary>
        private IDictionary<Microsoft.Office.Interop.Word.Document, string> _wordSaveAsTracking =
            new Dictionary<Microsoft.Office.Interop.Word.Document, string>();

        // Event handler for Word save operations
        internal void WordApp_DocumentBeforeSave(Microsoft.Office.Interop.Word.Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            // Returns early when an earlier handler already cancelled the save, so no events are
            // raised for it.
            if (Doc == null || Cancel) return;

            try
            {
                // The full name must equal the registered key exactly, because _openedFiles uses
                // the default case-sensitive string comparer.
                string filePath = Doc.FullName;

                if (_openedFiles.TryGetValue(filePath, out var calculation))
                {
                    // When the Save As dialog is shown, the destination is not yet known, so the
                    // old path is stored and resolved later in WordApp_DocumentOpen.
                    if (SaveAsUI)
                    {
                        // Save As operation - track it
                        if (!_wordSaveAsTracking.ContainsKey(Doc))
                        {
                            // Keyed by the Document wrapper; the guard keeps a second Save As on
                            // the same document from throwing on a duplicate key.
                            _wordSaveAsTracking.Add(Doc, filePath);
                        }
                        new Logger.Logger().Info(typeof(OfficeManager), $"Tracking Word Save As operation for: {calculation.CalculationName}, original path: {filePath}");
                    }
                    else
                    {
                        // Regular save operation forward event
                        CalculationSaving?.Invoke(calculation, filePath);

                        // Fire CalculationSaved event after save completes
                        // Word save is typically synchronous, but we add delay for consistency with Excel
                        var calcToSave = calculation;
                        var filePathToSave = filePath;
                        // Stays at MinValue when the file is missing or its time can't be read, so
                        // any existing file later counts as updated.
                        var lastWriteBeforeSave = DateTime.MinValue;
                        try
                        {
                            if (File.Exists(filePathToSave))
                            {
                                lastWriteBeforeSave = File.GetLastWriteTime(filePathToSave);
                            }
                        }
                        catch { }

                        // Not awaited, so the handler returns at once and Word can carry out the
                        // save; CalculationSaved is then raised from a thread-pool thread, not
                        // Word's event thread.
                        Task.Run(async () =>
                        {
                            try
                            {
                                await Task.Delay(50);

                                // Wait for file to be written (check last write time changed)
                                var maxWaitMs = 2000;
                                // Checks every 20 ms up to 2000 ms after the first 50 ms delay,
                                // which is at most 100 checks before giving up.
                                var waitedMs = 0;
                                var fileUpdated = false;

                                while (waitedMs < maxWaitMs && !fileUpdated)
                                {
                                    try
                                    {
                                        // A write time later than the pre-save snapshot is taken
                                        // as proof that the save has landed on disk.
                                        if (File.Exists(filePathToSave) &&
                                            File.GetLastWriteTime(filePathToSave) > lastWriteBeforeSave)
                                        {
                                            fileUpdated = true;
                                            new Logger.Logger().Info(typeof(OfficeManager), $"Word file updated detected for: {calcToSave.CalculationName}");
                                            break;
                                        }
                                    }
                                    catch { }

                                    await Task.Delay(20);
                                    waitedMs += 20;
                                }

                                // On timeout, the event is still raised, so subscribers may see
                                // the file before Word has finished writing it.
                                if (!fileUpdated)
                                {
                                    new Logger.Logger().Warn(typeof(OfficeManager), $"Word file update not detected after {maxWaitMs}ms for: {calcToSave.CalculationName}, firing event anyway");
                                }

                                // Fire event after file is written (or after timeout)
                                CalculationSaved?.Invoke(calcToSave, filePathToSave);
                                new Logger.Logger().Info(typeof(OfficeManager), $"Word CalculationSaved event fired for: {calcToSave.CalculationName}");
                            }
                            catch (Exception ex)
                            {
                                // Nothing awaits this task, so exceptions would otherwise go
                                // unobserved; they are only logged here.
                                new Logger.Logger().Error(typeof(OfficeManager), $"Error in Word save callback for: {calcToSave.CalculationName}", ex);
                            }
                        });
                        // Returning here skips the shared call below, so a regular save raises
                        // CalculationSaving once.
                        return;
                    }
                    // Reached only in the Save As branch; subscribers get the old path, because
                    // the new one is not known yet.
                    CalculationSaving?.Invoke(calculation, filePath);
                }
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(OfficeManager), $"Error in WordApp_DocumentBeforeSave event handler for document: {Doc?.FullName}", ex);
            }
        }

        // Event handler for Word document open, used to detect Save As
        internal void WordApp_DocumentOpen(Microsoft.Office.Interop.Word.Document Doc)
        {
            if (Doc == null) return;

            try
            {
                // Matches the tracked document by reference or, failing that, by equal Name, so a
                // different wrapper for the same document also matches; the first match wins.
                var saveAsEntry = _wordSaveAsTracking.FirstOrDefault(kvp => kvp.Key == Doc || (kvp.Key != null && kvp.Key.Name == Doc.Name));

                // A default KeyValuePair has a null Key, which means no Save As was pending for
                // this document.
                if (saveAsEntry.Key != null)
                {
                    var originalPath = saveAsEntry.Value;
                    var newPath = Doc.FullName;

                    // Remove from tracking
                    _wordSaveAsTracking.Remove(saveAsEntry.Key);

                    // Saving to the same path only drops the pending entry; nothing is re-keyed
                    // and no saved event is raised here.
                    if (originalPath != newPath)
                    {
                        if (_openedFiles.TryGetValue(originalPath, out var calculation))
                        {
                            new Logger.Logger().Info(typeof(OfficeManager), $"Word Save As detected via DocumentOpen: {calculation.CalculationName}, original: {originalPath}, new: {newPath}");

                            // Update file tracking for status checking
                            if (_calculationFileTracking.TryGetValue(calculation.OID, out var tracking))
                            {
                                tracking.UpdateCurrentFile(newPath);
                                new Logger.Logger().Info(typeof(OfficeManager), $"Updated Word file tracking after Save As: {tracking}");
                                // The first registered temp file is kept, to be deleted on close;
                                // only intermediate copies are removed. For example, open A, Save
                                // As B (A kept), then Save As C (B deleted).
                                if (tracking.OriginalTempFilePath != originalPath)
                                {
                                    // Delete the previous content in the temp folder - use async fire-and-forget
                                    DeleteTempFileAsync(originalPath);
                                    new Logger.Logger().Info(typeof(OfficeManager), $"Deleting previous Word Save As file: {originalPath}");
                                }
                            }

                            // RemoveWatchedItem queues the old path as closed. Because the old key
                            // is also removed from _openedFiles, the later FileClosed callback for
                            // it finds no calculation and closes nothing.
                            _watcher?.RemoveWatchedItem(originalPath);
                            _openedFiles.Remove(originalPath);

                            _watcher?.AddWatchedItem(newPath);
                            // The calculation is now reachable only under the new path for later
                            // saves, closes and watcher checks.
                            _openedFiles[newPath] = calculation;

                            CalculationSaved?.Invoke(calculation, newPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(OfficeManager), $"Error in WordApp_DocumentOpen event handler for document: {Doc?.FullName}", ex);
            }
        }
        private OfficeManager()
        {
            // Replaces the Watcher's default lock-only check with IsFileOpen, so the watcher also
            // counts a path as open while Excel holds it as a workbook.
            _watcher = Watcher.Singleton;
            _watcher.IsFileOpen = IsFileOpen;
            _watcher.FileClosed += Watcher_FileClosed;
        }

        /// <summary>
        /// Created on first access and reused after that; the constructor wires the shared Watcher
        /// exactly once.
        /// </summary>
        public static OfficeManager Singleton
        {
            get
            {
                if(_singleton == null)
                {
                    _singleton = new OfficeManager();
                }
                return _singleton;
            }
        }

        public void OpenCalculation(ICalculation calculation)
        {
            // Calculations with ToolType.Other are never opened, closed or tracked by this class.
            if(calculation == null || calculation.ToolType == ToolType.Other)
            {
                return;
            }

            // open template file for non-running status calculation, 
            // open the changed file for running status calculation
            calculation.PreActivate(out var fileNames, out _, out _, 
                out var fileOpenCommand, out var fileOpenArguments);
            // Returns when no file is given; otherwise only the first file name is opened and
            // registered.
            if(fileNames == null ||  (fileNames?.Length?? 0) == 0)
            {
                return;
            }
            
            // CreateHandler throws NotImplementedException for paths that are neither Excel nor
            // Word, and nothing here catches it.
            var handler = CreateHandler(fileNames[0], fileOpenCommand, fileOpenArguments);
            // Registration happens only when the processor reports a successful open, so a failed
            // open raises no CalculationOpened.
            if(handler != null && handler.Open())
            {
                RegisterOpenedFile(fileNames[0], calculation);
            }

            return;
        }

        // Factory methods to create appropriate handlers
        private ICalculationProcesser CreateHandler(string filePath, string command, string arguments)
        {
            if (InteropHelper.IsExcel(filePath))
            {
                return new ExcelCalculationProcesser(this, filePath);
            }
            else if (InteropHelper.IsWord(filePath))
            {
                return new WordCalculationProcesser(this, filePath);
            }
            
            // Not support non-Office files for now
            throw new NotImplementedException("Non-Excel/Word handlers not fully implemented");
        }

        // Check if a file is open in any Office application
        private bool IsFileOpen(string fileFullName)
        {
            // A blank path is reported as not open, so the watcher treats it as closed.
            if (string.IsNullOrWhiteSpace(fileFullName))
            {
                return false;
            }

            // Check Excel
            if (IsFileOpenInExcel(fileFullName))
            {
                return true;
            }

            // Fallback to generic file doesn't locked check
            return InteropHelper.IsFileLocked(fileFullName);
        }

        /// <summary>
        /// Reads the _excelApp field, not the ExcelApp property, so a check never starts Excel;
        /// without a running instance it returns false.
        /// </summary>
        private bool IsFileOpenInExcel(string fileFullName)
        {
            if (_excelApp == null)
            {
                return false;
            }

            // Both sides are normalized and compared case-insensitively; for example, a path with
            // a trailing separator and different letter case still matches.
            var normalizedTarget = NormalizeFilePath(fileFullName);
            Workbooks workbooks = null;

            try
            {
                workbooks = _excelApp.Workbooks;
                // COM collections are 1-based, so the loop runs from 1 through Count.
                for (var i = 1; i <= workbooks.Count; i++)
                {
                    Workbook wb = null;
                    try
                    {
                        // Each workbook wrapper is released in the finally block, even when the
                        // method returns true from inside the loop.
                        wb = workbooks[i];
                        if (string.Equals(normalizedTarget, NormalizeFilePath(wb.FullName), StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one workbook is logged and the scan goes on with the next
                        // one.
                        new Logger.Logger().Error(typeof(OfficeManager), $"Error checking if file is open in Excel: {fileFullName}", ex);
                    }
                    finally
                    {
                        if (wb != null && Marshal.IsComObject(wb))
                        {
                            Marshal.ReleaseComObject(wb);
                        }
                    }
                }
            }
            catch (COMException ex)
            {
                new Logger.Logger().Warn(typeof(OfficeManager), $"Failed to enumerate Excel workbooks while checking '{fileFullName}': {ex.Message}");
                // If the workbooks can't be enumerated, the file is reported as open, so the
                // watcher keeps it instead of closing its calculation.
                return true;
            }
            finally
            {
                if (workbooks != null && Marshal.IsComObject(workbooks))
                {
                    Marshal.ReleaseComObject(workbooks);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns an empty string for blank input, resolves relative paths with GetFullPath and
        /// trims trailing separators; if GetFullPath throws, it only trims the raw string.
        /// </summary>
        private static string NormalizeFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return string.Empty;
            }

            try
            {
                return Path.GetFullPath(filePath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            catch
            {
                return filePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
        }

        // Add file to open files tracking
        private void RegisterOpenedFile(string filePath, ICalculation calculation)
        {
            // Adding a path also starts the watcher's polling timer if it is stopped.
            _watcher?.AddWatchedItem(filePath);
            // Re-opening an already registered path rebinds it to the latest calculation.
            if (_openedFiles.ContainsKey(filePath))
            {
                _openedFiles[filePath] = calculation;
            }
            else
            {
                _openedFiles.Add(filePath, calculation);
            }

            // Track file state for Save As detection
            var tracking = new CalculationFileTracking(calculation, filePath);
            // A new tracking record built from this path replaces any earlier one for the same
            // OID.
            _calculationFileTracking[calculation.OID] = tracking;

            new Logger.Logger().Info(typeof(OfficeManager), $"Registered calculation file: {tracking}");

            // Raised only after both maps have been updated, so subscribers can already look the
            // file up.
            CalculationOpened?.Invoke(calculation, filePath);
        }

        // Close all opened calculation files
        public void CloseAllCalculations(bool save = true)
        {
            // Polling stops first, so the timer can't raise FileClosed while files are being
            // closed below.
            _watcher?.StopWatching();
            
            if (_openedFiles == null || _openedFiles.Count == 0)
            {
                // Office applications are cleaned up even when no calculation is open.
                CleanupOfficeApplications();
                return;
            }

            // Takes a snapshot, because each CloseCalculation removes its entry from _openedFiles
            // while the loop runs.
            var calcsToClose = _openedFiles.Values.ToList();

            foreach (var calc in calcsToClose)
            {
                CloseCalculation(calc, save);
            }

            // Clear the tracking dictionary after closing all
            _openedFiles.Clear();
            
            // Cleanup Office applications
            CleanupOfficeApplications();
        }

        private void CleanupOfficeApplications()
        {
            // The fields are cleared so that the next ExcelApp or WordApp read creates a new
            // instance.
            InteropHelper.CleanupOfficeApplications();
            _excelApp = null;
            _wordApp = null;
        }

        // Close specific calculation
        public void CloseCalculation(ICalculation calculation, bool save = true)
        {
            if(calculation == null || calculation.ToolType == ToolType.Other || _openedFiles == null || _openedFiles.Count == 0)
            {
                return;
            }

            // Finds the path by OID; a default pair with a null Key means the calculation is not
            // open here.
            var kvp = _openedFiles.FirstOrDefault(e => e.Value.OID == calculation.OID);
            if(kvp.Key == null)
            {
                return;
            }

            var fileFullName = kvp.Key;
            // The processor is chosen from the file type of the path, so non-Office paths throw in
            // CreateHandler.
            var closeHandler = CreateHandler(fileFullName, string.Empty, string.Empty);
            if (closeHandler != null)
            {
                // save and close
                closeHandler.Close(save);

                // Raised before the entry and tracking are removed, so the calculation's path is
                // still registered while subscribers run.
                CalculationClosed?.Invoke(calculation, fileFullName);

                UnregisterClosedFile(fileFullName);
            }
        }

        // Unregister file from tracking
        private void UnregisterClosedFile(string filePath)
        {
            // The watcher queues the path as closed; since the entry is removed below, the later
            // FileClosed callback for it finds nothing.
            _watcher?.RemoveWatchedItem(filePath);
            // If the path is unknown, calculation stays null and only the map removal below
            // happens.
            _openedFiles.TryGetValue(filePath, out var calculation);
            
            // Delete original file from temp folder if it exists
            if (calculation != null && _calculationFileTracking.TryGetValue(calculation.OID, out var tracking))
            {
                // DeleteTempFileAsync deletes only files under the application-data folder it
                // checks, so files saved elsewhere stay.
                if (File.Exists(tracking.OriginalTempFilePath))
                {
                    DeleteTempFileAsync(tracking.OriginalTempFilePath);
                    new Logger.Logger().Info(typeof(OfficeManager), $"Deleting original temp file on close: {tracking.OriginalTempFilePath}");
                }
                
                new Logger.Logger().Info(typeof(OfficeManager), $"Closing calculation: {tracking}");
                _calculationFileTracking.Remove(calculation.OID);
            }
            
            _openedFiles.Remove(filePath);
        }

        // Watcher event handler
        private void Watcher_FileClosed(object sender, FileClosedEventArgs e)
        {
            // Called from the watcher's timer on a thread-pool thread after a watched path is no
            // longer in use.
            _openedFiles.TryGetValue(e.FileFullName, out var calculation);
            if (calculation != null)
            {
                CalculationClosed?.Invoke(calculation, e.FileFullName);
                UnregisterClosedFile(e.FileFullName);
            }
        }

        // Event handler for Excel save operations
        internal void Excel_WorkbookBeforeSave(Microsoft.Office.Interop.Excel.Workbook Wb, bool SaveAsUI, ref bool Cancel)
        {
            // A save cancelled by an earlier handler raises no event.
            if (Cancel) return;
            string filePath = Wb.FullName;

            if (_openedFiles.TryGetValue(filePath, out var calculation))
            {
                // Only the Save As case is recorded here; the new path is resolved in
                // Excel_WorkbookAfterSave.
                if (SaveAsUI)
                {
                    // Save As operation - track it
                    if (!_saveAsTracking.ContainsKey(Wb))
                    {
                        _saveAsTracking.Add(Wb, filePath);
                    }

                    new Logger.Logger().Info(typeof(OfficeManager), $"Tracking Save As operation for: {calculation.CalculationName}, original path: {filePath}");
                }

                // Fire event for both regular saves and Save As operations
                CalculationSaving?.Invoke(calculation, filePath);
            }
        }

        internal void Excel_WorkbookAfterSave(Microsoft.Office.Interop.Excel.Workbook Wb, bool Success)
        {
            // A failed save raises no event and leaves any pending Save As entry in place.
            if (!Success) return;

            // After a Save As, FullName already holds the new path.
            string newFilePath = Wb.FullName;
            ICalculation calculation = null;

            // Check if this was a Save As operation
            if (_saveAsTracking.TryGetValue(Wb, out var originalPath))
            {
                // This was a Save As operation
                _saveAsTracking.Remove(Wb);

                // Saving to the same path falls through to the regular save handling below.
                if (originalPath != newFilePath)
                {
                    // Save As detected - update tracking
                    _openedFiles.TryGetValue(originalPath, out calculation);
                    // If no calculation is registered under the old path, the code falls through
                    // and looks up the new path instead.
                    if(calculation != null)
                    {
                        new Logger.Logger().Info(typeof(OfficeManager), $"Save As detected: {calculation.CalculationName}, original: {originalPath}, new: {newFilePath}");
                        
                        // Update file tracking for status checking
                        if (_calculationFileTracking.TryGetValue(calculation.OID, out var tracking))
                        {
                            tracking.UpdateCurrentFile(newFilePath);
                            new Logger.Logger().Info(typeof(OfficeManager), $"Updated file tracking after Save As: {tracking}");
                            // As in the Word path, the first registered temp file is kept for
                            // deletion on close, and only intermediate copies are deleted.
                            if (tracking.OriginalTempFilePath != originalPath)
                            {
                                // Delete the previous content in the temp folder - use async fire-and-forget
                                DeleteTempFileAsync(originalPath);
                                new Logger.Logger().Info(typeof(OfficeManager), $"Deleting previous Save As file: {originalPath}");
                            }
                        }

                        // Removing the old path from _openedFiles as well keeps the watcher's
                        // later FileClosed callback for it from closing the calculation.
                        _watcher?.RemoveWatchedItem(originalPath);

                        // Remove old entry
                        _openedFiles.Remove(originalPath);

                        _watcher?.AddWatchedItem(newFilePath);

                        // Add new entry
                        _openedFiles[newFilePath] = calculation;

                        // Fire saved event
                        CalculationSaved?.Invoke(calculation, newFilePath);

                        // Returns here so the regular-save branch below does not raise
                        // CalculationSaved a second time.
                        return;
                    }
                }
            }
            // For a regular save, FullName is unchanged and is the registered key.
            _openedFiles.TryGetValue(Wb.FullName, out calculation);

            // Regular save operation
            if(calculation != null)
            {
                CalculationSaved?.Invoke(calculation, newFilePath);
            }
        }

        // Track documents that are in the middle of Save As operations
        private IDictionary<Microsoft.Office.Interop.Excel.Workbook, string> _saveAsTracking =
            new Dictionary<Microsoft.Office.Interop.Excel.Workbook, string>();

        /// <summary>
        /// Asynchronously deletes a temp file if it exists and is in the temp folder
        /// </summary>
        /// <param name="filePath">Path to the file to delete</param>
        private async void DeleteTempFileAsync(string filePath)
        {
            // Callers don't wait on this; it returns at once for an empty path or a missing file.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return;

            try
            {
                // Check if file is in temp folder before attempting deletion
                var tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX", "Machinery");
                var fileFolder = Path.GetDirectoryName(filePath);
                
                // Deletion is limited to files whose folder starts with the application-data
                // subfolder; other paths are logged and skipped.
                if (fileFolder == null || !fileFolder.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase))
                {
                    new Logger.Logger().Info(typeof(OfficeManager), $"Skipping deletion - file is not in temp folder: {filePath}");
                    return;
                }

                new Logger.Logger().Info(typeof(OfficeManager), $"Deleting original temp file after Save As: {filePath}");
                // The delete runs on the thread pool; lock and access errors are logged as
                // warnings inside, and any other exception reaches the outer catch.
                await Task.Run(() =>
                {
                    try
                    {
                        File.Delete(filePath);
                        new Logger.Logger().Info(typeof(OfficeManager), $"Successfully deleted temp file: {filePath}");
                    }
                    catch (System.IO.IOException ex)
                    {
                        // File may not be deletable yet (still locked or will be handled by closed file processing)
                        new Logger.Logger().Warn(typeof(OfficeManager), $"Temp file locked during cleanup (will retry during shutdown): {filePath}", ex);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // Access denied
                        new Logger.Logger().Warn(typeof(OfficeManager), $"Access denied deleting temp file: {filePath}", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // Unexpected exception - log but don't fail the operation
                new Logger.Logger().Error(typeof(OfficeManager), $"Unexpected error checking/deleting temp file: {filePath}", ex);
            }
        }
    }
}
