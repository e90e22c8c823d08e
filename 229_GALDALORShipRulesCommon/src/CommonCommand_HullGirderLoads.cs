/*
 * Builds and maintains a ship's hull-girder moment and shear force curves in a shared ShipDataDS
 * data set, leaving the actual load formulas to rule-set subclasses.
 * InitializeMomentAndShearForceCurves optionally deletes the generated curves, then calls the
 * RemoveInvalidCurves and CreateMomentAndShearForceCurves hooks. A subclass's creation step is
 * expected to call CreateMomentAndShearForceCurve per curve, which maps the curve's text
 * attributes to integer codes, gets positions and values from the CalculateMomentsAndShearForces
 * override, normalises them to k factors and writes one value row per position. Curves imported
 * from CSM can get their rule values later through UpdateCurvesIfImportedFromCSM and the
 * GetRuleValue override. Every method reads and writes the data set reached through _csisShip, so
 * that field must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Base for rule-set specific hull girder load commands; the virtual methods have empty or
    /// constant defaults, and subclasses decide which curves exist and how values are calculated.
    /// </summary>
    public abstract class CommonCommand_HullGirderLoads
    {
        /// <summary>
        /// Source of all ship data used here; the curve methods return early when it is null, but
        /// the class notation properties and GetTransverseBulkheadPositions dereference it without
        /// a check.
        /// </summary>
        protected CsisShip _csisShip = null;
        protected Ship _shipHM = null;

        /// <summary>
        /// Lazily built hull model: the first get creates a Ship from the current _csisShip and
        /// initialises it, and later gets return the cached instance even if _csisShip changes;
        /// setting null forces a rebuild on the next get.
        /// </summary>
        protected Ship ShipHM
        {
            get
            {
                if(_shipHM == null)
                {
                    _shipHM = new Ship();
                    // CsisShip is assigned before Init so initialisation works on the current ship
                    // data.
                    _shipHM.CsisShip = _csisShip;
                    _shipHM.Init();
                }
                return _shipHM;
            }
            set
            {
                _shipHM = value;
            }
        }

        /// <summary>
        /// Creates the required moment and shear force curves (depending on rule set)
        /// </summary>
        public void InitializeMomentAndShearForceCurves(bool regenCurves)
        {
            if (this._csisShip == null)
                return;

            ShipDataDS ds = this._csisShip.ShipData.DataSet;
            if (ds == null)
                return;

            if (regenCurves)
            {
                //Delete all curves and regenerate them (user curve excluded)
                string filter = "NOT mShipType = 'UserCurve' AND NOT mHogOrSag = '" + CSRCurveHogOrSag.UserDefined + "'";
                // Selects every curve that is neither a "UserCurve" row nor marked UserDefined in
                // mHogOrSag, so user curves survive regeneration.
                var rows = ds.CMomentAndShearForceCurvesTable.Select(filter);
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // Select returns an array snapshot, so removing rows from the table inside
                        // this loop does not disturb the iteration.
                        ds.CMomentAndShearForceCurvesTable.Rows.Remove(rows[i]);
                    }
                }
            }

            //Delete all Invalid Curves
            RemoveInvalidCurves();

            //Create and populate curves
            CreateMomentAndShearForceCurves();

        }

        /// <summary>
        /// Hook for subclasses; runs after optional regeneration and before creation, so creation
        /// sees the table without the removed curves.
        /// </summary>
        protected virtual void RemoveInvalidCurves()
        {

        }

        /// <summary>
        /// Hook for subclasses to add their rule-set curves, typically one
        /// CreateMomentAndShearForceCurve call per curve; empty in the base.
        /// </summary>
        protected virtual void CreateMomentAndShearForceCurves()
        {

        }

        protected void CreateMomentAndShearForceCurve(string guid, string enumBulkTank1A1,
                                                        string bendingOrShear, string stillOrWave,
                                                        string seagoingOrHarbour, string hoggOrSagg,
                                                        string description, string curveOrEnvelope)
        {
            if (this._csisShip == null)
                return;

            ShipDataDS ds = this._csisShip.ShipData.DataSet;
            if (ds == null)
                return;

            // Curve type code passed to the calculation override: stays 0 for bending curves
            // without a matching special hog/sag value and for any bendingOrShear text other than
            // the three checked below.
            int iCurveType = 0;

            //Common curves require user values to be set
            bool isUserValuesApplicable = IsUserValuesApplicable(bendingOrShear, stillOrWave, seagoingOrHarbour, hoggOrSagg);
            //Rule Values must be calculated for custom rule values or if no user values are required
            bool isRuleValuesApplicable = IsRuleValuesApplicable(bendingOrShear, stillOrWave, seagoingOrHarbour, hoggOrSagg);

            // The curve row is added before its values are calculated, so the value rows written
            // later can reference it; the two applicability flags are stored on the row.
            ShipDataDS.CMomentAndShearForceCurves curve = ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(guid,
                                          enumBulkTank1A1, bendingOrShear, stillOrWave, seagoingOrHarbour, hoggOrSagg,
                                          description, curveOrEnvelope, isUserValuesApplicable, 1, isRuleValuesApplicable, false);

            if (bendingOrShear == "Bending")
            {
                if (hoggOrSagg == CSRCurveHogOrSag.Horizontal)
                    iCurveType = 1;
                else if (hoggOrSagg == CSRCurveHogOrSag.Torsion)
                    iCurveType = 2;
                else if (hoggOrSagg == CSRCurveHogOrSag.Pitch)
                    iCurveType = 5;
                else if (hoggOrSagg == CSRCurveHogOrSag.TorsionHSLC)
                    iCurveType = 6;
                else
                    iCurveType = 0;
            }
            else if (bendingOrShear == "Shear")
                iCurveType = 3;
            else if (bendingOrShear == "Bi-moment")
                iCurveType = 4;

            // Midship moment starts at 0 and is replaced by UpdateMomentOrShearCurve with the
            // extreme value of the new curve.
            csisShipDataDSF.SetMidshipMoment(this._csisShip, curve, 0);

            // Every type except shear (3), including bi-moment (4) and the default 0, goes through
            // the bending moment path.
            if (iCurveType != 3)
            {
                double[] xAP;
                double[] values;
                double[] k;
                double[] valuesOtherSide;

                GetCorrectBendingMoment(iCurveType, curve, out xAP, out values, out k, out valuesOtherSide);
                // Only the primary values are written; valuesOtherSide from the calculation is not
                // passed on.
                UpdateMomentOrShearCurve(ds, curve, xAP, k, values);
            }
            else
            {
                double[] xAP;
                double[] values;
                double[] k;
                double[] valuesOtherSide;

                GetCorrectShearForce(iCurveType, curve, out xAP, out values, out k, out valuesOtherSide);
                UpdateMomentOrShearCurve(ds, curve, xAP, k, values);
            }

            // The user curve copy below runs only when user values apply and rule values do not;
            // with the base defaults (user false) this always returns here.
            if (!isUserValuesApplicable || isRuleValuesApplicable)
                return;

            //update the rule values => if user values are empty => copy rulevalues to user values. Nothing to do if curve already contained user values
            ShipDataDS.CCurveValues[] cCurveValues = curve.GetCCurveValuesRows();
            if (cCurveValues == null)
                return;

            // An existing user curve for this curve is left untouched, so values the user already
            // entered are kept.
            ShipDataDS.CMomentAndShearForceCurves userCurve = csisShipDataDSF.GetUserCurve(ds, curve);
            if (userCurve != null)
                return;

            // The copy gets a new GUID and ship type "UserCurve", which is the marker
            // InitializeMomentAndShearForceCurves uses to keep it during regeneration.
            userCurve = ds.CMomentAndShearForceCurvesTable.AddCMomentAndShearForceCurves(Guid.NewGuid().ToString(), "UserCurve",
                curve.mBendingOrShear, curve.mStillWaterOrWave, curve.mCondition,
                curve.mHogOrSag, curve.mDescription, curve.mCurveType, true, 1, true, false);

            foreach (ShipDataDS.CCurveValues cv in cCurveValues)
            {
                // The user curve row receives the current user value first, before the source row
                // is changed below; k and the other-side value are set to 0.
                ds.CCurveValuesTable.AddCCurveValues(userCurve, cv.mFrame, cv.mXAP, 0, 0, cv.mValueByUser, true);
                if (!(cv.IsmIsUserDefinedNull()) && cv.mIsUserDefined)
                {
                    // User-defined rows are removed from the source curve after their value has
                    // been copied; continue skips the rule copy for them. Removal is possible
                    // because the loop walks the array fetched above, not the table.
                    ds.CCurveValuesTable.Rows.Remove(cv);
                    continue;
                }
                // Remaining source rows get their rule value as the user value, e.g. rule 250
                // replaces an empty user value.
                cv.mValueByUser = cv.mValueByRule;
            }
            csisShipDataDSF.SetRuleValuesOnUserCurve(ds, curve, userCurve);
        }

        protected bool CurveExist(ShipDataDS ds, string BulkMELVENIX1ATank, string bendingOrShear, string stillOrWave,
                                string seagoingOrHarbour, string hoggOrSagg)
        {
            // Filter matches all five identifying columns exactly; the arguments are inserted
            // inside single quotes as given.
            string filter = "mShipType = '" + BulkMELVENIX1ATank + "' AND mBendingOrShear = '" + bendingOrShear + "' AND mStillWaterOrWave = '" + stillOrWave + "' AND mCondition = '" + seagoingOrHarbour
                                    + "' AND mHogOrSag = '" + hoggOrSagg + "'";
            // True for one or more matches, so duplicated curves also count as existing.
            return (ds.CMomentAndShearForceCurvesTable.Select(filter).Length >= 1);
        }

        /// <summary>
        /// Returns true if this script command requires rule values to be calculated.
        /// Req - CSR rules.
        /// </summary>
        /// <param name="bendingOrShear"></param>
        /// <param name="stillOrWave"></param>
        /// <param name="seagoingOrHarbour"></param>
        /// <param name="hoggOrSagg"></param>
        /// <returns></returns>
        public virtual bool IsRuleValuesApplicable(string bendingOrShear, string stillOrWave,
                                string seagoingOrHarbour, string hoggOrSagg)
        {
            // Base default: rule values are calculated for every curve.
            return true;
        }

        /// <summary>
        /// Returns true if this script command requires user values to be set.
        /// Req - Common curves. Used to factor rule curves.
        /// </summary>
        /// <param name="bendingOrShear"></param>
        /// <param name="stillOrWave"></param>
        /// <param name="seagoingOrHarbour"></param>
        /// <param name="hoggOrSagg"></param>
        /// <returns></returns>
        public virtual bool IsUserValuesApplicable(string bendingOrShear, string stillOrWave,
                                string seagoingOrHarbour, string hoggOrSagg)
        {
            // Base default: no curve needs user values, which also disables the user curve copy in
            // CreateMomentAndShearForceCurve.
            return false;
        }

        /// <summary>
        /// Decides if a default user curve equal to the rule curve must be created.
        /// The default value is true which means that the user curve will be created.
        /// In rule sets supporting optimization, the rule curve does not have to be 
        /// copied into the user curve.
        /// </summary>
        /// <returns></returns>
        public virtual bool CreateDefaultUserCurve(string bendingOrShear, string stillOrWave,
                                string seagoingOrHarbour, string hoggOrSagg)
        {
            // Base default is true; subclasses supporting optimisation return false to skip the
            // copy.
            return true;
        }

        /// <summary>
        /// Calculate Sagging,Hogging Bending Moments
        /// </summary>
        /// <param name="iCurveType">select between Bending Moments and Shear</param>
        /// <param name="curve"></param>
        /// <param name="xAP"></param>
        /// <param name="values"></param>
        /// <param name="k"></param>
        /// <param name="valuesOtherSide"></param>
        protected void GetCorrectBendingMoment(int iCurveType, ShipDataDS.CMomentAndShearForceCurves curve,
                        out double[] xAP, out double[] values, out double[] k, out double[] valuesOtherSide)
        {
            // All outputs are set to null first, so a null curve returns nulls rather than leaving
            // outs unassigned.
            xAP = null;
            values = null;
            valuesOtherSide = null;
            k = null;
            if (curve == null)
                return;

            // Defaults used when nothing below matches: sagging, condition code 1, life (not
            // fatigue), full load.
            int iSag0Hog1 = 0;
            int iHarb1Sea2BWE3Flood4 = 1;
            int iLife0Fatigue1 = 0;
            int iFull0Bal1Hbal2Homo3Alt4 = 0;

            // Each recognised condition maps to a fixed code passed unchanged to
            // CalculateMomentsAndShearForces; an unrecognised condition keeps the default 1.
            if (curve.mCondition == CSRCurveCondition.Seagoing || curve.mCondition == CSRCurveCondition.Transit)
                iHarb1Sea2BWE3Flood4 = 2;                     // sea going, transit
            else if (curve.mCondition == CSRCurveCondition.SeagoingSurvival)
                iHarb1Sea2BWE3Flood4 = 13;                     // seagoing survival
            else if (curve.mCondition == CSRCurveCondition.SeagoingOperating)
                iHarb1Sea2BWE3Flood4 = 12;                      // seagoing operating
            else if (curve.mCondition == CSRCurveCondition.SpecialOperations)
                iHarb1Sea2BWE3Flood4 = 15;                      // special operations
            else if (curve.mCondition == CSRCurveCondition.Harbour)
                iHarb1Sea2BWE3Flood4 = 1;                       // harbour
            else if (curve.mCondition == CSRCurveCondition.Fatigue)
            {
                // Fatigue sets the fatigue flag and also uses the same condition code as seagoing.
                iLife0Fatigue1 = 1;                             // fatigue
                iHarb1Sea2BWE3Flood4 = 2;
            }
            else if (curve.mCondition == CSRCurveCondition.FloodingSea)
                iHarb1Sea2BWE3Flood4 = 6;
            else if (curve.mCondition == CSRCurveCondition.Flooding)
                iHarb1Sea2BWE3Flood4 = 4;
            else if (curve.mCondition == CSRCurveCondition.HULS)
                iHarb1Sea2BWE3Flood4 = 7;
            else if (curve.mCondition == CSRCurveCondition.HighSpeed)
                iHarb1Sea2BWE3Flood4 = 16;
            else if (curve.mCondition == CSRCurveCondition.TwinHull)
                iHarb1Sea2BWE3Flood4 = 17;

            // Plain hog/sag values set only iSag0Hog1 (MinHogging gives 2); loading-condition
            // values set both the loading index and iSag0Hog1.
            if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)
                iSag0Hog1 = 1;                                      // hogging
            else if (curve.mHogOrSag == CSRCurveHogOrSag.MinHogging)
                iSag0Hog1 = 2;                                       // minhogging
            else if (curve.mHogOrSag == CSRCurveHogOrSag.Sagging)
                iSag0Hog1 = 0;                                      // sagging
            else if (curve.mHogOrSag == CSRCurveHogOrSag.SaggingNormal)
                iSag0Hog1 = 0;                                      // saggingnormal
            else if (curve.mHogOrSag == CSRCurveHogOrSag.SaggingExtreme)
                iSag0Hog1 = 0;      // saggingextreme
            else if (curve.mHogOrSag == CSRCurveHogOrSag.FullLoad || curve.mHogOrSag == CSRCurveHogOrSag.Operating)             // loading condition
            {
                iFull0Bal1Hbal2Homo3Alt4 = 0;
                iSag0Hog1 = 0;
            }
            else if (curve.mHogOrSag == CSRCurveHogOrSag.Ballast || curve.mHogOrSag == CSRCurveHogOrSag.Transit)
            {
                iFull0Bal1Hbal2Homo3Alt4 = 1;
                iSag0Hog1 = 1;
            }
            else if (curve.mHogOrSag == CSRCurveHogOrSag.HeavyBallast)
            {
                iFull0Bal1Hbal2Homo3Alt4 = 2;
                iSag0Hog1 = 1;
            }
            else if (curve.mHogOrSag == CSRCurveHogOrSag.Homogenous)
            {
                iFull0Bal1Hbal2Homo3Alt4 = 3;
                iSag0Hog1 = 0;
            }
            else if (curve.mHogOrSag == CSRCurveHogOrSag.Alternate)
            {
                iFull0Bal1Hbal2Homo3Alt4 = 4;   
                // Alternate loading is treated as hogging only for ships IsCSRBulk reports true
                // for, and as sagging otherwise.
                if (csisShipDataDSF.IsCSRBulk(this._csisShip))
                    iSag0Hog1 = 1;
                else
                    iSag0Hog1 = 0;
            }

            //Sea State
            CSRCurveStillwaterOrWave stillWaterOrWave = CSRCurveStillwaterOrWave.Stillwater;
            // Any value other than Wave, StillwaterPlusWave or Ice is treated as Stillwater.
            if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)               // wave
                stillWaterOrWave = CSRCurveStillwaterOrWave.Wave;
            else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.StillwaterPlusWave)
                stillWaterOrWave = CSRCurveStillwaterOrWave.StillwaterPlusWave;            // sw+wave
            else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Ice)
                stillWaterOrWave = CSRCurveStillwaterOrWave.Ice;            // ice

            //Calculate Bending Moment
            CalculateMomentsAndShearForces(iCurveType, stillWaterOrWave, iSag0Hog1, iHarb1Sea2BWE3Flood4, iLife0Fatigue1, iFull0Bal1Hbal2Homo3Alt4, out xAP, out values, out valuesOtherSide);

            // Picks the value with the largest magnitude while keeping its sign; ties keep the
            // earlier one. Values must be non-null and non-empty, since Aggregate without a seed
            // throws on an empty sequence.
            double maxValue = values.Aggregate((double max, double value) => Math.Abs(value) > Math.Abs(max) ? value : max);
            // k is each value divided by that signed extreme, e.g. values {-50, 200, -300} give
            // extreme -300 and k {0.167, -0.667, 1.0}; all-zero values give k of 0.0.
            k = maxValue != 0 ? values.Select(value => value/maxValue).ToArray() : values.Select(value => 0.0).ToArray();
        }

        /// <summary>
        /// Get corrected shear force values
        /// </summary>
        protected void GetCorrectShearForce(int iCurveType, ShipDataDS.CMomentAndShearForceCurves curve,
                               out double[] xAP, out double[] values, out double[] k, out double[] valuesOtherSide)
        {
            xAP = null;
            values = null;
            valuesOtherSide = null;
            k = null;
            if (curve == null)
                return;

            int iSag0Hog1 = 0;
            int iHarb1Sea2BWE3Flood4 = 1;
            int iLife0Fatigue1 = 0;
            int iFull0Bal1Hbal2Homo3Alt4 = 0;

            // Shear uses fewer hog/sag cases than bending: Positive and Hogging map to 1, Negative
            // and SaggingNormal to 0, and Ballast sets only the loading index.
            if (curve.mHogOrSag == CSRCurveHogOrSag.Hogging)                           // hogging
                iSag0Hog1 = 1;
            else if (curve.mHogOrSag == CSRCurveHogOrSag.SaggingNormal)
                iSag0Hog1 = 0;
            else if (curve.mHogOrSag == CSRCurveHogOrSag.Negative)
                iSag0Hog1 = 0;
            else if (curve.mHogOrSag == CSRCurveHogOrSag.Positive)
                iSag0Hog1 = 1;
            else if (curve.mHogOrSag == CSRCurveHogOrSag.Ballast)
                iFull0Bal1Hbal2Homo3Alt4 = 1;

            // Survival and operating both use the seagoing code here, FloodingSea shares the
            // Flooding code, and Fatigue sets only the fatigue flag, leaving the condition at the
            // default 1; SpecialOperations and HULS also stay at 1.
            if (curve.mCondition == CSRCurveCondition.Seagoing || curve.mCondition == CSRCurveCondition.Transit
                    || curve.mCondition == CSRCurveCondition.SeagoingSurvival || curve.mCondition == CSRCurveCondition.SeagoingOperating)
                iHarb1Sea2BWE3Flood4 = 2;                     // sea going, transit
            else if (curve.mCondition == CSRCurveCondition.Harbour)
                iHarb1Sea2BWE3Flood4 = 1;                       // harbour
            else if (curve.mCondition == CSRCurveCondition.Fatigue)
                iLife0Fatigue1 = 1;                             // fatigue
            else if (curve.mCondition == CSRCurveCondition.Flooding || curve.mCondition == CSRCurveCondition.FloodingSea)
                iHarb1Sea2BWE3Flood4 = 4;           // flooding
            else if (curve.mCondition == CSRCurveCondition.HighSpeed)
                iHarb1Sea2BWE3Flood4 = 16;          // high speed
            else if (curve.mCondition == CSRCurveCondition.TwinHull)
                iHarb1Sea2BWE3Flood4 = 17;          // twin hull

            // Repeats the Ballast mapping from above and resets FullLoad explicitly to index 0.
            if (curve.mHogOrSag == CSRCurveHogOrSag.Ballast)                           // ballast
                iFull0Bal1Hbal2Homo3Alt4 = 1;
            else if (curve.mHogOrSag == CSRCurveHogOrSag.FullLoad)                    // full load
                iFull0Bal1Hbal2Homo3Alt4 = 0;

            //Sea State
            CSRCurveStillwaterOrWave stillWaterOrWave = CSRCurveStillwaterOrWave.Stillwater;
            if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Wave)               // wave
                stillWaterOrWave = CSRCurveStillwaterOrWave.Wave;
            else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.StillwaterPlusWave)
                stillWaterOrWave = CSRCurveStillwaterOrWave.StillwaterPlusWave;            // sw+wave
            else if (curve.mStillWaterOrWave == CSRCurveStillwaterOrWave.Ice)
                stillWaterOrWave = CSRCurveStillwaterOrWave.Ice;            // ice

            //Calculate Shear Force
            CalculateMomentsAndShearForces(iCurveType, stillWaterOrWave, iSag0Hog1, iHarb1Sea2BWE3Flood4, iLife0Fatigue1, iFull0Bal1Hbal2Homo3Alt4, out xAP, out values, out valuesOtherSide);

            //Calculate K values i.e. the values in KN / max of abs all values in KN
            double max = 0.0;
            // Keeps the signed value of largest magnitude; max starts at 0 and the comparison is
            // strict, so the first of equal magnitudes wins.
            for (int i = 0; i < values.Length; i++)
            {
                //find max value
                if (Math.Abs(values[i]) > Math.Abs(max))
                    max = values[i];
            }
            k = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                k[i] = 0;
                if (max != 0.0)
                {
                    k[i] = values[i] / max;
                }    
                else
                {
                    // When every value is zero each k is 1.0, unlike the bending path, which gives
                    // 0.0.
                    k[i] = 1.0;
                }
            }
        }

        /// <summary>
        /// Overridden in sub-classes depending on the requirements of rule sets.
        /// </summary>
        /// <param name="iCurveType"></param>
        /// <param name="stillwaterOrWave"></param>
        /// <param name="Sag0Hog1"></param>
        /// <param name="Harb1Sea2BWE3Flood4"></param>
        /// <param name="Life0Fatigue1"></param>
        /// <param name="Full0Bal1Hbal2Homo3Alt4"></param>
        /// <param name="XAP"></param>
        /// <param name="Values"></param>
        /// <param name="ValuesOtherSide"></param>
        protected virtual void CalculateMomentsAndShearForces(int iCurveType, CSRCurveStillwaterOrWave stillwaterOrWave,
                    int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4,
                    out double[] xAP, out double[] values, out double[] valuesOtherSide)
        {
            // Base returns nulls; the normalisation code in both callers needs an override that
            // returns real arrays.
            xAP = null;
            values = null;
            valuesOtherSide = null;
        }

        /// <summary>
        /// updates moment or shear curve
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="curve"></param>
        /// <param name="xAP"></param>
        /// <param name="k"></param>
        /// <param name="values"></param>
        protected void UpdateMomentOrShearCurve(ShipDataDS ds,
                                      ShipDataDS.CMomentAndShearForceCurves curve,
                                      double[] xAP, double[] k, double[] values)
        {
            curve.GetCCurveValuesRows();

            string frameNo = string.Empty;
            if (curve != null)
            {
                double maxVal = 0.0;
                double minVal = 0.0;

                curve.GetCCurveValuesRows();
                // k and values must have at least as many entries as xAP; one value row is added
                // per position, appended after any existing rows.
                for (int i = 0; i < xAP.Length; i++)
                {
                    // The same value is passed for both value arguments of the new row.
                    double valueOtherSide = values[i];
                    double value = values[i];
                    // xAP is scaled by 1000 before the frame lookup, matching the millimetre
                    // positions of the frame table used in GetTransverseBulkheadPositions.
                    frameNo = "#" + GALDALOR.Nauticus.Hull.CsisModel.csisFrameTableDSF.GetFrameNoAtPos(this._csisShip.FrameTable.CFrametable, this._csisShip.FrameTable.CFrametable.GetCFrameSectionRows(), xAP[i] * 1000.0);
                    // Drops any fractional part of the frame number, e.g. "#45.5" or "#45,5"
                    // becomes "#45"; the leading '#' keeps a found separator's index above 0.
                    int index = frameNo.IndexOf('.');
                    if (index > 0)
                        frameNo = frameNo.Substring(0, index);
                    index = frameNo.IndexOf(',');
                    if (index > 0)
                        frameNo = frameNo.Substring(0, index);
                    ds.CCurveValuesTable.AddCCurveValues(curve, frameNo, xAP[i], k[i], valueOtherSide, value, false);

                    // maxVal and minVal start at 0, so an all-positive curve keeps minVal 0 and an
                    // all-negative curve keeps maxVal 0.
                    if (value > maxVal)
                        maxVal = value;
                    if (value < minVal)
                        minVal = value;
                }

                // Chooses the extreme with the larger magnitude: max 200 and min -300 give -300;
                // on equal magnitudes the negative one is chosen.
                double midMoment = (maxVal > -minVal) ? maxVal : minVal;
                GALDALOR.Nauticus.Hull.CsisModel.csisShipDataDSF.SetMidshipMoment(_csisShip, curve, midMoment);
            }
        }

        /// <summary>
        /// Specifically for CSIS, we imported the CSM curves, but no rule values were calculated. Rule values will be calculated here
        /// according to the various rules.
        /// </summary>
        public void UpdateCurvesIfImportedFromCSM()
        {
            if (this._csisShip == null)
                return;

            ShipDataDS ds = this._csisShip.ShipData.DataSet;

            // Any row with a rule value other than '0' means rule values already exist, so the
            // whole update is skipped.
            ShipDataDS.CCurveValues[] tmp_curve_values = (ShipDataDS.CCurveValues[])ds.CCurveValuesTable.Select("mValueByRule <> '0'");
            if (tmp_curve_values.Length > 0)
                return;

            // Loading mode suspends notifications, index maintenance and constraints during the
            // bulk edits; it is ended in reverse order at the end.
            ds.CCurveValuesTable.BeginInit();
            ds.CCurveValuesTable.BeginLoadData();

            foreach (ShipDataDS.CMomentAndShearForceCurves curve in ds.CMomentAndShearForceCurvesTable)
            {
                // Only curves whose description is exactly this import marker are processed;
                // others are left as they are.
                if (curve.IsmDescriptionNull() || curve.mDescription != "Imported from CSM file") continue;

                double minVal = 0.0;
                double maxVal = 0.0;

                // A nonzero stored midship moment means the user values below are not filled in.
                double value = csisShipDataDSF.GetMidshipMoment(_csisShip, curve);

                foreach (ShipDataDS.CCurveValues curveValue in curve.GetCCurveValuesRows())
                {
                    // A rule value of 0, which is also the base GetRuleValue result, leaves the
                    // row's rule value unchanged.
                    double ruleValue = this.GetRuleValue(curve, curveValue.mXAP);
                    if (ruleValue != 0)
                    {
                        curveValue.mValueByRule = ruleValue;

                        if (ruleValue > maxVal)
                            maxVal = ruleValue;
                        if (ruleValue < minVal)
                            minVal = ruleValue;
                    }
                } // foreach

                // Runs only when the stored midship moment is 0 and at least one nonzero rule
                // value was found.
                if (value == 0 && (minVal < 0 || maxVal > 0))
                {
                    // Same extreme rule as in UpdateMomentOrShearCurve, e.g. rule values 180 and
                    // -240 give -240.
                    value = (maxVal > -minVal) ? maxVal : minVal;
                    foreach (ShipDataDS.CCurveValues curveValue in curve.GetCCurveValuesRows())
                    {
                        // Only null or zero user values are filled, as value times k, e.g. -240 ×
                        // 0.5 = -120; rows without k are skipped and nonzero user values are kept.
                        if (((!curveValue.IsmValueByUserNull()) && (curveValue.mValueByUser == 0)) || (curveValue.IsmValueByUserNull()))
                        {
                            if (!curveValue.IsmKNull())
                                curveValue.mValueByUser = value * curveValue.mK;
                        }
                    }
                }
            } // foreach moment and shear curve

            ds.CCurveValuesTable.EndLoadData();
            ds.CCurveValuesTable.EndInit();
        }

        /// <summary>
        /// Gets the rule value at specified longitidinal x (m)
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="x"></param>
        public virtual double GetRuleValue(ShipDataDS.CMomentAndShearForceCurves curve, double x)
        {
            // Base returns 0, which makes UpdateCurvesIfImportedFromCSM change nothing.
            return 0;
        }


        #region Class Notation
        /// <summary>
        /// Get Class Notation Bulk
        /// </summary>
        protected int ClassNotationBulkCarrier
        {
            get
            {
                // Returns 0 when the bulk carrier notation is null.
                int retVal = 0;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmBulkCarrierNull())
                    retVal = _csisShip.ShipData.CVesselClassNotationsAttr.mBulkCarrier;
                return retVal;
            }
        }

        /// <summary>
        /// Get Class Notation Tanker
        /// </summary>
        protected int ClassNotationTanker
        {
            get
            {
                // Returns 0 when the tanker notation is null.
                int retVal = 0;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmTankerNull())
                    retVal = _csisShip.ShipData.CVesselClassNotationsAttr.mTanker;
                return retVal;
            }
        }


        protected bool ClassNotationOreCarrier
        {
            get
            {
                // False when the ore notation is null.
                bool retVal = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmOreNull())
                    retVal = _csisShip.ShipData.CVesselClassNotationsAttr.mOre;
                return retVal;
            }
        }

        /// <summary>
        /// Get Class Notation Barge
        /// </summary>
        protected bool ClassNotationBarge
        {
            get
            {
                // False when the barge notation is null.
                bool retVal = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmBargeNull())
                    retVal = _csisShip.ShipData.CVesselClassNotationsAttr.mBarge;
                return retVal;
            }
        }

        /// <summary>
        /// Get Class Notation Container
        /// </summary>
        protected bool ClassNotationContainerCarrier
        {
            get
            {
                // False when the container notation is null.
                bool retVal = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmContainerNull())
                    retVal = _csisShip.ShipData.CVesselClassNotationsAttr.mContainer;
                return retVal;
            }
        }

        /// <summary>
        /// Get OffshoreShip
        /// </summary>
        protected bool OffshoreShip
        {
            get
            {
                // False when the offshore notation is null.
                bool retVal = false;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmOffshoreShipNull())
                    retVal = _csisShip.ShipData.CVesselClassNotationsAttr.mOffshoreShip;
                return retVal;
            }
        }

        protected bool IsMultihull
        {
            get
            {
                // Defaults to true when the hull type is null; otherwise false only for hull types
                // 0, 4 and 5.
                bool retVal = true;
                if (!_csisShip.ShipData.CVesselClassNotationsAttr.IsmHSLCHullTypeNull())
                    retVal = _csisShip.ShipData.CVesselClassNotationsAttr.mHSLCHullType != 0 && _csisShip.ShipData.CVesselClassNotationsAttr.mHSLCHullType != 4 && _csisShip.ShipData.CVesselClassNotationsAttr.mHSLCHullType != 5 ? true : false;
                return retVal;
            }
        }
        #endregion


        /// <summary>
        /// Return a sorted list of all transverse bulkhead posisions in meters
        /// </summary>
        /// <returns></returns>
        public List<double> GetTransverseBulkheadPositions()
        {
            List<double> retVal = new List<double>();

            // Unlike the curve methods, _csisShip is not checked for null here.
            ShipDataDS ds = this._csisShip.ShipData.DataSet;
            if (ds == null)
                return retVal;

            int num_bulkheads = ds.CTransBulkPositions.Rows.Count;
            if (num_bulkheads <= 0)
                return retVal;

            for (int i = 0; i < num_bulkheads; i++)
            {
                // Deleted and detached rows still present in Rows are skipped, as are rows without
                // a position.
                ShipDataDS.CTransBulkPositionsRow tb = (ShipDataDS.CTransBulkPositionsRow)ds.CTransBulkPositions.Rows[i];
                if (tb.RowState != System.Data.DataRowState.Deleted && tb.RowState != System.Data.DataRowState.Detached
                                       && !tb.IsmPosNull())
                {
                    string pos = tb.mPos;
                    // The fractional part of the frame number is dropped before conversion, e.g.
                    // "35.5" becomes "35"; a separator at index 0 is kept.
                    int index = pos.IndexOf('.');
                    if (index > 0)
                        pos = pos.Substring(0, index);
                    index = pos.IndexOf(',');
                    if (index > 0)
                        pos = pos.Substring(0, index);

                    // FrameNoToMM works in millimetres, so the result is divided by 1000 to give
                    // metres.
                    double tbposm = csisFrameTableDSF.FrameNoToMM(_csisShip.FrameTable.CFrametable, pos);     // tbposm in mm
                    retVal.Add(tbposm / 1000); // tbposm in meter                   
                }
            }

            // Sorted ascending; duplicate positions are kept.
            retVal.Sort();
            return retVal;
        }

        /// <summary>
        /// called when the user clicks on new user curve, and this function is responsible to return the newly added
        /// moment/shear force curve. <br/>
        /// If null is returned, the user is restricted to only 1 user curve per model
        /// </summary>
        /// <param name="curve"></param>
        public virtual ShipDataDS.CMomentAndShearForceCurves OnNewUserCurveCreated(ShipDataDS.CMomentAndShearForceCurves curve)
        {
            // Base returns null, which limits the model to a single user curve.
            return null;
        }

        /// <summary>
        /// called when the user clicks on factor button, and this function is responsible to update the string field:
        /// user defined values
        /// </summary>
        /// <param name="curve"></param>
        public virtual ShipDataDS.CMomentAndShearForceCurves OnUserCurveModified(ShipDataDS.CMomentAndShearForceCurves curve)
        {
            // Base returns null and makes no change.
            return null;
        }
    }
}
