/*
 * Declares the embedded COM interface for the Excel workbook collection with a single Open call.
 * It is matched to Excel's type through its GUID by type equivalence, not through an interop
 * assembly reference.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("000208DB-0000-0000-C000-000000000046"), TypeIdentifier, DefaultMember("_Default")]
    [ComImport]
    public interface Workbooks : IEnumerable
    {
        /// <summary>
        /// Only Filename is required. Each optional object parameter is sent as a VARIANT, and an
        /// omitted one reaches Excel as a missing value. LCIDConversion(15) appends the caller's
        /// locale ID after the fifteen declared parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(15), DispId(0x783)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Open([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, MarshalAs(UnmanagedType.Struct), Optional] object UpdateLinks, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, [Optional, In, MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Origin, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Delimiter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Editable, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Notify, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Converter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object AddToMru, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Local, [Optional, In, MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
    }
}
