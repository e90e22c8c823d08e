/*
 * Code-behind for the steel coil loads view, which only loads its XAML.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls;

public partial class SteelCoilLoadsUserControl : UserControl
{
    public SteelCoilLoadsUserControl()
    {
        InitializeComponent();
    }
}
