/*
 * Checks whether the standard loading conditions for a ship's rule set already exist in the
 * compartment-and-loads dataset, and creates missing ones for offshore units. Both public entry
 * points pick one branch from the ship-type flags in ShipHM.ApplicableRules, testing them in the
 * same fixed order. Each existence check asks a GetStandardConditions helper for the required
 * loading types and fetches the dataset conditions stored under the CSIS load-condition type for
 * the requested condition type. It succeeds only when every required type has a match. All methods
 * read the ship, dataset, vessel id and data version stored by the constructor, and a null ship or
 * dataset makes them return false or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// Prescriptive loads command
    /// </summary>
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Rule installation dir
        /// </summary>
        private readonly string _ruleProjDir;

        /// <summary>
        /// Draughts below this value count as zero or negative when creating conditions, so an
        /// unset draught of 0.0, or a tiny positive one such as 5e-7, attaches a warning to the new
        /// condition.
        /// </summary>
        private const double ZeroTol = 1.0E-06;

        /// <summary>
        /// Subordinated in-process viewer client
        /// </summary>
        private RuleInprocClient _ruleClient;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="csisShip">CSIS Ship</param>
        /// <param name="csisDSCompAndLoads">Da set of comps and loads</param>
        /// <param name="vesselID">vesselID</param>
        /// <param name="csisDataVersion">csisDataVersion</param>
        public GALRETOCommand_PrescriptiveLoads(CsisShip csisShip, CompAndLoadsDS csisDSCompAndLoads, string vesselID, int csisDataVersion)
        {
            // These four values are read by every check and create method, so they must be set
            // before either public entry point is called.
            _csisShip = csisShip;
            _csisDSCompAndLoads = csisDSCompAndLoads;
            _vesselID = vesselID;
            _csisDataVersion = csisDataVersion;
            // Rule files for this rule set are looked up under the RuleBase\GALRETO folder of the
            // hull installation directory.
            _ruleProjDir = System.IO.Path.Combine(HullPath.InstallDir(), @"RuleBase\GALRETO");
        }

        /// <summary>
        /// Subordinated in-process viewer client
        /// Use the 'creation on demand' pattern to instantiate/initialize the property
        /// </summary>
        private  RuleInprocClient RuleClient => _ruleClient ?? (_ruleClient = RuleClientFactory.GetRuleInprocClient(RuleCategories.Loading, ShipHM.ApplicableRules.RuleEdition));

        /// <summary>
        /// Reports whether every standard loading condition of the given type is present for this
        /// ship. It returns false when the ship or dataset is missing, returns true straight away
        /// for Special when special operations apply, and otherwise delegates to exactly one
        /// ship-type specific check.
        /// </summary>
        public bool StandardLoadingConditionsExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            // With special operations applicable, Special conditions count as present without any
            // comparison against the dataset.
            if (ShipHM.ApplicableRules.SpecialOperationsApplicable && conditionType == ConditionTypeEnum.Special)
                return true;

            bool result = true;
            // The first true flag wins, so a ship flagged as both an offshore unit and a tanker is
            // checked only against the offshore standard conditions.
            // CreateStandardLoadingConditions keeps the same order so that checking and creating
            // follow the same rules.
            if (ShipHM.ApplicableRules.IsDrillingUnit || ShipHM.ApplicableRules.IsWellInterventionUnit || ShipHM.ApplicableRules.IsProductionAndStorageUnit)
                result = StandardLoadingConditionsOffshoreExist(conditionType);
            else
                if (ShipHM.ApplicableRules.IsDryCargo)
                    result = StandardLoadingConditionsDryCargoShipExist(conditionType);
                else
                    if (ShipHM.ApplicableRules.IsContainerCarrier)
                        result = StandardLoadingConditionsContainerExist(conditionType);
                    else
                        if (ShipHM.ApplicableRules.IsTanker)
                            result = StandardLoadingConditionsTankExist(conditionType);
                        else
                            if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
                                result = StandardLoadingConditionsHSLCExist(conditionType);
                            else
                                if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
                                    result = StandardLoadingConditionsRUNAVExist(conditionType);
                                else
                                    result = StandardLoadingConditionsOtherExist(conditionType);
            return result;
        }

        /// <summary>
        /// Offshore check. It builds the standard list together with a parallel past-operation flag
        /// list, and the flag at index i belongs to the standard condition at index i.
        /// </summary>
        private bool StandardLoadingConditionsOffshoreExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> conditions = new List<LoadingTypeEnum>();
            List<bool> pastOperation = new List<bool>();
            // Fills both lists in step; the local-strength branch below indexes pastOperation with
            // the same i as conditions.
            GetStandardConditionsOffshore(conditionType, conditions, pastOperation);

            List<CompAndLoadsDS.CLoadCondition> existingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            // Maps the requested condition type to the CSIS load-condition type used to fetch
            // existing conditions. A type with no case here, such as Special, leaves
            // existingConditions empty, so the result is false unless the standard list is also
            // empty.
            switch (conditionType)
            {
                case ConditionTypeEnum.Global:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactsumjyType, existingConditions);
                    break;
                case ConditionTypeEnum.LocalStrength:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactltjyType, existingConditions);
                    break;
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.DNVRV5Flooding, existingConditions);
                    break;
                case ConditionTypeEnum.Operating:
                    GetLoadingConditions((int)LoadConditionTypeEnum.DNVRV5Operating, existingConditions);
                    break;
                case ConditionTypeEnum.Survival:
                    GetLoadingConditions((int)LoadConditionTypeEnum.DNVRV5Survival, existingConditions);
                    break;
            }

            // Every standard condition must match some existing condition, and the outer loop
            // stops at the first miss. For standard [Full, Ballast] with only a full-load
            // condition stored, i=0 matches, i=1 does not, and the result is false. An empty
            // standard list gives true.
            bool matchFound = true;
            for (int i = 0; i < conditions.Count && matchFound; i++)
            {
                LoadingTypeEnum standardCondition = conditions[i];

                bool found = false;
                for (int j = 0; j < existingConditions.Count && !found; j++)
                {
                    CompAndLoadsDS.CLoadCondition existingCondition = existingConditions[j];

                    // Local-strength matching also compares the past-operation flag, so a
                    // present-operation and a previous-operation condition of the same loading
                    // type are told apart. Creation marks such conditions with mPastOperation and
                    // a "-previous" name suffix.
                    if (conditionType == ConditionTypeEnum.LocalStrength)
                        found = LoadingConditionMatch(existingCondition, standardCondition, pastOperation[i]);
                    else
                        found = LoadingConditionMatch(existingCondition, standardCondition);
                }

                if (!found)
                    matchFound = false;
            }

            return matchFound;
        }

        /// <summary>
        /// Dry cargo check. Five lists are filled together: densities and ruleNumbers are read at
        /// index i, so they must be at least as long as conditions, while notationIds holds
        /// positions in the standard list.
        /// </summary>
        private bool StandardLoadingConditionsDryCargoShipExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> conditions = new List<LoadingTypeEnum>();
            List<HSRLoadApplicationEnum> applications = new List<HSRLoadApplicationEnum>();
            List<HSRDensityTypeEnum> densities = new List<HSRDensityTypeEnum>();
            List<string> ruleNumbers = new List<string>();
            List<int> notationIds = new List<int>();
            GetStandardConditionsDryCargoShip(conditionType, conditions, applications, densities, ruleNumbers, notationIds);

            // Counts how many standard entries are alternate full loads; this total is passed to
            // every match call. For example, two FullLoadAlternate entries give 2 for each
            // comparison.
            int numberAlternateFullLoad = 0;
            foreach (LoadingTypeEnum condition in conditions)
            {
                if (condition == LoadingTypeEnum.FullLoadAlternate)
                    numberAlternateFullLoad ++;
            }

            List<CompAndLoadsDS.CLoadCondition> existingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            // Unlike the offshore check, dry cargo maps Special to the ship-type special CSIS
            // type. Operating and Survival have no case and so match against an empty list.
            switch (conditionType)
            {
                case ConditionTypeEnum.Global:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactsumjyType, existingConditions);
                    break;
                case ConditionTypeEnum.LocalStrength:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactltjyType, existingConditions);
                    break;
                case ConditionTypeEnum.Special:
                    GetLoadingConditions((int)LoadConditionTypeEnum.SpshiptypejyType, existingConditions);
                    break;
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.DNVRV5Flooding, existingConditions);
                    break;
            }

            bool matchFound = true;
            for (int i = 0; i < conditions.Count && matchFound; i++)
            {
                LoadingTypeEnum standardCondition = conditions[i];
                HSRDensityTypeEnum density = densities[i];
                string ruleNumber = ruleNumbers[i];
                // Tested by position, not by value: the flag is true when the index of this
                // standard condition appears in notationIds.
                bool hasNotationId = notationIds.Contains(i);

                bool found = false;
                for (int j = 0; j < existingConditions.Count && !found; j++)
                {
                    CompAndLoadsDS.CLoadCondition existingCondition = existingConditions[j];

                    // Dry cargo matching also takes the condition type, alternate count, density,
                    // rule number and notation flag, so two stored conditions of the same loading
                    // type can differ in whether they match.
                    found = LoadingConditionMatchDryCargo(existingCondition, conditionType, standardCondition, numberAlternateFullLoad, density, ruleNumber, hasNotationId);
                }

                if (!found)
                    matchFound = false;
            }

            return matchFound;
        }

        /// <summary>
        /// Tanker check. It follows the generic pattern: one standard list, the four-way type
        /// mapping, and a plain loading-type match for each required condition.
        /// </summary>
        private bool StandardLoadingConditionsTankExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> conditions = new List<LoadingTypeEnum>();
            GetStandardConditionsTank(conditionType, conditions);

            List<CompAndLoadsDS.CLoadCondition> existingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            switch (conditionType)
            {
                case ConditionTypeEnum.Global:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactsumjyType, existingConditions);
                    break;
                case ConditionTypeEnum.LocalStrength:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactltjyType, existingConditions);
                    break;
                case ConditionTypeEnum.Special:
                    GetLoadingConditions((int)LoadConditionTypeEnum.SpshiptypejyType, existingConditions);
                    break;
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.DNVRV5Flooding, existingConditions);
                    break;
            }

            bool matchFound = true;
            for (int i = 0; i < conditions.Count && matchFound; i++)
            {
                LoadingTypeEnum standardCondition = conditions[i];

                bool found = false;
                for (int j = 0; j < existingConditions.Count && !found; j++)
                {
                    CompAndLoadsDS.CLoadCondition existingCondition = existingConditions[j];

                    found = LoadingConditionMatch(existingCondition, standardCondition);
                }

                if (!found)
                    matchFound = false;
            }

            return matchFound;
        }

        /// <summary>
        /// HSLC check. Only Global and Flooding are mapped, and they use their own CSIS
        /// load-condition types rather than the ones used for the other ship types, so any other
        /// condition type finds no existing conditions.
        /// </summary>
        private bool StandardLoadingConditionsHSLCExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> conditions = new List<LoadingTypeEnum>();
            GetStandardConditionsHSLC(conditionType, conditions);

            List<CompAndLoadsDS.CLoadCondition> existingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            switch (conditionType)
            {
                case ConditionTypeEnum.Global:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactsumdnvJyType, existingConditions);
                    break;
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.StjdnvJyType, existingConditions);
                    break;
            }

            bool matchFound = true;
            for (int i = 0; i < conditions.Count && matchFound; i++)
            {
                LoadingTypeEnum standardCondition = conditions[i];

                bool found = false;
                for (int j = 0; j < existingConditions.Count && !found; j++)
                {
                    CompAndLoadsDS.CLoadCondition existingCondition = existingConditions[j];

                    found = LoadingConditionMatch(existingCondition, standardCondition);
                }

                if (!found)
                    matchFound = false;
            }

            return matchFound;
        }

        /// <summary>
        /// RUNAV check. Like HSLC, only Global and Flooding are mapped, each to its own CSIS
        /// load-condition type.
        /// </summary>
        private bool StandardLoadingConditionsRUNAVExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> conditions = new List<LoadingTypeEnum>();
            GetStandardConditionsRUNAV(conditionType, conditions);

            List<CompAndLoadsDS.CLoadCondition> existingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            switch (conditionType)
            {
                case ConditionTypeEnum.Global:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactsumruJyType, existingConditions);
                    break;
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.StjruJyType, existingConditions);
                    break;
            }

            bool matchFound = true;
            for (int i = 0; i < conditions.Count && matchFound; i++)
            {
                LoadingTypeEnum standardCondition = conditions[i];

                bool found = false;
                for (int j = 0; j < existingConditions.Count && !found; j++)
                {
                    CompAndLoadsDS.CLoadCondition existingCondition = existingConditions[j];

                    found = LoadingConditionMatch(existingCondition, standardCondition);
                }

                if (!found)
                    matchFound = false;
            }

            return matchFound;
        }

        /// <summary>
        /// Container carrier check. It uses the same four-way mapping and plain matching as the
        /// tanker check, with its own standard list.
        /// </summary>
        private bool StandardLoadingConditionsContainerExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> conditions = new List<LoadingTypeEnum>();
            GetStandardConditionsContainer(conditionType, conditions);

            List<CompAndLoadsDS.CLoadCondition> existingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            switch (conditionType)
            {
                case ConditionTypeEnum.Global:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactsumjyType, existingConditions);
                    break;
                case ConditionTypeEnum.LocalStrength:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactltjyType, existingConditions);
                    break;
                case ConditionTypeEnum.Special:
                    GetLoadingConditions((int)LoadConditionTypeEnum.SpshiptypejyType, existingConditions);
                    break;
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.DNVRV5Flooding, existingConditions);
                    break;
            }

            bool matchFound = true;
            for (int i = 0; i < conditions.Count && matchFound; i++)
            {
                LoadingTypeEnum standardCondition = conditions[i];

                bool found = false;
                for (int j = 0; j < existingConditions.Count && !found; j++)
                {
                    CompAndLoadsDS.CLoadCondition existingCondition = existingConditions[j];

                    found = LoadingConditionMatch(existingCondition, standardCondition);
                }

                if (!found)
                    matchFound = false;
            }

            return matchFound;
        }

        /// <summary>
        /// Fallback check for ship types not caught by any earlier flag. It uses the same mapping
        /// and matching as the tanker and container checks.
        /// </summary>
        private bool StandardLoadingConditionsOtherExist(ConditionTypeEnum conditionType)
        {
            if (_csisShip == null)
                return false;

            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> conditions = new List<LoadingTypeEnum>();
            GetStandardConditionsOther(conditionType, conditions);

            List<CompAndLoadsDS.CLoadCondition> existingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            switch (conditionType)
            {
                case ConditionTypeEnum.Global:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactsumjyType, existingConditions);
                    break;
                case ConditionTypeEnum.LocalStrength:
                    GetLoadingConditions((int)LoadConditionTypeEnum.IntactltjyType, existingConditions);
                    break;
                case ConditionTypeEnum.Special:
                    GetLoadingConditions((int)LoadConditionTypeEnum.SpshiptypejyType, existingConditions);
                    break;
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.DNVRV5Flooding, existingConditions);
                    break;
            }

            bool matchFound = true;
            for (int i = 0; i < conditions.Count && matchFound; i++)
            {
                LoadingTypeEnum standardCondition = conditions[i];

                bool found = false;
                for (int j = 0; j < existingConditions.Count && !found; j++)
                {
                    CompAndLoadsDS.CLoadCondition existingCondition = existingConditions[j];

                    found = LoadingConditionMatch(existingCondition, standardCondition);
                }

                if (!found)
                    matchFound = false;
            }

            return matchFound;
        }

        /// <summary>
        /// Adds missing standard loading conditions to the caller's list and returns silently if
        /// any input is null. The branch is chosen with the same flag order as
        /// StandardLoadingConditionsExist.
        /// </summary>
        public void CreateStandardLoadingConditions(ConditionTypeEnum conditionType, List<CompAndLoadsDS.CCompartment> compartments, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            if (_csisShip == null)
                return;

            if (_csisDSCompAndLoads == null)
                return;

            if (loadingConditions == null)
                return;

            if (compartments == null)
                return;

            if (ShipHM.ApplicableRules.IsDrillingUnit || ShipHM.ApplicableRules.IsWellInterventionUnit || ShipHM.ApplicableRules.IsProductionAndStorageUnit)
                CreateStandardLoadingConditionsOffshore(conditionType, compartments, loadingConditions);
            else
                if (ShipHM.ApplicableRules.IsDryCargo)
                    CreateStandardLoadingConditionsDryCargoShip(conditionType, compartments, loadingConditions);
                else
                    if (ShipHM.ApplicableRules.IsContainerCarrier)
                        CreateStandardLoadingConditionsContainer(conditionType, compartments, loadingConditions);
                    else
                        if (ShipHM.ApplicableRules.IsTanker)
                            CreateStandardLoadingConditionsTank(conditionType, compartments, loadingConditions);
                        else
                            if (ShipHM.ApplicableRules.IsOBBEBEX_HSLC)
                                CreateStandardLoadingConditionsHSLC(conditionType, compartments, loadingConditions);
                            else
                                if (ShipHM.ApplicableRules.IsOBBEBEX_RUNAV)
                                    CreateStandardLoadingConditionsRUNAV(conditionType, compartments, loadingConditions);
                                else
                                    CreateStandardLoadingConditionsOther(conditionType, compartments, loadingConditions);
        }

        /// <summary>
        /// Creates the standard conditions offshore.
        /// </summary>
        /// <param name="conditionType">Type of the condition.</param>
        /// <param name="compartments">The compartments.</param>
        /// <param name="loadingConditions">The loading conditions.</param>
        /// <param name="conditions">The conditions.</param>
        private void CreateStandardLoadingConditionsOffshore(ConditionTypeEnum conditionType, List<CompAndLoadsDS.CCompartment> compartments, List<CompAndLoadsDS.CLoadCondition> loadingConditions, List<LoadingTypeEnum> conditions = null)
        {
            // If the caller passes its own list of conditions, all of them are treated as current
            // operation: one false flag is added per entry, so both lists stay the same length.
            List<LoadingTypeEnum> standardConditions = new List<LoadingTypeEnum>();
            List<bool> pastOperation = new List<bool>();

            if (conditions == null)
                GetStandardConditionsOffshore(conditionType, standardConditions, pastOperation);
            else
            {
                standardConditions.AddRange(conditions);
                for (int i = 0; i < conditions.Count; i ++)
                    pastOperation.Add(false);
            }

            // The same CSIS type is used both to fetch existing conditions and as the type given
            // to any condition created below.
            LoadConditionTypeEnum csisConditionType = GetCSISLoadingConditionType(conditionType);

            List<CompAndLoadsDS.CLoadCondition> loadConditions = new List<CompAndLoadsDS.CLoadCondition>();
            GetLoadingConditions((int)csisConditionType, loadConditions);

            for (int i = 0; i < standardConditions.Count; i++)
            {
                LoadingTypeEnum condition = standardConditions[i];

                bool match = false;
                // Only stored conditions whose loading type is set and equal to the standard one
                // are tried. The guarded index falls back to false when the flag list is shorter
                // than the standard list.
                foreach (CompAndLoadsDS.CLoadCondition loadCondition in loadConditions.Where(l => !l.IsmLoadingTypeNull() && l.mLoadingType == (int)condition))
                {
                    match = LoadingConditionMatch(loadCondition, condition, (i < pastOperation.Count) ? pastOperation[i] : false);
                    if (match)
                        break;
                }

                // A standard condition with no matching stored condition gets a new one. Roll
                // radius of gyration and GM defaults depend on both the condition type and the
                // loading type.
                if (!match)
                {
                    // create new condition
                    string name = "";
                    // Stays 0 for any case below that does not set it, for example Intermediate,
                    // Operating and Transit outside local strength, or Full load under Operating.
                    double tDraught = 0;
                    double krDefault = GetDefaultKrOffshore(conditionType, condition);
                    double gmDefault = GetDefaultGMOffshore(conditionType, condition);
                    double tFatiguePartOfTime = 0.0;
                    ShipDataDS.CMomentAndShearForceCurves waveBendingCurve = null;
                    List<string> warnings = new List<string>();
                    switch (condition)
                    {
                        // Resulting names: "Full load" for Global and Operating, "Full
                        // load-survival", "Full load - flooding" with a zero draught, and "Full
                        // load-previous" for a past-operation local-strength entry.
                        case LoadingTypeEnum.Full:
                            name = "Full load";
                            switch (conditionType)
                            {
                                case ConditionTypeEnum.Global:
                                    tDraught = GetMouldedDraught();
                                    // The condition is still created when this warning applies;
                                    // the warning is attached to it after creation.
                                    if (tDraught < ZeroTol)
                                        warnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                                    break;
                                case ConditionTypeEnum.Survival:
                                    name += "-survival";
                                    tDraught = GetMouldedDraught();
                                    if (tDraught < ZeroTol)
                                        warnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                                    break;
                                case ConditionTypeEnum.Flooding:
                                    name = "Full load - flooding";
                                    tDraught = 0.0;
                                    break;
                                case ConditionTypeEnum.LocalStrength:
                                    // Only local strength uses the past-operation flag; it changes
                                    // the name and is passed to the fatigue part-of-time default.
                                    if (pastOperation[i])
                                        name += "-previous";
                                    tDraught = GetMouldedDraught();
                                    if (tDraught < ZeroTol)
                                        warnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                                    tFatiguePartOfTime = GetDefaultFatiguePartOfTimeOffshore(LoadingTypeEnum.Full, pastOperation[i]);
                                    break;
                            }
                            // Every Full case uses the fatigue full-load wave bending curve,
                            // whatever the condition type.
                            waveBendingCurve = GetWaveBendingMomentCurve((string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.FullLoad);
                            break;
                        // The ballast draught comes from the minimum design draught at AP for
                        // every condition type, including Global and Flooding. Names become, for
                        // example, "Ballast-operating" or "Ballast-survival".
                        case LoadingTypeEnum.Ballast:
                            name = "Ballast";
                            if (conditionType == ConditionTypeEnum.Operating)
                                name += "-operating";
                            else
                                if (conditionType == ConditionTypeEnum.Survival)
                                    name += "-survival";
                            tDraught = GetMinimumDesignDraughtAP();
                            if (tDraught < ZeroTol)
                                warnings.Add("Ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            if (conditionType == ConditionTypeEnum.LocalStrength)
                            {
                                if (pastOperation[i])
                                    name += "-previous";
                                tFatiguePartOfTime = GetDefaultFatiguePartOfTimeOffshore(LoadingTypeEnum.Ballast, pastOperation[i]);
                            }
                            waveBendingCurve = GetWaveBendingMomentCurve((string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Ballast);
                            break;
                        case LoadingTypeEnum.IntermediateRCond:
                            name = "Intermediate";
                            if (conditionType == ConditionTypeEnum.LocalStrength)
                            {
                                // Local-strength intermediate draught is the mean of the moulded
                                // draught and the minimum AP draught; with T = 12 and 6 it is 9.
                                tDraught = (GetMouldedDraught() + GetMinimumDesignDraughtAP()) / 2;
                                tFatiguePartOfTime = GetDefaultFatiguePartOfTimeOffshore(LoadingTypeEnum.IntermediateRCond, pastOperation[i]);
                            }
                            // Intermediate conditions reuse the full-load wave bending curve
                            // rather than a curve of their own.
                            waveBendingCurve = GetWaveBendingMomentCurve((string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.FullLoad);
                            break;
                        case LoadingTypeEnum.Operating:
                            name = "Operating";
                            if (conditionType == ConditionTypeEnum.LocalStrength)
                            {
                                tDraught = GetMouldedDraught();
                                // Operating and Transit always ask for the current-operation
                                // fatigue default, whatever the flag at index i.
                                tFatiguePartOfTime = GetDefaultFatiguePartOfTimeOffshore(LoadingTypeEnum.Operating, false);
                            }
                            waveBendingCurve = GetWaveBendingMomentCurve((string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Operating);
                            break;
                        case LoadingTypeEnum.Transit:
                            name = "Transit";
                            if (conditionType == ConditionTypeEnum.LocalStrength)
                            {
                                tDraught = GetMinimumDesignDraughtAP();
                                tFatiguePartOfTime = GetDefaultFatiguePartOfTimeOffshore(LoadingTypeEnum.Transit, false);
                            }
                            waveBendingCurve = GetWaveBendingMomentCurve((string)CSRCurveCondition.Fatigue, (string)CSRCurveHogOrSag.Transit);
                            break;
                    }

                    // Creates the condition in the dataset with a fresh Guid, this vessel's id,
                    // the mapped CSIS type and the built name. A null result skips all further
                    // setup, so nothing is added to the caller's list.
                    CompAndLoadsDS.CLoadCondition newLoadCondition = csisCompAndLoadsDSF.CreateLoadCondition(
                    _csisDSCompAndLoads, Guid.NewGuid(), _vesselID, (int)csisConditionType,
                    name, _csisDataVersion);

                    if (newLoadCondition != null)
                    {
                        newLoadCondition.mLoadingType = (int)condition;
                        // Aft and forward draughts are the same value rounded to three decimals,
                        // for example 12.3456 becomes 12.346. With zero trim and zero heel the
                        // condition starts on an even keel.
                        newLoadCondition.mTAft = Math.Round(tDraught, 3, MidpointRounding.AwayFromZero);
                        newLoadCondition.mTForward = Math.Round(tDraught, 3, MidpointRounding.AwayFromZero);
                        newLoadCondition.mTr = 0;
                        newLoadCondition.mRollRadiusOfGyration = krDefault;
                        newLoadCondition.mGM = gmDefault;
                        // Stored as the string form of the curve chosen in the switch, or of null
                        // when no case set it.
                        newLoadCondition.mWaveBMCurve = GetHullGirderLoadCurveTypeString(waveBendingCurve);
                        newLoadCondition.mHeelAngle = 0;
                        // Environmental factor, fatigue part of time, SWBM fraction and
                        // past-operation flag are written only for local-strength conditions.
                        if (conditionType == ConditionTypeEnum.LocalStrength)
                        {
                            newLoadCondition.mfe = GetDefaultEnvironmentalFactor(condition);
                            newLoadCondition.mFatiguePartOfTime = tFatiguePartOfTime;
                            newLoadCondition.mFractionMaxPermissibleSWBM = GetDefaultFractionMaxPermissibleSWBM(condition);
                            newLoadCondition.mPastOperation = pastOperation[i];
                        }

                        // Warnings are created after the condition exists because each one is
                        // attached to it.
                        foreach (string warning in warnings)
                            CreateWarning(warning, newLoadCondition);

                        List<CompAndLoadsDS.CCompLoad> compLoads = new List<CompAndLoadsDS.CCompLoad>();
                        // Builds the standard compartment loads for the new condition from the
                        // caller's compartments, for the same condition type.
                        CreateStandardCompartmentLoads(newLoadCondition, conditionType, compartments, compLoads);

                        // Only newly created conditions are appended; stored conditions that
                        // already matched are not added to the caller's list.
                        loadingConditions.Add(newLoadCondition);
                    }
                }
            }
        }

    }

}
