using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        /// <summary>
        /// Adds a user-defined fatigue wave bending moment curve to the ship's data set: a rule-type curve with hog or
        /// sag "User defined" that holds user values only. Its points are those of the base curve (a full load,
        /// ballast or user-defined wave curve), each taking the base's user value where the base point has one and its
        /// rule value elsewhere; without a base curve it starts with no points.
        /// </summary>
        public ShipDataDS.CMomentAndShearForceCurves CreateFatigueWaveBMCurve(CsisShip ship, string description, ShipDataDS.CMomentAndShearForceCurves baseCurve)
        {
            ShipDataDS ds = ship?.ShipData.DataSet;
            if (ds == null)
                return null;

            ShipDataDS.CMomentAndShearForceCurves curve = ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
                (string)CSRCurveShipType.GALRETO, (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Wave,
                (string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.UserDefined, description, (string)CSRCurveType.Curve, true, 1, false, false);

            if (baseCurve != null)
            {
                foreach (ShipDataDS.CCurveValues point in baseCurve.GetCCurveValuesRows())
                {
                    double value = point.mIsUserDefined ? point.mValueByUser : point.mValueByRule;
                    ds.CCurveValuesTable.AddCCurveValues(curve, point.mFrame, point.mXAP, 0, 0, value, true);
                }
            }

            return curve;
        }
    }
}
