using System;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// The bound is inclusive, so a difference exactly equal to eps counts as close.
        /// </summary>
        public static bool IsClose(this double realValue, double expectedValue, double eps = 1e-6)
        {
            var diff = Math.Abs(realValue - expectedValue);

            return diff <= eps;
        }

        public static bool IsRelativelyClose(this double realValue, double expectedValue, double eps = 1e-6)
        {
            var diff = Math.Abs(realValue - expectedValue);
            var expectedAbs = Math.Abs(expectedValue);

            // When expectedValue is zero only an exact match passes, because the allowed
            // difference becomes zero.
            return diff <= eps * expectedAbs;
        }

        public static bool IsZero(this double value, double eps = 1e-6)
        {
            return Math.Abs(value) <= eps;
        }

        /// <summary>
        /// Less than or equal, values within eps of each other counting as equal.
        /// </summary>
        public static bool Le(this double value, double other, double eps = 1e-6)
        {
            return value - other <= eps;
        }

        /// <summary>
        /// Greater than by more than eps.
        /// </summary>
        public static bool Gt(this double value, double other, double eps = 1e-6)
        {
            return value - other > eps;
        }
    }
}
