/*
 * Declares type-equivalent COM interfaces for the part of the Excel object model the program
 * drives. Each object appears as a pair: an underscored interface holds the members, and an empty
 * interface with the same GUID derives from it to serve as the type callers hold. Control runs
 * from Application.Workbooks to Workbooks.Open, which yields a Workbook to Save or Close, and
 * Application.Quit ends the Excel process. Parameters typed object and marked Optional can be
 * omitted from C#, and the compiler then passes Type.Missing.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    #region Application object - TypeLibImp_000
    /// <summary>
    /// DefaultMember names _Default, which has DispId 0, so late-bound default-value access on the
    /// application resolves to that property.
    /// </summary>
    [ComImport, DefaultMember("_Default"), TypeIdentifier, Guid("000208D5-0000-0000-C000-000000000046")]
    public interface _Application
    {
        /// <summary>
        /// LCIDConversion(0) makes the runtime insert the calling thread's locale ID as the first
        /// unmanaged argument, before the value being set.
        /// </summary>
        [DispId(558)]
        bool Visible { [DispId(558), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), LCIDConversion(0)] get; [DispId(558), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), LCIDConversion(0)] [param: In] set; }

        /// <summary>
        /// Setting this to false stops Excel's prompts and alert dialogs, so automated Open, Save
        /// and Close calls do not block waiting for a user.
        /// </summary>
        [DispId(343)]
        bool DisplayAlerts { [DispId(343), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), LCIDConversion(0)] get; [DispId(343), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), LCIDConversion(0)] [param: In] set; }
        
        [DispId(110)]
        string Name { [DispId(110), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        [DispId(0)]
        string _Default { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        /// <summary>
        /// The top-level Excel window handle, returned as a 32-bit int.
        /// </summary>
        [DispId(1950)]
        int Hwnd { [DispId(1950), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        
        /// <summary>
        /// Entry point to the open workbooks; the Workbooks interface below opens files and indexes
        /// the open ones.
        /// </summary>
        [DispId(572)]
        Workbooks Workbooks { [DispId(572), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Ends the Excel application; workbooks still open with unsaved changes may raise a save
        /// prompt unless DisplayAlerts is false.
        /// </summary>
        [DispId(302)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Quit();
    }

    /// <summary>
    /// The Application type the code holds; same interface identifier as _Application.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208D5-0000-0000-C000-000000000046")]
    public interface Application : _Application
    {
    }
    #endregion


    #region Workbook object - TypeLibImp_000
    [ComImport, TypeIdentifier, Guid("000208DA-0000-0000-C000-000000000046")]
    public interface _Workbook
    {
        /// <summary>
        /// When true, Excel runs its compatibility checker on saves to older formats; setting false
        /// keeps that dialog from interrupting a save.
        /// </summary>
        [DispId(2528)]
        bool CheckCompatibility { [DispId(2528), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(2528), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
        
        /// <summary>
        /// Path including the file name, returned as a BSTR and converted to a managed string.
        /// </summary>
        [DispId(289)]
        string FullName { [DispId(289), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), LCIDConversion(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// LCIDConversion(3) places the locale ID after the three declared arguments; SaveChanges
        /// set to true or false decides whether changes are written before closing.
        /// </summary>
        [DispId(277)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), LCIDConversion(3)]
        void Close([In, Optional, MarshalAs(UnmanagedType.Struct)] object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object RouteWorkbook);
        
        /// <summary>
        /// Saves to the workbook's current path and format.
        /// </summary>
        [DispId(283)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), LCIDConversion(0)]
        void Save();
    }

    [ComImport, TypeIdentifier, Guid("000208DA-0000-0000-C000-000000000046")]
    public interface Workbook : _Workbook
    {
    }
    #endregion


    #region Workbooks object - TypeLibImp_000
    /// <summary>
    /// Enumerating this yields the open workbooks through IEnumerable.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208DB-0000-0000-C000-000000000046")]
    public interface Workbooks : System.Collections.IEnumerable
    {
        [DispId(118)]
        int Count { [DispId(118), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Index is marshalled as a VARIANT, so it takes either a 1-based position or a workbook
        /// name; IndexerName makes the C# indexer map to _Default.
        /// </summary>
        [DispId(0), IndexerName("_Default")]
        Workbook this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        /// <summary>
        /// Only Filename is required; the other fourteen may be omitted, and LCIDConversion(15)
        /// appends the locale ID after all fifteen declared arguments.
        /// </summary>
        [DispId(1923)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), LCIDConversion(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Open([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Origin, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Delimiter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Editable, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Notify, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Converter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object AddToMru, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Local, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
    
    }
    #endregion
}
