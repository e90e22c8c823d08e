/*
 * Decides, from the ship's applicable rules, which hull girder loads a user may specify for a load
 * scenario. It also derives offshore dynamic load factors as the ratio of the user to the rule
 * wave bending moment curve value at a position. The class wraps the Ship given at construction
 * and reads ship.ApplicableRules on each call, caching nothing. The factor lookups build a row
 * filter string over curve columns such as mShipType, mCondition and mHogOrSag, and pass it to
 * UtilityMethods. The string-based condition methods at the end map a condition name onto the ULS
 * or FLS factor and a short label.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.Model.HullGirderLoads
{
    public class HullGirderLoads
    {
        /// <summary>
        /// Ship whose rules and curve data every member reads; it is set once by the constructor.
        /// </summary>
        private Ship ship;
        public HullGirderLoads(Ship theShip)
        {
            this.ship = theShip;
        }

        /// <summary>
        /// Each call builds a new LoadCurve, whose constructor throws unless the description's
        /// filter matches exactly one curve row.
        /// </summary>
        public LoadCurve GetCurve(ICurveDescription curveDescription)
        {
            return new LoadCurve(ship, curveDescription);
        }

        /// <summary>
        /// For GALRETO or OBBEBEX_Offshore ships the answer depends on the dry cargo notation;
        /// every other ship gets true.
        /// </summary>
        public bool IsHarbourStillWaterLoadsApplicable
        {
            get
            {
                bool result;
              
                if (ship.ApplicableRules.IsGALRETO || ship.ApplicableRules.IsOBBEBEX_Offshore)
                {
                    // DryCargo, WaterOnDeck and WaterOnDeckShelter each apply only with a strength
                    // notation other than none, while OpenHatch applies regardless of strength.
                    if ((ship.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.DryCargo) &&
                        (ship.ApplicableRules.DryCargoStrengthEnum != DryCargoStrengthNotations.Types.none)) 
                    {
                        result = true;
                    }
                    else if ((ship.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.WaterOnDeck) &&
                             (ship.ApplicableRules.DryCargoStrengthEnum != DryCargoStrengthNotations.Types.none))
                        {
                            result = true;
                        }
                    else if ((ship.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.WaterOnDeckShelter) &&
                             (ship.ApplicableRules.DryCargoStrengthEnum != DryCargoStrengthNotations.Types.none))
                    {
                        result = true;
                    }
                    else if (ship.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.OpenHatch)
                    {
                        result = true;
                    }
                    else 
                    {
                        // For DryCargo this is reached only when its strength notation is none,
                        // and then a long centre cargo hold alone decides. Any other notation
                        // gives false. Example: DryCargo with strength none and a long hold gives
                        // true; WaterOnDeck with strength none gives false.
                        result = (ship.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.DryCargo) &&
                                 (ship.ApplicableRules.HasLongCentreCargoHold);
                    }
                }
                else 
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Offshore rules are checked before GALRETO, so a ship with both flags follows the
        /// offshore switch. Scenarios not listed in a branch give false.
        /// </summary>
        public bool IsUserSpecifiedVerticalWaveBendingMomentApplicable(CSRHLoadScenarioEnum loadScenario)
        {
            bool result = false;
            if (ship.ApplicableRules.IsOBBEBEX_Offshore)
            {
                switch (loadScenario)
                {
                    // Special operation scenarios leave the result false for offshore ships,
                    // whereas the GALRETO branch below gives true for SpecialOperation_SD.
                    case CSRHLoadScenarioEnum.SpecialOperation_S:
                    case CSRHLoadScenarioEnum.SpecialOperation_SD:
                        break;
                    case CSRHLoadScenarioEnum.ExtremeSea_SD:
                        // Because && binds tighter than ||, this reads the same as the
                        // BWExchange_SD case: a drilling unit or a production and storage unit,
                        // each with benign restricted transit.
                        result = ((ship.ApplicableRules.IsDrillingUnit && 
                                   ship.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                   ship.ApplicableRules.IsProductionAndStorageUnit && 
                                   ship.ApplicableRules.IsOffshoreBenignRestictedTransit);
                        break;
                    case CSRHLoadScenarioEnum.BWExchange_SD:
                        result = (ship.ApplicableRules.IsDrillingUnit &&
                                  ship.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                 (ship.ApplicableRules.IsProductionAndStorageUnit && 
                                  ship.ApplicableRules.IsOffshoreBenignRestictedTransit);
                        break;
                    case CSRHLoadScenarioEnum.Operating_SD:
                        result = true;
                        break;
                    case CSRHLoadScenarioEnum.Survival_SD:
                    case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
                        result = true;
                        break;
                }
            }
            else if (ship.ApplicableRules.IsGALRETO)
            {
                if (loadScenario == CSRHLoadScenarioEnum.BWExchange_SD ||
                    loadScenario == CSRHLoadScenarioEnum.ExtremeSea_SD  ||
                    loadScenario == CSRHLoadScenarioEnum.SpecialOperation_SD)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Here GALRETO is checked first, and the offshore branch needs rule edition 201907 or
        /// later; otherwise the result is false. Under GALRETO only SpecialOperation_SD applies.
        /// </summary>
        public bool IsUserSpecifiedHorizontallWaveBendingMomentApplicable(CSRHLoadScenarioEnum loadScenario) 
        {
            bool result = false;
            if (ship.ApplicableRules.IsGALRETO)
            {
                if (loadScenario == CSRHLoadScenarioEnum.SpecialOperation_SD)
                {
                    result = true;
                }
            }
            else if (ship.ApplicableRules.IsOBBEBEX_Offshore && ship.ApplicableRules.RuleEdition >= 201907)
            {
                switch (loadScenario)
                {
                    case CSRHLoadScenarioEnum.ExtremeSea_SD:
                    case CSRHLoadScenarioEnum.BWExchange_SD:
                        result = ((ship.ApplicableRules.IsDrillingUnit && ship.ApplicableRules.IsOffshoreBenignRestictedTransit)  ||
                                  (ship.ApplicableRules.IsProductionAndStorageUnit && ship.ApplicableRules.IsOffshoreBenignRestictedTransit));
                        break;
                    case CSRHLoadScenarioEnum.Survival_SD:
                    case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
                        result = true;
                        break;
                }
            }
            
            return result;
        } 

        /// <summary>
        /// Applies the same rule flags, rule edition limit and scenario table as the horizontal
        /// wave bending moment check above, so the two give the same answer for every input.
        /// </summary>
        public bool IsUserSpecifiedWaveTorsionMomentApplicable(CSRHLoadScenarioEnum loadScenario) 
        {
            bool result = false;
            if (ship.ApplicableRules.IsGALRETO)
            {
                if (loadScenario == CSRHLoadScenarioEnum.SpecialOperation_SD)
                {
                    result = true;
                }
            }
            else if (ship.ApplicableRules.IsOBBEBEX_Offshore && ship.ApplicableRules.RuleEdition >= 201907)
            {
                switch (loadScenario)
                {
                    case CSRHLoadScenarioEnum.ExtremeSea_SD:
                    case CSRHLoadScenarioEnum.BWExchange_SD:
                        result = ((ship.ApplicableRules.IsDrillingUnit && 
                                   ship.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                   (ship.ApplicableRules.IsProductionAndStorageUnit && 
                                   ship.ApplicableRules.IsOffshoreBenignRestictedTransit));
                        break;
                    case CSRHLoadScenarioEnum.Survival_SD:
                    case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
                        result = true;
                        break;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Follows the vertical wave bending moment check except for two groups. Survival scenarios
        /// test a longer list of unit type and notation pairs, and under offshore rules the special
        /// operation scenarios fall to the default false.
        /// </summary>
        public bool IsUserSpecifiedVerticalShearForceApplicable(CSRHLoadScenarioEnum loadScenario) 
        {
            bool result = false;
            if (ship.ApplicableRules.IsOBBEBEX_Offshore)
            {
                switch (loadScenario)
                {
                    case CSRHLoadScenarioEnum.ExtremeSea_SD:
                    case CSRHLoadScenarioEnum.BWExchange_SD:
                        result = ((ship.ApplicableRules.IsDrillingUnit && 
                                   ship.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                  (ship.ApplicableRules.IsProductionAndStorageUnit &&
                                   ship.ApplicableRules.IsOffshoreBenignRestictedTransit));
                        break;
                    case CSRHLoadScenarioEnum.Operating_SD:
                        result = true;
                        break;
                    case CSRHLoadScenarioEnum.Survival_SD:
                    case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
                        // True for drilling units with worldwide operation or with benign
                        // unrestricted or restricted transit. Also true for production and storage
                        // units with a harsh environment or benign unrestricted or restricted
                        // transit, and for well intervention units with either OBBEBEX_RU
                        // notation.
                        result = ((ship.ApplicableRules.IsDrillingUnit && ship.ApplicableRules.IsOffshoreWorldwideOperation) ||
                                 (ship.ApplicableRules.IsDrillingUnit && ship.ApplicableRules.IsOffshoreBenignUnrestrictedTransit) ||
                                 (ship.ApplicableRules.IsDrillingUnit && ship.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                 (ship.ApplicableRules.IsProductionAndStorageUnit && ship.ApplicableRules.IsOffshoreHarshEnvironment) ||
                                 (ship.ApplicableRules.IsProductionAndStorageUnit && ship.ApplicableRules.IsOffshoreBenignUnrestrictedTransit) ||
                                 (ship.ApplicableRules.IsProductionAndStorageUnit && ship.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                 (ship.ApplicableRules.IsWellInterventionUnit && ship.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIPandMODU) ||
                                 (ship.ApplicableRules.IsWellInterventionUnit && ship.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIP));
                        break;
                }
            }
            else if (ship.ApplicableRules.IsGALRETO)
            {
                if (loadScenario == CSRHLoadScenarioEnum.BWExchange_SD ||
                    loadScenario == CSRHLoadScenarioEnum.ExtremeSea_SD  ||
                    loadScenario == CSRHLoadScenarioEnum.SpecialOperation_SD)
                {
                    result = true;
                }
            }
			
            return result;
        }
        
        /// <summary>
        /// The ship parameter hides the field, so the lookup runs on the ship passed in, not on the
        /// one given to the constructor.
        /// </summary>
        public bool WaveBendingMomentUserCurveExist(Ship ship, CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            return UtilityMethods.WaveBendingMomentUserCurveExist(ship.CsisShip,loadScenario,sagHog,xPos);
        }
        /// <summary>
        /// As above, this checks the passed ship's wave shear force user curves, not the field's.
        /// </summary>
        public bool WaveShearForceUserCurveExist(Ship ship, CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum sagHog, double xPos)
        {
            return UtilityMethods.WaveShearForceUserCurveExist(ship.CsisShip,loadScenario,sagHog, xPos);
        }

        /// <summary>
        /// Overload for callers holding a raw scenario code. The cast does no range check, so an
        /// undefined code reaches the switch below and gets the default seagoing or transit
        /// condition.
        /// </summary>
        public double OffshoreDynamicHullLoadsFactorULS(double xFromAftPerpInm, short loadScenario)
        {
            var loadScenarioEnum = (CSRHLoadScenarioEnum)loadScenario;
            return this.OffshoreDynamicHullLoadsFactorULS(xFromAftPerpInm, loadScenarioEnum);
        }

        /// <summary>
        /// Returns the larger of the sagging and hogging factors at the position; for example, sag
        /// 0.9 and hog 1.1 give 1.1. Non-offshore ships get 1.0 from both.
        /// </summary>
        public double OffshoreDynamicHullLoadsFactorULS(double xFromAftPerpInm, CSRHLoadScenarioEnum loadScenarioEnum)
        {
            var sagDynamicFactor = this.OffshoreDynamicHullLoadsSagOrHogFactorUls(xFromAftPerpInm, loadScenarioEnum,
                                CSRHSagHogEnum.Sagging);
            var hogDynamicFactor = this.OffshoreDynamicHullLoadsSagOrHogFactorUls(
                    xFromAftPerpInm, loadScenarioEnum, CSRHSagHogEnum.Hogging);

            return Math.Max(sagDynamicFactor, hogDynamicFactor);
        }

        /// <summary>
        /// Same cast-only overload as above, for a single sagging or hogging factor.
        /// </summary>
        public double OffshoreDynamicHullLoadsSagOrHogFactorUls(double xFromAftPerpInm, short loadScenarioId,
            CSRHSagHogEnum sagOrHogEnum)
        {
            var loadScenario = (CSRHLoadScenarioEnum)loadScenarioId;
            return this.OffshoreDynamicHullLoadsSagOrHogFactorUls(xFromAftPerpInm, loadScenario, sagOrHogEnum);
        }

        public double OffshoreDynamicHullLoadsSagOrHogFactorUls(
            double xFromAftPerpInm,
            CSRHLoadScenarioEnum loadScenario,
            CSRHSagHogEnum sagOrHogEnum)
        {
            // The default 1.0 is kept for non-offshore ships and whenever no positive ratio comes
            // out below.
            var dynamicFactor = 1.0;
            if (ship.ApplicableRules.IsOBBEBEX_Offshore)
            {
                // The default condition closes its own quote and adds an OR clause. Once wrapped
                // in the filter's parentheses it matches either Seagoing or Transit rows. The
                // survival and operating cases replace it with a single condition.
                var condition = (string)(StringEnum)CSRCurveCondition.Seagoing + "' OR mCondition = '" + (string)(StringEnum)CSRCurveCondition.Transit;
                switch (loadScenario)
                {
                    case CSRHLoadScenarioEnum.Survival_SD:
                    case CSRHLoadScenarioEnum.Survival_SD_BWExchange:
                        condition = (string)(StringEnum)CSRCurveCondition.SeagoingSurvival;
                        break;
                    case CSRHLoadScenarioEnum.Operating_SD:
                        condition = (string)(StringEnum)CSRCurveCondition.SeagoingOperating;
                        break;
                }
                var hogOrSag = CSRCurveHogOrSag.Sagging;
                if (sagOrHogEnum == CSRHSagHogEnum.Hogging)
                {
                    hogOrSag = CSRCurveHogOrSag.Hogging;
                }
                // Filter for GALRETO wave bending curves of the chosen condition and hog or sag.
                // The parentheses around mCondition keep the OR inside the AND chain.
                var whereFilter = "mShipType = '" + (string)(StringEnum)CSRCurveShipType.GALRETO
                                  + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending
                                  + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Wave
                                  + "' AND (mCondition = '" + condition
                                  + "') AND mHogOrSag = '" + (string)(StringEnum)hogOrSag +
                                  "'";
                bool userCurveFound;
                // The third argument is 1 for the user value and 0 for the rule value, the same
                // codes that LoadCurve's CurveType uses.
                var dynamicUserFactor = UtilityMethods.GetRuleOrUserCurveValue(
                    ship.CsisShip, whereFilter, 1, 
                    xFromAftPerpInm, out userCurveFound);
                var dynamicRulesFactor = UtilityMethods.GetRuleOrUserCurveValue(
                    ship.CsisShip, whereFilter, 0,
                    xFromAftPerpInm, out userCurveFound);
                // Ratio of the user to the rule value at the position; for example, user 1.2 and
                // rule 1.5 give 0.8. A zero rule value leaves factor at 0, and any ratio not above
                // zero keeps the default 1.0.
                var factor = 0.0;
                if (Math.Abs(dynamicRulesFactor) > 0.0)
                {
                    factor = dynamicUserFactor / dynamicRulesFactor;
                }

                if (factor > 0.0)
                {
                    dynamicFactor = factor;
                }
            }

            return dynamicFactor;
        }

        /// <summary>
        /// Fatigue counterpart of the ULS factor. Production and storage units pick a full load or
        /// ballast curve from the current loading, and other offshore ships use an operating curve.
        /// </summary>
        public double OffshoreDynamicHullLoadsFactorFLS(double xFromAftPerpInm)
        {
            var dynamicFactor = 1.0;
            if (ship.ApplicableRules.IsOBBEBEX_Offshore)
            {
                // mcondition should be fatigue to find the correct curve
                var condition = (string)(StringEnum)CSRCurveCondition.Fatigue;
                var mHogOrSag = CSRCurveHogOrSag.Operating;
                string whereFilter;
                if (ship.ApplicableRules.IsProductionAndStorageUnit)
                {
                    var sagOrHog = CSRCurveHogOrSag.FullLoad;
                    // Ballast is chosen when either the current condition or the current loading
                    // condition is Ballast. A null loading condition leaves full load unless the
                    // first test holds.
                    if (ship.Loads.CurrentCondition == LoadingTypeEnum.Ballast
                        || ship.Loads.CurrentLoadingCondition?.Condition == LoadingTypeEnum.Ballast)
                    {
                        sagOrHog = CSRCurveHogOrSag.Ballast;
                    }

                    whereFilter = "mShipType = '" + (string)(StringEnum)CSRCurveShipType.GALRETO
                                  + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending
                                  + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Wave
                                  + "' AND mCondition = '" + condition
                                  + "' AND mHogOrSag = '" + (string)(StringEnum)sagOrHog + "'";
                }
                else
                {
                    whereFilter = "mShipType = '" + (string)(StringEnum)CSRCurveShipType.GALRETO
                                  + "' AND mBendingOrShear = '" + (string)(StringEnum)CSRCurveBendingOrShear.Bending
                                  + "' AND mStillWaterOrWave = '" + (string)(StringEnum)CSRCurveStillwaterOrWave.Wave
                                  + "' AND mCondition = '" + condition
                                  + "' AND mHogOrSag = '" + (string)(StringEnum)mHogOrSag + "'";
                }
                bool userCurveFound;
                var dynamicUserFactor = UtilityMethods.GetRuleOrUserCurveValue(ship.CsisShip,
                    whereFilter, 1, xFromAftPerpInm, out userCurveFound);
                var dynamicRulesFactor = UtilityMethods.GetRuleOrUserCurveValue(ship.CsisShip,
                    whereFilter, 0, xFromAftPerpInm, out userCurveFound);
                // Here the ratio is taken whenever the rule value is nonzero, zero and negative
                // ratios included; a zero rule value keeps 1.0.
                if (Math.Abs(dynamicRulesFactor) > 0.0)
                {
                    dynamicFactor = dynamicUserFactor / dynamicRulesFactor;
                }
            }

            return dynamicFactor;
        }

        /// <summary>
        /// Maps a condition name to a factor through ship.HullGirderLoads. Survival and Operating
        /// use the ULS factor of their scenario. Seagoing or Transit use the ExtremeSea_SD ULS
        /// factor only under benign restricted transit, and every other name, Fatigue and unknown
        /// ones included, falls to the FLS factor.
        /// </summary>
        public double OffshoreDynamicHullLoadsFactor(string condition, double xFromAftPerpInm)
        {
            // Missing applicable rules count as not benign, so Seagoing and Transit then take the
            // FLS factor.
            var isTransitBenign = ship.ApplicableRules?.IsOffshoreBenignRestictedTransit ?? false;
            var dynamicFactor = 0.0;
            if (condition == "Survival")
            {
                dynamicFactor = ship.HullGirderLoads.OffshoreDynamicHullLoadsFactorULS(xFromAftPerpInm, CSRHLoadScenarioEnum.Survival_SD);
            }
            else if (condition == "Operating")
            {
                dynamicFactor = ship.HullGirderLoads.OffshoreDynamicHullLoadsFactorULS(xFromAftPerpInm, CSRHLoadScenarioEnum.Operating_SD);
            }
            else if ((condition == "Transit" || condition == "Seagoing")  && isTransitBenign)
            {
                dynamicFactor = ship.HullGirderLoads.OffshoreDynamicHullLoadsFactorULS(xFromAftPerpInm, CSRHLoadScenarioEnum.ExtremeSea_SD);
            }
            else
            {
                dynamicFactor = ship.HullGirderLoads.OffshoreDynamicHullLoadsFactorFLS(xFromAftPerpInm);
            }
            return dynamicFactor;
        }

        /// <summary>
        /// True only for an offshore ship's wave bending curve whose hogOrSag is Horizontal or
        /// Torsion. The condition must be Survival, Operating or Fatigue, or Seagoing or Transit
        /// under benign restricted transit. A missing CsisShip or ShipData counts as not offshore.
        /// </summary>
        public bool OffshoreDynamicHullLoadsFactorApplicable(string condition, string hogOrSag, bool isBending, bool isWave)
        {            
            var isOffshore = this.ship.CsisShip?.ShipData?.IsOBBEBEX_Offshore() == true;
            var isTransitBenign = this.ship.ApplicableRules?.IsOffshoreBenignRestictedTransit ?? false;

            if(isOffshore && isBending && isWave)
            {
                // Since && binds tighter than ||, the transit flag limits only Seagoing and
                // Transit, not the other three names.
                if (condition == "Survival" || condition == "Operating" || condition == "Fatigue" || ((condition == "Seagoing") || condition == "Transit") && isTransitBenign)
                {
                    if (hogOrSag == "Horizontal" || hogOrSag == "Torsion")
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Label for the factor: fwv-fls for Fatigue, fwv-uls for the other applicable conditions,
        /// and an empty string when the factor does not apply.
        /// </summary>
        public string OffshoreDynamicHullLoadsFactorName(string condition, string hogOrSag, bool isBending, bool isWave)
        {
            if (OffshoreDynamicHullLoadsFactorApplicable(condition, hogOrSag, isBending, isWave))
            {
                if(condition == "Fatigue")
                {
                    return "fwv-fls";
                }
                return "fwv-uls";
            }
            return string.Empty;
        } 
    }
}
