using System.Collections.Concurrent;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using System;

    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;

    /// <summary>
    /// Pooled bitmaps let repeated Integrate calls reuse buffers; ConcurrentBag permits calls from
    /// several threads.
    /// </summary>
    public abstract class ProjectedAreaIntegratorBase : IProjectedAreaIntegrator
    {
        /// <summary>
        /// Readonly, so it stays fixed for every bitmap this integrator uses.
        /// </summary>
        private readonly int resolution;
        private readonly ConcurrentBag<Bitmap> bitmapPool = new ConcurrentBag<Bitmap>();
        private bool quadraticPixels;
        private bool includeBitmapInResults;

        /// <summary>
        /// Subclasses hand each mesh to the action together with the transform that mesh needs.
        /// </summary>
        protected abstract void TraverseMeshes(Action<TriangularMesh3D, Matrix3D> action);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected ProjectedAreaIntegratorBase(int resolution)
        {
            this.resolution = resolution;
        }

        public bool QuadraticPixels
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.quadraticPixels;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.quadraticPixels = value;
        }

        public bool IncludeBitmapInResults
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.includeBitmapInResults;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.includeBitmapInResults = value;
        }

        /// <summary>
        /// Projects all meshes from TraverseMeshes with projectionTransform and returns the areas
        /// above and below together with their centres.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProjectedAreaIntegratorResults Integrate(Matrix3D projectionTransform)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DrawTriangles(Bitmap bitmap, TriangularMesh3D mesh, Matrix3D transform)
        {
        }

        /// <summary>
        /// GetBitmap and ReturnBitmap take bitmaps from and give them back to the shared pool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Bitmap GetBitmap()
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReturnBitmap(Bitmap bitmap)
        {
        }
    }
}
