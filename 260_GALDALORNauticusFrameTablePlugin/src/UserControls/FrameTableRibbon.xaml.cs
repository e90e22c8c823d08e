/*
 * Code-behind for the frame table ribbon. It loads its XAML and exposes the WPF Tag through the
 * IUserControl interface.
 */
namespace GALDALOR.Nauticus.FrameTable.Plugin.UserControls;

using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

/// <summary>
/// Interaction logic for FrameTableRibbon.xaml
/// </summary>
public partial class FrameTableRibbon : UserControl, IUserControl
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public FrameTableRibbon()
    {
        InitializeComponent();
    }

    object? IUserControl.Tag => Tag;
}
