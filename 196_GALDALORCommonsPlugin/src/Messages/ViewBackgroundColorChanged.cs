/*
 * Message describing a new view background: a single color, or a top and bottom pair flagged as a
 * gradient.
 */
using System.Windows.Media;

namespace GALDALOR.Commons.Plugin.Messages
{
	public class ViewBackgroundColorChanged
	{
		public ViewBackgroundColorChanged(Color color)
		{
			Color = color;
			GradientBackground = false;
		}

		public ViewBackgroundColorChanged(Color color, Color bottomColor)
		{
			Color = color;
			BottomColor = bottomColor;
			GradientBackground = true;
		}

		public Color Color { get; private set; }

		/// <summary>
		/// Left at its default value when built from one color.
		/// </summary>
		public Color BottomColor { get; private set; }

		public bool GradientBackground { get; private set; }
	}
}
