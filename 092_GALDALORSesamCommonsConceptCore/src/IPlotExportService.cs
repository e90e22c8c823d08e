using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OxyPlot;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Service for exporting plots using PNG, SVG or PDF encoding.
	/// </summary>
	[NotDocumented]
	public interface IPlotExportService
	{
		/// <summary>
		/// Exports the model as an Adobe Portable Document Format (PDF) file.
		/// </summary>
		/// <param name="stream">Stream to which the image should be exported.</param>
		/// <param name="model">The plot model.</param>
		/// <param name="width">Width of the image.</param>
		/// <param name="height">Height of the image.</param>
		void ExportPdf( Stream stream, PlotModel model, double width, double height );

		/// <summary>
		/// Exports the model as a Portable Network Graphics (PNG) file.
		/// </summary>
		/// <param name="stream">Stream to which the image should be exported.</param>
		/// <param name="model">The plot model.</param>
		/// <param name="width">Width of the image.</param>
		/// <param name="height">Height of the image.</param>
		/// <param name="resolution">Resolution (in pixels per 100 units).</param>
		void ExportPng( Stream stream, PlotModel model, int width, int height, int resolution );
		
		/// <summary>
		/// Exports the model as scalable Vector Graphics (SVG) file.
		/// </summary>
		/// <param name="stream">Stream to which the image should be exported.</param>
		/// <param name="model">The plot model.</param>
		/// <param name="width">Width of the image.</param>
		/// <param name="height">Height of the image.</param>
		void ExportSvg( Stream stream, PlotModel model, double width, double height );
	}
}
