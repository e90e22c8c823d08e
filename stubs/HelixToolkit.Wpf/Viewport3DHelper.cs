// Stand-in for HelixToolkit.Wpf's Viewport3DHelper: renders a viewport to a bitmap of a given size over a
// background, written from its caller (the WPF picture export).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace HelixToolkit.Wpf
{
    public static class Viewport3DHelper
    {
        /// <summary>
        /// Draws the background, then the viewport stretched to width by height pixels (96 dpi).
        /// </summary>
        public static BitmapSource RenderBitmap(this Viewport3D view, double width, double height, Brush background)
        {
            var rect = new Rect(0, 0, width, height);
            var drawing = new DrawingVisual();
            using (var context = drawing.RenderOpen())
            {
                if (background != null)
                {
                    context.DrawRectangle(background, null, rect);
                }
                context.DrawRectangle(new VisualBrush(view) { Stretch = Stretch.Fill }, null, rect);
            }

            var bitmap = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(drawing);
            return bitmap;
        }
    }
}
