/*
 * Code-behind for the polar sub-region view, which only loads its XAML.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls;

public partial class PolarSubRegionControl : UserControl
{
    public PolarSubRegionControl()
    {
        InitializeComponent();
    }
}
