using System;
using System.IO;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Decorator for concepts which provides access to macro image information.
	/// </summary>
	public interface IPictureProvider : IReferencable<Guid>
	{
		/// <summary>
		/// Exports image to a PNG file.
		/// </summary>
		/// <param name="stream">Stream to which the picture should be exported.</param>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <param name="resolution">Resolution in pixels per device-independent unit.</param>
		void Export( Stream stream, int width, int height, int resolution );
	}
}
