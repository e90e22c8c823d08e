/*
 * Snaps a point onto nearby straight horizontal or vertical lines in an image. The constructor
 * reduces the image to 1-bit BlackWhite and keeps the packed rows, and getPix treats a 0 bit
 * (black) as a line pixel. Snap counts black pixels per column and per row inside a small window
 * around the point. It moves X and Y independently, each only when SnapVerticalLine or
 * SnapHorizontalLine returns a position of 0 or more. FindHorizontalLine instead picks the densest
 * row and traces it across the image with GetLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace GALDALOR.Nauticus.ImageMapper
{
    public class BitmapSnapper
    {
        private byte[] _pixels;
        private int height;
        private int width;
        private int stride;

        public BitmapSnapper(BitmapSource source)
        {
            // Converts with no palette and an alpha threshold of 0.
            FormatConvertedBitmap blackWhite = new FormatConvertedBitmap(source, PixelFormats.BlackWhite, null, 0);

            height = blackWhite.PixelHeight;
            width = blackWhite.PixelWidth;
            // One bit per pixel, rounded up to whole bytes: a 20-pixel row takes 3 bytes.
            this.stride = (width + 7) / 8;
            _pixels = new byte[stride * height];

            var format = blackWhite.Format;
            blackWhite.CopyPixels(_pixels, this.stride, 0);
        }

        /// <summary>
        /// Uses dist as the window half-size on both axes and changes the caller's point in place.
        /// </summary>
        public void Snap(ref Point curContentPoint, int dist = 5)
        {
            var verticalLine = SnapVerticalLine(curContentPoint, dist, dist);
            var horizontalLine = SnapHorizontalLine(curContentPoint, dist, dist);

            if (verticalLine >= 0)
            {
                curContentPoint.X = verticalLine;
            }
            if (horizontalLine >= 0)
            {
                curContentPoint.Y = horizontalLine;
            }
            
        }

        struct pixelLine
        {
            /// <summary>
            /// Column index for vertical scans or row index for horizontal scans. numPix counts the
            /// black pixels of that column or row inside the window.
            /// </summary>
            public int pos;
            public int numPix;

            public List<System.Windows.Shapes.Line> lines;

            public override string ToString()
            {
                return pos.ToString() + ": " + numPix.ToString();
            }
        }

        public double SnapVerticalLine(Point pt, int maxDX = 5, int maxDY = 5)
        {
            double lineX = -1;

            var minY = Math.Max(pt.Y - maxDY, 0);
            // The window spans pt minus max up to pt plus max, exclusive, and is clamped to the
            // image. Bounds are truncated to int by the loops, so pt.X = 7.6 with maxDX 5 starts
            // at column 2.
            var maxY = Math.Min(pt.Y + maxDY, height);
            var minX = Math.Max(pt.X - maxDX, 0);
            var maxX = Math.Min(pt.X + maxDX, width);

            List<pixelLine> pixlines = new List<pixelLine>();

            for (int x = (int)minX; x < maxX; x++)
            {
                pixelLine pl = new pixelLine();
                pl.pos = x;
                pl.lines = new List<System.Windows.Shapes.Line>();
                for (int y = (int)minY; y < maxY; y++)
                {
                    if (getPix(x, y))
                    {
                        pl.numPix++;
                    }
                }


                pixlines.Add(pl);

            }

            if (pixlines.Count > 0)
            {
                var maxPixNum = pixlines.Max(p => p.numPix);
                // A column must hold more than maxDY black pixels. With maxDY 5 the window is at
                // most 10 rows tall, so at least 6 of them must be black.
                if (maxPixNum > maxDY)
                {
                    var maxPix = pixlines.FindAll(p => p.numPix >= maxPixNum);
                    var minDist = double.MaxValue;
                    foreach (var p in maxPix)
                    {
                        // Among columns tied for the highest count, the one nearest pt.X wins. On
                        // equal distance the strict comparison keeps the earlier, leftmost column:
                        // for pt.X 12, columns 9 and 15 give 9.
                        if (minDist > Math.Abs(p.pos - pt.X))
                        {
                            lineX = p.pos;
                            minDist = Math.Abs(p.pos - pt.X);
                        }
                    }
                }
            }
            // Returns -1 when no column qualifies, which Snap treats as "no snap".
            return lineX;
        }

        public double SnapHorizontalLine(Point pt, int maxDX = 5, int maxDY = 5)
        {
            double lineY = -1;

            var minY = Math.Max(pt.Y - maxDY, 0);
            var maxY = Math.Min(pt.Y + maxDY, height);
            var minX = Math.Max(pt.X - maxDX, 0);
            var maxX = Math.Min(pt.X + maxDX, width);

            List<pixelLine> pixlines = new List<pixelLine>();

            pixlines = new List<pixelLine>();
            for (int y = (int)minY; y < maxY; y++)
            {
                pixelLine pl = new pixelLine();
                pl.pos = y;
                pl.lines = new List<System.Windows.Shapes.Line>();
                for (int x = (int)minX; x < maxX; x++)
                {
                    if (getPix(x, y))
                    {
                        pl.numPix++;
                    }
                }


                pixlines.Add(pl);

            }

            if (pixlines.Count > 0)
            {
                var maxPixNum = pixlines.Max(p => p.numPix);
                // The row counterpart of the vertical check: a row needs more than maxDX black
                // pixels.
                if (maxPixNum > maxDX)
                {
                    var maxPix = pixlines.FindAll(p => p.numPix >= maxPixNum);
                    var minDist = double.MaxValue;
                    foreach (var p in maxPix)
                    {
                        if (minDist > Math.Abs(p.pos - pt.Y))
                        {
                            lineY = p.pos;
                            minDist = Math.Abs(p.pos - pt.Y);
                        }
                    }
                }
            }
            return lineY;
        }

        /// <summary>
        /// Picks the densest row in the window, which must have more than maxDX line pixels, then
        /// traces its full length with GetLine. Returns null if no row qualifies.
        /// </summary>
        public System.Windows.Shapes.Line FindHorizontalLine(Point pt, int maxDX = 5, int maxDY = 5)
        {
            System.Windows.Shapes.Line hLine = null;
            var minY = Math.Max(pt.Y - maxDY, 0);
            var maxY = Math.Min(pt.Y + maxDY, height);
            var minX = Math.Max(pt.X - maxDX, 0);
            var maxX = Math.Min(pt.X + maxDX, width);

            List<pixelLine> pixlines = new List<pixelLine>();

            pixlines = new List<pixelLine>();
            for (int y = (int)minY; y < maxY; y++)
            {
                pixelLine pl = new pixelLine();
                pl.pos = y;
                pl.lines = new List<System.Windows.Shapes.Line>();
                for (int x = (int)minX; x < maxX; x++)
                {
                    if (getPix(x, y))
                    {
                        pl.numPix++;
                    }
                }


                pixlines.Add(pl);

            }

            if (pixlines.Count > 0)
            {
                var maxPixNum = pixlines.Max(p => p.numPix);
                if (maxPixNum > maxDX)
                {
                    // Takes the first, topmost row with the highest count, with no
                    // nearest-distance tie-break as in SnapHorizontalLine.
                    var maxPix = pixlines.FirstOrDefault(p => p.numPix == maxPixNum);
                    // Traces the whole run through pt.X on that row, and may return null.
                    hLine = GetLine((int)pt.X, maxPix.pos);
                }
            }

            return hLine;
        }

        /// <summary>
        /// Scans right and then left from startX to the first non-black pixel on each side, so the
        /// line ends on the white pixels that bound the run.
        /// </summary>
        private System.Windows.Shapes.Line GetLine(double startX, int Y)
        {
            int stop = -1;
            for (int x = (int)startX; x < width; x++)
            {
                var pix = getPix(x, Y);
                if (!pix)
                {
                    stop = x;
                    break;
                }
            }

            int start = -1;
            for (int x = (int)startX; x >= 0; x--)
            {
                var pix = getPix(x, Y);
                if (!pix)
                {
                    start = x;
                    break;
                }

            }
            // If the run reaches an image edge, that side stays -1 and no line is returned. A
            // white start pixel gives start == stop. A run bounded at columns 4 and 16 passes
            // because 16 - 4 > 10.
            if (start >= 0 && stop >= 0 && stop - start > 10)
            {
                return new System.Windows.Shapes.Line() { X1 = start, X2 = stop, Y1 = Y, Y2 = Y };
            }
            return null;
        }

        private bool getPix(int x, int y)
        {
            // Pixels are packed most-significant bit first: x = 10 is byte 1, bit 2, mask 128 >> 2
            // = 32. A cleared bit means black. y is not range-checked.
            var byteNr = x / 8;
            var bitNr = x - byteNr * 8;
            var bitPos = 128 >> bitNr;
            

            return (_pixels[y * stride + byteNr] & bitPos) == 0;
        }

    }
}
