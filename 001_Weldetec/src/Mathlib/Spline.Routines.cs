/*
 * Interpolates tabulated y(x) data, either piecewise linearly or with a cubic spline, and gives
 * first and second derivatives and integrals of the interpolant. For cubic interpolation the
 * constructor solves a tridiagonal system once for the second derivatives at the knots. Each query
 * then finds the knot interval around x, reusing the interval from the previous call when it still
 * fits, and evaluates the local polynomial. Dy, D2y and both Integrate overloads call Value first
 * so the stored interval is current. Arrays are held by reference, so copies and SplinePool
 * instances share them.
 */
namespace Weldetec.Mathlib {
    using System;

    public class Spline {
        double[] _x;
        double[] _y;
        double _dy1;
        double _dyn;
        int _n;
        double[] _dy2;
        double[] _u;
        /// <summary>
        /// _klo and _khi cache the last interval found by Value. They start on the first interval
        /// and are per-instance state that every query rewrites.
        /// </summary>
        int _klo = 0;
        int _khi = 1;

        /// <summary>
        /// 1.0E30 for both end slopes selects a natural spline, with zero second derivative at both
        /// ends.
        /// </summary>
        public Spline(double[] x, double[] y) : this(x, y, 1.0E30, 1.0E30) {
            Method = InterpolationMethod.Cubic;
        }

        /// <summary>
        /// This chain still goes through the cubic constructor, so second derivatives are always
        /// computed before Method is switched to the requested order.
        /// </summary>
        public Spline(double[] x, double[] y, InterpolationMethod interpolationOrder) : this(x, y, 1.0E30, 1.0E30) {
            Method = interpolationOrder;
        }

        public Spline(double[] x, double[] y, double dy1, double dyn) : this(x, y, dy1, dyn, InterpolationMethod.Cubic) {
        }

        /// <summary>
        /// x must be ascending for the interval search. Only Cubic computes _u and _dy2; for any
        /// other order here they stay null.
        /// </summary>
        internal Spline(double[] x, double[] y, double dy1, double dyn, InterpolationMethod order) {
            Method = order;
            _n = x.GetLength(0);
            if (_n < 2) throw new ArgumentException("Unable to create a spline unless the arrays contain two or more elements");
            if (y.GetLength(0) != _n) throw new ArgumentException("Inconsistent arrays given as arguments to Spline constuctor. Arrays were of different length");
            _x = x;
            _y = y;
            _dy1 = dy1;
            _dyn = dyn;
            if (order == InterpolationMethod.Cubic) _InitializeCubicSpline(x, y);
        }

        public InterpolationMethod Method { get; private set; }

        /// <summary>
        /// Passes the source's arrays rather than copies, so both splines read the same data.
        /// </summary>
        public Spline(Spline source) : this(source.x, source.y, source.u, source.dy2) {
            Method = source.Method;
        }

        /// <summary>
        /// Takes precomputed u and second-derivative arrays as given. It does not assign Method,
        /// _dy1 or _dyn.
        /// </summary>
        internal Spline(double[] x, double[] y, double[] u, double[] dy2) {
            _n = x.GetLength(0);
            if (_n < 2) throw new ArgumentException("Unable to create a spline unless the arrays contain two or more elements");
            if (y.GetLength(0) != _n) throw new ArgumentException("Inconsistent arrays given as arguments to Spline constuctor. Arrays were of different length");
            _x = x;
            _y = y;
            _u = u;
            _dy2 = dy2;
        }

        public double Value(double x) {
            int k;
            int khi = _khi;
            int klo = _klo;

            // Fast path: the cached interval still brackets x. Otherwise the neighbouring interval
            // on each side is tried before a full search.
            if (!(_x[klo] <= x && _x[khi] > x)) {
                // attempt to use klocal, didn't work. Try to search locally for the new one with 1 search outwards, check this before attempting to find
                // a new one

                if (klo - 1 >= 0 && _x[klo - 1] <= x && _x[klo] > x) {
                    khi = klo; klo = klo - 1;
                } else if (khi + 1 < _n && _x[khi] <= x && _x[khi + 1] > x) {
                    klo = khi; khi = khi + 1;
                } else {   // locate anew
                    // Bisection: with knots 0,1,2,3,4 and x=2.5, k=2 sets klo=2, then k=3 sets
                    // khi=3. Values outside the table end up in the first or last interval and are
                    // extrapolated from it.
                    klo = 0;
                    khi = _n - 1;
                    while (khi - klo > 1) {
                        k = (khi + klo) >> 1;
                        if (_x[k] > x) khi = k; else klo = k;
                    }
                }
            }
            // klo and khi now bracket the input value of x. 
            
            double h = _x[khi] - _x[klo];

            // Duplicate adjacent knots give a zero-width interval, which is rejected here instead
            // of dividing by zero.
            if (h == 0.0) 
                throw new ArgumentException("x array contains two identical values. Unable to interpolate");

            // a and b are the linear weights of the two knots. They sum to 1 and lie in [0,1]
            // inside the interval.
            double a = (_x[khi] - x) / h;
            double b = (x - _x[klo]) / h;
            double y;

            switch (Method) {
                case InterpolationMethod.Linear:
                    y = _y[klo] + (_y[khi] - _y[klo])*(x - _x[klo])/h;
                    break;
                default:
                    // Cubic spline value: linear interpolation plus a correction from the knot
                    // second derivatives, which vanishes at each knot where a or b is 0.
                    y = a*_y[klo] + b*_y[khi] + ((a*a*a - a)*_dy2[klo] + (b*b*b - b)*_dy2[khi])*(h*h)/6.0;
                    break;
            }
            // store parameters for reuse in next call
            _klo = klo;
            _khi = khi;

            return y;
        }

