/*
 * Checks the ODE solvers against the harmonic oscillator y0' = y1, y1' = -y0, whose exact solution
 * from (0, 1) is y0 = sin x, y1 = cos x. Solve drives BasicODESolver through its settings-based
 * overload with an IStepComputation. Other tests call the delegate overload with an integrator,
 * callbacks and limits, or take one Bulirsch-Stoer step. Oscillator's DyDx and ComputeValues are
 * passed as delegates there, so one class serves both paths. The tests also cover an early stop
 * from the post-step callback, a values callback that replaces its output array, and the solver's
 * exceptions.
 */
using System;
using Weldetec.Framework;
using Weldetec.Integrator;
using Weldetec.Integrator.RungeKutta;
using Weldetec.Mathlib;
using Xunit;

namespace Weldetec.Tests
{
    public class OdeTests
    {
        // Harmonic oscillator y0' = y1, y1' = -y0 with y(0) = (0, 1): y0 = sin x.
        class Oscillator : IStepComputation
        {
            /// <summary>
            /// PoststepComputation returns false once x reaches this; the default of MaxValue never
            /// stops a run that ends at pi/2.
            /// </summary>
            public double StopAt = double.MaxValue;
            public bool PrestepComputation(double x, double[] y) { return true; }
            /// <summary>
            /// A false return ends the run early; the test at 54 shows the last state reached is
            /// still recorded.
            /// </summary>
            public bool PoststepComputation(double x, double[] y) { return x < StopAt; }
            /// <summary>
            /// Both components come from derivatives, so both completed flags are set here and
            /// ComputeValues has nothing left to fill.
            /// </summary>
            public bool DyDx(double x, double[] yIn, ref double[] dydx, ref bool[] completed)
            {
                dydx[0] = yIn[1];
                dydx[1] = -yIn[0];
                completed[0] = completed[1] = true;
                return true;
            }
            public bool ComputeValues(double x, double[] yIn, ref double[] yOut, bool[] integrated, ref bool[] completed) { return true; }
        }

        /// <summary>
        /// The first constructor argument limits the step count, as the test at 129 shows with a
        /// limit of 3; the Resultset holds 1001 rows of 2 components.
        /// </summary>
        static Resultset Solve(IntegrationMethod method, Oscillator osc)
        {
            var solver = new BasicODESolver(1000, 1e-10);
            solver.Settings.Method = method;
            var result = new Resultset(1001, 2);
            // Runs from x = 0 to pi/2 starting at y = (0, 1); there sin is 1 and cos is 0, which
            // the callers check.
            solver.Solve(osc, result, 0, Math.PI / 2, new[] { 0.0, 1.0 });
            return result;
        }

        [Fact]
        public void RungeKuttaAndBulirschStoerSolveOscillator()
        {
            // Both methods must land on pi/2 to 10 places and reach (1, 0) to 7 places.
            foreach (var method in new[] { IntegrationMethod.AdaptiveRungeKutta, IntegrationMethod.BulirschStoer })
            {
                var r = Solve(method, new Oscillator());
                int last = r.Length - 1;
                Assert.Equal(Math.PI / 2, r.x[last], 10);
                Assert.Equal(1.0, r.y[0][last], 7);
                Assert.Equal(0.0, r.y[1][last], 7);
            }
        }

        [Fact]
        public void PoststepInterceptStopsEarlyAndRecordsLastState()
        {
            var r = Solve(IntegrationMethod.AdaptiveRungeKutta, new Oscillator { StopAt = 0.5 });
            int last = r.Length - 1;
            // With StopAt 0.5 the run must end at or after 0.5 but before pi/2, and the last y0
            // must still match sin of its own x.
            Assert.True(r.x[last] >= 0.5 && r.x[last] < Math.PI / 2);
            Assert.Equal(Math.Sin(r.x[last]), r.y[0][last], 7);
        }

