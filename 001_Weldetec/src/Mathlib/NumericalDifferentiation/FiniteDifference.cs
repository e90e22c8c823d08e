/*
 * Central-difference derivative (f(x+h) - f(x-h)) / (2h) with the configured StepSize, using two
 * function evaluations per call. For example, f = x², x = 3 and h = 0.1 give (9.61 - 8.41) / 0.2 =
 * 6.
 */
namespace Weldetec.Mathlib.NumericalDifferentiation {
    using System;

    public class FiniteDifference : IDifferentiation {
        public Func<double, double> Func { get; set; }

        public double StepSize { get; set; }

        public double Df(double x) {
            double step = StepSize;
            double fplus = Func(x + step);
            double fminus = Func(x - step);
            double derivative = (fplus - fminus)/(2.0*step);
            return derivative;
        }

    }
}
