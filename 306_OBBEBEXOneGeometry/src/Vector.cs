using System;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A displacement in the plane.
    /// </summary>
    public struct Vector
    {
        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public double LengthSquared { get { return X * X + Y * Y; } }

        public double Length { get { return Math.Sqrt(LengthSquared); } }
    }
}
