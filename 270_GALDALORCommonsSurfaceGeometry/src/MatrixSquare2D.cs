/*
 * Stores a 2×2 matrix of doubles, filled from four constructor arguments where m01 is row 0,
 * column 1, and so on.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class MatrixSquare2D
    {
        public readonly double[,] _matrix = new double[2, 2];

        public MatrixSquare2D(double m00, double m01, double m10, double m11)
        {
            _matrix[0, 0] = m00;
            _matrix[0, 1] = m01;
            _matrix[1, 0] = m10;
            _matrix[1, 1] = m11;
        }
    }
}
