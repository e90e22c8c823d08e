using System;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules
{
    /// <summary>
    /// Tolerance and range tests on plain values, as the curves use them.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// True when the size of the value is below the tolerance (or equal to it, with orEqual).
        /// </summary>
        public static bool IsLessThanTolerance(this double value, double tolerance, bool orEqual)
        {
            return orEqual ? Math.Abs(value) <= tolerance : Math.Abs(value) < tolerance;
        }

        /// <summary>
        /// True when the value lies between the two bounds, bounds included, in either order.
        /// </summary>
        public static bool IsBetween(this double value, double bound1, double bound2)
        {
            return value >= Math.Min(bound1, bound2) && value <= Math.Max(bound1, bound2);
        }

        /// <summary>
        /// A length in metres, the unit the rules input gives lengths in (the value as it is).
        /// </summary>
        public static double InMeter(this double value) => value;

        /// <summary>
        /// An angle given in radians, in the degrees the rules input gives angles in.
        /// </summary>
        public static double InRadians(this double value) => value * 180 / Math.PI;
    }
}
