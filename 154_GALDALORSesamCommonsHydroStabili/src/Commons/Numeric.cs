using System;

namespace GALDALOR.Sesam.Commons.Hydro.Commons
{
    /// <summary>
    /// Roots of a function of one variable.
    /// </summary>
    public static class Numeric
    {
        /// <summary>
        /// The first root of the function from the lower to the upper bound: the first change of sign found in a hundred steps,
        /// narrowed by halving; NaN if the function never changes sign (points where it is NaN are passed over).
        /// </summary>
        public static double FindRoot(Func<double, double> function, double lower, double upper)
        {
            var step = (upper - lower) / 100;
            double a = lower, fa = function(a);
            for (var i = 1; i <= 100; i++)
            {
                double b = lower + i * step, fb = function(b);
                if (fa == 0)
                    return a;
                if (fa * fb <= 0)
                {
                    for (var j = 0; j < 60 && fb != 0; j++)
                    {
                        double m = (a + b) / 2, fm = function(m);
                        if (fa * fm <= 0) { b = m; fb = fm; } else { a = m; fa = fm; }
                    }

                    return fb == 0 ? b : (a + b) / 2;
                }

                a = b;
                fa = fb;
            }

            return double.NaN;
        }
    }
}
