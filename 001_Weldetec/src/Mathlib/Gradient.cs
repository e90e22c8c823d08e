/*
 * Computes a numerical gradient by differentiating a vector function along one coordinate at a
 * time. Each coordinate has a ProjectedVectorFunction, which turns the vector function into a
 * one-variable function by writing its argument into that slot of a shared vector. Gradient points
 * a single IDifferentiation at each projection in turn, with that coordinate's step size, and
 * restores the coordinate afterwards.
 */
namespace Weldetec.Mathlib {
    using System;
    using MathInterface;

    public class ProjectedVectorFunction {
        public ProjectedVectorFunction(VectorFunction vf, int coordinateIndex) {
            SelectedCoordinateIndex = coordinateIndex;
            Func = vf;
        }

        public int SelectedCoordinateIndex { get; set; }

        public VectorFunction Func { get; set; }

        public double[] Vector { get; set; }

        /// <summary>
        /// Overwrites Vector[SelectedCoordinateIndex] in place, so Vector must be set first, and
        /// whoever owns that array sees the change.
        /// </summary>
        public double Value(double x) {
            Vector[SelectedCoordinateIndex] = x;
            return Func(Vector);
        }
    }

    public class Gradient : INumericalVectorDifferentiation, IVectorDifferentiation {
        ProjectedVectorFunction[] _projections;
        public Gradient(VectorFunction f, IDifferentiation diffMethod, double[] stepSizes) {
            StepSizes = stepSizes;
            DifferentiationMethod = diffMethod;
            Func = f;
            int n = stepSizes.Length;
            Dimension = n;
            _projections = new ProjectedVectorFunction[n];
            for (int j = 0; j < n; j++) {
                _projections[j] = new ProjectedVectorFunction(f, j);
            }

        }

        public Gradient(VectorFunction f, double[] stepSizes) : this(f, new RiddersDifferentiationMethod(), stepSizes) {
        }

        public int Dimension { get; set; }

        public double[] StepSizes { get; set; }


        public virtual IDifferentiation DifferentiationMethod { get; set; }

        public VectorFunction Func { get; set; }

        /// <summary>
        /// x is passed to each projection by reference and overwritten during differentiation, so
        /// each coordinate is restored right after its derivative. StepSizes, the projections and
        /// dfdx must all have at least x.Length entries.
        /// </summary>
        public void Df(double[] x, double[] dfdx) {
            int n = x.Length;
            for (int j = 0; j < n; j++) {
                double xsave = x[j];
                _projections[j].Vector = x;
                DifferentiationMethod.StepSize = StepSizes[j];
                DifferentiationMethod.Func = _projections[j].Value;
                dfdx[j] = DifferentiationMethod.Df(xsave);
                x[j] = xsave;
            }
        }

    }
}
