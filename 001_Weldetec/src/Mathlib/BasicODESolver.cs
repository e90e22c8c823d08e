/*
 * Drives an adaptive ODE integration from x1 to x2. It repeatedly hands the current state to a
 * pluggable IODEIntegrator, which advances x and y and proposes the next step. The general Solve
 * owns the loop: pre-step callback, result reporting, clamping the last step onto x2, counting
 * full-size versus shortened steps, post-step callback, and the step-size and step-count limits.
 * The short Solve picks the integrator from Settings, stores the range there and passes its
 * callbacks, accuracy and step sizes to the general one.
 */
using System;
using Weldetec.Framework;
using Weldetec.Integrator;
using Weldetec.Integrator.RungeKutta;

namespace Weldetec.Mathlib {
    public class BasicODESolver : IODESolver {
        public const int MAXSTP = 10000;

        public const double DefaultAccuracy = 1.0E-08;

        IntegrationSettings _options;
        /// <summary>
        /// Loop limit for the general Solve. It is fixed at construction and is separate from
        /// Settings.nMaxStep, which only feeds the default trial step.
        /// </summary>
        int _nMaxStp = MAXSTP; // maximum number of "big" steps to take

        /// <param name="nMaxStp">max number of internal steps to avoid our code being stuck iterating</param>
        public BasicODESolver(int nMaxStp, double accuracy) {
            _options = new IntegrationSettings(nMaxStp, accuracy);
            _nMaxStp = nMaxStp;
        }


        public BasicODESolver(int nMaxStp) : this(nMaxStp, DefaultAccuracy) {
        }

        public BasicODESolver() : this(MAXSTP) {
        }
    


        /// <summary>
        /// Copied onto the integrator at the start of each general Solve call.
        /// </summary>
        public InterceptIntegration ScaleVectorAccessor { get; set; }



        /// <summary>
        /// Integrates a copy of ystart from x1 to x2 with first trial step h1, accuracy eps and
        /// minimum step hmin, so ystart itself is not written. nok counts steps whose returned hdid
        /// equalled the requested h, and nbad counts the rest.
        /// </summary>
        public void Solve(IODEIntegrator integrator, InterceptIntegration preStepIntercept, InterceptIntegration postStepIntercept, ProcessResult resultHandler, Derivative derivs, ComputeValues values, double[] ystart,
            double x1, double x2, double eps, double h1, double hmin, out int nok, out int nbad) {
            double x, hnext, hdid;

            int nvar = ystart.GetLength(0);


            integrator.ScaleVectorAccessor = ScaleVectorAccessor;
            if (nvar <= 0) ErrorHandler.Error("BasicODESolver.Solve: Illegal nvar value, must be > 0");

            if (integrator == null) ErrorHandler.Error("BasicODESolver.Solve: No integrator");

            integrator.Accuracy = eps;

            nok = 0;
            nbad = 0;

             
            var y = new double[nvar];
            x = x1;
            // The step sign follows the range: for x1=10, x2=0 and h1=0.5 the first step is -0.5.
            double h = (x2 - x1) > 0.0 ? Math.Abs(h1) : -Math.Abs(h1);
            // copy the start values
            for (int j = 0; j < nvar; j++) {
                y[j] = ystart[j];
            }

            // here we integrate 
            for (var nstp = 0; nstp < _nMaxStp; nstp++) {

                // terminate loop if user interrupts or terminating conditions are met

                if (preStepIntercept != null) {
                    // Returning false stops the run before the current point is passed to the
                    // result handler.
                    bool continueIterating = preStepIntercept(x, y);
                    if ( !continueIterating) return;
                }

                // post the result is the data structure, if a resultHandler (linked to a Resultset is provided)

                if (resultHandler != null) resultHandler(x, y);

                // The handler call above reports the point reached by the previous pass, so the
                // start point is reported first. This line shrinks a step that would overshoot:
                // with x1=0, x2=10, x=9.5 and h=1, (10.5-10)*(10.5-0)=5.25>0, so h becomes 0.5 and
                // the step lands on x2.
                if ((x + h - x2)*(x + h - x1) > 0.0) h = x2 - x; // if in the last step, h = x2-x

                integrator.Integrate(ref x, ref y, h, out hdid, out hnext, derivs, values);

                // Exact comparison: any step the integrator shortened or adjusted counts as bad.
                if (hdid == h) {
                    ++nok;
                } else {
                    ++nbad;
                }


                if (postStepIntercept != null) {
                    bool continueIterating = postStepIntercept(x, y);
                    if (!continueIterating) {
                        // The next pass would normally report this point, but it never runs, so
                        // the point is reported here before returning.
                        if (resultHandler != null) resultHandler(x, y);
                        return;
                    }
                }

                // True once x has reached or passed x2 in the integration direction: for x1=0,
                // x2=10 and x=10 the product is 0.
                if ((x - x2)*(x2 - x1) >= 0.0) {
                    // done
                    if (resultHandler != null) resultHandler(x, y);
                    return;
                }
                // Checked against the proposed next step, not the one just taken; with hmin of 0
                // only a zero step is caught.
                if (Math.Abs(hnext) <= hmin) ErrorHandler.Error(String.Format("Step size {0} too small at x={1}", hnext, x));
                h = hnext;

                // Reached only when the last allowed pass ends without arriving at x2.
                if (nstp == _nMaxStp - 1) ErrorHandler.Error("Too many integration steps taken. End at x = " + x);
            }
        }


        /// <summary>
        /// Builds an integrator sized to ystart and runs the general Solve with the provider's
        /// callbacks, sending every reported point to resultset.AddData. Step counts are written
        /// back into Settings.nok and Settings.nbad.
        /// </summary>
        public void Solve(IStepComputation stepComputationProvider, IResultset resultset, double x1, double x2, double[] ystart) {

            int nvar = ystart.GetLength(0);
            IODEIntegrator ode;
            // Any method other than BulirschStoer uses the Runge-Kutta integrator with the
            // RKTableau_56_Verner02 tableau.
            if (Settings.Method == IntegrationMethod.BulirschStoer) {
                ode = new BulirschStoerIntegrator(nvar);
            }
            else {
                var odeTableau = new RKTableau_56_Verner02();
                ode = new GenericRungeKuttaIntegrator(nvar, odeTableau);
            }

            // Must come before hTrial is read below, because an hTrial that was never assigned is
            // derived from this range.
            Settings.x1 = x1;
            Settings.x2 = x2;


            Solve(ode, stepComputationProvider.PrestepComputation, stepComputationProvider.PoststepComputation, resultset.AddData, stepComputationProvider.DyDx, stepComputationProvider.ComputeValues, ystart, x1, x2,
                _options.eps, _options.hTrial, _options.hMin, out _options.nok, out _options.nbad);

            
        }


        public IntegrationSettings Settings {
            get { return _options; }
            set { _options = value; }
        }

    }
}
