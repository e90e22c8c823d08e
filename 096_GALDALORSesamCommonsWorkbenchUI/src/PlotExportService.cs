/*
 * Writes an OxyPlot model to a caller-supplied stream as PDF, PNG or SVG. Each call creates a new
 * exporter with the requested size, and the three methods share no state.
 */
using System.IO;
using GALDALOR.Sesam.Commons.ConceptCore;
using OxyPlot;
using OxyPlot.Wpf;
using PdfExporter = OxyPlot.PdfExporter;
using SvgExporter = OxyPlot.Wpf.SvgExporter;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class PlotExportService : IPlotExportService
    {
        public void ExportPdf(Stream stream, PlotModel model, double width, double height)
        {
            var pdfExporter = new PdfExporter()
            {
                Width = width,
                Height = height
            };
            pdfExporter.Export(model, stream);
        }

        /// <summary>
        /// Width and height are integers here, unlike the PDF and SVG methods, which take doubles;
        /// PNG also takes a resolution.
        /// </summary>
        public void ExportPng(Stream stream, PlotModel model, int width, int height, int resolution)
        {
            var pngExporter = new PngExporter()
            {
                Width = width,
                Height = height,
                Resolution = resolution
            };
            pngExporter.Export(model, stream);
        }

        public void ExportSvg(Stream stream, PlotModel model, double width, double height)
        {
            var svgExporter = new SvgExporter()
            {
                Width = width,
                Height = height
            };
            svgExporter.Export(model, stream);
        }
    }
}
