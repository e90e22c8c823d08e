/*
 * Provides one configurable WPF filter handler. The caller sets Condition, BendingOrShear,
 * StillWaterOrWave and the allowed HogOrSag values, and Show accepts curves that match all of them
 * and also pass the same visibility rule CurveFilters uses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils
{
    public class SpecialCurveFilters : Observable
    {
        private readonly bool _isSpecialOperationsApplicable;

        public bool UsePairedCurves { get; internal set; }

        public SpecialCurveFilters()
        {
            _isSpecialOperationsApplicable = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance()?.ApplicableRules?.IsSpecialOperationsApplicable == true;
        }

        private bool IsVisible(ShipData.Plugin.Model.Curve curve)
        {
            if (UsePairedCurves && curve.IsSlaveOfPair)
            {
                return false;
            }

            return curve.IsUserCurve
                && (_isSpecialOperationsApplicable is false
                || curve.IsSpecialOperationsCurve is false)
                ? curve.MCondition == "Fatigue" && curve.MStillWaterOrWave == "Wave" && !curve.MAllowRuleCurve
                : true;
        }


        public string Condition { get; set; }

        public string BendingOrShear { get; set; }
        public string StillWaterOrWave { get; set; }
        /// <summary>
        /// Write-only: it converts each CSRCurveHogOrSag to its string form into a new list,
        /// replacing any earlier one. It must be assigned before Show runs, because Show reads that
        /// list.
        /// </summary>
        public List<CSRCurveHogOrSag> HogOrSag
        {
            set
            {
                _hogOrSagString = new List<string>(value.Count);
                foreach (var item in value)
                {
                    _hogOrSagString.Add(item);
                }
            }
        }
        private List<string> _hogOrSagString;

        public void Show(object sender, FilterEventArgs e)
        {
            if (e.Item is not ShipData.Plugin.Model.Curve curve)
                return;
            // The Condition test is skipped for special operations curves when special operations
            // apply, so such a curve passes whatever its MCondition.
            e.Accepted = curve.MBendingOrShear == BendingOrShear
                && curve.MStillWaterOrWave == StillWaterOrWave
                && (curve.MCondition == Condition || curve.IsSpecialOperationsCurve && _isSpecialOperationsApplicable) // Special Operations curves should be visible in fatigue special operations tables
                && _hogOrSagString.Contains(curve.MHogOrSag)
                && IsVisible(curve);
        }
    }
}
