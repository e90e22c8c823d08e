using System;
using Weldetec.Framework;
using Weldetec.Mathlib;

namespace Weldetec.Integrator
{
    /// <summary>
    /// Integrate a system of ODE system with or without boundary conditions which define one or more intercept functions.
    /// 
    /// The algorithm uses the 5th order Runge-Kutta method with Cash-Karp parameters for performing single steps,
    /// with adaptive step size control adjusting the accuracy of the integration.
    /// </summary>
    public class RungeKuttaIntegrator : IODEIntegrator
    {
        /// <summary>
        /// Tiny positive value added to denominators to prevent division by zero
        /// </summary>
        public const double TINY = 1.0e-30;

        /// <summary>
        /// Constant giving the accuracy for the method.  Default value 10^-8.
        /// </summary>
        public const double DefaultAccuracy = 1.0e-8;

        /// <summary>
        /// Cash-Karp tableau: a2..a6 are the fractions of h at which stages 2..6 are evaluated, and
        /// bij weight the earlier stage derivatives.
        /// </summary>
        private const double a2 = 0.2;
        private const double a3 = 0.3;
        private const double a4 = 0.6;
        private const double a5 = 1.0;
        private const double a6 = 0.875;
        private const double b21 = 0.2;
        private const double b31 = 3.0 / 40.0;
        private const double b32 = 9.0 / 40.0;
        private const double b41 = 0.3;
        private const double b42 = -0.9;
        private const double b43 = 1.2;
        private const double b51 = -11.0 / 54.0;
        private const double b52 = 2.5;
        private const double b53 = -70.0 / 27.0;
        private const double b54 = 35.0 / 27.0;
        private const double b61 = 1631.0 / 55296.0;
        private const double b62 = 175.0 / 512.0;
        private const double b63 = 575.0 / 13824.0;
        private const double b64 = 44275.0 / 110592.0;
        private const double b65 = 253.0 / 4096.0;
        /// <summary>
        /// Fifth-order weights; c2 and c5 are zero, which is why _ak2 and _ak5 never enter the
        /// final yout sum.
        /// </summary>
        private const double c1 = 37.0 / 378.0;
        private const double c3 = 250.0 / 621.0;
        private const double c4 = 125.0 / 594.0;
        private const double c6 = 512.0 / 1771.0;
        /// <summary>
        /// Each dc is the fifth-order weight minus the embedded fourth-order weight, so the dc sum
        /// times h is the local error estimate; dc2 is zero.
        /// </summary>
        private const double dc5 = -277.00 / 14336.0;

        private const double dc1 = c1 - 2825.0 / 27648.0;
        private const double dc3 = c3 - 18575.0 / 48384.0;
        private const double dc4 = c4 - 13525.0 / 55296.0;
        private const double dc6 = c6 - 0.25;

        /// <summary>
        /// SAFETY keeps the new step below the predicted optimum; PGROW = -1/5 and PSHRNK = -1/4
        /// are the exponents for growing and shrinking h.
        /// </summary>
        private const double SAFETY = 0.9;
        private const double PGROW = -0.2;
        private const double PSHRNK = -0.25;
        /// <summary>
        /// ERRCON equals (5/SAFETY)^(1/PGROW), so below it growth would exceed
        /// MaxStepIncreaseFactor; the growth is capped at 5 instead.
        /// </summary>
        private const double ERRCON = 1.89e-4;

        /// <summary>
        /// A rejected step never shrinks h by more than a factor of 10 in one retry.
        /// </summary>
        private const double MaxStepReductionFactor = 0.1;
        private const double MaxStepIncreaseFactor = 5.0;

        // dimension of the problem
        private int _n;

        // work vectors
        private double[] _ak2;
        private double[] _ak3;
        private double[] _ak4;
        private double[] _ak5;
        private double[] _ak6;
        private double[] _ytemp;
        private double[] _yComputed;
        private double[] _yerr;
        private double[] _dydx;
        private double[] _yscal;

        // boolean flags for integration and computation state
        private bool[] _integrated; //!< true when integration is executed = constants have been specified
        private bool[] _computed; //!< true when the values have been computed by context (ex. boundary conditions)

