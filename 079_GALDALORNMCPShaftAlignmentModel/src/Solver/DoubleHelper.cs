using System;

namespace GALDALOR.NMCP.ShaftAlignment.Solver
{
    /// <summary>
    /// Compares doubles within an absolute tolerance of 1e-6, also as an extension method.
    /// </summary>
    public static class DoubleHelper
    {
        private const double Epsilon = 1e-6;

        public static bool AreEqual(this double x, double y)
        {
            return Math.Abs(x - y) < Epsilon;
        }
    }
}
