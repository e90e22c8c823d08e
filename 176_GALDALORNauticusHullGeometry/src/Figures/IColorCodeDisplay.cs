/*
 * Contract for figures that take an element color, an optional stroke width increment, and
 * settable tooltip text.
 */
using System.Windows.Media;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  public interface IColorCodeDisplay
  {
        void AssignStyle(Color elementColor, double? incrementStrokeWidth = null);

        Color GetElementColor();

        string ToolTipInfo { get; set; }
    }
}
