/*
 * Extracts every long horizontal and vertical run of black pixels in an image as a line segment.
 * The constructor converts the image to 1-bit BlackWhite, keeps the packed rows, and calls
 * GenerateLines at once, so Lines is filled as soon as the object exists. GenerateLines scans each
 * row and then each column for runs with Length of at least 20. It rebuilds Lines with the
 * horizontal segments first, followed by the vertical ones.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.ImageMapper
{
    public class BitmapTracer
    {
        private byte[] _pixels;
        private int _height;

        private int _width;
        private int _stride;
        /// <summary>
        /// Each entry is a two-point array holding the first and last black pixel of a run; both
        /// ends are inclusive.
        /// </summary>
        public List<Point[]> Lines { get; private set; }
        public BitmapTracer(BitmapSource source)
        {
            FormatConvertedBitmap blackWhite = new FormatConvertedBitmap(source, PixelFormats.BlackWhite, null, 0);

            _height = blackWhite.PixelHeight;
            _width = blackWhite.PixelWidth;
            this._stride = (_width + 7) / 8;
            _pixels = new byte[_stride * _height];

            blackWhite.CopyPixels(_pixels, this._stride, 0);

            GenerateLines();

        }

        public void GenerateLines()
        {
            // Keyed by row y (lines) or column x (lines2). Only rows or columns with runs are
            // added, and each key is visited once, so Add never meets a duplicate.
            Dictionary<int, List<pixelLine>> lines = new Dictionary<int, List<pixelLine>>();
            Dictionary<int, List<pixelLine>> lines2 = new Dictionary<int, List<pixelLine>>();


            for (int y = 0; y < _height; y++)
            {
                var pl = FindHorizontalLines(y, 20);
                if (pl.Count > 0)
                {
                    lines.Add(y, pl);
                }
            }
            for (int x = 0; x < _width; x++)
            {
                var pl = FindVerticalLines(x, 20);
                if (pl.Count > 0)
                {
                    lines2.Add(x, pl);
                }
            }



            Lines = new List<Point[]>();
            foreach (var p in lines)
            {
                foreach (var pl in p.Value)
                {
                    Lines.Add(new Point[] { new Point(pl.start, p.Key), new Point(pl.stop, p.Key) });
                }
            }

            foreach (var p in lines2)
            {
                foreach (var pl in p.Value)
                {
                    Lines.Add(new Point[] { new Point(p.Key, pl.start), new Point(p.Key, pl.stop) });
                }
            }
        }

        /// <summary>
        /// Find horizontal lines
        /// </summary>
        /// <param name="minLenght"></param>
        private List<pixelLine> FindHorizontalLines(int y, int minLenght)
        {
            List<pixelLine> pixlines = new List<pixelLine>();

            pixelLine pl;
            for (int x = 0; x < _width; x++)
            {
                pl = new pixelLine();
                // Skips white pixels; start becomes the first black pixel, or the width when none
                // remain.
                for (; x < _width && IsBlackPix(x, y) == false; x++) ;

                pl.start = x;

                for (; x < _width && IsBlackPix(x, y); x++) ;
                // stop is the last black pixel of the run. The outer x++ then steps past the white
                // pixel that ended it.
                pl.stop = x - 1;

                // Length is stop - start, so a run needs at least 21 pixels for a minimum of 20. A
                // row ending in white gives start = width and stop = width - 1, which has Length 0
                // and is dropped.
                if (pl.Length >= minLenght)
                {
                    pixlines.Add(pl);
                }
            }

            return pixlines;
        }

        /// <summary>
        /// Same run scan as FindHorizontalLines, applied down a column.
        /// </summary>
        private List<pixelLine> FindVerticalLines(int x, int minLenght)
        {
            List<pixelLine> pixlines = new List<pixelLine>();

            pixelLine pl;
            for (int y = 0; y < _height; y++)
            {
                pl = new pixelLine();
                for (; y < _height && IsBlackPix(x, y) == false; y++) ;

                pl.start = y;

                for (; y < _height && IsBlackPix(x, y); y++) ;
                pl.stop = y - 1;

                if (pl.Length >= minLenght)
                {
                    pixlines.Add(pl);
                }
            }

            return pixlines;
        }

        private struct pixelLine
        {
            public int start;
            public int stop;
            public int Length
            {
                get
                {
                    // A single-pixel run (stop == start) or a negative bound counts as length 0.
                    if (start < 0 || stop < 0 || stop <= start) return 0;
                    return stop - start;
                }
            }

            public override string ToString()
            {
                return start.ToString() + " - " + stop.ToString();
            }
        }

        /// <summary>
        /// Uses the same MSB-first bit layout as the snapper, and a 0 bit is black.
        /// </summary>
        private bool IsBlackPix(int x, int y)
        {
            var byteNr = x / 8;
            var bitNr = x - byteNr * 8;
            var bitPos = 128 >> bitNr;

            return (_pixels[y * _stride + byteNr] & bitPos) == 0;
        }


    }

}
