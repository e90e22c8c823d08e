/*
 * A Gradient that always uses a new Ridders differentiation method with the given step sizes.
 */
namespace Weldetec.Mathlib {
    using MathInterface;

    public class GradientUsingRiddersMethod : Gradient {
        public GradientUsingRiddersMethod(VectorFunction f, double[] stepSizes)
            : base(f, new RiddersDifferentiationMethod(), stepSizes) {
        }

    }


}
