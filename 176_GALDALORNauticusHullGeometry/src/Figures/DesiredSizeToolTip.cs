/*
 * A tooltip that switches from Collapsed to Hidden when it measures zero by zero.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  /// <summary>
  /// For tooltip problems regarding autoclose.
  /// </summary>
  public class DesiredSizeToolTip : ToolTip
  {
    protected override void OnChildDesiredSizeChanged(UIElement child)
    {
      if (DesiredSize.Width == 0)
      {
        if ((DesiredSize.Height == 0) && (Visibility == Visibility.Collapsed))
        {
          // Hidden, unlike Collapsed, keeps the tooltip in layout measurement, so its size can be
          // worked out again.
          Visibility = Visibility.Hidden;
        }
      }

      base.OnChildDesiredSizeChanged(child);
    }
  }
}
