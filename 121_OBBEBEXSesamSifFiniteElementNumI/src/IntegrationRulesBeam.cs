using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.FiniteElement.NumInt
{
    /// <summary>
    /// Define function with 1 parameter.
    /// </summary>
    /// <param name="x">Definition X coordinate.</param>
    /// <returns>Function value for (x) point.</returns>
    public delegate double Function1D(double x);
    /// <summary>
    /// Define function with 2 parameters.
    /// </summary>
    /// <param name="x">Definition X coordinate.</param>
    /// <param name="y">Definition Y coordinate.</param>
    /// <returns>Function value for (x, y) point.</returns>
    public delegate double Function2D(double x, double y);


    /// <summary>
    /// Integrates functions using (weight, abscissa) lists on [-1, 1], such as the lists from
    /// GaussQuadrature.
    /// </summary>
    public static class IntegrationRulesBeam
    {
        /// <summary>
        /// Perform numerical integration for given Gauss rule for:
        ///     GaussQuadrature.Gauss01Point(),
        ///     GaussQuadrature.Gauss02Point(), 
        ///     GaussQuadrature.Gauss03Point(),
        ///     GaussQuadrature.Gauss04Point().
        /// </summary>
        /// <param name="f">Function data hosing a single method Function(double x) returning double.</param>
        /// <param name="r">List of [wX_i, x_i] for Gauss quadrature.</param>
        /// <returns>Numerically evaluated integral of a function over a given integration rule and interval.</returns>
        /// <remarks>
        /// An example of use:
        ///   public static double Inta(double x)
        ///   {
        ///       return (4.0 * x * x) + (3.0 * x) + 2.0; // This a function to be integrated
        ///   }
        ///   var point3 = GaussQuadrature.Gauss03Point();
        ///   Console.WriteLine(IntegrationRulesBeam.Gauss1D(Inta, point3)); 
        /// </remarks>
        public static double Gauss1D(Function1D f, List<KeyValuePair<double, double>> r)
        {
            // Works directly on the reference interval [-1, 1] with no mapping, so the result is
            // the plain weighted sum.
            double result = 0.0;
            foreach (KeyValuePair<double, double> pair in r)
            {
                result = result + (pair.Key * f(pair.Value));
            }
            return result;
        }

        /// <summary>
        /// Same mapping as TryCompute.Compute: t = p * x + q, with the final result multiplied by
        /// the Jacobian p = (b - a) / 2.
        /// </summary>
        public static double Gauss1D(double a, double b, Function1D f, List<KeyValuePair<double, double>> r)
        {
            double result = 0.0;
            double p = (b - a) / 2.0;
            double q = (b + a) / 2.0;
            foreach(KeyValuePair<double, double> pair in r) { 
                result = result + (pair.Key * f(p * pair.Value + q));
            }
            return (result * p);
        }

        /// <summary>
        /// Multiplies f1 and f2 at each point. The rule must integrate the degree of the product
        /// exactly, not the degree of each function.
        /// </summary>
        public static double Gauss1D2f(double a, double b, Function1D f1, Function1D f2, List<KeyValuePair<double, double>> r)
        {   // 2 functions in one portion of the iteration, no regions.
            double result = 0.0;
            double p = (b - a) / 2.0;
            double q = (b + a) / 2.0;
            foreach (KeyValuePair<double, double> pair in r) {
                result = result + (pair.Key * f1(p * pair.Value + q) * f2(p * pair.Value + q));
            }
            return (result * p);
        }

        /// <summary>
        /// Tensor-product rule over the rectangle [ax, bx] x [ay, by]. The point count is rx.Count
        /// * ry.Count, and the Jacobian is px * qy; for the unit square this is 0.25.
        /// </summary>
        public static double Gauss2D(double ax, double bx, double ay, double by,
                                     Function2D f, List<KeyValuePair<double, double>> rx, List<KeyValuePair<double, double>> ry)
        {
            double result = 0.0;
            double qy = (by - ay) / 2.0;
            double ty = (by + ay) / 2.0;
            double px = (bx - ax) / 2.0;
            double qx = (bx + ax) / 2.0;
            foreach (KeyValuePair<double, double> pairY in ry)
                foreach (KeyValuePair<double, double> pairX in rx)
                    result = result + (pairY.Key * pairX.Key * f(px * pairX.Value + qx, qy * pairY.Value + ty));
            // Here qy is the half-width in y, while qx is the midpoint in x; the names do not
            // follow the same pattern in both directions.
            return (result * px * qy);
        }

        /// <summary>
        /// Both functions are evaluated at the same mapped point, and their product is then
        /// weighted by the two weights.
        /// </summary>
        public static double Gauss2D2f(double ax, double bx, double ay, double by,
                                       Function2D f1, Function2D f2, List<KeyValuePair<double, double>> rx, List<KeyValuePair<double, double>> ry)
        {   // 2 functions in one portion of the iteration, no regions.
            double result = 0.0;
            double qy = (by - ay) / 2.0;
            double ty = (by + ay) / 2.0;
            double px = (bx - ax) / 2.0;
            double qx = (bx + ax) / 2.0;
            foreach (KeyValuePair<double, double> pairY in ry)
                foreach (KeyValuePair<double, double> pairX in rx)
                    result = result + (pairY.Key * pairX.Key * f1(px * pairX.Value + qx, qy * pairY.Value + ty) * f2(px * pairX.Value + qx, qy * pairY.Value + ty));
            return (result * px * qy);
        }
    }
}
