/*
 * Tolerance comparisons for doubles: absolute difference, relative difference, and nearness to
 * zero, each a strict less-than against eps (default 1e-6).
 */
using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public static class DoubleExtensions
    {
        public static bool IsClose(this double realValue, double expectedValue, double eps = 1e-06)
        {
            return Math.Abs(realValue - expectedValue) < eps;
        }

        public static bool IsRelativelyClose(this double realValue, double expectedValue, double eps = 1E-06)
        {
            // Both being zero would give 0/0 = NaN and fail; a nonzero value against expected 0
            // divides to infinity and returns false.
            if (expectedValue.Equals(realValue) && expectedValue.Equals(0.0))
                return true;
            return Math.Abs((realValue - expectedValue) / expectedValue) < eps;
        }

        public static bool IsZero(this double value, double eps = 1e-06)
        {
            return Math.Abs(value) < eps;
        }
    }
}
