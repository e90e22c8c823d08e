using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for concepts that may be rendered in the visualization view using the standard graphic APIs.
	/// </summary>
	public interface IRenderable : IConcept
	{
		/// <summary>
		/// Rendering method.
		/// </summary>
		/// <param name="factory">Graphics factory.</param>
		/// <param name="context">Render context.</param>
		/// <param name="options">Render options.</param>
		void Render( IGraphicsFactory factory, RenderContext context, RenderOptions options );
	}
}
