/*
 * Spline helpers over an ascending knot array t. One locates the knot interval that holds a
 * parameter. The other collects the roots of the first derivative, interval by interval, within a
 * parameter range. The per-interval quadratic coefficients come from SplineHermite or SplineCubic,
 * depending on the spline type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public abstract class Spline
    {
        /// <summary>
        /// Returns the index i of the interval t[i] to t[i+1] that holds tVal among the first n
        /// knots. Values at or before the first knot give 0, and values at or after the last give n
        /// - 2. For example, with t {0,1,2,3} and tVal 1.5, the left bound moves to 1, then the
        /// right bound to 2, and the result is 1.
        /// </summary>
        protected static int FindTVal(double tVal, int n, double[] t)
        {
            // Binary search
            if (n == 2)
            {
                return 0;
            }

            var leftIndex = 0;
            var rightIndex = n - 1;
            var leftValue = t[leftIndex];
            var rightValue = t[rightIndex];
            if (tVal <= leftValue)
            {
                return 0;
            }

            if (tVal >= rightValue)
            {
                return n - 2;
            }

            var middleIndex = leftIndex + (rightIndex - leftIndex)/2;
            var middleValue = t[middleIndex];

            // The loop runs at most n - 1 times; if neither comparison holds, as with a NaN tVal,
            // the bounds never move and the n - 2 fallback is returned.
            for (var i = 0; i < n - 1; i++)
            {
                if (tVal >= leftValue && tVal < middleValue)
                {
                    rightIndex = middleIndex;
                    rightValue = middleValue;
                }
                else if (tVal >= middleValue && tVal < rightValue)
                {
                    leftIndex = middleIndex;
                    leftValue = middleValue;
                }

                if (rightIndex - leftIndex == 1)
                {
                    return leftIndex;
                }

                middleIndex = leftIndex + (rightIndex - leftIndex)/2;
                middleValue = t[middleIndex];
            }

            return n - 2;
        }

        internal static int FindTVal(double tVal, double[] t)
        {
            // A null knot array gives -1; otherwise every knot is searched.
            return t == null ? -1 : FindTVal(tVal, t.Length, t);
        }

        #region Get roots

        internal static bool GetDerivativeRoots(double[] t, double[] y, double[] ypp,
            double tStart, double tEnd, EnumSplineType splineType, out List<double> roots)
        {
            roots = new List<double>();
            for (var i = 0; i < t.Length - 1; ++i)
            {
                double tStartEdge = t[i];
                double tEndEdge = t[i + 1];
                // Only intervals that overlap the range tStart to tEnd are examined.
                if (tEndEdge <= tStart || tStartEdge > tEnd)
                {
                    continue;
                }

                double a;
                double b;
                double c;
                switch (splineType)
                {
                    case EnumSplineType.Hermite:
                        SplineHermite.GetFirstDerivativeCoefficients(i, tStartEdge, tEndEdge,
                            y, ypp, out a, out b, out c);
                        break;
                    case EnumSplineType.Cubic:
                        SplineCubic.GetFirstDerivativeCoefficients(i, tStartEdge, tEndEdge,
                            y, ypp, out a, out b, out c);
                        break;
                    default:
                                throw new ArgumentOutOfRangeException("splineType", splineType, null);
                    }

                // The quadratic is solved only on the part of the interval that lies inside the
                // requested range.
                double tStartQuadratic = Math.Max(tStart, tStartEdge);
                double tEndQuadratic = Math.Min(tEnd, tEndEdge);
                double? root1;
                double? root2;
                if (!IntersectHelper.FindRealQuadraticRoots(a, b, c, out root1, out root2,
                    tStartQuadratic, tEndQuadratic, Tolerance.Default))
                {
                    continue;
                }

                if (root1 != null)
                {
                    // A first root within tolerance of the previous root is dropped, so a root at
                    // a knot shared by neighbouring intervals is listed once; the second root gets
                    // no such check.
                    if (roots.Count <= 0 || Math.Abs(roots[roots.Count - 1] - root1.Value) > Tolerance.Default)
                    {
                        roots.Add(root1.Value);
                    }
                }

                if (root2 != null)
                {
                    roots.Add(root2.Value);
                }
            }

            // True when any root was found; roots is never null.
            return roots.Count > 0;
        }

        #endregion
    }
}
