/*
 * Ribbon control with no logic of its own beyond loading its XAML; the plugin sets its DataContext
 * to the shared command object.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Commands;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.UserControls
{
  /// <summary>
  /// Interaction logic for DrawCheck_Ribbon.xaml
  /// </summary>
  public partial class DrawCheck_Ribbon : UserControl, IUserControl
  {
    public DrawCheck_Ribbon()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Maps the IUserControl Tag onto the WPF Tag.
    /// </summary>
    object IUserControl.Tag => base.Tag;
  }
}
