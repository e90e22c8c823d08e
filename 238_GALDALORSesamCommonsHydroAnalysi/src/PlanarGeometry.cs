using System;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.Planar
{
    /// <summary>
    /// A vector of the plane helpers (Triangle, Triangle2DHelper): x and y, with a z carried along; OBBEBEX.One.Geometry's
    /// Vector has no z.
    /// </summary>
    public struct Vector : IEquatable<Vector>
    {
        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public Vector Normalized => this * (1 / Length);

        public static Vector operator +(Vector a, Vector b) => new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector operator -(Vector a, Vector b) => new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector operator *(Vector v, double s) => new Vector(v.X * s, v.Y * s, v.Z * s);

        public static bool operator ==(Vector a, Vector b) => a.Equals(b);

        public static bool operator !=(Vector a, Vector b) => !a.Equals(b);

        public bool Equals(Vector other) => X == other.X && Y == other.Y && Z == other.Z;

        public override bool Equals(object obj) => obj is Vector v && Equals(v);

        public override int GetHashCode() => (X, Y, Z).GetHashCode();
    }

    /// <summary>
    /// A corner of a plane triangle, at the tip of a vector.
    /// </summary>
    public struct Point
    {
        public Point(Vector v)
        {
            X = v.X;
            Y = v.Y;
            Z = v.Z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    /// <summary>
    /// A rectangle from the corner P along the sides X and Y (directions) of the lengths XLength and YLength.
    /// </summary>
    public struct Rectangle
    {
        public Vector P { get; set; }
        public Vector X { get; set; }
        public Vector Y { get; set; }
        public double XLength { get; set; }
        public double YLength { get; set; }
    }
}
