using System;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
    public class Utils
    {
        /// <summary>
        /// Computes the area of a convex quadrialteral given the four points.
        /// </summary>
        /// <param name="pA">point A</param>
        /// <param name="pB">point B</param>
        /// <param name="pC">point C</param>
        /// <param name="pD">point D</param>
        /// <returns>The area of the quadrilateral given these four input points</returns>
        public static double AreaOfQuadrilateral(Point3D pA, Point3D pB, Point3D pC, Point3D pD)
        {
            // the area is half the product of the two diagonals and the sine of the angle between them

            // vectors for the two diagonals lines |BD| or |DB| and |AC| or |CA|
            Vector diagonalBD = new Vector(pB, pD);
            // Both diagonals as vectors; their direction does not change the result since the sine
            // of theta and of 180 - theta are equal.
            Vector diagonalAC = new Vector(pC, pA);

            // angle between the two vectors
            double theta = Vector.angleRad(diagonalBD, diagonalAC);

            // For a square of side 2, both diagonals are about 2.83 at 90 degrees, giving 0.5 *
            // 2.83 * 2.83 = 4.
            return 0.5 * diagonalBD.length() * diagonalAC.length() * Math.Sin(theta);
        }
    }
}
