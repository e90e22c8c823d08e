/*
 * Tolerance comparisons for doubles: two values are close, or a value is zero, when the absolute
 * difference or magnitude is at most a tolerance, which defaults to a shared value.
 */
using System;

namespace GALDALOR.Commons
{
    public static class DoubleHelper
    {
        /// <summary>
        /// Public and not readonly, so assigning it changes the result of every overload that uses
        /// the default tolerance.
        /// </summary>
        public static double DefaultTolerance = 1e-06;

        public static Boolean AreClose(Double left, Double right)
        {
            return AreClose(left, right, DefaultTolerance);
        }

        public static bool AreClose(double left, double right, double tolerance)
        {
            return Math.Abs(left - right) <= tolerance;
        }

        public static Boolean IsZero(Double value)
        {
            return IsZero(value, DefaultTolerance);
        }

        public static bool IsZero(double value, double tolerance)
        {
            return Math.Abs(value) <= tolerance;
        }
    }
}
