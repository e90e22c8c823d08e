/*
 * Tolerance-based comparisons for floating point values, all using one fixed absolute epsilon of
 * 1e-10.
 */
using System;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    /// <summary>
    /// Helper class for working with floating point numbers.
    /// </summary>
    public class FloatingPointUtils
    {
        public const double DefaultComparisonEpsilon = 1e-10;

        public static bool IsZero(double number)
        {
            return Math.Abs(number) < DefaultComparisonEpsilon;
        }

        public static bool Equals(double firstNumber, double secondNumber)
        {
            // The tolerance is absolute, not relative: 1e20 and 1e20 + 1e5 compare unequal, while
            // 1e-12 and 2e-12 compare equal.
            return Math.Abs(firstNumber - secondNumber) < DefaultComparisonEpsilon;
        }

        public static bool Equals(float firstNumber, float secondNumber)
        {
            // The float difference is widened to double for the comparison, so the same 1e-10
            // tolerance applies.
            return Math.Abs(firstNumber - secondNumber) < DefaultComparisonEpsilon;
        }
    }
}