        /// <summary>
        /// Value is called only to refresh the cached interval; its result is discarded.
        /// </summary>
        public double Dy(double x) {
            Value(x);

            int khi = _khi;
            int klo = _klo;

            double h = _x[khi] - _x[klo];

            if (h == 0.0) throw new ArgumentException("x array contains two identical values. Unable to interpolate");

            double a = (_x[khi] - x)/h;
            double b = (x - _x[klo])/h;
            double dy;
            switch (Method) {
                case InterpolationMethod.Linear:
                    dy = (_y[khi] - _y[klo])/h;
                    break;
                default:
                    // This is the x-derivative of the cubic formula in Value, using da/dx = -1/h
                    // and db/dx = 1/h.
                    dy = (_y[khi] - _y[klo])/h - (3*a*a - 1.0)/6.0*h*_dy2[klo] + (3*b*b - 1.0)/6.0*h*_dy2[khi];
                    break;
            }

            return dy;
        }

        public double D2y(double x) {
            Value(x);

            int khi = _khi;
            int klo = _klo;

            double h = _x[khi] - _x[klo];

            if (h == 0.0) throw new ArgumentException("x array contains two identical values. Unable to interpolate");

            double a = (_x[khi] - x)/h;
            double b = (x - _x[klo])/h;
            double d2y;

            switch (Method) {
                case InterpolationMethod.Linear:
                    // A piecewise-linear interpolant has zero second derivative inside each
                    // interval.
                    d2y = 0.0;
                    break;
                default:
                    // The cubic's second derivative varies linearly between the two knot values.
                    d2y = a*_dy2[klo] + b*_dy2[khi];
                    break;
            }
            return d2y;
        }

