using System;
using Weldetec.Framework;

namespace Weldetec.Integrator
{
    /// <summary>
    /// Base class that implements some common methods of an integrator.
    /// </summary>
    public abstract class BaseIntegrator
    {
        /// <summary>
        /// Default tolerance, 1e-6; subclasses read the field directly.
        /// </summary>
        protected double _tolerance = 1.0E-6;
        protected double EPS { get { return _tolerance; } }
        /// <summary>
        /// Running trapezoid sum, carried between calls so stage n can refine stage n-1.
        /// </summary>
        private double _s;
        private double[] _c;
        private double[] _d;

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the target tolerance.
        /// </summary>
        /// <value>The tolerance.</value>
        public double Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        //-------------------------------------------------------------------
        //Specialized version of the trapezoidal integration formula where, in the case of refinement, 
        //only the new points in the multigrid sequence of points need to be computed. This
        //function returns the nth stage of refinement of the extended trapezoidal rule
        /// <summary>
        /// Performs trapezoidal integration.
        /// </summary>
        /// <param name="f">The function to be integrated.</param>
        /// <param name="a">Lower limit of the integration.</param>
        /// <param name="b">Upper limit of the integration.</param>
        /// <param name="n"></param>
        /// <returns></returns>
        protected double Trapezoid(Func<double, double> f, double a, double b, int n)
        {
            // Stage 1 is the plain two-point trapezoid. Every later stage reuses _s, so calls must
            // run in order n = 1, 2, 3... on the same instance and limits.
            if (n == 1)
            {
                _s = 0.5 * (b - a) * (f(a) + f(b));
            }
            else
            {
                double x, sum, dt;
                int midpointCount = 1;

                // midpointCount becomes 2^(n-2), the count of new midpoints added at stage n; for n = 4 that
                // is 4 points.
                for (int i = 1; i < n - 1; i++)
                    midpointCount <<= 1;

                double del = midpointCount;
                dt = (b - a) / del;
                // The new points sit halfway between the points already used, so no earlier value
                // of f is computed again.
                x = a + 0.5 * dt;
                sum = 0.0;
                for (int j = 1; j <= midpointCount; j++, x += dt)
                {
                    sum += f(x);
                }
                // Averages the old estimate with the new midpoint sum. Each stage halves the
                // spacing, so stage n uses 2^(n-1)+1 points in all.
                _s = 0.5 * (_s + (b - a) * sum / del);
            }

            return _s;
        }

        /// <summary>
        /// Neville-style interpolation through the n points xa[kStart..kStart+n-1], giving y at x
        /// and the last correction dy as an error estimate.
        /// </summary>
        protected void PolynomialInterpolation(double[] xa, double[] ya, int kStart, int n, double x,
            ref double y, ref double dy)
        {
            int ns = kStart;
            // The tableau arrays are made again whenever they are too small. They are indexed by
            // kStart+i, so they must hold kStart+n entries.
            if (_c == null || _c.Length < kStart + n)
                _c = new double[kStart + n];

            if (_d == null || _d.Length < kStart + n)
                _d = new double[kStart + n];

            double ho, hp, w;
            double den, dif, dift;
            // Starts the search for the table entry nearest x. The chosen index becomes the first
            // guess for y.
            double difo = Math.Abs(x - xa[kStart]);
            for (int i = 0; i < n; i++)
            {
                int ii = kStart + i;
                dift = Math.Abs(x - xa[ii]);
                if (dift < difo)
                {
                    ns = ii;
                    difo = dift;
                }
                //initialize the tableau of c's and d's.
                _c[ii] = ya[ii];
                _d[ii] = ya[ii];
            }

            //first guess for y.
            y = ya[ns];
            // Lowering ns lets the loop below pick its next correction from c or d as it walks the
            // tableau.
            ns--;

            //for each column of the tableau, we loop over the current c's and d's and update
            //them. dy is the updating correction.
            for (int m = 1; m < n; m++)
            {
                for (int i = 0; i < n - m; i++)
                {
                    int ii = kStart + i;
                    ho = xa[ii] - x;
                    hp = xa[ii + m] - x;
                    w = _c[ii + 1] - _d[ii];
                    den = ho - hp;
                    // den is zero only when two abscissae are equal, which would divide by zero
                    // below.
                    if (den == 0.0)
                        throw new WeldetecException("Error in TrapezoidalIntegrator.PolynomialIntegration");

                    //This error can occur only if two input xa's are (to within roundoff)
                    //identical.
                    den = w / den;
                    _d[ii] = hp * den;
                    _c[ii] = ho * den;
                }

                // Takes the path that keeps the walk closest to the middle of the tableau. The
                // last dy is the error estimate.
                if (2 * (ns - kStart + 1) < n - m)
                    dy = _c[ns+1];
                else
                {
                    dy = _d[ns];
                    ns--;
                }

                y = y + dy;
            }
        }
    }
}
