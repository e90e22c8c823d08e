namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    /// <summary>
    /// Byte grid used to rasterise projected triangles, with one byte per cell.
    /// </summary>
    public class Bitmap
    {
        #region Fields (3)

        /// <summary>
        /// Backing storage, exposed directly through Bits, so writes through it bypass the indexer.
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
        /// Cell access by column x and row y.
        /// </summary>
        public byte this[int x, int y]
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => 0;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetAll(byte value)
        {
        }

        /// <summary>
        /// Takes the three corners in pixel coordinates in any order; the private flat-bottom and
        /// flat-top helpers handle the two halves of a triangle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FillTriangle(int x1, int y1, int x2, int y2, int x3, int y3)
        {
        }

        #endregion Methods

        #region Fields (1)

        /// <summary>
        /// Readonly buffer of ones.
        /// </summary>
        private readonly byte[] arrayOfOnes;

        #endregion Fields

        #region Methods (2)

        // Private Methods (2)

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillBottomFlatTriangle(int x1, int y1, int x2, int y2, int x3, int y3)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillTopFlatTriangle(int x1, int y1, int x2, int y2, int x3, int y3)
        {
        }
        #endregion Methods
    }
}
