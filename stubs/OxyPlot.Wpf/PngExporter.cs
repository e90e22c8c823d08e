// Stand-in for OxyPlot.Wpf's PngExporter (the WPF renderer of OxyPlot, not served here): it hands the plot
// model to OxyPlot's SkiaSharp renderer, which draws the same model into a PNG stream (text laid out without
// HarfBuzz shaping, as WPF's exporter does).
using System.IO;

namespace OxyPlot.Wpf
{
    public class PngExporter
    {
        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>Dots per inch.</summary>
        public double Resolution { get; set; } = 96;

        public void Export(IPlotModel model, Stream stream)
        {
            new OxyPlot.SkiaSharp.PngExporter { Width = this.Width, Height = this.Height, Dpi = (float)this.Resolution, UseTextShaping = false }
                .Export(model, stream);
        }
    }
}
