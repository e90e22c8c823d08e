// Stand-in for ActiproSoftware's WPF Navigation (not served by a registry): the zoom host that views
// wrap drawings in, a plain content control here.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/navigation", "ActiproSoftware.Windows.Controls.Navigation")]

namespace ActiproSoftware.Windows.Controls.Navigation
{
    /// <summary>Hosts one piece of content; zooming and panning are left out.</summary>
    public class ZoomContentControl : ContentControl
    {
    }
}
