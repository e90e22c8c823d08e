namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using SifApi.Core;

    /// <summary>
    /// Provides a virtual three dimensional box
    /// </summary>
    public class Oct : IBound
    {
        /// <summary>
        /// Fine tuning of geometrical searching
        /// </summary>
        private const double Eps = 0.000001D;

        /// <summary>
        /// Initializes a new instance of the <see cref="Oct"/> class.
        /// </summary>
        /// <param name="nodeNumber">The node number.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        /// <param name="xDim">The XDim.</param>
        /// <param name="yDim">The YDim.</param>
        /// <param name="zDim">the ZDim</param>
        public Oct(int nodeNumber, double x, double y, double z, double xDim, double yDim, double zDim)
        {
            // The node number becomes the Id of the centre point, and OctTreeNode takes that Id as
            // its node number.
            this.Centre = PointFactory.Create(nodeNumber, x, y, z);
            // Only half-extents are stored, so a 2 x 4 x 6 box keeps 1, 2 and 3.
            this.XDimHalf = xDim / 2.0D;
            this.YDimHalf = yDim / 2.0D;
            this.ZDimHalf = zDim / 2.0D;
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
        /// <param name="other">another Oct</param>
        /// <returns>True if collision</returns>
        public bool Intersects(IBound other)
        {
            double w;
            double h;
            double z;
            this.ComputeWandH(other, out w, out h, out z);
            // The overlap is strict: boxes that only touch on a face give a gap of 0 and do not
            // count as intersecting.
            return w < 0.0D && h < 0.0D && z < 0.0D;
        }

        /// <summary>
        /// Containment check
        /// </summary>
        /// <param name="other">another Oct</param>
        /// <returns>True if fully contained</returns>
        public bool Contains(IBound other)
        {
            double w;
            double h;
            double z;
            this.ComputeWandH(other, out w, out h, out z);

            if (w < 0.0D && h < 0.0D && z < 0.0D)
            {
                // For overlapping boxes, |w|/2 is half the overlap width on that axis; the
                // tolerance Eps is relative to that overlap, not absolute.
                var w2 = Math.Abs(w) / 2.0D;
                var h2 = Math.Abs(h) / 2.0D;
                var z2 = Math.Abs(z) / 2.0D;

                var wEps = w2 * Eps;
                var hEps = h2 * Eps;
                var zEps = z2 * Eps;

                // balance this
                if (w2 <= this.XDimHalf + wEps &&
                    h2 <= this.YDimHalf + hEps &&
                    z2 <= this.ZDimHalf + zEps)
                {
                    // is enclosed?
                    if (w2 + wEps >= other.XDimHalf &&
                        h2 + hEps >= other.YDimHalf &&
                        z2 + zEps >= other.ZDimHalf)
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
        /// <param name="other">Another Oct</param>
        /// <param name="w">Width</param>
        /// <param name="h">Height</param>
        /// <param name="z">Depth</param>
        public void ComputeWandH(IBound other, out double w, out double h, out double z)
        {
            // A negative result means the projections overlap on that axis, and its magnitude is
            // the sum of half-extents minus the centre distance. Example: centres 0 and 1 with
            // halves 2 and 1 gives 1 - 2 - 1 = -2.
            w = Math.Abs(other.Centre.X - this.Centre.X) - this.XDimHalf - other.XDimHalf;
            h = Math.Abs(other.Centre.Y - this.Centre.Y) - this.YDimHalf - other.YDimHalf;
            z = Math.Abs(other.Centre.Z - this.Centre.Z) - this.ZDimHalf - other.ZDimHalf;
        }
    }
}
