using System;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.MathUtils
{
    /// <summary>
    /// Simpson's 1/3 rule.
    /// </summary>
    public static class Simpson1_3
    {
        /// <summary>
        /// The integral of the function from a to b over the number of intervals the last argument gives for the span b - a
        /// (rounded up to an even number).
        /// </summary>
        public static double Run(Func<double, double> function, double a, double b, Func<double, int> intervals)
        {
            var n = Math.Max(2, intervals(b - a));
            n += n % 2;
            var h = (b - a) / n;
            var sum = function(a) + function(b);
            for (var i = 1; i < n; i++)
                sum += (i % 2 == 1 ? 4 : 2) * function(a + i * h);
            return sum * h / 3;
        }
    }
}
