/*
 * Message carrying a new view background: either a single Color, or Color and BottomColor together
 * with GradientBackground set to true; in the single-color case BottomColor keeps its default.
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

        public Color BottomColor { get; private set; }

        public bool GradientBackground { get; private set; }
    }
}
