/*
 * Converts between a System.Drawing Icon and a WPF ImageSource for data binding. Convert writes
 * the icon into a memory stream and decodes it as a frozen BitmapImage. ConvertBack copies the
 * bitmap's premultiplied pixels into a GDI+ bitmap and builds a new Icon from it. A null value
 * passes through as null in both directions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.NMCP.Common.MVVM.Converters {
    [ValueConversion(typeof(Icon), typeof(ImageSource))]
    public sealed class IconConverter: IValueConverter {

        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) {
                return null;
            }

            var icon = (Icon)value;
            var bitmap = new BitmapImage();
            using(var stream = new MemoryStream()) {
                icon.Save(stream);
                // Save leaves the stream positioned at its end, so it is rewound to let the
                // decoder read from the first byte.
                stream.Position = 0;
                bitmap.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so disposing the stream at the
                // end of the using block is harmless; Freeze then lets the image be used from
                // other threads.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();

                return bitmap;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) {
                return null;
            }

            var bitmap = (BitmapImage)value;
            // This is the row stride of 4-byte Pbgra32 pixels. For example, a 16 px wide image
            // gives 64 bytes per row and a 1024-byte buffer for 16 rows.
            var bytesPerPixel = (bitmap.PixelWidth * 4);
            var pixelArray = new byte[bitmap.PixelHeight * bytesPerPixel];
            new FormatConvertedBitmap(bitmap, PixelFormats.Pbgra32, null, 0).CopyPixels(pixelArray, bytesPerPixel, 0);
            var newBitmap = new System.Drawing.Bitmap(bitmap.PixelWidth, bitmap.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var bitmapData = newBitmap.LockBits(new Rectangle(0, 0, newBitmap.Width, newBitmap.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // The single block copy relies on the locked GDI+ rows lying PixelWidth*4 bytes apart,
            // the same stride used to fill the buffer.
            Marshal.Copy(pixelArray, 0, bitmapData.Scan0, pixelArray.Length);
            newBitmap.UnlockBits(bitmapData);

            var hIcon = newBitmap.GetHicon();
            try {
                // FromHandle does not take ownership of the handle, so Clone makes an Icon that
                // stays valid after DestroyIcon runs in the finally block.
                using(var tempIcon = Icon.FromHandle(hIcon)) {
                    return (Icon)tempIcon.Clone();
                }
            } finally {
                DestroyIcon(hIcon);
                newBitmap.Dispose();
            }
        }

        #endregion

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

    }
}
