namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using SifApi.Core;

    /// <summary>
    /// Provides a virtual two dimensional rectangle
    /// </summary>
    public class Quad : IBound
    {
        /// <summary>
        /// Fine tuning of geometrical searching
        /// </summary>
        private const double Eps = 0.000001D;

        /// <summary>
        /// Initializes a new instance of the <see cref="Quad"/> class.
        /// </summary>
        /// <param name="nodeNumber">The node number.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="xDim">The XDim.</param>
        /// <param name="yDim">The YDim.</param>
        public Quad(int nodeNumber, double x, double y, double xDim, double yDim)
        {
            // Z is fixed at 0, so Quad works only in the XY plane.
            this.Centre = PointFactory.Create(nodeNumber, x, y, 0.0D);
            this.XDimHalf = xDim / 2.0D;
            this.YDimHalf = yDim / 2.0D;
            // ZDimHalf is always 0 and no Quad check reads z.
            this.ZDimHalf = 0.0D;
        }

        /// <summary>
        /// Gets XDim/2
        /// </summary>
        public double XDimHalf { get; }

        /// <summary>
        /// Gets YDim/2
        /// </summary>
        public double YDimHalf { get; }

        /// <summary>
        /// Gets ZDim/2
        /// </summary>
        public double ZDimHalf { get; }

        /// <summary>
        /// Gets the centre.
        /// </summary>
        public IPoint Centre { get; }

        /// <summary>
        /// Detects collision
        /// </summary>
        /// <param name="other">another Node</param>
        /// <returns>True if collision</returns>
        public bool Intersects(IBound other)
        {
            double w;
            double h;
            double z;
            this.ComputeWandH(other, out w, out h, out z);
            // As in Oct, rectangles that only touch on an edge do not count as intersecting.
            return w < 0.0D && h < 0.0D;
        }

        /// <summary>
        /// Containment check
        /// </summary>
        /// <param name="other">another Quad</param>
        /// <returns>True if fully contained</returns>
        public bool Contains(IBound other)
        {
            double w;
            double h;
            double z;
            this.ComputeWandH(other, out w, out h, out z);

            if (w < 0.0D && h < 0.0D)
            {
                // The tolerance is relative to half the overlap on each axis, as in Oct.
                var w2 = Math.Abs(w) / 2.0D;
                var h2 = Math.Abs(h) / 2.0D;

                var wEps = w2 * Eps;
                var hEps = h2 * Eps;

                // balance this
                if (w2 <= this.XDimHalf + wEps &&
                    h2 <= this.YDimHalf + hEps)
                {
                    // is enclosed?
                    if (w2 + wEps >= other.XDimHalf &&
                        h2 + hEps >= other.YDimHalf)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compute WandH
        /// </summary>
        /// <param name="other">Another Node</param>
        /// <param name="w">Width</param>
        /// <param name="h">Height</param>
        /// <param name="z">Depth</param>
        public void ComputeWandH(IBound other, out double w, out double h, out double z)
        {
            w = Math.Abs(other.Centre.X - this.Centre.X) - this.XDimHalf - other.XDimHalf;
            h = Math.Abs(other.Centre.Y - this.Centre.Y) - this.YDimHalf - other.YDimHalf;
            // z is always 0 for rectangles, so Intersects and Contains ignore it.
            z = 0.0;
        }
    }
}
