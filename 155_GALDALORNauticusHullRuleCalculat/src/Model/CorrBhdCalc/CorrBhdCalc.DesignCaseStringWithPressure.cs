/*
 * Builds display labels that join a design load name with one or two pressures by " / ", each
 * pressure rounded and written with invariant culture. If formatting throws, a fixed error text is
 * returned instead.
 */
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model.CorrBhdCalc
{
    public partial class CorrBhdCalc : PressCalcBase
    {
        private string GetDesignCaseStringWithPressure(string designLoad, double p1)
        {
            try
            {
              return string.Format("{0} / {1}", designLoad, GetRoundedPressureValue(p1));
            }
            catch
            {
              return "Error: Could not get designload or pressure";
            }
        }
        private string GetDesignCaseStringWithPressure(string designLoad, double p1, double p2)
        {
            try
            {
              return string.Format("{0} / {1} / {2}", designLoad, GetRoundedPressureValue(p1), GetRoundedPressureValue(p2));
            }
            catch
            {
              return "Error: Could not get designload or pressure";
            }
        }
        private string GetRoundedPressureValue(double p1)
        {
            // Values above 1000 round to whole numbers and all others to two decimals, so 1234.6
            // gives "1235" and 3.14159 gives "3.14". Exactly 1000 takes the two-decimal branch.
            if (p1 > 1000)
            {
                return Math.Round(p1).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return Math.Round(p1, 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
