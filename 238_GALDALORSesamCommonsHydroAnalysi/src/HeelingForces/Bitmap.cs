/*
 * A byte-per-cell raster stored row by row: cell (x, y) is at index y * width + x. FillTriangle
 * sorts the three corners by row and splits the triangle into flat-bottom and flat-top halves.
 * Each half is scan-converted row by row through FillSpan, which clips every span to the bitmap
 * and sets its cells to 1 by copying from a prebuilt row of ones. Clear and SetAll reset the whole
 * raster, so one instance can be drawn into again.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    public class Bitmap
    {
        #region Fields (3)

        /// <summary>
        /// Holds width * height cells in row-major order; the area integrator treats any non-zero
        /// cell as covered.
        /// </summary>
        private readonly byte[] bits;
        private readonly int width;
        private readonly int height;

        #endregion Fields

        #region Methods (7)

        // Public Methods (6)

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Bitmap(int width, int height)
        {
            this.width = width;
            this.height = height;
            bits = new byte[width * height];
            // A full row of ones is the source that FillSpan copies from. A clipped span is never
            // longer than width, so one row is always enough.
            arrayOfOnes = new byte[width];
            for (var i = 0; i < width; i++)
                arrayOfOnes[i] = 1;
        }

        public byte[] Bits
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.bits;
        }

        public int Width
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.width;
        }   

        public int Height
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.height;
        }
        
        /// <summary>
        /// Only the array bounds are checked. An x outside 0..width-1 lands in a neighbouring row:
        /// for example, (width, y) reads (0, y + 1).
        /// </summary>
        public byte this[int x, int y]
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => bits[y * width + x];
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => bits[y * width + x] = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear()
        {
            System.Array.Clear(bits, 0, bits.Length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetAll(byte value)
        {
            for (var i = 0; i < bits.Length; i++)
                bits[i] = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FillTriangle(int x1, int y1, int x2, int y2, int x3, int y3)
        {
            // Sorted by row: (x1, y1) the top, (x3, y3) the bottom.
            if (y1 > y2) { Swap(ref x1, ref x2); Swap(ref y1, ref y2); }
            // These three compare-and-swaps fully sort the corners by y. With rows (5, 1, 3), the
            // first swap gives (1, 5, 3), the second (1, 3, 5), and the third leaves it unchanged.
            if (y2 > y3) { Swap(ref x2, ref x3); Swap(ref y2, ref y3); }
            if (y1 > y2) { Swap(ref x1, ref x2); Swap(ref y1, ref y2); }

            // If all three rows are equal, this branch is taken, and FillBottomFlatTriangle's own
            // guard fills a single span.
            if (y2 == y3)
            {
                FillBottomFlatTriangle(x1, y1, x2, y2, x3, y3);
            }
            else if (y1 == y2)
            {
                FillTopFlatTriangle(x1, y1, x2, y2, x3, y3);
            }
            else
            {
                // Split at the middle row into a flat-bottom and a flat-top half.
                var x4 = (int)System.Math.Round(x1 + (double)(y2 - y1) / (y3 - y1) * (x3 - x1));
                // x4 is where the long edge from top to bottom crosses row y2. For (0,0), (4,2),
                // (8,8) that is 0 + 2/8 * 8 = 2. Both halves fill row y2, and the overlap is
                // harmless because the cells are only set to 1.
                FillBottomFlatTriangle(x1, y1, x2, y2, x4, y2);
                FillTopFlatTriangle(x2, y2, x4, y2, x3, y3);
            }
        }

        private static void Swap(ref int a, ref int b)
        {
            var t = a;
            a = b;
            b = t;
        }

        /// <summary>
        /// Sets the cells of row y from column xa to xb (either order), clipped to the bitmap.
        /// </summary>
        private void FillSpan(int y, double xa, double xb)
        {
            if (y < 0 || y >= height)
                return;
            // Spans are rounded to whole cells, and both ends are inclusive, so a span from 2.4 to
            // 5.6 covers cells 2 to 6.
            var from = (int)System.Math.Round(System.Math.Min(xa, xb));
            var to = (int)System.Math.Round(System.Math.Max(xa, xb));
            from = System.Math.Max(from, 0);
            to = System.Math.Min(to, width - 1);
            // A span lying wholly left or right of the bitmap ends with to < from, and nothing is
            // written.
            if (to >= from)
                System.Array.Copy(arrayOfOnes, 0, bits, y * width + from, to - from + 1);
        }

        #endregion Methods

        #region Fields (1)

        private readonly byte[] arrayOfOnes;

        #endregion Fields

        #region Methods (2)

        // Private Methods (2)

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillBottomFlatTriangle(int x1, int y1, int x2, int y2, int x3, int y3)
        {
            // Apex (x1, y1) above the flat edge on row y2 = y3.
            if (y2 == y1)
            {
                FillSpan(y1, System.Math.Min(x1, System.Math.Min(x2, x3)), System.Math.Max(x1, System.Math.Max(x2, x3)));
                return;
            }
            // These are x steps per row along the two edges from the apex. Since y2 = y3 > y1
            // here, neither divisor is zero.
            var slope1 = (double)(x2 - x1) / (y2 - y1);
            var slope2 = (double)(x3 - x1) / (y3 - y1);
            for (var y = y1; y <= y2; y++)
                FillSpan(y, x1 + slope1 * (y - y1), x1 + slope2 * (y - y1));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillTopFlatTriangle(int x1, int y1, int x2, int y2, int x3, int y3)
        {
            // Flat edge on row y1 = y2 above the apex (x3, y3).
            if (y3 == y1)
            {
                FillSpan(y1, System.Math.Min(x1, System.Math.Min(x2, x3)), System.Math.Max(x1, System.Math.Max(x2, x3)));
                return;
            }
            var slope1 = (double)(x3 - x1) / (y3 - y1);
            var slope2 = (double)(x3 - x2) / (y3 - y2);
            // This walks up from the apex row y3 to the flat row y1. Here y3 > y1 = y2, so both
            // divisors are positive.
            for (var y = y3; y >= y1; y--)
                FillSpan(y, x3 - slope1 * (y3 - y), x3 - slope2 * (y3 - y));
        }
        #endregion Methods
    }
}
