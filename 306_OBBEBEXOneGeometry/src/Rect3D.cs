/*
 * Axis-aligned 3D bounding box kept as a lowest corner plus sizes. Every Union overload comes down
 * to growing a box by one point: a box adds its two extreme corners, and the sequence and index
 * forms fold their points into Empty. Transform bounds a box after a matrix by folding its eight
 * transformed corners the same way.
 */
using System.Collections.Generic;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// Axis aligned box from corner P1 (lowest coordinates) by its sizes. Empty has negative
    /// infinite sizes, so any union with it gives the other operand.
    /// </summary>
    public struct Rect3D
    {
        public static readonly Rect3D Empty = new Rect3D
        {
            X = double.PositiveInfinity, Y = double.PositiveInfinity, Z = double.PositiveInfinity,
            SizeX = double.NegativeInfinity, SizeY = double.NegativeInfinity, SizeZ = double.NegativeInfinity
        };

        /// <summary>
        /// Takes the values as given; nothing orders them or rejects negative sizes.
        /// </summary>
        public Rect3D(double x, double y, double z, double sizeX, double sizeY, double sizeZ) : this()
        {
            X = x; Y = y; Z = z;
            SizeX = sizeX; SizeY = sizeY; SizeZ = sizeZ;
        }

        /// <summary>
        /// The corners may come in any order, because each axis takes the smaller coordinate and
        /// the absolute difference: (2,0,5) and (0,1,3) give corner (0,0,3) and sizes (2,1,2).
        /// </summary>
        public Rect3D(Point3D p1, Point3D p2) : this()
        {
            X = System.Math.Min(p1.x, p2.x);
            Y = System.Math.Min(p1.y, p2.y);
            Z = System.Math.Min(p1.z, p2.z);
            SizeX = System.Math.Abs(p2.x - p1.x);
            SizeY = System.Math.Abs(p2.y - p1.y);
            SizeZ = System.Math.Abs(p2.z - p1.z);
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double SizeX { get; set; }
        public double SizeY { get; set; }
        public double SizeZ { get; set; }

        /// <summary>
        /// Only SizeX is tested, so Empty and any box built with a negative SizeX both count as
        /// empty.
        /// </summary>
        public bool IsEmpty { get { return SizeX < 0; } }

        public Point3D P1 { get { return new Point3D(X, Y, Z); } }
        public Point3D P2 { get { return new Point3D(X + SizeX, Y + SizeY, Z + SizeZ); } }
        public Point3D Center { get { return new Point3D(X + SizeX / 2, Y + SizeY / 2, Z + SizeZ / 2); } }

        public static void Union(ref Rect3D rect, Point3D p)
        {
            // Needed because Empty's far corner is +∞ plus −∞, which is NaN and would make every
            // Max below NaN; the box becomes the single point, with zero sizes.
            if (rect.IsEmpty)
            {
                rect = new Rect3D(p, p);
                return;
            }

            // A box at (0,0,0) with sizes (1,1,1) and the point (3,-1,0.5) give corners (0,-1,0)
            // and (3,1,1), so sizes (3,2,1).
            rect = new Rect3D(
                new Point3D(System.Math.Min(rect.X, p.x), System.Math.Min(rect.Y, p.y), System.Math.Min(rect.Z, p.z)),
                new Point3D(System.Math.Max(rect.X + rect.SizeX, p.x), System.Math.Max(rect.Y + rect.SizeY, p.y), System.Math.Max(rect.Z + rect.SizeZ, p.z)));
        }

        public static void Union(ref Rect3D rect, Rect3D other)
        {
            if (other.IsEmpty)
            {
                return;
            }

            // If rect is empty, the first corner turns it into a point and the second stretches it
            // to other's full size.
            Union(ref rect, other.P1);
            Union(ref rect, other.P2);
        }

        public static Rect3D Union(Rect3D a, Rect3D b)
        {
            Union(ref a, b);
            return a;
        }

        public static Rect3D Union(IEnumerable<Point3D> points)
        {
            Rect3D rect = Empty;
            foreach (Point3D p in points)
            {
                Union(ref rect, p);
            }

            return rect;
        }

        /// <summary>
        /// Bounds of the positions that the indices refer to.
        /// </summary>
        public static Rect3D Union(int[] indices, Point3D[] positions)
        {
            Rect3D rect = Empty;
            // Indices may repeat; an index outside positions throws IndexOutOfRangeException.
            foreach (int i in indices)
            {
                Union(ref rect, positions[i]);
            }

            return rect;
        }

        /// <summary>
        /// Axis aligned bounds of the transformed box, from its eight transformed corners.
        /// </summary>
        public static Rect3D Transform(Rect3D rect, Matrix3D matrix)
        {
            if (rect.IsEmpty)
            {
                return rect;
            }

            Rect3D result = Empty;
            Point3D p1 = rect.P1;
            Point3D p2 = rect.P2;
            for (int i = 0; i < 8; i++)
            {
                // Bits 0, 1 and 2 of i choose P1 or P2 for x, y and z; i = 5, binary 101, gives
                // (P2.x, P1.y, P2.z), and the eight values of i cover every corner.
                Point3D corner = new Point3D((i & 1) == 0 ? p1.x : p2.x, (i & 2) == 0 ? p1.y : p2.y, (i & 4) == 0 ? p1.z : p2.z);
                Union(ref result, matrix.Transform(corner));
            }

            return result;
        }

        public static void Transform(ref Rect3D rect, Matrix3D matrix)
        {
            rect = Transform(rect, matrix);
        }
    }
}
