namespace Weldetec.Mathlib {
    using System;
    using Weldetec.Framework;

    /// <summary>
    /// Ridders' method: central differences with step shrinking by CON, extrapolated in a Neville
    /// tableau. Error holds the estimate for the last answer.
    /// </summary>
    public class RiddersDifferentiationMethod : IDifferentiation {

        public Func<double, double> Func { get; set; }
        public double StepSize { get; set; }
// ReSharper disable once InconsistentNaming
// ReSharper disable once FieldCanBeMadeReadOnly.Local
        double[,] _a;

    const double CON = 1.4;
    const double CON2 = (CON*CON);
    const double BIG = 1.0E30;
    const int NTAB = 10;
    const double SAFE = 2.0;

        public double Error;

        public RiddersDifferentiationMethod() {
            StepSize = double.NaN;
            Func = null;
            _a = new double[NTAB, NTAB];
        }

        public RiddersDifferentiationMethod(Func<double, double> f, double initialStepSize) {
            StepSize = initialStepSize;
            Func = f;
            _a = new double[NTAB, NTAB];
        }

        public double Df(double x) {
            // Equals is used because NaN == NaN is false. This detects an unset step.
            if (StepSize.Equals(double.NaN))
                ErrorHandler.Error("RiddersDifferentiationMethod.Df: StepSize has not been set");

            if (Func == null)
                ErrorHandler.Error("RiddersDifferentiationMethod.Df: Function has not been set");
            
            double step = StepSize;
            int i, j;
            double err, fac, h;
            double answer = double.NaN;

            if (step == 0.0)
                ErrorHandler.Error("RiddersDifferentiationMethod.Df: step must be nonzero");

            h = step;
            _a[0, 0] = (Func(x + h) - Func (x - h))/(2.0*h);
            Error = BIG;

            // At most NTAB = 10 steps; the final step is the initial step divided by 1.4^9, about
            // 1/20.7.
            for (i = 1; i < NTAB; i++) {
                // Try new, smaller step size
                h /= CON;
                _a[0, i] = (Func(x + h) - Func(x - h))/(2.0*h);
                fac = CON2;
                for (j = 1; j <= i; j++) {
                    // Compute extrapolations of various orders,
                    // requiring no new function evaluations
                    _a[j, i] = (_a[j - 1, i]*fac - _a[j - 1, i - 1])/(fac - 1.0);
                    fac = CON2*fac;
                    err = Math.Max(Math.Abs(_a[j, i] - _a[j - 1, i]), Math.Abs(_a[j, i] - _a[j - 1, i - 1]));
                    // The error strategy is to compare each new
                    // extrapolation to one order lower, both
                    //at the present stepSize and the previous one
                    if (err <= Error) {
                        Error = err;
                        answer = _a[j, i];
                    }
                }
                // If higher order is worse by a significant factor
                // SAFE, then quit.
                if (Math.Abs(_a[i, i] - _a[i - 1, i - 1]) >= SAFE*Error) break;
            }
            // Remains NaN only if no extrapolation error was finite.
            return answer;
        }
    }
}
