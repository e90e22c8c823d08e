using GALDALOR.Commons.Graphics;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Colorable elements are graphical elements with a color.
	/// </summary>
	public interface IColorable
	{
		/// <summary>
		/// Color used for rendering the element.
		/// </summary>
		Color Color { get; }
	}
}