        /// <summary>
        /// Integrates the interpolant from a to b in three parts: a partial first interval from a,
        /// whole intervals in between, and a partial last interval up to b. Reversed bounds return
        /// the negated integral and equal bounds return 0. A NaN bound matches no branch and also
        /// yields 0.
        /// </summary>
        public double Integrate(double a, double b) {
            double dyadx = 0.0; // a temporary variable to store accumulating integrals
            if (b > a) { // yep, normal use case
                int kapILow, kapIHigh;
                int kbpILow, kbpIHigh;

                // b is located first and a second, so kapILow/kapIHigh hold b's interval and
                // kbpILow/kbpIHigh hold a's. The cache ends on a's interval.
                double yb = Value(b);
                kapILow = _klo;
                kapIHigh = _khi;
                double ya = Value(a);
                kbpILow = _klo;
                kbpIHigh = _khi;

                if (kbpILow == kapILow && kbpIHigh == kapIHigh) { // a and b are in the same interval
                    double hsav = b - a;

                    switch (Method) {
                        case InterpolationMethod.Linear:
                            dyadx = 0.5 * hsav * (ya + yb);
                            break;
                        default:
                            // For a whole interval this gives the cubic spline integral
                            // h/2(y_j+y_j+1) - h³/24(y''_j+y''_j+1). For a partial piece, the
                            // second-derivative sum is scaled by the covered fraction hsav/h.
                            double a1 = (_dy2[kbpILow] + _dy2[kbpIHigh]) * hsav / (_x[kbpIHigh] - _x[kbpILow]);
                            dyadx = 0.5 * hsav * (ya + yb - hsav * hsav * a1 / 12);
                            break;
                    }

                } else {

                    double h1sav = _x[kbpIHigh] - a;
                    switch (Method) {
                        case InterpolationMethod.Linear:
                            dyadx = 0.5 * h1sav * (ya + _y[kbpIHigh]);
                            break;
                        default:
                            double a1 = (_dy2[kbpILow] + _dy2[kbpIHigh]) * h1sav / (_x[kbpIHigh] - _x[kbpILow]);
                            dyadx = 0.5 * h1sav * (ya + _y[kbpIHigh] - h1sav * h1sav * a1 / 12); 

                            break;
                    }

                    // accumulate intervening interval values
                    for (int j = kbpIHigh; j < kapILow; j++) {
                        // Whole intervals between a's upper knot and b's lower knot: with knots
                        // 0..4, a=0.5 and b=3.5, j runs over 1 and 2, covering [1,2] and [2,3].
                        h1sav = _x[j + 1] - _x[j];
                        switch (Method) {
                            case InterpolationMethod.Linear:
                                dyadx += 0.5 * h1sav * (_y[j] + _y[j + 1]);
                                break;
                            default:
                                dyadx += 0.5 * h1sav * (_y[j] + _y[j + 1] - h1sav * h1sav * (_dy2[j] + _dy2[j + 1]) / 12);
                                break;
                        }
                    }

                    // now the last bit
                    h1sav = b - _x[kapILow];
                    switch (Method) {
                        case InterpolationMethod.Linear:
                            dyadx += 0.5 * h1sav * (_y[kapILow] + yb);
                            break;
                        default:
                            double a1 = (_dy2[kapILow] + _dy2[kapIHigh]) * h1sav / (_x[kapIHigh] - _x[kapILow]);
                            dyadx += 0.5 * h1sav * (_y[kapILow] + yb - h1sav * h1sav * a1 / 12);

                            break;
                    }
                }




            } else if (b < a) { // error, but easy to fix
                return -Integrate(b, a);
            } else if ((b - a).Equals(0.0)) { // error, but non obvious
                return 0.0;
            }

            return dyadx;
        }

        /// <summary>
        /// Uses the same piecewise scheme as Integrate(a, b), but multiplies each piece's integral
        /// by f at the piece midpoint, approximating the integral of the spline times f. f is
        /// evaluated once per piece.
        /// </summary>
        public double Integrate(Func<double, double> f, double a, double b) {
            double dyadx = 0.0; // a temporary variable to store accumulating integrals
            if (b > a) { // yep, normal use case
                int kapILow, kapIHigh;
                int kbpILow, kbpIHigh;

                double yb = Value(b);
                kapILow = _klo;
                kapIHigh = _khi;
                double ya = Value(a);
                kbpILow = _klo;
                kbpIHigh = _khi;

                double midx, midy;

                if (kbpILow == kapILow && kbpIHigh == kapIHigh) { // a and b are in the same interval
                    double hsav = b - a;
                    midx = 0.5*(a + b);
                    midy = f(midx);
                    switch (Method) {
                        case InterpolationMethod.Linear:
                            dyadx = 0.5 * hsav * (ya + yb) * midy;
                            break;
                        default:
                            double a1 = (_dy2[kbpILow] + _dy2[kbpIHigh]) * hsav / (_x[kbpIHigh] - _x[kbpILow]);
                            dyadx = 0.5 * hsav * (ya + yb - hsav * hsav * a1 / 12) * midy;
                            break;
                    }

                } else {

                    double hsav = _x[kbpIHigh] - a;
                    midx = 0.5*(a + _x[kbpIHigh]);
                    midy = f(midx);

                    switch (Method) {
                        case InterpolationMethod.Linear:
                            dyadx = 0.5 * hsav * (ya + _y[kbpIHigh]) * midy;
                            break;
                        default:
                            double a1 = (_dy2[kbpILow] + _dy2[kbpIHigh]) * hsav / (_x[kbpIHigh] - _x[kbpILow]);
                            dyadx = 0.5 * hsav * (ya + _y[kbpIHigh] - hsav * hsav * a1 / 12) * midy;

                            break;
                    }

                    // accumulate intervening interval values
                    for (int j = kbpIHigh; j < kapILow; j++) {
                        hsav = _x[j + 1] - _x[j];
                        midx = 0.5 * (_x[j] + _x[j + 1]);
                        midy = f(midx);
                        switch (Method) {
                            case InterpolationMethod.Linear:
                                dyadx += 0.5 * hsav * (_y[j] + _y[j + 1]) * midy;
                                break;
                            default:
                                dyadx += 0.5 * hsav * (_y[j] + _y[j + 1] - hsav * hsav * (_dy2[j] + _dy2[j + 1]) / 12) * midy;
                                break;
                        }
                    }

                    // now the last bit
                    hsav = b - _x[kapILow];
                    midx = 0.5 * (_x[kapILow] + b);
                    midy = f(midx);
                    switch (Method) {
                        case InterpolationMethod.Linear:
                            dyadx += 0.5 * hsav * (_y[kapILow] + yb) * midy;
                            break;
                        default:
                            double a1 = (_dy2[kapILow] + _dy2[kapIHigh]) * hsav / (_x[kapIHigh] - _x[kapILow]);
                            dyadx += 0.5 * hsav * (_y[kapILow] + yb - hsav * hsav * a1 / 12) * midy;

                            break;
                    }
                }




            } else if (b < a) { // error, but easy to fix
                return -Integrate(f, b, a);
            } else if ((b - a).Equals(0.0)) { // error, but non obvious
                return 0.0;
            }

            return dyadx;
        }


