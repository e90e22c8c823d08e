// Stand-in for the ChartFX for WinForms chart (namespace ChartFX.WinForms): the x axis steps, the size,
// background and border, and the image export that the gear rating result pages (077) put into their reports.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ChartFX.WinForms.Adornments;

namespace ChartFX.WinForms
{
    public enum FileFormat
    {
        Bitmap,
        Metafile,
        EnhancedMetafile,
        Bmp,
        Emf,
        Text,
        EMF,
        Jpg,
        Png,
        Svg
    }

    public partial class Axis
    {
        public double Step { get; set; }

        public double MinorStep { get; set; }

        /// <summary>Extra grid lines at given axis values (none are drawn by the stand-in).</summary>
        public System.Collections.Generic.List<CustomGridLine> CustomGridLines { get; } = new System.Collections.Generic.List<CustomGridLine>();
    }

    public class CustomGridLine
    {
        public double Value { get; set; }

        public string Text { get; set; }
    }

    public partial class Chart
    {
        public Axis AxisX { get; }

        public IBackgroundAdornment Background { get; set; }

        public IBorderAdornment Border { get; set; }

        public Size ExportImageSize { get; set; }

        /// <summary>
        /// Draws the point data of each series as lines over the axis ranges and writes the picture to the
        /// stream as PNG (the stand-in has no metafile writer, so every format gives a PNG).
        /// </summary>
        public void Export(FileFormat format, Stream stream)
        {
            if (format == FileFormat.Text)
            {
                ExportText(stream);
                return;
            }
            var size = ExportImageSize.IsEmpty ? Size : ExportImageSize;
            using (var bmp = new Bitmap(System.Math.Max(size.Width, 1), System.Math.Max(size.Height, 1)))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // An axis without a range scales to the data when it scales automatically, as on screen.
                if (AxisX.Max <= AxisX.Min)
                    AxisX.AdjustScale();
                if (AxisY.Max <= AxisY.Min)
                    AxisY.AdjustScale();
                double dx = AxisX.Max - AxisX.Min, dy = AxisY.Max - AxisY.Min;
                if (dx > 0 && dy > 0)
                {
                    for (int s = 0; s < Series.Count; s++)
                    {
                        PointF? last = null;
                        for (int p = 0; p < Data.X.PointCount(s); p++)
                        {
                            var pt = new PointF((float)((Data.X[s, p] - AxisX.Min) / dx * bmp.Width),
                                (float)(bmp.Height - (Data.Y[s, p] - AxisY.Min) / dy * bmp.Height));
                            if (last.HasValue)
                                g.DrawLine(Pens.Black, last.Value, pt);
                            last = pt;
                        }
                    }
                }
                bmp.Save(stream, ImageFormat.Png);
            }
        }
    }

    public partial class PointValues
    {
        /// <summary>Points set for one series: the highest point index set, plus one.</summary>
        internal int PointCount(int series)
        {
            int n = 0;
            foreach (var key in _values.Keys)
                if (key.Item1 == series && key.Item2 >= n)
                    n = key.Item2 + 1;
            return n;
        }
    }
}

namespace ChartFX.WinForms.Adornments
{
    public interface IBackgroundAdornment
    {
    }

    public interface IBorderAdornment
    {
    }

    public class Background : IBackgroundAdornment
    {
    }

    public class Border : IBorderAdornment
    {
    }
}
