using System;
using Weldetec.Framework;
using Weldetec.MathInterface;
using Weldetec.Mathlib;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// <para>This class allows to minimize a general one dimensional function using the Brent method.</para>
    /// <para>It is used by the conjugate gradient method.</para>
    /// </summary>
    public class BrentFunctionMinimizationMethod : FunctionOptimization, IFunctionMinimization, IFunctionMinimizationWithDifferentiation
    {
        private const int ITMAX = 100; //!< Maximum number of iterations
        /// <summary>
        /// CGOLD is (3 - sqrt 5) / 2, the golden-section fraction of the larger interval.
        /// </summary>
        private const double CGOLD = 0.381966; //!< Golden ratio.
        private const double ZEPS = 1.0e-10; //!< A small number which protects against trying to achieve fractional accuracy for a minimum that happens to be exactly zero.

        /// <summary>
        /// Constructor. Set tolerance to 1e-6.
        /// </summary>
        public BrentFunctionMinimizationMethod() { Tolerance = 1.0e-6; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tolerance">fractional tolerance for convergence</param>
        public BrentFunctionMinimizationMethod(double tolerance) { Tolerance = tolerance; }

        /// <summary>
        /// fractional tolerance for convergence
        /// </summary>
        public double Tolerance
        {
            get;
            set;
        }

        /// <summary>
        /// Find a minimum of the merit function.
        /// </summary>
        /// <param name="f">merit function</param>
        /// <param name="ax">left limit</param>
        /// <param name="cx">right limit</param>
        /// <param name="x0">initial guess</param>
        /// <param name="xmin">location of minimum</param>
        /// <returns>value of the merit function at the minimum</returns>
        public double FindMinimum(Function f, double ax, double cx, double x0, out double xmin)
        {
            int iter;
            double tol = Tolerance;
            double a1 = x0;
            double a, b;
            double d = 0;
            double e = 0;
            double fu, fv, fw, p, q, r, m, tol1, tol2, u, v, w, x, xm;

            // The search interval is ordered a < b whichever order ax and cx arrive in; x0 should
            // lie inside it.
            a = ax < cx ? ax : cx;
            b = ax > cx ? ax : cx;
            x = w = v = a1;

            double fx = f(x);
            fw = fx;
            fv = fx;

            for (iter = 0; iter < BrentFunctionMinimizationMethod.ITMAX; iter++) //begin iteration
            {
                xm = 0.5 * (a + b);
                // The tolerance is relative to |x|, plus ZEPS so that a minimum at x = 0 can still
                // converge.
                tol1 = tol * Math.Abs(x) + BrentFunctionMinimizationMethod.ZEPS;
                tol2 = 2.0 * tol1;

                // test for done here
                if (Math.Abs(x - xm) <= (tol2 - 0.5 * (b - a)))
                {
                    xmin = x;	// satisfactory end point
                    return fx;
                }
                // A parabolic step is tried only if the step before last was larger than tol1;
                // otherwise golden section guarantees progress.
                if (Math.Abs(e) > tol1)	// construct a trial parabolic fit
                {
                    r = (x - w) * (fx - fv);
                    q = (x - v) * (fx - fw);
                    p = (x - v) * q - (x - w) * r;
                    q = 2.0 * (q - r);
                    if (q > 0.0)
                    {
                        p = -p;
                    }
                    q = Math.Abs(q);
                    m = e;
                    e = d;

                    // here check if the parabolic fit is any good
                    if (Math.Abs(p) >= Math.Abs(0.5 * q * m) || p <= q * (a - x) || p >= q * (b - x))
                    {
                        e = (x >= xm ? a - x : b - x);
                        d = CGOLD * e;
                    }
                    else
                    {
                        d = p / q;
                        u = x + d;
                        // Points within tol2 of an end are replaced by a tol1 step towards the
                        // midpoint.
                        if (u - a < tol2 || b - u < tol2) d = Math.Sign(xm - x) * Math.Abs(tol1);
                    }
                }
                else
                {
                    e = (x >= xm ? a - x : b - x);	// Golden search method to final a or b
                    d = CGOLD * e;
                }
                // No evaluation is closer than tol1 to x, because such points cannot be told apart
                // from x numerically.
                u = Math.Abs(d) >= tol1 ? x + d : x + Math.Sign(d) * Math.Abs(tol1);
                fu = f(u);

                // update a, b, v, w and x
                if (fu <= fx)
                {
                    // The bracket shrinks to the side containing u, and u becomes the new best
                    // point.
                    if (u >= x) a = x; else b = x;
                    FunctionOptimization._Shift(ref v, ref w, ref x, ref u);
                    FunctionOptimization._Shift(ref fv, ref fw, ref fx, ref fu);
                }
                else
                {
                    if (u < x) a = u; else b = u;
                    // w and v hold the second-best and third-best points used for the next
                    // parabola.
                    if (fu <= fw || w == x)
                    {
                        v = w;
                        w = u;
                        fv = fw;
                        fw = fu;
                    }
                    else if (fu <= fv || v == x || v == w)
                    {
                        v = u;
                        fv = fu;
                    }
                }
            } //end iteration
            // After ITMAX iterations the best point found so far is still returned, following the
            // error report.
            ErrorHandler.Error("BrentFunctionMinimizationMethod.FindMinimum: Too many iterations");
            xmin = x;
            return fx;
        }

        /// <summary>
        /// Find the minimum on the merit function using the derivative of the merit function to 
        /// shorten the number of steps.
        /// </summary>
        /// <param name="f">merit function to minimize</param>
        /// <param name="df">first derivative of the merit function</param>
        /// <param name="ax">left position of the minimum</param>
        /// <param name="cx">right position of the minimum</param>
        /// <param name="x0">initial guess</param>
        /// <param name="xmin">position of the minimum</param>
        /// <returns>value of the merit function at the minimum</returns>
        public double FindMinimum(Function f, Function df, double ax, double cx, double x0, out double xmin)
        {
            int iter;
            double a, b, d = 0, e = 0, etemp, fu, fv, fw, fx, tol = Tolerance;
            double d1, d2, du, dw = 0, dv = 0, dx = 0, u, u1, u2, v, w, x;
            bool ok1, ok2; // these will be true if the parabolic fit is ok

            double a1 = x0;
            a = ax < cx ? ax : cx;
            b = ax > cx ? ax : cx;
            x = w = v = a1;
            fw = fv = fx = f(x);
            dw = dv = dx = df(x);

            for (iter = 0; iter < BrentFunctionMinimizationMethod.ITMAX; iter++)
            {
                double xm = 0.5 * (a + b);
                double tol1 = tol * Math.Abs(x) + BrentFunctionMinimizationMethod.ZEPS;
                double tol2 = 2.0 * tol1;

                // here test for done
                if (Math.Abs(x - xm) <= (tol2 - 0.5 * (b - a)))
                {
                    xmin = x;	// satisfactory end point
                    return fx;
                }
                if (Math.Abs(e) > tol1)
                {
                    // initialize these d's to an out of bracket value
                    d1 = 2.0 * (b - a);
                    d2 = d1;
                    // secant method: one new point u zeroing the derivative of the merit function
                    if (dw != dx) d1 = (w - x) * dx / (dx - dw);
                    if (dv != dx) d2 = (v - x) * dx / (dx - dv);
                    u1 = x + d1;
                    u2 = x + d2;
                    // A candidate is accepted only if it is strictly inside (a, b) and moves
                    // against the slope at x.
                    ok1 = (a - u1) * (u1 - b) > 0.0 && dx * d1 <= 0.0;
                    ok2 = (a - u2) * (u2 - b) > 0.0 && dx * d2 <= 0.0;
                    // e is the step before the last
                    etemp = e;
                    e = d;
                    // These flags say whether or not to take a Newton step in the x-direction
                    if (ok1 || ok2)
                    {	// Take the one which gives acceptable point or smaller one if both do (prevent too large)
                        if (ok1 && ok2)
                            d = (Math.Abs(d1) < Math.Abs(d2) ? d1 : d2);
                        else if (ok1)
                            d = d1;
                        else
                            d = d2;
                        // As in the plain version, the step must be under half the step before
                        // last or the search falls back to bisection.
                        if (Math.Abs(d) <= Math.Abs(0.5 * etemp))
                        {
                            u = x + d;
                            if (u - a < tol2 || b - u < tol2) d = Math.Sign(xm - x) * Math.Abs(tol1);
                        }
                        else
                        {	// otherwise do a bisection
                            // Bisection moves towards the side the derivative points downhill to.
                            e = (dx >= 0.0 ? a - x : b - x);
                            d = 0.5 * e;
                        }
                    }
                    else
                    {	// otherwise do a bisection
                        e = (dx >= 0.0 ? a - x : b - x);
                        d = 0.5 * e;
                    }
                }
                else
                {	// otherwise do a bisection
                    e = (dx >= 0.0 ? a - x : b - x);
                    d = 0.5 * e;
                }
                if (Math.Abs(d) >= tol1)
                {
                    u = x + d;
                    fu = f(u);
                }
                else
                {
                    u = x + Math.Sign(d) * Math.Abs(tol1);
                    fu = f(u);
                    // A minimum-size step that goes uphill means the minimum is within tol1 of x.
                    if (fu > fx || d == 0.0) // if the minimum step in the downhill direction takes us uphill, then we are done
                    {
                        xmin = x;
                        return fx;
                    }
                }
                du = df(u);
                if (fu <= fx)
                {	// Now all the housekeeping, sigh
                    if (u >= x) a = x; else b = x;
                    FunctionOptimization._Move(ref v, ref fv, ref dv, ref w, ref fw, ref dw);
                    FunctionOptimization._Move(ref w, ref fw, ref dw, ref x, ref fx, ref dx);
                    FunctionOptimization._Move(ref x, ref fx, ref dx, ref u, ref fu, ref du);
                }
                else
                {
                    if (u < x) a = u; else b = u;
                    if (fu <= fw || w == x)
                    {	// Update v and w.
                        FunctionOptimization._Move(ref v, ref fv, ref dv, ref w, ref fw, ref dw);
                        FunctionOptimization._Move(ref w, ref fw, ref dw, ref u, ref fu, ref du);
                    }
                    else if (fu < fv || v == x || v == w)	// Update just v
                        FunctionOptimization._Move(ref v, ref fv, ref dv, ref u, ref fu, ref du);
                }
            }
            ErrorHandler.Error("BrentFunctionMinimizationMethod.FindMinimum: Too many iterations");
            xmin = x;

            return fx;
        }
    }
}
