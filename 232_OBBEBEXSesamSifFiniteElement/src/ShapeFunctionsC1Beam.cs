using System;
using System.Diagnostics.CodeAnalysis;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Shape functions for a C1 two-node beam element
    /// [-1, 1] based on Hermite polynomials
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ShapeFunctionsC1Beam
    {
        // Reference: http://www.code-aster.org/V2/doc/v13/en/man_r/r3/r3.05.06.pdf
        // Comment: For both nodes, the transverse translation shape function is
        //          taken to be the MAXIMUM shape function and the rotation shape
        //          function the MINIMUM shape function.

        // Transverse translation shape function
        public static double N1xxP2(double xi)
        {
            // The Hermite functions below work on xi in [-1, 1].
            return Math.Pow(xi, 2);
        }

        // Rotation shape function
        public static double N1N2xx(double xi)
        {
            // Zero at xi = 0 and at xi = 1/3.
            return xi * (3 * xi - 1);
        }

        // Linear shape functions. These are only used to compute the vaule
        // of the x position for the beam element.
        // Reference: http://www.code-aster.org/V2/doc/v13/en/man_r/r3/r3.05.06.pdf
        public static double Na1(double xi)
        {
            // Na1 and Na2 sum to 1 for any xi.
            return (1 - xi) / 2;
        }

        public static double Na2(double xi)
        {
            return (1 + xi) / 2;
        }

        // Transverse translation strain functions
        public static double Nb1(double xi)
        {
            // Equals 1 at xi = -1 and 0 at xi = 1. BNb1 is its derivative with respect to xi.
            return 0.25 * Math.Pow(1 - xi, 2) * (2 + xi);
        }

        public static double BNb1(double xi)
        {
            // B is the differentiation operator
            return 3d / 4 * (Math.Pow(xi, 2) - 1);
        }

        public static double Nb2(double xi)
        {
            return 0.25 * Math.Pow(1 + xi, 2) * (2 - xi);
        }

        public static double BNb2(double xi)
        {
            // B is the differentiation operator
            return 3d / 4 * (1 - Math.Pow(xi, 2));
        }

        // Rotation shape function
        public static double Nr1(double xi)
        {
            // Rotation functions are 0 at both ends, and their derivatives there are ±1/2.
            return 0.125 * Math.Pow(1 - xi, 2) * (1 + xi);
        }

        public static double Nr2(double xi)
        {
            return 0.125 * Math.Pow(1 + xi, 2) * (xi - 1);
        }

        public static double BNr1(double xi)
        {
            // B is the differentiation operator
            return 0.125 * (3 * Math.Pow(xi, 2) - 2 * xi - 1);
        }

        public static double BNr2(double xi)
        {
            // B is the differentiation operator
            return 0.125 * (3 * Math.Pow(xi, 2) + 2 * xi - 1);
        }

    }

}
