using System;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    /// <summary>
    /// Homogeneous point (x, y, z, w) of the NURBS library; a new point is (0, 0, 0, 0).
    /// </summary>
    [Serializable]
    public class Point4D
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public Point4D() { }

        public Point4D(double x, double y, double z, double w)
        {
            SetPoint4D(x, y, z, w);
        }

        public void SetPoint4D(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>Coordinate by index: 0 x, 1 y, 2 z, 3 w.</summary>
        public double Data(int i)
        {
            switch (i)
            {
                case 0: return x;
                case 1: return y;
                case 2: return z;
                case 3: return w;
                default: throw new ArgumentOutOfRangeException(nameof(i));
            }
        }

        /// <summary>Sets a coordinate by index: 0 x, 1 y, 2 z, 3 w.</summary>
        public void SetData(int i, double value)
        {
            switch (i)
            {
                case 0: x = value; break;
                case 1: y = value; break;
                case 2: z = value; break;
                case 3: w = value; break;
                default: throw new ArgumentOutOfRangeException(nameof(i));
            }
        }

        /// <summary>Euclidean length of all four coordinates.</summary>
        public double Norm()
        {
            return Math.Sqrt(x * x + y * y + z * z + w * w);
        }

        /// <summary>The point divided by its weight, with weight 1.</summary>
        public Point4D Project()
        {
            return new Point4D(x / w, y / w, z / w, 1.0);
        }

        public static Point4D operator +(Point4D a, Point4D b) => new Point4D(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);

        public static Point4D operator -(Point4D a, Point4D b) => new Point4D(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);

        public static Point4D operator *(double s, Point4D a) => new Point4D(s * a.x, s * a.y, s * a.z, s * a.w);

        public static Point4D operator *(Point4D a, double s) => s * a;

        public static Point4D operator /(Point4D a, double s) => new Point4D(a.x / s, a.y / s, a.z / s, a.w / s);
    }
}
