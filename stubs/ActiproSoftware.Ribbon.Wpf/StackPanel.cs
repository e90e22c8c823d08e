// Stand-in for ActiproSoftware's WPF Ribbon (not served by a registry): the ribbon's stack panel, which stacks the
// controls of a ribbon group (here a plain WPF stack panel).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon.Controls")]

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>Stacks ribbon controls, one under the other.</summary>
    public class StackPanel : System.Windows.Controls.StackPanel
    {
    }
}
