/*
 * Builds the prescriptive loads for one loading condition under the GALRETO ship type: compartment
 * loads for dry bulk and steel coil cargo, acceleration and dynamic sea pressure rows, and the
 * list of standard loading conditions for a given condition type. Each creator checks its inputs
 * for null, fills a CompartmentLoadData or a row through the base class helpers, and then
 * overwrites selected values from ship data or rule formulas. Values from the rule formulas are
 * rounded before they are stored. The standard-condition methods only append to caller-owned
 * lists, so callers must clear the lists themselves, and list order carries meaning.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Creates a bulk cargo load in the compartment and then replaces its filling height with
        /// one derived from the load type. The load must exist before the height is calculated,
        /// because the light and heavy calculations read it through result. A load type that
        /// matches no branch leaves fillingHeight at 0.0, and that zero overwrites the default
        /// height set on data. Returns null when the condition or the compartment is null.
        /// </summary>
        private CCompLoad CreateDryBulkCompartmentLoad(CLoadCondition loadingCondition, CCompartment compartment, CompLoadTypeEnum loadType, double density, double mass, double angleOfRepose, double permeability)
        {
            if (loadingCondition == null)
                return null;

            if (compartment == null)
                return null;

            CompartmentLoadData data = new CompartmentLoadData();

            data.loadType = loadType;
            data.density = density;
            // This default only seeds the creation call; the height set on the result at the end
            // replaces it.
            data.fillingHeight = GetCSISCompartmentDefaultFillingHeight(compartment);
            data.bulkCargoMass = mass;
            data.angleOfRepose = angleOfRepose;
            data.permeability = permeability;

            CCompLoad result = CreateCompartmentLoad(loadingCondition, compartment, data);

            // Starts at zero so that load types with no matching branch store a filling height of
            // 0.0.
            double fillingHeight = 0.0;

            //Light Bulk
            if (loadType == CompLoadTypeEnum.emBulkCargoLight)
            {
                CalculateLightBulkLoadFillingHeight(result, ref fillingHeight);
            }
            //Heavy Bulk
            else if (loadType == CompLoadTypeEnum.emBulkCargoHeavy
                || loadType == CompLoadTypeEnum.emBulkCargoAbove45deg
                || loadType == CompLoadTypeEnum.emBulkCargoHold_1_5m3_per_t
                || loadType == CompLoadTypeEnum.emBulkCargoHold_2m3_per_t)
            {
                // All four heavy-style types share one filling-height calculation; they differ
                // only in the loadType stored on data.
                CalculateHeavyBulkLoadFillingHeight(result, ref fillingHeight);
            }
            //BC-LIQ
            else if (loadType == CompLoadTypeEnum.emBulkCargoLiquid)
            {
                fillingHeight = GetDefaultBCLIQFillingHeight(compartment);
            }
            // Written after creation, so the stored height is the calculated one and not the
            // default from data.
            SetCSISCompartmentLoadFillingHeight(result, fillingHeight);

            return result;
        }

        /// <summary>
        /// Creates a steel coil load with default density, angle of repose and permeability for the
        /// steel coil type, and zero bulk mass. It then copies coil geometry and dunnage settings
        /// from the ship's class notation attributes, one field at a time, where each is set.
        /// Fields that are null in the notations keep whatever CreateCompartmentLoad gave them,
        /// except the between-floors flag, which is forced to false.
        /// </summary>
        private CCompLoad CreateSteelCoilCompartmentLoad(CLoadCondition loadingCondition, CCompartment compartment)
        {
            if (loadingCondition == null)
                return null;

            if (compartment == null)
                return null;

            CompartmentLoadData data = new CompartmentLoadData();

            data.loadType = CompLoadTypeEnum.emSteelCoil;
            // The density comes from the liquid-density lookup, called with the steel coil type
            // and the homogeneous condition type.
            data.density = GetDefaultLiquidDensity(data.loadType, ConditionTypeEnum.emHomogeneousLoadingCondition);
            data.fillingHeight = GetCSISCompartmentDefaultFillingHeight(compartment);
            data.bulkCargoMass = 0.0;
            data.angleOfRepose = GetDefaultAngleOfRepose(data.loadType);
            data.permeability = GetDefaultPermeability(data.loadType);

            CCompLoad load = CreateCompartmentLoad(loadingCondition, compartment, data);

            CCompLoadAttr ccompLoadAttr = CompartmentLoadsDSF.CCompLoadAttr(load);
            CVesselClassNotationsAttr classNotationsAttr = _csisShip.ShipData.CVesselClassNotationsAttr;
            // When either attribute row is missing, the load is returned with only its defaults
            // and no coil data.
            if (ccompLoadAttr != null && classNotationsAttr != null)
            {
                if (!classNotationsAttr.IsmSteelCoilDiameter_mmNull())
                    ccompLoadAttr.mCoilDiameter = classNotationsAttr.mSteelCoilDiameter_mm;

                if (!classNotationsAttr.IsmSteelCoilBreadthOfDunnageNull())
                    ccompLoadAttr.mBreadthOfDunnage = classNotationsAttr.mSteelCoilBreadthOfDunnage;

                if (!classNotationsAttr.IsmSteelCoilLength_mmNull())
                    ccompLoadAttr.mCoilLength = classNotationsAttr.mSteelCoilLength_mm;

                if (!classNotationsAttr.IsmSteelCoilLlpDistOuterDunnages_mmNull())
                    ccompLoadAttr.mDistanceBtwOutermostDunnages = classNotationsAttr.mSteelCoilLlpDistOuterDunnages_mm;

                if (!classNotationsAttr.IsmSteelCoilMass_tonnNull())
                    ccompLoadAttr.mCoilMass = classNotationsAttr.mSteelCoilMass_tonn;

                if (!classNotationsAttr.IsmSteelCoilNumDunnagesNull())
                    ccompLoadAttr.mNoOfDunnages = classNotationsAttr.mSteelCoilNumDunnages;

                if (!classNotationsAttr.IsmSteelCoilNumTiersNull())
                    ccompLoadAttr.mNoOfTiers = classNotationsAttr.mSteelCoilNumTiers;

                // The key location is stored as the hopper index, and any value above zero also
                // marks a key coil: 3 gives index 3 with mKeyCoil true, while 0 gives index 0 with
                // mKeyCoil false.
                if (!classNotationsAttr.IsmSteelCoilKeyLocNull())
                {
                    ccompLoadAttr.mKeyCoilHopperIndex = classNotationsAttr.mSteelCoilKeyLoc;
                    ccompLoadAttr.mKeyCoil = (classNotationsAttr.mSteelCoilKeyLoc > 0);
                }
                // This flag is the only coil field given an explicit value when the notation is
                // null.
                if (!classNotationsAttr.IsmSteelCoilArrBetweenFloorsNull())
                    ccompLoadAttr.mSteelCoilArrBetweenFloors = classNotationsAttr.mSteelCoilArrBetweenFloors;
                else
                    ccompLoadAttr.mSteelCoilArrBetweenFloors = false;
            }
            return load;
        }
        //Create Acceleration
        /// <summary>
        /// create the booking and set the acceleration using preset values from each rules
        /// </summary>
        /// <param name="loadingCondition">loading condition is not null</param>
        /// <returns>booking</returns>
        public CAccelerationRow CreateAcceleration(CLoadCondition loadingCondition, bool isFatige)
        {
            // new Guid throws a FormatException if C_OID is not a valid GUID string, so the
            // condition must carry a well-formed identifier.
            if (loadingCondition == null)
                return null;

            CAccelerationRow acceleration = csisCompAndLoadsDSF.CreateAcceleration(_csisDSCompAndLoads, new Guid(loadingCondition.C_OID));
            // The row is passed by ref, but only its fields are set; the reference itself is not
            // replaced.
            GetRuleAcceleration(loadingCondition, isFatige, ref acceleration);

            return acceleration;
        }

        /// <summary>
        /// Set the acceleration values
        /// </summary>
        /// <param name="loadingCondition">loading condition is not null</param>
        /// <param name="acceleration">Acceleration</param>
        public void GetRuleAcceleration(CLoadCondition loadingCondition, bool isFatige, ref CAccelerationRow acceleration)
        {
            // Computes the seven motion values from the rule formulas, each rounded to three
            // decimals with midpoints away from zero, so 1.23456 is stored as 1.235. For
            // special-case analyses it then overrides surge for collision or roll angle for heeled
            // damage. Nothing happens when the row is null.
            if (acceleration != null)
            {
                // Wraps the condition and the hull model so that each Get...Acceleration helper
                // below reads from the same wrapper.
                DNVRV5LoadingCondition lc = new DNVRV5LoadingCondition(loadingCondition, ShipHM);

                acceleration.mSurge = Math.Round(GetSurgeAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.mSway = Math.Round(GetSwayAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.mHeave = Math.Round(GetHeaveAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.mPitch = Math.Round(GetPitchAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.mRoll = Math.Round(GetRollAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.mPitchAngle = Math.Round(GetPitchAngle(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.mRollAngle = Math.Round(GetRollAngle(lc, isFatige), 3, MidpointRounding.AwayFromZero);

                // Both the analysis type and the additional load type must be non-null before
                // either override applies; any other additional load type keeps the rule values.
                if (!loadingCondition.IsmAnalysisTypeNull()
                    && loadingCondition.mAnalysisType == (int)HSRLoadScenarioEnum.emSpecialCase)
                {
                    if (!loadingCondition.IsmAdditionalLoadTypeNull())
                    {
                        if (loadingCondition.mAdditionalLoadType == (int)AdditionalDesignLoadTypeEnum.Collision)
                        {
                            double collisionLongitudinalAccelerationFactor = loadingCondition.IsmCollisionLongitudinalAccelerationFactorNull() ? 0.0 : loadingCondition.mCollisionLongitudinalAccelerationFactor;
                            // Surge becomes gravity times the collision factor and is not rounded:
                            // a factor of 0.5 gives 9.81 * 0.5 = 4.905. A null factor gives 0,
                            // which replaces the rule surge.
                            acceleration.mSurge = 9.81 * collisionLongitudinalAccelerationFactor;
                        }
                        else if (loadingCondition.mAdditionalLoadType == (int)AdditionalDesignLoadTypeEnum.HeeledDamage)
                        {
                            // A null heel angle gives 0.0, which replaces the rule roll angle.
                            double heelAngle = loadingCondition.IsmHeelAngleNull() ? 0.0 : loadingCondition.mHeelAngle;
                            // The stored roll angle is the heel angle itself, so a heel angle
                            // of 2 gives 2.
                            acceleration.mRollAngle = heelAngle;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Does the same rounding as the row overload, but takes a wrapper that is already built
        /// and fills an AccelerationsInterface. It never applies the collision or heeled-damage
        /// overrides.
        /// </summary>
        public void GetRuleAcceleration(DNVRV5LoadingCondition lc, bool isFatige, ref AccelerationsInterface acceleration)
        {
            if (acceleration != null)
            {
                acceleration.Surge = Math.Round(GetSurgeAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.Sway = Math.Round(GetSwayAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.Heave = Math.Round(GetHeaveAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.Pitch = Math.Round(GetPitchAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.Roll = Math.Round(GetRollAcceleration(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.PitchAngle = Math.Round(GetPitchAngle(lc, isFatige), 3, MidpointRounding.AwayFromZero);
                acceleration.RollAngle = Math.Round(GetRollAngle(lc, isFatige), 3, MidpointRounding.AwayFromZero);
            }
        }

        //Create Dynamic Sea Pressure
        /// <summary>
        /// create the booking and set the dynamic sea pressure using preset values from each rules
        /// </summary>
        /// <param name="loadingCondition">loading condition is not null</param>
        /// <returns>booking</returns>
        public CDynamicSeaPressureRow CreateDynamicSeaPressure(CLoadCondition loadingCondition, bool isFatigue, double defaultFpUlsFactor, bool isForFeaPartialShipAnalysis)
        {
            if (loadingCondition == null)
                return null;

            // The pressure row is keyed by the condition's C_OID. Its three values are copied from
            // the DynamicPressureInterface computed below, so any change to that method reaches
            // the stored row.
            CDynamicSeaPressureRow pressure = csisCompAndLoadsDSF.CreateDynamicSeaPressure(_csisDSCompAndLoads, new Guid(loadingCondition.C_OID));
            if (pressure != null)
            {
                DynamicPressureInterface dynamicPressure;
                // When special operations apply, no wrapper is built and null is passed, because
                // the special-operations branch of the helper never reads lc.
                if (ShipHM.ApplicableRules.SpecialOperationsApplicable)
                {
                    dynamicPressure = CreateDynamicSeaPressure(null, isFatigue, true, defaultFpUlsFactor, isForFeaPartialShipAnalysis);
                }
                else
                {
                    DNVRV5LoadingCondition lc = new DNVRV5LoadingCondition(loadingCondition, ShipHM);
                    dynamicPressure = CreateDynamicSeaPressure(lc, isFatigue, false, defaultFpUlsFactor, isForFeaPartialShipAnalysis);
                }
                pressure.mRuleValue = dynamicPressure.RuleValue;
                pressure.mUserValue = dynamicPressure.UserValue;
                pressure.mFactor = dynamicPressure.FpUlsFactor;
            }
            return pressure;
        }

        /// <summary>
        /// Set the dynamic sea pressure value
        /// </summary>
        /// <param name="lc">loading condition</param>
        /// <param name="isSpecialOperationsApplicable">special operations are applicable</param>
        /// <param name="defaultFpUlsFactor">default factor</param>
        /// <returns>dynamic sea pressure</returns>
        public DynamicPressureInterface CreateDynamicSeaPressure(DNVRV5LoadingCondition lc, bool isFatigue, bool isSpecialOperationsApplicable, double defaultFpUlsFactor, bool isForFeaPartialShipAnalysis)
        {
            // Returns fixed values when special operations apply: rule 2.0, user 1.0, factor 0.5.
            // Otherwise it rounds the rule formula to one decimal and scales it by the factor. For
            // example, a formula result of 12.36 becomes 12.4, and a factor of 0.8 gives a user
            // value of 12.4 * 0.8 = 9.92. The user value uses the rounded rule value and is not
            // rounded again.
            DynamicPressureInterface pressure = new DynamicPressureInterface();

            if (isSpecialOperationsApplicable)
            {
                pressure.RuleValue = 2.0;
                pressure.UserValue = 1.0;
                pressure.FpUlsFactor = 0.5;
            }
            else
            {
                pressure.RuleValue = Math.Round(GetBSP1PDynamicSeaPressure(lc, isFatigue, isForFeaPartialShipAnalysis), 1, MidpointRounding.AwayFromZero);
                pressure.FpUlsFactor = defaultFpUlsFactor;
                pressure.UserValue = pressure.RuleValue * defaultFpUlsFactor;
            }

            return pressure;
        }


        /// <summary>
        /// These four wrappers forward to the base class curve lookups with the GALRETO curve ship
        /// type string, so callers do not pass the ship type themselves.
        /// </summary>
        public int GetStillWaterBendingMomentCurves(bool fatigue, List<CMomentAndShearForceCurves> curves)
        {
            return GetStillWaterBendingMomentCurves((string)CSRCurveShipType.GALRETO, fatigue, curves);
        }
        public CMomentAndShearForceCurves GetStillWaterBendingMomentCurve(string condition, string hogOrsag)
        {
            return GetStillWaterBendingMomentCurve((string)CSRCurveShipType.GALRETO, condition, hogOrsag);
        }
        public int GetWaveBendingMomentCurves(bool fatigue, List<CMomentAndShearForceCurves> curves)
        {
            return GetWaveBendingMomentCurves((string)CSRCurveShipType.GALRETO, fatigue, curves);
        }
        public CMomentAndShearForceCurves GetWaveBendingMomentCurve(string condition, string hogOrsag)
        {
            return GetWaveBendingMomentCurve((string)CSRCurveShipType.GALRETO, condition, hogOrsag);
        }

        /// <summary>
        /// Find out whether the curve is activated by a fatigue loading condition or not
        /// </summary>
        /// <param name="curve">hull girder load curve</param>
        /// <returns>true if the curve is activated by any of the fatigue loading condition / false if the curve is not activated by any of the fatigue loading condition</returns>
        public bool IsCurveReferredByFatigueLoadingCondition(CMomentAndShearForceCurves curve)
        {
            // A null curve counts as not referenced.
            if (curve == null)
                return false;

            // Passed to GetLoadingConditions as the condition-type filter that selects the fatigue
            // loading conditions.
            const int fatigueLoadingConditionType = 28;

            // Set to true on any match and never reset. The loop does not stop early, so the
            // result is true if at least one condition matches and false if the list is empty.
            bool safe = false;
            string curveString = GetHullGirderLoadCurveTypeString(curve);
            List<CLoadCondition> loadingConditions = new List<CLoadCondition>();
            GetLoadingConditions(fatigueLoadingConditionType, loadingConditions);
            foreach (CLoadCondition item in loadingConditions)
            {
                // Matches by exact string equality between the condition's wave bending moment
                // curve name and the curve's type string; conditions with no curve name are
                // skipped.
                if (!item.IsmWaveBMCurveNull() && item.mWaveBMCurve == curveString)
                    safe = true;
            }

            return safe;
        }

        /// <summary>
        /// General set of loading conditions
        /// </summary>
        /// <param name="conditionType">condition type</param>
        /// <param name="conditions">loading conditions to be returned</param>
        public void GetStandardConditions(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions, List<bool> previousTrade = null)
        {
            if (conditions == null)
                return;

            // Chooses one ship-type branch by checking the flags in order, so a unit flagged both
            // offshore and dry cargo gets only the offshore conditions. Only the offshore branch
            // fills previousTrade; the other branches leave it unchanged.
            if (ShipHM.ApplicableRules.IsDrillingUnit
                || ShipHM.ApplicableRules.IsWellInterventionUnit
                || ShipHM.ApplicableRules.IsProductionAndStorageUnit)
            {
                GetStandardConditionsOffshore(conditionType, conditions, previousTrade);
            }
            else if (ShipHM.ApplicableRules.IsDryCargo)
            {
                GetStandardConditionsDryCargoShip(conditionType, conditions);
            }
            else if (ShipHM.ApplicableRules.IsContainerCarrier)
            {
                GetStandardConditionsContainer(conditionType, conditions);
            }
            else if (ShipHM.ApplicableRules.IsTanker)
            {
                GetStandardConditionsTank(conditionType, conditions);
            }
            else if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
            {
                GetStandardConditionsRUNAV(conditionType, conditions);
            }
            else
            {
                GetStandardConditionsOther(conditionType, conditions);
            }
        }
        /// <summary>
        /// Appends the offshore loading types for the condition type. Condition types with no case,
        /// for example non-homogeneous, add nothing. In the fatigue case each added condition gets
        /// a matching previousTrade flag at the same index, so both lists must be kept in the same
        /// order.
        /// </summary>
        private void GetStandardConditionsOffshore(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions, List<bool> previousTrade)
        {
            if (conditions == null)
                return;

            switch (conditionType)
            {
                case ConditionTypeEnum.emFatigueCondition:
                    {
                        // Conversion conditions come first, and their flags are true, true, false.
                        // The production-or-turnaround pair follows them either way, so a
                        // converted production unit ends with five fatigue entries and the flags
                        // true, true, false, false, false.
                        if (GetConversion(false) == true)
                        {
                            conditions.Add(LoadingTypeEnum.emDP1Homo_ConditionFatigue_SeaGoing);
                            conditions.Add(LoadingTypeEnum.emCOLL_Homo_DP1_ConditionFatigue_SeaGoing);
                            conditions.Add(LoadingTypeEnum.emDeep_DP1Homo_ConditionFatigue_SeaGoing);

                            // previousTrade is optional; when it is null the loading types are
                            // still added.
                            if (previousTrade != null)
                            {
                                previousTrade.Add(true);
                                previousTrade.Add(true);
                                previousTrade.Add(false);
                            }
                        }
                        // Production and storage units get the DP1 homogeneous fatigue pair. Every
                        // other offshore unit gets the turnaround pair.
                        if (ShipHM.ApplicableRules.IsProductionAndStorageUnit)
                        {
                            conditions.Add(LoadingTypeEnum.emDP1Homo_ConditionFatigue_SeaGoing);
                            conditions.Add(LoadingTypeEnum.emCOLL_Homo_DP1_ConditionFatigue_SeaGoing);

                            if (previousTrade != null)
                            {
                                previousTrade.Add(false);
                                previousTrade.Add(false);
                            }
                        }
                        else
                        {
                            conditions.Add(LoadingTypeEnum.emTurnAround_ConditionFatigue_MinOperating);
                            conditions.Add(LoadingTypeEnum.emAbnormalTurnAround_ConditionFatigue_MinOperating);

                            if (previousTrade != null)
                            {
                                previousTrade.Add(false);
                                previousTrade.Add(false);
                            }
                        }
                        break;
                    }
                // The homogeneous, port-loaded and starboard-loaded cases all add the same two DP1
                // sea-going conditions.
                case ConditionTypeEnum.emHomogeneousLoadingCondition:
                    {
                        conditions.Add(LoadingTypeEnum.emDP1Homo_Condition_SeaGoing);
                        conditions.Add(LoadingTypeEnum.emCOLL_Homo_DP1_Condition_SeaGoing);
                        break;
                    }
                case ConditionTypeEnum.emGroundingDockingASLoadingCondition:
                    {
                        conditions.Add(LoadingTypeEnum.emASGroundingDock_DP1Condition_SeaGoing_P);
                        break;
                    }
                case ConditionTypeEnum.emPortLoaded:
                    {
                        conditions.Add(LoadingTypeEnum.emDP1Homo_Condition_SeaGoing);
                        conditions.Add(LoadingTypeEnum.emCOLL_Homo_DP1_Condition_SeaGoing);
                        break;
                    }
                case ConditionTypeEnum.emStarboardLoaded:
                    {
                        conditions.Add(LoadingTypeEnum.emDP1Homo_Condition_SeaGoing);
                        conditions.Add(LoadingTypeEnum.emCOLL_Homo_DP1_Condition_SeaGoing);
                        break;
                    }
            }
        }

        /// <summary>
        /// Adds nothing unless the ship is dry cargo, even when it is called directly and not
        /// through GetStandardConditions. Order within each case is fixed: normal ballast, then the
        /// alternate variant when applicable, then heavy ballast, then any extras.
        /// </summary>
        public void GetStandardConditionsDryCargoShip(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions)
        {
            if (conditions == null)
                return;

            if (ShipHM.ApplicableRules.IsDryCargo)
            {
                // Evaluated once for the condition type and reused by every case below.
                bool hasAlternatCond = IsAlternateConditionApplicable(conditionType);
                switch (conditionType)
                {
                    case ConditionTypeEnum.emFatigueCondition:
                        {
                            conditions.Add(LoadingTypeEnum.emNB_OH_ConditionFatigue_SeaGoing);
                            if (hasAlternatCond)
                                conditions.Add(LoadingTypeEnum.emNBA_OH_ConditionFatigue_SeaGoing);

                            conditions.Add(LoadingTypeEnum.emHB_OH_ConditionFatigue_SeaGoing);
                            break;
                        }

                    // Homogeneous and non-homogeneous share one list, except that the 2 m3/t heavy
                    // ballast entry is added only for homogeneous conditions on ore carriers. For
                    // a homogeneous ore carrier with the alternate condition and steel coil loads,
                    // the list gains NB, NBA, HB, HB_2m3_per_t and NB_SteelCoil in that order.
                    case ConditionTypeEnum.emHomogeneousLoadingCondition:
                    case ConditionTypeEnum.emNonHomogeneousLoadingCondition:
                        {
                            conditions.Add(LoadingTypeEnum.emNB_OH_Condition_SeaGoing);
                            if (hasAlternatCond)
                                conditions.Add(LoadingTypeEnum.emNBA_OH_Condition_SeaGoing);

                            conditions.Add(LoadingTypeEnum.emHB_OH_Condition_SeaGoing);
                            if (conditionType == ConditionTypeEnum.emHomogeneousLoadingCondition && ShipHM.ApplicableRules.IsOreCarrier)
                                conditions.Add(LoadingTypeEnum.emHB_OH_2m3_per_t_Condition_SeaGoing);

                            // The steel coil condition depends on ship data and not on the
                            // condition type, so it is added for both homogeneous and
                            // non-homogeneous requests.
                            if (_csisShip.ShipData.HasSteelCoilLoads)
                                conditions.Add(LoadingTypeEnum.emNB_OH_SteelCoil_Condition_SeaGoing);

                            break;
                        }

                    case ConditionTypeEnum.emGroundingDockingASLoadingCondition:
                        {
                            // The normal ballast condition is always added here. The heavy ballast
                            // condition and the alternate condition need flooded transverse
                            // bulkhead loads, and the alternate condition also needs the alternate
                            // flag.
                            conditions.Add(LoadingTypeEnum.emNB_ASGroundingDock_Condition_SeaGoing);
                            if (IsFloodedTransverseBulkheadLoadsApplicable())
                            {
                                conditions.Add(LoadingTypeEnum.emHB_ASGroundingDock_Condition_SeaGoing);
                                if (hasAlternatCond)
                                    conditions.Add(LoadingTypeEnum.emNBA_ASGroundingDock_Condition_SeaGoing);
                            }
                            break;
                        }
                }
            }
        }

    }

}