        private double _accuracy = DefaultAccuracy;   //!< accuracy determines acceptable relative integration error

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimension">number of variables that will be used for integration</param>
        /// <exception cref="WeldetecException">Raised when the dimension is lower or equal to zero</exception>
        public RungeKuttaIntegrator(int dimension)
        {
            // Work vectors are sized once here, so every later call must pass y and derivative
            // arrays of exactly this length.
            if (dimension <= 0)
                throw new WeldetecException("Dim. must be > 0");

            _n = dimension;
            _ak2 = new double[_n];
            _ak3 = new double[_n];
            _ak4 = new double[_n];
            _ak5 = new double[_n];
            _ak6 = new double[_n];
            _ytemp = new double[_n];
            _yComputed = new double[_n];
            _yerr = new double[_n];
            _dydx = new double[_n];
            _yscal = new double[_n];
            _integrated = new bool[_n];
            _computed = new bool[_n];

            // The work arrays are reused by every Integrate call, so one instance must not
            // integrate from several threads at once.
            _ResetCompletedFlags();
        }

        public double Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; }
        }

        /// <summary>
        /// Use an intercept to avoid overflows of the numeric integration
        /// </summary>
        /// <remarks>
        /// The intercept functions are used to compute the maximum value the the yscal vector
        /// for a given integration variable (pressure, enthalpy)
        /// </remarks>
        public InterceptIntegration ScaleVectorAccessor { get; set; }

        /// <summary>
        /// Performs one integration step using the 5th-order Cash-Karp parameters RK method
        /// with adaptive stepsize control.
        /// </summary>
        /// <param name="x">[in/out] position on the integration path</param>
        /// <param name="y">[in/out] integration variables</param>
        /// <param name="htry">suggested step length</param>
        /// <param name="hdid">computed step length</param>
        /// <param name="hnext">suggested next step length based on the accuracy criteria</param>
        /// <param name="derivs">derivative delegate</param>
        /// <param name="values">delegate to check if some boundary conditions have been set after the derivs() is executed</param>
        public void Integrate(ref double x, ref double[] y, double htry, out double hdid, out double hnext, Derivative derivs, ComputeValues values)
        {
            double errmax, h, temp;
            double xnew;

            double relativeAccuracy = Accuracy;
            // Flags left over from the previous step would make derivs and values see stale
            // integrated/computed states.
            _ResetCompletedFlags();

            //
            // build vector of derivatives at the starting location
            //
            derivs(x, y, ref _dydx, ref _integrated);
            h = htry;

            //
            // integration scaling factor -> to compute the order of the expected error
            //
            // The basic idea of the scaling factor (yscal) is to not include small y values,
            // which could normally cause an unacceptable amount of error to push through the error
            // correction algorithm implemented by this function.  By scaling y with the yscal array
            // this function will be more likely to accept each integration step, but will also
            // take larger steps on those values which are small.  Note the TINY factor which will
            // be added to those values which are pretty much guaranteed to stay close to zero.
            //

            for (int i = 0; i < _n; i++)
                _yscal[i] = Math.Abs(y[i]) + Math.Abs(_dydx[i] * h) + TINY;

            //
            // retry integration with smaller h steps. This occurs only when the initial
            // h is too large.
            //

            while (true)
            {
                _MakeIntegrationStep(y, _dydx, x, h, ref _ytemp, ref _yerr, derivs, values);

                //
                // compute resulting error taking in account the scaling vector
                //

                errmax = 0.0;
                // Each _yerr entry is already divided by _yscal in _MakeIntegrationStep, so errmax
                // is a relative error and the test below is against Accuracy.
                for (int i = 0; i < _n; i++)
                    errmax = Math.Max(errmax, Math.Abs(_yerr[i]));

                // Dividing by the accuracy normalises the error: errmax <= 1 means the step meets
                // the tolerance. An Accuracy of zero would make errmax infinite.
                errmax /= relativeAccuracy;

                //
                // if the error is acceptable then we can exit the loop.
                // Otherwise we have to recompute the integration with a smaller h value.
                //
                // The step size is recomputed assuming a fifth order convergence.
                //

                if (errmax <= 1.0) break;

                // Example: errmax = 16 gives 0.9 * h * 16^-0.25 = 0.45h; errmax = 1e6 would give
                // about 0.028h, so the cap raises it to 0.1h.
                temp = SAFETY * h * Math.Pow(errmax, PSHRNK);
                // The sign test keeps the limit working when integrating towards decreasing x,
                // where h is negative.
                h = (h > 0.0) ? Math.Max(temp, MaxStepReductionFactor * h) : Math.Min(temp, MaxStepReductionFactor * h);
                xnew = x + h;
                // When h is so small that x + h rounds back to x, further retries cannot move, so
                // this is reported as underflow.
                if (xnew == x)
                {
                    ErrorHandler.Error(String.Format("Stepsize underflow in RungeKuttaIntegrator.Integrate occurred at x={0}", x));
                }
            }

            //
            // compute the hnext value that the integration should use for the next step
            //

            if (errmax > ERRCON)
                hnext = SAFETY * h * Math.Pow(errmax, PGROW);
            else
                hnext = MaxStepIncreaseFactor * h;

            //
            // step the integration forward
            //

            x = x + h;
            // hdid can be smaller in magnitude than htry when the step was retried; callers should
            // advance with hnext, not htry.
            hdid = h;
            // y is changed only after the step is accepted, so rejected attempts leave the
            // caller's state untouched.
            for (int i = 0; i < _n; i++) y[i] = _ytemp[i];
        }

        /// <summary>
        /// Reset all the completed flags at the beginning of a new ode computation step
        /// </summary>
        private void _ResetCompletedFlags()
        {
            for (int i = 0; i < _n; i++)
                _computed[i] = _integrated[i] = false;
        }

        /// <summary>
        /// Make a single integration step with error estimation
        /// </summary>
        /// <param name="y">position on the curve</param>
        /// <param name="dydx">vector of derivatives at y</param>
        /// <param name="x">position on the integration curve</param>
        /// <param name="h">suggested stepsize</param>
        /// <param name="yout">computed values of variables as the end point of the step</param>
        /// <param name="yerr">computed error for all the y components</param>
        private void _MakeIntegrationStep(double[] y, double[] dydx, double x, double h, ref double[] yout, ref double[] yerr, Derivative derivs, ComputeValues values)
        {
            // Each stage follows one pattern: derivs fills the stage derivative and marks
            // integrated components, the RK update runs only for those, and values may supply the
            // rest.
            int i;
            double xh;
            bool dervisCalledSuccessfully = false;


            //
            // First step. This step include all variables.
            //

            for (i = 0; i < _n; i++)
                if (_integrated[i]) _ytemp[i] = y[i] + h * b21 * dydx[i];

            //
            // Call the intercepts to check if using this value of _ytemp we can
            // use the value returned. In this case we'll include it in the next derivs computation
            //

            if (!dervisCalledSuccessfully)
            {
                // The first stage passes the advanced point _ytemp to values, like the later
                // stages, so computed components match the stage-2 point.
                if (values != null)
                    dervisCalledSuccessfully = values(x, _ytemp, ref _yComputed, _integrated, ref _computed);
            }

            // Components not integrated by this stage take the value supplied by values, but only
            // when values marked them computed.
            for (i = 0; i < _n; i++)
                if (!_integrated[i] && _computed[i]) _ytemp[i] = _yComputed[i];

            //
            // Reset the completed flags
            //

            _ResetCompletedFlags();


            //
            // Second step. Use all the variables for integration
            //

            xh = x + a2 * h;
            // The boolean returned by derivs decides whether values is consulted for this stage;
            // true skips it.
            dervisCalledSuccessfully = derivs(xh, _ytemp, ref _ak2, ref _integrated);

            for (i = 0; i < _n; i++)
                if (_integrated[i]) _ytemp[i] = y[i] + h * (b31 * dydx[i] + b32 * _ak2[i]);

            //
            // Before computing the derivatives, we check if the intercepts have been
            // set by the caller. If one of the intercepts is reached, we directly return a 
            // value computed by the intercept. This value will be accepted in the next
            // iteration as a starting a value.
            //

            if (!dervisCalledSuccessfully)
            {
                if (values != null)
                    dervisCalledSuccessfully = values(xh, _ytemp, ref _yComputed, _integrated, ref _computed);
            }

            for (i = 0; i < _n; i++)
                if (!_integrated[i] && _computed[i]) _ytemp[i] = _yComputed[i];

            // Flags are cleared between stages because each derivs call decides afresh which
            // components it integrates.
            _ResetCompletedFlags();


            //
            // Third step
            //

            xh = x + a3 * h;
            dervisCalledSuccessfully = derivs(xh, _ytemp, ref _ak3, ref _integrated);

            for (i = 0; i < _n; i++)
                if (_integrated[i]) _ytemp[i] = y[i] + h * (b41 * dydx[i] + b42 * _ak2[i] + b43 * _ak3[i]);

            if (!dervisCalledSuccessfully)
            {
                if (values != null)
                    dervisCalledSuccessfully = values(xh, _ytemp, ref _yComputed, _integrated, ref _computed);
            }

            for (i = 0; i < _n; i++)
                if (!_integrated[i] && _computed[i]) _ytemp[i] = _yComputed[i];

            _ResetCompletedFlags();


            //
            // Fourth step
            //

            xh = x + a4 * h;
            dervisCalledSuccessfully = derivs(xh, _ytemp, ref _ak4, ref _integrated);

            for (i = 0; i < _n; i++)
                if (_integrated[i]) _ytemp[i] = y[i] + h * (b51 * dydx[i] + b52 * _ak2[i] + b53 * _ak3[i] + b54 * _ak4[i]);

            if (!dervisCalledSuccessfully)
            {
                if (values != null)
                    dervisCalledSuccessfully = values(xh, _ytemp, ref _yComputed, _integrated, ref _computed);
            }

            for (i = 0; i < _n; i++)
                if (!_integrated[i] && _computed[i]) _ytemp[i] = _yComputed[i];

            _ResetCompletedFlags();


            //
            // Fifth step
            //

            xh = x + a5 * h;
            dervisCalledSuccessfully = derivs(xh, _ytemp, ref _ak5, ref _integrated);

            for (i = 0; i < _n; i++)
                if (_integrated[i]) _ytemp[i] = y[i] + h * (b61 * dydx[i] + b62 * _ak2[i] + b63 * _ak3[i] + b64 * _ak4[i] + b65 * _ak5[i]);

            if (!dervisCalledSuccessfully)
            {
                if (values != null)
                    dervisCalledSuccessfully = values(xh, _ytemp, ref _yComputed, _integrated, ref _computed);
            }

            for (i = 0; i < _n; i++)
                if (!_integrated[i] && _computed[i]) _ytemp[i] = _yComputed[i];

            _ResetCompletedFlags();


            //
            // Sixth step
            //

            xh = x + a6 * h;
            dervisCalledSuccessfully = derivs(xh, _ytemp, ref _ak6, ref _integrated);


            // yout is written only for integrated components; the rest keep whatever the values
            // call below writes, or their earlier content.
            for (i = 0; i < _n; i++)
                if (_integrated[i]) yout[i] = y[i] + h * (c1 * dydx[i] + c3 * _ak3[i] + c4 * _ak4[i] + c6 * _ak6[i]);


            // The components the last values call computes replace yout's, so boundary-condition
            // results override the integrated end point.
            if (!dervisCalledSuccessfully)
            {
                if (values != null)
                    dervisCalledSuccessfully = values(xh, _ytemp, ref _yComputed, _integrated, ref _computed);
            }
            for (i = 0; i < _n; i++)
                if (_computed[i]) yout[i] = _yComputed[i];


            //
            // Estimate error
            //

            for (i = 0; i < _n; i++)
                if (_integrated[i])
                    yerr[i] = (h * (dc1 * dydx[i] + dc3 * _ak3[i] + dc4 * _ak4[i] + dc5 * _ak5[i] + dc6 * _ak6[i])) / _yscal[i];
                else
                    yerr[i] = 0.0;
        }
    }
}
