/*
 * Decides which standard HSR loading conditions a ship needs, checks whether the dataset already
 * holds them, creates any that are missing, and creates blank user conditions. Standard types come
 * from the inherited GetStandardConditionsBulk or GetStandardConditionsTank, depending on the
 * bulk-carrier and combination-carrier notations. Stored conditions of the matching kind are read
 * with GetLoadingConditions. Each standard entry is then compared against them with
 * LoadingConditionMatchBulk or LoadingConditionMatchTank. The Create methods use the same
 * matching, so a rerun only adds what is still missing. Any condition they create gets draughts,
 * roll radius, GM, optional fatigue share, warnings and compartment loads before it is appended to
 * the caller's list.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Rule base folder under the installation directory, fixed at construction to the CSRH
        /// subfolder.
        /// </summary>
        private string _ruleProjDir;
        /// <summary>
        /// Cached rule client; stays null until the RuleClient property is first read.
        /// </summary>
        private RuleInprocClient _ruleClient;

        /// <summary>
        /// Construct an HSR Prescriptive loads command object
        /// </summary>
        /// <param name="csisShip">Ship to power this command</param>
        /// <param name="csisDSCompAndLoads">Used to create compartments, LCs</param>
        /// <param name="vesselID">Ship Name</param>
        /// <param name="csisDataVersion">Version of input data to command</param>
        public HSRCommand_PrescriptiveLoads(CsisShip csisShip, CompAndLoadsDS csisDSCompAndLoads, string vesselID, int csisDataVersion)
        {
            // These fields are inherited; every public entry point returns early (false, nothing
            // or null) while the ship or the compartment-and-loads dataset is null.
            _csisShip = csisShip;
            _csisDSCompAndLoads = csisDSCompAndLoads;
            _vesselID = vesselID;
            _csisDataVersion = csisDataVersion;

            _ruleProjDir = System.IO.Path.Combine(HullPath.InstallDir(), "RuleBase\\CSRH");
            // Creation of the rule client is deferred so the rule edition is read from ShipHM only
            // when the client is first needed, not at construction.
            _ruleClient = null;
        }

        // Returns Rulepack.
        private RuleInprocClient RuleClient
        { get
            {
                // Lazy initialisation: the first read builds the client for the CSR_H category and
                // the current rule edition, and later reads return the same instance even if the
                // edition changes afterwards.
                if (_ruleClient == null)
                {
                    _ruleClient = RuleClientFactory.GetRuleInprocClient(RuleCategories.CSR_H, base.ShipHM.ApplicableRules.RuleEdition); 
                }

                return _ruleClient;
            }
        }

        /// <summary>
        /// Do Standard Loading Conditions exist
        /// </summary>
        /// <param name="conditionType">Type of condition (HSRLoadingCommandControl.ConditionTypeEnum.Strength, HSRLoadingCommandControl.ConditionTypeEnum.Fatigue, HSRLoadingCommandControl.ConditionTypeEnum.Flooding) </param>
        /// <returns>true if Loading Conditions exist</returns>
        public bool StandardLoadingConditionsExist(ConditionTypeEnum conditionType)
        {
            // if no ship, can't do anything
            if (_csisShip == null)
                return false;
            if (_csisDSCompAndLoads == null)
                return false;

            // Starts true so a ship with no standard types reports that everything exists.
            bool exist = true;
            // A positive bulk-carrier notation selects the bulk path, which also covers
            // combination carriers; any other value uses the tank rules only.
            if (base.ClassNotationBulkCarrier > 0)
            {
                exist = StandardLoadingConditionsBulkExist(conditionType);
            }
            else
            {
                exist = StandardLoadingConditionsTankExist(conditionType);
            }

            return exist;
        }

        /// <summary>
        /// Do Standard Loading Conditions exist
        /// </summary>
        /// <param name="conditionType">Type of condition (HSRLoadingCommandControl.ConditionTypeEnum.Strength, HSRLoadingCommandControl.ConditionTypeEnum.Fatigue, HSRLoadingCommandControl.ConditionTypeEnum.Flooding) </param>
        /// <returns>true if Loading Conditions exist</returns>
        private bool StandardLoadingConditionsBulkExist(ConditionTypeEnum conditionType)
        {
            // if no ship, can't do anything
            if (_csisShip == null)
                return false;
            if (_csisDSCompAndLoads == null)
                return false;
            // These four lists are parallel: entry i of each describes the same standard
            // condition, so they must stay the same length for the bulk part.
            List<LoadingTypeEnum> standardLoadingTypes = new List<LoadingTypeEnum>();
            List<HSRLoadApplicationEnum> standardApplication = new List<HSRLoadApplicationEnum>();
            List<HSRDensityTypeEnum> standardDensity = new List<HSRDensityTypeEnum>();
            List<string> emptyName = new List<string>();
            GetStandardConditionsBulk(conditionType, standardLoadingTypes, standardApplication, standardDensity, emptyName);

            // Counted before any tank types are appended, so indexes below this value are bulk
            // entries with density and empty-hold data, and indexes at or above it are tank
            // entries.
            int numBulkStandardLCs = standardLoadingTypes.Count;
            if (base.ClassNotationCombinationCarrier)
            {
                if (conditionType == ConditionTypeEnum.Strength || conditionType == ConditionTypeEnum.Fatigue)
                {
                    // For combination carriers under Strength or Fatigue, tank standard types are
                    // appended after the bulk ones; Flooding keeps the bulk list only.
                    GetStandardConditionsTank(conditionType, standardLoadingTypes);
                }
            }

            // Number of Alternate entries in the whole list. It decides whether Alternate
            // conditions are told apart by the empty-holds text in their names.
            int numAlternate = 0;
            foreach (LoadingTypeEnum condition in standardLoadingTypes)
            {
                if (condition == LoadingTypeEnum.Alternate)
                    numAlternate++;
            }

            List<CompAndLoadsDS.CLoadCondition> loadingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            // Reads only the stored conditions of the kind that matches the requested condition
            // type; a type not listed here leaves the list empty, so any standard entry would
            // report missing.
            switch (conditionType)
            {
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.HSRFlooding, loadingConditions);
                    break;
                case ConditionTypeEnum.Strength:
                    GetLoadingConditions((int)LoadConditionTypeEnum.HSRPrescriptive, loadingConditions);
                    break;
                case ConditionTypeEnum.Fatigue:
                    GetLoadingConditions((int)LoadConditionTypeEnum.HSRFatigue, loadingConditions);
                    break;
            }


            bool exist = true;

            // go through standardLoadingTypes and for each one, make sure it exists
            for (int index = 0; index < standardLoadingTypes.Count & exist; index++)
            {
                LoadingTypeEnum condition = standardLoadingTypes[index];
                // Tank entries appended for combination carriers have no density or empty-hold
                // data, so they keep these defaults.
                HSRDensityTypeEnum densityType = 0;  // for CSR - BC/OBO
                string emptyHolds = "";

                // Bulk entries take their density and empty-holds label from the parallel lists;
                // tank entries skip this and are later matched on loading type alone.
                if (index < numBulkStandardLCs)
                {
                    densityType = standardDensity[index];
                    emptyHolds = emptyName[index];
                }

                bool foundLC = false;

                // Inner search stops at the first stored condition that matches this standard
                // entry.
                for (int loadingIndex = 0; loadingIndex < loadingConditions.Count && !foundLC; loadingIndex++)
                {
                    CompAndLoadsDS.CLoadCondition lc = loadingConditions[loadingIndex];

                    if (index < numBulkStandardLCs)
                    {
                        foundLC = LoadingConditionMatchBulk(lc, conditionType, condition, numAlternate, densityType, emptyHolds);
                    }
                    else
                    {
                        foundLC = LoadingConditionMatchTank(lc, conditionType, condition);
                    }
                }

                if (!foundLC)
                    exist = false;
            }

            return exist;
        }

        /// <summary>
        /// Do Standard Loading Conditions exist
        /// </summary>
        /// <param name="conditionType">Type of condition (HSRLoadingCommandControl.ConditionTypeEnum.Strength, HSRLoadingCommandControl.ConditionTypeEnum.Fatigue, HSRLoadingCommandControl.ConditionTypeEnum.Flooding) </param>
        /// <returns>true if Loading Conditions exist</returns>
        private bool StandardLoadingConditionsTankExist(ConditionTypeEnum conditionType)
        {
            // if no ship, can't do anything
            if (_csisShip == null)
                return false;
            if (_csisDSCompAndLoads == null)
                return false;

            List<LoadingTypeEnum> standardLoadingTypes = new List<LoadingTypeEnum>();
            // Tank ships get loading types only, with no density or empty-hold data, so matching
            // depends on loading type alone.
            GetStandardConditionsTank(conditionType, standardLoadingTypes);

            List<CompAndLoadsDS.CLoadCondition> loadingConditions = new List<CompAndLoadsDS.CLoadCondition>();

            switch (conditionType)
            {
                case ConditionTypeEnum.Flooding:
                    GetLoadingConditions((int)LoadConditionTypeEnum.HSRFlooding, loadingConditions);
                    break;
                case ConditionTypeEnum.Strength:
                    GetLoadingConditions((int)LoadConditionTypeEnum.HSRPrescriptive, loadingConditions);
                    break;
                case ConditionTypeEnum.Fatigue:
                    GetLoadingConditions((int)LoadConditionTypeEnum.HSRFatigue, loadingConditions);
                    break;
            }

            bool exist = true;

            // go through standardLoadingTypes and for each one, make sure it exists
            for (int index = 0; index < standardLoadingTypes.Count & exist; index++)
            {
                LoadingTypeEnum condition = standardLoadingTypes[index];

                bool foundLC = false;

                for (int loadingIndex = 0; loadingIndex < loadingConditions.Count && !foundLC; loadingIndex++)
                {
                    CompAndLoadsDS.CLoadCondition lc = loadingConditions[loadingIndex];
                    foundLC = LoadingConditionMatchTank(lc, conditionType, condition);
                }

                if (!foundLC)
                    exist = false;
            }

            return exist;
        }

        /// <summary>
        /// Create Standard Loading Conditions if they don't exist.  If they do exist, update default values, if user has not changed them.
        /// </summary>
        /// <param name="conditionType">HSRLoadingCommandControl.ConditionTypeEnum: Strength, Fatigue or Accidental</param>
        /// <param name="compartments">compartments that should have CCompLoads</param>
        /// <param name="loadingConditions">Will create loading conditions in ship, then add values to loadingCondition.</param>
        public void CreateStandardLoadingConditions(ConditionTypeEnum conditionType, List<CompAndLoadsDS.CCompartment> compartments, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // if no ship, do nothing
            if (_csisShip == null)
                return;

            // if no data set to create loading condition, do nothing
            if (_csisDSCompAndLoads == null)
                return;

            if (loadingConditions == null)
                return;

            if (compartments == null)
                return;

            // Combination carriers under Strength or Fatigue get both sets. The bulk set is
            // created first, then the tank set with its Ballast condition suppressed, so the bulk
            // Ballast is the only one created. Flooding falls through to the ordinary bulk-or-tank
            // choice.
            if (base.ClassNotationCombinationCarrier)
            {
                if (conditionType == ConditionTypeEnum.Strength || conditionType == ConditionTypeEnum.Fatigue)
                {
                    CreateStandardLoadingConditionsBulk(conditionType, compartments, loadingConditions);
                    CreateStandardLoadingConditionsTank(conditionType, compartments, loadingConditions, false);
                    return;
                }
            }

            if (base.ClassNotationBulkCarrier > 0)
            {
                CreateStandardLoadingConditionsBulk(conditionType, compartments, loadingConditions);
            }
            else
            {
                CreateStandardLoadingConditionsTank(conditionType, compartments, loadingConditions);
            }
        }

        /// <summary>
        /// Create Standard Loading Conditions if they don't exist.  If they do exist, update default values, if user has not changed them.
        /// </summary>
        /// <param name="conditionType">HSRLoadingCommandControl.ConditionTypeEnum: Strength, Fatigue or Accidentak</param>
        /// <param name="compartments">compartments that should have CCompLoads</param>
        /// <param name="loadingConditions">Will create loading conditions in ship, then add values to loadingCondition.</param>
        public void CreateStandardLoadingConditionsBulk(ConditionTypeEnum conditionType, List<CompAndLoadsDS.CCompartment> compartments, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // if no ship, do nothing
            if (_csisShip == null)
                return;

            // if no data set to create loading condition, do nothing
            if (_csisDSCompAndLoads == null)
                return;

            if (loadingConditions == null)
                return;

            if (compartments == null)
                return;

            List<LoadingTypeEnum> standardLoadingTypes = new List<LoadingTypeEnum>();
            List<HSRLoadApplicationEnum> standardApplication = new List<HSRLoadApplicationEnum>();
            List<HSRDensityTypeEnum> standardDensity = new List<HSRDensityTypeEnum>();
            List<string> emptyName = new List<string>();
            // The four lists are read by the same index below, so the standard-condition source
            // must fill them to equal length or the indexing throws.
            GetStandardConditionsBulk(conditionType, standardLoadingTypes, standardApplication, standardDensity, emptyName);
            int numAlternate = 0;
            foreach (LoadingTypeEnum condition in standardLoadingTypes)
            {
                if (condition == LoadingTypeEnum.Alternate)
                    numAlternate++;
            }

            // Prescriptive is the fallback kind when the condition type is none of the three
            // handled below.
            int kLC = (int)LoadConditionTypeEnum.HSRPrescriptive;
            switch (conditionType)
            {
                case ConditionTypeEnum.Flooding:
                    kLC = (int)LoadConditionTypeEnum.HSRFlooding;
                    break;
                case ConditionTypeEnum.Strength:
                    kLC = (int)LoadConditionTypeEnum.HSRPrescriptive;
                    break;
                case ConditionTypeEnum.Fatigue:
                    kLC = (int)LoadConditionTypeEnum.HSRFatigue;
                    break;
            }

            List<CompAndLoadsDS.CLoadCondition> loadingCond = new List<CompAndLoadsDS.CLoadCondition>();
            // A snapshot of the stored conditions taken before creation, so conditions created in
            // this call are not matched against later entries of the same list.
            base.GetLoadingConditions(kLC, loadingCond);

            // Each standard entry that has no matching stored condition is created here; entries
            // that already exist are left untouched and are not added to the caller's list.
            for (int index = 0; index < standardLoadingTypes.Count; index++)
            {
                LoadingTypeEnum condition = standardLoadingTypes[index];
                HSRDensityTypeEnum densityType = standardDensity[index];
                HSRLoadApplicationEnum application = standardApplication[index];
                string emptyHolds = emptyName[index];

                bool foundLC = false;

                for (int loadingIndex = 0; loadingIndex < loadingCond.Count && !foundLC; loadingIndex++)
                {
                    CompAndLoadsDS.CLoadCondition lc = loadingCond[loadingIndex];
                    foundLC = LoadingConditionMatchBulk(lc, conditionType, condition, numAlternate, densityType, emptyHolds);
                }

                // if the standard load condition is not found create new one
                if (!foundLC)
                {
                    // Name, draught and fatigue share are filled per loading type below. Roll
                    // radius and GM come from the bulk defaults for the condition, loading type
                    // and density.
                    string nameLC = "";
                    double T = 0;
                    double rollKr = GetDefaultKrBulk(conditionType, condition, densityType);
                    double GM = GetDefaultGMBulk(conditionType, condition, densityType);
                    double fatiguePartOfTime = 0;
                    // Warnings are collected first because they can only be attached once the new
                    // condition exists.
                    List<string> storedWarnings = new List<string>();


                    // Loading types not listed here still get a condition, with an empty name and
                    // zero draught.
                    switch (condition)
                    {
                        case LoadingTypeEnum.Homogenous:
                            nameLC = "Homogeneous";
                            if (densityType == HSRDensityTypeEnum.Highest)
                                nameLC += " HD";
                            else if (densityType == HSRDensityTypeEnum.Lowest)
                                nameLC += " LD";
                            if (conditionType == ConditionTypeEnum.Flooding)
                            {
                                nameLC += " - flooding";
                            }
                            // Homogeneous loading uses the moulded draught. A value below 1e-6 is
                            // treated as unspecified and only produces a warning; creation goes
                            // ahead.
                            T = base.GetMouldedDraught();
                            if (base.GetMouldedDraught() < 0.000001)
                                storedWarnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");

                            if(conditionType == ConditionTypeEnum.Fatigue)
                                fatiguePartOfTime = GetDefaultFatiguePartOfTimeBulk(LoadingTypeEnum.Homogenous);

                            break;
                        case LoadingTypeEnum.Alternate:
                            nameLC = "Alternate";
                            if (densityType == HSRDensityTypeEnum.Highest)
                                nameLC += " HD";
                            else if (densityType == HSRDensityTypeEnum.Lowest)
                                nameLC += " LD";
                            else if (densityType == HSRDensityTypeEnum.PointEightToPoinSeventEight)
                                nameLC += " 1.78";
                            if (conditionType == ConditionTypeEnum.Flooding)
                                nameLC += " - flooding";

                            //if no number for numAlternate, then do not add the empty holds string.
                            if (conditionType == ConditionTypeEnum.Fatigue)
                            {
                                if (numAlternate > 1)
                                    nameLC = nameLC + " (" + emptyHolds + " empty)";
                            }
                            else if (conditionType == ConditionTypeEnum.Flooding)
                            {
                                // For accidental case:
                                // If CDMI is less than 1.78, EMPTY is included as a CargoDensityType, so we need to shift
                                // the index to avoid having our empty holds label on the wrong loading condition.
                                int index_for_alternate = 2;
                                // Threshold is 2, or 3 when the alternate cargo density is below
                                // 1.78. With numAlternate = 3, the name gets the suffix without
                                // the flag (3 > 2) but not with it (3 > 3 is false).
                                if (base.GetAlternateBulkCargoDensityLessThan1p78())
                                    ++index_for_alternate;

                                if (numAlternate > index_for_alternate)
                                    nameLC = nameLC + " (" + emptyHolds + " empty)";
                            }
                            else
                            {
                                // Strength uses a threshold of 2. With numAlternate = 4 and
                                // density Highest, the name becomes "Alternate HD (" + emptyHolds
                                // + " empty)".
                                if (numAlternate > 2)
                                    nameLC = nameLC + " (" + emptyHolds + " empty)";
                            }

                            T = base.GetMouldedDraught();
                            if (base.GetMouldedDraught() < 0.000001)
                                storedWarnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            // The Alternate fatigue share is split evenly across all Alternate
                            // entries and rounded to three decimals away from zero. For example, a
                            // default of 0.5 with numAlternate = 3 gives 0.1666… and is stored as
                            // 0.167.
                            if (conditionType == ConditionTypeEnum.Fatigue)
                                fatiguePartOfTime = System.Math.Round(GetDefaultFatiguePartOfTimeBulk(LoadingTypeEnum.Alternate)/(numAlternate*1.0),3, MidpointRounding.AwayFromZero);
                            break;
                        case LoadingTypeEnum.Ballast:
                            nameLC = "Ballast";
                            // Ballast uses the minimum design draught at the aft perpendicular,
                            // with the same 1e-6 warning rule.
                            T = base.GetMinimumDesignDraughtAP();
                            if (T < 0.000001)
                                storedWarnings.Add("Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            if (conditionType == ConditionTypeEnum.Fatigue)
                                fatiguePartOfTime = GetDefaultFatiguePartOfTimeBulk(LoadingTypeEnum.Ballast);
                            break;
                        case LoadingTypeEnum.HeavyBallast:
                            nameLC = "Heavy ballast";
                            T = base.GetHeavyBallastDraughtAP();
                            if (T < 0.000001)
                                storedWarnings.Add("Heavy ballast draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            if (conditionType == ConditionTypeEnum.Fatigue)
                                fatiguePartOfTime = GetDefaultFatiguePartOfTimeBulk(LoadingTypeEnum.HeavyBallast);
                            break;
                        case LoadingTypeEnum.Full:
                            // Full load always gets the flooding name and the damaged draught,
                            // whichever condition type requested it.
                            nameLC = "Full load - flooding";
                            T = base.GetDamagedDraught();
                            if (T < 0.000001)
                                storedWarnings.Add("Freeboard deck specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            break;
                        case LoadingTypeEnum.SteelCoil:
                            nameLC = "Steel coils";
                            T = base.GetMouldedDraught();
                            if (T < 0.000001)
                                storedWarnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            break;
                    }

                    // Create New LC
                    CompAndLoadsDS.CLoadCondition newLC = csisCompAndLoadsDSF.CreateLoadCondition(_csisDSCompAndLoads, Guid.NewGuid(), _vesselID, kLC, nameLC, _csisDataVersion);
                    if (newLC != null)
                    {
                        // Aft and forward draughts are set to the same value and mTr to zero.
                        // Unlike the tank path, the bulk draught is stored unrounded.
                        newLC.mLoadingType = (int)condition;
                        newLC.mTAft = T;
                        newLC.mTForward = T;
                        newLC.mTr = 0;
                        newLC.mRollRadiusOfGyration = rollKr;
                        newLC.mGM = GM;
                        // Density type and application are stored so that later matching by
                        // density can find this condition.
                        newLC.mDensityType = (int)densityType;
                        newLC.mApplication = (int)application;
                        // The fatigue share is written only for Fatigue conditions; other kinds
                        // keep whatever the factory set.
                        if (conditionType == ConditionTypeEnum.Fatigue)
                            newLC.mFatiguePartOfTime = fatiguePartOfTime;

                        foreach (string warning in storedWarnings)
                            base.CreateWarning(warning, newLC);

                        // Compartment loads are built for the supplied compartments before the
                        // condition is handed back, so callers receive it already populated.
                        List<CompAndLoadsDS.CCompLoad> compLoads = new List<CompAndLoadsDS.CCompLoad>();
                        CreateStandardCompartmentLoads(newLC, conditionType, compartments, compLoads);
                        loadingConditions.Add(newLC);
                    }
                }
            }
        }

        /// <summary>
        /// Create Standard Loading Conditions if they don't exist.  If they do exist, update default values, if user has not changed them.
        /// </summary>
        /// <param name="conditionType">HSRLoadingCommandControl.ConditionTypeEnum: Strength, Fatigue or Accidentak</param>
        /// <param name="compartments">compartments that should have CCompLoads</param>
        /// <param name="loadingConditions">Will create loading conditions in ship, then add values to loadingCondition.</param>
        /// <param name="iWithBallastCondtion">This flag is to allow the ballast condition not to be created in combination carrier mode</param>
        public void CreateStandardLoadingConditionsTank(ConditionTypeEnum conditionType, List<CompAndLoadsDS.CCompartment> compartments, List<CompAndLoadsDS.CLoadCondition> loadingConditions, bool iWithBallastCondtion=true)
        {
            // if no ship, do nothing
            if (_csisShip == null)
                return;

            // if no data set to create loading condition, do nothing
            if (_csisDSCompAndLoads == null)
                return;

            if (loadingConditions == null)
                return;

            if (compartments == null)
                return;

            List<LoadingTypeEnum> standardLoadingTypes = new List<LoadingTypeEnum>();
            // The tank path has no density or empty-hold variants, so each loading type yields at
            // most one standard condition.
            GetStandardConditionsTank(conditionType, standardLoadingTypes);

            int kLC = (int)LoadConditionTypeEnum.HSRPrescriptive;
            switch (conditionType)
            {
                case ConditionTypeEnum.Flooding:
                    kLC = (int)LoadConditionTypeEnum.HSRFlooding;
                    break;
                case ConditionTypeEnum.Strength:
                    kLC = (int)LoadConditionTypeEnum.HSRPrescriptive;
                    break;
                case ConditionTypeEnum.Fatigue:
                    kLC = (int)LoadConditionTypeEnum.HSRFatigue;
                    break;
            }

            List<CompAndLoadsDS.CLoadCondition> loadingCond = new List<CompAndLoadsDS.CLoadCondition>();
            // As in the bulk path, the existing conditions are read once before any creation in
            // this call.
            base.GetLoadingConditions(kLC, loadingCond);

            for (int index = 0; index < standardLoadingTypes.Count; index++)
            {
                LoadingTypeEnum condition = standardLoadingTypes[index];

                bool foundLC = false;

                for (int loadingIndex = 0; loadingIndex < loadingCond.Count && !foundLC; loadingIndex++)
                {
                    CompAndLoadsDS.CLoadCondition lc = loadingCond[loadingIndex];
                    foundLC = LoadingConditionMatchTank(lc, conditionType, condition);
                }

                // if the standard load condition is not found create new one
                if (!foundLC)
                {
                    string nameLC = "";
                    double T = 0;
                    // Roll radius and GM come from the tank defaults for the condition and loading
                    // type.
                    double rollKr = GetDefaultKrTank(conditionType, condition);
                    double GM = GetDefaultGMTank(conditionType, condition);
                    double fatiguePartOfTime = 0;
                    List<string> storedWarnings = new List<string>();


                    switch (condition)
                    {
                        case LoadingTypeEnum.Full:
                            // Full load under Flooding uses the damaged draught and the flooding
                            // name; Strength and Fatigue use the moulded draught.
                            if (conditionType == ConditionTypeEnum.Flooding)
                            {
                                nameLC = "Full load - flooding";
                                T = base.GetDamagedDraught();
                                if (T < 0.000001)
                                    storedWarnings.Add("Freeboard deck specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            }
                            else
                            {
                                nameLC = "Full load";
                                T = base.GetMouldedDraught();
                                if (T < 0.000001)
                                    storedWarnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            }
                            if (conditionType == ConditionTypeEnum.Fatigue)
                                fatiguePartOfTime = GetDefaultFatiguePartOfTimeTank(LoadingTypeEnum.Full);
                            break;
                        case LoadingTypeEnum.Partial:
                            nameLC = "Partial load";
                            // Partial load sits at 60% of the moulded draught; for example,
                            // 12.3456 gives 7.40736, stored as 7.407 after rounding. The warning
                            // tests the moulded draught itself, because the product is zero
                            // whenever it is.
                            T = 0.6 * base.GetMouldedDraught();
                            if (base.GetMouldedDraught() < 0.000001)
                                storedWarnings.Add("Draught moulded, T, specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            break;
                        case LoadingTypeEnum.Ballast:
                            // In this switch, continue moves on to the next standard type, so no
                            // Ballast condition is created when the flag is false. The
                            // combination-carrier path relies on this.
                            if (!iWithBallastCondtion)
                                continue;
                            nameLC = "Ballast";
                            T = base.GetMinimumDesignDraughtAP();
                            if (T < 0.000001)
                                storedWarnings.Add("Minimum normal ballst draught specified in ship data is less or equal to zero. This may result in incorrect loading conditions");
                            if (conditionType == ConditionTypeEnum.Fatigue)
                                fatiguePartOfTime = GetDefaultFatiguePartOfTimeTank(LoadingTypeEnum.Ballast);
                            break;
                    }

                    // Create New LC
                    CompAndLoadsDS.CLoadCondition newLC = csisCompAndLoadsDSF.CreateLoadCondition(_csisDSCompAndLoads, Guid.NewGuid(), _vesselID, kLC, nameLC, _csisDataVersion);
                    if (newLC != null)
                    {
                        newLC.mLoadingType = (int)condition;
                        // Tank draughts are rounded to three decimals away from zero before
                        // storing; aft and forward values are equal and mTr is zero.
                        newLC.mTAft = System.Math.Round(T,3, MidpointRounding.AwayFromZero);
                        newLC.mTForward = System.Math.Round(T,3,MidpointRounding.AwayFromZero);
                        newLC.mTr = 0;
                        newLC.mRollRadiusOfGyration = rollKr;
                        newLC.mGM = GM;
                        if (conditionType == ConditionTypeEnum.Fatigue)
                            newLC.mFatiguePartOfTime = fatiguePartOfTime;

                        foreach (string warning in storedWarnings)
                            base.CreateWarning(warning, newLC);

                        // Compartment loads are filled before the new condition is appended to the
                        // caller's list, the same as in the bulk path.
                        List<CompAndLoadsDS.CCompLoad> compLoads = new List<CompAndLoadsDS.CCompLoad>();
                        CreateStandardCompartmentLoads(newLC, conditionType, compartments, compLoads);
                        loadingConditions.Add(newLC);
                    }
                }
            }
        }

        /// <summary>
        /// Create a new loading condition depending on the type of condition.  Strength and Accidental supported.
        /// </summary>
        /// <param name="conditionType">HSRLoadingCommandControl.ConditionTypeEnum: Strength, Fatigue or Accidental</param>
        /// <returns>Handle to a new CLoadCondition, or null if failed.</returns>
        public CompAndLoadsDS.CLoadCondition CreateNewLoadingCondition(ConditionTypeEnum conditionType)
        {
            // if no data set to create loading condition, do nothing
            if (_csisDSCompAndLoads == null)
                return null;

            // Not supporting Fatigue
            if (conditionType == ConditionTypeEnum.Fatigue)
                return null;

            // Creates a single unnamed user condition ("New LC") and returns it. It does not
            // search for matches and does not add it to any list.
            int kLC = (int)LoadConditionTypeEnum.HSRPrescriptive;
            string nameLC = "New LC";
            CompAndLoadsDS.CLoadCondition newLC = null;

            // Strength gives a Ballast condition with Highest density; Flooding gives a Full
            // condition with Lowest density and application 0. Any other type leaves newLC null,
            // so the method returns null.
            switch (conditionType)
            {
                case ConditionTypeEnum.Strength:
                    kLC = (int)LoadConditionTypeEnum.HSRPrescriptive;
                    newLC = csisCompAndLoadsDSF.CreateLoadCondition(_csisDSCompAndLoads, Guid.NewGuid(), _vesselID, kLC, nameLC, _csisDataVersion);
                    newLC.mLoadingType = (int)LoadingTypeEnum.Ballast;
                    newLC.mDensityType = (int)HSRDensityTypeEnum.Highest;
                    break;
                case ConditionTypeEnum.Flooding:
                    kLC = (int)LoadConditionTypeEnum.HSRFlooding;
                    newLC = csisCompAndLoadsDSF.CreateLoadCondition(_csisDSCompAndLoads, Guid.NewGuid(), _vesselID, kLC, nameLC, _csisDataVersion);
                    newLC.mLoadingType = (int)LoadingTypeEnum.Full;
                    newLC.mApplication = 0;
                    newLC.mDensityType = (int)HSRDensityTypeEnum.Lowest;
                    break;
            }

            // The caller owns the returned condition and decides whether to add it to its list or
            // fill its compartment loads.
            return newLC;
        }

        /// <summary>
        /// Decides whether a stored condition counts as the standard bulk entry described by the
        /// loading type, density and empty-holds label. The rules differ by condition type and must
        /// agree with the naming rules in CreateStandardLoadingConditionsBulk.
        /// </summary>
        private bool LoadingConditionMatchBulk(CompAndLoadsDS.CLoadCondition lc, ConditionTypeEnum conditionType, LoadingTypeEnum condition, int numAlternate, HSRDensityTypeEnum densityType, string emptyHoldsString)
        {
            if (lc == null)
                return false;

            bool match = false;
            // Fatigue ignores density. When there is more than one Alternate entry, the stored
            // name must also contain the empty-holds text, so each Alternate variant is told apart
            // by name.
            if (conditionType == ConditionTypeEnum.Fatigue)
            {
                if(condition == LoadingTypeEnum.Alternate && numAlternate > 1)
                    match = (GetCSISLoadConditionCondition(lc) == condition) && !(GetCSISLoadConditionName(lc).IndexOf(emptyHoldsString) < 0);
                else
                    match = (GetCSISLoadConditionCondition(lc) == condition);
            }
            else if (conditionType == ConditionTypeEnum.Strength)
            {
                // Strength always compares density, and uses the name text only when there are
                // more than two Alternate entries. Renaming such a condition makes it unmatched,
                // so a new one is created on the next run.
                if (condition == LoadingTypeEnum.Alternate && numAlternate > 2)
                {
                    // find an Alternate that has the empty holds string and the same density type
                    match = (GetCSISLoadConditionCondition(lc) == condition && GetCSISLoadConditionDensityType(lc) == densityType && !(GetCSISLoadConditionName(lc).IndexOf(emptyHoldsString) < 0));
                }
                else
                {
                    // find a LoadingCondition that is the same loading type and has the same density type
                    match = (GetCSISLoadConditionCondition(lc) == condition && GetCSISLoadConditionDensityType(lc) == densityType);
                }
            }
            else if (conditionType == ConditionTypeEnum.Flooding)
            {
                // Flooding starts from the loading type. Alternate adds density and, above the
                // threshold, the name text. Homogeneous adds density, and other types need only
                // the loading type.
                match = (GetCSISLoadConditionCondition(lc) == condition);
                if (condition == LoadingTypeEnum.Alternate)
                {
                    // CDMI less than 1.78
                    // If we are less than 1.78, we skip the EMPTY index, so we need an extra shift in our index
                    int minNumAlternateFor178 = 2;
                    // Same threshold as in the naming code: 2, raised to 3 when the alternate
                    // cargo density is below 1.78.
                    if (base.GetAlternateBulkCargoDensityLessThan1p78())
                        ++minNumAlternateFor178;

                    if (numAlternate > minNumAlternateFor178)
                    {
                        // find an Alternate that has the empty holds string and the same density type
                        match = match && (GetCSISLoadConditionDensityType(lc) == densityType && !(GetCSISLoadConditionName(lc).IndexOf(emptyHoldsString) < 0));
                    }
                    else
                    {
                        // find a LoadingCondition that is the same loading type and has the same density type
                        match = match && (GetCSISLoadConditionDensityType(lc) == densityType);
                    }
                }
                else if (condition == LoadingTypeEnum.Homogenous)
                {
                    match = match && (GetCSISLoadConditionDensityType(lc) == densityType);
                }
            }

            return match;
        }

        /// <summary>
        /// Tank conditions match on loading type alone, so any stored condition of that type
        /// satisfies the standard entry, whatever its name or density.
        /// </summary>
        private bool LoadingConditionMatchTank(CompAndLoadsDS.CLoadCondition lc, ConditionTypeEnum conditionType, LoadingTypeEnum condition)
        {
            if (lc == null)
                return false;

            bool match = (GetCSISLoadConditionCondition(lc) == condition);

            return match;
        }
    }
}
