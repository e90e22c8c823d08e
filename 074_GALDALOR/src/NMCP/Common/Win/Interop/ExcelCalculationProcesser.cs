/*
 * Opens one workbook in the Excel instance held by OfficeManager, shows Excel to the user, and
 * later closes that workbook and quits Excel once no workbooks remain. Open first tries an
 * editable set of arguments and falls back to Excel's defaults. It turns one HRESULT into an
 * InvalidOperationException with a user-facing message, and retries once after clearing a stale
 * ExcelApp. Close finds the workbook by full path, suppresses alerts around saving and closing,
 * and runs its COM calls through a retry loop that waits out busy responses. Each Workbook and
 * Workbooks reference obtained here is released through InteropHelper.ReleaseComObject.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using GALDALOR.NMCP.Common.Logger;
using Microsoft.Office.Interop.Excel;
using Logger = GALDALOR.NMCP.Common.Logger.Logger;

namespace GALDALOR.NMCP.Common.Win.Interop
{
    /// <summary>
    /// Each instance is bound to one file path, and both Open and Close act on whatever ExcelApp
    /// the OfficeManager currently holds. Close only finds the workbook if it is still open in that
    /// same instance.
    /// </summary>
    class ExcelCalculationProcesser : ICalculationProcesser
    {
        private const int SW_RESTORE = 9;
        /// <summary>
        /// These are the two HRESULTs that IsExcelBusyException treats as transient; any other
        /// COMException escapes the retry loop the first time it occurs.
        /// </summary>
        private const int RPC_E_CALL_REJECTED = unchecked((int)0x80010001);
        private const int RPC_E_SERVERCALL_RETRYLATER = unchecked((int)0x8001010A);
        /// <summary>
        /// Together these allow up to 10 attempts with 9 sleeps of 200 ms, about 1.8 s of waiting,
        /// before the last busy exception is rethrown to the caller.
        /// </summary>
        private const int ExcelBusyRetryCount = 10;
        private const int ExcelBusyRetryDelayMilliseconds = 200;
        /// <summary>
        /// This class reads and replaces the manager's ExcelApp property but does not create or
        /// dispose the manager itself.
        /// </summary>
        private readonly OfficeManager _officeManager;
        private readonly string _filePath;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        public ExcelCalculationProcesser(OfficeManager officeManager, string filePath)
        {
            _officeManager = officeManager;
            _filePath = filePath;
        }

        public bool Open()
        {
            try
            {
                // A null or disconnected ExcelApp is cleared here before Workbooks is touched, so
                // a failed probe is logged as information rather than surfacing as an open
                // failure.
                if (!IsExcelApplicationValid())
                {
                    new Logger.Logger().Info(typeof(ExcelCalculationProcesser), 
                        $"Excel application is not valid, recreating instance");
                    _officeManager.ExcelApp = null;
                }

                // The first attempt opens the file read-write with Editable set. If Excel rejects
                // that with a COMException, the same file is opened with every optional argument
                // left to Excel's defaults. A failure of that fallback goes to the outer handlers.
                try
                {
                    OpenWorkbook(useEditableOptions: true);
                }
                catch (COMException ex)
                {
                    new Logger.Logger().Error(typeof(ExcelCalculationProcesser), $"Failed to open Excel workbook '{_filePath}' with ReadOnly: false, IgnoreReadOnlyRecommended: true, Editable: true", ex);
                    OpenWorkbook(useEditableOptions: false);
                }

                // Visible is set only after a successful open, so a failed open leaves Excel's
                // visibility unchanged.
                _officeManager.ExcelApp.Visible = true;
                BringExcelToFront();
                return true;
            }
            catch (COMException ex) when (ex.HResult == unchecked((int)0x80070BBC))
            {
                // This HRESULT is rethrown rather than turned into false, so the caller receives a
                // message that tells the user how to repair the file.
                throw new InvalidOperationException(
                    $"The file '{Path.GetFileName(_filePath)}' cannot be opened due to a security concern detected by Excel.\r\n\r\n" +
                    "Please open the file manually in Excel, verify its content, and re-save it (e.g., as .xlsx) to resolve the issue.", ex);
            }
            catch (COMException ex) when (ex.HResult == unchecked((int)0x800706BA))
            {
                // This branch retries only once with a cleared ExcelApp. An exception from the
                // final fallback OpenWorkbook call propagates out of Open, because an exception
                // thrown inside a catch block is not handled by the sibling catch (Exception)
                // below.
                new Logger.Logger().Warn(typeof(ExcelCalculationProcesser),
                    $"Excel application COM object is stale (RPC server unavailable), recreating and retrying: {_filePath}");

                try
                {
                    _officeManager.ExcelApp = null;
                    OpenWorkbook(useEditableOptions: true);
                }
                catch (Exception retryEx)
                {
                    new Logger.Logger().Error(typeof(ExcelCalculationProcesser),
                        $"Failed to open Excel file after recreating application: {_filePath}", retryEx);
                    OpenWorkbook(useEditableOptions: false);
                }

                _officeManager.ExcelApp.Visible = true;
                BringExcelToFront();
                return true;
            }
            catch (Exception e)
            {
                // Any other failure is logged and reported as false instead of being thrown.
                new Logger.Logger().Error(typeof(ExcelCalculationProcesser), 
                    $"Error opening Excel file: {_filePath}", e);
                return false;
            }
        }

        /// <summary>
        /// Opens _filePath in the current ExcelApp and then drops the returned wrappers; the
        /// workbook stays open inside Excel, and only this process's references are released. With
        /// useEditableOptions the positional arguments set ReadOnly to false,
        /// IgnoreReadOnlyRecommended to true and Editable to true.
        /// </summary>
        private void OpenWorkbook(bool useEditableOptions)
        {
            Workbooks workbooks = null;
            Microsoft.Office.Interop.Excel.Workbook workbook = null;

            try
            {
                workbooks = _officeManager.ExcelApp.Workbooks;

                if (useEditableOptions)
                {
                    workbook = workbooks.Open(
                        _filePath,
                        Type.Missing,
                        false,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        true,
                        Type.Missing,
                        Type.Missing,
                        true,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing);

                    return;
                }

                workbook = workbooks.Open(
                    _filePath,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing);
            }
            finally
            {
                // This runs on success and on exception, and ReleaseComObject ignores null, so a
                // failed Open still releases the Workbooks wrapper.
                InteropHelper.ReleaseComObject(workbook);
                InteropHelper.ReleaseComObject(workbooks);
            }
        }

        /// <summary>
        /// Uses Excel's window handle to restore a minimized window with SW_RESTORE and then
        /// request the foreground. Failures are only logged, because the workbook is already open
        /// by this point.
        /// </summary>
        private void BringExcelToFront()
        {
            try
            {
                var hwnd = new IntPtr(_officeManager.ExcelApp.Hwnd);
                ShowWindow(hwnd, SW_RESTORE);
                SetForegroundWindow(hwnd);
            }
            catch (Exception ex)
            {
                new Logger.Logger().Warn(typeof(ExcelCalculationProcesser), 
                    "Unable to bring Excel window to foreground", ex);
            }
        }

        /// <summary>
        /// Probes the COM object by reading Name. A null ExcelApp, or any exception from the read,
        /// COM or not, counts as invalid.
        /// </summary>
        private bool IsExcelApplicationValid()
        {
            try
            {
                if (_officeManager.ExcelApp == null)
                {
                    return false;
                }

                // Try to access a property to check if COM object is still valid
                var name = _officeManager.ExcelApp.Name;
                return true;
            }
            catch (COMException)
            {
                // COM object is disconnected or invalid
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Closes the open workbook whose FullName equals _filePath, ignoring case, then quits
        /// Excel if no workbooks remain. All exceptions are logged and never thrown, so a caller
        /// cannot tell from this call whether the workbook was closed.
        /// </summary>
        public void Close(bool save = true)
        {
            try
            {
                Workbooks workbooks = null;
                Microsoft.Office.Interop.Excel.Workbook workbook = null;

                try
                {
                    workbooks = ExecuteWithExcelBusyRetry(() => _officeManager.ExcelApp.Workbooks);
                    int count = ExecuteWithExcelBusyRetry(() => workbooks.Count);

                    // Workbooks is a 1-based COM collection, so i runs from 1 to Count inclusive.
                    // For example, with three open workbooks where the second matches, the first
                    // is released in the finally, the second is kept, and the loop stops.
                    for (int i = 1; i <= count; i++)
                    {
                        Microsoft.Office.Interop.Excel.Workbook candidate = null;
                        try
                        {
                            candidate = ExecuteWithExcelBusyRetry(() => workbooks[i]);
                            if (string.Equals(ExecuteWithExcelBusyRetry(() => candidate.FullName), _filePath, StringComparison.OrdinalIgnoreCase))
                            {
                                workbook = candidate;
                                candidate = null; // ownership transferred to workbook
                                break;
                            }
                        }
                        finally
                        {
                            if (candidate != null)
                            {
                                InteropHelper.ReleaseComObject(candidate);
                            }
                        }
                    }
                }
                finally
                {
                    InteropHelper.ReleaseComObject(workbooks);
                }

                if (workbook != null)
                {
                    var workbookName = ExecuteWithExcelBusyRetry(() => workbook.FullName);
                    new Logger.Logger().Info(typeof(ExcelCalculationProcesser), $"{workbookName}{(save ? "\t is to be closed with saving" : "\t is to be closed without saving")}");

                    // displayAlertsModified stays false until the current DisplayAlerts value has
                    // been read. The finally block therefore restores the setting only when there
                    // is a real original value to put back.
                    var originalDisplayAlerts = false;
                    var displayAlertsModified = false;

                    try
                    {
                        originalDisplayAlerts = ExecuteWithExcelBusyRetry(() => _officeManager.ExcelApp.DisplayAlerts);
                        displayAlertsModified = true;

                        // Both assignments run inside one retry, so a busy rejection on
                        // CheckCompatibility repeats the DisplayAlerts assignment as well. A
                        // failure here is only a warning, and closing still goes ahead, possibly
                        // with prompts.
                        ExecuteWithExcelBusyRetry(() =>
                        {
                            _officeManager.ExcelApp.DisplayAlerts = false;
                            workbook.CheckCompatibility = false;
                        });
                    }
                    catch (Exception ex)
                    {
                        new Logger.Logger().Warn(typeof(ExcelCalculationProcesser), "Unable to disable compatibility checker/alerts for: " + _filePath, ex);
                    }

                    try
                    {
                        // When save is false, or for any other extension, Close(save) saves or
                        // discards in one call; only .xls files take the separate Save step.
                        if (save && string.Equals(Path.GetExtension(_filePath), ".xls", StringComparison.OrdinalIgnoreCase))
                        {
                            // Save in-place first, then close without a second prompt.
                            ExecuteWithExcelBusyRetry(() => workbook.Save());
                            ExecuteWithExcelBusyRetry(() => workbook.Close(false));
                        }
                        else
                        {
                            ExecuteWithExcelBusyRetry(() => workbook.Close(save));
                        }
                    }
                    finally
                    {
                        if (displayAlertsModified)
                        {
                            try
                            {
                                ExecuteWithExcelBusyRetry(() => _officeManager.ExcelApp.DisplayAlerts = originalDisplayAlerts);
                            }
                            catch
                            {
                                // Ignore cleanup failures when Excel is in a bad RPC state.
                            }
                        }

                        // The workbook is released after closing even if closing threw, so the
                        // reference never outlives this method.
                        InteropHelper.ReleaseComObject(workbook);
                    }
                }

                // Workbooks is fetched again because the earlier wrapper has already been
                // released. Excel is quit only when the count is zero, so workbooks opened by
                // other callers keep Excel running.
                var openWorkbooks = ExecuteWithExcelBusyRetry(() => _officeManager.ExcelApp.Workbooks);
                try
                {
                    if (openWorkbooks == null || ExecuteWithExcelBusyRetry(() => openWorkbooks.Count) == 0)
                    {
                        QuitExcelApplication();
                    }
                }
                finally
                {
                    if (openWorkbooks != null)
                    {
                        InteropHelper.ReleaseComObject(openWorkbooks);
                    }
                }
            }
            catch (Exception e)
            {
                new Logger.Logger().Error(typeof(ExcelCalculationProcesser), 
                    $"Error closing Excel file: {_filePath}", e);
            }
        }

        /// <summary>
        /// Wraps a void operation as a Func that returns a dummy value, so both overloads share one
        /// retry loop.
        /// </summary>
        private static void ExecuteWithExcelBusyRetry(Action operation)
        {
            ExecuteWithExcelBusyRetry<bool>(() =>
            {
                operation();
                return true;
            });
        }

        /// <summary>
        /// Calls operation until it returns or throws something other than a busy COMException. The
        /// when filter stops matching on attempt 10, so that exception propagates unchanged. Each
        /// sleep blocks the calling thread.
        /// </summary>
        private static T ExecuteWithExcelBusyRetry<T>(Func<T> operation)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return operation();
                }
                catch (COMException ex) when (IsExcelBusyException(ex) && attempt < ExcelBusyRetryCount)
                {
                    System.Threading.Thread.Sleep(ExcelBusyRetryDelayMilliseconds);
                }
            }
        }

        private static bool IsExcelBusyException(COMException exception)
        {
            return exception.HResult == RPC_E_CALL_REJECTED || exception.HResult == RPC_E_SERVERCALL_RETRYLATER;
        }

        private void QuitExcelApplication()
        {
            try
            {
                // After Quit, the wrapper is released and ExcelApp is cleared so later calls do
                // not use a quit instance. If Quit throws, the reference is kept and only an error
                // is logged.
                ExecuteWithExcelBusyRetry(() => _officeManager.ExcelApp.Quit());
                InteropHelper.ReleaseComObject(_officeManager.ExcelApp);
                _officeManager.ExcelApp = null;
            }
            catch (Exception e)
            {
                new Logger.Logger().Error(typeof(ExcelCalculationProcesser), 
                    $"Error quitting Excel application", e);
            }
        }
    }
}
