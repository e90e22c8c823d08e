using System.Windows.Controls;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls;

/// <summary>
/// Interaction logic for WarpingFigure.xaml
/// </summary>
public partial class WarpingFigure : UserControl
{
    /// <summary>
    /// Only loads the XAML; the Arrows and TextCanvas canvases start empty.
    /// </summary>
    public WarpingFigure()
    {
        InitializeComponent();
    }
}
