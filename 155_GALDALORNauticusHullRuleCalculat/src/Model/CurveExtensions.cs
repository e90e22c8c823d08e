/*
 * Extension methods for moment and shear-force curves: read the user-entered values as a
 * position-sorted list, raise low values to a floor, and look up the value at a longitudinal
 * position. GetValue first asks BendingMomentSetDSF for the value and, if that reports none, falls
 * back to the end points that Points builds. SetMininimum changes the curve rows in place, so
 * later Points or GetValue calls see the raised values.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    static class CurveExtensions
    {
        /// <summary>
        /// Keys are mXAP positions in ascending order. If two rows share a position, the first
        /// row's value is kept and later ones are skipped.
        /// </summary>
        public static System.Collections.Generic.SortedList<double, double> Points(this CMomentAndShearForceCurves curve)
        {
            CCurveValues[] xCCurveValuesRows = curve.GetCCurveValuesRows();
            var pts = new System.Collections.Generic.SortedList<double, double>();
            foreach (var curveValues in xCCurveValuesRows)
            {
                // SortedList.Add throws on a duplicate key, so this check is needed.
                if (!pts.ContainsKey(curveValues.mXAP))
                {
                    pts.Add(curveValues.mXAP, curveValues.mValueByUser);
                }
            }
            return pts;
        }

        public static void SetMininimum(this CMomentAndShearForceCurves curve, double minVal)
        {
            CCurveValues[] xCCurveValuesRows = curve.GetCCurveValuesRows();
            foreach (var curveValues in xCCurveValuesRows)
            {
                // Rows with a null user value are left untouched. For example, with minVal 0 a
                // value of -5 becomes 0 and a value of 3 stays as it is.
                if (!curveValues.IsmValueByUserNull() && curveValues.mValueByUser < minVal)
                {
                    curveValues.mValueByUser = minVal;
                }
            }
        }

        /// <summary>
        /// Get the curve value  
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="xposM">in meters</param>
        /// <returns></returns>
        public static double GetValue(this CMomentAndShearForceCurves curve, double xposM)
        {
            bool outbool;
            double curveValueAtX = BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(curve, 1, xposM, out outbool);

            // If the defined points are at 10 and 50, x = 5 returns the value at 10, x = 60
            // returns the value at 50, and x = 30 returns 0.0.
            if (!outbool)
            {
                // the curve didn't provide a value there. simple curve's can have
                // been defined with fewer segments --> outside it's valid range it has no values
                // for a continuous number of longitudinal positions, calculatin BM will go astray
                var pts = curve.Points();
                if (pts.Count > 0)
                {
                    if (xposM <= pts.First().Key)
                    {
                        curveValueAtX = pts.First().Value;
                    }
                    else if (xposM >= pts.Last().Key)
                    {
                        curveValueAtX = pts.Last().Value;
                    }
                    else
                    {
                        curveValueAtX = 0.0;
                    }
                }
                else
                {
                    // A curve with no rows gives 0.0.
                    curveValueAtX = 0.0;
                }
            }
            return curveValueAtX;
        }
    }
}
