/*
 * Static helpers for Office automation: extension checks for Excel and Word file names, cached
 * Excel and Word application instances, release of COM references, an application data folder
 * path, an exclusive-open lock test, and shutdown of the cached applications. When its cache is
 * empty or stale, GetExcelApplication creates a new hidden Excel instance. GetWordApplication
 * instead first attaches to a running Word and records whether it had to create one.
 * CleanupOfficeApplications uses that record to quit only a Word it started, while the cached
 * Excel is always quit. GetExcelApplication and CleanupOfficeApplications both run under _lock.
 */
using GALDALOR.NMCP.Common.Logger;
using System;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using System.IO;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;

namespace GALDALOR.NMCP.Common.Win.Interop
{
    public static class InteropHelper
    {
        static Excel.Application _excelApp = null;
        static Word.Application _wordApp = null;
        /// <summary>
        /// This is true only when GetWordApplication created Word itself. It is false for an
        /// instance obtained from the running-object table, which cleanup leaves running.
        /// </summary>
        static bool _wordAppCreatedByUs = false;
        static readonly object _lock = new object();

        /// <summary>
        /// Matches only the last extension, ignoring case: 'Report.XLSX' gives true and
        /// 'data.xlsx.bak' gives false. Null or whitespace names return false before Path is
        /// called.
        /// </summary>
        public static bool IsExcel(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                return false;
            }
            var extension = Path.GetExtension(filename);
            return extension.Equals(".xls", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals(".xlsm", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals(".xlsb", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsWord(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                return false;
            }
            var extension = Path.GetExtension(filename);
            return extension.Equals(".doc", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals(".docx", StringComparison.OrdinalIgnoreCase) ||
                   extension.Equals(".docm", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the cached instance if reading Name still succeeds. On a COMException it
        /// releases and discards the cached instance and creates a new one. A new instance starts
        /// hidden with DisplayAlerts on, so callers that need a visible window must set Visible
        /// themselves.
        /// </summary>
        public static Excel.Application GetExcelApplication()
        {
            lock (_lock)
            {
                if (_excelApp != null)
                {
                    try
                    {
                        _ = _excelApp.Name;
                        return _excelApp;
                    }
                    catch (COMException)
                    {
                        try
                        {
                            ReleaseComObject(_excelApp);
                        }
                        catch
                        {
                            // Ignore cleanup failures for a disconnected COM object.
                        }
                        _excelApp = null;
                    }
                }

                // Unlike GetWordApplication, this makes no attempt to attach to an already running
                // instance before creating one from the class ID.
                var excelType = Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
                var excelApp = (Excel.Application)Activator.CreateInstance(excelType);

                excelApp.Visible = false;
                excelApp.DisplayAlerts = true;
                _excelApp = excelApp;

                return _excelApp;
            }
        }

        /// <summary>
        /// Checks the cached Word instance by reading Name. If none is cached, it attaches to a
        /// running Word through Marshal.GetActiveObject, and only creates a new instance when that
        /// throws. A stale cached object is dropped without calling ReleaseComObject.
        /// </summary>
        public static Word.Application GetWordApplication()
        {
            if (_wordApp != null)
            {
                try
                {
                    // Validate the cached COM object is still alive
                    _ = _wordApp.Name;
                }
                catch (COMException)
                {
                    // COM object is stale from ROT binding - discard it
                    new Logger.Logger().Warn(typeof(InteropHelper),
                        "Cached Word application COM object is stale, will recreate");
                    _wordApp = null;
                    _wordAppCreatedByUs = false;
                }
            }

            if (_wordApp == null)
            {
                // If Word is already running, bind to that instance instead of starting a new one.
                try
                {
                    _wordApp = (Word.Application)Marshal.GetActiveObject("Word.Application");
                    _wordAppCreatedByUs = false;  // Borrowed from ROT
                }
                catch
                {
                    var wordType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
                    _wordApp = (Word.Application)Activator.CreateInstance(wordType);
                    _wordAppCreatedByUs = true;  // We created it
                }
            }

            return _wordApp;
        }

        /// <summary>
        /// Decrements the runtime callable wrapper's reference count once, then forces two
        /// collections around WaitForPendingFinalizers so unreachable wrappers are finalized too.
        /// Null and non-COM arguments are ignored, which lets finally blocks pass locals that may
        /// never have been assigned. Every call forces a full collection.
        /// </summary>
        public static void ReleaseComObject(object obj)
        {
            if (obj != null && Marshal.IsComObject(obj))
            {
                Marshal.ReleaseComObject(obj);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Returns null when the application data folder cannot be resolved; otherwise it returns a
        /// fixed subpath under that folder. The folder is not created here.
        /// </summary>
        public static string GetTempFolderPath()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return string.IsNullOrEmpty(folder)
                ? null
                : Path.Combine(folder, "MELVENIX", "Machinery");
        }

        /// <summary>
        /// Returns false for empty names and missing files, so it only answers whether an existing
        /// file can be opened exclusively for reading. IOException and UnauthorizedAccessException
        /// both count as locked; any other exception from File.Open propagates.
        /// </summary>
        public static bool IsFileLocked(string fileFullName)
        {
            if (string.IsNullOrEmpty(fileFullName) || !System.IO.File.Exists(fileFullName))
            {
                return false;
            }

            // try to open the file, if failed, then file is locked by someone
            try
            {
                using (File.Open(fileFullName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // if we are able to open the file exclusively without any exceptions
                    // it means nobody else is using the file.
                    return false;
                }
            }
            catch (IOException ex)
            {
                new Logger.Logger().Error(typeof(InteropHelper), $"File is in use: {fileFullName}", ex);
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                new Logger.Logger().Warn(typeof(InteropHelper), $"Access denied to file: {fileFullName}", ex);
                return true; // Treat as locked to be safe
            }
        }

        /// <summary>
        /// Cleanup all Office COM objects and applications
        /// </summary>
        public static void CleanupOfficeApplications()
        {
            lock (_lock)
            {
                // Excel is quit unconditionally, with alerts turned off so no save prompt blocks
                // Quit. The reference is released and cleared even when Quit fails.
                if (_excelApp != null)
                {
                    try
                    {
                        _excelApp.DisplayAlerts = false;
                        _excelApp.Quit();
                    }
                    catch (Exception ex)
                    {
                        new Logger.Logger().Warn(typeof(InteropHelper), "Error quitting Excel application during cleanup", ex);
                    }
                    finally
                    {
                        try
                        {
                            ReleaseComObject(_excelApp);
                        }
                        catch (Exception ex)
                        {
                            new Logger.Logger().Warn(typeof(InteropHelper), "Error releasing Excel COM object during cleanup", ex);
                        }
                        _excelApp = null;
                    }
                }

                if (_wordApp != null)
                {
                    try
                    {
                        // Only quit Word if we started it (We own it)
                        if (_wordAppCreatedByUs)
                        {
                            // Word is quit only if this class started it and no documents are
                            // open, so documents still open in it keep Word running. In every case
                            // the reference is released and the ownership flag is reset.
                            if (_wordApp.Documents.Count == 0)
                            {
                                _wordApp.Quit();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        new Logger.Logger().Warn(typeof(InteropHelper), "Error quitting Word application during cleanup", ex);
                    }
                    finally
                    {
                        // Release COM Object safely
                        ReleaseComObject(_wordApp);
                        _wordApp = null;
                        _wordAppCreatedByUs = false;
                    }
                }
            }
        }
    }
}
