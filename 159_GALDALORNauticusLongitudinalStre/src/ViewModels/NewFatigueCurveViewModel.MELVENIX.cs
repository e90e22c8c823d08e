using System.Collections.Generic;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels
{
    internal partial class NewFatigueCurveViewModel
    {
        /// <summary>
        /// The MELVENIX rules give no rule fatigue wave curves to start from: only the entry for no base curve is
        /// offered, next to a preset base curve.
        /// </summary>
        private void CreateComboBoxDataSourceMELVENIX()
        {
            Dictionary<string, CMomentAndShearForceCurves> curves = new Dictionary<string, CMomentAndShearForceCurves>();
            curves.Add(RV5LoadCmd.GetStillWaterBendingMomentCurveDisplayString(null), null);
            if (_baseCurve != null)
            {
                curves.Add(RV5LoadCmd.GetStillWaterBendingMomentCurveDisplayString(_baseCurve), _baseCurve);
            }

            ExistingCurves = curves;
        }
    }
}
