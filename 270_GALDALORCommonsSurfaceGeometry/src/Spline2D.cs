using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class Spline2D
    {
        private EnumSplineType _splineType = EnumSplineType.Hermite;
        private EnumEllipseType _ellipseType = EnumEllipseType.Undefined;

        // data points
        int _n;
        double[] _t;
        double[] _y;

        // extrapolation conditions
        EnumEndCondition _condBegin;
        double _valBegin;

        EnumEndCondition _condEnd;
        double _valEnd;

        // Hermite coefficients 
        double[] _ypp;

        // Ellipse segment parameters
        double _y0;
        double _cosPhi;
        double _sinPhi;
        double _a;
        double _b;
        string _cosOrSin;
        bool _traverseBackwards;
        double _tStart = 0.0;
        public bool IsValid
        {
            get
            {
                return (_n > 0);
            }
        }
        public void CreateEllipse(int n, double[] t, double[] y, double y0, double cosPhi, double sinPhi, double a, double b,
            string cosOrSin, bool traverseBackwards, double tStart)
        {
            _splineType = EnumSplineType.Hermite;
            _ellipseType = EnumEllipseType.EllipseArc;
            _condBegin = EnumEndCondition.FirstDerivative;
            _condEnd = EnumEndCondition.FirstDerivative;

            _n = n;
            _t = t;
            _tStart = tStart;
            _y = y;
            _y0 = y0;
            _cosPhi = cosPhi;
            _sinPhi = sinPhi;
            _a = a;
            _b = b;
            _cosOrSin = cosOrSin;
            _traverseBackwards = traverseBackwards;
        }
        public void CreateCircle(int n, double[] t, double[] y, double y0, double cosPhi, double sinPhi, double a, double b,
            string cosOrSin, bool traverseBackwards, double tStart)
        {
            _splineType = EnumSplineType.Hermite;
            _ellipseType = EnumEllipseType.CircleArc;
            _condBegin = EnumEndCondition.FirstDerivative;
            _condEnd = EnumEndCondition.FirstDerivative;

            _n = n;
            _t = t;
            _tStart = tStart;
            _y = y;
            _y0 = y0;
            _cosPhi = cosPhi;
            _sinPhi = sinPhi;
            _a = a;
            _b = b;
            _cosOrSin = cosOrSin;
            _traverseBackwards = traverseBackwards;
        }

        public void Create(int n, double[] t, double[] y, EnumEndCondition condBegin, double valBegin, EnumEndCondition condEnd, double valEnd, EnumSplineType type)
        {
            _splineType = type;
            _n = n;
            _t = t;
            _y = y;
            _condBegin = condBegin;
            _valBegin = valBegin;

            _condEnd = condEnd;
            _valEnd = valEnd;

            switch (_splineType)
            {
                case EnumSplineType.Hermite:
                    SplineHermite.Create(_n, _t, _y, _condBegin, _valBegin, _condEnd, _valEnd, ref _ypp);
                    break;
                case EnumSplineType.Cubic:
                    SplineCubic.Create(_n, _t, _y, _condBegin, _valBegin, _condEnd, _valEnd, out _ypp);
                    break;
            }
        }

        public void Create(int n, double[] t, double[] y, EnumEndCondition condBegin, double valBegin, EnumEndCondition condEnd, double valEnd)
        {
            this.Create(n, t, y, condBegin, valBegin, condEnd, valEnd, EnumSplineType.Cubic);
        }

        public void SetCubic(           // for creating a spline segment with known coefficients
            int n,                      // number of data points
            double[] t,     // abscissas of the support points
            double[] y,     // Ordinates of the support points
            double[] ypp) // Second derivatives, Hermite coefficients
        {
            _splineType = EnumSplineType.Cubic;
            _n = n;
            _t = t;
            _y = y;
            _ypp = ypp;
        }

        /// <summary>
        /// Returns the value at t. For circle arcs t is an arc length, for ellipse arcs it is the
        /// angle itself, and for splines a given tInterval selects the piece directly instead of
        /// searching all _n points.
        /// </summary>
        public double GetY(double t, int? tInterval = null)
        {
            double y = 0.0;

            if (_ellipseType == EnumEllipseType.EllipseArc)
            {
                if(_traverseBackwards)
                {
                    // Backwards traversal mirrors the angle, so t and -t give the same point on
                    // opposite sides of angle 0.
                    t = -1.0 * t;
                }
                if (_cosOrSin == "cos")
                {
                    y = _y0 + _a * Math.Cos(t) * _cosPhi - _b * Math.Sin(t) * _sinPhi;
                }
                else
                {
                    y = _y0 + _a * Math.Cos(t) * _sinPhi + _b * Math.Sin(t) * _cosPhi;
                }
            }
            else if (_ellipseType == EnumEllipseType.CircleArc)
            {
                // Arc length over radius gives the angle, e.g. _a = 2 and t = π give π/2 before
                // _tStart is added.
                t = t / _a;

                // Negating before adding _tStart makes the arc run clockwise from the same start
                // angle.
                if(_traverseBackwards)
                {
                    t = -1.0 * t;
                }
                // Ellipse arcs take no _tStart; only circle arcs are offset by it.
                t = t + _tStart;

                if (_cosOrSin == "cos")
                {
                    y = _y0 + _a * Math.Cos(t) * _cosPhi - _b * Math.Sin(t) * _sinPhi;
                }
                else
                {
                    y = _y0 + _a * Math.Cos(t) * _sinPhi + _b * Math.Sin(t) * _cosPhi;
                }
            }
            else {
                if (_splineType == EnumSplineType.Hermite)
                {
                    if (tInterval.HasValue)
                    {
                        y = SplineHermite.GetY(tInterval.Value, t, _t, _y, _ypp);
                    }
                    else
                    {
                        y = SplineHermite.GetY(t, _n, _t, _y, _ypp);
                    }
                }
                else if (_splineType == EnumSplineType.Cubic)
                {
                    if (tInterval.HasValue)
                    {
                        y = SplineCubic.GetY(tInterval.Value, t, _t, _y, _ypp);
                    }
                    else
                    {
                        y = SplineCubic.GetY(t, _n, _t, _y, _ypp);
                    }
                }
            }
            return y;
        }
        /// <summary>
        /// dY and ddY are passed by ref, and for Hermite splines only dY is written; ddY keeps
        /// whatever the caller passed in.
        /// </summary>
        public void GetDerivatives(double t, ref double dY, ref double ddY, int? tInterval = null)
        {
            if (_ellipseType == EnumEllipseType.EllipseArc)
            {
                if (_traverseBackwards)
                {
                    t = -1.0 * t;
                }
                if (_cosOrSin == "cos")
                {
                    dY = -_a * _cosPhi * Math.Sin(t) - _b * _sinPhi * Math.Cos(t);
                    ddY = -_a * _cosPhi * Math.Cos(t) + _b * _sinPhi * Math.Sin(t);
                }
                else
                {
                    dY = -_a * _sinPhi * Math.Sin(t) + _b * _cosPhi * Math.Cos(t);
                    ddY = -_a * _sinPhi * Math.Cos(t) - _b * _cosPhi * Math.Sin(t);
                }
                // The chain rule for -t flips the sign of the first derivative only, because the
                // second derivative picks up (-1)² = 1.
                if (_traverseBackwards)
                {
                    dY = dY * -1.0;
                }
            }
            else if (_ellipseType == EnumEllipseType.CircleArc)
            {
                t = t / _a;

                if (_traverseBackwards)
                {
                    t = -1.0 * t;
                }
                t = t + _tStart;

                if (_cosOrSin == "cos")
                {
                    dY = -_a * _cosPhi * Math.Sin(t) - _b * _sinPhi * Math.Cos(t);
                    ddY = -_a * _cosPhi * Math.Cos(t) + _b * _sinPhi * Math.Sin(t);
                }
                else
                {
                    dY = -_a * _sinPhi * Math.Sin(t) + _b * _cosPhi * Math.Cos(t);
                    ddY = -_a * _sinPhi * Math.Cos(t) - _b * _cosPhi * Math.Sin(t);
                }
                if (_traverseBackwards)
                {
                    dY = dY * -1.0;
                }
                // Chain rule for angle = t/_a: the slope per unit arc length is the slope per
                // radian divided by the radius.
                dY = dY / _a;
                ddY = ddY / (_a * _a);
            }
            else
            {
                if (_splineType == EnumSplineType.Hermite)
                {
                    if (tInterval.HasValue)
                    {
                        SplineHermite.GetFirstDerivative(tInterval.Value, t, _t, _y, _ypp, out dY);
                    }
                    else
                    {
                        SplineHermite.GetFirstDerivative(t, _n, _t, _y, _ypp, out dY);
                    }
                }
                else if (_splineType == EnumSplineType.Cubic)
                {
                    if (tInterval.HasValue)
                    {
                        SplineCubic.GetDerivatives(tInterval.Value, t, _t, _y, _ypp, out dY, out ddY);
                    }
                    else
                    {
                        SplineCubic.GetDerivatives(t, _n, _t, _y, _ypp, out dY, out ddY);
                    }
                }
            }
        }

        /// <summary>
        /// Same arc formulas as GetDerivatives but without the second derivative; splines always
        /// use the given interval index here.
        /// </summary>
        internal double GetFirstDerivative(double t, int tInterval)
        {
            double dY = 0.0;

            if (_ellipseType == EnumEllipseType.EllipseArc)
            {
                if (_traverseBackwards)
                {
                    t = -1.0 * t;
                }
                if (_cosOrSin == "cos")
                {
                    dY = -_a * _cosPhi * Math.Sin(t) - _b * _sinPhi * Math.Cos(t);
                }
                else
                {
                    dY = -_a * _sinPhi * Math.Sin(t) + _b * _cosPhi * Math.Cos(t);
                }
                if (_traverseBackwards)
                {
                    dY = dY * -1.0;
                }
            }
            else if (_ellipseType == EnumEllipseType.CircleArc)
            {
                t = t / _a;

                if (_traverseBackwards)
                {
                    t = -1.0 * t;
                }
                t = t + _tStart;

                if (_cosOrSin == "cos")
                {
                    dY = -_a * _cosPhi * Math.Sin(t) - _b * _sinPhi * Math.Cos(t);
                }
                else
                {
                    dY = -_a * _sinPhi * Math.Sin(t) + _b * _cosPhi * Math.Cos(t);
                }
                if (_traverseBackwards)
                {
                    dY = dY * -1.0;
                }
                dY = dY / _a;
            }
            else
            {
                if (_splineType == EnumSplineType.Hermite)
                {
                    SplineHermite.GetFirstDerivative(tInterval, t, _t, _y, _ypp, out dY);
                }
                else if (_splineType == EnumSplineType.Cubic)
                {
                    SplineCubic.GetFirstDerivative(tInterval, t, _t, _y, _ypp, out dY);
                }
            }

            return dY;
        }


        /// <summary>
        /// Gets all points of extrema for a set of splines
        /// </summary>
        /// <returns>A List of t values.</returns>
        public static List<double> GetPointsOfExtrema(IEnumerable<Spline2D> splines)
        {
            List<double> extremaList = new List<double>();
            // Each spline is searched from 0 to its last knot, and values already in the list are
            // skipped, so shared extrema appear once.
            foreach (Spline2D spline in  splines)
            {
               // Null splines and splines with no knots are passed over rather than failing.
               if(spline?._t != null)
                {
                    var tPointsOfExtrema = spline.GetPointsOfExtrema(0, spline._t[spline._t.Length - 1]);
                    foreach(var tPointOfExtrema in tPointsOfExtrema)
                    {
                        extremaList.AddIfValueNotExisting(tPointOfExtrema);
                    }
                }
                 
            }
           
            return extremaList;
        }

        /// <summary>
        /// Gets all points of extrema for a set of splines within a given t interval
        /// </summary>
        /// <returns>A List of t values.</returns>
        public static List<double> GetPointsOfExtrema(IEnumerable<Spline2D> splines, double tStart, double tEnd)
        {
            List<double> extremaList = new List<double>();
            foreach (Spline2D spline in splines)
            {
                if (spline?._t != null)
                {
                    var tPointsOfExtrema = spline.GetPointsOfExtrema(tStart, tEnd);
                    foreach (var tPointOfExtrema in tPointsOfExtrema)
                    {
                        extremaList.AddIfValueNotExisting(tPointOfExtrema);
                    }
                }

            }

            return extremaList;
        }

        /// <summary>
        /// Gets points of extrema for a spline
        /// </summary>
        /// <returns>A List of t values.</returns>
        public static List<double> GetExtrema(Spline2D spline)
        {
            List<double> extremaList = new List<double>();
            if (spline?._t != null)
            {
                // Same range rule as the list overload: 0 to the last knot, with duplicates
                // dropped.
                var tPointsOfExtrema = spline.GetPointsOfExtrema(0, spline._t[spline._t.Length - 1]);
                foreach (var tPointOfExtrema in tPointsOfExtrema)
                {
                    extremaList.AddIfValueNotExisting(tPointOfExtrema);
                }
            }
            return extremaList;
        }

        /// <summary>
        /// Gets points of extrema for the spline within the given t interval [ tStart, tEnd ]
        /// </summary>
        /// <returns>A List of t values.</returns>
        private List<double> GetPointsOfExtrema(double tStart, double tEnd)
        {
            List<double> extremaList = new List<double>();

            // ellipse arc
            if (_ellipseType == EnumEllipseType.EllipseArc)
            {
                double tExtrema;

                if(_cosOrSin == "cos")
                {
                    // Setting dY = 0 gives tan t = -b·sinφ / (a·cosφ), and Atan2 gives the root in
                    // (-π, π].
                    tExtrema = Math.Atan2(-_b * _sinPhi, _a * _cosPhi);
                }
                else
                {
                    tExtrema = Math.Atan2(_b * _cosPhi, _a * _sinPhi);
                }

                if(_traverseBackwards)
                {
                    tExtrema = -1.0 * tExtrema;
                }

                // A negative root is moved by π into [0, π]. Roots repeat every π, so every
                // one inside [tStart, tEnd] is reported in ascending order.
                if(tExtrema < 0.0)
                {
                    tExtrema += Math.PI;
                }

                double tCandidate = tExtrema + Math.Ceiling((tStart - tExtrema) / Math.PI) * Math.PI;
                while (tCandidate <= tEnd)
                {
                    extremaList.Add(tCandidate);
                    tCandidate += Math.PI;
                }
            }
            else if (_ellipseType == EnumEllipseType.CircleArc)
            {
                // candidate extrema at multiples of 90°
                double angleIncrement = Math.PI / 2.0;

               // m = 0..4 covers 0, π/2, π, 3π/2 and 2π, which are the candidate angles at the
               // axis points of the circle.
               for(int m=0; m<5; m++)
               {
                    double angleExtrema = angleIncrement * m;
                    // This inverts GetY's mapping, angle = ±t/_a + _tStart, back to an arc length.
                    // For example, _tStart = π/4, forward traversal and _a = 2 turn the angle π/2
                    // into t = π/2.
                    angleExtrema = angleExtrema - _tStart;

                    if (_traverseBackwards)
                    {
                        angleExtrema = -1.0 * angleExtrema;
                    }

                    angleExtrema *= _a;

                    if (angleExtrema >= tStart && angleExtrema <= tEnd)
                    {
                        extremaList.Add(angleExtrema);
                    }
               }
               extremaList.Sort();
            }
            else
            {
                // Parabolic splines report no extrema, so callers treat the whole interval as one
                // piece.
                if(_splineType != EnumSplineType.Parabolic)
                {
                    Model.Spline.GetDerivativeRoots(_t, _y, _ypp, tStart, tEnd, _splineType, out extremaList);
                }
            }

            return extremaList;
        }

        /// <summary>
        /// Gets a list of points along the spline y(t) for plotting.
        /// </summary>
        /// <returns>A list of y values.</returns>
        public List<double> GetPoints()
        {
            // for plotting spline
            List<double> yPoints = new List<double>();

                // The step is 1/50 of the knot span, so about 51 samples are taken. The counter
                // caps the loop at 101 points in case the step is zero or tiny.
                double tEnd = _t[_t.Length - 1];
                double tInterval = Math.Abs(tEnd - _t[0]) / 50.0;

                double t = _t[0];
                int points = 0; // for avoiding infinite loop or too many calculations
                while (t < tEnd)
                {
                    if (points > 100)
                        break;
                    yPoints.Add(GetY(t));
                    t += tInterval;
                    // Clamping to tEnd ends the loop, because the while test needs t < tEnd; the
                    // end value is then added once below.
                    if (t > tEnd)
                        t = tEnd;
                    points++;
                }
                double eval = GetY(tEnd);
                // The comparison is on y values with exact equality, so the end value is left out
                // whenever any earlier sample has exactly that y.
                if (!yPoints.Contains(eval))
                    yPoints.Add(eval);
                    
            
            return yPoints;
        }

        /// <summary>
        /// Calculates intersection between the spline and a plane given in location value
        /// </summary>
        /// <param name="value">The location value for the plane.</param>
        /// <param name="tLow">Lower bound value for interval.</param>
        /// <param name="tHigh">Upper bound value for interval.</param>
        /// <param name="t">t value at intersection.</param>
        /// <returns>True if an intersection was found, false if not</returns>
        public bool IntersectPlane(double value, double tLow, double tHigh, out double t)
        {
            t = -1.0;

            if (_y == null)
                return false;

            // The function is shifted by value, so its root is where the curve crosses the plane.
            bool found = IntersectHelper.FindRoot((x) => this.GetY(x) - value,
                tLow, tHigh,
                Tolerance.Intersect, out t, false, false);

            // Assert t is within given interval, just safety in case FindRoot intersect outside bounds here
            if (found && (t > tHigh || t < tLow))
                found = false;

            return found;
        }

        /// <summary>
        /// Calculates intersection between the spline and a plane given in location value
        /// </summary>
        /// <param name="value">The location value for the plane.</param>
        /// <param name="t">t value at intersection.</param>
        /// <returns>True if an intersection was found, false if not</returns>
        public bool IntersectPlane(double value, out double t)
        {
            // The search runs from 0, not _t[0], up to the last knot.
            return IntersectPlane(value, 0, _t[_t.Length - 1], out t);
        }

        /// <summary>
        /// Calculates intersection between the spline and a plane given in coordinate value
        /// </summary>
        /// <param name="value">The location value for the plane.</param>
        /// <param name="tList">List of t values at intersections.</param>
        /// <returns>True if an intersection was found, false if not</returns>
        public bool IntersectPlane(double value, out List<double> tList)
        {
            return IntersectPlane(value, 0, _t.Last(), out tList);
        }

        /// <summary>
        /// Calculates intersection between the spline and a plane given in coordinate value
        /// </summary>
        /// <param name="value">The coordinate value for the plane.</param>
        /// <param name="tList">List of t values at intersections.</param>
        /// <returns>True if an intersection was found, false if not</returns>
        public bool IntersectPlane(double value, double tStart, double tEnd, out List<double> tList)
        {
            tList = new List<double>();

            if (_y == null)
                return false;

            // A straight two-point segment lying in the plane has no isolated root, so both end
            // parameters are returned instead.
            if (IsStraight())
            {
                // Special case: If the spline is straight then a plane could
                // intersect at infinitely many t. We return args t0 and t1.
                if (_y.Length == 2 && Math.Abs(_y[0] - value) < Tolerance.Snap1D && Math.Abs(_y[1] - value) < Tolerance.Snap1D)
                {
                    tList.Add(_t[0]);
                    tList.Add(_t[1]);
                    return true;
                }
                else
                {
                    double t;
                    bool found = IntersectPlane(value, tStart, tEnd, out t);
                    if (found)
                    {
                        tList.Add(t);
                        return true;
                    }
                    else
                        return false;
                }
            }

            //Algorithm: Making use of function shape. Finds intersection with y=const within segments between extrema

            tList = new List<double>();

            // Find local extrema in definition interval (definition values)
            List<double> tExtremaList = this.GetPointsOfExtrema(tStart, tEnd);

            // Create t interval list - first value, one t for every extreme, and last value
            var tIntervalList = new List<double>(tExtremaList.Count + 2) { tStart };
            tIntervalList.AddRange(tExtremaList);
            tIntervalList.Add(tEnd);

            // Loop over intervals and find intersections
            for (int n = 0; n < tIntervalList.Count - 1; n++)
            {
                double tRoot;
                double t1 = tIntervalList[n];
                double t2 = tIntervalList[n + 1];

                // A root that lies on a shared boundary can be found in two neighbouring pieces,
                // so duplicates are dropped.
                bool found = IntersectHelper.FindRoot((x) => this.GetY(x) - value, // value should be 0 for roots
                    t1, t2,
                    Tolerance.Intersect, out tRoot, false, false);
                if (found)
                {
                    tList.AddIfValueNotExisting(tRoot);
                }
            }
            return tList.Count > 0;
        }

        /// <summary>
        /// Tests if the spline is approx. straight by checking if all second derivatives are approx. zero.
        /// </summary>
        /// <returns>True if spline is straight, false otherwise.</returns>
        internal bool IsStraight()
        {
            // This holds only for exactly two data points with both second derivatives near zero.
            // Arc segments have no _ypp and never count as straight.
            return (_n == 2 && _ypp?.Length == 2 && Math.Abs(_ypp[0]) < Tolerance.Default && Math.Abs(_ypp[1]) < Tolerance.Default);
        }

        /// <summary>
        /// Finding the highest coordinate value among the defining points
        /// </summary>
        /// <returns>The highest coordinate value.</returns>
        public double MaxDefinitionValue()
        {
            // -1000 is the result for no data. Genuine maxima below it are also reported as -1000.
            double max = -1000.0;

            if (_y == null)
                return max;

            
            foreach (double element in _y)
            {
                if(element > max)
                    max = element;
            }

            return max;
        }


        /// <summary>
        /// Finding the highest coordinate value in a given interval
        /// </summary>
        /// <returns>The highest coordinate value.</returns>
        public double MaxDefinitionValue(double tStart, double tEnd)
        {
            double minValue = -1000.0;
            if (_y == null)
                return minValue;

            // Out-of-range bounds return the sentinel instead of evaluating outside the knots.
            if (tStart < 0.0)
            {
                return minValue;
            }

            if (tEnd > _t[_t.Length - 1])
            {
                return minValue;
            }


            double testValue = GetY(tStart);
            if (testValue > minValue)
                minValue = testValue;

            testValue = GetY(tEnd);
            if (testValue > minValue)
                minValue = testValue;

            // for local maxima
            for (int n = 0; n < _t.Length; n++)
            {
                if (_t[n] > tStart && _t[n] < tEnd)
                {
                    testValue = _y[n];
                    if (testValue > minValue)
                        minValue = testValue;
                }
            }


            return minValue;
        }
        /// <summary>
        /// Finding the lowest coordinate value in a given interval
        /// </summary>
        /// <returns>The lowest coordinate value.</returns>
        public double MinDefinitionValue(double tStart, double tEnd)
        {
            // 1000 is returned for out-of-range bounds. Minima above it are also reported as 1000.
            double minValue = 1000.0;
            if (tStart < 0.0)
            {
                return minValue;
            }

            if (tEnd > _t[_t.Length - 1])
            {
                return minValue;
            }


            double testValue = GetY(tStart);
            if (testValue < minValue)
                minValue = testValue;

            testValue = GetY(tEnd);
            if (testValue < minValue)
                minValue = testValue;

            // for local minima
            for (int n = 0; n < _t.Length; n++)
            {
                if (_t[n] > tStart && _t[n] < tEnd)
                {
                    // find local minima
                    testValue = _y[n];
                    if (testValue < minValue)
                        minValue = testValue;
                }
            }


            return minValue;
        }

        /// <summary>
        /// Finding the lowest coordinate value among the defining points
        /// </summary>
        /// <returns>The lowest coordinate value.</returns>
        public double MinDefinitionValue()
        {
            // 1000 is the sentinel for no data.
            double min = 1000.0;
            if (_y == null)
                return min;


            foreach (double element in _y)
            {
                if (element < min)
                    min = element;
            }

            return min;
        }

        /// <summary>
        /// Copies another segment while mirroring its ordinates through transInfo. Parameters (_t,
        /// _tStart unless reflected) keep their values, while ordinates and slopes are transformed.
        /// </summary>
        public void CopyFrom(Spline2D splineToCopy, TransformationInfo transInfo, EnumIntersectPlane thisAxis, EnumEllipseType spline3DAnglePlane)
        {
            this._a = splineToCopy._a;
            this._b = splineToCopy._b;
            // The end-condition kinds must be copied before TransformStartCondition and
            // TransformEndCondition run, since they decide whether each value is a position or a
            // slope.
            this._condBegin = splineToCopy._condBegin;
            this._condEnd = splineToCopy._condEnd;
            this._cosOrSin = splineToCopy._cosOrSin;
            this._cosPhi = splineToCopy._cosPhi;
            this._ellipseType = splineToCopy._ellipseType;
            this._n = splineToCopy._n;
            this._sinPhi = splineToCopy._sinPhi;
            this._splineType = splineToCopy._splineType;
            this._tStart = splineToCopy._tStart;
            this._traverseBackwards = splineToCopy._traverseBackwards;

            if (splineToCopy._ellipseType == EnumEllipseType.CircleArc ||
                splineToCopy._ellipseType == EnumEllipseType.EllipseArc)
            {
                if (transInfo != null && transInfo.Modification == EnumTransformationType.Reflection)
                {
                    // theory: 
                    //  1. we know the upper leg start and end points of each segment 
                    //  2. we know how to map a point from the reflection axis
                    //  3. Also, we know how to transform the angular calculation to get the correct double start value
                    //  4. Finally, we might need to transform the clockwise orientation on the angle circle

                    bool swapTrans;
                    // Reflecting an arc changes its start angle, and it may also reverse its
                    // direction, in which case the traversal flag is inverted.
                    this._tStart = TransformationInfoExtensions.TransformRelativeAngle(transInfo, splineToCopy._tStart, spline3DAnglePlane, out swapTrans);
                    if (swapTrans)
                        this._traverseBackwards = !splineToCopy._traverseBackwards;
                }
            }

            // _y0 is an absolute position and gets the full coordinate transform.
            this._y0 = TransformationInfoExtensions.TransformCoordinate(transInfo, splineToCopy._y0, thisAxis); 
            this._valBegin = splineToCopy._valBegin;
            this._valEnd = splineToCopy._valEnd;

            this.TransformStartCondition(thisAxis,transInfo);

            this.TransformEndCondition(thisAxis, transInfo);

            if (splineToCopy._t != null)
            {
                // New arrays are made so the copy does not share storage with the source.
                this._t = new double[splineToCopy._t.Length];
                for (int n = 0; n < this._t.Length; n++)
                {
                    // Parameters are copied unchanged, so t values on the copy match those on the
                    // source.
                    this._t[n] = splineToCopy._t[n];
                }
            }

            if(splineToCopy._y != null)
            {
                this._y = new double[splineToCopy._y.Length];

                for (int n = 0; n < this._y.Length; n++)
                {
                    this._y[n] = TransformationInfoExtensions.TransformCoordinate(transInfo, splineToCopy._y[n], thisAxis);
                }
            }

            if(splineToCopy._ypp!=null)
            {
                this._ypp = new double[splineToCopy._ypp.Length];

                for (int n = 0; n < this._ypp.Length; n++)
                {
                    // Second derivatives are differences and use the relative transform, which
                    // applies no translation.
                    this._ypp[n] = TransformationInfoExtensions.TransformRelativeCoordinate(transInfo, splineToCopy._ypp[n], thisAxis);
                }
            }

        }

        private void TransformStartCondition(EnumIntersectPlane axis, TransformationInfo transInfo)
        {
            // Derivative conditions are slopes and take the relative transform. Any other
            // condition is treated as a position.
            if (_condBegin == EnumEndCondition.FirstDerivative || _condBegin == EnumEndCondition.SecondDerivative)
                _valBegin = TransformationInfoExtensions.TransformRelativeCoordinate(transInfo, _valBegin, axis);
            else
            {
                _valBegin = TransformationInfoExtensions.TransformCoordinate(transInfo, _valBegin, axis);
            }
        }

        private void TransformEndCondition(EnumIntersectPlane axis, TransformationInfo transInfo)
        {
            if (_condEnd == EnumEndCondition.FirstDerivative || _condEnd == EnumEndCondition.SecondDerivative)
                _valEnd = TransformationInfoExtensions.TransformRelativeCoordinate(transInfo, _valEnd, axis);
            else
            {
                _valEnd = TransformationInfoExtensions.TransformCoordinate(transInfo, _valEnd, axis);
            }
        }
    }
}
