/*
 * Declares the Word event delegates and enum values the program uses. TypeIdentifier ties each one
 * to the matching type in the Word type library, so the runtime treats it as that type. The
 * save-options values go into the SaveChanges argument of Document.Close and Application.Quit, and
 * the alert levels set Application.DisplayAlerts.
 */
namespace Microsoft.Office.Interop.Word
{
    #region Word Delegates

    /// <summary>
    /// Raised by Word with the Document that has just been opened.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_DocumentOpenEventHandler")]
    public delegate void ApplicationEvents4_DocumentOpenEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Document Doc);

    /// <summary>
    /// Both flags are passed by reference: a handler can change SaveAsUI to control whether the
    /// Save As dialog appears, and set Cancel to true to stop the save.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.ApplicationEvents4_DocumentBeforeSaveEventHandler")]
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Document Doc, [System.Runtime.InteropServices.In] ref bool SaveAsUI, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool Cancel);

    #endregion Word Delegates


    #region Word Enums Values

    /// <summary>
    /// Passed, boxed as object, as the SaveChanges argument when closing a document or quitting
    /// Word.
    /// </summary>
    [System.Runtime.InteropServices.Guid("E1B4A968-3072-3060-B6B7-1A1356D45CA2")]
    [System.Runtime.InteropServices.TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdSaveOptions")]
    public enum WdSaveOptions
    {
        /// <summary>
        /// Zero discards changes, -1 saves them and -2 asks the user; the prompt case needs a
        /// visible Word instance to answer it.
        /// </summary>
        wdDoNotSaveChanges = 0,
        wdSaveChanges = -1,
        wdPromptToSaveChanges = -2,
    }

    /// <summary>
    /// Assigned to Application.DisplayAlerts; wdAlertsNone suppresses all prompts during
    /// automation.
    /// </summary>
    [System.Runtime.InteropServices.Guid("DB697253-EFC0-3AE8-818D-308F530CD32F")]
    [System.Runtime.InteropServices.TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdAlertLevel")]
    public enum WdAlertLevel
    {
        wdAlertsNone = 0,
        wdAlertsMessageBox = -2,
        wdAlertsAll = -1,
    }

    #endregion Word Enums Values
}
