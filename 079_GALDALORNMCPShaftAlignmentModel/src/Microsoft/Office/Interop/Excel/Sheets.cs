/*
 * Declares the COM interface for an Excel sheet collection as an embedded type. Its DispId 0
 * indexer is the default member, takes the index as a VARIANT and returns an IDispatch sheet
 * object.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("000208D7-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface Sheets : IEnumerable
    {
        [IndexerName("_Default"), DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
