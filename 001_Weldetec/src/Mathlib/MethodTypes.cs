using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Called with the state (x, y) around each integration step, or to fill y with the scale of each
    /// component; returning false stops the integration.
    /// </summary>
    public delegate bool InterceptIntegration(double x, double[] y);

    /// <summary>
    /// Receives the state (x, y) as the integration records it.
    /// </summary>
    public delegate void ProcessResult(double x, double[] y);

    public enum IntegrationMethod { AdaptiveRungeKutta, BulirschStoer }

    /// <summary>
    /// Cubic and CubicSpline both give the natural cubic spline; Cubic is the default of a spline built from stored data.
    /// </summary>
    public enum InterpolationMethod { Cubic, CubicSpline, Linear }

    /// <summary>
    /// Which tolerances decide that an equation set is solved.
    /// </summary>
    public enum SolutionConvergenceCriterion { FunctionValue, Solution, FunctionValueAndSolution }

    public interface IVectorDifferentiation
    {
        /// <summary>
        /// Writes the derivatives at x into dfdx.
        /// </summary>
        void Df(double[] x, double[] dfdx);
    }
}
