/*
 * Builds default loading conditions and their compartment loads for the prescriptive-loads
 * command. The two standard-condition creators get a list of wanted loading types, fetch the
 * existing conditions stored under the matching type once, and create only the loading types that
 * have no match yet. Each new condition gets its draughts and defaults set, and its compartment
 * loads are then filled through CreateStandardCompartmentLoads. CreateNewLoadingCondition makes a
 * single blank condition for a condition type, choosing the stored type from the active rule
 * flags. The compartment-load methods walk the sorted compartment list, skip compartments that
 * already carry loads, and choose dry bulk, steel coil or liquid creation from the default load
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        #region LoadingCondition

        /// <summary>
        /// Adds the standard conditions for the RUNAV rule set to loadingConditions, one for each
        /// loading type from GetStandardConditionsRUNAV that has no existing condition under the
        /// navaids stored type. Unlike the Other variant, roll radius, GM, trim and heel are all
        /// left at zero.
        /// </summary>
        private void CreateStandardLoadingConditionsRUNAV(ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CLoadCondition> loadingConditions)
        {
            List<LoadingTypeEnum> standardConditions = new List<LoadingTypeEnum>();
            GetStandardConditionsRUNAV(conditionType, standardConditions);

            // Flooding uses the navaids flooding stored type, and every other condition type
            // shares the plain navaids type. Existing conditions are looked up under that type, so
            // the choice decides which conditions count as already present.
            LoadConditionTypeEnum loadConditionType;
            loadConditionType = LoadConditionTypeEnum.RULE_NAVAIDS_GALRETO;
            if (conditionType == ConditionTypeEnum.Flooding)
                loadConditionType = LoadConditionTypeEnum.RULE_NAVAIDS_FLOODING_GALRETO;


            List<CLoadCondition> existingLoadingConditions = new List<CLoadCondition>();
            // The existing conditions are fetched once, before the loop, and then scanned again
            // for each standard loading type.
            GetLoadingConditions((int)loadConditionType, existingLoadingConditions);

            for (int i = 0; i < standardConditions.Count; i++)
            {
                LoadingTypeEnum possibleLoading = standardConditions[i];

                bool foundStandardLoad = false;
                // The scan stops at the first match. A match needs the same loading type and a
                // past-operation flag of false.
                for (int j = 0; j < existingLoadingConditions.Count && !foundStandardLoad; j++)
                {
                    CLoadCondition existingLoadingCondition = existingLoadingConditions[j];
                    foundStandardLoad = LoadingConditionMatch(existingLoadingCondition, possibleLoading, false);
                }

                // Only loading types without a match are created, so calling this again does not
                // add duplicates of conditions already stored.
                if (!foundStandardLoad)
                {
                    string lcName = "";
                    double T_Aft = 0.0;
                    List<string> descriptions = new List<string>();

                    // Loading types other than Full and Ballast reach the creation step below with
                    // an empty name, zero draught and no warnings.
                    switch (possibleLoading)
                    {
                        case LoadingTypeEnum.Full:
                            lcName = CreateLCName("Full load", conditionType);
                            // A flooded full-load condition starts at zero draught. Any other
                            // condition type uses the moulded draught from ship data.
                            if (conditionType == ConditionTypeEnum.Flooding)
                                T_Aft = 0.0;
                            else
                            {
                                T_Aft = GetMouldedDraught();
                                // A draught below ZeroTol does not stop creation. It only adds a
                                // warning, which is attached once the condition exists.
                                if (GetMouldedDraught() < ZeroTol)
                                    descriptions.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            }
                            break;

                        case LoadingTypeEnum.Ballast:
                            lcName = CreateLCName("Ballast", conditionType);
                            // Ballast uses the minimum design draught at the aft perpendicular,
                            // and the same ZeroTol warning rule applies.
                            T_Aft = GetMinimumDesignDraughtAP();
                            if (T_Aft < ZeroTol)
                                descriptions.Add("Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            break;
                    }

                    // When CreateLoadCondition returns null, this loading type is skipped without
                    // notice and nothing is added to loadingConditions.
                    CLoadCondition LC = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)loadConditionType, lcName, _csisDataVersion);
                    if (LC != null)
                    {
                        LC.mLoadingType = (int)possibleLoading;
                        // Aft and forward draughts get the same value, so the condition is on even
                        // keel with zero trim. Both are rounded to 3 decimals with midpoint away
                        // from zero, so 8.2506 becomes 8.251 and 8.25049 becomes 8.250.
                        LC.mTAft = Math.Round(T_Aft, 3, MidpointRounding.AwayFromZero);
                        LC.mTForward = Math.Round(T_Aft, 3, MidpointRounding.AwayFromZero);
                        LC.mTr = 0.0;
                        LC.mRollRadiusOfGyration = 0.0;
                        LC.mGM = 0.0;
                        LC.mHeelAngle = 0.0;

                        // Warnings are created only at this point because CreateWarning needs the
                        // new condition to attach them to.
                        foreach (string description in descriptions)
                            CreateWarning(description, LC);


                        // Compartment loads are created for the new condition before it is added
                        // to the output list.
                        List<CCompLoad> compartmentLoads = new List<CCompLoad>();
                        CreateStandardCompartmentLoads(LC, conditionType, compartments, compartmentLoads);

                        loadingConditions.Add(LC);
                    }
                }
            }
        }


        /// <summary>
        /// Does the same as the RUNAV variant for the other rule sets, but picks the stored type
        /// from the condition type and also fills roll radius, GM and a wave bending moment curve.
        /// Frequent conditions also get the fatigue fields.
        /// </summary>
        private void CreateStandardLoadingConditionsOther(ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CLoadCondition> loadingConditions)
        {
            List<LoadingTypeEnum> standardConditions = new List<LoadingTypeEnum>();
            GetStandardConditionsOther(conditionType, standardConditions);

            // Condition types not listed in the switch, such as Temporary_Repair, keep the Extreme
            // stored type.
            int looadConditionType = (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_EXTREME;
            switch (conditionType)
            {
                case ConditionTypeEnum.Frequent:
                    looadConditionType = (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_FATIGUE;
                    break;
                case ConditionTypeEnum.Extreme:
                    looadConditionType = (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_EXTREME;
                    break;
                case ConditionTypeEnum.SpecialOperation:
                    looadConditionType = (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_SPECIAL_OPERATION;
                    break;
                case ConditionTypeEnum.Flooding:
                    looadConditionType = (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_FLOODING;
                    break;
            }

            List<CLoadCondition> existingLoadingConditions = new List<CLoadCondition>();
            GetLoadingConditions(looadConditionType, existingLoadingConditions);

            for (int i = 0; i < standardConditions.Count; i++)
            {
                LoadingTypeEnum possibleLoading = standardConditions[i];

                bool foundStandardLoad = false;
                for (int j = 0; j < existingLoadingConditions.Count && !foundStandardLoad; j++)
                {
                    CLoadCondition existingLoadingCondition = existingLoadingConditions[j];
                    foundStandardLoad = LoadingConditionMatch(existingLoadingCondition, possibleLoading, false);
                }

                if (!foundStandardLoad)
                {
                    string lcName = "";
                    double T_Aft = 0.0;
                    // Default roll radius and GM are computed for every loading type before the
                    // switch, so they are set even for types the switch does not handle.
                    double kr = GetDefaultKrOther(conditionType, possibleLoading);
                    double GM = GetDefaultGMOther(conditionType, possibleLoading);

                    double FatiguePartOfTime = 0;
                    CMomentAndShearForceCurves WaveBendingMomentCurve = null;
                    List<string> descriptions = new List<string>();

                    switch (possibleLoading)
                    {
                        case LoadingTypeEnum.Full:
                            lcName = CreateLCName("Full load", conditionType);
                            if (conditionType == ConditionTypeEnum.Flooding)
                                T_Aft = 0.0;
                            else
                            {
                                T_Aft = GetMouldedDraught();
                                if (GetMouldedDraught() < ZeroTol)
                                    descriptions.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            }
                            // The fatigue time share is only looked up for Frequent conditions.
                            // Every other condition type keeps 0.
                            if (conditionType == ConditionTypeEnum.Frequent)
                            {
                                FatiguePartOfTime = GetDefaultFatiguePartOfTimeOther(LoadingTypeEnum.Full);
                            }
                            // The curve is always taken from the fatigue set, whatever the
                            // condition type, with the full-load curve here and the ballast curve
                            // in the next case. For loading types outside the switch the curve
                            // stays null.
                            WaveBendingMomentCurve = GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.FullLoad);
                            break;

                        case LoadingTypeEnum.Ballast:
                            lcName = CreateLCName("Ballast", conditionType);
                            T_Aft = GetMinimumDesignDraughtAP();
                            if (T_Aft < ZeroTol)
                                descriptions.Add("Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            if (conditionType == ConditionTypeEnum.Frequent)
                            {
                                FatiguePartOfTime = GetDefaultFatiguePartOfTimeOther(LoadingTypeEnum.Ballast);
                            }
                            WaveBendingMomentCurve = GetWaveBendingMomentCurve(CSRCurveCondition.Fatigue, CSRCurveHogOrSag.Ballast);
                            break;
                    }

                    CLoadCondition LC = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, looadConditionType, lcName, _csisDataVersion);
                    if (LC != null)
                    {
                        LC.mLoadingType = (int)possibleLoading;
                        LC.mTAft = Math.Round(T_Aft, 3, MidpointRounding.AwayFromZero);
                        LC.mTForward = Math.Round(T_Aft, 3, MidpointRounding.AwayFromZero);
                        LC.mTr = 0.0;
                        LC.mRollRadiusOfGyration = kr;
                        LC.mGM = GM;
                        // The curve object is stored on the condition as a type string, not as the
                        // curve itself.
                        LC.mWaveBMCurve = GetHullGirderLoadCurveTypeString(WaveBendingMomentCurve);
                        LC.mHeelAngle = 0.0;

                        // The environmental factor, the fatigue time share and the permissible
                        // still-water bending moment fraction are written only for Frequent
                        // conditions. Other condition types leave these fields as they come from
                        // CreateLoadCondition.
                        if (conditionType == ConditionTypeEnum.Frequent)
                        {
                            LC.mfe = GetDefaultEnvironmentalFactor(possibleLoading);
                            LC.mFatiguePartOfTime = FatiguePartOfTime;
                            LC.mFractionMaxPermissibleSWBM = GetDefaultFractionMaxPermissibleSWBM(possibleLoading);
                        }

                        foreach (string description in descriptions)
                            CreateWarning(description, LC);


                        List<CCompLoad> compartmentLoads = new List<CCompLoad>();
                        CreateStandardCompartmentLoads(LC, conditionType, compartments, compartmentLoads);

                        loadingConditions.Add(LC);
                    }
                }
            }
        }


        /// <summary>
        /// Adds a suffix only for Flooding and SpecialOperation. For example, "Ballast" with
        /// Flooding gives "Ballast - flooding", while Frequent and Extreme return the prefix
        /// unchanged.
        /// </summary>
        private string CreateLCName(string prefix, ConditionTypeEnum conditionType)
        {
            string lcName = prefix;
            switch (conditionType)
            {
                case ConditionTypeEnum.Flooding: lcName += " - flooding"; break;
                case ConditionTypeEnum.SpecialOperation: lcName += " - special operation"; break;
            }
            return lcName;
        }


        /// <summary>
        /// Maps a condition type to its stored load-condition type. It covers two more types than
        /// the switch in CreateStandardLoadingConditionsOther, and any unlisted type falls back to
        /// Extreme.
        /// </summary>
        private static LoadConditionTypeEnum GetCSISLoadingConditionType(ConditionTypeEnum conditionType)
        {
            LoadConditionTypeEnum csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_EXTREME;
            switch (conditionType)
            {
                case ConditionTypeEnum.Frequent: csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_FATIGUE; break;
                case ConditionTypeEnum.Extreme: csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_EXTREME; break;
                case ConditionTypeEnum.SpecialOperation: csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_SPECIAL_OPERATION; break;
                case ConditionTypeEnum.Flooding: csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_FLOODING; break;
                case ConditionTypeEnum.Temporary_Repair: csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_TEMPORARY_REPAIR; break;
                // A get-home condition after a collision is stored under the not-specified type.
                case ConditionTypeEnum.GetHome_After_Collision: csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_NOT_SPECIFIED; break;
            }
            return csisLoadingConditionType;
        }


        /// <summary>
        /// Creates one blank condition named "New LC" for the given condition type and returns it.
        /// It returns null when there is no comp-and-loads dataset, and it also returns null for
        /// condition types the switch does not handle, such as Temporary_Repair.
        /// </summary>
        public CLoadCondition CreateNewLoadingCondition(ConditionTypeEnum conditionType)
        {
            if (this._csisDSCompAndLoads == null)
                return null;


            LoadConditionTypeEnum csisLoadingConditionType = LoadConditionTypeEnum.Undefined;
            CLoadCondition LC = null;

            switch (conditionType)
            {
                case ConditionTypeEnum.Extreme:
                    csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_EXTREME;
                    // The HSLC flag is tested before RUNAV, so when both flags are set the HSLC
                    // extreme type wins.
                    if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
                        csisLoadingConditionType = LoadConditionTypeEnum.RULE_HSLC_EXT_GALRETO;
                    else if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
                        csisLoadingConditionType = LoadConditionTypeEnum.RULE_NAVAIDS_GALRETO;

                    LC = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)csisLoadingConditionType, "New LC", _csisDataVersion);
                    // The loading type defaults to Ballast, and RUNAV vessels get Full instead.
                    LC.mLoadingType = (int)LoadingTypeEnum.Ballast;
                    if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
                        LC.mLoadingType = (int)LoadingTypeEnum.Full;
                    LC.mDensityType = (int)HSRDensityTypeEnum.FullSeaWater;
                    // Offshore vessels get two extra ballast conditions, a temporary-repair one
                    // and a not-specified one. Each points back to LC through mMasterC_OID.
                    // Neither is returned, and only LC reaches the caller.
                    if (ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                    {
                        CLoadCondition LC_fitting = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_TEMPORARY_REPAIR, "New LC", _csisDataVersion);
                        LC_fitting.mLoadingType = (int)LoadingTypeEnum.Ballast;
                        LC_fitting.mMasterC_OID = LC.C_OID;

                        CLoadCondition LC_fatigue = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_NOT_SPECIFIED, "New LC", _csisDataVersion);
                        LC_fatigue.mLoadingType = (int)LoadingTypeEnum.Ballast;
                        LC_fatigue.mMasterC_OID = LC.C_OID;
                    }
                    break;

                case ConditionTypeEnum.SpecialOperation:
                    LC = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_SPECIAL_OPERATION, "New LC", _csisDataVersion);
                    LC.mLoadingType = (int)LoadingTypeEnum.Special;
                    LC.mDensityType = (int)HSRDensityTypeEnum.FullSeaWater;
                    // Special operation starts at the moulded draught on even keel, rounded to 3
                    // decimals, with the default roll radius and GM for the Special loading type.
                    LC.mTAft = Math.Round(GetMouldedDraught(), 3, MidpointRounding.AwayFromZero);
                    LC.mTForward = Math.Round(GetMouldedDraught(), 3, MidpointRounding.AwayFromZero);

                    LC.mRollRadiusOfGyration = GetDefaultKrOther(conditionType, LoadingTypeEnum.Special);
                    LC.mGM = GetDefaultGMOther(conditionType, LoadingTypeEnum.Special);
                    break;

                case ConditionTypeEnum.Flooding:
                    csisLoadingConditionType = LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_FLOODING;
                    // The same HSLC-before-RUNAV order decides the flooding stored type.
                    if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
                        csisLoadingConditionType = LoadConditionTypeEnum.RULE_HSLC_FLO_GALRETO;
                    else if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
                        csisLoadingConditionType = LoadConditionTypeEnum.RULE_NAVAIDS_FLOODING_GALRETO;

                    LC = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)csisLoadingConditionType, "New LC", _csisDataVersion);
                    LC.mLoadingType = (int)LoadingTypeEnum.Full;
                    // Flooding conditions use the Air density type, whereas Extreme and
                    // SpecialOperation use full sea water.
                    LC.mDensityType = (int)HSRDensityTypeEnum.Air;
                    break;

                case ConditionTypeEnum.Frequent:
                    LC = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_FATIGUE, "New LC", _csisDataVersion);
                    // Frequent conditions start as heavy ballast, and no density or draught is set
                    // here.
                    LC.mLoadingType = (int)LoadingTypeEnum.HeavyBallast;
                    break;

                case ConditionTypeEnum.GetHome_After_Collision:
                    LC = csisCompAndLoadsDSF.CreateLoadCondition(this._csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)LoadConditionTypeEnum.RULE_HS_EXC_NAV_GALRETO_NOT_SPECIFIED, "New LC", _csisDataVersion);
                    LC.mLoadingType = (int)LoadingTypeEnum.Ballast;
                    break;
            }


            return LC;
        }



        #endregion LoadingCondition

        #region LoadCase


        /// <summary>
        /// Decides whether a dry-cargo condition matches a wanted case, with rules that depend on
        /// the condition type. Condition types other than Frequent, Extreme, SpecialOperation and
        /// Flooding never match.
        /// </summary>
        private bool LoadingConditionMatchDryCargo(CLoadCondition lc, ConditionTypeEnum conditionType, LoadingTypeEnum condition, int numAlternate, HSRDensityTypeEnum densityType, string emptyHoldsString, bool liquifiedCat1 = false)
        {
            if (lc == null) return false;

            bool ret = false;
            if (conditionType == ConditionTypeEnum.Frequent)
            {
                // For Frequent, a Partial case with more than one alternate hold must also contain
                // emptyHoldsString in its name. With numAlternate 1 only the loading type is
                // compared.
                if (condition == LoadingTypeEnum.Partial && numAlternate > 1)
                {
                    ret = GetCSISLoadConditionCondition(lc) == condition && (GetCSISLoadConditionName(lc).IndexOf(emptyHoldsString) >= 0);
                }
                else
                {
                    ret = GetCSISLoadConditionCondition(lc) == condition;
                }
            }
            else if (conditionType == ConditionTypeEnum.Extreme || conditionType == ConditionTypeEnum.SpecialOperation)
            {
                // For Extreme and SpecialOperation the density type must match as well. The name
                // check applies only above two alternates, so numAlternate 2 compares type and
                // density only, while 3 also needs emptyHoldsString in the name.
                if (condition == LoadingTypeEnum.Partial && numAlternate > 2)
                {
                    ret = GetCSISLoadConditionCondition(lc) == condition && GetCSISLoadConditionDensityType(lc) == densityType && (GetCSISLoadConditionName(lc).IndexOf(emptyHoldsString) >= 0);
                }
                else
                {
                    ret = GetCSISLoadConditionCondition(lc) == condition && GetCSISLoadConditionDensityType(lc) == densityType;
                }
                // For Cat1 density, whether the name contains "Cat1" must equal liquifiedCat1.
                // This tells the liquefied Cat1 variant apart from the plain one when type and
                // density are the same.
                if (ret && densityType == HSRDensityTypeEnum.Cat1)
                {
                    ret = GetCSISLoadConditionName(lc).Contains("Cat1") == liquifiedCat1;
                }
            }
            else if (conditionType == ConditionTypeEnum.Flooding)
            {
                // For Flooding only the loading type is compared.
                ret = GetCSISLoadConditionCondition(lc) == condition;
            }

            return ret;
        }


        /// <summary>
        /// Matches on loading type and on the past-operation flag. With the default previousTrade
        /// of false, only conditions not flagged as past operation match.
        /// </summary>
        private bool LoadingConditionMatch(CLoadCondition lc, LoadingTypeEnum condition, bool previousTrade = false)
        {
            if (lc == null) return false;

            return GetCSISLoadConditionCondition(lc) == condition && GetCSISLoadConditionPastOperation(lc) == previousTrade;
        }
        #endregion LoadCase

        #region CompartmentLoads

        /// <summary>
        /// Returns true when every compartment either already has loads in this condition or has no
        /// defined default load that would be loaded. The scan stops at the first compartment that
        /// still needs a load. An empty compartment list gives true, and the null guards give
        /// false.
        /// </summary>
        public bool StandardCompartmentLoadsExist(CLoadCondition loadingCondition, ConditionTypeEnum conditionType, List<CCompartment> compartments)
        {
            if (loadingCondition == null) return false;
            if (compartments == null) return false;
            if (loadingCondition.IsmLoadingTypeNull()) return false;
            if (loadingCondition.IsmNameNull()) return false;

            bool allExistAllreadly = true;
            for (int i = 0; i < compartments.Count && allExistAllreadly; i++)
            {
                CCompartment compartment = compartments[i];

                List<CCompLoad> compLoads = new List<CCompLoad>();
                if (GetCompartmentLoads(loadingCondition, compartment, compLoads) <= 0)
                {
                    bool isLoaded = false;
                    CompLoadTypeEnum loadType = GetDefaultCompartmentLoadType(loadingCondition, compartment, conditionType, ref isLoaded);
                    if (loadType != CompLoadTypeEnum.Undefined && isLoaded)
                        allExistAllreadly = false;
                }
            }


            return allExistAllreadly;
        }


        /// <summary>
        /// Creates default loads for the compartments of one condition and appends them to
        /// compartmentLoads. A compartment gets a load only if it has none yet and its default load
        /// type is defined and marked as loaded.
        /// </summary>
        public void CreateStandardCompartmentLoads(CLoadCondition loadingCondition, ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CCompLoad> compartmentLoads)
        {
            if (loadingCondition == null) return;
            if (compartmentLoads == null) return;
            if (loadingCondition.IsmLoadingTypeNull()) return;
            if (loadingCondition.IsmNameNull()) return;


            // Sorting runs before the loop, so compartments are visited, and their loads appended,
            // in the order SortCompartments leaves them.
            SortCompartments(compartments);



            for (int i = 0; i < compartments.Count; i++)
            {
                CCompartment compartment = compartments[i];
                CCompLoad compLoad = null;


                // Check if comp load already exists.
                List<CCompLoad> existingCompLoads = new List<CCompLoad>();
                // Compartments that already carry any load in this condition are left untouched,
                // so repeated calls add nothing for them.
                if (GetCompartmentLoads(loadingCondition, compartment, existingCompLoads) <= 0)
                {
                    bool isLoaded = false;
                    CompLoadTypeEnum loadCaseCompartmentLoadType = GetDefaultCompartmentLoadType(loadingCondition, compartment, conditionType, ref isLoaded);

                    if (loadCaseCompartmentLoadType != CompLoadTypeEnum.Undefined && isLoaded)
                    {
                        // The two range tests depend on the declaration order of CompLoadTypeEnum.
                        // Any value declared between each pair of bounds is treated as dry bulk,
                        // including the bounds themselves.
                        if (loadCaseCompartmentLoadType == CompLoadTypeEnum.MERCHANT_UNIFORM ||
                           (loadCaseCompartmentLoadType >= CompLoadTypeEnum.CSR_ORE_CARGO_PATCH_LOAD_35 && loadCaseCompartmentLoadType <= CompLoadTypeEnum.CSR_BULK_GRAIN_CARGO) ||
                           (loadCaseCompartmentLoadType >= CompLoadTypeEnum.GALRETO_UNLOADED_HOLD && loadCaseCompartmentLoadType <= CompLoadTypeEnum.GALRETO_HOLD_FLOODED_AUTO))
                        {
                            // Density and mass come from the compartment, the condition and the
                            // condition type. Angle of repose and permeability depend only on the
                            // load type.
                            double density = GetDefaultBulkCargoDensity(compartment, loadingCondition, conditionType);
                            double mass = GetDefaultBulkCargoMass(compartment, loadingCondition, conditionType);
                            double angleOfRepose = GetDefaultAngleOfRepose(loadCaseCompartmentLoadType);
                            double percPermeability = GetDefaultPermeability(loadCaseCompartmentLoadType);

                            compLoad = CreateDryBulkCompartmentLoad(loadingCondition, compartment, loadCaseCompartmentLoadType, density, mass, angleOfRepose, percPermeability);

                            // Hold attributes are checked after the load exists, because the check
                            // takes the new load as an argument.
                            CheckCargoHoldAttributes(compartment, compLoad, loadCaseCompartmentLoadType, conditionType);
                        }
                        else if (loadCaseCompartmentLoadType == CompLoadTypeEnum.CSR_BULK_COIL_STOWAGE_LOAD)
                        {
                            // A steel coil stowage load is the only type with its own creation
                            // path in this method.
                            compLoad = CreateSteelCoilCompartmentLoad(loadingCondition, compartment);                            
                        }
                        else
                        {
                            // Every other load type is created as a liquid, with density, filling
                            // height and valve setting taken from the defaults for the condition
                            // type.
                            double density = GetDefaultLiquidDensity(loadCaseCompartmentLoadType, conditionType);
                            double fillingHeight = GetDefaultLiquidFillingHeight(compartment, conditionType);
                            double pressureValveSetting = GetDefaultPressureValveSetting(compartment, conditionType, loadCaseCompartmentLoadType);

                            compLoad = CreateLiquidCompartmentLoad(loadingCondition, compartment, loadCaseCompartmentLoadType, density, fillingHeight, pressureValveSetting);
                        }
                    }
                }



                // A null result is not added, whether no load was needed or a creator returned
                // null.
                if (compLoad != null)
                    compartmentLoads.Add(compLoad);
            }
        }

        /// <summary>
        /// Runs CreateNewCompartmentLoads for each given condition and collects every created load
        /// in the one shared list.
        /// </summary>
        public void CreateNewCompartmentLoadsForMultiSelectedLoadConditions(List<CLoadCondition> loadingConditions, ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CCompLoad> compartmentLoads)
        {
            foreach (CLoadCondition loadingCondition in loadingConditions)
            {
                CreateNewCompartmentLoads(loadingCondition, conditionType, compartments, compartmentLoads);
            }
        }
        
        /// <summary>
        /// Same walk as CreateStandardCompartmentLoads, but a load is created for every compartment
        /// without loads, even when the default type is Undefined or the compartment is not marked
        /// as loaded. The isLoaded value is computed but not used for that choice.
        /// </summary>
        public void CreateNewCompartmentLoads(CLoadCondition loadingCondition, ConditionTypeEnum conditionType, List<CCompartment> compartments, List<CCompLoad> compartmentLoads)
        {
            if (loadingCondition == null) return;
            if (compartmentLoads == null) return;
            if (loadingCondition.IsmLoadingTypeNull()) return;
            if (loadingCondition.IsmNameNull()) return;


            SortCompartments(compartments);



            for (int i = 0; i < compartments.Count; i++)
            {
                CCompartment compartment = compartments[i];
                CCompLoad compLoad = null;


                // Check if comp load already exists.
                List<CCompLoad> existingCompLoads = new List<CCompLoad>();
                if (GetCompartmentLoads(loadingCondition, compartment, existingCompLoads) <= 0)
                {
                    bool isLoaded = false;
                    CompLoadTypeEnum loadCaseCompartmentLoadType = GetDefaultCompartmentLoadType(loadingCondition, compartment, conditionType, ref isLoaded);


                    // Here the steel coil stowage type takes the dry bulk path together with the
                    // bulk and hold ranges. Everything else, including Undefined, is created as a
                    // liquid load.
                    if (loadCaseCompartmentLoadType == CompLoadTypeEnum.MERCHANT_UNIFORM ||
                       (loadCaseCompartmentLoadType >= CompLoadTypeEnum.CSR_ORE_CARGO_PATCH_LOAD_35 && loadCaseCompartmentLoadType <= CompLoadTypeEnum.CSR_BULK_GRAIN_CARGO) ||
                        loadCaseCompartmentLoadType == CompLoadTypeEnum.CSR_BULK_COIL_STOWAGE_LOAD ||
                       (loadCaseCompartmentLoadType >= CompLoadTypeEnum.GALRETO_UNLOADED_HOLD && loadCaseCompartmentLoadType <= CompLoadTypeEnum.GALRETO_HOLD_FLOODED_AUTO)
                       )
                    {
                        double density = GetDefaultBulkCargoDensity(compartment, loadingCondition, conditionType);
                        double mass = GetDefaultBulkCargoMass(compartment, loadingCondition, conditionType);
                        double angleOfRepose = GetDefaultAngleOfRepose(loadCaseCompartmentLoadType);
                        double percPermeability = GetDefaultPermeability(loadCaseCompartmentLoadType);

                        compLoad = CreateDryBulkCompartmentLoad(loadingCondition, compartment, loadCaseCompartmentLoadType, density, mass, angleOfRepose, percPermeability);

                        CheckCargoHoldAttributes(compartment, compLoad, loadCaseCompartmentLoadType, conditionType);
                    }
                    else
                    {
                        double density = GetDefaultLiquidDensity(loadCaseCompartmentLoadType, conditionType);
                        double fillingHeight = GetDefaultLiquidFillingHeight(compartment, conditionType);
                        double pressureValveSetting = GetDefaultPressureValveSetting(compartment, conditionType, loadCaseCompartmentLoadType);

                        compLoad = CreateLiquidCompartmentLoad(loadingCondition, compartment, loadCaseCompartmentLoadType, density, fillingHeight, pressureValveSetting);
                    }

                }

                if (compLoad != null)
                    compartmentLoads.Add(compLoad);
            }
        }
        /// <summary>
        /// Packs the liquid values into a CompartmentLoadData and hands it to
        /// CreateCompartmentLoad. Returns null without creating anything when the condition or the
        /// compartment is null.
        /// </summary>
        private CCompLoad CreateLiquidCompartmentLoad(CLoadCondition loadingCondition, CCompartment compartment, CompLoadTypeEnum loadType, double density, double fillingHeight, double pressureValveSetting)
        {
            if (loadingCondition == null) return null;
            if (compartment == null) return null;

            var parameters = new CompartmentLoadData();
            parameters.loadType = loadType;
            parameters.density = density;
            parameters.fillingHeight = fillingHeight;
            parameters.pressureValveSetting = pressureValveSetting;

            return CreateCompartmentLoad(loadingCondition, compartment, parameters);
        }
        #endregion CompartmentLoads
    }
}
