/*
 * Output of one projected-area integration. It holds the areas and centroids above and below the
 * waterline, plus an optional raster with a transform that maps its pixels back to input
 * coordinates. The integrator fills it, and the class has no behaviour of its own.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using OBBEBEX.One.Geometry;

    public class ProjectedAreaIntegratorResults
    {
        #region Fields (6)

        /// <summary>
        /// This is a count of covered cells times the cell area dy * dz, and it stays 0 when the
        /// projection is empty.
        /// </summary>
        private double areaAbove;
        private double areaBelow;
        /// <summary>
        /// Integrate sets this to Point3D.Undefined when no cell above the waterline is covered, so
        /// callers should check for that value before using it.
        /// </summary>
        private Point3D centerOfAreaAbove;
        private Point3D centerOfAreaBelow;
        /// <summary>
        /// This is set only when IncludeBitmapInResults is on. The bitmap then no longer returns to
        /// the integrator's pool, and the holder may keep it.
        /// </summary>
        private Bitmap bitmap;
        /// <summary>
        /// This maps bitmap cell coordinates (column, row, depth) to the input frame. It is set
        /// together with Bitmap and is otherwise left at its default.
        /// </summary>
        private Matrix3D bitmapToInputTransform;

        #endregion Fields

        #region ctor(s)

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProjectedAreaIntegratorResults()
        {
        }
        #endregion ctor(s)

        public double AreaAbove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.areaAbove;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.areaAbove = value;
        }

        public double AreaBelow
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.areaBelow;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.areaBelow = value;
        }

        public Point3D CenterOfAreaAbove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.centerOfAreaAbove;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.centerOfAreaAbove = value;
        }

        public Point3D CenterOfAreaBelow
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.centerOfAreaBelow;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.centerOfAreaBelow = value;
        }

        public Bitmap Bitmap
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.bitmap;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.bitmap = value;
        }

        public Matrix3D BitmapToInputTransform
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.bitmapToInputTransform;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.bitmapToInputTransform = value;
        }
    }
}
