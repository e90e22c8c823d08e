/*
 * Compares doubles by absolute difference: values that differ by strictly less than 1e-6 count as
 * equal.
 */
using System;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public class DoubleHelper
    {
        private const double EPSILON = 1e-6;
        public static bool AreEqual(double x, double y)
        {
            return Math.Abs(x - y) < EPSILON;
        }
    }
}
