// Stand-in for ActiproSoftware's WPF Ribbon assembly (not served by a registry), which views name in clr-namespace
// mappings: it forwards the ribbon controls they use to the ActiproSoftware stand-in that holds them.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))]
[assembly: TypeForwardedTo(typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.ComboBox))]
