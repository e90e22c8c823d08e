namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The workbook COM interface that Workbooks.Open returns, declared beside the other local COM types.
    /// </summary>
    [Guid("000208DA-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface Workbook : _Workbook
    {
    }
}
