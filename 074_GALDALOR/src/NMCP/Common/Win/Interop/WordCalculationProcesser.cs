/*
 * Opens and closes one Word file through the OfficeManager's shared Word application. Before
 * opening, it checks that the cached application still answers a property read, and clears it if
 * not so that WordApp creates a new instance. A stale-COM error during opening gets one retry with
 * a new instance. Closing finds the document by full path and closes it with or without saving
 * while alerts are suppressed. It then quits and releases Word when no documents remain open.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using GALDALOR.NMCP.Common.Logger;
using Microsoft.Office.Interop.Word;

namespace GALDALOR.NMCP.Common.Win.Interop
{
    internal partial class WordCalculationProcesser : ICalculationProcesser
    {
        /// <summary>
        /// The manager owns the shared Word application; this class reads and resets it through
        /// WordApp.
        /// </summary>
        private readonly OfficeManager _officeManager;
        /// <summary>
        /// Exact full path used both to open the file and to find its document again on close.
        /// </summary>
        private readonly string _filePath;

        public WordCalculationProcesser(OfficeManager officeManager, string filePath)
        {
            _officeManager = officeManager;
            _filePath = filePath;
        }

        /// <summary>
        /// Reports failure as false instead of throwing; OfficeManager registers the file only on
        /// true.
        /// </summary>
        public bool Open()
        {
            try
            {
                // Check if Word application is valid before using it
                // If COM object is stale, reset the application instance first
                if (!IsWordApplicationValid())
                {
                    new Logger.Logger().Info(typeof(WordCalculationProcesser), "Word application is not valid, recreating instance");
                    // Setting null makes the next WordApp read create a new instance through
                    // InteropHelper.
                    _officeManager.WordApp = null; // Reset the Word application instance
                }

                var documents = _officeManager.WordApp.Documents;
                // Documents.Open takes every argument by ref as object, so each optional one gets
                // Type.Missing and Word uses its default for it.
                object fileNameObj = _filePath;
                object optObj1 = System.Type.Missing;
                object optObj2 = System.Type.Missing;
                object optObj3 = System.Type.Missing;
                object optObj4 = System.Type.Missing;
                object optObj5 = System.Type.Missing;
                object optObj6 = System.Type.Missing;
                object optObj7 = System.Type.Missing;
                object optObj8 = System.Type.Missing;
                object optObj9 = System.Type.Missing;
                object optObj10 = System.Type.Missing;
                object optObj11 = System.Type.Missing;
                object optObj12 = System.Type.Missing;
                object optObj13 = System.Type.Missing;
                object optObj14 = System.Type.Missing;
                object optObj15 = System.Type.Missing;
                
                documents.Open(ref fileNameObj, ref optObj1, ref optObj2, ref optObj3, ref optObj4,
                    ref optObj5, ref optObj6, ref optObj7, ref optObj8, ref optObj9, ref optObj10,
                    ref optObj11, ref optObj12, ref optObj13, ref optObj14, ref optObj15);

                // The document is made visible only after it has opened.
                _officeManager.WordApp.Visible = true;
                
                return true;
            }
            catch (COMException comEx) when (comEx.HResult == -2147023174) // RPC server unavailable
            {
                // Handles only the stale-application case; any other exception falls to the
                // general catch and returns false.
                new Logger.Logger().Warn(typeof(WordCalculationProcesser), $"Word application COM object is stale (RPC server unavailable), recreating and retrying: {_filePath}");
                
                // Reset the Word application instance and retry
                try
                {
                    // Discards the stale instance so the next read below creates a fresh Word
                    // application.
                    _officeManager.WordApp = null; // Reset the Word application instance
                    
                    var documents = _officeManager.WordApp.Documents;
                    object fileNameObj = _filePath;
                    object optObj1 = System.Type.Missing;
                    object optObj2 = System.Type.Missing;
                    object optObj3 = System.Type.Missing;
                    object optObj4 = System.Type.Missing;
                    object optObj5 = System.Type.Missing;
                    object optObj6 = System.Type.Missing;
                    object optObj7 = System.Type.Missing;
                    object optObj8 = System.Type.Missing;
                    object optObj9 = System.Type.Missing;
                    object optObj10 = System.Type.Missing;
                    object optObj11 = System.Type.Missing;
                    object optObj12 = System.Type.Missing;
                    object optObj13 = System.Type.Missing;
                    object optObj14 = System.Type.Missing;
                    object optObj15 = System.Type.Missing;
                    
                    documents.Open(ref fileNameObj, ref optObj1, ref optObj2, ref optObj3, ref optObj4,
                        ref optObj5, ref optObj6, ref optObj7, ref optObj8, ref optObj9, ref optObj10,
                        ref optObj11, ref optObj12, ref optObj13, ref optObj14, ref optObj15);

                    _officeManager.WordApp.Visible = true;
                    
                    return true;
                }
                catch (Exception retryEx)
                {
                    new Logger.Logger().Error(typeof(WordCalculationProcesser), $"Failed to open Word file after recreating application: {_filePath}", retryEx);
                    // A second failure returns false; there is no further retry.
                    return false;
                }
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(WordCalculationProcesser), $"Error opening Word file: {_filePath}", ex);
                return false;
            }
        }

        /// <summary>
        /// Check if Word application instance is valid by testing COM object accessibility
        /// </summary>
        private bool IsWordApplicationValid()
        {
            try
            {
                // The WordApp getter creates an instance when the field is null, so this is false
                // only when creation yields null.
                if (_officeManager.WordApp == null) return false;
                // Test the Word application's COM object by accessing a basic property
                var _ = _officeManager.WordApp.Name;
                // A property read that succeeds shows the COM object still responds.
                return true;
            }
            catch (COMException)
            {
                // RPC server unavailable or COM object is stale
                return false;
            }
            catch
            {
                // Other errors
                return false;
            }
        }

        public void Close(bool save = true)
        {
            try
            {
                // Matches by exact, case-sensitive FullName equality; the first matching document
                // is closed.
                var doc = _officeManager.WordApp.Documents?.Cast<Document>()
                    ?.FirstOrDefault(d => d.FullName == _filePath);
                // When no document matches, closing is skipped but the quit check below still
                // runs.
                if (doc != null)
                {
                    // Suppress dialogs while closing
                    bool originalDisplayAlerts = false;
                    try
                    {
                        // True only when the level was wdAlertsAll, so only that level is put back
                        // afterwards.
                        originalDisplayAlerts = _officeManager.WordApp.DisplayAlerts == Microsoft.Office.Interop.Word.WdAlertLevel.wdAlertsAll;
                        _officeManager.WordApp.DisplayAlerts = Microsoft.Office.Interop.Word.WdAlertLevel.wdAlertsNone;
                    }
                    catch (Exception e) { new Logger.Logger().Warn(typeof(WordCalculationProcesser), $"Unable to disable alerts for: {_filePath}", e); }

                    try
                    {
                        // Save or discard is chosen by the save flag, with alerts off so no prompt
                        // blocks the close.
                        var saveOption = save ? Microsoft.Office.Interop.Word.WdSaveOptions.wdSaveChanges : Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
                        object optObj1 = saveOption;
                        object optObj2 = Type.Missing;
                        object optObj3 = Type.Missing;
                        doc.Close(ref optObj1, ref optObj2, ref optObj3);
                    }
                    finally
                    {
                        // Restored in finally, so alerts come back even when the close throws.
                        if (originalDisplayAlerts)
                        {
                            try { _officeManager.WordApp.DisplayAlerts = Microsoft.Office.Interop.Word.WdAlertLevel.wdAlertsAll; } catch { }
                        }
                    }

                    // Releases the document wrapper after it has been closed.
                    InteropHelper.ReleaseComObject(doc);
                }

                // Check if no other documents are open
                if (_officeManager.WordApp.Documents == null || _officeManager.WordApp.Documents.Count == 0)
                {
                    // Word is quit only when no documents are left, so other open documents keep
                    // the application alive.
                    QuitWordApplication();
                }
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(WordCalculationProcesser), $"Error closing Word file: {_filePath}", ex);
            }
        }

        private void QuitWordApplication()
        {
            // Quits without saving, since no documents remain when this is called from Close.
            object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
            object originalFormat = Type.Missing;
            object routeDocument = Type.Missing;
            _officeManager.WordApp.Quit(ref saveChanges, ref originalFormat, ref routeDocument);
            InteropHelper.ReleaseComObject(_officeManager.WordApp);
            // Clearing the reference makes the next WordApp read start a new Word instance.
            _officeManager.WordApp = null;
        }
    }
}
