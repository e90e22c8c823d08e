using OBBEBEX.One.Geometry;
using Point = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Point;
using Rectangle = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Rectangle;
using Vector = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Vector;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// A 2D (not strictly!) triangle class.
    /// </summary>
    public class Triangle
    {
        private readonly Vector[] vectors;

        private readonly Point a;
        private readonly Point b;
        private readonly Point c;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="a">Point A</param>
        /// <param name="b">Point B</param>
        /// <param name="c">Point C</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Triangle(Point a, Point b, Point c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            // The vector copies are built once here; A, B, C and Vectors always describe the same
            // corners.
            vectors = new[] { new Vector(a.X, a.Y, a.Z), new Vector(b.X, b.Y, b.Z), new Vector(c.X, c.Y, c.Z) };
        }

        /// <summary>
        /// Point A.
        /// </summary>
        public Point A { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => a; }
        /// <summary>
        /// Point B.
        /// </summary>
        public Point B { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => b; }
        /// <summary>
        /// Point C.
        /// </summary>
        public Point C { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => c; }

        /// <summary>
        /// All vectors of the <see cref="Triangle"/>.
        /// </summary>
        public Vector[] Vectors { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => vectors; }

        /// <summary>
        /// Gets twice the signed area of the triangle.
        /// </summary>
        /// <returns>Twice the signed area.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double GetArea()
        {
            // Positive when A, B, C run counter-clockwise, e.g. (0,0), (1,0), (0,1) gives 1.
            double area = 0.0;
            area += a.X * (b.Y - c.Y);
            area += b.X * (c.Y - a.Y);
            return area + c.X * (a.Y - b.Y);
        }
    }
}
