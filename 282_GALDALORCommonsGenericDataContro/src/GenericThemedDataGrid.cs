using ActiproSoftware.Windows.Controls.DataGrid;

namespace GALDALOR.Commons.GenericDataControl
{
    /// <summary>
    /// The themed data grid the generic data control builds for a table entry (its columns, rows and selection are
    /// the grid's own); its own type lets the control bind its row commands to its tables only.
    /// </summary>
    public class GenericThemedDataGrid : ThemedDataGrid
    {
    }
}
