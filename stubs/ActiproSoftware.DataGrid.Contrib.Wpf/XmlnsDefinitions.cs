// Stand-in for ActiproSoftware's DataGrid Contrib for WPF (not served by a registry): the XAML namespace that
// views use for the themed data grid.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/datagrid", "ActiproSoftware.Windows.Controls.DataGrid")]
