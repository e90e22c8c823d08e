/*
 * A point with an id and three coordinates, made directly or through PointFactory and read through
 * IPoint.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public class Point : IPoint
    {
        readonly double[] _thePoint;
        public Point(int id, double[] xyz)
        {
            Id = id;
            // Copies only the first three entries into a new array: extra entries are ignored and
            // a shorter array throws IndexOutOfRangeException.
            _thePoint = new[] { xyz[0], xyz[1], xyz[2] };
        }

        public Point(int id, double x, double y, double z=0.0)
        {
            Id = id;
            _thePoint = new[] { x, y, z };
        }

        public Point(double x, double y, double z=0)
        {
            // Points made without an id get -1.
            Id = -1;
            _thePoint = new[] { x, y, z };
        }

        public int Id { get; }
        public double X => _thePoint[0];
        public double Y => _thePoint[1];
        public double Z => _thePoint[2];
        /// <summary>
        /// Returns the stored array itself, so writing into it changes X, Y and Z.
        /// </summary>
        public double[] Xyz => _thePoint;
    }

    public static class PointFactory
    {
        public static IPoint Create(double x, double y, double z=0)
        {
            return new Point(x, y, z);
        }

        public static IPoint Create(int id, double x, double y, double z = 0)
        {
            return new Point(id, x, y, z);
        }

        public static IPoint Create(int id, double[] xyz)
        {
            return new Point(id, xyz);
        }
    }
}
