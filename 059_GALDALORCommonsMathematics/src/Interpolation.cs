/*
 * Interpolates one-dimensional x/y samples, either linearly or with a cubic spline. Every
 * constructor funnels into _Initialize. That method stores the sample arrays, optionally checks
 * that x is strictly increasing, and builds a Weldetec spline plus a FunctionOptimization helper.
 * Value, derivative and integral queries go to the spline, and bounded extremum searches go to the
 * optimizer. Intersections with another function are refined segment by segment by EquationSolver.
 * With a single sample no spline is built, and every query treats the data as the constant y of
 * that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Mathematics
{
    public struct Point
    {
        /// <summary>
        /// ": this()" initializes the struct before the auto-property setters run, which older C#
        /// versions require when a struct constructor assigns through properties.
        /// </summary>
        public Point(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Interpolation
    {
        /// <summary>
        /// Stays null when only one sample is given. Every method that uses it checks the
        /// single-sample case first.
        /// </summary>
        private Weldetec.Mathlib.Spline _spline;
        private FunctionOptimization _functionOptimizer;
        private double[] _xValues, _yValues;
        public InterpolationMethod Method
        {
            get { return _method; }
            // Changing the method rebuilds the spline from the stored samples with ordering
            // validation off. Assigning the current value does nothing.
            set { if (value != _method) { _method = value; _Initialize(_xValues, _yValues, false, value); } }
        }

        public Interpolation(IEnumerable<double> xValues, IEnumerable<double> yValues, InterpolationMethod method)
            : this(xValues, yValues, true, method) { }

        private InterpolationMethod _method = InterpolationMethod.CubicSpline;
        public Interpolation(IEnumerable<double> xValues, IEnumerable<double> yValues,
            bool validateOrdering = true, InterpolationMethod method = InterpolationMethod.CubicSpline)
        {
            // Materializes both sequences once so their lengths can be compared. Later changes to
            // the source collections do not reach the interpolation.
            var xVals = xValues.ToArray();
            var yVals = yValues.ToArray();

            if (xVals.Length != yVals.Length) throw new ArgumentException("X and Y collections must have same number of entries");
            if (xVals.Length < 1) throw new ArgumentException("Points collection must have at least one entry");

            _Initialize(xVals, yVals, validateOrdering, method);
        }

        /// <summary>
        /// An argument typed exactly as List&lt;Point&gt; binds here, with validation and cubic
        /// spline. Other point sequences go through the next constructor, which copies them into a
        /// list first.
        /// </summary>
        public Interpolation(List<Point> points) : this(points, true, InterpolationMethod.CubicSpline) { }
        public Interpolation(IEnumerable<Point> points, bool validateOrdering = true, InterpolationMethod method = InterpolationMethod.CubicSpline)
            : this(new List<Point>(points), validateOrdering, method)
        {
        }

        public Interpolation(List<Point> points, bool validateOrdering,
            InterpolationMethod method = InterpolationMethod.CubicSpline)
        {
            if (points.Count < 1) throw new ArgumentException("Points collection must have at least one entry", "points");

            double[] vals_x = new double[points.Count], vals_y = new double[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];
                vals_x[i] = p.X;
                vals_y[i] = p.Y;
            }

            _Initialize(vals_x, vals_y, validateOrdering, method);
        }

        public int NumberOfRootBrackets { get; set; }

        /// <summary>
        /// Projects items to points with the two selectors, then builds through the
        /// List&lt;Point&gt; constructor, so an empty input throws ArgumentException.
        /// </summary>
        public static Interpolation Create<T>(IEnumerable<T> values, Func<T, double> xValueSelector, Func<T, double> yValueSelector,
            InterpolationMethod method, bool validateOrdering = true)
        {
            var list = new List<Point>(values.Select(value => new Point(xValueSelector(value), yValueSelector(value))));
            return new Interpolation(list, validateOrdering, method);
        }

        public static Interpolation Create<T>(IEnumerable<T> values, Func<T, double> xValueSelector, Func<T, double> yValueSelector,
            bool validateOrdering = true)
        {
            return Create(values, xValueSelector, yValueSelector, InterpolationMethod.CubicSpline, validateOrdering);
        }

        private void _Initialize(double[] xValues, double[] yValues, bool validateOrdering, InterpolationMethod m)
        {
            _method = m;
            _xValues = xValues;
            _yValues = yValues;
            // Default bracket count for FindIntersections. Because a Method change also runs this
            // method, a custom value is lost on such a change.
            NumberOfRootBrackets = 10;

            // A single sample needs no ordering check or spline, so _spline and _functionOptimizer
            // are left unset here.
            if (_xValues.Length == 1) return;

            if (validateOrdering)
            {
                for (int i = 1; i < xValues.Length; i++)
                {
                    // Equal neighbours are rejected as well: x = {0, 1, 1} fails at i = 2.
                    if (xValues[i] <= xValues[i - 1])
                    {
                        throw new ArgumentException("X values array is not ordered correctly. Values must be ordered in strictly increasing X");
                    }
                }
            }
            _spline = new Weldetec.Mathlib.Spline(_xValues, _yValues, m == InterpolationMethod.Linear ? Weldetec.Mathlib.InterpolationMethod.Linear : Weldetec.Mathlib.InterpolationMethod.CubicSpline);
            _functionOptimizer = new FunctionOptimization();
        }
        
        public double GetValueAt(double x)
        {
            // A single sample acts as a constant function. The value is that y everywhere, the
            // derivative is zero, and the integral is y times the signed width.
            if (_xValues.Length == 1) return _yValues[0];
            return _spline.Value(x);
        }

        public double GetDerivative(double x)
        {
            if (_xValues.Length == 1) return 0;
            return _spline.Dy(x);
        }

        public double Integrate(double x0, double x1)
        {
            // With y = 3, integrating from 1 to 4 gives 9, and from 4 to 1 gives -9.
            if (_xValues.Length == 1) return (x1 - x0) * _yValues[0];
            return _spline.Integrate(x0, x1);
        }

        
        /// <summary>
        /// Accepts the bounds in either order, and equal bounds throw. FunctionOptimization
        /// searches the spline value function between them. FindMaximum below mirrors this, with
        /// minx and miny holding the maximum.
        /// </summary>
        public Point FindMinimum(double x0, double x1)
        {
            if (_xValues.Length == 1) return new Point(_xValues[0], _yValues[0]);

            double minx, miny;
            if (x0 < x1)
                _functionOptimizer.FindMinimum(_spline.Value, x0, x1, out minx, out miny);
            else if (x0 > x1)
                _functionOptimizer.FindMinimum(_spline.Value, x1, x0, out minx, out miny);
            else throw new ArgumentException("GetMinimum: Zero interval length");
            return new Point { X = minx, Y = miny };
        }

        public Point FindMaximum(double x0, double x1)
        {
            if (_xValues.Length == 1) return new Point(_xValues[0], _yValues[0]);
            double minx, miny;
            if (x0 < x1)
                _functionOptimizer.FindMaximum(_spline.Value, x0, x1, out minx, out miny);
            else if (x0 > x1)
                _functionOptimizer.FindMaximum(_spline.Value, x1, x0, out minx, out miny);
            else throw new ArgumentException("GetMaximum: Zero interval length");
            return new Point { X = minx, Y = miny };
        }

        /// <summary>
        /// The sample with the smallest y (the first one on ties) serves as the guide. Linear
        /// interpolation has its extrema at samples, and an end sample has only one neighbour, so
        /// in those cases the sample itself is returned. Otherwise the spline is searched between
        /// the two neighbouring samples. For example, y = {5, 2, 4} at x = {0, 1, 2} picks index 1
        /// and searches x from 0 to 2.
        /// </summary>
        public Point FindMinimum()
        {
            if (_xValues.Length == 1) return new Point(_xValues[0], _yValues[0]);
            int l = _xValues.Length;
            int xind = 0;
            for (int i = 1; i < l; i++)
                if (_yValues[i] < _yValues[xind])
                    xind = i;
            if (Method == InterpolationMethod.Linear || xind == 0 || xind == l - 1)
                return new Point(_xValues[xind], _yValues[xind]);
            else
            {
                double x0 = _xValues[xind - 1], x1 = _xValues[xind + 1];
                return FindMinimum(x0, x1);
            }
        }

        public Point FindMaximum()
        {
            if (_xValues.Length == 1) return new Point(_xValues[0], _yValues[0]);
            int l = _xValues.Length;
            int xind = 0;
            for (int i = 1; i < l; i++)
                if (_yValues[i] > _yValues[xind])
                    xind = i;
            if (Method == InterpolationMethod.Linear || xind == 0 || xind == l - 1)
                return new Point(_xValues[xind], _yValues[xind]);
            else
            {
                double x0 = _xValues[xind - 1], x1 = _xValues[xind + 1];
                return FindMaximum(x0, x1);
            }
        }
        /// <summary>
        /// Compares the samples inside [x0, x1] with the interpolated values at both ends; the
        /// spline between samples is not searched. The bounds may come in either order, and an
        /// interval starting past the last sample throws. FindGlobalMaximum mirrors this for the
        /// largest value.
        /// </summary>
        public Point FindGlobalMinimum(double x0, double x1)
        {
            if (_xValues.Length == 1) return new Point(_xValues[0], _yValues[0]);
            if (x0 > x1) return FindGlobalMinimum(x1, x0);
            if (x0 > _xValues[_xValues.Length - 1]) throw new ArgumentException(string.Format(("Interpolation contains no data in the requested interval")));
            int l = _xValues.Length;
            int xind = 0;
            // xind is bumped past every sample left of x0, so it lands on the first sample inside
            // the interval and then follows the smallest y in range. The scan stops at the first
            // sample past x1. For example, x = {0, 1, 2, 3}, y = {4, 1, 3, 0} and interval [0.5,
            // 2.5] give xind = 1 with candidate y 1, and the sample at x = 3 is never reached.
            for (int i = 0; i < l; i++)
            {
                if (_xValues[i] > x1) break;
                if (_xValues[i] < x0) xind++;
                else if (_yValues[i] < _yValues[xind])
                    xind = i;
            }
            if (xind >= _xValues.Length)
                xind = _xValues.Length - 1;
            double val0 = GetValueAt(x0);
            double val1 = GetValueAt(x1);
            double minval = _yValues[xind];
            double minx = _xValues[xind];
            // If no sample lies inside the interval, xind points beyond x1, so the value at x0
            // replaces the candidate outright. The x1 end is then compared as usual.
            if (val0 < minval || _xValues[xind] < x0 || _xValues[xind] > x1)
            {
                minval = val0;
                minx = x0;
            }
            if (val1 < minval)
            {
                minval = val1;
                minx = x1;
            }
            return new Point(minx, minval);
        }

        public Point FindGlobalMaximum(double x0, double x1)
        {
            if (_xValues.Length == 1) return new Point(_xValues[0], _yValues[0]);
            if (x0 > x1) return FindGlobalMaximum(x1, x0);
            if (x0 > _xValues[_xValues.Length - 1]) throw new ArgumentException(string.Format(("Interpolation contains no data in the requested interval")));
            int l = _xValues.Length;
            int xind = 0;
            for (int i = 0; i < l; i++)
            {
                if (_xValues[i] > x1) break;
                if (_xValues[i] < x0) xind++;
                else if (_yValues[i] > _yValues[xind])
                    xind = i;
            }
            double val0 = GetValueAt(x0);
            double val1 = GetValueAt(x1);
            double maxval = _yValues[xind];
            double maxx = _xValues[xind];
            if (val0 > maxval || _xValues[xind] < x0 || _xValues[xind] > x1)
            {
                maxval = val0;
                maxx = x0;
            }
            if (val1 > maxval)
            {
                maxval = val1;
                maxx = x1;
            }
            return new Point(maxx, maxval);
        }

        /// <summary>
        /// Uses the full sample range as the interval, so at least two samples are needed.
        /// </summary>
        public double[] FindIntersections(Func<double, double> f)
        {
            if (_xValues.Length == 1) throw new InvalidOperationException("Unable to intersect, intersection interval is not specified. Use a different intersection method.");
            double x0 = _xValues[0], x1 = _xValues[_xValues.Length - 1];

            return FindIntersections(f, x0, x1);
        }

        /// <summary>
        /// Finds the x where this interpolation equals f on [a, b], with the bounds in either
        /// order. Each bracket with a sign change in the difference is refined by EquationSolver,
        /// starting at its midpoint with a step of a tenth of its width and tolerance 1e-6. A
        /// bracket whose ends have the same sign is skipped, so an even number of crossings inside
        /// it yields no root.
        /// </summary>
        public double[] FindIntersections(Func<double, double> f, double a, double b)
        {
            if (a > b) return FindIntersections(f, b, a);
            double tolx = 1e-06;
            List<double> roots = new List<double>();
            var solver = new EquationSolver { NumberOfBracketingSteps = NumberOfRootBrackets };
            // For a single sample the interpolation is the constant y, so [a, b] is cut into
            // NumberOfRootBrackets equal pieces. For example, a = 0, b = 1 with 10 brackets gives
            // pieces of width 0.1.
            if (_xValues.Length == 1)
            {
                double xstep = (b - a) / NumberOfRootBrackets;
                double val = _yValues[0];
                for (int i = 0; i < NumberOfRootBrackets; i++)
                {
                    double xa = a + i * xstep, xb = a + (i + 1) * xstep;
                    double valXa = val - f(xa), valXb = val - f(xb);
                    // Math.Sign gives 0 for an exact zero, so a root lying on a bracket end lets
                    // both adjacent brackets qualify. Distinct then merges only results that are
                    // exactly equal.
                    if (Math.Sign(valXa) != Math.Sign(valXb))
                    {
                        double xgrad = (xb - xa) / 10;
                        double root;
                        if (solver.TryFindRoot(x => val - f(x), (xa + xb) / 2, xa, xb, xgrad, tolx, out root) && root >= a && root <= b)
                        {
                            roots.Add(root);
                        }
                    }
                }
                return roots.Distinct().ToArray();
            }
            else
            {
                // Here the brackets are the sample segments overlapping [a, b]. Signs are taken at
                // the sample x values, which may lie outside [a, b], and roots outside [a, b] are
                // dropped afterwards.
                for (int i = 0; i < _xValues.Length - 1; i++)
                {
                    double xa = _xValues[i];
                    double xb = _xValues[i + 1];
                    if (xb < a) continue;
                    if (xa > b) break;
                    var valXa = _yValues[i] - f(xa);
                    var valXb = _yValues[i + 1] - f(xb);
                    if (Math.Sign(valXa) != Math.Sign(valXb))
                    {
                        var xgrad = (xb - xa) / 10;
                        double root;
                        if (solver.TryFindRoot(x => GetValueAt(x) - f(x), (xa + xb) / 2, xa, xb, xgrad, tolx, out root) && root >= a && root <= b)
                        {
                            roots.Add(root);
                        }
                    }
                }
                return roots.Distinct().ToArray();
            }
        }
    }
}
