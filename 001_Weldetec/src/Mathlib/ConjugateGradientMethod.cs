using System;
using Weldetec.Framework;
using Weldetec.MathInterface;
using Weldetec.Mathlib;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Miminizes a test function with no constraints using the conjugate gradient method.
    /// </summary>
    public class ConjugateGradientMethod : IMinimizer
    {
        private const int ITMAX = 500;  //!< Maximum number of iterations allowed in a line minimization routine
        private const double EPS = 1.0e-10; //!< A small number which protects against trying to achieve fractional accuracy for a minimum that happens to be exactly zero.
        /// <summary>
        /// The line search is solved loosely, since precision along each direction counts less than
        /// the outer convergence.
        /// </summary>
        private const double TOL = 0.0002; //!< Optimal value of the tolerance of the Brent minimization used to locate the minimum along a given direction

        private BrentFunctionMinimizationMethod _lineMinimizer;

        // internal vectors
        private double[] _pcom;
        private double[] _xicom;
        private double[] _xt;
        private double[] _g;
        private double[] _h;
        private double[] _xi;

        private int _dimension;
        private INumericalVectorDifferentiation _gradient;
        public double NumIterations;        //!< number of iterations for the minimization of the function


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimension">the number of independent parameters on which the function depends</param>
        /// <param name="function">vector function to be minimized</param>
        /// <param name="gradient">gradient of the vector function</param>
        /// <param name="tolerance">fractional convergence tolerance to be achieved on the function value</param>
        public ConjugateGradientMethod(int dimension, VectorFunction function, VectorMap gradient, double tolerance)
        {
            Tolerance = tolerance;
            _dimension = dimension;

            _lineMinimizer = new BrentFunctionMinimizationMethod(TOL);
            _pcom = new double[_dimension];
            _xicom = new double[_dimension];
            _xt = new double[_dimension];
            _g = new double[_dimension];
            _h = new double[_dimension];
            _xi = new double[_dimension];

            Func = function;
            Df = gradient;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimension">the number of independent parameters on which the function depends</param>
        /// <param name="function">vector function to be minimized</param>
        /// <param name="gradient">gradient of the vector function</param>
        /// <param name="tolerance">fractional convergence tolerance to be achieved on the function value</param>
        public ConjugateGradientMethod(int dimension, VectorFunction function, INumericalVectorDifferentiation gradient, double tolerance)
            : this(dimension, function, new VectorMap(gradient.Df), tolerance)
        {
            _gradient = gradient;
        }

        /// <summary>
        /// Gradient by finite differences with the given per-variable steps; the constructor chain
        /// also stores the differentiator in _gradient.
        /// </summary>
        public ConjugateGradientMethod(int dimension, VectorFunction function, double tolerance, double[] steps)
            : this(dimension, function, new Gradient(function, steps), tolerance)
        {
        }

        /// <summary>
        /// Vector function to minimize
        /// </summary>
        public VectorFunction Func
        {
            get; private set;
        }

        /// <summary>
        /// Function acting on a vector p[] and returning the gradient in a vector df[]
        /// </summary>
        public VectorMap Df
        {
            get; private set;
        }

        /// <summary>
        /// Get / set the minimization tolerance
        /// </summary>
        public double Tolerance
        {
            set; get;
        }

        /// <summary>
        /// Find the minimum of a function
        /// </summary>
        /// <param name="p">vector containing the initial guess for the minimizer and that will be updated to the minimum</param>
        /// <returns>function minimum</returns>
        public double FindMinimum(double[] p)
        {
            double fret = double.NaN;
            int iter;
            double dgg, gg, fp, gam;
            double tol = Tolerance;

            // The error is reported, but execution continues in this method.
            if (tol <= 0) ErrorHandler.Error("Tolerance must be strictly positive");

            NumIterations = 0;
            fp = Func(p);
            Df(p, _xi);
            for (int j = 0; j < _dimension; j++)
            {
                // The search starts along the steepest-descent direction; _g holds minus the
                // gradient and _h the conjugate direction.
                _g[j] = -_xi[j];
                _xi[j] = _h[j] = _g[j];
            }
            for (iter = 0; iter < ITMAX; iter++)
            {
                NumIterations = iter;
                // LineMinimization moves p to the line minimum and scales _xi to the step taken.
                fret = LineMinimization(p,_xi);
                // Fractional change test; EPS handles function values near zero.
                if (2.0 * Math.Abs(fret - fp) <= tol * (Math.Abs(fret) + Math.Abs(fp) + EPS))
                {
                    // Done. We got the result
                    return fret;
                }
                fp = fret;
                Df(p, _xi);
                gg = dgg = 0.0;
                for (int j = 0; j < _dimension; j++)
                {
                    gg += _g[j] * _g[j];
                    // Polak-Ribiere numerator (g_new - g_old) . g_new, written using _xi =
                    // gradient = -g_new.
                    dgg += (_xi[j] + _g[j]) * _xi[j];
                }
                    
                // A zero previous gradient means p is already stationary.
                if (gg == 0.0)
                {
                    return fret;
                }
                gam = dgg / gg;
                for (int j = 0; j < _dimension; j++)
                {
                    _g[j] = -_xi[j];
                    _xi[j] = _h[j] = _g[j] + gam * _h[j];
                }
            }
            ErrorHandler.Error("ConjugateGradientMethod.FindMinimum: Too many iterations");
            return fret;
        }

        /// <summary>
        /// Minimize a function along a given direction
        /// </summary>
        /// <param name="p">initial guess / computed position on the direction defined by xi</param>
        /// <param name="xi">direction to study for the optimization</param>
        /// <returns>minimum value at the last computed step</returns>
        private double LineMinimization(double[] p, double[] xi)
        {
            if (p.Length != _dimension)
            {
                ErrorHandler.Error("ConjugateGradientMethod.LineMinimization: p argument has wrong dimension");
            }
            if (xi.Length != _dimension)
            {
                ErrorHandler.Error("ConjugateGradientMethod.LineMinimization: xi argument has wrong dimension");
            }
            if (Func == null)
                ErrorHandler.Error("ConjugateGradientMethod.LineMinimization: no vector function assigned");

            for (int j = 0; j < _dimension; j++)
            {
                // f1dim reads these copies, so the 1-D function is p + t * xi for scalar t.
                _pcom[j] = p[j];
                _xicom[j] = xi[j];
            }

                
            // bracket the minimum; assume gold ratio to help converge the iteration
            double ax = 0;
            // The initial bracket guesses are t = 0 and t = 1, one full direction length.
            double xx = 1.0;
            double fa, fb, fx, xmin;
            // BracketMinimum's cx output comes back in xmin, and that bracket point is used as
            // Brent's starting guess.
            _lineMinimizer.BracketMinimum(new Function(f1dim), ref ax,ref xx, out xmin, out fa, out fb, out fx);
            double fmin = _lineMinimizer.FindMinimum(new Function(f1dim), ax, xx, xmin, out xmin);

            // get the updated vector
            for (int j = 0; j < _dimension; j++)
            {
                // xi becomes the actual displacement xmin * xi, which FindMinimum then overwrites
                // with the new gradient.
                xi[j] *= xmin;
                p[j] += xi[j];
            }

            return fmin;
        }

        /// <summary>
        /// Function to minimize along a one dimensional curve p[0] = xcom[0] + x p[1] = xcom[1] + x and so on.
        /// 
        /// At each minimization step a new value of the vector function p is computed. This new vector function is computed
        /// by using the
        ///  xt[i] = pcom[i] + x * xicom[i]
        /// </summary>
        /// <param name="x">position on the curve</param>
        /// <returns>fmin(p)</returns>
        private double f1dim(double x)
        {
            //
            // compute the new vector function
            //
            for (int i = 0; i < _dimension; i++)
                _xt[i] = _pcom[i] + x * _xicom[i];

            double f = Func(_xt);

            return f;
        }

        public Func<double[], double> ObjectiveFunction
        {
            get { return p => Func(p); }
        }

        public double[] Minimize(double[] initialValues)
        {
            // Works on a copy, so the caller's initial values stay unchanged, unlike FindMinimum.
            double[] result = new double[initialValues.Length];
            initialValues.CopyTo(result, 0);
            FindMinimum(result);
            return result;
        }
    }
}
