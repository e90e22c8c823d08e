/*
 * Measures the area a set of meshes casts onto a plane, split at the waterline z = 0. Integrate
 * makes two passes over the meshes that a subclass supplies through TraverseMeshes. The first
 * finds the projected bounds, and the second rasterises every triangle into a pooled square
 * bitmap. Covered cells are then counted and summed by position to give the areas and centroids
 * above and below the waterline, which are mapped back into input coordinates. Bitmaps are reused
 * through a thread-safe bag unless the caller asks to keep one.
 */
using System.Collections.Concurrent;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using System;

    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;

    public abstract class ProjectedAreaIntegratorBase : IProjectedAreaIntegrator
    {
        private readonly int resolution;
        /// <summary>
        /// This pool is shared by concurrent Integrate calls on one instance. A bitmap taken from
        /// it is cleared before use.
        /// </summary>
        private readonly ConcurrentBag<Bitmap> bitmapPool = new ConcurrentBag<Bitmap>();
        private bool quadraticPixels;
        private bool includeBitmapInResults;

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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProjectedAreaIntegratorResults Integrate(Matrix3D projectionTransform)
        {
            // The projection looks along its x axis: y is the horizontal and z the vertical axis of
            // the picture, and z = 0 is the waterline.
            double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue, minZ = double.MaxValue, maxZ = double.MinValue;
            // The first pass only gathers bounds. If there are no positions, the minima stay at
            // MaxValue and the check below returns empty results.
            TraverseMeshes((mesh, transform) =>
            {
                var toProjection = transform * projectionTransform;
                foreach (var p in mesh.Positions)
                {
                    var q = toProjection.Transform(p);
                    minX = Math.Min(minX, q.X); maxX = Math.Max(maxX, q.X);
                    minY = Math.Min(minY, q.Y); maxY = Math.Max(maxY, q.Y);
                    minZ = Math.Min(minZ, q.Z); maxZ = Math.Max(maxZ, q.Z);
                }
            });

            var results = new ProjectedAreaIntegratorResults { CenterOfAreaAbove = Point3D.Undefined, CenterOfAreaBelow = Point3D.Undefined };
            // A model with no positions, or one that is flat in y or z, returns zero areas and
            // Undefined centres.
            if (!(maxY > minY) || !(maxZ > minZ))
            {
                return results;
            }

            // Square pixels keep the aspect of the picture; otherwise both directions get the full resolution.
            double dy = (maxY - minY) / resolution, dz = (maxZ - minZ) / resolution;
            if (quadraticPixels)
            {
                dy = dz = Math.Max(dy, dz);
            }

            // This matches the counting loop below, which reads each column back as y = minY +
            // (column + 0.5) * dy and each row as z. The matrix scales projected y and z by 1/dy
            // and 1/dz and shifts minY and minZ to pixel 0.
            var projectedToPixel = new Matrix3D(0, 0, 1, 0, 1 / dy, 0, 0, 0, 0, 1 / dz, 0, 0, -minY / dy, -minZ / dz, 0, 1);
            var bitmap = GetBitmap();
            TraverseMeshes((mesh, transform) => DrawTriangles(bitmap, mesh, transform * projectionTransform * projectedToPixel));

            double areaAbove = 0, areaBelow = 0, yAbove = 0, zAbove = 0, yBelow = 0, zBelow = 0;
            for (var row = 0; row < bitmap.Height; row++)
            {
                var z = minZ + (row + 0.5) * dz;
                for (var column = 0; column < bitmap.Width; column++)
                {
                    if (bitmap[column, row] == 0)
                        continue;
                    var y = minY + (column + 0.5) * dy;
                    // The test uses the cell centre, and a centre exactly at z = 0 counts as
                    // below.
                    if (z > 0)
                    {
                        areaAbove++; yAbove += y; zAbove += z;
                    }
                    else
                    {
                        areaBelow++; yBelow += y; zBelow += z;
                    }
                }
            }

            // The centres lie midway through the depth of the model along the projection.
            var projectionToInput = projectionTransform.Inverse();
            // The picture holds no depth, so x is taken as the middle of the projected depth
            // range.
            var x = (minX + maxX) / 2;
            if (areaAbove > 0)
                results.CenterOfAreaAbove = projectionToInput.Transform(new Point3D(x, yAbove / areaAbove, zAbove / areaAbove));
            if (areaBelow > 0)
                results.CenterOfAreaBelow = projectionToInput.Transform(new Point3D(x, yBelow / areaBelow, zBelow / areaBelow));
            // Each covered cell adds dy * dz, giving areas in the squared units of the input.
            results.AreaAbove = areaAbove * dy * dz;
            results.AreaBelow = areaBelow * dy * dz;

            // A returned bitmap is not put back in the pool, so the caller owns it.
            // BitmapToInputTransform first undoes the pixel scaling and then the projection.
            if (includeBitmapInResults)
            {
                results.Bitmap = bitmap;
                results.BitmapToInputTransform = projectedToPixel.Inverse() * projectionToInput;
            }
            else
            {
                ReturnBitmap(bitmap);
            }

            return results;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DrawTriangles(Bitmap bitmap, TriangularMesh3D mesh, Matrix3D transform)
        {
            // Cell i covers [i, i + 1) in pixel coordinates; a corner is taken to the cell whose centre is nearest below it.
            int Cell(double v) => (int)Math.Floor(v - 0.5 + 1e-9);
            for (var i = 0; i < mesh.TriangleCount(); i++)
            {
                mesh.GetTriangle(i, out var p0, out var p1, out var p2);
                var a = transform.Transform(p0);
                var b = transform.Transform(p1);
                var c = transform.Transform(p2);
                // Corners are snapped to whole cells before filling, so triangles narrower than
                // about a cell can still mark one cell or none.
                bitmap.FillTriangle(Cell(a.X), Cell(a.Y), Cell(b.X), Cell(b.Y), Cell(c.X), Cell(c.Y));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Bitmap GetBitmap()
        {
            // The pool may hold bitmaps from earlier calls. All are resolution by resolution, so
            // any of them fits.
            if (!bitmapPool.TryTake(out var bitmap))
                return new Bitmap(resolution, resolution);
            bitmap.Clear();
            return bitmap;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReturnBitmap(Bitmap bitmap)
        {
            bitmapPool.Add(bitmap);
        }
    }
}
