/*
 * A heeling-force result that also carries the projected-area data: areas above and below the
 * waterline, the centroid of the area above, and an optional raster with its pixel-to-input
 * transform. These mirror fields of ProjectedAreaIntegratorResults, but no centroid below the
 * waterline is kept.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using OBBEBEX.One.Geometry;

    public class ProjectedAreaWindHeelingMomentResult : HeelingForceResult
    {
        #region Fields (5)

        /// <summary>
        /// This class does not check or derive values. Nothing here ties ProjectedAreaAbove or
        /// ProjectedAreaBelow to the inherited moment and arm, so whoever fills the result must
        /// keep them consistent.
        /// </summary>
        private double projectedAreaAbove;
        private double projectedAreaBelow;
        private Point3D centerOfAreaAbove;
        /// <summary>
        /// Holding a bitmap here keeps it alive. A bitmap taken from integrator results is one that
        /// was not returned to the pool.
        /// </summary>
        private Bitmap bitmap;
        private Matrix3D bitmapToInputTransform;

        #endregion Fields

        #region ctor(s)

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProjectedAreaWindHeelingMomentResult()
        {
        }

        #endregion ctor(s)

        public double ProjectedAreaAbove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.projectedAreaAbove;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.projectedAreaAbove = value;
        }

        public double ProjectedAreaBelow
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.projectedAreaBelow;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.projectedAreaBelow = value;
        }

        public Point3D CenterOfAreaAbove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.centerOfAreaAbove;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.centerOfAreaAbove = value;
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