        [Fact]
        public void IntegratorsStepWithButcherTableaux()
        {
            var osc = new Oscillator();
            // The classic Runge-Kutta integrator and the generic one, each with a different
            // Butcher tableau, must give the same answer.
            var integrators = new IODEIntegrator[]
            {
                new RungeKuttaIntegrator(2),
                new GenericRungeKuttaIntegrator(2, new RKTableau_56_Verner01()),
                new GenericRungeKuttaIntegrator(2, new Mellevik.Integrator.RungeKutta.RKTableau_56_CMBFAST()),
            };
            foreach (var integrator in integrators)
            {
                var result = new Resultset(2001, 2);
                int nok, nbad;
                // Integrates from 0 to 2 starting at (0, 1), with result.AddData taking each
                // recorded state; the end must be sin 2 and cos 2 to 6 places.
                new BasicODESolver(2000).Solve(integrator, null, null, result.AddData, osc.DyDx, osc.ComputeValues,
                    new[] { 0.0, 1.0 }, 0, 2, 1e-9, 0.1, 0, out nok, out nbad);
                int last = result.Length - 1;
                Assert.Equal(2.0, result.x[last], 10);
                Assert.Equal(Math.Sin(2), result.y[0][last], 6);
                Assert.Equal(Math.Cos(2), result.y[1][last], 6);
            }
        }

        [Fact]
        public void ValuesReturningANewArrayKeepTheIntegratedComponents()
        {
            // y0' = 1 is integrated; y1 = 2 y0 comes from values, which hands back a new array.
            Derivative derivs = (double x, double[] yIn, ref double[] dydx, ref bool[] completed) =>
            {
                // Only y0 is a derivative, so y0 = x; from 0 to 1 it ends at 1, and y1 = 2 y0 ends
                // at 2.
                dydx[0] = 1;
                completed[0] = true;
                return false;
            };
            ComputeValues values = (double x, double[] yIn, ref double[] yOut, bool[] integrated, ref bool[] completed) =>
            {
                // The new array holds only y1; the asserts at 107 show the solver keeps the
                // integrated y0 rather than taking the new array's zero.
                yOut = new double[2];
                yOut[1] = 2 * yIn[0];
                completed[1] = true;
                return true;
            };
            foreach (var integrator in new IODEIntegrator[] { new RungeKuttaIntegrator(2), new GenericRungeKuttaIntegrator(2, new RKTableau_56_Verner02()) })
            {
                var result = new Resultset(2001, 2);
                int nok, nbad;
                new BasicODESolver(2000).Solve(integrator, null, null, result.AddData, derivs, values,
                    new[] { 0.0, 0.0 }, 0, 1, 1e-9, 0.1, 0, out nok, out nbad);
                int last = result.Length - 1;
                Assert.Equal(1.0, result.y[0][last], 6);
                Assert.Equal(2.0, result.y[1][last], 6);
            }
        }

        [Fact]
        public void BulirschStoerStepAtLooseAccuracy()
        {
            var osc = new Oscillator();
            double x = 0, hdid, hnext;
            var y = new[] { 0.0, 1.0 };
            // One call with a trial step of 0.5 at loose accuracy; x can end short of 0.5, so y0
            // is compared with sin of the returned x.
            new BulirschStoerIntegrator(2) { Accuracy = 0.2 }.Integrate(ref x, ref y, 0.5, out hdid, out hnext, osc.DyDx, osc.ComputeValues);
            Assert.Equal(Math.Sin(x), y[0], 1e-3);
        }

        [Fact]
        public void SolverRejectsEmptyStateAndTooManySteps()
        {
            var osc = new Oscillator();
            int nok, nbad;
            // An empty state array must throw.
            Assert.Throws<WeldetecException>(() => new BasicODESolver().Solve(new RungeKuttaIntegrator(1), null, null, null,
                osc.DyDx, osc.ComputeValues, new double[0], 0, 1, 1e-6, 0.1, 0, out nok, out nbad));
            // A limit of 3 steps cannot cover 0 to 100 with a step of 0.01, so this must throw.
            Assert.Throws<WeldetecException>(() => new BasicODESolver(3).Solve(new RungeKuttaIntegrator(2), null, null, null,
                osc.DyDx, osc.ComputeValues, new[] { 0.0, 1.0 }, 0, 100, 1e-6, 0.01, 0, out nok, out nbad));
        }
    }
}
