/*
 * Wraps a WPF BitmapSource as a flat Bgra32 byte array so that pixels can be read, compared within
 * a tolerance and written, then turned back into an image. The constructor converts any other
 * format to Bgra32 and copies all pixels once. GetPixel, SetPixel and CheckPixel then work only on
 * that copy, and ResultSource builds a new BitmapSource from it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.ImageMapper
{
    /// <summary>
    /// Does bigmap wrapping .. Bgra32 format
    /// </summary>
    public class BitmapBgra32
    {
        /// <summary>
        /// Kept after conversion so that ResultSource can reuse its DPI values.
        /// </summary>
        private BitmapSource _source;


        public int Height { get; set; }
        public int Width { get; set; }

        public int Stride { get; set; }
        public byte[] Pixels { get; set; }

        public PixelFormat PixelFormat { get; set; }
        /// <summary>
        /// Per-channel tolerance in byte order B, G, R, A, 5 for each by default; CheckPixel
        /// accepts a channel that is within plus or minus this value.
        /// </summary>
        public byte[] m_Tolerance { get; set; }

        public BitmapBgra32(BitmapSource source)
        {
            m_Tolerance = new byte[] { 5, 5, 5, 5 };
            if (source.Format != PixelFormats.Bgra32)
            {
                _source = ConvertPixelFormat(source, PixelFormats.Bgra32);


            }
            else
            {

                _source = source;
            }

            Height = _source.PixelHeight;
            Width = _source.PixelWidth;
            // Bgra32 has 32 bits per pixel, so each row is 4 × Width bytes; e.g. Width 100 gives
            // Stride 400, and Pixels holds 400 × Height bytes.
            Stride = Width * ((_source.Format.BitsPerPixel) / 8);

            Pixels = new byte[Stride * Height];
            PixelFormat = _source.Format;
            // Copies the whole image once; every later read and write uses only this array.
            _source.CopyPixels(Pixels, Stride, 0);
        }

        /// <summary>
        /// Builds a new image from the array, so it shows every SetPixel edit made so far.
        /// </summary>
        public BitmapSource ResultSource()
        {
            return BitmapSource.Create(Width, Height, _source.DpiX, _source.DpiY,
                PixelFormat, BitmapPalettes.Halftone256Transparent,
                Pixels, Stride);

        }


        private static BitmapSource ConvertPixelFormat(BitmapSource source, PixelFormat pixelFormat)
        {

            FormatConvertedBitmap formatedBmp = new FormatConvertedBitmap();

            formatedBmp.BeginInit();
            formatedBmp.Source = source;
            formatedBmp.DestinationFormat = pixelFormat;

            formatedBmp.EndInit();
            return formatedBmp;


        }


        public void SetPixel(double x, double y, Color color)
        {
            // Coordinates are truncated to int; e.g. x 3.7, y 2 with Stride 40 gives byte 80 + 12
            // = 92. A write is skipped when its offset falls outside the array.
            int pos = Stride * (int)y + (int)x * 4;
            if (pos > 0 && pos < Pixels.Length - 3)
            {
                Pixels[pos] = color.B;
                Pixels[pos + 1] = color.G;
                Pixels[pos + 2] = color.R;
                Pixels[pos + 3] = color.A;

            }
        }


        public Color GetPixel(double x, double y)
        {

            // Uses the same offset as SetPixel but has no range check, so callers must keep x and
            // y inside the image; IsRegionPixel in BitmapTrace checks the bounds first.
            int pos = (int)y * Stride + 4 * (int)x;

            return Color.FromArgb(Pixels[pos + 3], Pixels[pos + 2], Pixels[pos + 1], Pixels[pos]);


        }

        public bool CheckPixel(Color act, Color check)
        {

            // Compares in int, so check minus tolerance can go below 0 without wrapping; e.g.
            // check R 100 with tolerance 5 accepts R 95 to 105.
            bool isMatched = act.R >= check.R - m_Tolerance[2] && act.R <= check.R + m_Tolerance[2] &&
                             act.G >= check.G - m_Tolerance[1] && act.G <= check.G + m_Tolerance[1] &&
                             act.B >= check.B - m_Tolerance[0] && act.B <= check.B + m_Tolerance[0] &&
                             act.A >= check.A - m_Tolerance[3] && act.A <= check.A + m_Tolerance[3];

            return isMatched;


        }
        public bool CheckPixel(double x, double y, Color check)
        {

            Color pix = GetPixel(x, y);
            return CheckPixel(pix, check);


        }


    }
}
