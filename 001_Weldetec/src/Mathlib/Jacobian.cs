/*
 * Sets up a Jacobian of a vector map from per-coordinate step sizes and a differentiation method,
 * Ridders by default. It takes its dimension from stepSizes.Length and sizes an array for one
 * Gradient per component.
 */
namespace Weldetec.Mathlib {
    using System;
    using MathInterface;

    public class Jacobian {
        double[] _stepSizes;
        IDifferentiation _diffMethod;
        VectorMap _f;
        Gradient[] _gradientVector; // one gradient for each scalar function
        int _n;

        public Jacobian(VectorMap f, IDifferentiation diffMethod, double[] stepSizes) {
            _n = stepSizes.Length;
            _f = f;
            _diffMethod = diffMethod;
            _stepSizes = stepSizes;
            _gradientVector = new Gradient[_n];
            throw new NotImplementedException("Jacobian not implemented");
        }

        public Jacobian(VectorMap f, double[] stepSizes) : this(f, new RiddersDifferentiationMethod(), stepSizes) {
        }

        public void Df(double[] x, double[,] dfdx) {
        }
    }
}
