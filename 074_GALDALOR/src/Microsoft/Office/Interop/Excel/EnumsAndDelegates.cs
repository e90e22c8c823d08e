/*
 * Declares delegate types for Excel's workbook save events. The TypeIdentifier scope and name on
 * each one lets the runtime treat it as the same type as the identically named delegate in the
 * Excel type library. Handlers can then be attached to Excel's application events without
 * referencing the full interop assembly.
 */
namespace Microsoft.Office.Interop.Excel
{
    #region Delegates

    /// <summary>
    /// Raised after a save attempt; Success is false when the save did not complete.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookAfterSaveEventHandler")]
    public delegate void AppEvents_WorkbookAfterSaveEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Workbook Wb, [System.Runtime.InteropServices.In] bool Success);

    /// <summary>
    /// Cancel is marshalled in and out by reference, so a handler that sets it to true stops the
    /// save; SaveAsUI reports whether the Save As dialog is about to appear.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeSaveEventHandler")]
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Workbook Wb, [System.Runtime.InteropServices.In] bool SaveAsUI, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool Cancel);

    #endregion Delegates
}
