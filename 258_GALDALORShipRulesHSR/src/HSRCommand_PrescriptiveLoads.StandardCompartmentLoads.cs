/*
 * Builds default compartment loads for loading conditions and lists the standard loading
 * conditions a ship is checked under, on top of the shared prescriptive-load command base. The
 * public create methods sort the compartments and skip any compartment for which
 * GetCompartmentLoads reports a load in the condition. For each remaining compartment they ask
 * GetDefaultCompartmentLoadType for a type and route it to one of three private builders: dry
 * bulk, steel coil or liquid. Each builder packs a CompartmentLoadData and hands it to
 * base.CreateCompartmentLoad; the dry bulk and steel coil builders then adjust filling height or
 * coil attributes on the returned row. New loads are appended to a caller-owned list. Condition
 * lists are chosen from the bulk carrier class notation, the condition type and ship data, and the
 * bulk variant expands them into four parallel lists that must stay index-aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using csis = GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        #region Public Functions

        #region StandardCompartmentLoads

        /// <summary>
        /// Reports whether every compartment is already covered. A compartment passes if
        /// GetCompartmentLoads finds at least one load for it in this condition, if its default
        /// load type is ctNoLoad, or if GetDefaultCompartmentLoadType leaves undefinedLoad false. A
        /// null condition or compartment list, or a condition with no loading type or name, gives
        /// false. An empty compartment list gives true because the loop never runs.
        /// </summary>
        public bool StandardCompartmentLoadsExist( csis.CompAndLoadsDS.CLoadCondition loadingCondition, ConditionTypeEnum conditionType, List<csis.CompAndLoadsDS.CCompartment> compartments )
        {
            if (loadingCondition == null) return false;
            if (compartments == null) return false;
            if (loadingCondition.IsmLoadingTypeNull()) return false;
            if (loadingCondition.IsmNameNull()) return false;

            bool standard = true;

            // The loop condition stops at the first compartment that fails, so later compartments
            // are not examined once the answer is known to be false.
            for (int index = 0; (index < compartments.Count) && standard; index++)
            {
                csis.CompAndLoadsDS.CCompartment compartment = compartments[index];
                // Only the count returned by GetCompartmentLoads is used here; the filled list is
                // not read.
                List<csis.CompAndLoadsDS.CCompLoad> compartmentLoads = new List<csis.CompAndLoadsDS.CCompLoad>();
                if (this.GetCompartmentLoads( loadingCondition, compartment, compartmentLoads )<= 0)
                {
                    bool undefinedLoad = false;
                    // undefinedLoad starts false, so a callee that never assigns it counts as a
                    // defined load.
                    CompLoadTypeEnum loadType = GetDefaultCompartmentLoadType( loadingCondition, compartment, conditionType, ref undefinedLoad );
                    // Example: a compartment whose default is WB with undefinedLoad true makes the
                    // result false; the same compartment with undefinedLoad false is accepted.
                    if ((loadType != CompLoadTypeEnum.ctNoLoad) && (undefinedLoad))
                        standard = false;  // Load (missing or incorrect)
                }
            }

            return standard;
        }
        
        
        /// <summary>
        /// Creates a load only for compartments that have no load in this condition and whose
        /// default type is a real load flagged as undefined. This is the same test
        /// StandardCompartmentLoadsExist applies, so loads are built exactly for the compartments
        /// that would make that method return false. A null compartmentLoads list returns without
        /// work; otherwise new loads are appended and entries already in it are left alone.
        /// </summary>
        public void CreateStandardCompartmentLoads( csis.CompAndLoadsDS.CLoadCondition loadingCondition, ConditionTypeEnum conditionType, List<csis.CompAndLoadsDS.CCompartment> compartments, List<csis.CompAndLoadsDS.CCompLoad> compartmentLoads )
        {
            if (loadingCondition == null) return;
            if (compartmentLoads == null) return;
            if (loadingCondition.IsmLoadingTypeNull()) return;
            if (loadingCondition.IsmNameNull()) return;

            // Sorting happens before the loop, so loads are appended to compartmentLoads in the
            // order SortCompartments produces.
            base.SortCompartments(compartments);
            for (int index = 0; index < compartments.Count; index++)
            {
                csis.CompAndLoadsDS.CCompartment compartment = compartments[index];
                // Stays null when the compartment already has a load or needs none; the null check
                // before Add relies on this to skip the compartment.
                CCompLoad compartmentLoad = null;
                List<CCompLoad> existingLoads = new List<CCompLoad>();
                if (this.GetCompartmentLoads(loadingCondition, compartment, existingLoads) <= 0)
                {
                    bool undefinedLoad = false;
                    CompLoadTypeEnum loadType = GetDefaultCompartmentLoadType( loadingCondition, compartment, conditionType, ref undefinedLoad );
                    if ((loadType != CompLoadTypeEnum.ctNoLoad) && (undefinedLoad))
                    {
                        // The five dry bulk types share one builder. CheckCargoHoldAttributes then
                        // runs on the new load with the same load type and condition type.
                        if ((loadType == CompLoadTypeEnum.ctHSRLightBulk) || (loadType == CompLoadTypeEnum.HeavyBulk) 
                            || (loadType == CompLoadTypeEnum.ctHSRHeavyBulkDensity3to5t) || (loadType == CompLoadTypeEnum.ctHSRBulkAlternativeCargoDensity) 
                            || (loadType == CompLoadTypeEnum.ctHSRSteelCoilDunnage))
                        {
                            // Density and mass come from defaults that depend on the compartment
                            // and condition, while angle of repose and permeability depend only on
                            // the load type.
                            compartmentLoad = CreateDryBulkCompartmentLoad( loadingCondition, compartment, loadType,
                                GetDefaultBulkCargoDensity(compartment, loadingCondition, conditionType), GetDefaultBulkCargoMass(compartment, loadingCondition, conditionType), 
                                GetDefaultAngleOfRepose(loadType), GetDefaultPermeability(loadType) );
                            CheckCargoHoldAttributes( compartment, compartmentLoad, loadType, conditionType );
                        }
                        else if (loadType == CompLoadTypeEnum.SteelCoil)
                        {
                            // Steel coil takes no type-specific arguments; its builder reads its
                            // own defaults and the ship-level coil data.
                            compartmentLoad = CreateSteelCoilCompartmentLoad( loadingCondition, compartment );
                        }
                        else
                        {
                            // pressureValve is true only when all of these hold: the ship's rules
                            // mark it as a bulk carrier, the load is WB, the condition's loading
                            // type is LTBallastPreCons or LTBallastPostCons, and
                            // IsCSRCombinationCarrier is true. Example: a WB tank in an
                            // LTBallastPostCons condition on a bulk carrier that is not a
                            // combination carrier keeps false.
                            bool pressureValve = false;
                            if ((ShipHM?.ApplicableRules?.IsBulkCarrier == true) && (loadType == CompLoadTypeEnum.WB))
                            {
                                if ((loadingCondition.mLoadingType == (int)LoadingTypeEnum.LTBallastPreCons) || (loadingCondition.mLoadingType == (int)LoadingTypeEnum.LTBallastPostCons))
                                {
                                    // ShipHM and ApplicableRules are non-null here because the
                                    // outer test already compared IsBulkCarrier to true through
                                    // them.
                                    pressureValve = (bool)(ShipHM?.ApplicableRules?.IsCSRCombinationCarrier);
                                }
                            }
                            // Every undefined type not caught above, such as WB, ends here with
                            // the liquid density, filling height and pressure valve defaults.
                            compartmentLoad = CreateLiquidCompartmentLoad( loadingCondition, compartment, loadType,
                                GetDefaultLiquidDensity(loadType, conditionType), GetDefaultLiquidFillingHeight(compartment, conditionType), GetDefaultPressureValveSetting(compartment, conditionType, pressureValve) );
                        }
                    }
                }
                // Add the load
                if (compartmentLoad != null)
                {
                    compartmentLoads.Add(compartmentLoad);
                }
            }
        }
        /// <summary>
        /// Runs CreateNewCompartmentLoads once per condition in list order and collects every new
        /// load in one shared list, so loads for the first condition come first. Each call sorts
        /// the same compartment list again.
        /// </summary>
        public void CreateNewCompartmentLoadsForMultiSelectedLoadConditions(List<CLoadCondition> loadingConditions, ConditionTypeEnum conditionType, List<CCompartment> compartments,
            List<CCompLoad> compartmentLoads)
        {
            foreach (var singleCondition in loadingConditions)
            {
                this.CreateNewCompartmentLoads(singleCondition, conditionType, compartments,
                    compartmentLoads);
            }
        }
        /// <summary>
        /// Unlike CreateStandardCompartmentLoads, this ignores both the undefinedLoad flag and
        /// ctNoLoad. One load is built for each compartment that has none in the condition.
        /// </summary>
        public void CreateNewCompartmentLoads( csis.CompAndLoadsDS.CLoadCondition loadingCondition, ConditionTypeEnum conditionType, List<csis.CompAndLoadsDS.CCompartment> compartments, List<csis.CompAndLoadsDS.CCompLoad> compartmentLoads )
        {
            if (loadingCondition == null) return;
            if (compartmentLoads == null) return;
            if (loadingCondition.IsmLoadingTypeNull()) return;
            if (loadingCondition.IsmNameNull()) return;

            base.SortCompartments(compartments);
            for (int index = 0; index < compartments.Count; index++)
            {
                csis.CompAndLoadsDS.CCompartment compartment = compartments[index];
                CCompLoad compartmentLoad = null;
                List<CCompLoad> existingLoads = new List<CCompLoad>();
                // Compartments already holding a load in this condition are skipped, so this
                // method does not replace or add to their existing loads.
                if (this.GetCompartmentLoads(loadingCondition, compartment, existingLoads) <= 0)
                {
                    bool undefinedLoad = false;
                    // undefinedLoad is passed because the callee takes it by ref, but its value is
                    // not read afterwards in this method.
                    CompLoadTypeEnum loadType = GetDefaultCompartmentLoadType(loadingCondition, compartment, conditionType, ref undefinedLoad);

                    // Types that are not in the dry bulk set or plain steel coil, including no load,
                    // go to the liquid branch here.
                    if ((loadType == CompLoadTypeEnum.ctHSRLightBulk) || (loadType == CompLoadTypeEnum.HeavyBulk) || (loadType == CompLoadTypeEnum.ctHSRHeavyBulkDensity3to5t)
                        || (loadType == CompLoadTypeEnum.ctHSRBulkAlternativeCargoDensity) || (loadType == CompLoadTypeEnum.ctHSRSteelCoilDunnage))
                    {
                        compartmentLoad = CreateDryBulkCompartmentLoad(loadingCondition, compartment, loadType,
                            GetDefaultBulkCargoDensity(compartment, loadingCondition, conditionType), GetDefaultBulkCargoMass(compartment, loadingCondition, conditionType),
                            GetDefaultAngleOfRepose(loadType), GetDefaultPermeability(loadType));
                        CheckCargoHoldAttributes(compartment, compartmentLoad, loadType, conditionType);
                    }
                    else if (loadType == CompLoadTypeEnum.SteelCoil)
                    {
                        compartmentLoad = CreateSteelCoilCompartmentLoad(loadingCondition, compartment);
                    }
                    else
                    {
                        // Same pressure valve rule as in CreateStandardCompartmentLoads, so both
                        // paths give a ballast tank the same setting.
                        bool pressureValve = false;
                        if ((ShipHM?.ApplicableRules?.IsBulkCarrier == true) && (loadType == CompLoadTypeEnum.WB))
                        {
                            if ((loadingCondition.mLoadingType == (int)LoadingTypeEnum.LTBallastPreCons) || (loadingCondition.mLoadingType == (int)LoadingTypeEnum.LTBallastPostCons))
                            {
                                pressureValve = (bool)(ShipHM?.ApplicableRules?.IsCSRCombinationCarrier);
                            }
                        }
                        compartmentLoad = CreateLiquidCompartmentLoad(loadingCondition, compartment, loadType,
                            GetDefaultLiquidDensity(loadType, conditionType), GetDefaultLiquidFillingHeight(compartment, conditionType), GetDefaultPressureValveSetting(compartment, conditionType, pressureValve));
                    }
                }
                // Add the load
                if (compartmentLoad != null)
                {
                    compartmentLoads.Add(compartmentLoad);
                }
            }
        }

        #endregion  // StandardCompartmentLoads


        #region CreateCompartmentLoadMethods

        /// <summary>
        /// Packs the liquid parameters into a CompartmentLoadData and lets the base create the row.
        /// Returns null without calling the base when the condition or compartment is null; fields
        /// not set here keep their CompartmentLoadData defaults.
        /// </summary>
        private csis.CompAndLoadsDS.CCompLoad CreateLiquidCompartmentLoad( csis.CompAndLoadsDS.CLoadCondition loadingCondition, csis.CompAndLoadsDS.CCompartment compartment, CompLoadTypeEnum loadType, double density, double fillingHeight, double pressureValveSetting )
        {
            if (loadingCondition == null) return null;
            if (compartment == null) return null;

            CompartmentLoadData compLoadData = new CompartmentLoadData();

            compLoadData.loadType = loadType;
            compLoadData.density = density;
            compLoadData.fillingHeight = fillingHeight;
            compLoadData.pressureValveSetting = pressureValveSetting;

            return base.CreateCompartmentLoad( loadingCondition, compartment, compLoadData );
        }

        /// <summary>
        /// Creates the dry bulk row with the compartment's default filling height, then overwrites
        /// that height according to the cargo type. Light bulk uses
        /// CalculateLightBulkLoadFillingHeight, and the two heavy bulk types use the base
        /// calculation on the new row.
        /// </summary>
        private csis.CompAndLoadsDS.CCompLoad CreateDryBulkCompartmentLoad( csis.CompAndLoadsDS.CLoadCondition loadingCondition, csis.CompAndLoadsDS.CCompartment compartment, CompLoadTypeEnum loadType, double density, double mass, double angleOfRepose, double permeability )
        {
            if (loadingCondition == null) return null;
            if (compartment == null) return null;

            CompartmentLoadData compLoadData = new CompartmentLoadData();

            compLoadData.loadType = loadType;
            compLoadData.density = density;
            // This first height applies only while the row is created;
            // SetCSISCompartmentLoadFillingHeight below replaces it for every type.
            compLoadData.fillingHeight = this.GetCSISCompartmentDefaultFillingHeight(compartment);
            compLoadData.bulkCargoMass = mass;
            compLoadData.angleOfRepose = angleOfRepose;
            compLoadData.permeability = permeability;

            csis.CompAndLoadsDS.CCompLoad newLoad = base.CreateCompartmentLoad( loadingCondition, compartment, compLoadData );

            // Starts at 0, so ctHSRBulkAlternativeCargoDensity and ctHSRSteelCoilDunnage, which
            // neither branch handles, end with a filling height of 0.
            double cargoHeight = 0;

            if (loadType == CompLoadTypeEnum.ctHSRLightBulk)
            {
                // Cargo height to be set to "double bottom"
                CalculateLightBulkLoadFillingHeight(ref cargoHeight);
            }
            else if ((loadType == CompLoadTypeEnum.HeavyBulk) || (loadType == CompLoadTypeEnum.ctHSRHeavyBulkDensity3to5t))
            {
                // The heavy bulk height is computed from the created row, which is why the base
                // create call comes before this branch.
                base.CalculateHeavyBulkLoadFillingHeight( newLoad, ref cargoHeight );
            }

            // Called for every type, so the stored height is always the value left in cargoHeight
            // by the branches above.
            CommonCommand_PrescriptiveLoads.SetCSISCompartmentLoadFillingHeight( newLoad, cargoHeight );

            return newLoad;
        }

        /// <summary>
        /// Builds a steel coil row from fixed steel coil defaults, then copies coil geometry and
        /// arrangement from the ship's class notation attributes into the row's attribute record.
        /// </summary>
        private csis.CompAndLoadsDS.CCompLoad CreateSteelCoilCompartmentLoad( csis.CompAndLoadsDS.CLoadCondition loadingCondition, csis.CompAndLoadsDS.CCompartment compartment )
        {
            if (loadingCondition == null) return null;
            if (compartment == null) return null;

            CompartmentLoadData compLoadData = new CompartmentLoadData();

            compLoadData.loadType = CompLoadTypeEnum.SteelCoil;
            // Density is always looked up for ctLoading, whatever condition the caller is working
            // on, because the method takes no condition type.
            compLoadData.density = GetDefaultLiquidDensity(CompLoadTypeEnum.SteelCoil, ConditionTypeEnum.ctLoading);
            compLoadData.fillingHeight = this.GetCSISCompartmentDefaultFillingHeight(compartment);
            // Bulk mass stays 0 for steel coil; the coil mass is carried separately in mCoilMass
            // below.
            compLoadData.bulkCargoMass = 0;
            compLoadData.angleOfRepose = GetDefaultAngleOfRepose(CompLoadTypeEnum.SteelCoil);
            compLoadData.permeability = GetDefaultPermeability(CompLoadTypeEnum.SteelCoil); 

            csis.CompAndLoadsDS.CCompLoad newLoad = base.CreateCompartmentLoad( loadingCondition, compartment, compLoadData );

            // Initialise steel coil specific data
            CCompLoadAttr loadAttr = CompartmentLoadsDSF.CCompLoadAttr( newLoad );
            // _csisShip.ShipData is dereferenced without a check, so it must be set before steel
            // coil loads are created.
            CVesselClassNotationsAttr shipData = _csisShip.ShipData.CVesselClassNotationsAttr;
            // If either record is missing, the row is still returned, just without coil data.
            if ((loadAttr != null) && (shipData != null))
            {
                // Each field is copied only when the ship value is non-null, so a missing ship
                // value leaves the attribute as CCompLoadAttr returned it.
                if (!shipData.IsmSteelCoilDiameter_mmNull()) loadAttr.mCoilDiameter = shipData.mSteelCoilDiameter_mm;
                if (!shipData.IsmSteelCoilBreadthOfDunnageNull()) loadAttr.mBreadthOfDunnage = shipData.mSteelCoilBreadthOfDunnage;
                if (!shipData.IsmSteelCoilLength_mmNull()) loadAttr.mCoilLength = shipData.mSteelCoilLength_mm;
                if (!shipData.IsmSteelCoilLlpDistOuterDunnages_mmNull()) loadAttr.mDistanceBtwOutermostDunnages = shipData.mSteelCoilLlpDistOuterDunnages_mm;
                if (!shipData.IsmSteelCoilMass_tonnNull()) loadAttr.mCoilMass = shipData.mSteelCoilMass_tonn;
                if (!shipData.IsmSteelCoilNumDunnagesNull()) loadAttr.mNoOfDunnages = shipData.mSteelCoilNumDunnages;
                if (!shipData.IsmSteelCoilNumTiersNull()) loadAttr.mNoOfTiers = shipData.mSteelCoilNumTiers;
                if (!shipData.IsmSteelCoilKeyLocNull())
                {
                    loadAttr.mKeyCoilHopperIndex = shipData.mSteelCoilKeyLoc;
                    // Example: mSteelCoilKeyLoc 2 stores hopper index 2 and sets mKeyCoil true; a
                    // value of 0 or below stores the index but leaves mKeyCoil false.
                    loadAttr.mKeyCoil = shipData.mSteelCoilKeyLoc > 0;
                }
                // This is the one field with an explicit fallback: a null ship value writes false
                // instead of leaving the attribute unchanged.
                if (!shipData.IsmSteelCoilArrBetweenFloorsNull()) loadAttr.mSteelCoilArrBetweenFloors = shipData.mSteelCoilArrBetweenFloors;
                else loadAttr.mSteelCoilArrBetweenFloors = false;
            }

            return newLoad;
        }
        #endregion // CreateCompartmentLoadMethods

        #region SharedShipMethods

        /// <summary>
        /// Delegates to the shared base lookup with the HSR ship type key. The base fills the
        /// caller's list, and its int result is passed through.
        /// </summary>
        public int GetStillWaterBendingMomentCurves(bool fatigue, List<CMomentAndShearForceCurves> curves)
        {
            return base.GetStillWaterBendingMomentCurves((string)CSRCurveShipType.HSR, fatigue, curves );
        }

        /// <summary>
        /// Looks up a single curve by condition and hog or sag name, again keyed to the HSR ship
        /// type, and returns the base's result unchanged.
        /// </summary>
        public CMomentAndShearForceCurves GetStillWaterBendingMomentCurve(string condition, string hogOrsag)
        {
            return base.GetStillWaterBendingMomentCurve((string)CSRCurveShipType.HSR, condition, hogOrsag);
        }

        #endregion // SharedShipMethods


        #region HSRSpecificMethods

        /// <summary>
        /// Appends the standard loading types for a condition type without clearing the list. The
        /// bulk list is used only when ClassNotationBulkCarrier is positive and
        /// combinationCarrierTankPart is false, so a combination carrier's tank part gets the
        /// non-bulk list. Example: bulk notation 13, ctLoading and a ship with steel coil loads
        /// give Ballast, LTDeepTankFilling, LTBallastPostCons, LTDeepTankFillPostCons and
        /// LTPortOpendorf. A non-bulk ship under ctLoading gets LTArrival, LTBallastSlowSteaming
        /// and LTBallastPostCons. Any other condition type adds nothing.
        /// </summary>
        public void GetStandardConditions( ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions, bool combinationCarrierTankPart = false)
        {
            if (conditions == null) return;

            if ((base.ClassNotationBulkCarrier > 0) && ( !combinationCarrierTankPart ))
            {
                // Bulk carrier ship
                if (conditionType == ConditionTypeEnum.ctServiceError)
                {
                    conditions.Add(LoadingTypeEnum.Ballast);
                    // LTDeepTankFilling is added only for notation value 13, here and in the other
                    // two bulk branches.
                    if (base.ClassNotationBulkCarrier == 13)
                    {
                        conditions.Add(LoadingTypeEnum.LTDeepTankFilling); // 5 is "Heavy Grain Cargo Loading Condition"
                    }
                    conditions.Add(LoadingTypeEnum.LTBallastPostCons);
                    conditions.Add(LoadingTypeEnum.LTDeepTankFillPostCons);
                }
                else if (conditionType == ConditionTypeEnum.ctLoading)
                {
                    conditions.Add(LoadingTypeEnum.Ballast);
                    if (base.ClassNotationBulkCarrier == 13)
                    {
                        conditions.Add(LoadingTypeEnum.LTDeepTankFilling); // 5 is "Heavy Grain Cargo Loading Condition"
                    }
                    conditions.Add(LoadingTypeEnum.LTBallastPostCons);
                    conditions.Add(LoadingTypeEnum.LTDeepTankFillPostCons);
                    // The steel coil condition depends on ship data, so for bulk carriers under
                    // ctLoading _csisShip.ShipData must be set.
                    if (_csisShip.ShipData.HasSteelCoilLoads)
                    {
                        conditions.Add(LoadingTypeEnum.LTPortOpendorf); // 11 is "Steel Coil Loading Condition"
                    }
                }
                else if (conditionType == ConditionTypeEnum.ctSeaError)
                {
                    // Sea error puts LTArrival first and, unlike the other two bulk cases, adds
                    // neither LTBallastPostCons nor LTDeepTankFillPostCons.
                    conditions.Add(LoadingTypeEnum.LTArrival);
                    conditions.Add(LoadingTypeEnum.Ballast);
                    if (base.ClassNotationBulkCarrier == 13)
                    {
                        conditions.Add(LoadingTypeEnum.LTDeepTankFilling); // 5 is "Heavy Grain Cargo Loading Condition, added for buker only
                    }
                }
            }
            else
            {
                // Not a bulk carrier ship
                if (conditionType == ConditionTypeEnum.ctServiceError)
                {
                    conditions.Add(LoadingTypeEnum.LTArrival);
                    conditions.Add(LoadingTypeEnum.LTBallastPostCons);
                }
                else if (conditionType == ConditionTypeEnum.ctLoading)
                {
                    conditions.Add(LoadingTypeEnum.LTArrival);
                    conditions.Add(LoadingTypeEnum.LTBallastSlowSteaming);
                    conditions.Add(LoadingTypeEnum.LTBallastPostCons);
                }
                else if (conditionType == ConditionTypeEnum.ctSeaError)
                {
                    conditions.Add(LoadingTypeEnum.LTArrival);
                }
            }
        }

        /// <summary>
        /// Expands the standard conditions into four parallel lists, where entry i of conditions,
        /// applications, densityTypes and emptyHolds together describe one case. Every branch adds
        /// exactly one item to each list per case. All four lists must be non-null and are appended
        /// to, not cleared. Example: sea error, notation 13, two empty holds and an alternative
        /// density below 1.78 give LTArrival (1 entry), Ballast (2) and LTDeepTankFilling (3 per
        /// hold, so 6), for 9 entries in each list.
        /// </summary>
        private void GetStandardConditionsBulk(ConditionTypeEnum conditionType, List<LoadingTypeEnum> conditions,
            List<HSRLoadApplicationEnum> applications, List<HSRDensityTypeEnum> densityTypes, List<string> emptyHolds)
        {
            if (conditions == null) return;
            if (applications == null) return;
            if (densityTypes == null) return;
            if (emptyHolds == null) return;

            // Must be called before attempting to access the _holds data
            var emptyHoldsString = new List<string>();
            // The hold names come back in this local list, which is separate from the caller's
            // emptyHolds; emptyHolds instead receives one name per case.
            base.GetEmptyHoldsStrings(emptyHoldsString);

            var conditionsWithoutApp = new List<LoadingTypeEnum>();
            // combinationCarrierTankPart is left false here, so any ship with a positive bulk
            // notation gets the bulk list.
            this.GetStandardConditions(conditionType, conditionsWithoutApp);
            foreach (var singleCondition in conditionsWithoutApp)
            {
                if (singleCondition == LoadingTypeEnum.LTDeepTankFilling) // Heavy Grain Loading Condition
                {
                    // With empty holds, the heavy grain cases repeat once per hold and carry that
                    // hold's name; without any, the same cases are added once with an empty hold
                    // name.
                    if (emptyHoldsString.Count > 0)
                    {
                        for (var emptyHoldIndex = 0; emptyHoldIndex < emptyHoldsString.Count; emptyHoldIndex++)
                        {
                            // Add this condition for each of the empty holds
                            if (conditionType == ConditionTypeEnum.ctServiceError)
                            {
                                // Service error gives one case per hold, with no density class.
                                conditions.Add(singleCondition);
                                applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                                densityTypes.Add(HSRDensityTypeEnum.ctDensityNotSpecified);
                                emptyHolds.Add(emptyHoldsString[emptyHoldIndex]);
                            }
                            else if (conditionType == ConditionTypeEnum.ctSeaError)
                            {
                                conditions.Add(singleCondition);
                                applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                                densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3); // "Bulk Cargo Density Less than or up to 3 ton/m3"
                                emptyHolds.Add(emptyHoldsString[emptyHoldIndex]);
                                conditions.Add(singleCondition);
                                applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                                densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5); // "Bulk Cargo Density Greater than 3 and up to 5 ton/m3"
                                emptyHolds.Add(emptyHoldsString[emptyHoldIndex]);
                                // The alternative density case is added only under sea error and
                                // only when empty holds exist; the branch without empty holds
                                // never adds it.
                                if (base.GetAlternateBulkCargoDensityLessThan1p78() == true)
                                {
                                    // Add additional condition for bulk densities less than 1.78 t/m3 (Alternative Cargo Density defined for the specified empty hold)
                                    conditions.Add(singleCondition);
                                    applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                                    densityTypes.Add(HSRDensityTypeEnum.ctDensityAlternative);
                                    emptyHolds.Add(emptyHoldsString[emptyHoldIndex]);
                                }
                            }
                            else
                            {
                                // Reached only with ctLoading, because GetStandardConditions adds
                                // LTDeepTankFilling for no other remaining type. It gives two
                                // service cases per hold, one for each density class.
                                conditions.Add(singleCondition);
                                applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                                densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3); // "Bulk Cargo Density Less than or up to 3 ton/m3"
                                emptyHolds.Add(emptyHoldsString[emptyHoldIndex]);
                                conditions.Add(singleCondition);
                                applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                                densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5); // "Bulk Cargo Density Greater than 3 and up to 5 ton/m3"
                                emptyHolds.Add(emptyHoldsString[emptyHoldIndex]);
                            }
                        }
                    }
                    else
                    {
                        if (conditionType == ConditionTypeEnum.ctServiceError)
                        {
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityNotSpecified);
                            emptyHolds.Add("");
                        }
                        else if (conditionType == ConditionTypeEnum.ctSeaError)
                        {
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3);  // "Bulk Cargo Density Less than or up to 3 ton/m3"
                            emptyHolds.Add("");
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5); // "Bulk Cargo Density Greater than 3 and up to 5 ton/m3"
                            emptyHolds.Add("");
                        }
                        else
                        {
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3);  // "Bulk Cargo Density Less than or up to 3 ton/m3"
                            emptyHolds.Add("");
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5); // "Bulk Cargo Density Greater than 3 and up to 5 ton/m3"
                            emptyHolds.Add("");
                        }
                    }
                }
                else if (singleCondition == LoadingTypeEnum.Ballast)
                {
                    if (conditionType == ConditionTypeEnum.ctServiceError)
                    {
                        conditions.Add(singleCondition);
                        applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                        densityTypes.Add(HSRDensityTypeEnum.ctDensityNotSpecified);
                        emptyHolds.Add("");
                    }
                    else if (conditionType == ConditionTypeEnum.ctSeaError)
                    {
                        // Notation values 13 and 12 split ballast into both density classes; any
                        // other bulk notation gets only the lower class.
                        if (base.ClassNotationBulkCarrier == 13 || base.ClassNotationBulkCarrier == 12)
                        {
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3);  // "Bulk Cargo Density Less than or up to 3 ton/m3"
                            emptyHolds.Add("");

                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5); // "Bulk Cargo Density Greater than 3 and up to 5 ton/m3"
                            emptyHolds.Add("");
                        }
                        else
                        {
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctLoadingApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3);  // "Bulk Cargo Density Less than or up to 3 ton/m3"
                            emptyHolds.Add("");
                        }
                    }
                    else
                    {
                        if (base.ClassNotationBulkCarrier == 13 || base.ClassNotationBulkCarrier == 12)
                        {
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3); // "Bulk Cargo Density Less than or up to 3 ton/m3"
                            emptyHolds.Add("");

                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5); // "Bulk Cargo Density Greater than 3 and up to 5 ton/m3"
                            emptyHolds.Add("");
                        }
                        else
                        {
                            conditions.Add(singleCondition);
                            applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                            densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3); // "Bulk Cargo Density Less than or up to 3 ton/m3"
                            emptyHolds.Add("");
                        }
                    }
                }
                else if (singleCondition == LoadingTypeEnum.LTPortOpendorf) // Steel Coil Loading Condition
                {
                    // "Service" application
                    conditions.Add(singleCondition);
                    // Items are added here in a different order than elsewhere, but each of the
                    // four lists still gets exactly one, so the lists stay aligned.
                    if (conditionType == ConditionTypeEnum.ctLoading)
                    {
                        densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5);
                    }
                    else
                    {
                        densityTypes.Add(HSRDensityTypeEnum.ctDensityNotSpecified);
                    }

                    applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                    emptyHolds.Add("");
                }
                else
                {
                    // Every other condition, such as LTArrival, LTBallastPostCons or
                    // LTDeepTankFillPostCons, gets one service case. Its density class follows the
                    // condition type: 3 to 5 for loading, below 3 for sea error, unspecified
                    // otherwise.
                    conditions.Add(singleCondition);
                    if (conditionType == ConditionTypeEnum.ctLoading)
                    {
                        densityTypes.Add(HSRDensityTypeEnum.ctDensityGreater3to5);
                    }
                    else if (conditionType == ConditionTypeEnum.ctSeaError)
                    {
                        densityTypes.Add(HSRDensityTypeEnum.ctDensityLess3);
                    }
                    else
                    {
                        densityTypes.Add(HSRDensityTypeEnum.ctDensityNotSpecified);
                    }
                    applications.Add(HSRLoadApplicationEnum.ctServiceApp);
                    emptyHolds.Add("");
                }
            }
        }

        #endregion // HSRSpecificMethods

        #endregion // Public Functions

    }
}
