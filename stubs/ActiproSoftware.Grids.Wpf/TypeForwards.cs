// Stand-in for ActiproSoftware's WPF Grids assembly (not served by a registry), which views name in their
// clr-namespace mappings: its property data types stand in the ActiproSoftware stand-in and are forwarded there.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(ActiproSoftware.Windows.Controls.Grids.PropertyData.PropertyModel))]
