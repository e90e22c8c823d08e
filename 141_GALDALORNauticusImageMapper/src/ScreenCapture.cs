using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using GALDALOR.Nauticus.ImageMapper.Win32Api;
using Color = System.Windows.Media.Color;

namespace GALDALOR.Nauticus.ImageMapper
{
    /// <summary>
    /// Captures a window as it shows on screen.
    /// </summary>
    public static class ScreenCapture
    {
        /// <summary>
        /// Captures the screen area of the window; with addToClipboard the image is also put on
        /// the clipboard. Where the window reaches past the screen the area is filled with
        /// background.
        /// </summary>
        public static BitmapSource CaptureWindow(IntPtr hWnd, bool addToClipboard = false, Color? background = null, bool freeze = false)
        {
            if (!User32.GetWindowRect(hWnd, out Win32Rect rect))
            {
                throw new InvalidOperationException("The window to capture was not found.");
            }

            BitmapSource image = ScreenCapture10.CaptureRegion(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top, addToClipboard, background);
            if (freeze)
            {
                image.Freeze();
            }

            return image;
        }
    }

    /// <summary>
    /// Captures a rectangle of the screen.
    /// </summary>
    public static class ScreenCapture10
    {
        public static BitmapSource CaptureRegion(int x, int y, int width, int height, bool addToClipboard = false, Color? background = null)
        {
            using (var bitmap = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    if (background.HasValue)
                    {
                        Color c = background.Value;
                        graphics.Clear(System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B));
                    }

                    graphics.CopyFromScreen(x, y, 0, 0, new System.Drawing.Size(width, height));
                }

                IntPtr hBitmap = bitmap.GetHbitmap();
                try
                {
                    BitmapSource image = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    if (addToClipboard)
                    {
                        Clipboard.SetImage(image);
                    }

                    return image;
                }
                finally
                {
                    Gdi32.DeleteObject(hBitmap);
                }
            }
        }
    }
}
