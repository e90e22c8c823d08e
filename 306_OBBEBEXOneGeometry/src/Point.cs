namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A position in the plane.
    /// </summary>
    public struct Point
    {
        public double x;
        public double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }

        public static Vector operator -(Point a, Point b)
        {
            return new Vector(a.x - b.x, a.y - b.y);
        }

        public static Point operator +(Point p, Vector v)
        {
            return new Point(p.x + v.X, p.y + v.Y);
        }
    }
}
