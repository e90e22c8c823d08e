/*
 * Finds roots by the Newton-Raphson method, both for one-variable functions bracketed on an
 * interval and for square systems of nonlinear equations. In the scalar case, every overload is
 * turned into a function returning value and derivative together and passed to TryFindRoot. That
 * method mixes Newton steps with bisection to stay inside the bracket. Where no derivative is
 * given, a central difference of half-width h is used, clamped to the bracket. In the vector case,
 * each iteration solves the Jacobian system with LinearEquationSet and updates x in place.
 * Convergence is tested on function values and on step sizes, using per-component tolerance arrays
 * when they are set, or otherwise scalar tolerances taken relative to the first iterate.
 */
using System;
using Weldetec.Framework;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
    //---------------------------------------------------------------------
    /// <summary>
    /// Using Newton-Raphson method to find the root of the equation.
    /// </summary>
    public class NewtonRaphsonMethod : IDiffRootFinder, IRootFinder, IEquationSetSolver
    {
        private const int MAXIT = 100;
        public int NumIterations;
        public double h;
        public EquationSolverCallback Callback;
        /// <summary>
        /// NaN marks a tolerance as unset; the scalar F test in TryFindRoot and the vector
        /// convergence checks rely on that.
        /// </summary>
        private double _toleranceF = double.NaN;
        private double _toleranceX = double.NaN;
        /// <summary>
        /// Limits the iterations of both the scalar and the vector solvers.
        /// </summary>
        public int NTrials = MAXIT;

        //---------------------------------------------------------------------
        public NewtonRaphsonMethod()
        {
        }

        //---------------------------------------------------------------------
        public NewtonRaphsonMethod(double xTolerance, double fTolerance)
        {
            _toleranceX = xTolerance;
            _toleranceF = fTolerance;
        }

        //---------------------------------------------------------------------
        //Newton-Raphson method with define derivative.
        public double FindRoot(Func<double, FDf> func, double xTrial, double x1, double x2, double eps)
        {
            double root;
            if (TryFindRoot(func, xTrial, x1, x2, eps, out root))
                return root;

            // TryFindRoot leaves root as NaN only when the bracket test fails; running out of
            // iterations leaves 0.0, which is how the two messages are told apart.
            if(double.IsNaN(root))
                ErrorHandler.Error("NewtonRaphsonMethod.FindRoot: Root must be bracketed");
            
            ErrorHandler.Error("NewtonRaphsonMethod.FindRoot: Maximum number of iterations exceeded");
            return root;
        }

        //---------------------------------------------------------------------
        //Newton-Raphson method with define derivative.
        public bool TryFindRoot(Func<double, FDf> func, double xTrial, double x1, double x2, double eps, out double root)
        {
            // The function-value test is used only when ToleranceF was given; otherwise
            // convergence rests on the step size alone.
            bool useFConvergeCriterion = !double.IsNaN(_toleranceF);

            var xacc = eps;
            int j;
            double dx, dxold;
            double xh, xl;
            double fh = func(x1).F;
            double fl = func(x2).F;

            //since the root must be bracketed by (x1, x2).
            if ((fh > 0.0 && fl > 0.0) || (fh < 0.0 && fl < 0.0))
            {
                root = double.NaN;
                return false;
            }
            
            //Check if arguments are already the root.
            if (fh.Equals(0.0))
            {
                root = x1;
                return true;
            }
            if (fl.Equals(0.0))
            {
                root = x2;
                return true;
            }
            
            //set the direction of search.
            if (fh < 0.0)
            {
                xl = x1;
                xh = x2;
            }
            else
            {
                xh = x1;
                xl = x2;
            }

            //our first guess is
            var rts = xTrial;
            dx = Math.Abs(x2 - x1);
            dxold = dx;
            FDf fdf = func(rts);
            double f = fdf.F;
            double df = fdf.Df;

            for (j = 0; j < NTrials; j++)
            {
                if(useFConvergeCriterion && Math.Abs(f) < _toleranceF)
                {
                    NumIterations = j;
                    root = rts;
                    return true;
                }

                //Bisect if goes outside the [xl, xh]
                if (((rts - xh) * df - f) * ((rts - xl) * df - f) > 0.0
                    || Math.Abs(2.0 * f) > Math.Abs(dxold*df))
                {
                    // Bisection is chosen when the Newton step would land outside [xl, xh], or
                    // when it would not shrink to less than half the step before last.
                    dxold = dx;
                    dx = 0.5 * (xh - xl);
                    rts = xl + dx;   //Newton goes outside the range so bisect

                    // The midpoint equalling xl means the bracket can no longer be split in
                    // floating point, so the current point is returned.
                    if (xl.Equals(rts))
                    {
                        NumIterations = j;
                        root = rts;
                        return true;
                    }
                }
                else
                {
                    //Newton acceptable so advance
                    dxold = dx;
                    dx = f/df;
                    var temp1 = rts;
                    rts = rts - dx;
                    // A step too small to change rts in floating point also counts as convergence.
                    if (temp1 == rts)
                    {
                        NumIterations = j;
                        root = rts;
                        return true;
                    }
                }

                // eps is an absolute tolerance on the last step, whether Newton or bisection.
                if (Math.Abs(dx) < xacc)
                { //converged
                    NumIterations = j;
                    root = rts;
                    return true;
                }

                fdf = func(rts);
                f = fdf.F;
                df = fdf.Df;

                //change the bounds
                if (f < 0.0)
                    xl = rts;
                else
                    xh = rts;
            }

            // Reaching here means NTrials iterations ran without convergence.
            root = 0.0;
            return false;
        }

        //---------------------------------------------------------------------
        //Newton-Raphson method with numerical derivative.
        public double FindRoot(Func<double, double> f, double x0, double x1, double x2, double eps)
        {
            Func<double, FDf> wrapper = delegate(double x)
            {
                // The difference points are clamped to [x1, x2], so the formula turns one-sided
                // near an end; with x1 = 0, h = 0.1 and x = 0.05 it uses 0 and 0.15 and divides by
                // 0.15. h comes from the public field and is 0 unless set, in which case xp equals
                // xm away from the ends.
                double xp = Math.Min(x2, x + h);
                double xm = Math.Max(x1, x - h);

                return new FDf
                {
                    F = f(x), Df = (f(xp) - f(xm)) / (xp - xm)
                };
            };

            return FindRoot(wrapper, x0, x1, x2, eps);
        }

        //---------------------------------------------------------------------
        //Newton-Raphson method with numerical derivative.
        public bool TryFindRoot(Func<double, double> f, double x0, double x1, double x2, double eps, out double root)
        {
            Func<double, FDf> wrapper = delegate(double x)
            {
                var xp = Math.Min(x2, x + h);
                var xm = Math.Max(x1, x - h);

                return new FDf
                {
                    F = f(x),
                    Df = (f(xp) - f(xm)) / (xp - xm)
                };
            };

            return TryFindRoot(wrapper, x0, x1, x2, eps, out root);
        }

        //---------------------------------------------------------------------
        //Newton-Raphson method; start from mid.
        public double FindRoot(Func<double, FDf> func, double x1, double x2, double eps)
        {
            // Starts the Newton iteration at the midpoint of the bracket.
            return FindRoot(func, 0.5 * (x1 + x2), x1, x2, eps);
        }

        //---------------------------------------------------------------------
        //Newton-Raphson method with defined derivative.
        public double FindRoot(Func<double, double> f, Func<double, double> df, double x1, double x2, double eps)
        {
            Func<double, FDf> wrapper = delegate(double x)
            {
                double fvalue = f(x);
                double dfvalue = df(x);
                return new FDf { F = fvalue, Df = dfvalue };
            };

            return FindRoot(wrapper, x1, x2, eps);
        }

        //---------------------------------------------------------------------
        //Using Newton-Raphson method with numerical derivative. The first guess for the root is the
        //midpoint of the interval.
        public double FindRoot(Func<double, double> f, double x1, double x2, double eps)
        {
            Func<double, FDf> wrapper = delegate(double x)
            {
                var xp = Math.Min(x2, x + h);
                var xm = Math.Max(x1, x - h);

                return new FDf
                {
                    F = f(x),
                    Df = (f(xp) - f(xm))/(xp - xm)
                };
            };

            return FindRoot(wrapper, x1, x2, eps);
        }

        public double ToleranceF
        {
            get { return _toleranceF; }
            set { _toleranceF = value; }
        }

        public double ToleranceX
        {
            get { return _toleranceX; }
            set { _toleranceX = value; }
        }

        public double[] FTolerances { get; set; }

        public double[] XTolerances { get; set; }

        public SolutionConvergenceCriterion ConvergenceCriterion { get; set; }

        //---------------------------------------------------------------------
        //Finds multidimensional root of system of nonlinear equations by Newton-Raphson method. Numerical
        //derivatives are used. 
        public bool FindRoot(VectorMap f, double[] xInitial, double[] steps, ref double[] root)
        {
            var size = xInitial.Length;
            var fvalue = new double[size];

            // Builds each Jacobian entry as (f_i(x + h e_j) - f_i(x - h e_j)) / (2h), with the
            // step taken per variable from steps. It changes x[j] in place and restores it
            // afterwards. The whole system is evaluated twice for every (i, j) pair, so 18
            // evaluations are needed for three unknowns.
            VectorMatrixMap calcJacobian = delegate(double[] x, double[,] jac)
            {
                for (int i = 0; i < size; i++)
                {
                    for (int j = 0; j < size; j++)
                    {
                        double xTemp = x[j];
                        var h = steps[j];

                        x[j] = xTemp + h;
                        f(x, fvalue);
                        var fhh = fvalue[i];

                        x[j] = xTemp - h;
                        f(x, fvalue);
                        var fll = fvalue[i];

                        jac[i, j] = (fhh - fll)/(2*h);
                        x[j] = xTemp;
                    } //j
                } //i
            };

            return FindRoot(f, calcJacobian, xInitial, ref root);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Get a multidimensional root of a system of nonlinear equations. Requires function to compute the
        /// function values and the jacobian at arbitrary points. 
        /// </summary>
        /// <param name="f">An object that returns the vector of function values at a given point x.</param>
        /// <param name="jacobian">Object that returns the Jacobian at a point.</param>
        /// <param name="x">Initial x value.</param>
        /// <param name="root">If found, this returns the root/.</param>
        /// <returns>A boolean flag.</returns>
        public bool FindRoot(VectorMap f, VectorMatrixMap jacobian, double[] x, ref double[] root)
        {
            // At least one criterion needs either a scalar tolerance or a tolerance array.
            if ((double.IsNaN(_toleranceX) && XTolerances == null) && (double.IsNaN(_toleranceF) && FTolerances == null))
            {
                ErrorHandler.Error("Convergence criteria have not been set");
            }

            var hasConverged = false;
            double errx, errf;
            var size = x.Length;

            // root must be allocated by the caller with the same length as x; it is filled only
            // after the loop ends.
            if (root.Length != size)
                ErrorHandler.Error("NewtonRaphsonMethod.FindRoot: Root vector must have same dimension as the initial guess");

            var rhs = new double[size];
            var dx = new double[size];
            var fvalue = new double[size];
            double[] fInitial = null;
            double[] xInitial = null;
            var jac = new double[size,size];
            LinearEquationSet solver = null;
            int j;

            //try NTrials number of times to find the root.
            for (j = 0; j < NTrials; j++)
            {
                f(x, fvalue);

                //Remember the initial values computed for the convergence test.
                if (j == 0)
                {
                    // Copies of the first function values and the first x are kept because the
                    // scalar tolerances are taken relative to them.
                    fInitial = (double[]) fvalue.Clone();
                    xInitial = (double[]) x.Clone();
                }

                errf = 0.0;
                // With only scalar tolerances, a component passes when |f_i| <= ToleranceF * |f_i
                // at start|. For example, tolerance 1e-3 and a start value of 10 pass once |f_i|
                // <= 0.01, and a component that starts at zero must become exactly zero. A NaN
                // ToleranceF never passes, which leaves only the step test.
                if (_HasConvergedF(fvalue, fInitial))
                {
                    hasConverged = true;
                    break;
                }

                jacobian(x, jac);
                for (int i = 0; i < size; i++)
                    rhs[i] = -fvalue[i];

                // The first iteration factors the Jacobian; later iterations give the new matrix
                // to the A setter, which refactors it in place.
                if (solver == null)
                    solver = new LinearEquationSet(jac);
                else
                    solver.A = jac; //resets the jac without redoing everything.

                // Solves J dx = -f for the Newton step.
                solver.Solve(rhs, ref dx); //solve the linear equations.
                errx = 0.0;

                //update the value of x and check for convergence.
                for (int i = 0; i < size; i++)
                    x[i] += dx[i];

                // The step test uses the same pattern as the function test: each |dx_i| is
                // compared with XTolerances[i], or otherwise with ToleranceX * |x_i at start|.
                if (_HasConvergedX(dx, xInitial))
                {
                    hasConverged = true;
                    break;
                }

                if (Callback != null)
                    Callback(this, j, x, fvalue, errf, errx);
                
                //if not converged, then check once more repeat with new values of x.
            } //for j

            NumIterations = j;
            // j reaches NTrials only when the loop ends without a break on convergence.
            if (j == NTrials)
                ErrorHandler.Error("Too many iterations");

            // x itself is the caller's array and has already been moved in place; root gets a copy
            // of the final point.
            for (int i = 0; i < size; i++)
                root[i] = x[i];

            return hasConverged;
        }

        /// <summary>
        /// All components must pass, and the check stops at the first one that fails; an empty
        /// vector counts as converged.
        /// </summary>
        private bool _HasConvergedF(double[] fvalue, double[] fInitial)
        {
            var converged = true;
            if (FTolerances != null)
            {
                for (int i = 0; i < fvalue.Length; i++)
                {
                    // Per-component tolerances are absolute bounds on |f_i|.
                    converged = (Math.Abs(fvalue[i]) <= FTolerances[i]);
                    if (!converged)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < fvalue.Length; i++)
                {
                    converged = (Math.Abs(fvalue[i]) <= _toleranceF*Math.Abs(fInitial[i]));
                    if (!converged)
                    {
                        break;
                    }
                }
            }
            return converged;
        }

        private bool _HasConvergedX(double[] dx, double[] xInitial)
        {
            var converged = true;
            if (XTolerances != null)
            {
                for (int i = 0; i < dx.Length; i++)
                {
                    converged = (Math.Abs(dx[i]) <= XTolerances[i]);
                    if (!converged)
                        break;
                }
            }
            else
            {
                for (int i = 0; i < dx.Length; i++)
                {
                    converged = (Math.Abs(dx[i]) <= _toleranceX*Math.Abs(xInitial[i]));
                    if (!converged)
                        break;
                }
            }
            return converged;
        }
    }
}
