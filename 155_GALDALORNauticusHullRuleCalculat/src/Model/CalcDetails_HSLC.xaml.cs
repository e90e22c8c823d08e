/*
 * Looks up a value on a moment and shear force curve at an x position. The lookup through
 * BendingMomentSetDSF is tried first. If it reports no value, the curve's rows are sorted by x and
 * the end values are used.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    internal static class CurveExtensions_HSLC
    {
        public static SortedList<double, double> Points_HSLC(this CMomentAndShearForceCurves curve)
        {
            CCurveValues[] cnts = curve.GetCCurveValuesRows();

            var _points = new SortedList<double, double>();
            foreach (CCurveValues it in cnts)
            {
                // A repeated x keeps the first row's user value, because SortedList.Add throws on
                // a duplicate key.
                if (!_points.ContainsKey(it.mXAP))
                {
                    _points.Add(it.mXAP, it.mValueByUser);
                }
            }
            return _points;
        }

        public static double GetValue_HSLC(this CMomentAndShearForceCurves curve, double xposM)
        {
            bool found = true;//false->need calcu distribute  true->has value 
            double horiBMValue = BendingMomentSetDSF.Get_BM_SF_CurveValueAtX(curve, 1, xposM, out found);

            if (!found)
            {

                SortedList<double, double> PointValues = curve.Points_HSLC();
                if (PointValues.Count > 0)
                {

                    // With points at 10 and 50, x = 5 gives the value at 10 and x = 60 the value
                    // at 50. Anything between them gives 0.0, and an empty curve also gives 0.0.
                    if (xposM <= PointValues.First().Key)
                    {
                        horiBMValue = PointValues.First().Value;
                    }
                    else if (xposM >= PointValues.Last().Key)
                    {

                        horiBMValue = PointValues.Last().Value;
                    }
                    else
                    {
                        horiBMValue = 0.0;
                    }

                }
                else
                {
                    horiBMValue = 0.0;
                }

            }
            return horiBMValue;

        }

    }
}
