using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Service definition for exporting to pictures.
	/// </summary>
	public interface IPictureExportService
	{
		/// <summary>
		/// Exports the image to a PNG file.
		/// </summary>
		/// <param name="stream">Stream to which the picture should be exported.</param>
		/// <param name="viewSettings">View settings model.</param>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <param name="resolution">Resolution in pixels per device-independent unit.</param>
		void ExportPng( Stream stream, ViewSetting viewSettings, int width, int height, int resolution );
	}
}