        /// <summary>
        /// These accessors return the internal arrays themselves, not copies.
        /// </summary>
        public double[] x { get { return _x; } }

        public double[] y { get { return _y; } }

        public double[] u { get { return _u; } }

        public double[] dy2 { get { return _dy2; } }

        /// <summary>
        /// Bounds of the interval found by the most recent Value call.
        /// </summary>
        public int iLow { get { return _klo; } }

        public int iHigh { get { return _khi; } }

        void _Locate(double x, out int klo, out int khi) {
            klo = 0;
            khi = _n - 1;
            int k;
            while (khi - klo > 1) {
                k = (khi + klo) >> 1;
                if (_x[k] > x) khi = k; else klo = k;
            }
        }

        /// <summary>
        /// Solves the tridiagonal system for the knot second derivatives. A forward sweep stores
        /// elimination factors in _dy2 and reduced right-hand sides in _u; back substitution then
        /// turns _dy2 into the second derivatives.
        /// </summary>
        void _InitializeCubicSpline(double[] x, double[] y) {
            // u and y2 must have lengths of 1 less than and equal to length of x and y, respectively
            // assume x and y have same lengths

            _u = new double[_n - 1];
            _dy2 = new double[_n];

            // An end slope above 0.99e30 means a natural end. Otherwise the first row enforces
            // y'(x0) = _dy1.
            if (_dy1 > 0.99e30) { // natural spline
                // at the boundary either y'' = 0 (in other cases y'' could be chosen to satisfy a differente boundary condition)
                _dy2[0] = _u[0] = 0.0;
            } else { // user specified first derivative at the lower boundary
                _dy2[0] = -0.5;
                _u[0] = (3.0/(x[1] - x[0]))*((y[1] - y[0])/(x[1] - x[0]) - _dy1);
            }
            double sig, p; // temporary working variables, not worth keeping around

            // performed row reduction on sparse tri-diagonal matrix which allows us to see solution
            for (int i = 1; i < _n - 1; i++) { // triangularize the tri-diagonal matrix
                // sig is the relative position of x[i] between its neighbours: 0.5 for equally
                // spaced knots, where a natural start gives p = 2 and _dy2[1] = -0.25.
                sig = (x[i] - x[i - 1])/(x[i + 1] - x[i - 1]);
                p = sig*_dy2[i - 1] + 2.0;
                _dy2[i] = (sig - 1.0)/p;
                _u[i] = (y[i + 1] - y[i])/(x[i + 1] - x[i]) - (y[i] - y[i - 1])/(x[i] - x[i - 1]);
                _u[i] = (6.0*_u[i]/(x[i + 1] - x[i - 1]) - sig*_u[i - 1])/p;
            }

            double qn1, un1;

            // Same choice at the upper end: natural, or a row enforcing y'(x[n-1]) = _dyn.
            if (_dyn > 0.99e30) { // natural spline
                qn1 = un1 = 0.0;
            } else {
                qn1 = 0.5;
                un1 = 3.0/(x[_n - 1] - x[_n - 2])*(_dyn - (y[_n - 1] - y[_n - 2])/(x[_n - 1] - x[_n - 2]));
            }
            // Closes the system. With n=2 and both ends natural this gives 0, and back
            // substitution then sets _dy2[0] to 0 too, so the cubic reduces to the straight line.
            _dy2[_n - 1] = (un1 - qn1*_u[_n - 2])/(qn1*_dy2[_n - 2] + 1.0);

            // now back solve for fitted values C, this how we get the second derivative
            for (int k = _n - 2; k >= 0; k--) { // fitted values of second derivative
                // Back substitution from the top knot down, each value depending on the one above
                // it.
                _dy2[k] = _dy2[k]*_dy2[k + 1] + _u[k];
            }
        }

    }
}
