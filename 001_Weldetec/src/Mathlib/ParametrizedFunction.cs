using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// This class represent a parametrized 1-D function.
    /// </summary>
    public class ParametrizedFunction : IParametricFunction
    {
        /// <summary>
        /// The delegate takes x and the current parameter array.
        /// </summary>
        private readonly ParametricFunction _func;

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates an instance of the function.
        /// </summary>
        /// <param name="func"></param>
        public ParametrizedFunction(ParametricFunction func)
        {
            _func = func;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the parameters of the function.
        /// </summary>
        /// <value>The parameters.</value>
        public double[] Parameters { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets the value of the function at x.
        /// </summary>
        /// <param name="x">The value at which to evaluate the function.</param>
        /// <returns>The double.value.</returns>
        public double Value(double x)
        {
            return _func(x, Parameters);
        }
    }
}
