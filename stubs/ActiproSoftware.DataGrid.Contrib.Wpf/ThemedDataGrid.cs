// Stand-in for ActiproSoftware's DataGrid Contrib for WPF (not served by a registry): the themed data
// grid that views place by the assembly name ActiproSoftware.DataGrid.Contrib.Wpf; it is the plain WPF grid.
namespace ActiproSoftware.Windows.Controls.DataGrid
{
    /// <summary>A WPF data grid; the theme is left to the host.</summary>
    public class ThemedDataGrid : System.Windows.Controls.DataGrid
    {
    }
}
