using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GALDALOR.Nauticus.HullGeometry.UI
{
    /// <summary>
    /// The marker of a bitmap control point: a cross through its centre and, beside it, the actual
    /// coordinates (ActualX, ActualY) of the point it is bound to through its DataContext.
    /// </summary>
    public class BitmapPointCtrl : UserControl
    {
        public BitmapPointCtrl()
        {
            var grid = new Grid();
            grid.Children.Add(new Line { X1 = 0.5, Y1 = 0, X2 = 0.5, Y2 = 1, Stretch = Stretch.Fill, Stroke = Brushes.Red, HorizontalAlignment = HorizontalAlignment.Center });
            grid.Children.Add(new Line { X1 = 0, Y1 = 0.5, X2 = 1, Y2 = 0.5, Stretch = Stretch.Fill, Stroke = Brushes.Red, VerticalAlignment = VerticalAlignment.Center });
            var text = new TextBlock { Margin = new Thickness(4), Foreground = Brushes.Red };
            var binding = new MultiBinding { StringFormat = "({0}, {1})" };
            binding.Bindings.Add(new Binding("ActualX"));
            binding.Bindings.Add(new Binding("ActualY"));
            text.SetBinding(TextBlock.TextProperty, binding);
            grid.Children.Add(text);
            Content = grid;
        }
    }
}
