// Stand-in for OxyPlot.Wpf's SvgExporter (the WPF renderer of OxyPlot, not served here): OxyPlot's own SVG
// exporter writes the same model, with text measured by OxyPlot's PDF render context instead of a WPF canvas.
namespace OxyPlot.Wpf
{
    public class SvgExporter : OxyPlot.SvgExporter
    {
        public SvgExporter()
        {
            this.TextMeasurer = new PdfRenderContext(this.Width, this.Height, OxyColors.Undefined);
        }
    }
}
