using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Performs curve fitting by minimizing the I2. Suppose f(x) is the analytical parametrized function, and the 
    /// y are the measured values of y[i] = f(x[i]) with error sigma[i], then we can minimize the X2 change of 
    /// parameters to minimize I2.
    /// </summary>
    public class ChiSquareCurveFitting
    {
        private readonly double[] _x;
        private readonly double[] _y;
        private readonly double[] _sigma;
        private readonly IParametricFunction _parametricFunction;
        /// <summary>
        /// Convergence tolerance handed to the conjugate gradient minimizer.
        /// </summary>
        public double Tolerance;
        /// <summary>
        /// Filled in only after FindMinimum runs.
        /// </summary>
        public double NumIterations;

        //---------------------------------------------------------------------
        /// <summary>
        /// Creates an instance of the Chi square keeping the points, their measurement errors, and the functional
        /// form that they are supposed to obey.
        /// </summary>
        /// <param name="x">x[i] are the points at which the data is known</param>
        /// <param name="y">y[i] are the measured values </param>
        /// <param name="sigma">sigma[i] the measurement error in y[i]</param>
        /// <param name="parametricFunction">An object providing the function and its parameters.</param>
        /// <param name="tolerance">A small number to indicate convergence</param>
        public ChiSquareCurveFitting(double[] x, double[] y, double[] sigma,
            IParametricFunction parametricFunction, double tolerance)
        {
            _x = x;
            _y = y;
            _sigma = sigma;
            _parametricFunction = parametricFunction;
            Tolerance = tolerance;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Creates an instance of the Chi square keeping the points, their measurement errors, and the functional
        /// form that they are supposed to obey.
        /// </summary>
        /// <param name="x">x[i] are the points at which the data is known</param>
        /// <param name="y">y[i] are the measured values </param>
        /// <param name="sigma">sigma[i] the measurement error in y[i]</param>
        /// <param name="parametricFunction">A parametrized function providing the function to be fitted to the data.</param>
        /// <param name="tolerance">A small number to indicate convergence</param>
        public ChiSquareCurveFitting(double[] x, double[] y, double[] sigma,
            ParametricFunction parametricFunction, double tolerance)
            : this(x, y, sigma, new ParametrizedFunction(parametricFunction), tolerance)
        {
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Calculates the chi squared as a function of the parameters. The array instance of this function is passed
        /// to the optimizer.
        /// </summary>
        /// <param name="parameters">parameters of the function to be optimized.</param>
        /// <returns>The value of the objective function.</returns>
        public double ChiSquare(double[] parameters)
        {
            // _y and _sigma must be at least as long as _x. A zero sigma gives an infinite or NaN
            // term.
            int number = _x.Length;
            var chi2 = 0.0;
            // Changes the shared function object, so parallel calls with different parameter sets
            // would interfere.
            _parametricFunction.Parameters = parameters;
            Function function = _parametricFunction.Value;
            for (var i = 0; i < number; i++)
            {
                double y = function(_x[i]);
                // Each residual is weighted by its measurement error: y=5, fit=4, sigma=0.5 gives
                // a term of 4.
                double ratio = (_y[i] - y) / _sigma[i];
                chi2 += ratio * ratio;
            }
            return chi2;
        }

        //---------------------------------------------------------------------
        //Modifies the parameters to minimize chi square
        /// <summary>
        /// Does the minimization of the Chi-square.
        /// </summary>
        /// <param name="parameters">Upon entry the vector in parameters contains the starting guess of the parameters of
        ///the function. Upon completion, the vector contains the minimum X^2. </param>
        /// <returns>Upon return, the return value is the resulting X^2.</returns>
        public double FindMinimum(double[] parameters)
        {
            var x2 = new VectorFunction(ChiSquare);
            int numPars = parameters.Length;

            //Set the initial step size in gradient calculation
            var start = new double[numPars];
            for (int i = 0; i < numPars; i++)
            {
                // The gradient step is one tenth of each starting parameter, so a parameter that
                // starts at zero gets a zero step.
                start[i] = parameters[i] / 10;
            }
            var gd = new Gradient(x2, start);
            var cg = new ConjugateGradientMethod(numPars, x2, gd, Tolerance);

            double x;
            // Per the documentation, parameters is overwritten with the minimizing values.
            x = cg.FindMinimum(parameters);
            NumIterations = cg.NumIterations;

            return x;
        }
    }
}
