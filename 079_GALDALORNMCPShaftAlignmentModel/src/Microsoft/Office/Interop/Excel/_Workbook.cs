/*
 * Declares the embedded Excel workbook COM interface with Close, Save and the Worksheets
 * collection, each bound by dispatch ID.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("000208DA-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface _Workbook
    {
        /// <summary>
        /// LCIDConversion(3) places the locale ID after the three optional arguments, and any of
        /// those arguments may be omitted.
        /// </summary>
        [DispId(0x115), MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(3)]
        void Close([Optional, In, MarshalAs(UnmanagedType.Struct)] object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename, [Optional, In, MarshalAs(UnmanagedType.Struct)] object RouteWorkbook);

        [LCIDConversion(0), MethodImpl(MethodImplOptions.InternalCall), DispId(0x11b)]
        void Save();

        /// <summary>
        /// Returns the Sheets interface, whose indexer gives access to individual sheets.
        /// </summary>
        [DispId(0x1ee)]
        Sheets Worksheets
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1ee)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
