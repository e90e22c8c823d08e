using System;
using Weldetec.Framework;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Brent's method to root-finding.
    /// </summary>
    public class BrentRootFindingMethod : IRootFinder
    {
        private const int ITMAX = 100;      // Maximum allowed number of iterations.
        /// <summary>
        /// Relative precision used in the stopping test; it is set well above double epsilon.
        /// </summary>
        private const double EPS = 0.00000003; // Machine floating-point precision.
        public double NumIterations;

        /// <summary>
        /// Implements the root-finding.
        /// </summary>
        /// <param name="f">the function for which the root has to be found.</param>
        /// <param name="x1">first boundary location at which to start.</param>
        /// <param name="x2">second boundary for the root-finding.</param>
        /// <param name="tol">tolerance.</param>
        /// <returns>The root.</returns>
        public double FindRoot(Func<double, double> f, double x1, double x2, double tol)
        {
            // the following is the Brent method.
            int iter;
            double a, b, c, fa, fb, fc, tol1;
            double e = 0.0;
            double p, q, r, s;
            double min1, min2;
            double xm;

            a = x1;
            b = x2;
            fa = f(a);
            fb = f(b);
            // A root must lie between x1 and x2; f must have opposite signs or be zero at one end.
            if ((fa > 0.0 && fb > 0.0) || (fa < 0.0 && fb < 0.0))
            {
                ErrorHandler.Error("BrentRootFinderMethod.FindRoot: Root must be bracketed");
            }
            c = b;
            fc = fb;
            var d1 = 0.0;

            for (iter = 0; iter < ITMAX; iter++)
            {
                // Keeps the invariant that b and c bracket the root. If they have the same sign, c
                // is reset to a, and the step sizes are reset to the full interval.
                if ((fb > 0.0 && fc > 0.0) || (fb < 0.0 && fc < 0.0))
                {
                    // Rename a, b, c and adjust bounding 
                    // interval d
                    c = a;
                    fc = fa;
                    d1 = e = b - a;
                }
                // Swaps so that b is always the best estimate, the one with the smaller |f|.
                if (Math.Abs(fc) < Math.Abs(fb))
                {
                    a = b;
                    b = c;
                    c = a;
                    fa = fb;
                    fb = fc;
                    fc = fa;
                }

                // Convergence check
                tol1 = 2.0 * EPS * Math.Abs(b) + 0.5 * tol;
                xm = 0.5 * (c - b);
                if (Math.Abs(xm) <= tol1 || fb == 0.0)
                {
                    NumIterations = iter;
                    return b;
                }

                // Interpolation is tried only when the previous step was big enough and |f| is
                // falling.
                if (Math.Abs(d1) >= tol1 && Math.Abs(fa) > Math.Abs(fb))
                {
                    // Attempt inverse quadratic interpolation
                    s = fb / fa;
                    // With only two distinct points, inverse quadratic interpolation reduces to
                    // the secant step.
                    if (a == c)
                    {
                        p = 2.0 * xm * s;
                        q = 1.0 - s;
                    }
                    else
                    {
                        q = fa / fc;
                        r = fb / fc;
                        p = s * (2.0 * xm * q * (q - r) - (b - a) * (r - 1.0));
                        q = (q - 1.0) * (r - 1.0) * (s - 1.0);
                    }

                    // Check if the quadratic interpolation is going outside a;
                    // If so, discard it in favor of the rell bisection.
                    if (p > 0.0)
                        q = -q;
                    p = Math.Abs(p);
                    // The step is accepted only if it lands inside the bracket and is less than
                    // half the step before last. Otherwise the method falls back to bisection,
                    // which makes convergence certain.
                    min1 = 3.0 * xm * q - Math.Abs(tol1 * q);
                    min2 = Math.Abs(d1 * q);
                    if (2.0 * p < ((min1 < min2) ? min1 : min2))
                    {
                        d1 = e; // Accept interpolation.
                        e = p / q;
                    }
                    else
                    {
                        e = xm;   // Interpolation was outside bounds; use bisection.
                        d1 = e;  // Rename e,d
                    }
                }
                else
                {
                    // Bounds are decreasing too slowly, use bisection.
                    e = xm;
                    d1 = e;
                }

                a = b;
                fa = fb; // Move the last guess to a.
                // The step is always at least tol1, so nearly equal iterates never stall the
                // search.
                if (Math.Abs(e) > tol1)
                { // Evaluate the new root-finding functio
                    b += e;
                }
                else
                {
                    b += Math.Abs(tol1) * Math.Sign(xm);
                }
                fb = f(b);
            }

            NumIterations = iter;
            ErrorHandler.Error("BrentRootFinderMethod.FindRoot: Maximum number of iterations exceeded");
            // Reached only if ErrorHandler.Error returns.
            return 0.0;
        }
    }
}
