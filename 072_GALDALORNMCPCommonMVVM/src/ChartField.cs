namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    /// <summary>
    /// A line chart of one ChartDataItem: title, axis legends and one polyline per series, scaled
    /// to the axis limits of the item or else to the data. Export writes it as a PNG picture for
    /// reports.
    /// </summary>
    public class ChartField : ContentControl
    {
        private const double PlotWidth = 600;

        private const double PlotHeight = 250;

        private static readonly Brush[] SeriesBrushes = { Brushes.Blue, Brushes.Red, Brushes.Green, Brushes.Orange, Brushes.Purple, Brushes.Black };

        /// <summary>
        /// The chart drawn by LoadDataInternal (this field before that); its size is the size of
        /// the exported picture.
        /// </summary>
        public FrameworkElement Chart => Content as FrameworkElement ?? this;

        public void LoadDataInternal(ChartDataItem item)
        {
            var panel = new StackPanel { Background = Brushes.White };
            panel.Children.Add(new TextBlock { Text = item.Title, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center });
            panel.Children.Add(new TextBlock { Text = item.YLegend });
            var canvas = new Canvas { Width = PlotWidth, Height = PlotHeight };
            panel.Children.Add(canvas);
            panel.Children.Add(new TextBlock { Text = item.XLegend, HorizontalAlignment = HorizontalAlignment.Center });

            var series = (item.Series ?? Enumerable.Empty<Serie>()).Where(s => s.X != null && s.Y != null).ToList();
            var xs = series.SelectMany(s => s.X.Where(q => q != null).Select(q => q.Amount)).ToList();
            var ys = series.SelectMany(s => s.Y.Where(q => q != null).Select(q => q.Amount)).ToList();
            if (xs.Count > 0 && ys.Count > 0)
            {
                double xMin = item.AxisXMin ?? xs.Min(), xMax = item.AxisXMax ?? xs.Max();
                double yMin = item.AxisYMin ?? ys.Min(), yMax = item.AxisYMax ?? ys.Max();
                double xSpan = xMax > xMin ? xMax - xMin : 1, ySpan = yMax > yMin ? yMax - yMin : 1;
                canvas.Children.Add(new Rectangle { Width = PlotWidth, Height = PlotHeight, Stroke = Brushes.Gray });
                for (int i = 0; i < series.Count; i++)
                {
                    var line = new Polyline { Stroke = SeriesBrushes[i % SeriesBrushes.Length], StrokeThickness = series[i].LineWidth };
                    int n = Math.Min(series[i].X.Length, series[i].Y.Length);
                    for (int j = 0; j < n; j++)
                    {
                        if (series[i].X[j] == null || series[i].Y[j] == null)
                        {
                            continue;
                        }
                        line.Points.Add(new Point((series[i].X[j].Amount - xMin) / xSpan * PlotWidth, PlotHeight - (series[i].Y[j].Amount - yMin) / ySpan * PlotHeight));
                    }
                    canvas.Children.Add(line);
                }
            }

            Content = panel;
        }

        /// <summary>
        /// Lays the chart out at its desired size when no window has done so, and writes it to the
        /// stream as PNG.
        /// </summary>
        public void Export(Stream stream)
        {
            if (ActualWidth <= 0 || ActualHeight <= 0)
            {
                Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Arrange(new Rect(DesiredSize));
                UpdateLayout();
            }
            var size = RenderSize;
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height)), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}
