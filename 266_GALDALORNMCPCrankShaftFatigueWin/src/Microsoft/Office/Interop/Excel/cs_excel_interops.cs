/*
 * Declares only the parts of Excel's COM object model that this program touches: the Range
 * interface with its Address, End and Value2 members, and the XlDirection and XlReferenceStyle
 * enums. TypeIdentifier together with the Guid lets the runtime treat these local types as
 * equivalent to Excel's own types of the same identity. A Range object obtained from Excel can
 * therefore be cast to this interface and called through the listed dispatch IDs.
 */
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The COM cast to this interface is checked against this GUID, so it must match the identifier
    /// Excel reports for Range.
    /// </summary>
    [System.Runtime.InteropServices.Guid("00020846-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface Range : System.Collections.IEnumerable
    {
        /// <summary>
        /// IndexerName makes C# see Excel's parameterized Address property as an indexer, so
        /// callers write range[...] with optional arguments. An omitted ReferenceStyle defaults to
        /// xlA1, which gives addresses such as $A$1, and the result comes back as a BSTR string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(236)]
        [System.Runtime.CompilerServices.IndexerName("Address")]
        string this[[System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)][System.Runtime.InteropServices.Optional] object RowAbsolute, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)][System.Runtime.InteropServices.Optional] object ColumnAbsolute, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.DefaultParameterValue(XlReferenceStyle.xlA1)][System.Runtime.InteropServices.Optional] XlReferenceStyle ReferenceStyle, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)][System.Runtime.InteropServices.Optional] object External, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)][System.Runtime.InteropServices.Optional] object RelativeTo] { [System.Runtime.InteropServices.DispId(236)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)] get; }
        /// <summary>
        /// SpecialName marks this as the getter of Excel's parameterized End property; for example,
        /// get_End(XlDirection.xlDown) on a cell returns the last cell of the contiguous block
        /// below it, as Ctrl+Down would.
        /// </summary>
        [System.Runtime.InteropServices.DispId(500)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        Range get_End([System.Runtime.InteropServices.In] XlDirection Direction);
        /// <summary>
        /// Value2 is marshalled as a VARIANT in both directions. A single cell gives a scalar and a
        /// multi-cell range gives a two-dimensional object array, without Excel's currency and date
        /// conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1388)]
        object Value2 { 
            [System.Runtime.InteropServices.DispId(1388)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            get; 
            [param: System.Runtime.InteropServices.In][param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.InteropServices.DispId(1388)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            set; }
    }

    // Summary:
    //     Specifies the direction in which to move when Select or GoTo is used.
    [System.Runtime.InteropServices.TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlDirection")]
    public enum XlDirection
    {
        // Summary:
        //     Down.
        xlDown = -4121,
        
        // Summary:
        //     To the left.
        xlToLeft = -4159,
        
        // Summary:
        //     To the right.
        xlToRight = -4161,
        
        // Summary:
        //     Up.
        xlUp = -4162,
    }

    // Summary:
    //     Specifies the type of reference.
    [System.Runtime.InteropServices.TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlReferenceStyle")]
    public enum XlReferenceStyle
    {
        // Summary:
        //     Columns are labeled with letters; rows are labeled with numbers.
        xlA1 = 1,
        
        // Summary:
        //     Columns and rows are labeled with numbers.
        xlR1C1 = -4150,
    }
}
