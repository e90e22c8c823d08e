/*
 * Declares type-equivalent COM interfaces for the Word objects the program automates: the
 * application, its documents collection and a single document. As in the Excel file, each
 * underscored interface holds the members and a same-GUID empty interface derives from it as the
 * type callers hold. Control runs from Application.Documents to Documents.Open, which yields a
 * Document to Close, and Application.Quit ends Word. Word's optional arguments are declared ref
 * object, and C# lets such COM parameters be passed without ref or left out, filling them with
 * Type.Missing.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    #region Application object - TypeLibImp_000
    /// <summary>
    /// DefaultMember("Name") matches the DispId 0 on Name, so the application's default value is
    /// its name.
    /// </summary>
    [ComImport, TypeIdentifier, DefaultMember("Name"), Guid("00020970-0000-0000-C000-000000000046")]
	public interface _Application
	{
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }
        
        /// <summary>
        /// Gives access to the open documents and to Open, the route for loading files.
        /// </summary>
        [DispId(6)]
        Documents Documents { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(6)] get; }

        [DispId(23)]
        bool Visible { [DispId(23), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(23), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }

        /// <summary>
        /// Typed as WdAlertLevel; assigning wdAlertsNone keeps Word dialogs from blocking automated
        /// calls.
        /// </summary>
        [DispId(94)]
        WdAlertLevel DisplayAlerts { [DispId(94), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(94), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }

        /// <summary>
        /// SaveChanges takes a WdSaveOptions value boxed as object; each argument is by reference
        /// because Word's signature declares VARIANT pointers.
        /// </summary>
        [DispId(1105)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Quit([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
	}

    /// <summary>
    /// The Application type the code holds; same interface identifier as _Application.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("00020970-0000-0000-C000-000000000046")]
    public interface Application : _Application
    {
    }

    #endregion


    #region Document object - TypeLibImp_000
    /// <summary>
    /// DefaultMember("Name") matches Name's DispId 0, so the document's default value is its name.
    /// </summary>
    [ComImport, Guid("0002096B-0000-0000-C000-000000000046"), DefaultMember("Name"), TypeIdentifier]
    public interface _Document
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }
    
        /// <summary>
        /// Full path including the file name, returned as a BSTR.
        /// </summary>
        [DispId(29)]
        string FullName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(29)] get; }

        /// <summary>
        /// SaveChanges takes a WdSaveOptions value, for example wdDoNotSaveChanges (0) to close
        /// without saving; omitted arguments fall back to Word's defaults.
        /// </summary>
        [DispId(1105)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Close([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
     }

    [ComImport, TypeIdentifier, Guid("0002096B-0000-0000-C000-000000000046")]
    public interface Document : _Document
    {
    }
    #endregion Document object - TypeLibImp_000


    #region Documents object - TypeLibImp_000
    /// <summary>
    /// Enumerating this through IEnumerable yields the open documents.
    /// </summary>
    [ComImport, TypeIdentifier, DefaultMember("Item"), Guid("0002096C-0000-0000-C000-000000000046")]
	public interface Documents : System.Collections.IEnumerable
	{
		[DispId(2)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] get; }

        /// <summary>
        /// FileName is the only argument without Optional and must be supplied as an object holding
        /// the path; the other fifteen can be omitted.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document Open([In, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Revert, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Visible, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
    }
    #endregion Documents object - TypeLibImp_000
}
