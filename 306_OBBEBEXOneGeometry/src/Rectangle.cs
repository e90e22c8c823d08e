/*
 * Plane bounding rectangle stored as a corner plus width and height, with the edge properties
 * derived from them. Union grows a rectangle point by point, and the union of two rectangles adds
 * the other's two opposite corners as points.
 */
namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// Axis aligned rectangle in the plane. Empty has negative infinite sizes, so any union
    /// with it gives the other operand.
    /// </summary>
    public struct Rectangle
    {
        public static readonly Rectangle Empty = new Rectangle
        {
            X = double.PositiveInfinity, Y = double.PositiveInfinity,
            Width = double.NegativeInfinity, Height = double.NegativeInfinity
        };

        /// <summary>
        /// Rectangle from its left, top, right and bottom edges.
        /// </summary>
        public Rectangle(double left, double top, double right, double bottom)
            : this()
        {
            // Edges passed in reverse, with right below left, give a negative Width, so the result
            // reads as empty.
            X = left;
            Y = top;
            Width = right - left;
            Height = bottom - top;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }

        public bool IsEmpty { get { return Width < 0; } }

        public static void Union(ref Rectangle rect, Point p)
        {
            // Needed because Empty's right edge is +∞ plus −∞, which is NaN and would spoil the
            // Max below.
            if (rect.IsEmpty)
            {
                rect = new Rectangle { X = p.x, Y = p.y, Width = 0, Height = 0 };
                return;
            }

            // A rectangle with X 0, Y 0, Width 2 and Height 2 and the point (5,-1) give corners
            // (0,-1) and (5,2), so Width 5 and Height 3.
            double x1 = System.Math.Min(rect.X, p.x);
            double y1 = System.Math.Min(rect.Y, p.y);
            double x2 = System.Math.Max(rect.X + rect.Width, p.x);
            double y2 = System.Math.Max(rect.Y + rect.Height, p.y);
            rect = new Rectangle { X = x1, Y = y1, Width = x2 - x1, Height = y2 - y1 };
        }

        public static void Union(ref Rectangle rect, Rectangle other)
        {
            if (other.IsEmpty)
            {
                return;
            }

            Union(ref rect, new Point(other.X, other.Y));
            Union(ref rect, new Point(other.X + other.Width, other.Y + other.Height));
        }

        /// <summary>
        /// a and b are copies, so the caller's rectangles are left as they were.
        /// </summary>
        public static Rectangle Union(Rectangle a, Rectangle b)
        {
            Union(ref a, b);
            return a;
        }
    }
}
