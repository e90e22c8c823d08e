/*
 * Static helpers for WPF bitmaps: turn one colour transparent, flood-fill a region, read a single
 * pixel's colour, convert pixel formats, re-create an image at 96 DPI, and read or write a PNG
 * text description. The pixel-editing methods follow the same path. They normalize the image
 * through ConvertPixelFormat, copy its pixels into a byte array, edit that array, and build a new
 * BitmapSource from it, leaving the input untouched. FloodFill reads the seed colour with GetColor
 * and then fills the byte buffer through the private GetPixel and SetPixel helpers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media;

namespace GALDALOR.Nauticus.ImageMapper
{
    public static class BitMapTools
    {
        public static BitmapSource MakeTransparent(BitmapSource source, System.Windows.Media.Color replaceColour)
        {
            BitmapSource bitmapImage;

            // Indexed8 images keep their format so that only the palette entry needs changing.
            // Every other format is converted to Bgra32 so that each pixel is four bytes.
            if (source.Format != PixelFormats.Bgra32 && source.Format != PixelFormats.Indexed8)
            {
                bitmapImage = ConvertPixelFormat(source, PixelFormats.Bgra32);
            }
            else
            {
                bitmapImage = source;
            }

            var height = bitmapImage.PixelHeight;
            var width = bitmapImage.PixelWidth;
            // Bytes per row: a 10-pixel Bgra32 row is 10 * 32 / 8 = 40 bytes, and an Indexed8 row
            // is 10 bytes.
            var stride = width * bitmapImage.Format.BitsPerPixel / 8;
            var pixels = new byte[stride * height];
            var prevFormat = bitmapImage.Format;
            bitmapImage.CopyPixels(pixels, stride, 0);

            if (prevFormat == PixelFormats.Bgra32)
            {
                // Each 4-byte group is ordered B, G, R, A. Only the colour bytes are compared, so
                // a match becomes fully transparent whatever its old alpha was.
                for (int i = 0; i < pixels.Length; i += 4)
                {
                    if (pixels[i + 2] == replaceColour.R &&
                        pixels[i + 1] == replaceColour.G &&
                        pixels[i] == replaceColour.B) 
                    { 
                        pixels[i + 3] = 0;
                    }
                }

                var res = BitmapSource.Create(width, height, bitmapImage.DpiX, bitmapImage.DpiY, prevFormat, BitmapPalettes.Halftone256Transparent, pixels, stride);
                return res;
            }
            else if (prevFormat == PixelFormats.Indexed8)
            {
                List<System.Windows.Media.Color> colors = new List<System.Windows.Media.Color>();

                foreach (var col in bitmapImage.Palette.Colors)
                {
                    // Color equality also compares alpha, so only a palette entry with the same
                    // alpha as replaceColour is swapped for Transparent.
                    if (col == replaceColour)
                    {
                        colors.Add(System.Windows.Media.Colors.Transparent);
                    }
                    else 
                    {
                        colors.Add(col);
                    }
                }

                var bitmapPalette = new BitmapPalette(colors);
                // The index bytes are reused unchanged, and pixels that pointed at the replaced
                // entry now show as transparent.
                var res = BitmapSource.Create(width, height, bitmapImage.DpiX, bitmapImage.DpiY, prevFormat, bitmapPalette, pixels, stride);
                return res;
            }
            
            return BitmapSource.Create(width, height, bitmapImage.DpiX, bitmapImage.DpiY, prevFormat, BitmapPalettes.Halftone256Transparent, pixels, stride);
        }
        public static BitmapSource FloodFill(BitmapSource source, Point point, System.Windows.Media.Color fillColor)
        {
            BitmapSource bitmapImage;

            // The fill works on 4-byte pixels, so any other format is converted to Bgra32 first.
            if (source.Format != PixelFormats.Bgra32)
            {
                bitmapImage = ConvertPixelFormat(source, PixelFormats.Bgra32);
            }
            else
            {
                bitmapImage = source;
            }


            var height = bitmapImage.PixelHeight;
            var width = bitmapImage.PixelWidth;
            var stride = width * bitmapImage.Format.BitsPerPixel / 8;
            var pixels = new byte[stride * height];
            var prevFormat = bitmapImage.Format;
            bitmapImage.CopyPixels(pixels, stride, 0);

            // The seed colour is read from the converted image, so it is in the same Bgra32 form
            // that the byte buffer holds.
            var targetColor = GetColor(bitmapImage, point);
            if (prevFormat == PixelFormats.Bgra32)
            {
                // Fills the pixels array in place. The new bitmap is then built from that edited
                // copy.
                FloodFillBgra32(bitmapImage, pixels, stride, point, targetColor, fillColor);
                return BitmapSource.Create(width, height, bitmapImage.DpiX, bitmapImage.DpiY, prevFormat, BitmapPalettes.Halftone256Transparent, pixels, stride);
            }

            return BitmapSource.Create(width, height, bitmapImage.DpiX, bitmapImage.DpiY, prevFormat, BitmapPalettes.Halftone256Transparent, pixels, stride);
        }

        /// <summary>
        /// Exact match on all channels with no tolerance, so anti-aliased edges stop the fill.
        /// </summary>
        static bool ColorMatch(System.Windows.Media.Color a, System.Windows.Media.Color b)
        {
            return a == b;
        }

        /// <summary>
        /// Queue-based scanline fill. Each dequeued point is widened left and right along its row,
        /// and every target-coloured pixel directly above or below a filled pixel is queued.
        /// </summary>
        private static void FloodFillBgra32(BitmapSource bmp, byte[] pixels, int stride, Point pt, System.Windows.Media.Color targetColor, System.Windows.Media.Color replacementColor)
        {
            // If the fill colour equals the target, filled pixels would still match and be queued
            // again forever, so there is nothing to do.
            if (ColorMatch(targetColor, replacementColor)) return;
            Queue<Point> q = new Queue<Point>();
            q.Enqueue(pt);
            while (q.Count > 0)
            {
                Point n = q.Dequeue();
                // A point may have been filled by another span after it was queued, so it is
                // skipped once it no longer matches.
                if (ColorMatch(GetPixel(pixels, stride, n.X, n.Y), targetColor) == false) continue;
                // w walks left from n itself and e walks right from the next pixel, so n is filled
                // exactly once.
                Point w = n, e = new Point(n.X + 1, n.Y);
                while ((w.X >= 0) && ColorMatch(GetPixel(pixels, stride, w.X, w.Y), targetColor))
                {
                    SetPixel(pixels, stride, w.X, w.Y, replacementColor);
                    if ((w.Y > 0) && ColorMatch(GetPixel(pixels, stride, w.X, w.Y - 1), targetColor)) q.Enqueue(new Point(w.X, w.Y - 1));
                    if ((w.Y < bmp.PixelHeight - 1) && ColorMatch(GetPixel(pixels, stride, w.X, w.Y + 1), targetColor)) q.Enqueue(new Point(w.X, w.Y + 1));
                    w.X--;
                    // The fill stops once more than 10,000,000 points are queued, and the buffer
                    // keeps whatever was filled so far.
                    if (q.Count > 10000000) return;
                }
                while ((e.X < bmp.PixelWidth) && ColorMatch(GetPixel(pixels, stride, e.X, e.Y), targetColor))
                {
                    SetPixel(pixels, stride, e.X, e.Y, replacementColor);
                    if ((e.Y > 0) && ColorMatch(GetPixel(pixels, stride, e.X, e.Y - 1), targetColor)) q.Enqueue(new Point(e.X, e.Y - 1));
                    if ((e.Y < bmp.PixelHeight - 1) && ColorMatch(GetPixel(pixels, stride, e.X, e.Y + 1), targetColor)) q.Enqueue(new Point(e.X, e.Y + 1));
                    e.X++;
                    if (q.Count > 10000000) return;
                }
            }
        }

        /// <summary>
        /// Source and DestinationFormat must be set between BeginInit and EndInit for the
        /// conversion to be initialised.
        /// </summary>
        public static BitmapSource ConvertPixelFormat(BitmapSource source, PixelFormat pixelFormat)
        {
            FormatConvertedBitmap newFormatedBitmapSource = new FormatConvertedBitmap();
            newFormatedBitmapSource.BeginInit();
            newFormatedBitmapSource.Source = source;
            newFormatedBitmapSource.DestinationFormat = pixelFormat;
            newFormatedBitmapSource.EndInit();
            return newFormatedBitmapSource;
        }

        static void SetPixel(this byte[] pixels, int stride, double x, double y, System.Windows.Media.Color color)
        {
            // Assumes 4 bytes per pixel. With stride 40, the pixel (3, 2) starts at 2 * 40 + 3 * 4
            // = 92.
            var i = (int)(stride * y) + (int)(x * 4);
            // Out-of-range writes are dropped; i < Length - 3 keeps i + 3 inside the array.
            if (i >= 0 && i < pixels.Length - 3)
            {
                pixels[i] = color.B;
                pixels[i + 1] = color.G;
                pixels[i + 2] = color.R;
                pixels[i + 3] = color.A;
            }
        }
        static System.Windows.Media.Color GetPixel(this BitmapSource bmp, double x, double y)
        {
            return GetColor(bmp, new Point(x, y));
        }
        static System.Windows.Media.Color GetPixel(this byte[] pixels, int stride, double x, double y)
        {
            // Uses the same 4-byte layout as SetPixel, but the index is not range-checked, so
            // callers keep x and y inside the image.
            int i = (((int)y) * stride) + 4 * ((int)x);
            return System.Windows.Media.Color.FromArgb(pixels[i + 3], pixels[i + 2], pixels[i + 1], pixels[i]);
        }

        public static System.Windows.Media.Color GetColor(BitmapSource source, Point point)
        {
            // Crops a 1x1 region so that CopyPixels returns just the one pixel.
            var cb = new CroppedBitmap(source, new Int32Rect((int)point.X, (int)point.Y, 1, 1));
            // Bytes for one pixel, rounded up: Bgra32 gives (32 + 7) / 8 = 4, and Indexed4 gives
            // 1.
            var stride = (source.Format.BitsPerPixel + 7) / 8;
            var pixels = new byte[stride];
            
            cb.CopyPixels(pixels, stride, 0);

            if (source.Format == PixelFormats.Indexed4)
            {
                // In Indexed4 the single pixel of the crop sits in the high nibble of the byte,
                // hence the shift by 4.
                return source.Palette.Colors[pixels[0] >> 4];
            }
            else if (source.Format == PixelFormats.Indexed8)
            {
                return source.Palette.Colors[pixels[0]];
            }
            else if (source.Format == PixelFormats.Bgra32)
            {
                return System.Windows.Media.Color.FromArgb(pixels[3], pixels[2], pixels[1], pixels[0]);
            }
            else if (source.Format == PixelFormats.Bgr32)
            {
                return System.Windows.Media.Color.FromRgb(pixels[2], pixels[1], pixels[0]);
            }
            else if (source.Format == PixelFormats.Rgb24)
            {
                // Rgb24 stores its bytes in R, G, B order, unlike the B-first formats above.
                return System.Windows.Media.Color.FromRgb(pixels[0], pixels[1], pixels[2]);
            }

            // Any other pixel format is reported as White.
            return System.Windows.Media.Colors.White;
        }

        public static BitmapSource ConvertBitmapTo96DPI(BitmapSource bitmapImage)
        {
            var dpi = 96d; // set the dpi of image resource

            var width = bitmapImage.PixelWidth;
            var height = bitmapImage.PixelHeight;
            var stride = width * bitmapImage.Format.BitsPerPixel;
            var pixelData = new byte[stride * height];
            bitmapImage.CopyPixels(pixelData, stride, 0);

            // Keeps the pixel size, format and palette and changes only the DPI to 96 on both
            // axes.
            return BitmapSource.Create(width, height, dpi, dpi, bitmapImage.Format, bitmapImage.Palette, pixelData, stride);
        }

        public static void WriteMetadata(BitmapFrame pngFrame)
        {
            InPlaceBitmapMetadataWriter inplace = pngFrame.CreateInPlaceBitmapMetadataWriter();
            // Writes a fixed text under the PNG "/Text/Description" query into the frame's
            // existing metadata. The TrySave result is not acted on.
            inplace.SetQuery("/Text/Description", "Have a nice day.");
            if (inplace.TrySave() == true)
            {
            }
        }

        public static string ReadMetadata(InPlaceBitmapMetadataWriter pngInplace)
        {
            // Returns null when the query yields null.
            return pngInplace.GetQuery("/Text/Description")?.ToString();
        }


    }
}
