/*
 * Works out hull girder rule loads for the moment and shear curves, and keeps harbour stillwater
 * bending user curves in step with their seagoing counterparts. GetRuleValue looks up the midship
 * attribute of a curve and sends the position to one stillwater, wave, combined, horizontal or
 * torsion helper, passing fixed argument sets per case. When a seagoing stillwater bending user
 * curve is created or edited, a matching harbour curve is created or overwritten with copies of
 * its points, unless that harbour curve is marked as edited by the user. For offshore ships, the
 * positions where curve points are evaluated can also include the points of the user's wave
 * bending curves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.Model;
using System.Linq;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        #region get Hogging and Sagging curves
        /// <summary>
        /// Returns a vertical shear force from a rule service picked by the sagging flag: the
        /// hollow service's Qxh when sagging, otherwise the crest service's Qxc.
        /// </summary>
        double GetVerticalShearForceRUNAV_Landing(double fractionOfL, bool sagging)
        {
            // Turns the fraction into a length along the ship, e.g. 0.25 with L = 200 gives xR =
            // 50.
            double xCoord = fractionOfL * ShipHM.MainDimensions.L;

            dynamic rulesService;
            if (sagging)
            {
                rulesService = RuleClient.Rules.Q_hollow_Pt3_Ch1_Sc4_161_and_162_OK;
                // Both inputs are set before the result is read; the service is bound dynamically,
                // so a misspelt member or an unconvertible result fails only at run time.
                rulesService.shipHM = ShipHM;
                rulesService.xR = xCoord;

                return (double)rulesService.Qxh;
            }
            else
            {
                rulesService = RuleClient.Rules.Q_crest_Pt3_Ch1_Sc4_161_and_162_OK;
                rulesService.shipHM = ShipHM;
                rulesService.xR = xCoord;

                return (double)rulesService.Qxc;
            }
        }


        /// <summary>
        /// Returns the rule value at x for the kind of curve given, or 0.0 when the attribute is
        /// undefined or unknown.
        /// </summary>
        public override double GetRuleValue(CMomentAndShearForceCurves curve, double x)
        {
            double ruleValue = 0.0;

            // The integer form is used only in the default branch's assertion message; the switch
            // looks the attribute up a second time.
            int attr = (int)csisShipDataDSF.GetMidshipMomentAttributeForCurve(curve);
            switch (csisShipDataDSF.GetMidshipMomentAttributeForCurve(curve))
            {
                case AttrShip.IDAD_SHIP_SWSAG:
                    // In the stillwater cases the second argument is 0 for sagging and 1 for
                    // hogging; the third is 2 for the plain cases, 1 for harbour and 4 for flood.
                    ruleValue = GetSWMomentForX(x, 0, 2, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SWHOG:
                    ruleValue = GetSWMomentForX(x, 1, 2, 0, 0);
                    break;

                case AttrShip.IDAD_SHIP_SWSAG_HARBOUR:
                    ruleValue = GetSWMomentForX(x, 0, 1, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SWHOG_HARBOUR:
                    ruleValue = GetSWMomentForX(x, 1, 1, 0, 0);
                    break;


                case AttrShip.IDAD_SHIP_SW_FLOOD_SAG:
                    ruleValue = GetSWMomentForX(x, 0, 4, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_SW_FLOOD_HOG:
                    ruleValue = GetSWMomentForX(x, 1, 4, 0, 0);
                    break;


                // Fatigue cases pass 1 as the fourth argument, and the fifth separates the fatigue
                // loading entries as 1 to 4.
                case AttrShip.IDAD_SHIP_SWFAT_BALLAST:
                    ruleValue = GetSWMomentForX(x, 1, 2, 1, 1);
                    break;
                case AttrShip.IDAD_SHIP_SWFAT_HBALLAST:
                    ruleValue = GetSWMomentForX(x, 1, 2, 1, 2);
                    break;

                case AttrShip.IDAD_SHIP_SWFAT_HOMO:
                    ruleValue = GetSWMomentForX(x, 0, 2, 1, 3);
                    break;

                case AttrShip.IDAD_SHIP_SWFAT_ALTERNATE:
                    ruleValue = GetSWMomentForX(x, 0, 2, 1, 4);
                    break;


                // Shear cases follow the same pattern, with 1 for the positive curve and 0 for the
                // negative.
                case AttrShip.IDAD_SHEAR_STILLWATER_POS:
                    ruleValue = GetDefaultSWShearForX(x, 1, 2, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_NEG:
                    ruleValue = GetDefaultSWShearForX(x, 0, 2, 0, 0);
                    break;

                case AttrShip.IDAD_SHEAR_STILLWATER_POS_HARBOUR:
                    ruleValue = GetSWShearForX(x, 1, 1, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_NEG_HARBOUR:
                    ruleValue = GetSWShearForX(x, 0, 1, 0, 0);
                    break;

                case AttrShip.IDAD_SHEAR_STILLWATER_POS_FLOOD:
                    ruleValue = GetDefaultSWShearForX(x, 1, 4, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_STILLWATER_NEG_FLOOD:
                    ruleValue = GetDefaultSWShearForX(x, 0, 4, 0, 0);
                    break;


                // Vertical wave moments take named enums for hog or sag, scenario, assessment type
                // and loading condition, not integer codes.
                case AttrShip.IDAD_SHIP_WMHOG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Hogging, LoadScenarioEnum.Seagoing, AssessmentTypeEnum.Life, LoadingConditionEnum.FullLoad);
                    break;
                case AttrShip.IDAD_SHIP_WMSAG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Sagging, LoadScenarioEnum.Seagoing, AssessmentTypeEnum.Life, LoadingConditionEnum.FullLoad);
                    break;

                case AttrShip.IDAD_SHIP_SWPLUSWMHOG:
                    // Combined stillwater plus wave values take only the sign selector: 1 for
                    // hogging and 0 for sagging.
                    ruleValue = GetStillwaterPlusWaveMomentsAtX(x, 1);
                    break;
                case AttrShip.IDAD_SHIP_SWPLUSWMSAG:
                    ruleValue = GetStillwaterPlusWaveMomentsAtX(x, 0);
                    break;


                case AttrShip.IDAD_SHIP_HORIZONTAL_WAVE:
                    ruleValue = GetHorWaveMomentForX(x, 0, 2, 0, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_TORSION:
                    ruleValue = GetTorsMomentForX(x, 0, 2, 0, 0);
                    break;


                case AttrShip.IDAD_SHIP_WAVE_HARBOUR_SAG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Sagging, LoadScenarioEnum.Harbour, AssessmentTypeEnum.Life, LoadingConditionEnum.FullLoad);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_HARBOUR_HOG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Hogging, LoadScenarioEnum.Harbour, AssessmentTypeEnum.Life, LoadingConditionEnum.FullLoad);
                    break;

                case AttrShip.IDAD_SHIP_WAVE_FLOOD_SAG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Sagging, LoadScenarioEnum.Flooded, AssessmentTypeEnum.Life, LoadingConditionEnum.FullLoad);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FLOOD_HOG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Hogging, LoadScenarioEnum.Flooded, AssessmentTypeEnum.Life, LoadingConditionEnum.FullLoad);
                    break;

                case AttrShip.IDAD_SHIP_WAVE_FAT_SAG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Sagging, LoadScenarioEnum.Seagoing, AssessmentTypeEnum.Fatigue, LoadingConditionEnum.FullLoad);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FAT_HOG:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Hogging, LoadScenarioEnum.Seagoing, AssessmentTypeEnum.Fatigue, LoadingConditionEnum.Ballast);
                    break;

                case AttrShip.IDAD_SHIP_WAVE_FAT_BALLAST:
                    ruleValue = GetVertWaveMomentForX(x, SagOrHogEnum.Sagging, LoadScenarioEnum.Seagoing, AssessmentTypeEnum.Fatigue, LoadingConditionEnum.Ballast);
                    break;


                case AttrShip.IDAD_SHIP_WAVE_FAT_HORIZONTAL:
                    ruleValue = GetHorWaveMomentForX(x, 0, 2, 1, 0);
                    break;
                case AttrShip.IDAD_SHIP_WAVE_FAT_TORSION:
                    ruleValue = GetTorsMomentForX(x, 0, 2, 1, 0);
                    break;


                case AttrShip.IDAD_SHEAR_WAVE_POS:
                    ruleValue = GetWaveShearForX(x, 1, 2, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_NEG:
                    ruleValue = GetWaveShearForX(x, 0, 2, 0, 0);
                    break;

                case AttrShip.IDAD_SHEAR_SWPLUSWAVE_POS:
                    ruleValue = GetShearForcesStillwaterPlusWaveAtX(x, 1);
                    break;
                case AttrShip.IDAD_SHEAR_SWPLUSWAVE_NEG:
                    ruleValue = GetShearForcesStillwaterPlusWaveAtX(x, 0);
                    break;


                case AttrShip.IDAD_SHEAR_WAVE_POS_HARBOUR:
                    ruleValue = GetWaveShearForX(x, 1, 1, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_NEG_HARBOUR:
                    ruleValue = GetWaveShearForX(x, 0, 1, 0, 0);
                    break;


                case AttrShip.IDAD_SHEAR_WAVE_POS_FLOOD:
                    ruleValue = GetWaveShearForX(x, 1, 4, 0, 0);
                    break;
                case AttrShip.IDAD_SHEAR_WAVE_NEG_FLOOD:
                    ruleValue = GetWaveShearForX(x, 0, 4, 0, 0);
                    break;


                // Trace.Assert(false, ...) reports the failure to the trace listeners; if
                // execution carries on, ruleValue stays 0.0 and that is returned.
                case AttrShip.UNDEFINED:
                    Trace.Assert(false, "Not found: ", AttrShip.UNDEFINED.ToString());
                    break;
                default:
                    Trace.Assert(false, "Not found: ", attr.ToString());
                    break;
            }

            return ruleValue;
        }
        #endregion



        /// <summary>
        /// Returns a newly created harbour curve, or null when the input is null, is not a seagoing
        /// stillwater bending curve, or already has a harbour user curve with the same hog or sag.
        /// </summary>
        public override CMomentAndShearForceCurves OnNewUserCurveCreated(CMomentAndShearForceCurves curve)
        {
            if (curve == null)
                return null;

            CMomentAndShearForceCurves harborCurve = null;
            // The existence check matches on bending, stillwater, harbour and hog or sag, so at
            // most one harbour copy is made per hog or sag value.
            if (curve.mCondition == (string)CSRCurveCondition.Seagoing &&
                    curve.mBendingOrShear == (string)CSRCurveBendingOrShear.Bending &&
                    curve.mStillWaterOrWave == (string)CSRCurveStillwaterOrWave.Stillwater &&
                    !CurveExist(_csisShip.ShipData.DataSet, "UserCurve", (string)CSRCurveBendingOrShear.Bending, (string)CSRCurveStillwaterOrWave.Stillwater, (string)CSRCurveCondition.Harbour, curve.mHogOrSag))
            {
                // The new row gets a fresh GUID as its key and carries over the hog or sag,
                // description and curve type of the seagoing curve.
                CMomentAndShearForceCurves harborStillwaterBendingCurve = _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(),
                    "UserCurve", curve.mBendingOrShear, curve.mStillWaterOrWave, (string)CSRCurveCondition.Harbour, curve.mHogOrSag, curve.mDescription, curve.mCurveType,
                    true, 1, true, false);

                // A null result from GetCCurveValuesRows leaves the new harbour curve without any
                // points.
                CCurveValues[] values = curve.GetCCurveValuesRows();
                if (values != null)
                {
                    // Each point copies frame, position from AP and the user value; the two
                    // arguments between them are set to 0.0.
                    foreach (CCurveValues value in values)
                        _csisShip.ShipData.DataSet.CCurveValuesTable.AddCCurveValues(harborStillwaterBendingCurve, value.mFrame, value.mXAP, 0.0, 0.0, value.mValueByUser, true);
                }
                harborCurve = harborStillwaterBendingCurve;
            }
            return harborCurve;
        }

        /// <summary>
        /// Re-copies a seagoing stillwater bending curve's points into its harbour twin, then marks
        /// the given curve as edited by the user; returns the updated harbour curve, or null when
        /// nothing was copied.
        /// </summary>
        public override CMomentAndShearForceCurves OnUserCurveModified(CMomentAndShearForceCurves curve)
        {
            if (curve == null)
                return null;

            CMomentAndShearForceCurves harborCurve = null;
            // Any other curve kind skips the copy but still gets its edited flag set at the end.
            if (curve.mCondition == (string)CSRCurveCondition.Seagoing && curve.mBendingOrShear == (string)CSRCurveBendingOrShear.Bending && curve.mStillWaterOrWave == (string)CSRCurveStillwaterOrWave.Stillwater)
            {
                // The match includes curve type as well as hog/sag, so only the harbour
                // curve paired with this seagoing curve is picked.
                string filterCriteria = "mShipType = 'UserCurve' AND mCondition = '" + (string)CSRCurveCondition.Harbour +
                   "' AND mHogOrSag = '" + curve.mHogOrSag + "' AND mBendingOrShear = '" + curve.mBendingOrShear +
                   "' AND mCurveType = '" + curve.mCurveType + "' AND mStillWaterOrWave = '" + curve.mStillWaterOrWave + "'";

                // Only the first matching row is used if several match.
                DataRow[] rows = _csisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(filterCriteria);
                if (rows.Length > 0)
                {
                    CMomentAndShearForceCurves harborStillwaterBendingCurve = (CMomentAndShearForceCurves)rows[0];
                    // The copy is done only when the harbour curve's flag is set and false; a null
                    // flag also blocks it, so a harbour curve the user changed keeps its own
                    // points.
                    if (!harborStillwaterBendingCurve.IsmIsEditedByUserNull() && !harborStillwaterBendingCurve.mIsEditedByUser)
                    {
                        CCurveValues[] oldValues = harborStillwaterBendingCurve.GetCCurveValuesRows();
                        if (oldValues != null)
                        {
                            // Old points are removed first so the harbour curve ends up with
                            // exactly the new set instead of both sets.
                            foreach (CCurveValues oldValue in oldValues)
                                _csisShip.ShipData.DataSet.CCurveValuesTable.RemoveCCurveValues(oldValue);
                        }

                        CCurveValues[] newValues = curve.GetCCurveValuesRows();
                        if (newValues != null)
                        {
                            foreach (CCurveValues newValue in newValues)
                                _csisShip.ShipData.DataSet.CCurveValuesTable.AddCCurveValues(harborStillwaterBendingCurve, newValue.mFrame, newValue.mXAP, 0.0, 0.0, newValue.mValueByUser, true);
                        }
                        harborCurve = harborStillwaterBendingCurve;
                    }
                }
            }
            // Setting the flag here means a harbour curve edited through this method stops
            // receiving copies on later seagoing edits.
            curve.mIsEditedByUser = true;
            return harborCurve;
        }

        #region Helper Functions
        /// <summary>
        /// Gives the positions, as fractions of L, at which curve points are evaluated; only
        /// offshore ships can gain extra positions from user wave bending curves.
        /// </summary>
        private double[] GetOffshoreCurvePointPositions(double[] rulePositions, CSRCurveCondition condition)
        {
            // For any other ship the rule positions are returned unchanged.
            if (!ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                return rulePositions;
            string filterCriteria = "";
            List<double> requestedCurvePositions = new List<double>();
            // Only the first sagging user wave bending curve for the given condition adds points.
            filterCriteria = "mShipType = '" + (string)CSRCurveShipType.UserCurve + "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave +
                 "' AND mCondition = '" + (string)condition + "' AND mHogOrSag = '" + (string)CSRCurveHogOrSag.Sagging + "'";

            DataRow[] foundRows = ShipHM.CsisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(filterCriteria);
            if (foundRows.Length > 0)
            {
                CCurveValues[] values = ((CMomentAndShearForceCurves)foundRows[0]).GetCCurveValuesRows();
                foreach (CCurveValues value in values)
                {
                    // Converts a position from AP to a fraction of L measured from the start of L,
                    // e.g. Lbp = 200, L = 196, mXAP = 100 gives (100 − 4) / 196 ≈ 0.490.
                    requestedCurvePositions.Add((value.mXAP - (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L)) / ShipHM.MainDimensions.L);
                }
            }

            filterCriteria = "mShipType = '" + (string)CSRCurveShipType.UserCurve + "' AND mBendingOrShear = '" + (string)CSRCurveBendingOrShear.Bending + "' AND mStillWaterOrWave = '" + (string)CSRCurveStillwaterOrWave.Wave +
               "' AND mCondition = '" + (string)condition + "' AND mHogOrSag = '" + (string)CSRCurveHogOrSag.Hogging + "'";

            // Points from the first hogging curve are added the same way, so positions found on
            // both curves appear twice until the clean-up below.
            DataRow[] hoggingCurveRows = ShipHM.CsisShip.ShipData.DataSet.CMomentAndShearForceCurvesTable.Select(filterCriteria);

            if (hoggingCurveRows.Length > 0)
            {
                foreach (CCurveValues value in ((CMomentAndShearForceCurves)hoggingCurveRows[0]).GetCCurveValuesRows())
                {
                    requestedCurvePositions.Add((value.mXAP - (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L)) / ShipHM.MainDimensions.L);
                }
            }
            // Rule positions are merged as they are, so they must be fractions of L as well for
            // the sort and the 0.001 test to hold.
            if (requestedCurvePositions.Count > 0)
            {
                for (int i = 0; i < rulePositions.Length; i++)
                {
                    requestedCurvePositions.Add(rulePositions[i]);
                }
                requestedCurvePositions.Sort();
                // Of two neighbours closer than 0.001, the lower one is removed and i steps back
                // so the new pair is checked. For 0.1000, 0.1005 and 0.1009 the first two are
                // removed in turn and only 0.1009 is kept.
                for (int i = 0; i < requestedCurvePositions.Count - 1; i++)
                {
                    //avoid repeated positions
                    if (Math.Abs(requestedCurvePositions[i] - requestedCurvePositions[i + 1]) < 0.001)
                    {
                        requestedCurvePositions.RemoveAt(i);
                        i--;
                    }
                }

                return requestedCurvePositions.ToArray();
            }
            // With no user curve points the rule positions come back unsorted and with any repeats
            // kept.
            return rulePositions;
        }
        #endregion
    }
}
