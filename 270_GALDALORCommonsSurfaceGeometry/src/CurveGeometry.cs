using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    ///     Any curve lying in 3D space should derive from this class, to get access to relevant properties and methods.
    ///     Subclasses should implement all abstract methods.
    /// </summary>
    [Serializable]
    public abstract class CurveGeometry
    {
        #region Public Properties

        /// <summary>
        ///     Start vector for curve
        /// </summary>
        public Vector3D? StartVector { get; protected set; }

        /// <summary>
        ///     End vector for curve
        /// </summary>
        public Vector3D? EndVector { get; protected set; }

        #endregion

        #region Public Fields

        /// <summary>
        ///     Valid bit for curve, will be set to true if curve data is consistent
        /// </summary>
        public bool BValid;

        /// <summary>
        ///     Start parameter of curve
        /// </summary>
        protected double tStart;

        /// <summary>
        ///     End parameter of curve
        /// </summary>
        protected double tEnd;

        /// <summary>
        ///     Length of curve
        /// </summary>
        public double Length;

        #endregion

        #region Public methods

        public double GetLength(double s)
        {
            // Arc length is measured from tStart, so s is an absolute curve parameter, not an
            // offset from the start.
            return ArcLengthHelper.GetArcLength(tStart, s, x => GetDirectionVector(x).Length);
        }

        /// <summary>
        /// s is a fraction of the parameter range, not of the length; e.g. with tStart 2 and tEnd
        /// 6, s = 0.5 becomes 4 before GetLength. That value is then used as an absolute parameter,
        /// offset by tStart.
        /// </summary>
        public double GetLengthRelative(double s)
        {
            var tUB = tEnd - tStart;
            s = tStart + s * tUB;
            return GetLength(s);
        }

        public double GetParameterForLength(double len)
        {
            // NaN input would poison every comparison in the loop, so it is logged and parameter 0
            // is returned instead of tStart.
            if (double.IsNaN(len))
            {
                LogService.Error(
                    System.Reflection.MethodBase.GetCurrentMethod()?.ToString() + "=> Input is NaN");
                return 0;
            }

            double low = tStart;
            double high = tEnd;
            var lenTot = GetLength(high);
            // Initial guess assumes uniform speed along the curve, e.g. len 3 on a curve of total
            // length 12 over [0, 1] starts at t = 0.25. A zero total length divides by zero here.
            var t = tStart + len * (high - low) / lenTot;
            var tLow = low;
            var tHigh = high;
            // Newton iteration on GetLength(t) - len, kept inside a shrinking bracket [tLow,
            // tHigh]; at most 25 steps, after which the last estimate is returned even if it has
            // not converged.
            for (var i = 0; i < 25; i++)
            {
                //Get function value
                var eps = GetLength(t) - len;
                if (Math.Abs(eps) < 1e-6)
                {
                    return t;
                }

                //Get derivative
                var deltaS = GetDirectionVector(t);
                // Newton step: arc length derivative with respect to t is the length of the
                // direction vector, so dividing the error by it gives the parameter correction. A
                // zero-length tangent makes this step infinite or NaN.
                var tNew = t - eps / deltaS.Length;
                // check if the update is still within the interval [tLow, tHigh], if not bisect the interval
                bool bisect;
                // Too much length means t overshoots, so t becomes the new upper bound; otherwise
                // it becomes the new lower bound. Either way the bracket keeps the root inside it.
                if (eps > 0.0)
                {
                    // Current point is the upper bound
                    tHigh = t;

                    // Falls back to bisection when the Newton step would leave the bracket, which
                    // keeps the iteration from diverging on curves with strongly varying speed.
                    bisect = tLow - tNew >= 0.0;
                }
                else
                {
                    // Current point is the lower bound
                    tLow = t;

                    bisect = tNew - tHigh >= 0.0;
                }

                // Get next update
                if (bisect)
                    t = (tHigh + tLow) / 2;

                else t = tNew;
            }

            return t;
        }

        /// <summary>
        /// len is scaled by the parameter range, not by Length; e.g. range 4 and len 0.5 searches
        /// for an arc length of 2.
        /// </summary>
        public double GetParameterForLengthRelative(double len)
        {
            var tUB = tEnd - tStart;
            len *= tUB;
            return GetParameterForLength(len);
        }

        public bool IsPointOnCurve(Point3D p, out double tVal, Func<double, bool> verificationFunction)
        {
            return IsPointOnCurveIterative(p, tStart, tEnd, out tVal, verificationFunction);
        }

        public bool IsPointOnCurve(Point3D p, double tLow, double tHigh, out double tVal, Func<double, bool> verificationFunction)
        {
            return IsPointOnCurveIterative(p, tLow, tHigh, out tVal, verificationFunction);
        }

        /// <summary>
        /// Distances are compared squared to avoid a square root; tolerance is an absolute distance
        /// in model units.
        /// </summary>
        public bool IsPointOnCurve(Point3D p, out double tVal, double tolerance) {
            return IsPointOnCurveIterative(p, tStart, tEnd, out tVal, x => GetPoint3D(x).DistanceToSquared(p) < tolerance * tolerance);
        }

        public bool IsPointOnCurve(Point3D p, double tLow, double tHigh, out double tVal, double tolerance)
        {
            return IsPointOnCurveIterative(p, tLow, tHigh, out tVal, x => GetPoint3D(x).DistanceToSquared(p) < tolerance * tolerance);
        }

        /// <summary>
        /// The Idea is to check it with solving the plane equation for every active coordinate, so we check it with IntersectPlane.
        /// With every solution we check if the found point is the wanted point.
        /// </summary>
        private bool IsPointOnCurveIterative(Point3D p, double tLow, double tHigh, out double tVal, Func<double, bool> verificationFunction)
        {
            // -1 is the reported parameter when no axis yields a match.
            tVal = -1;
            // Tries each active axis in turn and stops at the first match, so the returned
            // parameter comes from the first axis whose plane intersection passes the
            // verification.
            foreach (var value in this.GetActiveCoordinates())
            {
                if (IsCurvePointOnCurveIterative(p, value, tLow, tHigh, verificationFunction, out tVal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Solve the root of the plane equation for a given coordinate with a given value of this coordinate.
        /// Since it is possible there are many solutions and therefore multiple roots of the plane equation,
        /// we have to check every found solution.
        /// </summary>
        private bool IsCurvePointOnCurveIterative(Point3D p, EnumCoordinate axis, double tLow, double tHigh, Func<double, bool> verificationFunction, out double tPoint)
        {
            // The curve is cut by the axis-aligned plane through p; only parameters where the
            // curve crosses that plane can be candidates for p.
            var value = p.GetCoordinate(axis);

            tPoint = -1;
            if (IntersectPlane(axis.ToEnumIntersectPlane(), value, tLow, tHigh, out List<double> tValues))
            {
                // Several crossings are possible, so each is verified and the first one accepted
                // wins.
                foreach (var possibleTVal in tValues)
                {
                    if (verificationFunction(possibleTVal))
                    {
                        tPoint = possibleTVal;
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Public Abstract Methods

        /// <summary>
        ///     Is the curve flat, that is in a single plane
        /// </summary>
        public abstract bool IsStraight();

        /// <summary>
        ///     Return the 3D point on the curve
        /// </summary>
        /// <param name="tVal">Curve parameter</param>
        public abstract Point3D GetPoint3D(double tVal);

        /// <summary>
        ///     Get Direction vector on any point on the curve
        /// </summary>
        /// <param name="tVal">Curve parameter</param>
        /// <returns>3D vector</returns>
        public abstract Vector3D GetDirectionVector(double tVal);

        /// <summary>
        ///     Intersect the curve with one of the standard planes
        /// </summary>
        /// <param name="plane">Plane to intersect with</param>
        /// <param name="value">Value to be used in plane equation</param>
        /// <param name="tVal">Curve parameter for intersection point</param>
        /// <returns>Is an intersection found or not</returns>
        public abstract bool IntersectPlane(EnumIntersectPlane plane, double value, double tStart, double tEnd, out double tVal);

        /// <summary>
        ///     Intersect the curve with one of the standard planes
        /// </summary>
        /// <param name="plane">Plane to intersect with</param>
        /// <param name="value">Value to be used in plane equation</param>
        /// <param name="tVal">Curve parameter for intersection point</param>
        /// <returns>Is an intersection found or not</returns>
        public abstract bool IntersectPlane(EnumIntersectPlane plane, double value, out double tVal);

        /// <summary>
        /// Intersects an axis aligned plane defined by one coordinate axis and a parameter value of this axis.
        /// </summary>
        /// <param name="plane">Plane to intersect with</param>
        /// <param name="value">Offset of plane from origin</param>
        /// <param name="tStart">parmeter interval start</param>
        /// <param name="tEnd">parmeter interval end</param>
        /// <param name="tValues">Intersection parameters</param>
        public abstract bool IntersectPlane(EnumIntersectPlane plane, double value, double tStart, double tEnd, out List<double> tValues);

        /// <summary>
        /// Intersects an axis aligned plane defined by one coordinate axis and a parameter value of this axis.
        /// </summary>
        public abstract bool IntersectPlane(EnumIntersectPlane plane, double value, out List<double> tValues);
        #endregion

        /// <summary>
        ///     Get the bounding box for curve geometries
        /// </summary>
        public abstract BoundingBox GetBoundingBox();
        #region Protected methods

        /// <summary>
        /// Gets enumerator to all active coordinates in the space.
        /// It is the X and Y coordinates for a two dimensinal graph and X, Y, Z coordinates for three dimenstional graph.
        /// </summary>
        protected virtual IEnumerable<EnumCoordinate> GetActiveCoordinates()
        {
            // Default checks all three axes; a subclass that is planar can narrow this to fewer
            // axes and save intersection calls.
            return new List<EnumCoordinate> { EnumCoordinate.X, EnumCoordinate.Y, EnumCoordinate.Z };
        }
        #endregion
    }
}
