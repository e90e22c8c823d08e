using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt
{
    /// <summary>
    /// Define function for TryCompute class.
    /// </summary>
    /// <remarks>
    /// An example usage of try compute class:
    ///     Example T = new Example();
    ///     double result = TryCompute.Compute(0.0, 1.0,
    ///             new TryCompute.Function(T.Fx),
    ///             GaussQuadrature.Gauss03Point());
    /// </remarks>
    public static class TryCompute
    {
        /// <summary>
        /// Define Gauss integrable function for TryCompute class.
        /// </summary>
        public delegate double Function(double x);
        /// <summary>
        /// Return a gauss integration value of TryCompute::Function based on given list.
        /// </summary>
        /// <param name="a">Integration interval lower limit.</param>
        /// <param name="b">Integration interval upper limit.</param>
        /// <param name="f">Function data hosing a single method Function(double x) returning double.</param>
        /// <param name="r">List of (wX_i, x_i) for Gauss quadrature.</param>
        /// <returns>Numerically evaluated integral of a function over a given integration rule and interval.</returns>
        public static double Compute(
            double a,
            double b,
            TryCompute.Function f,
            List<KeyValuePair<double, double>> r)
        {
            double result = 0.0;
            // Maps x on [-1, 1] onto [a, b] through t = p * x + q; p is the Jacobian, so the sum
            // is multiplied by it once at the end. For example, with a = 0 and b = 1, p and q are
            // both 0.5.
            double p = 0.5 * (b - a);
            double q = 0.5 * (b + a);
            foreach (KeyValuePair<double, double> pair in r)
            {
                result = result + pair.Key * f(p * pair.Value + q);
            }
            // When a > b, p is negative and the result changes sign. With a == b the result is
            // zero.
            return (result * p);
        }
    }
}
